/*
 * Shows a centred, scrollable list of items for the person passed to the constructor, with each
 * entry tied to the person who holds it. Init drops entries whose ItemOne.Kaisuu is below zero,
 * counts the rows and sizes a box 250 wide, then centres it on screen. Draw uses that layout and
 * the scroll start and selection kept by the base class to draw each visible row with an icon,
 * name, count and holder. SelectedItem and SelectedPersonItem both read the entry at the base
 * class's selected index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AssemblyCSharp
{
	public class CommandBoxItemMerge : CommandBoxScrollBase
	{
		private PersonScript m_pPerson=null;

		public CommandBoxItemMerge (PersonScript p, List<CommandItem> vtItemList) : base(vtItemList,1)
		{
			m_pPerson=p;
		}
		/// <summary>
		/// 選択したアイテム
		/// </summary>
		public virtual Item SelectedItem {
			get {
				return SelectedPersonItem.ItemOne;
			}
		}
		/// <summary>
		/// 選択したアイテムをもつ人
		/// </summary>
		public virtual ItemCommandPersonItem SelectedPersonItem {
			get {
				// The entry at the selected index is cast, so it must be an ItemCommandPersonItem
				// or the cast throws.
				return (ItemCommandPersonItem)m_tCommandList[GetSelectedCnt ()];
			}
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

		protected override void Init (List<CommandItem> vtList)
		{
			// Entries are removed before the row count is taken, so the box height and scroll
			// range match the entries that are actually drawn.
			vtList.RemoveAll ((CommandItem it) => {
				return ((ItemCommandItem)it).ItemOne.Kaisuu<0;
			});
			m_tCommandList = vtList;
			// The row count rounds up, and the height uses at most MaxHeightLine rows: with one
			// column, 23 entries give m_dwYNum 23 and a height of yHeight*10+yPadding*2, while 4
			// entries give yHeight*4+yPadding*2.
			m_dwYNum= (int)Math.Ceiling((double)m_tCommandList.Count/m_dwXNum);
			
			//画面の描画設定
			//高さは一行の高さ＊一画面に表示する行数より計算
			//幅は固定
			float dwTmpYHeight=yHeight* (m_dwYNum>MaxHeightLine?MaxHeightLine:m_dwYNum)+yPadding*2;
			float dwTmpWidth=250;
			// Column width is what remains of the 250 after both paddings, split evenly across
			// m_dwXNum columns.
			xWidth=(dwTmpWidth-(xPadding*2))/m_dwXNum;
			//画面中央に表示させる
			m_rect=new Rect(Screen.width/2-dwTmpWidth/2,Screen.height/2-dwTmpYHeight/2
				, dwTmpWidth, dwTmpYHeight);
		}

		public override void Draw()
		{
			string _sKey=m_sKey;
			Rect buttonRect=new Rect(m_rect);
			// The outline is 100 wider than the list box, which leaves room for the holder column
			// drawn to the right of each row.
			buttonRect.width+=100;
			NGUI2D.DrawBrightFlatOutline (_sKey,buttonRect, m_skinColor
				,true , 0.75f, -5,m_dwPanelNum);

			// Drawing starts at the first entry of m_dwStartLine and stops at the list end or
			// after GamenMaxLine*m_dwXNum entries. Because cntDispIndex counts slots from 0, row
			// and column positions are relative to the first visible line.
			if (m_tCommandList.Count > 0) {
				//一画面に表示する数だけ描画
				int cntDispIndex=0;	
				//一番最初に描画する項目
				for( int _dwCnt=m_dwStartLine*m_dwXNum;_dwCnt<m_tCommandList.Count && _dwCnt<GamenMaxLine*m_dwXNum;_dwCnt++) {
					//文字列を設定
					ItemCommandPersonItem itemData= (ItemCommandPersonItem)m_tCommandList[_dwCnt];
					
					//表示箇所を設定
					//前から見た時のｘ添え字
					int _dwItemRow=cntDispIndex%m_dwXNum;
					//前から見た時のｙ添え字
					int _dwItemColumn=cntDispIndex/m_dwXNum;
					
					
					Rect rect=new Rect(m_rect);
					rect.height=yHeight;
					rect.width=xWidth;
					rect.y+=yPadding+_dwItemColumn*yHeight+yAmari;
					rect.x+=xPadding+_dwItemRow*xWidth;
					
					Color sColor=Color.white;
					
					// Only the entry at ItemCnt gets the arrow, and DrawArrow may recolour its
					// text. Other rows are greyed when the person can neither equip nor use the
					// item.
					if(_dwCnt==ItemCnt){
						DrawArrow(rect,ref sColor);
					}else if (!m_pPerson.IsEquipable (itemData.ItemOne) && !m_pPerson.IsUsable (itemData.ItemOne)) {
						sColor=Color.gray;
					}
					NGUI2D.DrawIcon(_sKey+"_icon_"+itemData.ItemOne.GetIconName()+cntDispIndex
						,itemData.ItemOne.GetIconName(), new Rect(rect.x,rect.y,24,24),true,0,m_dwPanelNum);
					
					rect.x+=24;
					rect.width-=24;
					
					NGUI2D.DrawUILabel(_sKey+cntDispIndex, rect,itemData.CommandStr, 20,sColor,UIWidget.Pivot.Left,true,m_dwPanelNum);
					
					Rect ritem=new Rect(rect);
					Rect ritem2=new Rect(rect);
					
					// Moving yMin to two pixels above the row bottom and then setting the height
					// to 1 turns the rect into a one-pixel divider. The following shifts make it
					// 52 wider than the label and start it 24 further right.
					rect.yMin+=rect.height-2;
					rect.height=1;
					rect.width+=100;
					
					rect.x+=24;
					rect.width-=48;
					
					NGUI2D.DrawUITexture(m_sKey+"_lineskin_"+cntDispIndex,rect, "line"
						,true ,false, 1.0f ,3,m_dwPanelNum);
					rect.width+=24;
					
					// ritem was copied after the 24-pixel icon shift, so x-8 and y+8 put the
					// 16-pixel E mark at icon x+16 to x+32, overlapping the icon's lower-right
					// corner.
					if(itemData.ItemOne == m_pPerson.PersonData.EquipItem){
						ritem.width=16;
						ritem.height=16;
						ritem.x-=8;
						ritem.y+=8;
						NGUI2D.DrawUITexture(m_sKey+"_E_", ritem, "E",true);
					}
					
					NGUI2D.DrawUILabel(_sKey+cntDispIndex+"_TIME", ritem2, itemData.ItemOne.KaisuuNumStr, 20,sColor,UIWidget.Pivot.Right
						,true,m_dwPanelNum);
					
					// Adding the width to xMin moves the left edge onto the row's right edge, so
					// the 100-wide holder label sits just past the row, inside the extra outline
					// width.
					ritem2.xMin+=ritem2.width;
					ritem2.width=100;
					// An entry with no holding person shows Global.YusoutaiName instead of a short
					// name.
					string _sPerson=itemData.PersonHas==null?Global.YusoutaiName:itemData.PersonHas.ShortName;
					NGUI2D.DrawUILabel(_sKey+cntDispIndex+"_Person", ritem2, _sPerson
						, 20,sColor,UIWidget.Pivot.Center,1f,true,m_dwPanelNum,2);
					cntDispIndex++;
				}
			}
			else{
				// This message fills the whole outline when the list is empty, including when Init
				// removed every entry.
				NGUI2D.DrawUILabel(_sKey+"_noItem", buttonRect,"アイテムがありません", 20, Color.yellow,UIWidget.Pivot.Center
					,1f,true,m_dwPanelNum,2);
			}
		}
	}
}
