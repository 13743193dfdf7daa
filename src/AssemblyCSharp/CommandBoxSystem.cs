/*
 * Draws a command box with its title label in yellow, 250 pixels to the left, and a selection
 * arrow whose colour and motion depend on IsActive. The constructor places the box at the given x
 * and y, uses the title as the drawing key, and clears both skins after SetSkin("line"). SetActive
 * only decides whether the arrow texture is drawn.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AssemblyCSharp
{
	public class CommandBoxSystem : CommandBox
	{
		protected string m_sTitle;
		protected bool m_isActive=false;
		protected int m_dwTitleFontSize=20;

		public CommandBoxSystem (string sTitle,float x ,float y, int value, List<CommandItem> vtCommandItems) 
			: base(vtCommandItems, vtCommandItems.Count)
		{
			m_rect.x=x;
			m_rect.y=y;
			m_sTitle=sTitle;
			m_sKey=sTitle;
			m_dwItemCntX=value;
			SetSkin("line");
			m_sSkin2=string.Empty;
			m_sSkin=string.Empty;
		}

		public void SetTitleFontSize(int dwTitleFontSize){
			m_dwTitleFontSize = dwTitleFontSize;
		}

		/// <summary>
		/// 描画
		/// </summary>
		public override void Draw ()
		{
			base.Draw();

			Rect titleRect=new Rect(m_rect.xMin-250,m_rect.yMin,200,m_rect.height);
			NGUI2D.DrawUILabel(m_sTitle, titleRect, m_sTitle
				, m_dwTitleFontSize, Color.yellow, UIWidget.Pivot.Center,false);
		}

		public void SetActive(bool isActive){
			m_isActive = isActive;
		}

		protected override void DrawArrow(Rect rect, ref Color color){
			// An IsActive of 0 draws nothing and 1 turns the text yellow and bobs the arrow by
			// GenericUpDownCnt/5. A value of 2 greys the text, and any value other than 1 holds
			// the arrow still and greys GUI.color until it is restored below.
			if (IsActive!=0) {
				if(IsActive==1)
					color=Color.yellow;
				else if (IsActive==2)
					color =Color.gray;
				Rect arwRect=new Rect(rect);
				arwRect.width=32;
				
				float cos = GameStartScript.GenericUpDownCnt / 5f;
				
				Color sColor = GUI.color;
				if(IsActive!=1){
					cos=0;
					GUI.color=Color.gray;
				}
				arwRect.x-=24+cos;
				if(m_isActive)
					NGUI2D.DrawUITexture ("_矢印_", arwRect, "矢印",true, true, 1.0f, 0,m_dwPanelNum);
				GUI.color=sColor;
			}
		}
	}
}
