// Stand-in for the online lookup service that MiviLor reaches through Web.RequestURL2: an HTTP
// server on 127.0.0.1 that decodes the EncryptURLArgs queries, answers from its data file and keeps
// what the devices send (registrations, filters, backups, call logs, posts, links) while it runs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;

namespace LookupService
{
	public class CallLog
	{
		public string DaId, Duration, Timestamp, RedirectedFrom;
	}

	public class TwitterAccount
	{
		public string Username, Password, Message;
	}

	public class LookupServer
	{
		class Registration
		{
			public string Id, DeviceId, Provider;
			public bool Paying, Linked, CallerIdPlus;
			public Dictionary<string, DateTime> Filters = new Dictionary<string, DateTime>();
			public Dictionary<string, Dictionary<string, string>> Backups = new Dictionary<string, Dictionary<string, string>>();
			public List<CallLog> CallLogs = new List<CallLog>();
			public List<string> Posts = new List<string>();
			public TwitterAccount Twitter;
		}

		static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAAAAAA6fptVAAAACklEQVR4nGP4DwABAQEAsTj2FAAAAABJRU5ErkJggg==");
		readonly XmlElement data, da;
		readonly int port;
		readonly Dictionary<string, Registration> regs = new Dictionary<string, Registration>();
		readonly Dictionary<string, string> byDevice = new Dictionary<string, string>();
		HttpListener listener;

		public LookupServer(string dataFile, int port)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(dataFile);
			data = doc.DocumentElement;
			da = (XmlElement)data.SelectSingleNode("DA");
			this.port = port;
		}

		public static void Main(string[] args)
		{
			LookupServer server = new LookupServer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.xml"), int.Parse(args[0]));
			server.Start();
			Console.WriteLine("LookupService listening: " + server.BaseUrl);
			Thread.Sleep(Timeout.Infinite);
		}

		#region Server

		public string BaseUrl { get { return Host + "/?q="; } }

		string Host { get { return "http://127.0.0.1:" + port; } }

		public void Start()
		{
			listener = new HttpListener();
			listener.Prefixes.Add(Host + "/");
			listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		public void Stop()
		{
			listener.Close();
		}

		void Serve()
		{
			while (true)
			{
				HttpListenerContext c;
				try { c = listener.GetContext(); }
				catch (Exception) { return; }
				try { Answer(c); }
				catch (Exception) { c.Response.StatusCode = 500; }
				try { c.Response.Close(); }
				catch (Exception) { }
			}
		}

		void Answer(HttpListenerContext c)
		{
			string path = c.Request.Url.AbsolutePath, q = c.Request.QueryString["q"], ext = Path.GetExtension(path).ToLowerInvariant();
			byte[] body;
			c.Response.ContentType = "text/xml; charset=utf-8";
			if (path == "/" && q != null)
				body = Encoding.UTF8.GetBytes(Reply(Decode(q)));
			else if (path.StartsWith("/img/") && (ext == ".png" || ext == ".jpg" || ext == ".gif"))
			{
				body = Png;
				c.Response.ContentType = "image/png";
			}
			else if (Link(path.Trim('/')))
			{
				body = Encoding.UTF8.GetBytes("<html><body>MiviLor is now linked to Facebook.</body></html>");
				c.Response.ContentType = "text/html; charset=utf-8";
			}
			else
			{
				c.Response.StatusCode = 404;
				return;
			}
			c.Response.ContentLength64 = body.Length;
			c.Response.OutputStream.Write(body, 0, body.Length);
		}

		/// <summary>
		/// Undoes Web.EncryptURLArgs: hex → ASCII, then per value the DataHexAsc escapes and the
		/// UrlEncode. DataHexAsc already took one level off ssv_fn and off the "%2b" of
		/// mix_search_string. A part whose name equals its value or is no plain word is a piece of
		/// the previous value that EncryptURLArgs split off at an '&amp;'.
		/// </summary>
		public static Dictionary<string, string> Decode(string hex)
		{
			byte[] bytes = new byte[hex.Length / 2];
			for (int i = 0; i < bytes.Length; i++)
				bytes[i] = Convert.ToByte(hex.Substring(2 * i, 2), 16);
			Dictionary<string, string> args = new Dictionary<string, string>();
			string last = null;
			foreach (string part in Encoding.ASCII.GetString(bytes).Split('&'))
			{
				int eq = part.IndexOf('=');
				if (eq < 0)
					continue;
				string name = Unescape(part.Substring(0, eq)), value = part.Substring(eq + 1);
				if (name == "mix_search_string")
					value = value.Replace("%2b", "%252b");
				value = Unescape(value);
				if (name != "ssv_fn")
					value = Unescape(value);
				bool piece = name == value || !name.All(c => char.IsLetterOrDigit(c) || c == '_');
				if (!piece)
					args[last = name] = value;
				else if (last != null)
					args[last] += "&" + name + (name == value ? "" : "=" + value);
			}
			return args;
		}

		static string Unescape(string s)
		{
			return Uri.UnescapeDataString(s.Replace('+', ' '));
		}

		#endregion

		#region Replies

		string Reply(Dictionary<string, string> a)
		{
			lock (regs)
			{
				Registration r;
				regs.TryGetValue(Arg(a, "registerid"), out r);
				StringBuilder sb = new StringBuilder("<MIVILOR>\n");
				string action = Arg(a, "action");
				switch (a.ContainsKey("countrylist") ? "countrylist" : Arg(a, "app"))
				{
					case "countrylist":
						foreach (XmlElement c in Nodes(data, "COUNTRY"))
						{
							sb.Append("<COUNTRY>\n");
							foreach (string f in new[] { "ID", "NAME", "CODE", "FLAG" })
								Add(sb, f, c.GetAttribute(f.ToLowerInvariant()));
							sb.Append("</COUNTRY>\n");
						}
						Add(sb, "SUGGESTED", data.GetAttribute("suggested"));
						break;
					case "initialize":
						r = Initialize(a, r);
						Add(sb, "REGISTER_ID", r.Id);
						Add(sb, "PAYING_USER", Paying(r));
						Add(sb, "REVISION_ID", da.GetAttribute("revision"));
						break;
					case "search":
						OnSearch(sb, Arg(a, "mix_search_string"), r);
						break;
					case "call_filter":
						OnFilter(sb, action, Arg(a, "call_filter_number"), r);
						break;
					case "facebook":
						OnFacebook(sb, action, Arg(a, "fid"), r);
						break;
					case "twitter":
						OnTwitter(sb, a, r);
						break;
					case "backup":
						OnBackup(sb, a, r);
						break;
					case "dacaller":
						OnDaCaller(sb, a, r);
						break;
					default:
						Add(sb, "ERROR", "unknown request");
						break;
				}
				if (sb.ToString().IndexOf("<PAYING_USER>") < 0)
					Add(sb, "PAYING_USER", Paying(r));
				return sb.Append("</MIVILOR>").ToString();
			}
		}

		Registration Initialize(Dictionary<string, string> a, Registration r)
		{
			string device = Arg(a, "mynumber"), id;
			if (r == null && device.Length > 0 && byDevice.TryGetValue(device, out id))
				r = regs[id];
			if (r == null)
			{
				r = new Registration { Id = NewId(), DeviceId = device };
				regs[r.Id] = r;
				if (device.Length > 0)
					byDevice[device] = r.Id;
			}
			if (Arg(a, "provider").Length > 0)
				r.Provider = Arg(a, "provider");
			return r;
		}

		void OnSearch(StringBuilder sb, string number, Registration r)
		{
			string digits = Digits(number);
			XmlElement e = Nodes(data, "ENTRY").FirstOrDefault(x => Matches(Digits(x.GetAttribute("number")), digits));
			Func<string, string> f = n => e == null ? "" : e.GetAttribute(n);
			Add(sb, "NAME", e == null ? "No matches found..." : f("name"));
			Add(sb, "ADDRESS", e == null ? "" : f("street") + ", " + f("zipcode") + " " + f("area"));
			Add(sb, "STREET", f("street"));
			Add(sb, "ZIPCODE", f("zipcode"));
			Add(sb, "AREA", f("area"));
			Add(sb, "COUNTRY", f("country"));
			Add(sb, "NUMBER", e == null ? number : f("number"));
			Add(sb, "MESSAGE", f("message"));
			Add(sb, "IMAGE1", Img(f("image")));
			Add(sb, "LINK1", f("link"));
			Add(sb, "payment_url", Paying(r) == "1" ? "" : data.GetAttribute("payment_url"));
			Add(sb, "EXPIRED", "0");
			Add(sb, "FOUND_RESULT", e == null ? "0" : "1");
			Add(sb, "MAP_URL", Img(f("map")));
			Add(sb, "VERSION", data.GetAttribute("version"));
			Add(sb, "PAYING_USER", Paying(r));
			Add(sb, "REVISION_ID", da.GetAttribute("revision"));
		}

		void OnFilter(StringBuilder sb, string action, string number, Registration r)
		{
			bool ok = r != null;
			switch (action)
			{
				case "add_number":
					ok = ok && number.Length > 0;
					if (ok && !r.Filters.ContainsKey(number))
						r.Filters[number] = DateTime.Now;
					Add(sb, "CALL_FILTER_NUMBER_SAVED", ok ? "TRUE" : "FALSE");
					break;
				case "remove_number":
					Add(sb, "REMOVE_FILTER_NUMBER", ok && r.Filters.Remove(number) ? "TRUE" : "FALSE");
					break;
				case "remove_all_numbers":
					if (ok)
						r.Filters.Clear();
					Add(sb, "REMOVE_ALL_FILTER_NUMBER", ok ? "TRUE" : "FALSE");
					break;
				case "list_call_filter":
					sb.Append("<CALL_FILTER_LIST>\n");
					if (ok)
						foreach (KeyValuePair<string, DateTime> p in r.Filters.OrderBy(p => p.Value))
						{
							sb.Append("<FILTER>\n");
							Add(sb, "NUMBER", p.Key);
							Add(sb, "DATE", p.Value.ToString("yyyy-MM-dd HH:mm"));
							sb.Append("</FILTER>\n");
						}
					sb.Append("</CALL_FILTER_LIST>\n");
					break;
			}
		}

		void OnFacebook(StringBuilder sb, string action, string fid, Registration r)
		{
			bool linked = r != null && r.Linked;
			IEnumerable<XmlElement> friends = Nodes(data, "FRIEND").Where(x => linked);
			switch (action)
			{
				case "verify":
					Add(sb, "VERIFIED", linked ? "TRUE" : "FALSE");
					break;
				case "list_friends":
					sb.Append("<FACEBOOK>\n");
					foreach (XmlElement x in friends)
					{
						sb.Append("<FRIEND>\n");
						Add(sb, "NAME", x.GetAttribute("name"));
						Add(sb, "FID", x.GetAttribute("fid"));
						Add(sb, "PICTURE", Img(x.GetAttribute("picture")));
						sb.Append("</FRIEND>\n");
					}
					sb.Append("</FACEBOOK>\n");
					break;
				case "friend_status":
					XmlElement e = friends.FirstOrDefault(x => x.GetAttribute("fid") == fid);
					Add(sb, "PAYING_USER", Paying(r));
					Add(sb, "STATUS_NAME", e == null ? "" : e.GetAttribute("name"));
					Add(sb, "STATUS_STATUS", e == null ? "" : e.InnerText.Trim());
					Add(sb, "STATUS_STATUSTIME", e == null ? "" : e.GetAttribute("time"));
					Add(sb, "STATUS_PICTURE", e == null ? "" : Img(e.GetAttribute("picture")));
					break;
			}
		}

		void OnTwitter(StringBuilder sb, Dictionary<string, string> a, Registration r)
		{
			if (Arg(a, "action") == "account")
			{
				bool ok = r != null && Arg(a, "username").Length > 0;
				if (ok)
					r.Twitter = new TwitterAccount { Username = Arg(a, "username"), Password = Arg(a, "password"), Message = Arg(a, "message") };
				Add(sb, "TWITTER_ACCOUNT_SAVED", ok ? "TRUE" : "FALSE");
			}
			else if (Arg(a, "action") == "update")
			{
				string who = a.ContainsKey("name") ? Arg(a, "name") : Arg(a, "nr");
				bool ok = r != null && r.Twitter != null && who.Length > 0;
				if (ok)
				{
					string m = r.Twitter.Message;
					r.Posts.Add(m.Contains("%NR%") ? m.Replace("%NR%", who) : ((m.Length > 0 ? m : "On the phone with") + " " + who));
				}
				Add(sb, "TWITTER_UPDATED", ok ? "TRUE" : "FALSE");
			}
		}

		void OnBackup(StringBuilder sb, Dictionary<string, string> a, Registration r)
		{
			switch (Arg(a, "action"))
			{
				case "store_single_vcard":
					bool ok = r != null && (Arg(a, "ssv_tel_cell") + Arg(a, "ssv_tel_work") + Arg(a, "ssv_tel_home")).Length > 0;
					string tcbid = Arg(a, "ssv_tcbid");
					if (ok)
					{
						if (!r.Backups.ContainsKey(tcbid))
							tcbid = NewId();
						r.Backups[tcbid] = a.Where(p => p.Key.StartsWith("ssv_") && p.Key != "ssv_tcbid").ToDictionary(p => p.Key.Substring(4), p => p.Value);
					}
					Add(sb, "VCARD_STORED", ok ? "TRUE" : "FALSE");
					Add(sb, "TCBID", ok ? tcbid : "");
					break;
				case "enable_callerid_plus":
				case "disable_callerid_plus":
					bool on = Arg(a, "action") == "enable_callerid_plus";
					if (r != null)
						r.CallerIdPlus = on;
					Add(sb, "BACKUP_STATUS", on == (r != null) ? "ENABLED" : "DISABLED");
					break;
			}
		}

		void OnDaCaller(StringBuilder sb, Dictionary<string, string> a, Registration r)
		{
			switch (Arg(a, "action"))
			{
				case "get_da_services":
					List<XmlElement> messages = Nodes(da, "MESSAGE").ToList();
					XmlElement message = messages.FirstOrDefault(m => m.GetAttribute("language") == Arg(a, "language")) ?? messages[0];
					Add(sb, "REVISION_ID", da.GetAttribute("revision"));
					Add(sb, "DA_REDIRECT_NUMBER", da.GetAttribute("redirect"));
					Add(sb, "DA_MESSAGE", message.InnerText);
					Add(sb, "DA_LOGO", Img(da.GetAttribute("logo")));
					foreach (XmlElement n in Nodes(da, "NUMBER"))
					{
						sb.Append("<DA>\n");
						Add(sb, "DA_ID", n.GetAttribute("id"));
						Add(sb, "DA_NUMBER", n.InnerText);
						sb.Append("</DA>\n");
					}
					break;
				case "store_single_call_log":
					Add(sb, "SAVED_CALL_LOG", Store(r, Arg(a, "da_id"), Arg(a, "call_duration"), Arg(a, "call_timestamp"), Arg(a, "redirected_from")) ? "TRUE" : "FALSE");
					break;
				case "store_multiple_call_log":
					List<int> failed = new List<int>();
					XmlDocument logs = new XmlDocument();
					try { logs.LoadXml(Arg(a, "multiple_call_log")); }
					catch (XmlException) { logs = null; }
					if (logs != null)
					{
						XmlNodeList nodes = logs.SelectNodes("/LOGS/LOG");
						for (int i = 0; i < nodes.Count; i++)
							if (!Store(r, "0", Text(nodes[i], "CALL_DURATION"), Text(nodes[i], "CALL_TIMESTAMP"), Text(nodes[i], "REDIRECTED_FROM")))
								failed.Add(i);
					}
					Add(sb, "SAVED_CALL_LOG", logs != null && failed.Count == 0 ? "TRUE" : "FALSE");
					if (failed.Count > 0)
						Add(sb, "FAILED_TO_SAVE_MULTIPLE", string.Join("|", failed));
					break;
			}
		}

		bool Store(Registration r, string daId, string duration, string timestamp, string redirectedFrom)
		{
			double seconds;
			DateTime time;
			bool ok = r != null && redirectedFrom.Length > 0
				&& double.TryParse(duration.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) && seconds >= 0
				&& DateTime.TryParseExact(timestamp, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out time);
			if (ok)
				r.CallLogs.Add(new CallLog { DaId = daId, Duration = duration, Timestamp = timestamp, RedirectedFrom = redirectedFrom });
			return ok;
		}

		bool Link(string registerId)
		{
			lock (regs)
			{
				Registration r;
				if (regs.TryGetValue(registerId, out r))
					r.Linked = true;
				return r != null;
			}
		}

		#endregion

		#region Helpers

		static string Arg(Dictionary<string, string> a, string name)
		{
			string v;
			return a.TryGetValue(name, out v) ? v : "";
		}

		static IEnumerable<XmlElement> Nodes(XmlElement parent, string name)
		{
			return parent.SelectNodes(name).Cast<XmlElement>();
		}

		static string Text(XmlNode node, string name)
		{
			XmlNode n = node.SelectSingleNode(name);
			return n == null ? "" : n.InnerText.Trim();
		}

		static void Add(StringBuilder sb, string tag, string value)
		{
			sb.Append('<').Append(tag).Append('>')
				.Append((value ?? "").Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;"))
				.Append("</").Append(tag).Append(">\n");
		}

		static string Paying(Registration r)
		{
			return r != null && r.Paying ? "1" : "0";
		}

		string Img(string name)
		{
			return name.Length == 0 ? "" : Host + "/img/" + name;
		}

		static string NewId()
		{
			return Guid.NewGuid().ToString("N").Substring(0, 12);
		}

		static string Digits(string number)
		{
			return new string(number.Where(c => c >= '0' && c <= '9').ToArray()).TrimStart('0');
		}

		static bool Matches(string a, string b)
		{
			return Math.Min(a.Length, b.Length) >= 6 && (a.EndsWith(b) || b.EndsWith(a));
		}

		#endregion

		#region What the server learned (for tests)

		/// <summary>Marks a registration as paying: the only way PAYING_USER becomes 1.</summary>
		public void MarkPaying(string registerId)
		{
			Get(registerId, r => r.Paying = true, false);
		}

		/// <summary>Register id by device id.</summary>
		public Dictionary<string, string> Registrations
		{
			get { lock (regs) return new Dictionary<string, string>(byDevice); }
		}

		public List<string> LinkedDevices
		{
			get { lock (regs) return regs.Values.Where(r => r.Linked).Select(r => r.Id).ToList(); }
		}

		public string Provider(string registerId)
		{
			return Get(registerId, r => r.Provider, null);
		}

		public bool CallerIdPlus(string registerId)
		{
			return Get(registerId, r => r.CallerIdPlus, false);
		}

		/// <summary>Filtered number → date it was added.</summary>
		public Dictionary<string, DateTime> Filters(string registerId)
		{
			return Get(registerId, r => new Dictionary<string, DateTime>(r.Filters), new Dictionary<string, DateTime>());
		}

		/// <summary>TCBID → fields (fn, tel_cell, tel_work, tel_home, rev).</summary>
		public Dictionary<string, Dictionary<string, string>> Backups(string registerId)
		{
			return Get(registerId, r => r.Backups.ToDictionary(p => p.Key, p => new Dictionary<string, string>(p.Value)), new Dictionary<string, Dictionary<string, string>>());
		}

		public List<CallLog> CallLogs(string registerId)
		{
			return Get(registerId, r => new List<CallLog>(r.CallLogs), new List<CallLog>());
		}

		public List<string> Posts(string registerId)
		{
			return Get(registerId, r => new List<string>(r.Posts), new List<string>());
		}

		public TwitterAccount Twitter(string registerId)
		{
			return Get(registerId, r => r.Twitter, null);
		}

		T Get<T>(string registerId, Func<Registration, T> read, T none)
		{
			lock (regs)
			{
				Registration r;
				return registerId != null && regs.TryGetValue(registerId, out r) ? read(r) : none;
			}
		}

		#endregion
	}
}
