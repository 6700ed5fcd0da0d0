/* Stand-in for UnityEngine.ScriptableObject: a data asset; Awake and OnEnable run when it is made. */
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var asset = (T)Create(typeof(T), string.Empty);
            asset.Awaken();
            return asset;
        }

        internal void Awaken()
        {
            World.Send(this, "Awake");
            World.Send(this, "OnEnable");
        }
    }
}
