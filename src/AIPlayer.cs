/*
 * Keeps a car, either a NguoiChoi or a NguoiChoiBot, from running into enemy cars ahead of it.
 * Each frame, Update checks whether the car's local x is within 0.001 of a lane position (0, ±1.8
 * or ±3.6). If so, it sets the car's direction to Front and calls _OnPlayerCollision. That method
 * stretches the car's collider bounds into a forward sensor box and scans XeCoSo.carList for
 * XeDich cars that touch the sensor, sending an _OnInput near the screen's middle for each one it
 * finds. When both targets are set, targetPlayer is used instead of targetBot.
 */
using UnityEngine;
public class AIPlayer : MonoBehaviour
{
	public NguoiChoi targetPlayer;
	public NguoiChoiBot targetBot;
	private bool isAvoiding = false;
	/// <summary>
	/// Two bounds for Random.Range; the random value scales how far forward the sensor reaches.
	/// </summary>
	public float[] sensorSentivity = new float[2];
	 
	void Start ()
	{
	}
	
	 
	void Update ()
	{
		if(targetPlayer != null)
		{
			// The 0.001 tolerance means the check only passes once a lane change has settled
			// exactly on a lane.
			if(Mathf.Abs(transform.localPosition.x) < 0.001f || Mathf.Abs(transform.localPosition.x - 1.8f) < 0.001f || Mathf.Abs(transform.localPosition.x + 1.8f) < 0.001f || Mathf.Abs(transform.localPosition.x - 3.6f) < 0.001f || Mathf.Abs(transform.localPosition.x + 3.6f) < 0.001f)
			{
				targetPlayer.baseData.mDir = DuLieuCoBan.LoaiHuong.Front;
				_OnPlayerCollision();
			}	
		}
		else if(targetBot != null)
		{
			if(Mathf.Abs(transform.localPosition.x) < 0.001f || Mathf.Abs(transform.localPosition.x - 1.8f) < 0.001f || Mathf.Abs(transform.localPosition.x + 1.8f) < 0.001f || Mathf.Abs(transform.localPosition.x - 3.6f) < 0.001f || Mathf.Abs(transform.localPosition.x + 3.6f) < 0.001f)
			{
				targetBot.baseData.mDir = DuLieuCoBan.LoaiHuong.Front;
				_OnPlayerCollision();
			}	
		}
	}
	
	private void _OnCollision()
	{
		// Skips the whole scan while the shared NguoiChoi instance has nitro active.
		if(NguoiChoi.instance.isUsedNitro)
			return;
		
		
		Bounds bounds = targetBot.GetBounds();
		bounds.size += new Vector3(1f, 0, (1f + Random.Range(sensorSentivity[0], sensorSentivity[1])) * (4f + targetBot.speed / targetBot.baseData.correctedMaxSpeed));
		foreach(XeCoSo item in XeCoSo.carList)
		{
			if(item == targetBot)
				continue;
			if(item.type != XeCoSo.LoaiXe.XeDich)
				continue;
			Bounds itemBounds = item.GetBounds();
			bounds.Intersects(itemBounds);
		}	
	}
	
	private void _OnPlayerCollision()
	{
		XeCoSo car = targetPlayer != null ? (XeCoSo)targetPlayer : targetBot;	// the car this AI drives
		Bounds bounds = GetBounds();
		Bounds boundsExtend = bounds;
		float extendLengthZ = car.speed;
		// Example: with sensitivity range 0 to 1, a roll of 0.5, and speed at half of
		// correctedMaxSpeed, z grows by 1.5 × 4.5 = 6.75 and x grows by 1.
		boundsExtend.size += new Vector3(1f, 0, (1f + Random.Range(sensorSentivity[0], sensorSentivity[1])) * (4f + extendLengthZ / car.baseData.correctedMaxSpeed));
		XeCoSo other = null;
		for(int i = 0; i < XeCoSo.carList.Count; i++)
		{
			if(XeCoSo.carList[i] as XeCoSo == other)
				continue;
			if((XeCoSo.carList[i] as XeCoSo).GetInstanceID() == GetInstanceID())
				continue;
			other = XeCoSo.carList[i] as XeCoSo;
			Bounds itemBounds = other.GetBounds();
			Vector3 botArriveDestPos = car.mTrans.position;
			botArriveDestPos.y = 0;
			Vector3 carTargetToPos = other.transform.position;
			carTargetToPos.y = 0;
			float angleSensorBotAndTrafficCar = Mathf.Abs(Vector3.Angle(carTargetToPos - botArriveDestPos, Vector3.forward) - 180);
			// Cars already overlapping the collider itself are skipped; only cars reached by the
			// extended sensor alone lead to input.
			if(!bounds.Intersects(itemBounds))
			{
				if(other.type == XeCoSo.LoaiXe.XeDich && other.GetInstanceID() != GetInstanceID() &&  boundsExtend.Intersects(itemBounds) && (targetPlayer != null ? targetPlayer.damageElapsedTime : targetBot.damageElapsedTime) == 0f)
				{
					// The integer overload of Random.Range returns −10 to 9, so the input x stays
					// within a few pixels of the horizontal centre.
					if (targetPlayer != null) targetPlayer._OnInput(Screen.width * 0.5f + Random.Range(-10, 10));
					else targetBot._OnInput(Screen.width * 0.5f + Random.Range(-10, 10));
				}
			}
		}	
	}
	
	public Bounds GetBounds()
	{
		// Reads the collider of targetPlayer if it is set, otherwise the collider of targetBot.
		return (targetPlayer != null ? targetPlayer.mCollider : targetBot.mCollider).bounds;
	}
	
	public void _BotMove(int direction)
	{
	}
}
