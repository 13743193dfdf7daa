/*
 * Plays a 2D effect stored as separate atlas sprites named with the effect name plus a four-digit
 * frame suffix. The frame count comes from a cache in NGUI2D or from counting matching sprites in
 * the atlas. Draw swaps the sprite name on each frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace AssemblyCSharp
{
	public class Effect2DItemEx : Effect2DItemBase
	{
		/// <summary>
		/// Field initialisers run before the base constructor, so the base's MaxCnt read sees 10
		/// here; Init2DEffectEx later replaces the value. With a null atlas the count stays 10.
		/// </summary>
		protected int m_dwMaxCnt = 10;
		
		public Effect2DItemEx(string sName) : base(sName)
		{
            Init2DEffectEx();
		}
		
		public Effect2DItemEx(string sName, UIAtlas uiAtlas) : base(sName, uiAtlas)
		{
			if(uiAtlas != null){
				Init2DEffectEx();
			}
		}
		
		protected virtual void Init2DEffectEx()
		{
			m_dwMaxCnt = GetMaxCnt(m_sName);
			m_dwLoopStart = 0;
			m_dwLoopEnd = MaxCnt-1;
		}
		
		/// <summary>
		/// A negative argument leaves that bound unchanged, so SetLoop(-1, 8) moves only the end.
		/// </summary>
		public void SetLoop(int dwLooptStart, int dwLoopEnd)
		{
			if(dwLooptStart >= 0){
				m_dwLoopStart = dwLooptStart;
			}
			if(dwLoopEnd >= 0){
				m_dwLoopEnd = dwLoopEnd;
			}
		}
		
		protected virtual int GetMaxCnt(string sName)
		{
			int num = NGUI2D.EffectMaxNum(sName);
			if(num < 0){
				if(m_tAtlas != null){
					// Counts every sprite whose name starts with the effect name and caches the
					// result, so later instances skip the count.
					num = m_tAtlas.spriteList.Count(sp => {return sp.name.StartsWith(sName);});
					NGUI2D.AddEffectMaxNum(sName, num);
				}
				else{
					Debug.Log("no atlas " + sName);
				}
			}
			// Log and pause the editor, then assume 10 frames so playback can continue.
			if(num < 0){
				Debug.Log(sName);
				Debug.Break();
				num = 10;
			}
			
			return num;
		}
		
		public override int MaxCnt
		{
			get
			{
				return m_dwMaxCnt;
			}
		}
		
		protected override GameObject Draw(string sKey, Rect dispRect, float alpha, int layer, Vector3 rotation, int currectCnt)
		{
            // Frame 7 becomes the effect name followed by _0007.
            string sName = m_sName + "_" + currectCnt.ToString("0000");
			UISprite pSprite = NGUI2D.GetObjectUIWidget(sKey) as UISprite;
			if(pSprite == null) {
				pSprite = NGUI2D.AddSprite(sKey, m_tAtlas, m_sName);
			}
			if(pSprite.name != sName || !pSprite.gameObject.activeSelf){
				pSprite.atlas = m_tAtlas;
				pSprite.spriteName = sName;
				pSprite.gameObject.SetActive(true);
			}
			
            List<UIAtlas> atlasList = new List<UIAtlas>();
            atlasList.Add(m_tAtlas);

            return NGUI2D.DrawUITex(sKey, dispRect, sName, true, false, alpha, layer, atlasList, rotation, false, 1);
		}
	}
}
