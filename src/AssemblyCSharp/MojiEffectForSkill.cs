/*
 * Number effect drawn under its own label keys and shown for 60 frames instead of 40, so its fade
 * covers frames 50 to 60.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	/// <summary>
	/// 回復・スリップダメージの数値 (Kaihuku)。MojiEffect より長く表示し、別のキーで描く。
	/// </summary>
	public class MojiEffectForSkill : MojiEffect
	{
		public MojiEffectForSkill (string s, int fontSize, Color color, Vector2 pos) : base (s, fontSize, color, pos)
		{
		}

		protected override string KeyHead {
			get {
				return "MojiEffectForSkill";
			}
		}

		protected override int MaxCnt {
			get {
				return 60;
			}
		}
	}
}
