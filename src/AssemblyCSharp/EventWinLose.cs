/*
 * Decides when story events, wins and losses happen on each stage of a turn-based map battle,
 * using a list of 100 integer flags per stage kept in GameStartScript.GD.setting2.vvtEvent under
 * the stage string. GetEvent or GetEvent_Chirno makes sure that list exists, binds vtEvent to it
 * and dispatches on the stage string to a GetEventStage method. That method scans flag indices
 * upward and returns the first index whose flag is still 0 and whose condition holds, or -1. Some
 * branches return nothing and instead write flags or turn stamps that later indices read. IsWin,
 * IsLose and their _Chirno forms read the same flags plus unit survival, while the static
 * GetJouken tables give the matching condition texts, chosen by Global.G_dwGameTitle.
 */
namespace AssemblyCSharp {
	using System;
	using System.Linq;
	using UnityEngine;
	using System.Collections.Generic;

	public class EventWinLose {
		/// <summary>
		/// Stage script that turn numbers, phase, the event-normal state and the stage's win and
		/// lose text lists are read from; set once in the constructor.
		/// </summary>
		private StageScript m_tStage;
		private Map m_tMapData;
		/// <summary>
		/// Stage key string such as "1", "2.5" or "6.5"; it is the key into the flag store and
		/// picks the branch in the stage switches of IsWin, IsWin_Chirno and IsLose_Chirno.
		/// </summary>
		private System.String m_dwStage;
		/// <summary>
		/// Reference to this stage's flag list inside the shared store, so every write through it
		/// changes the stored flags. Only GetEvent and GetEvent_Chirno assign it, so one of them
		/// must have run before IsWin, IsWin_Chirno, IsLose_Chirno or the stage "15" and "17"
		/// checks of IsLose index it.
		/// </summary>
		private List<Int32> vtEvent;
		/// <summary>
		/// Scene object looked up by name on the first stage "20" scan and then kept, so the name
		/// search runs only while this is still null.
		/// </summary>
		private GameObject espaceMahoujin;
		/// <summary>
		/// Makes the one-time bridge check at the start of the stage "4" Chirno scan run once per
		/// instance; index 19 of that scan also sets it.
		/// </summary>
		private Boolean brigdgecheck;

		// Constructor
		public EventWinLose(StageScript script, Map map) {
			
			this.m_tStage = script;
			
			this.m_tMapData = map;
			
			this.m_dwStage = this.m_tStage.DwStageNum;
			
			// When the store has no entry for this stage, InitStageFlg is asked to set one up
			// before any flag of it is read.
			if (!System.Linq.Enumerable.Contains(GameStartScript.GD.setting2.vvtEvent.Keys, this.m_dwStage)) {
				
				GameStartScript.GD.setting2.InitStageFlg(this.m_dwStage);
			}
			// Stage "20" keeps its target turn count in slot 99. A 0 there is replaced by 13, so
			// the win text built by GetJouken and the turn checks in GetEventStage20 start from 13
			// turns.
			if ("20" == this.m_dwStage && 0 == GameStartScript.GD.setting2.vvtEvent["20"][99]) {
				
				GameStartScript.GD.setting2.vvtEvent["20"][99] = 13;
			}
		}
		
		/// <summary>
		/// Returns the win-condition texts for a stage: game title 0 uses the GetJouken table and
		/// any other title value uses GetJouken_Chirno, both called with isLose 0.
		/// </summary>
		public static List<String> GetWinJouken(String sStageNum) {
			if (0 == Global.G_dwGameTitle) {
				
				return EventWinLose.GetJouken(sStageNum, 0);
			}
			return EventWinLose.GetJouken_Chirno(sStageNum, 0);
		}
		
		/// <summary>
		/// Same title switch as GetWinJouken, asking the table for its lose list with isLose 1.
		/// </summary>
		public static List<String> GetLoseJouken(String sStageNum) {
			if (0 == Global.G_dwGameTitle) {
				
				return EventWinLose.GetJouken(sStageNum, 1);
			}
			return EventWinLose.GetJouken_Chirno(sStageNum, 1);
		}
		
		/// <summary>
		/// Second-title condition table. Both lists are built on every call and the lose list is
		/// returned only when isLose is exactly 1, otherwise the win list. The two lose entries are
		/// the same for every stage; a stage string with no branch leaves the win list empty.
		/// </summary>
		public static List<String> GetJouken_Chirno(String sStageNum, Int32 isLose) {
			List<String> vsWinJouken = new List<String>();
			List<String> vsLoseJouken = new List<String>();
			vsLoseJouken.Add("チルノの敗走");
			vsLoseJouken.Add("大妖精の敗走");
			if (sStageNum == "1") {
				vsWinJouken.Add("ミスティアの撃破");
			} else if (sStageNum == "2") {
				vsWinJouken.Add("三月精の撃破");
			} else if (sStageNum == "3") {
				vsWinJouken.Add("敵の全滅");
			} else if (sStageNum == "4") {
				vsWinJouken.Add("敵の全滅");
			} else if (sStageNum == "5") {
				vsWinJouken.Add("敵の全滅");
			} else if (sStageNum == "6") {
				vsWinJouken.Add("敵の全滅");
			} else if (sStageNum == "6.5") {
				vsWinJouken.Add("敵の全滅");
			} else if (sStageNum == "7") {
				vsWinJouken.Add("敵の全滅");
			}
			if (1 == isLose) {
				return vsLoseJouken;
			}
			return vsWinJouken;
		}
		
		/// <summary>
		/// Main-title condition table. The lose list starts with two entries shared by every stage,
		/// then each stage branch adds its win texts and any extra lose texts, for example three
		/// more lose entries for stage "7" and four for stage "17". isLose 1 returns the lose list
		/// and any other value the win list; an unknown stage string gives an empty win list.
		/// </summary>
		public static List<String> GetJouken(String sStageNum, Int32 isLose) {
			List<String> vsWinJouken = new List<String>();
			List<String> vsLoseJouken = new List<String>();
			vsLoseJouken.Add("紫の敗走");
			vsLoseJouken.Add("巫女の敗走");
			if (sStageNum == "1") {
				vsWinJouken.Add("敵の全滅");
			} else if (sStageNum == "2") {
				vsWinJouken.Add("敵の全滅");
			} else if (sStageNum == "2.5") {
				vsWinJouken.Add("敵の全滅");
			} else if (sStageNum == "3") {
				vsWinJouken.Add("敵の全滅");
				vsLoseJouken.Add("聖の敗走");
			} else if (sStageNum == "3.5") {
				vsWinJouken.Add("敵の全滅");
				vsLoseJouken.Add("小傘の敗走");
			} else if (sStageNum == "4") {
				vsWinJouken.Add("プリズムリバー三姉妹の撃破");
			} else if (sStageNum == "5") {
				vsWinJouken.Add("さとりの撃破");
				vsLoseJouken.Add("阿弥の敗走");
			} else if (sStageNum == "6") {
				vsWinJouken.Add("勇儀の撃破");
				vsWinJouken.Add("萃香と勇儀の戦闘後、萃香の敗走");
			} else if (sStageNum == "7") {
				vsWinJouken.Add("敵の全滅");
				vsLoseJouken.Add("阿弥の敗走");
				vsLoseJouken.Add("一定以上の門の突破");
				vsLoseJouken.Add("稗田家の門の突破");
			} else if (sStageNum == "8") {
				vsWinJouken.Add("敵の全滅");
			} else if (sStageNum == "8.5") {
				vsWinJouken.Add("ルーミアの撃破");
			} else if (sStageNum == "9" || sStageNum == "10") {
				vsWinJouken.Add("敵の全滅");
			} else if (sStageNum == "11") {
				vsWinJouken.Add("椛の撃破");
			} else if (sStageNum == "11.5" || sStageNum == "12") {
				vsWinJouken.Add("敵の撃破");
			} else if (sStageNum == "13") {
				vsWinJouken.Add("敵の撃破");
				vsLoseJouken.Add("文の敗走");
			} else if (sStageNum == "14") {
				vsWinJouken.Add("敵の撃破");
			} else if (sStageNum == "15") {
				vsWinJouken.Add("敵の全滅");
				vsLoseJouken.Add("映姫の敗走");
				vsLoseJouken.Add("幽霊の６体以上の敗走");
			} else if (sStageNum == "16") {
				vsWinJouken.Add("敵の全滅");
			} else if (sStageNum == "17") {
				vsWinJouken.Add("さとりとこいしの撃破");
				vsLoseJouken.Add("５ターン以内の魔方陣封鎖数が０");
				vsLoseJouken.Add("１０ターン以内の魔方陣鎖数が１以下");
				vsLoseJouken.Add("２５ターン以内に全ての魔方陣封鎖できない");
				vsLoseJouken.Add("封鎖した魔方陣からユニットの移動");
			} else if (sStageNum == "18") {
				vsWinJouken.Add("敵の全滅");
				vsLoseJouken.Add("門の突破");
				vsLoseJouken.Add("永琳の敗走");
			} else if (sStageNum == "19") {
				vsWinJouken.Add("神代の宝玉の奪取");
			} else if (sStageNum == "20") {
				// The stage "20" win text is built from slot 99 of the stored flags, so with the
				// constructor's default of 13 it reads 13 followed by the turn suffix.
				// GetEventStage20 re-fetches these texts right after raising that slot by 2. The
				// "20" entry must already exist in the store.
				vsWinJouken.Add((GameStartScript.GD.setting2.vvtEvent["20"][99] + "ターンの経過"));
			} else if (sStageNum == "21") {
				vsWinJouken.Add("依姫、豊姫の撃破");
			}
			if (1 == isLose) {
				return vsLoseJouken;
			}
			return vsWinJouken;
		}
		
		/// <summary>
		/// Win test for the second title. With G_dwDebug at 1 the battle is won on the frame Escape
		/// is pressed. Most stages need the event-normal state, a story flag and certain named
		/// units gone; stage "6" wins by reaching turn 24 with all enemies dead, and a stage with
		/// no branch wins once all enemies are dead. Stages "3", "5", "6.5" and "7" index vtEvent,
		/// so GetEvent_Chirno must have bound it first.
		/// </summary>
		public Boolean IsWin_Chirno() {
			if (1 == Global.G_dwDebug && Input.GetKeyDown(KeyCode.Escape)) {
				return true;
			}
			if (this.m_dwStage == "1") {
				
				// Stage "1" reads the stored stage "1" list directly rather than vtEvent; slots
				// 33, 32, 31 and 1 must all be nonzero.
				return this.m_tStage.IsEventNormal() && 0 != GameStartScript.GD.setting2.vvtEvent["1"][33] && 0 != GameStartScript.GD.setting2.vvtEvent["1"][32] && 0 != GameStartScript.GD.setting2.vvtEvent["1"][31] && 0 != GameStartScript.GD.setting2.vvtEvent["1"][1];
			} else if (this.m_dwStage == "2") {
				
				// Stages "2" and "4" also read their stored lists by key, so they work even before
				// vtEvent is bound; the named units must be gone, which includes never having been
				// present, since the static IsAlive treats a missing unit as not alive.
				return this.m_tStage.IsEventNormal() && 0 != GameStartScript.GD.setting2.vvtEvent["2"][31] && !EventWinLose.IsAlive("阿弥");
			} else if (this.m_dwStage == "3") {
				
				return this.m_tStage.IsEventNormal() && 0 != this.vtEvent[32] && !EventWinLose.IsAlive("リリーホワイト") && !EventWinLose.IsAlive("リリーブラック") && !EventWinLose.IsAlive("穣子") && !EventWinLose.IsAlive("静葉");
			} else if (this.m_dwStage == "4") {
				
				return this.m_tStage.IsEventNormal() && 0 != GameStartScript.GD.setting2.vvtEvent["4"][31] && !EventWinLose.IsAlive("文") && !EventWinLose.IsAlive("にとり") && !EventWinLose.IsAlive("椛") && !EventWinLose.IsAlive("はたて");
			} else if (this.m_dwStage == "5") {
				
				return this.m_tStage.IsEventNormal() && 0 != this.vtEvent[33] && !EventWinLose.IsAlive("天子");
			} else if (this.m_dwStage == "6") {
				
				// Stage "6" ignores the event-normal state and flags: reaching turn 24 with every
				// enemy dead is enough.
				return this.m_tStage.GetStageData().m_dwTurnNum >= 24 && Global.AllTekiDead;
			} else if (this.m_dwStage == "6.5") {
				
				// Flags 19 and 20 belong to the two alternative events of GetEventStage6_5_Chirno,
				// each of which requires the other's flag to be 0, so either route completes the
				// stage.
				return this.m_tStage.IsEventNormal() && (0 != this.vtEvent[19] || 0 != this.vtEvent[20]);
			} else if (this.m_dwStage == "7") {
				
				return this.m_tStage.IsEventNormal() && 0 != this.vtEvent[24] && !EventWinLose.IsAlive("紫") && !EventWinLose.IsAlive("巫女");
			} else {
				
				return Global.AllTekiDead;
			}
		}
		
		/// <summary>
		/// Loss is reported only in the event-normal state. Each stage group lists units whose fall
		/// ends the battle: two for stages "1" and "2", three for "3", "4", "5" and "7", and a
		/// fourth one added for "6". Stage "6.5" also loses once flag 9, the last step of the timed
		/// chain in GetEventStage6_5_Chirno, is nonzero. Stages with no branch never lose here.
		/// </summary>
		public Boolean IsLose_Chirno() {
			if (this.m_tStage.IsEventNormal()) {
				if (this.m_dwStage == "1" || this.m_dwStage == "2") {
					if (!EventWinLose.IsAlive("チルノ") || !EventWinLose.IsAlive("大妖精")) {
						
						return true;
					}
				} else if (this.m_dwStage == "6") {
					if (!EventWinLose.IsAlive("チルノ") || !EventWinLose.IsAlive("大妖精") || !EventWinLose.IsAlive("レティ") || !EventWinLose.IsAlive("門0")) {
						
						return true;
					}
				} else if (this.m_dwStage == "4" || this.m_dwStage == "3" || this.m_dwStage == "5" || this.m_dwStage == "7") {
					if (!EventWinLose.IsAlive("チルノ") || !EventWinLose.IsAlive("大妖精") || !EventWinLose.IsAlive("レティ")) {
						
						return true;
					}
				} else if (this.m_dwStage == "6.5") {
					if (!EventWinLose.IsAlive("チルノ") || !EventWinLose.IsAlive("レティ") || 0 != this.vtEvent[9]) {
						
						return true;
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// Win test for the main title, with the same Escape shortcut when G_dwDebug is 1. Stages
		/// with no branch fall back to all enemies dead. Stages "1", "4", "5.5", "6", "8", "8.5",
		/// "11", "15", "16", "17", "20" and "21" index vtEvent, so GetEvent must have run for the
		/// current stage first.
		/// </summary>
		public Boolean IsWin() {
			if (1 == Global.G_dwDebug && Input.GetKeyDown(KeyCode.Escape)) {
				return true;
			}
			if (this.m_dwStage == "1") {
				
				// Besides all enemies dead, stage "1" waits for flags 3 to 6, the chain that
				// GetEventStage1 offers one at a time during the enemy phase once the enemies are
				// gone.
				return Global.AllTekiDead && 0 != this.vtEvent[3] && 0 != this.vtEvent[4] && 0 != this.vtEvent[5] && 0 != this.vtEvent[6];
			} else if (this.m_dwStage == "2") {
				
				return Global.AllTekiDead;
			} else if (this.m_dwStage == "2.5") {
				
				return Global.AllTekiDead;
			} else if (this.m_dwStage == "3") {
				
				return Global.AllTekiDead;
			} else if (this.m_dwStage == "3.5") {
				
				return Global.AllTekiDead;
			} else if (this.m_dwStage == "4") {
				
				// Flag 5 here is the event GetEventStage4 offers when all three named units are
				// down; the extra test on this line needs only one of them down.
				return 0 != this.vtEvent[5] && (!EventWinLose.IsAlive("ルナサ") || !EventWinLose.IsAlive("メルラン") || !EventWinLose.IsAlive("リリカ"));
			} else if (this.m_dwStage == "5") {
				
				return !EventWinLose.IsAlive("さとり");
			} else if (this.m_dwStage == "5.5" || this.m_dwStage == "6") {
				
				// Precedence groups this as four alternatives or all enemies dead: the first named
				// unit down with flag 2 still 0, the second named unit down with flag 5 equal to
				// 1, or flag 4 or flag 3 equal to 1. Flags 3, 4 and 5 are compared with 1, so
				// another nonzero value does not count.
				return ((!EventWinLose.IsAlive("勇儀") && 0 == this.vtEvent[2]) || (!EventWinLose.IsAlive("萃香") && 1 == this.vtEvent[5]) || 1 == this.vtEvent[4] || 1 == this.vtEvent[3]) || Global.AllTekiDead;
			} else if (this.m_dwStage == "8") {
				
				return 0 != this.vtEvent[7] && Global.AllTekiDead;
			} else if (this.m_dwStage == "8.5") {
				
				// Reads as flag 5 equal to 1, or flag 5 equal to 0 with unit "ID_1" gone; any
				// other value of flag 5 gives false. GetEventStage8_5 offers event 5 only after
				// its hidden flag 6 records that unit falling in a fight.
				return 1 == this.vtEvent[5] || 0 == this.vtEvent[5] && !EventWinLose.IsAliveID("ID_1");
			} else if (this.m_dwStage == "11") {
				
				// Stage "11" wins either through event 5 or once the named unit is gone.
				return 0 != this.vtEvent[5] || !EventWinLose.IsAlive("椛");
			} else if (this.m_dwStage == "15") {
				
				// Stage "15" wins through flag 30 equal to 1 or all enemies dead; slot 30 lies
				// outside the 0 to 19 range scanned by GetEventStage15.
				return 1 == this.vtEvent[30] || Global.AllTekiDead;
			} else if (this.m_dwStage == "16") {
				
				return 1 == this.vtEvent[1] && Global.AllTekiDead;
			} else if (this.m_dwStage == "17") {
				
				// Stage "17" needs both roof-opening events 8 and 9 of GetEventStage17 and both
				// named units down.
				return 1 == this.vtEvent[8] && 1 == this.vtEvent[9] && !EventWinLose.IsAlive("さとり") && !EventWinLose.IsAlive("こいし");
			} else if (this.m_dwStage == "19") {
				
				PersonScript tPersonData = GameStartScript.GD.GetPersonData("紫");
				// Stage "19" wins when the unit found under that name stands on square (33, 10) in
				// the event-normal state; a missing unit gives false.
				if (GameStartScript.GStageScript.IsEventNormal() && null != tPersonData && tPersonData.MasData == new Mas(33, 10)) {
					
					return true;
				}
				
				return false;
			} else if (this.m_dwStage == "20") {
				
				// Flag 37 is written by the index 37 branch of GetEventStage20 only when every
				// ally stands inside a set box after the retreat event 20.
				return 0 != this.vtEvent[37] && this.m_tStage.IsEventNormal();
			} else if (this.m_dwStage == "21") {
				
				// Flag 13 is the event GetEventStage21 offers after both named units are down, so
				// both checks agree once it is set.
				return 0 != this.vtEvent[13] && !EventWinLose.IsAlive("豊姫") && !EventWinLose.IsAlive("依姫");
			} else {
				
				return Global.AllTekiDead;
			}
		}
		
		/// <summary>
		/// Main-title loss test. The shared first check runs in every stage but only counts in the
		/// event-normal state: the first named unit down, or the second one down once stage "1"
		/// flag 6 is nonzero. It reads the stored stage "1" list, so that entry must exist. The
		/// per-stage checks that follow report a loss whatever the state.
		/// </summary>
		public Boolean IsLose() {
			if (!EventWinLose.IsAlive("紫") || (!EventWinLose.IsAlive("巫女") && 0 != GameStartScript.GD.setting2.vvtEvent["1"][6])) {
				if (GameStartScript.GStageScript.IsEventNormal()) {
					
					return true;
				}
			}
			String sStage = this.m_tStage.DwStageNum;
			if (sStage == "3") {
				if (!EventWinLose.IsAlive("聖")) {
					
					return true;
				}
			} else if (sStage == "3.5") {
				if (!EventWinLose.IsAlive("小傘")) {
					
					return true;
				}
			} else if (sStage == "5") {
				if (!EventWinLose.IsAlive("阿弥")) {
					
					return true;
				}
			} else if (sStage == "7") {
				if (!EventWinLose.IsAlive("阿弥")) {
					
					return true;
				}
				if (!EventWinLose.IsAlive("門0")) {
					
					return true;
				}
				// Counts gates or rocks reported dead; five or more loses stage "7", matching the
				// extra lose text GetJouken gives that stage.
				if (5 <= GameStartScript.GD.GetAllDeadGateOrRocks().Count) {
					
					return true;
				}
			} else if (sStage == "13") {
				if (!EventWinLose.IsAlive("文")) {
					
					return true;
				}
			} else if (sStage == "15") {
				// Flags 9 and 10 are the events GetEventStage15 offers when the named unit falls
				// or when six units with the full name "幽霊" are down; only a value of exactly 1
				// counts.
				if (1 == this.vtEvent[10] || 1 == this.vtEvent[9]) {
					
					return true;
				}
			} else if (sStage == "17") {
				// Flags 20 and 21 match the two results of the index 20 branch of GetEventStage17:
				// 20 for a missed deadline and 21 for a drop below the best held count.
				if (1 == this.vtEvent[20] || 1 == this.vtEvent[21]) {
					
					return true;
				}
			} else if (sStage == "18") {
				// The instance IsAlive with isAll true needs every unit named "門0" to survive;
				// when no unit has that name the gate counts as alive, because All over an empty
				// list is true.
				if (!this.IsAlive("門0", true) || !EventWinLose.IsAlive("永琳")) {
					
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Adds a list of 100 zeros for a stage key that has none; an existing list is left as it
		/// is, so flags persist across calls and instances. The 100 slots cover the highest index
		/// read, slot 99 of stage "20".
		/// </summary>
		public static void CheckStageEventAlloc(String dwStage) {
			if (!System.Linq.Enumerable.Contains(GameStartScript.GD.setting2.vvtEvent.Keys, dwStage)) {
				List<Int32> vEvent = new List<Int32>();
				for (Int32 i = 0; i < 100; i++) {
					
					vEvent.Add(0);
				}
				
				GameStartScript.GD.setting2.vvtEvent.Add(dwStage, vEvent);
			}
		}
		
		/// <summary>
		/// Main-title event entry: makes sure the flag list exists, rebinds vtEvent to it, then
		/// runs the stage's scanner. The result is a flag index ready to play, a stage-specific
		/// extra value such as 21 from stage "17", or -1 for nothing, including unknown stages. The
		/// main-title scanners leave the returned index's flag unchanged, so the same index comes
		/// back on later calls until that flag is changed.
		/// </summary>
		public Int32 GetEvent() {
			EventWinLose.CheckStageEventAlloc(this.m_dwStage);
			
			this.vtEvent = GameStartScript.GD.setting2.vvtEvent[this.m_dwStage];
			String sStage = this.m_tStage.DwStageNum;
			if (sStage == "1") {
				
				return this.GetEventStage1();
			} else if (sStage == "2") {
				
				return this.GetEventStage2();
			} else if (sStage == "2.5") {
				
				return this.GetEventStage2_5();
			} else if (sStage == "3") {
				
				return this.GetEventStage3();
			} else if (sStage == "3.5") {
				
				return this.GetEventStage3_5();
			} else if (sStage == "4") {
				
				return this.GetEventStage4();
			} else if (sStage == "5") {
				
				return this.GetEventStage5();
			} else if (sStage == "5.5") {
				
				return this.GetEventStage5_5();
			} else if (sStage == "6") {
				
				return this.GetEventStage6();
			} else if (sStage == "7") {
				
				return this.GetEventStage7();
			} else if (sStage == "8") {
				
				return this.GetEventStage8();
			} else if (sStage == "8.5") {
				
				return this.GetEventStage8_5();
			} else if (sStage == "9") {
				
				return this.GetEventStage9();
			} else if (sStage == "10") {
				
				return this.GetEventStage10();
			} else if (sStage == "11") {
				
				return this.GetEventStage11();
			} else if (sStage == "11.5") {
				
				return this.GetEventStage11_5();
			} else if (sStage == "12") {
				
				return this.GetEventStage12();
			} else if (sStage == "13") {
				
				return this.GetEventStage13();
			} else if (sStage == "14") {
				
				return this.GetEventStage14();
			} else if (sStage == "15") {
				
				return this.GetEventStage15();
			} else if (sStage == "16") {
				
				return this.GetEventStage16();
			} else if (sStage == "17") {
				
				return this.GetEventStage17();
			} else if (sStage == "18") {
				
				return this.GetEventStage18();
			} else if (sStage == "19") {
				
				return this.GetEventStage19();
			} else if (sStage == "20") {
				
				return this.GetEventStage20();
			} else if (sStage == "21") {
				
				return this.GetEventStage21();
			} else {
				
				return -1;
			}
		}
		
		/// <summary>
		/// Second-title counterpart of GetEvent: allocates the same 100 zero slots inline when the
		/// key is missing, rebinds vtEvent and dispatches. Each _Chirno scanner falls back to
		/// DeadAndAttackTalkFlg when no stage event matches, so death-talk indices 30 to 49 and
		/// attack-talk indices 50 to 95 also come back through this call; unknown stages return -1
		/// without that fallback.
		/// </summary>
		public Int32 GetEvent_Chirno() {
			if (!System.Linq.Enumerable.Contains(GameStartScript.GD.setting2.vvtEvent.Keys, this.m_dwStage)) {
				List<Int32> vEvent = new List<Int32>();
				for (Int32 i = 0; i < 100; i++) {
					
					vEvent.Add(0);
				}
				
				GameStartScript.GD.setting2.vvtEvent.Add(this.m_dwStage, vEvent);
			}
			
			this.vtEvent = GameStartScript.GD.setting2.vvtEvent[this.m_dwStage];
			String sStage = this.m_tStage.DwStageNum;
			if (sStage == "1") {
				
				return this.GetEventStage1_Chirno();
			} else if (sStage == "2") {
				
				return this.GetEventStage2_Chirno();
			} else if (sStage == "3") {
				
				return this.GetEventStage3_Chirno();
			} else if (sStage == "4") {
				
				return this.GetEventStage4_Chirno();
			} else if (sStage == "5") {
				
				return this.GetEventStage5_Chirno();
			} else if (sStage == "6") {
				
				return this.GetEventStage6_Chirno();
			} else if (sStage == "6.5") {
				
				return this.GetEventStage6_5_Chirno();
			} else if (sStage == "7") {
				
				return this.GetEventStage7_Chirno();
			} else {
				
				return -1;
			}
		}
		
		/// <summary>
		/// True when the stage cursor holds a unit whose short name matches; no cursor unit gives
		/// false.
		/// </summary>
		protected Boolean IsCursorPerson(String sName) {
			return null != this.m_tStage.CursorPerson && this.m_tStage.CursorPerson.ShortName == sName;
		}
		
		/// <summary>
		/// Collects every unit from AllPeopleMaster(true) with the given short name. With isAll
		/// true all of them must be non-null and not dead, and an empty match counts as alive; with
		/// isAll false one living match is enough and an empty match counts as not alive.
		/// </summary>
		protected Boolean IsAlive(String sName, Boolean isAll) {
			List<PersonScript> tList = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(GameStartScript.GD.AllPeopleMaster(true), (PersonScript p) => {
				return p.ShortName == sName;
			}));
			if (isAll) {
				return System.Linq.Enumerable.All(tList, (PersonScript p) => {
					return null != p && !p.IsDead;
				});
			}
			return System.Linq.Enumerable.Any(tList, (PersonScript p) => {
				return null != p && !p.IsDead;
			});
		}
		
		/// <summary>
		/// Looks the name up with GetPersonData(name, true) and treats a missing unit as not alive,
		/// so a name absent from the stage satisfies every negated IsAlive check in the scanners.
		/// </summary>
		public static Boolean IsAlive(String sName) {
			PersonScript tData = GameStartScript.GD.GetPersonData(sName, true);
			return null != tData && !tData.IsDead;
		}
		
		/// <summary>
		/// Same lookup and rule as IsAlive, used where the argument is an identifier string such as
		/// "ID_1" or "IDN03".
		/// </summary>
		public static Boolean IsAliveID(String sID) {
			PersonScript tData = GameStartScript.GD.GetPersonData(sID, true);
			return null != tData && !tData.IsDead;
		}
		
		/// <summary>
		/// Plain lookup without the extra argument IsAlive passes; most callers first test IsAlive
		/// with the same name before reading fields of the result.
		/// </summary>
		protected PersonScript GetPerson(String sName) {
			return GameStartScript.GD.GetPersonData(sName);
		}
		
		/// <summary>
		/// True only while the stage state is E_ATTACK and the current attack's KoukouPerson has
		/// the given short name; the other side of the fight is not checked.
		/// </summary>
		public static Boolean IsAttack(String sName) {
			return StageScript.ENormalState == E_NormalState.E_ATTACK && null != GameStartScript.GStageScript.AttackObject && GameStartScript.GStageScript.AttackObject.KoukouPerson.ShortName == sName;
		}
		
		/// <summary>
		/// Only indices 3 to 6 have conditions, and each also needs the enemy phase (m_isPlayerTurn
		/// 0), all enemies dead and the event-normal state. Each needs every lower one of them
		/// nonzero, so they are offered one per call in order, and IsWin stage "1" waits for all
		/// four.
		/// </summary>
		protected Int32 GetEventStage1() {
			for (Int32 i = 0; i < 7; i++) {
				if (0 == this.vtEvent[i]) {
					if (i == 3) {
						if (Global.AllTekiDead && GameStartScript.GStageScript.IsEventNormal() && 0 == GameStartScript.GStageScript.GetStageData().m_isPlayerTurn) {
							
							return i;
						}
					} else if (i == 4) {
						if (Global.AllTekiDead && 0 != this.vtEvent[3] && GameStartScript.GStageScript.IsEventNormal() && 0 == GameStartScript.GStageScript.GetStageData().m_isPlayerTurn) {
							
							return i;
						}
					} else if (i == 5) {
						if (Global.AllTekiDead && 0 != this.vtEvent[3] && 0 != this.vtEvent[4] && GameStartScript.GStageScript.IsEventNormal() && 0 == GameStartScript.GStageScript.GetStageData().m_isPlayerTurn) {
							
							return i;
						}
					} else if (i == 6) {
						if (Global.AllTekiDead && 0 != this.vtEvent[3] && 0 != this.vtEvent[4] && 0 != this.vtEvent[5] && GameStartScript.GStageScript.IsEventNormal() && 0 == GameStartScript.GStageScript.GetStageData().m_isPlayerTurn) {
							
							return i;
						}
					}
				}
			}
			return -1;
		}
		
		/// <summary>
		/// Index 1 fires from turn 3, index 5 from turn 20 while the first named unit lives, and
		/// index 6 once 5 is set and three named enemies are gone.
		/// </summary>
		protected Int32 GetEventStage2() {
			for (Int32 i = 0; i < 10; i++) {
				if (0 == this.vtEvent[i]) {
					if (i == 1) {
						if (3 <= this.m_tStage.TurnNum) {
							
							return i;
						}
					} else if (i == 3) {
						// Indices 3 and 4 exclude each other: whichever of the two named units is
						// found down first is offered, and once that flag is nonzero the other one
						// stays blocked.
						if (!EventWinLose.IsAlive("チルノ") && 0 == this.vtEvent[4] && GameStartScript.GStageScript.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 4) {
						if (!EventWinLose.IsAlive("大妖精") && 0 == this.vtEvent[3] && GameStartScript.GStageScript.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 5) {
						if (20 <= this.m_tStage.TurnNum && EventWinLose.IsAlive("チルノ")) {
							
							return i;
						}
					} else if (i == 6) {
						if (0 != this.vtEvent[5] && !EventWinLose.IsAlive("サニー") && !EventWinLose.IsAlive("ルナ") && !EventWinLose.IsAlive("スター") && GameStartScript.GStageScript.IsEventNormal()) {
							
							return i;
						}
					}
				}
			}
			return -1;
		}
		
		/// <summary>
		/// Index 8 fires from turn 7, index 9 after it once the named unit is down, and index 10 in
		/// the enemy phase from turn 6 on; each of the last two also needs the event-normal state.
		/// </summary>
		protected Int32 GetEventStage3() {
			for (Int32 i = 0; i < 15; i++) {
				if (0 == this.vtEvent[i]) {
					if (i == 8) {
						if (7 <= this.m_tStage.TurnNum) {
							
							return i;
						}
					} else if (i == 9) {
						if (0 != this.vtEvent[8] && !EventWinLose.IsAlive("チルノ") && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 10) {
						if (6 <= this.m_tStage.GetStageData().m_dwTurnNum && 0 == this.m_tStage.GetStageData().m_isPlayerTurn && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
					}
				}
			}
			return -1;
		}
		
		/// <summary>
		/// An attack is in progress either in the stage's E_ATTACK state or while the CPU reports
		/// attacking; most scanners put this check before the IsAttackPerson tests.
		/// </summary>
		public static Boolean IsAttackState() {
			return StageScript.ENormalState == E_NormalState.E_ATTACK || CPU.IsAttacking;
		}
		
		/// <summary>
		/// Checks both Attack.LeftTurn and Attack.RightTurn, so the unit may be on either side;
		/// isIncludeChild also matches names listed in a side's DoublePeople.
		/// </summary>
		public static Boolean IsAttackPerson(String sName, Boolean isIncludeChild) {
			return EventWinLose.IsAttackPersonAttack(Attack.LeftTurn, sName, isIncludeChild) || EventWinLose.IsAttackPersonAttack(Attack.RightTurn, sName, isIncludeChild);
		}
		
		/// <summary>
		/// A null turn object gives false. Otherwise the attacker's or defender's short name must
		/// match, or with isIncludeChild the name may appear in either one's DoublePeople list.
		/// </summary>
		protected static Boolean IsAttackPersonAttack(BaseTurn atkTurn, String sName, Boolean isIncludeChild) {
			if (null != atkTurn) {
				return (atkTurn.AttackPerson.ShortName == sName || (isIncludeChild && atkTurn.AttackPerson.PersonData.DoublePeople.Contains(sName)) || atkTurn.DefPerson.ShortName == sName || (isIncludeChild && atkTurn.DefPerson.PersonData.DoublePeople.Contains(sName)));
			}
			
			return false;
		}
		
		/// <summary>
		/// Group form of IsAttackPerson: true when the attacker or defender of either turn object
		/// belongs to the given TekiGroupID.
		/// </summary>
		public static Boolean IsAttackPersonByGroupID(String sGroupID) {
			return EventWinLose.IsAttackPersonAttackByGroupID(Attack.LeftTurn, sGroupID) || EventWinLose.IsAttackPersonAttackByGroupID(Attack.RightTurn, sGroupID);
		}
		
		/// <summary>
		/// A null turn object gives false; otherwise the attacker's or defender's TekiGroupID must
		/// equal the argument exactly.
		/// </summary>
		public static Boolean IsAttackPersonAttackByGroupID(BaseTurn atkTurn, String sGroupID) {
			return null != atkTurn && (atkTurn.AttackPerson.PersonData.TekiGroupID == sGroupID || atkTurn.DefPerson.PersonData.TekiGroupID == sGroupID);
		}
		
		/// <summary>
		/// Every index here needs the event-normal state. Index 8 from turn 2 opens the flow; with
		/// it set, an ally in columns 6 to 9 gives 1, then an ally in columns 3 to 11 with y of 18
		/// or more gives 2, then an ally at x and y of 13 or more gives 3.
		/// </summary>
		protected Int32 GetEventStage2_5() {
			for (Int32 i = 0; i < 10; i++) {
				if (0 == this.vtEvent[i] && this.m_tStage.IsEventNormal()) {
					if (i == 1) {
						if (1 == this.vtEvent[8] && 0 == this.vtEvent[7]) {
							if (System.Linq.Enumerable.Any(GameStartScript.GD.AllMikataPeople, (PersonScript p) => {
								return 5 < p.MasData.m_x && 10 > p.MasData.m_x;
							})) {
								
								return i;
							}
						}
					} else if (i == 2) {
						if (1 == this.vtEvent[1] && 0 == this.vtEvent[7]) {
							if (System.Linq.Enumerable.Any(GameStartScript.GD.AllMikataPeople, (PersonScript p) => {
								return 12 > p.MasData.m_x && 3 <= p.MasData.m_x && !(18 > p.MasData.m_y);
							})) {
								
								return i;
							}
						}
					} else if (i == 3) {
						if (1 == this.vtEvent[2]) {
							if (System.Linq.Enumerable.Any(GameStartScript.GD.AllMikataPeople, (PersonScript p) => {
								return 13 <= p.MasData.m_x && !(13 > p.MasData.m_y);
							})) {
								
								return i;
							}
						}
					} else if (i == 4) {
						// Indices 4, 5 and 6 each need the other two at 0 and flag 7 at 0, so only
						// the first of the three named units found down is offered.
						if (0 == this.vtEvent[7] && !EventWinLose.IsAlive("サニー") && 0 == this.vtEvent[5] && 0 == this.vtEvent[6]) {
							
							return i;
						}
					} else if (i == 5) {
						if (0 == this.vtEvent[7] && !EventWinLose.IsAlive("ルナ") && 0 == this.vtEvent[4] && 0 == this.vtEvent[6]) {
							
							return i;
						}
					} else if (i == 6) {
						if (0 == this.vtEvent[7] && !EventWinLose.IsAlive("スター") && 0 == this.vtEvent[5] && 0 == this.vtEvent[4]) {
							
							return i;
						}
					} else if (i == 7) {
						// Index 7 covers reaching the last area with flag 2 still 0; once it is
						// set it blocks indices 1, 2 and 4 to 6, all of which need flag 7 at 0.
						if (1 == this.vtEvent[8] && 0 == this.vtEvent[2]) {
							if (System.Linq.Enumerable.Any(GameStartScript.GD.AllMikataPeople, (PersonScript p) => {
								return 13 <= p.MasData.m_x && !(13 > p.MasData.m_y);
							})) {
								
								return i;
							}
						}
					} else if (i == 8) {
						if (2 <= this.m_tStage.TurnNum) {
							
							return i;
						}
					}
				}
			}
			return -1;
		}
		
		/// <summary>
		/// Only index 1 has a condition: it fires while an attack is running that has the named
		/// unit on either side.
		/// </summary>
		protected Int32 GetEventStage3_5() {
			for (Int32 i = 0; i < 3; i++) {
				if (0 == this.vtEvent[i]) {
					if (i == 1) {
						if (EventWinLose.IsAttackState() && EventWinLose.IsAttackPerson("響子", false)) {
							
							return i;
						}
					}
				}
			}
			return -1;
		}
		
		/// <summary>
		/// Indices 1, 2 and 3 fire from turns 3, 5 and 7 while all three named units live; index 4
		/// fires when any of them is the KoukouPerson of an attack, and index 5 once all three are
		/// down, which IsWin stage "4" needs.
		/// </summary>
		protected Int32 GetEventStage4() {
			for (Int32 i = 0; i < 10; i++) {
				if (0 == this.vtEvent[i]) {
					if (i == 1) {
						if (3 <= this.m_tStage.TurnNum && EventWinLose.IsAlive("ルナサ") && EventWinLose.IsAlive("メルラン") && EventWinLose.IsAlive("リリカ") && GameStartScript.GStageScript.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 2) {
						if (5 <= this.m_tStage.TurnNum && EventWinLose.IsAlive("ルナサ") && EventWinLose.IsAlive("メルラン") && EventWinLose.IsAlive("リリカ") && GameStartScript.GStageScript.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 3) {
						if (7 <= this.m_tStage.TurnNum && EventWinLose.IsAlive("ルナサ") && EventWinLose.IsAlive("メルラン") && EventWinLose.IsAlive("リリカ") && GameStartScript.GStageScript.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 4) {
						if (EventWinLose.IsAttack("ルナサ") || EventWinLose.IsAttack("メルラン") || EventWinLose.IsAttack("リリカ")) {
							
							return i;
						}
					} else if (i == 5) {
						if (!EventWinLose.IsAlive("ルナサ") && !EventWinLose.IsAlive("メルラン") && !EventWinLose.IsAlive("リリカ") && null != GameStartScript.GStageScript && GameStartScript.GStageScript.IsEventNormal()) {
							
							return i;
						}
					}
				}
			}
			return -1;
		}
		
		/// <summary>
		/// The scan runs in index order, so index 5 from turn 6 is checked before index 9 from turn
		/// 2 although written after it. Index 10 needs turn 10 in the enemy phase.
		/// </summary>
		protected Int32 GetEventStage5() {
			for (Int32 i = 0; i < 20; i++) {
				if (0 == this.vtEvent[i]) {
					if (i == 9) {
						if (2 <= this.m_tStage.TurnNum) {
							
							return i;
						}
					} else if (i == 5) {
						if (6 <= this.m_tStage.TurnNum) {
							
							return i;
						}
					} else if (i == 10) {
						if (10 <= this.m_tStage.TurnNum && 0 == GameStartScript.GStageScript.GetStageData().m_isPlayerTurn) {
							
							return i;
						}
					} else if (i == 11) {
						// Index 11 follows once 10 is set: the named unit is missing, or it is the
						// player phase and that unit has finished acting. The second lookup runs
						// only when the first found the unit.
						if (0 != this.vtEvent[10]) {
							if (null == GameStartScript.GD.GetPersonData("永琳") || (0 != GameStartScript.GStageScript.GetStageData().m_isPlayerTurn && GameStartScript.GD.GetPersonData("永琳").PersonData.IsActionEnd)) {
								
								return i;
							}
						}
					}
				}
			}
			return -1;
		}
		
		protected Int32 GetEventStage5_5() {
			for (Int32 i = 0; i < 3; i++) {
			}
			return -1;
		}
		
		protected Int32 GetEventStage6() {
			for (Int32 i = 0; i < 10; i++) {
				if (0 == this.vtEvent[i]) {
					if (i == 1) {
						// Index 1 is reached two ways: flag 6 equal to 1 in the event-normal
						// state, or during an attack that passes the test below. Index 6 comes
						// after 1 in the scan, so a flag 6 set on one call lets index 1 fire only
						// on the next.
						if (1 == this.vtEvent[6] && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
						if (EventWinLose.IsAttackState()) {
							PersonScript tData = GameStartScript.GD.GetPersonData("萃香");
							// Precedence reads: the KoukouPerson is the first named unit and the
							// second is not in the fight, or the second named unit exists and has
							// DoublePeople entries or is a child. tData is the same lookup done
							// just above.
							if (this.m_tStage.AttackObject.KoukouPerson.ShortName == "勇儀" && !EventWinLose.IsAttackPerson("萃香", false) || (null != GameStartScript.GD.GetPersonData("萃香") && (0 < tData.PersonData.DoublePeople.Count || tData.PersonData.IsChild))) {
								
								return i;
							}
						}
					} else if (i == 2) {
						if (1 == this.vtEvent[1] && this.m_tStage.IsEventNormal()) {
							// Index 2 replaces the stage's win list with the single all-enemies
							// text, dropping the two entries GetJouken gave stage "6".
							this.m_tStage.GetStageData().m_vsWinJouken.Clear();
							
							this.m_tStage.GetStageData().m_vsWinJouken.Add("敵の全滅");
							
							return i;
						}
					} else if (i == 3) {
						// Index 3 fires when the first named unit is down before events 1 and 4
						// are set.
						if (!EventWinLose.IsAlive("勇儀") && 0 == this.vtEvent[1] && 0 == this.vtEvent[4] && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 5) {
						// Index 5 fires when both named units are in the same attack and the
						// second has no DoublePeople entries.
						if (EventWinLose.IsAttackState() && EventWinLose.IsAttackPerson("勇儀", false) && EventWinLose.IsAttackPerson("萃香", false) && null != GameStartScript.GD.GetPersonData("萃香") && 0 == GameStartScript.GD.GetPersonData("萃香").PersonData.DoublePeople.Count) {
							
							return i;
						}
					} else if (i == 6) {
						// Index 6 writes its flag without returning when the second named unit is
						// the KoukouPerson and the SenkouPerson equips one of the two named items;
						// it checks only that an attack object exists, not the attack state.
						if (null != this.m_tStage.AttackObject && this.m_tStage.AttackObject.KoukouPerson.ShortName == "萃香") {
							if (this.m_tStage.AttackObject.SenkouPerson.PersonData.EquipItemName == "回復札" || this.m_tStage.AttackObject.SenkouPerson.PersonData.EquipItemName == "超回復札") {
								
								this.vtEvent[6] = 1;
							}
						}
					}
				}
			}
			return -1;
		}
		
		/// <summary>
		/// Indices 1 to 4 fire by turn, from turns 2, 3, 4 (enemy phase) and 5.
		/// </summary>
		protected Int32 GetEventStage7() {
			for (Int32 i = 0; i < 15; i++) {
				if (0 == this.vtEvent[i]) {
					if (i == 1) {
						if (2 <= this.m_tStage.TurnNum) {
							
							return i;
						}
					} else if (i == 2) {
						if (3 <= this.m_tStage.TurnNum) {
							
							return i;
						}
					} else if (i == 3) {
						if (4 <= this.m_tStage.TurnNum && 0 == this.m_tStage.GetStageData().m_isPlayerTurn) {
							
							return i;
						}
					} else if (i == 4) {
						if (5 <= this.m_tStage.TurnNum) {
							// Index 4 reads the stored stage "5" list and fires from turn 5 when
							// any of its slots 6, 7 or 8 is 0; that entry must exist in the store.
							if (0 == GameStartScript.GD.setting2.vvtEvent["5"][6] || 0 == GameStartScript.GD.setting2.vvtEvent["5"][7] || 0 == GameStartScript.GD.setting2.vvtEvent["5"][8]) {
								
								return i;
							}
						}
					} else if (i == 11) {
						// Indices 11, 12 and 13 each need event 4, the event-normal state and a
						// different named unit down, and are blocked by flags 9, 10 and 11 in
						// turn, so a set index 11 blocks 13.
						if (this.m_tStage.IsEventNormal() && 0 != this.vtEvent[4] && !EventWinLose.IsAlive("ぬえ") && 0 == this.vtEvent[9]) {
							
							return i;
						}
					} else if (i == 12) {
						if (this.m_tStage.IsEventNormal() && 0 != this.vtEvent[4] && !EventWinLose.IsAlive("一輪") && 0 == this.vtEvent[10]) {
							
							return i;
						}
					} else if (i == 13) {
						if (this.m_tStage.IsEventNormal() && 0 != this.vtEvent[4] && !EventWinLose.IsAlive("村紗") && 0 == this.vtEvent[11]) {
							
							return i;
						}
					}
				}
			}
			return -1;
		}
		
		/// <summary>
		/// Index 1 fires from turn 4 whenever m_isPlayerTurn is not 1; index 2 from turn 7 while
		/// the named unit lives and event 5 is 0.
		/// </summary>
		protected Int32 GetEventStage8() {
			for (Int32 i = 0; i < 15; i++) {
				if (0 == this.vtEvent[i]) {
					if (i == 1) {
						if (4 <= this.m_tStage.GetStageData().m_dwTurnNum && 1 != this.m_tStage.GetStageData().m_isPlayerTurn) {
							
							return i;
						}
					} else if (i == 2) {
						if (7 <= this.m_tStage.GetStageData().m_dwTurnNum && EventWinLose.IsAlive("白夜") && 0 == this.vtEvent[5]) {
							
							return i;
						}
					} else if (i == 4) {
						// Index 14 only writes its own flag when the two named units meet in an
						// attack and the first is down; index 4, earlier in the scan, then fires
						// on the following call. Index 8 covers that unit falling some other way,
						// since it needs flag 4 still 0.
						if (this.m_tStage.IsEventNormal() && 1 == this.vtEvent[14]) {
							
							return i;
						}
					} else if (i == 14) {
						if (EventWinLose.IsAttackPerson("猫又", false) && EventWinLose.IsAttackPerson("藍", false) && EventWinLose.IsAttackState() && !EventWinLose.IsAlive("猫又")) {
							this.vtEvent[14] = 1;
						}
					} else if (i == 6) {
						// Index 6 needs the enemy phase with all enemies dead or turn 4 reached;
						// index 7 follows in the player phase once all enemies are dead, and IsWin
						// stage "8" waits for flag 7.
						if (Global.AllTekiDead || 4 <= this.m_tStage.GetStageData().m_dwTurnNum) {
							if (0 == this.m_tStage.GetStageData().m_isPlayerTurn && this.m_tStage.IsEventNormal()) {
								
								return i;
							}
						}
					} else if (i == 7) {
						if (Global.AllTekiDead && this.m_tStage.IsEventNormal() && 0 != this.vtEvent[6] && 0 != this.m_tStage.GetStageData().m_isPlayerTurn) {
							
							return i;
						}
					} else if (i == 8) {
						if (!EventWinLose.IsAlive("猫又") && 0 == this.vtEvent[4] && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
					}
				}
			}
			return -1;
		}
		
		/// <summary>
		/// Index 1 fires from turn 2 in the player phase.
		/// </summary>
		protected Int32 GetEventStage8_5() {
			for (Int32 i = 0; i < 15; i++) {
				if (0 == this.vtEvent[i]) {
					if (i == 1) {
						if (2 <= this.m_tStage.GetStageData().m_dwTurnNum && 1 == this.m_tStage.GetStageData().m_isPlayerTurn) {
							
							return i;
						}
					} else if (i == 5) {
						if (1 == this.vtEvent[6] && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 6) {
						// Index 6 writes its flag without returning when unit "ID_1" is gone
						// during an attack between the two named units after event 4; index 5,
						// earlier in the scan, fires on the next call and is what IsWin stage
						// "8.5" reads.
						if (!EventWinLose.IsAliveID("ID_1") && EventWinLose.IsAttackPerson("ルーミア", false) && EventWinLose.IsAttackPerson("巫女", false) && EventWinLose.IsAttackState() && 1 == this.vtEvent[4]) {
							this.vtEvent[6] = 1;
						}
					}
				}
			}
			return -1;
		}
		
		/// <summary>
		/// Index 1 fires during an attack whose KoukouPerson is the named unit; index 2 follows
		/// flag 14, which is set when the two named units meet in an attack.
		/// </summary>
		protected Int32 GetEventStage9() {
			for (Int32 i = 0; i < 15; i++) {
				if (0 == this.vtEvent[i]) {
					if (i == 1) {
						if (EventWinLose.IsAttackState() && null != this.m_tStage.AttackObject && this.m_tStage.AttackObject.KoukouPerson.ShortName == "幽香") {
							
							return i;
						}
					} else if (i == 2) {
						if (1 == this.vtEvent[14] && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 5) {
						// Index 5 follows the two-step tile check of indices 12 and 13 while the
						// named unit still lives.
						if (1 == this.vtEvent[12] && this.m_tStage.IsEventNormal() && EventWinLose.IsAlive("幽香")) {
							
							return i;
						}
					} else if (i == 12) {
						// Index 12 confirms the tile mark: if the state is E_TAIKI after flag 13
						// was set, flag 12 is set; if a unit is selected again first
						// (E_PERSONSELECTED), flag 13 is cleared and must be earned again.
						if (1 == this.vtEvent[13] && StageScript.ENormalState == E_NormalState.E_TAIKI) {
							
							this.vtEvent[12] = 1;
						} else if (1 == this.vtEvent[13] && StageScript.ENormalState == E_NormalState.E_PERSONSELECTED) {
							
							this.vtEvent[13] = 0;
						}
					} else if (i == 13) {
						// Flag 13 is set while any ally stands on a square whose EMas is "花畑"
						// during E_PERSONMOVE; index 12, earlier in the scan, reacts on a later
						// call.
						if (StageScript.ENormalState == E_NormalState.E_PERSONMOVE) {
							if (System.Linq.Enumerable.Any(GameStartScript.GD.AllMikataPeople, (PersonScript p) => {
								return "花畑" == StageScript.MapData.GetMasData(p.PersonData.MasData).EMas;
							})) {
								
								this.vtEvent[13] = 1;
							}
						}
					} else if (i == 14) {
						if (EventWinLose.IsAttackState() && EventWinLose.IsAttackPerson("幽香", false) && EventWinLose.IsAttackPerson("アリス", false)) {
							
							this.vtEvent[14] = 1;
						}
					}
				}
			}
			return -1;
		}
		
		/// <summary>
		/// Index 1 fires from turn 3, index 7 from turn 6, index 6 from turn 10 in the enemy phase
		/// while its unit lives, and index 8 from turn 9 while its unit lives and flag 9 is 0.
		/// </summary>
		protected Int32 GetEventStage10() {
			for (Int32 i = 0; i < 15; i++) {
				if (0 == this.vtEvent[i]) {
					if (i == 1) {
						if (3 <= this.m_tStage.GetStageData().m_dwTurnNum && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 4) {
						// Indices 4 and 5 exclude each other: the first of the two named units
						// found at half HP or less, with both alive, is offered. MaxHP / 2 is
						// integer division, so a MaxHP of 35 gives a threshold of 17.
						if (0 == this.vtEvent[5] && EventWinLose.IsAlive("にとり") && EventWinLose.IsAlive("椛") && this.GetPerson("椛").PersonData.HP <= this.GetPerson("椛").PersonData.MaxHP / 2 && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 5) {
						if (0 == this.vtEvent[4] && EventWinLose.IsAlive("椛") && EventWinLose.IsAlive("にとり") && this.GetPerson("にとり").PersonData.HP <= this.GetPerson("にとり").PersonData.MaxHP / 2 && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 6) {
						if (EventWinLose.IsAlive("文") && 10 <= this.m_tStage.GetStageData().m_dwTurnNum && this.m_tStage.IsEventNormal() && 0 == this.m_tStage.GetStageData().m_isPlayerTurn) {
							
							return i;
						}
					} else if (i == 7) {
						if (this.m_tStage.IsEventNormal() && 6 <= this.m_tStage.GetStageData().m_dwTurnNum) {
							
							return i;
						}
					} else if (i == 8) {
						if (EventWinLose.IsAlive("白夜") && 0 == this.vtEvent[9] && this.m_tStage.IsEventNormal() && 9 <= this.m_tStage.GetStageData().m_dwTurnNum) {
							
							return i;
						}
					}
				}
			}
			return -1;
		}
		
		protected Int32 GetEventStage11() {
			for (Int32 i = 0; i < 15; i++) {
				if (0 == this.vtEvent[i]) {
					if (i == 1) {
						if (this.m_tStage.IsEventNormal()) {
							// Half the ally count, rounded down, is the threshold. Example: 7
							// allies give 3, so 3 allies at x above 13 and y above 6 fire index 1;
							// with no allies 0 >= 0 also passes.
							Int32 iDefaultNum = GameStartScript.GD.AllMikataPeople.Count / 2;
							Int32 iNum = System.Linq.Enumerable.Count(GameStartScript.GD.AllMikataPeople, (PersonScript p) => {
								return 13 < p.MasData.m_x && 6 < p.MasData.m_y;
							});
							if (iNum >= iDefaultNum) {
								
								return i;
							}
						}
					} else if (i == 2) {
						// Index 2 fires from turn 5 while flags 3 and 4 are 0.
						if (5 <= this.m_tStage.GetStageData().m_dwTurnNum && 0 == this.vtEvent[3] && 0 == this.vtEvent[4]) {
							
							return i;
						}
					} else if (i == 3) {
						// Index 3 reads flag 14 and index 6 reads flag 13; both come earlier in
						// the scan than the branches that set those flags, so they fire on a later
						// call. Flag 15, read by index 7, lies beyond this scan's 0 to 14 range,
						// so this method only reads it.
						if (1 == this.vtEvent[14] && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 6) {
						if (1 == this.vtEvent[13] && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 7) {
						if (1 == this.vtEvent[15] && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 13) {
						// Flag 13 is set when the KoukouPerson's short name starts with the prefix
						// and the SenkouPerson is an ally (IsMikata 1) with the listed name.
						if (EventWinLose.IsAttackState() && null != this.m_tStage.AttackObject && this.m_tStage.AttackObject.KoukouPerson.ShortName.StartsWith("河童") && 1 == this.m_tStage.AttackObject.SenkouPerson.PersonData.IsMikata && this.m_tStage.AttackObject.SenkouPerson.ShortName == "にとり") {
							
							this.vtEvent[13] = 1;
						}
					} else if (i == 14) {
						if (EventWinLose.IsAttackState() && null != this.m_tStage.AttackObject) {
							// Flag 14 takes either prefix for the KoukouPerson and any other ally
							// as SenkouPerson, so the two flags split by who attacks.
							if (this.m_tStage.AttackObject.KoukouPerson.ShortName.StartsWith("河童") || this.m_tStage.AttackObject.KoukouPerson.ShortName.StartsWith("にとり")) {
								if (1 == this.m_tStage.AttackObject.SenkouPerson.PersonData.IsMikata && this.m_tStage.AttackObject.SenkouPerson.ShortName != "にとり") {
									
									this.vtEvent[14] = 1;
								}
							}
						}
					}
				}
			}
			return -1;
		}
		
		/// <summary>
		/// Flag 10 picks one variant of each pair: 1 and 2, 3 and 4, 5 and 6 share a condition and
		/// differ only in flag 10 being 0 or 1, so only one of each pair can match. This method
		/// only reads flag 10.
		/// </summary>
		protected Int32 GetEventStage11_5() {
			for (Int32 i = 0; i < 15; i++) {
				if (0 == this.vtEvent[i]) {
					if (i == 1) {
						if (0 == this.vtEvent[10] && !EventWinLose.IsAlive("リリーホワイト") && !EventWinLose.IsAlive("リリーブラック") && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 2) {
						if (1 == this.vtEvent[10] && !EventWinLose.IsAlive("リリーホワイト") && !EventWinLose.IsAlive("リリーブラック") && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 3) {
						if (0 == this.vtEvent[10] && !EventWinLose.IsAlive("静葉") && !EventWinLose.IsAlive("穣子") && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 4) {
						if (1 == this.vtEvent[10] && !EventWinLose.IsAlive("静葉") && !EventWinLose.IsAlive("穣子") && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 5) {
						if (0 == this.vtEvent[10] && !EventWinLose.IsAlive("レティ") && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 6) {
						if (1 == this.vtEvent[10] && !EventWinLose.IsAlive("レティ") && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
					}
				}
			}
			return -1;
		}
		
		/// <summary>
		/// Index 1 fires from turn 12 and index 3 after it once the named unit is down; indices 5
		/// and 6 fire when the named pair meets in an attack.
		/// </summary>
		protected Int32 GetEventStage12() {
			for (Int32 i = 0; i < 15; i++) {
				if (0 == this.vtEvent[i]) {
					if (i == 1) {
						if (12 <= this.m_tStage.GetStageData().m_dwTurnNum) {
							
							return i;
						}
					} else if (i == 3) {
						if (1 == this.vtEvent[1] && !EventWinLose.IsAlive("雛") && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 5) {
						if (EventWinLose.IsAttackState() && EventWinLose.IsAttackPerson("萃香", false) && EventWinLose.IsAttackPerson("美鈴", false)) {
							
							return i;
						}
					} else if (i == 7) {
						// Indices 7 and 8 follow flags 13 and 14, set further down when the listed
						// unit falls in those same pairings; they come earlier in the scan, so
						// they fire on a later call.
						if (1 == this.vtEvent[13] && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 13) {
						if (EventWinLose.IsAttackState() && EventWinLose.IsAttackPerson("萃香", false) && EventWinLose.IsAttackPerson("美鈴", false) && !EventWinLose.IsAlive("美鈴")) {
							
							this.vtEvent[13] = 1;
						}
					} else if (i == 6) {
						if (EventWinLose.IsAttackState() && EventWinLose.IsAttackPerson("勇儀", false) && EventWinLose.IsAttackPerson("美鈴", false)) {
							
							return i;
						}
					} else if (i == 8) {
						if (1 == this.vtEvent[14] && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 14) {
						if (EventWinLose.IsAttackState() && EventWinLose.IsAttackPerson("勇儀", false) && EventWinLose.IsAttackPerson("美鈴", false) && !EventWinLose.IsAlive("美鈴")) {
							
							this.vtEvent[14] = 1;
						}
					}
				}
			}
			return -1;
		}
		
		/// <summary>
		/// Index 1 fires when the named unit stands at x 25 or 26 and y 0 to 3 in the event-normal
		/// state; index 2 fires from turn 5.
		/// </summary>
		protected Int32 GetEventStage13() {
			for (Int32 i = 0; i < 15; i++) {
				if (0 == this.vtEvent[i]) {
					if (i == 1) {
						if (this.m_tStage.IsEventNormal() && EventWinLose.IsAlive("文")) {
							Mas tMas = this.GetPerson("文").MasData;
							if (tMas.m_y >= 0 && tMas.m_y <= 3 && tMas.m_x >= 25 && tMas.m_x <= 26) {
								
								return i;
							}
						}
					} else if (i == 2) {
						if (5 <= this.m_tStage.GetStageData().m_dwTurnNum) {
							
							return i;
						}
					}
				}
			}
			return -1;
		}
		
		protected Int32 GetEventStage14() {
			for (Int32 i = 0; i < 15; i++) {
			}
			return -1;
		}
		
		protected Int32 GetEventStage15() {
			for (Int32 i = 0; i < 20; i++) {
				if (0 == this.vtEvent[i]) {
					if (i == 4) {
						// Indices 4, 5 and 6 fire when their named units are down, each unless the
						// paired flag 1, 2 or 3 is already set; index 6 needs only one of its two
						// units down.
						if (!EventWinLose.IsAlive("村紗") && 0 == this.vtEvent[1] && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 5) {
						if (!EventWinLose.IsAlive("ぬえ") && 0 == this.vtEvent[2] && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 6) {
						if (!EventWinLose.IsAlive("一輪") || !EventWinLose.IsAlive("雲山")) {
							if (0 == this.vtEvent[3] && this.m_tStage.IsEventNormal()) {
								
								return i;
							}
						}
					} else if (i == 7) {
						// Index 7 fires when the named unit reaches x 20 or more and y 15 or more;
						// index 8 then fires when any gate or rock is within distance 3 of it, and
						// index 14 when every gate or rock is dead, which also holds when there
						// are none.
						if (EventWinLose.IsAlive("映姫")) {
							Mas tMas = this.GetPerson("映姫").MasData;
							if (EventWinLose.IsAlive("映姫") && 20 <= tMas.m_x && tMas.m_y >= 15 && this.m_tStage.IsEventNormal()) {
								
								return i;
							}
						}
					} else if (i == 8) {
						if (1 == this.vtEvent[7] && EventWinLose.IsAlive("映姫") && System.Linq.Enumerable.Any(GameStartScript.GD.GetAllGateOrRocks(), (PersonScript r) => {
							return 3 >= CommonFunctions.GetKyori(r.MasData, this.GetPerson("映姫").MasData);
						}) && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 9) {
						// Index 9 is the named unit's fall, read by IsLose stage "15"; flag 29
						// blocks it.
						if (!EventWinLose.IsAlive("映姫") && 0 == this.vtEvent[29] && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 10) {
						// Counts units whose full name is exactly "幽霊" and that are dead; six or
						// more gives index 10, which IsLose stage "15" treats as a loss. Index 16
						// fires at the first such death and index 17 at three, after 16.
						if (6 <= System.Linq.Enumerable.Count(GameStartScript.GD.AllPeopleMaster(false), (PersonScript p) => {
							return p.PersonData.FullName == "幽霊" && p.IsDead;
						}) && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 12) {
						// Index 12 fires once any unit with IsMikata 2 stands on square (29, 29).
						if (System.Linq.Enumerable.Any(GameStartScript.GD.GetPeopleData(new Mas(29, 29), false), (PersonScript p) => {
							return 2 == p.PersonData.IsMikata;
						}) && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 13) {
						// Index 13 never returns, so while its flag stays 0 it removes one such
						// unit from (29, 29) on each call after 12 is set: target HP is pushed
						// down by MaxHP, HP set to 0, DeadCnt counted down to 0 and HPMove
						// applied.
						if (1 == this.vtEvent[12]) {
							if (System.Linq.Enumerable.Any(GameStartScript.GD.GetPeopleData(new Mas(29, 29), false), (PersonScript p) => {
								return 2 == p.PersonData.IsMikata;
							}) && this.m_tStage.IsEventNormal()) {
								PersonScript tPerson = System.Linq.Enumerable.First(GameStartScript.GD.GetPeopleData(new Mas(29, 29), false), (PersonScript p2) => {
									return 2 == p2.PersonData.IsMikata;
								});
								tPerson.UpTargetHP(-tPerson.PersonData.MaxHP, false);
								
								tPerson.PersonData.HP = 0;
								while (0 != tPerson.PersonData.DeadCnt) {
									
									tPerson.PersonData.DownDeadCnt();
								}
								
								tPerson.HPMove();
								// Renaming to "成仏幽霊" keeps the unit out of the death counts of
								// indices 10, 16 and 17, which match the full name "幽霊" only; for
								// the named unit flag 29 is set, which blocks index 9 and so the
								// loss it leads to.
								if (tPerson.PersonData.FullName == "幽霊") {
									tPerson.PersonData.FullName = "成仏幽霊";
								} else if (tPerson.PersonData.ShortName == "映姫") {
									this.vtEvent[29] = 1;
								}
							}
						}
					} else if (i == 14) {
						if (1 == this.vtEvent[7]) {
							if (System.Linq.Enumerable.All(GameStartScript.GD.GetAllGateOrRocks(), (PersonScript r) => {
								return r.IsDead;
							})) {
								
								return i;
							}
						}
					} else if (i == 15) {
						// Index 15 fires once GetPeopleData finds no unit by that name.
						if (0 == GameStartScript.GD.GetPeopleData("幽霊", false).Count) {
							
							return i;
						}
					} else if (i == 16) {
						if (0 < System.Linq.Enumerable.Count(GameStartScript.GD.AllPeopleMaster(false), (PersonScript p) => {
							return p.PersonData.FullName == "幽霊" && p.IsDead;
						}) && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 17) {
						if (1 == this.vtEvent[16]) {
							if (3 <= System.Linq.Enumerable.Count(GameStartScript.GD.AllPeopleMaster(false), (PersonScript p) => {
								return p.PersonData.FullName == "幽霊" && p.IsDead;
							}) && this.m_tStage.IsEventNormal()) {
								
								return i;
							}
						}
					}
				}
			}
			return -1;
		}
		
		/// <summary>
		/// Index 1 fires in the enemy phase from turn 7 or once all enemies are dead; IsWin stage
		/// "16" needs it and all enemies dead.
		/// </summary>
		protected Int32 GetEventStage16() {
			for (Int32 i = 0; i < 15; i++) {
				if (0 == this.vtEvent[i]) {
					if (i == 1) {
						if (7 <= this.m_tStage.GetStageData().m_dwTurnNum || Global.AllTekiDead) {
							if (this.m_tStage.IsEventNormal() && 0 == this.m_tStage.GetStageData().m_isPlayerTurn) {
								
								return i;
							}
						}
					} else if (i == 2) {
						// Indices 2 and 3 read the stored stage "8" list and fire only while its
						// slot 5 is 0; that entry must exist in the store.
						if (0 == GameStartScript.GD.setting2.vvtEvent["8"][5] && 2 <= this.m_tStage.GetStageData().m_dwTurnNum && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 3) {
						if (0 == GameStartScript.GD.setting2.vvtEvent["8"][5] && 5 <= this.m_tStage.GetStageData().m_dwTurnNum && 0 == this.m_tStage.GetStageData().m_isPlayerTurn && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 10) {
						if (EventWinLose.IsAttackState()) {
							// Index 10 fires when any of three named units, counting their
							// DoublePeople, or any member of group "Group10" is in an attack.
							if (EventWinLose.IsAttackPerson("キスメ", true) || EventWinLose.IsAttackPerson("ヤマメ", true) || EventWinLose.IsAttackPerson("パルスィ", true) || EventWinLose.IsAttackPersonByGroupID("Group10")) {
								
								return i;
							}
						}
					} else if (i == 11) {
						// Index 11 sets its flag without returning once any ally stands at x below
						// 9; index 12 then fires in the next enemy phase.
						if (System.Linq.Enumerable.Any(GameStartScript.GD.AllMikataPeople, (PersonScript p) => {
							return 9 > p.MasData.m_x;
						})) {
							
							this.vtEvent[11] = 1;
						}
					} else if (i == 12) {
						if (this.m_tStage.IsEventNormal() && 0 == this.m_tStage.GetStageData().m_isPlayerTurn && 1 == this.vtEvent[11]) {
							
							return i;
						}
					} else if (i == 13) {
						if (EventWinLose.IsAttackState() && EventWinLose.IsAttackPersonByGroupID("Group13") && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
					}
				}
			}
			return -1;
		}
		
		/// <summary>
		/// Counts how many of five fixed squares hold a parent unit with IsMikata 1, giving 0 to 5;
		/// an empty square or one held by a non-ally adds nothing. GetEventStage17 computes it once
		/// per scan.
		/// </summary>
		protected Int32 GetStage17MahoujinTaikiNum() {
			List<Mas> masList = new List<Mas>() { new Mas(22, 8), new Mas(6, 16), new Mas(14, 28), new Mas(25, 27), new Mas(14, 9) };
			return System.Linq.Enumerable.Count(masList, (Mas m) => {
				PersonScript p = GameStartScript.GD.GetParentPersonData(m, false, false, false);
				return null != p && 1 == p.PersonData.IsMikata;
			});
		}
		
		/// <summary>
		/// Recomputes movable squares for every live unit with IsMikata2 equal to 1 that is within
		/// distance 9 (below 10) of any square in the list, so squares changed by a gate opening
		/// show up in their next move range. GetEventStage19 reuses it for its own gate.
		/// </summary>
		protected void ResetMovableMasStage17(List<Mas> masList) {
			List<PersonScript> pplLive = GameStartScript.GD.AllPeopleLive(false);
			foreach (PersonScript p in pplLive) {
				if (1 == p.PersonData.IsMikata2 && System.Linq.Enumerable.Any(masList, (Mas mas) => {
					return 10 > CommonFunctions.GetKyori(mas, p.MasData);
				})) {
					
					p.ResetMovableMas();
				}
			}
		}
		
		protected Int32 GetEventStage17() {
			Int32 iMahoujinTaikiNum = this.GetStage17MahoujinTaikiNum();
			for (Int32 i = 0; i < 25; i++) {
				if (0 == this.vtEvent[i]) {
					if (i == 0) {
						// Index 0 writes its flag without returning when either named gate is in
						// an attack; index 10 follows it on a later call.
						if (EventWinLose.IsAttackState() && (EventWinLose.IsAttackPerson("門さとり", false) || EventWinLose.IsAttackPerson("門こいし", false))) {
							
							this.vtEvent[i] = 1;
						}
					} else if (1 <= i && i <= 7) {
						// For i from 1 to 7, once every unit named "門" plus i is gone (or none has
						// that name), the roof area's squares, e.g. "門3屋根" for i 3, go through
						// GetMasList2 and each result is queued with AddChangeMas, then nearby
						// units get movement reset. The returned index equals the gate number.
						if (!this.IsAlive(("門" + i), true)) {
							List<Mas> tList = StageScript.MapData.GetMasList(("門" + i + "屋根"));
							List<Mas> tList2 = StageScript.MapData.GetMasList2(tList);
							tList2.ForEach((Mas m) => {
								StageScript.MapData.AddChangeMas(m);
								return;
							});
							ResetMovableMasStage17(tList);
							return i;
						}
					} else if (i == 8) {
						// Index 8 opens the first inner roof when exactly four squares are held
						// and event 15 is set; index 9 opens the second when all five are held.
						// Both use the same roof-change and movement-reset steps as the gates.
						if (this.m_tStage.IsEventNormal() && 4 == iMahoujinTaikiNum && 1 == this.vtEvent[15]) {
							List<Mas> tList = StageScript.MapData.GetMasList("門こいし屋根");
							List<Mas> tList2 = StageScript.MapData.GetMasList2(tList);
							tList2.ForEach((Mas m) => {
								StageScript.MapData.AddChangeMas(m);
								return;
							});
							ResetMovableMasStage17(tList);
							return i;
						}
					} else if (i == 9) {
						if (this.m_tStage.IsEventNormal() && 5 == iMahoujinTaikiNum) {
							List<Mas> tList = StageScript.MapData.GetMasList("門さとり屋根");
							List<Mas> tList2 = StageScript.MapData.GetMasList2(tList);
							tList2.ForEach((Mas m) => {
								StageScript.MapData.AddChangeMas(m);
								return;
							});
							ResetMovableMasStage17(tList);
							return i;
						}
					} else if (i == 10) {
						if (1 == this.vtEvent[0] && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 11) {
						if (8 == this.m_tStage.GetStageData().m_dwTurnNum && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 12) {
						// Indices 12 to 15 fire as the held count first exceeds 0, 1, 2 and 3,
						// that is when it reaches 1, 2, 3 and 4.
						if (this.m_tStage.IsEventNormal() && 0 < iMahoujinTaikiNum) {
							
							return i;
						}
					} else if (i == 13) {
						if (this.m_tStage.IsEventNormal() && 1 < iMahoujinTaikiNum) {
							
							return i;
						}
					} else if (i == 14) {
						if (this.m_tStage.IsEventNormal() && 2 < iMahoujinTaikiNum) {
							
							return i;
						}
					} else if (i == 15) {
						if (this.m_tStage.IsEventNormal() && 3 < iMahoujinTaikiNum) {
							
							return i;
						}
					} else if (i == 16) {
						// Indices 16 to 19 fire in the enemy phase from turns 1, 4, 7 and 10 while
						// roof event 8 is still 0.
						if (0 == this.vtEvent[8] && 0 == this.m_tStage.GetStageData().m_isPlayerTurn && 1 <= this.m_tStage.GetStageData().m_dwTurnNum && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 17) {
						if (0 == this.vtEvent[8] && 0 == this.m_tStage.GetStageData().m_isPlayerTurn && 4 <= this.m_tStage.GetStageData().m_dwTurnNum && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 18) {
						if (0 == this.vtEvent[8] && 0 == this.m_tStage.GetStageData().m_isPlayerTurn && 7 <= this.m_tStage.GetStageData().m_dwTurnNum && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 19) {
						if (0 == this.vtEvent[8] && 0 == this.m_tStage.GetStageData().m_isPlayerTurn && 10 <= this.m_tStage.GetStageData().m_dwTurnNum && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 20) {
						if (this.m_tStage.IsEventNormal()) {
							
							// Slot 30 keeps the best held count seen so far and only grows here.
							// Example: counts 2 then 1 leave it at 2. Slot 30 is beyond this
							// scan's 0 to 24 range, so it is only data.
							this.vtEvent[30] = this.vtEvent[30] < iMahoujinTaikiNum ? iMahoujinTaikiNum : this.vtEvent[30];
							Int32 iTurnNum = this.m_tStage.GetStageData().m_dwTurnNum;
							// Deadline checks: past turn 5 with no square ever held, past turn 10
							// with a best of exactly 1, or past turn 25 without event 9. Example:
							// turn 6 with slot 30 at 0 returns 20.
							if ((5 < iTurnNum && 0 == this.vtEvent[30]) || (10 < iTurnNum && 1 == this.vtEvent[30]) || (25 < iTurnNum && 0 == this.vtEvent[9])) {
								
								return i;
							}
							// While event 9 is 0 and the current count falls below the best seen,
							// the last entry of the stage's lose list is removed and 21 is
							// returned in place of an index; IsLose stage "17" treats flag 20 or
							// 21 equal to 1 as a loss.
							if (0 == this.vtEvent[9] && iMahoujinTaikiNum < this.vtEvent[30] && this.m_tStage.IsEventNormal()) {
								this.m_tStage.GetStageData().m_vsLoseJouken.Remove(System.Linq.Enumerable.Last(this.m_tStage.GetStageData().m_vsLoseJouken));
								
								return 21;
							}
						}
					}
				}
			}
			return -1;
		}
		
		protected Int32 GetEventStage18() {
			Int32 iTurnNum = this.m_tStage.GetStageData().m_dwTurnNum;
			for (Int32 i = 0; i < 70; i++) {
				if (0 == this.vtEvent[i]) {
					if (i == 1) {
						PersonScript tPersonData = GameStartScript.GD.GetPersonData("紫");
						// Index 1 fires when the named unit stands at x 13 to 19, y 25 to 28, in
						// the event-normal state.
						if (null != tPersonData && this.m_tStage.IsEventNormal() && 13 <= tPersonData.MasData.m_x && tPersonData.MasData.m_x <= 19 && 25 <= tPersonData.MasData.m_y && tPersonData.MasData.m_y <= 28) {
							
							return i;
						}
					} else if (i == 2) {
						if (10 <= iTurnNum) {
							
							return i;
						}
					} else if (i == 3) {
						// Index 3 follows event 2 once the named unit is down or below half HP; HP
						// * 2 < MaxHP avoids integer division, so 59 of 120 counts (118 < 120) and
						// 60 does not.
						PersonScript tYuka = GetPerson("幽香");
						if (1 == this.vtEvent[2] && this.m_tStage.IsEventNormal()) {
							if (!EventWinLose.IsAlive("幽香") || (null != tYuka && tYuka.PersonData.HP * 2 < tYuka.PersonData.MaxHP)) {
								
								return i;
							}
						}
					} else if (i == 4) {
						if (1 == this.vtEvent[3] && this.m_tStage.IsEventNormal()) {
							// Index 4 needs three or more of the units GetPeopleData returns for
							// that name to be dead, and index 5 needs all of them dead.
							if (System.Linq.Enumerable.Count(GameStartScript.GD.GetPeopleData("幽香", false, true), (PersonScript p) => {
								return p.IsDead;
							}) >= 3) {
								
								return i;
							}
						}
					} else if (i == 5) {
						if (1 == this.vtEvent[4] && this.m_tStage.IsEventNormal()) {
							if (System.Linq.Enumerable.All(GameStartScript.GD.GetPeopleData("幽香", false, true), (PersonScript p) => {
								return p.IsDead;
							})) {
								
								return i;
							}
						}
					} else if (i == 6) {
						if (5 <= iTurnNum) {
							
							return i;
						}
					} else if (i == 7) {
						if (9 <= iTurnNum) {
							
							return i;
						}
					} else if (i == 10) {
						if (3 <= iTurnNum) {
							
							return i;
						}
					} else if (i == 11) {
						// Indices 11 to 13 and 15 to 17 are delayed follow-ups: each waits for its
						// trigger flag among 60 to 65, then fires once the turn reaches the stamp
						// plus 3, 2 or 1, or at once when all enemies are dead. Example: a stamp
						// of 4 in slot 81 lets index 11 fire from turn 7.
						if (1 == this.vtEvent[60]) {
							if (this.vtEvent[81] + 3 <= GameStartScript.GStageScript.GetStageData().m_dwTurnNum || Global.AllTekiDead) {
								if (this.m_tStage.IsEventNormal()) {
									
									return i;
								}
							}
						}
					} else if (i == 12) {
						if (1 == this.vtEvent[61]) {
							if (this.vtEvent[82] + 2 <= GameStartScript.GStageScript.GetStageData().m_dwTurnNum || Global.AllTekiDead) {
								if (this.m_tStage.IsEventNormal()) {
									
									return i;
								}
							}
						}
					} else if (i == 13) {
						if (1 == this.vtEvent[62]) {
							if (this.vtEvent[83] + 1 <= GameStartScript.GStageScript.GetStageData().m_dwTurnNum || Global.AllTekiDead) {
								if (this.m_tStage.IsEventNormal()) {
									
									return i;
								}
							}
						}
					} else if (i == 15) {
						if (1 == this.vtEvent[63]) {
							if (this.vtEvent[71] + 3 <= GameStartScript.GStageScript.GetStageData().m_dwTurnNum || Global.AllTekiDead) {
								if (this.m_tStage.IsEventNormal()) {
									
									return i;
								}
							}
						}
					} else if (i == 16) {
						if (1 == this.vtEvent[64]) {
							if (this.vtEvent[72] + 2 <= GameStartScript.GStageScript.GetStageData().m_dwTurnNum || Global.AllTekiDead) {
								if (this.m_tStage.IsEventNormal()) {
									
									return i;
								}
							}
						}
					} else if (i == 17) {
						if (1 == this.vtEvent[65]) {
							if (this.vtEvent[73] + 1 <= GameStartScript.GStageScript.GetStageData().m_dwTurnNum || Global.AllTekiDead) {
								if (this.m_tStage.IsEventNormal()) {
									
									return i;
								}
							}
						}
					} else if (i == 18) {
						if (1 == this.vtEvent[17] && !EventWinLose.IsAlive("チルノ") && !EventWinLose.IsAlive("大妖精") && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 60) {
						// Indices 60 to 65 never return; when their condition holds they stamp the
						// current turn into slots 81 to 83 or 71 to 73 and set their own flag, so
						// each stamp is taken once. Slots above 69 lie outside this scan and are
						// only data.
						if (1 == this.vtEvent[10] && !EventWinLose.IsAlive("チルノ")) {
							
							this.vtEvent[81] = GameStartScript.GStageScript.GetStageData().m_dwTurnNum;
							
							this.vtEvent[60] = 1;
						}
					} else if (i == 61) {
						if (1 == this.vtEvent[11] && !EventWinLose.IsAlive("チルノ")) {
							
							this.vtEvent[82] = GameStartScript.GStageScript.GetStageData().m_dwTurnNum;
							
							this.vtEvent[61] = 1;
						}
					} else if (i == 62) {
						if (1 == this.vtEvent[12] && !EventWinLose.IsAlive("チルノ")) {
							
							this.vtEvent[83] = GameStartScript.GStageScript.GetStageData().m_dwTurnNum;
							
							this.vtEvent[62] = 1;
						}
					} else if (i == 63) {
						if (1 == this.vtEvent[10] && !EventWinLose.IsAlive("大妖精")) {
							
							this.vtEvent[71] = GameStartScript.GStageScript.GetStageData().m_dwTurnNum;
							
							this.vtEvent[63] = 1;
						}
					} else if (i == 64) {
						if (1 == this.vtEvent[15] && !EventWinLose.IsAlive("大妖精")) {
							
							this.vtEvent[72] = GameStartScript.GStageScript.GetStageData().m_dwTurnNum;
							
							this.vtEvent[64] = 1;
						}
					} else if (i == 65) {
						if (1 == this.vtEvent[16] && 1 == this.vtEvent[13] && !EventWinLose.IsAlive("チルノ") && !EventWinLose.IsAlive("大妖精")) {
							
							this.vtEvent[73] = GameStartScript.GStageScript.GetStageData().m_dwTurnNum;
							
							this.vtEvent[65] = 1;
						}
					} else if (i == 66) {
						// Index 66 sets its flag when a fight involving the named unit leaves
						// either side dead while that unit still lives.
						if (EventWinLose.IsAttackState() && null != this.m_tStage.AttackObject && EventWinLose.IsAttackPerson("幽香", false) && EventWinLose.IsAlive("幽香")) {
							if (this.m_tStage.AttackObject.SenkouPerson.PersonData.IsDead || this.m_tStage.AttackObject.KoukouPerson.PersonData.IsDead) {
								
								this.vtEvent[66] = 1;
							}
						}
					} else if (i == 20) {
						// Indices 20 to 28 and 30 to 33 fire purely by turn, each from its own
						// turn between 4 and 13.
						if (10 <= iTurnNum) {
							
							return i;
						}
					} else if (i == 21) {
						if (5 <= iTurnNum) {
							
							return i;
						}
					} else if (i == 22) {
						if (8 <= iTurnNum) {
							
							return i;
						}
					} else if (i == 23) {
						if (12 <= iTurnNum) {
							
							return i;
						}
					} else if (i == 24) {
						if (6 <= iTurnNum) {
							
							return i;
						}
					} else if (i == 25) {
						if (13 <= iTurnNum) {
							
							return i;
						}
					} else if (i == 26) {
						if (7 <= iTurnNum) {
							
							return i;
						}
					} else if (i == 27) {
						if (9 <= iTurnNum) {
							
							return i;
						}
					} else if (i == 28) {
						if (11 <= iTurnNum) {
							
							return i;
						}
					} else if (i == 30) {
						if (4 <= iTurnNum) {
							
							return i;
						}
					} else if (i == 31) {
						if (6 <= iTurnNum) {
							
							return i;
						}
					} else if (i == 32) {
						if (8 <= iTurnNum) {
							
							return i;
						}
					} else if (i == 33) {
						if (10 <= iTurnNum) {
							
							return i;
						}
					} else if (i == 48) {
						
						// Index 48 sets its flag once any of the three named groups has a dead
						// member with IsMikata2 equal to 1.
						if (System.Linq.Enumerable.Any(GameStartScript.GD.GetPeopleData("僧兵赤", false, true), (PersonScript p) => {
							return 1 == p.PersonData.IsMikata2 && p.IsDead;
						}) || System.Linq.Enumerable.Any(GameStartScript.GD.GetPeopleData("僧兵青", false, true), (PersonScript p) => {
							return 1 == p.PersonData.IsMikata2 && p.IsDead;
						}) || System.Linq.Enumerable.Any(GameStartScript.GD.GetPeopleData("僧兵黄", false, true), (PersonScript p) => {
							return 1 == p.PersonData.IsMikata2 && p.IsDead;
						})) {
							this.vtEvent[48] = 1;
						}
					}
				}
			}
			return -1;
		}
		
		protected Int32 GetEventStage19() {
			Int32 iTurnNum = this.m_tStage.GetStageData().m_dwTurnNum;
			Int32 iPlayerTurn = this.m_tStage.GetStageData().m_isPlayerTurn;
			for (Int32 i = 0; i < 35; i++) {
				if (0 == this.vtEvent[i]) {
					if (i == 1) {
						// Indices 1 and 2 fire in the player phase once four or more allies stand
						// in their boxes, x 3 to 9 with y 10 to 23, or x 21 to 26 with y 3 to 10.
						if (this.m_tStage.IsEventNormal() && 1 == iPlayerTurn) {
							if (4 <= System.Linq.Enumerable.Count(GameStartScript.GD.AllMikataPeople, (PersonScript p) => {
								return p.MasData.m_x >= 3 && p.MasData.m_x <= 9 && p.MasData.m_y >= 10 && !(p.MasData.m_y > 23);
							})) {
								
								return i;
							}
						}
					} else if (i == 2) {
						if (this.m_tStage.IsEventNormal() && 1 == iPlayerTurn) {
							if (4 <= System.Linq.Enumerable.Count(GameStartScript.GD.AllMikataPeople, (PersonScript p) => {
								return p.MasData.m_x >= 21 && p.MasData.m_x <= 26 && p.MasData.m_y >= 3 && !(p.MasData.m_y > 10);
							})) {
								
								return i;
							}
						}
					} else if (i == 3) {
						// Index 3 fires when the named unit is down with flags 5, 21 and 14 still
						// 0; index 4 instead when flag 21 recorded that fall in a particular
						// attack; index 5 when the unit lives and reaches y of 30 or more.
						if (0 == this.vtEvent[5] && 0 == this.vtEvent[21] && 0 == this.vtEvent[14] && !EventWinLose.IsAlive("レイセン") && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 4) {
						if (1 == this.vtEvent[21] && 0 == this.vtEvent[3] && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 5) {
						if (EventWinLose.IsAlive("レイセン") && 30 <= this.GetPerson("レイセン").MasData.m_y && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 6) {
						if (!EventWinLose.IsAlive("依姫") && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 7) {
						// Indices 7 and 8 fire from turns 20 and 30 while event 31, the first
						// attack involving the named unit, has not been set.
						if (0 == this.vtEvent[31] && this.m_tStage.IsEventNormal() && 20 <= iTurnNum) {
							
							return i;
						}
					} else if (i == 8) {
						if (0 == this.vtEvent[31] && this.m_tStage.IsEventNormal() && 30 <= iTurnNum) {
							
							return i;
						}
					} else if (i == 9) {
						if (0 == this.vtEvent[15] && this.m_tStage.IsEventNormal() && 1 == this.vtEvent[22]) {
							
							return i;
						}
					} else if (i == 10) {
						// Indices 10, 12 and 14 use the sum of flags 9, 11 and 13 as a counter.
						// Example: with only 9 set the sum is 1 and index 10 may fire; with 9 and
						// 11 set it is 2 and index 12 may fire once event 10 is set.
						if (0 == this.vtEvent[15] && 0 == this.vtEvent[1] && 1 == this.vtEvent[9] + this.vtEvent[11] + this.vtEvent[13] && !EventWinLose.IsAlive("月兎") && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 11) {
						if (0 == this.vtEvent[15] && this.m_tStage.IsEventNormal() && 1 == this.vtEvent[23]) {
							
							return i;
						}
					} else if (i == 12) {
						if (0 == this.vtEvent[15] && 1 == this.vtEvent[10] && 2 == this.vtEvent[9] + this.vtEvent[11] + this.vtEvent[13] && !EventWinLose.IsAlive("月兎") && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 13) {
						if (0 == this.vtEvent[15] && this.m_tStage.IsEventNormal() && 1 == this.vtEvent[24]) {
							
							return i;
						}
					} else if (i == 14) {
						if (0 == this.vtEvent[15] && 1 == this.vtEvent[12] && 3 == this.vtEvent[9] + this.vtEvent[11] + this.vtEvent[13] && !EventWinLose.IsAlive("月兎") && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 15) {
						// Index 15 fires once any ally stands at x 27 to 34, y 0 to 9; after that
						// flag 15 blocks indices 9 to 14.
						if (this.m_tStage.IsEventNormal()) {
							if (System.Linq.Enumerable.Any(GameStartScript.GD.AllMikataPeople, (PersonScript p) => {
								return p.MasData.m_x >= 27 && p.MasData.m_x <= 34 && p.MasData.m_y >= 0 && !(p.MasData.m_y > 9);
							})) {
								
								return i;
							}
						}
					} else if (i == 16) {
						if (1 == this.vtEvent[15] && 1 == this.vtEvent[20] && !EventWinLose.IsAlive("月兎") && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 20) {
						
						// Index 20 opens the gate "門0" the same way as the stage "17" gates once
						// every unit with that name is gone.
						if (!this.IsAlive("門0", true)) {
							List<Mas> tList = StageScript.MapData.GetMasList("門0屋根");
							List<Mas> tList2 = StageScript.MapData.GetMasList2(tList);
							tList2.ForEach((Mas m) => {
								StageScript.MapData.AddChangeMas(m);
								return;
							});
							ResetMovableMasStage17(tList);
							return i;
						}
					} else if (i == 21) {
						if (1 == this.vtEvent[33] && 0 == this.vtEvent[5] && !EventWinLose.IsAlive("レイセン") && EventWinLose.IsAttackState() && EventWinLose.IsAttackPerson("てゐ", false) && EventWinLose.IsAttackPerson("レイセン", false)) {
							
							this.vtEvent[21] = 1;
						}
					} else if (i == 22) {
						// Indices 22 to 24 set their flags without returning when the named unit
						// is gone and its group "GER1", "GER2" or "GER3" is in an attack; indices
						// 9, 11 and 13 react on a later call.
						if (0 == this.vtEvent[1] && !EventWinLose.IsAlive("月兎") && EventWinLose.IsAttackState() && EventWinLose.IsAttackPersonByGroupID("GER1")) {
							
							this.vtEvent[22] = 1;
						}
					} else if (i == 23) {
						if (0 == this.vtEvent[1] && !EventWinLose.IsAlive("月兎") && EventWinLose.IsAttackState() && EventWinLose.IsAttackPersonByGroupID("GER2")) {
							
							this.vtEvent[23] = 1;
						}
					} else if (i == 24) {
						if (0 == this.vtEvent[1] && !EventWinLose.IsAlive("月兎") && EventWinLose.IsAttackState() && EventWinLose.IsAttackPersonByGroupID("GER3")) {
							
							this.vtEvent[24] = 1;
						}
					} else if (i == 31) {
						// Indices 31 to 34 fire on the first attack involving each named unit; 34
						// also needs events 15 and 32.
						if (EventWinLose.IsAttackState() && EventWinLose.IsAttackPerson("依姫", false)) {
							
							return i;
						}
					} else if (i == 32) {
						if (EventWinLose.IsAttackState() && EventWinLose.IsAttackPerson("月兎", false)) {
							
							return i;
						}
					} else if (i == 33) {
						if (EventWinLose.IsAttackState() && EventWinLose.IsAttackPerson("レイセン", false)) {
							
							return i;
						}
					} else if (i == 34) {
						if (1 == this.vtEvent[15] && 1 == this.vtEvent[32] && EventWinLose.IsAttackState() && EventWinLose.IsAttackPerson("月兎", false)) {
							
							return i;
						}
					}
				}
			}
			return -1;
		}
		
		protected Int32 GetEventStage20() {
			Int32 iTurnNum = this.m_tStage.GetStageData().m_dwTurnNum;
			Int32 iPlayerTurn = this.m_tStage.GetStageData().m_isPlayerTurn;
			// The name search runs only while the cached field is null; on turns 13 and 14 the
			// object found is deactivated at once.
			if (null == this.espaceMahoujin) {
				
				this.espaceMahoujin = GameObject.Find("逃走用魔方陣");
				if (13 <= iTurnNum && 15 > iTurnNum) {
					
					this.espaceMahoujin.SetActive(false);
				}
			}
			for (Int32 i = 0; i < 40; i++) {
				if (0 == this.vtEvent[i]) {
					if (i == 19) {
						// Index 19 extends the deadline: with the named unit alive, in the player
						// phase once the turn reaches slot 99, slot 99 grows by 2 and the win
						// texts are rebuilt, e.g. 13 becomes 15. Index 20 has the same turn test
						// without the survival check and replaces the win list with the single
						// retreat text.
						if (EventWinLose.IsAlive("依姫") && iTurnNum >= this.vtEvent[99] && 1 == iPlayerTurn && this.m_tStage.IsEventNormal()) {
							GameStartScript.GD.setting2.vvtEvent["20"][99] += 2;
							
							GameStartScript.GStageScript.GetStageData().m_vsWinJouken = EventWinLose.GetWinJouken(GameStartScript.GStageScript.GetStageData().m_dwStage);
							
							return i;
						}
					} else if (i == 20) {
						if (iTurnNum >= this.vtEvent[99] && 1 == iPlayerTurn && this.m_tStage.IsEventNormal()) {
							GameStartScript.GStageScript.GetStageData().m_vsWinJouken.Clear();
							
							GameStartScript.GStageScript.GetStageData().m_vsWinJouken.Add("全員の撤退");
							
							return i;
						}
					} else if (i == 21) {
						if (5 <= iTurnNum && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 22) {
						if (2 <= iTurnNum && 0 == iPlayerTurn && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 23) {
						if (6 <= iTurnNum && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 24) {
						if (9 <= iTurnNum && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 25) {
						// Indices 25 and 28, 26 and 29, and 27 and 30 are pairs split by whether
						// the second unit, counting DoublePeople, is in the attack; 26, 27, 29 and
						// 30 apply only before turn 21.
						if (EventWinLose.IsAttackState() && EventWinLose.IsAttackPerson("月兎", false) && !EventWinLose.IsAttackPerson("てゐ", true)) {
							
							return i;
						}
					} else if (i == 26) {
						if (21 > iTurnNum && EventWinLose.IsAttackState() && EventWinLose.IsAttackPerson("依姫", false) && !EventWinLose.IsAttackPerson("巫女", true)) {
							
							return i;
						}
					} else if (i == 27) {
						if (21 > iTurnNum && EventWinLose.IsAttackState() && EventWinLose.IsAttackPerson("豊姫", false) && !EventWinLose.IsAttackPerson("巫女", true)) {
							
							return i;
						}
					} else if (i == 28) {
						if (EventWinLose.IsAttackState() && EventWinLose.IsAttackPerson("月兎", false) && EventWinLose.IsAttackPerson("てゐ", true)) {
							
							return i;
						}
					} else if (i == 29) {
						if (21 > iTurnNum && EventWinLose.IsAttackState() && EventWinLose.IsAttackPerson("依姫", false) && EventWinLose.IsAttackPerson("巫女", true)) {
							
							return i;
						}
					} else if (i == 30) {
						if (21 > iTurnNum && EventWinLose.IsAttackState() && EventWinLose.IsAttackPerson("豊姫", false) && EventWinLose.IsAttackPerson("巫女", true)) {
							
							return i;
						}
					} else if (i == 31) {
						if (0 != this.vtEvent[25] && this.m_tStage.IsEventNormal() && !EventWinLose.IsAlive("月兎")) {
							
							return i;
						}
					} else if (i == 32) {
						// Indices 32 and 33 stamp the turn the named unit fell into slots 92 and
						// 93; indices 34 and 35 fire only on exactly the next turn, e.g. a stamp
						// of 8 matches turn 9 only.
						if (0 != this.vtEvent[23] && this.m_tStage.IsEventNormal() && !EventWinLose.IsAlive("依姫")) {
							
							this.vtEvent[92] = iTurnNum;
							
							return i;
						}
					} else if (i == 33) {
						if (0 != this.vtEvent[24] && this.m_tStage.IsEventNormal() && !EventWinLose.IsAlive("豊姫")) {
							
							this.vtEvent[93] = iTurnNum;
							
							return i;
						}
					} else if (i == 34) {
						if (0 != this.vtEvent[32] && this.vtEvent[92] + 1 == iTurnNum && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 35) {
						if (0 != this.vtEvent[33] && this.vtEvent[93] + 1 == iTurnNum && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 36) {
						// Index 36 fires while event 20 is 0, once slot 99 is above 13 with flag
						// 19 still 0, or above 15 in any case, since && binds tighter than ||.
						// Example: slot 99 at 17 qualifies whatever flag 19 holds.
						if (0 == this.vtEvent[20]) {
							if (13 < this.vtEvent[99] && 0 == this.vtEvent[19] || 15 < this.vtEvent[99]) {
								if (this.m_tStage.IsEventNormal()) {
									
									return i;
								}
							}
						}
					} else if (i == 37) {
						// Index 37 never returns: after event 20, with both named units alive, it
						// sets flag 37, read by IsWin stage "20", when every ally stands at x 15
						// to 21 and y 5 to 11; an empty ally list also passes All.
						if (0 != this.vtEvent[20] && this.m_tStage.IsEventNormal() && EventWinLose.IsAlive("巫女") && EventWinLose.IsAlive("紫")) {
							if (System.Linq.Enumerable.All(GameStartScript.GD.AllMikataPeople, (PersonScript p) => {
								return p.MasData.m_x >= 15 && p.MasData.m_y >= 5 && p.MasData.m_x <= 21 && !(p.MasData.m_y > 11);
							})) {
								
								this.vtEvent[37] = 1;
							}
						}
					} else if (2 <= i && i <= 12) {
						// Indices 2 to 12 record turns: on turn n between 2 and 12, slot n is set
						// to 1 without returning.
						if (i == iTurnNum) {
							
							this.vtEvent[iTurnNum] = 1;
						}
					}
				}
			}
			return -1;
		}
		
		protected Int32 GetEventStage21() {
			Int32 iTurnNum = this.m_tStage.GetStageData().m_dwTurnNum;
			Int32 iPlayerTurn = this.m_tStage.GetStageData().m_isPlayerTurn;
			// The named unit is fetched once per call with GetPersonData(name, true, true) and
			// reused by indices 4 and 6.
			PersonScript tPersonData = GameStartScript.GD.GetPersonData("幽香", true, true);
			for (Int32 i = 0; i < 66; i++) {
				if (0 == this.vtEvent[i]) {
					if (i == 1) {
						if (1 <= iTurnNum && 0 == iPlayerTurn && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 2) {
						if (3 <= iTurnNum && 0 == iPlayerTurn && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 4) {
						if (0 == this.vtEvent[3] && 0 != this.vtEvent[2] && this.m_tStage.IsEventNormal()) {
							// Index 4 needs event 2 set and 3 not: the unit is down or its
							// TargetHP is at most half MaxHP (integer division, 101 gives 50), and
							// its IsMikata is 3.
							if (!EventWinLose.IsAlive("幽香") || (tPersonData.PersonData.TargetHP <= tPersonData.PersonData.MaxHP / 2)) {
								if (3 == tPersonData.PersonData.IsMikata) {
									
									return i;
								}
							}
						}
					} else if (i == 6) {
						// Index 6 fires when all three named units live, the first has no
						// ParentPerson and no DoublePeople, and an attack has either of the other
						// two in it but not the first.
						if (0 != this.vtEvent[3] && EventWinLose.IsAlive("幽香") && EventWinLose.IsAlive("依姫") && EventWinLose.IsAlive("豊姫") && null == tPersonData.PersonData.ParentPerson && 0 == tPersonData.PersonData.DoublePeople.Count && EventWinLose.IsAttackState() && !EventWinLose.IsAttackPerson("幽香", true)) {
							if (EventWinLose.IsAttackPerson("依姫", true) || EventWinLose.IsAttackPerson("豊姫", true)) {
								
								return i;
							}
						}
					} else if (i == 7) {
						if (!EventWinLose.IsAlive("依姫") && !EventWinLose.IsAlive("豊姫") && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 8) {
						if (5 <= iTurnNum && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 9) {
						if (!EventWinLose.IsAlive("永琳") && !EventWinLose.IsAlive("輝夜") && 1 == this.vtEvent[8] && this.m_tStage.IsEventNormal()) {
							
							return i;
						}
					} else if (i == 10) {
						if (this.m_tStage.IsEventNormal()) {
							if (System.Linq.Enumerable.Any(GameStartScript.GD.AllMikataPeople, (PersonScript p) => {
								return 10 <= p.MasData.m_x && p.MasData.m_x <= 18 && 14 <= p.MasData.m_y && !(22 < p.MasData.m_y);
							})) {
								
								return i;
							}
						}
					} else if (i == 11) {
						if (this.m_tStage.IsEventNormal() && 0 != this.vtEvent[9]) {
							if (!EventWinLose.IsAlive("永琳") || !EventWinLose.IsAlive("輝夜")) {
								
								return i;
							}
						}
					} else if (i == 12) {
						// Difficulty picks the route: with setting1.Nanido 2 or more, index 12
						// fires after event 7 and index 13 follows it; at 1 or less index 13
						// follows event 7 directly.
						if (0 != this.vtEvent[7] && this.m_tStage.IsEventNormal() && !EventWinLose.IsAlive("依姫") && !EventWinLose.IsAlive("豊姫") && 2 <= GameStartScript.GD.setting1.Nanido) {
							
							return i;
						}
					} else if (i == 13) {
						if (0 != this.vtEvent[12] || (1 >= GameStartScript.GD.setting1.Nanido && 0 != this.vtEvent[7])) {
							if (this.m_tStage.IsEventNormal() && !EventWinLose.IsAlive("依姫") && !EventWinLose.IsAlive("豊姫")) {
								
								return i;
							}
						}
					} else if (i == 14) {
						if (0 != this.vtEvent[10] && 0 == this.vtEvent[64] && this.m_tStage.IsEventNormal() && !EventWinLose.IsAlive("月兎")) {
							
							return i;
						}
					} else if (i == 15) {
						// Indices 15, 16 and 17 fire only on exactly turns 6, 8 and 10, each only
						// while every unit it lists is alive.
						if (6 == iTurnNum && this.m_tStage.IsEventNormal() && EventWinLose.IsAlive("阿弥")) {
							
							return i;
						}
					} else if (i == 16) {
						if (8 == iTurnNum && this.m_tStage.IsEventNormal() && EventWinLose.IsAlive("にとり") && EventWinLose.IsAlive("椛") && EventWinLose.IsAlive("文") && EventWinLose.IsAlive("はたて")) {
							
							return i;
						}
					} else if (i == 17) {
						if (10 == iTurnNum && this.m_tStage.IsEventNormal() && EventWinLose.IsAlive("リグル") && EventWinLose.IsAlive("ルーミア") && EventWinLose.IsAlive("ミスティア") && EventWinLose.IsAlive("橙") && EventWinLose.IsAlive("サニー") && EventWinLose.IsAlive("ルナ") && EventWinLose.IsAlive("スター")) {
							
							return i;
						}
					} else if (i == 50) {
						// Indices 50 to 65 fire on attacks pairing the listed units, counting
						// DoublePeople; some need partners absent, e.g. index 54 only when none of
						// the three other listed units is in the fight.
						if (EventWinLose.IsAttackState() && EventWinLose.IsAttackPerson("永琳", true) && EventWinLose.IsAttackPerson("白夜", true)) {
							
							return i;
						}
					} else if (i == 51) {
						if (EventWinLose.IsAttackState() && EventWinLose.IsAttackPerson("永琳", true) && EventWinLose.IsAttackPerson("阿弥", true)) {
							
							return i;
						}
					} else if (i == 52) {
						if (EventWinLose.IsAttackState() && EventWinLose.IsAttackPerson("永琳", true) && EventWinLose.IsAttackPerson("巫女", true)) {
							
							return i;
						}
					} else if (i == 53) {
						if (EventWinLose.IsAttackState() && EventWinLose.IsAttackPerson("永琳", true) && EventWinLose.IsAttackPerson("紫", true)) {
							
							return i;
						}
					} else if (i == 54) {
						if (EventWinLose.IsAttackState() && EventWinLose.IsAttackPerson("永琳", true) && !EventWinLose.IsAttackPerson("阿弥", true) && !EventWinLose.IsAttackPerson("紫", true) && !EventWinLose.IsAttackPerson("巫女", true)) {
							
							return i;
						}
					} else if (i == 55) {
						if (EventWinLose.IsAttackState() && EventWinLose.IsAttackPerson("輝夜", true) && EventWinLose.IsAttackPerson("妹紅", true)) {
							
							return i;
						}
					} else if (i == 56) {
						if (EventWinLose.IsAttackState() && EventWinLose.IsAttackPerson("輝夜", true) && !EventWinLose.IsAttackPerson("妹紅", true)) {
							
							return i;
						}
					} else if (i == 57) {
						if (EventWinLose.IsAttackState() && EventWinLose.IsAttackPerson("月兎", true) && !EventWinLose.IsAttackPerson("幽香", true) && !EventWinLose.IsAttackPerson("チルノ", true)) {
							
							return i;
						}
					} else if (i == 58) {
						if (EventWinLose.IsAttackState() && EventWinLose.IsAttackPerson("依姫", true) && EventWinLose.IsAttackPerson("巫女", true)) {
							
							return i;
						}
					} else if (i == 59) {
						if (EventWinLose.IsAttackState() && EventWinLose.IsAttackPerson("依姫", true) && EventWinLose.IsAttackPerson("紫", true)) {
							
							return i;
						}
					} else if (i == 60) {
						if (EventWinLose.IsAttackState() && EventWinLose.IsAttackPerson("依姫", true) && !EventWinLose.IsAttackPerson("紫", true) && !EventWinLose.IsAttackPerson("巫女", true)) {
							
							return i;
						}
					} else if (i == 61) {
						if (EventWinLose.IsAttackState() && EventWinLose.IsAttackPerson("豊姫", true) && EventWinLose.IsAttackPerson("巫女", true)) {
							
							return i;
						}
					} else if (i == 62) {
						if (EventWinLose.IsAttackState() && EventWinLose.IsAttackPerson("豊姫", true) && EventWinLose.IsAttackPerson("紫", true)) {
							
							return i;
						}
					} else if (i == 63) {
						if (EventWinLose.IsAttackState() && EventWinLose.IsAttackPerson("豊姫", true) && !EventWinLose.IsAttackPerson("巫女", true) && !EventWinLose.IsAttackPerson("紫", true) && !EventWinLose.IsAttackPerson("幽香", true)) {
							
							return i;
						}
					} else if (i == 64) {
						if (EventWinLose.IsAttackState() && EventWinLose.IsAttackPerson("月兎", true) && EventWinLose.IsAttackPerson("チルノ", true)) {
							
							return i;
						}
					} else if (i == 65) {
						if (EventWinLose.IsAttackState() && EventWinLose.IsAttackPerson("月兎", true) && EventWinLose.IsAttackPerson("幽香", true)) {
							
							return i;
						}
					}
				}
			}
			return -1;
		}
		
		/// <summary>
		/// Shared fallback of every _Chirno scanner. In the event-normal state it returns the first
		/// index from 30 to 49 with flag 0 that DeadTalk.IsDeadFlg accepts. If that finds nothing,
		/// during an attack with AttackTurnFirstCnt at 1 or less and Attack.TalkDone false, it
		/// returns the first index from 50 to 95 that AttackTalk accepts and sets TalkDone, so
		/// later calls get no attack talk while it stays true.
		/// </summary>
		protected Int32 DeadAndAttackTalkFlg() {
			if (this.m_tStage.IsEventNormal()) {
				for (Int32 i = 30; i <= 49; i++) {
					if (0 == this.vtEvent[i] && GameStartScript.GStageScript.DeadTalk.IsDeadFlg(i)) {
						
						return i;
					}
				}
			}
			if (EventWinLose.IsAttackState() && 1 >= GameStartScript.GStageScript.AttackObject.AttackTurnFirstCnt && !Attack.TalkDone) {
				for (Int32 i = 50; i <= 95; i++) {
					if (0 == this.vtEvent[i]) {
						// Stage "7" of this title uses its own attack-talk check; the stage is
						// read from GetStageData().m_dwStage here.
						if (this.m_tStage.GetStageData().m_dwStage == "7") {
							if (GameStartScript.GStageScript.AttackTalk.IsAttackTalkFlg_Chirno_7(i)) {
								
								Attack.TalkDone = true;
								
								return i;
							}
						} else if (GameStartScript.GStageScript.AttackTalk.IsAttackTalkFlg(i)) {
							
							Attack.TalkDone = true;
							
							return i;
						}
					}
				}
			}
			return -1;
		}
		
		protected Int32 GetEventStage1_Chirno() {
			for (Int32 i = 0; i < 10; i++) {
				if (0 == this.vtEvent[i]) {
					if (i == 1) {
						List<PersonScript> vtTeki = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(GameStartScript.GD.AllTekiPeople(false), (PersonScript p) => {
							return p.ShortName == "ルーミア";
						}));
						// Index 1 fires when any enemy with the named short name is within
						// distance 7 (below 8) of any ally, when it is the last enemy left and
						// alive, or when flag 32 is set and it is down.
						if (this.m_tStage.IsEventNormal()) {
							if (System.Linq.Enumerable.Any(vtTeki, (PersonScript p) => {
								return System.Linq.Enumerable.Any(GameStartScript.GD.AllMikataPeople, (PersonScript p2) => {
									return 8 > CommonFunctions.GetKyori(p, p2);
								});
							}) || (GameStartScript.GD.AllTekiPeople(false).Count == 1 && EventWinLose.IsAlive("ルーミア") || 0 != this.vtEvent[32] && !EventWinLose.IsAlive("ルーミア"))) {
								
								return i;
							}
						}
					}
				}
			}
			return this.DeadAndAttackTalkFlg();
		}
		
		protected Int32 GetEventStage2_Chirno() {
			Int32 iTurnNum = this.m_tStage.GetStageData().m_dwTurnNum;
			for (Int32 i = 0; i < 10; i++) {
				if (0 == this.vtEvent[i]) {
					if (i == 4) {
						// Index 9 stamps slot 29 with the turn flag 31 was seen set; index 4,
						// earlier in the scan, fires exactly five turns later, e.g. a stamp of 3
						// matches turn 8 only.
						if (this.m_tStage.IsEventNormal() && 0 != this.vtEvent[9] && iTurnNum == this.vtEvent[29] + 5) {
							
							return i;
						}
					} else if (i == 9) {
						if (0 != this.vtEvent[31]) {
							
							this.vtEvent[9] = 1;
							
							this.vtEvent[29] = iTurnNum;
						}
					}
				}
			}
			return this.DeadAndAttackTalkFlg();
		}
		
		protected Int32 GetEventStage3_Chirno() {
			Int32 iTurnNum = this.m_tStage.GetStageData().m_dwTurnNum;
			for (Int32 i = 0; i < 20; i++) {
				if (0 == this.vtEvent[i]) {
					if (i == 1) {
						if (this.m_tStage.IsEventNormal()) {
							List<PersonScript> lstPerson = System.Linq.Enumerable.ToList(GameStartScript.GD.AllMikataPeople);
							if (System.Linq.Enumerable.Any(lstPerson, (PersonScript p) => {
								return p.MasData.m_x >= 18 && !(p.MasData.m_y < 16);
							})) {
								
								return i;
							}
						}
					} else if (2 <= i && i <= 7) {
						// Indices 2 to 7 fire on turns 1 + 3 * (i - 1), that is 4, 7, 10, 13, 16
						// and 19, while the named unit lives and any non-ally of groups "G3",
						// "G3A" or "GE1" is alive.
						if (this.m_tStage.IsEventNormal() && iTurnNum == 1 + 3 * (i - 1) && EventWinLose.IsAlive("穣子")) {
							if (System.Linq.Enumerable.Any(GameStartScript.GD.AllPeopleLive(false), (PersonScript p) => {
								return 1 != p.PersonData.IsMikata && ("G3" == p.PersonData.TekiGroupID || "G3A" == p.PersonData.TekiGroupID || "GE1" == p.PersonData.TekiGroupID);
							})) {
								
								return i;
							}
						}
					} else if (i == 8) {
						if (EventWinLose.IsAttackState()) {
							// Index 8 fires when group "G1", "GE31" or "G1B" is in an attack;
							// index 9 when any ally stands at x 0 to 13, y 0 to 10.
							if (EventWinLose.IsAttackPersonByGroupID("G1") || EventWinLose.IsAttackPersonByGroupID("GE31") || EventWinLose.IsAttackPersonByGroupID("G1B")) {
								
								return i;
							}
						}
					} else if (i == 9) {
						if (this.m_tStage.IsEventNormal()) {
							List<PersonScript> lstPerson = System.Linq.Enumerable.ToList(GameStartScript.GD.AllMikataPeople);
							if (System.Linq.Enumerable.Any(lstPerson, (PersonScript p) => {
								return p.MasData.m_x >= 0 && p.MasData.m_x <= 13 && p.MasData.m_y >= 0 && !(p.MasData.m_y > 10);
							})) {
								
								return i;
							}
						}
					} else if (i == 19) {
						// Index 19 records, without returning, the named unit falling in an attack
						// against the other named unit after event 7; index 18, earlier in the
						// scan, then on a later call marks itself and returns 31 instead of its
						// own index.
						if (0 == this.vtEvent[31] && 0 != this.vtEvent[7] && EventWinLose.IsAttackState() && EventWinLose.IsAttackPerson("ルーミア", true) && EventWinLose.IsAttackPerson("穣子", false) && !EventWinLose.IsAlive("穣子")) {
							
							this.vtEvent[19] = 1;
						}
					} else if (i == 18) {
						if (1 == this.vtEvent[19] && this.m_tStage.IsEventNormal()) {
							this.vtEvent[18] = 1;
							
							return 31;
						}
					}
				}
			}
			return this.DeadAndAttackTalkFlg();
		}
		
		protected Int32 GetEventStage4_Chirno() {
			Int32 iTurnNum = this.m_tStage.GetStageData().m_dwTurnNum;
			// One-time check per instance: if flag 3 is already set, for example from stored
			// flags, the scene object "橋2" is hidden when found.
			if (!this.brigdgecheck) {
				if (0 != this.vtEvent[3]) {
					GameObject tObj = GameObject.Find("橋2");
					if (null != tObj) {
						
						tObj.SetActive(false);
					}
				}
				
				this.brigdgecheck = true;
			}
			for (Int32 i = 0; i < 20; i++) {
				if (0 == this.vtEvent[i]) {
					if (i == 1) {
						if (this.m_tStage.IsEventNormal()) {
							// Index 1 fires once three or more non-child allies stand at x 8 to
							// 14, y 14 to 20.
							if (3 <= System.Linq.Enumerable.Count(GameStartScript.GD.AllMikataPeople, (PersonScript p) => {
								return !p.PersonData.IsChild && p.MasData.m_x >= 8 && p.MasData.m_x <= 14 && p.MasData.m_y >= 14 && !(p.MasData.m_y > 20);
							})) {
								
								return i;
							}
						}
					} else if (i == 2) {
						if (this.m_tStage.IsEventNormal()) {
							if (System.Linq.Enumerable.Any(GameStartScript.GD.AllMikataPeople, (PersonScript p) => {
								return !p.PersonData.IsChild && p.MasData.m_x >= 13 && p.MasData.m_x <= 19 && !(p.MasData.m_y > 21);
							})) {
								// Index 2 marks eight squares "進入不可" through AddChangeMas when a
								// non-child ally reaches x 13 to 19 with y up to 21, and stamps
								// the turn in slot 29.
								List<Mas> tMasList = new List<Mas>() { new Mas(15, 13, "進入不可"), new Mas(16, 13, "進入不可"), new Mas(17, 13, "進入不可"), new Mas(15, 14, "進入不可"), new Mas(16, 14, "進入不可"), new Mas(17, 14, "進入不可"), new Mas(18, 14, "進入不可"), new Mas(18, 13, "進入不可") };
								tMasList.ForEach((Mas mas) => {
									StageScript.MapData.AddChangeMas(mas);
									return;
								});
								this.vtEvent[29] = iTurnNum;
								
								return i;
							}
						}
					} else if (i == 3) {
						// Index 3 turns the same eight squares back to "平地" five turns after the
						// stamp if the named unit lives; index 4 does the same after eight turns
						// if it is down and event 3 is 0.
						if (0 != this.vtEvent[2] && this.vtEvent[29] + 5 <= iTurnNum && EventWinLose.IsAlive("幽香")) {
							List<Mas> tMasList = new List<Mas>() { new Mas(15, 13, "平地"), new Mas(16, 13, "平地"), new Mas(17, 13, "平地"), new Mas(15, 14, "平地"), new Mas(16, 14, "平地"), new Mas(17, 14, "平地"), new Mas(18, 14, "平地"), new Mas(18, 13, "平地") };
							tMasList.ForEach((Mas mas) => {
								StageScript.MapData.AddChangeMas(mas);
								return;
							});
							
							return i;
						}
					} else if (i == 4) {
						if (0 != this.vtEvent[2] && this.vtEvent[29] + 8 <= iTurnNum && !EventWinLose.IsAlive("幽香") && 0 == this.vtEvent[3]) {
							List<Mas> tMasList = new List<Mas>() { new Mas(15, 13, "平地"), new Mas(16, 13, "平地"), new Mas(17, 13, "平地"), new Mas(15, 14, "平地"), new Mas(16, 14, "平地"), new Mas(17, 14, "平地"), new Mas(18, 14, "平地"), new Mas(18, 13, "平地") };
							tMasList.ForEach((Mas mas) => {
								StageScript.MapData.AddChangeMas(mas);
								return;
							});
							
							return i;
						}
					} else if (i == 5) {
						// Index 5 fires when the named unit reaches x 18 or more while event 7 is
						// 0, stamping the turn in slot 28; index 6 fires three turns later.
						if (this.m_tStage.IsEventNormal() && 0 == this.vtEvent[7]) {
							PersonScript tPersonData = GameStartScript.GD.GetPersonData("チルノ");
							if (null != tPersonData && tPersonData.MasData.m_x >= 18) {
								
								this.vtEvent[28] = iTurnNum;
								
								return i;
							}
						}
					} else if (i == 6) {
						if (this.m_tStage.IsEventNormal() && 0 != this.vtEvent[5] && this.vtEvent[28] + 3 <= iTurnNum) {
							
							return i;
						}
					} else if (i == 7) {
						if (this.m_tStage.IsEventNormal()) {
							if (System.Linq.Enumerable.Any(GameStartScript.GD.AllMikataPeople, (PersonScript p) => {
								return p.MasData.m_x >= 20 && p.MasData.m_x <= 28 && p.MasData.m_y >= 10 && !(p.MasData.m_y > 28);
							})) {
								
								return i;
							}
						}
					} else if (i == 8) {
						if (this.m_tStage.IsEventNormal()) {
							if (3 <= System.Linq.Enumerable.Count(GameStartScript.GD.AllMikataPeople, (PersonScript p) => {
								return !p.PersonData.IsChild && p.MasData.m_x >= 18 && p.MasData.m_x <= 24 && p.MasData.m_y >= 1 && !(p.MasData.m_y > 9);
							})) {
								
								return i;
							}
						}
					} else if (i == 9) {
						if (this.m_tStage.IsEventNormal()) {
							if (3 <= System.Linq.Enumerable.Count(GameStartScript.GD.AllMikataPeople, (PersonScript p) => {
								return !p.PersonData.IsChild && p.MasData.m_x >= 25 && p.MasData.m_x <= 29 && p.MasData.m_y >= 11 && !(p.MasData.m_y > 17);
							})) {
								
								return i;
							}
						}
					} else if (i == 10) {
						if (EventWinLose.IsAttackState()) {
							if ((EventWinLose.IsAttackPerson("チルノ", true) && EventWinLose.IsAttackPerson("大妖精", true) && EventWinLose.IsAttackPerson("文", true) && EventWinLose.IsAttackPerson("IDBH", true)) || (EventWinLose.IsAttackPerson("チルノ", true) && EventWinLose.IsAttackPerson("大妖精", true) && EventWinLose.IsAttackPerson("IDBA", true) && EventWinLose.IsAttackPerson("はたて", true))) {
								
								return i;
							}
						}
					} else if (i == 18) {
						// Indices 17 and 18 apply within three turns of that stamp, during an
						// attack in which the named unit is confused with a strong status change;
						// they differ in which partner is in the fight.
						if (0 != this.vtEvent[5] && this.vtEvent[28] + 3 >= iTurnNum && EventWinLose.IsAttackState()) {
							PersonScript tPersonData = GameStartScript.GD.GetPersonData("チルノ");
							if (null != tPersonData && tPersonData.PersonData.IsKonran && tPersonData.PersonData.IsJoutaiHenka_Strong() && EventWinLose.IsAttackPerson("チルノ", false) && EventWinLose.IsAttackPerson("大妖精", true)) {
								
								return i;
							}
						}
					} else if (i == 17) {
						if (0 != this.vtEvent[5] && this.vtEvent[28] + 3 >= iTurnNum && EventWinLose.IsAttackState()) {
							PersonScript tPersonData = GameStartScript.GD.GetPersonData("チルノ");
							if (null != tPersonData && tPersonData.PersonData.IsKonran && tPersonData.PersonData.IsJoutaiHenka_Strong() && EventWinLose.IsAttackPerson("チルノ", false) && EventWinLose.IsAttackPerson("幽香", true)) {
								
								return i;
							}
						}
					} else if (i == 19) {
						if (this.m_tStage.IsEventNormal() && 0 != this.vtEvent[3]) {
							// Once event 3 is set, index 19 rewrites six squares to "浅瀬" and two
							// to "平地", then resets movement for every live unit whose Idou reaches
							// at least the distance to the nearest changed square; it sets its own
							// flag and the bridge field, so it runs once.
							List<Mas> tMasList = new List<Mas>() { new Mas(15, 13, "浅瀬"), new Mas(16, 13, "浅瀬"), new Mas(17, 13, "浅瀬"), new Mas(15, 14, "浅瀬"), new Mas(16, 14, "浅瀬"), new Mas(17, 14, "浅瀬"), new Mas(18, 14, "平地"), new Mas(18, 13, "平地") };
							tMasList.ForEach((Mas mas) => {
								StageScript.MapData.AddChangeMas(mas);
								return;
							});
							GameStartScript.GD.AllPeopleLive(false).ForEach((PersonScript p) => {
								if (p.PersonData.Idou >= System.Linq.Enumerable.Min(tMasList, (Mas mas) => {
									return CommonFunctions.GetKyori(p.MasData, mas);
								})) {
									p.ResetMovableMas();
								}
								return;
							});
							
							this.brigdgecheck = true;
							
							this.vtEvent[19] = 1;
						}
					}
				}
			}
			return this.DeadAndAttackTalkFlg();
		}
		
		protected Int32 GetEventStage5_Chirno() {
			Int32 iTurnNum = this.m_tStage.GetStageData().m_dwTurnNum;
			// This scan includes index 30 (<= 30). Most indices form a timed chain: each stamps
			// the current turn into a slot from 85 to 94 and the next waits a set number of turns
			// past that stamp.
			for (Int32 i = 0; i <= 30; i++) {
				if (0 == this.vtEvent[i]) {
					if (i == 1) {
						if (this.m_tStage.IsEventNormal()) {
							return i;
						}
					} else if (i == 2) {
						if (this.m_tStage.IsEventNormal() && 3 <= iTurnNum) {
							return i;
						}
					} else if (i == 3) {
						if (this.m_tStage.IsEventNormal()) {
							if (System.Linq.Enumerable.Any(GameStartScript.GD.AllMikataPeople, (PersonScript p) => {
								// Index 3 fires when any ally stands at x up to 5 with y of 4 or
								// more, stamping slot 85; index 4 follows one turn later and index
								// 5 three turns later if flag 26 is set.
								return 5 >= p.MasData.m_x && !(4 > p.MasData.m_y);
							})) {
								
								this.vtEvent[85] = iTurnNum;
								
								return 3;
							}
						}
					} else if (i == 4) {
						if (this.m_tStage.IsEventNormal() && 0 != this.vtEvent[3] && iTurnNum >= this.vtEvent[85] + 1) {
							
							this.vtEvent[90] = iTurnNum;
							
							return i;
						}
					} else if (i == 5) {
						if (this.m_tStage.IsEventNormal() && 0 != this.vtEvent[3] && iTurnNum >= this.vtEvent[85] + 3 && 0 != this.vtEvent[26]) {
							
							this.vtEvent[87] = iTurnNum;
							
							return i;
						}
					} else if (i == 6) {
						if (this.m_tStage.IsEventNormal() && 0 != this.vtEvent[5] && iTurnNum >= this.vtEvent[87] + 1) {
							
							this.vtEvent[88] = iTurnNum;
							
							return i;
						}
					} else if (i == 7) {
						if (this.m_tStage.IsEventNormal() && 0 != this.vtEvent[6] && iTurnNum >= this.vtEvent[88] + 2) {
							if (System.Linq.Enumerable.Any(GameStartScript.GD.AllMikataPeople, (PersonScript p) => {
								return 11 >= p.MasData.m_x && !(20 > p.MasData.m_y);
							})) {
								
								this.vtEvent[89] = iTurnNum;
								
								return i;
							}
						}
					} else if (i == 8) {
						if (this.m_tStage.IsEventNormal() && 0 != this.vtEvent[7] && iTurnNum >= this.vtEvent[89] + 1 && 0 == this.vtEvent[14]) {
							
							this.vtEvent[91] = iTurnNum;
							
							return i;
						}
					} else if (i == 9) {
						// Indices 9, 25 and 27 store the turn number itself as their flag, so the
						// flag turns nonzero and doubles as a stamp. Example: the named unit falls
						// on turn 6, so slot 9 holds 6 and index 10 may fire from turn 7.
						if (0 != this.vtEvent[2] && EventWinLose.IsAttackState() && !EventWinLose.IsAlive("芳香")) {
							
							this.vtEvent[9] = iTurnNum;
						}
					} else if (i == 10) {
						if (this.m_tStage.IsEventNormal() && 0 != this.vtEvent[9] && iTurnNum >= this.vtEvent[9] + 1) {
							
							return i;
						}
					} else if (i == 11) {
						// Indices 11 and 12 need event 4 at least a turn old and a nonzero stamp
						// in slot 25 or 27 that is at most one turn ahead of the current turn.
						if (this.m_tStage.IsEventNormal() && iTurnNum >= this.vtEvent[90] + 1 && 0 != this.vtEvent[4] && iTurnNum + 1 >= this.vtEvent[25] && 0 != this.vtEvent[25]) {
							
							return i;
						}
					} else if (i == 12) {
						if (this.m_tStage.IsEventNormal() && iTurnNum >= this.vtEvent[90] + 1 && 0 != this.vtEvent[4] && iTurnNum + 1 >= this.vtEvent[27] && 0 != this.vtEvent[27]) {
							
							return i;
						}
					} else if (i == 13) {
						if (this.m_tStage.IsEventNormal() && 0 != this.vtEvent[8] && iTurnNum >= this.vtEvent[91] + 1 && 0 != this.vtEvent[12]) {
							
							return i;
						}
					} else if (i == 14) {
						// Index 14 fires when the two named units are within distance 3, stamping
						// slot 92; 15 and 16 follow one turn apart.
						if (this.m_tStage.IsEventNormal() && EventWinLose.IsAlive("幽香") && EventWinLose.IsAlive("青娥") && 3 >= CommonFunctions.GetKyori(GameStartScript.GD.GetPersonData("幽香"), GameStartScript.GD.GetPersonData("青娥"))) {
							
							this.vtEvent[92] = iTurnNum;
							
							return i;
						}
					} else if (i == 15) {
						if (this.m_tStage.IsEventNormal() && 0 != this.vtEvent[92] && iTurnNum >= this.vtEvent[92] + 1) {
							
							this.vtEvent[93] = iTurnNum;
							
							return i;
						}
					} else if (i == 16) {
						if (this.m_tStage.IsEventNormal() && 0 != this.vtEvent[93] && iTurnNum >= this.vtEvent[93] + 1) {
							
							return i;
						}
					} else if (i == 17) {
						// Index 17 fires 20 turns after the slot 89 stamp; indices 18 and 19 in
						// the enemy phase after events 3 and 7, and index 20 seven turns after the
						// slot 94 stamp.
						if (this.m_tStage.IsEventNormal() && 0 != this.vtEvent[89] && iTurnNum >= this.vtEvent[89] + 20) {
							
							return i;
						}
					} else if (i == 18) {
						if (this.m_tStage.IsEventNormal() && 0 != this.vtEvent[3] && 0 == this.m_tStage.GetStageData().m_isPlayerTurn) {
							
							return i;
						}
					} else if (i == 19) {
						if (this.m_tStage.IsEventNormal() && 0 != this.vtEvent[7] && 0 == this.m_tStage.GetStageData().m_isPlayerTurn) {
							
							this.vtEvent[94] = iTurnNum;
							
							return i;
						}
					} else if (i == 20) {
						if (this.m_tStage.IsEventNormal() && 0 != this.vtEvent[19] && iTurnNum >= this.vtEvent[94] + 7 && 0 == this.m_tStage.GetStageData().m_isPlayerTurn) {
							
							return i;
						}
					} else if (i == 21) {
						if (this.m_tStage.IsEventNormal()) {
							PersonScript tPersonData = GameStartScript.GD.GetPersonData("チルノ");
							PersonScript tPersonData2 = GameStartScript.GD.GetPersonData("天子");
							if (null != tPersonData && null != tPersonData2 && 3 >= CommonFunctions.GetKyori(tPersonData, tPersonData2)) {
								
								return i;
							}
						}
					} else if (i == 27) {
						if (0 != this.vtEvent[11] && EventWinLose.IsAttackState() && !EventWinLose.IsAlive("芳香")) {
							
							this.vtEvent[27] = iTurnNum;
						}
					} else if (i == 25) {
						if (0 != this.vtEvent[10] && EventWinLose.IsAttackState() && !EventWinLose.IsAlive("芳香")) {
							
							this.vtEvent[25] = iTurnNum;
						}
					} else if (i == 26) {
						// Index 26 sets its flag without returning when group "G1E" is in an
						// attack; index 5 needs it.
						if (EventWinLose.IsAttackState() && EventWinLose.IsAttackPersonByGroupID("G1E")) {
							
							this.vtEvent[26] = 1;
						}
					}
				}
			}
			return this.DeadAndAttackTalkFlg();
		}
		
		protected Int32 GetEventStage6_Chirno() {
			Int32 iTurnNum = this.m_tStage.GetStageData().m_dwTurnNum;
			for (Int32 i = 0; i < 30; i++) {
				// Indices below 24 need the event-normal state; 24 and above are tested in any
				// state, so the attack check of index 24 works mid-fight.
				if (this.m_tStage.IsEventNormal() || i >= 24) {
					if (0 == this.vtEvent[i]) {
						if (i == 1) {
							// Indices 1 to 17 and 22 fire on exact turns. Two indices can share a
							// turn, such as 4 and 12 on turn 18; the lower one is returned first
							// and the other on a later call while that turn lasts.
							if (24 == iTurnNum) {
								
								return i;
							}
						} else if (i == 2) {
							if (3 == iTurnNum) {
								
								return i;
							}
						} else if (i == 3) {
							if (14 == iTurnNum) {
								
								return i;
							}
						} else if (i == 4) {
							if (18 == iTurnNum) {
								
								return i;
							}
						} else if (i == 5) {
							if (22 == iTurnNum) {
								
								return i;
							}
						} else if (i == 6) {
							if (7 == iTurnNum) {
								
								return i;
							}
						} else if (i == 7) {
							if (12 == iTurnNum) {
								
								return i;
							}
						} else if (i == 8) {
							if (20 == iTurnNum) {
								
								return i;
							}
						} else if (i == 9) {
							if (5 == iTurnNum) {
								
								return i;
							}
						} else if (i == 10) {
							if (16 == iTurnNum) {
								
								return i;
							}
						} else if (i == 11) {
							if (8 == iTurnNum) {
								
								return i;
							}
						} else if (i == 12) {
							if (18 == iTurnNum) {
								
								return i;
							}
						} else if (i == 13) {
							if (13 == iTurnNum) {
								
								return i;
							}
						} else if (i == 14) {
							if (4 == iTurnNum) {
								
								return i;
							}
						} else if (i == 15) {
							if (9 == iTurnNum) {
								
								return i;
							}
						} else if (i == 16) {
							if (12 == iTurnNum) {
								
								return i;
							}
						} else if (i == 17) {
							if (15 == iTurnNum) {
								
								return i;
							}
						} else if (i == 22) {
							if (10 == iTurnNum) {
								
								return i;
							}
						} else if (i == 23) {
							// Index 23 follows flag 24, set further down when one named unit falls
							// in a fight with the other.
							if (this.m_tStage.IsEventNormal() && 0 != this.vtEvent[24]) {
								
								return i;
							}
						} else if (i == 24) {
							if (EventWinLose.IsAttackState() && EventWinLose.IsAttackPerson("アリス", false) && EventWinLose.IsAttackPerson("幽香", false) && !EventWinLose.IsAlive("アリス")) {
								
								this.vtEvent[24] = 1;
							}
						} else if (i == 18) {
							// Indices 18 to 21 fire when the unit with ID "IDN03" to "IDN06"
							// stands at x 25 to 28, y 12 to 17.
							PersonScript tPersonData = GameStartScript.GD.GetPersonData("IDN03");
							if (null != tPersonData && tPersonData.MasData.m_x >= 25 && tPersonData.MasData.m_x <= 28 && tPersonData.MasData.m_y >= 12 && tPersonData.MasData.m_y <= 17) {
								
								return i;
							}
						} else if (i == 19) {
							PersonScript tPersonData = GameStartScript.GD.GetPersonData("IDN04");
							if (null != tPersonData && tPersonData.MasData.m_x >= 25 && tPersonData.MasData.m_x <= 28 && tPersonData.MasData.m_y >= 12 && tPersonData.MasData.m_y <= 17) {
								
								return i;
							}
						} else if (i == 20) {
							PersonScript tPersonData = GameStartScript.GD.GetPersonData("IDN05");
							if (null != tPersonData && tPersonData.MasData.m_x >= 25 && tPersonData.MasData.m_x <= 28 && tPersonData.MasData.m_y >= 12 && tPersonData.MasData.m_y <= 17) {
								
								return i;
							}
						} else if (i == 21) {
							PersonScript tPersonData = GameStartScript.GD.GetPersonData("IDN06");
							if (null != tPersonData && tPersonData.MasData.m_x >= 25 && tPersonData.MasData.m_x <= 28 && tPersonData.MasData.m_y >= 12 && tPersonData.MasData.m_y <= 17) {
								
								return i;
							}
						}
					}
				}
			}
			return this.DeadAndAttackTalkFlg();
		}
		
		protected Int32 GetEventStage6_5_Chirno() {
			Int32 iTurnNum = this.m_tStage.GetStageData().m_dwTurnNum;
			for (Int32 i = 0; i < 30; i++) {
				if (0 == this.vtEvent[i]) {
					if (i == 1) {
						// Indices 1 to 9 form a timed chain: index 1 fires from turn 3 and stamps
						// slot 81, and each later index waits for the one before and fires 1, 1,
						// 1, 1, 3, 4, 5 and 6 turns after its stamp. Example: a stamp of 3 lets
						// index 2 fire from turn 4.
						if (this.m_tStage.IsEventNormal() && iTurnNum >= 3) {
							
							this.vtEvent[81] = iTurnNum;
							
							return i;
						}
					} else if (i == 2) {
						if (0 != this.vtEvent[1] && this.m_tStage.IsEventNormal() && iTurnNum >= this.vtEvent[81] + 1) {
							
							this.vtEvent[82] = iTurnNum;
							
							return i;
						}
					} else if (i == 3) {
						if (0 != this.vtEvent[2] && this.m_tStage.IsEventNormal() && iTurnNum >= this.vtEvent[82] + 1) {
							
							this.vtEvent[83] = iTurnNum;
							
							return i;
						}
					} else if (i == 4) {
						if (0 != this.vtEvent[3] && this.m_tStage.IsEventNormal() && iTurnNum >= this.vtEvent[83] + 1) {
							
							this.vtEvent[84] = iTurnNum;
							
							return i;
						}
					} else if (i == 5) {
						if (0 != this.vtEvent[4] && this.m_tStage.IsEventNormal() && iTurnNum >= this.vtEvent[84] + 1) {
							
							this.vtEvent[85] = iTurnNum;
							
							return i;
						}
					} else if (i == 6) {
						if (0 != this.vtEvent[5] && this.m_tStage.IsEventNormal() && iTurnNum >= this.vtEvent[85] + 3) {
							
							this.vtEvent[86] = iTurnNum;
							
							return i;
						}
					} else if (i == 7) {
						if (0 != this.vtEvent[6] && this.m_tStage.IsEventNormal() && iTurnNum >= this.vtEvent[86] + 4) {
							
							this.vtEvent[87] = iTurnNum;
							
							return i;
						}
					} else if (i == 8) {
						if (0 != this.vtEvent[7] && this.m_tStage.IsEventNormal() && iTurnNum >= this.vtEvent[87] + 5) {
							
							this.vtEvent[88] = iTurnNum;
							
							return i;
						}
					} else if (i == 9) {
						if (0 != this.vtEvent[8] && this.m_tStage.IsEventNormal() && iTurnNum >= this.vtEvent[88] + 6) {
							
							this.vtEvent[89] = iTurnNum;
							
							return i;
						}
					} else if (i == 10) {
						if (this.m_tStage.IsEventNormal()) {
							// Indices 10, 11 and 12 fire when any enemy with one of the listed
							// short names is within distance 6 of any ally.
							List<String> pplName = new List<String>() { "サニー", "ルナ", "スター" };
							List<PersonScript> pplTeki = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(GameStartScript.GD.AllTekiPeople(false), (PersonScript p) => {
								return pplName.Contains(p.ShortName);
							}));
							if (System.Linq.Enumerable.Any(pplTeki, (PersonScript p) => {
								return System.Linq.Enumerable.Any(GameStartScript.GD.AllMikataPeople, (PersonScript p2) => {
									return 6 >= CommonFunctions.GetKyori(p, p2);
								});
							})) {
								
								return i;
							}
						}
					} else if (i == 11) {
						if (this.m_tStage.IsEventNormal()) {
							List<String> pplName = new List<String>() { "パルスィ" };
							List<PersonScript> pplTeki = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(GameStartScript.GD.AllTekiPeople(false), (PersonScript p) => {
								return pplName.Contains(p.ShortName);
							}));
							if (System.Linq.Enumerable.Any(pplTeki, (PersonScript p) => {
								return System.Linq.Enumerable.Any(GameStartScript.GD.AllMikataPeople, (PersonScript p2) => {
									return 6 >= CommonFunctions.GetKyori(p, p2);
								});
							})) {
								
								return i;
							}
						}
					} else if (i == 12) {
						if (this.m_tStage.IsEventNormal()) {
							List<String> pplName = new List<String>() { "ヤマメ" };
							List<PersonScript> pplTeki = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(GameStartScript.GD.AllTekiPeople(false), (PersonScript p) => {
								return pplName.Contains(p.ShortName);
							}));
							if (System.Linq.Enumerable.Any(pplTeki, (PersonScript p) => {
								return System.Linq.Enumerable.Any(GameStartScript.GD.AllMikataPeople, (PersonScript p2) => {
									return 6 >= CommonFunctions.GetKyori(p, p2);
								});
							})) {
								
								return i;
							}
						}
					} else if (i == 19) {
						// Indices 19 and 20 exclude each other and follow the outcome flags 29 and
						// 27 that index 28 writes.
						if (this.m_tStage.IsEventNormal() && 1 == this.vtEvent[29] && 0 == this.vtEvent[20]) {
							
							return i;
						}
					} else if (i == 20) {
						if (this.m_tStage.IsEventNormal() && 1 == this.vtEvent[27] && 0 == this.vtEvent[19]) {
							
							return i;
						}
					} else if (i == 28) {
						
						// Index 28 runs once when the named unit falls in a fight after event 34:
						// if event 33 is set and the first named unit fought it without the third,
						// flag 27 is set, otherwise flag 29; flag 28 is set either way.
						if (0 != this.vtEvent[34] && 0 == this.vtEvent[20] && 0 == this.vtEvent[19] && EventWinLose.IsAttackState() && EventWinLose.IsAttackPerson("大妖精2", false) && !EventWinLose.IsAlive("大妖精2")) {
							if (0 != this.vtEvent[33] && EventWinLose.IsAttackPerson("チルノ", false) && !EventWinLose.IsAttackPerson("レティ", true)) {
								
								this.vtEvent[27] = 1;
							} else {
								
								this.vtEvent[29] = 1;
							}
							
							this.vtEvent[28] = 1;
						}
					}
				}
			}
			return this.DeadAndAttackTalkFlg();
		}
		
		protected Int32 GetEventStage7_Chirno() {
			Int32 iTurnNum = this.m_tStage.GetStageData().m_dwTurnNum;
			for (Int32 i = 0; i < 30; i++) {
				if (0 == this.vtEvent[i]) {
					if (i == 1) {
						if (this.m_tStage.IsEventNormal()) {
							// Index 1 fires in the enemy phase or once any ally reaches y of 10 or
							// more; index 2 only in the enemy phase of turn 2, stamping slot 29.
							if (0 == this.m_tStage.GetStageData().m_isPlayerTurn || System.Linq.Enumerable.Any(GameStartScript.GD.AllMikataPeople, (PersonScript p) => {
								return p.MasData.m_y >= 10;
							})) {
								
								return i;
							}
						}
					} else if (i == 2) {
						if (this.m_tStage.IsEventNormal() && 0 == this.m_tStage.GetStageData().m_isPlayerTurn & 2 == iTurnNum) {
							
							this.vtEvent[29] = iTurnNum;
							
							return i;
						}
					} else if (3 <= i && i <= 23) {
						// Indices 3 to 23 form a chain: each needs the previous flag nonzero and
						// the enemy phase, then fires two turns after the last stamp or once no
						// enemy with IsMikata2 other than 1 is above row 14, restamping slot 29.
						// Example: a stamp of 2 lets index 3 fire on turn 4.
						if (0 != this.vtEvent[i - 1] && this.m_tStage.IsEventNormal() && 0 == this.m_tStage.GetStageData().m_isPlayerTurn) {
							if (this.vtEvent[29] + 2 <= iTurnNum || !System.Linq.Enumerable.Any(GameStartScript.GD.AllTekiPeople(false), (PersonScript p) => {
								return 1 != p.PersonData.IsMikata2 && 14 > p.MasData.m_y;
							})) {
								
								this.vtEvent[29] = iTurnNum;
								
								return i;
							}
						}
					} else if (i == 24) {
						// Index 24 closes the chain: after event 23, it fires once no such enemy
						// is left above row 14.
						if (0 != this.vtEvent[23]) {
							if (!System.Linq.Enumerable.Any(GameStartScript.GD.AllTekiPeople(false), (PersonScript p) => {
								return 1 != p.PersonData.IsMikata2 && 14 > p.MasData.m_y;
							})) {
								
								return i;
							}
						}
					}
				}
			}
			return this.DeadAndAttackTalkFlg();
		}
		
		protected void SetMahoujinSizeColor() {
		}
	}
}
