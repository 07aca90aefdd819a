// Stand-in for android.view (View, ViewGroup, ViewStates, MotionEvent, Window, WindowManager,
// Display, LayoutInflater) of Mono.Android: views inflated from the app's layout XML, with the
// state the host reads back and the events a touch raises.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
	/// <summary>
	/// Views inflated from layout XML take only their id, visibility, text and image attributes,
	/// and every view measures the whole screen; a view with no parent counts as shown, unlike
	/// Android, where a view not attached to a window is not shown.
	/// </summary>
	public enum ViewStates
	{
		Visible = 0,
		Invisible = 4,
		Gone = 8,
	}

	public enum MotionEventActions
	{
		Down = 0,
		Up = 1,
		Move = 2,
	}

	public sealed class MotionEvent : Java.Lang.Object
	{
		public MotionEvent (MotionEventActions action) { Action = action; }
		public MotionEventActions Action { get; }
	}

	public class View : Java.Lang.Object
	{
		public View (Context context) { Context = context; }
		public View (Context context, IAttributeSet attrs) : this (context)
		{
			if (attrs is XmlAttributes a)
				a.Apply (this);
		}

		public Context Context { get; }
		public int Id { get; set; }
		public ViewStates Visibility { get; set; }
		public ViewGroup Parent { get; internal set; }
		public string ContentDescription { get; set; }

		public event EventHandler Click;
		public event EventHandler<TouchEventArgs> Touch;

		public void SetBackgroundColor (Android.Graphics.Color color) { }

		/// <summary>
		/// Only a null listener has an effect, and it clears every Click handler; a non-null
		/// listener is ignored, unlike Android, which calls it on each click.
		/// </summary>
		public void SetOnClickListener (IOnClickListener l)
		{
			if (l == null)
				Click = null;
		}

		public View FindViewById (int id) => Descendants ().FirstOrDefault (v => v.Id == id);

		internal IEnumerable<View> Descendants ()
		{
			yield return this;
			if (this is ViewGroup g)
				foreach (var child in g.Children)
					foreach (var v in child.Descendants ())
						yield return v;
		}

		/// <summary>True when this view and all its parents are visible.</summary>
		public bool IsShown => Visibility == ViewStates.Visible && (Parent == null || Parent.IsShown);

		/// <summary>The view's size: views fill the screen they are laid out on.</summary>
		public int Width => DisplayMetrics.Screen.WidthPixels;
		public int Height => DisplayMetrics.Screen.HeightPixels;

		Android.Graphics.Bitmap mFrame;

		protected virtual void OnDraw (Android.Graphics.Canvas canvas) { }

		/// <summary>The view is drawn again, into its own frame, on the main thread.</summary>
		public void Invalidate () => Android.App.ActivityThread.Current.Post (() => {
			mFrame ??= Android.Graphics.Bitmap.CreateBitmap (Width, Height, Android.Graphics.Bitmap.Config.Argb8888);
			var canvas = new Android.Graphics.Canvas (mFrame);
			canvas.Clear ();
			OnDraw (canvas);
		});

		/// <summary>A tap by the user: touch down, touch up, then the click.</summary>
		public void PerformClick ()
		{
			// Touch events are raised before the click here, unlike Android, where performClick
			// dispatches no touch events.
			Touch?.Invoke (this, new TouchEventArgs (new MotionEvent (MotionEventActions.Down)));
			Touch?.Invoke (this, new TouchEventArgs (new MotionEvent (MotionEventActions.Up)));
			Click?.Invoke (this, EventArgs.Empty);
		}

		public interface IOnClickListener
		{
		}

		public sealed class TouchEventArgs : EventArgs
		{
			public TouchEventArgs (MotionEvent e) { Event = e; }
			public MotionEvent Event { get; }
		}
	}

	public class ViewGroup : View
	{
		internal readonly List<View> Children = new ();

		public ViewGroup (Context context) : base (context) { }
		public ViewGroup (Context context, IAttributeSet attrs) : base (context, attrs) { }

		public void AddView (View child)
		{
			child.Parent = this;
			Children.Add (child);
		}
	}

	/// <summary>The attributes of one element of a layout file.</summary>
	internal sealed class XmlAttributes : Java.Lang.Object, IAttributeSet
	{
		readonly XElement mElement;

		public XmlAttributes (XElement element) { mElement = element; }

		internal string this [string name] => (string)mElement.Attribute (ResourceTable.AndroidNs + name);

		internal void Apply (View view)
		{
			view.Id = ResourceTable.Reference (this ["id"]);
			view.Visibility = this ["visibility"] switch { "gone" => ViewStates.Gone, "invisible" => ViewStates.Invisible, _ => ViewStates.Visible };
			if (view is Android.Widget.TextView tv && this ["text"] != null)
				tv.Text = ResourceTable.Text (this ["text"]);
			if (view is Android.Widget.ImageView iv && this ["src"] != null)
				iv.SetImageResource (ResourceTable.Reference (this ["src"]));
		}
	}

	public sealed class LayoutInflater : Java.Lang.Object
	{
		readonly Context mContext;

		LayoutInflater (Context context) { mContext = context; }

		public static LayoutInflater From (Context context) => new LayoutInflater (context);

		/// <summary>
		/// Returns the inflated view even when a root is given, unlike Android, which then returns
		/// the root it attached the view to.
		/// </summary>
		public View Inflate (int resource, ViewGroup root)
		{
			var view = Create (ResourceTable.Xml (resource));
			root?.AddView (view);
			return view;
		}

		View Create (XElement e)
		{
			var name = e.Name.LocalName;
			var type = name.Contains ('.') ? AppDomain.CurrentDomain.GetAssemblies ().Select (a => a.GetType (name)).FirstOrDefault (t => t != null)
				: Type.GetType ("Android.Widget." + name) ?? Type.GetType ("Android.Views." + name);
			if (type == null)
				throw new InflateException ("Binary XML file: Error inflating class " + name);
			var view = (View)Activator.CreateInstance (type, mContext, new XmlAttributes (e));
			if (view is ViewGroup group)
				foreach (var child in e.Elements ())
					group.AddView (Create (child));
			return view;
		}
	}

	public class InflateException : Java.Lang.RuntimeException
	{
		public InflateException (string message) : base (message) { }
	}

	public sealed class Window : Java.Lang.Object
	{
		readonly Context mContext;
		ViewGroup mDecor;

		internal Window (Context context) { mContext = context; }

		public View DecorView => mDecor ??= new ViewGroup (mContext);

		public void AddFlags (WindowManagerFlags flags) { }

		internal void SetContentView (View view)
		{
			var decor = (ViewGroup)DecorView;
			decor.Children.Clear ();
			decor.AddView (view);
		}
	}

	[Flags]
	public enum WindowManagerFlags
	{
		KeepScreenOn = 0x80,
	}

	public enum SurfaceOrientation
	{
		Rotation0 = 0,
		Rotation90 = 1,
		Rotation180 = 2,
		Rotation270 = 3,
	}

	public interface IWindowManager
	{
		Display DefaultDisplay { get; }
	}

	internal sealed class WindowManager : Java.Lang.Object, IWindowManager
	{
		public Display DefaultDisplay { get; } = new Display ();
	}

	/// <summary>The phone's screen: held in landscape (a quarter turn from its natural portrait), its rotation set by the host.</summary>
	public sealed class Display : Java.Lang.Object
	{
		public static SurfaceOrientation CurrentRotation = SurfaceOrientation.Rotation90;

		public SurfaceOrientation Rotation => CurrentRotation;
		public int Width => DisplayMetrics.Screen.WidthPixels;
		public int Height => DisplayMetrics.Screen.HeightPixels;

		public void GetSize (Android.Graphics.Point outSize)
		{
			outSize.X = Width;
			outSize.Y = Height;
		}
	}
}
