/*
 * An addon that is a back end (a save serializer or an online service) other addons rely on.
 */
namespace ElmeNex.Core.Addons.Interfaces
{
    public interface IBackendAddon : IAddon
    {
    }
}
