/*
 * Pages through the player editor tutorial. The page index lives here and each change is pushed to
 * the view configurator, which is fetched when the window is about to show. Before hiding, it
 * deactivates any assigned player preview objects.
 */
using ElmeNex.Core.Utils;
using UnityEngine;

public class PlayerEditorTutorialPopupLogic : WindowLogic
{
	public PlayerEditorTutorialPopupLogic()
	{
	}

	public int CurrentPage
	{
		get
		{
			return this.currentPage;
		}
	}

	protected override void WindowPreShow(Window window, bool forward)
	{
		// The configurator is fetched here, so NextPage and PreviousPage only work after the
		// window has been pre-shown.
		this.viewConfigurator = (window.WindowViewConfigurator as PlayerEditorTutorialPopupViewConfigurator);
		this.viewConfigurator.SetViewPage(this.currentPage);
	}

	protected override void WindowPreHide(Window window, bool forward)
	{
		if (this.Player1 != null)
		{
			this.Player1.SetActive(false);
		}
		if (this.Player2 != null)
		{
			this.Player2.SetActive(false);
		}
		if (this.Player3 != null)
		{
			this.Player3.SetActive(false);
		}
	}

	public void NextPage()
	{
		// There is no bounds check here; the view disables Next on the last page and Previous on
		// the first, which keeps the index within the image list.
		this.currentPage++;
		this.viewConfigurator.SetViewPage(this.currentPage);
	}

	public void PreviousPage()
	{
		this.currentPage--;
		this.viewConfigurator.SetViewPage(this.currentPage);
	}

	public void Exit()
	{
		Singleton<WindowManager>.Instance.Back(true);
	}

	private PlayerEditorTutorialPopupViewConfigurator viewConfigurator;

	/// <summary>
	/// Not reset in WindowPreShow, so the view opens on whatever page this instance last reached.
	/// </summary>
	private int currentPage;

	[SerializeField]
	private GameObject Player1;

	[SerializeField]
	private GameObject Player2;

	[SerializeField]
	private GameObject Player3;
}
