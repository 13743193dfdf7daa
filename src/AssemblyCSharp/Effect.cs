namespace AssemblyCSharp
{
	/// <summary>
	/// 戦闘画面の時間付きエフェクトの基底。Move で進め、Draw で描画し、IsEnd で終了を返す。
	/// </summary>
	public abstract class Effect
	{
		protected int m_dwCnt;
		protected bool m_isEnd;

		public abstract void Move ();

		public abstract void Draw ();

		public virtual bool IsEnd ()
		{
			return m_isEnd;
		}
	}
}
