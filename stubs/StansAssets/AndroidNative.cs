// Stand-in for Stan's Assets' Android Native bridge: AN_ProxyPool.CallStatic would call a Java class on
// the device; here it prints the class, method and arguments. The device's answers come back through
// the host's `send` command. The permission types are declared only.
using System;
using System.Collections.Generic;

public enum AN_Permission { }

public enum AN_PermissionState { }

public class AN_GrantPermissionsResult
{
	public Dictionary<AN_Permission, AN_PermissionState> RequestedPermissionsState { get; private set; }
}

public static class AN_ProxyPool
{
	public static void CallStatic(string className, string methodName, params object[] args)
	{
		Console.WriteLine("[Android] " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
	}
}
