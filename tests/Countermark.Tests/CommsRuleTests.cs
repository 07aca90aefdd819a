/*
 * Tests the wire frames over a real loopback socket. A KeepAliveCommand runs against a one-shot
 * listener that returns scripted reply bytes. The tests check the request frame's length, protocol
 * byte and checksum, and that a reply counts only when its checksum holds. A last theory checks
 * which line-2 texts CommandResult treats as fatal or as an unregistered device.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Google.Protobuf;
using uk.co.dalledor.android.countermark.comms;
using uk.co.dalledor.android.countermark.comms.commands;
using Xunit;

namespace Countermark.Tests
{
	/// <summary>The frames of the wire protocol and the rules the commands read replies by.</summary>
	public class CommsRuleTests
	{
		/// <summary>Runs a keep-alive against a listener that answers with the given reply bytes; returns the request frame and the command's result.</summary>
		static (byte[] Request, CommandResult Result) KeepAlive (Func<byte[], byte[]> reply)
		{
			// Port 0 lets the system pick a free port, which is read back from LocalEndpoint for
			// the Channel.
			var listener = new TcpListener (IPAddress.Loopback, 0);
			listener.Start ();
			var served = Task.Run (() => {
				using var client = listener.AcceptTcpClient ();
				var stream = client.GetStream ();
				var head = new byte[4];
				stream.ReadExactly (head);
				// The length counts every byte after itself, so head plus rest is the whole
				// request frame.
				var rest = new byte[BitConverter.ToInt32 (head)];
				stream.ReadExactly (rest);
				var request = head.Concat (rest).ToArray ();
				stream.Write (reply (request));
				// Holds the socket open for a moment so the command can read the reply before the
				// connection closes.
				Thread.Sleep (200);
				return request;
			});
			CommandResult result = null;
			var thread = new Thread (() => {
				// The command is built with a Handler, which needs a looper on the thread that
				// creates it.
				Looper.Prepare ();
				var command = new KeepAliveCommand (Application.Context, new Handler (), null);
				var channel = new Channel ("localhost", ((IPEndPoint)listener.LocalEndpoint).Port, 5000);
				command.execute (channel);
				result = command.getResult ();
				channel.close ();
			});
			thread.Start ();
			thread.Join ();
			listener.Stop ();
			return (served.Result, result);
		}

		static byte[] Reply (bool goodChecksum)
		{
			var body = new Countermark_Comms_Phone_And_Phone_Server {
				ResponseMessage = new Countermark_Response_Message { MsgLine1 = "", MsgLine2 = "keep alive reply", MsgLine3 = "", MsgLine4 = "" },
			}.ToByteArray ();
			// The length counts the body plus one checksum byte, and the checksum XORs the length
			// bytes and the body; ~checksum always differs from checksum, so false yields a
			// damaged frame.
			var frame = BitConverter.GetBytes (body.Length + 1).Concat (body).ToArray ();
			byte checksum = frame.Aggregate ((byte)0, (x, b) => (byte)(x ^ b));
			return frame.Append (goodChecksum ? checksum : (byte)~checksum).ToArray ();
		}

		[Fact]
		public void AKeepAliveIsFramedWithLengthProtocolTypeAndChecksumAndItsReplyIsRead ()
		{
			var (request, result) = KeepAlive (r => Reply (true));

			Assert.Equal (request.Length - 4, BitConverter.ToInt32 (request, 0));
			Assert.Equal (34, request [4]);
			// The XOR of every byte but the last, XORed with the last, is 0 exactly when the
			// trailing checksum is right.
			Assert.Equal (0, request.Take (request.Length - 1).Aggregate ((byte)0, (x, b) => (byte)(x ^ b)) ^ request [^1]);
			// The protobuf body follows the length (4 bytes), the protocol byte and the type byte,
			// and stops before the checksum: offset 6, count of total minus 7.
			var wrapper = Countermark_Comms_Phone_And_Phone_Server.Parser.ParseFrom (request, 6, request.Length - 7);
			Assert.NotNull (wrapper.KeepAliveMessage);
			Assert.Equal ("keep alive reply", result.getLine2Type ());
			Assert.False (result.isFatal ());
		}

		[Fact]
		public void AReplyWithAWrongChecksumIsNotTakenForTheServersAnswer ()
		{
			var (_, result) = KeepAlive (r => Reply (false));

			Assert.NotEqual ("keep alive reply", result.getLine2Type ());
		}

		[Theory]
		[InlineData ("Server error", true, false)]
		[InlineData ("Invalid location", true, false)]
		[InlineData (null, true, false)]
		[InlineData (" Unregistered SIM ", false, true)]
		[InlineData ("Unlisted countermark", false, false)]
		public void ServerErrorsAreFatalAndAnUnregisteredDeviceIsNot (string line2, bool fatal, bool unregistered)
		{
			var result = new CommandResult ("", line2, "", "");

			Assert.Equal (fatal, result.isFatal ());
			Assert.Equal (unregistered, result.isUnregisteredDevice ());
		}
	}
}
