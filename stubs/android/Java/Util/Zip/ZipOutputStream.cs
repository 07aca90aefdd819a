// Stand-in for java.util.zip.ZipOutputStream and ZipEntry of Mono.Android: a real zip archive
// written with System.IO.Compression.
using System.IO.Compression;
using Java.IO;

namespace Java.Util.Zip
{
	public class ZipEntry : Java.Lang.Object
	{
		public ZipEntry (string name) { Name = name; }

		public string Name { get; }
	}

	public class ZipOutputStream : OutputStream
	{
		readonly ZipArchive mArchive;
		System.IO.Stream mEntry;

		public ZipOutputStream (System.IO.Stream output) : base (output)
		{
			mArchive = new ZipArchive (output, ZipArchiveMode.Create, leaveOpen: true);
		}

		/// <summary>Ends the current entry, if any, and starts writing e (deflated).</summary>
		public virtual void PutNextEntry (ZipEntry e)
		{
			CloseEntry ();
			Io (() => mEntry = mArchive.CreateEntry (e.Name, CompressionLevel.Optimal).Open ());
		}

		public override void Write (byte[] buffer)
		{
			if (mEntry == null)
				throw new IOException ("no current ZIP entry");
			Io (() => mEntry.Write (buffer));
		}

		public virtual void CloseEntry ()
		{
			Io (() => mEntry?.Dispose ());
			mEntry = null;
		}

		/// <summary>Ends the last entry, writes the central directory and closes the stream.</summary>
		public override void Close ()
		{
			CloseEntry ();
			Io (mArchive.Dispose);
			base.Close ();
		}
	}
}
