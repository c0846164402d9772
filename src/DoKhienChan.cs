/*
 * Item subtype with no members of its own beyond DoCoSo.
 */
using UnityEngine;

public class DoKhienChan : DoCoSo {
}
