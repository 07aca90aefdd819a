// Part of the Android stand-in: what aapt and the package manager give a real app at run time.
// Reads R.txt (written by the resource designer generator), Resources/ and AndroidManifest.xml
// from the app's output folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Android.Runtime
{
	internal static class ResourceTable
	{
		internal static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
		static readonly Dictionary<int, (string Type, string Name)> sById = new ();
		static readonly Dictionary<(string, string), int> sByName = new ();
		static readonly Dictionary<string, XElement> sValues = new ();
		static bool sLoaded;

		internal static string Root => Path.Combine (AppContext.BaseDirectory, "Resources");

		static void Load ()
		{
			lock (sById) {
				if (sLoaded)
					return;
				var rtxt = Path.Combine (AppContext.BaseDirectory, "R.txt");
				if (File.Exists (rtxt)) {
					foreach (var line in File.ReadAllLines (rtxt)) {
						var p = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
						if (p.Length == 4 && p [0] == "int") {
							int id = Convert.ToInt32 (p [3], 16);
							sById [id] = (p [1], p [2]);
							sByName [(p [1], p [2])] = id;
						}
					}
				}
				var values = Path.Combine (Root, "values");
				if (Directory.Exists (values)) {
					foreach (var f in Directory.GetFiles (values, "*.xml"))
						foreach (var e in XDocument.Load (f).Root.Elements ()) {
							var name = (string)e.Attribute ("name");
							if (name != null && e.Name.LocalName != "public" && e.Name.LocalName != "item")
								sValues [Kind (e.Name.LocalName) + "/" + name] = e;
						}
				}
				sLoaded = true;
			}
		}

		static string Kind (string element) => element == "string-array" ? "array" : element;

		internal static (string Type, string Name) Name (int id)
		{
			Load ();
			if (sById.TryGetValue (id, out var n))
				return n;
			throw new Content.Res.Resources.NotFoundException ("Resource ID #0x" + id.ToString ("x"));
		}

		internal static int Id (string type, string name)
		{
			Load ();
			return sByName.TryGetValue ((type, name), out var id) ? id : 0;
		}

		/// <summary>Resolves "@type/name" to its id, "@+id/name" included.</summary>
		internal static int Reference (string value)
		{
			if (value == null || !value.StartsWith ("@"))
				return 0;
			var p = value.TrimStart ('@', '+').Split ('/');
			return p.Length == 2 ? Id (p [0], p [1]) : 0;
		}

		internal static XElement Value (string type, string name)
		{
			Load ();
			sValues.TryGetValue (type + "/" + name, out var e);
			return e ?? throw new Content.Res.Resources.NotFoundException (type + "/" + name);
		}

		/// <summary>A text as aapt stores it: quotes dropped, escapes resolved, references followed.</summary>
		internal static string Text (string raw)
		{
			if (raw == null)
				return null;
			if (raw.StartsWith ("@string/"))
				return GetString (Id ("string", raw.Substring (8)));
			raw = raw.Trim ();
			if (raw.Length >= 2 && raw [0] == '"' && raw [^1] == '"')
				raw = raw.Substring (1, raw.Length - 2);
			return raw.Replace ("\\n", "\n").Replace ("\\'", "'").Replace ("\\\"", "\"").Replace ("\\@", "@");
		}

		internal static string GetString (int id)
		{
			var n = Name (id);
			return Text (Value (n.Type, n.Name).Value);
		}

		internal static string[] GetStringArray (int id)
		{
			var n = Name (id);
			return Value ("array", n.Name).Elements ("item").Select (i => Text (i.Value)).ToArray ();
		}

		/// <summary>The file of a layout, menu, xml, raw or drawable resource.</summary>
		internal static string FilePath (int id)
		{
			var n = Name (id);
			// The first folder whose name starts with the type wins, such as drawable-hdpi over
			// drawable, without matching the device configuration as the platform's resource
			// lookup does.
			foreach (var dir in Directory.GetDirectories (Root, n.Type + "*"))
				foreach (var f in Directory.GetFiles (dir, n.Name + ".*"))
					return f;
			throw new Content.Res.Resources.NotFoundException (n.Type + "/" + n.Name);
		}

		internal static XElement Xml (int id) => XDocument.Load (FilePath (id)).Root;

		static XElement sManifest;
		internal static XElement Manifest => sManifest ??= XDocument.Load (Path.Combine (AppContext.BaseDirectory, "AndroidManifest.xml")).Root;
	}
}
