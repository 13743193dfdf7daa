/*
 * Sets up and holds the per-stage state of a Unity battle scene: the stage number, its map and
 * terrain, win and lose conditions, sound names, turn counter and the objects that act during a
 * turn. Awake builds a fresh stage from the loaded scene's name, while SetStageData rebuilds the
 * same pieces from a saved StageData instead. Both paths build the Map before EventWinLose,
 * because EventWinLose is constructed with that map. The map, stage state, normal state and status
 * cursor are static, so they are shared by all instances and stay set when a scene is reloaded.
 * Start then creates the turn UI and starts the level-data coroutine.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public partial class StageScript : MonoBehaviour
{
    /// <summary>
    /// Everything that is saved for a stage lives here. SetStageData swaps in a whole new instance,
    /// so other fields must not keep references to the old one.
    /// </summary>
    StageData								m_stageData = new StageData();
    
    /// <summary>
    /// Static, so it is shared by every StageScript rather than held per scene.
    /// </summary>
    static Dictionary<string,AssemblyCSharp.DataContent>	m_DicLevelData;
    
    AssemblyCSharp.EventWinLose				m_tWinLose;

    AssemblyCSharp.Yusoutai					m_tYusoutai;

    AssemblyCSharp.ItemChange				m_tItemChange;

    /// <summary>
    /// Filled by LoadSpecialForStage and exposed through SpecialList.
    /// </summary>
    List<GameObject>						m_vtSpecialList = new List<GameObject>();
    
    /// <summary>
    /// Stores the flag and then refreshes the lights. The light state comes from IsSakutekiMap,
    /// which reads only the stage number and not this stored value.
    /// </summary>
    public void SetSakutekiMap(int isOn)
    {
        m_stageData.m_isSakutekiMap = isOn;
        SetSakutekiLight();
    }

    public bool IsSakutekiMap
    {
        get{
            // Decided only by the stage number: "2.5" and "8.5" return true and every other stage
            // returns false.
            switch( DwStageNum )
            {
                case "2.5":
                case "8.5":
                    return true;
            }
            return false;
        }
    }

    public AssemblyCSharp.Attack AttackObject
    {
        get{
            // Picks the first available attack in a fixed priority: the script's own attack, then
            // the CPU's, then the NPC's, then m_tKonranCpu's. It returns null when none of them
            // holds one.
            if (m_tAttack != null)
            {
                return m_tAttack;
            }
            if (m_tCpu != null && m_tCpu.AttackObject != null)
            {
                return m_tCpu.AttackObject;
            }
            if (m_tNPC != null && m_tNPC.AttackObject != null)
            {
                return m_tNPC.AttackObject;
            }
            if ( m_tKonranCpu != null && m_tKonranCpu.AttackObject != null)
            {
                return m_tKonranCpu.AttackObject;
            }
            return null;
        }
    }

    AssemblyCSharp.Attack					m_tAttack;

    AssemblyCSharp.ButaiList				m_tButaiList;

    GameObject								m_GridProjector;
    
    AssemblyCSharp.DrawTitle				m_tGameover;

    /// <summary>
    /// Static and exposed through MapData. Each Awake or SetStageData replaces it for the stage
    /// being played.
    /// </summary>
    static AssemblyCSharp.Map				map;
    
    GameObject								terrainObj;

    static AssemblyCSharp.E_StageState		m_eStageState;

    public string DwStageNum
    {
        get { return m_stageData.m_dwStage; }
    }

    /// <summary>
    /// Returns the live instance, not a copy, so changes made by the caller are seen by this
    /// script.
    /// </summary>
    public StageData GetStageData()
    {
        return m_stageData;
    }
    /// <summary>
    /// Rebuilds the stage from saved data. The map is created from the saved stage number and
    /// terrain, and the saved changed squares are applied before the gate people are merged.
    /// </summary>
    public void SetStageData(StageData s)
    {
        m_stageData = s;
        string terrainName = GetTerrainName(m_stageData.m_sSceneName);
        terrainObj = GameObject.Find(terrainName);
        map = new AssemblyCSharp.Map(m_stageData.m_dwStage, terrainObj, GetDummyTerrains(terrainName));
        map.SetMahoujin();
        map.LoadChangedMasList(m_stageData.m_changedMasList);
        // s and m_stageData are the same object at this point, so the list returned by the map is
        // written back into the stage data that is being kept.
        s.m_saveMasDataList = map.SetGatePeopleData(s.m_saveMasDataList);
        // Stage "2.5" always has the flag forced on, whatever the saved data held.
        if ("2.5" == m_stageData.m_dwStage)
        {
            m_stageData.m_isSakutekiMap = 1;
        }
        // Unlike Awake, which begins in E_STARTSCRIPT, a loaded stage resumes directly in the
        // normal state.
        m_eStageState = AssemblyCSharp.E_StageState.E_NORMAL;
        m_eNormalState = AssemblyCSharp.E_NormalState.E_NORMAL;
        m_tWinLose = new AssemblyCSharp.EventWinLose(this, map);
        AssemblyCSharp.Option.SetQualilty();
        // The terrain is hidden here, so the light refresh in ActiveTerrain does not run until
        // something shows the terrain again.
        ActiveTerrain(false);
        AssemblyCSharp.AttackAnimeCamera.StageInit(m_stageData.m_dwStage);

        // Each list is rebuilt only when the saved data lacks it, so lists that were saved are
        // kept as they are.
        if( null == m_stageData.m_vsSoundName)
        {
            SetStageSound();
        }
        if (null == m_stageData.m_vsWinJouken)
        {
            SetWinJouken();
        }
        if (null == m_stageData.m_vsLoseJouken)
        {
            SetLoseJouken();
        }
    }

    /// <summary>
    /// The list comes from EventWinLose for the current stage number, so m_dwStage must be set
    /// before this is called.
    /// </summary>
    protected void SetWinJouken()
    {
        m_stageData.m_vsWinJouken = new List<string>();
        m_stageData.m_vsWinJouken = AssemblyCSharp.EventWinLose.GetWinJouken(m_stageData.m_dwStage);
    }
    protected void SetLoseJouken()
    {
        m_stageData.m_vsLoseJouken = new List<string>();
        m_stageData.m_vsLoseJouken = AssemblyCSharp.EventWinLose.GetLoseJouken(m_stageData.m_dwStage);
    }
    /// <summary>
    /// Fills exactly three names, for indexes 0, 1 and 2. The title flag chooses which name
    /// function is used: 0 selects GetPlayName and any other value selects GetPlayName_Chirno.
    /// </summary>
    protected void SetStageSound()
    {
        m_stageData.m_vsSoundName = new List<string>();
        if (0 == AssemblyCSharp.Global.G_dwGameTitle)
        {
            m_stageData.m_vsSoundName.Add(AssemblyCSharp.CommonFunctions.GetPlayName(m_stageData.m_dwStage, 0));
            m_stageData.m_vsSoundName.Add(AssemblyCSharp.CommonFunctions.GetPlayName(m_stageData.m_dwStage, 1));
            m_stageData.m_vsSoundName.Add(AssemblyCSharp.CommonFunctions.GetPlayName(m_stageData.m_dwStage, 2));
        }
        else
        {
            m_stageData.m_vsSoundName.Add(AssemblyCSharp.CommonFunctions.GetPlayName_Chirno(m_stageData.m_dwStage, 0));
            m_stageData.m_vsSoundName.Add(AssemblyCSharp.CommonFunctions.GetPlayName_Chirno(m_stageData.m_dwStage, 1));
            m_stageData.m_vsSoundName.Add(AssemblyCSharp.CommonFunctions.GetPlayName_Chirno(m_stageData.m_dwStage, 2));
        }
    }

    /// <summary>
    /// Starts at 1, and ResetCursorForReset puts it back to 1.
    /// </summary>
    static int												m_dwStatusCursor = 1;
    /// <summary>
    /// Maps screen rectangles to strings. Being static, it keeps its entries across instances until
    /// it is cleared.
    /// </summary>
    static Dictionary<Rect,string>							m_dwStatusCursorRectList = new Dictionary<Rect, string>();
    static Rect												m_rectStatusCursor = Rect.MinMaxRect( 0f, 0f, 0f, 0f );
    
    static public int StatusCursor
    {
        get { return m_dwStatusCursor; }
    }

    /// <summary>
    /// Empties only the rectangle map and leaves the cursor value and cursor rectangle unchanged.
    /// </summary>
    static public void ClearRectList()
    {
        m_dwStatusCursorRectList.Clear();
    }
    /// <summary>
    /// Restores all three cursor statics to their initial values: 1, an empty map and a zero-sized
    /// rectangle.
    /// </summary>
    static public void ResetCursorForReset()
    {
        m_dwStatusCursor = 1;
        m_dwStatusCursorRectList.Clear();
        m_rectStatusCursor = Rect.MinMaxRect( 0f, 0f, 0f, 0f );
    }
    
    AssemblyCSharp.MessageDisp			m_tMessage;

    AssemblyCSharp.Junbi				m_tJunbi;

    /// <summary>
    /// Static, so the state survives scene reloads. Both Awake and SetStageData reset it to
    /// E_NORMAL.
    /// </summary>
    static AssemblyCSharp.E_NormalState	m_eNormalState = AssemblyCSharp.E_NormalState.E_NORMAL;
    static public AssemblyCSharp.E_NormalState ENormalState
    {
        get { return m_eNormalState; }
        set { m_eNormalState = value; }
    }
    /// <summary>
    /// NextNormalState and ExNormalState are public static lists, so any code can read them and
    /// they are shared by all instances.
    /// </summary>
    public static List<AssemblyCSharp.E_NormalState> NextNormalState = new List<AssemblyCSharp.E_NormalState>();
    public static List<AssemblyCSharp.E_NormalState> ExNormalState = new List<AssemblyCSharp.E_NormalState>();
    
    PersonScript							m_pLightPerson;

    PersonScript							m_pCursorPerson;
    public PersonScript CursorPerson
    {
        get { return m_pCursorPerson; }
    }
    
    PersonScript							m_pSelectedPerson;
    public PersonScript SelectedPerson
    {
        get { return m_pSelectedPerson; }
    }

    AssemblyCSharp.CommandBox				m_itemChangePeopleCommand;
    
    AssemblyCSharp.CommandBox				m_fieldCommand;

    AssemblyCSharp.CommandBox				m_personCommand;

    AssemblyCSharp.CommandBox				m_mochimonoCommand;
    
    AssemblyCSharp.CommandBox				m_mochimonoSelected;

    public string TurnString
    {
        get
        {
            string ret = string.Empty;
            // Pads single-digit turns to two characters. For example, turn 7 gives "07" and turn
            // 12 gives "12".
            if(10 > m_stageData.m_dwTurnNum)
            {
                ret = "0";
            }    
            ret += m_stageData.m_dwTurnNum.ToString();
            return ret;
        }
    }
    public int TurnNum
    {
        get { return m_stageData.m_dwTurnNum; }
    }

    GameObject								m_screenUI;

    GameObject								m_turnLetter;
    
    GameObject								m_turnUI;

    /// <summary>
    /// Starts false when the object is created.
    /// </summary>
    bool									m_isLoadLevelData = false;

    /// <summary>
    /// Filled lazily by SetSakutekiLight from the terrain's children.
    /// </summary>
    Light									MainLight = null;
    
    public AssemblyCSharp.Junbi JunbiObj
    {
        get {return m_tJunbi; }
    }

    void Awake()
    {
        
        // Registers this instance globally before anything else, so that other scripts can reach
        // it during stage setup.
        GameStartScript.GStageScript = this;
        
        // A new stage is built only while the game status is E_STAGE. In any other status, Awake
        // goes straight to the save check and the option settings.
        if( AssemblyCSharp.E_Status.E_STAGE == GameStartScript.GD.EStatus )
        {
            m_stageData.m_sSceneName = Application.loadedLevelName;
            string terrainName = string.Empty;
            if (0 == AssemblyCSharp.Global.G_dwGameTitle)
            {
                // The stage number is whatever follows the first five characters of the scene
                // name. For example, a name whose prefix is five characters and ends in "2.5"
                // gives "2.5". The other title branch drops fourteen characters instead.
                m_stageData.m_dwStage = Application.loadedLevelName.Substring(5); 
                SetTitleString( ref m_stageData.m_sTitleString, ref m_stageData.m_sSubTitle, m_stageData.m_dwStage );
                terrainName = GetTerrainName(m_stageData.m_sSceneName);
            }
            else if (1 == AssemblyCSharp.Global.G_dwGameTitle)
            {
                m_stageData.m_dwStage = Application.loadedLevelName.Substring(14);
                SetTitleString_Chirno(ref m_stageData.m_sTitleString, ref m_stageData.m_sSubTitle, m_stageData.m_dwStage);
                terrainName = GetTerrainName_Chirno(m_stageData.m_sSceneName);
            }
            terrainObj = GameObject.Find( terrainName );
            List<GameObject> objList = GetDummyTerrains(terrainName);
            map = new AssemblyCSharp.Map(m_stageData.m_dwStage, terrainObj, objList);
            map.SetMahoujin();
            // Saves the data of the people the map returns for GatePeople(true), taking each
            // person's PersonData.
            m_stageData.m_saveMasDataList = map.GatePeople(true).Select(p=>p.PersonData).ToList();
            ActiveTerrain(false);

            m_eStageState = AssemblyCSharp.E_StageState.E_STARTSCRIPT;
            m_eNormalState = AssemblyCSharp.E_NormalState.E_NORMAL;
            m_tWinLose = new AssemblyCSharp.EventWinLose(this, map);
            // The talk flags are created from the stage number, so they must come after m_dwStage
            // is set.
            m_stageData.m_tTalkFlg = new AssemblyCSharp.TalkFlg(DwStageNum);
            m_stageData.m_tAttackTalkFlg = new AssemblyCSharp.AttackTalkFlg(DwStageNum);
            SetStageSound();
            SetWinJouken();
            SetLoseJouken();

            // People are reloaded after the map, win/lose handler and flags exist.
            GameStartScript.GD.ReloadPeopleForStage();            
            AssemblyCSharp.AttackAnimeCamera.StageInit(m_stageData.m_dwStage);

            // On stage "1", the support list is initialised with false.
            if ("1" == DwStageNum)
            {
                GameStartScript.GD.ShienList.Init(false);
            }
        }
        // The stage number is parsed with the invariant culture, so "2.5" reads as 2.5 on any
        // locale. Stages numbered 2 or higher switch the status to E_SAVE. For example, "1" gives
        // 1, which is below 2, so no save happens, while "2.5" does trigger one.
        if (null != DwStageNum && 2f <= float.Parse(DwStageNum, System.Globalization.CultureInfo.InvariantCulture) && !AssemblyCSharp.Global.SaveSkip)
        {
            GameStartScript.GD.EStatus = AssemblyCSharp.E_Status.E_SAVE;
        }
        // Cleared every time, so setting SaveSkip suppresses the save step for only one Awake.
        AssemblyCSharp.Global.SaveSkip = false;
        AssemblyCSharp.Option.SetGridOnOff();
        AssemblyCSharp.Option.SetQualilty();
    }

    public List<GameObject> SpecialList
    {
        get{ return m_vtSpecialList; }
    }

    /// <summary>
    /// Only title 1, stage "7" has a special object. It is added to the list whether it is shown or
    /// hidden, and it is active only when the stored event value for "7" at index 1 is non-zero.
    /// </summary>
    void LoadSpecialForStage()
    {
        if (1 == AssemblyCSharp.Global.G_dwGameTitle &&
            "7" == DwStageNum)
        {
            GameObject go = GameObject.Find("Terrain_Sukima");
            m_vtSpecialList.Add(go);
            if (0 == GameStartScript.GD.setting2.vvtEvent["7"][1])
            {
                go.SetActive(false);
            }
            else
            {
                go.SetActive(true);
            }

        }
    }



    /// <summary>
    /// Sets the title and subtitle through ref for the listed stage numbers. An unlisted number
    /// leaves both strings as they were, with no error logged.
    /// </summary>
    public static void SetTitleString_Chirno( ref string sTitle,ref string sSubTitle, string sDwStage )
    {
        switch (sDwStage)
        {
            case "1":
                sTitle      = "一章";
                sSubTitle   = "さいきょーへの第一歩";
                break;
            case "2":
                sTitle      = "二章";
                sSubTitle   = "さいきょーのライバル";
                break;
            case "3":
                sTitle      = "三章";
                sSubTitle   = "さいきょーの一回休み";
                break;
            case "4":
                sTitle      = "四章";
                sSubTitle   = "サイキョーの理由";
                break;
            case "5":
                sTitle      = "五章";
                sSubTitle   = "サイキョーのつるぎ";
                break;
            case "6":
                sTitle      = "六章";
                sSubTitle   = "サイキョーの人助け";
                break;
            case "6.5":
                sTitle      = "終章";
                sSubTitle   = "アンビバレント";
                break;
            case "7":
                sTitle      = "終章";
                sSubTitle   = "サイキョーのあたい";
                break;
        }


    }

    /// <summary>
    /// Same mapping for title 0. An unlisted stage number leaves both strings unchanged and logs an
    /// error naming that number.
    /// </summary>
    public static void SetTitleString( ref string sTitle,ref string sSubTitle, string sDwStage )
    {
        switch (sDwStage)
        {
            case "1":
                sTitle		= "序章";
                sSubTitle	= "はじまりの巫女";
                break;
            case "2":
                sTitle		= "二章";
                sSubTitle	= "氷精襲来";
                break;
            case "2.5":
                sTitle		= "二章外伝";
                sSubTitle	= "夜のとばり";
                break;
            case "3":
                sTitle		= "三章";
                sSubTitle	= "人と妖";
                break;
            case "3.5":
                sTitle		= "三章外伝";
                sSubTitle	= "命蓮寺の日常";
                break;
            case "4":
                sTitle		= "四章";
                sSubTitle	= "地獄からの使者";
                break;
            case "5":
                sTitle		= "五章";
                sSubTitle	= "はじめての妖怪退治";
                break;
            case "5.5":
                sTitle		= "五章外伝";
                sSubTitle	= "存在の否定";
                break;
            case "6":
                sTitle		= "六章";
                sSubTitle	= "鬼二人";
                break;
            case "7":
                sTitle		= "七章";
                sSubTitle	= "地底の逆襲";
                break;
            case "8":
                sTitle		= "八章";
                sSubTitle	= "博麗神社";
                break;
            case "8.5":
                sTitle		= "八章外伝";
                sSubTitle	= "暴発する力";
                break;
            case "9":
                sTitle		= "九章";
                sSubTitle	= "危険な遊び";
                break;
            case "10":
                sTitle		= "十章";
                sSubTitle	= "警告";
                break;
            case "11":
                sTitle		= "十一章";
                sSubTitle	= "妖怪の山";
                break;
            case "11.5":
                sTitle		= "十一章外伝";
                sSubTitle	= "巡る季節";
                break;
            case "12":
                sTitle		= "十二章";
                sSubTitle	= "渦巻く野望";
                break;
            case "13":
                sTitle		= "十三章";
                sSubTitle	= "支配するもの";
                break;
            case "14":
                sTitle		= "十四章";
                sSubTitle	= "天界騒動";
                break;
            case "15":
                sTitle		= "十五章";
                sSubTitle	= "地獄転居";
                break;
            case "16":
                sTitle		= "十六章";
                sSubTitle	= "憎しみの連鎖";
                break;
            case "17":
                sTitle		= "十七章";
                sSubTitle	= "伝わる想い";
                break;
            case "17.5":
                // Stage "17.5" is the one entry with an empty subtitle.
                sTitle		= "ENDING";
                sSubTitle   = string.Empty;
                break;
            case "18":
                sTitle		= "十八章";
                sSubTitle	= "妖怪の暴走";
                break;
            case "19":
                sTitle		= "十九章";
                sSubTitle	= "月侵攻";
                break;
            case "20":
                sTitle		= "二十章";
                sSubTitle	= "遠い故郷";
                break;
            case "21":
                sTitle		= "二十一章";
                sSubTitle	= "運命の時は";
                break;
            default:
                Debug.LogError("no-title:" + sDwStage);
                break;
                
        }
    }
    
    /// <summary>
    /// Unlike AttackTalk and DeadTalk, this getter does not create a flag lazily. It returns
    /// whatever Awake or the loaded StageData holds.
    /// </summary>
    public AssemblyCSharp.TalkFlg Talk
    {
        get{ return m_stageData.m_tTalkFlg; }
    }
    /// <summary>
    /// Created on first read from the current stage number, so data that was saved without this
    /// flag still gets one.
    /// </summary>
    public AssemblyCSharp.AttackTalkFlg AttackTalk
    { 
        get
        {
            if (null == m_stageData.m_tAttackTalkFlg)
            {
                m_stageData.m_tAttackTalkFlg = new AssemblyCSharp.AttackTalkFlg(m_stageData.m_dwStage);
            }
            return m_stageData.m_tAttackTalkFlg;
        }
    }
    public AssemblyCSharp.DeadTalkFlg DeadTalk
    {
        get
        {
            if ( null == m_stageData.m_tDeadTalkFlg )
            {
                m_stageData.m_tDeadTalkFlg = new AssemblyCSharp.DeadTalkFlg(m_stageData.m_dwStage);
            }
            return m_stageData.m_tDeadTalkFlg;  
        }
    }
    
    public static AssemblyCSharp.E_StageState EState
    {
        get {return m_eStageState;}
        set {m_eStageState = value; }
    }
    
    public static AssemblyCSharp.Map MapData
    {
        get{return map;}
    }
    
    /// <summary>
    /// Collects numbered dummy terrains by name, stopping at the first missing one. For "TerrainA"
    /// it tries "TerrainADummy", then "TerrainADummy1", "TerrainADummy2" and so on. If
    /// "TerrainADummy1" is absent, "TerrainADummy2" is never looked at. The result is an empty list
    /// when the first name is not found.
    /// </summary>
    public static List<GameObject> GetDummyTerrains( string sTerrainName )
    {
        int i = 0;
        GameObject terrainObj;
        List<GameObject> objList = new List<GameObject>();
                
        do
        {
            string sName = sTerrainName + "Dummy";
            // Index 0 uses the bare "Dummy" suffix, and later indexes have the number appended.
            if( 0 < i )
            {
                sName += i.ToString();
            }
                
            terrainObj = GameObject.Find(sName);
            if( terrainObj != null )
            {
                objList.Add(terrainObj);
                i++;
            }                
        }while( terrainObj != null );
            
        return objList;
    }

    public static string GetTerrainName_Chirno(string sceneName)
    {
        string terrainName = "Terrain" + sceneName;
        return terrainName;
    }
    
    public static string GetTerrainName(string sceneName)
    {
        string terrainName = "Terrain" + sceneName;
        return terrainName;
    }
    
    public bool IsActiveTerrain
    {
        // Reads the terrain found in Awake or SetStageData, so one of them must have run first.
        get{ return terrainObj.gameObject.activeInHierarchy; }
    }
    
    /// <summary>
    /// Both calls set the state of the terrain and its children. The light refresh runs only when
    /// the terrain is being shown.
    /// </summary>
    public void ActiveTerrain( bool isTrue )
    {
        terrainObj.SetActiveRecursively(isTrue);
        terrainObj.SetActive(isTrue);

        if (isTrue)
        {
            SetSakutekiLight();
        }
    }

    /// <summary>
    /// Caches the first Light under the terrain on the first call and reuses it afterwards. When
    /// IsSakutekiMap is true, the main light is turned off and the "SakutekiLight" object is turned
    /// on; otherwise the reverse.
    /// </summary>
    protected void SetSakutekiLight()
    {
        if (null == MainLight)
        {
            MainLight = terrainObj.GetComponentInChildren<Light>();
        }
        MainLight.enabled = !IsSakutekiMap;
        GameStartScript.GetGameObject("SakutekiLight").SetActive(IsSakutekiMap);
    }

    void Start( ) 
    {
        // Builds the turn display. The turn image and the turn number label start hidden, the
        // "Turn" label is created visible, and the number label starts at a zero-sized rectangle.
        AssemblyCSharp.NGUI2D.UpdateDrawOff();
        m_screenUI = AssemblyCSharp.NGUI2D.DrawUITexture("TurnImage", 
                                                   new Rect(Screen.width - 150, -50, 180, 180), 
                                                   "フィールドUI追加部分", 
                                                   false, false, 1, -9);
        m_screenUI.gameObject.SetActive(false);
        
        m_turnLetter = AssemblyCSharp.NGUI2D.DrawUILabel("TunrLetter", 
                                                   new Rect(Screen.width - 80, 70, 80,30), 
                                                   "Turn", 
                                                   30, Color.black,
                                                   UIWidget.Pivot.Center);
        m_turnUI = AssemblyCSharp.NGUI2D.DrawUILabel("ターンNUM", 
                                                   new Rect(0,0,0,0 ), 
                                                   "XX", 
                                                   40, Color.white,
                                                   UIWidget.Pivot.Center);
        m_turnUI.gameObject.SetActive(false);

		m_GridProjector = GameObject.Find("GridProjector");
		m_GridProjector.layer = 8; // 08: 透過のエフェクト(メッシュ、破片等)の表示から外す 
        
        // Runs after Awake has set up the stage, so the coroutine can use the stage number and
        // map.
        StartCoroutine(LoadLevelData());
    }

    List<AssemblyCSharp.SkillDisp>			m_vtSkillDisp = new List<AssemblyCSharp.SkillDisp>();

    AssemblyCSharp.DebugEffect				debugEffect		= new AssemblyCSharp.DebugEffect();
    string									sDebugEvent		= string.Empty;
    
    /// <summary>
    /// m_isFinalEnd and m_dwFinalCnt start false and 0.
    /// </summary>
    private bool m_isFinalEnd = false;
    private int m_dwFinalCnt = 0;
    
    /// <summary>
    /// The ally and enemy Mas lists start empty when the object is created.
    /// </summary>
    private List<AssemblyCSharp.Mas> m_mikataSakutekiMasLit = new List<AssemblyCSharp.Mas>();
    
    /// <summary>
    /// 13章チャート時の索敵マスからのライトON/OFF
    /// </summary>
    private bool m_isSakutekiMassLightOn = false;
    
    private List<AssemblyCSharp.Mas> m_tekiSakutekiMasLit = new List<AssemblyCSharp.Mas>();
    
    private bool m_isTekiSakutekiMass = false;

    /// <summary>
    /// Together with m_tNPC and m_tKonranCpu, this is one of the fallback sources that AttackObject
    /// checks in order.
    /// </summary>
    private AssemblyCSharp.CPU				m_tCpu;

    private AssemblyCSharp.NPC				m_tNPC;

    private AssemblyCSharp.CPU_KONRAN		m_tKonranCpu;

    private AssemblyCSharp.TurnEnd			m_tTurnEnd;

    private AssemblyCSharp.TurnStart		m_tTurnStart;

    private AssemblyCSharp.Option			m_tOption;

    private AssemblyCSharp.SaveLoad			m_tSaveLoad;

    private AssemblyCSharp.Confirm			m_tTurnEndConfirm;

    private AssemblyCSharp.Confirm			m_tSuteruConfirm;

    /// <summary>
    /// Both list-end flags start false.
    /// </summary>
    bool									m_isTargetAttackListEnd = false;
    bool									m_isAllAttackListEnd = false;
    
    //  盤面の敵の状態
    Dictionary<string,AssemblyCSharp.Mas>	m_allTekiAttackList;
    
    /// <summary>
    /// Kept as four separate lists, one for each of left, upper, right and down.
    /// </summary>
    List<AssemblyCSharp.Mas>				m_allTekiMasLeft;
    
    List<AssemblyCSharp.Mas>				m_allTekiMasUpper;
    
    List<AssemblyCSharp.Mas>				m_allTekiMasRight;
    
    List<AssemblyCSharp.Mas>				m_allTekiMasDown;
    
    /// <summary>
    /// Shaped like the all-enemy fields above: one map keyed by string, plus four direction lists.
    /// </summary>
    Dictionary<string,AssemblyCSharp.Mas>	m_targetTekiAttackList;
    
    List<AssemblyCSharp.Mas>				m_targetTekiMasLeft;
    
    List<AssemblyCSharp.Mas>				m_targetTekiMasUpper;
    
    List<AssemblyCSharp.Mas>				m_targetTekiMasRight;
    
    List<AssemblyCSharp.Mas>				m_targetTekiMasDown;
    
    int										m_dwkoutai;

    /// <summary>
    /// Starts null until a second person is selected.
    /// </summary>
    PersonScript							m_pDoubleSelectedPerson = null;

    AssemblyCSharp.LevelUp					m_tClassChange;

    AssemblyCSharp.DoubleExchange			m_tDoubleExchange;

    PersonScript							m_pKaihukuTarget;
    
    /// <summary>
    /// Starts at 0.
    /// </summary>
    int										m_dwResetTime = 0;

    /// <summary>
    /// Starts at 10.
    /// </summary>
    float									m_dwChikeiY = 10f;
}
