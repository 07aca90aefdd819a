/*
 * Builds the protobuf file descriptor for the validation message type once and exposes it through
 * a read-only property. The static constructor decodes an embedded base64 serialized descriptor
 * and links it to the hashed image descriptor it depends on. It then registers the message class
 * with its parser, property names, oneof names and nested OS-type enum. Any access to Descriptor
 * runs that constructor first, so readers always see the finished descriptor.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
/// <summary>Holder for reflection information generated from the validation message proto file</summary>
public static class CountermarkValidationMessageReflection {

  #region Descriptor
  /// <summary>File descriptor for the validation message proto file</summary>
  public static pbr::FileDescriptor Descriptor {
    // No work or locking happens here, because the runtime runs the static constructor exactly
    // once before this getter can first execute.
    get { return descriptor; }
  }
  /// <summary>
  /// Assigned only inside the static constructor, and nothing shown reassigns it afterwards.
  /// </summary>
  private static pbr::FileDescriptor descriptor;

  /// <summary>
  /// Order matters here, because the bytes must be decoded before the descriptor can be built from
  /// them. Reading CountermarkHashedImageReflection.Descriptor in the array argument runs that
  /// class's initializer first, so the dependency already exists. If decoding or building throws,
  /// the type initializer fails and every later access to this class raises
  /// TypeInitializationException.
  /// </summary>
  static CountermarkValidationMessageReflection() {
    // string.Concat joins the chunks into one base64 string before the single decode. Splitting it
    // into pieces does not change the resulting bytes, so only the joined text must stay valid
    // base64.
    byte[] descriptorData = global::System.Convert.FromBase64String(
        string.Concat(
          "CjRnb29nbGUvcHJvdG9idWYvY291bnRlcm1hcmtfdmFsaWRhdGlvbl9tZXNz",
          "YWdlLnByb3RvGi5nb29nbGUvcHJvdG9idWYvY291bnRlcm1hcmtfaGFzaGVk",
          "X2ltYWdlLnByb3RvIq0NCh5Db3VudGVybWFya19WYWxpZGF0aW9uX01lc3Nh",
          "Z2USGgoQcHJvdG9jb2xfdmVyc2lvbhgBIAEoB0gAEh4KFHByb3RvY29sX3N1",
          "Yl92ZXJzaW9uGAIgASgHSAESGwoRdG90YWxfZGF0YV9sZW5ndGgYAyABKAdI",
          "AhITCgl0eXBlX2RhdGEYBCABKAdIAxIWCgxpbWFnZV9maWx0ZXIYBSABKAdI",
          "BBIVCgtpbWFnZV93aWR0aBgGIAEoB0gFEhYKDGltYWdlX2hlaWdodBgHIAEo",
          "B0gGEhIKCHNpbV9kYXRhGAggASgMSAcSIAoWY29tcHJlc3NlZF9sZW5ndGhf",
          "ZGF0YRgJIAEoB0gIEhkKD2NvbXByZXNzZWRfZGF0YRgKIAEoDEgJEhMKCWxv",
          "bmdpdHVkZRgLIAEoAUgKEhIKCGxhdGl0dWRlGAwgASgBSAsSIgoYYXBwbGlj",
          "YXRpb25fdmVyc2lvbl9uYW1lGA0gASgJSAwSEgoIbGFuZ3VhZ2UYDiABKAlI",
          "DRIQCgZkZXZpY2UYDyABKAlIDhISCghicmFuZGluZxgQIAEoCUgPEhYKDHBo",
          "b25lX251bWJlchgRIAEoCUgQEiMKGXBob25lX251bWJlcl9jb3VudHJ5X2Nv",
          "ZGUYEiABKAlIERIOCgRjaXR5GBMgASgJSBISFQoLcG9zdGFsX2NvZGUYFCAB",
          "KAlIExIRCgdjb3VudHJ5GBUgASgJSBQSLgoLcGhvbmVfaW1hZ2UYFiABKAsy",
          "GS5Db3VudGVybWFya19IYXNoZWRfSW1hZ2USGwoRcGhvbmVfdGVtcGVyYXR1",
          "cmUYFyABKA9IFRIPCgVlbWFpbBgYIAEoCUgWElcKDXZhbGlkYXRpb25fb3MY",
          "GSABKA4yPi5Db3VudGVybWFya19WYWxpZGF0aW9uX01lc3NhZ2UuQ291bnRl",
          "cm1hcmtfVmFsaWRhdGlvbl9Pc19UeXBlSBcSEgoIbGlua19rZXkYGiABKAdI",
          "GBITCgl6b29tX2RhdGEYGyABKAFIGRIUCgpmbGFzaF9kYXRhGBwgASgHSBoS",
          "GAoOc2hhcnBuZXNzX2RhdGEYHSABKAFIGxIUCgptZXNzYWdlX2lkGB4gASgH",
          "SBwSIQoXc2hhcnBuZXNzX2RhdGFfbXVsdGlwbGUYHyABKAlIHRITCgl1bmRl",
          "Y29kZWQYICABKAlIHhIUCgppbWFnZV90eXBlGCEgASgHSB8iSwoeQ291bnRl",
          "cm1hcmtfVmFsaWRhdGlvbl9Pc19UeXBlEhMKD1VOS05PV05fT1NfVFlQRRAA",
          "EgsKB0FORFJPSUQQARIHCgNJT1MQAkIYChZvbmVvZl9wcm90b2NvbF92ZXJz",
          "aW9uQhwKGm9uZW9mX3Byb3RvY29sX3N1Yl92ZXJzaW9uQhkKF29uZW9mX3Rv",
          "dGFsX2RhdGFfbGVuZ3RoQhEKD29uZW9mX3R5cGVfZGF0YUIUChJvbmVvZl9p",
          "bWFnZV9maWx0ZXJCEwoRb25lb2ZfaW1hZ2Vfd2lkdGhCFAoSb25lb2ZfaW1h",
          "Z2VfaGVpZ2h0QhAKDm9uZW9mX3NpbV9kYXRhQh4KHG9uZW9mX2NvbXByZXNz",
          "ZWRfbGVuZ3RoX2RhdGFCFwoVb25lb2ZfY29tcHJlc3NlZF9kYXRhQhEKD29u",
          "ZW9mX2xvbmdpdHVkZUIQCg5vbmVvZl9sYXRpdHVkZUIgCh5vbmVvZl9hcHBs",
          "aWNhdGlvbl92ZXJzaW9uX25hbWVCEAoOb25lb2ZfbGFuZ3VhZ2VCDgoMb25l",
          "b2ZfZGV2aWNlQhAKDm9uZW9mX2JyYW5kaW5nQhQKEm9uZW9mX3Bob25lX251",
          "bWJlckIhCh9vbmVvZl9waG9uZV9udW1iZXJfY291bnRyeV9jb2RlQgwKCm9u",
          "ZW9mX2NpdHlCEwoRb25lb2ZfcG9zdGFsX2NvZGVCDwoNb25lb2ZfY291bnRy",
          "eUIZChdvbmVvZl9waG9uZV90ZW1wZXJhdHVyZUINCgtvbmVvZl9lbWFpbEIV",
          "ChNvbmVvZl92YWxpZGF0aW9uX29zQhAKDm9uZW9mX2xpbmtfa2V5QhEKD29u",
          "ZW9mX3pvb21fZGF0YUISChBvbmVvZl9mbGFzaF9kYXRhQhYKFG9uZW9mX3No",
          "YXJwbmVzc19kYXRhQhIKEG9uZW9mX21lc3NhZ2VfaWRCHwodb25lb2Zfc2hh",
          "cnBuZXNzX2RhdGFfbXVsdGlwbGVCEQoPb25lb2ZfdW5kZWNvZGVkQhIKEG9u",
          "ZW9mX2ltYWdlX3R5cGVQAGIGcHJvdG8z"));
    // FromGeneratedCode parses the bytes, resolves the listed dependency, and binds the message
    // class to the descriptor. The property and oneof names are matched to the descriptor's fields
    // and oneofs by position, so their order must follow the schema. There are 33 property names
    // but 32 oneof names, because PhoneImage is the only property without a matching Oneof entry.
    // The outer nulls mean no file-level enums or extensions, and the inner trailing nulls mean no
    // nested messages or extensions.
    descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
        new pbr::FileDescriptor[] { global::CountermarkHashedImageReflection.Descriptor, },
        new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
          new pbr::GeneratedClrTypeInfo(typeof(global::Countermark_Validation_Message), global::Countermark_Validation_Message.Parser,
            new[]{ "ProtocolVersion", "ProtocolSubVersion", "TotalDataLength", "TypeData", "ImageFilter", "ImageWidth", "ImageHeight", "SimData", "CompressedLengthData", "CompressedData", "Longitude", "Latitude", "ApplicationVersionName", "Language", "Device", "Branding", "PhoneNumber", "PhoneNumberCountryCode", "City", "PostalCode", "Country", "PhoneImage", "PhoneTemperature", "Email", "ValidationOs", "LinkKey", "ZoomData", "FlashData", "SharpnessData", "MessageId", "SharpnessDataMultiple", "Undecoded", "ImageType" },
            new[]{ "OneofProtocolVersion", "OneofProtocolSubVersion", "OneofTotalDataLength", "OneofTypeData", "OneofImageFilter", "OneofImageWidth", "OneofImageHeight", "OneofSimData", "OneofCompressedLengthData", "OneofCompressedData", "OneofLongitude", "OneofLatitude", "OneofApplicationVersionName", "OneofLanguage", "OneofDevice", "OneofBranding", "OneofPhoneNumber", "OneofPhoneNumberCountryCode", "OneofCity", "OneofPostalCode", "OneofCountry", "OneofPhoneTemperature", "OneofEmail", "OneofValidationOs", "OneofLinkKey", "OneofZoomData", "OneofFlashData", "OneofSharpnessData", "OneofMessageId", "OneofSharpnessDataMultiple", "OneofUndecoded", "OneofImageType" },
            new[]{ typeof(global::Countermark_Validation_Message.Types.Countermark_Validation_Os_Type) }, null, null)
        }));
  }
  #endregion

}

#endregion Designer generated code
