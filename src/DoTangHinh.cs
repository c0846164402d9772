/*
 * Item subtype adding just a duration to DoCoSo.
 */
using UnityEngine;

public class DoTangHinh : DoCoSo {

	public float duration;
}
