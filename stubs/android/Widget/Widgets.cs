// Stand-in for android.widget (TextView, Button, EditText, ImageView, ImageButton, LinearLayout,
// FrameLayout, Toast) and android.graphics.drawable.Drawable (Android.Graphics.Drawables.Drawable)
// of Mono.Android: the state a user sees, kept for the host to show.
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	public class TextView : View
	{
		public TextView (Context context) : base (context) { }
		public TextView (Context context, IAttributeSet attrs) : base (context, attrs) { }

		public string Text { get; set; } = "";
		public Android.Text.InputTypes InputType { get; set; }

		public void SetText (string text, BufferType type) => Text = text;
		public void SetTextColor (Color color) { }
		public void SetSingleLine (bool singleLine) { }

		public enum BufferType
		{
			Normal = 0,
		}
	}

	public class Button : TextView
	{
		public Button (Context context, IAttributeSet attrs) : base (context, attrs) { }
	}

	public class EditText : TextView
	{
		public EditText (Context context) : base (context) { }
	}

	public class ImageView : View
	{
		public ImageView (Context context, IAttributeSet attrs) : base (context, attrs) { }

		/// <summary>What the view shows: a resource's name, or a bitmap's size.</summary>
		internal string Image;

		public void SetImageResource (int resId) => Image = resId == 0 ? null : ResourceTable.Name (resId).Name;
		public void SetImageDrawable (Android.Graphics.Drawables.Drawable drawable) => SetImageResource (drawable?.ResId ?? 0);
		public void SetImageBitmap (Bitmap bm) => Image = bm == null ? null : "bitmap " + bm.Width + "x" + bm.Height;
	}

	public class ImageButton : ImageView
	{
		public ImageButton (Context context, IAttributeSet attrs) : base (context, attrs) { }
	}

	public class LinearLayout : ViewGroup
	{
		public LinearLayout (Context context, IAttributeSet attrs) : base (context, attrs) { }
	}

	public class FrameLayout : ViewGroup
	{
		public FrameLayout (Context context, IAttributeSet attrs) : base (context, attrs) { }
	}

	public enum ToastLength
	{
		Short = 0,
	}

	public class Toast : Java.Lang.Object
	{
		public Toast (Context context) { }

		public ToastLength Duration { get; set; }
		public View View { get; set; }

		/// <summary>The toast appears: the host shows the texts of its view.</summary>
		public void Show ()
		{
			foreach (var v in View.Descendants ())
				if (v is TextView tv)
					Android.App.ActivityThread.Current.Note ("toast: " + tv.Text);
		}

		public void Cancel () { }
	}
}

namespace Android.Graphics.Drawables
{
	/// <summary>A drawable resource, known by its id.</summary>
	public class Drawable : Java.Lang.Object
	{
		internal Drawable (int resId) { ResId = resId; }
		internal int ResId { get; }
	}
}
