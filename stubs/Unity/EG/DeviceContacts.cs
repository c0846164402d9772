// Stand-in for the device's address book and its own phone number: holds what the host gives the device (a test sets its own).
namespace EG
{
	public static class DeviceContacts
	{
		/// <summary>The device's own number; null when the device tells none.</summary>
		public static string myNumber;

		/// <summary>The address book, one { name, phone } row per contact.</summary>
		public static string[,] contacts = new string[0, 2];
	}
}
