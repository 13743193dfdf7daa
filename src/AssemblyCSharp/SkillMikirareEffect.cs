using UnityEngine;

namespace AssemblyCSharp
{
	/// <summary>
	/// 見切られたスキルの帯に「×」を押す。帯が去り始める15フレームで終わり、×を消す。
	/// </summary>
	public class SkillMikirareEffect : SkillEffect
	{
		/// <summary>
		/// ラベルのキー番号。20個で一周する。
		/// </summary>
		private static int m_dwKeyCnt;

		private Rect m_drawRect;

		public SkillMikirareEffect (UIWidget skinLabel, Rect drawRect) : base (skinLabel)
		{
			m_drawRect = drawRect;
			m_sKey = "SkillMikirareEffect" + m_dwKeyCnt;
			m_dwKeyCnt = (m_dwKeyCnt + 1) % 20;
		}

		protected override int MaxCnt {
			get {
				return 15;
			}
		}

		public override void Draw ()
		{
			if (m_isEnd) {
				return;
			}
			// The mark is stamped from 60 down to 30 points over the first 10 frames.
			int dwFontSize = 60 - m_dwCnt * 3;
			if (dwFontSize < 30) {
				dwFontSize = 30;
			}
			NGUI2D.DrawUILabel (m_sKey, m_drawRect, "×", dwFontSize, Color.red, UIWidget.Pivot.Center);
		}
	}
}
