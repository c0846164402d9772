// Stand-in for UnityEngine.Handheld and SystemInfo: the device as a host (values kept, nothing done).
namespace UnityEngine
{
	public sealed class Handheld
	{
		// counts the vibrations asked for (EngineHost.VibrateCount); nothing vibrates
		internal static int s_VibrateCount;
		public static void Vibrate() { s_VibrateCount++; }
	}

	public sealed class SystemInfo
	{
		// the host may set it (EngineHost.DeviceId)
		internal static string s_DeviceId = "xedien-device-0001";
		public static string deviceUniqueIdentifier { get { return s_DeviceId; } }
	}
}
