/*
 * Base of the data a prefab exposes to the inspector, identified by Id.
 */
namespace PrefabEvolution
{
    [System.Serializable]
    public class BaseExposedData
    {
        public int Id;
    }
}
