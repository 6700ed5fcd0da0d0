/*
 * Declares a Singleton<T> variant that requires a Persistent component and adds no members.
 */
using UnityEngine;

namespace ElmeNex.Core.Utils
{
    [RequireComponent(typeof(Persistent))]
    public class PersistentSingleton<T> : Singleton<T>
        where T : MonoBehaviour
    {
    }
}
