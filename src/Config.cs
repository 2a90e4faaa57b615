/// <summary>
/// Holds a static base URL string, null until assigned.
/// </summary>
public static class Config
{
	public static string BASE_URL;
}
