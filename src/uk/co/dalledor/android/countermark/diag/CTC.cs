namespace uk.co.dalledor.android.countermark.diag
{
	/// <summary>
	/// Build switches, the server protocol byte and the known server host names. The old host
	/// names are mapped to the new ones when the settings are read.
	/// </summary>
	public static class CTC
	{
		public const bool DEBUG = false;
		public const bool DEBUG_VERBOSE = false;

		// From 34 (0x22) every frame carries an XOR checksum byte.
		public const byte SERVER_PROTOCOL = 34;

		// When true, the orientation lock follows the camera lock-orientation setting.
		public const bool ENABLE_ROTATION = true;

		public const string HOST_TEST_OLD = "test-old.validation.invalid";
		public const string HOST_TEST_NEW = "test.validation.invalid";
		public const string HOST_LIVE_OLD = "live-old.validation.invalid";
		public const string HOST_LIVE_NEW = "live.validation.invalid";
		// A server on this machine.
		public const string HOST_TEMP = "localhost";
		public const string HOST_TEMP1 = "temp.validation.invalid";
	}
}
