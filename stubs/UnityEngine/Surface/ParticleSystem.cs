/* Stand-in for the engine's particle system: play state and the settings the game sets, no particles.
   A looping system plays until stopped; a one-shot stops after its duration of game time. */
namespace UnityEngine
{
    [RequireComponent(typeof(ParticleSystemRenderer))]
    public sealed class ParticleSystem : Component
    {
        private bool _playing;
        private float _startTime;
        private float _emissionRate = 10f;
        private bool _forceEnabled;
        private MinMaxCurve _forceX;
        private MinMaxCurve _forceY;

        public float duration { get; set; } = 5f;
        public bool loop { get; set; } = true;
        public int maxParticles { get; set; } = 1000;
        public float startSize { get; set; } = 1f;

        public float emissionRate
        {
            get { return _emissionRate; }
            set { _emissionRate = value; }
        }

        public bool isPlaying
        {
            get
            {
                // A one-shot system counts as stopped as soon as its duration has passed, unlike
                // Unity, where it keeps playing until its last particles die.
                if (_playing && !loop && Time.time - _startTime >= duration)
                {
                    _playing = false;
                }
                return _playing;
            }
        }

        public bool isStopped { get { return !isPlaying; } }

        public EmissionModule emission { get { return new EmissionModule(this); } }
        public ForceOverLifetimeModule forceOverLifetime { get { return new ForceOverLifetimeModule(this); } }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            if (!isPlaying)
            {
                _playing = true;
                _startTime = Time.time;
            }
            if (withChildren)
            {
                foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>())
                {
                    if (child != this)
                    {
                        child.Play(false);
                    }
                }
            }
        }

        public void Stop()
        {
            Stop(true);
        }

        public void Stop(bool withChildren)
        {
            _playing = false;
            if (withChildren)
            {
                foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>())
                {
                    child._playing = false;
                }
            }
        }

        /// <summary>
        /// Nothing is emitted in this stub, unlike Unity, which emits count particles at once.
        /// </summary>
        public void Emit(int count)
        {
        }

        /// <summary>A value or range the engine's modules take; only the constant form is used.</summary>
        public struct MinMaxCurve
        {
            public MinMaxCurve(float constant)
            {
                constantMax = constant;
            }

            public float constantMax { get; set; }
        }

        /// <summary>The emission settings, written through to the system.</summary>
        public struct EmissionModule
        {
            private readonly ParticleSystem _system;

            internal EmissionModule(ParticleSystem system)
            {
                _system = system;
            }

            public MinMaxCurve rate
            {
                get { return new MinMaxCurve(_system._emissionRate); }
                set { _system._emissionRate = value.constantMax; }
            }
        }

        /// <summary>The force-over-lifetime settings, written through to the system.</summary>
        public struct ForceOverLifetimeModule
        {
            private readonly ParticleSystem _system;

            internal ForceOverLifetimeModule(ParticleSystem system)
            {
                _system = system;
            }

            public bool enabled
            {
                get { return _system._forceEnabled; }
                set { _system._forceEnabled = value; }
            }

            /// <summary>
            /// The force values are only stored here, since this stub has no particles for them to
            /// push.
            /// </summary>
            public MinMaxCurve x
            {
                get { return _system._forceX; }
                set { _system._forceX = value; }
            }

            public MinMaxCurve y
            {
                get { return _system._forceY; }
                set { _system._forceY = value; }
            }
        }
    }
}
