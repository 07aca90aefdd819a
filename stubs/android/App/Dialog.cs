// Stand-in for android.app.Dialog and AlertDialog of Mono.Android: a shown dialog stays on the
// screen (the host lists it) until one of its buttons is pressed or it is cancelled.
using System;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Android.App
{
	public class Dialog : Java.Lang.Object
	{
		internal Dialog (Context context) { Context = context; }

		public Context Context { get; }
		internal bool Cancelable = true;

		public bool IsShowing => ActivityThread.Current.Dialogs.Contains (this);

		public void Show ()
		{
			if (!IsShowing)
				ActivityThread.Current.Dialogs.Add (this);
		}

		public void Dismiss () => ActivityThread.Current.Dialogs.Remove (this);

		/// <summary>
		/// Always gives null in this stub, unlike Android, where a dialog finds the view with that
		/// id in its window's content.
		/// </summary>
		public View FindViewById (int id) => null;
	}

	public sealed class DialogClickEventArgs : EventArgs
	{
		internal DialogClickEventArgs (int which) { Which = which; }
		public int Which { get; }
	}

	public class AlertDialog : Dialog
	{
		public const int ButtonPositive = -1, ButtonNegative = -2, ButtonNeutral = -3;

		internal string Title, Message;
		internal View View;
		internal readonly (string Text, EventHandler<DialogClickEventArgs> Handler)[] Buttons = new (string, EventHandler<DialogClickEventArgs>)[3];

		AlertDialog (Context context) : base (context) { }

		/// <summary>The user presses a button (-1 positive, -2 negative, -3 neutral): the dialog closes and its handler runs.</summary>
		public void Press (int which)
		{
			var button = Buttons [-1 - which];
			if (button.Text == null)
				return;
			Dismiss ();
			button.Handler?.Invoke (this, new DialogClickEventArgs (which));
		}

		public sealed class Builder : Java.Lang.Object
		{
			readonly AlertDialog mDialog;

			public Builder (Context context) { mDialog = new AlertDialog (context); }

			string Text (int resId) => mDialog.Context.GetString (resId);

			public Builder SetTitle (string title) { mDialog.Title = title; return this; }
			public Builder SetTitle (int titleId) => SetTitle (Text (titleId));
			public Builder SetMessage (string message) { mDialog.Message = message; return this; }
			public Builder SetMessage (int messageId) => SetMessage (Text (messageId));
			public Builder SetView (View view) { mDialog.View = view; return this; }
			public Builder SetCancelable (bool cancelable) { mDialog.Cancelable = cancelable; return this; }

			internal Builder SetButton (int which, string text, EventHandler<DialogClickEventArgs> handler)
			{
				mDialog.Buttons [-1 - which] = (text, handler);
				return this;
			}

			public Builder SetPositiveButton (int textId, EventHandler<DialogClickEventArgs> handler) => SetButton (ButtonPositive, Text (textId), handler);
			public Builder SetNegativeButton (int textId, EventHandler<DialogClickEventArgs> handler) => SetButton (ButtonNegative, Text (textId), handler);
			public Builder SetNeutralButton (int textId, EventHandler<DialogClickEventArgs> handler) => SetButton (ButtonNeutral, Text (textId), handler);

			public AlertDialog Show ()
			{
				mDialog.Show ();
				return mDialog;
			}
		}
	}
}
