/*
 * Item subtype carrying just a duration on top of DoCoSo.
 */
using UnityEngine;

public class DoHoaTo : DoCoSo {
	public float duration;
}
