/*
 * Draws a save or load menu: a centered title button over a grid of slot buttons, one per item.
 * Init sizes the panel from the item count. Draw then walks the items by index, places each in its
 * row and column, and labels it with its slot number and either its save timestamp, "NO DATA" or
 * an unusable-data label. The item at ItemCnt gets the arrow. When that item's save has a date and
 * the running game's GameTitle, it also gets a detail panel from DrawDetailData. Every widget id
 * is m_sKey plus a per-item suffix.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace AssemblyCSharp
{
	public class SaveCommandBox : CommandBox {
		
		protected bool m_isSave;

		public SaveCommandBox(List<CommandItem> vtList, bool isSave ):base(vtList, 2) {
			yHeight = 40;
			m_isSave = isSave;

			BulletDataBase tChar2 = EffectData.GetBulletData("Ground Vortex*life=0*size=4.5", 9, EffectMoveType.E_ONCESAISEI_LOOP);
			tChar2.CenterX = Screen.width/2 ;
			tChar2.CenterY = Screen.height + 200;
		}
		protected override void Init(List<CommandItem> vtList){
			m_tCommandList =  vtList;
			// Rows are the item count divided by the column count, rounded up. For example, 5
			// items in 2 columns give 3 rows, so yAll is 3 * yHeight plus padding above and below.
			m_dwYNum = (int)Math.Ceiling( (double)m_tCommandList.Count/(double)m_dwXNum );
			float yAll = yHeight * m_dwYNum + yPadding * 2;
			
			if ( m_tCommandList.Count > 0 )
			{
				xWidth = 280;
			}
			float xAll = xWidth * m_dwXNum + xPadding * 2;			
			m_rect = new Rect(Screen.width/2 - xAll/2, 100, xAll, yAll);
			
		}
		public override string Move(){
			return base.Move();
		}
		public override void Draw() {

			string key = m_sKey;
			
			Rect rectTitle = new Rect(Screen.width/2  - 140,  40,  280, 60);
			NGUI2D.DrawUITexture(key + "_T_title",  rectTitle, "button", false, 0.75f);
			string strSS = "セーブ";
			if ( !m_isSave ){
				strSS = "ロード";
			}
			NGUI2D.DrawUILabel( key + "_title", rectTitle, strSS, 25, Color.white, UIWidget.Pivot.Center, false );
			for (int ii=0; ii < m_tCommandList.Count; ii++)
			{
				// Maps the index to a grid cell, filling row by row: with 2 columns, item 3 lands
				// in column 1 of row 1.
				int xnum = (ii % m_dwXNum);
				int ynum = (ii / m_dwXNum);
				
				Rect rect = new Rect(m_rect);
				rect.height = yHeight;
				rect.width  = xWidth;
				rect.y += yPadding + ynum * yHeight;
				rect.x += xPadding + (xnum ) * (xWidth);
				
				NGUI2D.DrawUITexture(key + "_T_" + ii,  rect, "button", false, 0.75f);
				
				Color c2 = Color.white;
				// DrawArrow takes c2 by reference, so the highlighted item's labels can be drawn
				// in another color.
				if ( ii == ItemCnt )
				{
					DrawArrow(rect, ref c2);
					SaveCommandItem scm = (SaveCommandItem)m_tCommandList[ii];					
					if ( scm.SD.SaveDate != DateTime.MinValue && scm != null && scm.SD != null && scm.SD.GlobalData != null && scm.SD.GlobalData.setting1.GameTitle == GameStartScript.GD.setting1.GameTitle ) 
					{
						DrawDetailData( ii, scm );
					}
				}			

				// The 15 px shift leaves room for the slot number, which is drawn right-aligned in
				// the 20 px wide box rect2.
				rect.x += 15;
				Rect rect2 = new Rect(rect);
				rect2.width = 20;
				rect2.x += 10;
				NGUI2D.DrawUILabel( key+"_C_" + ii.ToString(), rect2, m_tCommandList[ii].CommandStr, 20, c2, UIWidget.Pivot.Right, false );
				
				SaveCommandItem sdi = (SaveCommandItem)m_tCommandList[ii];
				// A save from the same game shows its timestamp, or "NO DATA" if it has no date,
				// and the 15 px shift is undone for "NO DATA". A dateless save from elsewhere also
				// shows "NO DATA", and any other save gets the unusable-data label.
				if ( sdi != null && sdi.SD != null && sdi.SD.GlobalData != null && sdi.SD.GlobalData.setting1.GameTitle == GameStartScript.GD.setting1.GameTitle ) 
				{
					string str = sdi.SD.SaveDate.ToString( "yyyy/MM/dd HH:mm:ss" );
					if ( sdi.SD.SaveDate == DateTime.MinValue ){
						rect.x -= 15;
						str = "NO DATA";
					}
					NGUI2D.DrawUILabel( key+"time" + ii.ToString(), rect, str, 20, c2, UIWidget.Pivot.Center, false );
				}
				else if ( sdi.SD.SaveDate == DateTime.MinValue ){
					rect.x -= 15;
					string str = "NO DATA";
					NGUI2D.DrawUILabel( key+"time" + ii.ToString(), rect, str, 20, c2, UIWidget.Pivot.Center, false );
				}
				else
				{
					NGUI2D.DrawUILabel( key+"time" + ii.ToString(), rect, "使用不可データ", 20, c2, UIWidget.Pivot.Center, false );
				}
			}			
		}
		
		/// <summary>
		/// Draws a fixed 540 by 140 panel 155 px above the bottom edge. It then moves rect2 down
		/// row by row: the stage title, the turn count with OutNanidoString's colored text on the
		/// right, and the play time with OutCasualString's colored text on the right.
		/// </summary>
		protected void DrawDetailData( int num, SaveCommandItem saveDataItem ){
			SaveData s = saveDataItem.SD;
			
			Rect rect = new Rect( Screen.width/2 - 270, Screen.height - 155, 540, 140 );
			NGUI2D.DrawUITexture( "savedetail", rect,"button", false, 0.9f );
			
			Rect rect2 = new Rect(rect);
			rect2.x += 30;
			rect2.y+= 30;
			rect2.height = 25;
			if ( s.StageDataContent.m_sTitleString == "ENDING" && Global.G_dwDebug == 1 ){
				NGUI2D.DrawUILabel( "shou",  rect2, "十八章  妖怪の暴走", 20, Color.white, UIWidget.Pivot.Left , false );				
			}else{
				NGUI2D.DrawUILabel( "shou",  rect2, s.StageDataContent.m_sTitleString + "  " + s.StageDataContent.m_sSubTitle , 20, Color.white, UIWidget.Pivot.Left , false );
			}			
			rect2.y+=30;
			
			// totalTime is in seconds, and only its Hours, Minutes and Seconds parts are shown, so
			// 3725 reads as 1時間2分5秒.
			TimeSpan t = TimeSpan.FromSeconds( s.GlobalData.setting2.totalTime );
			
			rect2.x += 20;
			NGUI2D.DrawUILabel( "time3",  rect2, "ターン数", 20, Color.white, UIWidget.Pivot.Left , false );
			rect2.x += 130;
			NGUI2D.DrawUILabel( "time4",  rect2, s.StageDataContent.m_dwTurnNum+" ターン", 20, Color.white, UIWidget.Pivot.Left , false );
			
			rect2.x += 200;
			rect2.width = 80;
			string abc;Color cd;
			saveDataItem.SD.GlobalData.setting1.OutNanidoString(out abc, out cd );
			NGUI2D.DrawUILabel( "time8",  rect2, abc, 20, cd, UIWidget.Pivot.Right , false );
			
			rect2.y+= 25;
			rect2.x =rect.x;
			rect2.width = rect.width;
			rect2.x += 50;
			NGUI2D.DrawUILabel( "time0",  rect2, "プレイ時間", 20, Color.white, UIWidget.Pivot.Left , false );
			rect2.x += 130;
			NGUI2D.DrawUILabel( "time1",  rect2, t.Hours + "時間" + t.Minutes + "分" + t.Seconds + "秒", 20, Color.white, UIWidget.Pivot.Left , false );
			
			rect2.x += 200;
			rect2.width = 80;
			string cd2;
			Color  ccd;
			saveDataItem.SD.GlobalData.setting1.OutCasualString(out cd2, out ccd );
			NGUI2D.DrawUILabel( "time6",  rect2, cd2, 20, ccd, UIWidget.Pivot.Right , false );
			
		}
	}
}
