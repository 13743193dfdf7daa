/*
 * Holds shared state for prefab particle effects: the particle cameras, the names of particle
 * prefabs found under the template camera, and the 3D effect objects spawned on the stage.
 * InitializeParticleCamera must run first. It fills ParticleList, which EffectData.IsPrehab
 * searches, and ParticleCameraList, which PrefabEffect indexes. MakeEffect3D instantiates a named
 * prefab at the position of mas, scales its particle components and puts it on layer 8.
 * SetEffect3D also records the object so that Destory3DEffectObjects can remove all of them at
 * once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;


namespace AssemblyCSharp
{
	/// <summary>
	/// プレハブのエフェクト
	/// </summary>
	public class EffectPrefab
	{	
		public static int EffectSelectedNum = 0;
		
		protected static List<ParticleCameraScript> m_vtParticleCameraList = new List<ParticleCameraScript>();
		public static List<ParticleCameraScript> ParticleCameraList{
			get{
				return m_vtParticleCameraList;
			}
		}
		
		protected static List<string> m_vtParticleList = new List<string>();
		
		public static List<string> ParticleList{
			get{
				return m_vtParticleList;
			}
		}
		public static List<string> ParticleList2D{
			get{
				return NGUI2D.EffectExStringList;
			}
		}
		
		protected static List<GameObject> m_vt3DEffectObjects = new List<GameObject>();
		
		/// <summary>
		/// Index 0 holds the template camera itself; clones fill indexes 1 to num-1 and are named
		/// ParticleCamera2 up to ParticleCamera plus num, so list index k-1 holds camera k.
		/// </summary>
		public static void InitializeParticleCamera(GameObject camera, int num)
		{
			m_vtParticleCameraList = new List<ParticleCameraScript>();
			int dwCfgCull = camera.camera.cullingMask;
			
			m_vtParticleCameraList.Add(camera.GetComponent<ParticleCameraScript>());
			
			for(int i=m_vtParticleCameraList.Count;i < num;i++){
				// A camera left over with the same name from an earlier call is destroyed before
				// its replacement is made.
				GameObject CameraCopyObject = GameObject.Find("ParticleCamera" + (i+1).ToString());
				if(CameraCopyObject != null){
					UnityEngine.Object.Destroy(CameraCopyObject);
				}
				
				GameObject effectCamera = (GameObject)UnityEngine.Object.Instantiate(camera);
				effectCamera.SetActive(true);
				effectCamera.name = "ParticleCamera" + (i+1).ToString();
				
				// Each clone's children are the template's particle prefabs: their names are
				// recorded once for ParticleList, then removed from the clone. Destroy is deferred
				// to the end of the frame, so childCount and GetChild(j) stay stable during this
				// loop.
				for(int j = 0;j < effectCamera.transform.childCount;j++){					
					if(!m_vtParticleList.Contains(effectCamera.transform.GetChild(j).gameObject.name)){
						m_vtParticleList.Add(effectCamera.transform.GetChild(j).gameObject.name);
					}
					
					
					UnityEngine.Object.Destroy(effectCamera.transform.GetChild(j).gameObject);
				}
				
				// The template's culling mask is shifted left by i bits: a mask of 256 becomes 512
				// for i = 1 and 1024 for i = 2.
				effectCamera.camera.cullingMask = dwCfgCull * (int)Math.Pow(2, i);
				
				m_vtParticleCameraList.Add(effectCamera.GetComponent<ParticleCameraScript>());
			}
		}
		
		/// <summary>
		/// Destroys every tracked object; the list keeps its entries.
		/// </summary>
		public static void Destory3DEffectObjects()
		{
			m_vt3DEffectObjects.ForEach(go => {
				UnityEngine.Object.Destroy(go);
			});	
		}
		
		/// <summary>
		/// Multiplier for a particle camera's orthographic size in PrefabEffect: 10 for the listed
		/// prefabs, 0.25 for the two runes and 1 otherwise.
		/// </summary>
		public static float GetRateNum(string sName)
		{
			switch(sName){
				case "HitEffect01":
				case "HitEffect02":
				case "HitEffect03":
				case "GuardEffect01":
				case "GuardEffect02":
				case "GuardEffect03":
				case "GroundHit01":
				case "GroundHit02":
				case "GroundHit03":
				case "Torch(Blue)":
				case "Torch":
				case "Flash01":
				case "Flash02":
				case "Ring":
				case "Ring2x":
				case "Shockwave":
				case "ShockFlash":
				case "Exploding Fireball Prefab":
				case "Golden Dust Prefab":
				case "Warp FX Prefab":
				case "TimeWarpFX Prefab":
				case "Red Spirit Wave FX Particle Prefab":
				case "MagicSparks Prefab":
					return 10;
				case "Blue Rune":
				case "Red Rune":
					return 0.25f;
				default:
					return 1;
			}
		}
		
		public static GameObject MakeEffect3D(string sName, Mas mas, float dwSize, Vector3 rotation, float lifeTime, float height, bool isLoop, Color color)
		{
			GameObject effectObject = GameStartScript.GetGameObject(@sName);

			Vector3 pos = Vector3.zero;
			CommonFunctions.SetPositon(ref pos, mas);
			// Height is measured above the MasHeight that the stage map data gives for mas.
			pos.y = StageScript.MapData.GetMasData(mas).MasHeight + height;
			
			GameObject item = GameStartScript.Instantiate2(effectObject, pos, Quaternion.Euler(rotation));
			
			List<ParticleSystem> partList = item.GetComponentsInChildren<ParticleSystem>().ToList();
			List<ParticleSystemRenderer> renList = item.GetComponentsInChildren<ParticleSystemRenderer>().ToList();
			List<ParticleEmitter> emitters = item.GetComponentsInChildren<ParticleEmitter>().ToList();
			
			// Size scales the renderers' max particle size, each system's start size, any legacy
			// emitter sizes and the root scale; every system also gets the loop flag and start
			// colour.
			renList.ForEach(ren => {
				ren.maxParticleSize *= dwSize;})
			;
			partList.ForEach(part => {
				if(part.particleEmitter != null){
					part.particleEmitter.minSize *= dwSize;
					part.particleEmitter.maxSize *= dwSize;
				}
				
				part.loop = isLoop; 
				part.startSize *= dwSize;
				part.startColor = color;
			});
			
			emitters.ForEach(emitter => {
				emitter.minSize *= dwSize;
				emitter.maxSize *= dwSize;
			});
			
			item.transform.localScale *= dwSize;
			
			// A zero or negative lifetime, such as the SetEffect3D default of -1, leaves the
			// object alive until it is destroyed explicitly.
			if(lifeTime > 0f){
				UnityEngine.Object.Destroy(item, lifeTime);
			}
			
			// Only the root and its direct children move to layer 8; deeper descendants keep their
			// layer.
			item.layer = 8;
			
			for(int i=0;i < item.transform.GetChildCount();i++){
				item.transform.GetChild(i).gameObject.layer = 8;
			}
			
			return item;
		}
		
		public static void SetEffect3D(string sName, Mas mas, float dwSize, Vector3 rotation, float lifeTime = -1f, float height = 0.5f, bool isLoop = false, Color? color = null)
		{
			// A null colour means white, and the object is tracked for Destory3DEffectObjects.
			GameObject item = MakeEffect3D(sName, mas, dwSize, rotation, lifeTime, height, isLoop, color ?? Color.white);
			m_vt3DEffectObjects.Add(item);
		}
		

	}
}
