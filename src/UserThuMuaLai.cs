/*
 * Keeps at most one rebuy popup alive. Create destroys any earlier one, spawns a fresh popup from
 * a Resources prefab and records it. ReleaseObject and OnExit destroy it and clear that record.
 */
using UnityEngine;

public class UserThuMuaLai : MonoBehaviour
{
		private static UserThuMuaLai currentRebuyUser = null;

		private long reciveAccountSeq = 0;

		public static UserThuMuaLai Create ()
		{		
				ReleaseObject ();

				GameObject iapUI = (GameObject)GameObject.Instantiate (Resources.Load ("UI/Prefabs/UserThuMuaLai"));
				
				GameObject root = GameObject.FindGameObjectWithTag ("Popup");
				// Without a Popup-tagged object, the popup stays at the scene root with the
				// prefab's own transform.
				if (root != null) {
						iapUI.transform.parent = root.transform;
						iapUI.transform.localPosition = new Vector3 (0, 0, -5);
						iapUI.transform.localRotation = Quaternion.identity;
						iapUI.transform.localScale = Vector3.one;
				}
				
				UserThuMuaLai cc = iapUI.GetComponent<UserThuMuaLai> ();
				
				currentRebuyUser = cc;
				
				return cc;
	}	
	
		public static void ReleaseObject ()
		{
				if (currentRebuyUser == null) {
						return;			
				}

				GameObject.Destroy (currentRebuyUser.gameObject);
				
				currentRebuyUser = null;
		}
	
		void OnExit ()
		{
				ReleaseObject ();
		}
	
		void BuyOk ()
		{
				
		}
}
