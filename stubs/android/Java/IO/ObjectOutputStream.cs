// Stand-in for java.io.ObjectOutputStream of Mono.Android: writes the Java Object Serialization
// Stream Protocol (version 5) for the values the app writes, byte arrays.
using System;
using System.Buffers.Binary;

namespace Java.IO
{
	public class ObjectOutputStream : OutputStream
	{
		const byte TC_NULL = 0x70, TC_ARRAY = 0x75;

		// The class descriptor of byte[]: TC_CLASSDESC, name "[B" (UTF, 2 bytes), serialVersionUID
		// 0xACF317F8060854E0, flags SC_SERIALIZABLE, no fields, TC_ENDBLOCKDATA, no superclass.
		static readonly byte [] sByteArrayClassDesc = {
			0x72, 0x00, 0x02, (byte)'[', (byte)'B', 0xAC, 0xF3, 0x17, 0xF8, 0x06, 0x08, 0x54, 0xE0, 0x02, 0x00, 0x00, 0x78, TC_NULL
		};

		/// <summary>Writes the stream header (magic 0xACED, version 5) at once, as Java does.</summary>
		public ObjectOutputStream (System.IO.Stream output) : base (output)
		{
			Write (new byte [] { 0xAC, 0xED, 0x00, 0x05 });
		}

		public void WriteObject (Java.Lang.Object obj)
		{
			if (!(obj is Java.Lang.Object.Boxed { Value: byte [] bytes }))
				throw new NotSupportedException ("The stand-in serialises byte arrays only, not " + obj.GetType ());
			Write (new [] { TC_ARRAY });
			Write (sByteArrayClassDesc);
			var length = new byte [4];
			BinaryPrimitives.WriteInt32BigEndian (length, bytes.Length);
			Write (length);
			Write (bytes);
		}
	}
}
