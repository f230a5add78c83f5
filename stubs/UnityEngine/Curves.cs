// Stands in for Unity's engine: AnimationCurve (Hermite keys, clamped ends) and Gradient.
namespace UnityEngine
{
	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;

		public Keyframe(float time, float value) : this(time, value, 0, 0) { }

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}
	}

	public class AnimationCurve
	{
		Keyframe[] _keys;

		public AnimationCurve(params Keyframe[] keys) { _keys = keys; }

		/// <summary>
		/// The setter, like the constructor, keeps the caller's array itself, so later writes to
		/// that array change the curve. Unity copies the keys when they are set.
		/// </summary>
		public Keyframe[] keys { get { return (Keyframe[])_keys.Clone(); } set { _keys = value; } }

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float tangent = (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0));
		}

		public float Evaluate(float time)
		{
			if (_keys.Length == 0) return 0;
			if (time <= _keys[0].time) return _keys[0].value;
			for (int i = 1; i < _keys.Length; i++)
			{
				Keyframe a = _keys[i - 1], b = _keys[i];
				if (time > b.time) continue;
				float dt = b.time - a.time, s = (time - a.time) / dt, s2 = s * s, s3 = s2 * s;
				return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * a.outTangent * dt + (3 * s2 - 2 * s3) * b.value + (s3 - s2) * b.inTangent * dt;
			}
			return _keys[_keys.Length - 1].value;
		}
	}

	public struct GradientColorKey
	{
		public Color color;
		public float time;

		public GradientColorKey(Color col, float time) { color = col; this.time = time; }
	}

	public struct GradientAlphaKey
	{
		public float alpha, time;

		public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
	}

	public class Gradient
	{
		/// <summary>
		/// These getters hand out the stored arrays, so writing into one changes the gradient.
		/// Unity returns a fresh copy each time.
		/// </summary>
		public GradientColorKey[] colorKeys { get; set; } = { new GradientColorKey(Color.white, 0), new GradientColorKey(Color.white, 1) };
		public GradientAlphaKey[] alphaKeys { get; set; } = { new GradientAlphaKey(1, 0), new GradientAlphaKey(1, 1) };

		public Color Evaluate(float time)
		{
			GradientColorKey[] c = colorKeys;
			Color color = c[c.Length - 1].color;
			if (time <= c[0].time) color = c[0].color;
			else
				for (int i = 1; i < c.Length; i++)
					if (time <= c[i].time) { color = Color.Lerp(c[i - 1].color, c[i].color, (time - c[i - 1].time) / (c[i].time - c[i - 1].time)); break; }
			GradientAlphaKey[] a = alphaKeys;
			color.a = a[a.Length - 1].alpha;
			if (time <= a[0].time) color.a = a[0].alpha;
			else
				for (int i = 1; i < a.Length; i++)
					if (time <= a[i].time) { color.a = Mathf.Lerp(a[i - 1].alpha, a[i].alpha, (time - a[i - 1].time) / (a[i].time - a[i - 1].time)); break; }
			return color;
		}
	}
}
