/*
 * A debug screen for filling the server shop and trying account requests. Each action calls an
 * EGHttpRequest method and passes a handler from EGHttpResponseXedien.instance, which receives the
 * reply. OnAddItemBtnClick registers cars: a purchase entry when the car has a price, plus 27
 * tuning entries priced from a table chosen by the car's grade. OnClearBtnClick requests that the
 * shop list be cleared. The remaining handlers send fixed login, friend list, mail, turn and
 * registration requests.
 */
using UnityEngine;

public class DatabaseScreen : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    //----------------------------------------------
    //               Database 관련 기능
    //----------------------------------------------
    void ClearShop()
    {
        EGHttpRequest.ClearShopList(new EGHttpRequest.OnRequest(EGHttpResponseXedien.instance.WaitForClearShop));
    }

    void AddItemToShop(string name, int gold, int coin)
    {
        EGHttpRequest.AddItemToShop(new EGHttpRequest.OnRequest(EGHttpResponseXedien.instance.WaitForAddItemToShop), name, gold, coin);
        // Blocks the calling thread for 100 ms after each request sent through this method. The
        // tuning entries below call EGHttpRequest directly and skip this pause.
        System.Threading.Thread.Sleep(100);
    }

    public void OnClearBtnClick()
    {
        ClearShop();
    }

    //----------------------------------------------
    //----------------------------------------------

    public void AddCarToShop(CBQuanLy.LoaiXe car, CBQuanLy.CapDoXe type, int gold, int coin)
    {
        // Built from the enum names; for example, Camaro with grade B gives "Camaro_B_Part".
        string partName = string.Format("{0}_{1}_Part", car, type);

        // The part entry is sent only when it has a gold or coin price. Cars given 0 and 0, such
        // as PinkMiniVan, get tuning entries only.
        if (gold > 0 || coin > 0)
        {
            AddItemToShop(partName, gold, coin);
        }

        // cost[i] is the gold price of tuning level i + 1. A grade other than C, B, A or S leaves
        // all nine prices at 0.
        int[] cost = new int[9];

        if (type == CBQuanLy.CapDoXe.C)
        {
            cost[0] = 100;
            cost[1] = 130;
            cost[2] = 175;
            cost[3] = 235;
            cost[4] = 310;
            cost[5] = 400;
            cost[6] = 505;
            cost[7] = 625;
            cost[8] = 760;
        }
        else if (type == CBQuanLy.CapDoXe.B)
        {
            cost[0] = 200;
            cost[1] = 300;
            cost[2] = 450;
            cost[3] = 650;
            cost[4] = 900;
            cost[5] = 1200;
            cost[6] = 1550;
            cost[7] = 1950;
            cost[8] = 2400;
        }
        else if (type == CBQuanLy.CapDoXe.A)
        {
            cost[0] = 750;
            cost[1] = 1100;
            cost[2] = 1650;
            cost[3] = 2370;
            cost[4] = 3270;
            cost[5] = 4350;
            cost[6] = 5610;
            cost[7] = 7050;
            cost[8] = 8670;
        }
        else if (type == CBQuanLy.CapDoXe.S)
        {
            cost[0] = 3000;
            cost[1] = 4300;
            cost[2] = 6250;
            cost[3] = 8850;
            cost[4] = 12100;
            cost[5] = 16000;
            cost[6] = 20550;
            cost[7] = 25750;
            cost[8] = 31600;
        }

        // Tuning entries "<car>_<grade>_<acc|spd|oil>_<level>", sent without the pause (27 per car).
        for (int i = 0; i < 9; i++)
        {
            // Every stat shares one price per level; for example, level 3 of a grade B car costs
            // cost[2] = 450 gold and 0 coin for acc, spd and oil alike.
            foreach (string stat in new string[] { "acc", "spd", "oil" })
                EGHttpRequest.AddItemToShop(new EGHttpRequest.OnRequest(EGHttpResponseXedien.instance.WaitForAddItemToShop), string.Format("{0}_{1}_{2}_{3}", car, type, stat, i + 1), cost[i], 0);
        }
    }

    public void OnAddItemBtnClick()
    {
        // Registers 31 cars. That makes 31 × 27 = 837 tuning requests, plus part entries for the
        // 29 cars that have a gold or coin price.
        AddCarToShop(CBQuanLy.LoaiXe.PinkMiniVan, CBQuanLy.CapDoXe.C, 0, 0);
        AddCarToShop(CBQuanLy.LoaiXe.CyanMiniVan, CBQuanLy.CapDoXe.B, 5000, 0);
        AddCarToShop(CBQuanLy.LoaiXe.Camaro, CBQuanLy.CapDoXe.B, 5000, 0);
        AddCarToShop(CBQuanLy.LoaiXe.SUVX5, CBQuanLy.CapDoXe.B, 0, 14);
        AddCarToShop(CBQuanLy.LoaiXe.Cadilac, CBQuanLy.CapDoXe.B, 5000, 0);
        AddCarToShop(CBQuanLy.LoaiXe.AudiTT, CBQuanLy.CapDoXe.B, 5000, 0);
        AddCarToShop(CBQuanLy.LoaiXe.BMW, CBQuanLy.CapDoXe.A, 15000, 0);
        AddCarToShop(CBQuanLy.LoaiXe.Mustang, CBQuanLy.CapDoXe.A, 15000, 0);
        AddCarToShop(CBQuanLy.LoaiXe.RX8, CBQuanLy.CapDoXe.A, 0, 50);
        AddCarToShop(CBQuanLy.LoaiXe.MiniVan, CBQuanLy.CapDoXe.C, 1000, 0);
        AddCarToShop(CBQuanLy.LoaiXe.Beetle, CBQuanLy.CapDoXe.B, 0, 20);
        AddCarToShop(CBQuanLy.LoaiXe.LegoF1Red, CBQuanLy.CapDoXe.B, 0, 30);
        AddCarToShop(CBQuanLy.LoaiXe.Hummer, CBQuanLy.CapDoXe.A, 0, 50);
        AddCarToShop(CBQuanLy.LoaiXe.Minicooper, CBQuanLy.CapDoXe.B, 5000, 0);
        AddCarToShop(CBQuanLy.LoaiXe.SportMotor, CBQuanLy.CapDoXe.A, 15000, 0);
        AddCarToShop(CBQuanLy.LoaiXe.CruiserMotor, CBQuanLy.CapDoXe.A, 0, 50);
        AddCarToShop(CBQuanLy.LoaiXe.Lada, CBQuanLy.CapDoXe.A, 15000, 0);
        AddCarToShop(CBQuanLy.LoaiXe.ToonBluePolice, CBQuanLy.CapDoXe.A, 0, 60);
        AddCarToShop(CBQuanLy.LoaiXe.ToonRedFireDept, CBQuanLy.CapDoXe.A, 0, 60);
        AddCarToShop(CBQuanLy.LoaiXe.ToonPinkVan, CBQuanLy.CapDoXe.A, 0, 60);
        AddCarToShop(CBQuanLy.LoaiXe.Gallardo, CBQuanLy.CapDoXe.S, 0, 120);
        AddCarToShop(CBQuanLy.LoaiXe.ToonHelicopter, CBQuanLy.CapDoXe.A, 0, 60);
        AddCarToShop(CBQuanLy.LoaiXe.Porsche, CBQuanLy.CapDoXe.S, 0, 120);
        AddCarToShop(CBQuanLy.LoaiXe.BH, CBQuanLy.CapDoXe.B, 0, 0);
        AddCarToShop(CBQuanLy.LoaiXe.Vanquish, CBQuanLy.CapDoXe.S, 0, 120);
        AddCarToShop(CBQuanLy.LoaiXe.RocketCarRed, CBQuanLy.CapDoXe.C, 0, 14);
        AddCarToShop(CBQuanLy.LoaiXe.RocketCarYellow, CBQuanLy.CapDoXe.C, 0, 14);
        AddCarToShop(CBQuanLy.LoaiXe.TrackRacingCarBlue, CBQuanLy.CapDoXe.C, 0, 14);
        AddCarToShop(CBQuanLy.LoaiXe.MonsterTruck1, CBQuanLy.CapDoXe.C, 0, 14);
        AddCarToShop(CBQuanLy.LoaiXe.MonsterTruck2, CBQuanLy.CapDoXe.C, 0, 14);
        AddCarToShop(CBQuanLy.LoaiXe.MonsterTruck3, CBQuanLy.CapDoXe.B, 5000, 0);
    }

    //----------------------------------------------
    //               UserInfo 관련 기능
    //----------------------------------------------
    void OnLoginClick()
    {
        // Logs in with the fixed account given inline; WaitForLogin handles the reply.
        EGHttpRequest.LoginByJalmeDex(new EGHttpRequest.OnRequest(EGHttpResponseXedien.instance.WaitForLogin), "demo_player1", "PASSWORD_PLACEHOLDER");
    }
    void OnGetFriendListClick()
    {
        EGHttpRequest.GetFriendList(new EGHttpRequest.OnRequest(EGHttpResponseXedien.instance.WaitForGetFriendList));
    }
    void OnGetMailListClick()
    {
        EGHttpRequest.GetMailList(new EGHttpRequest.OnRequest(EGHttpResponseXedien.instance.WaitForGetMailList));
    }

    void OnSendTurnClick()
    {
        // A turn to the first friend that GetFriendList brought; none, nothing is sent.
        foreach (EGHttpResponse.FriendInfo friend in EGHttpResponseXedien.instance.m_PlayGameFriend.Values)
        {
            EGHttpRequest.SendTurn(new EGHttpRequest.OnRequest(EGHttpResponseXedien.instance.WaitForSendTurn), friend.m_uid, friend.m_jalmedexAccount);
            break;
        }
    }

    void OnUseMailClick()
    {
        // Sends a fixed list of three mail ids instead of ids taken from GetMailList.
        EGHttpRequest.UseMail(new EGHttpRequest.OnRequest(EGHttpResponseXedien.instance.WaitForUseMailList), new string[] { "7", "8", "9" });
    }
    void OnRegAccClick()
    {
        // Registers a second fixed account, with its mail and phone given inline;
        // WaitForRegisterJalmedexAccount handles the reply.
        EGHttpRequest.RegisterJalmeDexAccount(new EGHttpRequest.OnRequest(EGHttpResponseXedien.instance.WaitForRegisterJalmedexAccount), "demo_player2", "PASSWORD_PLACEHOLDER", "demo_player@mail.example", "0900000000");
    }
};
