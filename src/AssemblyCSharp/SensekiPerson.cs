/*
 * Shows one ally's outcome. On the first Move it builds a message. For a survivor, or anyone in
 * casual mode, the message comes from the table's "ロスト" or "生存" entry, chosen by whether LostNum
 * is above 0. Otherwise it is a line naming the stage where the person fell. Move then counts its
 * own calls. Once the count reaches m_dwMaxNum, the message has ended and the global fade is idle,
 * it starts a fade out through the shared static m_efadeinout. The person is finished when that
 * shared state later reads E_FADE_IN.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class SensekiPerson{
		protected int m_dwCnt;
		protected int m_dwMaxNum = 180 * 1;
		protected MessageDisp m_tMessage;
		protected PersonScript m_pPerson;
		protected bool m_isEnd2;
		public static FadeInOut m_efadeinout;
	
		DataContent dataContent;		
		public SensekiPerson(PersonScript p, DataContent dataContent){

			m_pPerson =p;
			this.dataContent = dataContent;	
		}
		public void Move(){
			
			if ( m_tMessage == null )
			{
				if ( GameStartScript.GD.setting1.IsCasual == 1 || !m_pPerson.IsDead ){
					if ( m_pPerson.PersonData.LostNum > 0 ){
						string str = dataContent.GetData( m_pPerson.ShortName, "ロスト" );
						m_tMessage = new MessageDisp( str, false );
					}
					else
					{						
						string str = dataContent.GetData( m_pPerson.ShortName, "生存" );
						m_tMessage = new MessageDisp( str, false );
					}
				}else{
                    string sTitleString = string.Empty;
                    string sSubTitleString = string.Empty;
                    // Tries the stage's title from SetTitleString first, then the raw
                    // LastDeadStage with a chapter suffix, then the name alone.
                    StageScript.SetTitleString(ref sTitleString, ref sSubTitleString, m_pPerson.PersonData.LastDeadStage);
                    if (!string.IsNullOrEmpty(sTitleString))
                    {
                        m_tMessage = new MessageDisp(m_pPerson.ShortName + "  " + sTitleString + "において戦線離脱", false);
                    }
                    else if (!string.IsNullOrEmpty(m_pPerson.PersonData.LastDeadStage))
                    {
                        m_tMessage = new MessageDisp(m_pPerson.ShortName + "  " + m_pPerson.PersonData.LastDeadStage + "章において戦線離脱", false);
                    }else{
						m_tMessage = new MessageDisp( m_pPerson.ShortName + "  戦線離脱", false );
					}
				}
			}
			
			m_tMessage.Move();
			m_dwCnt++;
			
			if ( IsEnd2() && !m_isEnd2 && GameStartScript.FadeInOutState == FadeInOut.E_NOTHING )
			{
				// m_isEnd2 keeps the fade out from being started more than once per person.
				m_isEnd2 = true;
				m_efadeinout = FadeInOut.E_FADE_OUT;
			}
		}
		public void Draw(){
			if ( m_tMessage != null && !m_tMessage.IsEnd )
			{
				m_tMessage.Draw();
			}
			string str = "通常";
			// Any loss picks the expression from losses alone: 10 or more, one specific ShortName,
			// or the rest. With no losses, 100 or more wins gives "笑", or "脱衣" above 400 when
			// Nanido is 0 or more, so 250 wins shows "笑".
			if ( m_pPerson.PersonData.LostNum > 0 ){
				if ( m_pPerson.PersonData.LostNum >= 10 ){
					str = "脱衣";
				}else if ( m_pPerson.ShortName == "雲山" ){
					str = "神妙";
				}else{
					str = "苦";
				}
			}else{				
				if ( m_pPerson.PersonData.WinNum >= 100 ){
					if ( m_pPerson.PersonData.WinNum > 400 && GameStartScript.GD.setting1.Nanido >= 0){
						str = "脱衣";
					}else{
						str = "笑";
					}			
				}
			}
			
			m_pPerson.DrawTatieImage("戦績", new Rect(50,50,400,800), str, 0, false, false, -1f, 0, true );
			NGUI2D.DrawUILabel( "戦績2", new Rect(400,200,400,300), "戦績:"+ m_pPerson.PersonData.WinNum + "勝" + m_pPerson.PersonData.LostNum + "敗", 24, Color.white, UIWidget.Pivot.Center, 1f, false, 0, 2 );
		}
		protected bool IsEnd2()
		{
			return m_dwCnt >= m_dwMaxNum && m_tMessage != null && m_tMessage.IsEnd;
		}
		public bool IsEnd(){
			return m_isEnd2 && m_efadeinout == FadeInOut.E_FADE_IN;
		}
	}
}
