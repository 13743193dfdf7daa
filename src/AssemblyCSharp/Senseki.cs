/*
 * Plays the ally records one person at a time, with one SensekiPerson per master ally, all sharing
 * a single table loaded once here. Move runs only the current person and steps to the next once it
 * reports IsEnd.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

namespace AssemblyCSharp
{
	public class Senseki{			
		protected int m_dwPersonCnt;
		protected List<SensekiPerson> m_vtSensekiPeople;

		DataContent dataContent;
		public Senseki(){
			dataContent = new DataContent(CommonFunctions.GetGameDataPath("data_stages") + @"/Ending/その後");
            dataContent.LoadData();

            m_vtSensekiPeople = GameStartScript.GD.MasterAllMikataPeople.Select( p => new SensekiPerson( p,dataContent ) ).ToList();
		}
		public void Move(){			
			// The fade state is a static field of SensekiPerson, so this one call per frame drives
			// the fade for every person.
			GameStartScript.MoveFadeInOut( ref SensekiPerson.m_efadeinout );
			if ( !IsEnd() && m_dwPersonCnt < m_vtSensekiPeople.Count )
			{
				m_vtSensekiPeople[ m_dwPersonCnt ].Move();
				
				if ( m_vtSensekiPeople[ m_dwPersonCnt ].IsEnd() )
				{
					m_dwPersonCnt++;
				}
			}
		}
		public void Draw(){
			if ( !IsEnd() && m_dwPersonCnt < m_vtSensekiPeople.Count )
			{
				m_vtSensekiPeople[ m_dwPersonCnt ].Draw();
			}
		}		
		public bool IsEnd(){
			// The run ends only after the last person is done and the shared fade state is back at
			// E_NOTHING.
			return m_dwPersonCnt >= m_vtSensekiPeople.Count && SensekiPerson.m_efadeinout == FadeInOut.E_NOTHING;
		}
	}
}
