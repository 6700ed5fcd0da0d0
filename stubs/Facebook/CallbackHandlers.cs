/*
 * Stand-in for the Facebook SDK's callback interfaces that the mobile handler interfaces in src
 * extend. Nothing calls them here: the FB stand-in answers every call itself.
 */
namespace Facebook.Unity
{
    internal interface IFacebookCallbackHandler
    {
    }

    internal interface IFacebookResultHandler
    {
    }
}
