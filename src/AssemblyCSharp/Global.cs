/*
 * Loads comma-separated text tables and keeps the game-wide state built on them: settings, the
 * roster of character scripts with their Person data, shop and warehouse data, and audio.
 * DataContent reads one table, from Resources or, when G_dwDebug is nonzero, from a file under
 * DebugDataPath, and looks up cells by first-column name and header text. Global.Init loads the
 * shared tables and then calls LoadDetailData, which fills the per-instance tables and rebuilds
 * characters from saved Person data. m_vtPerson is the live registry, and m_vtPersonData is
 * rebuilt from it after each change. Most queries filter AllPeopleMaster, which can add the map's
 * gate characters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System.Linq;

namespace AssemblyCSharp
{
	/// <summary>
	/// 各データの読み込みなど。
	/// </summary>
	public class DataContent
	{
		/// <summary>
		/// First cell of every row, header row included, so an index here is also a row index into
		/// m_tData.
		/// </summary>
		private List<string> leftList = new List<string>();
		/// <summary>
		/// Cells of the first line; GetData matches column names against these.
		/// </summary>
		private List<string> headerList;
		/// <summary>
		/// Every row, header row at index 0, each split on commas with no trimming.
		/// </summary>
		private List<List<string>> m_tData = new List<List<string>>();
		
		private string m_sPath;

		public DataContent( string sPath )  { m_sPath = sPath; }

		/// <summary>
		/// 指定した名前の行データを取得する
		/// </summary>
		public List<string> GetRowData(string nameStr) {
			// IndexOf gives -1 for an unknown name, so indexing m_tData then throws instead of
			// returning null.
			int rownum = leftList.IndexOf(nameStr);
			return m_tData[rownum];
		}
		/// <summary>
		/// 指定した行番号の行データを取得する
		/// </summary>
		public List<string> GetRowData(int rownum) {
			return m_tData[rownum];
		}
		/// <summary>
		/// 指定された名前に一致する行データリストを取得する
		/// </summary>
		public List<List<string>> GetAllRows(string nameStr) {
			// Unlike the name lookups, this compares trimmed first cells and returns every match,
			// not just the first.
			return m_tData.Where( (List<string> row) =>
				row[0].Trim() == nameStr.Trim()  ).ToList();
		}
		/// <summary>
		/// 指定した名前および列位置の値を返す。見つからなかった場合空文字を返す。
		/// </summary>
		public string GetData(string nameStr, string header) {
			int rownum = leftList.IndexOf(nameStr);
			int colnum = headerList.IndexOf(header);
			// Both indexes must be found and inside this row's cell count; a row shorter than the
			// header gives the empty string.
			if (rownum >= 0 && colnum >= 0 && rownum < m_tData.Count && colnum < m_tData[rownum].Count )
				return m_tData[rownum][colnum];
			return string.Empty;
		}
		/// <summary>
		/// 指定した名前および列位置の値のリストを返す
		/// </summary>
		public List<string> GetData(string nameStr, string header, bool isZenpou) {
			// Returns the trimmed cells of one row under every matching header, dropping blank
			// ones.
			int dwLeft = leftList.IndexOf(nameStr);
			List<string> retList = new List<string>();
			if( dwLeft >= 0 && dwLeft < leftList.Count ) {
				List<int> vtHeaderNum = new List<int>();
				if( isZenpou ) {
					// Prefix mode: headers "skill1" and "skill2" both match "skill", so two cells
					// come back.
					headerList.Where( (string h) => h.StartsWith(header) ).ToList().ForEach((string h) => { 
						vtHeaderNum.Add( headerList.IndexOf(h) );
					} );
					vtHeaderNum.ForEach( (int i) => {
						retList.Add( m_tData[dwLeft][i].Trim() );						                  
					} );
				} else {
					headerList.Where( (string h) => h == header ).ToList().ForEach((string h) => { 
						vtHeaderNum.Add( headerList.IndexOf(h) );
					} );
					vtHeaderNum.ForEach( (int i) => {
						retList.Add( m_tData[dwLeft][i].Trim() );						                  
					} );
				}
			} else {
				// Unknown name: an on-screen error label is drawn and an empty list is returned.
				NGUI2D.DrawUILabel("errorLabel", new Rect( Screen.width/2-200, 100, 400, 200), nameStr + "と言うキャラは登録されてません");
			}
			// Cells that are empty after trimming are removed, so a character with fewer filled
			// columns just gets a shorter list.
			return retList.Where( (string s) => !string.IsNullOrEmpty(s.Trim()) ).ToList();
		}
		public bool IsLoaded { 
			get {
				// True when nothing is held (no rows, or an empty first row); LoadDetailData uses
				// this to decide whether to build and load a fresh table.
				return MaxCol==0 || MaxRow==0;
			}
		}
		/// <summary>
		/// データの読み込み
		/// </summary>
		public bool LoadData() {
			string data = string.Empty;
			// Normal mode loads a TextAsset by Resources path; a failed load or cast is logged and
			// reported as false.
			if( Global.G_dwDebug == 0 ) {
				try {
					UnityEngine.Object o = Resources.Load( m_sPath );
					data = ((TextAsset)o).text;
				} catch( Exception e ) {
					Debug.Log( e.Message + "(" + m_sPath +")");
					return false;
				}
			} else {
				//**** デバッグ用
				using (FileStream fs =File.Open (Global.DebugDataPath +m_sPath+ ".txt", FileMode.Open, FileAccess.Read, FileShare.None))
				using (StreamReader reader = new StreamReader(fs))
				{
					data = reader.ReadToEnd();
				}
			}
			// Lines split only on CRLF, so a file with bare LF line endings becomes one row.
			var adList = data.Split(new string[]{"\r\n"}, StringSplitOptions.None).ToList();
			headerList = adList[0].Split(new char[]{','}).ToList();
			
			// Each line, header and any empty trailing line included, is appended to the existing
			// lists; loading again adds the rows a second time.
			adList.ForEach( row => {
				var adList2 = row.Split(new char[]{','}).ToList();
				leftList.Add(adList2[0]);
				m_tData.Add(adList2);
				              
			} );
			return true;
		}
		/// <summary>
		/// No bounds check; an index past the data throws.
		/// </summary>
		public string GetData(int rowNum, int colNum) {
			return m_tData[rowNum][colNum];
		}
		public int MaxRow { get { return m_tData.Count; } }
		/// <summary>
		/// Width is taken from the header row.
		/// </summary>
		public int MaxCol { get { if( MaxRow > 0 ) { return m_tData[0].Count; } return 0;  } }
		/// <summary>
		/// Returns 0 for a row past the end rather than throwing.
		/// </summary>
		public int ColNum( int rownum) { if( m_tData.Count > rownum ) { return m_tData[rownum].Count; } return 0; }
	}
	
	/// <summary>
	/// Global
	/// </summary>
	[Serializable]
	public class Global
	{
		/// <summary>
		/// Nonzero switches DataContent.LoadData to reading files under DebugDataPath.
		/// </summary>
		[NonSerialized]
		public static int G_dwDebug = 0;
		
		/// <summary>
		/// 0 selects the first set of names in MainPersonName and YusoutaiName; any other value
		/// selects the second.
		/// </summary>
		public static int G_dwGameTitle = 1;
		
		public static bool SaveSkip = false;
		
		public static float UI_HeightNum = 25f; // ステータス画面の行の高さ・文字の大きさ
		
		/// <summary>
		/// Instance settings are serialized with Global; setting3 is static and shared.
		/// </summary>
		public Setting1 setting1 = new Setting1();
		
		[NonSerialized]
		public static Setting3 setting3 = new Setting3();
		
		public Setting2 setting2 = new Setting2();
		
		/// <summary>
		/// Live character scripts; not serialized, so after a load it is rebuilt from
		/// m_vtPersonData through LoadDetailData.
		/// </summary>
		[NonSerialized]
		private List<PersonScript> m_vtPerson;
		
		/// <summary>
		/// Serialized mirror of the PersonData of each script in m_vtPerson.
		/// </summary>
		private List<Person> m_vtPersonData;
		
		[NonSerialized]
		private DataContent personInitData = new DataContent( CommonFunctions.GetGameDataPath("data") + "/キャラ初期値");
		public static DataContent EnemyAIData;
		[NonSerialized]
		private DataContent itemData = new DataContent( CommonFunctions.GetGameDataPath("data") + "/アイテム");
		[NonSerialized]
		private DataContent skillData = new DataContent( CommonFunctions.GetGameDataPath("data") + "/スキル一覧");
		
		[NonSerialized]
		public static DataContent Koumoku = new DataContent( "data_others/項目");
		[NonSerialized]
		public static DataContent SkillKoumoku = new DataContent( "data/スキル");
		
		[NonSerialized]
		public static DataContent ShopItemIncrease = new DataContent(CommonFunctions.GetGameDataPath("data_others") + "/お店追加アイテム");
		
		private List<Item> m_vtYusouItem = new List<Item>();
		
		[NonSerialized]
		private Audio m_audio;
		
		public YusoutaiData YusouData = new YusoutaiData();
		public ShopData ShopSellData = new ShopData();
		
		public Global() {}
		
		public static string MainPersonName {get { if( G_dwGameTitle == 0 ) { return "紫";}else{ return "チルノ";} }}
		public static string YusoutaiName {get { if( G_dwGameTitle == 0 ) { return "スキマ倉庫";}else{ return "大ちゃんポケット";} }}
		
		public List<Item> YusouItems {get { return YusouData.GetItems("全"); }}
		public Shien ShienList { get { return setting2.ShienList; } }
		
		public int FPS { get { return setting3.FPS; } }
		
		/// <summary>
		/// 初期設定
		/// </summary>
		public void Init() {
			// Frame rate comes from the static setting3.
			Application.targetFrameRate = FPS;
			setting2.eStatus = E_Status.E_LOGO;
			m_vtPerson = new List<PersonScript>();
			m_vtPersonData = new List<Person>();
			DoubleFixedList.Initialize();
			// These shared tables are loaded here only; LoadDetailData then loads the per-instance
			// and enemy-AI tables.
			Koumoku.LoadData();
			SkillKoumoku.LoadData();
			ShopItemIncrease.LoadData();
			LoadDetailData(null);
		}
		
		/// <summary>
		/// 2次初期設定(データロード後再取得対策)
		/// </summary>
		public void Init2() {
			// Replaces settings and empties both character lists without touching loaded tables.
			setting1 = new Setting1();
			setting2 = new Setting2();
			setting2.eStatus = E_Status.E_LOGO;
			m_vtPerson = new List<PersonScript>();
			m_vtPersonData = new List<Person>();
		}
		
		/// <summary>
		/// データリストからデータ設定
		/// </summary>
		public void LoadDetailData( List<Person> pList ){
			// Audio is created once and reused across later calls.
			if( m_audio == null ) {
				m_audio = new Audio();				
				m_audio.CreateObject();
				// Stored volume divided by 300, so 150 gives 0.5.
				m_audio.SetBGMVolumn( setting3.BGMVolumn/300f);
			}
			// A null or empty table is replaced by a new instance before loading, so rows are
			// never appended to old ones.
			if( itemData == null || itemData.IsLoaded ) {
				itemData = new DataContent( CommonFunctions.GetGameDataPath("data") + "/アイテム");
				itemData.LoadData();
			}
			if( personInitData == null || personInitData.IsLoaded ) {
				personInitData = new DataContent( CommonFunctions.GetGameDataPath("data") + "/キャラ初期値");
				personInitData.LoadData();
			}
			if( EnemyAIData == null || EnemyAIData.IsLoaded ) {
				EnemyAIData = new DataContent(CommonFunctions.GetGameDataPath("data_others") + "/敵AI");
				EnemyAIData.LoadData();
			}
			
			if( pList != null ) {
				// The registry is replaced; m_vtPersonData below is rebuilt from whatever scripts
				// m_vtPerson holds after this loop.
				m_vtPerson = new List<PersonScript>();
				pList.ForEach((Person p) => {
					// A missing position is logged and set to (0,0) so MakePerson always gets a
					// cell.
					if( p.MasData == null ) {
						Debug.Log( p.ShortName + ":" + p.MasData + " Mas is null.");
						p.MasData = new Mas(0,0);
					}
					PersonScript person = CommonFunctions.MakePerson( p.ShortName, p.MasData, p.IsMikata );
					person.LoadData(p);
				});
			}
			m_vtPersonData = AllPeopleMaster(false).Select( (PersonScript p) => p.PersonData ).ToList();
			// Only living characters already selected for the stage are placed on their cells
			// again.
			AllPeopleMaster(false).Where( (PersonScript p) => !p.IsDead && p.PersonData.StageSelectedAll ).ToList().ForEach( (PersonScript p) => {
				p.SetMasDirectly(p.MasData, true, true);
				p.SetImagesForDouble();
			});
		}
		
		/// <summary>
		/// 出撃表示用
		/// </summary>
		public void ReloadPeopleForStage() {
			
			List<Person> vtPeople = new List<Person>();
			
			// A separate list, so the Person objects survive the Clear calls below.
			vtPeople.AddRange(m_vtPersonData);
			
			//マップ上から削除するのでここで奪還。
			vtPeople.ForEach((Person p) => {
				p.Orosu(false);
			});
			// Scripts are destroyed after Orosu has run on their data.
			m_vtPerson.ForEach((PersonScript p) => { UnityEngine.Object.Destroy(p); });
			m_vtPerson.Clear();
			m_vtPersonData.Clear();

            // Only allies (IsMikata 1) are carried into the next stage.
            vtPeople.RemoveAll(delegate(Person p) { return p.IsMikata != 1; });	//味方以外消しとく
			
			vtPeople.ForEach((Person pData) => { 
				if( pData.IsMikata == 1 ) {
					PersonScript person = CommonFunctions.MakePerson( pData.ShortName, pData.MasData, pData.IsMikata );
					person.LoadData(pData);
					// Rebuilt allies stay hidden until shown for the sortie.
					person.gameObject.SetActive(false);
				}
			});
			
			m_vtPersonData = AllPeopleMaster(false).Select( (PersonScript p) => p.PersonData ).ToList();
			
			m_vtPersonData.ForEach( (Person p) => {
				
				// Casual mode revives everyone; otherwise only those with HP left, either revive
				// skill, or IsOKIkkaiyasumi are reset, and the rest stay as they were.
				if( (setting1.IsCasual==1 || p.TargetHP>0 || p.HasSkill("不死") || p.HasSkill("蓬莱") || p.IsOKIkkaiyasumi() ) ){ 
					
					p.ReviveTime = 0;
					p.MyPersonScript.Fukkatsu( false );
					p.ResetJoutaiHenka();
		            p.ResetBonus();
		            p.PoisonTurn = 0;
				}
			});
			
			// Stock for the current stage is added after the roster is rebuilt.
			AddShopItems( GameStartScript.GStageScript.GetStageData().m_dwStage );
		}
		
		/// <summary>
		/// お店に商品を設定
		/// </summary>
		protected void AddShopItems( string dwStage ) {
			// Row 0 is the header row (the stage numbers), so the rows start at 1; a cell that
			// does not parse as an integer adds nothing.
			for (int i=1; i< ShopItemIncrease.MaxRow; i++) {
				string itemName = ShopItemIncrease.GetData(i,0);
				// The stage string is matched as a column header; a cell holding 3 adds three new
				// Items with that row's name, while 0 or a negative value adds none.
				string getNum = ShopItemIncrease.GetData(itemName,dwStage);
				int getNumI;
				if( !string.IsNullOrEmpty(getNum) && int.TryParse( getNum, out getNumI ) ) {
					for( int j=0; j<getNumI; j++) {
						ShopSellData.AddItem( new Item(itemName) );			
					}
				}
			}
		}
		
		public static string DebugDataPath { get { return "Assets/Resources/";} }
		public DataContent PersonInitData { get { return personInitData; } }
		public DataContent ItemData { get { return itemData; } }
		public DataContent SkillData { get { return skillData; } }
		public List<Person> PersonDataList { get { return m_vtPersonData; } }
		
		/// <summary>
		/// For以外のデータ再読み込み
		/// </summary>
		public void ResetForData() {			
			// Both are replaced with new, empty instances.
			YusouData = new YusoutaiData();
			ShopSellData = new ShopData();
		}
		
		/// <summary>
		/// Audio管理
		/// </summary>
		public Audio AudioSound  {
			get {
				return m_audio;
			}
			set {
				m_audio = value;
			}
		}
		
		/// <summary>
		/// ステータス
		/// </summary>
		
		public E_Status EStatus  {
			get {
				return setting2.eStatus;
			}
			set {
				setting2.eStatus = value;
			}
		}
		
		//デバッグなどのためにステージをまたいでPersonScriptを保持
		public void AddPerson( PersonScript p ) { 
			// Rebuilding right after the Add keeps m_vtPersonData in step with the registry.
			m_vtPerson.Add(p); 
			m_vtPersonData = AllPeopleMaster(false).Select( (PersonScript p2) => p2.PersonData ).ToList();
		}
		
		/// <summary>
		/// Masにいるキャラ
		/// </summary>
		public PersonScript GetParentPersonData( Mas mas, bool isPlayerSakuteki, bool isTekiSakuteki, bool isGateInclude ) {
			
			// Any then First returns the first qualifying character in registry order, or null.
			// With a sakuteki flag set, characters on the other side (by IsMikata2) must pass
			// IsCanSee.
			if( AllPeopleMaster(isGateInclude).Any( (PersonScript p) => p.PersonData.StageSelectedAll && p.MasData == mas && !p.PersonData.IsDead && !p.PersonData.IsChild && (!isPlayerSakuteki || p.PersonData.IsMikata2==1 || p.IsCanSee() ) && (!isTekiSakuteki || p.PersonData.IsMikata2==0 || p.IsCanSee() ) ) )
				return AllPeopleMaster(isGateInclude).First ( (PersonScript p) => p.MasData == mas && p.PersonData.StageSelectedAll && !p.PersonData.IsDead && !p.PersonData.IsChild && (!isPlayerSakuteki || p.PersonData.IsMikata2==1 || p.IsCanSee() ) && (!isTekiSakuteki || p.PersonData.IsMikata2==0 || p.IsCanSee() )  );
			return null;
		}
		/// <summary>
		/// Masにいるキャラのリスト
		/// </summary>
		public List<PersonScript> GetPeopleData( Mas mas, bool isIncludeGate ) {
			// Living characters selected for the stage on this cell; an empty list when none are.
			if( AllPeopleMaster(isIncludeGate).Any( (PersonScript p) => p.PersonData.StageSelectedAll && p.MasData == mas && !p.PersonData.IsDead ) ) 
				return AllPeopleMaster(isIncludeGate).Where ( (PersonScript p) => p.PersonData.StageSelectedAll && p.MasData == mas && !p.PersonData.IsDead ).ToList();
			
			return new List<PersonScript>();
		}
		/// <summary>
		/// 指定した名前のキャラが見つからなかったらnull
		/// </summary>
		public PersonScript GetPersonData( string sName ) {
			return GetPersonData( sName, false );
		}
		/// <summary>
		/// 指定したIDかShortNameのキャラが見つからなかったらnull
		/// </summary>
		public PersonScript GetPersonData( string sName, bool isIncludeBenchi, bool isDead ) {
			
			// The bench flag also decides whether map gate characters are searched.
			List<PersonScript> pList = AllPeopleMaster(isIncludeBenchi);
			
			// Non-allies match by ShortName even when not selected for the stage; allies need the
			// bench flag or stage selection.
			if( pList.Any( (PersonScript p) => (isIncludeBenchi || p.PersonData.StageSelectedAll || p.PersonData.IsMikata != 1) && p.ShortName == sName && (!p.PersonData.IsDead || isDead) ) ) {
				return pList.First( (PersonScript p) => (isIncludeBenchi || p.PersonData.StageSelectedAll || p.PersonData.IsMikata != 1) && p.ShortName == sName && (!p.PersonData.IsDead || isDead) );
			} else if( !string.IsNullOrEmpty(sName) && sName.StartsWith("ID") && pList.Any( (PersonScript p) => (isIncludeBenchi || p.PersonData.StageSelectedAll) && p.PersonData.IsMikata != 1 && p.PersonData.TekiID == sName && (!p.PersonData.IsDead || isDead) ) ) {
				return pList.First( (PersonScript p) => (isIncludeBenchi || p.PersonData.StageSelectedAll || p.PersonData.IsMikata != 1) && p.PersonData.IsMikata != 1 &&  p.PersonData.TekiID == sName && (!p.PersonData.IsDead || isDead) );
			}
			return null;
		}
		public PersonScript GetPersonData( string sName, bool isIncludeBenchi )
		{
			return GetPersonData( sName, isIncludeBenchi, false );
		}
		/// <summary>
		/// 指定した名前のキャラが見つからなかったら空リストを返す
		/// </summary>
		public List<PersonScript> GetPeopleData( string sName, bool isIncludeBenchi ) {
			return GetPeopleData( sName, isIncludeBenchi, false );
		}
		public List<PersonScript> GetPeopleData( string sName, bool isIncludeBenchi, bool isDead ) {
			// Here non-allies get no exemption; the bench flag or stage selection is needed for
			// every match.
			if( AllPeopleMaster(isIncludeBenchi).Any( (PersonScript p) => (isIncludeBenchi || p.PersonData.StageSelectedAll) && p.ShortName == sName && (!p.PersonData.IsDead || isDead) ) ) 
				return AllPeopleMaster(isIncludeBenchi).Where ( (PersonScript p) => (isIncludeBenchi || p.PersonData.StageSelectedAll) && p.ShortName == sName && (!p.PersonData.IsDead || isDead) ).ToList();
			else if( !string.IsNullOrEmpty(sName) && sName.StartsWith("ID") ) {
				return AllPeopleMaster(isIncludeBenchi).Where ( (PersonScript p) => (isIncludeBenchi || p.PersonData.StageSelectedAll) && p.PersonData.IsMikata != 1 && p.PersonData.TekiID == sName && (!p.PersonData.IsDead || isDead) ).ToList();
			}
			return new List<PersonScript>();
		}
		
		/// <summary>
		/// 生きてる門リスト
		/// </summary>
		public List<PersonScript> GetAllGateOrRocks()
		{
			// Gates and rocks are any scripts with IsGateKind above 0, taken from the registry
			// plus the map's gate list.
			return AllPeopleMaster(true).Where( (PersonScript p) => p.IsGateKind > 0 && !p.PersonData.IsDead ).ToList();
		}
		
		/// <summary>
		/// 死んでる門リスト
		/// </summary>
		public List<PersonScript> GetAllDeadGateOrRocks()
		{
			return AllPeopleMaster(true).Where( (PersonScript p) => p.IsGateKind > 0 && p.PersonData.IsDead ).ToList();
		}
		
		/// <summary>
		/// 生き残りメンバー
		/// </summary>
		public List<PersonScript> AllPeopleLive(bool isIncludeGate = false) {
			return AllPeopleMaster(isIncludeGate).Where( (PersonScript p) => p.PersonData.StageSelectedAll && !p.PersonData.IsDead ).ToList();
		}
		
		public List<PersonScript> AllNPCPeople {  
			get { 
				// IsMikata 3 counts here and also in AllTekiPeople.
				return AllPeopleMaster(false).Where( (PersonScript p) => p.PersonData.StageSelectedAll && p.PersonData.IsMikata >= 2 && !p.PersonData.IsDead ).ToList();
			}
		}
		/// <summary>
		/// 生き残り主人公側
		/// </summary>
		public List<PersonScript> AllMikataPeople {  
			get { 
				return AllPeopleMaster(false).Where( (PersonScript p) => p.PersonData.StageSelectedAll && p.PersonData.IsMikata == 1 && !p.PersonData.IsDead ).ToList();
			}
		}
		
		public List<PersonScript> MasterAllMikataPeople {  
			get { 
				// Every ally regardless of stage selection or death.
				return AllPeopleMaster(false).Where( (PersonScript p) => p.PersonData.IsMikata == 1 ).ToList();
			}
		}
		/// <summary>
		/// 生き残り敵
		/// </summary>
		public List<PersonScript> AllTekiPeople(bool isIncludeGate = false) {
			// Enemies are IsMikata 0 or 3.
			return AllPeopleMaster(isIncludeGate).Where( (PersonScript p) => p.PersonData.StageSelectedAll && (p.PersonData.IsMikata == 0 || p.PersonData.IsMikata == 3)  && !p.PersonData.IsDead ).ToList();
		}
		/// <summary>
		/// 生き（復活できる）残りメンバー
		/// </summary>
		public List<PersonScript> AllRevivePeople {
			get {
				// Dead side-1 characters selected for the stage can revive while ReviveTime is
				// below 3 with 不死, or below 5 with 蓬莱.
				List<PersonScript> revList = AllPeopleMaster(false).Where( (PersonScript p) => p.PersonData.IsDead && p.PersonData.IsMikata2 == 1 && ( ( p.PersonData.StageSelectedAll && p.PersonData.ReviveTime < 3 && p.HasSkill("不死") ) 
					|| ( p.PersonData.StageSelectedAll && p.PersonData.ReviveTime < 5 && p.HasSkill("蓬莱") ) ) ).ToList();
				//芳香常時治療がBonusに入ってるので青娥の生死をここで調整しておく。
				if( revList.Count > 0 ) {
					// 芳香 is dropped from the list when 青娥 is missing or dead, bench included.
					if( GetPersonData("青娥", true) == null || GetPersonData("青娥", true).PersonData.IsDead ) {
						revList.RemoveAll( (PersonScript p) => p.ShortName == "芳香" );
					}
				}
				return revList;
			}
		}
		
		/// <summary>
		/// すべての敵が死んでる
		/// </summary>		
		public static bool AllTekiDead { 
			get { 
				// All on an empty list is true, so this holds whenever the living enemy list is
				// empty.
				return GameStartScript.GD.AllTekiPeople(false).All( (PersonScript p) => p.IsDead );			
			}
		}
		
		/// <summary>
		/// すべてのメンバー
		/// </summary>
		public List<PersonScript> AllPeopleMaster(bool isIncludeGate) {
			// Gates are added only when the map exists; the result is then a new list.
			if( isIncludeGate && StageScript.MapData != null ) {//masterdataでのみ動く門も含む
				List<PersonScript> gateList = new List<PersonScript>();
				gateList.AddRange( m_vtPerson );
				gateList.AddRange( StageScript.MapData.GatePeople(true) );//ロード時の仕様変更対策
				return gateList;
			}
			// Returns the registry itself, so a caller that changes this list changes m_vtPerson.
			return m_vtPerson;
		}
	}
}
