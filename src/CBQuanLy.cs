/*
 * Keeps the game's shared player state in one lazily created singleton: enums for cars, drivers,
 * car classes and items, the driver roster, rankings, versus matches, invites and many counters.
 * Most counters live in one private Hashtable that reads as false, 0 or a default car until a
 * value is first written. Device settings live in PlayerPrefs instead, so they persist on the
 * device. Choosing a car or driver updates the player model and other singletons, and choosing a
 * driver pushes a "car;driver;class" string to the server only when it differs from the one the
 * server already reports.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CBQuanLy {
    /// <summary>
    /// MAX_LOAI_XE follows the last car, so its value (32) equals the number of cars and can size
    /// arrays or bound loops. NONE is -1 and lies outside that range.
    /// </summary>
    public enum LoaiXe {
        PinkMiniVan,
        CyanMiniVan,
        Camaro,
        SUVX5,
        Cadilac,
        AudiTT,
        BMW,
        Mustang,
        RX8,
        MiniVan,
        Beetle,
        LegoF1Red,
        Hummer,
        Minicooper,
        SportMotor,
        CruiserMotor,
        Lada,
        ToonBluePolice,
        ToonRedFireDept,
        ToonPinkVan,
        Gallardo,
        ToonHelicopter,
        Porsche,
        BH,
        Vanquish,
        RocketCarRed,
        RocketCarYellow,
        TrackRacingCarBlue,
        MonsterTruck1,
        MonsterTruck2,
        MonsterTruck3,
        Wave,
        MAX_LOAI_XE,
        NONE = -1
    }
    /// <summary>
    /// MAX_LOAI_LAI_XE is 7, the number of drivers; CreateDriver and the driver loops use it as the
    /// array length.
    /// </summary>
    public enum LoaiLaiXe {
        Driver1,
        Driver2,
        Driver3,
        Driver4,
        Driver5,
        Driver6,
        Driver7,
        MAX_LOAI_LAI_XE,
    }
    /// <summary>
    /// The order runs from S (0) to C (3). GetClassType returns MAX_CAP_DO_XE (4) when a name does
    /// not match any class.
    /// </summary>
    public enum CapDoXe {
        S,
        A,
        B,
        C,
        MAX_CAP_DO_XE
    }
    public enum LoaiTien {
        Gold,
        Xu,
        None
    }
    /// <summary>
    /// Codes start at 1, so 0 is never a valid item code; MAX_MA_VAT_PHAM ends up as 13.
    /// </summary>
    public enum MaVatPham    {        
        PremiumOil = 1,
        Booster,
        FrontSensor,
        ToolBox,
        DauTrau,
        LastOil,
        Turbo,
        TB_PremiumOil,
        TB_Booster,
        TB_Magnet,
        TB_DoubleGold,
        TB_LastOil,
        MAX_MA_VAT_PHAM
    }

    /// <summary>
    /// The first seven members share their numeric values (1 to 7) with MaVatPham. From 8 on the
    /// two enums differ: 8 is Gold here but TB_PremiumOil in MaVatPham.
    /// </summary>
    public enum LoaiVatPham    {
        PremiumOil = 1,
        Booster,
        FrontSensor,
        ToolBox,
        DauTrau,
        LastOil,
        Turbo,        
        Gold,
        Xu,
        MAX_LOAI_VAT_PHAM
    }
    public enum CheDo {
        NgoaiGame,
        Game
    }
    public enum KieuChoi {
        BinhThuong,
        Khac,
    }
    public enum ManChoi {
        BinhThuong,
        Kho,
    }
    /// <summary>
    /// Per-item counts in a Hashtable keyed by MaVatPham. A missing key counts as zero, so no entry
    /// has to be created in advance.
    /// </summary>
    public class ItemInfo {
        Hashtable list = new Hashtable();
        
        public ItemInfo() {
            
        }
        /// <summary>
        /// Returns 0 for an item that was never set, and also after ClearData.
        /// </summary>
        public int GetItemCount( MaVatPham type ) {
            if( !list.Contains( type ) ) return 0;
            return (int)list[type];
        }
        /// <summary>
        /// ToolBox is clamped to 0..1: 3 is stored as 1 and -2 as 0. Every other item is stored as
        /// given, negative values included.
        /// </summary>
        public void SetItemCount( MaVatPham type , int count ) {
            int value;
            if( type == MaVatPham.ToolBox ) value = Mathf.Clamp( count , 0 , 1 );
            else value = count;
            // Adds the key on the first write and overwrites it afterwards, so each item has at
            // most one entry.
            if( !list.Contains( type ) ) list.Add( type , value );
            else list[type] = value;
        }
        public void ClearData() {
            list.Clear();
        }
    }
    /// <summary>
    /// Defaults to XepHangGoc, the last real member of Cuaso.
    /// </summary>
    public Cuaso selectMenu = Cuaso.XepHangGoc;
    public CheDo mode;
    public ManChoi playLevel;
    public KieuChoi playMode;

    public enum Cuaso {
        MuaDoScreen,
        NhaXeScreen,
        LaiXeScreen,
        QuaTangScreen,
        MoiBanScreen,
        TuyChinhScreen,
        XepHangGoc,
        MAX_CUA_SO,
    }


    /// <summary>
    /// Builds the roster only once. A second call leaves the existing array alone, so selections
    /// and ownership flags are kept. Driver1 starts owned and selected, and the player's driver
    /// type is set to match.
    /// </summary>
    public void CreateDriver() {
        if( driver == null ) {
            driver = new Driver[(int)LoaiLaiXe.MAX_LOAI_LAI_XE];
            for( int i = 0; i < (int)LoaiLaiXe.MAX_LOAI_LAI_XE; ++i ) {
                driver[i] = new Driver();
                // Without this line the index is lost, because a new Driver defaults its
                // characterNo to MAX_LOAI_LAI_XE.
                driver[i].characterNo = (LoaiLaiXe)i;
            }
            driver[0].haveDriver = true;
            driver[0].isSelect = true;
            NguoiChoi.instance.driverType = LoaiLaiXe.Driver1;
        }
    }

    /// <summary>
    /// Static, so it is shared by every instance, including one created after the singleton is
    /// replaced.
    /// </summary>
    public static bool bLogin = false;
    /// <summary>
    /// Filled by AddItemList with no duplicate check. RemoveItemList empties it completely.
    /// </summary>
    public List<ItemUnit> itemList = new List<ItemUnit>();
    ItemInfo _itemInfo;
    public ItemInfo itemInfo {
        get { return _itemInfo; }
        set { _itemInfo = value; }
    }
    /// <summary>
    /// Plain holder for one item entry. itemCode is an int, not a MaVatPham.
    /// </summary>
    public class ItemUnit{
        public bool autoUse;
        public bool used;
        public int itemCode;
        public int itemCount;
        public ItemUnit() {
        }
    };

    public void AddItemList( ItemUnit unit ) {
        itemList.Add( unit );
    }
    public void RemoveItemList() {
        itemList.Clear();
    }
    /// <summary>
    /// One slot of the driver roster. It records which driver it is, whether it is owned and
    /// whether it is the current selection.
    /// </summary>
    public class Driver {
        bool _isSelect ;
        bool _haveDriver;
        LoaiLaiXe _characterNo = LoaiLaiXe.MAX_LOAI_LAI_XE;
        public Driver() {

        }
        public LoaiLaiXe characterNo {
            get { return _characterNo; }
            set { _characterNo = value; }
        }
        public bool isSelect {
            get { return _isSelect; }
            set { _isSelect = value; }
        }
        public bool haveDriver {
            get { return _haveDriver; }
            set { _haveDriver = value; }
        }
    }
    /// <summary>
    /// Stays null until CreateDriver runs. The methods that read it call CreateDriver first if it
    /// is null.
    /// </summary>
    public Driver[] driver;

    /// <summary>
    /// Defaults to PinkMiniVan (0). Setting carName to PinkMiniVan before any other value changes
    /// nothing, because the setter acts only on a change.
    /// </summary>
    LoaiXe _carName;
    public LoaiXe carName {
        get { 
            return _carName; 
        }
        // On a change, the setter looks up the car's data to swap the player model. A missing
        // entry logs an error and calls Debug.Break, which pauses play in the editor. If the car
        // is owned and is not already the ridden car, SetRide marks it as ridden.
        set { 
            if( _carName != value ) {
                _carName = value;
                ThongTinXe car = ThongTinXeQuanLy.instance.GetThongTinXe(_carName);
                if(car != null) {
                    NguoiChoi.instance.ChangePlayerModel( car.carName , car.classType);
                }
                else {
                    // carName here reads back the value that was just stored.
                    Debug.LogError("[CBQuanLy::Set_carName] Not Find ThongTinXe!!! carName : " + carName);
                    Debug.Break();
                }
                if(car != null && car.haveCar)
                    if(rideCar != carName)
                        SetRide(carName);
            }
        }
    }
    List<RankData> _rankDataList = new List<RankData>();
    /// <summary>
    /// Hands out the list object itself, so callers that add to or sort it change the data used by
    /// GetMyInfo, GetRankInfo and GetCompareRank.
    /// </summary>
    public List<RankData> rankDataList { 
        get {
            if( _rankDataList == null ) return null;
            return _rankDataList;
        }
    }
    public List<VersusData> versusList = new List<VersusData>();    
    public List<InviteData> inviteDataList = new List<InviteData>();    

    public bool isSyncMyCarRoom ;
    /// <summary>
    /// Kept in PlayerPrefs, so the value survives restarts on the device. It defaults to 0.
    /// </summary>
    public int isFirstArrow {
        get {
            return PlayerPrefs.GetInt("IsFirstArrow" , 0);
        }
        set {
            PlayerPrefs.SetInt("IsFirstArrow" , value);
        }
    }
    public bool isSyncRank ;
    public bool isSyncDriver;
    public bool isSyncItemList;
    public bool isFirstTrophy;
    /// <summary>
    /// Public collections start empty and are never replaced here, so callers can add to them
    /// without null checks.
    /// </summary>
    public Hashtable hashMission = new Hashtable();
    public List<int> completeMissionList = new List<int>();

    /// <summary>
    /// Backing store for the properties below. Each getter checks ContainsKey and returns a default
    /// when the key is missing. Each setter adds the key on the first write and overwrites it
    /// later. Getters unbox to an exact type, so a key must always hold the type its getter casts
    /// to, for example a boxed long for myMoney.
    /// </summary>
    Hashtable data = new Hashtable();
    public long resultAccountSeq;
    public long resultMatchNo;
    /// <summary>
    /// Fixed at 6 and cannot be reassigned after construction.
    /// </summary>
    public readonly int maxHaveTire = 6;

    public long versusAccountSeq;
    public long versusMatchNo;
    
    public bool viewInviteEvent {
        // Reads false until the flag is first written. The && stops the cast from running on a
        // missing key.
        get { return data.ContainsKey("viewInviteEvent") && (bool)data["viewInviteEvent"]; }
        set {
            if( data.ContainsKey("viewInviteEvent") )
                data["viewInviteEvent"] = value;
            else
                data.Add("viewInviteEvent", value);
        }
    }
    public bool newWeek {
        get { return data.ContainsKey("newWeek") && (bool)data["newWeek"]; }
        set {             
            if( data.ContainsKey("newWeek") )
                data["newWeek"] = value;
            else
                data.Add("newWeek", value);
        }
    }
    public bool newMark = true;
    public bool takeTrophy {
        get { return data.ContainsKey("takeTrophy") && (bool)data["takeTrophy"]; }
        set { if( !data.ContainsKey("takeTrophy") ) data.Add("takeTrophy" , value ); else data["takeTrophy"] = value; }
    }
    public bool newPresent {
        get { return data.ContainsKey("newPresent") && (bool)data["newPresent"];}
        set { if( !data.ContainsKey("newPresent") ) data.Add("newPresent" , value ); else data["newPresent"] = value; }
    }
    public bool purchased {
        get { return data.ContainsKey("purchased") && (bool)data["purchased"];}
        set { if( !data.ContainsKey("purchased") ) data.Add("purchased" , value ); else data["purchased"] = value; }
    }
    public LoaiXe rideCar {
        // Reads PinkMiniVan until a car is first stored. The first write stores the car as an int,
        // which is the type the getter unboxes.
        get { return data.ContainsKey("rideCar") ? (LoaiXe)((int)data["rideCar"]) : LoaiXe.PinkMiniVan; }
        set { if( !data.ContainsKey("rideCar") ) data.Add("rideCar" , (int)value ); else data["rideCar"] = value; }
    }
    public long tireCount {
        get { return data.ContainsKey("tireCount") ? (long)data["tireCount"] : 0; }
        // The first write stores a long, which matches the (long) unbox in the getter. A missing
        // key reads as 0.
        set { if( !data.ContainsKey("tireCount") ) data.Add("tireCount" , (long)value ); else data["tireCount"] = value; }
    }
    public int inviteCount {
        get { return data.ContainsKey("inviteCount") ? (int)data["inviteCount"] : 0; }
        set { if( !data.ContainsKey("inviteCount") ) data.Add("inviteCount" , (int)value ); else data["inviteCount"] = value; }
    }

    public long myMoney {
        get { return data.ContainsKey("myMoney") ? (long)data["myMoney"] : 0; }
        set { if( !data.ContainsKey("myMoney") ) data.Add("myMoney" , (long)value ); else data["myMoney"] = value; }
    }
    public long myTrophy {
        get { return data.ContainsKey("myTrophy") ? (long)data["myTrophy"] : 0; }
        set { if( !data.ContainsKey("myTrophy") ) data.Add("myTrophy" , (long)value ); else data["myTrophy"] = value; }
    }
    public int tireRemainSecs {
        get { return data.ContainsKey("tireRemainSecs") ? (int)data["tireRemainSecs"] : 0; }
        set { if( !data.ContainsKey("tireRemainSecs") ) data.Add("tireRemainSecs" , (int)value ); else data["tireRemainSecs"] = value; }
    }
    public bool canPresent {
        get { return data.ContainsKey("canPresent") && (bool)data["canPresent"]; }
        set { if( !data.ContainsKey("canPresent") ) data.Add("canPresent" , (bool)value ); else data["canPresent"] = value; }        
    }
    public bool boastRejection {
        get { return data.ContainsKey("boastRejection") && (bool)data["boastRejection"]; }
        set { if( !data.ContainsKey("boastRejection") ) data.Add("boastRejection" , value ); else data["boastRejection"] = value; }
    }
    public long maxDistance {
        get { return data.ContainsKey("maxDistance") ? (long)data["maxDistance"] : 0; }
        set { if( !data.ContainsKey("maxDistance") ) data.Add("maxDistance" , (long)value ); else data["maxDistance"] = value; }
    }
    public long maxPoint {
        get { return data.ContainsKey("maxPoint") ? (long)data["maxPoint"] : 0; }
        set { if( !data.ContainsKey("maxPoint") ) data.Add("maxPoint" , (long)value ); else data["maxPoint"] = value; }
    }
    public long maxCombo {
        get { return data.ContainsKey("maxCombo") ? (long)data["maxCombo"] : 0; }
        set { if( !data.ContainsKey("maxCombo") ) data.Add("maxCombo" , (long)value ); else data["maxCombo"] = value; }
    }
    public long maxGold {
        get { return data.ContainsKey("maxGold") ? (long)data["maxGold"] : 0; }
        set { if( !data.ContainsKey("maxGold") ) data.Add("maxGold" , (long)value ); else data["maxGold"] = value; }
    }
    public long maxScore{
        get { return data.ContainsKey("maxScore") ? (long)data["maxScore"] : 0; }
        set { if( !data.ContainsKey("maxScore") ) data.Add("maxScore" , (long)value ); else data["maxScore"] = value; }
    }
    public long maxSpeed {
        get { return data.ContainsKey("maxSpeed") ? (long)data["maxSpeed"] : 0; }
        set { if( !data.ContainsKey("maxSpeed") ) data.Add("maxSpeed" , (long)value ); else data["maxSpeed"] = value; }
    }

    public long goldAmt {
        get { return data.ContainsKey("goldAmt") ? (long)data["goldAmt"] : 0; }
        set { if( !data.ContainsKey("goldAmt") ) data.Add("goldAmt" , (long)value ); else data["goldAmt"] = value; }
    }
    public long goldUse {
        get { return data.ContainsKey("goldUse") ? (long)data["goldUse"] : 0; }
        set { if( !data.ContainsKey("goldUse") ) data.Add("goldUse" , (long)value ); else data["goldUse"] = value; }
    }
    public long playCount {
        get { return data.ContainsKey("playCount") ? (long)data["playCount"] : 0; }
        set { if( !data.ContainsKey("playCount") ) data.Add("playCount" , (long)value ); else data["playCount"] = value; }
    }
    public long crashCount {
        get { return data.ContainsKey("crashCount") ? (long)data["crashCount"] : 0; }
        set { if( !data.ContainsKey("crashCount") ) data.Add("crashCount" , (long)value ); else data["crashCount"] = value; }
    }
    public long jumpCount {
        get { return data.ContainsKey("jumpCount") ? (long)data["jumpCount"] : 0; }
        set { if( !data.ContainsKey("jumpCount") ) data.Add("jumpCount" , (long)value ); else data["jumpCount"] = value; }
    }

    public long item1Use {
        get { return data.ContainsKey("item1Use") ? (long)data["item1Use"] : 0; }
        set { if( !data.ContainsKey("item1Use") ) data.Add("item1Use" , (long)value ); else data["item1Use"] = value; }
    }
    public long item2Use {
        get { return data.ContainsKey("item2Use") ? (long)data["item2Use"] : 0; }
        set { if( !data.ContainsKey("item2Use") ) data.Add("item2Use" , (long)value ); else data["item2Use"] = value; }
    }
    public long item3Use {
        get { return data.ContainsKey("item3Use") ? (long)data["item3Use"] : 0; }
        set { if( !data.ContainsKey("item3Use") ) data.Add("item3Use" , (long)value ); else data["item3Use"] = value; }
    }
    public long item4Use {
        get { return data.ContainsKey("item4Use") ? (long)data["item4Use"] : 0; }
        set { if( !data.ContainsKey("item4Use") ) data.Add("item4Use" , (long)value ); else data["item4Use"] = value; }
    }
    public long item5Use {
        get { return data.ContainsKey("item5Use") ? (long)data["item5Use"] : 0; }
        set { if( !data.ContainsKey("item5Use") ) data.Add("item5Use" , (long)value ); else data["item5Use"] = value; }
    }
    public long item6Use {
        get { return data.ContainsKey("item6Use") ? (long)data["item6Use"] : 0; }
        set { if( !data.ContainsKey("item6Use") ) data.Add("item6Use" , (long)value ); else data["item6Use"] = value; }
    }
    public long item7Use {
        get { return data.ContainsKey("item7Use") ? (long)data["item7Use"] : 0; }
        set { if( !data.ContainsKey("item7Use") ) data.Add("item7Use" , (long)value ); else data["item7Use"] = value; }
    }
    
    public long raceValue {
        get { return data.ContainsKey("raceValue") ? (long)data["raceValue"] : 0; }
        set { if( !data.ContainsKey("raceValue") ) data.Add("raceValue" , (long)value ); else data["raceValue"] = value; }
    }
    public long totalDistance {
        get { return data.ContainsKey("totalDistance") ? (long)data["totalDistance"] : 0; }
        set { if( !data.ContainsKey("totalDistance") ) data.Add("totalDistance" , (long)value ); else data["totalDistance"] = value; }
    }
    public long totalCombo {
        get { return data.ContainsKey("totalCombo") ? (long)data["totalCombo"] : 0; }
        set { if( !data.ContainsKey("totalCombo") ) data.Add("totalCombo" , (long)value ); else data["totalCombo"] = value; }
    }
    public long maxSpeedCrashCount {
        get { return data.ContainsKey("maxSpeedCrashCount") ? (long)data["maxSpeedCrashCount"] : 0; }
        set { if( !data.ContainsKey("maxSpeedCrashCount") ) data.Add("maxSpeedCrashCount" , (long)value ); else data["maxSpeedCrashCount"] = value; }
    }
    public long totalCarDestroyCount {
        get { return data.ContainsKey("totalCarDestroyCount") ? (long)data["totalCarDestroyCount"] : 0; }
        set { if( !data.ContainsKey("totalCarDestroyCount") ) data.Add("totalCarDestroyCount" , (long)value ); else data["totalCarDestroyCount"] = value; }
    }
    public long dormancyTireSendCnt {
        get {
            return data.ContainsKey("dormancyTireSendCnt") ? (long)data["dormancyTireSendCnt"] : 0;
        }
        set {
            // The value is already a long, so the first write stores the type the getter unboxes.
            if( !data.ContainsKey("dormancyTireSendCnt") )
                data.Add("dormancyTireSendCnt", value);
            else
                data["dormancyTireSendCnt"] = value;
        }
    }

#region DEVICE_SETTING
    /// <summary>
    /// Stored in PlayerPrefs like the other device settings in this region, so these values do not
    /// pass through the data table.
    /// </summary>
    public int isNewMyCarRoom {
        get {
            return PlayerPrefs.GetInt("isNewMyCarRoom" , 0);
        }
        set {
            PlayerPrefs.SetInt("isNewMyCarRoom" , value);
        }
    }
    public int isNewInvite {
        get {
            return PlayerPrefs.GetInt("isNewInvite" , 0);
        }
        set {
            PlayerPrefs.SetInt("isNewInvite" , value);
        }
    }
    /// <summary>
    /// Sound and vibration default to 1 on a device that has no saved value, while the other flags
    /// here default to 0.
    /// </summary>
    public int isSound {
        get {
            return PlayerPrefs.GetInt("isSound" , 1);
        }
        set {
            PlayerPrefs.SetInt("isSound" , value);
        }
    }
    public int isVibrate {
        get {
            return PlayerPrefs.GetInt("isVibrate" , 1);
        }
        set {
            PlayerPrefs.SetInt("isVibrate" , value);
        }
    }
    /// <summary>
    /// Plain memory field. Unlike the settings around it, it is not saved to PlayerPrefs.
    /// </summary>
    string _buyId;
    public string buyId {
        get {
            return _buyId;
        }
        set {
            _buyId = value;
        }
    }
    #endregion

    /// <summary>
    /// Compares the string with each class name in turn and is case-sensitive: "A" returns
    /// CapDoXe.A, while "a", "" or any unknown text returns MAX_CAP_DO_XE.
    /// </summary>
    public CapDoXe GetClassType(string classType) {
        for( int i = 0; i < (int)CapDoXe.MAX_CAP_DO_XE; ++i ) {
            if( ((CapDoXe)i).ToString() == classType ) return (CapDoXe)i;
        }
        return CapDoXe.MAX_CAP_DO_XE;
    }
    /// <summary>
    /// Each class reads the cost entry of the class above it: A reads S, B reads A and C reads B.
    /// So a C car's upgrade cost is the table's B entry. S, or any other value, returns 0.
    /// </summary>
    public int GetUpgradeCost(CapDoXe classType) {        
        int upgradeCost = 0;
        switch( classType ) {
        case CapDoXe.A : upgradeCost = ThongTinXeQuanLy.instance.upgradeCost.GetUpgradeCost( LenDoiXeCSDL.KieuLenDoiXe.S );
            break;
        case CapDoXe.B : upgradeCost = ThongTinXeQuanLy.instance.upgradeCost.GetUpgradeCost( LenDoiXeCSDL.KieuLenDoiXe.A );
            break;
        case CapDoXe.C : upgradeCost = ThongTinXeQuanLy.instance.upgradeCost.GetUpgradeCost( LenDoiXeCSDL.KieuLenDoiXe.B );
            break;
        }
        return upgradeCost;
    }

    /// <summary>
    /// Driver1 can always be chosen. Other drivers must appear by name in the server inventory, and
    /// otherwise the call does nothing. The chosen slot is marked owned and selected and every
    /// other slot is cleared, so exactly one driver is selected. The server custom info is then
    /// refreshed.
    /// </summary>
    public void SelectDriver(LoaiLaiXe type) {
        if( !EGHttpResponseXedien.instance.m_Inventory.ContainsKey( type.ToString() ) && type != LoaiLaiXe.Driver1 ) return;
        if( driver == null )
            CreateDriver();
        for( int i = 0; i < (int)LoaiLaiXe.MAX_LOAI_LAI_XE; ++i ) {
            if( i == (int)type ) {
                driver[i].characterNo = type;
                driver[i].isSelect = true;
                driver[i].haveDriver = true;
                NguoiChoi.instance.driverType = driver[i].characterNo;  
            }
            else
                driver[i].isSelect = false;
        }
        // Runs after the loop, so the string it builds sees the new selection.
        SetServerCustomInfo();
    }
    /// <summary>
    /// Builds "rideCar;driver;class", for example "Camaro;Driver3;A", and sends it only when it
    /// differs from the custom info the server response holds, which avoids resending an unchanged
    /// value.
    /// </summary>
    public void SetServerCustomInfo() {
                
        if( driver == null )
            CreateDriver();
        // Starts from driver[0]. If several slots are selected, the last one in the loop wins.
        LoaiLaiXe type = driver[0].characterNo;
        for( int i = 0; i < (int)LoaiLaiXe.MAX_LOAI_LAI_XE; ++i ) {
            if( driver[i].isSelect )
                type = driver[i].characterNo;
        }
        // The class part of the string comes from the ridden car's data, not from carName.
        ThongTinXe car = ThongTinXeQuanLy.instance.GetThongTinXe(this.rideCar);
        string value = string.Format( "{0};{1};{2}" , rideCar.ToString() , type.ToString() , car.classType.ToString() );
        if( value.CompareTo( EGHttpResponseXedien.instance.m_GamerInfo.m_CustomInfo ) != 0 ) 
            EGHttpRequest.SetCustomInfo( new EGHttpRequest.OnRequest( EGHttpResponseXedien.instance.WaitForSetCustomInfo ) , value );
    } 
    /// <summary>
    /// Returns the first selected driver, or Driver1 when none is selected.
    /// </summary>
    public LoaiLaiXe GetSelectDriver() {
        if( driver == null )
            CreateDriver();
        for( int i = 0; i < (int)LoaiLaiXe.MAX_LOAI_LAI_XE; ++i ) {
            if( driver[i].isSelect ) return driver[i].characterNo;
        }
        return LoaiLaiXe.Driver1;
    }

    public int GetVersusListCount() {
        return versusList.Count;
    }

    /// <summary>
    /// Marks the matching car as ridden and clears the flag on every other car, so at most one
    /// carries it. If no car matches, all flags are cleared and rideCar keeps its old value.
    /// </summary>
    public void SetRide(LoaiXe carName) {
        ThongTinXeCSDL carInfo = ThongTinXeQuanLy.instance.carInfo;
        for( int i = 0; i < ThongTinXeQuanLy.instance.carInfo.GetThongTinXeSize(); ++i ) {
            ThongTinXe v = carInfo[i];
            if( v.carName == carName ) {
                v.ride = true;
                rideCar = carName;
            }
            else
                v.ride = false;
        }
    }

    /// <summary>
    /// Returns the first entry flagged isMe, or null when the list is empty or has no such entry.
    /// </summary>
    public RankData GetMyInfo() {
        foreach( RankData rank in _rankDataList ) {
            if( rank.isMe ) return rank;
        }
        return null;
    }
    /// <summary>
    /// Linear search that returns the first entry with this account sequence, or null.
    /// </summary>
    public RankData GetRankInfo( long account_seq ) {
        foreach( RankData rank in _rankDataList ) {
            if( rank.accountSeq == account_seq ) return rank;
        }
        return null;
    }

    /// <summary>
    /// Returns the first other player whose score is below the given score. After SortRank (highest
    /// first) that is the best score under it: with scores 900, 700 and 500, a score of 800 returns
    /// the 700 entry. Returns null when nobody scores lower.
    /// </summary>
    public RankData GetCompareRank(long score) {
        foreach( RankData rank in _rankDataList ) {
            if( rank.isMe == false && rank.score < score )
                return rank;
        }
        return null;

    }

    /// <summary>
    /// Sorts by ascending score and then reverses, giving highest first, and numbers the entries
    /// from 1. Scores 300, 500 and 100 become 500, 300 and 100 with ranks 1, 2 and 3. Equal scores
    /// still get different consecutive ranks, and List.Sort does not fix their order.
    /// </summary>
    public void SortRank() {
        _rankDataList.Sort( delegate( RankData x , RankData y ) {
            return x.score.CompareTo( y.score );
        } );
        _rankDataList.Reverse();
        int rank = 1;
        foreach ( RankData data in _rankDataList ) {
            data.rank = rank ++;
        }
    }
    /// <summary>
    /// One row of the ranking list. rank is written by SortRank, and score is what it sorts on.
    /// </summary>
    public class RankData {
        public CapDoXe carClass;
        public bool canPresent;
        public bool sentPresent;
        public LoaiXe carNo;
        public int rank;
        public int score;
        public long accountSeq;
        public string userId;
        public string grade;
        public string nickname;
        public string imageUrl;
        public bool isMe;
        public bool boastReject;
        public bool currentBoastReject;
        public bool messagageBlock;
        public bool versusAble;
        public bool versusIng;
        public bool isDormancy;
        public int dormancyCount;
        public string friendListKey;
    }
    
    /// <summary>
    /// Ignores data whose matchNo is already in the list, so each match is stored at most once.
    /// </summary>
    public void AddVersusData( VersusData data ) {
        VersusData matchData = GetMatchVersusData( data.matchNo );
        if( matchData == null )
            versusList.Add( data );
    }
    public void RemoveVersusData() {
        versusList.Clear();
    }
    /// <summary>
    /// Removes the first entry with this match number. The break leaves the foreach right after the
    /// removal, so the enumerator never moves on over the changed list.
    /// </summary>
    public void RemoveVersusData( long matchNo ) {
        foreach( VersusData data in versusList ) {
            if( data.matchNo == matchNo ) {
                versusList.Remove( data );
                break;
            }
        }
    }

    /// <summary>
    /// Returns the first match against this opponent account, or null.
    /// </summary>
    public VersusData GetAccountSeqVersusData( long accountSeq ) {
        foreach( VersusData data in versusList ) {
            if( data.versusAccountSeq == accountSeq )
                return data;
        }
        return null;
    }
    /// <summary>
    /// Returns the first match with this number, or null. AddVersusData uses it for its duplicate
    /// check.
    /// </summary>
    public VersusData GetMatchVersusData( long matchNo ) {
        foreach( VersusData data in versusList ) {
            if( data.matchNo == matchNo )
                return data;
        }
        return null;
    }
    public void SetVersusData() {
    }
    
    /// <summary>
    /// Returns the first invite for this user id, or null.
    /// </summary>
    public InviteData GetInviteUser(string userId) {
        foreach( InviteData data in inviteDataList ) {
            if( data.userId == userId ) return data;
        }
        return null;
    }
    public class InviteData {
        public string userId;
        public string inviteDate;
        /// <summary>
        /// New invites start enabled.
        /// </summary>
        bool _enable = true;
        public bool enable {
            get { return _enable; }
            set { _enable = value; }
        }
    }

    /// <summary>
    /// Holds one match, with the player's figures on one side and the opponent's matching versus*
    /// figures on the other.
    /// </summary>
    public class VersusData {
        public long matchNo;
        public long score;
        public long gold;
        public long chacha;
        public long carDestroy;
        public long distance;
        public long versusAccountSeq;
        public long versusScore;
        public long versusGold;
        public long versusChacha;
        public long versusCarDestroy;
        public long versusDistance;
        public string matchResult;
        public string updateDate;
        public RankData rankData;
    }
    
    static CBQuanLy _instance;
    /// <summary>
    /// Created on first access. The setter can install another instance or null, and the next get
    /// after null creates a fresh, empty one, which loses all state held in memory.
    /// </summary>
    public static CBQuanLy instance {
        get {
            if( _instance == null ) {
                _instance = new CBQuanLy();
                return _instance;
            }
            return _instance;
        }
        set {
            _instance = value;
        }
    }
    /// <summary>
    /// Assigns the named layer to the object and then recurses depth-first through every child, so
    /// the whole hierarchy ends up on one layer.
    /// </summary>
    public static void SetLayer(GameObject o , string name) {

        o.layer = LayerMask.NameToLayer(name);
        Transform t = o.transform;
        for( int i = 0; i < t.childCount; ++i ) {
            SetLayer (t.GetChild(i).gameObject, name );
        }
    }

}
