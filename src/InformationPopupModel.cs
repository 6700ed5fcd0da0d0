/// <summary>
/// Holds the data for an information popup: whether it is enabled and modal, which bundle and
/// platform it affects, and its content. Both classes have empty constructors as well as full ones,
/// and their fields are public.
/// </summary>
public class InformationPopupModel
{
    public bool enabled;
    public string affectedBundle;
    public string platform;
    public bool modal;
    public InformationPopupContent content;

    public InformationPopupModel()
    {

    }

    public InformationPopupModel(bool enabled, string affectedBundle, string platform,  bool modal,  InformationPopupContent content) 
    {
        this.enabled = enabled;
        this.affectedBundle = affectedBundle;
        this.platform = platform;
        this.modal = modal;
        this.content = content;
    }
}

/// <summary>
/// Localized popup text, plus the text of one button and the link it opens.
/// </summary>
public class InformationPopupContent
{
    public string locale;
    public string header;
    public string body;
    public string buttonText;
    public string buttonHref;

    public InformationPopupContent()
    {

    }

    public InformationPopupContent(string locale, string header, string body, string buttonText, string buttonHref)
    {
        this.locale = locale;
        this.header = header;
        this.body = body;
        this.buttonText = buttonText;
        this.buttonHref = buttonHref;
    }

}
