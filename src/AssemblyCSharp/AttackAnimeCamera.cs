/*
 * Static camera state for the attack screen. InitSet sizes the 2D view from the attack's distance
 * value and places the 3D background camera from the square of the first-acting person. StageInit
 * picks the background skybox. Move is called each frame to ease the 2D camera horizontally toward
 * CameraTargetPosition, and the zoom and background depth toward TargetSize. All fields are
 * static, so every attack animation shares this state, and InitSet must run before Move.
 */
using UnityEngine;

namespace AssemblyCSharp
{
		public class AttackAnimeCamera
		{
				static float m_dwGamenHeight;
				static float m_dwGamenWidth;

				/// <summary>
				/// カメラターゲット時のサイズ
				/// </summary>
				public static float TargetSize = 1;

				private static int m_dwKyori = 1;
				static Vector2 m_cameraTargetPosition;
				/// <summary>
				/// Screen centre taken once, when the class is first used.
				/// </summary>
				private static readonly Vector2 m_defaultCamera = new Vector2 (Screen.width / 2, Screen.height / 2);

				private static Vector2 m_CameraPostion = new Vector2 (Screen.width / 2, Screen.height / 2);

				static Vector3 m_defaultCameraPos;

				public static int Kyori {
						get {
								return m_dwKyori;
						}
				}

				public static Vector2 CameraTargetPosition {
						get {
								return m_cameraTargetPosition;
						}
						// At distance 1 the target moves only a quarter of the way from screen
						// centre. For example, on an 800×600 screen a value of (600,300) becomes
						// (450,300).
						set {
								//カメラを追従させる距離でターゲットを設定する
								if (m_dwKyori > 1) {
										m_cameraTargetPosition = value;
								} else {
										//カメラを追従させていなければカメラ全体で演出をみせる
										value = (value - m_defaultCamera) / 4;
										m_cameraTargetPosition = m_defaultCamera + value;
								}
						}
				}

				public static Vector2 CameraDefVector2 {
						get {
								// Offset of the current camera from the default centre, with the
								// sign flipped; Move uses it to pan the background camera.
								return (m_CameraPostion - m_defaultCamera) * -1;
						}
				}

				public static void Reset ()
				{						
						m_CameraPostion = m_defaultCamera;
				}

				/// <summary>
				/// マップでスキルを使用した時に出る背景を画面に貼り付けます。
				/// </summary>
				public static void StageInit (string sStageNum)
				{
						Skybox sky = null;
						// Chooses a skybox by game title and stage string; any unlisted stage uses
						// Sunny1. The chosen material is copied onto the attack background camera.
						if (Global.G_dwGameTitle == 0) {
								switch (sStageNum) {
								case "2.5":
								case "4":
								case "5":
								case "6":
								case "8.5":
								case "15":
										//ムーンシャイン
										sky = GameStartScript.GetGameObject ("MoonShine").GetComponent<Skybox> ();
										break;
								case "11":
										//森
										sky = GameStartScript.GetGameObject ("Forest").GetComponent<Skybox> ();
										break;
								case "13":
										//ダスク
										sky = GameStartScript.GetGameObject ("DawnDusk").GetComponent<Skybox> ();
										break;
								case "16":
								case "17":
										//星月夜
										sky = GameStartScript.GetGameObject ("StarryNight").GetComponent<Skybox> ();
										break;
								case "19":
								case "20":
										//月明かり
										sky = GameStartScript.GetGameObject ("MoonLight").GetComponent<Skybox> ();
										break;
								default:
										//サニー１
										sky = GameStartScript.GetGameObject ("Sunny1").GetComponent<Skybox> ();
										break;
								}
						} else {
								switch (sStageNum) {
								case "1":
								case "2":
								case "4":
										sky = GameStartScript.GetGameObject ("Sunny1").GetComponent<Skybox> ();
										break;
								case "3":
										sky = GameStartScript.GetGameObject ("MoonLight").GetComponent<Skybox> ();
										break;
								case "5":
										sky = GameStartScript.GetGameObject ("Forest").GetComponent<Skybox> ();
										break;
								case "6.5":
										sky = GameStartScript.GetGameObject ("DawnDusk").GetComponent<Skybox> ();
										break;
								default:
										sky = GameStartScript.GetGameObject ("Sunny1").GetComponent<Skybox> ();
										break;
								}
						}
						Skybox attackSky = Attack.AttackBGCamera.GetComponent<Skybox> ();
						attackSky.material = sky.material;
				}

				/// <summary>
				/// 攻撃アニメのカメラ初期化
				/// 字がぼやけていたのを解決した方法はhttp://forum.unity3d.com/threads/nguis-handles-and-anti-aliasing-but-mostly-worrying-fonts.88777/に書いてあった
				/// </summary>
				public static void InitSet (Attack attack)
				{
						// View width is the distance value times the screen width, and the height
						// is fixed at 600. The camera starts at the view centre with the target on
						// it, so Move begins at rest.
						m_dwGamenHeight = 600;
						m_dwKyori = attack.DwKyori;
						m_dwGamenWidth = m_dwKyori * Screen.width;
						//キャメラの位置
						m_CameraPostion = new Vector2 (m_dwGamenWidth / 2, m_dwGamenHeight / 2);
						m_cameraTargetPosition = m_CameraPostion;
						NGUI2D.CameraList [1].orthographicSize = m_dwKyori;
						TargetSize = m_dwKyori;
						//三次元キャメラの設定
						//ぼやけ防止
						m_defaultCameraPos = GetDefaultCameraPos (GameStartScript.GStageScript.DwStageNum + "", attack);
						// The background camera pulls back 5 units per distance step above 1. For
						// example, distance 2 gives the default z minus 5.
						float posZ = m_defaultCameraPos.z - 5 * (m_dwKyori - 1);
						Attack.AttackBGCamera.transform.position = new Vector3 (m_defaultCameraPos.x, m_defaultCameraPos.y, posZ);
				}

				public static void Move ()
				{
						// Only x is followed. Each call closes dif × distance / 25 of the gap; for
						// example, distance 2 and a gap of 100 move 8.
						Vector2 dif = m_cameraTargetPosition - m_CameraPostion;
						dif.y = 0;
						m_CameraPostion += (dif * m_dwKyori / 25);

						float height = NGUI2D.CameraList [1].orthographicSize;
						// Zoom closes one twentieth of its gap to TargetSize per call, through
						// NumUpF with limits 0.75 and 2.0.
						float itemToTargetSizeDif = TargetSize - NGUI2D.CameraList [1].orthographicSize;
						float itemToTargetSizeAdd = itemToTargetSizeDif / 20;
						CommonFunctions.NumUpF (ref height, itemToTargetSizeAdd, 0.75f, 2.0f);

						NGUI2D.CameraList [1].orthographicSize = height;

						//背景カメラのサイズ変更
						Vector3 nowPos = Attack.AttackBGCamera.transform.position;
						// Background depth eases one tenth toward its target z per call, through
						// NumUpF bounded by -20 and the map's NaturalMaxY minus 5. Its x follows
						// the 2D pan at -5/800 of the offset.
						float posZ = m_defaultCameraPos.z - 5 * (TargetSize - 1);
						float posZCalclation = nowPos.z;
						float posDif = posZ - posZCalclation;
						CommonFunctions.NumUpF (ref posZCalclation, posDif / 10, -20, StageScript.MapData.NaturalMaxY - 5);
						Attack.AttackBGCamera.transform.position
								= new Vector3 (
										m_defaultCameraPos.x + CameraDefVector2.x * -5 / 800,
										nowPos.y,
										posZCalclation);
				}

				/// <summary>
				/// アタックカメラのサイズをデフォルトサイズに戻します。
				/// </summary>
				public static void ResetSize ()
				{
						// Move then eases the zoom back toward the distance value rather than
						// jumping.
						TargetSize = m_dwKyori;
				}

				protected static Vector3 GetDefaultCameraPos (string sStageNum, Attack attack)
				{
						// Every stage string takes the default branch. The position is built from
						// the SenkouPerson square: x from m_x, z from m_y minus 4, and height 1.6
						// above MasHeight.
						float posX = attack.SenkouPerson.MasData.m_x;
						float posY = attack.SenkouPerson.MasData.m_y;
						float sizeY = attack.SenkouPerson.MasData.MasHeight;
						switch (sStageNum) {
						default:
								return new Vector3 (
										posX * Map.MasSize,
										1.6f + sizeY,
										posY * Map.MasSize - 4);
						}
				}
		}
}
