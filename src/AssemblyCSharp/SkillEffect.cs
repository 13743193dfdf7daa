namespace AssemblyCSharp
{
	/// <summary>
	/// スキル名の帯が止まってからの演出時間。終わると SkillDisp.IsDispEnd が真になる。
	/// </summary>
	public class SkillEffect : Effect
	{
		protected UIWidget m_skinLabel;

		public SkillEffect (UIWidget skinLabel)
		{
			m_skinLabel = skinLabel;
		}

		/// <summary>
		/// 演出フレーム数
		/// </summary>
		protected virtual int MaxCnt {
			get {
				return 30;
			}
		}

		public override void Move ()
		{
			if (m_isEnd) {
				return;
			}
			m_dwCnt++;
			if (m_dwCnt >= MaxCnt) {
				m_isEnd = true;
			}
		}

		public override void Draw ()
		{
		}
	}
}
