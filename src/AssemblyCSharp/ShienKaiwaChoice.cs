/*
 * Runs a three-stage selection screen keyed on m_eStatus. First the player picks a unit from
 * m_peopleBox. Next comes a partner from the units whose GetMaxShienLevel with that unit is above
 * zero. Last, a MessageDisp plays the path the partner box returns. Move advances the stage from
 * button input each frame and Draw renders the current stage, so both depend on the same
 * m_eStatus. The sound resource playing when a message starts is saved and replayed as BGM when it
 * ends.
 */
using UnityEngine;
using System.Linq;
namespace AssemblyCSharp
{
	public class ShienKaiwaChoice: UnitJunbiBase
	{
		string sDebug = string.Empty;
		E_SHIENKAIWA_CHOICE m_eStatus;
		UnitShienBox m_targetUnitCommandBox = null;
		MessageDisp m_tMessage = null;
		/// <summary>
		/// Name of the sound resource playing when the message began; it is replayed as BGM once
		/// the message finishes.
		/// </summary>
		string m_sSound = null;
		
		public ShienKaiwaChoice ()
		{
			m_peopleBox.IsActive = 1;
		}
		
		public override void Move () 
		{
			switch (m_eStatus) {
			case E_SHIENKAIWA_CHOICE.E_ShienUnitChoice:
				m_peopleBox.Move ();
				// Re-resolved every frame from the selected item's CommandStr, so the cursor
				// person follows the list; LINQ First throws if no unit has that ShortName.
				m_pCursorPerson = m_vtPeople.First (p => p.ShortName == m_peopleBox.GetSelectedItem ().CommandStr);
				if (m_isPersonStatus) {
					// While the status view is open, only button 1 with StatusCursor at 1 closes
					// it; every other frame goes to PersonStatusMove.
					if (InputKey.IsButton1Down && StageScript.StatusCursor == 1) {
						StageScript.ClearRectList ();
						m_isPersonStatus = false;
						NGUI2D.UpdateDrawOff ();
					} else {
						GameStartScript.GStageScript.PersonStatusMove (m_pCursorPerson, false);
					}
				} else if (InputKey.IsButton0Down) {
					// The partner list leaves out the chosen unit itself and anyone whose max
					// level with it is 0, so it can end up empty.
					m_targetUnitCommandBox = new UnitShienBox ("shien_target", m_pCursorPerson, 
						m_vtPeople.Where (p => p != m_pCursorPerson && GameStartScript.GD.ShienList.GetMaxShienLevel(p.ShortName, m_pCursorPerson.ShortName) > 0)
						.Select (p => new CommandItem (p.ShortName)).ToList (), 1);
					m_eStatus = E_SHIENKAIWA_CHOICE.E_ShienUnitChoice2;
				} else if (InputKey.IsButton1Down) {
					m_peopleBox.IsActive = 0;
					m_isEnd = true;
					GameStartScript.FadeInOutState = FadeInOut.E_FADE_OUT;
				} else if (InputKey.IsButton3Down) {
					m_isPersonStatus = true;
					NGUI2D.UpdateDrawOff ();
				}
				break;
			case E_SHIENKAIWA_CHOICE.E_ShienUnitChoice2:
				m_targetUnitCommandBox.Move ();
				if (InputKey.IsButton1Down) {
					m_targetUnitCommandBox = null;
					m_eStatus = E_SHIENKAIWA_CHOICE.E_ShienUnitChoice;
				} else if (InputKey.IsButton0Down) {
					string sShienStatus = m_targetUnitCommandBox.GetTargetShienPath();
					// An empty path keeps the partner stage open, so confirming a pair that has no
					// text does nothing.
					if(!string.IsNullOrEmpty(sShienStatus))
					{
						m_sSound = GameStartScript.GD.AudioSound.CurrentResourceName;
						m_tMessage = new MessageDisp(sShienStatus, true);
						m_eStatus = E_SHIENKAIWA_CHOICE.E_ShienMessage;
					}
				}
				break;
			case E_SHIENKAIWA_CHOICE.E_ShienMessage:
				if (m_tMessage != null) {
					m_tMessage.Move ();
					if (m_tMessage.IsEnd) {
						m_tMessage.DeleteBG ();
						GameStartScript.GD.AudioSound.PlayAsBGM(m_sSound,0);
						m_tMessage = null;
						m_eStatus = E_SHIENKAIWA_CHOICE.E_ShienUnitChoice;
						// UpShien runs only while a partner box is still held; a message opened
						// from the debug field on the first stage has none, so nothing is raised.
						if(m_targetUnitCommandBox != null) {
							m_targetUnitCommandBox.UpShien();
							m_targetUnitCommandBox = null;
						}
					}
				} else {
					m_eStatus = E_SHIENKAIWA_CHOICE.E_ShienUnitChoice;
					m_targetUnitCommandBox = null;
				}
				break;
			}
		}
		
		public override void Draw () 
		{
			if (m_isPersonStatus) {
				GameStartScript.GStageScript.PersonStatusDraw (m_pCursorPerson);
			} else {
				switch (m_eStatus) {
				case E_SHIENKAIWA_CHOICE.E_ShienUnitChoice:
					m_peopleBox.Draw ();
					break;
				case E_SHIENKAIWA_CHOICE.E_ShienUnitChoice2:
					m_targetUnitCommandBox.Draw ();
					break;
				case E_SHIENKAIWA_CHOICE.E_ShienMessage:
					if(m_tMessage != null)
					{
						m_tMessage.Draw ();
					}
					break;
				}
				// With the debug flag at 1, a typed name opens its message directly and skips both
				// selection stages, but only if the .txt file exists under DebugDataPath.
				if(Global.G_dwDebug == 1) {
					sDebug = GUI.TextField (new Rect (Screen.width / 2 - 300, Screen.height - 40, 600, 30), sDebug);
					if (GUI.Button (new Rect (Screen.width / 2 + 300, Screen.height - 40, 50, 30), "決定")) {
						if(System.IO.File.Exists(Global.DebugDataPath + CommonFunctions.GetGameDataPath("data_stages") + "/支援会話/" + sDebug + ".txt")) {
							m_tMessage = new MessageDisp(CommonFunctions.GetGameDataPath("data_stages") + "/支援会話/" + sDebug, true);
							m_eStatus = E_SHIENKAIWA_CHOICE.E_ShienMessage;
						}
					}
				}
			}
		}
	}
}
