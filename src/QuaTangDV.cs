/*
 * Shows one mail row in the mail list and redeems it. Set stores the row index and mail data and
 * fills the content label from a localized format chosen by mail type, and item gifts get a
 * readable name from GetItemDisplayName. OnUseMail sends this mail's id to the server, and
 * WaitForUseMailList handles the reply.
 */
using UnityEngine;
using P31RestKit;

public class QuaTangDV : MonoBehaviour
{
    public NhinXeScreen viewPortCar;
    public XepHangQuanLy rankManager;

    public EGHttpResponse.MailInfo data;

    public UILabel m_Content;
    public UILabel m_GetLabel;

    private int _index;
    public int index
    {
        get
        {
            return _index;
        }
        set
        {
            _index = value;
        }
    }

	void Awake()
	{
	}

	void Start()
	{		
	}
	
	public void OnUseMail()
	{
        EGHttpRequest.UseMail(new EGHttpRequest.OnRequest(EGHttpResponseXedien.instance.WaitForUseMailList), new string[] { data.m_mid });
	}
	
	
	public void Set(int idx, EGHttpResponse.MailInfo info)
	{
        _index = idx;
        data = info;		

        // Mail types other than these three leave the label text as it was.
        if (info.m_type == EGHttpResponse.MAIL_TYPE.MT_MSG)
        {
            string str = Localization.instance.Get("Mail_msg");
            m_Content.text = string.Format(str, info.m_title, info.m_content);
        }
        else if (info.m_type == EGHttpResponse.MAIL_TYPE.MT_TURN_GIFT)
        {
            string str = Localization.instance.Get("Mail_sendturn");
            m_Content.text = string.Format(str, info.m_title);
        }
		else if( info.m_type == EGHttpResponse.MAIL_TYPE.MT_ITEM_GIFT )
		{
			string str = Localization.instance.Get("Mail_gift");
			m_Content.text = string.Format(str, info.m_title, GetItemDisplayName(info.m_content));
		}
    }

    /// <summary>
    /// Turns a gift code into display text. Gold, Coin and Turn have fixed keys; any other code is
    /// checked against item type names and then car type names, and the raw code is returned when
    /// nothing matched.
    /// </summary>
    public string GetItemDisplayName(string code_name)
    {
        string itemKey = string.Empty;

        if (code_name.CompareTo("Gold") == 0)
        {
            itemKey = Localization.instance.Get("Mail_gift_gold");
        }
        else if (code_name.CompareTo("Coin") == 0)
        {
            itemKey = Localization.instance.Get("Mail_gift_coin");
        }
        else if (code_name.CompareTo("Turn") == 0)
        {
            itemKey = Localization.instance.Get("Mail_gift_turn");
        }
        else
        {
            // Starts at 1 and includes Turbo, so item type 0 and any value after Turbo are never
            // matched.
            for (int i = 1; i <= (int)CBQuanLy.LoaiVatPham.Turbo; ++i)
            {
                string name = ((CBQuanLy.LoaiVatPham)i).ToString();

                if (name.CompareTo(code_name) == 0)
                {
                    itemKey = Localization.instance.Get(code_name);
                }
            }

            // Runs even after an item match, so a car match overrides it. A code with no '_' is
            // compared whole: if a car type were named Abc, both Abc and Abc_2 would give the key
            // CarName_Abc.
            for (int i = 0; i < (int)CBQuanLy.LoaiXe.MAX_LOAI_XE; ++i)
            {
                string name = ((CBQuanLy.LoaiXe)i).ToString();

                // A car matches if its name is the code's text before its first '_'.
                if (code_name.Split('_')[0] == name)
                {
                    string carKey = "CarName_" + name;
                    itemKey = Localization.instance.Get(carKey);
                }
            }
        }

        if (itemKey == string.Empty)
        {
            itemKey = code_name;
        }

        return itemKey;
    }
	
}
