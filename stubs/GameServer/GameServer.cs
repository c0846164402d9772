// Stand-in for the game's server: answers the game's requests on loopback from state kept in memory
// (players, tokens, money, turns, inventory, friends, mail, payment cards, the shop of shop.txt).
// Wire: HTTP POST to <url>?id=<EGHttpConfig.HTTP_MESSAGE_ID>, form field "value" =
// AESHelper.Encrypt(JSON request); the reply body is AESHelper.Encrypt(JSON) with "errorCode"
// (1 OK, 0 wrong or expired token, 2 wrong account or password, 100 logged in elsewhere, 3 refused)
// and "mgs". Run it as a program (arguments: the port, 0 or none = a free port; then optionally the event
// car and the gold rate, e.g. "0 any 2") or in-process with GameServer.Start(); tests read and set its state
// through the public members. Settings (environment variables, for both): XEDIEN_EVENT_CAR, XEDIEN_GOLD_RATE,
// XEDIEN_EVENT_CHEST (the chest for hitting the event car), XEDIEN_NEWS (the login news), XEDIEN_GIFT (each new
// player's gift mail, "Gold*5000" or "PremiumOil*3").
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using EGFrameworkCtypto;

public partial class GameServer
{
	public const int MAX_TURN = 6;			// CBQuanLy.maxHaveTire
	public const int TURN_SECS = 600;		// one turn comes back every 10 minutes
	public const string VERSION = "1.1.2";	// EGHttpResponseXedien.m_XeDienVersion
	public static readonly string[] CLASSES = { "S", "A", "B", "C" };	// CBQuanLy.CapDoXe order

	public class Player
	{
		public string Uid, Token, Account, Password, DisplayName = "", DeviceId, FacebookId, CustomInfo = "", LoginMsg = "";	// LoginMsg: the news shown at each login
		public long Gold = 2000, Highscore;
		public int Coin = 20, Turn = MAX_TURN;
		public DateTime TurnTime;			// when the running turn regeneration started
		public Dictionary<string, int> Items = new Dictionary<string, int> { { "PinkMiniVan_C", 1 }, { "BH_B", 1 } };	// the cars owned from the start (ThongTinXeCSDL)
		public HashSet<string> Friends = new HashSet<string>();			// uids
		public Dictionary<string, DateTime> TurnSent = new Dictionary<string, DateTime>();	// friend uid -> last turn sent
		public List<Mail> Mailbox = new List<Mail>();
		public List<string> SystemMails = new List<string>();			// each shown once, then dropped
		public HashSet<string> Invited = new HashSet<string>();			// phone numbers / Facebook ids
		public string Phone, SmsCode;		// SmsCode: the code the SMS "sent" to Phone
		public bool PhoneConfirmed, FacebookRewardClaimed, SpecialPack, SpecialPackReceived, PaymentLocked;	// PaymentLocked: card payment off at login
		public int PaymentRewardState, ReceiveGoldCount, ContactCount, ChestsOpened, SystemMailChecks;	// SystemMailChecks: GET_SYSTEM_MAIL_LIST asked
		public DateTime Day, SpecialPackEnd;
		public HashSet<string> ClaimedEvents = new HashSet<string>();
		public int[][] Counters = { new int[13], new int[13], new int[13] };	// race, day, event period
		public HashSet<string> OldTokens = new HashSet<string>();
		public int InviteCount { get { return Invited.Count; } }
		public int Item(string name) { int n; return Items.TryGetValue(name, out n) ? n : 0; }
	}

	public class Mail
	{
		public string Mid, Title = "", Content = "", Item;	// Item: the item an item gift carries
		public int Type, Quantity;		// Type: 0 MT_MSG, 1 MT_TURN_GIFT, 2 MT_ITEM_GIFT
	}

	public class ShopItem
	{
		public int Id, Gold, Coin, Sell, Turns;
		public string Name, Kind, DisplayName = "", Description = "", ImageLink = "";	// Kind: item turns chest car part tuning
		public string[] Contents;		// chest: "name*count", one per opening in turn
	}

	public class Card
	{
		public string Serial, Pincode;
		public int Vendor;
		public bool Special, Paid;
		public Player Owner;
	}

	class Refused : Exception
	{
		public int Code;
		public Refused(int code, string mgs) : base(mgs) { Code = code; }
	}

	public string Url { get; private set; }
	public readonly List<Player> Players = new List<Player>();
	public readonly Dictionary<string, ShopItem> Shop = new Dictionary<string, ShopItem>();
	public readonly List<Card> Cards = new List<Card>();
	public readonly object Lock = new object();		// held while a request is answered
	public string EventCar = Environment.GetEnvironmentVariable("XEDIEN_EVENT_CAR") ?? "";	// the traffic type (XeDich.LoaiXeDich number) or "any" carrying the event chest; "" none
	public double GoldRate = double.Parse(Environment.GetEnvironmentVariable("XEDIEN_GOLD_RATE") ?? "1", System.Globalization.CultureInfo.InvariantCulture);	// the race's coins are multiplied by it
	public string EventChest = Environment.GetEnvironmentVariable("XEDIEN_EVENT_CHEST") ?? "Event_Car_Chest";	// put into the inventory for hitting the event car
	public string News = Environment.GetEnvironmentVariable("XEDIEN_NEWS") ?? "";		// each new player's LoginMsg
	public string Gift = Environment.GetEnvironmentVariable("XEDIEN_GIFT");			// "name*count" mailed to each new player; null none

	HttpListener m_Listener;
	Thread m_Thread;
	TimeSpan m_TimeOffset;
	int m_NextShopId = 1, m_NextUid = 1, m_NextMid = 1;
	readonly AESHelper m_aes = new AESHelper();
	readonly Random m_Random = new Random();
	static readonly JsonSerializerOptions JSON_OPTIONS = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

	public static void Main(string[] args)
	{
		GameServer server = Start(args.Length > 0 ? int.Parse(args[0]) : 0);
		if (args.Length > 1)
			server.EventCar = args[1];
		if (args.Length > 2)
			server.GoldRate = double.Parse(args[2], System.Globalization.CultureInfo.InvariantCulture);
		Console.WriteLine(server.Url);
		Thread.Sleep(Timeout.Infinite);
	}

	/// <summary>Starts listening on 127.0.0.1 (port 0 = a free port); shop.txt is read from beside the program.</summary>
	public static GameServer Start(int port = 0)
	{
		GameServer server = new GameServer();
		server.LoadShop(Path.Combine(Path.GetDirectoryName(typeof(GameServer).Assembly.Location), "shop.txt"));
		for (int attempt = 0; ; attempt++)
		{
			int p = port != 0 ? port : FreePort();
			server.m_Listener = new HttpListener();
			server.m_Listener.Prefixes.Add("http://127.0.0.1:" + p + "/");
			try
			{
				server.m_Listener.Start();
				server.Url = "http://127.0.0.1:" + p + "/";
				break;
			}
			catch (HttpListenerException)
			{
				if (port != 0 || attempt >= 5)
					throw;
			}
		}
		server.m_Thread = new Thread(server.Listen) { IsBackground = true, Name = "GameServer" };
		server.m_Thread.Start();
		return server;
	}

	public void Stop()
	{
		try { m_Listener.Stop(); m_Listener.Close(); } catch (Exception) { }
	}

	/// <summary>The player whose display name, account, Facebook id or uid is this.</summary>
	public Player FindPlayer(string name)
	{
		lock (Lock)
			return Players.FirstOrDefault(p => p.DisplayName == name) ?? Players.FirstOrDefault(p => p.Account == name || p.FacebookId == name || p.Uid == name);
	}

	/// <summary>Adds an account player, as REGISTER_JALMEDEX_ACCOUNT and SET_DISPLAY_NAME would.</summary>
	public Player AddPlayer(string account, string password, string displayName = "")
	{
		lock (Lock)
		{
			Player p = NewPlayer();
			p.Account = account;
			p.Password = password;
			p.DisplayName = displayName ?? "";
			return p;
		}
	}

	public void MakeFriends(Player a, Player b)
	{
		lock (Lock)
		{
			a.Friends.Add(b.Uid);
			b.Friends.Add(a.Uid);
		}
	}

	/// <summary>
	/// A test's own call: marks a submitted card paid. Its owner gets the coin and a system mail;
	/// the first paid card makes the first-payment reward claimable, a special card the special pack.
	/// </summary>
	public bool PayCard(string serial, int coin)
	{
		lock (Lock)
		{
			Card card = Cards.FirstOrDefault(c => c.Serial == serial && !c.Paid);
			if (card == null)
				return false;
			card.Paid = true;
			Player p = card.Owner;
			p.Coin += coin;
			if (p.PaymentRewardState == 0)
				p.PaymentRewardState = 1;
			if (card.Special)
			{
				p.SpecialPack = true;
				p.SpecialPackEnd = Now.Date.AddDays(30);
			}
			p.SystemMails.Add("Nạp thẻ thành công: bạn nhận được " + coin + " Cúp.");
			return true;
		}
	}

	/// <summary>Moves the server's clock (turn regeneration, daily counters, send-turn waits).</summary>
	public void AdvanceTime(TimeSpan time)
	{
		lock (Lock)
			m_TimeOffset += time;
	}

	public DateTime Now { get { return DateTime.Now + m_TimeOffset; } }

	static int FreePort()
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	void Listen()
	{
		while (m_Listener.IsListening)
		{
			HttpListenerContext ctx;
			try
			{
				ctx = m_Listener.GetContext();
			}
			catch (Exception)
			{
				return;
			}
			try
			{
				string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
				byte[] reply = Encoding.UTF8.GetBytes(ctx.Request.HttpMethod == "GET" ? Graph(ctx.Request.Url.AbsolutePath, ctx.Request.QueryString["access_token"])
					: m_aes.Encrypt(Answer(ctx.Request.QueryString["id"], FormValue(body, "value"))));
				ctx.Response.ContentType = "text/plain";
				ctx.Response.ContentLength64 = reply.Length;
				ctx.Response.OutputStream.Write(reply, 0, reply.Length);
				ctx.Response.Close();
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("GameServer: " + e);
				try { ctx.Response.Abort(); } catch (Exception) { }
			}
		}
	}

	static string FormValue(string body, string name)
	{
		foreach (string pair in body.Split('&'))
		{
			int eq = pair.IndexOf('=');
			if (eq > 0 && WebUtility.UrlDecode(pair.Substring(0, eq)) == name)
				return WebUtility.UrlDecode(pair.Substring(eq + 1)).Replace(' ', '+');	// Base64 has no spaces
		}
		return null;
	}

	/// <summary>The reply JSON to one request: the message id and the encrypted "value".</summary>
	string Answer(string id, string value)
	{
		JsonObject reply;
		try
		{
			int messageId;
			if (id == null || !int.TryParse(id, out messageId))
				throw new Refused(3, "Thiếu mã yêu cầu (id).");
			string text = value == null ? "" : m_aes.Decrypt(value).Trim();
			JsonObject request = null;
			try { request = JsonNode.Parse(text) as JsonObject; } catch (JsonException) { }
			if (request == null)
				throw new Refused(3, "Yêu cầu không đọc được.");
			lock (Lock)
				reply = Dispatch(messageId, request);
		}
		catch (Refused r)
		{
			reply = new JsonObject { ["errorCode"] = r.Code, ["mgs"] = r.Message };
		}
		catch (Exception e)
		{
			Console.Error.WriteLine("GameServer: " + e);
			reply = new JsonObject { ["errorCode"] = 3, ["mgs"] = "Lỗi máy chủ: " + e.Message };
		}
		return reply.ToJsonString(JSON_OPTIONS);
	}

	// ---------------------------------------------------------------- the shop catalogue

	void LoadShop(string path)
	{
		Dictionary<string, int[]> tuning = new Dictionary<string, int[]>();
		List<string[]> cars = new List<string[]>();
		foreach (string raw in File.ReadAllLines(path))
		{
			string line = raw.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
				continue;
			string[] c = line.Split('|').Select(s => s.Trim()).ToArray();
			switch (c[0])
			{
				case "item": AddShopItem(c[1], "item", int.Parse(c[2]), int.Parse(c[3]), int.Parse(c[4]), c[5], c.Length > 6 ? c[6] : ""); break;
				case "turns": AddShopItem(c[1], "turns", int.Parse(c[2]), int.Parse(c[3]), 0, c[1], "").Turns = int.Parse(c[4]); break;
				case "chest": AddShopItem(c[1], "chest", int.Parse(c[2]), int.Parse(c[3]), 0, c[4], c[5]).Contents = c[6].Split(',').Select(s => s.Trim()).ToArray(); break;
				case "car": cars.Add(c); break;
				case "tuning": tuning[c[1]] = c[2].Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray(); break;
				default: throw new InvalidDataException(path + ": " + line);
			}
		}
		foreach (string[] c in cars)
		{
			int parts = int.Parse(c[3]), partGold = int.Parse(c[4]), partCoin = int.Parse(c[5]);
			for (int k = Array.IndexOf(CLASSES, c[2]); k >= 0; k--)
			{
				string car = c[1] + "_" + CLASSES[k];
				AddShopItem(car, "car", parts, 0, 0, car, "");
				AddShopItem(car + "_Part", "part", partGold, partCoin, partGold / 2, car + " (mảnh)", "");
				foreach (string stat in new[] { "acc", "spd", "oil" })
					for (int level = 1; level <= 9; level++)
						AddShopItem(car + "_" + stat + "_" + level, "tuning", tuning[CLASSES[k]][level - 1], 0, 0, "", "");
			}
		}
	}

	ShopItem AddShopItem(string name, string kind, int gold, int coin, int sell, string displayName, string description)
	{
		ShopItem item;
		if (!Shop.TryGetValue(name, out item))
			Shop[name] = item = new ShopItem { Id = m_NextShopId++, Name = name };
		item.Kind = kind;
		item.Gold = gold;
		item.Coin = coin;
		item.Sell = sell;
		item.DisplayName = displayName;
		item.Description = description;
		return item;
	}
}
