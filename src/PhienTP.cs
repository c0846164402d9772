/*
 * Base for screens run as a phase machine: each LoaiPhine phase maps to one overridable method,
 * and a subclass's Update runs the current phase once per frame through phaseProc. All the phase
 * methods do nothing here.
 */
using UnityEngine;
using P31RestKit;

public class PhienTP : MonoBehaviour {
	
	public enum LoaiPhine {
		Create,			//Create
		Init,			//Init
		Process,		//Process
		Clear,			//Clear
		Release,		//Release
		Connecting,		//Connecting			
		MAX_COUNT_PHASE	//갯수
	};
	
	public delegate void PhaseProc();
	public LoaiPhine phase;
	/// <summary>
	/// Sized by MAX_COUNT_PHASE so each phase has a slot. Awake binds the slots to virtual methods,
	/// so subclass overrides are what run; a subclass that overrides Awake must call base.Awake, or
	/// the slots stay null.
	/// </summary>
	public PhaseProc[] phaseProc = new PhaseProc[(int)PhienTP.LoaiPhine.MAX_COUNT_PHASE]; 
	
	virtual protected void Awake () 
	{
		phaseProc[(int)PhienTP.LoaiPhine.Create] = Create;	
		phaseProc[(int)PhienTP.LoaiPhine.Init] = Init;
		phaseProc[(int)PhienTP.LoaiPhine.Process] = Process;
		phaseProc[(int)PhienTP.LoaiPhine.Clear] = Clear;
		phaseProc[(int)PhienTP.LoaiPhine.Release] = Release;		
		phaseProc[(int)PhienTP.LoaiPhine.Connecting] = Connecting;					
	}
	//Create
	virtual public void Create() {
	}
	
	//Init
	virtual public void Init()
	{
	}
	
	//Process
	virtual public void Process() 
	{
	}	
	
	//Clear
	virtual public void Clear()
	{
	}
	
	//Release
	virtual public void Release()
	{
	}

	//Connecting
	virtual public void Connecting()
	{
	}	
	
	virtual public void Visible( bool flag )
	{
		NGUITools.SetActive(gameObject,flag);
	}
	
	virtual public void ReFresh()
	{
	}	
}
