// Stand-in for UnityEngine.Application: data path, URL opening and quitting as host-visible state, and the log
// callback (logMessageReceived) that every Debug log raises.
using System;
using System.IO;

namespace UnityEngine
{
	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;

		static string persistentPath;
		[ThreadStatic] static bool inCallback;

		/// <summary>Settable; ./saves under the current directory by default. The folder is created on reading.</summary>
		public static string persistentDataPath {
			get {
				var path = persistentPath ?? Path.Combine(Directory.GetCurrentDirectory(), "saves");
				Directory.CreateDirectory(path);
				return path;
			}
			set { persistentPath = value; }
		}

		/// <summary>Set by Quit(); the host ends the run when it sees it.</summary>
		public static bool quitRequested;

		public static void Quit() { quitRequested = true; }

		public static void OpenURL(string url) { Console.WriteLine("Open URL: " + url); }

		internal static void Log(string condition, string stackTrace, LogType type)
		{
			Console.WriteLine(type == LogType.Log ? condition : type + ": " + condition);
			if (type == LogType.Exception && stackTrace.Length > 0)
				Console.WriteLine(stackTrace);
			var handler = logMessageReceived;
			if (handler == null || inCallback)
				return;
			inCallback = true;
			try {
				handler(condition, stackTrace, type);
			} catch (Exception e) {
				Console.Error.WriteLine("logMessageReceived handler threw " + e);
			} finally {
				inCallback = false;
			}
		}
	}
}
