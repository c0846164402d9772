/*
 * Item subtype adding a duration and a length to DoCoSo.
 */
using UnityEngine;

public class DoNamCham : DoCoSo {
	public float duration;
	public float length;
}
