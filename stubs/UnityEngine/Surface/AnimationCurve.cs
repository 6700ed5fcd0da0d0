/* Stand-in for the engine's animation curve: a serialized value the game only holds. */
using System;

namespace UnityEngine
{
    [Serializable]
    public class AnimationCurve
    {
    }
}
