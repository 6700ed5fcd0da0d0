/*
 * Keeps its GameObject alive across scene loads.
 */
using UnityEngine;

namespace ElmeNex.Core.Utils
{
    [DisallowMultipleComponent]
    public class Persistent : MonoBehaviour
    {
        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }
    }
}
