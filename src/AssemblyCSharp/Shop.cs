/*
 * Drives a shop menu for one person as a state machine on m_eShopStatus. A top CommandBox picks a
 * mode, and each mode's Move method handles list input, a yes/no Confirm, and the money and item
 * changes on yes. Move and Draw dispatch on the same status; sell, repair and improve share one
 * list field and one draw method. Leaving a mode nulls its list object, and IsEnd reports that
 * button 1 closed the shop.
 */
using UnityEngine;
using System.Collections.Generic;
namespace AssemblyCSharp
{
	public class Shop
	{
		E_SHOP_STATUS m_eShopStatus;
		bool m_isJunbi;
		bool m_isEnd;
		CommandItemShopBuy m_tBuyItemCommand = null;
		/// <summary>
		/// Holds the sell, repair or improve list, whichever mode is active; the modes never
		/// overlap, so one field is enough.
		/// </summary>
		ItemCommandBox m_tSellItemCommand = null;
		CommandBox m_tCommandBox = null;
		PersonScript m_pPerson = null;
		Confirm m_tConfirm = null;
		public Shop (PersonScript pPerson,bool isJunbi)
		{
			m_pPerson = pPerson;
			m_isJunbi = isJunbi;
			
			List<CommandItem> tList = new List<CommandItem>();
			tList.Add(new CommandItem("買う"));
			tList.Add(new CommandItem("売る"));
			tList.Add(new CommandItem("修理"));
			// These strings double as the switch keys in CommandMove, so a changed label needs its
			// case changed too.
			m_tCommandBox = new CommandBox(tList);
		}
		
		public void Move()
		{
			switch(m_eShopStatus)
			{
			case E_SHOP_STATUS.E_SHOP_COMMAND:
				CommandMove();
				break;
			case E_SHOP_STATUS.E_SHOP_BUY:
				BuyMove();
				break;
			case E_SHOP_STATUS.E_SHOP_SELL:
				SellMove();
				break;
			case E_SHOP_STATUS.E_SHOP_SHUURI:
				ShuuriMove();
				break;
			case E_SHOP_STATUS.E_SHOP_IMPROVE:
				ImproveMove();
				break;
			}
		}
		
		protected void CommandMove()
		{
			m_tCommandBox.Move();
			if(InputKey.IsButton1Down) {
				m_isEnd = true;
			} else if(InputKey.IsButton0Down) {
				string sCommand = m_tCommandBox.GetSelectedItem().CommandStr;
				switch(sCommand) {
				case "買う":
					m_eShopStatus = E_SHOP_STATUS.E_SHOP_BUY;
					m_tBuyItemCommand = new CommandItemShopBuy(m_pPerson,"shop");
					break;
				case "売る":
					m_tSellItemCommand = new CommandItemShopSell(m_pPerson,"shop");
					m_eShopStatus = E_SHOP_STATUS.E_SHOP_SELL;
					break;
				case "修理":
					m_eShopStatus = E_SHOP_STATUS.E_SHOP_SHUURI;
					m_tSellItemCommand = new CommandItemShopShuuri(m_pPerson,"shop");
					break;
				case "改造":
					m_eShopStatus = E_SHOP_STATUS.E_SHOP_IMPROVE;
					m_tSellItemCommand = new CommandItemShopShuuri(m_pPerson,"shop");
					break;
				}
				// A negative GetMaxCnt means the new list has no entries, so the mode is undone on
				// the same frame with a hint. Both fields are tested because the one not set this
				// time was nulled when its mode was left.
				if((m_tBuyItemCommand != null && m_tBuyItemCommand.GetMaxCnt() < 0) 
					|| (m_tSellItemCommand != null && m_tSellItemCommand.GetMaxCnt() < 0)) {
					CommonFunctions.SetHintMessage("アイテムがありません");
					m_eShopStatus = E_SHOP_STATUS.E_SHOP_COMMAND;
					m_tSellItemCommand = null;
					m_tBuyItemCommand = null;
				}
			}
		}
		
		protected void BuyMove()
		{
			if(m_tConfirm != null) {
				m_tConfirm.Move ();
				if (m_tConfirm.IsEnd) {
					if (m_tConfirm.IsNo == 0) {
						// An item IsInfinity reports as unlimited is handed over as a new Item
						// built from its BaseName, so the listed entry stays in the shop;
						// otherwise the listed instance itself goes to the buyer.
						Item i = m_tBuyItemCommand.SelectedItem;
						if(ShopData.IsInfinity(m_tBuyItemCommand.SelectedItem)) {
							i = new Item(m_tBuyItemCommand.SelectedItem.BaseName);
						}
						// With 7 or more carried items the purchase goes to YusouData instead of
						// the person's list.
						if(m_pPerson.PersonData.ItemList.Count >= 7) {
							GameStartScript.GD.YusouData.AddItem(i);
							GameStartScript.SetHintMessage("持ち物が一杯なので輸送隊に送られました");
						} else {
							m_pPerson.PersonData.ItemList.Add(i);
						}
						// Cost is taken from the listed item, and ShopData.Remove leaves unlimited
						// items in stock.
						GameStartScript.GD.setting2.DwMoeny -= m_tBuyItemCommand.SelectedItem.Cost;
						ShopData.Remove(m_tBuyItemCommand.SelectedItem);
						m_tBuyItemCommand.SetInit ();
					}
					m_tConfirm = null;
				}
			} else {
				m_tBuyItemCommand.Move ();
				if (InputKey.IsButton1Down) {
					m_tBuyItemCommand = null;
					m_eShopStatus = E_SHOP_STATUS.E_SHOP_COMMAND;
				} else if (InputKey.IsButton0Down) {
					m_tBuyItemCommand.Move ();
					if (InputKey.IsButton1Down) {
						m_tBuyItemCommand = null;
						m_eShopStatus = E_SHOP_STATUS.E_SHOP_COMMAND;
					} else if (InputKey.IsButton0Down) {
						// Funds are checked before the confirm is shown; with too little money
						// only a hint appears and the list stays open.
						if(GameStartScript.GD.setting2.DwMoeny >= m_tBuyItemCommand.SelectedItem.Cost) {
							m_tConfirm = new Confirm(m_tBuyItemCommand.SelectedItem.DispName + "を買います。よろしいですか？");
							m_tConfirm.SetPanel(2);
							m_tConfirm.SetKey("shop_confirm");
						} else {
							CommonFunctions.SetHintMessage("お金が足りません");
						}
					}
				}
			}
		}
		
		protected void SellMove()
		{
			if(m_tConfirm != null) {
				m_tConfirm.Move ();
				if (m_tConfirm.IsEnd) {
					if (m_tConfirm.IsNo == 0) {
						// The item leaves the person's list and EquipDefault runs on the person.
						// SellCost is credited, and the same instance goes into the shop stock.
						m_pPerson.PersonData.ItemList.Remove(m_tSellItemCommand.SelectedItem);
						m_pPerson.EquipDefault();
						GameStartScript.GD.setting2.DwMoeny += m_tSellItemCommand.SelectedItem.SellCost;
						ShopData.Add(m_tSellItemCommand.SelectedItem);
						// The sell list is rebuilt so the sold item drops out; if nothing is left
						// to sell, the shop returns to the top command.
						m_tSellItemCommand = new CommandItemShopSell(m_pPerson,"shop");
						if(m_tSellItemCommand.GetMaxCnt() < 0) {
							m_eShopStatus = E_SHOP_STATUS.E_SHOP_COMMAND;
							m_tSellItemCommand = null;
						}
					}
					m_tConfirm = null;
				}
			} else {
				m_tSellItemCommand.Move();
				if (InputKey.IsButton1Down) {
					m_tSellItemCommand = null;
					m_eShopStatus = E_SHOP_STATUS.E_SHOP_COMMAND;
				} else if (InputKey.IsButton0Down) {
					m_tConfirm = new Confirm(m_tSellItemCommand.SelectedItem.DispName + "を売ります。よろしいですか？");
					m_tConfirm.SetPanel(2);
					m_tConfirm.SetKey("shop_confirm");
				}
			}
		}
		
		protected void ShuuriMove()
		{
			if(m_tConfirm != null) {
				m_tConfirm.Move ();
				if (m_tConfirm.IsEnd) {
					if (m_tConfirm.IsNo == 0) {
						// Repair charges TotalFixCost and sets Kaisuu back to MaxKaisuu, so an
						// item at 10 of 30 ends at 30. The list is then rebuilt to show the new
						// state.
						GameStartScript.GD.setting2.DwMoeny -= m_tSellItemCommand.SelectedItem.TotalFixCost;
						m_tSellItemCommand.SelectedItem.Kaisuu = m_tSellItemCommand.SelectedItem.MaxKaisuu;
						m_tSellItemCommand = new CommandItemShopShuuri(m_pPerson,"shop");
					}
					m_tConfirm = null;
				}
			} else {
				m_tSellItemCommand.Move();
				if (InputKey.IsButton1Down) {
					m_tSellItemCommand = null;
					m_eShopStatus = E_SHOP_STATUS.E_SHOP_COMMAND;
				} else if (InputKey.IsButton0Down) {
					// A TotalFixCost of zero or less means nothing to repair, so no confirm opens
					// and no money moves.
					if(m_tSellItemCommand.SelectedItem.TotalFixCost > 0) {
						if(GameStartScript.GD.setting2.DwMoeny >= m_tSellItemCommand.SelectedItem.TotalFixCost) {
							m_tConfirm = new Confirm(m_tSellItemCommand.SelectedItem.DispName + "を修理します。よろしいですか？");
							m_tConfirm.SetPanel(2);
							m_tConfirm.SetKey("shop_confirm");
						} else {
							CommonFunctions.SetHintMessage("お金が足りません");
						}
					} else {
						CommonFunctions.SetHintMessage("修理の必要ありません");
					}
				}
			}
		}
		
		protected void ImproveMove()
		{
			// Improve mode only shows its list and leaves on button 1; it has no confirm or change
			// step.
			m_tSellItemCommand.Move();
			if (InputKey.IsButton1Down) {
				m_tSellItemCommand = null;
				m_eShopStatus = E_SHOP_STATUS.E_SHOP_COMMAND;
			}
		}
		
		public bool IsEnd {
			get { return m_isEnd; }
		}
		
		public void Draw()
		{
			// Money is drawn every frame in every mode, before the mode's own view.
			CommonFunctions.DrawMoney(new Rect(50, 50, 150, 30));
			switch(m_eShopStatus)
			{
			case E_SHOP_STATUS.E_SHOP_COMMAND:
				CommandDraw();
				break;
			case E_SHOP_STATUS.E_SHOP_BUY:
				BuyDraw();
				break;
			case E_SHOP_STATUS.E_SHOP_SELL:
			case E_SHOP_STATUS.E_SHOP_SHUURI:
			case E_SHOP_STATUS.E_SHOP_IMPROVE:
				SellDraw();
				break;
			}
		}
		protected void CommandDraw()
		{
			m_tCommandBox.Draw();
		}
		
		protected void BuyDraw()
		{
			if(m_tBuyItemCommand != null){
				m_tBuyItemCommand.Draw();
			}
			if(m_tConfirm != null) {
				m_tConfirm.Draw();
			}
		}
		
		/// <summary>
		/// Shared by sell, repair and improve because all three keep their list in
		/// m_tSellItemCommand; the confirm is drawn after the list.
		/// </summary>
		protected void SellDraw()
		{
			if(m_tSellItemCommand != null){
				m_tSellItemCommand.Draw();
			}
			if(m_tConfirm != null) {
				m_tConfirm.Draw();
			}
		}
	}
}
