// Stand-in for the Unity engine (UnityEngine): Time, Screen, Application, Debug and the Inspector attributes.
using System;

namespace UnityEngine
{
	/// <summary> A simulated clock stepped by EngineHost, so runs are deterministic. </summary>
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float realtimeSinceStartup { get { return time; } }
		public static int frameCount { get; internal set; }
	}

	public static class Screen
	{
		public static int width { get { return 768; } }
		public static int height { get { return 1024; } }
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public static class Application
	{
		/// <summary> Set by EngineHost.Reset (tests use a temp folder). </summary>
		public static string persistentDataPath { get; internal set; } = "";
		/// <summary> The game runs as a device build here. </summary>
		public static bool isEditor { get { return false; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		public static void Quit()
		{
			EngineHost.Print("[quit]");
			EngineHost.QuitRequested = true;
		}

		public static void OpenURL(string url) { EngineHost.Print("[url] " + url); }
	}

	public static class Debug
	{
		public static void Log(object message) { EngineHost.Print("[log] " + message); }
		public static void LogError(object message) { EngineHost.Error(Convert.ToString(message)); }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class SpaceAttribute : Attribute
	{
		public SpaceAttribute() { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public readonly Type m_Type0;

		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}
