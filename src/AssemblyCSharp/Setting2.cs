/*
 * Game progress stored with the save: status, money, per-stage event flags, clear times and turn
 * counts, support data, play time and a seed.
 */
using System;
using System.Collections.Generic;

namespace AssemblyCSharp
{
	/// <summary>
	/// ゲームの進行状況(セーブデータに含まれる)。
	/// </summary>
	[Serializable]
	public class Setting2
	{
		public E_Status eStatus;
		// 所持金
		public int DwMoeny;
		// ステージ毎のイベントフラグ
		public Dictionary<string, List<int>> vvtEvent = new Dictionary<string, List<int>>();
		// ステージ毎のクリア時間・ターン数
		public Dictionary<string, float> VtClearTime = new Dictionary<string, float>();
		public Dictionary<string, int> VtClearTurn = new Dictionary<string, int>();
		public Shien ShienList = new Shien();
		// プレイ時間(秒)
		public float totalTime;
		public int Seed;

		public Setting2()
		{
		}

		/// <summary>
		/// ステージのイベントフラグ(100個、全て0)を作る。
		/// </summary>
		public void InitStageFlg(string dwStage)
		{
			List<int> vEvent = new List<int>();
			for (int i = 0; i < 100; i++) {
				vEvent.Add(0);
			}
			// Dictionary.Add throws if the stage already has flags, so this must run only once per
			// stage key.
			vvtEvent.Add(dwStage, vEvent);
		}
	}
}
