/* Stand-in for the engine's 2D physics: gravity, ignored collider pairs, rays that hit nothing,
   and the step that moves rigid bodies (the host's FixedUpdate calls Simulate). */
namespace UnityEngine
{
    public static class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

        /// <summary>Moves every rigid body on an active object by one step of the given seconds.</summary>
        public static bool Simulate(float step)
        {
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                body.Step(step);
            }
            return true;
        }

        /// <summary>No collider is ever hit: there is no contact geometry here.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            return new RaycastHit2D();
        }

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore)
        {
            if (ignore)
            {
                collider1.Ignored.Add(collider2);
                collider2.Ignored.Add(collider1);
            }
            else
            {
                collider1.Ignored.Remove(collider2);
                collider2.Ignored.Remove(collider1);
            }
        }

        public static bool GetIgnoreCollision(Collider2D collider1, Collider2D collider2)
        {
            return collider1.Ignored.Contains(collider2);
        }
    }
}
