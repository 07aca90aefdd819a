// Stand-in for Android.Graphics.SurfaceTexture and the Android.Graphics.Format enum of
// Mono.Android: the texture a TextureView hands the camera to preview into. Nothing is drawn on
// this machine, so it carries no pixels; the app reads no Format value.
namespace Android.Graphics
{
	public class SurfaceTexture : Java.Lang.Object
	{
		public SurfaceTexture (int texName) { }
	}

	public enum Format
	{
	}
}
