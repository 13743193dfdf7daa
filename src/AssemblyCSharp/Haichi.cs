/*
 * Runs a per-frame state machine in which the player picks one unit with button 0, then picks a
 * second unit, and the two walk to each other's squares to trade places. Move must be called every
 * frame. It reads the InputKey edge flags and the unit under CursorScript.CursorMas. Draw shows
 * either the full status screen or the on-map status of the hovered unit. Button 3 opens the
 * status view for the hovered unit, and button 1 backs out of target selection or the status view.
 */
using SWS;
using UnityEngine;

namespace AssemblyCSharp
{
	public class Haichi
	{
		

		private PersonScript m_pCursorPerson;

		private PersonScript m_pStatusPerson;

		private PersonScript m_pSelected;

		private PersonScript m_pSelected2;

		/// <summary>
		/// Starts at E_SELECT_PERSON, the enum's first value.
		/// </summary>
		private Haichi.HaichiState m_eHaichiState;

		private string m_sStageNum;

		public Haichi()
		{
            // Read once at construction; Move later compares it against "20" to block one unit.
            this.m_sStageNum = GameStartScript.GStageScript.DwStageNum;
		}

		public Haichi.HaichiState EHaichi
		{
			get
			{
				return this.m_eHaichiState;
			}
		}

		protected StageScript stageScript
		{
			get
			{
				return GameStartScript.GStageScript;
			}
		}

		/// <summary>
		/// True only while waiting for the first pick; in the other states button 1 is handled
		/// inside Move or ignored.
		/// </summary>
		public bool CanCancel
		{
			get
			{
				return this.m_eHaichiState == Haichi.HaichiState.E_SELECT_PERSON;
			}
		}

		public void Draw()
		{
			// The status screen takes precedence; otherwise a hovered unit, if any, gets the small
			// on-map readout.
			if (this.m_eHaichiState == Haichi.HaichiState.E_PERSON_STATUS && this.m_pStatusPerson)
			{
				GameStartScript.GStageScript.PersonStatusDraw(this.m_pStatusPerson);
			}
			else if (this.m_pCursorPerson != null)
			{
				GameStartScript.GStageScript.DrawPersonStatusOnMap(this.m_pCursorPerson);
			}
			else
			{
			}
		}

		protected void MoveStatus()
		{
			// Shared by both selection states; m_pSelected is left as it is so that closing the
			// view can resume the right state.
			if (InputKey.IsButton3Down && this.m_pCursorPerson != null)
			{
				this.m_pStatusPerson = this.m_pCursorPerson;
				this.m_eHaichiState = Haichi.HaichiState.E_PERSON_STATUS;
			}
		}

		public void Move()
		{
			// Button 1 is checked before the cursor lookup, so on that frame m_pCursorPerson keeps
			// last frame's value and no pick is made.
			if (InputKey.IsButton1Down)
			{
				switch (this.m_eHaichiState)
				{
				    case Haichi.HaichiState.E_SELECT_TARGET_PERSON:
				        this.m_pSelected = null;
				        DrawMassLight.ClearAllLights();
				        this.m_eHaichiState = Haichi.HaichiState.E_SELECT_PERSON;
				        break;
				    case Haichi.HaichiState.E_PERSON_STATUS:
				        // If a first unit was already picked, selection resumes at the target
				        // step. For example, pick A, press button 3 on B, then press button 1: the
				        // state returns to E_SELECT_TARGET_PERSON with A still selected.
				        if (this.m_pSelected == null)
				        {
				            this.m_eHaichiState = Haichi.HaichiState.E_SELECT_PERSON;
				        }
				        else
				        {
				            this.m_eHaichiState = Haichi.HaichiState.E_SELECT_TARGET_PERSON;
				        }

				        this.m_pStatusPerson = null;
				        NGUI2D.UpdateDrawOff();
				        break;
				}
			}
			else
			{
				// Refreshed on every frame without button 1, including in E_PERSON_STATUS, which
				// has no case below, so only button 1 leaves that state.
				this.m_pCursorPerson = GameStartScript.GD.GetParentPersonData(CursorScript.CursorMas, true, false, false);
				switch (this.m_eHaichiState)
				{
				    case Haichi.HaichiState.E_SELECT_PERSON:
				        if (InputKey.IsButton0Down && this.m_pCursorPerson != null)
				        {
				            // On stage "20" the unit named "紫" cannot be picked; the hint is shown
				            // and the frame ends with the state unchanged.
				            if (this.m_sStageNum == "20" && this.m_pCursorPerson.ShortName == "紫")
				            {
				                GameStartScript.SetHintMessage("この章では紫は動かせません");
				                return;
				            }

				            this.m_pSelected = this.m_pCursorPerson;
				            DrawMassLight.DrawRedLightProjector(this.m_pCursorPerson.MasData.m_x,
				                this.m_pCursorPerson.MasData.m_y, false, 0.5f);
				            this.m_eHaichiState = Haichi.HaichiState.E_SELECT_TARGET_PERSON;
				        }
				        else
				        {
				            this.MoveStatus();
				        }

				        break;
				    case Haichi.HaichiState.E_SELECT_TARGET_PERSON:
				        if (InputKey.IsButton0Down && this.m_pCursorPerson != null)
				        {
				            if (this.m_sStageNum == "20" && this.m_pCursorPerson.ShortName == "紫")
				            {
				                GameStartScript.SetHintMessage("この章では紫は動かせません");
				                return;
				            }

				            // Picking the first unit again cancels the selection instead of
				            // swapping a unit with itself.
				            if (this.m_pCursorPerson == this.m_pSelected)
				            {
				                this.m_pSelected = null;
				                this.m_eHaichiState = Haichi.HaichiState.E_SELECT_PERSON;
				            }
				            else
				            {
				                this.m_pSelected2 = this.m_pCursorPerson;
				                // Each unit is given the other's square as its target, so the pair
				                // swap places.
				                this.m_pSelected.SetMoveTarget3(this.m_pSelected2.MasData);
				                this.m_pSelected2.SetMoveTarget3(this.m_pSelected.MasData);
				                this.m_eHaichiState = Haichi.HaichiState.E_PEOPLE_MOVE;
				            }

				            DrawMassLight.ClearAllLights();
				        }
				        else
				        {
				            this.MoveStatus();
				        }


				        break;
				    case Haichi.HaichiState.E_PEOPLE_MOVE:
				        this.m_pSelected2.MoveToTargetMas();
				        this.m_pSelected.MoveToTargetMas();
				        // Both are stepped each frame; only when both have arrived are they turned
				        // to SHOUMEN and selection restarts.
				        if (this.m_pSelected2.IsMoveToTarget && this.m_pSelected.IsMoveToTarget)
				        {
				            this.m_pSelected2.SetMuki(E_Muki.SHOUMEN, false);
				            this.m_pSelected.SetMuki(E_Muki.SHOUMEN, false);
				            this.m_pSelected2 = null;
				            this.m_pSelected = null;
				            this.m_eHaichiState = Haichi.HaichiState.E_SELECT_PERSON;
				        }

				        break;
				}
			}
		}

		public enum HaichiState
		{
			E_SELECT_PERSON,
			E_SELECT_TARGET_PERSON,
			E_PEOPLE_MOVE,
			E_PERSON_STATUS
		}
	}
}
