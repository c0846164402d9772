// Stand-in for UnityEngine.Application: levels load at the end of the frame (EngineHost.LevelLoaded tells the host);
// OpenURL and Quit are recorded in EngineHost.OpenedURLs / QuitRequested, not performed.
using System;
using System.IO;

namespace UnityEngine
{
	public sealed class Application
	{
		internal static string s_LoadedLevelName = "";
		internal static string s_DataPath;

		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string loadedLevelName { get { return s_LoadedLevelName; } }
		public static bool isLoadingLevel { get { return World.LevelPending; } }

		// EngineHost.PersistentDataPath, else $XEDIEN_DATA_PATH, else a folder under the temp folder
		public static string persistentDataPath
		{
			get
			{
				string path = s_DataPath;
				if (string.IsNullOrEmpty(path)) path = Environment.GetEnvironmentVariable("XEDIEN_DATA_PATH");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetTempPath(), "xedien-data");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static void LoadLevel(string name) { World.RequestLevel(name); }
		public static AsyncOperation LoadLevelAsync(string levelName) { return World.RequestLevel(levelName); }

		public static void OpenURL(string url) { EngineHost.OpenedURLs.Add(url); }

		public static void Quit()
		{
			PlayerPrefs.Save();
			EngineHost.QuitRequested = true;
		}
	}
}
