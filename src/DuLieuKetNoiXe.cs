/*
 * Editor-time setup for a car or robot prefab. When linkNow is ticked, the next Update loads clips
 * from Resources into this object's Animation and gives a TiepDat component its sound clips. For
 * player cars it also assigns a material to the first skinned mesh renderer below it.
 * ExecuteInEditMode lets Update run in the editor, while Start switches the component off in play
 * mode. Clip paths come from the type name for ordinary cars and from the lowercased carName for
 * robot variants. Material paths combine carName with the materialName table. linkNow is cleared
 * at the end, so each tick does one pass.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DuLieuKetNoiXe : MonoBehaviour {

	/// <summary>
	/// Ticked in the inspector to start one loading pass in Update; reset to false when the pass
	/// ends.
	/// </summary>
	public bool linkNow;
    /// <summary>
    /// Update loops from 0 up to MAX_COUNT, so MAX_COUNT must stay last for every clip kind before
    /// it to get a pass.
    /// </summary>
    public enum LoaiHoatDong
    {
        damage,
        explosion,
        jump,
        race,
        rotate,
        car2robot,
        robot2car,

        MAX_COUNT,
    }

    /// <summary>
    /// Its name is the folder and file prefix of the shared clips for non-robot objects, for
    /// example Car/CAR_5/CAR_5@damage.
    /// </summary>
    public enum LoaiChuyenDong
    {
        CAR_5,
        CAR_200,
        Robot,
        helly,
    }
    public LoaiChuyenDong type;

    public CBQuanLy.LoaiXe carName;
    public CBQuanLy.CapDoXe classType;
    public bool isPlayer;
    /// <summary>
    /// Marks the robot variant. DuLieuCoBan uses it to tell model from robot, and here it switches
    /// paths to the lowercased carName with a _robot part.
    /// </summary>
    public bool isAddedRobot;
	// Use this for initialization
	void Start () {
        // In play mode the component disables itself, so the loading only ever runs in the editor.
        if (UnityEngine.Application.isPlaying)
            this.enabled = false;
	}

    /// <summary>
    /// Indexed by (int)carName, so its order must match CBQuanLy.LoaiXe entry for entry; a car
    /// value past its last entry throws when indexed.
    /// </summary>
    private string[] materialName = new string[] {
        "PinkMiniVan", 
        "CyanMiniVan",
        "Camaro",
        "SUVX5",
        "Cadilac",
        "AudiTT",
        "BMW",
        "Mustang",
        "RX8",
        "MiniVan",
        "Beetle",
        "LegoF1Red",
        "Hummer",
        "Minicooper",
        "SportMotor",
        "CruiserMotor",
        "Lada",
        "ToonBluePolice",
        "ToonRedFireDept",
        "ToonPinkVan",
        "Gallardo",
        "ToonHelicopter",
        "Porsche",
        "BH",
        "Vanquish",
        "RocketCarRed",
        "RocketCarYellow",
        "Wave"
        };
	
	// Update is called once per frame
	void Update () {	
		if(linkNow)
		{
			// Makes sure there is an Animation to add clips to.
			if (GetComponent<Animation>() == null)
				gameObject.AddComponent<Animation>();
			
			// Any earlier TiepDat is removed, so this pass sets its sound clips afresh.
			if (gameObject.GetComponent<TiepDat> () != null)
				GameObject.DestroyImmediate (gameObject.GetComponent<TiepDat> ());
		
			for (int i = 0; i < (int)LoaiHoatDong.MAX_COUNT; ++i)
			{
				LoaiHoatDong procType = (LoaiHoatDong)i;
				switch(procType)
				{
				case LoaiHoatDong.damage:
				case LoaiHoatDong.explosion:
				case LoaiHoatDong.rotate:
                    // Robots load Car/<name>/<name>_robot@<kind> and other objects load
                    // Car/<type>/<type>@<kind>. The loaded prefab's clip of the same name is then
                    // added here under that name.
                    GameObject link = null;
                    if (isAddedRobot)
                        link = Resources.Load(string.Format("Car/{0}/{0}_robot@{1}", carName.ToString().ToLower(), procType.ToString())) as GameObject;
                    else
                        link = Resources.Load(string.Format("Car/{0}/{0}@{1}", type.ToString(), procType.ToString())) as GameObject;
                    Debug.Log("damage: " + link);
                    if (link != null)
                    {
                        animation.AddClip(link.animation[procType.ToString()].clip, procType.ToString());
                        if (procType == LoaiHoatDong.race)
                            animation.clip = link.animation[procType.ToString()].clip;
                    }
					break;

				case LoaiHoatDong.jump:
                    // Only the player's car, not its robot, gets a jump clip. The helicopter takes
                    // it from the helly folder and every other car from CAR_5. TiepDat is then
                    // recreated with the landing sound.
                    if (isPlayer && !isAddedRobot)
                    {
                        AnimationClip jumpingAnim; 
                        if (carName == CBQuanLy.LoaiXe.ToonHelicopter)
                            jumpingAnim = Resources.Load(string.Format("Car/{0}/{1}", LoaiChuyenDong.helly.ToString(), procType.ToString())) as AnimationClip;
                        else
                            jumpingAnim = Resources.Load(string.Format("Car/{0}/{1}", LoaiChuyenDong.CAR_5.ToString(), procType.ToString())) as AnimationClip;
                        Debug.Log("Animation : " + jumpingAnim);
                        if (jumpingAnim != null)
                        {
                            animation.AddClip(jumpingAnim, procType.ToString());
                            if (gameObject.GetComponent<TiepDat>() != null)
                                GameObject.DestroyImmediate(gameObject.GetComponent<TiepDat>());

                            TiepDat trigger = gameObject.AddComponent<TiepDat>();
                            trigger.landingClip = Resources.LoadAssetAtPath("Assets/02_Game/Sounds/jump landing.wav", typeof(AudioClip)) as AudioClip;
                        }
                    }
					break;
				
				case LoaiHoatDong.race:
                    // Robots load a bare clip at Car/<lowercased name>/race, make it the default
                    // clip and give TiepDat the running sound. Other objects take race from the
                    // shared type prefab and make it the default clip.
                    if (isAddedRobot)
                    {
                        AnimationClip raceClip = Resources.Load(string.Format("Car/{0}/{1}", carName.ToString().ToLower(), procType.ToString())) as AnimationClip;
                        Debug.Log(raceClip);
                        if (raceClip != null)
                        {
                            animation.AddClip(raceClip, procType.ToString());
                            animation.clip = raceClip;

                            TiepDat trigger = gameObject.GetComponent<TiepDat>();
                            if (trigger == null)
                                trigger = gameObject.AddComponent<TiepDat>();

                            trigger.stepClip = Resources.LoadAssetAtPath("Assets/02_Game/Sounds/Roboca_run.wav", typeof(AudioClip)) as AudioClip;
                        }
                    }
                    else
                    {
                        GameObject carLink = Resources.Load(string.Format("Car/{0}/{0}@{1}", type.ToString(), procType.ToString())) as GameObject;
                        Debug.Log(carLink);
                        if (carLink != null)
                        {
                            animation.AddClip(carLink.animation[procType.ToString()].clip, procType.ToString());
                            if (procType == LoaiHoatDong.race)
                                animation.clip = carLink.animation[procType.ToString()].clip;
                        }
                    }
					break;

                case LoaiHoatDong.car2robot:
                case LoaiHoatDong.robot2car:
                    // Transform clips are only added for a player robot. The landing sound is only
                    // filled in if TiepDat does not already have one.
                    if (isAddedRobot && isPlayer)
                    {
                        GameObject robotLink = Resources.Load(string.Format("Car/{0}/{0}_robot@{1}", carName.ToString().ToLower(), procType.ToString())) as GameObject;
                        Debug.Log(robotLink);
                        if (robotLink != null)
                        {
                            animation.AddClip(robotLink.animation[procType.ToString()].clip, procType.ToString());

                            TiepDat trigger = gameObject.GetComponent<TiepDat>();
                            if (trigger == null)
                                trigger = gameObject.AddComponent<TiepDat>();

                            if (trigger.landingClip == null)
                                trigger.landingClip = Resources.LoadAssetAtPath("Assets/02_Game/Sounds/jump landing.wav", typeof(AudioClip)) as AudioClip;
                        }
                    }
                    break;
				}
			}
			// Keeps the default race clip from starting by itself.
			animation.playAutomatically = false;

            if (isPlayer)
            {
                // The position is saved and restored around the material assignment.
                Vector3 prevPos = transform.position;
                transform.position = Vector3.zero;

                SkinnedMeshRenderer renderer = GetComponentInChildren<SkinnedMeshRenderer>();
                Debug.Log(materialName[(int)carName]);
                Material material;
                // A class-specific material, <table name>_robot_<classType> or <table
                // name>_<classType>, is tried first, then the plain name. Robot folders use the
                // lowercased car name, while car folders keep carName's case.
                if (isAddedRobot)
                {
                    string loadingString = string.Format("Car/{0}/Materials/{1}_robot_{2}", carName.ToString().ToLower(), materialName[(int)carName], classType.ToString());
                    Debug.Log(loadingString);
                    material = Resources.Load(loadingString, typeof(Material)) as Material;
                    if (material == null)
                    {
                        loadingString = string.Format("Car/{0}/Materials/{1}_robot", carName.ToString().ToLower(), materialName[(int)carName]);
                        Debug.Log(loadingString);
                        material = Resources.Load(loadingString, typeof(Material)) as Material;
                    }
                }
                else
                {
                    string loadingString = string.Format("Car/{0}/Materials/{1}_{2}", carName.ToString(), materialName[(int)carName], classType.ToString());
                    Debug.Log(loadingString);
                    material = Resources.Load(loadingString, typeof(Material)) as Material;
                    if (material == null)
                    {
                        loadingString = string.Format("Car/{0}/Materials/{1}", carName.ToString(), materialName[(int)carName]);
                        Debug.Log(loadingString);
                        material = Resources.Load(loadingString, typeof(Material)) as Material;
                    }
                }
                // If both lookups fail, the renderer gets a null material.
                renderer.sharedMaterial = material;

                transform.position = prevPos;
            }
            
            linkNow = false;
		}
	}

    /// <summary>
    /// Depth-first search for the first transform named Bone_wheel, checking each node before its
    /// children; returns null if none is found.
    /// </summary>
    GameObject FindRootObject(Transform t)
    {
        if (t.name == "Bone_wheel")
            return t.gameObject;

        for (int i = 0; i < t.childCount; ++i)
        {
            GameObject result = FindRootObject(t.GetChild(i));
            if (result != null)
                return result;
        }
        return null;
    }
}
