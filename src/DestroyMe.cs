/*
 * Destroys its game object as soon as no camera renders it.
 */
using UnityEngine;

public class DestroyMe : MonoBehaviour
{
    void OnBecameInvisible()
    {
        Destroy();
    }

    public void Destroy()
    {
        Destroy(this.gameObject);
    }
}
