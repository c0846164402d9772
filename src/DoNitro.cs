/*
 * Item subtype adding a nitro speed and a duration to DoCoSo.
 */
using UnityEngine;

public class DoNitro : DoCoSo {

	public int nitroSpeed;
	public float duration;
}
