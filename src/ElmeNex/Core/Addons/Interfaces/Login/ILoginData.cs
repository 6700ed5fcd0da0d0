/*
 * The data a login addon needs for logging in.
 */
using ElmeNex.Core.Addons.Interfaces.Op;

namespace ElmeNex.Core.Addons.Interfaces.Login
{
    public interface ILoginData : IOpData
    {
    }
}
