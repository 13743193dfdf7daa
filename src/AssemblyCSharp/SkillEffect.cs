/*
 * Timing-only effect. It draws nothing and ends after 30 frames. It holds the skill label widget
 * it was given.
 */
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

		protected override int MaxCnt {
			get {
				return 30;
			}
		}

		public override void Draw ()
		{
		}
	}
}
