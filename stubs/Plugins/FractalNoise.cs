// Stand-in for the FractalNoise helper: Musgrave's hybrid multifractal over a 2D gradient noise (deterministic).
using UnityEngine;

public class FractalNoise
{
	readonly float m_fLacunarity, m_fOctaves;
	readonly float[] m_exponent;

	public FractalNoise(float inH, float inLacunarity, float inOctaves)
	{
		m_fLacunarity = inLacunarity;
		m_fOctaves = inOctaves;
		m_exponent = new float[(int)inOctaves + 1];
		for (int i = 0; i < m_exponent.Length; i++) m_exponent[i] = Mathf.Pow(inLacunarity, -i * inH);
	}

	public float HybridMultifractal(float x, float y, float offset)
	{
		float result = (Noise(x, y) + offset) * m_exponent[0], weight = result;
		x *= m_fLacunarity; y *= m_fLacunarity;
		int i = 1;
		for (; weight > 0.001f && i < (int)m_fOctaves; i++)
		{
			if (weight > 1f) weight = 1f;
			float signal = (Noise(x, y) + offset) * m_exponent[i];
			result += weight * signal;
			weight *= signal;
			x *= m_fLacunarity; y *= m_fLacunarity;
		}
		float remainder = m_fOctaves - (int)m_fOctaves;
		if (remainder != 0f) result += remainder * Noise(x, y) * m_exponent[i];
		return result;
	}

	// Gradient noise in about [-1, 1]: a hashed unit gradient at each lattice point, blended with a quintic fade.
	static float Noise(float x, float y)
	{
		int ix = Mathf.FloorToInt(x), iy = Mathf.FloorToInt(y);
		float fx = x - ix, fy = y - iy;
		float u = Fade(fx), v = Fade(fy);
		float a = Mathf.Lerp(Grad(ix, iy, fx, fy), Grad(ix + 1, iy, fx - 1f, fy), u);
		float b = Mathf.Lerp(Grad(ix, iy + 1, fx, fy - 1f), Grad(ix + 1, iy + 1, fx - 1f, fy - 1f), u);
		return Mathf.Lerp(a, b, v) * 1.41421356f;
	}

	static float Fade(float t) { return t * t * t * (t * (t * 6f - 15f) + 10f); }

	static float Grad(int ix, int iy, float dx, float dy)
	{
		uint h = (uint)ix * 374761393u + (uint)iy * 668265263u;
		h = (h ^ (h >> 13)) * 1274126177u;
		float angle = (h ^ (h >> 16)) / 4294967296f * 2f * Mathf.PI;
		return Mathf.Cos(angle) * dx + Mathf.Sin(angle) * dy;
	}
}
