/* Stand-in for UnityEngine.MonoBehaviour: the base of the game's scripts; coroutines and delayed calls. */
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (destroyed || gameObject.isAsset || !gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return World.StartCoroutine(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            World.StopCoroutines(this, c => c.routine == routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            World.StopCoroutines(this, c => c == routine);
        }

        public void StopAllCoroutines()
        {
            World.StopCoroutines(this, c => true);
        }

        public void Invoke(string methodName, float time)
        {
            World.Invoke(this, methodName, time);
        }

        public void CancelInvoke()
        {
            World.CancelInvoke(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            World.CancelInvoke(this, methodName);
        }
    }
}
