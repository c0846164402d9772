/*
 * Pools the road items and spawns them from the player's total travelled distance. Start loads
 * each prefab from Resources by its LoaiVatPham name, creates fixed pools under this object and
 * deactivates them. Update checks NguoiChoi.instance.totalMoveLength against one threshold per
 * item kind. When a threshold is crossed, it reactivates pooled items through Init and pushes that
 * threshold forward. Barricades, oil spots and bombs start only at stages 4, 10 and 20. The Set
 * methods index the pools directly, so Start must have filled them first.
 */
using UnityEngine;

public class DoQuanLy : MonoBehaviour {
	
	// 코인 - 수평 방향에 3개
	DoCoSo[] coinList = new DoCoSo[12];
	
	// 특수 아이템 - 세로 방향에 1개
	DoCoSo[] specialItemList = new DoCoSo[10];
	
	// 가속도 아이템 - 수평 방향에 3개
	DoCoSo[] speedUpList = new DoCoSo[3];
	
	// 장애물 - 수평 방향에 5개
	DoCoSo[] barricadesList = new DoCoSo[5];

	// 폭탄 - 수평 방향에 5개
	DoCoSo[] bombList = new DoCoSo[5];
	
	MaHoaBool _firstNitro = new MaHoaBool();
	/// <summary>
	/// While false, gems get only the 0..29 band of the 0..99 roll instead of 0..59, and a roll
	/// outside that band gives Nitro unless the player has already used one.
	/// </summary>
	public bool firstNitro {get{return _firstNitro.Get(); } set{ _firstNitro.Set(value); } }
	
	float lastPoint;
	
	// 코인(+피자)의 다음 생성 지점 거리
	float nextGenerationCoinPoint = 450f / 12;
	// 아이템의 다음 생성 지점 거리
	float nextGenerationItemPoint = 1200 / 12;	
	// 가속도 아이템의 다음 생성 지점 거리
	float nextGenerationSpeedUpPoint = 8400 / 12;
	// 오일의 다음 생성 지점 체크용
	MaHoaFloat _nextGenerationOil = new MaHoaFloat(13020 / 12);
	/// <summary>
	/// The first oil station appears at distance 1085; each later one follows after min(1085 +
	/// OilAdded, 2435).
	/// </summary>
	float nextGenerationOil {
		get { return _nextGenerationOil.Get(); }
		set { _nextGenerationOil.Set(value); }
	}
	// 장애물의 다음 생성 지점 거리
	float nextGenerationBarricades = 0;
	// 오일 장판의 다음 생성 지점 거리
	float nextGenerationOilSpots = 0;
	// 폭탄의 다음 생성 지점 거리
	float nextGenerationBomb = 0;

	MaHoaFloat _oilAdded = new MaHoaFloat(150);
	/// <summary>
	/// Grows by 150 with each oil station, which widens the gap until the 2435 cap.
	/// </summary>
	float OilAdded { 
		get { return _oilAdded.Get(); }
		set { _oilAdded.Set(value); }
	}

	//Coin
	int coinStartIndex = 0;

	/// <summary>
	/// Distance of the last oil spawn, used as the zero point by GetNextOilLength.
	/// </summary>
	float prevOilPosition = 0;

	MaHoaInt _checkPoint = new MaHoaInt();
	/// <summary>
	/// Rises by 3000 with every oil spawn: 3000, 6000, 9000 and so on.
	/// </summary>
	public int checkPoint {
		get { return _checkPoint.Get(); }
		set { _checkPoint.Set(value); }
	}

	// 기름통
	DoCoSo oilItem;
	/// <summary>
	/// There is only one instance, so each SetOilSpots call moves the spot that may already be on
	/// the road.
	/// </summary>
	DoCoSo oilSpots;
	
	void Start () {
		// Coin
		string prefix = DoCoSo.LoaiVatPham.TienVang.ToString();
		GameObject res = Resources.Load("Prefabs/Item_" + prefix) as GameObject;
		GameObject src;
		for (int jj = 0; jj < coinList.Length; jj++) {
			src = Instantiate(res) as GameObject;
			coinList[jj] = src.GetComponentInChildren<DoCoSo>();
			CommonHelper.SetParent(src, this.gameObject);
			NGUITools.SetActive(src, false);
			coinList[jj].gameObject.name = "Coin" + jj;
		}
		
		// Special Item
		for (int ii = 0; ii < specialItemList.Length; ii++) {
			// Slot ii holds the prefab for ThuyTinh + ii, the same offset SetSpecialItem uses to
			// pick its slot.
			prefix = ((DoCoSo.LoaiVatPham.ThuyTinh) + ii).ToString();
			res = Resources.Load("Prefabs/Item_" + prefix) as GameObject;
			src = Instantiate(res) as GameObject;
			specialItemList[ii] = src.GetComponentInChildren<DoCoSo>();
			CommonHelper.SetParent(src, this.gameObject);
			NGUITools.SetActive(src, false);
		}
		// Oil Item
		prefix = (DoCoSo.LoaiVatPham.TramXang).ToString();
		res = Resources.Load("Prefabs/Item_" + prefix) as GameObject;
		src = Instantiate(res) as GameObject;
		oilItem = src.GetComponentInChildren<DoCoSo>();
		CommonHelper.SetParent(src, this.gameObject);
		NGUITools.SetActive(src, false);
		
		// Speed UP Item
		prefix = (DoCoSo.LoaiVatPham.TangToc).ToString();
		res = Resources.Load("Prefabs/Item_" + prefix) as GameObject;
		for (int ii = 0; ii < speedUpList.Length; ii++) {
			src = Instantiate(res) as GameObject;
			speedUpList[ii] = src.GetComponentInChildren<DoCoSo>();
			CommonHelper.SetParent(src, this.gameObject);
			NGUITools.SetActive(src, false);
		}
		
		// Barricades Item
		prefix = (DoCoSo.LoaiVatPham.ChanDuong).ToString();
		res = Resources.Load("Prefabs/Item_" + prefix) as GameObject;
		for (int ii = 0; ii < barricadesList.Length; ii++) {
			src = Instantiate(res) as GameObject;
			barricadesList[ii] = src.GetComponentInChildren<DoCoSo>();
			CommonHelper.SetParent(src, this.gameObject);
			NGUITools.SetActive(src, false);
			barricadesList[ii].gameObject.name = "Barricades" + ii;
		}
		
		// OilSpots
		prefix = (DoCoSo.LoaiVatPham.XangLoang).ToString();
		res = Resources.Load("Prefabs/Item_" + prefix) as GameObject;
		src = Instantiate(res) as GameObject;
		oilSpots = src.GetComponentInChildren<DoCoSo>();
		CommonHelper.SetParent(src, this.gameObject);
		NGUITools.SetActive(src, false);
		oilSpots.gameObject.name = "OilSpots";
		
		// Bomb
		prefix = (DoCoSo.LoaiVatPham.ThungBom).ToString();
		res = Resources.Load("Prefabs/Item_" + prefix) as GameObject;
		for (int ii = 0; ii < barricadesList.Length; ii++) {
			src = Instantiate(res) as GameObject;
			bombList[ii] = src.GetComponentInChildren<DoCoSo>();
			CommonHelper.SetParent(src, this.gameObject);
			NGUITools.SetActive(src, false);
			bombList[ii].gameObject.name = "Bomb" + ii;
		}
		
		Resources.UnloadUnusedAssets();
	}
	
	//============================================================

	void Update () {
		var player = NguoiChoi.instance;
		
		if(player.isPause || player.isTutorial) return;
		
		var totalMoveLength = player.totalMoveLength;
		
		// 코인 생성
		if(totalMoveLength >= nextGenerationCoinPoint) {
			// At most one row is placed per frame, and the threshold advances only 50, so a large
			// jump in distance is caught up over the following frames.
			SetCoin();
			nextGenerationCoinPoint += 50;
		}

		// 특수 아이템 생성
		if(totalMoveLength >= nextGenerationItemPoint) {
			SetSpecialItem(false);
			nextGenerationItemPoint += 300;
		}

		// 오일 생성
		if(totalMoveLength >= nextGenerationOil) {
			SetSpecialItem(true);
			prevOilPosition = nextGenerationOil;
			checkPoint = (checkPoint == 0)? 3000 : checkPoint + 3000;
			// Worked example: the first spawn at 1085 with OilAdded 150 gives a gap of 1235, so
			// the next spawn is at 2320. The gap then grows by 150 each time until it reaches the
			// 2435 cap on the ninth spawn.
			var interval = Mathf.Min(1085 + OilAdded, 2435);
			nextGenerationOil += interval;
			OilAdded += 150;
		}
		
		// 스피드 업 아이템 생성
		if(totalMoveLength >= nextGenerationSpeedUpPoint) {
			SetSpeedUpItem();
			nextGenerationSpeedUpPoint += 500;
		}
		
		if(player.stage >=4 && totalMoveLength >= nextGenerationBarricades) {
			SetBarricades();
			// The gap is measured from the current distance: 800 minus (stage - 4) * 10, clamped
			// to 0..400. Stage 14 gives 700, and stage 44 onward gives 400.
			nextGenerationBarricades = totalMoveLength + 800 - Mathf.Clamp((int)((player.stage - 4) * 10f), 0, 400);
		}
		
		if(player.stage >= 10 && totalMoveLength >= nextGenerationOilSpots) {
			SetOilSpots();
			// Below stage 12 the product is negative and clamps to 0, so the gap is 500. Stage 14
			// gives 400, and from stage 20 the gap is 100.
			nextGenerationOilSpots = totalMoveLength + 500 - Mathf.Clamp((int)((player.stage - 12) * 50f), 0, 400);
		}

		if(player.stage >= 20 && totalMoveLength >= nextGenerationBomb) {
			// Stage 20 gives (int)2.8 + 1 = 3 bombs, capped at 5, which matches the five pooled
			// bombs.
			var Bombcount = (int)((player.stage - 6) * 0.2f) + 1;
			Bombcount = Mathf.Clamp(Bombcount, 1, 5);
			// Lane index 0..4; SetBomb gets it minus 2 so the lanes are centred on zero.
			var targetLine = 	TaoSoNgauNhien.Range(0, 5);
			var checker = 0;
			
			for(int ii = 0; ii < Bombcount; ii++) {
				SetBomb(targetLine - 2, ii);
				
				// From an edge lane the next bomb steps inward to 1 or 3, and checker then adds 2
				// or -2 to each later random step of plus or minus 1. For example, from lane 1
				// with checker 2, the next bomb lands in lane 4 or lane 2.
				if(targetLine == 0) {
					targetLine = 1;
					checker = 2;
				}
				else if(targetLine == 4) {
					targetLine = 3;
					checker = -2;
				}
				else {
					// C#'s % keeps the sign, so 5 is added back to keep the lane in 0..4.
					targetLine = ((targetLine + (1 != TaoSoNgauNhien.Range(0, 2)? 1: -1) + checker) % 5 + 5) % 5;
				}
			}
			
			// Stage 20 gives 750 - 240 = 510; from stage 28 onward the gap stays at 350.
			nextGenerationBomb = totalMoveLength + 750 - Mathf.Clamp((int)((player.stage - 8) * 20f), 0, 400);
		}
	}

	/// <summary>
	/// Places three coins in one random lane at depths 65, 68.5 and 72. The start index alternates
	/// between 0 and 6, so each row reuses the slots of the row placed two calls earlier.
	/// </summary>
	void SetCoin () {
		var line = TaoSoNgauNhien.Range(0, 5) - 2;
		
		for (int ii = 0; ii < 3; ++ii) {
			var data = coinList[ii + coinStartIndex];

			NGUITools.SetActive(data.gameObject, true);
			data.Init(line, ii);
		}
		
		coinStartIndex = (coinStartIndex + 6) % coinList.Length;
	}
	
	/// <summary>
	/// Returns the item it placed. A forced oil station always goes to lane 0 at depth 65.
	/// </summary>
	DoCoSo SetSpecialItem (bool isForceOil) {

		DoCoSo data = null;

		if (isForceOil == true) {
			data = oilItem;
			NGUITools.SetActive(data.gameObject, true);
			data.Init(0, 0);	
		}
		else {
		
			// Worked example with prevRate 60 at stage 3: CucVang's threshold is 0, KimCuong's is
			// 3 and HongNgoc's is 12. Rolls 0..2 give KimCuong, 3..11 give HongNgoc, and 12..59
			// give ThuyTinh.
			var rand = TaoSoNgauNhien.Range(0, 100);
			var prevRate = (firstNitro == false)? (60 / 2) : (120 / 2);
			var newRate = 0;
			var type = DoCoSo.LoaiVatPham.KhienChan;
		
			//ThuyTinh
			if(rand < prevRate) {
				type = DoCoSo.LoaiVatPham.ThuyTinh;

				var stage = NguoiChoi.instance.stage;

				//I. CucVang
				newRate = (int)(stage * 0.3f);
				newRate = Mathf.Min(newRate, 5);
				if(rand < newRate) {
					type = DoCoSo.LoaiVatPham.CucVang;
				}
				else {
					//II. KimCuong
					newRate += (int)(stage * 1.0f);
					newRate = Mathf.Min(newRate, 15);
					if(rand < newRate) {
						type = DoCoSo.LoaiVatPham.KimCuong;
					}
					else {
						//III. HongNgoc
						newRate += (int)(stage * 3.0f);
						newRate = Mathf.Min(newRate, 30);
						if(rand < newRate) {
							type = DoCoSo.LoaiVatPham.HongNgoc;
						}
					}
				}
			}
			else if(firstNitro == false && NguoiChoi.instance.isUsedNitro == false) {
				type = DoCoSo.LoaiVatPham.Nitro;
			}
			else {
				//KhienChan
				newRate = prevRate + (18 / 2);
				if(rand < newRate) {
					type = DoCoSo.LoaiVatPham.NamCham;
				}
				else {
					//ThuyTinh
					var isAreadyItemEffect = NguoiChoi.instance.isAreadyItemEffect;
					if(rand < (174 / 2) && isAreadyItemEffect) {
						type = DoCoSo.LoaiVatPham.ThuyTinh;
					}
					else {
						newRate += (18 / 2);
						if(rand < newRate) {
							type = DoCoSo.LoaiVatPham.TangHinh;
						}
						else {
							//NITRO
							newRate += (18 / 2);
							if(rand < newRate) {
								type = DoCoSo.LoaiVatPham.Nitro;
							}
						}
					}
				}
			}
		
			// The enum offset from ThuyTinh matches the slot order Start built. PhongTo and ThuNho
			// are never selected here.
			data = specialItemList[type - DoCoSo.LoaiVatPham.ThuyTinh];
			NGUITools.SetActive(data.gameObject, true);
			data.Init(TaoSoNgauNhien.Range(0, 5) - 2, 0);
		}
		
		return data;
	}
	
	void SetSpeedUpItem () {
		
		// Start at lane 0 to fill -2, 0 and 2 with three items, or at lane 1 to fill -1 and 1,
		// after which the break at lane 5 stops the loop.
		var startLine = TaoSoNgauNhien.Range(0, 2);
		
		for (int ii = 0; ii < speedUpList.Length; ii++) {
			if(startLine >= 5) break;
			
			var data = speedUpList[ii];
			NGUITools.SetActive(data.gameObject, true);
			data.Init(startLine - 2, 0);
			
			startLine += 2;
		}
	}
	
	/// <summary>
	/// All five barricades share one lane, at depths 65 through 79 in steps of 3.5.
	/// </summary>
	void SetBarricades () {
		var line = TaoSoNgauNhien.Range(0, 5) - 2;
		
		for (int ii = 0; ii < barricadesList.Length; ii++) {
			var data = barricadesList[ii];
			NGUITools.SetActive(data.gameObject, true);
			data.Init(line, ii);
		}
	}
	
	void SetOilSpots () {
		var line = TaoSoNgauNhien.Range(0, 5) - 2;

		NGUITools.SetActive(oilSpots.gameObject, true);
		oilSpots.Init(line, 0);
	}
	
	/// <summary>
	/// idx picks both the pool slot and the depth, so bombs in one group are staggered 3.5 apart.
	/// </summary>
	void SetBomb(int line, int idx) {
		NGUITools.SetActive(bombList[idx].gameObject, true);
		bombList[idx].Init(line, idx);
	}

	public float GetNextOilLength() {
		// Progress from the last oil spawn toward the next one. For example, at distance 1700
		// between 1085 and 2320 this is 615 / 1235, about 0.5.
		return (NguoiChoi.instance.totalMoveLength - prevOilPosition) / (nextGenerationOil - prevOilPosition);
	}
}
