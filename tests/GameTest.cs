// The base of every test: a fresh engine, plug-ins and save folder, the example's scenes
// registered as the start registers them, and the example's commands to drive them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Example;
using I2.Loc;
using Prime31;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public abstract class GameTest : IDisposable
	{
		private static List<(FieldInfo field, object value)> initialStatics;
		protected readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

		protected GameTest()
		{
			RestoreStatics();
			EtceteraAndroid.HostReset();
			GoogleIAB.HostReset();
			PlayGameServices.HostReset();
			MyAdsManager.HostReset();
			LocalizationManager.HostReset();
			EngineHost.Reset(SaveFolder);
			UnityEngine.Random.InitState(7);
			UnityEngine.Debug.Quiet = true;
			Program.RegisterScenes();
		}

		// The game's static fields (singletons, counters, events) as they were before any test ran.
		private static void RestoreStatics()
		{
			if (initialStatics == null)
			{
				initialStatics = new List<(FieldInfo, object)>();
				foreach (Type type in typeof(Player).Assembly.GetTypes())
				{
					if (type.ContainsGenericParameters)
						continue;
					System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(type.TypeHandle);
					foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!field.IsLiteral && !field.IsInitOnly)
							initialStatics.Add((field, field.GetValue(null)));
				}
			}
			foreach ((FieldInfo field, object value) in initialStatics)
				field.SetValue(null, value);
		}

		// Loads the loader scene as the start does, which opens the saved character's scene.
		protected void Launch()
		{
			SceneManager.LoadScene(0);
			EngineHost.Run(1f);
		}

		protected static void Do(params string[] commands)
		{
			foreach (string command in commands)
				Program.Command(command);
		}

		protected static T Find<T>() where T : UnityEngine.Object
		{
			return UnityEngine.Object.FindObjectOfType<T>();
		}

		protected static string Scene { get { return SceneManager.GetActiveScene().name; } }

		public void Dispose()
		{
			List<Exception> thrown = new List<Exception>(EngineHost.Exceptions);
			EngineHost.Reset(SaveFolder);
			try { Directory.Delete(SaveFolder, true); } catch (IOException) { }
			Assert.True(thrown.Count == 0, "the scripts threw: " + string.Join("\n", thrown));
		}
	}
}
