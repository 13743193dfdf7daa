/*
 * Settings fixed when a game starts and stored with the save: the title and version it began
 * under, the difficulty and the play mode. Helpers give the display text and colour for each.
 */
using System;
using UnityEngine;

namespace AssemblyCSharp
{
	/// <summary>
	/// ゲーム開始時の設定(セーブデータに含まれる)。
	/// </summary>
	[Serializable]
	public class Setting1
	{
		// どのタイトルで始めたデータか(他タイトルのセーブは使用不可)
		public int GameTitle;
		// 開始時のバージョン
		public string StartGameVersion;
		// 難易度 -1:イージー 0:ノーマル 1:ハード
		public int Nanido;
		// 0:クラシック 1:カジュアル
		public int IsCasual;

		/// <summary>
		/// 新しいゲームを始めるとき(Global の生成と Init2)に作られるので、ここで今のタイトルとバージョンを記録する。
		/// </summary>
		public Setting1()
		{
			GameTitle = Global.G_dwGameTitle;
			StartGameVersion = Title.CurrentVersion;
		}

		public void OutNanidoString(out string s, out Color c)
		{
			if (Nanido == -1) {
				s = "イージー";
				c = Color.green;
			} else if (Nanido == 0) {
				s = "ノーマル";
				c = Color.white;
			} else {
				// Any Nanido other than -1 or 0 is shown as hard.
				s = "ハード";
				c = Color.red;
			}
		}

		public void OutCasualString(out string s, out Color c)
		{
			if (IsCasual == 0) {
				s = "クラシック";
				c = Color.white;
			} else {
				// Any nonzero IsCasual value is shown as casual.
				s = "カジュアル";
				c = Color.yellow;
			}
		}
	}
}
