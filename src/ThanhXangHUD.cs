/*
 * Eases a fuel slider toward the player's fuel over the default capacity once play starts; while a
 * derived low-fuel value lies strictly between 0 and 1, it fades the bar and replays the attached
 * sound each interval.
 */
using UnityEngine;

public class ThanhXangHUD : MonoBehaviour
{
	//
	// Public Variables
	//    
	public UISlider gauge2;
	
	//
	// Private Variables
	//    
	private AudioSource oilWarningSound;
	private float elapsedTime;
	
	//
	// Setup Functions
	// ---------------------------------------------------------
	void Awake ()
	{
		oilWarningSound = GetComponent<AudioSource>();
	}

	void Start()
	{
		gauge2.sliderValue = 0f;
	}
	
	//
	// Update Function
	// ---------------------------------------------------------
	void Update()
	{
		NguoiChoi player = NguoiChoi.instance;
		
		if (!player.isGameStart) {
			return;
		}
		
		float dest = player.defOil / XeCoSo.defaultOil;
		gauge2.sliderValue = Mathf.MoveTowards(gauge2.sliderValue, dest, Time.deltaTime);
		
		float min = (player.defOil*0.1f) * (player.addedData.correctedOilmileage*0.1f);
		if (min > 0 && min < 1) 
		{
			elapsedTime += Time.deltaTime;
			
			// The interval is twice that value, but at least half a second: 0.4 gives 0.8s, 0.1
			// gives 0.5s.
			float oneSecond = Mathf.Max(min*2f, 0.5f);
			
			if (elapsedTime >= oneSecond) {
				oilWarningSound.Play();
				elapsedTime = 0;
			}
			
			// Alpha falls from 1 to 0 across each interval.
			float value = 1 - (elapsedTime/oneSecond);
			gauge2.foreground.GetComponent<UIWidget>().alpha = value;
			
		} else {
			gauge2.foreground.GetComponent<UIWidget>().alpha = 1;
		}
	}
}
