// Stand-in for Quamelin's game servers (levels, thumbnails, scores, version, licence), as used by the game's scripts.
using System.Globalization;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

public class GameServer
{
	class Level
	{
		public int Id;
		public List<KeyValuePair<string, string>> Fields = new List<KeyValuePair<string, string>>();
		public int Downloads;
		public string Date;
		public HashSet<string> Favs = new HashSet<string>();
		public string Get(string key) { return GameServer.Get(Fields, key); }
		public void Set(string key, string value)
		{
			int i = Fields.FindIndex(f => f.Key == key);
			if (i >= 0) Fields[i] = new KeyValuePair<string, string>(key, value);
			else Fields.Add(new KeyValuePair<string, string>(key, value));
		}
		public bool Shared { get { return Get("levelshow") == "1"; } }
	}

	// GameScoreManager's two headers: with the Diff column when no diff filter is given, else without it
	const string HeaderAll = "    # Name          Level                     Diff   Rank                 Enemies  Wave     Score";
	const string HeaderDiff = "    # Name          Level                     Rank                 Enemies  Wave     Score";
	static readonly string[] DiffNames = { "Easy", "Hard", "Crazy" };

	readonly int port;
	readonly string version;
	readonly object gate = new object();
	readonly SortedDictionary<int, Level> levels = new SortedDictionary<int, Level>();
	readonly Dictionary<string, byte[]> images = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
	readonly List<List<KeyValuePair<string, string>>> scores = new List<List<KeyValuePair<string, string>>>();
	int nextId = 1;
	HttpListener listener;
	Thread loop;

	public GameServer(int port, string version)
	{
		this.port = port;
		this.version = string.IsNullOrEmpty(version) ? "N/A" : version;
	}

	public string Url { get { return "http://127.0.0.1:" + port + "/"; } }

	public void Start()
	{
		listener = new HttpListener();
		listener.Prefixes.Add(Url);
		listener.Start();
		loop = new Thread(Run) { IsBackground = true };
		loop.Start();
	}

	public void Stop()
	{
		try { listener.Stop(); listener.Close(); } catch (Exception) { }
	}

	void Run()
	{
		while (true)
		{
			HttpListenerContext ctx;
			try { ctx = listener.GetContext(); } catch (Exception) { return; }
			try { lock (gate) Handle(ctx); }
			catch (Exception e) { try { Answer(ctx, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message)); } catch (Exception) { } }
		}
	}

	static string Get(List<KeyValuePair<string, string>> fields, string key)
	{
		for (int i = fields.Count - 1; i >= 0; i--)
			if (fields[i].Key == key) return fields[i].Value;
		return null;
	}

	static int Int(string s, int otherwise)
	{
		return int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int n) ? n : otherwise;
	}

	static void Answer(HttpListenerContext ctx, int status, string type, byte[] body)
	{
		ctx.Response.StatusCode = status;
		ctx.Response.ContentType = type;
		ctx.Response.ContentLength64 = body.Length;
		ctx.Response.OutputStream.Write(body, 0, body.Length);
		ctx.Response.OutputStream.Close();
	}

	void Handle(HttpListenerContext ctx)
	{
		var req = ctx.Request;
		string raw = req.RawUrl ?? "/";
		int q = raw.IndexOf('?');
		string path = q < 0 ? raw : raw.Substring(0, q);
		var fields = new List<KeyValuePair<string, string>>();
		var files = new Dictionary<string, KeyValuePair<string, byte[]>>();
		if (q >= 0) ParseUrlEncoded(raw.Substring(q + 1), fields);
		if (req.HasEntityBody)
		{
			var ms = new MemoryStream();
			req.InputStream.CopyTo(ms);
			byte[] body = ms.ToArray();
			string ct = req.ContentType ?? "";
			if (ct.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase))
				ParseMultipart(body, Param(ct, "boundary"), fields, files);
			else
				ParseUrlEncoded(Encoding.UTF8.GetString(body), fields);
		}

		string[] parts = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
		string last = parts.Length > 0 ? Uri.UnescapeDataString(parts[parts.Length - 1]).ToLowerInvariant() : "";
		string before = parts.Length > 1 ? parts[parts.Length - 2].ToLowerInvariant() : "";
		string userid = Get(fields, "userid") ?? "";
		string text = null;

		switch (last)
		{
			case "uploadlevel_15.asp": text = UploadLevel(fields); break;
			case "uploadlevelimage_15.php":
				foreach (var f in files.Values)
					if (!string.IsNullOrEmpty(f.Key)) images[Path.GetFileName(f.Key)] = f.Value;
				text = "ok";
				break;
			case "getlevelcount_15.asp": text = "" + Listed(Get(fields, "mine") == "yes", userid).Count; break;
			case "getlevels_15.asp":
			{
				var list = Listed(Get(fields, "mine") == "yes", userid);
				int n = Int(Get(fields, "level_num"), 0);
				if (n >= 1 && n <= list.Count) text = Encode(list[n - 1], userid);
				break;
			}
			case "getgallery_15.asp": text = Gallery(levels.Values.Where(l => l.Shared), fields); break;
			case "getlevelcounta.asp": text = "" + levels.Count; break;
			case "getgallerya.asp": text = Gallery(levels.Values, fields); break;
			case "getuserlevel_15.asp":
			case "getuserlevel2.asp":
			case "getuserlevel_copy.asp":
			{
				if (levels.TryGetValue(Int(Get(fields, "levelid"), -1), out Level l))
				{
					if (last != "getuserlevel_copy.asp") { l.Favs.Add(userid); l.Downloads++; }
					text = Encode(l, userid);
				}
				break;
			}
			case "setfav_15.asp":
			case "setshare_15.asp":
			{
				string action = Get(fields, "action");
				if (levels.TryGetValue(Int(Get(fields, "levelid"), -1), out Level l))
				{
					if (last == "setfav_15.asp" && action == "plus") l.Favs.Add(userid);
					else if (last == "setfav_15.asp" && action == "minus") l.Favs.Remove(userid);
					else if (action == "plus") l.Set("levelshow", "1");
					else if (action == "minus") l.Set("levelshow", "0");
				}
				text = "ok";
				break;
			}
			case "postscore_15.asp":
				scores.Add(fields);
				text = "ok";
				break;
			case "get_score_15.asp": text = Scores(fields); break;
			case "checkversion.asp": text = version; break;
			case "getip.asp": text = req.RemoteEndPoint.Address.ToString(); break;
			case "checkcustomerok.asp": text = "99"; break;
			case "validateserial.ashx":
			case "register.ashx": text = "1"; break;
			default:
				if ((before == "thumbnails" || before == "images") && last.StartsWith("level_") && last.EndsWith(".png")
					&& images.TryGetValue(last, out byte[] png))
				{
					Answer(ctx, 200, "image/png", png);
					return;
				}
				break;
		}
		if (text == null) Answer(ctx, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
		else Answer(ctx, 200, "text/plain", Encoding.UTF8.GetBytes(text));
	}

	string UploadLevel(List<KeyValuePair<string, string>> fields)
	{
		int id = Int(Get(fields, "levelid"), -1);
		if (id == -1 || !levels.TryGetValue(id, out Level l))
		{
			if (id == -1) id = nextId;
			nextId = Math.Max(nextId, id + 1);
			l = new Level { Id = id, Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) };
			levels[id] = l;
		}
		l.Fields = fields.Where(f => f.Key != "downloads" && f.Key != "leveldate").ToList();
		l.Set("levelid", "" + id);
		if (Get(fields, "downloads") != null) l.Downloads = Int(Get(fields, "downloads"), 0);
		if (!string.IsNullOrEmpty(Get(fields, "leveldate"))) l.Date = Get(fields, "leveldate");
		return "" + id;
	}

	// mine=yes: the asker's own levels and favourites; otherwise the shared ones
	List<Level> Listed(bool mine, string userid)
	{
		if (mine) return levels.Values.Where(l => l.Get("userid") == userid || l.Favs.Contains(userid)).ToList();
		return levels.Values.Where(l => l.Shared).ToList();
	}

	static string Encode(Level l, string userid)
	{
		var all = new List<KeyValuePair<string, string>>(l.Fields);
		all.Add(new KeyValuePair<string, string>("fav", l.Favs.Contains(userid) ? "1" : "0"));
		all.Add(new KeyValuePair<string, string>("ban", "0"));
		all.Add(new KeyValuePair<string, string>("downloads", "" + l.Downloads));
		all.Add(new KeyValuePair<string, string>("leveldate", l.Date));
		return string.Join("&", all.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value ?? "")));
	}

	// rows level_num (0-based first) up to level_count (exclusive), as GalleryGUI pages them; sortfilter in GalleryGUI's filterList order
	static string Gallery(IEnumerable<Level> list, List<KeyValuePair<string, string>> fields)
	{
		var byId = list.OrderBy(l => l.Id);
		IEnumerable<Level> sorted;
		var names = StringComparer.OrdinalIgnoreCase;
		switch (Int(Get(fields, "sortfilter"), -1))
		{
			case 0: sorted = byId.OrderByDescending(l => l.Downloads); break;
			case 1: sorted = byId.OrderBy(l => l.Downloads); break;
			case 2: sorted = byId.OrderBy(l => l.Get("levelname") ?? "", names); break;
			case 3: sorted = byId.OrderByDescending(l => l.Get("levelname") ?? "", names); break;
			case 4: sorted = byId.OrderBy(l => l.Get("username") ?? "", names); break;
			case 5: sorted = byId.OrderByDescending(l => l.Get("username") ?? "", names); break;
			case 6: sorted = byId.OrderByDescending(l => l.Date, StringComparer.Ordinal); break;
			case 7: sorted = byId.OrderBy(l => l.Date, StringComparer.Ordinal); break;
			default: sorted = byId; break;
		}
		int from = Math.Max(0, Int(Get(fields, "level_num"), 0));
		int to = Int(Get(fields, "level_count"), int.MaxValue);
		var sb = new StringBuilder();
		foreach (var l in sorted.Skip(from).Take(Math.Max(0, to - from)))
			sb.Append(l.Id).Append('|').Append(l.Get("levelname")).Append('|').Append(l.Get("username")).Append('|').Append(l.Downloads).Append('\n');
		return sb.ToString();
	}

	string Scores(List<KeyValuePair<string, string>> fields)
	{
		int num = Math.Max(0, Int(Get(fields, "num"), 0));
		string userid = Get(fields, "userid");
		string diff = Get(fields, "diff");
		var list = scores.Where(s => (userid == null || Get(s, "userid") == userid) && (diff == null || Get(s, "diff") == diff))
			.OrderByDescending(s => double.TryParse(Get(s, "score"), NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : 0)
			.ToList();
		string header = diff == null ? HeaderAll : HeaderDiff;
		var rows = new List<string>();
		for (int i = num; i < list.Count && i < num + 26; i++)
		{
			var s = list[i];
			int dn = Int(Get(s, "diff"), -1);
			var cells = new Dictionary<string, string> {
				{ "Name", Get(s, "name") }, { "Level", Get(s, "levelname") },
				{ "Diff", dn >= 0 && dn < DiffNames.Length ? DiffNames[dn] : Get(s, "diff") },
				{ "Rank", Get(s, "rank") }, { "Enemies", Get(s, "enemies") }, { "Wave", Get(s, "wavenum") }, { "Score", Get(s, "score") } };
			rows.Add(Row(header, i + 1, cells));
		}
		string answer = string.Join("\n", rows) + "@" + (num + rows.Count) + "@" + list.Count;
		return Uri.EscapeDataString(answer);
	}

	// one row laid out under the header: the number ends under '#', each other cell starts under its column's title
	static string Row(string header, int number, Dictionary<string, string> cells)
	{
		var sb = new StringBuilder(("" + number).PadLeft(header.IndexOf('#') + 1));
		string[] titles = header.Substring(header.IndexOf('#') + 1).Split(' ', StringSplitOptions.RemoveEmptyEntries);
		for (int t = 0; t < titles.Length; t++)
		{
			int start = header.IndexOf(" " + titles[t]) + 1;
			string cell = cells[titles[t]] ?? "";
			sb.Append(' ', Math.Max(1, start - sb.Length));
			if (t + 1 < titles.Length)
			{
				int width = header.IndexOf(" " + titles[t + 1]) - start;
				if (cell.Length > width) cell = cell.Substring(0, width);
				sb.Append(cell.PadRight(width));
			}
			else sb.Append(cell);
		}
		return sb.ToString();
	}

	static void ParseUrlEncoded(string s, List<KeyValuePair<string, string>> into)
	{
		foreach (string pair in s.Split('&', StringSplitOptions.RemoveEmptyEntries))
		{
			int eq = pair.IndexOf('=');
			string k = eq < 0 ? pair : pair.Substring(0, eq);
			string v = eq < 0 ? "" : pair.Substring(eq + 1);
			into.Add(new KeyValuePair<string, string>(WebUtility.UrlDecode(k), WebUtility.UrlDecode(v)));
		}
	}

	// a header parameter such as boundary=..., name="..." or filename=...
	static string Param(string header, string key)
	{
		var m = Regex.Match(header, @"(?:^|[;\s])" + key + @"\s*=\s*(?:""([^""]*)""|([^;\r\n]*))", RegexOptions.IgnoreCase);
		return !m.Success ? null : m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value.Trim();
	}

	static int IndexOf(byte[] hay, byte[] needle, int from)
	{
		for (int i = Math.Max(0, from); i <= hay.Length - needle.Length; i++)
		{
			int j = 0;
			while (j < needle.Length && hay[i + j] == needle[j]) j++;
			if (j == needle.Length) return i;
		}
		return -1;
	}

	static void ParseMultipart(byte[] body, string boundary, List<KeyValuePair<string, string>> fields, Dictionary<string, KeyValuePair<string, byte[]>> files)
	{
		if (string.IsNullOrEmpty(boundary)) return;
		byte[] delim = Encoding.ASCII.GetBytes("--" + boundary);
		byte[] blank = Encoding.ASCII.GetBytes("\r\n\r\n");
		int pos = IndexOf(body, delim, 0);
		while (pos >= 0)
		{
			int start = pos + delim.Length;
			if (start + 1 < body.Length && body[start] == '-' && body[start + 1] == '-') break;
			start += 2;
			int next = IndexOf(body, delim, start);
			if (next < 0) break;
			int end = next - 2;
			int headEnd = IndexOf(body, blank, start);
			if (headEnd >= 0 && headEnd + 4 <= end)
			{
				string headers = Encoding.UTF8.GetString(body, start, headEnd - start);
				string name = Param(headers, "name") ?? "";
				string filename = Param(headers, "filename");
				byte[] data = body[(headEnd + 4)..end];
				if (filename != null) files[name] = new KeyValuePair<string, byte[]>(filename, data);
				else fields.Add(new KeyValuePair<string, string>(name, Encoding.UTF8.GetString(data)));
			}
			pos = next;
		}
	}
}

static class Program
{
	static void Main(string[] args)
	{
		int port = 8080;
		string version = null;
		for (int i = 0; i < args.Length; i++)
			if (args[i] == "--version" && i + 1 < args.Length) version = args[++i];
			else port = int.Parse(args[i]);
		var server = new GameServer(port, version);
		server.Start();
		Console.WriteLine("GameServer listening on " + server.Url);
		Console.Out.Flush();
		Thread.Sleep(Timeout.Infinite);
	}
}
