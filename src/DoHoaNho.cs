/*
 * Item subtype that adds only a duration value to DoCoSo.
 */
using UnityEngine;

public class DoHoaNho : DoCoSo {
	public float duration;
}
