/*
 * Uses the box's column counter as a value from 0 to m_dwMax. GetMaxCnt returns that maximum,
 * which ItemCnt clamps to. Move steps the value by m_dwStep on left or right. Draw shows the first
 * item's label, a bar filled in proportion to the value, and then the last item's label.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AssemblyCSharp
{
	/// <summary>
	/// 0からmaxまでの値のゲージ（音量）。左右で10ずつ増減し、端で止まる。
	/// 値はm_dwItemCntXに持ち、GetSelectedCntで返る。項目は左端と右端の表示（小・大）。
	/// </summary>
	public class CommandBoxGage : CommandBoxSystem
	{
		protected int m_dwMax;
		protected int m_dwStep = 10;
		protected float m_fGageWidth = 150f;

		public CommandBoxGage(string sTitle, float x, float y, int value, int max, List<CommandItem> vtCommandItems)
			: base(sTitle, x, y, value, vtCommandItems)
		{
			m_dwMax = max;
		}

		/// <summary>
		/// 値の最大
		/// </summary>
		public override int GetMaxCnt()
		{
			// ItemCnt clamps to this, so GetSelectedCnt never reports more than the maximum.
			return m_dwMax;
		}

		public override string Move()
		{
			if (IsActive == 1)
			{
				if (InputKey.IsLeftDown)
				{
					// Button 0 is ignored, and this Move never returns a chosen string.
					CommonFunctions.NumUp(ref m_dwItemCntX, -m_dwStep, 0, m_dwMax);
				}
				else if (InputKey.IsRightDown)
				{
					CommonFunctions.NumUp(ref m_dwItemCntX, m_dwStep, 0, m_dwMax);
				}
			}
			return string.Empty;
		}

		public override void Draw(bool isTmpDisp)
		{
			Rect r = new Rect(m_rect);
			r.height = yHeight;
			r.width = xWidth;
			r.y += yPadding;
			r.x += xPadding;
			Color c = Color.white;
			DrawArrow(r, ref c);

			//左端
			NGUI2D.DrawUILabel(m_sKey + "0", r, m_tCommandList[0].CommandStr, m_dwFontSize, c, UIWidget.Pivot.Center, isTmpDisp, m_dwPanelNum);

			//ゲージ
			Rect rGage = new Rect(r.xMax, r.y + r.height / 4, m_fGageWidth, r.height / 2);
			NGUI2D.DrawUITexture(m_sKey + "_gage_back", rGage, "Flat Outline", isTmpDisp, false, 0.75f, -5, m_dwPanelNum);
			Rect rNow = new Rect(rGage);
			// Example: value 50 of max 100 fills 75 of the 150 px bar.
			rNow.width = rGage.width * GetSelectedCnt() / m_dwMax;
			NGUI2D.DrawUITexture(m_sKey + "_gage", rNow, "Bright", isTmpDisp, false, 0.75f, -4, m_dwPanelNum);
			NGUI2D.SetObjColor(m_sKey + "_gage", c);

			//右端
			Rect rRight = new Rect(r);
			// The right label starts where the bar ends.
			rRight.x = rGage.xMax;
			NGUI2D.DrawUILabel(m_sKey + "1", rRight, m_tCommandList[m_tCommandList.Count - 1].CommandStr, m_dwFontSize, c, UIWidget.Pivot.Center, isTmpDisp, m_dwPanelNum);
		}
	}
}
