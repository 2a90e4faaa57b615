using System;

/// <summary>The program's start: does Unity's part for the game in src/.</summary>
public static class Program
{
	public static int Main(string[] args)
	{
		return 0;
	}
}
