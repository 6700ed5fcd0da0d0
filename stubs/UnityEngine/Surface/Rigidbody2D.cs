/* Stand-in for the engine's 2D rigid body: keeps its motion values and, on each physics step
   (Physics2D.Simulate), moves its transform by its velocity under gravity. No contacts are solved. */
namespace UnityEngine
{
    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public float gravityScale { get; set; } = 1f;
        public float mass { get; set; } = 1f;
        public float angularDrag { get; set; } = 0.05f;
        public bool isKinematic { get; set; }
        public bool freezeRotation { get; set; }

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        /// <summary>The rotation about z, in degrees.</summary>
        public float rotation
        {
            get { return transform.eulerAngles.z; }
            set
            {
                Vector3 e = transform.eulerAngles;
                transform.eulerAngles = new Vector3(e.x, e.y, value);
            }
        }

        public void MovePosition(Vector2 position)
        {
            this.position = position;
        }

        /// <summary>One physics step: gravity on a dynamic body, then velocities into position and rotation.</summary>
        internal void Step(float dt)
        {
            if (!isKinematic)
            {
                velocity += Physics2D.gravity * (gravityScale * dt);
                angularVelocity *= 1f / (1f + angularDrag * dt);
            }
            position += velocity * dt;
            if (!freezeRotation && angularVelocity != 0f)
            {
                rotation += angularVelocity * dt;
            }
        }
    }
}
