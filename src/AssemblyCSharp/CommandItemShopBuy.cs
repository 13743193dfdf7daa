/*
 * Shop buy screen: a row of category buttons above a scrollable list of items that one person can
 * buy. SetInit asks ShopData for the selected category's items, merges duplicates into single
 * ShopItemCommandItem entries that carry a stock count, and passes them to Init, which sizes a box
 * 500 wide. Move steps the category box first and rebuilds the list whenever its selection
 * changes, then lets the base class scroll the items. DrawItem draws each row's name, uses, price
 * and stock, plus the details of the selected item below the box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace AssemblyCSharp
{
	public class ShopItemCommandItem : ItemCommandItem{
		/// <summary>
		/// Stock count; a negative value means unlimited and is shown as ∞.
		/// </summary>
		private int m_dwKosuu=1;
		
		public ShopItemCommandItem(Item item, int dwKousuu) : base(item)
		{
			m_dwKosuu=dwKousuu;
		}
		
		public string KosuuStr{
			get{
				if(m_dwKosuu<0)
					//無限だと表示する。
					return "∞";
				return (m_dwKosuu).ToString();
			}
		}
	}
	public class CommandItemShopBuy : CommandBoxScrollBase
	{
		private CommandBox m_tCommandBox;

		private PersonScript m_pPerson=null;
		public CommandItemShopBuy (PersonScript p,string sKey) : base (sKey,new List<CommandItem>(),1)
		{

			List<string> items = new List<string> (){"全","速","追","大","札","魔","他"};
			m_tCommandBox = new CommandBox(items.Select (s=>new CommandItem(s)).ToList(),items.Count,"shopItemKind");
			// The category box keeps its default size and x position but sits at y=100, above the
			// list that Init places at y=150.
			Rect r=new Rect( m_tCommandBox.DispRect);
			r.y=100;
			m_tCommandBox.DispRect=r;
			m_pPerson=p;

			// SetInit reads the selected category from m_tCommandBox, so it runs last, after both
			// fields are set.
			SetInit();
		}

		/// <summary>
		///1画面に表示する項目数
		/// </summary>
		protected override int MaxHeightLine {
			get {
				return 10;
			}
		}

		/// <summary>
		/// スクロール速度
		/// </summary>
		protected override float DefaultSpeed {
			get {
				return 1;
			}
		}

		/// <summary>
		///どのアイテムを選択しているか
		/// </summary>
		public Item SelectedItem {
			get {
				return ((ItemCommandItem)base.GetSelectedItem ()).ItemOne;
			}
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void SetInit()
		{
			m_tCommandList=null;
			List<Item> vtItems = ShopData.GetItemsList (m_tCommandBox.GetSelectedItem ().CommandStr);
			List<CommandItem> vtShopItem = new List<CommandItem> ();
			// Items match when DispName, Kaisuu and GekihaNum are all equal. Only the first item
			// of each group is added, carrying the group size, so three identical items become one
			// row with stock 3, or -1 if ShopData.IsInfinity reports the item as unlimited.
			vtItems.ForEach (it => {
				int nCnt=vtItems.Where(it2=> it2.DispName==it.DispName 
				                       && it2.Kaisuu==it.Kaisuu
				                       && it2.GekihaNum==it.GekihaNum).Count();//同じアイテムの数

				//同じ名前の者がなかったら
				if(!vtShopItem.Any(sIt=> ((ItemCommandItem)sIt).ItemOne.DispName==it.DispName 
				&& ((ItemCommandItem)sIt).ItemOne.Kaisuu == it.Kaisuu
				&&((ItemCommandItem)sIt).ItemOne.GekihaNum==it.GekihaNum)){
					if(ShopData.IsInfinity(it)){
						//無限ならー１
						nCnt=-1;
					}
					vtShopItem.Add(new ShopItemCommandItem(it,nCnt));
				}
			});
			Init (vtShopItem);
		}

		protected override void Init (List<CommandItem> vtList)
		{
			base.Init (vtList);
			m_rect.width=500;

			// The box is centred, and its height stops growing at MaxHeightLine rows, so with one
			// column 14 entries give yHeight*10+yPadding*2.
			m_rect.x=Screen.width/2-250;

			//一画面に表示する行数
			m_dwYNum= (int)Math.Ceiling((double)m_tCommandList.Count/m_dwXNum);

			//画面の描画設定
			//高さは一行の高さ＊一画面に表示する行数より計算
			//幅は固定
			m_rect.height=yHeight* (m_dwYNum>MaxHeightLine?MaxHeightLine:m_dwYNum)+yPadding*2;
			m_rect.y=150;

		}

		/// <summary>
		/// スクロール動作
		/// </summary>
		public override string Move ()
		{
			int beforeCnt=m_tCommandBox.GetSelectedCnt();
			m_tCommandBox.Move ();
			// The list is rebuilt only when the category changes, so the item list and its
			// selection stay as they are while the category stays the same.
			if (beforeCnt != m_tCommandBox.GetSelectedCnt()) {
				SetInit();
			}
			return base.Move ();
		}

		protected override void DrawItem (string sKey,int cnt, Rect rect, CommandItem itemCom, Color color,bool isTmp)
		{
			ShopItemCommandItem itemCom2 = (ShopItemCommandItem)itemCom;
			// Items the person can neither equip nor use are drawn grey, whatever colour was
			// passed in.
			if (!m_pPerson.IsEquipable (itemCom2.ItemOne) && !m_pPerson.IsUsable (itemCom2.ItemOne)) {
				color = Color.gray;
			}
			rect.width=m_rect.width-50;
			rect.x=m_rect.x+25;
			
			NGUI2D.DrawUILabel(sKey+cnt, rect,itemCom.CommandStr, 20,color,UIWidget.Pivot.Left,true,m_dwPanelNum);
			
			Rect r=new Rect(rect);
			Rect r2=new Rect(rect);
			Rect r3=new Rect(rect);
			
			rect.yMin+=rect.height-2;
			rect.height=1;
			
			NGUI2D.DrawUITexture(m_sKey+"_lineskin_"+cnt,rect, "line"
				,true ,false, 1.0f ,3,m_dwPanelNum);
			
			// All three value labels are right-aligned on copies of the row: uses end 150 pixels
			// before the row's right edge, price ends 50 before it, and stock ends at the edge.
			r.width-=150;
			r2.width-=50;
			
			NGUI2D.DrawUILabel(sKey+cnt+"_TIME", r, itemCom2.ItemOne.KaisuuNumStr+"/"+itemCom2.ItemOne.MaxKaisuuStr, 20,color,UIWidget.Pivot.Right
				,true,m_dwPanelNum);

			NGUI2D.DrawUILabel(sKey+cnt+"_Cost", r2, "\\"+itemCom2.ItemOne.Cost.ToString(), 20,color
				,UIWidget.Pivot.Right,true,m_dwPanelNum);

			NGUI2D.DrawUILabel(sKey+cnt+"_Kosuu", r3, itemCom2.KosuuStr, 20,color
				,UIWidget.Pivot.Right,true,m_dwPanelNum);

			// The category box is drawn from inside DrawItem, so it is redrawn once for every
			// visible row.
			m_tCommandBox.Draw();
			
			Rect dRect=new Rect(DispRect);
			dRect.y=DispRect.yMax;
			dRect.height=100;
			
			// Only the selected row draws its item details, in a 100-high area just below the
			// list. They go on panel 2 when m_dwPanelNum is 0 and one panel higher otherwise.
			if(GetSelectedItem()==itemCom){
				itemCom2.ItemOne.Draw(new Rect(dRect),m_pPerson,m_pPerson.UnitColor
					,m_dwPanelNum==0?2:m_dwPanelNum+1);
			}
		}
	}
}
