/* Stand-in for the engine's 2D collision record, as handed to OnCollisionEnter2D and the like.
   Nothing here makes contacts: whoever delivers the message builds it from the other collider. */
namespace UnityEngine
{
    public class Collision2D
    {
        public Collision2D(Collider2D collider)
        {
            this.collider = collider;
        }

        public Collider2D collider { get; }
        public Rigidbody2D rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }

        public GameObject gameObject
        {
            get
            {
                Rigidbody2D body = rigidbody;
                return body != null ? body.gameObject : (collider != null ? collider.gameObject : null);
            }
        }
    }
}
