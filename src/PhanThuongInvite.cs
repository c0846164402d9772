/*
 * Shows progress through the three invite reward tiers at 5, 10 and 20 invites. OnRefresh reads
 * the total invite count from the server response data, and for each tier reached it hides the
 * reward marker and shows the checked one. For example, a total of 12 checks the 5 and 10 tiers
 * and leaves 20 showing its reward. The total is then written into the localized TotalInviteCount
 * format string.
 */
using UnityEngine;

public class PhanThuongInvite : MonoBehaviour {

    public GameObject reward5_reward;
    public GameObject reward5_checked;

    public GameObject reward10_reward;
    public GameObject reward10_checked;

    public GameObject reward20_reward;
    public GameObject reward20_checked;

    public UILabel total_invite_label;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnRefresh()
    {
        int total = EGHttpResponse.instance.m_GamerInfo.m_iTotalInviteCount;

        if (total >= 5)
        {
            NGUITools.SetActive(reward5_reward, false);
            NGUITools.SetActive(reward5_checked, true);
        }
        else
        {
            NGUITools.SetActive(reward5_reward, true);
            NGUITools.SetActive(reward5_checked, false);
        }

        if (total >= 10)
        {
            NGUITools.SetActive(reward10_reward, false);
            NGUITools.SetActive(reward10_checked, true);
        }
        else
        {
            NGUITools.SetActive(reward10_reward, true);
            NGUITools.SetActive(reward10_checked, false);
        }

        if (total >= 20)
        {
            NGUITools.SetActive(reward20_reward, false);
            NGUITools.SetActive(reward20_checked, true);
        }
        else
        {
            NGUITools.SetActive(reward20_reward, true);
            NGUITools.SetActive(reward20_checked, false);
        }

        string str = Localization.instance.Get("TotalInviteCount");
        total_invite_label.text = string.Format(str , total);	
    }
}
