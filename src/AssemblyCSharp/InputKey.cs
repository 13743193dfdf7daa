/*
 * Polls the arrow keys, the Vertical and Horizontal axes and the configured keyboard and joystick
 * bindings once per Update, and packs what is held into the m_dwInput bit mask. It also keeps a
 * count for each key of how many frames in a row it has been held. The Is* properties report a key
 * held this frame. The Is*Down properties are true only on the first held frame, when that key's
 * counter equals 1. All state is static, so every caller in a frame sees the same snapshot.
 * InitKey must run before Update, which reads m_keyConfig.
 */
using UnityEngine;

namespace AssemblyCSharp
{
    public class InputKey
	{
		public InputKey()
		{
		}

		/// <summary>
		/// Bits: 1 up, 2 down, 4 left, 8 right, 16 to 128 buttons 0 to 3, 256 L, 512 R, 1024 Space.
		/// </summary>
		private static int m_dwInput;

		/// <summary>
		/// Raw held flags for this frame, set in Update and turned into bits by SetInput.
		/// </summary>
		private static bool up;

		private static bool down;

		private static bool left;

		private static bool right;

		private static bool button0;

		private static bool button1;

		private static bool button2;

		private static bool button3;

		private static bool button4;

		private static bool button5;

		private static bool button6;

		/// <summary>
		/// Frames in a row that any direction has been held; reset to 0 on a frame with none.
		/// </summary>
		private static int m_dwJoyCnt;

		/// <summary>
		/// Counters of frames held in a row, one per key, reset to 0 whenever that key's bit is
		/// clear. Held for three frames, a counter reads 1, 2, 3, so the matching Down property
		/// fires only on the first.
		/// </summary>
		private static int m_dwJoyUp;

		private static int m_dwJoyDown;

		private static int m_dwJoyLeft;

		private static int m_dwJoyRight;

		private static int m_dwButton0;

		private static int m_dwButton1;

		private static int m_dwButton2;

		private static int m_dwButton3;

		private static int m_dwButtonL;

		private static int m_dwButtonR;

		private static int m_dwButtonSpace;

		/// <summary>
		/// Key bindings; null until InitKey runs.
		/// </summary>
		private static KeyConfig m_keyConfig = null;

        public static int DwInput
        {
            get
            {
                return InputKey.m_dwInput;
            }
        }

        /// <summary>
        /// True when any of the four direction bits is set.
        /// </summary>
        public static bool IsJuujiKey
        {
            get
            {
                return (InputKey.m_dwInput & 1) != 0 || (InputKey.m_dwInput & 2) != 0 || (InputKey.m_dwInput & 8) != 0 || (InputKey.m_dwInput & 4) != 0;
            }
        }

		public static bool IsUp
		{
			get
			{
				return (InputKey.m_dwInput & 1) != 0;
			}
		}

		public static bool IsDown
		{
			get
			{
				return (InputKey.m_dwInput & 2) != 0;
			}
		}

		public static bool IsLeft
		{
			get
			{
				return (InputKey.m_dwInput & 4) != 0;
			}
		}

		public static bool IsRight
		{
			get
			{
				return (InputKey.m_dwInput & 8) != 0;
			}
		}

		public static bool IsButton0
		{
			get
			{
				return (InputKey.m_dwInput & 16) != 0;
			}
		}

		public static bool IsButton1
		{
			get
			{
				return (InputKey.m_dwInput & 32) != 0;
			}
		}

		public static bool IsButton2
		{
			get
			{
				return (InputKey.m_dwInput & 64) != 0;
			}
		}

		public static bool IsButton3
		{
			get
			{
				return (InputKey.m_dwInput & 128) != 0;
			}
		}

		public static bool IsButtonL
		{
			get
			{
				return (InputKey.m_dwInput & 256) != 0;
			}
		}

		public static bool IsButtonR
		{
			get
			{
				return (InputKey.m_dwInput & 512) != 0;
			}
		}

		public static bool IsButtonSpace
		{
			get
			{
				return (InputKey.m_dwInput & 1024) != 0;
			}
		}

		/// <summary>
		/// Edge test: true only on the first held frame, with no repeat while the key stays down.
		/// </summary>
		public static bool IsUpDown
		{
			get
			{
                return m_dwJoyUp == 1;
            }
		}

		public static bool IsDownDown
		{
			get
			{
                return m_dwJoyDown == 1;
            }
		}

		public static bool IsLeftDown
		{
			get
			{
                return m_dwJoyLeft == 1;
            }
		}

		public static bool IsRightDown
		{
			get
			{
                return m_dwJoyRight == 1;
            }
		}

		public static bool IsButton0Down
		{
			get
			{
                return m_dwButton0 == 1;
            }
		}

		public static bool IsButton1Down
		{
			get
			{
                return m_dwButton1 == 1;
            }
		}

		public static bool IsButton2Down
		{
			get
			{
                return m_dwButton2 == 1;
            }
		}

		public static bool IsButton3Down
		{
			get
			{
                return m_dwButton3 == 1;
            }
		}

		public static bool IsButtonLDown
		{
			get
			{
                return m_dwButtonL == 1;
            }
		}

		public static bool IsButtonRDown
		{
			get
			{
                return m_dwButtonR == 1;
            }
		}

		public static bool IsButtonSpaceDown
		{
			get
			{
                return m_dwButtonSpace == 1;
            }
		}

		/// <summary>
		/// Creates the bindings Update reads; calling it again replaces them with a new KeyConfig.
		/// </summary>
		public static void InitKey()
		{
			InputKey.m_keyConfig = new KeyConfig();
		}

		//キーの読み込み
		public static void Update()
		{
			// Cleared first because SetInput only ORs bits in; without this, a key released last
			// frame would still read as held.
			InputKey.m_dwInput = 0;

			float v = Input.GetAxis("Vertical");
			float n = Input.GetAxis("Horizontal");

			//キーボード
			//上下左右
			InputKey.up = ((Global.setting3.IsKeyboardDisable == 0 && Input.GetKey(KeyCode.UpArrow)) || (v != 0 && v > 0));
			InputKey.down = ((Global.setting3.IsKeyboardDisable == 0 && Input.GetKey(KeyCode.DownArrow)) || (v != 0 && v < 0));
			InputKey.left = ((Global.setting3.IsKeyboardDisable == 0 && Input.GetKey(KeyCode.LeftArrow)) || (n != 0 && n < 0));
			InputKey.right = ((Global.setting3.IsKeyboardDisable == 0 && Input.GetKey(KeyCode.RightArrow)) || (n != 0 && n > 0));
			//ボタン0
			InputKey.button0 = ((Global.setting3.IsKeyboardDisable == 0 && Input.GetKey(InputKey.m_keyConfig.K_Kettei))
				|| Input.GetKey(InputKey.m_keyConfig.J_Kettei));
			//ボタン1
			InputKey.button1 = ((Global.setting3.IsKeyboardDisable == 0 && Input.GetKey(InputKey.m_keyConfig.K_Cancel))
				|| Input.GetKey(InputKey.m_keyConfig.J_Cancel));
			//ボタン2
			InputKey.button2 = ((Global.setting3.IsKeyboardDisable == 0 && Input.GetKey(InputKey.m_keyConfig.K_X))
			                        || Input.GetKey(InputKey.m_keyConfig.J_X));
			//ボタン3
			InputKey.button3 = ((Global.setting3.IsKeyboardDisable == 0 && Input.GetKey(InputKey.m_keyConfig.K_Y))
				|| Input.GetKey(InputKey.m_keyConfig.J_Y));
			//ボタン4 左トリガー
			InputKey.button4 = ((Global.setting3.IsKeyboardDisable == 0 && Input.GetKey(InputKey.m_keyConfig.K_L))
				|| Input.GetKey(InputKey.m_keyConfig.J_L));
			//ボタン5 右トリガー
			InputKey.button5 = ((Global.setting3.IsKeyboardDisable == 0 && Input.GetKey(InputKey.m_keyConfig.K_R))
				|| Input.GetKey(InputKey.m_keyConfig.J_R));
			//ボタン6
			InputKey.button6 = ((Global.setting3.IsKeyboardDisable == 0 && Input.GetKey(InputKey.m_keyConfig.K_Space))
				|| Input.GetKey(InputKey.m_keyConfig.J_Space));

			// The counters below read the new mask, so SetInput must run before them.
			SetInput();

			if (!InputKey.IsJuujiKey)
			{
				InputKey.m_dwJoyCnt = 0;
			}
			else
			{
				// Increments while any direction is held, so it grows by one per frame until all
				// directions are released.
				InputKey.m_dwJoyCnt++;
			}
			if (!InputKey.IsUp)
			{
                InputKey.m_dwJoyUp = 0;
            }
            else
            {
                InputKey.m_dwJoyUp++;
            }
			if (!InputKey.IsDown)
			{
                InputKey.m_dwJoyDown = 0;
            }
            else
            {
                InputKey.m_dwJoyDown++;
            }
            if (!InputKey.IsLeft)
			{
                InputKey.m_dwJoyLeft = 0;
            }
            else
            {
                InputKey.m_dwJoyLeft++;
            }
			if (!InputKey.IsRight)
			{
                InputKey.m_dwJoyRight = 0;
            }
            else
            {
                InputKey.m_dwJoyRight++;
            }
			if (!InputKey.IsButton0)
			{
                InputKey.m_dwButton0 = 0;
            }
            else
            {
                InputKey.m_dwButton0++;
            }
            if (!InputKey.IsButton1)
			{
                InputKey.m_dwButton1 = 0;
            }
            else
            {
                InputKey.m_dwButton1++;
            }
			if (!InputKey.IsButton2)
			{
                InputKey.m_dwButton2 = 0;
            }
            else
            {
                InputKey.m_dwButton2++;
            }
            if (!InputKey.IsButton3)
			{
                InputKey.m_dwButton3 = 0;
            }
            else
            {
                InputKey.m_dwButton3++;
            }
            if (!InputKey.IsButtonL)
			{
                InputKey.m_dwButtonL = 0;
            }
            else
            {
                InputKey.m_dwButtonL++;
            }
            if (!InputKey.IsButtonR)
			{
                InputKey.m_dwButtonR = 0;
            }
            else
            {
                InputKey.m_dwButtonR++;
            }
			if (!InputKey.IsButtonSpace)
			{
                InputKey.m_dwButtonSpace = 0;
            }
            else
            {
                InputKey.m_dwButtonSpace++;
            }
		}

		protected static void SetInput()
		{
			// Up wins over down and left over right when both are held, so the opposite bits are
			// never set together.
			if (InputKey.up)
			{
                InputKey.m_dwInput |= 1;
			}
			else if (InputKey.down)
			{
                InputKey.m_dwInput |= 2;
			}
			if (InputKey.left)
			{
                InputKey.m_dwInput |= 4;
			}
			else if (InputKey.right)
			{
                InputKey.m_dwInput |= 8;
			}
			if (InputKey.button0)
			{
                InputKey.m_dwInput |= 16;
			}
			if (InputKey.button1)
			{
                InputKey.m_dwInput |= 32;
			}
			if (InputKey.button2)
			{
                InputKey.m_dwInput |= 64;
			}
			if (InputKey.button3)
			{
                InputKey.m_dwInput |= 128;
			}
			// button4 to button6 fill the L, R and Space bits, matching IsButtonL, IsButtonR and
			// IsButtonSpace.
			if (InputKey.button4)
			{
                InputKey.m_dwInput |= 256;
			}
			if (InputKey.button5)
			{
                InputKey.m_dwInput |= 512;
			}
			if (InputKey.button6)
			{
                InputKey.m_dwInput |= 1024;
			}
		}

		//デバッグ表示
		public static void DrawDebug()
		{
			// Stacks labels 20 pixels apart from the top-left corner. Down and right are not
			// shown, and the last label is the raw mask.
			Rect position = new Rect(0f, 0f, 100f, 20f);
			GUI.Label(position, InputKey.up.ToString());
			position.y += 20f;
			GUI.Label(position, InputKey.left.ToString());
			position.y += 20f;
			GUI.Label(position, InputKey.button0.ToString());
			position.y += 20f;
			GUI.Label(position, InputKey.button1.ToString());
			position.y += 20f;
			GUI.Label(position, InputKey.button2.ToString());
			position.y += 20f;
			GUI.Label(position, InputKey.button3.ToString());
			position.y += 20f;
			GUI.Label(position, InputKey.button4.ToString());
			position.y += 20f;
			GUI.Label(position, InputKey.button5.ToString());
			position.y += 20f;
			GUI.Label(position, InputKey.button6.ToString());
			position.y += 20f;
			GUI.Label(position, InputKey.m_dwInput.ToString());
			position.y += 20f;
		}
	}
}
