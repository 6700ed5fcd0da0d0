/*
 * Pages through a tutorial popup. It keeps the current page index and passes every change to the
 * view configurator cached before showing. Next and Previous change the index by one with no
 * bounds check here. The index is not reset before showing, so a reopened popup starts at the last
 * page viewed.
 */
using DG.Tweening;
using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.UI;

public class DivisionModeTutorialPopupLogic : WindowLogic
{
    private DivisionModeTutorialPopupViewConfigurator viewConfigurator;
   
    private int currentPage;
    public int CurrentPage => currentPage; 
    
    protected override void WindowPreShow(Window window, bool forward)
    {
        viewConfigurator = window.WindowViewConfigurator as DivisionModeTutorialPopupViewConfigurator;

        viewConfigurator.SetViewPage(currentPage);
    }

    public void NextPage()
    {
        currentPage++;
        viewConfigurator.SetViewPage(currentPage);
    }

    public void PreviousPage()
    {
        currentPage--;
        viewConfigurator.SetViewPage(currentPage);
    }

    public void Exit()
    {
        Singleton<WindowManager>.Instance.Back(true);
        
    }
}
