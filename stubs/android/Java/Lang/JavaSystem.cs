// Stand-in for java.lang.System (JavaSystem) of Mono.Android: native libraries are the app's
// lib<name>.so files in its output folder; Exit ends the process.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Java.Lang
{
	public static class JavaSystem
	{
		public static void LoadLibrary (string libname)
		{
			string path = Path.Combine (AppContext.BaseDirectory, "lib" + libname + ".so");
			if (!File.Exists (path))
				throw new UnsatisfiedLinkError ("couldn't find \"lib" + libname + ".so\" in " + AppContext.BaseDirectory);
			try {
				NativeLibrary.Load (path);
			} catch (BadImageFormatException e) {
				throw new UnsatisfiedLinkError ("dlopen failed: " + e.Message);
			} catch (DllNotFoundException e) {
				throw new UnsatisfiedLinkError ("dlopen failed: " + e.Message);
			}
		}

		public static void Exit (int status) => Environment.Exit (status);
	}
}
