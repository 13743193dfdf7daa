/*
 * Keyboard version of the key-binding screen. It edits the keyboard array and accepts any key
 * except None and the mouse and joystick codes.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	/// <summary>
	/// キーボードのキーコンフィグ画面。
	/// </summary>
	public class KeyboardConfig : KeyConfig
	{
		public KeyboardConfig()
		{
		}

		protected override KeyCode[] Keys { get { return Global.setting3.VtKeyboard; } }
		protected override string DeviceName { get { return "キーボード"; } }
		protected override bool IsDeviceKey(KeyCode key)
		{
			string s = key.ToString();
			return s != "None" && !s.StartsWith("Mouse") && !s.StartsWith("Joystick");
		}
	}
}
