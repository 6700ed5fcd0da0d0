/* Stand-in for the engine's 2D collider base: its settings and the colliders it ignores; no contacts. */
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        internal readonly HashSet<Collider2D> Ignored = new HashSet<Collider2D>();

        public bool isTrigger { get; set; }
        public PhysicsMaterial2D sharedMaterial { get; set; }

        public Rigidbody2D attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody2D>(); }
        }
    }
}
