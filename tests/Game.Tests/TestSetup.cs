using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The engine stand-in is one static scene: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class TestSetup
{
	/// <summary>
	/// Saved values go to a fresh folder of this run, never to the player's own. The project's
	/// Resources/ are found from this file, wherever the test binaries are built.
	/// </summary>
	[ModuleInitializer]
	internal static void init()
	{
		EngineLoop.projectRoot = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(sourceFile()), "..", ".."));
		string path = Path.Combine(Path.GetTempPath(), "lantalin-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(path);
		Environment.SetEnvironmentVariable("LANTALIN_DATA_PATH", path);
	}

	static string sourceFile([CallerFilePath] string _path = "")
	{
		return _path;
	}
}
