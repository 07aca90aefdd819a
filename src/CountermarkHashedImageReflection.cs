/*
 * Builds the file descriptor for the hashed-image message from embedded descriptor bytes in a
 * static constructor. It registers Countermark_Hashed_Image with its parser, four properties, four
 * oneofs and two nested enum types so reflection can resolve them.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
#region Messages, enums and maps from google/protobuf/countermark_hashed_image.proto

/// <summary>Holder for reflection information generated from google/protobuf/countermark_hashed_image.proto</summary>
public static class CountermarkHashedImageReflection {

	#region Descriptor
	/// <summary>File descriptor for google/protobuf/countermark_hashed_image.proto</summary>
	public static pbr::FileDescriptor Descriptor {
		// Assigned once by the static constructor, which runs before the first access to any
		// static member.
		get { return descriptor; }
	}
	private static pbr::FileDescriptor descriptor;

	static CountermarkHashedImageReflection() {
		byte[] descriptorData = global::System.Convert.FromBase64String(
			string.Concat(
			"Ci5nb29nbGUvcHJvdG9idWYvY291bnRlcm1hcmtfaGFzaGVkX2ltYWdlLnBy",
			"b3RvIoUEChhDb3VudGVybWFya19IYXNoZWRfSW1hZ2USFgoMaW1hZ2VfYnVm",
			"ZmVyGAEgASgMSAASVAoRaW1hZ2VfYnVmZmVyX3R5cGUYAiABKA4yNy5Db3Vu",
			"dGVybWFya19IYXNoZWRfSW1hZ2UuQ291bnRlcm1hcmtfSW1hZ2VfQnVmZmVy",
			"X1R5cGVIARIUCgppbWFnZV9oYXNoGAMgASgJSAISUAoPaW1hZ2VfaGFzaF90",
			"eXBlGAQgASgOMjUuQ291bnRlcm1hcmtfSGFzaGVkX0ltYWdlLkNvdW50ZXJt",
			"YXJrX0ltYWdlX0hhc2hfVHlwZUgDIlEKHUNvdW50ZXJtYXJrX0ltYWdlX0J1",
			"ZmZlcl9UeXBlEhoKFklNQUdFX0JVRkZFUl9VTkRFRklORUQQABIUChBJTUFH",
			"RV9CVUZGRVJfUE5HEAEiYgobQ291bnRlcm1hcmtfSW1hZ2VfSGFzaF9UeXBl",
			"EhgKFElNQUdFX0hBU0hfVU5ERUZJTkVEEAASFQoRSU1BR0VfSEFTSF9CTEFL",
			"RTIQARISCg5JTUFHRV9IQVNIX01ENRACQhQKEm9uZW9mX2ltYWdlX2J1ZmZl",
			"ckIZChdvbmVvZl9pbWFnZV9idWZmZXJfdHlwZUISChBvbmVvZl9pbWFnZV9o",
			"YXNoQhcKFW9uZW9mX2ltYWdlX2hhc2hfdHlwZWIGcHJvdG8z"));
		// The empty dependency array means this file links against no other descriptor. Property
		// and oneof names must match the message class's C# accessors.
		descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
			new pbr::FileDescriptor[] { },
			new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
				new pbr::GeneratedClrTypeInfo(typeof(global::Countermark_Hashed_Image), global::Countermark_Hashed_Image.Parser, new[]{ "ImageBuffer", "ImageBufferType", "ImageHash", "ImageHashType" }, new[]{ "OneofImageBuffer", "OneofImageBufferType", "OneofImageHash", "OneofImageHashType" }, new[]{ typeof(global::Countermark_Hashed_Image.Types.Countermark_Image_Buffer_Type), typeof(global::Countermark_Hashed_Image.Types.Countermark_Image_Hash_Type) }, null, null)
			}));
	}
	#endregion
}
#endregion

#endregion Designer generated code
