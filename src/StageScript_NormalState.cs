/*
 * Runs the stage's normal play phase. NormalMove advances the game logic, NormalDraw renders the
 * HUD and the UI for the current state, and Cancel handles the back button. NormalMove first
 * checks a held-button reset, pending event scripts, cancel input and search-range lighting, then
 * dispatches on m_eNormalState to a handler for each state. Several states create a helper
 * (Attack, ItemChange, ClassChange, Yusoutai) on their first call, call its Move on each call and
 * null it when it ends, so the next entry builds a fresh one. NormalDraw reads the same state and
 * helper fields and draws a helper only when it is non-null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;
using AssemblyCSharp;



//ステージ
public partial class StageScript : MonoBehaviour {
	void NormalMove()
	{
		// Counts consecutive calls with L and R both held during a normal event state. The reset
		// fires once the counter passes 120: starting from 0 it reaches 121 on the 121st call,
		// then the counter restarts. Releasing either button, or leaving IsEventNormal, zeroes it.
		if( IsEventNormal() && InputKey.IsButtonL && InputKey.IsButtonR )
		{
			++m_dwResetTime;
			if( 120 < m_dwResetTime )
			{
				m_dwResetTime = 0;
				GameStartScript.StaticGameScript.ResetGame();
			}
		}
		else
		{
			m_dwResetTime = 0;
		}
		
		// Refreshed on every call, so later states such as status, attack target and item change
		// read the person under the current cursor square.
		m_pCursorPerson = GameStartScript.GD.GetParentPersonData( CursorScript.CursorMas, true, false, true );
		
		// IsEvent gives -1 when no event is due. Otherwise the index is marked 1 in this stage's
		// event table, its script is loaded, and the call returns before any state logic runs.
		var vt = IsEvent();
		
		//会話
		if( vt != -1 )
		{
			GameStartScript.GD.setting2.vvtEvent[DwStageNum][vt] = 1;
			m_tMessage = new MessageDisp( GetEventPath( vt ), true );
			
			m_eStageState = E_StageState.E_EVENTSCRIPT;
			return;
		}
		else
		{
			// A message left over from elsewhere also switches to the event script state, but
			// without returning, so the rest of this call still runs.
			if( m_tMessage != null )
			{
				m_eStageState = E_StageState.E_EVENTSCRIPT;
			}
		}
		
		// Cancel returning true ends the call. When it returns false, the state dispatch below
		// still runs in the same call.
		if( InputKey.IsButton1Down )
		{
			bool vt2 = Cancel();
			if( vt2 )
			{
				return;
			}
		}
		
		// Each side's search range is lit once: player turn is 1 and enemy turn is 0, and each
		// flag blocks redrawing after the first time.
		if( IsSakutekiMap )
		{
			if( m_stageData.m_isPlayerTurn == 1 && !m_isSakutekiMassLightOn )
			{
				DrawMikataSakutekiMassRange();
				m_isSakutekiMassLightOn = true;
			}
			else if( m_stageData.m_isPlayerTurn == 0 && !m_isTekiSakutekiMass )
			{
				DrawTekiSakutekiMassRange();
				m_isTekiSakutekiMass = true;
			}
		}
		
		switch( m_eNormalState )
		{
		case E_NormalState.E_KONRAN_CPU:
			StartCoroutine( KonranNormalMove() );
			break;
			
		case E_NormalState.E_NORMAL:
			// On turn values of 1 and above, the clear is taken at once. On turn 0 it waits until
			// the CPU has no selected action, so a CPU move in progress finishes first.
			if( IsWinStage() )
			{
				if( m_stageData.m_isPlayerTurn >= 1 ||
				    m_tCpu == null ||
					m_tCpu.SelectedAction == null )
				{
					// Stage "16" has its own clear message. Other stages build a path from the
					// stage id, so stage "3" gives data_stages/stage3/stage3_Clear.
					if( GetStageData().m_dwStage == "16" )
					{
						m_tMessage = GetStage16Clear();
					}
					else
					{
						m_tMessage = new MessageDisp(
							CommonFunctions.GetGameDataPath( "data_stages/stage" ) +
							m_stageData.m_dwStage +
							"/stage" +
							m_stageData.m_dwStage +
							"_Clear", true );
					}
					
					
					m_eStageState = E_StageState.E_CLEARSCRIPT;
					
					return;
				}
			}
			
			// Mirrors the win check. On turn 0 the loss is immediate; on other turns it waits
			// until the CPU has no selected action.
			if( IsLoseStage() )
			{
				if( m_stageData.m_isPlayerTurn == 0 ||
				    m_tCpu == null ||
					m_tCpu.SelectedAction == null  )
				{
					m_eStageState = E_StageState.E_GAMEOVER;
					return;
				}
			}
			
			// Turn value 1 is the player, 0 is the enemy, and any other value is handled as NPC.
			if( m_stageData.m_isPlayerTurn == 1 )
			{
				NormalNormalMove();
				PersonStatusCheck();
			}
			else if( m_stageData.m_isPlayerTurn == 0 )
			{
				StartCoroutine( EnemyNormalMove() );
			}
			else
			{
				StartCoroutine( NPCNormalMove() );
			}
			
			break;
			
		// Attack, heal and re-move share one Attack object, built with the current state as its
		// mode. While an encounter is in progress, SouguuMove runs until IsSouguuEnd; after that,
		// Move drives the action.
		case E_NormalState.E_ATTACK:
			
		case E_NormalState.E_CHIRYOU:
			
		case E_NormalState.E_SAIDOU:
			if( m_tAttack == null )
			{
				m_tAttack = new Attack( m_pSelectedPerson, m_pCursorPerson , m_eNormalState);
			}
			
			if( m_tAttack.IsSouguu &&
			   !m_tAttack.IsSouguuEnd )
			{
				m_tAttack.SouguuMove();
				
				if( m_tAttack.IsSouguuEnd )
				{
					NGUI2D.UpdateDrawOff();
				}
			}
			else
			{
				m_tAttack.Move();
			}
			
			// The next state comes from the skill result of the attack. Unless that is TAIKI, the
			// attacker may act again. A Shippu re-action applies only when no Kemono re-action is
			// set, and it also zeroes the action end turn. Either re-action clears the done flag
			// and queues a popup.
			if( m_tAttack.IsEnd )
			{
				NGUI2D.UpdateDrawOff();
				
				m_eNormalState = m_tAttack.GetStateBySkillAfterAttack();
				m_personCommand = null;
				if( m_eNormalState != E_NormalState.E_TAIKI )
				{
					if( m_pSelectedPerson.PersonData.IsShippuReAction &&
					   !m_pSelectedPerson.IsKemonoReAction )
					{
						m_pSelectedPerson.ResetDone();
						m_vtSkillDisp.Add( new SkillDisp( "saikoudou_skill", m_pSelectedPerson, "疾風", true, m_vtSkillDisp.Count ) );
						m_pSelectedPerson.PersonData.SetActionEndTurnNum( 0 );
					}
					else if( m_pSelectedPerson.IsKemonoReAction )
					{
						m_pSelectedPerson.ResetDone();
						m_vtSkillDisp.Add( new SkillDisp( "saikoudou_skill", m_pSelectedPerson, "獣", true, m_vtSkillDisp.Count ) );
					}
					
					CursorScript.ClearLimitedMas();
					CursorScript.SetTargetCursorMas( m_pSelectedPerson.MasData );
					
					m_pSelectedPerson.ReAction();
					
					// Returning to E_NORMAL ends the selection. Any other follow-up state keeps
					// m_pSelectedPerson for further commands.
					if( m_eNormalState == E_NormalState.E_NORMAL )
					{
						m_pSelectedPerson.SetDrawLightReset( false );
						m_pSelectedPerson = null;
					}
				}
				
				// Turns the attacker to face front and finalizes the attack. m_tAttack is then
				// nulled so the next attack, heal or re-move entry starts fresh.
				m_tAttack.KoukouPerson.SetMuki( E_Muki.SHOUMEN, false );
				m_tAttack.FinalizeAttack();
				
				m_tAttack = null;
			}
			
			break;
			
		case E_NormalState.E_OROSU:
			OrosuDoing();
			break;
			
		case E_NormalState.E_PERSONEXCHANGE:
			PersonExchange();
			break;
			
		case E_NormalState.E_DOUBLEDONE:
			DoubleDoing();
			break;
			
		case E_NormalState.E_TRIPLEDONE:
			TripleDoing();
			break;
			
		case E_NormalState.E_PERSONSTATUS:
			PersonStatusMove( m_pCursorPerson );
			break;
			
		case E_NormalState.E_PERSONSELECTED:
			PersonSelectedMove();
			PersonStatusCheck();
			break;
			
		case E_NormalState.E_FIELDCOMMAND:
			FieldCommandMove();
			break;
			
		case E_NormalState.E_PERSONMOVE:
			PersonMoveMove();
			break;
			
		case E_NormalState.E_PERSONCOMMAND:
			PersonCommandMove();
			break;
			
		case E_NormalState.E_PERSONCOMMAND_SAKUTEKI:
			PersonCommandSakutekiMove();
			break;
			
		// All these choice states share ChoiceMove. The attack, heal and unload choices below skip
		// PersonStatusCheck.
		case E_NormalState.E_TALKCHOICE:
			
		case E_NormalState.E_ITEMCHANGEPERONCHOICE:
			
		case E_NormalState.E_DOUBLECHOICE:
		case E_NormalState.E_TRIPLECHOICE:
			
		case E_NormalState.E_PERSONEXCHANGECHOICE:
			
		case E_NormalState.E_SAIDOUCOICE:
			ChoiceMove();
			PersonStatusCheck();
			break;
			
		case E_NormalState.E_ATTACKCHOICE:
			
		case E_NormalState.E_CHIRYOUCHOICE:
		case E_NormalState.E_OROSUCHOICE:
			ChoiceMove();
			break;
			
		// Builds the partner list once from the names in the selected person's DoublePeople.
		// Button 0 confirms and moves to E_ITEMCHANGE.
		case E_NormalState.E_ITEMCHANGEPERONCHOICE2:
			if( m_itemChangePeopleCommand == null )
			{
				List<CommandItem> vtCommand = new List<CommandItem>(); 

				m_pSelectedPerson.PersonData.DoublePeople.ForEach((string s)=>{
					vtCommand.Add( new CommandItem(s) );} );
				
				m_itemChangePeopleCommand = new CommandBox( vtCommand );
			}
			m_itemChangePeopleCommand.Move();
			
			if( InputKey.IsButton0Down )
			{
				m_eNormalState = E_NormalState.E_ITEMCHANGE;
			}
			
			break;
			
		case E_NormalState.E_ITEMCHANGE:
			if( m_tItemChange == null )
			{
				PersonScript secondPerson = m_pCursorPerson;
				
				// When the cursor is on the selected person itself, the partner is looked up by
				// the name chosen in the command box. That box must therefore already exist from
				// E_ITEMCHANGEPERONCHOICE2.
				if( m_pCursorPerson == m_pSelectedPerson )
				{
					secondPerson = GameStartScript.GD.GetPersonData( m_itemChangePeopleCommand.GetSelectedItem().CommandStr );
				}
				
				m_tItemChange = new ItemChange( m_pSelectedPerson, secondPerson, 0 );
			}
			m_tItemChange.Move();
			
			break;
			
		case E_NormalState.E_TAIKI:
			Taiki();
			break;
			
		case E_NormalState.E_TURNENDCONFIRM:
			TurnEndConfirmMove();
			break;
			
		case E_NormalState.E_TURNEND:
			TurnEndMove();
			break;
			
		case E_NormalState.E_TURNSTART:
			TurnStartMove();
			break;
			
		case E_NormalState.E_BUTAILIST:
			ButaiListMove();
			break;
			
		case E_NormalState.E_ENVIRONMENT:
			EnvironmentMove();
			break;
			
		case E_NormalState.E_CHUUDAN:
			SaveLoadMove( true );
			break;
			
		case E_NormalState.E_MOCHIMONO:
			MochimonoMove();
			break;
			
		case E_NormalState.E_MOCHIMONO_SELECTED:
			MochimonoSelectedMove();
			break;
			
		case E_NormalState.E_MOCHIMONO_HAZUSU:
		case E_NormalState.E_MOCHIMONO_EQUIP:
		case E_NormalState.E_MOCHIMONO_SUTERU:
			MochimonoSousaMove();
			break;
			
		case E_NormalState.E_MOCHIMONO_SUTERU_CONFIRM:
			MochimonoSuteruConfirmMove();
			break;
			
		case E_NormalState.E_MOCHIMONO_USE:
			// The item is indexed by the selected row of the mochimono command, so that command
			// must still be alive in this state.
			Item useingItem = m_pSelectedPerson.PersonData.ItemList[m_mochimonoCommand.GetSelectedCnt()];
			MochimonoUseMove( ref m_tMessage, useingItem, m_pSelectedPerson, false, false );
			break;
			
		case E_NormalState.E_CLASSCHANGE:
			
		case E_NormalState.E_CLASSCHANGE2:
			
		case E_NormalState.E_LEVELUP_ITEM:
			// One field holds a TenseiChange, ClassChange or LevelUp depending on the state. When
			// it ends, the level-up item continues to the HP animation and the other two go to
			// waiting.
			if( m_tClassChange == null )
			{
				if( m_eNormalState == E_NormalState.E_CLASSCHANGE2 )
				{
					m_tClassChange = new TenseiChange( m_pSelectedPerson );
				}
				else if( m_eNormalState == E_NormalState.E_CLASSCHANGE )
				{
					m_tClassChange = new ClassChange( m_pSelectedPerson );
				}
				else if( m_eNormalState == E_NormalState.E_LEVELUP_ITEM )
				{
					m_tClassChange = new LevelUp( m_pSelectedPerson, 100 );
				}
			}
			m_tClassChange.Move();
			
			if( m_tClassChange.IsEnd )
			{
				m_tClassChange = null;
				if( m_eNormalState == E_NormalState.E_LEVELUP_ITEM )
				{
					m_eNormalState = E_NormalState.E_HPMOVE;
				}
				else
				{
					m_eNormalState = E_NormalState.E_TAIKI;
				}
			}
			break;
			
		case E_NormalState.E_HPMOVE:
			// HPMove returns true once the animation is finished, and only then does the state
			// advance to waiting.
			if( HPMove() )
			{
				m_eNormalState = E_NormalState.E_TAIKI;
			}
			break;
			
		case E_NormalState.E_YUSOUTAI:
			if( m_tYusoutai == null )
			{
				m_tYusoutai = new Yusoutai( m_pSelectedPerson );
			}
			
			m_tYusoutai.Move();
			
			// On finishing, the state goes back to the person command menu. If the transport
			// cannot be cancelled, it is committed: DoneYusoutai runs and the movable squares are
			// recomputed.
			if( m_tYusoutai.IsEnd() )
			{
				m_eNormalState = E_NormalState.E_PERSONCOMMAND;
				
				m_personCommand = null;
				
				if( m_tYusoutai.CanCancel )
				{
					m_tYusoutai = null;
				}
				else
				{
					m_tYusoutai = null;
					
					m_pSelectedPerson.DoneYusoutai();
					m_pSelectedPerson.ResetMovableMas();
				}
			}
			break;
			
		case E_NormalState.E_KOUTAI:
			// A short delay before the swap. Starting from 0, the counter reaches 11 on the 11th
			// call, and the 12th call performs Koutai and moves the selection to the parent
			// person.
			if( m_dwkoutai > 10 )
			{
				m_pSelectedPerson.PersonData.Koutai();
				m_pSelectedPerson = m_pSelectedPerson.PersonData.ParentPerson;
				m_pCursorPerson = m_pSelectedPerson;
				m_eNormalState = E_NormalState.E_PERSONCOMMAND;
				m_personCommand = null;
				m_dwkoutai = 0;
			}
			else
			{
				++m_dwkoutai;
			}
			break;
			
		default:
			break;
		}
	}
	
	void NormalDraw()
	{
		// Skill popups are drawn first. The screen and turn UI are hidden, then re-enabled below
		// for every state except E_PERSONSTATUS.
		m_vtSkillDisp.ForEach( (SkillDisp skill)=>{ skill.Draw( true ); } );
		m_screenUI.gameObject.SetActive( false );
		m_turnUI.SetActive( false );
		
		if( m_eNormalState != E_NormalState.E_PERSONSTATUS )
		{
			// The terrain panel moves to the bottom of the screen (height minus 60) while any
			// attack is shown, so it does not overlap the battle display. Otherwise it sits at y
			// 10.
			if( m_eNormalState == E_NormalState.E_ATTACK ||
				( m_tCpu != null && m_tCpu.IsAttackingState() ) ||
			    ( m_tNPC != null && m_tNPC.IsAttackingState() ) )
			{
				m_dwChikeiY = Screen.height - 60;
			}
			else
			{
				m_dwChikeiY = 10.0f;
			}
			
			m_screenUI.gameObject.SetActive( true );
			NGUI2D.DrawUILabel( "ターンNUM",
						 new Rect( Screen.width - 120, 20, 100, 50 ), TurnString, 70, Color.black, UIWidget.Pivot.Center );
			
			m_turnUI.SetActive( true );
			NGUI2D.DrawUITexture( "地形1", new Rect( 20, m_dwChikeiY , 150, 50 ), "Bright", true, false, 0.5f );
			
			m_dwChikeiY += 5;
			
			// Collapses terrain variants to a base name for display: roof names only on stages 17
			// and 19, any name containing the gate word, and names starting with the lake word.
			// Impassable squares get no name label.
			string name = CursorScript.CursorMas.EMas;
			if( name != "移動不可" )
			{
				if( ( m_stageData.m_dwStage == "17" ||
				      m_stageData.m_dwStage == "19" ) &&
				    name.Contains( "屋根" ) )
				{
					name = "屋根";
				}
				else if( name.Contains ( "門" ) )
				{
					name = "門";
				}
				else if( name.StartsWith( "湖" ) )
				{
					name = "湖";
				}
				
				NGUI2D.DrawUILabel( "地形2", new Rect( 20, m_dwChikeiY , 150, 20 ), name, 18, Color.black, UIWidget.Pivot.Center, true );
			}
			m_dwChikeiY += 20.0f;
			
			Rect rect = new Rect( 30, m_dwChikeiY , 43.3f, 20 );
			
			// A move cost of 99 marks the square impassable for the selected person, and only that
			// label is shown, one column to the right. Otherwise defense, evasion and recovery
			// fill three 43.3-wide columns at x 30, 73.3 and 116.6.
			if( Chikei.GetMoveCost( CursorScript.CursorMas, m_pSelectedPerson, true ) == 99 )
			{
				rect.x += rect.width;
				NGUI2D.DrawUILabel( "地形移動不可", rect, "移動不可", 18, Color.black, UIWidget.Pivot.Center, true );
			}
			else
			{
				NGUI2D.DrawUILabel( "地形3", rect, "守:" + Chikei.GetChikeiShubiHosei( CursorScript.CursorMas.EMas ) , 15, Color.black, UIWidget.Pivot.Left, true );
				rect.x += rect.width;
				NGUI2D.DrawUILabel( "地形4", rect, "避:" + Chikei.GetChikeiKaihiHosei( CursorScript.CursorMas.EMas ) + "%" , 15, Color.black, UIWidget.Pivot.Left, true );
				rect.x += rect.width;
				NGUI2D.DrawUILabel( "地形5", rect, "復:" + Chikei.GetKaifuku( CursorScript.CursorMas.EMas ) + "%" , 15, Color.black, UIWidget.Pivot.Left, true );
			}
			
			NGUI2D.SetObjColor( "地形1", Color.gray );
		}
		
		switch( m_eNormalState )
		{
		case E_NormalState.E_KONRAN_CPU:
			KonranNormalDraw();
			break;
			
		case E_NormalState.E_NORMAL:
			
		case E_NormalState.E_PERSONSELECTED:
			// Normal and person-selected states pick the player, enemy or NPC drawing by the same
			// turn value that NormalMove uses.
			if( m_stageData.m_isPlayerTurn == 1 )
			{
				NormalNormalDraw();
			}
			else if( m_stageData.m_isPlayerTurn == 0 )
			{
				NormalEnemyDraw();
			}
			else
			{
				NormalNPCDraw();
			}
			break;
			
		case E_NormalState.E_FIELDCOMMAND:
			FieldCommandDraw();
			break;
			
		case E_NormalState.E_PERSONCOMMAND:
		
		case E_NormalState.E_PERSONCOMMAND_SAKUTEKI:
			PersonCommandDraw();
			break;
			
		case E_NormalState.E_TURNENDCONFIRM:
			TurnEndConfirmDraw();
			break;
			
		case E_NormalState.E_TURNEND:
			TurnEndDraw();
			break;
			
		case E_NormalState.E_TURNSTART:
			if( m_tTurnStart != null )
			{
				m_tTurnStart.Draw();
			}
			break;
			
		case E_NormalState.E_ATTACK:
		
		case E_NormalState.E_CHIRYOU:
		
		case E_NormalState.E_SAIDOU:
			if( m_tAttack != null )
			{
				// During an encounter, only the attack prediction is drawn, matching the
				// SouguuMove phase in NormalMove.
				if( m_tAttack.IsSouguu &&
				   !m_tAttack.IsSouguuEnd )
				{
					m_tAttack.DrawPredicateAttack();
				}
				else
				{
					m_tAttack.Draw();
				}
			}
			break;
			
		case E_NormalState.E_CLASSCHANGE:

		case E_NormalState.E_CLASSCHANGE2:

		case E_NormalState.E_LEVELUP_ITEM:
			if( m_tClassChange != null )
			{
				m_tClassChange.Draw( -1 );
			}
			break;
			
		case E_NormalState.E_ATTACKCHOICE:
			DrawAttackChoice();
			break;
			
		case E_NormalState.E_BUTAILIST:
			DrawButaiList();
			break;
			
		case E_NormalState.E_CHIRYOUCHOICE:
			DrawChiryouChoice();
			break;
			
		case E_NormalState.E_ENVIRONMENT:
			EnvironmentDraw();
			break;
			
		case E_NormalState.E_CHUUDAN:
			SaveLoadDraw( true );
			break;
			
		case E_NormalState.E_PERSONSTATUS:
			
		case E_NormalState.E_PERSONSTATUS1:
			
		case E_NormalState.E_PERSONSTATUS2:
			
		case E_NormalState.E_PERSONSTATUS3:
			PersonStatusDraw( m_pCursorPerson );
			break;
			
		case E_NormalState.E_MOCHIMONO:
			if( m_mochimonoCommand != null )
			{
				m_mochimonoCommand.Draw();
			}
			break;
			
		case E_NormalState.E_MOCHIMONO_SELECTED:
			if( m_mochimonoSelected != null )
			{
				m_mochimonoSelected.Draw();
			}
			break;
			
		case E_NormalState.E_MOCHIMONO_SUTERU_CONFIRM:
			if( m_tSuteruConfirm != null )
			{
				m_tSuteruConfirm.Draw();
			}
			break;
			
		case E_NormalState.E_YUSOUTAI:
			if( m_tYusoutai != null )
			{
				m_tYusoutai.Draw();
			}
			break;
			
		case E_NormalState.E_ITEMCHANGE:
			if( m_tItemChange != null )
			{
				m_tItemChange.Draw();
			}
			break;
			
		case E_NormalState.E_HPMOVE:
			if( m_pKaihukuTarget != null )
			{
				m_pKaihukuTarget.DrawHPMove();
			}
			break;
			
		case E_NormalState.E_ITEMCHANGEPERONCHOICE2:
			if( m_itemChangePeopleCommand != null )
			{
				m_itemChangePeopleCommand.Draw( true );
			}
			break;
			
		default:
			break;
		}
	}
	
	/// <summary>
	/// Returns true when the back press was consumed. NormalMove then stops for that call.
	/// </summary>
	bool Cancel()
	{
		switch( m_eNormalState )
		{
		case E_NormalState.E_PERSONSELECTED:
			// A person with a pending Kemono or Shippu re-action cannot be deselected, so the
			// press is not consumed.
			if( !m_pSelectedPerson.IsKemonoReAction &&
			   !m_pSelectedPerson.PersonData.IsShippuReAction )
			{
				CursorScript.SetTargetCursorMas( m_pSelectedPerson.MasData );
				
				if( m_pSelectedPerson != null )
				{
					m_pSelectedPerson.SetDrawLightReset( false );
					m_pSelectedPerson = null;
				}
				m_eNormalState = E_NormalState.E_NORMAL;
				
				return true;
			}
			return false;
			
		case E_NormalState.E_FIELDCOMMAND:
			m_fieldCommand = null;
			m_eNormalState = E_NormalState.E_NORMAL;
			return true;
			
		case E_NormalState.E_PERSONCOMMAND:
		
		case E_NormalState.E_PERSONCOMMAND_SAKUTEKI:
			if( m_pSelectedPerson.CanCancel )
			{
				// On a search map, cancelling is allowed only from the search command state or
				// when the person's ExMas equals its target square.
				if( !IsSakutekiMap ||
				    m_eNormalState == E_NormalState.E_PERSONCOMMAND_SAKUTEKI ||
				   	m_pSelectedPerson.ExMas == m_pSelectedPerson.TargetMasData )
				{
					m_personCommand = null;
					m_eNormalState = E_NormalState.E_PERSONSELECTED;
					// After an exchange, Koutai is called and the selection returns to the
					// exchange parent before the move is undone.
					if( m_pSelectedPerson.m_exParent != null )
					{
						m_pSelectedPerson.PersonData.Koutai();
						
						var vt = m_pSelectedPerson.m_exParent;
						m_pSelectedPerson.m_exParent = null;
						
						m_pSelectedPerson = vt;
					}
					
					m_pSelectedPerson.MoveCancel();
					// If the restored square is not movable and at most one movable square exists,
					// Cancel recurses. The state is now E_PERSONSELECTED, so the recursion
					// deselects and falls back to E_NORMAL.
					if( !m_pSelectedPerson.IsMovableMas( m_pSelectedPerson.MasData, true ) &&
					    m_pSelectedPerson.MovableMas.Count <= 1 )
					{
						Cancel();
					}
					
					return true;
				}
			}
			return false;
			
		case E_NormalState.E_BUTAILIST:
			m_tButaiList = null;
			m_eNormalState = E_NormalState.E_NORMAL;
			NGUI2D.UpdateDrawOff();
			return true;
			
		case E_NormalState.E_ENVIRONMENT:
			m_tOption = null;
			m_eNormalState = E_NormalState.E_NORMAL;
			NGUI2D.UpdateDrawOff();
			return true;
			
		case E_NormalState.E_ATTACKCHOICE:
		
		case E_NormalState.E_CHIRYOUCHOICE:
		
		case E_NormalState.E_TALKCHOICE:
		
		case E_NormalState.E_ITEMCHANGEPERONCHOICE:
		
		case E_NormalState.E_DOUBLECHOICE:
		case E_NormalState.E_TRIPLECHOICE:
		
		case E_NormalState.E_PERSONEXCHANGECHOICE:
		
		case E_NormalState.E_OROSUCHOICE:
		
		case E_NormalState.E_SAIDOUCOICE:
			// Every choice state returns to the person command menu. It clears any pending Attack,
			// the square lights, the cursor limits and both command boxes.
			if( m_tAttack != null )
			{
				if( m_tAttack.KoukouPerson != null )
				{
					m_tAttack.KoukouPerson.SetMuki( E_Muki.SHOUMEN, false );
				}
				m_tAttack = null;
			}
			NGUI2D.UpdateDrawOff();
			
			m_eNormalState = E_NormalState.E_PERSONCOMMAND;
			DrawMassLight.ClearAllLights();
			CursorScript.ClearLimitedMas();
			CursorScript.SetTargetCursorMas( m_pSelectedPerson.MasData );
			m_personCommand = null;
			m_itemChangePeopleCommand = null;

			return true;

		case E_NormalState.E_ITEMCHANGEPERONCHOICE2:
			m_eNormalState = E_NormalState.E_ITEMCHANGEPERONCHOICE;
			m_itemChangePeopleCommand = null;
			return true;
			
		case E_NormalState.E_MOCHIMONO:
			m_mochimonoCommand = null;
			m_eNormalState = E_NormalState.E_PERSONCOMMAND;
			return true;
			
		case E_NormalState.E_MOCHIMONO_SELECTED:
		
		case E_NormalState.E_MOCHIMONO_SUTERU_CONFIRM:
			m_mochimonoSelected = null;
			m_eNormalState = E_NormalState.E_MOCHIMONO;
			return true;
			
		case E_NormalState.E_ITEMCHANGE:
			// A cancellable item exchange returns to the menu when the person cannot cancel, or
			// otherwise to the partner choice. A non-cancellable exchange forwards the press to
			// ItemChange.Cancel. This case reports true even when no exchange exists.
			if( m_tItemChange != null )
			{
				if( m_tItemChange.Cancancel )
				{
					if( !m_pSelectedPerson.CanCancel )
					{
						m_eNormalState = E_NormalState.E_PERSONCOMMAND;
						DrawMassLight.ClearAllLights();
						CursorScript.ClearLimitedMas();
						CursorScript.SetTargetCursorMas( m_pSelectedPerson.MasData );
						m_personCommand = null;
					}
					else
					{
						m_eNormalState = E_NormalState.E_ITEMCHANGEPERONCHOICE;
					}

					NGUI2D.UpdateDrawOff();
					m_tItemChange = null;
					
					return true;
				}
				else
				{
					m_tItemChange.Cancel();
				}
			}
			return true;
			
		default:
			return false;
		}
	}
}
