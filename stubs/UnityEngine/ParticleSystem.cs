// Stand-in for Unity's ParticleSystem (with EmissionModule, ShapeModule, MinMaxCurve, ParticleSystemShapeType): keeps its settings and play state; emits nothing.
namespace UnityEngine
{
    public enum ParticleSystemShapeType
    {
        Cone = 4,
        SkinnedMeshRenderer = 14
    }

    public class ParticleSystem : Component
    {
        /// <summary>A curve value; the stand-in keeps only its constant.</summary>
        public struct MinMaxCurve
        {
            public MinMaxCurve(float constant)
            {
                this.constant = constant;
            }

            public float constant { get; set; }

            public static implicit operator MinMaxCurve(float constant)
            {
                return new MinMaxCurve(constant);
            }
        }

        /// <summary>A view of the system's emission settings; setting it writes to the system.</summary>
        public struct EmissionModule
        {
            private readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system)
            {
                this.system = system;
            }

            public bool enabled
            {
                get { return system.emissionEnabled; }
                set { system.emissionEnabled = value; }
            }

            public MinMaxCurve rate
            {
                get { return system.emissionRate; }
                set { system.emissionRate = value; }
            }
        }

        /// <summary>A view of the system's shape settings; setting it writes to the system.</summary>
        public struct ShapeModule
        {
            private readonly ParticleSystem system;

            internal ShapeModule(ParticleSystem system)
            {
                this.system = system;
            }

            public ParticleSystemShapeType shapeType
            {
                get { return system.shapeType; }
                set { system.shapeType = value; }
            }

            public SkinnedMeshRenderer skinnedMeshRenderer
            {
                get { return system.shapeSkinnedMeshRenderer; }
                set { system.shapeSkinnedMeshRenderer = value; }
            }
        }

        private bool emissionEnabled = true;
        private MinMaxCurve emissionRate = 10f;
        private ParticleSystemShapeType shapeType = ParticleSystemShapeType.Cone;
        private SkinnedMeshRenderer shapeSkinnedMeshRenderer;

        public Color startColor { get; set; } = new Color(1f, 1f, 1f, 1f);
        public float startSize { get; set; } = 1f;
        public bool isPlaying { get; private set; }

        public EmissionModule emission
        {
            get { return new EmissionModule(this); }
        }

        public ShapeModule shape
        {
            get { return new ShapeModule(this); }
        }

        public void Play()
        {
            isPlaying = true;
        }

        /// <summary>Advances the simulation by t seconds: there are no particles to move.</summary>
        public void Simulate(float t, bool withChildren = true, bool restart = true)
        {
        }

        public void Clear()
        {
        }
    }
}
