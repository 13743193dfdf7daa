/*
 * Plays one class-change screen with no experience bar. The base LevelUp is given 0 and one queued
 * action. Move runs the first action and drops it when it ends. IsEnd becomes true once the queue
 * is empty.
 */
using System.Linq;

namespace AssemblyCSharp
{
	/// <summary>
	/// 進化の宝玉によるクラスチェンジ。経験値バーは出さず、クラスチェンジ画面だけを再生する。
	/// </summary>
	public class ClassChange : LevelUp
	{
		public ClassChange (PersonScript p) : this (p, new ClassChangeUpAction (p))
		{
		}

		protected ClassChange (PersonScript p, LevelUpAction action) : base (p, 0)
		{
			levelUpAction.Add (action);
		}

		public override void Move ()
		{
			if (levelUpAction.Count > 0) {
				LevelUpAction action = levelUpAction.First ();
				action.Move ();
				if (action.IsEnd) {
					// UpData is applied exactly once, when the action reports its end, before it
					// is removed.
					action.UpData ();
					levelUpAction.Remove (action);
				}
			}
		}

		public override bool Draw (int cnt)
		{
			if (levelUpAction.Count > 0) {
				levelUpAction.First ().Draw ();
				return true;
			}
			return false;
		}

		public override bool IsEnd {
			get {
				return levelUpAction.Count == 0;
			}
		}
	}
}
