/*
 * Plays a sprite-sheet effect from one atlas sprite by treating the sheet as a grid of equal
 * frames. Each draw shifts the sprite's outer and inner rectangles to the cell for the current
 * frame. The constructor sizes the grid from a per-name table. MaxCnt reports columns times rows,
 * so the base class's Move counts through every cell, and Draw turns that frame number into a
 * column and row. The copy constructor clones the grid and loop settings of a master instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace AssemblyCSharp
{
	public class Effect2DItem : Effect2DItemBase
	{	
		/// <summary>
		/// Pixel sizes of the whole sheet (TexW, TexH) and of one frame cell (ComaW, ComaH); the
		/// grid is sheet size divided by cell size.
		/// </summary>
		public struct EffectSize
		{
			public float TexW;
			public float TexH;
			public float ComaW;
			public float ComaH;
			
			public EffectSize(float tw, float th, float cw, float ch){
				TexW = tw;
				TexH = th;
				ComaW = cw;
				ComaH = ch;
			}
		}
		
		public class EffectFormat
		{
			/// <summary>
			/// Matches the name exactly; any other name falls back to a 1000x600 sheet of 100x100
			/// cells, giving 10 columns by 6 rows.
			/// </summary>
			public static EffectSize GetEffectComaSize(string sName)
			{
				switch (sName) {
				case "effectsample1":
					return new EffectSize(600,360,60,60);
				default:
					return new EffectSize(1000,600,100,100);
				}
			}
		}
		
		public Effect2DItem(string sName, Rect spriteRect, UIAtlas atlas) : base(sName, atlas)
		{
			EffectSize size = EffectFormat.GetEffectComaSize(sName);
			float wm = size.ComaW;//ComaW
			float hm = size.ComaH;//ComaH
			
			// The first cell keeps the sprite rect's top-left corner and takes the cell's width
			// and height; Draw offsets every frame from this origin.
			m_Dimention = new Rect(spriteRect.xMin, spriteRect.yMin, wm, hm);
			
			m_dwTotalWidth = size.TexW;//W
			m_dwTotalHeight = size.TexH;//H
			
			// Rounding tolerates sheet sizes that are not exact multiples of the cell; for
			// effectsample1, 600/60 gives 10 columns and 360/60 gives 6 rows.
			m_xNum = (int)Math.Round(m_dwTotalWidth / wm);
			m_yNum = (int)Math.Round(m_dwTotalHeight / hm);
		}
		
		public Effect2DItem(Effect2DItem effect2DMaster) : base(effect2DMaster.m_sName, effect2DMaster.m_tAtlas)
		{
			m_Dimention = new Rect(effect2DMaster.m_Dimention);
			m_dwTotalWidth = effect2DMaster.m_dwTotalWidth;
			m_dwTotalHeight = effect2DMaster.m_dwTotalHeight;
			m_xNum = effect2DMaster.m_xNum;
			m_yNum = effect2DMaster.m_yNum;
			m_dwLoopStart = effect2DMaster.m_dwLoopStart;
			m_dwLoopEnd = effect2DMaster.m_dwLoopEnd;
		}
		
		public override int MaxCnt
		{
			get
			{
				return m_xNum * m_yNum;
			}
		}
		
		protected override GameObject Draw(string sKey, Rect dispRect, float alpha, int layer, Vector3 rotation, int currectCnt)
		{
			// Wraps the frame into the grid.
			currectCnt %= m_xNum * m_yNum;
			UISprite pSprite = NGUI2D.GetObjectUIWidget(sKey) as UISprite;
	
			if(pSprite == null) {
				pSprite = NGUI2D.AddSprite(sKey, m_tAtlas, m_sName);
			}
			// The outer rect is reset to the first cell only when the sprite does not match this
			// effect or is inactive; otherwise the width and height left by the previous frame are
			// reused.
			if(pSprite.name != m_sName || !pSprite.gameObject.activeInHierarchy){
				pSprite.atlas = m_tAtlas;
				pSprite.spriteName = m_sName;
				
				pSprite.sprite.outer = new Rect(m_Dimention)
					;
				pSprite.gameObject.SetActive(true);
			}
			
			// Frames run row by row: with 10 columns, frame 23 gives column 3, row 2, so with
			// 100x100 cells the rect moves 300 right and 200 down from the origin.
			int x = (int)(currectCnt % m_xNum);
			int y = (int)(currectCnt / m_xNum);
			
			float x1 = pSprite.sprite.outer.width*x + 0;
			float y1 = pSprite.sprite.outer.height*y + 0;
			
			float orix = m_Dimention.xMin;
			float oriy = m_Dimention.yMin;
			
			pSprite.sprite.outer = new Rect(orix + x1, oriy + y1, pSprite.sprite.outer.width, pSprite.sprite.outer.height);
			// Inner is set equal to outer, so the cell is treated as one region with no border.
			pSprite.sprite.inner = new Rect(orix + x1, oriy + y1, pSprite.sprite.outer.width, pSprite.sprite.outer.height);
			pSprite.transform.localScale = new Vector3(dispRect.width, dispRect.height);
			List<UIAtlas> atlasList = new List<UIAtlas>();
	        atlasList.Add(pSprite.atlas);
			
			return NGUI2D.DrawUITex(sKey, dispRect, m_sName, true, false, alpha, layer, atlasList, rotation, false, 1);
		}
		
		private Rect m_Dimention;
		private float m_dwTotalWidth;
		private float m_dwTotalHeight;
		private int m_xNum;
		private int m_yNum;
	}
	
	
}
