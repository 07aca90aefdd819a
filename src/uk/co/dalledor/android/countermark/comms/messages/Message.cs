/*
 * Base for framed outgoing messages. It holds the tag, context, handler and the protocol and type
 * byte arrays that each subclass places before its protobuf payload. It gives subclasses an XOR
 * checksum and Write and flush helpers that run the stream operation on a task and stop waiting
 * after a timeout. A subclass's write builds its payload, writes the frame pieces with Write, then
 * calls flush, and a timeout or any other failure in these helpers reaches the caller as
 * SocketTimeoutException. The nested Type class is an enum-style list of message kinds, each
 * carrying its identifying byte.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using TimeoutException = System.TimeoutException;
using IOException = Java.IO.IOException;
using Java.Net;
using Android.Content;
using Android.OS;
using Android.Util;
using Javax.Crypto;
using Javax.Crypto.Spec;
using Java.Security;
using Handler = Android.OS.Handler;
using Console = System.Console;
using Exception = System.Exception;
using Java.Security.Spec;
using uk.co.dalledor.android.countermark.diag;
using Object = Java.Lang.Object;
using Java.Util.Concurrent;
using Java.Lang;

namespace uk.co.dalledor.android.countermark.comms.messages
{
    public abstract class Message
    {
        public static readonly byte PROTOCOL = CTC.SERVER_PROTOCOL;
        protected static readonly int GOOGLE_PROTOCOL_BUFFER_VERSION = 3;
        protected static readonly Java.Nio.ByteOrder BYTE_ORDER = Java.Nio.ByteOrder.LittleEndian;
        public static int sMessageId = 0;
        /// <summary>
        /// Enum-style class whose constructor is private, so only the four static instances exist;
        /// each carries a name, an InnerEnum for switching, an ordinal and a byte value, and
        /// ordinals come out 0 to 3 in declaration order, matching the byte values.
        /// </summary>
        protected internal sealed class Type
        {
            public static readonly Type VALIDATION_REQUEST = new Type("VALIDATION_REQUEST", InnerEnum.VALIDATION_REQUEST, 0);
            public static readonly Type KEEP_ALIVE_REQUEST = new Type("KEEP_ALIVE_REQUEST", InnerEnum.KEEP_ALIVE_REQUEST, 1);
            public static readonly Type PHONE_AND_PHONE_SERVER_COMMS = new Type("PHONE_AND_PHONE_SERVER_COMMS", InnerEnum.PHONE_AND_PHONE_SERVER_COMMS, 2);
            public static readonly Type PHONE_AND_PHONE_SERVER_COMMS_FACE = new Type("PHONE_AND_PHONE_SERVER_COMMS_FACE", InnerEnum.PHONE_AND_PHONE_SERVER_COMMS_FACE, 3);

            /// <summary>
            /// Filled by the static constructor in declaration order, so values() lists the kinds
            /// by ordinal.
            /// </summary>
            private static readonly System.Collections.Generic.IList<Type> valueList = new System.Collections.Generic.List<Type>();

            static Type()
            {
                valueList.Add(VALIDATION_REQUEST);
                valueList.Add(KEEP_ALIVE_REQUEST);
                valueList.Add(PHONE_AND_PHONE_SERVER_COMMS);
                valueList.Add(PHONE_AND_PHONE_SERVER_COMMS_FACE);
            }

            public enum InnerEnum
            {
                VALIDATION_REQUEST,
                KEEP_ALIVE_REQUEST,
                PHONE_AND_PHONE_SERVER_COMMS,
                PHONE_AND_PHONE_SERVER_COMMS_FACE
            }

            private readonly InnerEnum innerEnumValue;
            private readonly string nameValue;
            private readonly int ordinalValue;
            private static int nextOrdinal = 0;
            private readonly byte value;

            private Type(string name, InnerEnum innerEnum, byte newValue)
            {
                value = newValue;

                nameValue = name;
                ordinalValue = nextOrdinal++;
                innerEnumValue = innerEnum;
            }

            public byte Value {
                get {
                    return value;
                }
            }

            public static System.Collections.Generic.IList<Type> values()
            {
                return valueList;
            }

            public InnerEnum InnerEnumValue()
            {
                return innerEnumValue;
            }

            public int ordinal()
            {
                return ordinalValue;
            }

            public override string ToString()
            {
                return nameValue;
            }

            /// <summary>
            /// Exact, case-sensitive match on the declared name, e.g. "KEEP_ALIVE_REQUEST"; any
            /// other string throws ArgumentException.
            /// </summary>
            public static Type valueOf(string name)
            {
                foreach (Type enumInstance in Type.values())
                {
                    if (enumInstance.nameValue == name)
                    {
                        return enumInstance;
                    }
                }
                throw new System.ArgumentException(name);
            }
        }
        protected readonly string TAG;
        /// <summary>
        /// Written between the length prefix and the payload; subclasses read mProtocolData[0] as
        /// the protocol number, so it must hold at least one byte.
        /// </summary>
        protected readonly byte[] mProtocolData;
        protected readonly byte[] mTypeData;
        protected readonly Context mContext;
        protected readonly Handler mHandler;
        private static readonly IExecutorService sExecutor = Executors.NewFixedThreadPool(2);

        protected Message(string message_tag, Context context, Handler handler,
            byte[] protocolData, byte[] typeData)
        {
            TAG = message_tag;
            mContext = context;
            mHandler = handler;
            mProtocolData = protocolData;
            mTypeData = typeData;
        }

        public abstract void write(Stream out_stream, int timeout);

        /// <summary>
        /// XOR of every byte of the four arrays in turn, so the order of the bytes does not change
        /// the result and equal bytes cancel; e.g. 0x17, 0x22 and 0x02 give 0x35 and then 0x37, and
        /// all-empty arrays give 0x00.
        /// </summary>
        protected byte CalculateChecksum(byte[] gpb_message_length, byte[] protocol_data, byte[] type_data, byte[] data_to_send)
        {
            byte checksum = 0x00;

            foreach (var b in gpb_message_length)
            {
                checksum = (byte)(checksum ^ b);
            }

            foreach (var b in protocol_data)
            {
                checksum = (byte)(checksum ^ b);
            }

            foreach (var b in type_data)
            {
                checksum = (byte)(checksum ^ b);
            }

            foreach (var b in data_to_send)
            {
                checksum = (byte)(checksum ^ b);
            }
            return checksum;
        }

        /// <summary>
        /// Writes the whole array and returns its length on success.
        /// </summary>
        protected int Write(Stream out_stream, byte[] bytes, int timeout)
        {
            return Write(out_stream, bytes, 0, bytes.Length, timeout);
        }

        /// <summary>
        /// Runs the write on a separate task and waits at most timeout ms, where -1 waits
        /// indefinitely as Task.Wait allows; when the wait ends early the task is not cancelled and
        /// can still finish writing afterwards.
        /// </summary>
        protected int Write(Stream outputStream, byte[] bytes, int offset, int count, int timeout)
        {
            var writeTask = new Task(() =>
            {
                outputStream.Write(bytes, offset, count);
            });
            writeTask.Start();

            var waitTime = TimeSpan.FromMilliseconds(timeout);

            try
            {
                // Wait returns false on timeout and throws AggregateException if the write task
                // faulted; that exception falls through to the general catch below.
                if (writeTask.Wait(waitTime))
                {
                    return count;
                }
                else
                {
                    // Thrown inside the try so that the TimeoutException catch below turns it into
                    // a SocketTimeoutException naming the timeout.
                    throw new TimeoutException("Write exceeded timeout");
                }
            }
            catch (InterruptedException ex)
            {
                if (CTC.DEBUG)
                {
                    Log.Warn(TAG, ex);
                }
                throw new IOException("Interrupted while writing to output stream", ex);
            }
            catch (ExecutionException ex)
            {
                if (CTC.DEBUG)
                {
                    Log.Warn(TAG, ex);
                }
                Exception innerException = ex.InnerException;
                if (innerException != null && innerException is IOException)
                {
                    throw (IOException)innerException;
                }
                else
                {
                    throw new IOException("Exception encountered writing to output stream", ex);
                }
            }
            catch (TimeoutException ex)
            {
                if (CTC.DEBUG)
                {
                    Log.Warn(TAG, ex.Message);
                }
                // Rethrown as a socket timeout so callers see the same exception type a socket
                // read or write timeout would raise.
                throw new SocketTimeoutException("Timed out writing to output stream after " + timeout
                        + " ms");
            }
            catch (Exception ex)
            {
                if (CTC.DEBUG)
                {
                    Log.Warn(TAG, ex.Message);
                }
                // Any other failure, a faulted write included, is also reported as
                // SocketTimeoutException carrying the original message, so callers get one
                // exception type for both cases.
                throw new SocketTimeoutException("Exception encountered - " + ex.Message);
            }
        }

        /// <summary>
        /// Same timed pattern as Write, applied to Flush: the stream is flushed on a task and the
        /// call waits up to timeout ms.
        /// </summary>
        protected void flush(System.IO.Stream outputStream, int timeout)
        {
            var flushTask = new Task(() => outputStream.Flush());
            var waitTime = TimeSpan.FromMilliseconds(timeout);
            flushTask.Start();
            try
            {
                // A flush still running when the wait ends raises TimeoutException, which the
                // catch below converts to SocketTimeoutException.
                if (!flushTask.Wait(waitTime))
                {
                    throw new TimeoutException("Flush timed out");
                }
            }
            catch (InterruptedException ex)
            {
                if (CTC.DEBUG)
                {
                    Log.Warn(TAG, ex.Message);
                }
                throw new IOException("Interrupted while flushing output stream", ex);
            }
            catch (ExecutionException ex)
            {
                if (CTC.DEBUG)
                {
                    Log.Warn(TAG, ex);
                }
                Exception innerException = ex.InnerException;
                if (innerException != null && innerException is IOException)
                {
                    throw (IOException)innerException;
                }
                else
                {
                    throw new IOException("Exception encountered flushing output stream", ex);
                }
            }
            catch (TimeoutException ex)
            {
                if (CTC.DEBUG)
                {
                    Log.Warn(TAG, ex.Message);
                }
                throw new SocketTimeoutException("Timed out flushing output stream after " + timeout + " ms");
            }
            catch (Exception ex)
            {
                if (CTC.DEBUG)
                {
                    Log.Warn(TAG, ex.Message);
                }
                // A faulted flush arrives here as AggregateException and is rethrown as
                // SocketTimeoutException with its message.
                throw new SocketTimeoutException("Exception encountered - " + ex.Message);
            }
        }
    }
}
