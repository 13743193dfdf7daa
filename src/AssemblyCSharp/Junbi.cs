/*
 * Runs the pre-battle preparation menu as a small state machine. The constructor places allied
 * units on the stage's default cells, builds a command list that depends on Global.G_dwGameTitle
 * and the stage, and records the fixed-unit names. Each frame, Move(stageScript) dispatches on
 * m_eJunbi and Draw renders the matching screen. Choosing a command starts a fade-out and switches
 * state; the sub-screen object is created only once the fade state reads E_FADE_IN, and is dropped
 * when it finishes, returning to E_JUNBI_NORMAL. The battle-start command, or an early stage in
 * the constructor, sets m_isEnd, which callers poll through IsEnd.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using System.Linq;

namespace AssemblyCSharp
{
	//========================================================================
	/// <summary>
	/// 戦闘準備
	/// </summary>
	public class Junbi
	{
		//--------------------------------------------
		// メンバー変数
		//--------------------------------------------

	private CommandBox m_junbiCommand;
	/// <summary>
	/// Current screen; Move and Draw both switch on it, and only Move and DefaultJunbiMove change
	/// it.
	/// </summary>
	private JunbiState m_eJunbi;

	/// <summary>
	/// Names handed to UnitChoice as fixed members and used by SetStage7Active to pick who takes
	/// the first four default cells; filled only for title 0.
	/// </summary>
	private List<string> m_kouteiCharaList = new List<string>();

		/// <summary>
		/// Set by SetDefaultPeople on early stages, so preparation can be over as soon as the
		/// constructor returns, or by the battle-start command; nothing here clears it.
		/// </summary>
		private bool m_isEnd;
		/// <summary>
		/// True from the moment a map-placement cancel starts its fade-out until the following
		/// fade-in returns the state to normal.
		/// </summary>
		private bool m_isMapCancel;

		/// <summary>
		/// Created in E_JUNBI_MAP after the fade-in and set back to null when a cancel begins;
		/// exposed through HaichiObj.
		/// </summary>
		private Haichi m_haichi;
		
			//ユニット画面
		private UnitChoice m_unitChoice;
		
			//アイテム画面
		private UnitItem m_unitItem;
		
			//支援会話選択
		private ShienKaiwaChoice m_shienChoice;

		/// <summary>
		/// Created after the fade-in in E_JUNBI_SAVE and cleared once it ends or is canceled and
		/// the fade back in completes.
		/// </summary>
		private SaveLoad m_tSave;
		
		//--------------------------------------------
		// メソッド
		//--------------------------------------------
		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public Junbi()
        {
            // Runs before the menu is built so unit positions and possibly m_isEnd are settled
            // first.
            SetDefaultPeople();
			List<CommandItem> vtCommandItem = new List<CommandItem>();
			// For title 0 stage "7", neither unit selection nor map placement is offered; for
			// title 1, map placement is always offered and unit selection never.
			if(Global.G_dwGameTitle == 1 || GameStartScript.GStageScript.GetStageData().m_dwStage != "7")
			{
                if (Global.G_dwGameTitle == 0)
                {
                    vtCommandItem.Add(new CommandItem("ユニット選択"));
                }
				vtCommandItem.Add(new CommandItem("マップ配置"));
			}
			// The item command is hidden only for title 1 stage "2".
			if(Global.G_dwGameTitle == 0 || GameStartScript.GStageScript.GetStageData().m_dwStage != "2")
			{
				vtCommandItem.Add (new CommandItem("アイテム売買整理"));
			}
            if(Global.G_dwGameTitle == 0)
            {
			    vtCommandItem.Add(new CommandItem("支援会話"));
            }else if(Global.G_dwGameTitle == 1)
            {
                vtCommandItem.Add(new CommandItem("支援レベル確認"));
            }
			// Save and battle start are always the last two entries, so the box never has fewer
			// than two items.
			vtCommandItem.Add(new CommandItem("セーブ"));
			vtCommandItem.Add(new CommandItem("戦闘開始"));

			// Items appear in the order added; Move matches the selection by its text, so these
			// strings must equal the ones compared there.
			m_junbiCommand = new CommandBox(vtCommandItem, 1, "戦闘準備");
			m_junbiCommand.SetFontSize(25, true);
			
			SetKoteiChara ();

		}
		/// <summary>
		/// 処理状態変数を取得
		/// </summary>
		public JunbiState EJunbiState
		{
			get
			{
				return m_eJunbi;
			}
		}

		/// <summary>
		/// 配置クラスの取得
		/// </summary>
		public Haichi HaichiObj
		{
			get
			{
				return m_haichi;
			}
		}

		//出撃固定キャラを設定
		protected void SetKoteiChara()
		{
            // For title 1 the list stays empty; stage "7" of title 0 adds two names on top of the
            // default two.
            if (Global.G_dwGameTitle == 0)
            {
                switch (GameStartScript.GStageScript.GetStageData().m_dwStage)
                {
                    case "7":
                        m_kouteiCharaList.Add("紫");
                        m_kouteiCharaList.Add("巫女");
                        m_kouteiCharaList.Add("藍");
                        m_kouteiCharaList.Add("聖");
                        break;
                    default:
                        m_kouteiCharaList.Add("紫");
                        m_kouteiCharaList.Add("巫女");
                        break;
                }
            }
		}
		
		//***************************************************************************************
		/// <summary>
		/// スタート直後の位置取りを行う
		/// </summary>
		protected void SetDefaultPeople()
		{
            // For title 1 every ally is marked selected, so all living non-child units compete for
            // the default cells below.
            if (Global.G_dwGameTitle == 1)
            {
                GameStartScript.GD.MasterAllMikataPeople.ForEach(p =>p.PersonData.StageSelectedAll=true);
            }
            // Default cells for the stage; the list is consumed as units claim cells, and First()
            // needs it to hold at least one.
            var vtMas = DefaultHaichi.GetDefaultMasList(GameStartScript.GStageScript.DwStageNum);
            GameStartScript.GCameraScript.SetCameraTarget(vtMas.First());
            GameStartScript.GCameraScript.SetToTargetDirectly();
            // Living allies not yet placed; units and their DoublePeopleList partners are removed
            // as they get a cell, so what is left are the unplaced ones.
            var vtMembers = GameStartScript.GD.MasterAllMikataPeople.Where(p => !p.IsDead).ToList();
            var selectedPeople = vtMembers.Where(p => p.PersonData.StageSelectedAll && !p.PersonData.IsChild).ToList();

            //選択された人数が、配置位置数より多い時は、超過分の選択を解除
            int posCount = vtMas.Count;
            // Example: 8 selected and 6 cells unselects indexes 6 and 7, and the rebuild from
            // vtMembers keeps the first 6 in their original order.
            if(selectedPeople.Count > posCount)
            {
                selectedPeople.GetRange(posCount, selectedPeople.Count - posCount).ForEach(p=> p.PersonData.StageSelectedAll = false);
                selectedPeople = vtMembers.Where(p => p.PersonData.StageSelectedAll && !p.PersonData.IsChild).ToList();    
            }
            foreach (var p in selectedPeople)
            {
                // A unit already on a default cell keeps it; otherwise it takes the first free
                // cell. Removing its DoublePeopleList partners from vtMembers keeps them from
                // being placed again in the leftover pass.
                if (vtMas.Any(m => p.MasData == m))
                {
                    p.SetMasDirectly(p.MasData, true, true);
                    p.PersonData.IsActionEnd = false;
                    vtMas.Remove(p.MasData);
                    vtMembers.Remove(p);
                    vtMembers.RemoveAll(p2 => p.PersonData.DoublePeopleList.Contains(p2));
                }
                else
                {
                    // Cells are filtered against every selected unit's current cell, so this unit
                    // cannot take a cell a later selected unit is already standing on.
                    var enableMas = vtMas.Where(m => !selectedPeople.Any(p2 => p2.MasData == m)).ToList();
                    if (enableMas.Count > 0)
                    {
                        p.SetMasDirectly(enableMas[0], true, true);
                        p.PersonData.IsActionEnd = false;
                        vtMas.Remove(enableMas[0]);
                        vtMembers.Remove(p);
                        vtMembers.RemoveAll(p2 => p.PersonData.DoublePeopleList.Contains(p2));
                    }
                    else
                    {
                        // Only logs; the unit stays where it is.
                        Debug.Log("ありえない-no haichi place" + p.ShortName);
                    }
                }
            }
            // Short-circuit means the invariant-culture parse runs only for title 0, where "2.5"
            // reads as 2.5 and qualifies while "7" does not; a non-numeric stage string makes
            // float.Parse throw. In the qualifying cases every remaining ally is deployed too and
            // m_isEnd skips the menu.
            if ((Global.G_dwGameTitle == 0 && float.Parse(GameStartScript.GStageScript.DwStageNum, CultureInfo.InvariantCulture) < 7f)
                || (Global.G_dwGameTitle == 1 && GameStartScript.GStageScript.DwStageNum == "1"))
			{
                vtMembers.ForEach(p=>p.PersonData.StageSelectedAll = true);
                vtMembers.ForEach(p =>
                    {
                        p.Taiki();
                        p.TurnStart();
                    });
                // Example: 3 leftovers and 1 free cell; i=0 takes vtMas[0], then i=1 and i=2 each
                // find an empty cell near the first default cell and append it, so vtMas.Count
                // stays at i+1 and every later unit goes through the search.
                for (int i = 0; i < vtMembers.Count; i++)
                {
                    if (vtMas.Count > i)
                    {
                        vtMembers[i].SetMasDirectly(vtMas[i], true, true);
                    }
                    else
                    {
                        Mas m=CommonFunctions.GetArroundEmptyMas(DefaultHaichi.GetDefaultMasList(GameStartScript.GStageScript.DwStageNum).First(), vtMembers[i], false,true);
                        vtMas.Add(m);
                        vtMembers[i].SetMasDirectly(m, true, true);
                    }
                    vtMembers[i].PersonData.StageSelectedAll = true;
                    vtMembers[i].PersonData.IsActionEnd = false;
                }
                m_isEnd = true;
			}
			// Only title 0 hides unselected units here; title 1 already marked everyone selected.
			if (Global.G_dwGameTitle == 0)
			{
				SetActiveBySelected();
			}

		}
		/// <summary>
		/// ステージ選択の結果に応じて、出撃状態にあるユーザをGOON状態にする
		/// </summary>
		protected void SetActiveBySelected()
		{
			// Shows selected units and deactivates the rest; child units always refresh their
			// paired images, non-child ones only when DoublePeople is non-empty.
			GameStartScript.GD.MasterAllMikataPeople.ForEach(p =>
			{
				p.gameObject.SetActive(p.PersonData.StageSelectedAll);
                if (!p.PersonData.IsChild)
                {
                    if (p.PersonData.DoublePeople.Count > 0)
                    {
                        p.SetImagesForDouble();
                    }
                }
                else
                {
                    p.SetImagesForDouble();
                }
			});
		}
		/// <summary>
		/// 閉じるのどれかが行われたり、処理が完了したら、戻る
		/// </summary>
		protected void DefaultJunbiMove(UnitJunbiBase junbibase)
		{
			// A null screen is ignored, which covers the frames of the fade-out before it is
			// created; once it reports IsEnd, nothing happens until the fade state reads
			// E_FADE_IN.
			if (junbibase != null && junbibase.IsEnd)
			{
				if (GameStartScript.FadeInOutState == FadeInOut.E_FADE_IN)
				{
					//マップが画像に隠されてしまうので、OFF
					NGUI2D.UpdateDrawOff ();

					m_eJunbi = JunbiState.E_JUNBI_NORMAL;
					// The runtime type picks which field to null, so the next visit to that
					// command builds a fresh screen.
					if (junbibase is UnitChoice)
					{
						m_unitChoice = null;
					}
					else if (junbibase is UnitItem)
					{
						m_unitItem = null;
					}
					else if (junbibase is ShienKaiwaChoice)
					{
						m_shienChoice = null;
					}
				}
			}
			else if (junbibase != null)
			{
				junbibase.Move();
			}
		}
		/// <summary>
		/// ７章は、出撃させないし、そもそも初めから彼らはいる
		/// </summary>
		protected void SetStage7Active()
		{
			// Needs at least five default cells: the first four go to list names and index 4
			// starts the rest; with four names in the list, each listed unit takes the next of
			// those four cells in MasterAllMikataPeople order.
			List<Mas> vtMas = DefaultHaichi.GetDefaultMasList(GameStartScript.GStageScript.DwStageNum);
			List<Mas> vtMasKoutei = vtMas.GetRange(0, 4);
			List<Mas> vtMasOthers = vtMas.GetRange(4, vtMas.Count - 4);
			Mas exMas2 = vtMasOthers.First();
			
			GameStartScript.GD.MasterAllMikataPeople.ForEach(p =>
			                                                 {
				if (m_kouteiCharaList.Contains(p.ShortName))
				{
					p.PersonData.StageSelectedAll = true;
					p.PersonData.StageSelectedTaikiAll = false;
					p.SetMasDirectly(vtMasKoutei.First(), true, false);
					vtMasKoutei.RemoveAt(0);
				}
				else if (p.ShortName == "阿弥")
				{
					p.PersonData.StageSelectedAll = true;
					p.PersonData.StageSelectedTaikiAll = false;
					p.SetMasDirectly(new Mas(5, 20), true, true);
				}
				else
				{
					p.PersonData.StageSelectedAll = false;
					p.PersonData.StageSelectedTaikiAll = true;
					// Others take remaining cells one each; once they run out, every later unit
					// reuses the last cell taken in exMas2.
					if (vtMasOthers.Count > 0)
					{
						exMas2 = vtMasOthers.First();
						vtMasOthers.RemoveAt(0);
					}
					p.SetMasDirectly(exMas2, true, false);
				}
			});
		}
        /// <summary>
		/// 子ユニットを親ユニットの位置に合わせる
		/// </summary>
		protected void SetPlaceForChild()
		{
            // Children copy their parent's cell and world position, then refresh movable cells;
            // battle start calls this after placement so children follow the parents' final cells.
            GameStartScript.GD.AllMikataPeople.Where(p => p.PersonData.IsChild).ToList().ForEach(p2 =>
            {
                p2.PersonData.MasData = p2.PersonData.ParentPerson.MasData;
                p2.transform.position = p2.PersonData.ParentPerson.transform.position;
                p2.ResetMovableMas();
            });
		}
		//***************************************************************************************
		/// <summary>
		/// 処理
		/// </summary>
		public void Move(StageScript stageScript)
		{
			// Called every frame; sub-screens are advanced only in their own state.
			switch (m_eJunbi)
			{
			case JunbiState.E_JUNBI_NORMAL:
				m_junbiCommand.Move();
				//決定キー
				if (InputKey.IsButton0Down)
				{
					// Both support commands lead to E_SHIEN_KAIWA, so only one of them exists per
					// title.
					string sCommand = m_junbiCommand.GetSelectedItem().CommandStr;
					//マップ配置の初期化
					if (sCommand == "マップ配置")
					{
						// The cursor jumps to the first default cell only when the stage has one.
						List<Mas> vtMas = DefaultHaichi.GetDefaultMasList(GameStartScript.GStageScript.DwStageNum);
						if(vtMas.Count > 0)
							CursorScript.SetTargetCursorMas(vtMas.First(), true);

						m_eJunbi = JunbiState.E_JUNBI_MAP;
						GameStartScript.FadeInOutState = FadeInOut.E_FADE_OUT;
					}
					//ステージ選択
					else if (sCommand == "ユニット選択")
					{
						m_eJunbi = JunbiState.E_JUNBI_UNITCHOICE;
						GameStartScript.FadeInOutState = FadeInOut.E_FADE_OUT;
					}
					//戦闘開始
					else if (sCommand == "戦闘開始")
					{
						// Order matters: stage 7 reassignment first, then visibility from the
						// updated selection, then children snapped to parents, then every ally
						// readied before m_isEnd ends preparation.
						if (Global.G_dwGameTitle == 0 && GameStartScript.GStageScript.DwStageNum == "7")
						{
							SetStage7Active();
						}
						SetActiveBySelected();
                        SetPlaceForChild();
						GameStartScript.GD.AllMikataPeople.ForEach(p =>
						{
							p.Taiki();
							p.TurnStart();
						});
						m_isEnd = true;
					}
					//アイテム売買整理
					else if (sCommand == "アイテム売買整理")
					{
						m_eJunbi = JunbiState.E_JUNBI_UNITITEM;
						GameStartScript.FadeInOutState = FadeInOut.E_FADE_OUT;
					}
                    else if (sCommand == "セーブ")
                    {

                        m_eJunbi = JunbiState.E_JUNBI_SAVE;
                        GameStartScript.FadeInOutState = FadeInOut.E_FADE_OUT;
                    }
                    else if (sCommand == "支援会話" || sCommand == "支援レベル確認")
                    {
                        m_eJunbi = JunbiState.E_SHIEN_KAIWA;
                        GameStartScript.FadeInOutState = FadeInOut.E_FADE_OUT;
                    }
				}
				break;
			//アイテム売買整理
			case JunbiState.E_JUNBI_UNITITEM:
			{
				// Creation waits for the fade to turn into fade-in, and the null check keeps it to
				// one screen per visit.
				if (GameStartScript.FadeInOutState == FadeInOut.E_FADE_IN && m_unitItem == null)
				{
					//マップが画像に隠されてしまうので、OFF
					NGUI2D.UpdateDrawOff ();
					m_unitItem = new UnitItem();
				}
				DefaultJunbiMove(m_unitItem);
				break;
			}
				
			//ユニット選択
			case JunbiState.E_JUNBI_UNITCHOICE:
				if (GameStartScript.FadeInOutState == FadeInOut.E_FADE_IN && m_unitChoice == null)
				{
					//マップが画像に隠されてしまうので、OFF
					NGUI2D.UpdateDrawOff ();

					// The number of default cells is passed as the unit limit, alongside the
					// fixed-unit names.
					int iDefaultUnitNum = DefaultHaichi.GetDefaultMasList(GameStartScript.GStageScript.DwStageNum).Count;
					m_unitChoice = new UnitChoice(iDefaultUnitNum, m_kouteiCharaList);
				}
				DefaultJunbiMove(m_unitChoice);
				break;
            //支援会話
            case JunbiState.E_SHIEN_KAIWA:
                {
                    if (GameStartScript.FadeInOutState == FadeInOut.E_FADE_IN && m_shienChoice == null)
                    {
                        //マップが画像に隠されてしまうので、OFF
                        NGUI2D.UpdateDrawOff();
                        m_shienChoice = new ShienKaiwaChoice();
                    }
                    DefaultJunbiMove(m_shienChoice);
                }
                break;
            //配置
            case JunbiState.E_JUNBI_MAP:
				// ActiveTerrain(true) flips IsActiveTerrain, so Haichi is created once per visit.
				if (GameStartScript.FadeInOutState == FadeInOut.E_FADE_IN && !stageScript.IsActiveTerrain)
				{
					SetActiveBySelected();

					stageScript.ActiveTerrain(true);

					//マップが画像に隠されてしまうので、OFF
					NGUI2D.UpdateDrawOff ();
					m_haichi = new Haichi();
				}
				bool isCancelStarted = false;
				// Button 1 cancels only when no Haichi exists yet or it allows it, and
				// m_isMapCancel keeps a second press from restarting the fade. isCancelStarted
				// stops the return check below from firing in the same frame the cancel starts.
				if (InputKey.IsButton1Down)
				{
					if (m_haichi == null || m_haichi.CanCancel)
					{
						if (!m_isMapCancel)
						{
							GameStartScript.FadeInOutState = FadeInOut.E_FADE_OUT;
							m_isMapCancel = true;
							m_haichi = null;
							isCancelStarted = true;
						}
					}
				}
				if (!isCancelStarted && m_isMapCancel && GameStartScript.FadeInOutState == FadeInOut.E_FADE_IN)
				{
					m_isMapCancel = false;
					stageScript.ActiveTerrain(false);
					m_eJunbi = JunbiState.E_JUNBI_NORMAL;
				}
                // After a cancel m_haichi is null, so nothing runs during the fade back.
                if (m_haichi != null)
                {
                    m_haichi.Move();
                }
				break;
            //セーブ
            case JunbiState.E_JUNBI_SAVE:
                if (GameStartScript.FadeInOutState == FadeInOut.E_FADE_IN && m_tSave == null)
                {
                    m_tSave = new SaveLoad(true, false, true);
                }
                // Leaving is two-step: an idle fade state (E_NOTHING) starts a fade-out, and only
                // the later fade-in drops the screen and returns to the menu; frames in between do
                // nothing.
                if (m_tSave != null)
                {
                    if (m_tSave.IsCancel || m_tSave.IsEnd)
                    {
                        if (GameStartScript.FadeInOutState == FadeInOut.E_NOTHING)
                        {
                            GameStartScript.FadeInOutState = FadeInOut.E_FADE_OUT;
                        }
                        else if (GameStartScript.FadeInOutState == FadeInOut.E_FADE_IN)
                        {
                            m_tSave = null;
							NGUI2D.UpdateDrawOff ();
                            m_eJunbi = JunbiState.E_JUNBI_NORMAL;
                       }  
                    }
                    else
                    {
                        m_tSave.Move();
                    }
                }
                break;

			}
		}
		/// <summary>
		/// 終わったかどうか
		/// </summary>
		public bool IsEnd
		{
			get
			{
				return m_isEnd;
			}
		}
		
		//***************************************************************************************
		/// <summary>
		/// 背景名を取得する
		/// </summary>
		protected string GetHaikeiName(string sStage)
		{
            // Maps a stage string to a background texture name per title, with unknown stages
            // falling back to the default. Several stages share one name, such as "5" and "6" for
            // title 0 or "5" and "6.5" for title 1.
            if(Global.G_dwGameTitle == 0){
                switch (sStage)
                {	            case "2.5":
                        return "stage2.5背景";
                    case "3":
                        return "stage3_2背景";
                    case "3.5":
                        return "stage3.5背景";
                    case "4":
                        return "stage4_2背景";
                    case "5":
                    case "6":
                        return "stage5背景";
                    case "7":
                        return "stage7_2背景";
                    case "8":
                        return "stage8背景";
                    case "8.5":
                        return "stage8.5背景";
                    case "9":
                        return "stage9背景";
                    case "10":
                        return "stage8_3背景";
                    case "11":
                        return "stage11背景";
                    case "11.5":
                        return "stage11.5背景_夏";
                    case "12":
                        return "stage12_2背景";
                    case "13":
                        return "stage13背景";
                    case "14":
                        return "stage14背景";
                    case "15":
                        return "stage15背景";
                    case "16":
                        return "stage16_2背景";
                    case "17":
                        return "stage17背景";
                    case "18":
                        return "stage18背景";
                    case "19":
                        return "stage19背景";
                    case "20":
                        return "stage19背景_2";
                    case "21":
                        return "stage21背景";
                    default:
                        return "stage1背景";
                }
            }else{
                switch (sStage)
                {
                    case "1":
                        return "stage8背景";
                    case "2":
                        return "stage3_2背景";
                    case "3":
                        return "stage11.5背景_冬";
                    case "4":
                        return "チルノステージ4背景";
                    case "5":
                        return "チルノステージ5背景";
                    case "6":
                        return "チルノステージ6背景";
                    case "6.5":
                        return "チルノステージ5背景";
                    case "7":
                        return "stage21背景";
                    default:
                        return "stage1背景";
                }

            }
		}
		/// <summary>
		/// 描画
		/// </summary>
		public void Draw()
		{
			// Every sub-screen except map placement is drawn over the stage background; map
			// placement draws only Haichi. Sub-screens draw nothing until created, so nothing is
			// drawn for them during the fade-out.
			string sStage = GameStartScript.GStageScript.DwStageNum;
			string sHaiekiName = GetHaikeiName(GameStartScript.GStageScript.DwStageNum);
			switch (m_eJunbi)
			{
			case JunbiState.E_JUNBI_NORMAL:
				
				NGUI2D.DrawUITextureAsBackground("junbi-bg" + sStage, sHaiekiName, false, 1.0f, -5);
				m_junbiCommand.Draw();
				
				// Centered by placing a 200-wide rect at half the screen width minus 100; at 1280
				// pixels wide that gives x = 540.
				NGUI2D.DrawUILabel("junbi_title", new Rect(Screen.width / 2 - 100, 15, 200, 50), "出撃準備", 30, Color.yellow, UIWidget.Pivot.Center);
				break;

			case JunbiState.E_JUNBI_UNITCHOICE:
				if (m_unitChoice != null)
				{
					NGUI2D.DrawUITextureAsBackground("junbi-bg" + sStage, sHaiekiName, false, 1.0f, -5);
					m_unitChoice.Draw();
				}
				break;
			
			case JunbiState.E_JUNBI_UNITITEM:
				if (m_unitItem != null)
				{
					NGUI2D.DrawUITextureAsBackground("junbi-bg" + sStage, sHaiekiName, false, 1.0f, -5);
					m_unitItem.Draw();
				}
				break;
            case JunbiState.E_SHIEN_KAIWA:
                if (m_shienChoice != null)
                {
                    NGUI2D.DrawUITextureAsBackground("junbi-bg" + sStage, sHaiekiName, false, 1.0f, -5);
                    m_shienChoice.Draw();
                }
                break;
			case JunbiState.E_JUNBI_MAP:
				if (m_haichi != null)
					m_haichi.Draw();
				break;
            case JunbiState.E_JUNBI_SAVE:
                if (m_tSave != null)
                {
                    NGUI2D.DrawUITextureAsBackground("junbi-bg" + sStage, sHaiekiName, false, 1.0f, -5);
                    m_tSave.Draw();
                }
                break;
			}
		}
		
	}
}
