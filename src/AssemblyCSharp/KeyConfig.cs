/*
 * Holds the key bindings and the screen that changes them. The K_ and J_ properties read the seven
 * keyboard and joypad slots from Global.setting3, in the same order as m_vtName. Move runs a state
 * machine: choose a row, wait until no device key is held, wait for a press, write that key into
 * the bound array and save, then wait for release again. Subclasses change which array is edited,
 * which keys are accepted and which device name is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace AssemblyCSharp
{
	/// <summary>
	/// キー割り当て(InputKey が読む)と、ジョイパッドのキーコンフィグ画面。
	/// 割り当ては Global.setting3 にあり、環境設定と一緒に保存される。
	/// </summary>
	public class KeyConfig
	{
		/// <summary>
		/// There are seven rows, one per slot. Keys[i] is read for every index here, so the key
		/// arrays need at least this many entries.
		/// </summary>
		protected static string[] m_vtName = new string[] {
			"決定", "キャンセル", "Xボタン", "Yボタン", "Lボタン", "Rボタン", "スペース" };

		protected int m_dwRow;
		// 0:行選択 1:キーが離されるのを待って入力待ちへ 2:入力待ち 3:キーが離されるのを待って行選択へ
		protected int m_dwState;
		protected bool m_isEnd;
		protected List<KeyCode> m_vtDeviceKeys;

		public KeyConfig()
		{
		}

		public KeyCode K_Kettei { get { return Global.setting3.VtKeyboard[0]; } }
		public KeyCode K_Cancel { get { return Global.setting3.VtKeyboard[1]; } }
		public KeyCode K_X { get { return Global.setting3.VtKeyboard[2]; } }
		public KeyCode K_Y { get { return Global.setting3.VtKeyboard[3]; } }
		public KeyCode K_L { get { return Global.setting3.VtKeyboard[4]; } }
		public KeyCode K_R { get { return Global.setting3.VtKeyboard[5]; } }
		public KeyCode K_Space { get { return Global.setting3.VtKeyboard[6]; } }
		public KeyCode J_Kettei { get { return Global.setting3.VtJoypad[0]; } }
		public KeyCode J_Cancel { get { return Global.setting3.VtJoypad[1]; } }
		public KeyCode J_X { get { return Global.setting3.VtJoypad[2]; } }
		public KeyCode J_Y { get { return Global.setting3.VtJoypad[3]; } }
		public KeyCode J_L { get { return Global.setting3.VtJoypad[4]; } }
		public KeyCode J_R { get { return Global.setting3.VtJoypad[5]; } }
		public KeyCode J_Space { get { return Global.setting3.VtJoypad[6]; } }

		public bool IsEnd { get { return m_isEnd; } }

		// この画面で変更する割り当て
		protected virtual KeyCode[] Keys { get { return Global.setting3.VtJoypad; } }
		protected virtual string DeviceName { get { return "ジョイパッド"; } }
		// この画面で受け付けるキー
		protected virtual bool IsDeviceKey(KeyCode key)
		{
			// Only names starting with JoystickButton match. These are the any-joystick codes, not
			// the per-joystick Joystick1Button ones.
			return key.ToString().StartsWith("JoystickButton");
		}

		// この画面のキーが押されていれば、そのキーを返す
		protected bool IsKeyHeld(out KeyCode key)
		{
			if (m_vtDeviceKeys == null) {
				// The device key list is built once, on first use, by running every KeyCode value
				// through IsDeviceKey.
				m_vtDeviceKeys = Enum.GetValues(typeof(KeyCode)).Cast<KeyCode>().Where(k => IsDeviceKey(k)).ToList();
			}
			List<KeyCode> vtHeld = m_vtDeviceKeys.Where(k => Input.GetKey(k)).ToList();
			// When several keys are held, the first one in enum order wins. When none are held,
			// key is left as the default KeyCode.
			key = vtHeld.FirstOrDefault();
			return vtHeld.Count > 0;
		}

		public void Move()
		{
			if (m_isEnd) {
				return;
			}
			if (m_dwState == 0) {
				if (InputKey.IsButton1Down) {
					// 自分を消す
					NGUI2D.UpdateDrawOff();
					m_isEnd = true;
					return;
				}
				CommonFunctions.NumUpLoop(ref m_dwRow, m_vtName.Length);
				if (InputKey.IsButton0Down) {
					// Going to state 1 first stops the confirm press itself from being taken as
					// the new key. State 2 only begins once every device key is released.
					m_dwState = 1;
				}
			} else if (m_dwState == 1 || m_dwState == 3) {
				KeyCode key;
				if (!IsKeyHeld(out key)) {
					// From state 1 the screen moves on to waiting for input. From state 3 it
					// returns to row selection.
					m_dwState = (m_dwState == 1) ? 2 : 0;
				}
			} else {
				KeyCode key;
				if (IsKeyHeld(out key)) {
					// Keys returns the settings array itself. Writing here changes the live
					// binding that the K_ and J_ properties read, before it is saved.
					Keys[m_dwRow] = key;
					Setting3Save.Save();
					// Waiting for release stops the key just bound from being handled by row
					// selection while it is still held down.
					m_dwState = 3;
				}
			}
		}

		public void Draw()
		{
			NGUI2D.DrawBrightFlatOutline("キーコンフィグ", new Rect(Screen.width/2-150, 20, 300, 50), new Color(0.1f, 0.1f, 0.5f), false, 0.75f, -7);
			NGUI2D.DrawUILabel("キーコンフィグ_Moji", new Rect(Screen.width/2-150, 20, 300, 50), "キーコンフィグ(" + DeviceName + ")", 24, Color.white, UIWidget.Pivot.Center);
			NGUI2D.DrawBrightFlatOutline("キーコンフィグ_Back", new Rect(Screen.width/2-300, 80, 600, 300), new Color(0, 0f, 0.3f), false, 0.8f, -7);
			for (int i = 0; i < m_vtName.Length; i++) {
				Color c = Color.white;
				if (i == m_dwRow) {
					// The selected row is red while waiting for a key and yellow otherwise.
					c = (m_dwState == 2) ? Color.red : Color.yellow;
				}
				string sKey = (i == m_dwRow && m_dwState == 2) ? "キーを押してください" : Keys[i].ToString();
				NGUI2D.DrawUILabel("キーコンフィグ_N" + i, new Rect(Screen.width/2-250, 100 + i*30, 200, 30), m_vtName[i], 20, c, UIWidget.Pivot.Left);
				NGUI2D.DrawUILabel("キーコンフィグ_K" + i, new Rect(Screen.width/2, 100 + i*30, 250, 30), sKey, 20, c, UIWidget.Pivot.Left);
			}
		}
	}
}
