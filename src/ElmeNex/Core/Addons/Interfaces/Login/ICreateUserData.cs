/*
 * The data a login addon needs for creating a user and logging in.
 */
using ElmeNex.Core.Addons.Interfaces.Op;

namespace ElmeNex.Core.Addons.Interfaces.Login
{
    public interface ICreateUserData : IOpData
    {
    }
}
