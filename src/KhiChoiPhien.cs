/*
 * Base for chained phases: subclasses override Play, and NextPhase starts the linked next object,
 * if one is set.
 */
using UnityEngine;

public class KhiChoiPhien : MonoBehaviour {
	
	public KhiChoiPhien nextPhaseObject = null;
	
	protected virtual void Start() {}
	protected virtual void Update() {}
	
	public virtual void Play() {}
	
	public virtual void NextPhase() {
		if(nextPhaseObject != null) nextPhaseObject.Play();
	}
		
}
