/*
 * Gives slowly changing pseudo-random values driven by game time, all sampled from one lazily
 * created FractalNoise shared by every caller.
 */
using UnityEngine;

public class SmoothRandom
{
	private static FractalNoise s_Noise;

	public static Vector3 GetVector3(float speed)
	{
		float time = Time.time * 0.01f * speed;
		// Each axis uses a different second argument, giving it its own curve.
		return new Vector3(Get().HybridMultifractal(time, 15.73f, 0.58f), Get().HybridMultifractal(time, 63.94f, 0.58f), Get().HybridMultifractal(time, 0.2f, 0.58f));
	}

	public static Vector3 GetVector3Centered(float speed)
	{
		float time = Time.time * 0.01f * speed;
		float prevTime = (Time.time - 1f) * 0.01f * speed;
		// Subtracts the value from one second earlier, so the result drifts around zero.
		return new Vector3(Get().HybridMultifractal(time, 15.73f, 0.58f), Get().HybridMultifractal(time, 63.94f, 0.58f), Get().HybridMultifractal(time, 0.2f, 0.58f)) - new Vector3(Get().HybridMultifractal(prevTime, 15.73f, 0.58f), Get().HybridMultifractal(prevTime, 63.94f, 0.58f), Get().HybridMultifractal(prevTime, 0.2f, 0.58f));
	}

	public static float Get(float speed)
	{
		float time = Time.time * 0.01f * speed;
		// The extra 0.01 makes this change a hundred times slower than GetVector3 at the same
		// speed.
		return Get().HybridMultifractal(time * 0.01f, 15.7f, 0.65f);
	}

	private static FractalNoise Get()
	{
		if (s_Noise == null)
		{
			s_Noise = new FractalNoise(1.27f, 2.04f, 8.36f);
		}
		return s_Noise;
	}
}
