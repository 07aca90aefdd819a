/*
 * Holds the server's reply as twenty-two fields that are each optional on their own, and converts
 * it to and from the protobuf binary encoding. Every field sits in its own one-member oneof, so a
 * case enum records whether that field is present, and the Has, Clear and ClearOneof members all
 * read or reset that flag. Decoding enters through Parser or MergeFrom(CodedInputStream) and
 * reaches InternalMergeFrom. Encoding enters through WriteTo and reaches InternalWriteTo, and
 * CalculateSize must return exactly the byte count InternalWriteTo emits. Equals, GetHashCode, the
 * copy constructor and MergeFrom(other) all walk the same presence flags, plus the unknown-field
 * set that carries tags this type has no case for.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

  #region Messages
  /// <summary>
  /// the response to sending in a countermark signal
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class Countermark_Response_Message : pb::IMessage<Countermark_Response_Message>
      , pb::IBufferMessage
  {
    /// <summary>
    /// One parser is shared by all callers. Its factory lambda gives every parse a fresh, empty
    /// instance, so parsing never changes a message that already exists. Each parse then fills that
    /// new instance through InternalMergeFrom.
    /// </summary>
    private static readonly pb::MessageParser<Countermark_Response_Message> _parser = new pb::MessageParser<Countermark_Response_Message>(() => new Countermark_Response_Message());
    /// <summary>
    /// Stays null until InternalMergeFrom meets a tag it has no case for, and every method that
    /// touches it either checks for null or passes it on. Whatever it holds is written back after
    /// the known fields, so unrecognised data survives a decode and re-encode unchanged.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    /// <summary>
    /// Returns the same shared parser on every call rather than building one each time.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<Countermark_Response_Message> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // The descriptor is looked up by position, so index 0 must stay in step with this message
      // being the first type in that reflection descriptor. Reflection-based tools such as the
      // JSON formatter used by ToString read field names and numbers from it.
      get { return global::CountermarkResponseMessageReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      // An explicit interface member, so code holding only an IMessage still reaches the same
      // static descriptor.
      get { return Descriptor; }
    }

    /// <summary>
    /// Leaves all twenty-two case flags at None and every storage slot null, so each getter returns
    /// its default until a setter or a parse runs.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Countermark_Response_Message() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Countermark_Response_Message(Countermark_Response_Message other) : this() {
      // Copies a field only when the source has it set, and goes through the public setters so
      // that the case flag is set along with the value. A field that is unset in other stays unset
      // here rather than becoming an explicit default. Strings are immutable in .NET, so sharing
      // their references between the two messages cannot let one change the other.
      switch (other.OneofMessageLine1Case) {
        case OneofMessageLine1OneofCase.MessageLine1:
          MessageLine1 = other.MessageLine1;
          break;
      }
      switch (other.OneofMessageLine2Case) {
        case OneofMessageLine2OneofCase.MessageLine2:
          MessageLine2 = other.MessageLine2;
          break;
      }
      switch (other.OneofMessageLine3Case) {
        case OneofMessageLine3OneofCase.MessageLine3:
          MessageLine3 = other.MessageLine3;
          break;
      }
      switch (other.OneofMessageLine4Case) {
        case OneofMessageLine4OneofCase.MessageLine4:
          MessageLine4 = other.MessageLine4;
          break;
      }
      switch (other.OneofMessageNumber1Case) {
        case OneofMessageNumber1OneofCase.MessageNumber1:
          MessageNumber1 = other.MessageNumber1;
          break;
      }
      switch (other.OneofMessageNumber2Case) {
        case OneofMessageNumber2OneofCase.MessageNumber2:
          MessageNumber2 = other.MessageNumber2;
          break;
      }
      switch (other.OneofMessageNumber3Case) {
        case OneofMessageNumber3OneofCase.MessageNumber3:
          MessageNumber3 = other.MessageNumber3;
          break;
      }
      switch (other.OneofMessageNumber4Case) {
        case OneofMessageNumber4OneofCase.MessageNumber4:
          MessageNumber4 = other.MessageNumber4;
          break;
      }
      switch (other.OneofMsgIdCase) {
        case OneofMsgIdOneofCase.MsgId:
          MsgId = other.MsgId;
          break;
      }
      switch (other.OneofMsgLine1Case) {
        case OneofMsgLine1OneofCase.MsgLine1:
          MsgLine1 = other.MsgLine1;
          break;
      }
      switch (other.OneofMsgLine2Case) {
        case OneofMsgLine2OneofCase.MsgLine2:
          MsgLine2 = other.MsgLine2;
          break;
      }
      switch (other.OneofMsgLine3Case) {
        case OneofMsgLine3OneofCase.MsgLine3:
          MsgLine3 = other.MsgLine3;
          break;
      }
      switch (other.OneofMsgLine4Case) {
        case OneofMsgLine4OneofCase.MsgLine4:
          MsgLine4 = other.MsgLine4;
          break;
      }
      switch (other.OneofMsgLine4TypeCase) {
        case OneofMsgLine4TypeOneofCase.MsgLine4Type:
          MsgLine4Type = other.MsgLine4Type;
          break;
      }
      switch (other.OneofMsgLine4UrlCase) {
        case OneofMsgLine4UrlOneofCase.MsgLine4Url:
          MsgLine4Url = other.MsgLine4Url;
          break;
      }
      switch (other.OneofMsgParam1Case) {
        case OneofMsgParam1OneofCase.MsgParam1:
          MsgParam1 = other.MsgParam1;
          break;
      }
      switch (other.OneofMsgParam2Case) {
        case OneofMsgParam2OneofCase.MsgParam2:
          MsgParam2 = other.MsgParam2;
          break;
      }
      switch (other.OneofMsgParam3Case) {
        case OneofMsgParam3OneofCase.MsgParam3:
          MsgParam3 = other.MsgParam3;
          break;
      }
      switch (other.OneofMsgParam4Case) {
        case OneofMsgParam4OneofCase.MsgParam4:
          MsgParam4 = other.MsgParam4;
          break;
      }
      switch (other.OneofMsgPopupTitleCase) {
        case OneofMsgPopupTitleOneofCase.MsgPopupTitle:
          MsgPopupTitle = other.MsgPopupTitle;
          break;
      }
      switch (other.OneofMsgPopupLine1Case) {
        case OneofMsgPopupLine1OneofCase.MsgPopupLine1:
          MsgPopupLine1 = other.MsgPopupLine1;
          break;
      }
      switch (other.OneofMsgPopupLine2Case) {
        case OneofMsgPopupLine2OneofCase.MsgPopupLine2:
          MsgPopupLine2 = other.MsgPopupLine2;
          break;
      }
      // The unknown fields are cloned rather than shared by reference, so a later merge into
      // either message's unknown fields does not show up in the other.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Countermark_Response_Message Clone() {
      // Delegates to the copy constructor, so the result is a field-for-field copy that includes
      // the presence flags and the unknown fields.
      return new Countermark_Response_Message(this);
    }

    /// <summary>Field number for the "message_line_1" field.</summary>
    public const int MessageLine1FieldNumber = 1;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string MessageLine1 {
      // An unset field reads as the empty string, so a caller who must tell an absent line from a
      // present but empty one has to check HasMessageLine1. The cast holds because only this
      // setter, which the parser also uses, fills the slot.
      get { return HasMessageLine1 ? (string) oneofMessageLine1_ : ""; }
      set {
        // CheckNotNull rejects null with an exception, so null is never stored. Removing the value
        // has to go through ClearMessageLine1 instead.
        oneofMessageLine1_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
        // Setting the case flag marks the field present even when the value is the empty string,
        // and this flag is what makes InternalWriteTo emit the field.
        oneofMessageLine1Case_ = OneofMessageLine1OneofCase.MessageLine1;
      }
    }
    /// <summary>Gets whether the "message_line_1" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasMessageLine1 {
      // Presence comes only from the case flag and not from the stored value, so an explicit empty
      // string still counts as set.
      get { return oneofMessageLine1Case_ == OneofMessageLine1OneofCase.MessageLine1; }
    }
    /// <summary>Clears the value of the oneof if it's currently set to "message_line_1"</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearMessageLine1() {
      // The guard makes the call do nothing when the field is already absent. Because the oneof
      // has only one member, this method and ClearOneofMessageLine1 end in the same state.
      if (HasMessageLine1) {
        ClearOneofMessageLine1();
      }
    }

    /// <summary>Field number for the "message_line_2" field.</summary>
    public const int MessageLine2FieldNumber = 2;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string MessageLine2 {
      // Follows the same rule as the first message line: the empty string when unset, so
      // HasMessageLine2 is the only way to detect absence.
      get { return HasMessageLine2 ? (string) oneofMessageLine2_ : ""; }
      set {
        oneofMessageLine2_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
        oneofMessageLine2Case_ = OneofMessageLine2OneofCase.MessageLine2;
      }
    }
    /// <summary>Gets whether the "message_line_2" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasMessageLine2 {
      get { return oneofMessageLine2Case_ == OneofMessageLine2OneofCase.MessageLine2; }
    }
    /// <summary>Clears the value of the oneof if it's currently set to "message_line_2"</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearMessageLine2() {
      if (HasMessageLine2) {
        ClearOneofMessageLine2();
      }
    }

    /// <summary>Field number for the "message_line_3" field.</summary>
    public const int MessageLine3FieldNumber = 3;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string MessageLine3 {
      get { return HasMessageLine3 ? (string) oneofMessageLine3_ : ""; }
      set {
        oneofMessageLine3_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
        oneofMessageLine3Case_ = OneofMessageLine3OneofCase.MessageLine3;
      }
    }
    /// <summary>Gets whether the "message_line_3" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasMessageLine3 {
      get { return oneofMessageLine3Case_ == OneofMessageLine3OneofCase.MessageLine3; }
    }
    /// <summary>Clears the value of the oneof if it's currently set to "message_line_3"</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearMessageLine3() {
      if (HasMessageLine3) {
        ClearOneofMessageLine3();
      }
    }

    /// <summary>Field number for the "message_line_4" field.</summary>
    public const int MessageLine4FieldNumber = 4;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string MessageLine4 {
      // Presence of this fourth line is tracked apart from MsgLine4, MsgLine4Type and MsgLine4Url,
      // and nothing here keeps them consistent with each other.
      get { return HasMessageLine4 ? (string) oneofMessageLine4_ : ""; }
      set {
        oneofMessageLine4_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
        oneofMessageLine4Case_ = OneofMessageLine4OneofCase.MessageLine4;
      }
    }
    /// <summary>Gets whether the "message_line_4" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasMessageLine4 {
      get { return oneofMessageLine4Case_ == OneofMessageLine4OneofCase.MessageLine4; }
    }
    /// <summary>Clears the value of the oneof if it's currently set to "message_line_4"</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearMessageLine4() {
      if (HasMessageLine4) {
        ClearOneofMessageLine4();
      }
    }

    /// <summary>Field number for the "message_number_1" field.</summary>
    public const int MessageNumber1FieldNumber = 5;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Countermark_Response_Message.Types.Message_Line_Type MessageNumber1 {
      // An unset field reads as None, which is also 0, so only HasMessageNumber1 tells an absent
      // code from an explicit None. The slot may hold a boxed enum from the setter or a boxed int
      // from InternalMergeFrom. The cast unboxes either one, because the runtime lets an enum and
      // its underlying int type unbox into each other.
      get { return HasMessageNumber1 ? (global::Countermark_Response_Message.Types.Message_Line_Type) oneofMessageNumber1_ : global::Countermark_Response_Message.Types.Message_Line_Type.None; }
      set {
        // There is no range check. Any Message_Line_Type value, including an undeclared one such
        // as (Message_Line_Type)99, is stored and later written out as its integer.
        oneofMessageNumber1_ = value;
        oneofMessageNumber1Case_ = OneofMessageNumber1OneofCase.MessageNumber1;
      }
    }
    /// <summary>Gets whether the "message_number_1" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasMessageNumber1 {
      get { return oneofMessageNumber1Case_ == OneofMessageNumber1OneofCase.MessageNumber1; }
    }
    /// <summary>Clears the value of the oneof if it's currently set to "message_number_1"</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearMessageNumber1() {
      if (HasMessageNumber1) {
        ClearOneofMessageNumber1();
      }
    }

    /// <summary>Field number for the "message_number_2" field.</summary>
    public const int MessageNumber2FieldNumber = 6;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Countermark_Response_Message.Types.Message_Line_Type MessageNumber2 {
      // Same default and unboxing rule as MessageNumber1: None when unset, whatever the slot last
      // held.
      get { return HasMessageNumber2 ? (global::Countermark_Response_Message.Types.Message_Line_Type) oneofMessageNumber2_ : global::Countermark_Response_Message.Types.Message_Line_Type.None; }
      set {
        oneofMessageNumber2_ = value;
        oneofMessageNumber2Case_ = OneofMessageNumber2OneofCase.MessageNumber2;
      }
    }
    /// <summary>Gets whether the "message_number_2" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasMessageNumber2 {
      get { return oneofMessageNumber2Case_ == OneofMessageNumber2OneofCase.MessageNumber2; }
    }
    /// <summary>Clears the value of the oneof if it's currently set to "message_number_2"</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearMessageNumber2() {
      if (HasMessageNumber2) {
        ClearOneofMessageNumber2();
      }
    }

    /// <summary>Field number for the "message_number_3" field.</summary>
    public const int MessageNumber3FieldNumber = 7;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Countermark_Response_Message.Types.Message_Line_Type MessageNumber3 {
      get { return HasMessageNumber3 ? (global::Countermark_Response_Message.Types.Message_Line_Type) oneofMessageNumber3_ : global::Countermark_Response_Message.Types.Message_Line_Type.None; }
      set {
        oneofMessageNumber3_ = value;
        oneofMessageNumber3Case_ = OneofMessageNumber3OneofCase.MessageNumber3;
      }
    }
    /// <summary>Gets whether the "message_number_3" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasMessageNumber3 {
      get { return oneofMessageNumber3Case_ == OneofMessageNumber3OneofCase.MessageNumber3; }
    }
    /// <summary>Clears the value of the oneof if it's currently set to "message_number_3"</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearMessageNumber3() {
      if (HasMessageNumber3) {
        ClearOneofMessageNumber3();
      }
    }

    /// <summary>Field number for the "message_number_4" field.</summary>
    public const int MessageNumber4FieldNumber = 8;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Countermark_Response_Message.Types.Message_Line_Type MessageNumber4 {
      get { return HasMessageNumber4 ? (global::Countermark_Response_Message.Types.Message_Line_Type) oneofMessageNumber4_ : global::Countermark_Response_Message.Types.Message_Line_Type.None; }
      set {
        oneofMessageNumber4_ = value;
        oneofMessageNumber4Case_ = OneofMessageNumber4OneofCase.MessageNumber4;
      }
    }
    /// <summary>Gets whether the "message_number_4" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasMessageNumber4 {
      get { return oneofMessageNumber4Case_ == OneofMessageNumber4OneofCase.MessageNumber4; }
    }
    /// <summary>Clears the value of the oneof if it's currently set to "message_number_4"</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearMessageNumber4() {
      if (HasMessageNumber4) {
        ClearOneofMessageNumber4();
      }
    }

    /// <summary>Field number for the "msg_id" field.</summary>
    public const int MsgIdFieldNumber = 9;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint MsgId {
      // An unset field reads as 0. Unlike the string setters there is no null check, because a
      // uint cannot be null. The value is boxed into the object slot.
      get { return HasMsgId ? (uint) oneofMsgId_ : 0; }
      set {
        oneofMsgId_ = value;
        oneofMsgIdCase_ = OneofMsgIdOneofCase.MsgId;
      }
    }
    /// <summary>Gets whether the "msg_id" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasMsgId {
      get { return oneofMsgIdCase_ == OneofMsgIdOneofCase.MsgId; }
    }
    /// <summary>Clears the value of the oneof if it's currently set to "msg_id"</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearMsgId() {
      if (HasMsgId) {
        ClearOneofMsgId();
      }
    }

    /// <summary>Field number for the "msg_line_1" field.</summary>
    public const int MsgLine1FieldNumber = 10;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string MsgLine1 {
      get { return HasMsgLine1 ? (string) oneofMsgLine1_ : ""; }
      set {
        oneofMsgLine1_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
        oneofMsgLine1Case_ = OneofMsgLine1OneofCase.MsgLine1;
      }
    }
    /// <summary>Gets whether the "msg_line_1" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasMsgLine1 {
      get { return oneofMsgLine1Case_ == OneofMsgLine1OneofCase.MsgLine1; }
    }
    /// <summary>Clears the value of the oneof if it's currently set to "msg_line_1"</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearMsgLine1() {
      if (HasMsgLine1) {
        ClearOneofMsgLine1();
      }
    }

    /// <summary>Field number for the "msg_line_2" field.</summary>
    public const int MsgLine2FieldNumber = 11;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string MsgLine2 {
      get { return HasMsgLine2 ? (string) oneofMsgLine2_ : ""; }
      set {
        oneofMsgLine2_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
        oneofMsgLine2Case_ = OneofMsgLine2OneofCase.MsgLine2;
      }
    }
    /// <summary>Gets whether the "msg_line_2" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasMsgLine2 {
      get { return oneofMsgLine2Case_ == OneofMsgLine2OneofCase.MsgLine2; }
    }
    /// <summary>Clears the value of the oneof if it's currently set to "msg_line_2"</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearMsgLine2() {
      if (HasMsgLine2) {
        ClearOneofMsgLine2();
      }
    }

    /// <summary>Field number for the "msg_line_3" field.</summary>
    public const int MsgLine3FieldNumber = 12;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string MsgLine3 {
      get { return HasMsgLine3 ? (string) oneofMsgLine3_ : ""; }
      set {
        oneofMsgLine3_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
        oneofMsgLine3Case_ = OneofMsgLine3OneofCase.MsgLine3;
      }
    }
    /// <summary>Gets whether the "msg_line_3" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasMsgLine3 {
      get { return oneofMsgLine3Case_ == OneofMsgLine3OneofCase.MsgLine3; }
    }
    /// <summary>Clears the value of the oneof if it's currently set to "msg_line_3"</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearMsgLine3() {
      if (HasMsgLine3) {
        ClearOneofMsgLine3();
      }
    }

    /// <summary>Field number for the "msg_line_4" field.</summary>
    public const int MsgLine4FieldNumber = 13;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string MsgLine4 {
      // Independent of MessageLine4: each has its own presence flag and field number, so setting
      // one leaves the other untouched.
      get { return HasMsgLine4 ? (string) oneofMsgLine4_ : ""; }
      set {
        oneofMsgLine4_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
        oneofMsgLine4Case_ = OneofMsgLine4OneofCase.MsgLine4;
      }
    }
    /// <summary>Gets whether the "msg_line_4" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasMsgLine4 {
      get { return oneofMsgLine4Case_ == OneofMsgLine4OneofCase.MsgLine4; }
    }
    /// <summary>Clears the value of the oneof if it's currently set to "msg_line_4"</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearMsgLine4() {
      if (HasMsgLine4) {
        ClearOneofMsgLine4();
      }
    }

    /// <summary>Field number for the "msg_line_4_type" field.</summary>
    public const int MsgLine4TypeFieldNumber = 14;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Countermark_Response_Message.Types.Msg_Line_4_Type_Type MsgLine4Type {
      // An unset field falls back to Undefined, the zero member of Msg_Line_4_Type_Type, not to
      // None, because this field uses that separate enum.
      get { return HasMsgLine4Type ? (global::Countermark_Response_Message.Types.Msg_Line_4_Type_Type) oneofMsgLine4Type_ : global::Countermark_Response_Message.Types.Msg_Line_4_Type_Type.Undefined; }
      set {
        // No check that the value is a declared member, the same as the message-number setters.
        oneofMsgLine4Type_ = value;
        oneofMsgLine4TypeCase_ = OneofMsgLine4TypeOneofCase.MsgLine4Type;
      }
    }
    /// <summary>Gets whether the "msg_line_4_type" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasMsgLine4Type {
      get { return oneofMsgLine4TypeCase_ == OneofMsgLine4TypeOneofCase.MsgLine4Type; }
    }
    /// <summary>Clears the value of the oneof if it's currently set to "msg_line_4_type"</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearMsgLine4Type() {
      if (HasMsgLine4Type) {
        ClearOneofMsgLine4Type();
      }
    }

    /// <summary>Field number for the "msg_line_4_url" field.</summary>
    public const int MsgLine4UrlFieldNumber = 15;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string MsgLine4Url {
      // An unset field reads as the empty string. Nothing ties it to MsgLine4Type, and each is set
      // and cleared on its own.
      get { return HasMsgLine4Url ? (string) oneofMsgLine4Url_ : ""; }
      set {
        oneofMsgLine4Url_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
        oneofMsgLine4UrlCase_ = OneofMsgLine4UrlOneofCase.MsgLine4Url;
      }
    }
    /// <summary>Gets whether the "msg_line_4_url" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasMsgLine4Url {
      get { return oneofMsgLine4UrlCase_ == OneofMsgLine4UrlOneofCase.MsgLine4Url; }
    }
    /// <summary>Clears the value of the oneof if it's currently set to "msg_line_4_url"</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearMsgLine4Url() {
      if (HasMsgLine4Url) {
        ClearOneofMsgLine4Url();
      }
    }

    /// <summary>Field number for the "msg_param_1" field.</summary>
    public const int MsgParam1FieldNumber = 16;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string MsgParam1 {
      // From this field onward the field numbers are 16 or higher and need a two-byte tag on the
      // wire. That is why CalculateSize adds 2 rather than 1 for each of them.
      get { return HasMsgParam1 ? (string) oneofMsgParam1_ : ""; }
      set {
        oneofMsgParam1_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
        oneofMsgParam1Case_ = OneofMsgParam1OneofCase.MsgParam1;
      }
    }
    /// <summary>Gets whether the "msg_param_1" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasMsgParam1 {
      get { return oneofMsgParam1Case_ == OneofMsgParam1OneofCase.MsgParam1; }
    }
    /// <summary>Clears the value of the oneof if it's currently set to "msg_param_1"</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearMsgParam1() {
      if (HasMsgParam1) {
        ClearOneofMsgParam1();
      }
    }

    /// <summary>Field number for the "msg_param_2" field.</summary>
    public const int MsgParam2FieldNumber = 17;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string MsgParam2 {
      get { return HasMsgParam2 ? (string) oneofMsgParam2_ : ""; }
      set {
        oneofMsgParam2_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
        oneofMsgParam2Case_ = OneofMsgParam2OneofCase.MsgParam2;
      }
    }
    /// <summary>Gets whether the "msg_param_2" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasMsgParam2 {
      get { return oneofMsgParam2Case_ == OneofMsgParam2OneofCase.MsgParam2; }
    }
    /// <summary>Clears the value of the oneof if it's currently set to "msg_param_2"</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearMsgParam2() {
      if (HasMsgParam2) {
        ClearOneofMsgParam2();
      }
    }

    /// <summary>Field number for the "msg_param_3" field.</summary>
    public const int MsgParam3FieldNumber = 18;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string MsgParam3 {
      get { return HasMsgParam3 ? (string) oneofMsgParam3_ : ""; }
      set {
        oneofMsgParam3_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
        oneofMsgParam3Case_ = OneofMsgParam3OneofCase.MsgParam3;
      }
    }
    /// <summary>Gets whether the "msg_param_3" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasMsgParam3 {
      get { return oneofMsgParam3Case_ == OneofMsgParam3OneofCase.MsgParam3; }
    }
    /// <summary>Clears the value of the oneof if it's currently set to "msg_param_3"</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearMsgParam3() {
      if (HasMsgParam3) {
        ClearOneofMsgParam3();
      }
    }

    /// <summary>Field number for the "msg_param_4" field.</summary>
    public const int MsgParam4FieldNumber = 19;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string MsgParam4 {
      get { return HasMsgParam4 ? (string) oneofMsgParam4_ : ""; }
      set {
        oneofMsgParam4_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
        oneofMsgParam4Case_ = OneofMsgParam4OneofCase.MsgParam4;
      }
    }
    /// <summary>Gets whether the "msg_param_4" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasMsgParam4 {
      get { return oneofMsgParam4Case_ == OneofMsgParam4OneofCase.MsgParam4; }
    }
    /// <summary>Clears the value of the oneof if it's currently set to "msg_param_4"</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearMsgParam4() {
      if (HasMsgParam4) {
        ClearOneofMsgParam4();
      }
    }

    /// <summary>Field number for the "msg_popup_title" field.</summary>
    public const int MsgPopupTitleFieldNumber = 20;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string MsgPopupTitle {
      // The popup title has its own presence flag, separate from the two popup lines, so any mix
      // of the three can be present.
      get { return HasMsgPopupTitle ? (string) oneofMsgPopupTitle_ : ""; }
      set {
        oneofMsgPopupTitle_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
        oneofMsgPopupTitleCase_ = OneofMsgPopupTitleOneofCase.MsgPopupTitle;
      }
    }
    /// <summary>Gets whether the "msg_popup_title" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasMsgPopupTitle {
      get { return oneofMsgPopupTitleCase_ == OneofMsgPopupTitleOneofCase.MsgPopupTitle; }
    }
    /// <summary>Clears the value of the oneof if it's currently set to "msg_popup_title"</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearMsgPopupTitle() {
      if (HasMsgPopupTitle) {
        ClearOneofMsgPopupTitle();
      }
    }

    /// <summary>Field number for the "msg_popup_line_1" field.</summary>
    public const int MsgPopupLine1FieldNumber = 21;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string MsgPopupLine1 {
      get { return HasMsgPopupLine1 ? (string) oneofMsgPopupLine1_ : ""; }
      set {
        oneofMsgPopupLine1_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
        oneofMsgPopupLine1Case_ = OneofMsgPopupLine1OneofCase.MsgPopupLine1;
      }
    }
    /// <summary>Gets whether the "msg_popup_line_1" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasMsgPopupLine1 {
      get { return oneofMsgPopupLine1Case_ == OneofMsgPopupLine1OneofCase.MsgPopupLine1; }
    }
    /// <summary>Clears the value of the oneof if it's currently set to "msg_popup_line_1"</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearMsgPopupLine1() {
      if (HasMsgPopupLine1) {
        ClearOneofMsgPopupLine1();
      }
    }

    /// <summary>Field number for the "msg_popup_line_2" field.</summary>
    public const int MsgPopupLine2FieldNumber = 22;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string MsgPopupLine2 {
      get { return HasMsgPopupLine2 ? (string) oneofMsgPopupLine2_ : ""; }
      set {
        oneofMsgPopupLine2_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
        oneofMsgPopupLine2Case_ = OneofMsgPopupLine2OneofCase.MsgPopupLine2;
      }
    }
    /// <summary>Gets whether the "msg_popup_line_2" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasMsgPopupLine2 {
      get { return oneofMsgPopupLine2Case_ == OneofMsgPopupLine2OneofCase.MsgPopupLine2; }
    }
    /// <summary>Clears the value of the oneof if it's currently set to "msg_popup_line_2"</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearMsgPopupLine2() {
      if (HasMsgPopupLine2) {
        ClearOneofMsgPopupLine2();
      }
    }

    /// <summary>
    /// Typed as object so each field has a general slot. It holds a string while the case is
    /// MessageLine1 and null otherwise.
    /// </summary>
    private object oneofMessageLine1_;
    /// <summary>Enum of possible cases for the "message_line_1" oneof.</summary>
    public enum OneofMessageLine1OneofCase {
      None = 0,
      /// <summary>
      /// The member value equals the field number, so the case enum and the wire field number
      /// agree. The same holds for every case enum below.
      /// </summary>
      MessageLine1 = 1,
    }
    /// <summary>
    /// This flag is the only record of presence, and HasMessageLine1, Equals, GetHashCode and both
    /// serializers all read it.
    /// </summary>
    private OneofMessageLine1OneofCase oneofMessageLine1Case_ = OneofMessageLine1OneofCase.None;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public OneofMessageLine1OneofCase OneofMessageLine1Case {
      get { return oneofMessageLine1Case_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearOneofMessageLine1() {
      // Nulling the slot as well as resetting the case drops the old string, so the message no
      // longer keeps it alive.
      oneofMessageLine1Case_ = OneofMessageLine1OneofCase.None;
      oneofMessageLine1_ = null;
    }
    private object oneofMessageLine2_;
    /// <summary>Enum of possible cases for the "message_line_2" oneof.</summary>
    public enum OneofMessageLine2OneofCase {
      None = 0,
      MessageLine2 = 2,
    }
    private OneofMessageLine2OneofCase oneofMessageLine2Case_ = OneofMessageLine2OneofCase.None;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public OneofMessageLine2OneofCase OneofMessageLine2Case {
      get { return oneofMessageLine2Case_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearOneofMessageLine2() {
      oneofMessageLine2Case_ = OneofMessageLine2OneofCase.None;
      oneofMessageLine2_ = null;
    }
    private object oneofMessageLine3_;
    /// <summary>Enum of possible cases for the "message_line_3" oneof.</summary>
    public enum OneofMessageLine3OneofCase {
      None = 0,
      MessageLine3 = 3,
    }
    private OneofMessageLine3OneofCase oneofMessageLine3Case_ = OneofMessageLine3OneofCase.None;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public OneofMessageLine3OneofCase OneofMessageLine3Case {
      get { return oneofMessageLine3Case_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearOneofMessageLine3() {
      oneofMessageLine3Case_ = OneofMessageLine3OneofCase.None;
      oneofMessageLine3_ = null;
    }
    private object oneofMessageLine4_;
    /// <summary>Enum of possible cases for the "message_line_4" oneof.</summary>
    public enum OneofMessageLine4OneofCase {
      None = 0,
      MessageLine4 = 4,
    }
    private OneofMessageLine4OneofCase oneofMessageLine4Case_ = OneofMessageLine4OneofCase.None;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public OneofMessageLine4OneofCase OneofMessageLine4Case {
      get { return oneofMessageLine4Case_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearOneofMessageLine4() {
      oneofMessageLine4Case_ = OneofMessageLine4OneofCase.None;
      oneofMessageLine4_ = null;
    }
    private object oneofMessageNumber1_;
    /// <summary>Enum of possible cases for the "message_number_1" oneof.</summary>
    public enum OneofMessageNumber1OneofCase {
      None = 0,
      /// <summary>
      /// The value 5 is the field number, not a position among the four message-number fields.
      /// Field numbers carry on after the four text lines, which use 1 to 4.
      /// </summary>
      MessageNumber1 = 5,
    }
    private OneofMessageNumber1OneofCase oneofMessageNumber1Case_ = OneofMessageNumber1OneofCase.None;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public OneofMessageNumber1OneofCase OneofMessageNumber1Case {
      get { return oneofMessageNumber1Case_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearOneofMessageNumber1() {
      oneofMessageNumber1Case_ = OneofMessageNumber1OneofCase.None;
      oneofMessageNumber1_ = null;
    }
    private object oneofMessageNumber2_;
    /// <summary>Enum of possible cases for the "message_number_2" oneof.</summary>
    public enum OneofMessageNumber2OneofCase {
      None = 0,
      MessageNumber2 = 6,
    }
    private OneofMessageNumber2OneofCase oneofMessageNumber2Case_ = OneofMessageNumber2OneofCase.None;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public OneofMessageNumber2OneofCase OneofMessageNumber2Case {
      get { return oneofMessageNumber2Case_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearOneofMessageNumber2() {
      oneofMessageNumber2Case_ = OneofMessageNumber2OneofCase.None;
      oneofMessageNumber2_ = null;
    }
    private object oneofMessageNumber3_;
    /// <summary>Enum of possible cases for the "message_number_3" oneof.</summary>
    public enum OneofMessageNumber3OneofCase {
      None = 0,
      MessageNumber3 = 7,
    }
    private OneofMessageNumber3OneofCase oneofMessageNumber3Case_ = OneofMessageNumber3OneofCase.None;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public OneofMessageNumber3OneofCase OneofMessageNumber3Case {
      get { return oneofMessageNumber3Case_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearOneofMessageNumber3() {
      oneofMessageNumber3Case_ = OneofMessageNumber3OneofCase.None;
      oneofMessageNumber3_ = null;
    }
    private object oneofMessageNumber4_;
    /// <summary>Enum of possible cases for the "message_number_4" oneof.</summary>
    public enum OneofMessageNumber4OneofCase {
      None = 0,
      MessageNumber4 = 8,
    }
    private OneofMessageNumber4OneofCase oneofMessageNumber4Case_ = OneofMessageNumber4OneofCase.None;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public OneofMessageNumber4OneofCase OneofMessageNumber4Case {
      get { return oneofMessageNumber4Case_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearOneofMessageNumber4() {
      oneofMessageNumber4Case_ = OneofMessageNumber4OneofCase.None;
      oneofMessageNumber4_ = null;
    }
    /// <summary>
    /// Holds a boxed uint while set. The getter's (uint) cast needs exactly that boxed type, and
    /// both the setter and the fixed32 read supply it.
    /// </summary>
    private object oneofMsgId_;
    /// <summary>Enum of possible cases for the "msg_id" oneof.</summary>
    public enum OneofMsgIdOneofCase {
      None = 0,
      MsgId = 9,
    }
    private OneofMsgIdOneofCase oneofMsgIdCase_ = OneofMsgIdOneofCase.None;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public OneofMsgIdOneofCase OneofMsgIdCase {
      get { return oneofMsgIdCase_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearOneofMsgId() {
      oneofMsgIdCase_ = OneofMsgIdOneofCase.None;
      // After clearing, the slot is null and the getter yields 0.
      oneofMsgId_ = null;
    }
    private object oneofMsgLine1_;
    /// <summary>Enum of possible cases for the "msg_line_1" oneof.</summary>
    public enum OneofMsgLine1OneofCase {
      None = 0,
      MsgLine1 = 10,
    }
    private OneofMsgLine1OneofCase oneofMsgLine1Case_ = OneofMsgLine1OneofCase.None;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public OneofMsgLine1OneofCase OneofMsgLine1Case {
      get { return oneofMsgLine1Case_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearOneofMsgLine1() {
      oneofMsgLine1Case_ = OneofMsgLine1OneofCase.None;
      oneofMsgLine1_ = null;
    }
    private object oneofMsgLine2_;
    /// <summary>Enum of possible cases for the "msg_line_2" oneof.</summary>
    public enum OneofMsgLine2OneofCase {
      None = 0,
      MsgLine2 = 11,
    }
    private OneofMsgLine2OneofCase oneofMsgLine2Case_ = OneofMsgLine2OneofCase.None;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public OneofMsgLine2OneofCase OneofMsgLine2Case {
      get { return oneofMsgLine2Case_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearOneofMsgLine2() {
      oneofMsgLine2Case_ = OneofMsgLine2OneofCase.None;
      oneofMsgLine2_ = null;
    }
    private object oneofMsgLine3_;
    /// <summary>Enum of possible cases for the "msg_line_3" oneof.</summary>
    public enum OneofMsgLine3OneofCase {
      None = 0,
      MsgLine3 = 12,
    }
    private OneofMsgLine3OneofCase oneofMsgLine3Case_ = OneofMsgLine3OneofCase.None;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public OneofMsgLine3OneofCase OneofMsgLine3Case {
      get { return oneofMsgLine3Case_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearOneofMsgLine3() {
      oneofMsgLine3Case_ = OneofMsgLine3OneofCase.None;
      oneofMsgLine3_ = null;
    }
    private object oneofMsgLine4_;
    /// <summary>Enum of possible cases for the "msg_line_4" oneof.</summary>
    public enum OneofMsgLine4OneofCase {
      None = 0,
      MsgLine4 = 13,
    }
    private OneofMsgLine4OneofCase oneofMsgLine4Case_ = OneofMsgLine4OneofCase.None;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public OneofMsgLine4OneofCase OneofMsgLine4Case {
      get { return oneofMsgLine4Case_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearOneofMsgLine4() {
      oneofMsgLine4Case_ = OneofMsgLine4OneofCase.None;
      oneofMsgLine4_ = null;
    }
    /// <summary>
    /// Holds a boxed Msg_Line_4_Type_Type from the setter or a boxed int from parsing. The getter's
    /// cast reads either one.
    /// </summary>
    private object oneofMsgLine4Type_;
    /// <summary>Enum of possible cases for the "msg_line_4_type" oneof.</summary>
    public enum OneofMsgLine4TypeOneofCase {
      None = 0,
      MsgLine4Type = 14,
    }
    private OneofMsgLine4TypeOneofCase oneofMsgLine4TypeCase_ = OneofMsgLine4TypeOneofCase.None;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public OneofMsgLine4TypeOneofCase OneofMsgLine4TypeCase {
      get { return oneofMsgLine4TypeCase_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearOneofMsgLine4Type() {
      oneofMsgLine4TypeCase_ = OneofMsgLine4TypeOneofCase.None;
      oneofMsgLine4Type_ = null;
    }
    private object oneofMsgLine4Url_;
    /// <summary>Enum of possible cases for the "msg_line_4_url" oneof.</summary>
    public enum OneofMsgLine4UrlOneofCase {
      None = 0,
      MsgLine4Url = 15,
    }
    private OneofMsgLine4UrlOneofCase oneofMsgLine4UrlCase_ = OneofMsgLine4UrlOneofCase.None;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public OneofMsgLine4UrlOneofCase OneofMsgLine4UrlCase {
      get { return oneofMsgLine4UrlCase_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearOneofMsgLine4Url() {
      oneofMsgLine4UrlCase_ = OneofMsgLine4UrlOneofCase.None;
      oneofMsgLine4Url_ = null;
    }
    private object oneofMsgParam1_;
    /// <summary>Enum of possible cases for the "msg_param_1" oneof.</summary>
    public enum OneofMsgParam1OneofCase {
      None = 0,
      /// <summary>
      /// The first case value above 15, matching the first field that needs a two-byte tag.
      /// </summary>
      MsgParam1 = 16,
    }
    private OneofMsgParam1OneofCase oneofMsgParam1Case_ = OneofMsgParam1OneofCase.None;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public OneofMsgParam1OneofCase OneofMsgParam1Case {
      get { return oneofMsgParam1Case_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearOneofMsgParam1() {
      oneofMsgParam1Case_ = OneofMsgParam1OneofCase.None;
      oneofMsgParam1_ = null;
    }
    private object oneofMsgParam2_;
    /// <summary>Enum of possible cases for the "msg_param_2" oneof.</summary>
    public enum OneofMsgParam2OneofCase {
      None = 0,
      MsgParam2 = 17,
    }
    private OneofMsgParam2OneofCase oneofMsgParam2Case_ = OneofMsgParam2OneofCase.None;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public OneofMsgParam2OneofCase OneofMsgParam2Case {
      get { return oneofMsgParam2Case_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearOneofMsgParam2() {
      oneofMsgParam2Case_ = OneofMsgParam2OneofCase.None;
      oneofMsgParam2_ = null;
    }
    private object oneofMsgParam3_;
    /// <summary>Enum of possible cases for the "msg_param_3" oneof.</summary>
    public enum OneofMsgParam3OneofCase {
      None = 0,
      MsgParam3 = 18,
    }
    private OneofMsgParam3OneofCase oneofMsgParam3Case_ = OneofMsgParam3OneofCase.None;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public OneofMsgParam3OneofCase OneofMsgParam3Case {
      get { return oneofMsgParam3Case_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearOneofMsgParam3() {
      oneofMsgParam3Case_ = OneofMsgParam3OneofCase.None;
      oneofMsgParam3_ = null;
    }
    private object oneofMsgParam4_;
    /// <summary>Enum of possible cases for the "msg_param_4" oneof.</summary>
    public enum OneofMsgParam4OneofCase {
      None = 0,
      MsgParam4 = 19,
    }
    private OneofMsgParam4OneofCase oneofMsgParam4Case_ = OneofMsgParam4OneofCase.None;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public OneofMsgParam4OneofCase OneofMsgParam4Case {
      get { return oneofMsgParam4Case_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearOneofMsgParam4() {
      oneofMsgParam4Case_ = OneofMsgParam4OneofCase.None;
      oneofMsgParam4_ = null;
    }
    private object oneofMsgPopupTitle_;
    /// <summary>Enum of possible cases for the "msg_popup_title" oneof.</summary>
    public enum OneofMsgPopupTitleOneofCase {
      None = 0,
      MsgPopupTitle = 20,
    }
    private OneofMsgPopupTitleOneofCase oneofMsgPopupTitleCase_ = OneofMsgPopupTitleOneofCase.None;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public OneofMsgPopupTitleOneofCase OneofMsgPopupTitleCase {
      get { return oneofMsgPopupTitleCase_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearOneofMsgPopupTitle() {
      oneofMsgPopupTitleCase_ = OneofMsgPopupTitleOneofCase.None;
      oneofMsgPopupTitle_ = null;
    }
    private object oneofMsgPopupLine1_;
    /// <summary>Enum of possible cases for the "msg_popup_line_1" oneof.</summary>
    public enum OneofMsgPopupLine1OneofCase {
      None = 0,
      MsgPopupLine1 = 21,
    }
    private OneofMsgPopupLine1OneofCase oneofMsgPopupLine1Case_ = OneofMsgPopupLine1OneofCase.None;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public OneofMsgPopupLine1OneofCase OneofMsgPopupLine1Case {
      get { return oneofMsgPopupLine1Case_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearOneofMsgPopupLine1() {
      oneofMsgPopupLine1Case_ = OneofMsgPopupLine1OneofCase.None;
      oneofMsgPopupLine1_ = null;
    }
    private object oneofMsgPopupLine2_;
    /// <summary>Enum of possible cases for the "msg_popup_line_2" oneof.</summary>
    public enum OneofMsgPopupLine2OneofCase {
      None = 0,
      MsgPopupLine2 = 22,
    }
    private OneofMsgPopupLine2OneofCase oneofMsgPopupLine2Case_ = OneofMsgPopupLine2OneofCase.None;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public OneofMsgPopupLine2OneofCase OneofMsgPopupLine2Case {
      get { return oneofMsgPopupLine2Case_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearOneofMsgPopupLine2() {
      oneofMsgPopupLine2Case_ = OneofMsgPopupLine2OneofCase.None;
      oneofMsgPopupLine2_ = null;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // The as-cast turns an object of any other type into null, which the typed overload treats
      // as unequal.
      return Equals(other as Countermark_Response_Message);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(Countermark_Response_Message other) {
      // Null is never equal. The same reference is equal without comparing any fields.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Values are compared through the getters, which return defaults for unset fields, so this
      // block alone cannot tell an absent field from an explicit default. The != on strings
      // compares characters ordinally.
      if (MessageLine1 != other.MessageLine1) return false;
      if (MessageLine2 != other.MessageLine2) return false;
      if (MessageLine3 != other.MessageLine3) return false;
      if (MessageLine4 != other.MessageLine4) return false;
      if (MessageNumber1 != other.MessageNumber1) return false;
      if (MessageNumber2 != other.MessageNumber2) return false;
      if (MessageNumber3 != other.MessageNumber3) return false;
      if (MessageNumber4 != other.MessageNumber4) return false;
      // For example, a message with MsgId unset and one with MsgId set to 0 both read 0 here and
      // pass this check. They are told apart only by the OneofMsgIdCase comparison further down,
      // where None meets MsgId.
      if (MsgId != other.MsgId) return false;
      if (MsgLine1 != other.MsgLine1) return false;
      if (MsgLine2 != other.MsgLine2) return false;
      if (MsgLine3 != other.MsgLine3) return false;
      if (MsgLine4 != other.MsgLine4) return false;
      // Enums compare as integers, so an undeclared value taken from the wire is equal only to the
      // same integer.
      if (MsgLine4Type != other.MsgLine4Type) return false;
      if (MsgLine4Url != other.MsgLine4Url) return false;
      if (MsgParam1 != other.MsgParam1) return false;
      if (MsgParam2 != other.MsgParam2) return false;
      if (MsgParam3 != other.MsgParam3) return false;
      if (MsgParam4 != other.MsgParam4) return false;
      if (MsgPopupTitle != other.MsgPopupTitle) return false;
      if (MsgPopupLine1 != other.MsgPopupLine1) return false;
      if (MsgPopupLine2 != other.MsgPopupLine2) return false;
      // Comparing every case enum completes the presence check. Two messages are equal only when
      // the same fields are present with the same values.
      if (OneofMessageLine1Case != other.OneofMessageLine1Case) return false;
      if (OneofMessageLine2Case != other.OneofMessageLine2Case) return false;
      if (OneofMessageLine3Case != other.OneofMessageLine3Case) return false;
      if (OneofMessageLine4Case != other.OneofMessageLine4Case) return false;
      if (OneofMessageNumber1Case != other.OneofMessageNumber1Case) return false;
      if (OneofMessageNumber2Case != other.OneofMessageNumber2Case) return false;
      if (OneofMessageNumber3Case != other.OneofMessageNumber3Case) return false;
      if (OneofMessageNumber4Case != other.OneofMessageNumber4Case) return false;
      if (OneofMsgIdCase != other.OneofMsgIdCase) return false;
      if (OneofMsgLine1Case != other.OneofMsgLine1Case) return false;
      if (OneofMsgLine2Case != other.OneofMsgLine2Case) return false;
      if (OneofMsgLine3Case != other.OneofMsgLine3Case) return false;
      if (OneofMsgLine4Case != other.OneofMsgLine4Case) return false;
      if (OneofMsgLine4TypeCase != other.OneofMsgLine4TypeCase) return false;
      if (OneofMsgLine4UrlCase != other.OneofMsgLine4UrlCase) return false;
      if (OneofMsgParam1Case != other.OneofMsgParam1Case) return false;
      if (OneofMsgParam2Case != other.OneofMsgParam2Case) return false;
      if (OneofMsgParam3Case != other.OneofMsgParam3Case) return false;
      if (OneofMsgParam4Case != other.OneofMsgParam4Case) return false;
      if (OneofMsgPopupTitleCase != other.OneofMsgPopupTitleCase) return false;
      if (OneofMsgPopupLine1Case != other.OneofMsgPopupLine1Case) return false;
      if (OneofMsgPopupLine2Case != other.OneofMsgPopupLine2Case) return false;
      // The static object.Equals returns true when both unknown-field sets are null, false when
      // only one is, and otherwise defers to the set's own Equals.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and folds everything in with XOR, so the result does not depend on the order
      // of the steps below.
      int hash = 1;
      // Only present fields add their values, which matches Equals: a field absent on both sides
      // adds nothing to either hash.
      if (HasMessageLine1) hash ^= MessageLine1.GetHashCode();
      if (HasMessageLine2) hash ^= MessageLine2.GetHashCode();
      if (HasMessageLine3) hash ^= MessageLine3.GetHashCode();
      if (HasMessageLine4) hash ^= MessageLine4.GetHashCode();
      if (HasMessageNumber1) hash ^= MessageNumber1.GetHashCode();
      if (HasMessageNumber2) hash ^= MessageNumber2.GetHashCode();
      if (HasMessageNumber3) hash ^= MessageNumber3.GetHashCode();
      if (HasMessageNumber4) hash ^= MessageNumber4.GetHashCode();
      if (HasMsgId) hash ^= MsgId.GetHashCode();
      if (HasMsgLine1) hash ^= MsgLine1.GetHashCode();
      if (HasMsgLine2) hash ^= MsgLine2.GetHashCode();
      if (HasMsgLine3) hash ^= MsgLine3.GetHashCode();
      if (HasMsgLine4) hash ^= MsgLine4.GetHashCode();
      if (HasMsgLine4Type) hash ^= MsgLine4Type.GetHashCode();
      if (HasMsgLine4Url) hash ^= MsgLine4Url.GetHashCode();
      if (HasMsgParam1) hash ^= MsgParam1.GetHashCode();
      if (HasMsgParam2) hash ^= MsgParam2.GetHashCode();
      if (HasMsgParam3) hash ^= MsgParam3.GetHashCode();
      if (HasMsgParam4) hash ^= MsgParam4.GetHashCode();
      if (HasMsgPopupTitle) hash ^= MsgPopupTitle.GetHashCode();
      if (HasMsgPopupLine1) hash ^= MsgPopupLine1.GetHashCode();
      if (HasMsgPopupLine2) hash ^= MsgPopupLine2.GetHashCode();
      // The case flags are mixed in because an explicit default and an absent field would
      // otherwise hash alike. For example, MsgId set to 0 adds the uint hash 0, so only the case
      // value 9 XORed here separates it from an unset MsgId, whose case adds 0.
      hash ^= (int) oneofMessageLine1Case_;
      hash ^= (int) oneofMessageLine2Case_;
      hash ^= (int) oneofMessageLine3Case_;
      hash ^= (int) oneofMessageLine4Case_;
      hash ^= (int) oneofMessageNumber1Case_;
      hash ^= (int) oneofMessageNumber2Case_;
      hash ^= (int) oneofMessageNumber3Case_;
      hash ^= (int) oneofMessageNumber4Case_;
      hash ^= (int) oneofMsgIdCase_;
      hash ^= (int) oneofMsgLine1Case_;
      hash ^= (int) oneofMsgLine2Case_;
      hash ^= (int) oneofMsgLine3Case_;
      hash ^= (int) oneofMsgLine4Case_;
      hash ^= (int) oneofMsgLine4TypeCase_;
      hash ^= (int) oneofMsgLine4UrlCase_;
      hash ^= (int) oneofMsgParam1Case_;
      hash ^= (int) oneofMsgParam2Case_;
      hash ^= (int) oneofMsgParam3Case_;
      hash ^= (int) oneofMsgParam4Case_;
      hash ^= (int) oneofMsgPopupTitleCase_;
      hash ^= (int) oneofMsgPopupLine1Case_;
      hash ^= (int) oneofMsgPopupLine2Case_;
      // The unknown-field set joins the hash only when it exists, in step with Equals treating two
      // null sets as equal.
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Produces JSON text for diagnostics. The DebuggerDisplay attribute on the class shows this
      // same string in the debugger.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Routes the stream overload through WriteRawMessage, which ends in InternalWriteTo, so both
      // write paths share one encoder.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields are emitted in field-number order and only when present, so an explicitly set empty
      // string is still written. Each tag is the field number shifted left three bits, plus the
      // wire type. For field 1 that gives (1 << 3) | 2 = 10, where 2 marks a length-prefixed
      // string.
      if (HasMessageLine1) {
        output.WriteRawTag(10);
        output.WriteString(MessageLine1);
      }
      if (HasMessageLine2) {
        output.WriteRawTag(18);
        output.WriteString(MessageLine2);
      }
      if (HasMessageLine3) {
        output.WriteRawTag(26);
        output.WriteString(MessageLine3);
      }
      if (HasMessageLine4) {
        output.WriteRawTag(34);
        output.WriteString(MessageLine4);
      }
      if (HasMessageNumber1) {
        // Tag 40 is (5 << 3) | 0, and wire type 0 is a varint. The enum is written as its integer,
        // so an undeclared value still round-trips.
        output.WriteRawTag(40);
        output.WriteEnum((int) MessageNumber1);
      }
      if (HasMessageNumber2) {
        output.WriteRawTag(48);
        output.WriteEnum((int) MessageNumber2);
      }
      if (HasMessageNumber3) {
        output.WriteRawTag(56);
        output.WriteEnum((int) MessageNumber3);
      }
      if (HasMessageNumber4) {
        output.WriteRawTag(64);
        output.WriteEnum((int) MessageNumber4);
      }
      if (HasMsgId) {
        // Tag 77 is (9 << 3) | 5. Wire type 5 is a fixed four-byte little-endian value, so MsgId
        // always costs five bytes, whatever its size.
        output.WriteRawTag(77);
        output.WriteFixed32(MsgId);
      }
      if (HasMsgLine1) {
        output.WriteRawTag(82);
        output.WriteString(MsgLine1);
      }
      if (HasMsgLine2) {
        output.WriteRawTag(90);
        output.WriteString(MsgLine2);
      }
      if (HasMsgLine3) {
        output.WriteRawTag(98);
        output.WriteString(MsgLine3);
      }
      if (HasMsgLine4) {
        output.WriteRawTag(106);
        output.WriteString(MsgLine4);
      }
      if (HasMsgLine4Type) {
        // Tag 112 is (14 << 3) | 0, a varint carrying the enum's integer.
        output.WriteRawTag(112);
        output.WriteEnum((int) MsgLine4Type);
      }
      if (HasMsgLine4Url) {
        // Tag 122 is (15 << 3) | 2, the last tag that fits in a single byte.
        output.WriteRawTag(122);
        output.WriteString(MsgLine4Url);
      }
      if (HasMsgParam1) {
        // From field 16 onward the tag no longer fits one byte. (16 << 3) | 2 = 130, which as a
        // varint is a byte of 130 (low seven bits 2 with the continuation bit set) followed by a
        // byte of 1.
        output.WriteRawTag(130, 1);
        output.WriteString(MsgParam1);
      }
      if (HasMsgParam2) {
        output.WriteRawTag(138, 1);
        output.WriteString(MsgParam2);
      }
      if (HasMsgParam3) {
        output.WriteRawTag(146, 1);
        output.WriteString(MsgParam3);
      }
      if (HasMsgParam4) {
        output.WriteRawTag(154, 1);
        output.WriteString(MsgParam4);
      }
      if (HasMsgPopupTitle) {
        output.WriteRawTag(162, 1);
        output.WriteString(MsgPopupTitle);
      }
      if (HasMsgPopupLine1) {
        output.WriteRawTag(170, 1);
        output.WriteString(MsgPopupLine1);
      }
      if (HasMsgPopupLine2) {
        // (22 << 3) | 2 = 178. Its low seven bits are 50, and with the continuation bit set that
        // byte is 178; it is followed by 1.
        output.WriteRawTag(178, 1);
        output.WriteString(MsgPopupLine2);
      }
      // Unknown fields go last, after all known ones, so bytes the parser set aside are written
      // out again rather than dropped.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Must match InternalWriteTo field for field, because output sizing relies on this count.
      // Any change to which fields are written, or how, has to be made in both methods.
      int size = 0;
      if (HasMessageLine1) {
        // One tag byte plus ComputeStringSize, which counts the length varint and the UTF-8 bytes.
        // For example, the text OK gives 1 + (1 + 2) = 4 bytes, and a 200-byte string needs a
        // two-byte length, giving 1 + 2 + 200 = 203.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(MessageLine1);
      }
      if (HasMessageLine2) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(MessageLine2);
      }
      if (HasMessageLine3) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(MessageLine3);
      }
      if (HasMessageLine4) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(MessageLine4);
      }
      if (HasMessageNumber1) {
        // The declared values 0 to 73 all fit in a one-byte varint, so a declared member costs 2
        // bytes. A negative value cast into the enum is sign-extended to a ten-byte varint.
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) MessageNumber1);
      }
      if (HasMessageNumber2) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) MessageNumber2);
      }
      if (HasMessageNumber3) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) MessageNumber3);
      }
      if (HasMessageNumber4) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) MessageNumber4);
      }
      if (HasMsgId) {
        // A fixed-width field costs 1 tag byte plus 4 value bytes, whether MsgId is 0 or
        // uint.MaxValue.
        size += 1 + 4;
      }
      if (HasMsgLine1) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(MsgLine1);
      }
      if (HasMsgLine2) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(MsgLine2);
      }
      if (HasMsgLine3) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(MsgLine3);
      }
      if (HasMsgLine4) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(MsgLine4);
      }
      if (HasMsgLine4Type) {
        // The same tag-plus-varint rule as the message-number enums. Declared values 0 to 5 take
        // one value byte, so 2 bytes in all.
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) MsgLine4Type);
      }
      if (HasMsgLine4Url) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(MsgLine4Url);
      }
      if (HasMsgParam1) {
        // Two tag bytes for field numbers 16 and up, matching the two-byte tags InternalWriteTo
        // writes for them.
        size += 2 + pb::CodedOutputStream.ComputeStringSize(MsgParam1);
      }
      if (HasMsgParam2) {
        size += 2 + pb::CodedOutputStream.ComputeStringSize(MsgParam2);
      }
      if (HasMsgParam3) {
        size += 2 + pb::CodedOutputStream.ComputeStringSize(MsgParam3);
      }
      if (HasMsgParam4) {
        size += 2 + pb::CodedOutputStream.ComputeStringSize(MsgParam4);
      }
      if (HasMsgPopupTitle) {
        size += 2 + pb::CodedOutputStream.ComputeStringSize(MsgPopupTitle);
      }
      if (HasMsgPopupLine1) {
        size += 2 + pb::CodedOutputStream.ComputeStringSize(MsgPopupLine1);
      }
      if (HasMsgPopupLine2) {
        size += 2 + pb::CodedOutputStream.ComputeStringSize(MsgPopupLine2);
      }
      if (_unknownFields != null) {
        // The set reports its own encoded size, which keeps the total equal to what
        // InternalWriteTo emits when it writes the set.
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(Countermark_Response_Message other) {
      // A null source is ignored rather than rejected.
      if (other == null) {
        return;
      }
      // Only fields present in other overwrite this message, and fields other lacks keep their
      // current values, so merging an empty message changes nothing. For example, merging a source
      // holding only MsgId 7 into a message with MsgId 3 and MsgLine1 set leaves MsgLine1 as it
      // was and makes MsgId 7.
      switch (other.OneofMessageLine1Case) {
        case OneofMessageLine1OneofCase.MessageLine1:
          MessageLine1 = other.MessageLine1;
          break;
      }
      switch (other.OneofMessageLine2Case) {
        case OneofMessageLine2OneofCase.MessageLine2:
          MessageLine2 = other.MessageLine2;
          break;
      }
      switch (other.OneofMessageLine3Case) {
        case OneofMessageLine3OneofCase.MessageLine3:
          MessageLine3 = other.MessageLine3;
          break;
      }
      switch (other.OneofMessageLine4Case) {
        case OneofMessageLine4OneofCase.MessageLine4:
          MessageLine4 = other.MessageLine4;
          break;
      }
      switch (other.OneofMessageNumber1Case) {
        case OneofMessageNumber1OneofCase.MessageNumber1:
          MessageNumber1 = other.MessageNumber1;
          break;
      }
      switch (other.OneofMessageNumber2Case) {
        case OneofMessageNumber2OneofCase.MessageNumber2:
          MessageNumber2 = other.MessageNumber2;
          break;
      }
      switch (other.OneofMessageNumber3Case) {
        case OneofMessageNumber3OneofCase.MessageNumber3:
          MessageNumber3 = other.MessageNumber3;
          break;
      }
      switch (other.OneofMessageNumber4Case) {
        case OneofMessageNumber4OneofCase.MessageNumber4:
          MessageNumber4 = other.MessageNumber4;
          break;
      }
      switch (other.OneofMsgIdCase) {
        case OneofMsgIdOneofCase.MsgId:
          MsgId = other.MsgId;
          break;
      }
      switch (other.OneofMsgLine1Case) {
        case OneofMsgLine1OneofCase.MsgLine1:
          MsgLine1 = other.MsgLine1;
          break;
      }
      switch (other.OneofMsgLine2Case) {
        case OneofMsgLine2OneofCase.MsgLine2:
          MsgLine2 = other.MsgLine2;
          break;
      }
      switch (other.OneofMsgLine3Case) {
        case OneofMsgLine3OneofCase.MsgLine3:
          MsgLine3 = other.MsgLine3;
          break;
      }
      switch (other.OneofMsgLine4Case) {
        case OneofMsgLine4OneofCase.MsgLine4:
          MsgLine4 = other.MsgLine4;
          break;
      }
      // Goes through the getter and setter, so an undeclared integer held by other crosses over
      // unchanged as a cast enum value.
      switch (other.OneofMsgLine4TypeCase) {
        case OneofMsgLine4TypeOneofCase.MsgLine4Type:
          MsgLine4Type = other.MsgLine4Type;
          break;
      }
      switch (other.OneofMsgLine4UrlCase) {
        case OneofMsgLine4UrlOneofCase.MsgLine4Url:
          MsgLine4Url = other.MsgLine4Url;
          break;
      }
      switch (other.OneofMsgParam1Case) {
        case OneofMsgParam1OneofCase.MsgParam1:
          MsgParam1 = other.MsgParam1;
          break;
      }
      switch (other.OneofMsgParam2Case) {
        case OneofMsgParam2OneofCase.MsgParam2:
          MsgParam2 = other.MsgParam2;
          break;
      }
      switch (other.OneofMsgParam3Case) {
        case OneofMsgParam3OneofCase.MsgParam3:
          MsgParam3 = other.MsgParam3;
          break;
      }
      switch (other.OneofMsgParam4Case) {
        case OneofMsgParam4OneofCase.MsgParam4:
          MsgParam4 = other.MsgParam4;
          break;
      }
      switch (other.OneofMsgPopupTitleCase) {
        case OneofMsgPopupTitleOneofCase.MsgPopupTitle:
          MsgPopupTitle = other.MsgPopupTitle;
          break;
      }
      switch (other.OneofMsgPopupLine1Case) {
        case OneofMsgPopupLine1OneofCase.MsgPopupLine1:
          MsgPopupLine1 = other.MsgPopupLine1;
          break;
      }
      switch (other.OneofMsgPopupLine2Case) {
        case OneofMsgPopupLine2OneofCase.MsgPopupLine2:
          MsgPopupLine2 = other.MsgPopupLine2;
          break;
      }
      // Combines both unknown-field sets instead of replacing one, so neither side's unrecognised
      // tags are lost.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Delegates to ReadRawMessage, which ends in InternalMergeFrom. Decoding into a message that
      // already holds data merges into it, and the values read from the stream win.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag yields 0 at the end of the input, which ends the loop. A field that appears twice
      // is simply overwritten, so its last occurrence wins.
      while ((tag = input.ReadTag()) != 0) {
      // The low three bits of a tag are the wire type, and 4 marks the end of a group. Parsing
      // stops here without consuming anything further.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Any tag without a case, including a known field number sent with a different wire
            // type, is kept in the unknown-field set so it survives re-encoding. For example,
            // field 1 sent as a varint has tag 8 and ends up here.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // Goes through the public setter, so the case flag is set and the value can never be
            // null.
            MessageLine1 = input.ReadString();
            break;
          }
          case 18: {
            MessageLine2 = input.ReadString();
            break;
          }
          case 26: {
            MessageLine3 = input.ReadString();
            break;
          }
          case 34: {
            MessageLine4 = input.ReadString();
            break;
          }
          case 40: {
            // Stores the raw int from ReadEnum directly rather than using the setter, so values
            // the enum does not declare are kept as numbers. The getter's cast still reads them
            // back.
            oneofMessageNumber1_ = input.ReadEnum();
            oneofMessageNumber1Case_ = OneofMessageNumber1OneofCase.MessageNumber1;
            break;
          }
          case 48: {
            oneofMessageNumber2_ = input.ReadEnum();
            oneofMessageNumber2Case_ = OneofMessageNumber2OneofCase.MessageNumber2;
            break;
          }
          case 56: {
            oneofMessageNumber3_ = input.ReadEnum();
            oneofMessageNumber3Case_ = OneofMessageNumber3OneofCase.MessageNumber3;
            break;
          }
          case 64: {
            oneofMessageNumber4_ = input.ReadEnum();
            oneofMessageNumber4Case_ = OneofMessageNumber4OneofCase.MessageNumber4;
            break;
          }
          case 77: {
            // ReadFixed32 takes exactly four bytes, matching the fixed size written under tag 77.
            MsgId = input.ReadFixed32();
            break;
          }
          case 82: {
            MsgLine1 = input.ReadString();
            break;
          }
          case 90: {
            MsgLine2 = input.ReadString();
            break;
          }
          case 98: {
            MsgLine3 = input.ReadString();
            break;
          }
          case 106: {
            MsgLine4 = input.ReadString();
            break;
          }
          case 112: {
            // The same direct store as the message-number cases: an undeclared type value stays as
            // its integer.
            oneofMsgLine4Type_ = input.ReadEnum();
            oneofMsgLine4TypeCase_ = OneofMsgLine4TypeOneofCase.MsgLine4Type;
            break;
          }
          case 122: {
            MsgLine4Url = input.ReadString();
            break;
          }
          // Case 130 is the whole decoded varint tag, not its first byte. The two bytes 130 and 1
          // written for field 16 decode back to 130.
          case 130: {
            MsgParam1 = input.ReadString();
            break;
          }
          case 138: {
            MsgParam2 = input.ReadString();
            break;
          }
          case 146: {
            MsgParam3 = input.ReadString();
            break;
          }
          case 154: {
            MsgParam4 = input.ReadString();
            break;
          }
          case 162: {
            MsgPopupTitle = input.ReadString();
            break;
          }
          case 170: {
            MsgPopupLine1 = input.ReadString();
            break;
          }
          case 178: {
            MsgPopupLine2 = input.ReadString();
            break;
          }
        }
      }
    }

    #region Nested types
    /// <summary>
    /// A static holder for the two enums this message uses, so their names resolve as
    /// Countermark_Response_Message.Types followed by the enum name.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static class Types {
      /// <summary>
      /// Members from 1 to 64 come in runs of four that share a stem and end in L1 to L4, numbered
      /// 4 × (run − 1) + suffix. For example, WrongLocation is the sixth run, so WrongLocationL3 =
      /// 4 × 5 + 3 = 23. OriginalName keeps the schema spelling that JSON text uses.
      /// </summary>
      public enum Message_Line_Type {
        /// <summary>
        /// None is the zero value and is what the MessageNumber getters return when unset, so an
        /// absent code and an explicit None look the same unless the matching Has property is
        /// checked.
        /// </summary>
        [pbr::OriginalName("NONE")] None = 0,
        [pbr::OriginalName("SUCCESS_L1")] SuccessL1 = 1,
        [pbr::OriginalName("SUCCESS_L2")] SuccessL2 = 2,
        [pbr::OriginalName("SUCCESS_L3")] SuccessL3 = 3,
        [pbr::OriginalName("SUCCESS_L4")] SuccessL4 = 4,
        [pbr::OriginalName("UNABLE_TO_DECODE_IMAGE_HIGH_HAMMING_L1")] UnableToDecodeImageHighHammingL1 = 5,
        [pbr::OriginalName("UNABLE_TO_DECODE_IMAGE_HIGH_HAMMING_L2")] UnableToDecodeImageHighHammingL2 = 6,
        [pbr::OriginalName("UNABLE_TO_DECODE_IMAGE_HIGH_HAMMING_L3")] UnableToDecodeImageHighHammingL3 = 7,
        [pbr::OriginalName("UNABLE_TO_DECODE_IMAGE_HIGH_HAMMING_L4")] UnableToDecodeImageHighHammingL4 = 8,
        [pbr::OriginalName("UNABLE_TO_DECODE_IMAGE_PROCESS_ERROR_L1")] UnableToDecodeImageProcessErrorL1 = 9,
        [pbr::OriginalName("UNABLE_TO_DECODE_IMAGE_PROCESS_ERROR_L2")] UnableToDecodeImageProcessErrorL2 = 10,
        [pbr::OriginalName("UNABLE_TO_DECODE_IMAGE_PROCESS_ERROR_L3")] UnableToDecodeImageProcessErrorL3 = 11,
        [pbr::OriginalName("UNABLE_TO_DECODE_IMAGE_PROCESS_ERROR_L4")] UnableToDecodeImageProcessErrorL4 = 12,
        [pbr::OriginalName("DATABASE_NOT_AVAILABLE_L1")] DatabaseNotAvailableL1 = 13,
        [pbr::OriginalName("DATABASE_NOT_AVAILABLE_L2")] DatabaseNotAvailableL2 = 14,
        [pbr::OriginalName("DATABASE_NOT_AVAILABLE_L3")] DatabaseNotAvailableL3 = 15,
        [pbr::OriginalName("DATABASE_NOT_AVAILABLE_L4")] DatabaseNotAvailableL4 = 16,
        [pbr::OriginalName("PRIVATE_COUNTERMARK_L1")] PrivateCountermarkL1 = 17,
        [pbr::OriginalName("PRIVATE_COUNTERMARK_L2")] PrivateCountermarkL2 = 18,
        [pbr::OriginalName("PRIVATE_COUNTERMARK_L3")] PrivateCountermarkL3 = 19,
        [pbr::OriginalName("PRIVATE_COUNTERMARK_L4")] PrivateCountermarkL4 = 20,
        [pbr::OriginalName("WRONG_LOCATION_L1")] WrongLocationL1 = 21,
        [pbr::OriginalName("WRONG_LOCATION_L2")] WrongLocationL2 = 22,
        [pbr::OriginalName("WRONG_LOCATION_L3")] WrongLocationL3 = 23,
        [pbr::OriginalName("WRONG_LOCATION_L4")] WrongLocationL4 = 24,
        [pbr::OriginalName("GEO_LOCKED_COUNTERMARK_L1")] GeoLockedCountermarkL1 = 25,
        [pbr::OriginalName("GEO_LOCKED_COUNTERMARK_L2")] GeoLockedCountermarkL2 = 26,
        [pbr::OriginalName("GEO_LOCKED_COUNTERMARK_L3")] GeoLockedCountermarkL3 = 27,
        [pbr::OriginalName("GEO_LOCKED_COUNTERMARK_L4")] GeoLockedCountermarkL4 = 28,
        [pbr::OriginalName("EXPIRED_COUNTERMARK_L1")] ExpiredCountermarkL1 = 29,
        [pbr::OriginalName("EXPIRED_COUNTERMARK_L2")] ExpiredCountermarkL2 = 30,
        [pbr::OriginalName("EXPIRED_COUNTERMARK_L3")] ExpiredCountermarkL3 = 31,
        [pbr::OriginalName("EXPIRED_COUNTERMARK_L4")] ExpiredCountermarkL4 = 32,
        [pbr::OriginalName("UNLISTED_COUNTERMARK_L1")] UnlistedCountermarkL1 = 33,
        [pbr::OriginalName("UNLISTED_COUNTERMARK_L2")] UnlistedCountermarkL2 = 34,
        [pbr::OriginalName("UNLISTED_COUNTERMARK_L3")] UnlistedCountermarkL3 = 35,
        [pbr::OriginalName("UNLISTED_COUNTERMARK_L4")] UnlistedCountermarkL4 = 36,
        [pbr::OriginalName("APP_IS_OUT_OF_DATE_L1")] AppIsOutOfDateL1 = 37,
        [pbr::OriginalName("APP_IS_OUT_OF_DATE_L2")] AppIsOutOfDateL2 = 38,
        [pbr::OriginalName("APP_IS_OUT_OF_DATE_L3")] AppIsOutOfDateL3 = 39,
        [pbr::OriginalName("APP_IS_OUT_OF_DATE_L4")] AppIsOutOfDateL4 = 40,
        [pbr::OriginalName("MD5_HASH_INCORRECT_L1")] Md5HashIncorrectL1 = 41,
        [pbr::OriginalName("MD5_HASH_INCORRECT_L2")] Md5HashIncorrectL2 = 42,
        [pbr::OriginalName("MD5_HASH_INCORRECT_L3")] Md5HashIncorrectL3 = 43,
        [pbr::OriginalName("MD5_HASH_INCORRECT_L4")] Md5HashIncorrectL4 = 44,
        [pbr::OriginalName("COUNTERFEIT_DETECTED_L1")] CounterfeitDetectedL1 = 45,
        [pbr::OriginalName("COUNTERFEIT_DETECTED_L2")] CounterfeitDetectedL2 = 46,
        [pbr::OriginalName("COUNTERFEIT_DETECTED_L3")] CounterfeitDetectedL3 = 47,
        [pbr::OriginalName("COUNTERFEIT_DETECTED_L4")] CounterfeitDetectedL4 = 48,
        [pbr::OriginalName("SNIPPET_CREATION_ERROR_L1")] SnippetCreationErrorL1 = 49,
        [pbr::OriginalName("SNIPPET_CREATION_ERROR_L2")] SnippetCreationErrorL2 = 50,
        [pbr::OriginalName("SNIPPET_CREATION_ERROR_L3")] SnippetCreationErrorL3 = 51,
        [pbr::OriginalName("SNIPPET_CREATION_ERROR_L4")] SnippetCreationErrorL4 = 52,
        [pbr::OriginalName("UNABLE_TO_DECODE_IMAGE_LOW_HAMMING_L1")] UnableToDecodeImageLowHammingL1 = 53,
        [pbr::OriginalName("UNABLE_TO_DECODE_IMAGE_LOW_HAMMING_L2")] UnableToDecodeImageLowHammingL2 = 54,
        [pbr::OriginalName("UNABLE_TO_DECODE_IMAGE_LOW_HAMMING_L3")] UnableToDecodeImageLowHammingL3 = 55,
        [pbr::OriginalName("UNABLE_TO_DECODE_IMAGE_LOW_HAMMING_L4")] UnableToDecodeImageLowHammingL4 = 56,
        [pbr::OriginalName("UNABLE_TO_DECODE_IMAGE_HIGH_SKEW_L1")] UnableToDecodeImageHighSkewL1 = 57,
        [pbr::OriginalName("UNABLE_TO_DECODE_IMAGE_HIGH_SKEW_L2")] UnableToDecodeImageHighSkewL2 = 58,
        [pbr::OriginalName("UNABLE_TO_DECODE_IMAGE_HIGH_SKEW_L3")] UnableToDecodeImageHighSkewL3 = 59,
        [pbr::OriginalName("UNABLE_TO_DECODE_IMAGE_HIGH_SKEW_L4")] UnableToDecodeImageHighSkewL4 = 60,
        [pbr::OriginalName("EXCEPTION_CAUGHT_IN_DECODE_L1")] ExceptionCaughtInDecodeL1 = 61,
        [pbr::OriginalName("EXCEPTION_CAUGHT_IN_DECODE_L2")] ExceptionCaughtInDecodeL2 = 62,
        [pbr::OriginalName("EXCEPTION_CAUGHT_IN_DECODE_L3")] ExceptionCaughtInDecodeL3 = 63,
        [pbr::OriginalName("EXCEPTION_CAUGHT_IN_DECODE_L4")] ExceptionCaughtInDecodeL4 = 64,
        /// <summary>
        /// From here on the values no longer follow the four-per-stem pattern, so a suffix cannot
        /// be worked out from the number. For example, RegisteredErrorL4 is 70, not a multiple of
        /// 4.
        /// </summary>
        [pbr::OriginalName("SUCCESS_VERIFIED_ISSUER_L2")] SuccessVerifiedIssuerL2 = 65,
        [pbr::OriginalName("REGISTERED_ERROR_L1")] RegisteredErrorL1 = 66,
        [pbr::OriginalName("REGISTERED_ERROR_EMAIL_L2")] RegisteredErrorEmailL2 = 67,
        [pbr::OriginalName("REGISTERED_ERROR_LOCATION_L2")] RegisteredErrorLocationL2 = 68,
        [pbr::OriginalName("REGISTERED_ERROR_EMAIL_LOCATION_L2")] RegisteredErrorEmailLocationL2 = 69,
        [pbr::OriginalName("REGISTERED_ERROR_L4")] RegisteredErrorL4 = 70,
        [pbr::OriginalName("SUCCESS_FACE_L2")] SuccessFaceL2 = 71,
        [pbr::OriginalName("SUCCESS_FACE_ISSUER_L2")] SuccessFaceIssuerL2 = 72,
        [pbr::OriginalName("FACE_CORRECT_L2")] FaceCorrectL2 = 73,
      }

      public enum Msg_Line_4_Type_Type {
        /// <summary>
        /// Undefined is also the unset default of MsgLine4Type, so only HasMsgLine4Type separates
        /// an explicit Undefined from an absent type.
        /// </summary>
        [pbr::OriginalName("UNDEFINED")] Undefined = 0,
        [pbr::OriginalName("TEXT")] Text = 1,
        [pbr::OriginalName("BUTTON_URL")] ButtonUrl = 2,
        [pbr::OriginalName("BUTTON_SETTINGS")] ButtonSettings = 3,
        [pbr::OriginalName("BUTTON_PERMISSIONS")] ButtonPermissions = 4,
        [pbr::OriginalName("BUTTON_HELP")] ButtonHelp = 5,
      }

    }
    #endregion
  }
  #endregion

#endregion Designer generated code
