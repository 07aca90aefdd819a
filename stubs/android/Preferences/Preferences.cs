// Stand-in for android.preference (PreferenceManager, PreferenceActivity, Preference) of
// Mono.Android: the settings screen built from the app's preferences XML, its defaults, and the
// app's default SharedPreferences.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Runtime;

namespace Android.Preferences
{
	/// <summary>
	/// Preferences are inflated from every element whose name ends in Preference, and only
	/// CheckBoxPreference is treated as a boolean, so a SwitchPreference default is stored as a
	/// string here, unlike Android, which stores a boolean.
	/// </summary>
	public static class PreferenceManager
	{
		const string KeyHasSetDefaultValues = "_has_set_default_values";

		public static ISharedPreferences GetDefaultSharedPreferences (Context context) => context.GetSharedPreferences (Application.Context.PackageName + "_preferences", FileCreationMode.Private);

		/// <summary>Stores each preference's android:defaultValue that has no value yet, once (or again when readAgain).</summary>
		public static void SetDefaultValues (Context context, int resId, bool readAgain)
		{
			var defaults = context.GetSharedPreferences (Application.Context.PackageName + "_preferences_has_set_default_values", FileCreationMode.Private);
			if (!readAgain && defaults.GetBoolean (KeyHasSetDefaultValues, false))
				return;
			var prefs = GetDefaultSharedPreferences (context);
			var editor = prefs.Edit ();
			foreach (var p in Preference.Inflate (context, resId))
				if (p.Key != null && p.DefaultValue != null && !prefs.Contains (p.Key))
					p.PutDefault (editor);
			editor.Commit ();
			defaults.Edit ().PutBoolean (KeyHasSetDefaultValues, true).Commit ();
		}
	}

	/// <summary>One entry of a settings screen.</summary>
	public class Preference : Java.Lang.Object
	{
		internal string Kind, Key, Title, Summary, DefaultValue;
		internal string[] EntryValues;
		internal Intent Intent;

		internal static List<Preference> Inflate (Context context, int resId) =>
			ResourceTable.Xml (resId).Descendants ().Where (e => e.Name.LocalName.EndsWith ("Preference")).Select (e => {
				string A (string n) => (string)e.Attribute (ResourceTable.AndroidNs + n);
				string[] Array (string n) => A (n) == null ? null : context.Resources.GetStringArray (ResourceTable.Reference (A (n)));
				var target = e.Element ("intent");
				return new Preference {
					Kind = e.Name.LocalName, Key = A ("key"), Title = ResourceTable.Text (A ("title")), Summary = ResourceTable.Text (A ("summary")),
					DefaultValue = ResourceTable.Text (A ("defaultValue")),
					EntryValues = Array ("entryValues"),
					Intent = target == null ? null : new Intent { Component = Type.GetType ((string)target.Attribute (ResourceTable.AndroidNs + "targetClass") + ", " + context.GetType ().Assembly.GetName ().Name) },
				};
			}).ToList ();

		internal bool IsBoolean => Kind == "CheckBoxPreference";
		internal bool IsSet => Kind == "MultiSelectListPreference";

		internal void PutDefault (ISharedPreferencesEditor editor)
		{
			if (IsBoolean)
				editor.PutBoolean (Key, bool.Parse (DefaultValue));
			else if (IsSet)
				editor.PutStringSet (Key, Application.Context.Resources.GetStringArray (ResourceTable.Reference (DefaultValue)));
			else
				editor.PutString (Key, DefaultValue);
		}
	}

	/// <summary>A screen listing the preferences of an XML resource; the host shows and edits them.</summary>
	public class PreferenceActivity : Activity
	{
		internal readonly List<Preference> Preferences = new ();

		public void AddPreferencesFromResource (int preferencesResId) => Preferences.AddRange (Preference.Inflate (this, preferencesResId));

		ISharedPreferences Shared => PreferenceManager.GetDefaultSharedPreferences (this);

		/// <summary>The stored value a preference shows.</summary>
		internal string Value (Preference p) =>
			p.Key == null ? "" : p.IsBoolean ? Shared.GetBoolean (p.Key, false).ToString () : p.IsSet ? string.Join (",", Shared.GetStringSet (p.Key, new string[0])) : Shared.GetString (p.Key, "");

		/// <summary>The user taps a preference: a check box toggles, a screen link opens, others ask for the value.</summary>
		internal void Click (Preference p)
		{
			if (p.Intent != null) {
				StartActivity (p.Intent);
				return;
			}
			if (p.IsBoolean) {
				Shared.Edit ().PutBoolean (p.Key, !Shared.GetBoolean (p.Key, false)).Apply ();
				return;
			}
			var field = new Android.Widget.EditText (this) { Text = Value (p) };
			var choices = p.EntryValues;
			// List and multi-select preferences are edited by typing into a text field, with their
			// entry values listed in the message, unlike Android, which offers the entries to pick
			// from; typed values that are not among the entry values are dropped.
			new AlertDialog.Builder (this).SetTitle (p.Title)
				.SetMessage (choices == null ? p.Summary : string.Join (p.IsSet ? ", (several, with commas) " : " | ", choices))
				.SetView (field)
				.SetButton (AlertDialog.ButtonNegative, "Cancel", null)
				.SetButton (AlertDialog.ButtonPositive, "OK", (s, e) => {
					var value = field.Text.Trim ();
					if (p.IsSet)
						Shared.Edit ().PutStringSet (p.Key, value.Split (',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).Where (v => choices.Contains (v)).ToList ()).Apply ();
					else if (choices == null || choices.Contains (value))
						Shared.Edit ().PutString (p.Key, value).Apply ();
				}).Show ();
		}
	}
}
