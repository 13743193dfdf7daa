/*
 * Base for timed battle effects. Each Move adds one frame, and once the count reaches MaxCnt the
 * effect ends and hides the label it drew, if it drew one.
 */
namespace AssemblyCSharp
{
	/// <summary>
	/// 戦闘画面の時間付きエフェクトの基底。Move で進め、Draw で描画し、IsEnd で終了を返す。
	/// </summary>
	public abstract class Effect
	{
		protected int m_dwCnt;
		protected bool m_isEnd;
		// 描いたラベルのキー。終わると非表示にする (ラベルを描かないものは null)
		protected string m_sKey;

		/// <summary>
		/// 表示フレーム数
		/// </summary>
		protected abstract int MaxCnt { get; }

		public virtual void Move ()
		{
			if (m_isEnd) {
				return;
			}
			m_dwCnt++;
			// With MaxCnt 40, the fortieth Move sets the end flag, so the count runs from 1 to 40.
			if (m_dwCnt >= MaxCnt) {
				m_isEnd = true;
				UIWidget widget = (m_sKey == null) ? null : NGUI2D.GetObjectUIWidget (m_sKey);
				if (widget != null) {
					widget.gameObject.SetActive (false);
				}
			}
		}

		public abstract void Draw ();

		public virtual bool IsEnd ()
		{
			return m_isEnd;
		}
	}
}
