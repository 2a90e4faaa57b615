/// <summary>
/// Sine ease-in and ease-out, each mapping 0 to 0 and 1 to 1.
/// </summary>
public static class Ease
{
	public static float sineIn(float t) { return 1f - (float)System.Math.Cos(t * System.Math.PI / 2); }
	public static float sineOut(float t) { return (float)System.Math.Sin(t * System.Math.PI / 2); }
}
