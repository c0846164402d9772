// Stand-in for the game's server: one reply per EGHttpConfig.HTTP_MESSAGE_ID, each computed from the
// request (keys as the game's request builders write them) and the state kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

public partial class GameServer
{
	// Event counters (GET_CUSTOM_EVENT keys), in ConditionID order: index = TieuChi.
	static readonly string[] COUNTERS = { "sovongdua", "vangthuthap", "diemtheoluot", "vatphamsd", "tieuxu", "tieuvang",
		"mohop", "muanv", "suutapxe", "moiban", "tangluot", "sharefacebook", "phakyluc" };
	const int TURN_USED = 0, GOLD_COLLECTED = 1, SCORE = 2, ITEM_USED = 3, COIN_USED = 4, GOLD_USED = 5, CHEST_USED = 6,
		UNLOCK_CHARACTER = 7, UNLOCK_CAR = 8, INVITE_SENT = 9, TURN_SENT = 10, SHARE_FACEBOOK = 11, HIGHSCORE = 12;
	const int RACE = 0, DAY = 1, PERIOD = 2;	// MocThoiGian

	class GameEvent
	{
		public string Id, Name, Story, Condition, Reward;
		public int Criterion, Frame, Target, Gold, Coin;
	}

	static readonly GameEvent[] EVENTS =
	{
		new GameEvent { Id = "1", Name = "Đua xe mỗi ngày", Story = "Đua 3 lượt trong một ngày để nhận 500 vàng.", Condition = "Đua 3 lượt trong ngày",
			Reward = "500 vàng", Criterion = TURN_USED, Frame = DAY, Target = 3, Gold = 500 },
		new GameEvent { Id = "2", Name = "Tay đua cừ khôi", Story = "Đạt 5000 điểm trong một lượt đua để nhận 5 Cúp.", Condition = "5000 điểm trong một lượt",
			Reward = "5 Cúp", Criterion = SCORE, Frame = RACE, Target = 5000, Coin = 5 },
	};

	const int LOGIN_GIFT_GOLD = 100, RECEIVE_GOLD = 500, SPECIAL_PACK_COIN = 80, FIRST_PAYMENT_GOLD = 10000,
		PHONE_REWARD_GOLD = 1000, FACEBOOK_REWARD_COIN = 200;
	// one of each, as the events list says: "Xe khủng 2: loại C", "Bộ phụ kiện B", 10.000 gold
	static readonly string[] FIRST_PAYMENT_ITEMS = { "MonsterTruck2_C", "car_body_B", "car_tire_B", "car_engine_B", "car_chassis_B" };
	readonly DateTime m_Started = DateTime.Now.Date;

	JsonObject Dispatch(int id, JsonObject q)
	{
		switch (id)
		{
			case 0: return Login(q);
			case 1: return LoginFacebook(q);
			case 14: return Register(q);
			case 25: return Ok("version", VERSION);		// GET_VERSION
			case 1000: return AddItemToShop(q);		// the admin screen (DatabaseScreen) needs no session
			case 1001: Shop.Clear(); return Ok();
		}
		Player p = Session(q);
		switch (id)
		{
			case 2: return UserInfo(p);
			case 3: case 38: return EventInfo(p);
			case 4: return Ok("Shop", ShopArray());
			case 5: return Payment(p, q);
			case 6: return FinishGame(p, q);
			case 7: return BuyItem(p, q);
			case 8: return StartGame(p);
			case 9: return UseItem(p, q);
			case 10: return Ok("friends", new JsonArray(p.Friends.Select(FindUid).Where(f => f != null).Select(f => FriendEntry(p, f)).ToArray()));
			case 11: return SendTurn(p, q);
			case 12: return Ok("mails", new JsonArray(p.Mailbox.Select(m => (JsonNode)new JsonObject { ["mid"] = m.Mid, ["type"] = m.Type.ToString(), ["title"] = m.Title, ["content"] = m.Content }).ToArray()));
			case 13: return UseMail(p, q);
			case 15: p.CustomInfo = Str(q, "custom_info") ?? ""; return Ok("custom_info", p.CustomInfo);
			case 16: return SendPlayGameInvite(p, q);
			case 17: return Ok("players", WorldList(p, Players.Where(x => x.DisplayName != "").OrderByDescending(x => x.Highscore).Take(20), true));
			case 18: return SystemMails(p);
			case 19: return SendMyPhoneNum(p, q);
			case 20: return SendConfirmPhoneNumCode(p, q);
			case 21: p.ContactCount = (q["contacts"] as JsonArray)?.Count ?? 0; return Ok("total_contacts", p.ContactCount.ToString());
			case 22: return SetDisplayName(p, q);
			case 23: return SearchByDisplayName(p, q);
			case 24: return InviteFriend(p, q);
			case 27: return PushFacebookFriend(p, q);
			case 29: return ReceiveGold(p);
			case 30: return ReceiveSpecialPack(p);
			case 31: return OpenBox(p, q, true);
			case 32: return UpgradeCar(p, q);
			case 33: return UnlockCar(p, q);
			case 34: return SellItem(p, q);
			case 35: return FirstPayment(p);
			case 36: return Money(Items(Ok(), p, p.Items.Keys), p);
			case 39: return ClaimEventReward(p, q);
			case 40: return ClaimFacebookReward(p);
			case 41: return OpenBox(p, q, false);
			case 109: Count(p, SHARE_FACEBOOK, 1); return Ok();
			// Every IAP_VALIDATE request is refused in this stub, so no store purchase is ever
			// credited. A server that validates store receipts would credit the purchase once its
			// receipt checks out.
			case 2500: throw new Refused(3, "Giao dịch chưa được thanh toán.");	// IAP_VALIDATE: purchases stay unpaid
		}
		throw new Refused(3, "Yêu cầu không được hỗ trợ: " + id);
	}

	// ---------------------------------------------------------------- sessions

	Player Session(JsonObject q)
	{
		string uid = Str(q, "uid"), token = Str(q, "token");
		Player p = FindUid(uid);
		if (p == null || token == null || p.Token != token)
		{
			if (p != null && token != null && p.OldTokens.Contains(token))
				throw new Refused(100, "Tài khoản đã đăng nhập ở nơi khác.");
			throw new Refused(0, "Phiên đăng nhập đã hết hạn.");
		}
		NewDay(p);
		Regen(p);
		return p;
	}

	Player FindUid(string uid)
	{
		return uid == null ? null : Players.FirstOrDefault(x => x.Uid == uid);
	}

	Player NewPlayer()
	{
		Player p = new Player { Uid = (10000 + m_NextUid++).ToString(), TurnTime = Now, LoginMsg = News };
		Players.Add(p);
		if (!string.IsNullOrEmpty(Gift))	// the operator's gift: Gold, Coin, Turn or an item, as QuaTangDV names it
		{
			string[] g = Gift.Split('*');
			p.Mailbox.Add(new Mail { Mid = (m_NextMid++).ToString(), Type = 2, Title = "Ban quản trị", Content = g[0], Item = g[0], Quantity = g.Length > 1 ? int.Parse(g[1]) : 1 });
		}
		return p;
	}

	// The key the client keeps a friend under (FriendInfo.m_jalmedexAccount).
	static string Key(Player f)
	{
		return f.Account ?? f.FacebookId ?? f.Uid;
	}

	// A new day: daily counters and claims start again; a new week resets the highscore.
	bool NewDay(Player p)
	{
		DateTime today = Now.Date;
		if (p.Day == today)
			return false;
		if (p.Day != default(DateTime) && WeekStart(p.Day) != WeekStart(today))
			p.Highscore = 0;
		p.Day = today;
		p.Counters[DAY] = new int[13];
		p.ReceiveGoldCount = 0;
		p.SpecialPackReceived = false;
		if (p.SpecialPack && today >= p.SpecialPackEnd)
			p.SpecialPack = false;
		return true;
	}

	static DateTime WeekStart(DateTime day)
	{
		return day.Date.AddDays(-(((int)day.DayOfWeek + 6) % 7));
	}

	// One turn comes back every TURN_SECS while the player has fewer than MAX_TURN.
	void Regen(Player p)
	{
		if (p.Turn >= MAX_TURN)
		{
			p.TurnTime = Now;
			return;
		}
		int n = (int)((Now - p.TurnTime).TotalSeconds / TURN_SECS);
		if (n > 0)
		{
			p.Turn = Math.Min(MAX_TURN, p.Turn + n);
			p.TurnTime = p.Turn >= MAX_TURN ? Now : p.TurnTime.AddSeconds(n * TURN_SECS);
		}
	}

	JsonObject LoginReply(Player p, bool gift)
	{
		if (p.Token != null)
			p.OldTokens.Add(p.Token);
		p.Token = Guid.NewGuid().ToString("N");
		JsonObject giftObj = new JsonObject();
		if (gift)
		{
			p.Gold += LOGIN_GIFT_GOLD;
			giftObj["gold"] = LOGIN_GIFT_GOLD.ToString();
		}
		JsonObject r = Ok();
		r["token"] = p.Token;
		r["uid"] = p.Uid;
		r["display_name"] = p.DisplayName;
		r["version"] = VERSION;
		r["payment_enable"] = p.PaymentLocked ? 1 : 0;	// 1 turns card payment off on the client
		r["payment_rate"] = 0.1;
		r["receive_facebook"] = p.FacebookRewardClaimed ? "1" : "0";
		r["device_id"] = p.DeviceId ?? "0";
		r["total_contacts"] = p.ContactCount.ToString();
		r["gift"] = giftObj;
		return r;
	}

	// LOGIN_FACEBOOK (1): a guest ("0") is found by the device id the game stored; a Facebook
	// player by his Facebook id, or the guest of this device takes that Facebook id.
	JsonObject LoginFacebook(JsonObject q)
	{
		string device = Str(q, "device_id"), facebook = Str(q, "facebook_id");
		bool guest = string.IsNullOrEmpty(facebook) || facebook == "0";
		if (device == "0" || device == "")
			device = null;
		Player p = guest ? null : Players.FirstOrDefault(x => x.FacebookId == facebook);
		if (p == null && device != null)
		{
			p = Players.FirstOrDefault(x => x.DeviceId == device);
			if (p != null && !guest && p.FacebookId != null)
				p = null;
		}
		if (p == null)
		{
			p = NewPlayer();
			p.DeviceId = device ?? "device-" + Guid.NewGuid().ToString("N");
			if (guest)
				p.DisplayName = "Khách" + p.Uid;	// a guest plays at once; account players choose a name
		}
		if (!guest && p.FacebookId == null)
			p.FacebookId = facebook;
		if (p.DeviceId == null)
			p.DeviceId = device ?? "device-" + Guid.NewGuid().ToString("N");
		bool gift = p.Day != default(DateTime) && p.Day != Now.Date;
		NewDay(p);
		Regen(p);
		return LoginReply(p, gift);
	}

	// LOGIN (0): account login.
	JsonObject Login(JsonObject q)
	{
		string account = Str(q, "account"), password = Str(q, "password");
		Player p = account == null ? null : Players.FirstOrDefault(x => x.Account == account);
		if (p == null || p.Password != password)
			throw new Refused(2, "Sai tài khoản hoặc mật khẩu.");
		bool gift = p.Day != default(DateTime) && p.Day != Now.Date;
		NewDay(p);
		Regen(p);
		return LoginReply(p, gift);
	}

	// REGISTER_JALMEDEX_ACCOUNT (14)
	JsonObject Register(JsonObject q)
	{
		string account = (Str(q, "account") ?? "").Trim(), password = Str(q, "password") ?? "";
		if (account.Length == 0 || password.Length < 4)
			throw new Refused(3, "Tài khoản hoặc mật khẩu không hợp lệ.");
		if (Players.Any(x => x.Account == account))
			throw new Refused(3, "Tài khoản đã có người dùng.");
		Player p = NewPlayer();
		p.Account = account;
		p.Password = password;
		p.Phone = Str(q, "phone");
		return Ok();
	}

	// ---------------------------------------------------------------- player

	JsonObject UserInfo(Player p)
	{
		JsonObject r = Money(Ok(), p);
		r["uid"] = p.Uid;
		r["display_name"] = p.DisplayName;
		r["custom_info"] = p.CustomInfo;
		r["highscore"] = p.Highscore.ToString();
		r["turn_receive_sec_left"] = (p.Turn < MAX_TURN ? (int)(Now - p.TurnTime).TotalSeconds : 0).ToString();
		r["highscore_reset_hours_left"] = ((int)Math.Ceiling((WeekStart(Now).AddDays(7) - Now).TotalHours)).ToString();
		r["total_invite"] = p.InviteCount.ToString();
		r["payment_reward_state"] = p.PaymentRewardState.ToString();
		r["receive_gold_count"] = p.ReceiveGoldCount.ToString();
		r["special_pack_enable"] = p.SpecialPack ? "1" : "0";
		r["special_pack_time"] = (p.SpecialPack ? (int)(p.SpecialPackEnd - Now.Date).TotalDays : 0).ToString();
		r["receive_special_pack"] = p.SpecialPackReceived ? "1" : "0";
		r["gold_rate"] = GoldRate;
		r["login_msg"] = p.LoginMsg;
		r["event_car"] = EventCar;
		r["Shop"] = ShopArray();
		return Items(r, p, p.Items.Where(i => i.Value > 0).Select(i => i.Key));
	}

	// SET_DISPLAY_NAME (22)
	JsonObject SetDisplayName(Player p, JsonObject q)
	{
		string name = (Str(q, "display_name") ?? "").Trim();
		if (name.Length == 0 || name.Length > 20)
			throw new Refused(3, "Tên không hợp lệ.");
		if (Players.Any(x => x != p && x.DisplayName == name))
			throw new Refused(3, "Tên này đã có người dùng.");
		p.DisplayName = name;
		return Ok("display_name", name);
	}

	// PAYMENT (5): the card is kept unpaid; a test's PayCard credits it (as system mail).
	JsonObject Payment(Player p, JsonObject q)
	{
		string serial = Str(q, "serial"), pincode = Str(q, "pincode");
		int vendor = Int(q, "vendor");
		// The card's serial and pincode are checked only for presence and reuse here, never with
		// the card's vendor. A real card top-up checks the card with the vendor before crediting
		// it.
		if (string.IsNullOrEmpty(serial) || string.IsNullOrEmpty(pincode) || vendor < 1 || vendor > 5)
			throw new Refused(3, "Thông tin thẻ không hợp lệ.");
		if (Cards.Any(c => c.Serial == serial))
			throw new Refused(3, "Thẻ này đã được nạp.");
		Cards.Add(new Card { Serial = serial, Pincode = pincode, Vendor = vendor, Special = Str(q, "type") == "1", Owner = p });
		return Ok();
	}

	JsonObject StartGame(Player p)
	{
		if (p.Turn <= 0)
			throw new Refused(3, "Bạn đã hết lượt chơi.");
		p.Turn--;
		p.Counters[RACE] = new int[13];
		Count(p, TURN_USED, 1);
		JsonObject r = Money(Ok(), p);
		r["event_car"] = EventCar;
		r["gold_rate"] = GoldRate;
		return r;
	}

	// FINISH_GAME (6): the race's gold is added, the best score kept, the items used taken, the event chest given.
	JsonObject FinishGame(Player p, JsonObject q)
	{
		int gold = Int(q, "coin"), score = Int(q, "score");
		if (gold < 0 || score < 0)
			throw new Refused(3, "Kết quả không hợp lệ.");
		List<string> used = Names(q, "items");
		p.Gold += gold;
		Count(p, GOLD_COLLECTED, gold);
		Count(p, SCORE, score);
		foreach (string name in used)
			if (p.Item(name) > 0)
			{
				p.Items[name]--;
				Count(p, ITEM_USED, 1);
			}
		if (Str(q, "chest") == "true" && EventCar != "")	// the event car's chest, taken in the race
		{
			p.Items[EventChest] = p.Item(EventChest) + 1;
			used.Add(EventChest);
		}
		if (score > p.Highscore)
		{
			p.Highscore = score;
			Count(p, HIGHSCORE, 1);
		}
		JsonObject r = Money(Items(Ok(), p, used.Distinct()), p);
		r["highscore"] = p.Highscore.ToString();
		return r;
	}

	JsonObject UseItem(Player p, JsonObject q)
	{
		List<string> used = Names(q, "items");
		foreach (IGrouping<string, string> g in used.GroupBy(n => n))
			if (p.Item(g.Key) < g.Count())
				throw new Refused(3, "Không đủ vật phẩm: " + g.Key);
		foreach (string name in used)
			p.Items[name]--;
		Count(p, ITEM_USED, used.Count);
		return Items(Ok(), p, used.Distinct());
	}

	// ---------------------------------------------------------------- shop

	JsonObject BuyItem(Player p, JsonObject q)
	{
		int shopId = Int(q, "shop_id"), quantity = Int(q, "quantity");
		ShopItem s = Shop.Values.FirstOrDefault(x => x.Id == shopId);
		if (s == null)
			throw new Refused(3, "Không có món hàng này.");
		if (quantity < 1 || quantity > 99)
			throw new Refused(3, "Số lượng không hợp lệ.");
		if (s.Kind == "car")
			throw new Refused(3, "Xe được ghép từ mảnh.");
		if (s.Gold <= 0 && s.Coin <= 0)
			throw new Refused(3, "Món này không bán.");
		bool single = s.Kind == "tuning" || s.Name.StartsWith("Driver");
		if (single && (p.Item(s.Name) > 0 || quantity > 1))
			throw new Refused(3, "Bạn đã có món này.");
		if (s.Kind == "tuning")
		{
			// <car>_<class>_<stat>_<level>: the car of that class and the level below are needed.
			string[] k = s.Name.Split('_');
			string car = string.Join("_", k, 0, k.Length - 2);
			int level = int.Parse(k[k.Length - 1]);
			if (p.Item(car) < 1 || (level > 1 && p.Item(string.Join("_", k, 0, k.Length - 1) + "_" + (level - 1)) < 1))
				throw new Refused(3, "Chưa nâng cấp được mức này.");
		}
		Pay(p, s, quantity);
		JsonObject r = Ok();
		List<string> changed = new List<string> { s.Name };
		if (s.Kind == "turns")
		{
			p.Turn += s.Turns * quantity;
			changed.Clear();
		}
		else
		{
			p.Items[s.Name] = p.Item(s.Name) + quantity;
			if (s.Name.StartsWith("Driver"))
				Count(p, UNLOCK_CHARACTER, 1);
		}
		return Money(Items(r, p, changed.Distinct()), p);
	}

	void Pay(Player p, ShopItem s, int quantity)
	{
		if (s.Coin > 0)
		{
			if (p.Coin < s.Coin * quantity)
				throw new Refused(3, "Không đủ Cúp.");
			p.Coin -= s.Coin * quantity;
			Count(p, COIN_USED, s.Coin * quantity);
		}
		else
		{
			if (p.Gold < (long)s.Gold * quantity)
				throw new Refused(3, "Không đủ vàng.");
			p.Gold -= (long)s.Gold * quantity;
			Count(p, GOLD_USED, s.Gold * quantity);
		}
	}

	// One opening (ten for a Combo_ chest): the next entries of the chest's list, added to the inventory.
	List<KeyValuePair<string, int>> OpenChest(Player p, ShopItem chest)
	{
		List<KeyValuePair<string, int>> given = new List<KeyValuePair<string, int>>();
		int count = chest.Name.StartsWith("Combo_") ? 10 : 1;
		for (int i = 0; i < count && chest.Contents != null && chest.Contents.Length > 0; i++)
		{
			string[] entry = chest.Contents[p.ChestsOpened++ % chest.Contents.Length].Split('*');
			int n = entry.Length > 1 ? int.Parse(entry[1]) : 1;
			ShopItem car;
			int cut = entry[0].LastIndexOf('_');
			if (Shop.TryGetValue(entry[0], out car) && car.Kind == "car"
				&& CLASSES.Take(Array.IndexOf(CLASSES, entry[0].Substring(cut + 1)) + 1).Any(k => p.Item(entry[0].Substring(0, cut) + "_" + k) > 0))
				p.Items[entry[0] + "_Part"] = p.Item(entry[0] + "_Part") + car.Gold;	// a car of this class or above is owned: its parts
			else
				p.Items[entry[0]] = p.Item(entry[0]) + n;
			given.Add(new KeyValuePair<string, int>(entry[0], n));
		}
		Count(p, CHEST_USED, 1);
		return given;
	}

	// Lower-case "items" of the box and first-payment replies: the quantities given.
	static JsonArray Given(IEnumerable<KeyValuePair<string, int>> given)
	{
		return new JsonArray(given.Select(g => (JsonNode)new JsonObject { ["item_name"] = g.Key, ["quantity"] = g.Value.ToString() }).ToArray());
	}

	// OPEN_BOX (31) buys and opens a chest; USE_BOX (41) opens one the player owns.
	JsonObject OpenBox(Player p, JsonObject q, bool buy)
	{
		string box = Str(q, "box");
		ShopItem s;
		if (box == null || !Shop.TryGetValue(box, out s) || s.Kind != "chest")
			throw new Refused(3, "Không có rương này.");
		if (buy)
			Pay(p, s, 1);
		else if (p.Item(box) < 1)
			throw new Refused(3, "Bạn không có rương này.");
		else
			p.Items[box]--;
		JsonObject r = Ok();
		if (buy)
		{
			r["gold"] = p.Gold;
			r["coin"] = p.Coin;
		}
		r["items"] = Given(OpenChest(p, s));
		r["box"] = box;
		return r;
	}

	// UNLOCK_CAR (33): <car>_<class>_Part; the car's buy gold is the count of parts it takes.
	JsonObject UnlockCar(Player p, JsonObject q)
	{
		string part = Str(q, "part_name") ?? "";
		string car = part.EndsWith("_Part") ? part.Substring(0, part.Length - 5) : part;
		ShopItem s;
		if (!Shop.TryGetValue(car, out s) || s.Kind != "car" || s.Gold <= 0)
			throw new Refused(3, "Xe này không ghép được.");
		if (p.Item(car) > 0)
			throw new Refused(3, "Bạn đã có xe này.");
		if (p.Item(part) < s.Gold)
			throw new Refused(3, "Chưa đủ mảnh xe.");
		p.Items[part] -= s.Gold;
		p.Items[car] = 1;
		Count(p, UNLOCK_CAR, 1);
		return Ok("car_name", car);
	}

	// UPGRADE_CAR (32): <car>_<class> to the class above, taking one of each car_*_<new class> part.
	JsonObject UpgradeCar(Player p, JsonObject q)
	{
		string car = Str(q, "car_name") ?? "", target = Str(q, "class");
		int cut = car.LastIndexOf('_');
		if (cut < 0 || p.Item(car) < 1)
			throw new Refused(3, "Bạn chưa có xe này.");
		if (Array.IndexOf(CLASSES, target) < 0 || Array.IndexOf(CLASSES, target) != Array.IndexOf(CLASSES, car.Substring(cut + 1)) - 1)
			throw new Refused(3, "Hạng xe không hợp lệ.");
		string up = car.Substring(0, cut) + "_" + target;
		if (!Shop.ContainsKey(up))
			throw new Refused(3, "Xe này không nâng hạng được.");
		if (p.Item(up) > 0)
			throw new Refused(3, "Bạn đã có xe hạng này.");
		string[] parts = { "car_body_" + target, "car_tire_" + target, "car_engine_" + target, "car_chassis_" + target };
		if (parts.Any(x => p.Item(x) < 1))
			throw new Refused(3, "Thiếu linh kiện nâng hạng.");
		foreach (string x in parts)
			p.Items[x]--;
		p.Items[up] = 1;
		return Ok("car_name", up);
	}

	// SELL_ITEM (34): gu_id is the item name (GU_ID of the inventory).
	JsonObject SellItem(Player p, JsonObject q)
	{
		string name = Str(q, "gu_id");
		int quantity = Int(q, "quantity");
		ShopItem s;
		if (name == null || !Shop.TryGetValue(name, out s) || s.Sell <= 0)
			throw new Refused(3, "Món này không bán lại được.");
		if (quantity < 1 || p.Item(name) < quantity)
			throw new Refused(3, "Không đủ vật phẩm.");
		p.Items[name] -= quantity;
		p.Gold += (long)s.Sell * quantity;
		JsonObject r = Ok("item_name", name);
		r["quantity"] = p.Items[name];
		r["gold"] = p.Gold;
		return r;
	}

	JsonObject AddItemToShop(JsonObject q)
	{
		string name = (Str(q, "item_name") ?? "").Trim();
		if (name.Length == 0)
			throw new Refused(3, "Thiếu tên món hàng.");
		ShopItem old;
		string[] k = name.Split('_');
		string kind = Shop.TryGetValue(name, out old) ? old.Kind : name.EndsWith("_Part") ? "part"
			: k.Length > 3 && (k[k.Length - 2] == "acc" || k[k.Length - 2] == "spd" || k[k.Length - 2] == "oil") ? "tuning" : "item";
		int gold = Int(q, "gold");
		AddShopItem(name, kind, gold, Int(q, "coin"), kind == "tuning" ? 0 : gold / 2, old != null ? old.DisplayName : name, old != null ? old.Description : "");
		return Ok();
	}

	JsonArray ShopArray()
	{
		return new JsonArray(Shop.Values.Select(s => (JsonNode)new JsonObject
		{
			["shop_id"] = s.Id.ToString(), ["item_name"] = s.Name, ["display_name"] = s.DisplayName, ["description"] = s.Description,
			["image_link"] = s.ImageLink, ["buy_gold"] = s.Gold.ToString(), ["buy_coin"] = s.Coin.ToString(), ["sell_gold"] = s.Sell.ToString()
		}).ToArray());
	}

	// ---------------------------------------------------------------- gold, packs, rewards

	// RECEIVE_GOLD (29): free twice a day, then (claims - 1) * 2 coin, at most 12 a day.
	JsonObject ReceiveGold(Player p)
	{
		if (p.ReceiveGoldCount >= 12)
			throw new Refused(3, "Hôm nay bạn đã nhận đủ vàng.");
		int cost = Math.Max(0, p.ReceiveGoldCount - 1) * 2;
		if (p.Coin < cost)
			throw new Refused(3, "Không đủ Cúp.");
		p.Coin -= cost;
		Count(p, COIN_USED, cost);
		p.Gold += RECEIVE_GOLD;
		p.ReceiveGoldCount++;
		JsonObject r = Ok("coin", p.Coin.ToString());
		r["gold"] = RECEIVE_GOLD.ToString();
		r["lottery"] = p.ReceiveGoldCount.ToString();
		return r;
	}

	JsonObject ReceiveSpecialPack(Player p)
	{
		if (!p.SpecialPack)
			throw new Refused(3, "Bạn chưa có gói đặc biệt.");
		if (p.SpecialPackReceived)
			throw new Refused(3, "Hôm nay bạn đã nhận rồi.");
		p.SpecialPackReceived = true;
		p.Coin += SPECIAL_PACK_COIN;
		return Ok("coin", SPECIAL_PACK_COIN.ToString());
	}

	JsonObject FirstPayment(Player p)
	{
		if (p.PaymentRewardState != 1)
			throw new Refused(3, p.PaymentRewardState == 0 ? "Bạn chưa nạp thẻ lần nào." : "Bạn đã nhận phần thưởng này.");
		p.PaymentRewardState = 2;
		p.Gold += FIRST_PAYMENT_GOLD;
		foreach (string name in FIRST_PAYMENT_ITEMS)
			p.Items[name] = p.Item(name) + 1;
		JsonObject r = Ok("bonus_gold", FIRST_PAYMENT_GOLD.ToString());
		r["items"] = Given(FIRST_PAYMENT_ITEMS.Select(n => new KeyValuePair<string, int>(n, 1)));
		return r;
	}

	JsonObject ClaimFacebookReward(Player p)
	{
		if (p.FacebookId == null)
			throw new Refused(3, "Hãy kết nối Facebook trước.");
		if (p.FacebookRewardClaimed)
			throw new Refused(3, "Bạn đã nhận phần thưởng này.");
		p.FacebookRewardClaimed = true;
		p.Coin += FACEBOOK_REWARD_COIN;	// "200 cúp", as the events list says
		return Ok();
	}

	JsonObject SystemMails(Player p)
	{
		p.SystemMailChecks++;
		JsonObject r = Money(Ok(), p);
		r["mails"] = new JsonArray(p.SystemMails.Select(m => (JsonNode)new JsonObject { ["content"] = m }).ToArray());
		p.SystemMails.Clear();
		return r;
	}

	JsonObject SendMyPhoneNum(Player p, JsonObject q)
	{
		string phone = (Str(q, "phone") ?? "").Trim();
		if (phone.Length < 9 || phone.Length > 15 || !phone.TrimStart('+').All(char.IsDigit))
			throw new Refused(3, "Số điện thoại không hợp lệ.");
		if (Players.Any(x => x != p && x.Phone == phone && x.PhoneConfirmed))
			throw new Refused(3, "Số điện thoại đã được dùng.");
		p.Phone = phone;
		p.SmsCode = m_Random.Next(1000, 10000).ToString();
		Console.WriteLine("SMS to " + phone + ": " + p.SmsCode);	// the text message, as the phone receives it
		return Ok();
	}

	// SEND_CONFIRM_PHONE_NUM_CODE (20): the code the SMS carried; the first confirmation is rewarded.
	JsonObject SendConfirmPhoneNumCode(Player p, JsonObject q)
	{
		if (p.SmsCode == null)
			throw new Refused(3, "Bạn chưa gửi số điện thoại.");
		if (Str(q, "code") != p.SmsCode)
			throw new Refused(3, "Mã xác nhận không đúng.");
		p.SmsCode = null;
		if (!p.PhoneConfirmed)
			p.Gold += PHONE_REWARD_GOLD;
		p.PhoneConfirmed = true;
		return Money(Ok(), p);
	}

	// ---------------------------------------------------------------- friends, mail, ranking

	JsonObject FriendEntry(Player p, Player f)
	{
		DateTime sent;
		int secs = p.TurnSent.TryGetValue(f.Uid, out sent) ? (int)(Now - sent).TotalSeconds : 86400;
		return new JsonObject
		{
			["uid"] = f.Uid, ["display_name"] = f.DisplayName, ["jalmedex_account"] = Key(f), ["avatar_url"] = f.FacebookId ?? "",
			["score"] = f.Highscore.ToString(), ["custom_info"] = f.CustomInfo, ["send_turn_sec"] = secs.ToString()
		};
	}

	// SEND_TURN (11): one turn a day to each friend, into the friend's mailbox.
	JsonObject SendTurn(Player p, JsonObject q)
	{
		string uid = Str(q, "friend_uid"), key = Str(q, "friend_account");
		Player f = FindUid(uid) ?? Players.FirstOrDefault(x => key != null && Key(x) == key);
		if (f == null || !p.Friends.Contains(f.Uid))
			throw new Refused(3, "Người này không phải bạn của bạn.");
		DateTime sent;
		if (p.TurnSent.TryGetValue(f.Uid, out sent) && (Now - sent).TotalSeconds < 86400)
			throw new Refused(3, "Mỗi ngày chỉ tặng một lượt cho mỗi bạn.");
		f.Mailbox.Add(new Mail { Mid = (m_NextMid++).ToString(), Type = 1, Title = p.DisplayName });
		p.TurnSent[f.Uid] = Now;
		Count(p, TURN_SENT, 1);
		JsonObject r = Ok("jalmedex_account", Key(f));
		r["send_turn_sec"] = "0";
		return r;
	}

	JsonObject UseMail(Player p, JsonObject q)
	{
		JsonArray used = new JsonArray();
		List<string> changed = new List<string>();
		foreach (string mid in Names(q, "mids"))
		{
			Mail m = p.Mailbox.FirstOrDefault(x => x.Mid == mid);
			if (m == null)
				continue;
			if (m.Type == 1)
				p.Turn++;
			else if (m.Type == 2 && m.Item == "Gold")	// money gifts: the codes QuaTangDV.GetItemDisplayName names
				p.Gold += m.Quantity;
			else if (m.Type == 2 && m.Item == "Coin")
				p.Coin += m.Quantity;
			else if (m.Type == 2 && m.Item == "Turn")
				p.Turn += m.Quantity;
			else if (m.Type == 2 && m.Item != null)
			{
				p.Items[m.Item] = p.Item(m.Item) + m.Quantity;
				changed.Add(m.Item);
			}
			p.Mailbox.Remove(m);
			used.Add(new JsonObject { ["mid"] = mid });
		}
		JsonObject r = Money(Items(Ok(), p, changed.Distinct()), p);
		r["used"] = used;
		return r;
	}

	// SEND_PLAY_GAME_INVITE (16): each phone number or Facebook id counts once; 5, 10 and 20 are rewarded.
	JsonObject SendPlayGameInvite(Player p, JsonObject q)
	{
		string target = (Str(q, "target") ?? "").Trim();
		if (target.Length == 0)
			throw new Refused(3, "Thiếu người được mời.");
		if (!p.Invited.Add(target))
			throw new Refused(3, "Bạn đã mời người này rồi.");
		Count(p, INVITE_SENT, 1);
		if (p.InviteCount == 5)
			p.Gold += 1000;
		else if (p.InviteCount == 10)
			p.Coin += 10;
		else if (p.InviteCount == 20)
			p.Coin += 30;
		return Money(Ok("total_invite", p.InviteCount.ToString()), p);
	}

	JsonArray WorldList(Player me, IEnumerable<Player> list, bool withMe)
	{
		List<Player> ranked = Players.Where(x => x.DisplayName != "" || x == me).OrderByDescending(x => x.Highscore).ToList();	// the nameless are not listed
		List<Player> shown = list.ToList();
		if (withMe && !shown.Contains(me))
			shown.Add(me);
		return new JsonArray(shown.Select(x => (JsonNode)new JsonObject
		{
			["uid"] = x.Uid, ["display_name"] = x.DisplayName, ["jalmedex_account"] = Key(x), ["score"] = x.Highscore.ToString(),
			["rank"] = (ranked.IndexOf(x) + 1).ToString(), ["custom_info"] = x.CustomInfo, ["is_me"] = x == me ? "1" : "0"
		}).ToArray());
	}

	JsonObject SearchByDisplayName(Player p, JsonObject q)
	{
		string name = (Str(q, "display_name") ?? "").Trim();
		IEnumerable<Player> found = name.Length == 0 ? Enumerable.Empty<Player>()
			: Players.Where(x => x != p && x.DisplayName.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0).Take(20);
		return Ok("players", WorldList(p, found, false));
	}

	// INVITE_FRIEND (24): the player from the world list becomes a friend; he gets a message.
	JsonObject InviteFriend(Player p, JsonObject q)
	{
		Player f = FindUid(Str(q, "friend_uid"));
		if (f == null || f == p)
			throw new Refused(3, "Không tìm thấy người chơi.");
		if (p.Friends.Contains(f.Uid))
			throw new Refused(3, "Hai bạn đã là bạn bè.");
		p.Friends.Add(f.Uid);
		f.Friends.Add(p.Uid);
		f.Mailbox.Add(new Mail { Mid = (m_NextMid++).ToString(), Type = 0, Title = p.DisplayName, Content = "đã kết bạn với bạn." });
		return Ok();
	}

	// PUSH_FACEBOOK_FRIEND (27): players with these Facebook ids become friends.
	JsonObject PushFacebookFriend(Player p, JsonObject q)
	{
		foreach (JsonNode c in (q["contacts"] as JsonArray) ?? new JsonArray())
		{
			string id = c == null ? null : Str(c.AsObject(), "id");
			Player f = id == null ? null : Players.FirstOrDefault(x => x.FacebookId == id);
			if (f != null && f != p)
			{
				p.Friends.Add(f.Uid);
				f.Friends.Add(p.Uid);
			}
		}
		return Ok();
	}

	// ---------------------------------------------------------------- events

	void Count(Player p, int criterion, int n)
	{
		foreach (int[] frame in p.Counters)
			frame[criterion] += n;
	}

	JsonObject EventInfo(Player p)
	{
		JsonObject r = Ok();
		r["events"] = new JsonArray(EVENTS.Where(e => !p.ClaimedEvents.Contains(ClaimKey(e))).Select(e => (JsonNode)new JsonObject
		{
			["id"] = e.Id, ["name"] = e.Name, ["start"] = m_Started.ToString("dd/MM/yyyy"), ["end"] = m_Started.AddDays(30).ToString("dd/MM/yyyy"),
			["content"] = new JsonObject
			{
				["Mota"] = e.Story, ["DieuKien"] = e.Condition, ["TenPt"] = e.Reward,
				["TieuChi"] = e.Criterion, ["MocThoiGian"] = e.Frame, ["Dieukiendatthuong"] = e.Target
			}.ToJsonString(JSON_OPTIONS)
		}).ToArray());
		string[] frames = { "turn", "day", "days" };
		for (int f = 0; f < 3; f++)
		{
			JsonObject counters = new JsonObject();
			for (int i = 0; i < COUNTERS.Length; i++)
				counters[COUNTERS[i]] = p.Counters[f][i].ToString();
			r[frames[f]] = counters;
		}
		return r;
	}

	// A daily event can be claimed again the next day; a claimed event leaves the list until then.
	string ClaimKey(GameEvent e)
	{
		return e.Frame == DAY ? e.Id + "@" + Now.Date.ToString("yyyy-MM-dd") : e.Id;
	}

	JsonObject ClaimEventReward(Player p, JsonObject q)
	{
		string eid = Str(q, "eid");
		GameEvent e = EVENTS.FirstOrDefault(x => x.Id == eid);
		if (e == null)
			throw new Refused(3, "Không có sự kiện này.");
		string claim = ClaimKey(e);
		if (p.ClaimedEvents.Contains(claim))
			throw new Refused(3, "Bạn đã nhận phần thưởng này.");
		if (p.Counters[e.Frame][e.Criterion] < e.Target)
			throw new Refused(3, "Bạn chưa đạt điều kiện.");
		p.ClaimedEvents.Add(claim);
		p.Gold += e.Gold;
		p.Coin += e.Coin;
		return Ok();
	}

	// ---------------------------------------------------------------- JSON helpers

	static JsonObject Ok(string key = null, JsonNode value = null)
	{
		JsonObject r = new JsonObject { ["errorCode"] = 1 };
		if (key != null)
			r[key] = value;
		return r;
	}

	// MONEY: Gold, Coin, Turn as text of the new totals.
	static JsonObject Money(JsonObject r, Player p)
	{
		r["Gold"] = p.Gold.ToString();
		r["Coin"] = p.Coin.ToString();
		r["Turn"] = p.Turn.ToString();
		return r;
	}

	// ITEMS: the new counts of these items (0 = gone); GU_ID is the item name.
	static JsonObject Items(JsonObject r, Player p, IEnumerable<string> names)
	{
		r["Items"] = new JsonArray(names.Select(n => (JsonNode)new JsonObject { ["item_name"] = n, ["quantity"] = p.Item(n).ToString(), ["GU_ID"] = n }).ToArray());
		return r;
	}

	static string Str(JsonObject q, string key)
	{
		JsonNode n;
		if (!q.TryGetPropertyValue(key, out n) || n == null)
			return null;
		return n is JsonValue v && v.TryGetValue(out string s) ? s : n.ToJsonString();
	}

	static int Int(JsonObject q, string key)
	{
		int i;
		return int.TryParse(Str(q, key), out i) ? i : 0;
	}

	static List<string> Names(JsonObject q, string key)
	{
		return ((q[key] as JsonArray) ?? new JsonArray()).Select(n => n == null ? null : n is JsonValue v && v.TryGetValue(out string s) ? s : n.ToJsonString())
			.Where(s => !string.IsNullOrEmpty(s)).ToList();
	}
}
