/*
 * One live component of type T reached from anywhere: Instance finds the component in the scene,
 * or creates a GameObject holding one when there is none; IsInstanceValid tells whether one
 * exists without creating it.
 */
using UnityEngine;

namespace ElmeNex.Core.Utils
{
    public class Singleton<T> : MonoBehaviour
        where T : MonoBehaviour
    {
        private static T s_instance;

        public static T Instance
        {
            get
            {
                if (!IsInstanceValid)
                {
                    s_instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }

                return s_instance;
            }
        }

        public static bool IsInstanceValid
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = FindObjectOfType<T>();
                }

                return s_instance != null;
            }
        }

        protected virtual void OnDestroy()
        {
            if (s_instance == this)
            {
                s_instance = null;
            }
        }
    }
}
