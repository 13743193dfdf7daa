/*
 * Runs the options screen: thirteen rows, twelve backed by Global.setting3 and a last row whose
 * value picks the joypad or keyboard key-config screen. Move sends input to one mode per frame, in
 * this priority: a confirm dialog, a key-config screen, or the list itself. A change on the list
 * writes every box back into setting3 and saves through UpdateSetting. Some rows then also apply
 * their value to the scene through the static Set* helpers, which read only setting3. Rows 11 and
 * 12 are referred to by number, so they depend on the order in which the constructor adds boxes.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
namespace AssemblyCSharp
{
	public class Option
	{
		/// <summary>
		/// Current row, an index into m_vtCommandBoxList (0 to 12).
		/// </summary>
		int m_dwRow;
		int m_dwValue;
		List<CommandBox> m_vtCommandBoxList;
		KeyConfig m_keyConfig;
		/// <summary>
		/// 0 for joypad, 1 for keyboard. It is copied from row 12 in UpdateSetting and starts at 0,
		/// so that row first shows the joypad.
		/// </summary>
		int m_dwJoyOrKey;

		bool m_isEnd;
		/// <summary>
		/// Non-null only while the confirmation for disabling the keyboard is shown.
		/// </summary>
		Confirm m_tConfirm;

		public bool IsEnd
		{
			get 
			{
				// Reports true only after a cancel and only while no key-config screen is open.
				// Turns drawing off when it does.
				if (m_isEnd && m_keyConfig == null && GameStartScript.FadeInOutState == FadeInOut.E_FADE_IN)
				{
					NGUI2D.UpdateDrawOff();
					return true;
				}
				return false;
			}
		}

		public Option()
		{
			List<CommandItem> vt3 = new List<CommandItem>(){new CommandItem("小"),new CommandItem("大")};
			List<CommandItem> vt2 = new List<CommandItem>(){new CommandItem("オフ"),new CommandItem("オン")};
			List<CommandItem> vt4 = new List<CommandItem>(){new CommandItem("手動"),new CommandItem("自動"),new CommandItem("速い")};
			List<CommandItem> vt5 = new List<CommandItem>(){new CommandItem("低い"),new CommandItem("普通"),new CommandItem("高い")};
			List<CommandItem> vt6 = new List<CommandItem>(){new CommandItem("ジョイパッド"),new CommandItem("キーボード")};
			List<CommandItem> vt7 = new List<CommandItem>(){new CommandItem("有効"),new CommandItem("無効")};
			m_vtCommandBoxList = new List<CommandBox>();
			m_vtCommandBoxList.Add(new CommandBoxSystem("戦闘アニメ",Screen.width/2,100,Global.setting3.IsAnime,vt2));
			m_vtCommandBoxList.Add(new CommandBoxSystem("メッセージ",Screen.width/2,130,Global.setting3.MessageWait,vt4));
			m_vtCommandBoxList.Add(new CommandBoxSystem("ターン終了確認",Screen.width/2,160,Global.setting3.IsTurnEndConfirm,vt2));
			m_vtCommandBoxList.Add(new CommandBoxSystem("自動ターン終了",Screen.width/2,190,Global.setting3.IsAutoTurnEnd,vt2));
			m_vtCommandBoxList.Add(new CommandBoxSystem("自動カーソル",Screen.width/2,220,Global.setting3.IsAutoCursor,vt2));
			// A gauge box given the stored volume and 100; that gauge value is what setting3
			// stores.
			m_vtCommandBoxList.Add(new CommandBoxGage("ＢＧМ音量",Screen.width/2,250,Global.setting3.BGMVolumn,100,vt3));
			m_vtCommandBoxList.Add(new CommandBoxGage("効果音音量",Screen.width/2,280,Global.setting3.KOUKAON,100,vt3));
			m_vtCommandBoxList.Add(new CommandBoxSystem("グリッド線",Screen.width/2,310,Global.setting3.Grid,vt2));
			m_vtCommandBoxList.Add(new CommandBoxSystem("全画面",Screen.width/2,340,Global.setting3.IsFullScreen,vt2));
			m_vtCommandBoxList.Add(new CommandBoxSystem("画質",Screen.width/2,370,Global.setting3.QualityLevel,vt5));
			m_vtCommandBoxList.Add(new CommandBoxSystem("5ターン毎セーブ",Screen.width/2,400,Global.setting3.Is5TurnSave,vt2));
			// Index 0 is enabled and index 1 is disabled, so IsKeyboardDisable of 1 turns keyboard
			// control off.
			m_vtCommandBoxList.Add(new CommandBoxSystem("キーボード操作",Screen.width/2,460,Global.setting3.IsKeyboardDisable,vt7));
			m_vtCommandBoxList.Add(new CommandBoxSystem("  キーコンフィグ",Screen.width/2-25,490,m_dwJoyOrKey,vt6));
		}

		public void Move()
		{
			if (m_isEnd)
			{
				return;
			}

			// While a dialog is open it takes all input. Confirming saves every setting with the
			// keyboard disabled; any other answer sets row 11 back to 0, and nothing is saved.
			if (m_tConfirm != null)
			{
				m_tConfirm.Move();
				if (m_tConfirm.IsEnd)
				{
					if (m_tConfirm.IsNo == 0)
					{
						UpdateSetting();
					}
					else
					{
						m_vtCommandBoxList[11].SetSelectedCnt(0,0);
					}
					NGUI2D.UpdateDrawOff();
					m_tConfirm = null;
				}
			}
			else if (m_keyConfig != null)
			{
				// After the key-config screen ends, the list takes input again from the next
				// frame.
				m_keyConfig.Move();
				if (m_keyConfig.IsEnd)
				{
					m_keyConfig = null;
				}
			}
			else
			{
				// Cancel saves nothing here, because each change was already saved when it was
				// made.
				if (InputKey.IsButton1Down)
				{
					m_isEnd = true;
					GameStartScript.FadeInOutState = FadeInOut.E_FADE_OUT;
					return;
				}
				CommonFunctions.NumUpLoop(ref m_dwRow,m_vtCommandBoxList.Count);
				m_vtCommandBoxList.ForEach(com=>((CommandBoxSystem)com).SetActive(false));
				((CommandBoxSystem)m_vtCommandBoxList[m_dwRow]).SetActive(true);
				// A non-empty string from the active box is treated as a change to that row.
				string s = m_vtCommandBoxList[m_dwRow].Move();

				// On the last row, UpdateSetting runs first so that m_dwJoyOrKey holds the choice
				// just made before it picks which config screen to open.
				if (m_dwRow == m_vtCommandBoxList.Count-1)
				{
					if (InputKey.IsButton0Down)
					{
						UpdateSetting();
						if (m_keyConfig == null)
						{
							if (m_dwJoyOrKey == 0)
							{
								m_keyConfig = new KeyConfig();
							}
							else
							{
								m_keyConfig = new KeyboardConfig();
							}
							NGUI2D.UpdateDrawOff();
						}
					}
				}
				else if (!string.IsNullOrEmpty(s) || InputKey.IsLeftDown || InputKey.IsRightDown)
				{
					// Choosing disable on row 11 does not save yet. It opens the confirmation, and
					// the answer is handled above.
					if (m_dwRow == 11 && m_vtCommandBoxList[11].GetSelectedCnt() == 1)
					{
						NGUI2D.UpdateDrawOff();
						m_tConfirm = new Confirm("全てのキーボード操作を無効にします。\n操作にはジョイパッドなどが必要になります\n(通常は無効にしないで下さい)");
					}
					else
					{
						// Saves every row. Row 5's BGM volume takes effect inside UpdateSetting,
						// and rows 6 to 9 also apply their effect below.
						UpdateSetting();
						if (m_dwRow == 6)
						{
							// Plays a sample sound at the new sound-effect volume.
							GameStartScript.GD.AudioSound.PlayAsSE("アップ",true); 
						}
						else if (m_dwRow == 7)
						{
							SetGridOnOff();
						}
						else if (m_dwRow == 8)
						{
							SetGamenSize();
						}
						else if (m_dwRow == 9)
						{
							SetQualilty();
						}
					}
				}
			}
		}

		/// <summary>
		/// Objects are found by name and any that are missing are skipped. The grid shows only when
		/// Grid is 1.
		/// </summary>
		public static void SetGridOnOff()
		{
			GameObject gd = GameObject.Find("GridProjector");
			if (gd != null)
			{
				gd.GetComponent<Projector>().enabled = Global.setting3.Grid == 1;
			}
			GameObject gd2 = GameObject.Find("TransparentPlane");
			if (gd2 != null)
			{
				gd2.GetComponent<MeshRenderer>().enabled = Global.setting3.Grid == 1;
			}
		}

		/// <summary>
		/// Each index must match the order in the constructor. Every call saves all settings
		/// through Setting3Save, not only the row that changed.
		/// </summary>
		protected void UpdateSetting()
		{
			Global.setting3.IsAnime = m_vtCommandBoxList[0].GetSelectedCnt();
			Global.setting3.MessageWait = m_vtCommandBoxList[1].GetSelectedCnt();
			Global.setting3.IsTurnEndConfirm = m_vtCommandBoxList[2].GetSelectedCnt();
			Global.setting3.IsAutoTurnEnd = m_vtCommandBoxList[3].GetSelectedCnt();
			Global.setting3.IsAutoCursor = m_vtCommandBoxList[4].GetSelectedCnt();
			Global.setting3.BGMVolumn = m_vtCommandBoxList[5].GetSelectedCnt();
			Global.setting3.KOUKAON = m_vtCommandBoxList[6].GetSelectedCnt();
			Global.setting3.Grid = m_vtCommandBoxList[7].GetSelectedCnt();
			Global.setting3.IsFullScreen = m_vtCommandBoxList[8].GetSelectedCnt();
			Global.setting3.QualityLevel = m_vtCommandBoxList[9].GetSelectedCnt();
			Global.setting3.Is5TurnSave = m_vtCommandBoxList[10].GetSelectedCnt();
			Global.setting3.IsKeyboardDisable = m_vtCommandBoxList[11].GetSelectedCnt();
			m_dwJoyOrKey = m_vtCommandBoxList[12].GetSelectedCnt();
			SetSoundVolumn();
			Setting3Save.Save();
		}

		public static void SetSoundVolumn()
		{
			// Divides by 300, so a gauge value of 100 gives 0.333 and 50 gives about 0.167.
			GameStartScript.GD.AudioSound.SetBGMVolumn(Global.setting3.BGMVolumn/300.0f);
		}

		public static void SetGamenSize()
		{
			// Values other than 0 and 1 leave the screen mode as it is.
			switch(Global.setting3.IsFullScreen)
			{
				case 0:
					Screen.fullScreen = false;
					break;
				case 1:
					Screen.fullScreen = true;
					break;
			}
		}

		public static void SetQualilty()
		{
			// Levels 0 to 2 go straight to Unity quality indices with expensive changes applied;
			// other values change nothing here, but the steps after the switch still run.
			switch(Global.setting3.QualityLevel)
			{
				case 0:
					QualitySettings.SetQualityLevel(0,true);
					break;
				case 1:
					QualitySettings.SetQualityLevel(1,true);
					break;
				case 2:
					QualitySettings.SetQualityLevel(2,true);
					break;
			}
			if (GameStartScript.GD.AllPeopleLive(false) != null)
			{
				GameStartScript.GD.AllPeopleLive(false).ForEach(p=>
				{
					// People with no parent get a shadow only at level 1 or above. Anyone with
					// DoublePeople then has their own shadow turned off and SetAllChildKage
					// called, which overrides the first step.
					if (p.PersonData.ParentPerson == null)
					{
						p.DrawKageOnOff(Global.setting3.QualityLevel >= 1);
					}
					if (p.PersonData.DoublePeople.Count > 0)
					{
						p.DrawKageOnOff(false);
						p.SetAllChildKage();
					}
					if (GameStartScript.GStageScript != null)
					{
						// The light is on only at level 1 or above, on an IsSakutekiMap stage, and
						// when the person's renderer is enabled.
						p.PersonLight.enabled = Global.setting3.QualityLevel >= 1 && GameStartScript.GStageScript.IsSakutekiMap && p.renderer.enabled;
					}
				});
			}

			// Far clip distance: level 0 gives 100, 1 gives 550, 2 gives 1000.
			Attack.AttackBGCamera.camera.far = 100 + 450*Global.setting3.QualityLevel;
			if (Global.setting3.QualityLevel == 0)
			{
				Attack.AttackBGCamera.camera.renderingPath = RenderingPath.VertexLit;
			}
			else
			{
				Attack.AttackBGCamera.camera.renderingPath = RenderingPath.DeferredLighting;
			}
			SetTerrainQuality();
		}

		public static void SetTerrainQuality()
		{
			if (StageScript.MapData != null)
			{
				// For dummy terrains, trees are off at level 0 and drawn to 1000 otherwise. Detail
				// distance is 0, 50 or 100 and density 0, 0.2 or 0.4.
				StageScript.MapData.DummyTerrainList.ForEach(t=>
				{
					t.treeDistance = Global.setting3.QualityLevel == 0 ? 0: 1000;
					t.detailObjectDistance = Global.setting3.QualityLevel*50;
					t.detailObjectDensity = Global.setting3.QualityLevel*0.2f;
				});
				
				// Stage "9" keeps its main terrain settings. Otherwise tree distance is 350, 700
				// or 1050 and detail density is 0.1, 0.3 or 0.5.
				if (GameStartScript.GStageScript.DwStageNum != "9")
				{
					StageScript.MapData.MapTerrain.treeDistance = 350*(Global.setting3.QualityLevel+1);
					StageScript.MapData.MapTerrain.detailObjectDistance = Global.setting3.QualityLevel*50;
					StageScript.MapData.MapTerrain.detailObjectDensity = Global.setting3.QualityLevel*0.2f+0.1f;
				}
			}

		}

		public void Draw()
		{
			// An open dialog or config screen is drawn in place of the list.
			if (m_tConfirm != null)
			{
				m_tConfirm.Draw();
				return;
			}
			if (m_keyConfig != null)
			{
				m_keyConfig.Draw();
				return;
			}
			NGUI2D.DrawBrightFlatOutline("環境設定",new Rect(Screen.width/2-150,20,300,50),new Color(0.1f,0.1f,0.5f),false,0.75f,-7);
			NGUI2D.DrawUILabel("環境設定_Moji",new Rect(Screen.width/2-150,20,300,50),"環境設定",24,Color.white,UIWidget.Pivot.Center);
			NGUI2D.DrawBrightFlatOutline("_Back",new Rect(Screen.width/2-300,80,600,500),new Color(0,0f,0.3f),false,0.8f,-7);
			m_vtCommandBoxList.ForEach(com=>com.Draw());
		}
	}
}
