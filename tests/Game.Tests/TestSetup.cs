using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

// The engine stand-in is one static scene: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class TestSetup
{
	/// <summary>
	/// Saved values go to a fresh folder of this run, never to the player's own.
	/// </summary>
	[ModuleInitializer]
	internal static void init()
	{
		string path = Path.Combine(Path.GetTempPath(), "lantalin-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(path);
		Environment.SetEnvironmentVariable("LANTALIN_DATA_PATH", path);
	}
}
