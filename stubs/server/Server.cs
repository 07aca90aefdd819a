/*
 * Stands in for the validation server that the app talks to (it can't be had here).
 * It speaks the app's own messages (the protobuf classes at the root of src/) over loopback TCP and
 * computes every reply from the request it answers:
 *   connection request    -> VERSION_SUPPORTED, or VERSION_NOT_SUPPORTED with pop-up texts when the app's
 *                            version is below --min-version; the e-mail result from whether an e-mail came
 *                            (e-mail required when none came and none is known for the device, if the
 *                            settings say email_required = true);
 *   configuration request -> every "text.N" of the settings file as config text N, every "data.KEY" as
 *                            config data KEY;
 *   keep-alive            -> a response message whose line 2 is "keep alive reply";
 *   validation message    -> MD5 of the image checked against the sent hash; the PNG decoded and compared
 *                            with the countermark band of each registered picture; match: msg_id 30, a new
 *                            link key in msg_param_1 and pop-up texts; none: "unlisted" lines (msg_id 1,
 *                            an information pop-up whose OK opens line_4_url);
 *   face message (type 3) -> a face result for the link key of an earlier match, an error line otherwise.
 * Frames, as the app's comms/messages/Message.cs writes them and comms/commands/Command.cs reads them:
 * request = u32 LE length, protocol byte (34), type byte, body, XOR checksum;
 * reply = u32 LE length of body + checksum, body, XOR checksum of the length bytes and body.
 *
 * Run:  dotnet run --project stubs/server -- [--port 7070] [--min-version 1.0]
 *                                            [--settings stubs/server/settings.txt] [--registered stubs/server/registered]
 * Listens on 127.0.0.1 only. Logs one line per request to stdout.
 *
 * Registered pictures are the PNG files of the --registered folder; the same files are what the host's camera
 * is pointed at. The server does not know the phone's crop (guide bars, zoom, preview size), so the received PNG
 * and each registered picture are both cut to the bounding box of their ink (see InkBox), box-averaged to a
 * 128x32 grey thumbnail (a fixed size, so a slightly stretched crop still lines up), normalised to zero mean and
 * unit deviation, and compared by mean absolute difference; the best one at or under match_threshold of the
 * settings file matches.
 * The picture in registered/ was made by the first line below. The file name seeds the glyphs, so the same line
 * with another name (outside registered/) makes an unlisted countermark; the second line makes a blurred copy
 * (for the path that the app's local analysis rejects; the server itself still matches it at sigma 6, not at 10):
 *   dotnet run --project stubs/server -- --make-picture stubs/server/registered/countermark-1.png
 *   dotnet run --project stubs/server -- --blur-picture IN.png OUT.png [sigma, default 6]
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading;
using Google.Protobuf;
using SkiaSharp;
using Line4Type = Countermark_Response_Message.Types.Msg_Line_4_Type_Type;
using ResultType = Countermark_Connection_Response.Types.Countermark_Connection_Response_Result_Type;
using EmailType = Countermark_Connection_Response.Types.Countermark_Connection_Response_Email_Result_Type;

static class Server
{
	// Message.Type.PHONE_AND_PHONE_SERVER_COMMS_FACE
	const byte TYPE_FACE = 3;
	const int THUMB_W = 128, THUMB_H = 32;

	static string sMinVersion = "1.0";
	static string sSettingsFile;
	static string sRegisteredFolder;
	static readonly object sLock = new object();
	// device id (hex of the sim data) -> e-mail last given
	static readonly Dictionary<string, string> sEmails = new Dictionary<string, string>();
	// link key -> name of the matched registered picture
	static readonly Dictionary<uint, string> sLinks = new Dictionary<uint, string>();

	static int Main(string[] args)
	{
		string dir = typeof(Server).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>()
			.FirstOrDefault(a => a.Key == "ServerDir")?.Value ?? AppContext.BaseDirectory;
		sSettingsFile = Path.Combine(dir, "settings.txt");
		sRegisteredFolder = Path.Combine(dir, "registered");
		int port = 7070;
		for (int i = 0; i < args.Length; i++)
		{
			string value = i + 1 < args.Length ? args[i + 1] : null;
			switch (args[i])
			{
				case "--port": port = int.Parse(value); i++; break;
				case "--min-version": sMinVersion = value; i++; break;
				case "--settings": sSettingsFile = Path.GetFullPath(value); i++; break;
				case "--registered": sRegisteredFolder = Path.GetFullPath(value); i++; break;
				case "--make-picture": MakePicture(value); return 0;
				case "--blur-picture":
					BlurPicture(value, args[i + 2], args.Length > i + 3 ? float.Parse(args[i + 3], CultureInfo.InvariantCulture) : 6f);
					return 0;
				default:
					Console.Error.WriteLine("usage: Server [--port N] [--min-version V] [--settings FILE] [--registered DIR]"
						+ " | --make-picture OUT.png | --blur-picture IN.png OUT.png [sigma]");
					return 2;
			}
		}
		LoadSettings(); // a missing settings file stops the server here
		var listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Console.WriteLine($"validation server on 127.0.0.1:{port}, minimum app version {sMinVersion}, settings {sSettingsFile}, registered pictures {sRegisteredFolder}");
		while (true)
		{
			TcpClient client = listener.AcceptTcpClient();
			new Thread(() => Serve(client)) { IsBackground = true }.Start();
		}
	}

	/// <summary>"key = value" lines; '#' starts a comment line. Read for every request, so edits apply at once.</summary>
	static Dictionary<string, string> LoadSettings()
	{
		var settings = new Dictionary<string, string>();
		foreach (string line in File.ReadAllLines(sSettingsFile))
		{
			int eq = line.IndexOf('=');
			if (line.TrimStart().StartsWith("#") || eq < 0)
			{
				continue;
			}
			settings[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
		}
		return settings;
	}

	static void Serve(TcpClient client)
	{
		string peer = client.Client.RemoteEndPoint.ToString();
		using (client)
		using (NetworkStream stream = client.GetStream())
		{
			try
			{
				byte[] header = new byte[4];
				while (stream.ReadAtLeast(header, 4, false) == 4)
				{
					int length = BinaryPrimitives.ReadInt32LittleEndian(header);
					if (length < 2 || length > 64 * 1024 * 1024)
					{
						Log(peer, $"bad frame length {length}, closing");
						return;
					}
					byte[] frame = new byte[length];
					stream.ReadExactly(frame);
					byte type = frame[1];
					Countermark_Comms_Phone_And_Phone_Server reply;
					string log;
					if (Xor(header, 0, 4, Xor(frame, 0, length - 1, 0)) != frame[length - 1])
					{
						reply = Lines("Request damaged", "Server error", "The request's checksum did not match.", "");
						log = $"type {type}: checksum mismatch -> server error";
					}
					else
					{
						try
						{
							var request = Countermark_Comms_Phone_And_Phone_Server.Parser.ParseFrom(frame, 2, length - 3);
							reply = Handle(type, request, LoadSettings(), out log);
						}
						catch (Exception e)
						{
							reply = Lines("Request not understood", "Server error", e.Message, "");
							log = $"type {type}: {e.GetType().Name} {e.Message} -> server error";
						}
					}
					Log(peer, log);
					byte[] body = reply.ToByteArray();
					byte[] output = new byte[4 + body.Length + 1];
					BinaryPrimitives.WriteInt32LittleEndian(output, body.Length + 1);
					body.CopyTo(output, 4);
					output[output.Length - 1] = Xor(output, 0, output.Length - 1, 0);
					stream.Write(output);
				}
			}
			catch (Exception e) when (e is IOException || e is EndOfStreamException || e is SocketException)
			{
				Log(peer, "connection lost: " + e.Message);
			}
		}
	}

	static byte Xor(byte[] bytes, int offset, int count, byte start)
	{
		for (int i = offset; i < offset + count; i++)
		{
			start ^= bytes[i];
		}
		return start;
	}

	static void Log(string peer, string text)
	{
		Console.WriteLine($"{DateTime.Now:HH:mm:ss.fff} {peer} {text}");
	}

	static Countermark_Comms_Phone_And_Phone_Server Handle(byte type, Countermark_Comms_Phone_And_Phone_Server request, Dictionary<string, string> settings, out string log)
	{
		if (request.ConnectionRequest != null)
		{
			return Connection(request.ConnectionRequest, settings, out log);
		}
		if (request.ConfigurationRequest != null)
		{
			var configuration = new Countermark_Configuration_Response();
			foreach (var setting in settings)
			{
				if (setting.Key.StartsWith("text.") && uint.TryParse(setting.Key.Substring(5), out uint number))
				{
					configuration.ConfigText[number] = setting.Value;
				}
				else if (setting.Key.StartsWith("data."))
				{
					configuration.ConfigData[setting.Key.Substring(5)] = setting.Value;
				}
			}
			log = $"configuration request {request.ConfigurationRequest.MessageId} -> {configuration.ConfigText.Count} texts, {configuration.ConfigData.Count} values";
			return new Countermark_Comms_Phone_And_Phone_Server { ConfigurationResponse = configuration };
		}
		if (request.KeepAliveMessage != null)
		{
			log = $"keep-alive {request.KeepAliveMessage.MessageId} -> keep alive reply";
			return Lines("", "keep alive reply", "", "");
		}
		if (request.ValidationMessage != null)
		{
			return Validation(type, request.ValidationMessage, settings, out log);
		}
		log = $"type {type}: no request in the message -> server error";
		return Lines("Request not understood", "Server error", "The message held no request.", "");
	}

	static Countermark_Comms_Phone_And_Phone_Server Connection(Countermark_Connection_Request request, Dictionary<string, string> settings, out string log)
	{
		var response = new Countermark_Connection_Response();
		var reply = new Countermark_Comms_Phone_And_Phone_Server { ConnectionResponse = response };
		string version = request.ApplicationVersionName;
		if (CompareVersions(version, sMinVersion) < 0)
		{
			response.ConnectionResponseResult = ResultType.VersionNotSupported;
			reply.ResponseMessage = Lines("App version not supported", "Update required",
				$"This server needs app version {sMinVersion} or later.", "").ResponseMessage;
			reply.ResponseMessage.MsgPopupTitle = "Please update the app";
			reply.ResponseMessage.MsgPopupLine1 = $"Version {(version == "" ? "(unknown)" : version)} of the app is no longer supported.";
			reply.ResponseMessage.MsgPopupLine2 = $"Install version {sMinVersion} or later to check countermarks.";
			log = $"connection request {request.MessageId} version '{version}' -> {response.ConnectionResponseResult}";
			return reply;
		}
		response.ConnectionResponseResult = ResultType.VersionSupported;
		string device = Convert.ToHexString(request.SimData.ToByteArray());
		string email = request.UserEmailAddress.Trim();
		bool given = email.Length > 2 && email.IndexOf('@') > 0 && email.IndexOf('@') < email.Length - 1;
		lock (sLock)
		{
			sEmails.TryGetValue(device, out string known);
			if (given)
			{
				response.ConnectionResponseEmailResult = email == known ? EmailType.EmailProvidedDoesNotUpdateExisting : EmailType.EmailProvidedUpdatesExisting;
				sEmails[device] = email;
			}
			else if (known == null && settings.GetValueOrDefault("email_required") == "true")
			{
				response.ConnectionResponseEmailResult = EmailType.EmailNotProvidedDoesNotUpdateExistingEmailRequired;
			}
			else
			{
				response.ConnectionResponseEmailResult = EmailType.EmailNotProvidedDoesNotUpdateExisting;
			}
		}
		log = $"connection request {request.MessageId} version '{version}' e-mail '{email}' -> {response.ConnectionResponseResult} {response.ConnectionResponseEmailResult}";
		return reply;
	}

	/// <summary>Dotted numbers, compared part by part (missing parts are 0, the digits leading each part count).</summary>
	static int CompareVersions(string a, string b)
	{
		int[] x = VersionParts(a), y = VersionParts(b);
		for (int i = 0; i < Math.Max(x.Length, y.Length); i++)
		{
			int c = (i < x.Length ? x[i] : 0).CompareTo(i < y.Length ? y[i] : 0);
			if (c != 0)
			{
				return c;
			}
		}
		return 0;
	}

	static int[] VersionParts(string version)
	{
		return (version ?? "").Split('.').Select(p => int.TryParse(new string(p.Trim().TakeWhile(char.IsDigit).ToArray()), out int n) ? n : 0).ToArray();
	}

	static Countermark_Comms_Phone_And_Phone_Server Validation(byte type, Countermark_Validation_Message message, Dictionary<string, string> settings, out string log)
	{
		bool face = type == TYPE_FACE;
		string what = (face ? "face message " : "validation message ") + message.MessageId + (message.City != "" || message.Country != "" ? $" from {message.City} {message.PostalCode}, {message.Country}" : "");
		Countermark_Hashed_Image image = message.PhoneImage;
		byte[] data = image?.ImageBuffer.ToByteArray() ?? new byte[0];
		string md5 = Convert.ToHexString(MD5.HashData(data)).ToLowerInvariant();
		if (image == null || image.ImageHashType != Countermark_Hashed_Image.Types.Countermark_Image_Hash_Type.ImageHashMd5
			|| !string.Equals(image.ImageHash, md5, StringComparison.OrdinalIgnoreCase))
		{
			log = $"{what}: {data.Length} bytes, hash '{image?.ImageHash}' but MD5 {md5} -> hash incorrect";
			var reply = Lines("Picture damaged", "Image hash incorrect", "The picture changed on its way to the server.", "Help");
			reply.ResponseMessage.MsgLine4Type = Line4Type.ButtonHelp;
			return reply;
		}
		using (SKBitmap bitmap = Decode(data))
		{
			if (bitmap == null)
			{
				log = $"{what}: {data.Length} bytes that decode to no picture -> unreadable";
				return Lines("Picture unreadable", "Image not decoded", "The server could not read the picture.", "");
			}
			if (face)
			{
				return Face(message.LinkKey, bitmap, what + (data.Length > 3 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G' ? " (PNG)" : " (JPEG)"), out log);
			}
			return Match(bitmap, settings, what, out log);
		}
	}

	static Countermark_Comms_Phone_And_Phone_Server Face(uint link_key, SKBitmap bitmap, string what, out string log)
	{
		string name;
		lock (sLock)
		{
			sLinks.TryGetValue(link_key, out name);
		}
		if (name == null)
		{
			log = $"{what}: link key {link_key} unknown -> face not linked";
			return Lines("Face picture not linked", "No countermark for this picture", $"Link key {link_key} was not given by this server.", "Scan the countermark first.");
		}
		log = $"{what}: {bitmap.Width}x{bitmap.Height} for link key {link_key} ({name}) -> face linked";
		var reply = Lines("Face picture received", "Face linked to the countermark", $"Countermark: {name}", $"Picture {bitmap.Width}x{bitmap.Height}");
		return reply;
	}

	static Countermark_Comms_Phone_And_Phone_Server Match(SKBitmap bitmap, Dictionary<string, string> settings, string what, out string log)
	{
		float[] probe = Thumbnail(bitmap, InkBox(bitmap));
		string best = null;
		double best_score = double.MaxValue;
		string[] files = Directory.Exists(sRegisteredFolder) ? Directory.GetFiles(sRegisteredFolder, "*.png") : new string[0];
		Array.Sort(files, StringComparer.Ordinal);
		foreach (string file in files)
		{
			using (SKBitmap picture = Decode(File.ReadAllBytes(file)))
			{
				if (picture == null)
				{
					continue;
				}
				float[] thumb = Thumbnail(picture, InkBox(picture));
				double score = Difference(probe, thumb);
				if (score < best_score)
				{
					best_score = score;
					best = Path.GetFileNameWithoutExtension(file);
				}
			}
		}
		double threshold = double.Parse(settings.GetValueOrDefault("match_threshold", "0.4"), CultureInfo.InvariantCulture);
		if (best == null || best_score > threshold)
		{
			log = $"{what}: {bitmap.Width}x{bitmap.Height}, nearest '{best}' at {best_score:0.000} > {threshold} -> unlisted";
			var unlisted = Lines("Countermark not recognised", "Unlisted countermark", "It matches none of the registered countermarks.", "About registering");
			unlisted.ResponseMessage.MsgId = 1;
			unlisted.ResponseMessage.MsgLine4Type = Line4Type.ButtonUrl;
			unlisted.ResponseMessage.MsgLine4Url = settings.GetValueOrDefault("line_4_url", "");
			unlisted.ResponseMessage.MsgPopupTitle = "Unlisted countermark";
			unlisted.ResponseMessage.MsgPopupLine1 = "This countermark is not on this server's register.";
			unlisted.ResponseMessage.MsgPopupLine2 = "Press OK to open the page about registering.";
			return unlisted;
		}
		uint link_key;
		lock (sLock)
		{
			do
			{
				link_key = (uint)Random.Shared.Next(1, int.MaxValue);
			} while (sLinks.ContainsKey(link_key));
			sLinks[link_key] = best;
		}
		log = $"{what}: {bitmap.Width}x{bitmap.Height} matches '{best}' at {best_score:0.000} -> success, link key {link_key}";
		var reply = Lines("Countermark verified", "Registered countermark", best, "");
		reply.ResponseMessage.MsgId = 30;
		reply.ResponseMessage.MsgParam1 = link_key.ToString(CultureInfo.InvariantCulture);
		reply.ResponseMessage.MsgPopupTitle = "Countermark verified";
		reply.ResponseMessage.MsgPopupLine1 = $"This countermark is registered as \"{best}\".";
		reply.ResponseMessage.MsgPopupLine2 = "Next, the front camera takes a picture of your face to go with it.";
		return reply;
	}

	/// <summary>A response message with lines 1..4.</summary>
	static Countermark_Comms_Phone_And_Phone_Server Lines(string line1, string line2, string line3, string line4)
	{
		var response = new Countermark_Response_Message
		{
			MsgLine1 = line1, MsgLine2 = line2, MsgLine3 = line3, MsgLine4 = line4, MsgLine4Type = Line4Type.Text
		};
		return new Countermark_Comms_Phone_And_Phone_Server { ResponseMessage = response };
	}

	/// <summary>Decodes a PNG or JPEG into 32-bit BGRA pixels, or null.</summary>
	static SKBitmap Decode(byte[] data)
	{
		using (var stream = new SKMemoryStream(data))
		using (SKCodec codec = SKCodec.Create(stream))
		{
			if (codec == null)
			{
				return null;
			}
			return SKBitmap.Decode(codec, codec.Info.WithColorType(SKColorType.Bgra8888).WithAlphaType(SKAlphaType.Premul));
		}
	}

	/// <summary>The bounding box of the ink with a margin of 1/32 of its size. Ink is darker than the midpoint between
	/// the dark and light levels (1st and 99th percentile of grey); rows and columns with ink in under 1% of their
	/// length are left out, so tiny specks are. The whole picture when it has no contrast or no ink.</summary>
	static SKRectI InkBox(SKBitmap bitmap)
	{
		int width = bitmap.Width, height = bitmap.Height;
		byte[] grey = new byte[width * height];
		int[] histogram = new int[256];
		ReadOnlySpan<byte> pixels = bitmap.GetPixelSpan();
		for (int i = 0; i < grey.Length; i++)
		{
			int p = i / width * bitmap.RowBytes + i % width * 4;
			grey[i] = (byte)Grey(pixels, p);
			histogram[grey[i]]++;
		}
		int dark = 0, light = 255;
		for (int n = histogram[0]; n < grey.Length / 100; n += histogram[++dark]) { }
		for (int n = histogram[255]; n < grey.Length / 100; n += histogram[--light]) { }
		int[] rows = new int[height], columns = new int[width];
		for (int i = 0; i < grey.Length; i++)
		{
			if (grey[i] < (dark + light) / 2)
			{
				rows[i / width]++;
				columns[i % width]++;
			}
		}
		int row_ink = Math.Max(2, width / 100), column_ink = Math.Max(2, height / 100);
		int top = Array.FindIndex(rows, n => n >= row_ink), bottom = Array.FindLastIndex(rows, n => n >= row_ink) + 1;
		int left = Array.FindIndex(columns, n => n >= column_ink), right = Array.FindLastIndex(columns, n => n >= column_ink) + 1;
		if (light - dark < 32 || top < 0 || left < 0)
		{
			return new SKRectI(0, 0, width, height);
		}
		int x_margin = (right - left) / 32, y_margin = (bottom - top) / 32;
		return new SKRectI(Math.Max(0, left - x_margin), Math.Max(0, top - y_margin), Math.Min(width, right + x_margin), Math.Min(height, bottom + y_margin));
	}

	/// <summary>The grey level of rect box-averaged into THUMB_W x THUMB_H cells, normalised to mean 0, deviation 1.</summary>
	static float[] Thumbnail(SKBitmap bitmap, SKRectI rect)
	{
		double[] sum = new double[THUMB_W * THUMB_H];
		int[] count = new int[THUMB_W * THUMB_H];
		ReadOnlySpan<byte> pixels = bitmap.GetPixelSpan();
		for (int y = rect.Top; y < rect.Bottom; y++)
		{
			int row = (y - rect.Top) * THUMB_H / rect.Height * THUMB_W;
			for (int x = rect.Left; x < rect.Right; x++)
			{
				int p = y * bitmap.RowBytes + x * 4;
				int cell = row + (x - rect.Left) * THUMB_W / rect.Width;
				sum[cell] += Grey(pixels, p);
				count[cell]++;
			}
		}
		double[] grey = sum.Select((s, i) => count[i] > 0 ? s / count[i] : 0).ToArray();
		double mean = grey.Average();
		double deviation = Math.Sqrt(grey.Select(g => (g - mean) * (g - mean)).Average());
		return grey.Select(g => deviation < 1e-6 ? 0f : (float)((g - mean) / deviation)).ToArray();
	}

	/// <summary>The grey level of the BGRA pixel at p.</summary>
	static double Grey(ReadOnlySpan<byte> pixels, int p) => 0.114 * pixels[p] + 0.587 * pixels[p + 1] + 0.299 * pixels[p + 2];

	/// <summary>Mean absolute difference.</summary>
	static double Difference(float[] a, float[] b)
	{
		double total = 0;
		for (int i = 0; i < a.Length; i++)
		{
			total += Math.Abs(a[i] - b[i]);
		}
		return total / a.Length;
	}

	/// <summary>A 1280x720 white picture with two rows of dot-matrix glyphs in its countermark band.</summary>
	static void MakePicture(string path)
	{
		const int width = 1280, height = 720, cell = 12, glyphs = 12;
		// the file name seeds the glyphs, so pictures of other names differ
		var random = new Random(Path.GetFileName(path).Sum(c => c));
		using (var bitmap = new SKBitmap(width, height, SKColorType.Gray8, SKAlphaType.Opaque))
		using (var canvas = new SKCanvas(bitmap))
		using (var ink = new SKPaint { Color = new SKColor(30, 30, 30), IsAntialias = false })
		{
			canvas.Clear(SKColors.White);
			int left = (width - glyphs * 7 * cell + 2 * cell) / 2;
			int top = (height - (int)(512.0 / 2048.0 * width)) / 2 + 56;
			for (int row = 0; row < 2; row++)
			{
				for (int g = 0; g < glyphs; g++)
				{
					for (int dot = 0; dot < 35; dot++)
					{
						if (random.Next(2) == 1)
						{
							int x = left + g * 7 * cell + dot % 5 * cell;
							int y = top + row * 9 * cell + dot / 5 * cell;
							canvas.DrawRect(x, y, cell, cell, ink);
						}
					}
				}
			}
			Save(bitmap, path);
		}
	}

	static void BlurPicture(string input, string output, float sigma)
	{
		using (SKBitmap source = Decode(File.ReadAllBytes(input)))
		using (var bitmap = new SKBitmap(source.Width, source.Height, SKColorType.Gray8, SKAlphaType.Opaque))
		using (var canvas = new SKCanvas(bitmap))
		using (var paint = new SKPaint { ImageFilter = SKImageFilter.CreateBlur(sigma, sigma, SKShaderTileMode.Clamp) })
		{
			canvas.DrawBitmap(source, 0, 0, paint);
			Save(bitmap, output);
		}
	}

	static void Save(SKBitmap bitmap, string path)
	{
		using (SKData png = bitmap.Encode(SKEncodedImageFormat.Png, 100))
		using (FileStream file = File.Create(path))
		{
			png.SaveTo(file);
		}
		Console.WriteLine($"wrote {path} ({bitmap.Width}x{bitmap.Height})");
	}
}
