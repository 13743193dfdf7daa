/*
 * Drives a stage frame by frame. Update steps a state machine over m_eStageState through the start
 * script, preparation, second start script, event scripts, normal play, clear script, game clear
 * or staff roll, and game over. OnGUI draws whichever message, preparation or game-over object
 * belongs to that same state. Stage logic waits until the LoadLevelData coroutine has filled the
 * static level-data dictionary and set m_isLoadLevelData. On clear, records are saved and the next
 * scene name is built from the stage number plus a step chosen by GetNextStagePlus or
 * GetNextStagePlus_Chirno. The remaining helpers handle cursor input and find people relative to
 * the selected person.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using AssemblyCSharp;

public partial class StageScript : MonoBehaviour {

	//////////////////////////////////////：ロード：/////////////////////////////////////
	void SetLevelData(string sName){
		// When G_dwGameTitle is 0, the file suffix comes from setting1.Nanido: 0 gives "N" and 1
		// or more gives "H" plus the number, so Nanido 2 loads sName+"H2" and a negative value
		// gives plain "H". Any other title always loads the "N" file.
		if(Global.G_dwGameTitle == 0){
			string nanido = (GameStartScript.GD.setting1.Nanido==0)?"N":"H";
			if(nanido=="H"){
				nanido = (GameStartScript.GD.setting1.Nanido >= 1)?"H"+GameStartScript.GD.setting1.Nanido:"H";	//	【難度仕様追加】
			}
			DataContent data = new DataContent(CommonFunctions.GetGameDataPath("data")+"/"+sName+nanido);
			data.LoadData();
			// Dictionary.Add throws if sName is already a key, so each name may be loaded only
			// once.
			m_DicLevelData.Add(sName,data);
		}else{
			DataContent data = new DataContent(CommonFunctions.GetGameDataPath("data")+"/"+sName+"N");
			data.LoadData();
			m_DicLevelData.Add(sName,data);
		}
	}

	/// <summary>
	/// Loads one file per frame so the NowLoading object stays visible while the work is spread
	/// out.
	/// </summary>
	IEnumerator LoadLevelData(){			//	コルーチン
		// GetDataContentForLevel is static and reads this field, so the dictionary is static. Once
		// it exists, loading is skipped and the flag is set straight away.
		if(m_DicLevelData == null){
			GameStartScript.SetActiveObject(GameStartScript.GetGameObject("NowLoading").transform, true);
			m_DicLevelData = new Dictionary<string, DataContent>();
			List<string> vtList = new List<string>();
			// Row 0 is skipped. Column 0 holds the name, and only rows whose column 2 trims to "○"
			// are loaded.
			for(int cnt = 1; cnt<GameStartScript.GD.PersonInitData.MaxRow; cnt++){
				string sName = GameStartScript.GD.PersonInitData.GetData(cnt, 0).Trim();
				if(!string.IsNullOrEmpty(sName) && GameStartScript.GD.PersonInitData.GetData(cnt, 2).Trim() == "○")
					vtList.Add(sName);
			}
			for(int cnt=0;cnt<vtList.Count;cnt++){
				SetLevelData(vtList[cnt]);
				yield return 1;
			}
		}
		yield return 0;
		// Update's stage logic is gated on this flag, and LoadSpecialForStage runs only after
		// every listed file is loaded.
		m_isLoadLevelData = true;
		GameStartScript.SetActiveObject(GameStartScript.GetGameObject("NowLoading").transform, false);
		LoadSpecialForStage();
	}

	/// <summary>
	/// Returns null for an unknown name instead of throwing. It needs LoadLevelData to have created
	/// the dictionary first.
	/// </summary>
	public static DataContent GetDataContentForLevel(string sName){
		if(m_DicLevelData.ContainsKey(sName))
			return m_DicLevelData[sName];
		else
			return null;
	}
	//////////////////////////////////////：ロード：/////////////////////////////////////
	
	public static bool IsCursorMove{
		get{
			// True in E_NORMAL, E_PERSONSELECTED and the listed choice states. Any other state,
			// such as E_PERSONMOVE or E_TURNEND, gives false.
			return m_eNormalState == E_NormalState.E_NORMAL ||
				   m_eNormalState == E_NormalState.E_PERSONSELECTED ||
				   m_eNormalState == E_NormalState.E_ATTACKCHOICE ||
				   m_eNormalState == E_NormalState.E_TALKCHOICE ||
				   m_eNormalState == E_NormalState.E_SAIDOUCOICE ||
				   m_eNormalState == E_NormalState.E_CHIRYOUCHOICE ||
				   m_eNormalState == E_NormalState.E_PERSONEXCHANGECHOICE ||
				   m_eNormalState == E_NormalState.E_DOUBLECHOICE ||
				   m_eNormalState == E_NormalState.E_TRIPLECHOICE ||
				   m_eNormalState == E_NormalState.E_ITEMCHANGEPERONCHOICE ||
				   m_eNormalState == E_NormalState.E_OROSUCHOICE;
		}
	}

	public bool IsEventNormal(){
		return ENormalState == E_NormalState.E_NORMAL && IsTekiNormal();
	}

	protected bool IsTekiNormal(){
		// Each of the two AIs counts as idle if it has not been created, has no selected action,
		// or has ended.
		return (m_tCpu == null || m_tCpu.SelectedAction == null || m_tCpu.IsEnd)
				&& (m_tNPC == null || m_tNPC.SelectedAction == null || m_tNPC.IsEnd);
	}

	void OnGUI() {
		// Runs on every GUI pass, before the debug overlay and any state drawing.
		NGUI2D.UpdateDrawOffForFrame();
		if( Global.G_dwDebug > 0 ){
			int oldFontSIze = GUI.skin.label.fontSize;
			GUI.skin.label.fontSize = 14;
			GUI.Label(new Rect(0,0,200,20),GameStartScript.GD.EStatus.ToString());
			GUI.Label(new Rect(0,20,200,20),m_eStageState.ToString());
			GUI.Label(new Rect(0,40,200,20),m_eNormalState.ToString());
			debugEffect.DrawDebug();
			GUI.skin.label.fontSize = oldFontSIze;
			if(m_eStageState != E_StageState.E_JUNBI){
				sDebugEvent = GUI.TextArea(new Rect(100,Screen.height-30,200,20),sDebugEvent);
				if(GUI.Button(new Rect(0,Screen.height-30,90,20),"イベント")){
					// Existence is checked on the DebugDataPath-prefixed ".txt" path, but
					// MessageDisp gets the path without that prefix or extension.
					string targetPath = Global.DebugDataPath + CommonFunctions.GetGameDataPath("data_stages/stage")
									  + DwStageNum+ "/" + sDebugEvent + ".txt";
					if(File.Exists(targetPath)){
						m_tMessage = new MessageDisp(CommonFunctions.GetGameDataPath("data_stages/stage")
											+ DwStageNum+ "/" + sDebugEvent,true);
						// In E_EVENTSCRIPT, Update runs this message and returns to E_NORMAL when
						// it ends.
						m_eStageState = E_StageState.E_EVENTSCRIPT;
					}
				}
			}
		}
		// The custom skin is set only after the debug labels, so those labels keep the previous
		// skin and font size.
		GUI.skin = GameStartScript.StaticGameScript.CustomGuiSKin;
		// Drawing follows Update's states. E_WAIT and E_STARTSCRIPT2 draw nothing here.
		switch(m_eStageState){
			case E_StageState.E_NORMAL:	NormalDraw();break;		
			case E_StageState.E_STARTSCRIPT:		
			case E_StageState.E_EVENTSCRIPT:	
			case E_StageState.E_CLEARSCRIPT:	
									{
										if(m_tMessage != null){
											m_tMessage.Draw();
										}
									}break;
			case E_StageState.E_JUNBI:				if(m_tJunbi != null){m_tJunbi.Draw();}break;
			case E_StageState.E_GAMEOVER:			if(m_tGameover != null)m_tGameover.Draw();break;
			case E_StageState.E_GAMECLEAR:		
			case E_StageState.E_STAFFROLL:		{
													// Uses the same fade-out guard as Update, so an
													// ending or staff-roll message is hidden while it is
													// paused.
													if(GameStartScript.FadeInOutState != FadeInOut.E_FADE_OUT && m_tMessage != null){
														m_tMessage.Draw();
													}
												}break;
		}
	}

	void Update () {
		//********************** ストップウォッチ
		m_stageData.m_dwTime += Time.deltaTime;
		GameStartScript.GD.setting2.totalTime += Time.deltaTime;
		//********************** 面データ呼び出し
		if( m_screenUI.activeInHierarchy == true ) {
			m_screenUI.transform.Rotate(Vector3.forward);
			m_turnLetter.SetActive(true);
		} else {
			m_turnLetter.SetActive(false);
		}
		// Skill displays move every frame, whatever the stage state.
		m_vtSkillDisp.ForEach(skill => skill.Move());
		//********************** 面データ呼び出しが終了したら
		if(GameStartScript.GD.EStatus == E_Status.E_STAGE && m_isLoadLevelData){
			switch(m_eStageState){
				case E_StageState.E_WAIT:			break;
				case E_StageState.E_NORMAL:			NormalMove();break;
				case E_StageState.E_STARTSCRIPT:	
													{
														// Stage "17.5" saves nothing of its own: it sets
														// SaveSkip and loads scene "stage18".
														if(m_stageData.m_dwStage == "17.5"){
															Global.SaveSkip = true;
															Application.LoadLevel("stage18");		//***　飛ばす　***
														}
														// Created lazily from data_stages/stage{n}/Stage{n},
														// so the first frame in this state builds it.
														if(m_tMessage == null){
															m_tMessage = new MessageDisp(CommonFunctions.GetGameDataPath("data_stages/stage")
																							+m_stageData.m_dwStage
																							+"/Stage"+m_stageData.m_dwStage,true);
														}
														if(!m_tMessage.IsEnd){
															m_tMessage.Move();
														}else{
															// Preparation starts only after any fade out has
															// finished.
															if(GameStartScript.FadeInOutState != FadeInOut.E_FADE_OUT){
																m_tMessage = null;
																m_eStageState = E_StageState.E_JUNBI;
															}
														}
													}break;
				case E_StageState.E_JUNBI:			
													{
														if(m_tJunbi == null){
															m_tJunbi = new Junbi();
															// Chapter 1's preparation ends in the constructor: fade out here.
															if(m_tJunbi.IsEnd){
																GameStartScript.FadeInOutState = FadeInOut.E_FADE_OUT;
															}
														}
														// When Move ends the preparation, a fade out starts.
														// Later frames wait until the fade state leaves
														// E_FADE_OUT, then drop Junbi and queue the "_2"
														// script.
														if(!m_tJunbi.IsEnd){
															m_tJunbi.Move(this);
															if(m_tJunbi.IsEnd){
																GameStartScript.FadeInOutState = FadeInOut.E_FADE_OUT;
															}
														}else{
															if(GameStartScript.FadeInOutState != FadeInOut.E_FADE_OUT){
																NGUI2D.UpdateDrawOff();
																m_tJunbi = null;
																m_eStageState = E_StageState.E_STARTSCRIPT2;
																m_tMessage = new MessageDisp(CommonFunctions.GetGameDataPath("data_stages/stage")
																												+m_stageData.m_dwStage
																												+"/"+"Stage"+m_stageData.m_dwStage+"_2",true);
															}
														}
													}
													break;
				case E_StageState.E_STARTSCRIPT2:	{
														// The terrain is switched on once the fade out is
														// over. When the fade reaches E_FADE_IN, the "_2"
														// message runs as an event script.
														if(GameStartScript.FadeInOutState != FadeInOut.E_FADE_OUT){
															if(!terrainObj.transform.gameObject.activeSelf){
																ActiveTerrain(true);
															}
														}
														if(GameStartScript.FadeInOutState == FadeInOut.E_FADE_IN){
															m_eStageState = E_StageState.E_EVENTSCRIPT;
															// E_TURNEND stays as the normal state after the
															// script unless NextNormalState holds an entry.
															m_eNormalState = E_NormalState.E_TURNEND;
														}
													}break;
				case E_StageState.E_EVENTSCRIPT:	{
														// A null or finished message returns play to
														// E_NORMAL. NextNormalState works as a first-in
														// queue: only its first entry is taken, and if it is
														// empty m_eNormalState is left unchanged.
														if(m_tMessage == null || m_tMessage.IsEnd){
															m_tMessage = null;
															m_eStageState = E_StageState.E_NORMAL;
															if(NextNormalState.Count > 0){
																m_eNormalState = NextNormalState[0];
																NextNormalState.RemoveAt(0);
															}
															
														}else{
															m_tMessage.Move();		
														}
													}break;
				case E_StageState.E_CLEARSCRIPT:	{
														if(m_tMessage == null || m_tMessage.IsEnd){
															//  【クリア時のセーブ】
															if(GameStartScript.GD.setting2.VtClearTime.ContainsKey(m_stageData.m_dwStage)){
																GameStartScript.GD.setting2.VtClearTime.Remove(m_stageData.m_dwStage);
															}
															if(GameStartScript.GD.setting2.VtClearTurn.ContainsKey(m_stageData.m_dwStage)){
																GameStartScript.GD.setting2.VtClearTurn.Remove(m_stageData.m_dwStage);
															}
															GameStartScript.GD.setting2.VtClearTime.Add(m_stageData.m_dwStage,m_stageData.m_dwTime);
															GameStartScript.GD.setting2.VtClearTurn.Add(m_stageData.m_dwStage,m_stageData.m_dwTurnNum);
															m_tMessage = null;		
															var setdraw = GameStartScript.GD.AllPeopleLive(false);		//　バトル結果にいれたあとで死ぬように
															setdraw.ForEach(p => p.DrawOnOff(false));									//   いらないキャラクターはここで死に体！

															// The final stages are "21" for title 0, and "7" or
															// "6.5" for title 1. These set event flag 90 and
															// switch to the save status instead of loading a
															// scene.
															if(	(DwStageNum == "21"&&Global.G_dwGameTitle==0) ||
																((DwStageNum == "7"||DwStageNum == "6.5")&&Global.G_dwGameTitle==1)	){//  エピローグへ！
																GameStartScript.FadeInOutState = FadeInOut.E_FADE_OUT;
																if(Global.G_dwGameTitle==0){
																	// These vvtEvent lookups need the "21", "7" and
																	// "6.5" keys to exist.
																	GameStartScript.GD.setting2.vvtEvent["21"][90] = 1;
																}else if(Global.G_dwGameTitle==1){
																	GameStartScript.GD.setting2.vvtEvent["7"][90] = 1;
																	if(DwStageNum == "6.5"){
																		GameStartScript.GD.setting2.vvtEvent["6.5"][90] = 1;
																	}
																}
																m_stageData.m_sSubTitle = "クリアデータ";
																GameStartScript.GD.EStatus = E_Status.E_SAVE;
															}else{
																float plus = 1f;
																if(Global.G_dwGameTitle == 0){
																	plus = GetNextStagePlus();
																}else if(Global.G_dwGameTitle == 1){
																	plus = GetNextStagePlus_Chirno();
																}
																// InvariantCulture keeps '.' as the separator in any
																// locale. For example, "3" plus 0.5 gives "3.5",
																// which is kept, and "3.5" plus 0.5 gives "4.0",
																// whose trailing '0' is cut to "4".
																string nextStageNum_Str = (float.Parse(DwStageNum, System.Globalization.CultureInfo.InvariantCulture)+plus).ToString("F1", System.Globalization.CultureInfo.InvariantCulture);
																if(nextStageNum_Str[nextStageNum_Str.Length-1] == '0'){
																	nextStageNum_Str = nextStageNum_Str.Substring(0,nextStageNum_Str.IndexOf('.'));
																}
																if(Global.G_dwGameTitle == 0){
																	// Title 0 loads "Stage"+n and title 1 loads
																	// "T_Chirno_Stage"+n. Other titles load nothing
																	// here.
																	Application.LoadLevel("Stage"+nextStageNum_Str);
																}else if(Global.G_dwGameTitle == 1){
																	Application.LoadLevel("T_Chirno_Stage"+nextStageNum_Str);
																}
															}
														}else{
															m_tMessage.Move();		
														}
													}break;
					case E_StageState.E_GAMECLEAR:		
					case E_StageState.E_STAFFROLL:		
													{
														// Messages advance unless fading out, as they are
														// drawn. Ending the clear message swaps in the staff
														// roll and starts a fade out. The staff roll's own
														// script returns to the title.
														if(GameStartScript.FadeInOutState != FadeInOut.E_FADE_OUT){
															if(m_tMessage != null){
																m_tMessage.Move();
																if(m_tMessage.IsEnd){
																	if(m_eStageState == E_StageState.E_GAMECLEAR){
																		m_tMessage = null;
																		// The staff-roll message replaces the finished clear
																		// message. The fade out then pauses it until the
																		// fade ends.
																		m_tMessage = new MessageDisp(CommonFunctions.GetGameDataPath("data_stages")+"/Ending/スタッフ",true);
																		GameStartScript.FadeInOutState = FadeInOut.E_FADE_OUT;	
																		m_eStageState = E_StageState.E_STAFFROLL;
																	}
																}
															}
														}
													}break;
				case E_StageState.E_GAMEOVER:		
													{
														if(m_tGameover == null){
															m_tGameover = new DrawTitle(300,"げーむおーばー",45);
														}
														// The game resets as soon as the game-over title
														// reports that it has ended.
														m_tGameover.Move();
														if(m_tGameover.IsEnd){
															GameStartScript.StaticGameScript.ResetGame();	
														}
													}break;
			}
		}
	}
	
	//*************************************
	public void SetClearState(){
		// Update runs this message in E_GAMECLEAR and, when it ends, swaps in the staff roll.
		m_eStageState = E_StageState.E_GAMECLEAR;
		m_tMessage = new MessageDisp(CommonFunctions.GetGameDataPath("data_stages")+"/Ending/Ending_All",true);						// エンディング1へ行く！
	}

	public List<Engun> GetEngunListThisTurn(){
		// The list is created lazily so the filter never sees null. Only reinforcements whose
		// TurnNum equals the current turn are returned.
		if(m_stageData.m_vtEngunList == null) m_stageData.m_vtEngunList = new List<Engun>();
		return	m_stageData.m_vtEngunList.Where(en => en.TurnNum == GameStartScript.GStageScript.GetStageData().m_dwTurnNum).ToList();
	}

	float GetNextStagePlus_Chirno(){
		// For a stage with a decimal point, the step reaches the next whole number. "6.5" gives
		// num 5, so (10-5)/10 = 0.5, leading to 7.
		if(DwStageNum.IndexOf(".") != -1){
			string nXXXX = DwStageNum.Substring(DwStageNum.IndexOf(".")+1);
			int num = int.Parse(nXXXX);
			return ((10-num)/(10f));
		}else{
			switch(DwStageNum){
				// Stage "6" steps 0.5 to "6.5" when GetHanpatsudo() is 6 or more. Otherwise it
				// steps 1 to "7".
				case "6":if(CommonFunctions.GetHanpatsudo() >= 6){	//	まよいふっかつ
							return 0.50f;
						 }else{
							return 1f;
						 }
				default:return 1.00f;
			}
		}
	}

	//*************************************
	float GetNextStagePlus(){
		// Uses the same decimal rule as GetNextStagePlus_Chirno.
		if(DwStageNum.IndexOf(".") != -1){
			string nXXXX = DwStageNum.Substring(DwStageNum.IndexOf(".")+1);
			int num = int.Parse(nXXXX);
			return ((10-num)/(10f));
		}else{
			switch(DwStageNum){		//	「？？？ 」など勝手に増えないように
				// A 0.5 step leads to an x.5 stage. Stage 2 takes it when flag 5 is 0. Stage 3
				// takes it when flags 4, 5 and 6 are all nonzero. Stage 8 takes it when flags 3
				// and 4 are nonzero. Stage 11 takes it when flag 5 is nonzero. Any other case
				// steps 1.
				case "2":	if(GameStartScript.GD.setting2.vvtEvent[DwStageNum][5] == 0){	//　Evガイスト流星。ガイスト戦闘。
								return 0.50f;
							}
							break;
				case "3":	if(	(GameStartScript.GD.setting2.vvtEvent[DwStageNum][4]!=0)&&	//　Ev九条&サイガ登場。	
								(GameStartScript.GD.setting2.vvtEvent[DwStageNum][5]!=0)&&	//　Ev九条登場。	
								(GameStartScript.GD.setting2.vvtEvent[DwStageNum][6]!=0)){	//　Evライ撤退。キャロン死亡。
								return  0.5f;
							}
							break;
				case "8":	if((GameStartScript.GD.setting2.vvtEvent[DwStageNum][3]!=0)&&	//	EvＡユーリ撤退。	 	
							   (GameStartScript.GD.setting2.vvtEvent[DwStageNum][4]!=0)){	//　Ev特攻　勝利条件変更
								return  0.5f;
							}
							break;
				case "11":	if(GameStartScript.GD.setting2.vvtEvent[DwStageNum][5]!=0){		//	EvＥ　ガイスト死亡
								return  0.5f;
							}
							break;
			}
			return 1.00f;
			
		}
	}

	//****************************************
	void PersonMoveMove(){
		// Steps toward the target square each frame. On arrival it opens the person command and
		// clears all square lights.
		if(!m_pSelectedPerson.IsMoveToTarget ){
			m_pSelectedPerson.MoveToTargetMas();
		}else{
			m_eNormalState = E_NormalState.E_PERSONCOMMAND;
			DrawMassLight.ClearAllLights();
		}
	}

	//****************************************
	public void SakutekiReset(){
		m_isSakutekiMassLightOn = false;
	}

	public void TekiSakutekiReset(){
		m_isTekiSakutekiMass = false;
	}

	void NormalNormalMove(){
		// Input is read only while nobody is selected.
		if(m_pSelectedPerson == null){
			if(Global.G_dwDebug == 1)
				debugEffect.Draw3DEffect();
			if(InputKey.IsButton0Down){
				if(m_pCursorPerson != null){										//	人の上にいる。
					// A side-1 person who has already acted opens the field command. Anyone else
					// who has not acted, or is on another side, can be picked.
					if(m_pCursorPerson.PersonData.IsActionEnd == false || m_pCursorPerson.PersonData.IsMikata != 1){		//　この戦闘で行動終了してない、かつ味方じゃない人なら
						// A person who is IsKonran, IsKizetsu or has a nonzero IsGateKind opens
						// the field command instead.
						if(!m_pCursorPerson.PersonData.IsKonran && !m_pCursorPerson.PersonData.IsKizetsu && m_pCursorPerson.IsGateKind == 0){	//	ゲートじゃない人なら
							if(m_pCursorPerson.PersonData.IsMikata == 1){
								m_eNormalState = E_NormalState.E_PERSONSELECTED;
								m_pSelectedPerson = m_pCursorPerson;
								m_pSelectedPerson.SetDrawLightReset(false);
							}else{
								//******	敵選択
								m_pCursorPerson.PersonData.TekiSelected = !m_pCursorPerson.PersonData.TekiSelected;
								m_pCursorPerson.SetColor();
								//****** 敵表示リセット
								GameStartScript.GStageScript.ClearTekiTargetAttackList();
								//****** 敵選択　表示
								StartCoroutine(DrawTekiMassRange());
							}
						}else{
							m_eNormalState = E_NormalState.E_FIELDCOMMAND;
						}
					}else{	
						m_eNormalState = E_NormalState.E_FIELDCOMMAND;
					}
				}else{																	//	人の上にいない。
					m_eNormalState = E_NormalState.E_FIELDCOMMAND;
				}	
			}else if(InputKey.IsButton1Down){
				if(m_pCursorPerson != null){
					// Button 1 on side 0 or 3 deselects a selected person. Otherwise it clears
					// every selection and, if m_isTekiRange is on, draws all enemy ranges.
					if(m_pCursorPerson.PersonData.IsMikata==0 ||
					   m_pCursorPerson.PersonData.IsMikata==3	){						//	敵をタッチ。教えてくれる
						if(m_pCursorPerson.PersonData.TekiSelected){
							//****** 敵リセット
							m_pCursorPerson.PersonData.TekiSelected = false;
							m_pCursorPerson.SetColor();
							//****** 敵表示リセット
							GameStartScript.GStageScript.ClearTekiTargetAttackList();
							//****** 敵選択　表示
							StartCoroutine(DrawTekiMassRange());
						}else{			//	その他は統一
							//****** リセット
							GameStartScript.GD.AllTekiPeople(false).Where(p => p.PersonData.TekiSelected)
							.ToList().ForEach(p => {p.PersonData.TekiSelected = false;p.SetColor();});
							//****** 表示リセット
							DrawMassLight.ClearDarkLights();
							GameStartScript.GStageScript.ClearTekiTargetAttackList();
							//****** 敵選択表示
							if(m_stageData.m_isTekiRange){
								StartCoroutine(DrawAllTekiMassRange());
							}
						}
					}
				}
			}else if(InputKey.IsButtonLDown || InputKey.IsButtonRDown){
				PersonScript person;
				List<PersonScript> peopleRaw;
				List<PersonScript> peopleSelect;
				if(InputKey.IsButtonLDown){
					// The second OrderByDescending re-sorts by x and keeps ties in y-descending
					// order, so the list runs x down, then y down. The candidates are allies
					// before the cursor.
					peopleRaw = GameStartScript.GD.AllMikataPeople
					.OrderByDescending(p => p.MasData.m_y)
					.OrderByDescending(p => p.MasData.m_x)
					.ToList();
					peopleSelect = peopleRaw.Where(
						p => p.MasData.m_x < CursorScript.CursorMas.m_x				//	横方向にあり
						  || (p.MasData.m_x == CursorScript.CursorMas.m_x)&&
							 (p.MasData.m_y < CursorScript.CursorMas.m_y))			//	縦方向にある
						 .ToList();
				}else{
					// R mirrors L: the list runs x up, then y up, and the candidates are allies
					// after the cursor.
					peopleRaw = GameStartScript.GD.AllMikataPeople
					.OrderBy(p => p.MasData.m_y)
					.OrderBy(p => p.MasData.m_x)
					.ToList();
					peopleSelect = peopleRaw.Where(
						p => p.MasData.m_x > CursorScript.CursorMas.m_x				//	横方向にあり
						  || (p.MasData.m_x == CursorScript.CursorMas.m_x)&&
							 (p.MasData.m_y > CursorScript.CursorMas.m_y))			//	縦方向にある
						 .ToList();
				}
				// With no candidate, the cursor wraps to the first ally of the full ordering. For
				// example, with the cursor at (3,2) and allies at (1,1), (3,5) and (5,0), L picks
				// (1,1) and R picks (3,5). First throws if there are no allies.
				if(peopleSelect.Count == 0){
					person = peopleRaw.First();
				}else{
					person = peopleSelect.First();
				}
				CursorScript.SetTargetCursorMas(person.MasData);
			}
			
			// Button 2 is checked apart from the other buttons, so it can toggle the range display
			// in the same frame.
			if(InputKey.IsButton2Down){
				m_stageData.m_isTekiRange = !m_stageData.m_isTekiRange;
				SetTekiRangeUpdate();
			}
		}
	}

	//*******************************************
	public void SetTekiRangeUpdate(bool isTurnStart = false){
		// When on, all enemy ranges are drawn, and at turn start selected enemies are recolored
		// and their ranges redrawn. When off, dark lights are cleared and only the selected ranges
		// are drawn.
		if(m_stageData.m_isTekiRange){
			StartCoroutine(DrawAllTekiMassRange());
			if(isTurnStart){
				GameStartScript.GD.AllTekiPeople(false).Where(p => p.PersonData.TekiSelected)
				.ToList().ForEach(p => p.SetColor());
				StartCoroutine(DrawTekiMassRange());		//　更新した時の対策
			}
		}else{
			DrawMassLight.ClearDarkLights();
			StartCoroutine(DrawTekiMassRange());
		}
	}

	/// <summary>
	/// Each of these coroutines runs one Move and yields once. m_tCpu and m_tNPC are kept here
	/// after ending, while the konran CPU is cleared so the next call builds a new one.
	/// </summary>
	IEnumerator EnemyNormalMove(){
		if(m_tCpu == null){
			m_tCpu = new CPU(this);
		}
		m_tCpu.Move();
		if(m_tCpu.IsEnd){							//	お互いの戦闘演出が終わったらEND‥だが
			m_eNormalState = E_NormalState.E_TURNEND;		//	人のをすべて動いたらEND　‥できるはず！だからStageManagerのTurnChangeで調整
		}
		yield return 0;
	}

	IEnumerator NPCNormalMove(){
		if(m_tNPC == null){
			m_tNPC = new NPC(this);
		}
		m_tNPC.Move();
		if(m_tNPC.IsEnd){							//	お互いの戦闘演出が終わったらEND‥だが
			m_eNormalState = E_NormalState.E_TURNEND;		//	人のをすべて動いたらEND　‥できるはず！だからStageManagerのTurnChangeで調整
		}
		yield return 0;
	}

	IEnumerator KonranNormalMove(){
		if(m_tKonranCpu == null){
			m_tKonranCpu = new CPU_KONRAN(this);
		}
		m_tKonranCpu.Move();
		if(m_tKonranCpu.IsEnd){							//	お互いの戦闘演出が終わったらEND‥だが
			m_tKonranCpu = null;
			m_eNormalState = E_NormalState.E_TURNEND;		//	人のをすべて動いたらEND　‥できるはず！だからStageManagerのTurnChangeで調整
		}
		yield return 0;
	}
	//****************************************
	void PersonSelectedMove(){					//	人を選択した
		if(InputKey.IsButton0Down){
			// Accepts a click on the person's own square, or on a MovableMas square that
			// IsMovableMas also accepts.
			if(m_pSelectedPerson.MasData == CursorScript.CursorMas ||
			   (m_pSelectedPerson.MovableMas.Any(m => m == CursorScript.CursorMas) && m_pSelectedPerson.IsMovableMas(CursorScript.CursorMas))){		//	戻った or　移動可能マスを押した
				PersonScript target = m_pCursorPerson;		//	その人がいる
				if(target == null || target == m_pSelectedPerson){						//	人がいない or　その場に戻る
					// Moves when the square is empty off a sakuteki map, or when it is the
					// person's own square. An empty square on a sakuteki map instead records ExMas
					// for the person and its DoublePeopleList.
					if(!IsSakutekiMap || target == m_pSelectedPerson){															//	索敵マップでもない
						m_pSelectedPerson.SetMoveTarget(CursorScript.CursorMas);
						// Remaining movement is the matching MovableMas entry's m_dwMoveRestCost.
						// The own square, when it is not in MovableMas, gives the full
						// OriginalIdou.
						if(m_pSelectedPerson.MovableMas.Any(m => m == CursorScript.CursorMas)){	//	本来の移動可能マスを押した
							m_pSelectedPerson.RestIdou = m_pSelectedPerson.MovableMas.First(
														 m => m == CursorScript.CursorMas).m_dwMoveRestCost;
						}else{
							m_pSelectedPerson.RestIdou = m_pSelectedPerson.PersonData.OriginalIdou;
						}
						m_eNormalState	= E_NormalState.E_PERSONMOVE;			//	移動開始
					}else{			//	索敵マップ
						m_pSelectedPerson.ExMas = m_pSelectedPerson.MasData;
						m_pSelectedPerson.PersonData.DoublePeopleList.ForEach(p => p.SetExMasForChild());
						m_eNormalState	= E_NormalState.E_PERSONCOMMAND_SAKUTEKI;			//　索敵移動をやめて、あらためて
					}
				}
				// Any accepted click ends this frame here, even one on a square held by someone
				// else, so the check below is skipped.
				return;
			}
		}
		// If the person cannot move even from its own square, the command menu opens.
		if(!m_pSelectedPerson.IsMovableMas(m_pSelectedPerson.MasData)){	//行動終了してるとき
			m_eNormalState = E_NormalState.E_PERSONCOMMAND;
		}
	}

	List<PersonScript> GetAllPerson(int dwKyoriMin,int dwKyoriMax, bool isIncludeGate){	//　生きてる人だけあつい	//　すべての人
		// The distance range is measured from SelectedPerson.
		return CommonFunctions.GetAllPerson(SelectedPerson,dwKyoriMin,dwKyoriMax, false, isIncludeGate);
	}

	List<PersonScript> GetAllMikataPerson(int dwKyoriMin,int dwKyoriMax, bool isIncludeNPC, bool isIncludeGate){
		// When the selected person is on side 0 or 3, or NPCs are excluded, this matches the
		// selected person's IsMikata. Otherwise it keeps people with IsMikata2 equal to 1. Gates
		// are never included.
		if(SelectedPerson.PersonData.IsMikata==0||SelectedPerson.PersonData.IsMikata==3||!isIncludeNPC){
			return GetAllPerson(dwKyoriMin,dwKyoriMax, false).Where(p => p.PersonData.IsMikata==SelectedPerson.PersonData.IsMikata).ToList();
		}else{
			return GetAllPerson(dwKyoriMin,dwKyoriMax, false).Where(p => p.PersonData.IsMikata2==1).ToList();
		}
	}
	
	List<PersonScript> GetAllTekiPerson(int dwKyoriMin,int dwKyoriMax, bool isIncludeGate){		//　選択した人ができる敵を検知
		// Side 0 or 3 counts anyone on a different side as an enemy. Other sides count only sides
		// 0 and 3. On a sakuteki map, only people on squares in m_mikataSakutekiMasLit count.
		if(SelectedPerson.PersonData.IsMikata==0||SelectedPerson.PersonData.IsMikata==3){
			return GetAllPerson(dwKyoriMin,dwKyoriMax,isIncludeGate)
						.Where(p=>(!IsSakutekiMap || m_mikataSakutekiMasLit.Contains(p.MasData))
									&& (p.PersonData.IsMikata != SelectedPerson.PersonData.IsMikata)
						      )
						.ToList();
		}else{
			return GetAllPerson(dwKyoriMin,dwKyoriMax,isIncludeGate)
						.Where(p=>(!IsSakutekiMap || m_mikataSakutekiMasLit.Contains(p.MasData))
									&& (p.PersonData.IsMikata==0||p.PersonData.IsMikata==3)
						      )
						.ToList();
		}
	}

	bool IsSaidou(){
		// True only when the selected person has the skill "再動" and an ally at distance 1 has
		// already ended its action.
		if(m_pSelectedPerson.HasSkill("再動")){
			bool isEndExist = GetAllMikataPerson(1,1,false,false).Any(p => p.PersonData.IsActionEnd);
			return isEndExist;
		}
		return false;
	}
}
