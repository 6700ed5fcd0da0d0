/*
 * The data a login addon needs for logging out.
 */
using ElmeNex.Core.Addons.Interfaces.Op;

namespace ElmeNex.Core.Addons.Interfaces.Login
{
    public interface ILogoutData : IOpData
    {
    }
}
