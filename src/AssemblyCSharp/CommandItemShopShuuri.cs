/*
 * A variant of the sell list that leaves out items of kind E_OTHER and shows, for each row,
 * remaining and maximum uses and the item's TotalFixCost.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class CommandItemShopShuuri : CommandItemShopSell
	{
		public CommandItemShopShuuri (PersonScript p, string sKey) : base(p,sKey){
			m_tCommandList.RemoveAll (it => ((ItemCommandItem)it).ItemOne.ItemKind==E_ItemKind.E_OTHER);
			// Init runs again after filtering, so the row count and box height match the shorter
			// list.
			Init (m_tCommandList);
		}

		protected override void DrawItem (string sKey, int cnt, Rect rect, ItemCommandItem itemCom, Color color)
		{
			rect.width=m_rect.width-50;
			rect.x=m_rect.x+25;
			
			NGUI2D.DrawUILabel(sKey+cnt, rect,itemCom.CommandStr, 20,color,UIWidget.Pivot.Left,true,m_dwPanelNum);

			Rect r=new Rect(rect);
			Rect r3=new Rect(rect);
			
			rect.yMin+=rect.height-2;
			rect.height=1;
			
			NGUI2D.DrawUITexture(m_sKey+"_lineskin_"+cnt,rect, "line"
				,true ,false, 1.0f ,3,m_dwPanelNum);
			
			r.width-=150;

			//残り回数
			NGUI2D.DrawUILabel(sKey+cnt+"_TIME", r, itemCom.ItemOne.KaisuuNumStr+"/"+itemCom.ItemOne.MaxKaisuuStr, 20,color,UIWidget.Pivot.Right
				,true,m_dwPanelNum);
			
			// The cost label is right-aligned to the full row width, 150 pixels past the end of
			// the uses label.
			NGUI2D.DrawUILabel(sKey+cnt+"_Cost", r3, "\\"+itemCom.ItemOne.TotalFixCost.ToString(), 20,color, UIWidget.Pivot.Right
				,true,m_dwPanelNum);
		}
	}
}
