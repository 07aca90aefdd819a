// Stand-in for Android.Hardware.Camera of Mono.Android (with Camera.CameraInfo, Camera.Size, the
// preview and auto-focus callbacks and CameraFacing): a phone's back and front cameras. A camera
// sees the picture file the host points it at (Camera.PointedAt, Camera.PointedAtFront), fitted
// into the preview size and magnified by the zoom, and delivers it as NV21 preview frames.
using System;
using System.IO;
using System.Threading;
using SkiaSharp;

namespace Android.Hardware
{
	public enum CameraFacing
	{
		Back = 0,
		Front = 1,
	}

	public sealed partial class Camera : Java.Lang.Object
	{
		/// <summary>Host hook: the picture file the back camera is pointed at; null = nothing in view (grey).</summary>
		public static string PointedAt { get; set; }

		/// <summary>Host hook: the picture file the front camera is pointed at; null = the same as PointedAt.</summary>
		public static string PointedAtFront { get; set; }

		/// <summary>Whether the back camera has a flash-light (set by the host for a model without one).</summary>
		public static bool HasFlash { get; set; } = true;

		/// <summary>The cameras, back then front, with their sensors' orientation on a phone.</summary>
		static readonly (CameraFacing Facing, int Orientation)[] sCameras = { (CameraFacing.Back, 90), (CameraFacing.Front, 270) };
		static readonly bool[] sOpen = new bool[2];

		const int FRAME_INTERVAL_MS = 33;	// about 30 frames a second
		const int FOCUS_TIME_MS = 300;
		const float MAX_ZOOM_RATIO = 4f;	// the view at MaxZoom is magnified four times

		readonly int mCameraId;
		readonly object mLock = new object ();
		string mParameters;			// flattened, as the camera driver keeps them
		bool mPreviewing;
		bool mReleased;
		IPreviewCallback mOneShot;
		int mFocusRequest;			// moved on by each focus request, cancel and stop

		Camera (int cameraId)
		{
			mCameraId = cameraId;
			mParameters = Parameters.Defaults (sCameras [cameraId].Facing);
		}

		public static int NumberOfCameras => sCameras.Length;

		public static void GetCameraInfo (int cameraId, CameraInfo cameraInfo)
		{
			cameraInfo.Facing = sCameras [cameraId].Facing;
			cameraInfo.Orientation = sCameras [cameraId].Orientation;
		}

		/// <summary>A camera can be open only once until it is released.</summary>
		public static Camera Open (int cameraId)
		{
			lock (sOpen) {
				if (cameraId < 0 || cameraId >= sCameras.Length || sOpen [cameraId])
					throw new Java.Lang.RuntimeException ("Fail to connect to camera service");
				sOpen [cameraId] = true;
			}
			return new Camera (cameraId);
		}

		public Parameters GetParameters ()
		{
			var parameters = new Parameters ();
			lock (mLock)
				parameters.Unflatten (mParameters);
			return parameters;
		}

		/// <summary>A value the camera does not support is refused, as the driver refuses it.</summary>
		public void SetParameters (Parameters parameters)
		{
			if (!parameters.Supported ())
				throw new Java.Lang.RuntimeException ("setParameters failed");
			lock (mLock)
				mParameters = parameters.Flatten ();
		}

		// Nothing is shown on a screen here, so the preview surface and its rotation change nothing.
		public void SetPreviewDisplay (Android.Views.ISurfaceHolder holder) { }

		public void SetPreviewTexture (Android.Graphics.SurfaceTexture surfaceTexture) { }

		public void SetDisplayOrientation (int degrees) { }

		public void StartPreview ()
		{
			lock (mLock) {
				mPreviewing = true;
				if (mOneShot != null)
					ScheduleFrame ();
			}
		}

		/// <summary>Stops the frames; a focus under way is dropped, a one-shot request waits for the next start.</summary>
		public void StopPreview ()
		{
			lock (mLock) {
				mPreviewing = false;
				mFocusRequest++;
			}
		}

		public void Release ()
		{
			lock (mLock) {
				if (mReleased)
					return;
				mReleased = true;
				mPreviewing = false;
				mOneShot = null;
				mFocusRequest++;
			}
			lock (sOpen)
				sOpen [mCameraId] = false;
		}

		/// <summary>The next preview frame goes to cb, on a worker thread, and only that one.</summary>
		public void SetOneShotPreviewCallback (IPreviewCallback cb)
		{
			lock (mLock) {
				mOneShot = cb;
				if (mPreviewing && cb != null)
					ScheduleFrame ();
			}
		}

		void ScheduleFrame ()
		{
			ThreadPool.QueueUserWorkItem (_ => {
				Thread.Sleep (FRAME_INTERVAL_MS);
				DeliverFrame ();
			});
		}

		void DeliverFrame ()
		{
			IPreviewCallback callback;
			lock (mLock) {
				if (!mPreviewing || mOneShot == null)
					return;
				callback = mOneShot;
				mOneShot = null;
			}
			Parameters parameters = GetParameters ();
			Size size = parameters.PreviewSize;
			float zoom = parameters.IsZoomSupported && parameters.MaxZoom > 0
				? 1f + (MAX_ZOOM_RATIO - 1f) * parameters.Zoom / parameters.MaxZoom : 1f;
			string picture = sCameras [mCameraId].Facing == CameraFacing.Front ? PointedAtFront ?? PointedAt : PointedAt;
			callback.OnPreviewFrame (Frame (picture, size.Width, size.Height, zoom), this);
		}

		static readonly object sFrameLock = new object ();
		static string sFrameKey;
		static byte[] sFrame;

		/// <summary>
		/// What the camera sees as an NV21 frame: the Y plane (width * height bytes), then one V and
		/// one U byte for each 2x2 block of pixels. The last frame is kept while nothing changes.
		/// </summary>
		static byte[] Frame (string picture, int width, int height, float zoom)
		{
			// The sensor turns with the phone: it sees the picture turned by the phone's quarter turns from landscape.
			int turn = ((int) Android.Views.Display.CurrentRotation + 3) % 4 * 90;
			string key = picture + "|" + (File.Exists (picture) ? File.GetLastWriteTimeUtc (picture).Ticks : 0) + "|" + width + "x" + height + "|" + zoom + "|" + turn;
			lock (sFrameLock) {
				if (key != sFrameKey) {
					using (SKBitmap view = View (picture, width, height, zoom, turn))
						sFrame = ToNV21 (view);
					sFrameKey = key;
				}
				return (byte[]) sFrame.Clone ();
			}
		}

		/// <summary>The whole picture turned by turn degrees and fitted in the middle of a grey field, magnified about the centre by the zoom.</summary>
		static SKBitmap View (string picture, int width, int height, float zoom, int turn)
		{
			var view = new SKBitmap (new SKImageInfo (width, height, SKColorType.Bgra8888, SKAlphaType.Premul));
			using var canvas = new SKCanvas (view);
			canvas.Clear (new SKColor (128, 128, 128));
			using SKBitmap source = File.Exists (picture) ? SKBitmap.Decode (picture) : null;
			if (source != null) {
				bool across = turn % 180 != 0;
				float scale = Math.Min ((float) width / (across ? source.Height : source.Width), (float) height / (across ? source.Width : source.Height)) * zoom;
				float w = source.Width * scale, h = source.Height * scale;
				canvas.RotateDegrees (turn, width / 2f, height / 2f);
				using var image = SKImage.FromBitmap (source);
				canvas.DrawImage (image, SKRect.Create ((width - w) / 2, (height - h) / 2, w, h),
					new SKSamplingOptions (SKFilterMode.Linear, SKMipmapMode.Linear), null);
			}
			return view;
		}

		/// <summary>BT.601 video-range Y, V and U of an opaque Bgra8888 picture of even width and height.</summary>
		static unsafe byte[] ToNV21 (SKBitmap view)
		{
			int width = view.Width, height = view.Height, rowBytes = view.RowBytes;
			byte* pixels = (byte*) view.GetPixels ();
			var frame = new byte[width * height * 3 / 2];
			for (int y = 0; y < height; y += 2) {
				for (int x = 0; x < width; x += 2) {
					int rSum = 0, gSum = 0, bSum = 0;
					for (int dy = 0; dy < 2; dy++) {
						for (int dx = 0; dx < 2; dx++) {
							byte* p = pixels + (y + dy) * rowBytes + (x + dx) * 4;
							int b = p [0], g = p [1], r = p [2];
							frame [(y + dy) * width + x + dx] = (byte) (((66 * r + 129 * g + 25 * b + 128) >> 8) + 16);
							rSum += r;
							gSum += g;
							bSum += b;
						}
					}
					// The sums are four times the block's mean, hence the shift by 10 rather than 8.
					int vu = width * height + (y / 2) * width + x;
					frame [vu] = (byte) (((112 * rSum - 94 * gSum - 18 * bSum + 512) >> 10) + 128);
					frame [vu + 1] = (byte) (((-38 * rSum - 74 * gSum + 112 * bSum + 512) >> 10) + 128);
				}
			}
			return frame;
		}

		/// <summary>Focuses on the view: cb hears of success shortly after, unless a cancel or stop comes first.</summary>
		public void AutoFocus (IAutoFocusCallback cb)
		{
			int request;
			lock (mLock) {
				if (!mPreviewing)
					throw new Java.Lang.RuntimeException ("autoFocus failed");
				request = ++mFocusRequest;
			}
			ThreadPool.QueueUserWorkItem (_ => {
				Thread.Sleep (FOCUS_TIME_MS);
				lock (mLock) {
					if (request != mFocusRequest)
						return;
				}
				cb?.OnAutoFocus (true, this);
			});
		}

		public void CancelAutoFocus ()
		{
			lock (mLock)
				mFocusRequest++;
		}

		public class CameraInfo : Java.Lang.Object
		{
			public CameraFacing Facing { get; internal set; }
			public int Orientation { get; internal set; }
		}

		public class Size : Java.Lang.Object
		{
			internal Size (int width, int height)
			{
				Width = width;
				Height = height;
			}

			public int Width { get; }
			public int Height { get; }
		}

		public interface IPreviewCallback
		{
			void OnPreviewFrame (byte[] data, Camera camera);
		}

		public interface IAutoFocusCallback
		{
			void OnAutoFocus (bool success, Camera camera);
		}
	}
}
