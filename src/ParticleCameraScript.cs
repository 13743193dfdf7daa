/*
 * Spawns effect prefabs as children of this camera and moves each whole hierarchy onto the
 * camera's layer. It also keeps a list of timed effects that count down in Update. ParticleTimer
 * is one entry in that list: frames left, a name checked in the scene, and the object to destroy.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ParticleTimer
{
	public int LeftTime;
	public string m_sName;
	public GameObject EffectObject;

	public ParticleTimer(int leftTime,string sName,GameObject go)
	{
		LeftTime = leftTime;
		m_sName = sName;
		EffectObject = go;
	}
}

public class ParticleCameraScript : MonoBehaviour {
	List<ParticleTimer> m_vtEffectList = new List<ParticleTimer>();

	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (m_vtEffectList.Count > 0)
		{
			// Each entry counts down once per frame. The expired entries are copied with ToList,
			// so they can be removed from m_vtEffectList inside the loop. The object is destroyed
			// only if something with that name is found in the scene, but the entry is removed
			// either way.
			m_vtEffectList.ForEach(pt=>pt.LeftTime--);
			m_vtEffectList.Where(pt=>pt.LeftTime <= 0).ToList().ForEach(pt=>
			{
				if (GameObject.Find(pt.m_sName))
				{
					GameObject.Destroy(pt.EffectObject);
				}
				m_vtEffectList.Remove(pt);
			});
		}
	}

	public static int GetCameraNum(int layer,int baseNum)
	{
		return layer - baseNum;
	}

	public static int GetLayerNum(int mask,int baseNum)
	{
		// Rounded log base 2 of the mask. A single-bit mask such as 65536 gives its layer, 16.
		return (int)(Math.Round(Math.Log(mask,2)));
	}

	/// <summary>
	/// Recurses through all children so the whole hierarchy renders on the same layer.
	/// </summary>
	public static void SetGameObjectLayer(GameObject go,int layer)
	{
		go.layer = layer;
		for (int i = 0; i < go.transform.childCount; i++)
		{
			GameObject child = go.transform.GetChild(i).gameObject;
			SetGameObjectLayer(child,layer);
		}
	}

	public GameObject MakeEffect(string sName,Vector2 vec2,float sizeMinRate,float destoryTime)
	{
		GameObject goOld = GameStartScript.GetGameObject(sName);
		GameObject go = GameStartScript.Instantiate2(goOld) as GameObject;
		go.transform.parent = this.transform;
		go.transform.localPosition = new Vector3(vec2.x,vec2.y,1);
		int a = ParticleCameraScript.GetLayerNum(this.camera.cullingMask,16);
		ParticleCameraScript.SetGameObjectLayer(go,a);
		if (destoryTime>0)
		{
			// A positive time in seconds schedules destruction; zero or less leaves the object
			// alive.
			GameObject.Destroy(go,destoryTime);
		}
		if (sName == "Purple Ball FX Prefab")
		{
			ParticleSystemRenderer psr = go.GetComponent<ParticleSystemRenderer>();
			if (psr != null)
			{
				// Only this prefab has its maximum particle size divided by sizeMinRate.
				psr.maxParticleSize /= sizeMinRate;
			}
		}
		return go;
	}
}
