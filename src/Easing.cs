public enum EasingType { Cubic }

public static class Easing
{
	/// <summary>
	/// Cubic in-out: slow at both ends, 0.5 at the middle.
	/// </summary>
	public static float EaseInOut(double linearStep, EasingType type)
	{
		double t = linearStep;
		if (t < 0.5)
			return (float)(4 * t * t * t);
		return (float)(1 - System.Math.Pow(-2 * t + 2, 3) / 2);
	}
}
