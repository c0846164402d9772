/*
 * Fills the end-of-race result panel and handles sharing a screenshot to Facebook. Show activates
 * the result background and calls ShowResult, which fills labels from NguoiChoi and the server
 * reply data, then spawns a new-record object or plays the component's audio. For sharing,
 * CaptureScene copies the screen into the static texture and shows it on screenShotBoard. The
 * finish or cancel handler then destroys the texture and hides the board. The finish handler first
 * JPEG-encodes the texture and posts it, and shareFacebookCompletionHandle reports the outcome.
 */
using UnityEngine;
using System.Collections;
using Prime31;
public class BangKetQua : MonoBehaviour
{
    public UILabel lbCombo;
    public UILabel lbCoin;
    public UILabel lbMoveLength;
    public UILabel lbTotalScore;
    public UILabel lbMyGold;
    public UILabel lbDistanceScore;
    public UILabel lbAutoMent;

    public GameObject screenShotBoard;
    public GameObject returnMenuObject;
    public GameObject newRecordPrefab;

    bool showAutoResult;
    float showResultTime;

    public static BangMoRuong bangMoRuong;
    
    public static Texture2D texture;

    public UIInput comment;

    bool isViewScreenShot = false;

    void Start()
    {        
        // Keeps the chest panel in a static field and hides it along with all its children.
        bangMoRuong = GameObject.Find("Mo1Chest").GetComponent<BangMoRuong>();
        bangMoRuong.gameObject.SetActiveRecursively(false);
    }

    public void Show(bool isShow)
    {
        NGUITools.SetActive(NguoiChoi.instance.resultCanhNen, true);
        CBQuanLy.RankData myInfo = CBQuanLy.instance.GetMyInfo();                
        // Without rank info the result is still shown; only the log line differs.
        if (myInfo == null)
        {
            Debug.Log("Show :: MyRank is NULL!!!!!");
            ShowResult(isShow);
            return;
        }        

        if (myInfo.score < NguoiChoi.instance.totalScore)
        {            
        }   
        
        ShowResult(isShow);
    }   

    public void ShowResult(bool isShow)
    {
        NGUITools.SetActive(gameObject, isShow);
        
        if(isShow == true)
        {
            NguoiChoi nguoiChoi = NguoiChoi.instance;
                
            this.lbCombo.text = nguoiChoi.slashCountRecord.ToString() + " x1000";
            
            if (EGHttpResponseXedien.instance.m_fGoldRate > 1f)
            {
                // The cast truncates: 120 coins at rate 1.5 give 180. The localized
                // "GoldRateEvent" text serves as the format string, receiving the coin count, rate
                // and rated coins as arguments 0, 1 and 2.
                int rateCoin = (int)(nguoiChoi.coin * EGHttpResponseXedien.instance.m_fGoldRate);
                
                lbCoin.text = Localization.instance.Get("GoldRateEvent");
                lbCoin.text = string.Format(this.lbCoin.text, nguoiChoi.coin, EGHttpResponseXedien.instance.m_fGoldRate, rateCoin);
            }
            else
            {
                this.lbCoin.text = nguoiChoi.coin.ToString();
            }
                
            // The move length is doubled and truncated, so 123.7 displays as "247M".
            this.lbMoveLength.text = ((int)(nguoiChoi.totalMoveLength*2f)).ToString() + "M";
            this.lbTotalScore.text = nguoiChoi.totalScore.ToString();
            
            // Each combo counts 1000 points, matching the " x1000" label. For example, a total of
            // 15000 with slashCountRecord 4 leaves 11000.
            int distanceScore = nguoiChoi.totalScore - nguoiChoi.slashCountRecord * 1000;
            
            this.lbDistanceScore.text = distanceScore.ToString();
            // the gold after FINISH_GAME's reply added this race's coins
            this.lbMyGold.text = EGHttpResponseXedien.instance.m_GamerInfo.m_iGold.ToString();
            
            // Every label above reads from nguoiChoi before this call.
            nguoiChoi.Clear();
            UnityEngine.Input.multiTouchEnabled = false;
            ThongTinXe xeHienTai = ThongTinXeQuanLy.instance.GetThongTinXe(CBQuanLy.instance.rideCar);
            
            int bestScore = (int)EGHttpResponseXedien.instance.m_GamerInfo.m_iHighscore;
            
            // A score equal to the stored best also counts as a new record.
            bool IsNewScore = (NguoiChoi.instance.totalScore >= bestScore);
            if(IsNewScore)
            {
                GameObject newRecord = Instantiate(this.newRecordPrefab) as GameObject;                
                CommonHelper.SetParent(newRecord, gameObject);                
                newRecord.transform.localPosition = new Vector3(0, 0, -655);
            }
            else
            {
                audio.Play();
            }
        }
    }

    void Update()
    {
    }

    void BestScoreOk()
    {
    }

    void OnPressedGameStart(GameObject sender)
    {
        // Disabling the button keeps a second press from starting another level load.
        sender.GetComponent<UIImageButton>().enabled = false;
        Application.LoadLevelAsync("Game");

    }

    void OnShareFacebookButton ()
    {
        // A capture needs a non-null, non-empty access token. Otherwise only login runs, and the
        // button must be pressed again to share.
        if ( FacebookAndroid.getAccessToken() != null && !FacebookAndroid.getAccessToken().Equals( string.Empty ) )
        {
            StartCoroutine(CaptureScene());
        }
        else
        {
            FacebookAndroid.login();
        }
    }

    IEnumerator CaptureScene()
    {
        // Waiting for the end of the frame lets ReadPixels read the fully rendered screen.
        yield return new WaitForEndOfFrame();
        
        // While a level is loading, the loop polls once per second.
        while(Application.isLoadingLevel)
        {
            if(Application.isLoadingLevel)
            {
                yield return new WaitForSeconds(1.0f);
            }
        }

        // Full-screen RGB copy held in the static field until the finish button encodes and
        // destroys it, or the cancel button destroys it.
        texture = new Texture2D (Screen.width, Screen.height, TextureFormat.RGB24, false);
		texture.ReadPixels (new Rect (0, 0, Screen.width, Screen.height), 0, 0);
		texture.Apply ();

        yield return 0;

        NGUITools.SetActive (this.screenShotBoard, true);
        this.screenShotBoard.transform.FindChild ("Texture").GetComponent<UITexture> ().mainTexture = texture;
        isViewScreenShot = true;

        // reauthorize before we post
        FacebookAndroid.reauthorizeWithPublishPermissions(new string[] {"publish_actions", "publish_stream"}, FacebookSessionDefaultAudience.FRIENDS);
    }

    void OnShareFacebookFinishButton()
    {
        Debug.Log("compress texture");

		// Encodes at JPEG quality 50.
		JPGEncoder jpgEncoder = new JPGEncoder (texture, 50f);
		byte[] bytes = jpgEncoder.GetBytes ();

		Debug.Log ("prepare post image");

		// When the input still equals this fixed prompt string, an empty message is posted instead
		// of the prompt.
		if (this.comment.text.Equals ("Chia sẻ bình luận của bạn tại đây.")) 
		{
			Facebook.instance.postImage (bytes, string.Empty, shareFacebookCompletionHandle);
		} 
		else
		{
			Facebook.instance.postImage (bytes, this.comment.text, shareFacebookCompletionHandle);
		}

		// The JPEG bytes are already extracted, so the texture can be freed before the post
		// completes.
		DestroyObject (texture);
		
		NGUITools.SetActive (this.screenShotBoard, false);
        this.isViewScreenShot = false;
    }

    void OnShareFacebookCancelButton()
    {
        DestroyObject (texture);
        NGUITools.SetActive (this.screenShotBoard, false);
        this.isViewScreenShot = false;
    }
    
    public void shareFacebookCompletionHandle( string error, object result )
    {
        // A non-null error shows the failure dialog. Otherwise the result is logged, the share is
        // reported to the server, and the success dialog opens.
        if( error != null )
        {
            Debug.Log("FBERR &&&");
            Debug.LogError( error );

			BangQC.Create(BangQC.LoaiBang.Done, gameObject, "", "",
				"Facebook_Fail");
        }
        else
        {
            Prime31.Utils.logObject( result );

			EGHttpRequestXedien.FacebookShareUpdate(EGHttpResponseXedien.instance.WaitForUpdateFacebookShare);
            
			BangQC.Create(BangQC.LoaiBang.Done, gameObject, "", "",
				"Facebook_Share_Success");
        }
    }
}
