/*
 * Holds references to one car's effect particle systems, each found by its object name inside an
 * instantiated effect prefab. Setting must run first. It loads the car's effect prefab from
 * Resources, plus a robot variant when the player's base data has a robot. It parents each copy to
 * a root bone, fills the fields from the default copy and stops every system found. Refresh then
 * points the same fields at the default or robot copy's systems, plays the speed effect and stops
 * the rest.
 */
using UnityEngine;
/// <summary>
/// Director of effects.
/// 管理车特效的脚本
/// </summary>
public class HieuUngQuanLy : MonoBehaviour 
{
	[HideInInspector]
	public ParticleSystem speed = null;
	[HideInInspector]
	public ParticleSystem slipStream = null;
	[HideInInspector]
	public ParticleSystem nitro = null;
	[HideInInspector]
	public ParticleSystem sparkFront = null;
	[HideInInspector]
	public ParticleSystem sparkLeft = null;
	[HideInInspector]
	public ParticleSystem sparkRight = null;
	[HideInInspector]
	public ParticleSystem magnet = null;
	[HideInInspector]
	public ParticleSystem taillightLeft = null;
	[HideInInspector]
	public ParticleSystem taillightRight = null;
	[HideInInspector]
	public ParticleSystem dustSoil = null;
	[HideInInspector]
	public ParticleSystem shadowEF = null;
	[HideInInspector]
	public ParticleSystem bigEF = null;
	[HideInInspector]
	public ParticleSystem explisionEffect = null;
	[HideInInspector]
	public ParticleSystem oilSpotsEffect = null;
	[HideInInspector]
	public ParticleSystem bubbleEffect = null;
	[HideInInspector]
	public GameObject defaultEffectObject = null;
	[HideInInspector]
	public GameObject robotEffectObject = null;

	/// <summary>
	/// Fields whose name is not found in the chosen copy keep their previous reference, so they may
	/// still point at the other copy's systems.
	/// </summary>
	public void Refresh(bool isRobot)
	{
		GameObject effectObject;

		if(isRobot)
		{
			effectObject = robotEffectObject;
		}
		else
		{
			effectObject = defaultEffectObject;
		}

		// Returns without changing any field when the chosen copy does not exist, for example
		// isRobot with no robot effect created by Setting.
		if(effectObject == null)
		{
			return;
		}
		// This search includes the root object itself but skips inactive objects, so inactive
		// systems are neither rebound nor stopped.
		ParticleSystem[] particleSystems = effectObject.GetComponentsInChildren<ParticleSystem>();
		foreach(ParticleSystem p in particleSystems)
		{
			bool playFlag = false;
			if(p.name == "car_speed_up0")
			{
				speed = p;
				speed.Play();
				playFlag = true;
			}
			else if(p.name == "speed_ring")
			{
				slipStream = p;
			}
			else if(p.name == "SuperPower02")
			{
				nitro = p;
			}
			else if(p.name == "spark_front")
			{
				sparkFront = p;
			}
			else if(p.name == "spark_left")
			{
				sparkLeft = p;
			}
			else if(p.name == "spark_right")
			{
				sparkRight = p;
			}
			else if(p.name == "magnet")
			{
				magnet = p;
			}
			else if(p.name == "taillight_left")
			{
				taillightLeft = p;
			}
			else if(p.name == "taillight_right")
			{
				taillightRight = p;
			}
			else if(p.name == "dust_soil")
			{
				dustSoil = p;
			}
			else if(p.name == "shadow_EF")
			{
				shadowEF = p;
			}
			else if(p.name == "SuperPower_big")
			{
				bigEF = p;
			}
			else if(p.name == "burn")
			{
				explisionEffect = p;
			}
			else if(p.name == "Oil")
			{
				oilSpotsEffect = p;
			}
			else if(p.name == "Poly_B_EFF")
			{
				bubbleEffect = p;
			}

			// Every system except the speed effect is stopped, whether or not its name matched a
			// field.
			if(!playFlag)
			{
				p.Stop();
			}
		}
	}

	public void Setting()
	{
		NguoiChoi player = NguoiChoi.instance;
		string carName = player.carName.ToString();

		// The car name fills both placeholders: a car name X loads "Car/X/X_Effect". The as cast
		// yields null when the loaded asset is not a GameObject.
		defaultEffectObject = Instantiate(Resources.Load(string.Format("Car/{0}/{0}_Effect", carName))) as GameObject;
		defaultEffectObject.name = carName + "_Effect";
		defaultEffectObject.transform.parent = player.baseData.rootBone.transform;

		// Without a robot in base data, robotEffectObject stays unset, and Refresh(true) then
		// returns early.
		if(player.baseData.robot != null)
		{
			robotEffectObject = Instantiate(Resources.Load(string.Format("Car/{0}/{0}_Robot_Effect", carName))) as GameObject;
			robotEffectObject.name = carName + "_Robot_Effect";
			robotEffectObject.transform.parent = player.baseData.robotRootBone.transform;
		}

		ParticleSystem[] particleSystems = defaultEffectObject.GetComponentsInChildren<ParticleSystem>();
		foreach(ParticleSystem p in particleSystems)
		{
			if(p.name == "car_speed_up0")
			{
				speed = p;
			}
			else if(p.name == "speed_ring")
			{
				slipStream = p;
			}
			else if(p.name == "SuperPower02")
			{
				nitro = p;
			}
			else if(p.name == "spark_front")
			{
				sparkFront = p;
			}
			else if(p.name == "spark_left")
			{
				sparkLeft = p;
			}
			else if(p.name == "spark_right")
			{
				sparkRight = p;
			}
			else if(p.name == "magnet")
			{
				magnet = p;
			}
			else if(p.name == "taillight_left")
			{
				taillightLeft = p;
			}
			else if(p.name == "taillight_right")
			{
				taillightRight = p;
			}
			else if(p.name == "dust_soil")
			{
				dustSoil = p;
			}
			else if(p.name == "shadow_EF")
			{
				shadowEF = p;
			}
			else if(p.name == "SuperPower_big")
			{
				bigEF = p;
			}
			else if(p.name == "burn")
			{
				explisionEffect = p;
			}
			else if(p.name == "Oil")
			{
				oilSpotsEffect = p;
			}
			else if(p.name == "Poly_B_EFF")
			{
				bubbleEffect = p;
			}

			// Clearing playOnAwake and stopping leaves each found system idle until a later call
			// such as Refresh plays it.
			p.playOnAwake = false;
			p.Stop();
		}
	}
}
