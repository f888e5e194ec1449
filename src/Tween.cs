using UnityEngine;

/// <summary>
/// Easing functions: t is the time so far, b the start value, c the change and d the duration.
/// Each gives b at t = 0 and b + c at t = d; t is not clamped, so a time past d carries on.
/// </summary>
public class Tween
{
	public static float easeInRegular(float t, float b, float c, float d)
	{
		t /= d;
		return c * t * t + b;
	}

	public static float easeOutRegular(float t, float b, float c, float d)
	{
		t /= d;
		return -c * t * (t - 2) + b;
	}

	public static float easeInOutRegular(float t, float b, float c, float d)
	{
		t /= d / 2;
		if (t < 1)
			return c / 2 * t * t + b;
		t--;
		return -c / 2 * (t * (t - 2) - 1) + b;
	}

	public static float easeInStrong(float t, float b, float c, float d)
	{
		t /= d;
		return c * t * t * t * t * t + b;
	}

	public static float easeOutStrong(float t, float b, float c, float d)
	{
		t = t / d - 1;
		return c * (t * t * t * t * t + 1) + b;
	}

	// Pulls back by about 10% of the change before moving on.
	public static float easeInBack(float t, float b, float c, float d)
	{
		float s = 1.70158f;
		t /= d;
		return c * t * t * ((s + 1) * t - s) + b;
	}

	// Overshoots by about 10% of the change, then settles.
	public static float easeOutBack(float t, float b, float c, float d)
	{
		float s = 1.70158f;
		t = t / d - 1;
		return c * (t * t * ((s + 1) * t + s) + 1) + b;
	}

	// Four parabolic hops of falling height, ending at rest on b + c.
	public static float easeOutBounce(float t, float b, float c, float d)
	{
		t /= d;
		if (t < 1 / 2.75f)
		{
			return c * (7.5625f * t * t) + b;
		}
		else if (t < 2 / 2.75f)
		{
			t -= 1.5f / 2.75f;
			return c * (7.5625f * t * t + 0.75f) + b;
		}
		else if (t < 2.5f / 2.75f)
		{
			t -= 2.25f / 2.75f;
			return c * (7.5625f * t * t + 0.9375f) + b;
		}
		else
		{
			t -= 2.625f / 2.75f;
			return c * (7.5625f * t * t + 0.984375f) + b;
		}
	}
}
