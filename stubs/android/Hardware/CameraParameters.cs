// Stand-in for Android.Hardware.Camera.Parameters of Mono.Android: the camera settings as the
// driver keeps them, "key=value" pairs joined by ';' (Flatten/Unflatten), with the supported
// values of each setting listed under "<key>-values".
using System.Collections.Generic;
using System.Linq;

namespace Android.Hardware
{
	public sealed partial class Camera
	{
		public sealed class Parameters : Java.Lang.Object
		{
			public const string FlashModeOff = "off";
			public const string FlashModeOn = "on";
			public const string FlashModeTorch = "torch";
			public const string FocusModeAuto = "auto";
			public const string FocusModeContinuousPicture = "continuous-picture";
			public const string FocusModeContinuousVideo = "continuous-video";
			public const string FocusModeEdof = "edof";
			public const string FocusModeInfinity = "infinity";
			public const string FocusModeMacro = "macro";

			/// <summary>
			/// Any value is stored as given, while Android's set logs an error and ignores a value
			/// containing '=' or ';'; here such a value is split into separate pairs by the next
			/// Unflatten.
			/// </summary>
			readonly Dictionary<string, string> mValues = new Dictionary<string, string> ();

			internal Parameters () { }

			/// <summary>What each camera offers when opened: the back one focuses and has a flash-light (unless the host's phone model has none), the front one has a fixed focus.</summary>
			internal static string Defaults (CameraFacing facing)
			{
				string common = "preview-size=640x480;preview-format=yuv420sp;preview-format-values=yuv420sp;"
					+ "zoom-supported=true;max-zoom=30;zoom=0;"
					+ "exposure-compensation=0;max-exposure-compensation=12;min-exposure-compensation=-12;recording-hint=false;";
				return facing == CameraFacing.Back
					? common + "preview-size-values=1920x1080,1280x720,960x720,640x480;" + (HasFlash ? "flash-mode=off;flash-mode-values=off,auto,on,torch;" : "")
						+ "focus-mode=auto;focus-mode-values=auto,infinity,macro,continuous-video,continuous-picture;"
						+ "scene-mode=auto;scene-mode-values=auto,action,portrait,landscape,night,barcode"
					: common + "preview-size-values=1280x720,640x480;focus-mode=fixed;focus-mode-values=fixed;"
						+ "scene-mode=auto;scene-mode-values=auto";
			}

			public string Flatten ()
			{
				return string.Join (";", mValues.Select (pair => pair.Key + "=" + pair.Value));
			}

			public void Unflatten (string flattened)
			{
				mValues.Clear ();
				foreach (string pair in flattened.Split (';')) {
					int equals = pair.IndexOf ('=');
					if (equals > 0)
						mValues [pair.Substring (0, equals)] = pair.Substring (equals + 1);
				}
			}

			string Get (string key) => mValues.TryGetValue (key, out string value) ? value : null;

			int GetInt (string key) => int.TryParse (Get (key), out int value) ? value : 0;

			/// <summary>null when the camera lists no values for the key.</summary>
			IList<string> GetList (string key) => Get (key)?.Split (',').ToList ();

			/// <summary>
			/// A text without 'x' throws here, while Android's parser logs an error and gives null.
			/// </summary>
			static Size ParseSize (string text)
			{
				string[] wh = text.Split ('x');
				return new Size (int.Parse (wh [0]), int.Parse (wh [1]));
			}

			/// <summary>Every set value is one the camera lists, and zoom and exposure are within their limits.</summary>
			internal bool Supported ()
			{
				return Listed ("preview-size") && Listed ("flash-mode") && Listed ("focus-mode") && Listed ("scene-mode")
					&& Zoom >= 0 && Zoom <= MaxZoom
					&& ExposureCompensation >= MinExposureCompensation && ExposureCompensation <= MaxExposureCompensation;
			}

			bool Listed (string key) => Get (key) == null || (GetList (key + "-values")?.Contains (Get (key)) ?? false);

			public IList<Size> SupportedPreviewSizes => GetList ("preview-size-values")?.Select (ParseSize).ToList ();

			public Size PreviewSize => Get ("preview-size") is string size ? ParseSize (size) : null;

			public void SetPreviewSize (int width, int height)
			{
				mValues ["preview-size"] = width + "x" + height;
			}

			public IList<string> SupportedFlashModes => GetList ("flash-mode-values");

			public string FlashMode {
				get => Get ("flash-mode");
				set => mValues ["flash-mode"] = value;
			}

			public IList<string> SupportedFocusModes => GetList ("focus-mode-values");

			public string FocusMode {
				get => Get ("focus-mode");
				set => mValues ["focus-mode"] = value;
			}

			public IList<string> SupportedSceneModes => GetList ("scene-mode-values");

			public string SceneMode {
				get => Get ("scene-mode");
				set => mValues ["scene-mode"] = value;
			}

			public bool IsZoomSupported => Get ("zoom-supported") == "true";

			public int MaxZoom => GetInt ("max-zoom");

			public int Zoom {
				get => GetInt ("zoom");
				set => mValues ["zoom"] = value.ToString ();
			}

			public int MaxExposureCompensation => GetInt ("max-exposure-compensation");

			public int MinExposureCompensation => GetInt ("min-exposure-compensation");

			public int ExposureCompensation {
				get => GetInt ("exposure-compensation");
				set => mValues ["exposure-compensation"] = value.ToString ();
			}

			public void SetRecordingHint (bool hint)
			{
				mValues ["recording-hint"] = hint ? "true" : "false";
			}
		}
	}
}
