#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
/// <summary>Holds the reflection information for the response message schema.</summary>
public static class CountermarkResponseMessageReflection {

  #region Descriptor
  /// <summary>File descriptor for the response message schema.</summary>
  public static pbr::FileDescriptor Descriptor {
    // Returns the field set by the static constructor. C# runs that constructor before the first
    // access to any static member, so callers never see null. If construction threw, every access
    // raises TypeInitializationException instead.
    get { return descriptor; }
  }
  /// <summary>
  /// Assigned only in the static constructor. It is not readonly, but nothing else in this class
  /// writes to it.
  /// </summary>
  private static pbr::FileDescriptor descriptor;

  /// <summary>
  /// The runtime runs this once, thread-safely, before first use of the class. The order matters
  /// because the descriptor can only be built after the bytes are decoded. A malformed base64 text
  /// makes FromBase64String throw FormatException, which leaves the whole class unusable.
  /// </summary>
  static CountermarkResponseMessageReflection() {
    // The chunks are joined with string.Concat into one base64 text before decoding. The split
    // only keeps source lines short and does not change the result. The text holds the serialized
    // schema, so it must stay byte-exact: changing, dropping or reordering any chunk corrupts the
    // descriptor or makes decoding fail.
    byte[] descriptorData = global::System.Convert.FromBase64String(
        string.Concat(
          "CjJnb29nbGUvcHJvdG9idWYvY291bnRlcm1hcmtfcmVzcG9uc2VfbWVzc2Fn",
          "ZS5wcm90byLGHQocQ291bnRlcm1hcmtfUmVzcG9uc2VfTWVzc2FnZRIYCg5t",
          "ZXNzYWdlX2xpbmVfMRgBIAEoCUgAEhgKDm1lc3NhZ2VfbGluZV8yGAIgASgJ",
          "SAESGAoObWVzc2FnZV9saW5lXzMYAyABKAlIAhIYCg5tZXNzYWdlX2xpbmVf",
          "NBgEIAEoCUgDEksKEG1lc3NhZ2VfbnVtYmVyXzEYBSABKA4yLy5Db3VudGVy",
          "bWFya19SZXNwb25zZV9NZXNzYWdlLk1lc3NhZ2VfTGluZV9UeXBlSAQSSwoQ",
          "bWVzc2FnZV9udW1iZXJfMhgGIAEoDjIvLkNvdW50ZXJtYXJrX1Jlc3BvbnNl",
          "X01lc3NhZ2UuTWVzc2FnZV9MaW5lX1R5cGVIBRJLChBtZXNzYWdlX251bWJl",
          "cl8zGAcgASgOMi8uQ291bnRlcm1hcmtfUmVzcG9uc2VfTWVzc2FnZS5NZXNz",
          "YWdlX0xpbmVfVHlwZUgGEksKEG1lc3NhZ2VfbnVtYmVyXzQYCCABKA4yLy5D",
          "b3VudGVybWFya19SZXNwb25zZV9NZXNzYWdlLk1lc3NhZ2VfTGluZV9UeXBl",
          "SAcSEAoGbXNnX2lkGAkgASgHSAgSFAoKbXNnX2xpbmVfMRgKIAEoCUgJEhQK",
          "Cm1zZ19saW5lXzIYCyABKAlIChIUCgptc2dfbGluZV8zGAwgASgJSAsSFAoK",
          "bXNnX2xpbmVfNBgNIAEoCUgMEk0KD21zZ19saW5lXzRfdHlwZRgOIAEoDjIy",
          "LkNvdW50ZXJtYXJrX1Jlc3BvbnNlX01lc3NhZ2UuTXNnX0xpbmVfNF9UeXBl",
          "X1R5cGVIDRIYCg5tc2dfbGluZV80X3VybBgPIAEoCUgOEhUKC21zZ19wYXJh",
          "bV8xGBAgASgJSA8SFQoLbXNnX3BhcmFtXzIYESABKAlIEBIVCgttc2dfcGFy",
          "YW1fMxgSIAEoCUgREhUKC21zZ19wYXJhbV80GBMgASgJSBISGQoPbXNnX3Bv",
          "cHVwX3RpdGxlGBQgASgJSBMSGgoQbXNnX3BvcHVwX2xpbmVfMRgVIAEoCUgU",
          "EhoKEG1zZ19wb3B1cF9saW5lXzIYFiABKAlIFSKOEgoRTWVzc2FnZV9MaW5l",
          "X1R5cGUSCAoETk9ORRAAEg4KClNVQ0NFU1NfTDEQARIOCgpTVUNDRVNTX0wy",
          "EAISDgoKU1VDQ0VTU19MMxADEg4KClNVQ0NFU1NfTDQQBBIqCiZVTkFCTEVf",
          "VE9fREVDT0RFX0lNQUdFX0hJR0hfSEFNTUlOR19MMRAFEioKJlVOQUJMRV9U",
          "T19ERUNPREVfSU1BR0VfSElHSF9IQU1NSU5HX0wyEAYSKgomVU5BQkxFX1RP",
          "X0RFQ09ERV9JTUFHRV9ISUdIX0hBTU1JTkdfTDMQBxIqCiZVTkFCTEVfVE9f",
          "REVDT0RFX0lNQUdFX0hJR0hfSEFNTUlOR19MNBAIEisKJ1VOQUJMRV9UT19E",
          "RUNPREVfSU1BR0VfUFJPQ0VTU19FUlJPUl9MMRAJEisKJ1VOQUJMRV9UT19E",
          "RUNPREVfSU1BR0VfUFJPQ0VTU19FUlJPUl9MMhAKEisKJ1VOQUJMRV9UT19E",
          "RUNPREVfSU1BR0VfUFJPQ0VTU19FUlJPUl9MMxALEisKJ1VOQUJMRV9UT19E",
          "RUNPREVfSU1BR0VfUFJPQ0VTU19FUlJPUl9MNBAMEh0KGURBVEFCQVNFX05P",
          "VF9BVkFJTEFCTEVfTDEQDRIdChlEQVRBQkFTRV9OT1RfQVZBSUxBQkxFX0wy",
          "EA4SHQoZREFUQUJBU0VfTk9UX0FWQUlMQUJMRV9MMxAPEh0KGURBVEFCQVNF",
          "X05PVF9BVkFJTEFCTEVfTDQQEBIaChZQUklWQVRFX0NPVU5URVJNQVJLX0wx",
          "EBESGgoWUFJJVkFURV9DT1VOVEVSTUFSS19MMhASEhoKFlBSSVZBVEVfQ09V",
          "TlRFUk1BUktfTDMQExIaChZQUklWQVRFX0NPVU5URVJNQVJLX0w0EBQSFQoR",
          "V1JPTkdfTE9DQVRJT05fTDEQFRIVChFXUk9OR19MT0NBVElPTl9MMhAWEhUK",
          "EVdST05HX0xPQ0FUSU9OX0wzEBcSFQoRV1JPTkdfTE9DQVRJT05fTDQQGBId",
          "ChlHRU9fTE9DS0VEX0NPVU5URVJNQVJLX0wxEBkSHQoZR0VPX0xPQ0tFRF9D",
          "T1VOVEVSTUFSS19MMhAaEh0KGUdFT19MT0NLRURfQ09VTlRFUk1BUktfTDMQ",
          "GxIdChlHRU9fTE9DS0VEX0NPVU5URVJNQVJLX0w0EBwSGgoWRVhQSVJFRF9D",
          "T1VOVEVSTUFSS19MMRAdEhoKFkVYUElSRURfQ09VTlRFUk1BUktfTDIQHhIa",
          "ChZFWFBJUkVEX0NPVU5URVJNQVJLX0wzEB8SGgoWRVhQSVJFRF9DT1VOVEVS",
          "TUFSS19MNBAgEhsKF1VOTElTVEVEX0NPVU5URVJNQVJLX0wxECESGwoXVU5M",
          "SVNURURfQ09VTlRFUk1BUktfTDIQIhIbChdVTkxJU1RFRF9DT1VOVEVSTUFS",
          "S19MMxAjEhsKF1VOTElTVEVEX0NPVU5URVJNQVJLX0w0ECQSGQoVQVBQX0lT",
          "X09VVF9PRl9EQVRFX0wxECUSGQoVQVBQX0lTX09VVF9PRl9EQVRFX0wyECYS",
          "GQoVQVBQX0lTX09VVF9PRl9EQVRFX0wzECcSGQoVQVBQX0lTX09VVF9PRl9E",
          "QVRFX0w0ECgSGQoVTUQ1X0hBU0hfSU5DT1JSRUNUX0wxECkSGQoVTUQ1X0hB",
          "U0hfSU5DT1JSRUNUX0wyECoSGQoVTUQ1X0hBU0hfSU5DT1JSRUNUX0wzECsS",
          "GQoVTUQ1X0hBU0hfSU5DT1JSRUNUX0w0ECwSGwoXQ09VTlRFUkZFSVRfREVU",
          "RUNURURfTDEQLRIbChdDT1VOVEVSRkVJVF9ERVRFQ1RFRF9MMhAuEhsKF0NP",
          "VU5URVJGRUlUX0RFVEVDVEVEX0wzEC8SGwoXQ09VTlRFUkZFSVRfREVURUNU",
          "RURfTDQQMBIdChlTTklQUEVUX0NSRUFUSU9OX0VSUk9SX0wxEDESHQoZU05J",
          "UFBFVF9DUkVBVElPTl9FUlJPUl9MMhAyEh0KGVNOSVBQRVRfQ1JFQVRJT05f",
          "RVJST1JfTDMQMxIdChlTTklQUEVUX0NSRUFUSU9OX0VSUk9SX0w0EDQSKQol",
          "VU5BQkxFX1RPX0RFQ09ERV9JTUFHRV9MT1dfSEFNTUlOR19MMRA1EikKJVVO",
          "QUJMRV9UT19ERUNPREVfSU1BR0VfTE9XX0hBTU1JTkdfTDIQNhIpCiVVTkFC",
          "TEVfVE9fREVDT0RFX0lNQUdFX0xPV19IQU1NSU5HX0wzEDcSKQolVU5BQkxF",
          "X1RPX0RFQ09ERV9JTUFHRV9MT1dfSEFNTUlOR19MNBA4EicKI1VOQUJMRV9U",
          "T19ERUNPREVfSU1BR0VfSElHSF9TS0VXX0wxEDkSJwojVU5BQkxFX1RPX0RF",
          "Q09ERV9JTUFHRV9ISUdIX1NLRVdfTDIQOhInCiNVTkFCTEVfVE9fREVDT0RF",
          "X0lNQUdFX0hJR0hfU0tFV19MMxA7EicKI1VOQUJMRV9UT19ERUNPREVfSU1B",
          "R0VfSElHSF9TS0VXX0w0EDwSIQodRVhDRVBUSU9OX0NBVUdIVF9JTl9ERUNP",
          "REVfTDEQPRIhCh1FWENFUFRJT05fQ0FVR0hUX0lOX0RFQ09ERV9MMhA+EiEK",
          "HUVYQ0VQVElPTl9DQVVHSFRfSU5fREVDT0RFX0wzED8SIQodRVhDRVBUSU9O",
          "X0NBVUdIVF9JTl9ERUNPREVfTDQQQBIeChpTVUNDRVNTX1ZFUklGSUVEX0lT",
          "U1VFUl9MMhBBEhcKE1JFR0lTVEVSRURfRVJST1JfTDEQQhIdChlSRUdJU1RF",
          "UkVEX0VSUk9SX0VNQUlMX0wyEEMSIAocUkVHSVNURVJFRF9FUlJPUl9MT0NB",
          "VElPTl9MMhBEEiYKIlJFR0lTVEVSRURfRVJST1JfRU1BSUxfTE9DQVRJT05f",
          "TDIQRRIXChNSRUdJU1RFUkVEX0VSUk9SX0w0EEYSEwoPU1VDQ0VTU19GQUNF",
          "X0wyEEcSGgoWU1VDQ0VTU19GQUNFX0lTU1VFUl9MMhBIEhMKD0ZBQ0VfQ09S",
          "UkVDVF9MMhBJIn0KFE1zZ19MaW5lXzRfVHlwZV9UeXBlEg0KCVVOREVGSU5F",
          "RBAAEggKBFRFWFQQARIOCgpCVVRUT05fVVJMEAISEwoPQlVUVE9OX1NFVFRJ",
          "TkdTEAMSFgoSQlVUVE9OX1BFUk1JU1NJT05TEAQSDwoLQlVUVE9OX0hFTFAQ",
          "BUIWChRvbmVvZl9tZXNzYWdlX2xpbmVfMUIWChRvbmVvZl9tZXNzYWdlX2xp",
          "bmVfMkIWChRvbmVvZl9tZXNzYWdlX2xpbmVfM0IWChRvbmVvZl9tZXNzYWdl",
          "X2xpbmVfNEIYChZvbmVvZl9tZXNzYWdlX251bWJlcl8xQhgKFm9uZW9mX21l",
          "c3NhZ2VfbnVtYmVyXzJCGAoWb25lb2ZfbWVzc2FnZV9udW1iZXJfM0IYChZv",
          "bmVvZl9tZXNzYWdlX251bWJlcl80Qg4KDG9uZW9mX21zZ19pZEISChBvbmVv",
          "Zl9tc2dfbGluZV8xQhIKEG9uZW9mX21zZ19saW5lXzJCEgoQb25lb2ZfbXNn",
          "X2xpbmVfM0ISChBvbmVvZl9tc2dfbGluZV80QhcKFW9uZW9mX21zZ19saW5l",
          "XzRfdHlwZUIWChRvbmVvZl9tc2dfbGluZV80X3VybEITChFvbmVvZl9tc2df",
          "cGFyYW1fMUITChFvbmVvZl9tc2dfcGFyYW1fMkITChFvbmVvZl9tc2dfcGFy",
          "YW1fM0ITChFvbmVvZl9tc2dfcGFyYW1fNEIXChVvbmVvZl9tc2dfcG9wdXBf",
          "dGl0bGVCGAoWb25lb2ZfbXNnX3BvcHVwX2xpbmVfMUIYChZvbmVvZl9tc2df",
          "cG9wdXBfbGluZV8yYgZwcm90bzM="));
    // FromGeneratedCode parses the bytes into a descriptor. The empty FileDescriptor array means
    // the schema depends on no other schema files. In the outer GeneratedClrTypeInfo, the two
    // nulls mean no top-level enums and no extensions, and the array holds one entry for the
    // single message class. That entry pairs the schema with the class type and its static Parser.
    // It then lists 22 property names and 22 oneof names. These are matched by position against
    // the fields and oneofs in the descriptor bytes, so renaming or reordering them without
    // changing the schema breaks reflection over the message. Each property has its own oneof
    // name, one per field. The two typeof entries register the nested enums in the order the
    // schema declares them. The final two nulls mean the message has no extensions and no nested
    // message types.
    descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
        new pbr::FileDescriptor[] { },
        new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
          new pbr::GeneratedClrTypeInfo(typeof(global::Countermark_Response_Message), global::Countermark_Response_Message.Parser,
            new[]{ "MessageLine1", "MessageLine2", "MessageLine3", "MessageLine4", "MessageNumber1", "MessageNumber2", "MessageNumber3", "MessageNumber4", "MsgId", "MsgLine1", "MsgLine2", "MsgLine3", "MsgLine4", "MsgLine4Type", "MsgLine4Url", "MsgParam1", "MsgParam2", "MsgParam3", "MsgParam4", "MsgPopupTitle", "MsgPopupLine1", "MsgPopupLine2" },
            new[]{ "OneofMessageLine1", "OneofMessageLine2", "OneofMessageLine3", "OneofMessageLine4", "OneofMessageNumber1", "OneofMessageNumber2", "OneofMessageNumber3", "OneofMessageNumber4", "OneofMsgId", "OneofMsgLine1", "OneofMsgLine2", "OneofMsgLine3", "OneofMsgLine4", "OneofMsgLine4Type", "OneofMsgLine4Url", "OneofMsgParam1", "OneofMsgParam2", "OneofMsgParam3", "OneofMsgParam4", "OneofMsgPopupTitle", "OneofMsgPopupLine1", "OneofMsgPopupLine2" },
            new[]{ typeof(global::Countermark_Response_Message.Types.Message_Line_Type), typeof(global::Countermark_Response_Message.Types.Msg_Line_4_Type_Type) },
            null, null)
        }));
  }
  #endregion

}

#endregion Designer generated code
