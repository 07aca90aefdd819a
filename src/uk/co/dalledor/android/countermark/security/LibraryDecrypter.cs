// Stand-in for the library decrypter: it decrypts nothing. The native libraries this build makes
// (bitmap, resampler, analysis2) lie in plain form in the app's folder, where JavaSystem.LoadLibrary
// and DllImport find them, so there is nothing to prepare; no library is named "countermark_library".
using Android.Content;

namespace uk.co.dalledor.android.countermark.security
{
	public static class LibraryDecrypter
	{
		public static void decryptLibrary (Context context, string name)
		{
		}
	}
}
