using System;
using UnityEngine;

// Does Unity's part of starting the game and no more: the game scene holds one object with the GameManager script;
// the engine stand-in then runs frames, and what the game logs is printed.
//   dotnet run --project host [--virtual-server] [frames]
// --virtual-server plays against the in-process VirtualServer (Config.useVirtualServer) instead of the network.
public static class Program
{
	public static int Main(string[] args)
	{
		int frames = 600;
		foreach (string arg in args)
		{
			if (arg == "--virtual-server")
				Config.useVirtualServer = true;
			else
				frames = int.Parse(arg);
		}
		new GameObject("GameManager").AddComponent<GameManager>();
		EngineLoop.RunFrames(frames);
		return 0;
	}
}
