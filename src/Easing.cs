public enum EasingType { Cubic }

public static class Easing
{
	public static float EaseInOut(double linearStep, EasingType type) { return (float)linearStep; }
}
