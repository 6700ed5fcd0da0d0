/* Stand-ins for the engine's asynchronous operations (scene loads, resource loads): each moves on at
 * the start of a frame, so an operation started in one frame is done in the next. */
using System;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        private readonly Func<AsyncOperation, bool> step;

        /// <summary>An operation that World steps each frame until step says it is done.</summary>
        internal AsyncOperation(Func<AsyncOperation, bool> step)
        {
            this.step = step;
            World.Operations.Add(this);
        }

        public bool isDone { get; private set; }

        public float progress { get; internal set; }

        public bool allowSceneActivation { get; set; } = true;

        /// <summary>Moves the operation on; true once it is done.</summary>
        internal bool Step()
        {
            if (!isDone && step(this))
            {
                progress = 1f;
                isDone = true;
            }
            return isDone;
        }
    }

    public sealed class ResourceRequest : AsyncOperation
    {
        internal ResourceRequest(string path, Type type) : base(op =>
        {
            ((ResourceRequest)op).asset = Resources.Load(path, type);
            return true;
        })
        {
        }

        public Object asset { get; private set; }
    }
}
