/*
 * The ground's contact in the test match scene, which the engine stand-in does not solve: a rigid body
 * that falls to the ground line stops there, as it would on the ground collider.
 */
using UnityEngine;

namespace Tests.Match
{
    public class GroundContact : MonoBehaviour
    {
        private void Update()
        {
            foreach (Rigidbody2D body in FindObjectsOfType<Rigidbody2D>())
            {
                if (body.position.y < transform.position.y && body.velocity.y <= 0f)
                {
                    body.velocity = new Vector2(body.velocity.x, 0f);
                    body.position = new Vector2(body.position.x, transform.position.y);
                }
            }
        }
    }
}
