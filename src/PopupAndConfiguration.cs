/*
 * Pairs a popup window with the view configuration it is shown with; both are set once in the
 * constructor and are read-only outside the class.
 */
using ElmeNex;

public class PopupAndConfiguration
{

    public PopupAndConfiguration(PopupWindow popup, WindowViewConfiguration configuration)
    {
        Popup = popup;
        Configuration = configuration;
    }

    public PopupWindow Popup
    {
        get;
        private set;
    }

    public WindowViewConfiguration Configuration
    {
        get;
        private set;
    }

}
