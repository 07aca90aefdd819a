// Stand-in for android.content.SharedPreferences of Mono.Android: values kept in memory and
// written to <data folder>/shared_prefs/<name>.xml, so they survive a restart.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Android.Content
{
	public interface ISharedPreferences
	{
		bool Contains (string key);
		bool GetBoolean (string key, bool defValue);
		float GetFloat (string key, float defValue);
		string GetString (string key, string defValue);
		ICollection<string> GetStringSet (string key, ICollection<string> defValues);
		ISharedPreferencesEditor Edit ();
	}

	public interface ISharedPreferencesEditor
	{
		ISharedPreferencesEditor PutBoolean (string key, bool value);
		ISharedPreferencesEditor PutString (string key, string value);
		ISharedPreferencesEditor PutStringSet (string key, ICollection<string> values);
		bool Commit ();
		void Apply ();
	}

	internal sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
	{
		static readonly Dictionary<string, SharedPreferences> sOpen = new ();
		readonly string mFile;
		readonly Dictionary<string, object> mMap = new ();

		SharedPreferences (string file)
		{
			mFile = file;
			if (!File.Exists (file))
				return;
			foreach (var e in XDocument.Load (file).Root.Elements ()) {
				var key = (string)e.Attribute ("name");
				mMap [key] = e.Name.LocalName switch {
					"boolean" => (bool)e.Attribute ("value"),
					"set" => new HashSet<string> (e.Elements ("string").Select (s => s.Value)),
					_ => (object)e.Value,
				};
			}
		}

		internal static SharedPreferences Open (string name)
		{
			lock (sOpen) {
				if (!sOpen.TryGetValue (name, out var prefs)) {
					var dir = Path.Combine (Android.App.Application.DataDir, "shared_prefs");
					Directory.CreateDirectory (dir);
					sOpen [name] = prefs = new SharedPreferences (Path.Combine (dir, name + ".xml"));
				}
				return prefs;
			}
		}

		/// <summary>
		/// A stored value of another type gives defValue in this stub, unlike Android, which throws
		/// ClassCastException.
		/// </summary>
		T Get<T> (string key, T defValue)
		{
			lock (mMap)
				return mMap.TryGetValue (key, out var v) && v is T t ? t : defValue;
		}

		public bool Contains (string key) { lock (mMap) return mMap.ContainsKey (key); }
		public bool GetBoolean (string key, bool defValue) => Get (key, defValue);
		public float GetFloat (string key, float defValue) => Get (key, defValue);
		public string GetString (string key, string defValue) => Get (key, defValue);
		public ICollection<string> GetStringSet (string key, ICollection<string> defValues)
		{
			var set = Get<HashSet<string>> (key, null);
			return set == null ? defValues : new HashSet<string> (set);
		}

		public ISharedPreferencesEditor Edit () => new Editor (this);

		// The snapshot and its save happen under one lock, so an older snapshot never overwrites a newer one.
		void Write ()
		{
			lock (this) {
				XElement root;
				lock (mMap)
					root = new XElement ("map", mMap.Select (kv => kv.Value switch {
						bool b => new XElement ("boolean", new XAttribute ("name", kv.Key), new XAttribute ("value", b)),
						HashSet<string> s => new XElement ("set", new XAttribute ("name", kv.Key), s.Select (v => new XElement ("string", v))),
						_ => new XElement ("string", new XAttribute ("name", kv.Key), kv.Value),
					}));
				root.Save (mFile);
			}
		}

		sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
		{
			readonly SharedPreferences mPrefs;
			readonly Dictionary<string, object> mChanges = new ();

			public Editor (SharedPreferences prefs) { mPrefs = prefs; }

			ISharedPreferencesEditor Put (string key, object value)
			{
				lock (mChanges)
					mChanges [key] = value;
				return this;
			}

			public ISharedPreferencesEditor PutBoolean (string key, bool value) => Put (key, value);
			public ISharedPreferencesEditor PutString (string key, string value) => Put (key, value);
			public ISharedPreferencesEditor PutStringSet (string key, ICollection<string> values) => Put (key, values == null ? null : new HashSet<string> (values));

			public bool Commit ()
			{
				lock (mChanges) {
					lock (mPrefs.mMap)
						foreach (var kv in mChanges)
							if (kv.Value == null)
								mPrefs.mMap.Remove (kv.Key);
							else
								mPrefs.mMap [kv.Key] = kv.Value;
					mChanges.Clear ();
				}
				mPrefs.Write ();
				// The save happens before Commit returns, and a failed save throws in this stub,
				// where Android's commit returns false.
				return true;
			}

			/// <summary>
			/// Apply saves the file at once, on the caller's thread, unlike Android, which updates
			/// memory at once and writes the file in the background.
			/// </summary>
			public void Apply () => Commit ();
		}
	}
}
