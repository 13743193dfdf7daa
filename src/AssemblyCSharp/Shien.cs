/*
 * Tracks support between pairs of named persons as experience, level and cap. Each is kept in a
 * nested dictionary keyed first by whichever name string.Compare sorts first, so (A,B) and (B,A)
 * share one entry. Every accessor sorts the pair and lazily adds zero entries through
 * CheckShienExist or CheckMaxShien, so even getters grow the dictionaries. Init fills caps, levels
 * and experience from a data table, and when isLoad is set it merges with stored values. Levels 0
 * to 4 show as "--", C, B, A and S.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace AssemblyCSharp
{
	[Serializable]
	public class Shien{
		
		public Dictionary< string, Dictionary< string, int > > m_vvtShienExp;
		public Dictionary< string, Dictionary< string, int > > m_vvtShienLevel;
		public Dictionary< string, Dictionary< string, int > > m_vvtMaxShienLevel;
		public bool IsInit;
		
		public Shien(){
			m_vvtShienExp = new Dictionary< string, Dictionary< string, int > >();
			m_vvtShienLevel = new Dictionary< string, Dictionary< string, int > >();
			m_vvtMaxShienLevel = new Dictionary< string, Dictionary< string, int > >();
			
		}
		
		/// <summary>
		/// Rebuilds only the caps. Levels and experience keep their contents, which isLoad then
		/// decides to merge with or overwrite.
		/// </summary>
		public void Init( bool isLoad ){
			m_vvtMaxShienLevel = new Dictionary< string, Dictionary< string, int > >();
			
			DataContent dataContent = new DataContent( CommonFunctions.GetGameDataPath( "data" ) + "/支援関係" );
			dataContent.LoadData();
			
			// Row 0 is skipped. A row that fails to parse is dropped by the empty catch, but any
			// setter that already ran for that row keeps its effect.
			for ( int ii=1; ii<dataContent.MaxRow; ii++){
				try{	
					string sLeastName = dataContent.GetData( ii, 0 );
					string sMostName = dataContent.GetData( ii, 1 );
					string shienExp = dataContent.GetData( ii, 2 );
					string maxShien = dataContent.GetData( ii, 3 );
					string sShienExp = dataContent.GetData( ii, 4 );					
					
					// The cap is set first because GetShienLevel clamps to it, and SetShienExp
					// raises experience to the clamped level times 50.
					SetMaxShienLevel( sLeastName, sMostName, int.Parse( maxShien ) );
					SetShienLevel( sLeastName, sMostName, int.Parse( shienExp ) , isLoad );					
					SetShienExp( sLeastName, sMostName, int.Parse( sShienExp ) , isLoad );
				}catch( Exception ){
					
				}
			}

			
			IsInit = true;
		}
		protected void CheckMaxShien( string sLess, string sMore ){
            if (!m_vvtMaxShienLevel.ContainsKey(sLess))
            {
                m_vvtMaxShienLevel.Add(sLess, new Dictionary<string, int>());
            }
            if (!m_vvtMaxShienLevel[sLess].ContainsKey(sMore))
            {
                m_vvtMaxShienLevel[sLess].Add(sMore, 0);
            }
		}
		protected void SetMaxShienLevel( string sName1, string sName2, int val ){
			// Sorts the pair so both argument orders address the same entry.
			string sLessName = string.Compare( sName1, sName2 ) < 0 ? sName1 : sName2;
			string sMoreName = string.Compare( sName1, sName2 ) < 0 ? sName2 : sName1;
			
			CheckMaxShien( sLessName, sMoreName );
			m_vvtMaxShienLevel[ sLessName ][ sMoreName ] = val;
		}
		public int GetMaxShienLevel( string sName1, string sName2 ){
			string sLessName = string.Compare( sName1, sName2 ) < 0 ? sName1 : sName2;
			string sMoreName = string.Compare( sName1, sName2 ) < 0 ? sName2 : sName1;
			
			CheckMaxShien( sLessName, sMoreName );
			return m_vvtMaxShienLevel[ sLessName ][ sMoreName ];
		}
		protected void CheckShienExist( string sLess, string sMore ){
            if (!m_vvtShienExp.ContainsKey(sLess))
            {
                m_vvtShienExp.Add(sLess, new Dictionary<string, int>());
            }
            if (!m_vvtShienExp[sLess].ContainsKey(sMore))
            {
                m_vvtShienExp[sLess].Add(sMore, 0);
            }
            if (!m_vvtShienLevel.ContainsKey(sLess))
            {
                m_vvtShienLevel.Add(sLess, new Dictionary< string, int >());
            }
            if (!m_vvtShienLevel[sLess].ContainsKey(sMore))
            {
                m_vvtShienLevel[sLess].Add(sMore, 0);
            }

		}
		public int GetShienExp( string sName1, string sName2 ){
			string sLessName = string.Compare( sName1, sName2 ) < 0 ? sName1 : sName2;
			string sMoreName = string.Compare( sName1, sName2 ) < 0 ? sName2 : sName1;
			
			CheckShienExist( sLessName, sMoreName );
			return m_vvtShienExp[ sLessName ][ sMoreName ];
		}
		public void SetShienExp( string sName1, string sName2, int val, bool isLoad ){
			string sLessName = string.Compare( sName1, sName2 ) < 0 ? sName1 : sName2;
			string sMoreName = string.Compare( sName1, sName2 ) < 0 ? sName2 : sName1;
			
			CheckShienExist( sLessName, sMoreName );
			
			int val2 = 0;
			if ( isLoad ){
				val2 = m_vvtShienExp[ sLessName ][ sMoreName ];
			}
			
			// Experience is raised to at least 50 per current level. On load it is written only
			// when the stored value is below val, and then becomes val plus the old value. For
			// example, level 1, stored 30 and val 20 give val 50, and since 30 < 50 the store
			// becomes 80. Without load, val simply overwrites.
			if ( val < GetShienLevel( sLessName, sMoreName ) * 50 ){
				val = GetShienLevel( sLessName, sMoreName ) * 50;
			}
			
			if ( !isLoad || m_vvtShienExp[ sLessName ][ sMoreName ] < val ){
				m_vvtShienExp[ sLessName ][ sMoreName ] = val;
				if ( isLoad ){
					m_vvtShienExp[ sLessName ][ sMoreName ] += val2;
				}
			}			
		}
		public void AddShienExp( string sName1, string sName2, int val ){
			
			string sLessName = string.Compare( sName1, sName2 ) < 0 ? sName1 : sName2;
			string sMoreName = string.Compare( sName1, sName2 ) < 0 ? sName2 : sName1;
			
			CheckShienExist( sLessName, sMoreName );
			
			m_vvtShienExp[ sLessName ][ sMoreName ] += val;
		}
		public void SetShienLevel( string sName1, string sName2, int val, bool isLoad ){
			string sLessName = string.Compare( sName1, sName2 ) < 0 ? sName1 : sName2;
			string sMoreName = string.Compare( sName1, sName2 ) < 0 ? sName2 : sName1;
			
			CheckShienExist( sLessName, sMoreName );

			// On load a level is only ever raised, never lowered.
			if ( isLoad ){ 
				if ( val > m_vvtShienLevel[ sLessName ][ sMoreName ] ){
					m_vvtShienLevel[ sLessName ][ sMoreName ] = val;
				}
			}else{
				m_vvtShienLevel[ sLessName ][ sMoreName ] = val;
			}
		}
		public void UpShienLevel( string sName1, string sName2 ){
			string sLessName = string.Compare( sName1, sName2 ) < 0 ? sName1 : sName2;
			string sMoreName = string.Compare( sName1, sName2 ) < 0 ? sName2 : sName1;
			
			CheckShienExist( sLessName, sMoreName );
			
			// The level grows by one only while it is below the cap. Either way, experience is
			// then reset to the resulting level times 50, so reaching level 2 sets it to 100.
			if ( GetMaxShienLevel( sName1, sName2 ) > m_vvtShienLevel[ sLessName ][ sMoreName ] )
			{
				m_vvtShienLevel[ sLessName ][ sMoreName ]++;
			}
			
			ResetExp( m_vvtShienLevel[ sLessName ][ sMoreName ], sLessName, sMoreName );
		}
		
		protected void ResetExp( int newLevel, string sLessName, string sMoreName ){
			SetShienExp( sLessName, sMoreName, newLevel * 50, false );
		}
		
		public int GetShienLevel( string sName1, string sName2 ){
			string sLessName = string.Compare( sName1, sName2 ) < 0 ? sName1 : sName2;
			string sMoreName = string.Compare( sName1, sName2 ) < 0 ? sName2 : sName1;
			
			CheckShienExist( sLessName, sMoreName );
			CheckMaxShien( sLessName, sMoreName );
			
			// Returns the smaller of the stored level and the cap, so a stored 3 under a cap of 2
			// reads as 2.
			if ( m_vvtMaxShienLevel[ sLessName ][ sMoreName ] > m_vvtShienLevel[ sLessName ][ sMoreName ] ){
				return m_vvtShienLevel[ sLessName ][ sMoreName ];
			}
			
			return m_vvtMaxShienLevel[ sLessName ][ sMoreName ];
		}
		
		public bool CanShienUp( string sName1, string sName2 ){
			string sLessName = string.Compare( sName1, sName2 ) < 0 ? sName1 : sName2;
			string sMoreName = string.Compare( sName1, sName2 ) < 0 ? sName2 : sName1;
			
			CheckShienExist( sLessName, sMoreName );
			
			int sExp = GetShienExp( sName1, sName2 );
			int sLevel = GetShienLevel( sName1, sName2 );
			
			return IsShienUp( sLessName, sMoreName, sExp, sLevel );
		}
		
		/// <summary>
		/// Needs the cap above the current level and experience of at least 50 * (level + 1): 50 at
		/// level 0, 100 at 1, 150 at 2 and 200 at 3. Level 4 never rises.
		/// </summary>
		protected bool IsShienUp( string sLessName, string sMoreName, int exp, int currentLevel ){ 
			int dwBaseExp = 50;
			int tsupportcap = GetMaxShienLevel( sLessName, sMoreName );
			if ( tsupportcap > currentLevel )
			{
				switch( currentLevel )
				{
				case 0:
					return exp >= dwBaseExp * (1 + currentLevel );
				case 1:
					return exp >= dwBaseExp * (1 + currentLevel );
				case 2:
					return exp >= dwBaseExp * (1 + currentLevel );					
				case 3:
					// Level 3 is also blocked when either partner already holds level 4 with any
					// ally. This scan adds a zero entry for every pair it checks.
					if ( (GameStartScript.GD.MasterAllMikataPeople.Any( p => GetShienLevel( sLessName, p.ShortName ) == 4 || GetShienLevel( sMoreName, p.ShortName ) == 4 ) ) ){
						return false;
					}
					return exp >= dwBaseExp * (1 + currentLevel );
				case 4:
					return false;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Any value outside 0 to 4 also yields "--".
		/// </summary>
		public static string GetShienString( int shiencnt ){
			switch ( shiencnt ){
			case 0:
				return "--";
			case 1:
				return "C";
			case 2:
				return "B";
			case 3:
				return "A";
			case 4:
				return "S";
			}
			
			return "--";
			
		}
		
		/// <summary>
		/// Looks for a talk file named after the two names in the given order plus the level's
		/// letter, then with the names reversed, so either naming order on disk is found. The names
		/// are not sorted here.
		/// </summary>
		public bool ExistTalk( string sName1, string sName2, int shiencnt ){
			string sLessName = string.Compare( sName1, sName2 ) < 0 ? sName1 : sName2;
			string sMoreName = string.Compare( sName1, sName2 ) < 0 ? sName2 : sName1;
			
			CheckShienExist( sLessName, sMoreName );
			
			string path = CommonFunctions.GetGameDataPath( "data_stages" ) + "/支援会話/" + sName1 + "_" + sName2 + "_" + GetShienString( shiencnt );
			if ( CommonFunctions.IsExist( path ) ){
				return true;
			}
			
			string path2 = CommonFunctions.GetGameDataPath( "data_stages" ) + "/支援会話/" + sName2 + "_" + sName1 + "_" + GetShienString( shiencnt );
			if ( CommonFunctions.IsExist( path2 ) ){
				return true;
			}
			
			return false;
			
		}
	}
}
