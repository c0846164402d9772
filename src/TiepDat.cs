/*
 * Plays the landing and step clips at the world origin; landing clears the player's jump flag, and
 * steps play only after the game starts.
 */
using UnityEngine;

public class TiepDat : MonoBehaviour
{
	public AudioClip landingClip;
	public AudioClip stepClip;
	
	public void Landing()
	{
		AudioSource.PlayClipAtPoint(landingClip, Vector3.zero);
		NguoiChoi.instance.isJumping = false;
	}

	public void Step()
	{
		if (!NguoiChoi.instance.isGameStart) {
			return;
		}
		
		AudioSource.PlayClipAtPoint(stepClip, Vector3.zero);
	}
}
