// Stand-in for the Unity engine: ParticleSystem, kept as plain data (no particles are simulated).
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		bool playing;
		bool emissionEnabled = true;
		MinMaxCurve rate = 10f;
		MinMaxGradient startColor = Color.white;

		public bool isPlaying => playing;
		public void Play() => playing = true;
		public void Stop() => playing = false;
		public void Clear() { }

		// The modules are handles: setting a value on a copy changes the particle system, as in Unity.
		public EmissionModule emission => new EmissionModule(this);
		public MainModule main => new MainModule(this);

		public struct EmissionModule
		{
			readonly ParticleSystem ps;
			internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
			public bool enabled { get => ps.emissionEnabled; set => ps.emissionEnabled = value; }
			public MinMaxCurve rateOverTime { get => ps.rate; set => ps.rate = value; }
		}

		public struct MainModule
		{
			readonly ParticleSystem ps;
			internal MainModule(ParticleSystem ps) { this.ps = ps; }
			public MinMaxGradient startColor { get => ps.startColor; set => ps.startColor = value; }
		}

		public struct MinMaxCurve
		{
			public float constant { get; set; }
			public MinMaxCurve(float constant) { this.constant = constant; }
			public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
		}

		public struct MinMaxGradient
		{
			public Color color { get; set; }
			public MinMaxGradient(Color color) { this.color = color; }
			public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
		}
	}
}
