/*
 * Wraps a GameObject so that its own active flag can be read and set through m_IsActive, which
 * forwards to activeSelf and SetActive.
 */
namespace PrefabEvolution
{
    using UnityEngine;

    /// <summary>
    /// Internal class for exposing GameObject members
    /// </summary>
    public class GameObjectWrapper
    {
        public GameObject target;

        public GameObjectWrapper(GameObject target)
        {
            this.target = target;
        }

        public bool m_IsActive { get { return target.activeSelf; } set { target.SetActive(value); } }
    }
}
