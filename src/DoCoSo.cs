/*
 * Items that travel toward the player along lanes, spinning as they come, and that drop out of
 * play once they pass behind. Awake caches the transform, the DuLieuCoBan child and the collider,
 * which Start and Update then use. Init places a pooled item and adds it to XeCoSo.carList. Update
 * moves it back each frame, and ClashProc handles the pickup. An item leaves carList and sets
 * isDestroy either when it is collected or when it passes z -5, so the manager can reuse it later
 * through Init.
 */
using UnityEngine;

public class DoCoSo : XeCoSo {

	// =========================================================

	public enum LoaiVatPham {
		/// <summary>
		/// DoQuanLy builds prefab paths from these names, and it indexes special items as offsets
		/// from ThuyTinh, so renaming or reordering these values changes which items load.
		/// </summary>
		TienVang = 0,
		TramXang,
		TangToc,
		ChanDuong,
		XangLoang,
		ThungBom,
		ThuyTinh,
		HongNgoc,
		KimCuong,
		CucVang,
		Nitro,
		NamCham,
		KhienChan,
		TangHinh,
		PhongTo,
		ThuNho
	};

	// =========================================================

	public DoCoSo.LoaiVatPham itemType;
	public GameObject auraEffectPrefab;
	public GameObject getEffectPrefab;

	/// <summary>
	/// Set when the item is collected or has passed behind the player, which stops Update; Init
	/// clears it again.
	/// </summary>
	[HideInInspector]public bool isDestroy = false;
	/// <summary>
	/// When false, the base Update leaves the item standing; Init sets it back to true.
	/// </summary>
	[HideInInspector]public bool isSelfMove = true;

	// =========================================================
		
	private ParticleSystem auraEffect;
	private ParticleSystem getEffect;
	
	// =========================================================

	protected void Awake() {
		mTrans = this.transform;
		baseData = GetComponentInChildren<DuLieuCoBan>();
		mCollider = GetComponentInChildren<Collider>();
	}

	protected void Start() {
		speed = defaultSpeed;

		baseData.model.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));

		// In low-graphic mode neither effect is created, so auraEffect and getEffect can stay
		// null; ClashProc checks getEffect for null.
		if(auraEffectPrefab != null && !NguoiChoi.instance.m_bApplyLowGraphic) {
			var go = Instantiate(auraEffectPrefab) as GameObject;
			auraEffect = go.GetComponent<ParticleSystem>();
			CommonHelper.SetParent(go, gameObject);
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			auraEffect.Play();
		}
		if(getEffectPrefab != null && !NguoiChoi.instance.m_bApplyLowGraphic) {
			var go = Instantiate(getEffectPrefab) as GameObject;
			getEffect = go.GetComponent<ParticleSystem>();
			CommonHelper.SetParent(go, gameObject);
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			// The pickup effect is attached but held stopped until ClashProc plays it.
			getEffect.Stop();
		}

		baseData.isExternalRotate = true;
	}
	
	protected void Update() {
		if(NguoiChoi.instance.isPause || NguoiChoi.instance.isTutorial) return;
		
		if (isDestroy) return;
		
		var deltaTime = Time.deltaTime;
		// Spins at 360 degrees per second around the vertical axis.
		baseData.transform.Rotate(Vector3.up, deltaTime * 360);
		
		//Destroy
		if(mTrans.localPosition.z < -5) {
			// Deactivating the item and removing it from carList leaves it free for DoQuanLy to
			// reactivate through Init.
			NGUITools.SetActive (gameObject, false);
			isDestroy = true;
			XeCoSo.carList.Remove(this);
			return;
		}
		
		if(isSelfMove) {
			var player = NguoiChoi.instance;
			var localPosition = mTrans.localPosition;
			// Only 0.6 of the player's per-frame moveLength, so these items close in more slowly
			// than subclasses that subtract the full amount.
			localPosition.z -= player.moveLength * 0.6f;
			mTrans.localPosition = localPosition;
		}
	}

	/// <summary>
	/// Lanes are centred on zero: x = line * CanhNen.lineSpace, and z = 65 + 3.5 * index, so index
	/// 2 sits at 72. The item is added to carList again on every call.
	/// </summary>
	public virtual void Init (int line, int index) {
		targetLine = line;
		mLine = line;

		mTrans.localPosition = new Vector3(mLine * CanhNen.lineSpace, 0, 65.0f + (index * 3.5f));
		isDestroy = false;
		XeCoSo.carList.Add(this);
		isSelfMove = true;
	}

	public override void ClashProc(XeCoSo dest, float destSpeed, TrangThaiVa _state) {
		// Hides every child; getEffect was parented here in Start, so it is switched back on right
		// after.
		NGUITools.SetActiveChildren(gameObject, false);
		if(crashSound) {
			crashSound.Play();
		}
		if(getEffect != null) {
			NGUITools.SetActive(getEffect.gameObject, true);
			getEffect.Play();
		}
		isDestroy = true;

		XeCoSo.carList.Remove(this);
	}
}
