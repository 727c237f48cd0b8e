using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The engine stand-in keeps its state in statics: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class TestAssembly
{
	/// <summary> Saves made by any test go to a temporary folder, never to the player's. </summary>
	[ModuleInitializer]
	internal static void UseTemporaryPlayerPrefs()
	{
		PlayerPrefs.folder = Directory.CreateTempSubdirectory().FullName;
	}
}
