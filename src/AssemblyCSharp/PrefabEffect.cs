/*
 * Ties one named prefab effect to a particle camera and keeps that camera's view in step with an
 * NGUI camera, so screen positions map into effect space. Move resizes the camera, repositions
 * m_effectGameObject and sets its tint alpha. MakeEffect spawns through the camera script using
 * the same mapping.
 */
using UnityEngine;
using System.Xml.Serialization;

namespace AssemblyCSharp
{
	public class PrefabEffect
	{
		/// <summary>
		/// cameraNum is a 1-based index into EffectPrefab.ParticleCameraList, while nguiCameraNum
		/// indexes NGUI2D.CameraList as given.
		/// </summary>
		public PrefabEffect(string sName, float sizeMinRate, int cameraNum, int nguiCameraNum)
		{
			m_sName = sName;
			m_pParticleCameraScript = EffectPrefab.ParticleCameraList[cameraNum - 1];
			m_nguiCameraNum = nguiCameraNum;
			SetSize(sizeMinRate, nguiCameraNum); 
		}
		
		public void SetSize(float sizeMinRate)
		{
			SetSize(sizeMinRate, m_nguiCameraNum);
		}
		
		protected void SetSize(float sizeMinRate, int m_nguiCameraNum)
		{
			m_sizeMinRate = sizeMinRate;
			// Orthographic size is rate times GetRateNum times the NGUI camera's size; for
			// example, 0.5 x 10 x 1 gives 5.
			m_pParticleCameraScript.camera.orthographicSize = m_sizeMinRate * EffectPrefab.GetRateNum(m_sName) * NGUI2D.CameraList[m_nguiCameraNum].orthographicSize;
		}
		
		protected Vector2 TranslateToEffectXY(float screenX, float screenY)
		{
			// The screen centre maps to (0,0) and y is flipped. With an 800x600 screen and a total
			// factor of 1, pixel (600,150) gives y = 150/300 = 0.5 and x = (200/400) x 4/3 ≈ 0.67.
			float y = ((Screen.height / 2 - screenY) / (Screen.height / 2)) * m_sizeMinRate * EffectPrefab.GetRateNum(m_sName) * NGUI2D.CameraList[m_nguiCameraNum].orthographicSize;
			float x = ((screenX - Screen.width / 2) / (Screen.width / 2)) * m_sizeMinRate * EffectPrefab.GetRateNum(m_sName) * 4f / 3f * NGUI2D.CameraList[m_nguiCameraNum].orthographicSize;
			
			return new Vector2(x, y);
		}		
		
		/// <summary>
		/// プレハブエフェクトを移動する（常時毎フレーム呼び出してください）
		/// </summary>
		/// <param name="screenX">x</param>
		/// <param name="screenY">y</param>
		public void Move(float screenX, float screenY, float sizeMinRate, float dwAlpha)
		{
			SetSize(sizeMinRate, m_nguiCameraNum);
			Vector2 pos = TranslateToEffectXY(screenX, screenY);
			// m_effectGameObject must be assigned before Move is called.
			m_effectGameObject.transform.localPosition = new Vector3(pos.x, pos.y, 1);
			// Alpha is applied only when the object has a renderer whose material exposes
			// _TintColor.
			if(m_effectGameObject.transform.renderer != null && m_effectGameObject.transform.renderer.material.HasProperty("_TintColor")){
				Color c = m_effectGameObject.transform.renderer.material.GetColor("_TintColor");
				c.a = dwAlpha;
				m_effectGameObject.transform.renderer.material.SetColor("_TintColor", c);
			}
		}
		
		public GameObject MakeEffect(string sName, float x, float y, float destoryTime)
		{
			Vector2 pos = TranslateToEffectXY(x, y);
			return m_pParticleCameraScript.MakeEffect(sName, pos, m_sizeMinRate, destoryTime);
		}
		
		private string m_sName;
		private float m_sizeMinRate;
		private ParticleCameraScript m_pParticleCameraScript;
		public GameObject m_effectGameObject;
		private int m_nguiCameraNum;
		private Color m_color;
	}
}
