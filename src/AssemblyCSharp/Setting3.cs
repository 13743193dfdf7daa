using System;
using System.Runtime.Serialization;
using UnityEngine;

namespace AssemblyCSharp
{
	/// <summary>
	/// 環境設定(セーブデータとは別に Setting3Save で保存)。
	/// 値は環境設定画面の行の選択番号。
	/// </summary>
	[Serializable]
	public class Setting3
	{
		public int FPS = 60;
		// 戦闘アニメ 0:オフ 1:オン
		public int IsAnime = 1;
		// メッセージ 0:手動 1:自動 2:速い
		public int MessageWait = 0;
		// ターン終了確認 0:オフ 1:オン
		public int IsTurnEndConfirm = 1;
		// 自動ターン終了 0:オフ 1:オン
		public int IsAutoTurnEnd = 0;
		// 自動カーソル 0:オフ 1:オン
		public int IsAutoCursor = 0;
		// ＢＧＭ音量・効果音音量 0～100
		public int BGMVolumn = 100;
		public int KOUKAON = 100;
		// グリッド線 0:オフ 1:オン
		public int Grid = 1;
		// 全画面 0:オフ 1:オン
		public int IsFullScreen = 0;
		// 画質 0:低い 1:普通 2:高い
		public int QualityLevel = 1;
		// 5ターン毎セーブ 0:オフ 1:オン
		public int Is5TurnSave = 1;
		// キーボード操作 0:有効 1:無効
		public int IsKeyboardDisable = 0;
		// 最後にセーブした番号(0:まだない)
		public int DwLastSaveNo = 0;
		// キー割り当て(KeyConfig) 決定、キャンセル、X、Y、L、R、スペース の順
		public KeyCode[] VtKeyboard = new KeyCode[] {
			KeyCode.Z, KeyCode.X, KeyCode.C, KeyCode.V, KeyCode.A, KeyCode.S, KeyCode.Space };
		public KeyCode[] VtJoypad = new KeyCode[] {
			KeyCode.JoystickButton0, KeyCode.JoystickButton1, KeyCode.JoystickButton2, KeyCode.JoystickButton3,
			KeyCode.JoystickButton4, KeyCode.JoystickButton5, KeyCode.JoystickButton6 };

		// 割り当てを保存する前のファイルを読んだときは初期の割り当て
		[OnDeserializing]
		void SetDefaultKeys(StreamingContext context)
		{
			VtKeyboard = new Setting3().VtKeyboard;
			VtJoypad = new Setting3().VtJoypad;
		}

		public Setting3()
		{
		}
	}
}
