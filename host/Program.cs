using System;
using UnityEngine;

/// <summary>
/// The program's start: dotnet run --project host -- [--platform Android|IPhonePlayer|WindowsEditor]
/// [--data DIR] [--reset] [--seed N], then one command per line on standard input.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		RuntimePlatform platform = RuntimePlatform.Android;
		string data = "save";
		bool reset = false;
		int seed = Environment.TickCount;
		for (int i = 0; i < args.Length; i++)
		{
			switch (args[i])
			{
			case "--platform": platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[++i]); break;
			case "--data": data = args[++i]; break;
			case "--reset": reset = true; break;
			case "--seed": seed = int.Parse(args[++i]); break;
			default:
				Console.Error.WriteLine("usage: Host [--platform Android|IPhonePlayer|WindowsEditor] [--data DIR] [--reset] [--seed N]");
				return 2;
			}
		}

		GameHost host = new GameHost(data, platform, reset, seed);
		string line;
		while (!host.quit && (line = Console.ReadLine()) != null)
		{
			string output;
			try
			{
				output = host.Run(line);
			}
			catch (Exception e)
			{
				// As in Unity, a failing button press is logged and the game goes on.
				output = "Error: " + (e.InnerException ?? e);
			}
			if (output.Length > 0)
				Console.Write(output.EndsWith("\n") ? output : output + "\n");
		}
		return 0;
	}
}
