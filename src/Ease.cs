public static class Ease
{
	public static float sineIn(float t) { return t; }
	public static float sineOut(float t) { return t; }
}
