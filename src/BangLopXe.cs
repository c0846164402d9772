/*
 * Shows the tire (play turn) count as lit sprites plus a refill countdown. tireCount reads and
 * writes CBQuanLy.instance, recolors the sprites and forwards the value to viewPortCar. While
 * below maxHaveTire, Update counts time down, and when it falls below zero ReFresh adds a tire and
 * restarts the timer at 600 seconds. UseTire animates one sprite away, and OnFinishEvent, called
 * when that tween ends, lowers the count.
 */
using UnityEngine;

public class BangLopXe : MonoBehaviour
{
	public enum LopXeEnum
	{		
		Lop1 = 0, 
		Lop2, 
		Lop3,
		Lop4,
		Lop5,
		Lop6
	};

	public UISprite[] sprite;
	
	public UILabel timeLabel;
    
    public GameObject haveTireObject;
    
    public float accumTime = 0;
    public NhinXeScreen viewPortCar;

    public bool gameStart = false;
    public long tireCount
    {
        get { return CBQuanLy.instance.tireCount; }
        set
        {
            // The loop is fixed to indices 0 to 5, so sprite needs at least six entries. A value
            // of 3 lights sprites 0 to 2 and darkens 3 to 5.
            for (int i = 0; i <= 5; i++)
            {
                if (i < value)
                {
                    sprite[i].color = new Color(1.0f, 1.0f, 1.0f, 1);
                    sprite[i].MakePixelPerfect();
                }
                else
                {
                    sprite[i].color = new Color(0.15f, 0.15f, 0.15f, 1);
                }
            }
            
            if (viewPortCar != null)
            {
                viewPortCar.tireCount = value;
                Debug.Log("tireCount : " + value);
            }
            
            CBQuanLy.instance.tireCount = value;
        }
    }
    
    public float _time = 0;
    public float time
    {
        get { return _time; }
        set
        {
            _time = value;
            
            // When tires are at the maximum the countdown label is blank.
            if (CBQuanLy.instance.tireCount >= CBQuanLy.instance.maxHaveTire)
            {
                this.timeLabel.text = string.Empty;
            }
            else
            {
                // For example, 125.7 seconds gives minute 2 and sec 5, displayed as "2:05".
                int minute = (int)(_time / 60);
                int sec = (int)(_time % 60);
                string strTimeFormat = string.Format("{0}:{1:D2}", minute, sec);
                this.timeLabel.text = strTimeFormat;
            }
        }
        
    }
    
    public void UseTire()
    {
        // Above six tires there is no sprite to animate, so the count drops straight away, for
        // example from 8 to 7.
        if (this.tireCount - 1 > 5)
        {
            tireCount = CBQuanLy.instance.tireCount - 1;            
            return;
        }
        
        gameStart = true;
        // The sprite at tireCount - 1 fades to transparent and scales up over 0.5 seconds. The
        // count drops only when the tween calls OnFinishEvent.
        TweenColor tweenColor = TweenColor.Begin(sprite[tireCount - 1].gameObject, 0.5f, new Color(1, 1, 1, 0));
        TweenScale.Begin(sprite[tireCount - 1].gameObject, 0.5f, new Vector3(81f, 100f, 1f));
        
        tweenColor.method = UITweener.Method.EaseInOut;
        tweenColor.eventReceiver = gameObject;
        tweenColor.callWhenFinished = "OnFinishEvent";
    }
    
    public void OnFinishEvent()
    {
        Debug.Log("BangLopXe::OnFinishEvent");
        tireCount = CBQuanLy.instance.tireCount - 1;
        
        gameStart = false;
    }

	void Start()
	{
		Init();
	}
	
	void Update()
	{
		if(tireCount < CBQuanLy.instance.maxHaveTire)
		{
			time -= Time.deltaTime;
			if(time < 0)
			{
				time = 0;
				ReFresh();
			}
		}
        else
		{
            this.timeLabel.text = string.Empty;
        }
	}
	
	public void Init()
	{
        tireCount = CBQuanLy.instance.tireCount;
        time = CBQuanLy.instance.tireRemainSecs;
	}
    
    private void OnBuyTurn()
	{
        MuaLopScreen.Create(gameObject);
	}
	
	public void ReFresh()
	{
        tireCount++;
        time = 600f;
	}
}
