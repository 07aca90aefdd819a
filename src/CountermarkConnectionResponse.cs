/*
 * Defines a protobuf message that reports the outcome of a connection: an optional version-support
 * result, an optional nested response message and an optional email-handling result. A static
 * reflection holder builds the file descriptor from embedded bytes and registers the message
 * class, its parser, its properties and its two nested enums. Descriptor reads that message's
 * entry back out of the file descriptor. Each enum field sits alone in its own oneof, so a case
 * field, not the stored value, records whether it was set. That case drives equality, hashing,
 * sizing, writing and merging. Parsing goes through Parser and InternalMergeFrom, and writing goes
 * through CalculateSize and InternalWriteTo.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
#region Messages, enums and maps from google/protobuf/countermark_connection_response.proto

/// <summary>Holder for reflection information generated from google/protobuf/countermark_connection_response.proto</summary>
public static class CountermarkConnectionResponseReflection {

	#region Descriptor
	/// <summary>File descriptor for google/protobuf/countermark_connection_response.proto</summary>
	public static pbr::FileDescriptor Descriptor {
		// Assigned once by the static constructor, which the runtime runs before the first access
		// to any static member of this class.
		get { return descriptor; }
	}
	private static pbr::FileDescriptor descriptor;

	/// <summary>
	/// The dependency array reads CountermarkResponseMessageReflection.Descriptor, which runs that
	/// class's static setup first, so the nested message type can be resolved when this file is
	/// linked.
	/// </summary>
	static CountermarkConnectionResponseReflection() {
		byte[] descriptorData = global::System.Convert.FromBase64String(
			string.Concat(
			"CjVnb29nbGUvcHJvdG9idWYvY291bnRlcm1hcmtfY29ubmVjdGlvbl9yZXNw",
			"b25zZS5wcm90bxoyZ29vZ2xlL3Byb3RvYnVmL2NvdW50ZXJtYXJrX3Jlc3Bv",
			"bnNlX21lc3NhZ2UucHJvdG8i6QcKH0NvdW50ZXJtYXJrX0Nvbm5lY3Rpb25f",
			"UmVzcG9uc2UScgoaY29ubmVjdGlvbl9yZXNwb25zZV9yZXN1bHQYASABKA4y",
			"TC5Db3VudGVybWFya19Db25uZWN0aW9uX1Jlc3BvbnNlLkNvdW50ZXJtYXJr",
			"X0Nvbm5lY3Rpb25fUmVzcG9uc2VfUmVzdWx0X1R5cGVIABI3ChByZXNwb25z",
			"ZV9tZXNzYWdlGAIgASgLMh0uQ291bnRlcm1hcmtfUmVzcG9uc2VfTWVzc2Fn",
			"ZRJ+CiBjb25uZWN0aW9uX3Jlc3BvbnNlX2VtYWlsX3Jlc3VsdBgDIAEoDjJS",
			"LkNvdW50ZXJtYXJrX0Nvbm5lY3Rpb25fUmVzcG9uc2UuQ291bnRlcm1hcmtf",
			"Q29ubmVjdGlvbl9SZXNwb25zZV9FbWFpbF9SZXN1bHRfVHlwZUgBIpwBCitD",
			"b3VudGVybWFya19Db25uZWN0aW9uX1Jlc3BvbnNlX1Jlc3VsdF9UeXBlEhMK",
			"D1VOS05PV05fVkVSU0lPThAAEhkKFVZFUlNJT05fTk9UX1NVUFBPUlRFRBAB",
			"EhUKEVZFUlNJT05fU1VQUE9SVEVEEAISJgoiVkVSU0lPTl9TVVBQT1JURURf",
			"UkVDT01NRU5EX1VQREFURRADIqsDCjFDb3VudGVybWFya19Db25uZWN0aW9u",
			"X1Jlc3BvbnNlX0VtYWlsX1Jlc3VsdF9UeXBlEhYKElVOS05PV05fRU1BSUxf",
			"VFlQRRAAEiMKH0VNQUlMX1BST1ZJREVEX1VQREFURVNfRVhJU1RJTkcQARIr",
			"CidFTUFJTF9QUk9WSURFRF9ET0VTX05PVF9VUERBVEVfRVhJU1RJTkcQAhIn",
			"CiNFTUFJTF9OT1RfUFJPVklERURfVVBEQVRFU19FWElTVElORxADEi8KK0VN",
			"QUlMX05PVF9QUk9WSURFRF9ET0VTX05PVF9VUERBVEVfRVhJU1RJTkcQBBI6",
			"CjZFTUFJTF9QUk9WSURFRF9ET0VTX05PVF9VUERBVEVfRVhJU1RJTkdfRU1B",
			"SUxfUkVRVUlSRUQQBRI2CjJFTUFJTF9OT1RfUFJPVklERURfVVBEQVRFU19F",
			"WElTVElOR19FTUFJTF9SRVFVSVJFRBAGEj4KOkVNQUlMX05PVF9QUk9WSURF",
			"RF9ET0VTX05PVF9VUERBVEVfRVhJU1RJTkdfRU1BSUxfUkVRVUlSRUQQB0Ii",
			"CiBvbmVvZl9jb25uZWN0aW9uX3Jlc3BvbnNlX3Jlc3VsdEIoCiZvbmVvZl9j",
			"b25uZWN0aW9uX3Jlc3BvbnNlX2VtYWlsX3Jlc3VsdFAAYgZwcm90bzM="));
		// The property names passed here must match the C# properties in field order, and the
		// oneof names must match the oneof accessors. Reflection-based tools such as the JSON
		// formatter find accessors through these names.
		descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
			new pbr::FileDescriptor[] { global::CountermarkResponseMessageReflection.Descriptor, },
			new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
				new pbr::GeneratedClrTypeInfo(typeof(global::Countermark_Connection_Response), global::Countermark_Connection_Response.Parser, new[]{ "ConnectionResponseResult", "ResponseMessage", "ConnectionResponseEmailResult" }, new[]{ "OneofConnectionResponseResult", "OneofConnectionResponseEmailResult" }, new[]{ typeof(global::Countermark_Connection_Response.Types.Countermark_Connection_Response_Result_Type), typeof(global::Countermark_Connection_Response.Types.Countermark_Connection_Response_Email_Result_Type) }, null, null)
			}));
	}
	#endregion
}
#region Messages
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class Countermark_Connection_Response : pb::IMessage<Countermark_Connection_Response>
	, pb::IBufferMessage
{
	/// <summary>
	/// The factory gives every parse a fresh, empty instance, so parsed messages never share state.
	/// </summary>
	private static readonly pb::MessageParser<Countermark_Connection_Response> _parser = new pb::MessageParser<Countermark_Connection_Response>(() => new Countermark_Connection_Response());
	/// <summary>
	/// Holds fields whose tags this type does not recognise, so they survive a parse-then-write
	/// round trip. It stays null until the first such field is read.
	/// </summary>
	private pb::UnknownFieldSet _unknownFields;

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public static pb::MessageParser<Countermark_Connection_Response> Parser { get { return _parser; } }

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public static pbr::MessageDescriptor Descriptor {
		// The type-info array above registers a single message, so index 0 is this type.
		get { return global::CountermarkConnectionResponseReflection.Descriptor.MessageTypes[0]; }
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	pbr::MessageDescriptor pb::IMessage.Descriptor {
		get { return Descriptor; }
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public Countermark_Connection_Response() {
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public Countermark_Connection_Response(Countermark_Connection_Response other) : this() {
		// The nested message is deep-copied through Clone, and a null source stays null. This
		// keeps later edits to the copy from reaching the original.
		responseMessage_ = other.responseMessage_ != null ? other.responseMessage_.Clone() : null;
		// The value is copied only when the source case is set. An unset oneof therefore stays
		// unset (None) in the copy instead of becoming explicitly set to the default 0.
		switch (other.OneofConnectionResponseResultCase) {
		  case OneofConnectionResponseResultOneofCase.ConnectionResponseResult:
			ConnectionResponseResult = other.ConnectionResponseResult;
			break;
		}

		switch (other.OneofConnectionResponseEmailResultCase) {
		  case OneofConnectionResponseEmailResultOneofCase.ConnectionResponseEmailResult:
			ConnectionResponseEmailResult = other.ConnectionResponseEmailResult;
			break;
		}

		// Copies the unknown fields too, so a cloned message writes the same bytes as its source.
		_unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public Countermark_Connection_Response Clone() {
		return new Countermark_Connection_Response(this);
	}

	/// <summary>Field number for the "connection_response_result" field.</summary>
	public const int ConnectionResponseResultFieldNumber = 1;
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public global::Countermark_Connection_Response.Types.Countermark_Connection_Response_Result_Type ConnectionResponseResult {
		// The value is boxed in an object field and cast back here. When unset, the getter returns
		// UnknownVersion (0), so only HasConnectionResponseResult can tell "unset" from "set to
		// 0".
		get { return HasConnectionResponseResult ? (global::Countermark_Connection_Response.Types.Countermark_Connection_Response_Result_Type) oneofConnectionResponseResult_ : global::Countermark_Connection_Response.Types.Countermark_Connection_Response_Result_Type.UnknownVersion; }
		set {
			// Setting any value, even 0, marks the case as set. An explicit UnknownVersion is
			// therefore still written as tag 8 with value 0, unlike a plain proto3 scalar.
			oneofConnectionResponseResult_ = value;
			oneofConnectionResponseResultCase_ = OneofConnectionResponseResultOneofCase.ConnectionResponseResult;
		}
	}
	/// <summary>Gets whether the "connection_response_result" field is set</summary>
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public bool HasConnectionResponseResult {
		get { return oneofConnectionResponseResultCase_ == OneofConnectionResponseResultOneofCase.ConnectionResponseResult; }
	}
	/// <summary>Clears the value of the oneof if it's currently set to "connection_response_result"</summary>
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void ClearConnectionResponseResult() {
		// The oneof has only this one member, so this has the same effect as
		// ClearOneofConnectionResponseResult whenever the field is set.
		if (HasConnectionResponseResult) {
			ClearOneofConnectionResponseResult();
		}
	}


	/// <summary>Field number for the "response_message" field.</summary>
	public const int ResponseMessageFieldNumber = 2;

	/// <summary>
	/// Null means the field is absent. Assigning null through the setter removes it from output and
	/// from size, equality and hash.
	/// </summary>
	private global::Countermark_Response_Message responseMessage_;
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public global::Countermark_Response_Message ResponseMessage {
		get { return responseMessage_; }
		set {
			responseMessage_ = value;
		}
	}

	/// <summary>Field number for the "connection_response_email_result" field.</summary>
	public const int ConnectionResponseEmailResultFieldNumber = 3;

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public global::Countermark_Connection_Response.Types.Countermark_Connection_Response_Email_Result_Type ConnectionResponseEmailResult {
		// Same storage scheme as the first enum field. When unset it reads as UnknownEmailType
		// (0), so use HasConnectionResponseEmailResult to tell it from an explicit 0.
		get { return HasConnectionResponseEmailResult ? (global::Countermark_Connection_Response.Types.Countermark_Connection_Response_Email_Result_Type) oneofConnectionResponseEmailResult_ : global::Countermark_Connection_Response.Types.Countermark_Connection_Response_Email_Result_Type.UnknownEmailType; }
		set {
			oneofConnectionResponseEmailResult_ = value;
			oneofConnectionResponseEmailResultCase_ = OneofConnectionResponseEmailResultOneofCase.ConnectionResponseEmailResult;
		}
	}
	/// <summary>Gets whether the "connection_response_email_result" field is set</summary>
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public bool HasConnectionResponseEmailResult {
		get { return oneofConnectionResponseEmailResultCase_ == OneofConnectionResponseEmailResultOneofCase.ConnectionResponseEmailResult; }
	}
	/// <summary>Clears the value of the oneof if it's currently set to "connection_response_email_result"</summary>
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void ClearConnectionResponseEmailResult() {
		if (HasConnectionResponseEmailResult) {
			ClearOneofConnectionResponseEmailResult();
		}
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public OneofConnectionResponseResultOneofCase OneofConnectionResponseResultCase {
		get { return oneofConnectionResponseResultCase_; }
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void ClearOneofConnectionResponseResult() {
		// Every getter and writer checks the case, not the object, so resetting the case alone
		// would already make the field read as default. Nulling the box also releases the stale
		// value.
		oneofConnectionResponseResultCase_ = OneofConnectionResponseResultOneofCase.None;
		oneofConnectionResponseResult_ = null;
	}

	/// <summary>
	/// Typed as object so any int read off the wire can be stored. This includes numbers that are
	/// not named members of the enum.
	/// </summary>
	private object oneofConnectionResponseResult_;
	/// <summary>Enum of possible cases for the "oneof_connection_response_result" oneof.</summary>
	public enum OneofConnectionResponseResultOneofCase {
		None = 0,
		/// <summary>
		/// Case values equal field numbers, so this member is 1 because its field is number 1.
		/// </summary>
		ConnectionResponseResult = 1,
	}
	private OneofConnectionResponseResultOneofCase oneofConnectionResponseResultCase_ = OneofConnectionResponseResultOneofCase.None;

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public OneofConnectionResponseEmailResultOneofCase OneofConnectionResponseEmailResultCase {
		get { return oneofConnectionResponseEmailResultCase_; }
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void ClearOneofConnectionResponseEmailResult() {
		oneofConnectionResponseEmailResultCase_ = OneofConnectionResponseEmailResultOneofCase.None;
		oneofConnectionResponseEmailResult_ = null;
	}

	private object oneofConnectionResponseEmailResult_;
	/// <summary>Enum of possible cases for the "oneof_connection_response_email_result" oneof.</summary>
	public enum OneofConnectionResponseEmailResultOneofCase {
		None = 0,
		/// <summary>
		/// This member is 3, not 2, because the email result is field number 3 (field 2 is the
		/// nested message).
		/// </summary>
		ConnectionResponseEmailResult = 3,
	}
	private OneofConnectionResponseEmailResultOneofCase oneofConnectionResponseEmailResultCase_ = OneofConnectionResponseEmailResultOneofCase.None;

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public override bool Equals(object other) {
		return Equals(other as Countermark_Connection_Response);
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public bool Equals(Countermark_Connection_Response other) {
		if (ReferenceEquals(other, null)) {
			return false;
		}
		if (ReferenceEquals(other, this)) {
			return true;
		}
		// The values are compared through the getters, so an unset field and one set to 0 compare
		// equal here. The case checks at the end then tell them apart; for example, unset versus
		// explicit UnknownVersion differ in case (None vs 1).
		if (ConnectionResponseResult != other.ConnectionResponseResult) return false;
		// object.Equals returns true when both are null, false when only one is, and otherwise
		// defers to the nested message's Equals.
		if (!object.Equals(ResponseMessage, other.ResponseMessage)) return false;
		if (ConnectionResponseEmailResult != other.ConnectionResponseEmailResult) return false;
		if (OneofConnectionResponseResultCase != other.OneofConnectionResponseResultCase) return false;
		if (OneofConnectionResponseEmailResultCase != other.OneofConnectionResponseEmailResultCase) return false;
		// The static object.Equals treats two null unknown-field sets as equal.
		return Equals(_unknownFields, other._unknownFields);
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public override int GetHashCode() {
		// Only fields that are set are XORed in, plus both case numbers, so messages that Equals
		// calls equal get the same hash. For example, with only the email result set to 1, hash =
		// 1 ^ 1.GetHashCode() ^ 0 ^ 3.
		int hash = 1;
		if (HasConnectionResponseResult) hash ^= ConnectionResponseResult.GetHashCode();
		if (responseMessage_ != null) hash ^= ResponseMessage.GetHashCode();
		if (HasConnectionResponseEmailResult) hash ^= ConnectionResponseEmailResult.GetHashCode();
		hash ^= (int) oneofConnectionResponseResultCase_;
		hash ^= (int) oneofConnectionResponseEmailResultCase_;
		if (_unknownFields != null) {
			hash ^= _unknownFields.GetHashCode();
		}
		return hash;
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public override string ToString() {
		// Renders the message as diagnostic JSON, which the DebuggerDisplay attribute on the class
		// also shows.
		return pb::JsonFormatter.ToDiagnosticString(this);
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void WriteTo(pb::CodedOutputStream output) {
		// WriteRawMessage routes into InternalWriteTo below, so all encoding logic lives there.
		output.WriteRawMessage(this);
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
		if (HasConnectionResponseResult) {
			// Tag 8 is field 1 shifted left by 3 with wire type 0 (varint). Fields are emitted in
			// ascending field number, followed by any unknown fields.
			output.WriteRawTag(8);
			output.WriteEnum((int) ConnectionResponseResult);
		}
		if (responseMessage_ != null) {
			// Tag 18 is field 2 with wire type 2 (length-delimited). WriteMessage prefixes the
			// nested message's size.
			output.WriteRawTag(18);
			output.WriteMessage(ResponseMessage);
		}
		if (HasConnectionResponseEmailResult) {
			// Tag 24 is field 3 with wire type 0 (varint).
			output.WriteRawTag(24);
			output.WriteEnum((int) ConnectionResponseEmailResult);
		}
		if (_unknownFields != null) {
			_unknownFields.WriteTo(ref output);
		}
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public int CalculateSize() {
		// This must agree byte for byte with InternalWriteTo. Callers use it to size buffers and
		// length prefixes, so a mismatch corrupts output.
		int size = 0;
		if (HasConnectionResponseResult) {
			// All field numbers are below 16, so each tag takes one byte. For example,
			// VersionSupportedRecommendUpdate (3) costs 1 + 1 = 2 bytes.
			size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) ConnectionResponseResult);
		}
		if (responseMessage_ != null) {
			// ComputeMessageSize includes the varint length prefix as well as the nested body.
			size += 1 + pb::CodedOutputStream.ComputeMessageSize(ResponseMessage);
		}
		if (HasConnectionResponseEmailResult) {
			size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) ConnectionResponseEmailResult);
		}
		if (_unknownFields != null) {
			size += _unknownFields.CalculateSize();
		}
		return size;
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void MergeFrom(Countermark_Connection_Response other) {
		// A null source merges nothing and leaves this message unchanged.
		if (other == null) {
			return;
		}
		// The nested message is merged field by field rather than replaced, and one is created
		// here if this side has none. If the source has none, this side's message is left as is.
		if (other.responseMessage_ != null) {
			if (responseMessage_ == null) {
				ResponseMessage = new global::Countermark_Response_Message();
			}
			ResponseMessage.MergeFrom(other.ResponseMessage);
		}
		// A set field in the source overwrites this side's value. An unset one leaves this side
		// untouched, so merging never clears a field.
		switch (other.OneofConnectionResponseResultCase) {
			case OneofConnectionResponseResultOneofCase.ConnectionResponseResult:
				ConnectionResponseResult = other.ConnectionResponseResult;
				break;
		}

		switch (other.OneofConnectionResponseEmailResultCase) {
			case OneofConnectionResponseEmailResultOneofCase.ConnectionResponseEmailResult:
				ConnectionResponseEmailResult = other.ConnectionResponseEmailResult;
				break;
		}

		// Unknown fields from the source are added to this side's set, which is created if it was
		// null.
		_unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void MergeFrom(pb::CodedInputStream input) {
		// Reads into the existing state without resetting it first, so repeated calls merge, as
		// MergeFrom(other) does.
		input.ReadRawMessage(this);
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
		uint tag;
		// ReadTag returns 0 at the end of the input, which ends the loop.
		while ((tag = input.ReadTag()) != 0) {
		// The low three bits of a tag are the wire type, and 4 is end-group. Returning here hands
		// control back to whatever is reading the enclosing group.
		if ((tag & 7) == 4) {
			// Abort on any end group tag.
			return;
		}
		switch(tag) {
				default:
					// Any tag not matched below lands here. This includes a known field number
					// with an unexpected wire type, such as field 1 with wire type 2 (tag 10).
					_unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
					break;
				case 8: {
					// ReadEnum yields an int, which is boxed as is. A number with no named member
					// is kept and simply cast on read.
					oneofConnectionResponseResult_ = input.ReadEnum();
					oneofConnectionResponseResultCase_ = OneofConnectionResponseResultOneofCase.ConnectionResponseResult;
					break;
				}
				case 18: {
					// Repeated occurrences of field 2 merge into the same instance instead of
					// replacing it.
					if (responseMessage_ == null) {
						ResponseMessage = new global::Countermark_Response_Message();
					}
					input.ReadMessage(ResponseMessage);
					break;
				}
				case 24: {
					// If field 3 appears more than once, the last value read wins.
					oneofConnectionResponseEmailResult_ = input.ReadEnum();
					oneofConnectionResponseEmailResultCase_ = OneofConnectionResponseEmailResultOneofCase.ConnectionResponseEmailResult;
					break;
				}
			}
		}
	}

	#region Nested types
	/// <summary>Container for nested types declared in the Countermark_Connection_Response message type.</summary>
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public static class Types {
		/// <summary>
		/// Version-support outcome for field 1. UnknownVersion (0) is also what the getter returns
		/// while the field is unset.
		/// </summary>
		public enum Countermark_Connection_Response_Result_Type {
			[pbr::OriginalName("UNKNOWN_VERSION")] UnknownVersion = 0,
			[pbr::OriginalName("VERSION_NOT_SUPPORTED")] VersionNotSupported = 1,
			[pbr::OriginalName("VERSION_SUPPORTED")] VersionSupported = 2,
			[pbr::OriginalName("VERSION_SUPPORTED_RECOMMEND_UPDATE")] VersionSupportedRecommendUpdate = 3,
		}
		/// <summary>
		/// Email-handling outcome for field 3. UnknownEmailType (0) is also what the getter returns
		/// while the field is unset.
		/// </summary>
		public enum Countermark_Connection_Response_Email_Result_Type {
			[pbr::OriginalName("UNKNOWN_EMAIL_TYPE")] UnknownEmailType = 0,
			[pbr::OriginalName("EMAIL_PROVIDED_UPDATES_EXISTING")] EmailProvidedUpdatesExisting = 1,
			[pbr::OriginalName("EMAIL_PROVIDED_DOES_NOT_UPDATE_EXISTING")] EmailProvidedDoesNotUpdateExisting = 2,
			[pbr::OriginalName("EMAIL_NOT_PROVIDED_UPDATES_EXISTING")] EmailNotProvidedUpdatesExisting = 3,
			[pbr::OriginalName("EMAIL_NOT_PROVIDED_DOES_NOT_UPDATE_EXISTING")] EmailNotProvidedDoesNotUpdateExisting = 4,
			[pbr::OriginalName("EMAIL_PROVIDED_DOES_NOT_UPDATE_EXISTING_EMAIL_REQUIRED")] EmailProvidedDoesNotUpdateExistingEmailRequired = 5,
			[pbr::OriginalName("EMAIL_NOT_PROVIDED_UPDATES_EXISTING_EMAIL_REQUIRED")] EmailNotProvidedUpdatesExistingEmailRequired = 6,
			[pbr::OriginalName("EMAIL_NOT_PROVIDED_DOES_NOT_UPDATE_EXISTING_EMAIL_REQUIRED")] EmailNotProvidedDoesNotUpdateExistingEmailRequired = 7,
		}
	}
	#endregion
}
#endregion

#endregion

#endregion Designer generated code
