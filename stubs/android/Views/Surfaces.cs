// Stand-in for android.view.TextureView, SurfaceView and ISurfaceHolder of Mono.Android: the
// texture's surface exists while its activity is shown, and its listener is told so.
using System;
using Android.Content;
using Android.Graphics;
using Android.Util;

namespace Android.Views
{
	/// <summary>
	/// A texture's surface appears only when Attach runs with a listener set, at the full screen
	/// size; SurfaceView.Holder is null here, unlike Android, which returns a holder.
	/// </summary>
	public class TextureView : View
	{
		SurfaceTexture mSurface;

		public TextureView (Context context) : base (context) { }
		public TextureView (Context context, IAttributeSet attrs) : base (context, attrs) { }

		public ISurfaceTextureListener SurfaceTextureListener { get; set; }

		internal void Attach ()
		{
			if (mSurface != null || SurfaceTextureListener == null)
				return;
			mSurface = new SurfaceTexture (0);
			SurfaceTextureListener.OnSurfaceTextureAvailable (mSurface, Width, Height);
		}

		internal void Detach ()
		{
			if (mSurface == null)
				return;
			var surface = mSurface;
			mSurface = null;
			SurfaceTextureListener?.OnSurfaceTextureDestroyed (surface);
		}

		public interface ISurfaceTextureListener
		{
			void OnSurfaceTextureAvailable (SurfaceTexture surface, int width, int height);
			bool OnSurfaceTextureDestroyed (SurfaceTexture surface);
			void OnSurfaceTextureSizeChanged (SurfaceTexture surface, int width, int height);
			void OnSurfaceTextureUpdated (SurfaceTexture surface);
		}
	}

	public enum SurfaceType
	{
		PushBuffers = 3,
	}

	public interface ISurfaceHolder
	{
		void AddCallback (ISurfaceHolderCallback callback);
		void RemoveCallback (ISurfaceHolderCallback callback);
		void SetType (SurfaceType type);
	}

	public interface ISurfaceHolderCallback
	{
		void SurfaceChanged (ISurfaceHolder holder, Format format, int width, int height);
		void SurfaceCreated (ISurfaceHolder holder);
		void SurfaceDestroyed (ISurfaceHolder holder);
	}

	public class SurfaceView : View
	{
		public SurfaceView (Context context, IAttributeSet attrs) : base (context, attrs) { }

		public ISurfaceHolder Holder => null;
	}
}
