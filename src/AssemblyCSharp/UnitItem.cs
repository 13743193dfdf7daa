/*
 * Runs the pre-battle item menu as a state machine that advances one step per frame. Move reads
 * input and changes m_eUItemStatus, and Draw renders the boxes for the current state, so both must
 * agree on which fields are live in each state. The player picks a unit from m_peopleBox, then a
 * command box leads to the item list, the shop, Global.YusoutaiName storage, exchange with another
 * unit, or merging. Sub-screens such as Shop, Yusoutai, ItemChange, ClassChange and Confirm are
 * created when their state is entered and stepped each frame. When one reports its end, the menu
 * usually returns to E_UITEM_COMMAND, and m_peopleBox.ResetPersonItem follows any change to items.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace AssemblyCSharp
{
	public class UnitItem : UnitJunbiBase
	{
		/// <summary>
		/// Move and Draw each switch on this value. Draw has no case for E_UITEM_ITEM_USE, because
		/// Move replaces that state with CC, CC2 or MESSSAGE on the next step it runs.
		/// </summary>
		enum E_UNITITEM_STATUS
		{
			E_UITEM_NON,
			E_UITEM_SELECT,
			E_UITEM_COMMAND,
			E_UITEM_ITEM,
			E_UITEM_YUSOUTAI,
			E_UITEM_EXCHANGETARGET,
			E_UITEM_EXCHANGE,
			E_UITEM_MERGE,
			E_UITEM_ITEM_ITEM,
			E_UITEM_ITEM_USE,
			E_UITEM_CC,
			E_UITEM_CC2,
			E_UITEM_MESSSAGE,
            E_UITEM_ITEM_DISPOSE,
            E_UITEM_SHOP
        }

		/// <summary>
		/// Set when a unit is confirmed in the select state and cleared when the player cancels
		/// back to it. While it is non-null, Draw shows its status panel in place of the cursor
		/// unit's.
		/// </summary>
		PersonScript	m_pSelectedPerson;//選択した人
		PersonScript	m_pTargetPerson   ;//操作対象の人物（交換物は商品の交換相手）

		/// <summary>
		/// Built once in the constructor. UItemCommandMove matches its entries by their display
		/// text, so a renamed entry needs the same change there. The third entry uses
		/// Global.YusoutaiName and is caught by the two storage-name cases.
		/// </summary>
		CommandBox		m_tCommand = null;
		/// <summary>
		/// Rebuilt for each chosen item in UItemItemMove, and set to null whenever that submenu
		/// closes or an item is discarded.
		/// </summary>
		CommandBox		m_tCommand2= null;	//アイテムの装備・ショップの変更用

		Yusoutai	m_tYusoutai;

		/// <summary>
		/// The menu opens on unit selection.
		/// </summary>
		E_UNITITEM_STATUS		m_eUItemStatus = E_UNITITEM_STATUS.E_UITEM_SELECT;
		ItemCommandBox			m_tItemCommand = null;//アイテム欄

        Confirm m_tDisposeConfirm = null;
		CommandBoxItemMerge   m_tMergeTargetList= null;
		/// <summary>
		/// Null while the source item is being chosen in merge mode. A non-null value switches
		/// UItemMergeMove and UItemMergeDraw to choosing a target from m_tMergeTargetList.
		/// </summary>
		Item m_pMergeSelectedItem=null;	

		UnitCommandBox m_targetUnitCommandBox = null;	//キャラクター選択の画面

		ItemChange m_itemChange = null;

		Shop	m_pShop = null;

		ClassChange		m_tCC = null;
		TenseiChange	m_tCC2 = null;

		MessageDisp m_tMessage=null;

		/// <summary>
		/// Builds the fixed five-entry command menu and the unit list used to pick an exchange
		/// partner. That list is filled from m_vtPeople once, at construction. Its display rect is
		/// then moved down by 100 from the default position.
		/// </summary>
		public UnitItem() : base()
		{
			var vec = new List<CommandItem>();
            vec.Add(new CommandItem("アイテム"));
            vec.Add(new CommandItem("ショップ"));
            vec.Add(new CommandItem(Global.YusoutaiName));
            vec.Add(new CommandItem("交換"));
            vec.Add(new CommandItem("統合"));

            m_tCommand = new CommandBox(vec, "junbi_com_Item");
            m_tCommand.SetPanelNum(2);

            var vtItems2 = new List<CommandItem>();
            m_vtPeople.ForEach(p => {
                if (p != m_pSelectedPerson)
                {
                    vtItems2.Add(new CommandItem(p.ShortName));
                }
            });
            m_targetUnitCommandBox = new UnitCommandBox("junbi_people2", vtItems2, 4);
            m_targetUnitCommandBox.SetPanelNum(3);

            Rect rtTmp = new Rect(m_targetUnitCommandBox.DispRect);
            rtTmp.y += 100;
            m_targetUnitCommandBox.DispRect = rtTmp;
        }
        
		public override void Move()
		{
            // Finds the unit under the cursor by matching ShortName to the selected row's text.
            // First throws if no unit matches, so the m_peopleBox rows and the m_vtPeople names
            // must stay in step.
            m_pCursorPerson = m_vtPeople.First(p => p.ShortName == m_peopleBox.GetSelectedItem().CommandStr);

            // While the status view is open it takes all input. Button 1 closes it only when
            // StageScript.StatusCursor is 1; otherwise the status screen's own Move handles the
            // frame.
            if (m_isPersonStatus)
            {
                if (InputKey.IsButton1Down && StageScript.StatusCursor == 1)//画面選択状態とキャンセル状態
                {
                    StageScript.ClearRectList();
                    m_isPersonStatus = false;
                    NGUI2D.UpdateDrawOff();
                }
                else GameStartScript.GStageScript.PersonStatusMove(m_pCursorPerson, false);
            }
            else {
                switch (m_eUItemStatus)
                {
                    case E_UNITITEM_STATUS.E_UITEM_SELECT:
                        {
                            UItemSelectMove();
                        }
                        break;

                    case E_UNITITEM_STATUS.E_UITEM_COMMAND:
                        {
                            UItemCommandMove();
                        }
                        break;
                    case E_UNITITEM_STATUS.E_UITEM_ITEM:
                        {
                            UItemItemMove();
                        }
                        break;
                    case E_UNITITEM_STATUS.E_UITEM_YUSOUTAI:
                        {
                            UItemYusoutaiMove();
                        }
                        break;
                    case E_UNITITEM_STATUS.E_UITEM_EXCHANGETARGET:
                        {
                            UItemExchangeTargetMove();
                        }
                        break;
                    case E_UNITITEM_STATUS.E_UITEM_EXCHANGE:
                        {
                            UItemExchangeMove();
                        }
                        break;
                    case E_UNITITEM_STATUS.E_UITEM_MERGE:
                        {
                            UItemMergeMove();
                        }
                        break;
                    case E_UNITITEM_STATUS.E_UITEM_ITEM_ITEM:
                        {
                            UItemItemItemMove();
                        }
                        break;
                    case E_UNITITEM_STATUS.E_UITEM_ITEM_USE:
                        {
                            // Branches on the item's BaseName. The two 宝玉 items are removed from
                            // the unit's list at once and open a class-change screen. Any other
                            // item goes through StageScript.MochimonoUseMove, which can assign
                            // m_tMessage through its ref parameter.
                            if (m_tItemCommand.SelectedItem.BaseName == "進化の宝玉")
                            {
                                m_eUItemStatus = E_UNITITEM_STATUS.E_UITEM_CC;
                                m_tCC = new ClassChange(m_pSelectedPerson);

                                m_pSelectedPerson.PersonData.ItemList.Remove(m_tItemCommand.SelectedItem);
                                m_peopleBox.ResetPersonItem();
                            }
                            else if (m_tItemCommand.SelectedItem.BaseName == "転生の宝玉")
                            {
                                m_eUItemStatus = E_UNITITEM_STATUS.E_UITEM_CC2;
                                m_tCC2 = new TenseiChange(m_pSelectedPerson);

                                m_pSelectedPerson.PersonData.ItemList.Remove(m_tItemCommand.SelectedItem);
                                m_peopleBox.ResetPersonItem();
                            }
                            else
                            {
                                StageScript.MochimonoUseMove(ref m_tMessage, m_tItemCommand.SelectedItem, m_pSelectedPerson, false, true);

                                m_peopleBox.ResetPersonItem();
                                m_eUItemStatus = E_UNITITEM_STATUS.E_UITEM_MESSSAGE;
                            }
                        }
                        break;
                    case E_UNITITEM_STATUS.E_UITEM_CC:
                        {
                            // When the class-change screen ends, the flow goes to the command
                            // menu, not back to the item list. m_tItemCommand keeps its old box
                            // until アイテム or 統合 builds a new one.
                            m_tCC.Move();
                            if (m_tCC.IsEnd)
                            {
                                m_tCC = null;
                                m_eUItemStatus = E_UNITITEM_STATUS.E_UITEM_COMMAND;
                            }
                        }
                        break;
                    case E_UNITITEM_STATUS.E_UITEM_CC2:
                        {
                            m_tCC2.Move();
                            if (m_tCC2.IsEnd)
                            {
                                m_tCC2 = null;
                                m_eUItemStatus = E_UNITITEM_STATUS.E_UITEM_COMMAND;
                            }
                        }
                        break;
                    case E_UNITITEM_STATUS.E_UITEM_MESSSAGE:
                        {
                            // m_tMessage can still be null if the use routine set none. In that
                            // case the state returns to the command menu on this same step.
                            if (m_tMessage != null)
                            {
                                m_tMessage.Move();
                            }
                            if (m_tMessage == null || m_tMessage.IsEnd)
                            {
                                m_eUItemStatus = E_UNITITEM_STATUS.E_UITEM_COMMAND;
                            }
                        }
                        break;
                    case E_UNITITEM_STATUS.E_UITEM_ITEM_DISPOSE:
                        {
                            UItemItemDispose();
                        }
                        break;
                    case E_UNITITEM_STATUS.E_UITEM_SHOP:
                        {
                            // After the shop closes, the unit list is refreshed, because purchases
                            // and sales change what units hold.
                            m_pShop.Move();
                            if (m_pShop.IsEnd)
                            {
                                m_pShop = null;                 
                                m_peopleBox.ResetPersonItem();
                                m_eUItemStatus = E_UNITITEM_STATUS.E_UITEM_COMMAND;
                            }
                        }
                        break;
                }
            }
		}

		protected void UItemSelectMove()
		{
			// m_pCursorPerson was taken at the top of Move, before this call moves the cursor.
			// Button 0 therefore confirms the row that was selected when the frame began.
			m_peopleBox.Move();
			
			if(InputKey.IsButton0Down)
			{			
				m_pSelectedPerson = m_pCursorPerson;	
				
				// IsActive is set to 2 here and back to 1 on cancel in UItemCommandMove. The merge
				// screen uses the same two values on its own boxes.
				m_peopleBox.IsActive = 2;
				m_eUItemStatus = E_UNITITEM_STATUS.E_UITEM_COMMAND;
			}
			
			else if(InputKey.IsButton1Down)
			{
				// Button 1 here leaves the whole screen and starts a fade-out.
				m_isEnd = true;
				GameStartScript.FadeInOutState=FadeInOut.E_FADE_OUT;	
			}
			else if(InputKey.IsButton3Down)
			{
				m_isPersonStatus = true;
				NGUI2D.UpdateDrawOff();
			}
		}
        /// <summary>
        /// IsNo == 0 means the player confirmed; only then is the item removed and the item list
        /// rebuilt so it no longer shows the removed entry; an emptied list goes back to the command
        /// menu, as アイテム does for a unit with nothing.
        /// </summary>
        protected void UItemItemDispose() {
            m_tDisposeConfirm.Move();
            if(m_tDisposeConfirm.IsEnd)
            {
                if (m_tDisposeConfirm.IsNo == 0)
                {
                    // EquipDefault runs after the removal, because the discarded item may have
                    // been the equipped one.
                    m_pSelectedPerson.PersonData.ItemList.Remove(m_tItemCommand.SelectedItem);
                    m_pSelectedPerson.EquipDefault();
                    m_peopleBox.ResetPersonItem();
                    m_tCommand2 = null;

                    // The list box is rebuilt rather than refreshed, so that the discarded entry
                    // no longer appears in it.
                    m_tItemCommand = new ItemCommandBox(m_pSelectedPerson, "junbi_item");
                }
                m_tDisposeConfirm = null;
                m_eUItemStatus = E_UNITITEM_STATUS.E_UITEM_ITEM;
                if (m_tItemCommand.GetMaxCnt() < 0)
                {
                    m_tItemCommand = null;
                    m_eUItemStatus = E_UNITITEM_STATUS.E_UITEM_COMMAND;
                }
            }
        }
		protected void UItemCommandMove()//キャラクター動作選択
		{
			m_tCommand.Move();
			
			if(InputKey.IsButton0Down)
			{
				// Commands are matched by the text of the selected row.
				switch(m_tCommand.GetSelectedItem().CommandStr)
				{
	               	case "アイテム":
                    {
                        m_tItemCommand = new ItemCommandBox(m_pSelectedPerson, "junbi_item");
	                    // GetMaxCnt below 0 means the unit holds no items. In that case no state
	                    // change happens, and only a hint is shown.
	                    if (m_tItemCommand.GetMaxCnt() >= 0)
	                    {
	                        m_tItemCommand.SetPanelNum(3);
	                        m_eUItemStatus = E_UNITITEM_STATUS.E_UITEM_ITEM;
	                    }
	                    else
	                    {
                            m_tItemCommand = null;
	                        CommonFunctions.SetHintMessage("アイテムがありません");
	                    }
	                }
	                break;
                    case "ショップ":
                    {
                        m_eUItemStatus = E_UNITITEM_STATUS.E_UITEM_SHOP;
                        m_pShop = new Shop(m_pSelectedPerson, true);
                    }
                    break;
                   	// The storage entry's text comes from Global.YusoutaiName, so these two labels
                   	// are the values it is expected to hold.
                   	case "スキマ倉庫":
                   	case "大ちゃんポケット":
	                    {
	                        m_eUItemStatus = E_UNITITEM_STATUS.E_UITEM_YUSOUTAI;
	                        m_tYusoutai = new Yusoutai(m_pSelectedPerson);
	                    }
	                    break;
	                case "交換":
                    {
                        // Exchange only switches state here; UItemExchangeTargetMove reuses the
                        // target list built in the constructor.
                        m_eUItemStatus = E_UNITITEM_STATUS.E_UITEM_EXCHANGETARGET;
                    }
	                    break;
                    case "統合":
                        {
                            // Merge uses the ItemCommandBoxYuugen list shifted 150 to the left.
                            // UItemMergeMove shifts the candidate list 150 to the right, so the
                            // two boxes are offset in opposite directions.
                            m_tItemCommand = new ItemCommandBoxYuugen(m_pSelectedPerson, "junbi_item");
                            if (m_tItemCommand.GetMaxCnt() >= 0)
                            {
                                m_tItemCommand.SetPanelNum(3);
                                Rect rtTmp = m_tItemCommand.DispRect;
                                rtTmp.x -= 150;
                                m_tItemCommand.DispRect = rtTmp;

                                m_eUItemStatus = E_UNITITEM_STATUS.E_UITEM_MERGE;
                            }
                            else
                            {
                                m_tItemCommand = null;
                                CommonFunctions.SetHintMessage("アイテムがありません");
                            }
                        }
                        break;
	            }
	        }
	        
	        else if(InputKey.IsButton1Down)
	        {
	        	// Cancel reactivates the unit list and clears the selection, so Draw falls back to
	        	// showing the cursor unit.
	        	m_peopleBox.IsActive = 1;
	            m_pSelectedPerson = null ;
	            
	            m_eUItemStatus = E_UNITITEM_STATUS.E_UITEM_SELECT;
	        }
		}

		protected void UItemItemItemMove()
		{
			// bEnd marks equip and unequip, which act at once and close the submenu. 使う and 捨てる
			// instead move to their own states.
			bool bEnd = false;
			
			m_tCommand2.Move();
			if(InputKey.IsButton0Down)
			{
				string key = m_tCommand2.GetSelectedItem().CommandStr;
				switch(key)
				{
					case "外す":
					{
						// Equip(null) is how the current equipment is taken off.
						m_pSelectedPerson.Equip(null);
						bEnd = true;
					}
					break;
					
					case "装備":
					{
						m_pSelectedPerson.Equip(m_tItemCommand.SelectedItem);
						bEnd = true;
					}
					break;
					
					case "使う":
					{
						m_eUItemStatus = E_UNITITEM_STATUS.E_UITEM_ITEM_USE;
					}
					break;
					case "捨てる":
					{
						m_eUItemStatus = E_UNITITEM_STATUS.E_UITEM_ITEM_DISPOSE;
                        m_tDisposeConfirm = new Confirm(m_tItemCommand.SelectedItem.DispName + "を捨てます。\nよろしいですか？");
					}
					break;
				}
			}
			
			// Checked after the switch, so that both cancel and an equip change drop m_tCommand2
			// and return to the item list.
			if(InputKey.IsButton1Down||bEnd)
			{
				m_tCommand2 = null;
				m_eUItemStatus = E_UNITITEM_STATUS.E_UITEM_ITEM;
				
			}
			
		}

		protected void UItemItemMove()
		{
			m_tItemCommand.Move();
			
			if(InputKey.IsButton0Down)
			{
				Item tmpItem = m_tItemCommand.SelectedItem;//現在選択中のアイテム

				// At most one of 外す, 装備 and 使う is offered, tested in that order, and 捨てる is always
				// appended. The submenu therefore has one or two entries. For example, an equipped
				// item shows 外す and 捨てる even if it could also be used.
				var vec = new List<CommandItem>();

				//装備中なら外す
				if(m_pSelectedPerson.PersonData.EquipItem == tmpItem)
					vec.Add(new CommandItem("外す"));
				
				//装備できれば装備できるように表示
				else if(m_pSelectedPerson.IsEquipable(tmpItem))
					vec.Add(new CommandItem("装備"));

				//使用できれば使用できるように表示
				else if(m_pSelectedPerson.IsUsable(tmpItem))
					vec.Add(new CommandItem("使う"));

                vec.Add(new CommandItem("捨てる"));

				m_tCommand2=new CommandBox(vec, "junbi_item_item");
				m_tCommand2.SetPanelNum(4);

				Rect tmpRect = new Rect(m_tCommand2.DispRect);
				
				// The action submenu is placed 170 to the right of its default position.
				tmpRect.x+=170;
				m_tCommand2.DispRect=tmpRect;
				m_eUItemStatus = E_UNITITEM_STATUS.E_UITEM_ITEM_ITEM;
			}
			
			else if(InputKey.IsButton1Down)
			{
				m_tItemCommand = null;
				m_eUItemStatus = E_UNITITEM_STATUS.E_UITEM_COMMAND;
			}
		}

		protected void UItemYusoutaiMove()
		{
			// Storage changes the unit's items, so the unit list is refreshed when it closes.
			m_tYusoutai.Move();
			if(m_tYusoutai.IsEnd())
			{
				m_peopleBox.ResetPersonItem();
				m_eUItemStatus = E_UNITITEM_STATUS.E_UITEM_COMMAND;
				NGUI2D.UpdateDrawOff();
			}
		}

		protected void UItemExchangeTargetMove()
		{
			// Cancel is checked before the list moves. The later button 0 check does not look at
			// the state, so a press of both buttons on one frame still starts an exchange.
			if(InputKey.IsButton1Down)
			{
				m_eUItemStatus = E_UNITITEM_STATUS.E_UITEM_COMMAND;
				NGUI2D.UpdateDrawOff();
			}
			
			m_targetUnitCommandBox.Move();
			
			if(InputKey.IsButton0Down)
			{
                // The partner is looked up by the row's text in GameStartScript.GD, not in
                // m_vtPeople.
                m_pTargetPerson= GameStartScript.GD.GetPersonData(m_targetUnitCommandBox.GetSelectedItem().CommandStr, true);

				m_eUItemStatus = E_UNITITEM_STATUS.E_UITEM_EXCHANGE;
				m_itemChange = new ItemChange(m_pSelectedPerson, m_pTargetPerson, 4);
			}
		}

		protected void UItemExchangeMove()
		{
			// Cancel returns to the choice of partner, not to the command menu. It refreshes the
			// unit list because items may have moved. On any other frame, ItemChange handles the
			// input.
			if(InputKey.IsButton1Down)
			{
                m_eUItemStatus = E_UNITITEM_STATUS.E_UITEM_EXCHANGETARGET;
                NGUI2D.UpdateDrawOff();
                m_peopleBox.ResetPersonItem();

				m_itemChange = null ;
			}
			else m_itemChange.Move();
		}


		/// <summary>
		/// Runs in two phases, keyed on m_pMergeSelectedItem. First the player picks a source item
		/// from the unit's list, and the candidate list is rebuilt whenever the highlighted item
		/// changes. Then the player picks a candidate, which MergeDone pours into the source.
		/// </summary>
		protected void UItemMergeMove()//同じアイテムを集めて統合。上限に達したアイテム群をか、移動して消すことで統合
		{
			if(m_pMergeSelectedItem == null)
			{
				// The selection is captured before Move so that a change of cursor can be detected
				// by comparing before and after.
				Item tmpItem = m_tItemCommand.SelectedItem;
				m_tItemCommand.Move();
				
				//初回か選択が変わった時
				if(m_tMergeTargetList ==null || tmpItem!=m_tItemCommand.SelectedItem)
				{
                    // GetAllSameItems gathers matching items from all allied units in
                    // GD.MasterAllMikataPeople. Each result is wrapped as an
                    // ItemCommandPersonItem, so that MergeDone can read its ItemOne and PersonHas.
                    List<ItemPerson> tmpresult = CommonFunctions.GetAllSameItems(m_pSelectedPerson, m_tItemCommand.SelectedItem, GameStartScript.GD.MasterAllMikataPeople, true);

					List<CommandItem> tmpResultCommand = tmpresult.Select(i => new ItemCommandPersonItem(i)).Cast<CommandItem>().ToList();
					
					m_tMergeTargetList = new CommandBoxItemMerge(m_pSelectedPerson, tmpResultCommand);
					
					Rect rtTmp = m_tMergeTargetList.DispRect;
					rtTmp.x += 150;
					m_tMergeTargetList.DispRect = rtTmp;
				}
				
				// A source item is accepted only if at least one candidate exists, that is,
				// GetMaxCnt is 0 or more.
				if( InputKey.IsButton0Down  && m_tMergeTargetList!=null && m_tMergeTargetList.GetMaxCnt() >= 0)//使用するアイテムを
				{
					m_pMergeSelectedItem = m_tItemCommand.SelectedItem ;
				}
				
				else if( InputKey.IsButton1Down )//所持アイテムを選ぼうとしていない時にキャンセルしたら
				{
					m_tMergeTargetList = null;
					m_eUItemStatus = E_UNITITEM_STATUS.E_UITEM_COMMAND;
                    NGUI2D.UpdateDrawOff();
				}
			}
			else if(m_tMergeTargetList != null && m_pMergeSelectedItem !=null)
			{
				m_tMergeTargetList.Move();
				if(InputKey.IsButton1Down)
				{
					//統合元のアイテム選択に戻る
					m_pMergeSelectedItem = null;
				}
				else if(InputKey.IsButton0Down && m_pMergeSelectedItem != ((ItemCommandPersonItem)(m_tMergeTargetList.GetSelectedItem())).ItemOne)//統合終了の合図
				{
                    MergeDone();
				}
			}
		}

        /// <summary>
        /// nMergeNum is the room left in the source item. If the target fits, the target is emptied
        /// and removed from its owner's list, or from GD.YusouData when PersonHas is null, and
        /// unequipped if it was equipped. Otherwise only the room is moved. Example: a source at
        /// Kaisuu 3 of MaxKaisuu 10 has room 7. A target of 5 gives a source of 8 and removes the
        /// target; a target of 9 gives 10 and leaves the target at 2.
        /// </summary>
        protected void MergeDone()
        {
            ItemCommandPersonItem tmp = (ItemCommandPersonItem)(m_tMergeTargetList.GetSelectedItem());
            int nMergeNum = m_pMergeSelectedItem.MaxKaisuu - m_pMergeSelectedItem.Kaisuu;
            if (nMergeNum >= tmp.ItemOne.Kaisuu)
            {
                m_pMergeSelectedItem.Kaisuu += tmp.ItemOne.Kaisuu;
                tmp.ItemOne.Kaisuu = 0;

                if (tmp.PersonHas != null)
                {
                    tmp.PersonHas.PersonData.ItemList.Remove(tmp.ItemOne);
                    if (tmp.PersonHas.PersonData.EquipItem == tmp.ItemOne)
                    {
                        tmp.PersonHas.PersonData.EquipItem = null;
                    }
                }
                else
                {
                    GameStartScript.GD.YusouData.RemoveItem(tmp.ItemOne);
                }
            }
            else
            {
                m_pMergeSelectedItem.Kaisuu += nMergeNum;
                tmp.ItemOne.Kaisuu -= nMergeNum;
            }
            m_pMergeSelectedItem = null;
            m_tMergeTargetList = null;//一度消さないと続けて操作できない

            //リフレッシュ用
            Rect rtTmp = new Rect(m_tItemCommand.DispRect);
            int nTmp = m_tItemCommand.GetSelectedCnt();

            m_tItemCommand = new ItemCommandBoxYuugen(m_pSelectedPerson, "junbi_item");
            m_tItemCommand.DispRect = rtTmp;
            m_tItemCommand.SetSelectedCnt(0, nTmp);
            m_tItemCommand.SetPanelNum(3);
        }

        /// <summary>
        /// Uses the same states as Move. After the state's own box, Draw shows the selected unit's
        /// status at the top right. While a partner is being chosen, it also shows the highlighted
        /// partner's status at the top left. When no unit is selected, it shows the cursor unit's
        /// status instead.
        /// </summary>
        public override void Draw()
        {
            if (m_isPersonStatus)
            {
                GameStartScript.GStageScript.PersonStatusDraw(m_pCursorPerson);
            }
            else
            {
                switch (m_eUItemStatus)
                {
                    case E_UNITITEM_STATUS.E_UITEM_CC:
                        {
                            if (m_tCC != null)
                            {
                                m_tCC.Draw(-1);
                            }
                        }
                        break;
                    case E_UNITITEM_STATUS.E_UITEM_CC2:
                        {
                            if (m_tCC2 != null)
                            {
                                m_tCC2.Draw(-1);
                            }
                        }
                        break;
                    case E_UNITITEM_STATUS.E_UITEM_SELECT:
                        {
                            UItemSelectDraw();
                        }
                        break;

                    case E_UNITITEM_STATUS.E_UITEM_COMMAND:
                        {
                            UItemCommandDraw();
                        }
                        break;
                    case E_UNITITEM_STATUS.E_UITEM_ITEM:
                        {
                            UItemItemDraw();
                        }
                        break;
                    case E_UNITITEM_STATUS.E_UITEM_YUSOUTAI:
                        {
                            UItemYusoutaiDraw();
                        }
                        break;
                    case E_UNITITEM_STATUS.E_UITEM_EXCHANGETARGET:
                        {
                            UItemExchangeTargetDraw();
                        }
                        break;
                    case E_UNITITEM_STATUS.E_UITEM_EXCHANGE:
                        {
                            UItemExchangeDraw();
                        }
                        break;
                    case E_UNITITEM_STATUS.E_UITEM_MERGE:
                        {
                            UItemMergeDraw();
                        }
                        break;
                    case E_UNITITEM_STATUS.E_UITEM_ITEM_ITEM:
                        {
                            UItemItemItemDraw();
                        }
                        break;
                    case E_UNITITEM_STATUS.E_UITEM_ITEM_DISPOSE:
                        {
                            m_tDisposeConfirm.Draw();
                        }
                        break;
                    case E_UNITITEM_STATUS.E_UITEM_MESSSAGE:
                        {
                            if (m_tMessage != null)
                            {
                                m_tMessage.Draw();
                            }
                        }
                        break;
                    case E_UNITITEM_STATUS.E_UITEM_SHOP:
                        {
                            if(m_pShop != null)
                            {
                                m_pShop.Draw();
                            }
                        }
                        break;
                }

                if (m_pSelectedPerson != null)
                {
                    GameStartScript.GStageScript.DrawPersonStatusOnMap(m_pSelectedPerson, new Rect(Screen.width - 270, 10, 220, 90));
                    if (m_eUItemStatus == E_UNITITEM_STATUS.E_UITEM_EXCHANGETARGET)
                    {
                        // The lookup goes by row text and may return null, so the partner panel is
                        // simply skipped in that case.
                        var p = GameStartScript.GD.GetPersonData(m_targetUnitCommandBox.GetSelectedItem().CommandStr, true);
                        if (p != null)
                        {
                            GameStartScript.GStageScript.DrawPersonStatusOnMap("junbi2", p, new UnityEngine.Rect(50, 10, 220, 90));
                        }
                    }
                }
                else if (m_pCursorPerson != null)
                {
                    GameStartScript.GStageScript.DrawPersonStatusOnMap(m_pCursorPerson, new Rect(Screen.width - 270, 10, 220, 90));
                }
            }           
		}

		protected void UItemSelectDraw()//キャラクター選択状態
		{
			m_peopleBox.Draw(null);
		}

		/// <summary>
		/// Each draw helper first calls the helper for the level below, so the earlier menus stay
		/// visible under the newest box.
		/// </summary>
		protected void UItemCommandDraw()//キャラクター情報表示、コマンド選択
		{
			UItemSelectDraw();
			m_tCommand.Draw();
		}

		protected void UItemItemDraw()//アイテム欄表示
		{
			UItemCommandDraw();
			m_tItemCommand.Draw();
		}

		protected void UItemItemItemDraw()//アイテムで何しようか表示
		{
			UItemItemDraw();
			if(m_tCommand2 != null)
            {
                m_tCommand2.Draw();          
            }
		}

		protected void UItemYusoutaiDraw()
		{
			m_tYusoutai.Draw();
		}

		protected void UItemExchangeTargetDraw()//キャラ一覧表示
		{
			UItemSelectDraw();
			m_targetUnitCommandBox.Draw();
		}

		protected void UItemExchangeDraw()//交換する相手の倉庫も
		{			
			if(m_itemChange != null)
			{
				m_itemChange.Draw();
			}
		}

		/// <summary>
		/// IsActive follows the phase: the box taking input gets 1, and the other box gets 0 or 2.
		/// The unit's ShortName is drawn in a 35-high strip placed 40 above the item list.
		/// </summary>
		protected void UItemMergeDraw()//選んだキャラからメニュー描きつつ、下に統合アイテム候補群を表示
		{
			if(m_pMergeSelectedItem!=null)
			{
				NGUI2D.DrawUILabel("junbi_title",new UnityEngine.Rect(UnityEngine.Screen.width/2-100,100,200,30), "統合されるアイテムを選んで下さい", 26,Color.yellow,UIWidget.Pivot.Center,false);
			}
			else
			{
				NGUI2D.DrawUILabel("junbi_title",new UnityEngine.Rect(UnityEngine.Screen.width/2-100,100,200,30), "アイテム統合", 26,Color.yellow,UIWidget.Pivot.Center,false);
			}
			
			if(m_pMergeSelectedItem == null)
			{
				m_tItemCommand.IsActive=1;
				if(m_tMergeTargetList != null)
					m_tMergeTargetList.IsActive=0;
			}
			else
			{
				if(m_tMergeTargetList != null)
					m_tMergeTargetList.IsActive=1;
				m_tItemCommand.IsActive=2;
			}
			
			if(m_tMergeTargetList != null)
            {
                m_tMergeTargetList.Draw();                   
            }

			m_tItemCommand.Draw();
	
			Rect tmpRect = new Rect(m_tItemCommand.DispRect);
			tmpRect.y-=40;
			tmpRect.height=35;
			NGUI2D.DrawBrightFlatOutline("merge_person_skin",tmpRect,m_tItemCommand.SkinColor, false, 0.8f, 0);
			NGUI2D.DrawUILabel("merge_person",tmpRect,m_pSelectedPerson.ShortName);
		}
	}
}
