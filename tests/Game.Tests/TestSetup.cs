using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

// The engine stand-in is one process-wide world, so tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class TestSetup
{
	/// <summary>The tests keep their saved games in a folder of their own, not the player's, beside the build
	/// (so that test runs in other checkouts keep to theirs).</summary>
	[ModuleInitializer]
	internal static void UseOwnPlayerPrefs()
	{
		string dir = Path.Combine(System.AppContext.BaseDirectory, "playerprefs");
		Directory.CreateDirectory(dir);
		System.Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS_DIR", dir);
	}
}
