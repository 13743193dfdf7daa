using UnityEngine;

namespace AssemblyCSharp
{
	/// <summary>
	/// 文字エフェクト (ダメージ数値、"MISS" など)。画面上の点から浮き上がり、消えたら非表示にする。
	/// </summary>
	public class MojiEffect : Effect
	{
		/// <summary>
		/// ラベルのキー番号。100個で一周する (同時に100個も表示されることはない)。
		/// </summary>
		private static int m_dwKeyCnt;

		protected string m_sMoji;
		protected int m_dwFontSize;
		protected Color m_color;
		protected Vector2 m_vPos;

		public MojiEffect (string s, int fontSize, Color color, Vector2 pos)
		{
			m_sMoji = s;
			m_dwFontSize = fontSize;
			m_color = color;
			m_vPos = pos;
			m_sKey = KeyHead + m_dwKeyCnt;
			m_dwKeyCnt = (m_dwKeyCnt + 1) % 100;
		}

		protected virtual string KeyHead {
			get {
				return "MojiEffect";
			}
		}

		protected override int MaxCnt {
			get {
				return 40;
			}
		}

		/// <summary>
		/// 浮き上がるフレーム数 (1フレーム1ピクセル)
		/// </summary>
		protected virtual int UpCnt {
			get {
				return 20;
			}
		}

		public override void Draw ()
		{
			if (m_isEnd) {
				return;
			}
			// Rises UpCnt pixels from 30 above the point, then fades out over the last 10 frames.
			float dwUp = m_dwCnt < UpCnt ? m_dwCnt : UpCnt;
			float alpha = (MaxCnt - m_dwCnt) / 10f;
			CommonFunctions.NumUpF (ref alpha, 0, 0, 1);
			Rect rect = new Rect (m_vPos.x - 100, m_vPos.y - 30 - dwUp - m_dwFontSize / 2f, 200, m_dwFontSize);
			NGUI2D.DrawUILabel (m_sKey, rect, m_sMoji, m_dwFontSize, m_color, UIWidget.Pivot.Center, alpha);
		}
	}
}
