// Stand-in for the game's own web servers (high scores, activation, upsell "nag" data) and for the
// TapJoy claim server (not the real servers): one small HTTP server on 127.0.0.1.
// Start: GameWebServer.Start() (on a free port), then set the environment variable
// UNITY_WWW_REDIRECT to its BaseUrl; the engine stand-in's WWW then sends every request here with
// its path and query kept (original host in the header X-Original-Host). Routing is by file name only.
// It keeps what it is sent and answers from it; nothing is canned:
//   POST insert-record-.php          stores the posted form fields as sent (order and names kept)
//   GET  highscorelist<level>.php    that level's records, "name^..^waves^..^kills^..^accuracy^..^cash^..^level^.."
//   GET  activecode.php              always "invalid" (the licence stand-in refuses every code)
//   GET  tyclaim.php?snuid=<id>      "snuid^<id>^currency^<n>", n = earned (AddEarned) and not claimed
//   GET  tyclaimed.php?snuid=<id>&currency=<n>  marks n claimed; 400 when more than is unclaimed
//   GET  nagdata.txt                 the nag record set by SetNag, or an empty body when none is set
//   GET  <file name of the nag image URL>  a blank 1024x720 PNG (only while a nag record is set)
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class GameWebServer
{
	// file name the scene's NagScreen.m_nagDataURL should end with
	public const string NagDataFile = "nagdata.txt";

	HttpListener m_listener;
	Thread m_thread;
	string m_baseUrl;
	object m_lock = new object();

	// high-score posts, each the form fields in the order they were sent
	List<List<KeyValuePair<string, string>>> m_records = new List<List<KeyValuePair<string, string>>>();
	// TapJoy: snuid -> earned and not yet claimed
	Dictionary<string, int> m_unclaimed = new Dictionary<string, int>();
	// nag record (empty = none) and the file name of its image
	string m_nagRecord = string.Empty;
	string m_nagImageFile = null;

	static byte[] s_blankPng;

	public string BaseUrl
	{
		get { return m_baseUrl; }
	}

	public static GameWebServer Start()
	{
		GameWebServer server = new GameWebServer();
		for (int attempt = 0; ; attempt++)
		{
			int port = FreePort();
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			try
			{
				listener.Start();
			}
			catch (HttpListenerException)
			{
				// a picked port may have been taken meanwhile: try another
				if (attempt >= 10)
					throw;
				continue;
			}
			server.m_listener = listener;
			server.m_baseUrl = "http://127.0.0.1:" + port;
			break;
		}
		server.m_thread = new Thread(server.Serve);
		server.m_thread.IsBackground = true;
		server.m_thread.Start();
		return server;
	}

	public void Stop()
	{
		try
		{
			m_listener.Stop();
			m_listener.Close();
		}
		catch (ObjectDisposedException)
		{
		}
		m_thread.Join(2000);
	}

	// test/host: this TapJoy user id has earned a_amount more currency
	public void AddEarned(string a_snuid, int a_amount)
	{
		lock (m_lock)
		{
			int earned;
			m_unclaimed.TryGetValue(a_snuid, out earned);
			m_unclaimed[a_snuid] = earned + a_amount;
		}
	}

	// test/host: the upsell record NagScreen reads; the same store and image URL for every platform
	public void SetNag(string a_id, string a_storeUrl, string a_imageUrl, bool a_show)
	{
		string[] tokens = new string[]
		{
			"nagid", a_id,
			"nagimageandroid", a_imageUrl, "nagappandroid", a_storeUrl,
			"nagimageios", a_imageUrl, "nagappios", a_storeUrl,
			"nagimageother", a_imageUrl, "nagappother", a_storeUrl,
			"nagshow", a_show ? "True" : "False"
		};
		lock (m_lock)
		{
			m_nagRecord = string.Join("^", tokens);
			m_nagImageFile = FileName(a_imageUrl);
		}
	}

	static int FreePort()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	static string FileName(string a_url)
	{
		if (a_url == null)
			return null;
		int queryStart = a_url.IndexOf('?');
		if (queryStart >= 0)
			a_url = a_url.Substring(0, queryStart);
		return a_url.Substring(a_url.LastIndexOf('/') + 1);
	}

	void Serve()
	{
		while (true)
		{
			HttpListenerContext context;
			try
			{
				context = m_listener.GetContext();
			}
			catch (Exception)
			{
				return; // stopped
			}
			try
			{
				Answer(context);
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("GameWebServer: " + e.Message);
				try { context.Response.Abort(); } catch (Exception) { }
			}
		}
	}

	void Answer(HttpListenerContext a_context)
	{
		HttpListenerRequest request = a_context.Request;
		string file = FileName(request.Url.AbsolutePath);
		Dictionary<string, string> query = new Dictionary<string, string>();
		foreach (KeyValuePair<string, string> pair in ParsePairs(request.Url.Query.TrimStart('?'), false))
			query[pair.Key] = pair.Value;

		int status = 200;
		string text = null;
		byte[] body = null;
		lock (m_lock)
		{
			if (file == "insert-record-.php" && request.HttpMethod == "POST")
			{
				string form;
				using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
					form = reader.ReadToEnd();
				m_records.Add(ParsePairs(form, true));
				text = string.Empty;
			}
			else if (file.StartsWith("highscorelist") && file.EndsWith(".php"))
			{
				text = HighScores(file.Substring(13, file.Length - 17));
			}
			else if (file == "activecode.php")
			{
				text = "invalid";
			}
			else if (file == "tyclaim.php" && query.ContainsKey("snuid"))
			{
				int unclaimed;
				m_unclaimed.TryGetValue(query["snuid"], out unclaimed);
				text = "snuid^" + query["snuid"] + "^currency^" + unclaimed;
			}
			else if (file == "tyclaimed.php" && query.ContainsKey("snuid") && query.ContainsKey("currency"))
			{
				int unclaimed;
				int amount;
				m_unclaimed.TryGetValue(query["snuid"], out unclaimed);
				if (int.TryParse(query["currency"], out amount) && amount > 0 && amount <= unclaimed)
				{
					m_unclaimed[query["snuid"]] = unclaimed - amount;
					text = "snuid^" + query["snuid"] + "^currency^" + (unclaimed - amount);
				}
				else
				{
					status = 400;
					text = "nothing to claim";
				}
			}
			else if (file == NagDataFile)
			{
				text = m_nagRecord;
			}
			else if (m_nagImageFile != null && m_nagImageFile != string.Empty && file == m_nagImageFile)
			{
				body = BlankPng();
				a_context.Response.ContentType = "image/png";
			}
			else
			{
				status = 404;
				text = "not found";
			}
		}

		if (body == null)
		{
			body = Encoding.UTF8.GetBytes(text);
			a_context.Response.ContentType = "text/plain; charset=utf-8";
		}
		a_context.Response.StatusCode = status;
		a_context.Response.ContentLength64 = body.Length;
		a_context.Response.OutputStream.Write(body, 0, body.Length);
		a_context.Response.Close();
	}

	// "a=1&b=2" in order; a form body decodes '+' as a space, a query keeps '+'
	static List<KeyValuePair<string, string>> ParsePairs(string a_text, bool a_form)
	{
		List<KeyValuePair<string, string>> pairs = new List<KeyValuePair<string, string>>();
		foreach (string part in a_text.Split('&'))
		{
			if (part == string.Empty)
				continue;
			int eq = part.IndexOf('=');
			string key = eq >= 0 ? part.Substring(0, eq) : part;
			string value = eq >= 0 ? part.Substring(eq + 1) : string.Empty;
			if (a_form)
				pairs.Add(new KeyValuePair<string, string>(WebUtility.UrlDecode(key), WebUtility.UrlDecode(value)));
			else
				pairs.Add(new KeyValuePair<string, string>(Uri.UnescapeDataString(key), Uri.UnescapeDataString(value)));
		}
		return pairs;
	}

	// The list for one level, in the order posted. Field names are taken as sent, not read: the
	// values are mapped by the position ScoreCard.WriteToDB adds them (1 name, 2 waves, 3 kills,
	// 4 accuracy, 5 cash, 6 and 7 its own values, 8 level).
	string HighScores(string a_level)
	{
		List<string> tokens = new List<string>();
		foreach (List<KeyValuePair<string, string>> record in m_records)
		{
			if (record.Count < 8 || record[7].Value != a_level)
				continue;
			tokens.Add("name"); tokens.Add(record[0].Value);
			tokens.Add("waves"); tokens.Add(record[1].Value);
			tokens.Add("kills"); tokens.Add(record[2].Value);
			tokens.Add("accuracy"); tokens.Add(record[3].Value);
			tokens.Add("cash"); tokens.Add(record[4].Value);
			tokens.Add("level"); tokens.Add(record[7].Value);
		}
		return string.Join("^", tokens);
	}

	// a valid 1024x720 8-bit RGB PNG, all black
	static byte[] BlankPng()
	{
		if (s_blankPng != null)
			return s_blankPng;
		const int width = 1024;
		const int height = 720;
		MemoryStream png = new MemoryStream();
		png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);

		byte[] header = new byte[13];
		WriteInt(header, 0, width);
		WriteInt(header, 4, height);
		header[8] = 8;	// bit depth
		header[9] = 2;	// colour type RGB
		WriteChunk(png, "IHDR", header);

		MemoryStream packed = new MemoryStream();
		using (ZLibStream zlib = new ZLibStream(packed, CompressionLevel.Optimal, true))
		{
			byte[] row = new byte[1 + width * 3];	// filter byte 0, then black pixels
			for (int y = 0; y < height; y++)
				zlib.Write(row, 0, row.Length);
		}
		WriteChunk(png, "IDAT", packed.ToArray());
		WriteChunk(png, "IEND", new byte[0]);
		s_blankPng = png.ToArray();
		return s_blankPng;
	}

	static void WriteInt(byte[] a_buffer, int a_offset, int a_value)
	{
		a_buffer[a_offset] = (byte)(a_value >> 24);
		a_buffer[a_offset + 1] = (byte)(a_value >> 16);
		a_buffer[a_offset + 2] = (byte)(a_value >> 8);
		a_buffer[a_offset + 3] = (byte)a_value;
	}

	static void WriteChunk(Stream a_png, string a_type, byte[] a_data)
	{
		byte[] chunk = new byte[4 + a_data.Length];
		Encoding.ASCII.GetBytes(a_type, 0, 4, chunk, 0);
		Array.Copy(a_data, 0, chunk, 4, a_data.Length);
		byte[] number = new byte[4];
		WriteInt(number, 0, a_data.Length);
		a_png.Write(number, 0, 4);
		a_png.Write(chunk, 0, chunk.Length);
		WriteInt(number, 0, (int)Crc32(chunk));
		a_png.Write(number, 0, 4);
	}

	static uint Crc32(byte[] a_data)
	{
		uint crc = 0xFFFFFFFF;
		foreach (byte b in a_data)
		{
			crc ^= b;
			for (int bit = 0; bit < 8; bit++)
				crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
		}
		return crc ^ 0xFFFFFFFF;
	}
}
