/*
 * Holds one unit's serializable battle record and derives the numbers combat reads from it. The
 * record covers names, level and class-change state, stats and growth rates, weapon ranks and
 * experience, timed status counters and immunities, partners carried in a pair or trio, CPU AI
 * preferences, and loss history. Effective stats are built in layers: the raw field, a value
 * halved by some statuses, a value scaled by TekagenRate, a partner share summed over
 * DoublePeopleList, and a combined "2" value. SetInitialData or SetLevelData fill the record from
 * a DataContent row, and UpdateJoutai lowers every status counter by one per call. Methods that
 * recolour the unit or reset its movement go through MyPersonScript, which is not serialized and
 * must be assigned before they run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace AssemblyCSharp
{
	/// <summary>
	/// Serialized as a whole, including the partner, seal and loss lists; only myPersonScript is
	/// excluded.
	/// </summary>
	[Serializable]
	public class Person
	{
		private int m_dwTenseiNum;

		private string shortName;

		private string fullName;

		private string jobName;

		private int dwLevel;

		/// <summary>
		/// Set by DoneClassChange and cleared by SetTensei; IsUpperClass, JobName, the level caps
		/// in IsMaxLevel and the S-rank threshold all read it.
		/// </summary>
		private bool m_isClassChangeDone;

		/// <summary>
		/// Job names after the class change; JobName shows the first one once the change is done.
		/// </summary>
		public List<string> CCJobs = new List<string>();

		public int IsCheckBuki;

		/// <summary>
		/// Default search radius; the SakutekiRangeBase getter also turns a stored 0 back into 3.
		/// </summary>
		private int m_dwSakutekiRangeBase = 3;

		public int ReviveTime;

		public List<StatusHistory> LevelUpHistory = new List<StatusHistory>();

		/// <summary>
		/// IsDead compares this field, not m_dwHP, with 0.
		/// </summary>
		private int m_targetHP;

		private int m_dwHP;

		private int maxHP;

		private int m_dwSakutekiBonus;

		private int chikara;

		private int maryoku;

		private int waza;

		private int hayasa;

		private int kouun;

		private int shubi;

		private int m_mabouBonus;

		private int m_shubiBonus;

		private int mabou;

		private bool isShippuReAction;

		private int idou;

		/// <summary>
		/// Any positive value makes OriginalIdou read 0; Idou reads idou directly and does not
		/// check it.
		/// </summary>
		private int isIdouImpossible;

		public int TmpIdou;

		private int taikaku;

		/// <summary>
		/// Key of the linked unit; m_pHyoui looks it up through GameStartScript.GD on every access.
		/// </summary>
		private string m_sHyoui;

		/// <summary>
		/// When true, the combined stat getters return only the status-adjusted own stat, with no
		/// TekagenRate or partner share.
		/// </summary>
		private bool m_isHyouiSare;

		private List<string> shuzoku;

		private int m_dwActionEndTurnNum;

		/// <summary>
		/// Poison counter; IsPoison holds while it is 4 or more, so 3 and below count as clear.
		/// </summary>
		private int m_dwPoison;

		public int IsMuteki;

		/// <summary>
		/// Confusion counter; IsKonran holds while it is 4 or more.
		/// </summary>
		private int m_dwKonranTurn;

		private int m_dwIceTurn;

		private int m_dwCurseTurn;

		private int m_dwDatsuryoku;

		private int m_dwFuuin;

		/// <summary>
		/// Actions blocked by the seal; SetFuuin fills it, and UpdateFuuin, FuuinList and
		/// ResetJoutaiHenka empty it.
		/// </summary>
		private List<string> m_vsFuuin = new List<string>();

		private int m_dwToushou;

		/// <summary>
		/// Marks the strong form of confusion; UpdateKonran clears it when the counter reaches 3.
		/// </summary>
		private bool m_isKonran2;

		/// <summary>
		/// The Unchi fields block a status in SetJoutai or are read by the IsUnchi properties
		/// whenever they are positive; SetUnchiJoutai only ever writes 1 to them.
		/// </summary>
		private int m_dwUnchiIce;

		private int m_dwUnchiKonran;

		private int m_dwUnchiPoison;

		private int m_dwUnchiDatsuryoku;

		private int m_dwUnchiCurse;

		private int m_dwUnchiFuuin;

		private int m_dwUnchisleep;

		private int m_dwUnchiMahi;

		private int m_dwUnichiMessatsu;

		private int m_dwUnchiKyuudatsu;

		private int m_dwUnchiKantsuu;

		private int m_DwUnchiTokkou;

		private int m_sleepTurn;

		private int m_mahiTurn;

		public List<string> SkillList = new List<string>();

		/// <summary>
		/// Skills marked with a leading asterisk in the data; DoneClassChange merges them into
		/// SkillList.
		/// </summary>
		public List<string> SkillPotentialList = new List<string>();

		public int MaxHPRate;

		public int ChikaraRate;

		public int MaryokuRate;

		public int WazaRate;

		public int HayasaRate;

		public int KouunRate;

		public int ShubiRate;

		public int MabouRate;

		public List<Item> ItemList = new List<Item>();

		public int TaikakuRate;

		public List<string> Tokushu = new List<string>();

		public int CCHP;

		public int CCChikara;

		public int CCMaryoku;

		public int CCWaza;

		public int CCHayasa;

		public int CCKouun;

		public int CCShubi;

		public int CCMabou;

		public int CCIdou;

		public int CCTaikaku;

		/// <summary>
		/// Weapon ranks are letters from E to SS, or "--" for none. The CC rank fields hold a rank
		/// waiting for the class change and are emptied once SetCCBukiLevel applies it.
		/// </summary>
		public string KousokuLevel;

		public string TsuibiLevel;

		public string OogataLevel;

		public string TueLevel;

		public string MahouLevel;

		public string CCKousokuLevel;

		public string CCTsuibiLevel;

		public string CCOogataLevel;

		public string CCTueLevel;

		public string CCMahouLevel;

		private int m_dwWinNum;

		/// <summary>
		/// Stage identifiers, kept as strings, where the unit was lost; LastDeadStage reads the
		/// newest one.
		/// </summary>
		private List<string> m_vsDeadStage;

		private int m_dwLostNum;

		/// <summary>
		/// Side code from 0 to 3; MikataString and Color_TekiMikata map it to a label and a colour,
		/// and IsMikata2 groups 0 with 3.
		/// </summary>
		public int IsMikata;

		public bool IsActionEnd;

		public int EXP;

		private float m_dwWalkSpeed = 0.25f;

		/// <summary>
		/// Countdown that starts at 60, is lowered by DownDeadCnt and is restored by ResetDeadCnt.
		/// </summary>
		private int m_dwDeadCnt = 60;

		private bool m_isStealth;

		/// <summary>
		/// Experience per weapon kind; BukiLevelUp spends it once it reaches NeededBukiLevelUp.
		/// </summary>
		public int KousokuEX;

		public int TsuibiEX;

		public int OogataEX;

		public int TueEX;

		public int MahouEX;

		public E_Muki m_eMuki;

		public Item EquipItem;

		private Mas m_masData;

		/// <summary>
		/// Nonzero turns on the 1.2 or 1.5 multiplier in FixDoubleBonusRate; SetFixedDouble copies
		/// it to the partners.
		/// </summary>
		private int IsFixedDouble;

		/// <summary>
		/// Key of the unit carrying this one, as set by AddDouble: a TekiID for sides 0 and 3,
		/// otherwise a ShortName.
		/// </summary>
		public string m_sParentPersonName;

		public List<string> EquipSkillList = new List<string>();

		/// <summary>
		/// Not serialized, so it is null after loading until assigned again; most status setters
		/// call into it without a null check.
		/// </summary>
		[NonSerialized]
		private PersonScript myPersonScript;

		/// <summary>
		/// Keys of the partners this unit carries; IsTriple treats two entries as a trio.
		/// </summary>
		public List<string> DoublePeople = new List<string>();

		public string TekiID;

		public string TekiGroupID;

		private string m_sDispName;

		private int m_isDispNameCheck;

		public Mas m_cpuMasTarget;

		public string m_sTargetPersonName;

		public E_CPUTYPE CpuType;

		/// <summary>
		/// The three AI lists stay null until ResetDefaultCpuTypeDetails builds them.
		/// </summary>
		private List<E_CPU_AI_MOVE> m_cpuMoveTypeList;

		private List<E_CPU_AI_ATTACK> m_cpuAttackTypeList;

		private List<E_CPU_AI_SPECIAL> m_cpuSpecialTypeList;

		public Mas TargetMas;

		public string TargetPersonString;

		public bool TekiSelected;

		public bool IsBoss;

		public bool IsStrong;

		/// <summary>
		/// Starts true; StageSelectedAll copies each write to every partner.
		/// </summary>
		private bool StageSelected = true;

		private bool StageSelectedTaiki;

		private string m_sDeadMessage1;

		private string m_sDeadMessage2;

		public bool IsTriple
		{
			get
			{
				// A carried partner defers to its carrier, so every member of a trio reports the
				// same value.
				if (IsChild)
				{
					return ParentPerson.PersonData.IsTriple;
				}
				return DoublePeople.Count == 2;
			}
		}

		/// <summary>
		/// Shared by all units: partners add 20% of their summed stat, before FixDoubleBonusRate.
		/// </summary>
		private static float m_dwDoubleHoseiRate = 0.2f;

		public int TenseiNum
		{
			get
			{
				return m_dwTenseiNum;
			}
		}

		public string ShortName
		{
			get
			{
				return shortName;
			}
			set
			{
				shortName = value;
			}
		}

		public string FullName
		{
			get
			{
				return fullName;
			}
			set
			{
				fullName = value;
			}
		}

		public string JobName
		{
			get
			{
				// The class-change job is shown only when both the class change is done and a job
				// name was loaded.
				if (IsUpperClass() && CCJobs.Count > 0)
				{
					return CCJobs.First();
				}
				return jobName;
			}
			set
			{
				jobName = value;
			}
		}

		public int Level
		{
			get
			{
				return dwLevel;
			}
			set
			{
				dwLevel = value;
			}
		}

		/// <summary>
		/// Overwrites stats, search range, skills and weapon ranks from the row keyed by sLevel.
		/// Growth rates, items, names and Level itself are left unchanged.
		/// </summary>
		public void SetLevelData(DataContent pData, string sLevel)
		{
			string text = sLevel;
			MaxHP = int.Parse(pData.GetData(text, "体力"));
			// HP and its target both restart at the new maximum, so the unit no longer reads as
			// dead.
			HP = MaxHP;
			TargetHP = HP;
			ChikaraOriginal = int.Parse(pData.GetData(text, "力"));
			MaryokuOriginal = int.Parse(pData.GetData(text, "魔力"));
			WazaOriginal = int.Parse(pData.GetData(text, "技"));
			HayasaOriginal = int.Parse(pData.GetData(text, "速さ"));
			KouunOriginal = int.Parse(pData.GetData(text, "幸運"));
			ShubiOriginal = int.Parse(pData.GetData(text, "守備"));
			MabouOriginal = int.Parse(pData.GetData(text, "魔防"));
			OriginalIdou = int.Parse(pData.GetData(text, "移動"));
			Taikaku = int.Parse(pData.GetData(text, "体格"));
			// A blank search cell falls back to radius 3.
			string data = pData.GetData(text, "索敵");
			if (!string.IsNullOrEmpty(data))
			{
				SakutekiRangeBase = int.Parse(data);
			}
			else
			{
				SakutekiRangeBase = 3;
			}
			SkillList = pData.GetData(text, "スキル", true);
			// Example: entries ["A", "*B", ""] give SkillList ["A"] and SkillPotentialList ["B"].
			// The asterisk is stripped only after RemoveAll, because RemoveAll matches the
			// prefixed strings.
			SkillPotentialList = SkillList.Where((string s) => s.StartsWith("*")).ToList();
			SkillList.RemoveAll((string s) => SkillPotentialList.Contains(s) || string.IsNullOrEmpty(s));
			SkillPotentialList = SkillPotentialList.Select((string s) => s.Substring(1)).ToList();
			KousokuLevel = pData.GetData(text, "速");
			// An empty cell becomes "--". A cell such as "*C" stores "C" as the class-change rank
			// and leaves the current rank at "--".
			KousokuLevel = ((!(KousokuLevel == string.Empty)) ? KousokuLevel.Trim() : "--");
			if (KousokuLevel[0] == '*')
			{
				CCKousokuLevel = KousokuLevel[1].ToString();
				KousokuLevel = "--";
			}
			TsuibiLevel = pData.GetData(text, "追");
			TsuibiLevel = ((!(TsuibiLevel == string.Empty)) ? TsuibiLevel.Trim() : "--");
			if (TsuibiLevel[0] == '*')
			{
				CCTsuibiLevel = TsuibiLevel[1].ToString();
				TsuibiLevel = "--";
			}
			OogataLevel = pData.GetData(text, "大");
			OogataLevel = ((!(OogataLevel == string.Empty)) ? OogataLevel.Trim() : "--");
			if (OogataLevel[0] == '*')
			{
				CCOogataLevel = OogataLevel[1].ToString();
				OogataLevel = "--";
			}
			TueLevel = pData.GetData(text, "札");
			TueLevel = ((!(TueLevel == string.Empty)) ? TueLevel.Trim() : "--");
			if (TueLevel[0] == '*')
			{
				CCTueLevel = TueLevel[1].ToString();
				TueLevel = "--";
			}
			MahouLevel = pData.GetData(text, "魔");
			MahouLevel = ((!(MahouLevel == string.Empty)) ? MahouLevel.Trim() : "--");
			if (MahouLevel[0] == '*')
			{
				CCMahouLevel = MahouLevel[1].ToString();
				MahouLevel = "--";
			}
			// Uses the unit's existing Level; at 21 or above the class change is applied at once.
			if (Level >= 21)
			{
				DoneClassChange(false);
			}
		}

		/// <summary>
		/// Clearing the flag lets DoneClassChange run again and brings back the level-20 cap in
		/// IsMaxLevel. Level, stats and skills are kept.
		/// </summary>
		public void SetTensei()
		{
			m_isClassChangeDone = false;
			EXP = 0;
			m_dwTenseiNum++;
		}

		public void SetInitialData(DataContent pData, string sName, bool isTensei = false)
		{
			// Every parse sits in this try, whose catch is empty, so a failing cell stops loading
			// silently and keeps the fields already set before it.
			try
			{
				FullName = pData.GetData(sName, "フルネーム");
				JobName = pData.GetData(sName, "職業");
				CCJobs = pData.GetData(sName, "CC後職業", true);
				Level = int.Parse(pData.GetData(sName, "LV"));
				MaxHP = int.Parse(pData.GetData(sName, "体力"));
				HP = MaxHP;
				TargetHP = HP;
				ChikaraOriginal = int.Parse(pData.GetData(sName, "力"));
				MaryokuOriginal = int.Parse(pData.GetData(sName, "魔力"));
				WazaOriginal = int.Parse(pData.GetData(sName, "技"));
				HayasaOriginal = int.Parse(pData.GetData(sName, "速さ"));
				KouunOriginal = int.Parse(pData.GetData(sName, "幸運"));
				ShubiOriginal = int.Parse(pData.GetData(sName, "守備"));
				MabouOriginal = int.Parse(pData.GetData(sName, "魔防"));
				OriginalIdou = int.Parse(pData.GetData(sName, "移動"));
				Taikaku = int.Parse(pData.GetData(sName, "体格"));
				MaxHPRate = int.Parse(pData.GetData(sName, "体力成長"));
				ChikaraRate = int.Parse(pData.GetData(sName, "力成長"));
				MaryokuRate = int.Parse(pData.GetData(sName, "魔力成長"));
				WazaRate = int.Parse(pData.GetData(sName, "技成長"));
				HayasaRate = int.Parse(pData.GetData(sName, "速さ成長"));
				KouunRate = int.Parse(pData.GetData(sName, "幸運成長"));
				ShubiRate = int.Parse(pData.GetData(sName, "守備成長"));
				MabouRate = int.Parse(pData.GetData(sName, "魔防成長"));
				TaikakuRate = int.Parse(pData.GetData(sName, "体格成長"));
				string data = pData.GetData(sName, "索敵");
				if (!string.IsNullOrEmpty(data))
				{
					SakutekiRangeBase = int.Parse(data);
				}
				else
				{
					SakutekiRangeBase = 3;
				}
				SkillList = pData.GetData(sName, "スキル", true);
				SkillPotentialList = SkillList.Where((string s) => s.StartsWith("*")).ToList();
				SkillList.RemoveAll((string s) => SkillPotentialList.Contains(s) || string.IsNullOrEmpty(s));
				SkillPotentialList = SkillPotentialList.Select((string s) => s.Substring(1)).ToList();
				KousokuLevel = pData.GetData(sName, "速");
				KousokuLevel = ((!(KousokuLevel == string.Empty)) ? KousokuLevel.Trim() : "--");
				if (KousokuLevel[0] == '*')
				{
					CCKousokuLevel = KousokuLevel[1].ToString();
					KousokuLevel = "--";
				}
				TsuibiLevel = pData.GetData(sName, "追");
				TsuibiLevel = ((!(TsuibiLevel == string.Empty)) ? TsuibiLevel.Trim() : "--");
				if (TsuibiLevel[0] == '*')
				{
					CCTsuibiLevel = TsuibiLevel[1].ToString();
					TsuibiLevel = "--";
				}
				OogataLevel = pData.GetData(sName, "大");
				OogataLevel = ((!(OogataLevel == string.Empty)) ? OogataLevel.Trim() : "--");
				if (OogataLevel[0] == '*')
				{
					CCOogataLevel = OogataLevel[1].ToString();
					OogataLevel = "--";
				}
				TueLevel = pData.GetData(sName, "札");
				TueLevel = ((!(TueLevel == string.Empty)) ? TueLevel.Trim() : "--");
				if (TueLevel[0] == '*')
				{
					CCTueLevel = TueLevel[1].ToString();
					TueLevel = "--";
				}
				MahouLevel = pData.GetData(sName, "魔");
				MahouLevel = ((!(MahouLevel == string.Empty)) ? MahouLevel.Trim() : "--");
				if (MahouLevel[0] == '*')
				{
					CCMahouLevel = MahouLevel[1].ToString();
					MahouLevel = "--";
				}
				// The CC columns have their own try: a failure is logged, loading goes on with the
				// remaining fields, and CC values parsed before the failure are kept.
				try
				{
					CCHP = int.Parse(pData.GetData(sName, "CC体力"));
					CCChikara = int.Parse(pData.GetData(sName, "CC力"));
					CCMaryoku = int.Parse(pData.GetData(sName, "CC魔力"));
					CCWaza = int.Parse(pData.GetData(sName, "CC技"));
					CCHayasa = int.Parse(pData.GetData(sName, "CC速さ"));
					CCKouun = int.Parse(pData.GetData(sName, "CC幸運"));
					CCShubi = int.Parse(pData.GetData(sName, "CC守備"));
					CCMabou = int.Parse(pData.GetData(sName, "CC魔防"));
					CCIdou = int.Parse(pData.GetData(sName, "CC移動"));
				}
				catch (Exception ex)
				{
					Debug.Log(ex.Message);
				}
				DeadMessage2 = pData.GetData(sName, "撤退時台詞");
				DeadMessage1 = pData.GetData(sName, "死亡時台詞");
				// Blank names are skipped and names that build an Item with IsError are logged, so
				// ItemList holds only items that built cleanly.
				List<string> data2 = pData.GetData(sName, "アイテム", true);
				ItemList = new List<Item>();
				data2.ForEach(delegate(string s)
				{
					if (!string.IsNullOrEmpty(s))
					{
						Item item = new Item(s);
						if (!item.IsError)
						{
							ItemList.Add(item);
						}
						else
						{
							Debug.Log("no data exist:" + s + "(" + ShortName + ")");
						}
					}
				});
				Tokushu = pData.GetData(sName, "特殊", true);
				// Races are written space-separated in a single cell.
				SetShuzoku(pData.GetData(sName, "種族").Split(' ').ToList());
				if (Level >= 21)
				{
					DoneClassChange(false);
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Swaps one 氷結 entry for 凍傷, preferring the active skill list over the potential one.
		/// Nothing changes when neither list has 氷結, or when StartGameVersion is non-empty and
		/// string.Compare orders it after "1.6a".
		/// </summary>
		public void ReplaceHyouketsu()
		{
			if ((!HasSkill("氷結") && !SkillPotentialList.Any((string ps) => ps == "氷結")) || (!string.IsNullOrEmpty(GameStartScript.GD.setting1.StartGameVersion) && string.Compare(GameStartScript.GD.setting1.StartGameVersion, "1.6a") > 0))
			{
				return;
			}
			if (HasSkill("氷結"))
			{
				SkillList.Remove("氷結");
				SkillList.Add("凍傷");
			}
			else if (SkillPotentialList.Any((string ps) => ps == "氷結"))
			{
				SkillPotentialList.Remove("氷結");
				SkillPotentialList.Add("凍傷");
			}
		}

		/// <summary>
		/// Runs only once until SetTensei clears the flag. It adds the potential skills that
		/// SkillList lacks, zeroes EXP and applies the pending weapon ranks.
		/// </summary>
		public void DoneClassChange(bool isBonus)
		{
			if (!m_isClassChangeDone)
			{
				m_isClassChangeDone = true;
				SkillList.AddRange(SkillPotentialList.Where((string s) => !SkillList.Contains(s)).ToList());
				EXP = 0;
				SetCCBukiLevel();
			}
		}

		public void SetCCBukiLevel()
		{
			// A pending rank replaces the current one only when PersonScript.IsCompareBuki2
			// accepts the pair; otherwise it stays stored for a later call.
			if (!string.IsNullOrEmpty(CCKousokuLevel) && PersonScript.IsCompareBuki2(CCKousokuLevel, KousokuLevel))
			{
				KousokuLevel = CCKousokuLevel;
				CCKousokuLevel = string.Empty;
			}
			if (!string.IsNullOrEmpty(CCOogataLevel) && PersonScript.IsCompareBuki2(CCOogataLevel, OogataLevel))
			{
				OogataLevel = CCOogataLevel;
				CCOogataLevel = string.Empty;
			}
			if (!string.IsNullOrEmpty(CCTsuibiLevel) && PersonScript.IsCompareBuki2(CCTsuibiLevel, TsuibiLevel))
			{
				TsuibiLevel = CCTsuibiLevel;
				CCTsuibiLevel = string.Empty;
			}
			if (!string.IsNullOrEmpty(CCMahouLevel) && PersonScript.IsCompareBuki2(CCMahouLevel, MahouLevel))
			{
				MahouLevel = CCMahouLevel;
				CCMahouLevel = string.Empty;
			}
			if (!string.IsNullOrEmpty(CCTueLevel) && PersonScript.IsCompareBuki2(CCTueLevel, TueLevel))
			{
				TueLevel = CCTueLevel;
				CCTueLevel = string.Empty;
			}
		}

		public bool IsUpperClass()
		{
			return m_isClassChangeDone;
		}

		public int TargetHP
		{
			get
			{
				return m_targetHP;
			}
			set
			{
				m_targetHP = value;
			}
		}

		public int HP
		{
			get
			{
				return m_dwHP;
			}
			set
			{
				m_dwHP = value;
			}
		}

		public int MaxHP
		{
			get
			{
				return maxHP;
			}
			set
			{
				maxHP = value;
			}
		}

		public int SakutekiRangeBase
		{
			get
			{
				// A stored 0 is rewritten to 3 when read, so a zero radius never comes back from
				// this getter.
				if (m_dwSakutekiRangeBase == 0)
				{
					m_dwSakutekiRangeBase = 3;
				}
				return m_dwSakutekiRangeBase;
			}
			set
			{
				m_dwSakutekiRangeBase = value;
			}
		}

		public int SakutekiRangeBonus
		{
			get
			{
				return m_dwSakutekiBonus;
			}
			set
			{
				m_dwSakutekiBonus = value;
				// The value is passed through CommonFunctions.NumUp with 0 as the third argument
				// and itself as the fourth, as the status counters are.
				CommonFunctions.NumUp(ref m_dwSakutekiBonus, 0, 0, m_dwSakutekiBonus);
			}
		}

		public int SakutekiRangeTotal
		{
			get
			{
				// Example: base 3, bonus 1 and the レーダー skill give 3 + 1 + 4 = 8.
				int num = 0;
				if (HasSkill("レーダー"))
				{
					num = 4;
				}
				return SakutekiRangeBase + SakutekiRangeBonus + num;
			}
		}

		public List<Mas> GetSakutekiMasList
		{
			get
			{
				List<Mas> list = new List<Mas>();
				// Scans the square of side 2R+1 around MasData (49 cells for R = 3) and keeps the
				// cells that are feasible and within GetKyori distance R; MasData must already be
				// set.
				for (int i = -SakutekiRangeTotal; i <= SakutekiRangeTotal; i++)
				{
					for (int j = -SakutekiRangeTotal; j <= SakutekiRangeTotal; j++)
					{
						Mas mas = new Mas(MasData.m_x + i, MasData.m_y + j);
						if (mas.IsFeasible && CommonFunctions.GetKyori(MasData, mas) <= SakutekiRangeTotal)
						{
							list.Add(mas);
						}
					}
				}
				return list;
			}
		}

		protected int KagoOrMamorite
		{
			get
			{
				// A flat amount added to every partner share: one for each partner with 加護, plus 2
				// if this unit has 守り手 and carries anyone.
				int num = DoublePeopleList.Count((PersonScript p) => p.HasSkill("加護")) + ((HasSkill("守り手") && DoublePeople.Count > 0) ? 2 : 0);
				int num2 = DoublePeopleList.Count((PersonScript p) => GameStartScript.GD.ShienList.GetShienLevel(shortName, p.ShortName) == 4);
				// Each partner at support level 4 with this unit multiplies the sum by 1.5 each,
				// truncated; a sum of 3 with one such partner gives 4.
				if (num2 > 0)
				{
					return (int)((float)num * (float)num2 * 1.5f);
				}
				return num;
			}
		}

		public bool IsKago
		{
			get
			{
				return DoublePeopleList.Count((PersonScript p) => p.HasSkill("加護")) > 0;
			}
		}

		public bool IsMamorite
		{
			get
			{
				return HasSkill("守り手");
			}
		}

		protected float TekagenRate
		{
			get
			{
				// 0.7 for units with 手加減, and for sides 0 and 3 when Nanido is -1 unless the
				// shortName is てゐ; otherwise 1.
				if (HasSkill("手加減") || (GameStartScript.GD.setting1.Nanido == -1 && IsMikata2 == 0 && shortName != "てゐ"))
				{
					return 0.7f;
				}
				return 1f;
			}
		}

		public int ChikaraOriginal
		{
			get
			{
				return chikara;
			}
			set
			{
				chikara = value;
			}
		}

		public int Chikara
		{
			get
			{
				// Halved by integer division while the unit is weakened, so 15 becomes 7.
				if (IsDatsuryoku)
				{
					return chikara / 2;
				}
				return chikara;
			}
		}

		public int Chikara2
		{
			get
			{
				// A linked-to unit gets only its own Chikara. Under a seal, the scaled own value
				// plus the partner share is halved. A link adds the linked unit's partner share.
				if (m_isHyouiSare)
				{
					return Chikara;
				}
				if (IsFuuin)
				{
					return (Chikara3 + DoubleChikara) / 2;
				}
				if (m_pHyoui != null)
				{
					return Chikara3 + DoubleChikara + m_pHyoui.PersonData.DoubleChikara;
				}
				return Chikara3 + DoubleChikara;
			}
		}

		public int Chikara3
		{
			get
			{
				// Example: a Chikara of 20 at rate 0.7 gives 14.
				return (int)Math.Round((float)Chikara * TekagenRate);
			}
		}

		public int DoubleChikara
		{
			get
			{
				// Example: partners with 20 and 10 in a fixed trio give 30 × 0.2 × 1.5 = 9, then
				// KagoOrMamorite is added. Partner Chikara is halved by their own weakening but
				// not scaled by their TekagenRate.
				return (int)Math.Round((float)DoublePeopleList.Sum((PersonScript p) => p.PersonData.Chikara) * m_dwDoubleHoseiRate * FixDoubleBonusRate) + KagoOrMamorite;
			}
		}

		public int Maryoku
		{
			get
			{
				if (IsDatsuryoku)
				{
					return maryoku / 2;
				}
				return maryoku;
			}
		}

		public int MaryokuOriginal
		{
			get
			{
				return maryoku;
			}
			set
			{
				maryoku = value;
			}
		}

		public int ItemMaryoku
		{
			get
			{
				// A flat bonus from the equipped item's display name: 10 for the first group, 5
				// for the second, otherwise 0.
				if (EquipItemName == "命奪追尾弾" || EquipItemName == "轟炎追尾弾" || EquipItemName == "轟炎高速弾" || EquipItemName == "轟炎大型弾")
				{
					return 10;
				}
				if (EquipItemName == "爆炎追尾弾" || EquipItemName == "爆炎高速弾" || EquipItemName == "爆炎大型弾")
				{
					return 5;
				}
				return 0;
			}
		}

		public int Maryoku2
		{
			get
			{
				if (m_isHyouiSare)
				{
					return Maryoku;
				}
				if (IsFuuin)
				{
					// Under a seal the scaled own value, as in Maryoku3, plus the partner share is
					// halved.
					return ((int)Math.Round((float)Maryoku * TekagenRate) + DoubleMaryoku) / 2;
				}
				if (m_pHyoui != null)
				{
					// A link adds the linked unit's partner share and its ItemMaryoku.
					return Maryoku3 + DoubleMaryoku + m_pHyoui.PersonData.DoubleMaryoku + m_pHyoui.PersonData.ItemMaryoku;
				}
				return Maryoku3 + DoubleMaryoku;
			}
		}

		public int Maryoku3
		{
			get
			{
				return (int)Math.Round((float)Maryoku * TekagenRate);
			}
		}

		public int DoubleMaryoku
		{
			get
			{
				return (int)Math.Round((float)DoublePeopleList.Sum((PersonScript p) => p.PersonData.Maryoku) * m_dwDoubleHoseiRate * FixDoubleBonusRate) + KagoOrMamorite + ItemMaryoku;
			}
		}

		public int WazaOriginal
		{
			get
			{
				return waza;
			}
			set
			{
				waza = value;
			}
		}

		public int Waza
		{
			get
			{
				// Technique is halved by ice, not by weakening.
				if (IsIce)
				{
					return waza / 2;
				}
				return waza;
			}
		}

		public int Waza2
		{
			get
			{
				// Unlike strength, technique has no seal branch.
				if (m_isHyouiSare)
				{
					return Waza;
				}
				if (m_pHyoui != null)
				{
					return Waza3 + DoubleWaza + m_pHyoui.PersonData.DoubleWaza;
				}
				return Waza3 + DoubleWaza;
			}
		}

		public int Waza3
		{
			get
			{
				return (int)Math.Round((float)Waza * TekagenRate);
			}
		}

		public int DoubleWaza
		{
			get
			{
				return (int)Math.Round((float)DoublePeopleList.Sum((PersonScript p) => p.PersonData.Waza) * m_dwDoubleHoseiRate * FixDoubleBonusRate) + KagoOrMamorite;
			}
		}

		public int HayasaOriginal
		{
			get
			{
				return hayasa;
			}
			set
			{
				hayasa = value;
			}
		}

		public int Hayasa
		{
			get
			{
				if (IsIce)
				{
					return hayasa / 2;
				}
				return hayasa;
			}
		}

		public int Hayasa2
		{
			get
			{
				if (m_isHyouiSare)
				{
					return Hayasa;
				}
				if (m_pHyoui != null)
				{
					// Speed is not halved under a seal; only a link and the partner share change
					// it.
					return (int)Math.Round((float)Hayasa * TekagenRate) + DoubleHayasa + m_pHyoui.PersonData.DoubleHayasa;
				}
				return (int)Math.Round((float)Hayasa * TekagenRate) + DoubleHayasa;
			}
		}

		public int Hayasa3
		{
			get
			{
				return (int)Math.Round((float)Hayasa * TekagenRate);
			}
		}

		public int DoubleHayasa
		{
			get
			{
				return (int)Math.Round((float)DoublePeopleList.Sum((PersonScript p) => p.PersonData.Hayasa) * m_dwDoubleHoseiRate * FixDoubleBonusRate) + KagoOrMamorite;
			}
		}

		public int Kouun
		{
			get
			{
				// Reads 0 under the same difficulty and side condition that sets TekagenRate to
				// 0.7.
				if (GameStartScript.GD.setting1.Nanido == -1 && IsMikata2 == 0 && shortName != "てゐ")
				{
					return 0;
				}
				return kouun;
			}
		}

		public int KouunOriginal
		{
			get
			{
				return kouun;
			}
			set
			{
				kouun = value;
			}
		}

		public int Kouun2
		{
			get
			{
				if (m_isHyouiSare)
				{
					return Kouun;
				}
				if (m_pHyoui != null)
				{
					return Kouun3 + DoubleKouun + m_pHyoui.PersonData.DoubleKouun;
				}
				return Kouun3 + DoubleKouun;
			}
		}

		public int Kouun3
		{
			get
			{
				// A curse zeroes only the unit's own luck; the partner share in Kouun2 still
				// counts.
				if (IsCurse)
				{
					return 0;
				}
				return (int)Math.Round((float)Kouun * TekagenRate);
			}
		}

		public int DoubleKouun
		{
			get
			{
				return (int)Math.Round((float)DoublePeopleList.Sum((PersonScript p) => p.PersonData.Kouun) * m_dwDoubleHoseiRate * FixDoubleBonusRate) + KagoOrMamorite;
			}
		}

		public int ShubiOriginal
		{
			get
			{
				return shubi;
			}
			set
			{
				shubi = value;
			}
		}

		public int Shubi
		{
			get
			{
				if (IsDatsuryoku)
				{
					return shubi / 2;
				}
				return shubi;
			}
		}

		public int Shubi2
		{
			get
			{
				if (m_isHyouiSare)
				{
					return Shubi;
				}
				if (IsFuuin)
				{
					return (Shubi3 + DoubleShubi) / 2;
				}
				if (m_pHyoui != null)
				{
					return Shubi3 + DoubleShubi + m_pHyoui.PersonData.DoubleShubi;
				}
				return Shubi3 + DoubleShubi;
			}
		}

		public int Shubi3
		{
			get
			{
				return (int)Math.Round((float)Shubi * TekagenRate);
			}
		}

		public int DoubleShubi
		{
			get
			{
				// ShubiBonus is added here, inside the partner share, so it reaches Shubi2 through
				// that term.
				return (int)Math.Round((float)DoublePeopleList.Sum((PersonScript p) => p.PersonData.Shubi) * m_dwDoubleHoseiRate * FixDoubleBonusRate) + KagoOrMamorite + m_shubiBonus;
			}
		}

		public int MabouBonus
		{
			get
			{
				return m_mabouBonus;
			}
			set
			{
				m_mabouBonus = value;
				// NumUp is called with 0 and 7 after every write; UpdateBonusAbility lowers this
				// bonus by one per status update.
				CommonFunctions.NumUp(ref m_mabouBonus, 0, 0, 7);
			}
		}

		public int ShubiBonus
		{
			get
			{
				return m_shubiBonus;
			}
			set
			{
				m_shubiBonus = value;
				// NumUp is called with 0 and 5 after every write, and the bonus is lowered by one
				// per status update.
				CommonFunctions.NumUp(ref m_shubiBonus, 0, 0, 5);
			}
		}

		public int MabouOriginal
		{
			get
			{
				return mabou;
			}
			set
			{
				mabou = value;
			}
		}

		public int Mabou
		{
			get
			{
				if (IsDatsuryoku)
				{
					return mabou / 2;
				}
				return mabou;
			}
		}

		public int Mabou2
		{
			get
			{
				if (m_isHyouiSare)
				{
					return Mabou;
				}
				if (IsFuuin)
				{
					return (Mabou3 + DoubleMabou) / 2;
				}
				if (m_pHyoui != null)
				{
					return Mabou3 + DoubleMabou + m_pHyoui.PersonData.DoubleMabou;
				}
				return Mabou3 + DoubleMabou;
			}
		}

		public int Mabou3
		{
			get
			{
				return (int)Math.Round((float)Mabou * TekagenRate);
			}
		}

		public int DoubleMabou
		{
			get
			{
				return (int)Math.Round((float)DoublePeopleList.Sum((PersonScript p) => p.PersonData.Mabou) * m_dwDoubleHoseiRate * FixDoubleBonusRate) + KagoOrMamorite + m_mabouBonus;
			}
		}

		public bool IsShippuReAction
		{
			get
			{
				return isShippuReAction;
			}
			set
			{
				isShippuReAction = value;
			}
		}

		public string MikataString
		{
			get
			{
				if (IsMikata == 0)
				{
					return "敵";
				}
				if (IsMikata == 1)
				{
					return "味方";
				}
				if (IsMikata == 2)
				{
					return "第三";
				}
				return "第四";
			}
		}

		public int Idou
		{
			get
			{
				// A seal on 移動 gives 0. Ice halves movement with Math.Round, which rounds half to
				// even: 5 gives 2 and 7 gives 4.
				if (m_vsFuuin != null && m_vsFuuin.Contains("移動"))
				{
					return 0;
				}
				if (IsIce)
				{
					return (int)Math.Round((float)idou / 2f);
				}
				return idou;
			}
		}

		public void SetIdouImpossible(int v)
		{
			isIdouImpossible = v;
		}

		public int OriginalIdou
		{
			get
			{
				// Setting isIdouImpossible only affects this getter; the stored value is kept for
				// later.
				if (isIdouImpossible > 0)
				{
					return 0;
				}
				return idou;
			}
			set
			{
				idou = value;
			}
		}

		public int Taikaku
		{
			get
			{
				return taikaku;
			}
			set
			{
				taikaku = value;
			}
		}

		private PersonScript m_pHyoui
		{
			get
			{
				// Looks up the linked unit on every access; it is null-checked before use in the
				// stat getters.
				return GameStartScript.GD.GetPersonData(m_sHyoui);
			}
		}

		public void SetHyoui(string p)
		{
			m_sHyoui = p;
		}

		public void SetHyouiSare()
		{
			m_isHyouiSare = true;
		}

		public void ResetHyoui()
		{
			m_sHyoui = string.Empty;
			m_isHyouiSare = false;
		}

		public StatusHistory GetLastStatus()
		{
			// Returns null when there is no level-up history.
			if (LevelUpHistory != null && LevelUpHistory.Count > 0)
			{
				return LevelUpHistory.Last();
			}
			return null;
		}

		public bool HasShuzoku(string sShuzoku)
		{
			// Creates the list on demand, so a record loaded without races answers false instead
			// of failing.
			if (shuzoku == null)
			{
				shuzoku = new List<string>();
			}
			return shuzoku.Contains(sShuzoku);
		}

		public void SetShuzoku(List<string> sList)
		{
			shuzoku = sList;
		}

		public void Grimoaup()
		{
			// Raises every weapon rank by one step; "--" and SS stay as they are.
			BukiUp(ref KousokuLevel);
			BukiUp(ref TsuibiLevel);
			BukiUp(ref OogataLevel);
			BukiUp(ref TueLevel);
			BukiUp(ref MahouLevel);
		}

		public void UpdateJoutai()
		{
			// Lowers every status counter once per call, then every bonus. Counters that reach
			// their recolour point call MyPersonScript, so it must be set.
			UpdatePoison();
			UpdateKonran();
			UpdateIce();
			UpdateKizetsu();
			UpdateSleep();
			UpdateCurse();
			UpdateFuuin();
			UpdateDatsuryoku();
			UpdateBonusAbility();
		}

		public void SetActionEndTurnNum(int num)
		{
			m_dwActionEndTurnNum = num;
		}

		public int ActionEndTurnNum
		{
			get
			{
				return m_dwActionEndTurnNum;
			}
		}

		public Color Color_TekiMikata
		{
			get
			{
				switch (IsMikata)
				{
				case 0:
					return new Color(0.85882354f, 0.20392157f, 0.69803923f);
				case 1:
					return new Color(0.21568628f, 0.7058824f, 0.9019608f);
				case 2:
					return new Color(0.27450982f, 0.9411765f, 0.27450982f);
				case 3:
					return new Color(0.8509804f, 0.8509804f, 0.08627451f);
				default:
					return Color.cyan;
				}
			}
		}

		public Color UnitJoutaiColor
		{
			get
			{
				// Starts as opaque grey. Each active status adds half of a colour and forces alpha
				// to 0.3, so with no status the result stays plain grey. Sleep, curse and 凍傷 add
				// nothing.
				Color black = Color.grey;
				if (IsPoison)
				{
					black += Color.green / 2f;
					black.a = 0.3f;
				}
				if (IsKonran)
				{
					black += Color.yellow / 2f;
					black.a = 0.3f;
				}
				if (IsIce)
				{
					black += Color.cyan / 2f;
					black.a = 0.3f;
				}
				if (IsKizetsu)
				{
					black += Color.black / 2f;
					black.a = 0.3f;
				}
				if (IsFuuin)
				{
					black += Color.red / 2f;
					black.a = 0.3f;
				}
				if (IsDatsuryoku)
				{
					black += Color.blue / 2f;
					black.a = 0.3f;
				}
				return black;
			}
		}

		protected void UpdatePoison()
		{
			m_dwPoison--;
			CommonFunctions.NumUp(ref m_dwPoison, 0, 0, m_dwPoison);
			// Recolours at 3, the first value at which IsPoison is false.
			if (m_dwPoison == 3)
			{
				MyPersonScript.SetDotColor(UnitJoutaiColor);
			}
		}

		protected void UpdateKonran()
		{
			m_dwKonranTurn--;
			CommonFunctions.NumUp(ref m_dwKonranTurn, 0, 0, m_dwKonranTurn);
			// At 3 confusion ends, so the tint is refreshed and the strong flag cleared.
			if (m_dwKonranTurn == 3)
			{
				MyPersonScript.SetDotColor(UnitJoutaiColor);
				m_isKonran2 = false;
			}
		}

		protected void UpdateIce()
		{
			// The check runs before the decrement, so the recolour and the reset of movable cells
			// happen on the update that takes the counter from 1 to 0.
			if (m_dwIceTurn == 1)
			{
				MyPersonScript.SetDotColor(UnitJoutaiColor);
				MyPersonScript.ResetMovableMas();
			}
			m_dwIceTurn--;
			CommonFunctions.NumUp(ref m_dwIceTurn, 0, 0, m_dwIceTurn);
		}

		protected void UpdateKizetsu()
		{
			if (m_mahiTurn == 1)
			{
				MyPersonScript.SetDotColor(UnitJoutaiColor);
			}
			m_mahiTurn--;
			CommonFunctions.NumUp(ref m_mahiTurn, 0, 0, m_mahiTurn);
		}

		protected void UpdateSleep()
		{
			if (m_sleepTurn == 1)
			{
				MyPersonScript.SetDotColor(UnitJoutaiColor);
			}
			m_sleepTurn--;
			CommonFunctions.NumUp(ref m_sleepTurn, 0, 0, m_sleepTurn);
		}

		protected void UpdateDatsuryoku()
		{
			if (m_dwDatsuryoku == 1)
			{
				MyPersonScript.SetDotColor(UnitJoutaiColor);
			}
			m_dwDatsuryoku--;
			CommonFunctions.NumUp(ref m_dwDatsuryoku, 0, 0, m_dwDatsuryoku);
		}

		protected void UpdateCurse()
		{
			if (m_dwCurseTurn == 1)
			{
				MyPersonScript.SetDotColor(UnitJoutaiColor);
			}
			m_dwCurseTurn--;
			CommonFunctions.NumUp(ref m_dwCurseTurn, 0, 0, m_dwCurseTurn);
		}

		protected void UpdateFuuin()
		{
			// On the update that takes the seal from 1 to 0, the blocked-action list is emptied as
			// well.
			if (m_dwFuuin == 1)
			{
				MyPersonScript.SetDotColor(UnitJoutaiColor);
				MyPersonScript.ResetMovableMas();
				m_vsFuuin.Clear();
			}
			m_dwFuuin--;
			CommonFunctions.NumUp(ref m_dwFuuin, 0, 0, m_dwFuuin);
		}

		protected void UpdateBonusAbility()
		{
			// Each bonus is lowered by one through its setter, so the NumUp limits apply to the
			// result.
			ShubiBonus--;
			MabouBonus--;
			SakutekiRangeBonus--;
		}

		public bool SetPoison()
		{
			// A new poison sets 7, which stays at IsPoison through three updates (6, 5, 4) and
			// clears on the fourth. A repeat adds 3 and returns false.
			if (!IsPoison)
			{
				m_dwPoison = 7;
				MyPersonScript.SetDotColor(UnitJoutaiColor);
				return true;
			}
			m_dwPoison += 3;
			return false;
		}

		public int PoisonLevel
		{
			get
			{
				// Example: a counter of 7 gives (3 / 3) + 1 = 2, and 10 gives 3. At exactly 4 the
				// unit is poisoned but the level reads 0.
				int value = m_dwPoison - 4;
				CommonFunctions.NumUp(ref value, 0, 0, value);
				if (value <= 0)
				{
					return 0;
				}
				return value / 3 + 1;
			}
		}

		public bool IsPoison
		{
			get
			{
				return m_dwPoison >= 4;
			}
		}

		public bool SetKoran()
		{
			// Only starts from 0, so a running confusion is not refreshed; 6 gives three confused
			// updates.
			if (m_dwKonranTurn == 0)
			{
				m_dwKonranTurn = 6;
				MyPersonScript.SetDotColor(UnitJoutaiColor);
				return true;
			}
			return false;
		}

		public bool IsKonran
		{
			get
			{
				return m_dwKonranTurn >= 4;
			}
		}

		public bool SetIce()
		{
			// 5 keeps IsIce true through four updates; the fifth update clears it.
			if (m_dwIceTurn == 0)
			{
				m_dwIceTurn = 5;
				MyPersonScript.SetDotColor(UnitJoutaiColor);
				return true;
			}
			return false;
		}

		public bool IsIce
		{
			get
			{
				return m_dwIceTurn > 0;
			}
		}

		public bool SetKizetsu()
		{
			if (m_mahiTurn == 0)
			{
				// Only starts from 0; 3 keeps the unit down for two more updates after this one.
				m_mahiTurn = 3;
				MyPersonScript.SetDotColor(UnitJoutaiColor);
				return true;
			}
			return false;
		}

		public bool IsKizetsu
		{
			get
			{
				return m_mahiTurn > 0;
			}
		}

		public bool IsSleep
		{
			get
			{
				return m_sleepTurn > 0;
			}
		}

		public bool IsCurse
		{
			get
			{
				return m_dwCurseTurn > 0;
			}
		}

		public bool SetCurse()
		{
			if (m_dwCurseTurn == 0)
			{
				// The int overload of Random.Range leaves out its upper bound, so the duration is
				// 3, 4 or 5.
				m_dwCurseTurn = UnityEngine.Random.Range(3, 6);
				MyPersonScript.SetDotColor(UnitJoutaiColor);
				return true;
			}
			return false;
		}

		public string JoutaiHenkaString
		{
			get
			{
				string text = string.Empty;
				if (IsPoison)
				{
					text = text + "猛毒" + PoisonLevel.ToString() + " ";
				}
				if (IsIce)
				{
					text += "凍傷 ";
				}
				if (IsKizetsu)
				{
					text += "気絶 ";
				}
				if (IsKonran)
				{
					if (m_isKonran2)
					{
						text += "強混乱 ";
					}
					else
					{
						text += "混乱 ";
					}
				}
				if (IsDatsuryoku)
				{
					text += "脱力 ";
				}
				if (IsFuuin)
				{
					text += "封印 ";
				}
				if (IsCurse)
				{
					text += "呪い";
				}
				return text;
			}
		}

		public bool IsJoutaiHenka
		{
			get
			{
				return IsPoison || IsIce || IsKizetsu || IsKonran || IsDatsuryoku || IsFuuin || IsCurse;
			}
		}

		public bool IsDatsuryoku
		{
			get
			{
				// Weakening has no effect while a seal is active, though its counter keeps
				// ticking.
				return m_dwDatsuryoku > 0 && m_dwFuuin == 0;
			}
		}

		public bool SetDatsuryoku()
		{
			if (m_dwDatsuryoku == 0)
			{
				m_dwDatsuryoku = UnityEngine.Random.Range(3, 6);
				MyPersonScript.SetDotColor(UnitJoutaiColor);
				return true;
			}
			return false;
		}

		public List<string> FuuinList
		{
			get
			{
				if (m_vsFuuin == null)
				{
					m_vsFuuin = new List<string>();
				}
				// An expired seal leaves a stale list only until this getter, UpdateFuuin or
				// ResetJoutaiHenka empties it.
				if (!IsFuuin && m_vsFuuin != null && m_vsFuuin.Count > 0)
				{
					m_vsFuuin.Clear();
				}
				return m_vsFuuin;
			}
		}

		public bool IsFuuin
		{
			get
			{
				return m_dwFuuin > 0;
			}
		}

		public bool SetFuuin()
		{
			if (m_dwFuuin == 0)
			{
				m_dwFuuin = UnityEngine.Random.Range(3, 6);
				MyPersonScript.SetDotColor(UnitJoutaiColor);
				// Removes 2 to 4 of the five actions at random, so 1 to 3 of them end up blocked.
				int num = UnityEngine.Random.Range(2, 5);
				List<string> list = new List<string> { "移動", "攻撃", "持ち物", "交代", "共鳴" };
				for (int i = 0; i < num; i++)
				{
					list.RemoveAt(UnityEngine.Random.Range(0, list.Count));
				}
				if (m_vsFuuin == null)
				{
					m_vsFuuin = new List<string>();
				}
				m_vsFuuin.AddRange(list);
				return true;
			}
			return false;
		}

		public bool IsToushou
		{
			get
			{
				return m_dwToushou > 0;
			}
		}

		public bool SetToushou()
		{
			if (m_dwToushou == 0)
			{
				// Duration 3 to 5; IsToushou reads this counter, and ResetJoutaiHenka clears it.
				m_dwToushou = UnityEngine.Random.Range(3, 6);
				MyPersonScript.SetDotColor(UnitJoutaiColor);
				return true;
			}
			return false;
		}

		public void ResetBonus()
		{
			m_shubiBonus = 0;
			m_mabouBonus = 0;
			// The defence and magic-defence bonuses are written directly, while the search bonus
			// goes through its setter.
			SakutekiRangeBonus = 0;
		}

		public bool IsJoutaiHenka_Strong()
		{
			return IsKonran && m_isKonran2;
		}

		public void SetJoutai(string sArg, string sTurn)
		{
			// The turn count comes from CommonFunctions.IntRandomParse. An active immunity skips
			// the change, but the unit is recoloured at the end either way.
			int num = CommonFunctions.IntRandomParse(sTurn);
			switch (sArg)
			{
			case "凍傷":
				if (m_dwUnchiIce == 0)
				{
					m_dwIceTurn += num;
					MyPersonScript.ResetMovableMas();
				}
				break;
			case "猛毒":
				if (m_dwUnchiPoison == 0)
				{
					if (!IsPoison)
					{
						// Poison and confusion start at num + 3 because their thresholds are 4, so
						// num = 2 gives a counter of 5. Confusion overwrites the counter; the
						// other statuses add to it.
						m_dwPoison = num + 3;
					}
					else
					{
						m_dwPoison += num;
					}
				}
				break;
			case "混乱":
				if (m_dwUnchiKonran == 0)
				{
					m_dwKonranTurn = num + 3;
				}
				break;
			case "混乱2":
				if (m_dwUnchiKonran == 0)
				{
					m_dwKonranTurn = num + 3;
					m_isKonran2 = true;
				}
				break;
			case "気絶":
				if (m_dwUnchiMahi == 0)
				{
					m_mahiTurn += num;
				}
				break;
			case "呪い":
				if (m_dwUnchiCurse == 0)
				{
					m_dwCurseTurn += num;
				}
				break;
			case "封印":
				if (m_dwUnchiFuuin == 0)
				{
					m_dwFuuin += num;
					MyPersonScript.ResetMovableMas();
				}
				break;
			case "脱力":
				if (m_dwUnchiDatsuryoku == 0)
				{
					m_dwDatsuryoku += num;
				}
				break;
			}
			MyPersonScript.SetDotColor(UnitJoutaiColor);
		}

		public void SetUnchiJoutai(string sArg)
		{
			// Immunities are only ever set, never cleared here. "全" covers the seven statuses that
			// SetJoutai checks; unknown names are logged.
			switch (sArg)
			{
			case "凍傷":
				m_dwUnchiIce = 1;
				break;
			case "猛毒":
				m_dwUnchiPoison = 1;
				break;
			case "混乱":
				m_dwUnchiKonran = 1;
				break;
			case "気絶":
				m_dwUnchiMahi = 1;
				break;
			case "呪い":
				m_dwUnchiCurse = 1;
				break;
			case "封印":
				m_dwUnchiFuuin = 1;
				break;
			case "脱力":
				m_dwUnchiDatsuryoku = 1;
				break;
			case "滅殺":
				m_dwUnichiMessatsu = 1;
				break;
			case "貫通":
				m_dwUnchiKantsuu = 1;
				break;
			case "吸奪":
				m_dwUnchiKyuudatsu = 1;
				break;
			case "特攻":
				m_DwUnchiTokkou = 1;
				break;
			case "全":
				m_dwUnchiIce = 1;
				m_dwUnchiPoison = 1;
				m_dwUnchiKonran = 1;
				m_dwUnchiMahi = 1;
				m_dwUnchiFuuin = 1;
				m_dwUnchiCurse = 1;
				m_dwUnchiDatsuryoku = 1;
				break;
			default:
				Debug.Log(sArg + "- not found");
				break;
			}
		}

		public bool IsUnchiIce
		{
			get
			{
				return m_dwUnchiIce > 0;
			}
		}

		public bool IsUnchiKonran
		{
			get
			{
				return m_dwUnchiKonran > 0;
			}
		}

		public bool IsUnchiPoison
		{
			get
			{
				return m_dwUnchiPoison > 0;
			}
		}

		public bool IsUnchiDatsuryoku
		{
			get
			{
				return m_dwUnchiDatsuryoku > 0;
			}
		}

		public bool IsUnchiCurse
		{
			get
			{
				return m_dwUnchiCurse > 0;
			}
		}

		public bool IsUnchiFuuin
		{
			get
			{
				return m_dwUnchiFuuin > 0;
			}
		}

		public bool IsUnchiSleep
		{
			get
			{
				return m_dwUnchisleep > 0;
			}
		}

		public bool IsUnchiMahi
		{
			get
			{
				return m_dwUnchiMahi > 0;
			}
		}

		public bool IsUnchiMessatsu
		{
			get
			{
				return m_dwUnichiMessatsu > 0;
			}
		}

		public bool IsUnchiKyuudatsu
		{
			get
			{
				return m_dwUnchiKyuudatsu > 0;
			}
		}

		public bool IsUnchiKantsuu
		{
			get
			{
				return m_dwUnchiKantsuu > 0;
			}
		}

		public bool IsUnchiTokkou
		{
			get
			{
				return m_DwUnchiTokkou > 0;
			}
		}

		public void ResetJoutaiHenka()
		{
			// Clears every status counter and the seal list but keeps the immunities and the
			// strong-confusion flag. This method, unlike the setters, works when MyPersonScript is
			// null.
			m_dwIceTurn = 0;
			m_dwKonranTurn = 0;
			m_dwPoison = 0;
			m_dwToushou = 0;
			m_dwDatsuryoku = 0;
			m_dwCurseTurn = 0;
			m_dwFuuin = 0;
			m_vsFuuin = new List<string>();
			m_sleepTurn = 0;
			m_mahiTurn = 0;
			if (MyPersonScript != null)
			{
				MyPersonScript.ResetMovableMas();
			}
		}

		public int WinNum
		{
			get
			{
				return m_dwWinNum;
			}
		}

		public void UpWinNUm()
		{
			m_dwWinNum++;
		}

		public string LastDeadStage
		{
			get
			{
				if (m_vsDeadStage != null && m_vsDeadStage.Count > 0)
				{
					return m_vsDeadStage.Last();
				}
				// "0" when no loss is recorded, so IsOKIkkaiyasumi can always parse it.
				return "0";
			}
		}

		public bool IsOKIkkaiyasumi()
		{
			if (HasSkill("一回休み") && IsDead)
			{
				// Both stage values are parsed as invariant floats. Example: lost at stage 5, the
				// unit is back from stage 9, since 5 + 3 < 9, but not at stage 8.
				return float.Parse(LastDeadStage, System.Globalization.CultureInfo.InvariantCulture) + 3f < float.Parse(GameStartScript.GStageScript.GetStageData().m_dwStage, System.Globalization.CultureInfo.InvariantCulture);
			}
			return false;
		}

		public void UpLostNum()
		{
			if (m_vsDeadStage == null)
			{
				m_vsDeadStage = new List<string>();
			}
			// Units with 蓬莱 and fewer than 5 revives, or 不死 and fewer than 3, record no loss at
			// all.
			if ((HasSkill("蓬莱") && ReviveTime < 5) || (HasSkill("不死") && ReviveTime < 3))
			{
				return;
			}
			// In game title 1 the unit named チルノ is never recorded as lost.
			if (GameStartScript.GD.setting1.GameTitle != 1 || shortName != "チルノ")
			{
				m_vsDeadStage.Add(GameStartScript.GStageScript.GetStageData().m_dwStage);
				m_dwLostNum++;
			}
		}

		public int LostNum
		{
			get
			{
				return m_dwLostNum;
			}
		}

		public int PoisonTurn
		{
			get
			{
				return m_dwPoison;
			}
			set
			{
				m_dwPoison = value;
			}
		}

		public List<Item> ItemBukiList
		{
			get
			{
				return ItemList.Where((Item it) => it.IsBuki).ToList();
			}
		}

		public List<Item> ItemChiryouList
		{
			get
			{
				return ItemList.Where((Item it) => it.IsChiryou).ToList();
			}
		}

		public int IsMikata2
		{
			get
			{
				// Groups sides 0 and 3 as 0 and all others as 1, for the difficulty, pairing and
				// message checks.
				if (IsMikata == 0 || IsMikata == 3)
				{
					return 0;
				}
				return 1;
			}
		}

		public void SetStealth(bool isTrue)
		{
			m_isStealth = isTrue;
		}

		public bool Stealth
		{
			get
			{
				return m_isStealth;
			}
		}

		protected bool IsSSPossible(E_ItemKind eItem)
		{
			return false;
		}

		public int NeededBukiLevelUpByKey(string sKey)
		{
			E_ItemKind eItemKind = Item.GetEItemKind(sKey);
			string bukiLevel = GetBukiLevel(eItemKind);
			return NeededBukiLevelEx(bukiLevel);
		}

		protected int NeededBukiLevelEx(string sBukiLevel)
		{
			// Experience needed to leave each rank. S needs 166 only after the class change; S
			// without it, SS and "--" return int.MaxValue, which is never reached.
			switch (sBukiLevel)
			{
			case "E":
				return 16;
			case "D":
				return 36;
			case "C":
				return 61;
			case "B":
				return 91;
			case "A":
				return 126;
			case "S":
				if (IsUpperClass() || (EquipItem != null && IsSSPossible(EquipItem.ItemKind)))
				{
					return 166;
				}
				break;
			}
			return int.MaxValue;
		}

		public int NeededBukiLevelUp
		{
			get
			{
				if (EquipItem != null)
				{
					string sBukiLevel = EquipBukiLevel;
					return NeededBukiLevelEx(sBukiLevel);
				}
				return int.MaxValue;
			}
		}

		public int GetBukiEx(string sKey)
		{
			E_ItemKind eItemKind = Item.GetEItemKind(sKey);
			return GetBukiEx(eItemKind);
		}

		protected int GetBukiEx(E_ItemKind eItemKind)
		{
			switch (eItemKind)
			{
			case E_ItemKind.E_KOUSOKU:
				return KousokuEX;
			case E_ItemKind.E_HOMING:
				return TsuibiEX;
			case E_ItemKind.E_OOGATA:
				return OogataEX;
			case E_ItemKind.E_FUDA:
				return TueEX;
			case E_ItemKind.E_MAHOU:
				return MahouEX;
			default:
				return 0;
			}
		}

		public int EquipItemBukiEx
		{
			get
			{
				// Without an equipped item the kind is E_OTHER, so the getter reads 0 and the
				// setter changes nothing.
				E_ItemKind eItemKind = E_ItemKind.E_OTHER;
				if (EquipItem != null)
				{
					eItemKind = EquipItem.ItemKind;
				}
				return GetBukiEx(eItemKind);
			}
			set
			{
				E_ItemKind eItemKind = E_ItemKind.E_OTHER;
				if (EquipItem != null)
				{
					eItemKind = EquipItem.ItemKind;
				}
				switch (eItemKind)
				{
				case E_ItemKind.E_KOUSOKU:
					KousokuEX = value;
					break;
				case E_ItemKind.E_HOMING:
					TsuibiEX = value;
					break;
				case E_ItemKind.E_OOGATA:
					OogataEX = value;
					break;
				case E_ItemKind.E_FUDA:
					TueEX = value;
					break;
				case E_ItemKind.E_MAHOU:
					MahouEX = value;
					break;
				}
			}
		}

		protected string GetBukiLevel(E_ItemKind eItemKind)
		{
			switch (eItemKind)
			{
			case E_ItemKind.E_KOUSOKU:
				return KousokuLevel;
			case E_ItemKind.E_HOMING:
				return TsuibiLevel;
			case E_ItemKind.E_OOGATA:
				return OogataLevel;
			case E_ItemKind.E_FUDA:
				return TueLevel;
			case E_ItemKind.E_MAHOU:
				return MahouLevel;
			default:
				return "--";
			}
		}

		public string EquipBukiLevel
		{
			get
			{
				E_ItemKind eItemKind = E_ItemKind.E_OTHER;
				if (EquipItem != null)
				{
					eItemKind = EquipItem.ItemKind;
				}
				return GetBukiLevel(eItemKind);
			}
		}

		public void BukiLevelUp()
		{
			// Example: a D rank with 40 experience spends 36, keeping 4, and becomes C. The floor
			// at 0 keeps the stored experience from going negative.
			EquipItemBukiEx -= NeededBukiLevelUp;
			if (EquipItemBukiEx < 0)
			{
				EquipItemBukiEx = 0;
			}
			E_ItemKind eItemKind = E_ItemKind.E_OTHER;
			if (EquipItem != null)
			{
				eItemKind = EquipItem.ItemKind;
			}
			BukiLevelUp(eItemKind, 1);
		}

		public void BukiLevelUp(E_ItemKind eItemKind, int num)
		{
			// A negative num lowers the rank |num| times through BukiDown with an empty minimum,
			// which stops at E.
			bool isUp = ((num > 0) ? true : false);
			for (int i = 0; i < Math.Abs(num); i++)
			{
				switch (eItemKind)
				{
				case E_ItemKind.E_KOUSOKU:
					BukiUp2(ref KousokuLevel, isUp);
					break;
				case E_ItemKind.E_HOMING:
					BukiUp2(ref TsuibiLevel, isUp);
					break;
				case E_ItemKind.E_OOGATA:
					BukiUp2(ref OogataLevel, isUp);
					break;
				case E_ItemKind.E_FUDA:
					BukiUp2(ref TueLevel, isUp);
					break;
				case E_ItemKind.E_MAHOU:
					BukiUp2(ref MahouLevel, isUp);
					break;
				}
			}
		}

		protected static void BukiUp2(ref string value, bool isUp)
		{
			if (isUp)
			{
				BukiUp(ref value);
			}
			else
			{
				BukiDown(ref value, string.Empty);
			}
		}

		protected static void BukiUp(ref string value)
		{
			switch (value)
			{
			case "E":
				value = "D";
				break;
			case "D":
				value = "C";
				break;
			case "C":
				value = "B";
				break;
			case "B":
				value = "A";
				break;
			case "A":
				value = "S";
				break;
			case "S":
				value = "SS";
				break;
			}
		}

		public static void BukiDown(ref string value, string minValue)
		{
			// Stops when value equals minValue; E, "--" and unknown strings are left unchanged.
			if (value == minValue)
			{
				return;
			}
			switch (value)
			{
			case "D":
				value = "E";
				break;
			case "C":
				value = "D";
				break;
			case "B":
				value = "C";
				break;
			case "A":
				value = "B";
				break;
			case "S":
				value = "A";
				break;
			case "SS":
				value = "S";
				break;
			}
		}

		public int DeadCnt
		{
			get
			{
				return m_dwDeadCnt;
			}
		}

		public void DownDeadCnt()
		{
			// Called with -1, 0 and 60, the same bounds as the counter's start and reset value.
			CommonFunctions.NumUp(ref m_dwDeadCnt, -1, 0, 60);
		}

		public void ResetDeadCnt()
		{
			m_dwDeadCnt = 60;
		}

		public bool HasSkill(string sSkillName)
		{
			return HasSkill(sSkillName, true, false, null);
		}

		public bool HasSkill(string sSkillName, PersonScript pTarget)
		{
			return HasSkill(sSkillName, true, false, pTarget);
		}

		public bool HasSkill(string sSkillName, bool isParentInclude, bool isChildInclude, PersonScript pTarget)
		{
			bool flag = false;
			// Matches trimmed names in the unit's own list and in the equipped item's skills.
			if (isParentInclude)
			{
				flag |= SkillList.Any((string s) => s.Trim() == sSkillName) || (EquipItem != null && EquipItem.SkillList.Any((string s) => s.Trim() == sSkillName));
			}
			if (isChildInclude)
			{
				// Partners are checked only when isChildInclude is true; the equipped item is
				// checked again in that branch.
				flag |= DoublePeopleList.Any((PersonScript p) => p.PersonData.SkillList.Any((string s) => s.Trim() == sSkillName)) || (EquipItem != null && EquipItem.SkillList.Any((string s) => s.Trim() == sSkillName));
			}
			// With サードアイ equipped, a missing skill is looked up on pTarget instead.
			if (!flag && EquipItemName == "サードアイ" && pTarget != null)
			{
				flag = pTarget.HasSkill(sSkillName);
			}
			return flag;
		}

		public int HasSkillChouhuku(string sSkillName)
		{
			return HasSkillChouhuku(sSkillName, true, false);
		}

		public int HasSkillChouhuku(string sSkillName, bool isParentInclude, bool isChildInclude)
		{
			int num = 0;
			if (isParentInclude)
			{
				// Repeated entries in the unit's own list each count, while each partner counts at
				// most once; equipment is not counted.
				num += SkillList.Count((string s) => s.Trim() == sSkillName);
			}
			if (isChildInclude)
			{
				num += DoublePeopleList.Count((PersonScript p) => p.PersonData.SkillList.Any((string s) => s.Trim() == sSkillName));
			}
			return num;
		}

		public bool IsDead
		{
			get
			{
				return m_targetHP == 0;
			}
		}

		public string EquipItemName
		{
			get
			{
				if (EquipItem != null)
				{
					return EquipItem.DispName;
				}
				return string.Empty;
			}
		}

		public Mas MasData
		{
			get
			{
				return m_masData;
			}
			set
			{
				m_masData = value;
			}
		}

		public float WalkSpeed
		{
			get
			{
				// Holding button 0 moves the unit four times faster.
				float num = 1f;
				if (InputKey.IsButton0)
				{
					num = 4f;
				}
				return m_dwWalkSpeed * num;
			}
		}

		public float FixDoubleBonusRate
		{
			get
			{
				// A fixed pair scales partner shares by 1.2 with one partner and 1.5 with two;
				// without fixing, or with another count, the rate is 1.
				if (IsFixedDouble == 0)
				{
					return 1f;
				}
				if (DoublePeople.Count == 1)
				{
					return 1.2f;
				}
				if (DoublePeople.Count == 2)
				{
					return 1.5f;
				}
				return 1f;
			}
		}

		public void SetFixedDouble(int value)
		{
			IsFixedDouble = value;
			if (DoublePeopleList.Count > 0)
			{
				DoublePeopleList.ForEach(delegate(PersonScript p)
				{
					p.PersonData.IsFixedDouble = value;
				});
			}
		}

		public int GetFixedDouble
		{
			get
			{
				return IsFixedDouble;
			}
		}

		public bool IsMaxLevel
		{
			get
			{
				// The cap is 20 before the class change and 40 after it.
				return Level >= 40 || (Level >= 20 && !IsUpperClass());
			}
		}

		public bool IsMaxLevelMinusOne
		{
			get
			{
				return Level >= 39 || (Level >= 19 && !IsUpperClass());
			}
		}

		public void AddDouble(PersonScript p)
		{
			// Enemy-style sides are keyed by TekiID because several of them can share a ShortName;
			// the partner records the matching key as its parent.
			if (p.PersonData.IsMikata == 0 || p.PersonData.IsMikata == 3)
			{
				DoublePeople.Add(p.PersonData.TekiID);
				p.PersonData.m_sParentPersonName = TekiID;
			}
			else
			{
				DoublePeople.Add(p.ShortName);
				p.PersonData.m_sParentPersonName = shortName;
			}
		}

		public List<PersonScript> DoublePeopleList
		{
			get
			{
				// Resolves every key through GameStartScript.GD on every access and returns a new
				// list each time.
				return (from s in DoublePeople
					select GameStartScript.GD.GetPersonData(s, true)).ToList();
			}
		}

		public bool IsChild
		{
			get
			{
				return ParentPerson != null;
			}
		}

		public PersonScript ParentPerson
		{
			get
			{
				return GameStartScript.GD.GetPersonData(m_sParentPersonName, true);
			}
		}

		public void Koutai()
		{
			// The fixed flag is read before anything is unpaired and passed to the new carrier.
			int isFixedDouble = IsFixedDouble;
			// With two partners the first becomes the carrier, pairs with the second and then
			// takes this unit as the third; with one partner the roles are simply swapped.
			if (DoublePeople.Count == 2)
			{
				PersonScript personScript = DoublePeopleList[0];
				PersonScript personScript2 = DoublePeopleList[1];
				MyPersonScript.SetDoubleOff(false, false, false);
				personScript.SetDoubleOff(false, false, false);
				personScript2.SetDoubleOff(false, false, false);
				personScript.SetParentCancelData(MyPersonScript);
				personScript2.SetParentCancelData(MyPersonScript);
				personScript.SetDoubleOn(personScript2, true);
				personScript.SetTripleOn(MyPersonScript, false, true, isFixedDouble);
			}
			else if (DoublePeopleList.Count == 1)
			{
				PersonScript personScript3 = DoublePeopleList[0];
				MyPersonScript.SetDoubleOff(false, false, false);
				personScript3.SetParentCancelData(MyPersonScript);
				personScript3.SetDoubleOn(MyPersonScript, true);
				personScript3.PersonData.IsFixedDouble = isFixedDouble;
			}
		}

		public void ResetLostNum()
		{
			m_dwLostNum = 0;
		}

		public void Orosu(bool isTaiki)
		{
			if (DoublePeopleList.Count > 0)
			{
				// Iterates a freshly built list, so removing keys from DoublePeople inside the
				// loop does not disturb it. The final Clear also empties keys that the per-partner
				// Remove did not match.
				DoublePeopleList.ForEach(delegate(PersonScript p)
				{
					p.PersonData.m_sParentPersonName = string.Empty;
					p.m_exParent = null;
					DoublePeople.Remove(p.ShortName);
					if (isTaiki)
					{
						p.Taiki();
					}
				});
				DoublePeople.Clear();
			}
		}

		public PersonScript MyPersonScript
		{
			get
			{
				return myPersonScript;
			}
			set
			{
				myPersonScript = value;
			}
		}

		public void SetCpuType(string s)
		{
			switch (s)
			{
			case "A":
				CpuType = E_CPUTYPE.E_TYPE_A;
				break;
			case "B":
				CpuType = E_CPUTYPE.E_TYPE_B;
				break;
			case "C":
				CpuType = E_CPUTYPE.E_TYPE_C;
				break;
			case "D":
				CpuType = E_CPUTYPE.E_TYPE_D;
				break;
			case "E":
				CpuType = E_CPUTYPE.E_TYPE_E;
				break;
			case "F":
				CpuType = E_CPUTYPE.E_TYPE_F;
				break;
			case "Z":
				CpuType = E_CPUTYPE.E_TYPE_Z;
				break;
			default:
				// An unknown letter is reported and falls back to type A. Letters "D" and "Z" set
				// a type for which the default rebuild adds no move.
				NGUI2D.Error("error cpu type:" + s);
				CpuType = E_CPUTYPE.E_TYPE_A;
				break;
			}
			ResetDefaultCpuTypeDetails();
		}

		public void SetDispName(string sDisp)
		{
			m_sDispName = sDisp;
		}

		public string CheckDispName()
		{
			// Checks run in order and the first matching prefix wins. The result is a generic
			// label used for units outside sides 1 and 2.
			if (ShortName.Contains("門"))
			{
				return "門";
			}
			if (ShortName.StartsWith("岩"))
			{
				return "岩";
			}
			if (ShortName.StartsWith("妖精") || ShortName.StartsWith("妖怪") || ShortName.StartsWith("天狗") || ShortName.StartsWith("僧兵") || ShortName.StartsWith("怨霊") || ShortName.StartsWith("幽霊") || ShortName.StartsWith("河童"))
			{
				return ShortName.Substring(0, 2);
			}
			if (ShortName.StartsWith("妖怪兎") || ShortName.StartsWith("月兎兵"))
			{
				return ShortName.Substring(0, 3);
			}
			if (ShortName.StartsWith("白狼天狗") || ShortName.StartsWith("上級妖怪"))
			{
				return ShortName.Substring(0, 4);
			}
			if (ShortName.StartsWith("die妖精", StringComparison.OrdinalIgnoreCase) || ShortName.StartsWith("大妖精", StringComparison.OrdinalIgnoreCase))
			{
				return "大妖精";
			}
			return m_sDispName;
		}

		public string DispName
		{
			get
			{
				// CheckDispName runs only when the stored name is exactly empty; a null name skips
				// it and falls back to shortName.
				if (m_isDispNameCheck == 0 && m_sDispName == string.Empty)
				{
					m_sDispName = CheckDispName();
				}
				if (string.IsNullOrEmpty(m_sDispName))
				{
					m_sDispName = shortName;
				}
				if (string.IsNullOrEmpty(fullName))
				{
					fullName = shortName;
				}
				// Sides 1 and 2 show the full name, and fullName is filled from shortName when it
				// is missing.
				if (IsMikata == 1 || IsMikata == 2)
				{
					return fullName;
				}
				return m_sDispName;
			}
		}

		public List<E_CPU_AI_MOVE> CpuMoveTypeList
		{
			get
			{
				// The lazy build is triggered by the special list being null and rebuilds all
				// three lists.
				if (m_cpuSpecialTypeList == null)
				{
					ResetDefaultCpuTypeDetails();
				}
				return m_cpuMoveTypeList;
			}
		}

		public void SetAiMoveList(List<E_CPU_AI_MOVE> list)
		{
			// Appends entries that are not yet present. The Set, Replace and Remove methods all
			// need the lists already built, by SetCpuType or one of the getters.
			list.ForEach(delegate(E_CPU_AI_MOVE e)
			{
				if (!m_cpuMoveTypeList.Contains(e))
				{
					m_cpuMoveTypeList.Add(e);
				}
			});
		}

		public void ReplaceAiMoveList(List<E_CPU_AI_MOVE> list)
		{
			m_cpuMoveTypeList.Clear();
			m_cpuMoveTypeList.AddRange(list);
		}

		public void RemoveAiMoveList(List<E_CPU_AI_MOVE> list)
		{
			list.ForEach(delegate(E_CPU_AI_MOVE e)
			{
				if (m_cpuMoveTypeList.Contains(e))
				{
					m_cpuMoveTypeList.Remove(e);
				}
			});
		}

		public List<E_CPU_AI_ATTACK> CpuAttackTypeList
		{
			get
			{
				if (m_cpuAttackTypeList == null)
				{
					ResetDefaultCpuTypeDetails();
				}
				return m_cpuAttackTypeList;
			}
		}

		public void RemoveAiAttackList(List<E_CPU_AI_ATTACK> list)
		{
			list.ForEach(delegate(E_CPU_AI_ATTACK e)
			{
				if (m_cpuAttackTypeList.Contains(e))
				{
					m_cpuAttackTypeList.Remove(e);
				}
			});
		}

		public void ReplaceAiAttackList(List<E_CPU_AI_ATTACK> list)
		{
			m_cpuAttackTypeList.Clear();
			m_cpuAttackTypeList.AddRange(list);
		}

		public void SetAiAttackList(List<E_CPU_AI_ATTACK> list)
		{
			list.ForEach(delegate(E_CPU_AI_ATTACK e)
			{
				if (!m_cpuAttackTypeList.Contains(e))
				{
					m_cpuAttackTypeList.Add(e);
				}
			});
		}

		public List<E_CPU_AI_SPECIAL> CpuSpecialTypeList
		{
			get
			{
				if (m_cpuSpecialTypeList == null)
				{
					ResetDefaultCpuTypeDetails();
				}
				return m_cpuSpecialTypeList;
			}
		}

		public void RemoveAiSpecialList(List<E_CPU_AI_SPECIAL> list)
		{
			list.ForEach(delegate(E_CPU_AI_SPECIAL e)
			{
				if (m_cpuSpecialTypeList.Contains(e))
				{
					m_cpuSpecialTypeList.Remove(e);
				}
			});
		}

		public void ReplaceAiSpecialList(List<E_CPU_AI_SPECIAL> list)
		{
			m_cpuSpecialTypeList.Clear();
			m_cpuSpecialTypeList.AddRange(list);
		}

		public void SetAiSpecialList(List<E_CPU_AI_SPECIAL> list)
		{
			list.ForEach(delegate(E_CPU_AI_SPECIAL e)
			{
				if (!m_cpuSpecialTypeList.Contains(e))
				{
					m_cpuSpecialTypeList.Add(e);
				}
			});
		}

		protected void ResetDefaultCpuTypeDetails()
		{
			m_cpuAttackTypeList = new List<E_CPU_AI_ATTACK>();
			m_cpuMoveTypeList = new List<E_CPU_AI_MOVE>();
			m_cpuSpecialTypeList = new List<E_CPU_AI_SPECIAL>();
			// Each AI row for this shortName has its second column split on spaces, with an empty
			// first element inserted, and is handed to MessageDisp.SetCpu for this unit. With no
			// rows, three default attack preferences are used.
			List<List<string>> allRows = Global.EnemyAIData.GetAllRows(shortName);
			if (allRows.Count > 0)
			{
				List<Person> persons = new List<Person>
				{
					this
				};
				foreach (List<string> item in allRows)
				{
					List<string> list = item[1].Split(' ').ToList();
					list.Insert(0, string.Empty);
					MessageDisp.SetCpu(persons, list);
				}
			}
			else
			{
				m_cpuAttackTypeList.Add(E_CPU_AI_ATTACK.E_AI_ATTACK_トドメ);
				m_cpuAttackTypeList.Add(E_CPU_AI_ATTACK.E_AI_ATTACK_無抵抗);
				m_cpuAttackTypeList.Add(E_CPU_AI_ATTACK.E_AI_ATTACK_ダメージ);
			}
			// The CPU type then adds its move, and for E and F an attack, on top of what the rows
			// set.
			switch (CpuType)
			{
			case E_CPUTYPE.E_TYPE_A:
				m_cpuMoveTypeList.Add(E_CPU_AI_MOVE.E_AI_MOVE_静止);
				break;
			case E_CPUTYPE.E_TYPE_B:
				m_cpuMoveTypeList.Add(E_CPU_AI_MOVE.E_AI_MOVE_突撃);
				break;
			case E_CPUTYPE.E_TYPE_C:
				m_cpuMoveTypeList.Add(E_CPU_AI_MOVE.E_AI_MOVE_突撃);
				m_cpuMoveTypeList.Add(E_CPU_AI_MOVE.E_AI_MOVE_高AI移動);
				break;
			case E_CPUTYPE.E_TYPE_E:
				m_cpuMoveTypeList.Add(E_CPU_AI_MOVE.E_AI_MOVE_静止);
				m_cpuAttackTypeList.Add(E_CPU_AI_ATTACK.E_AI_ATTACK_静止攻撃);
				break;
			case E_CPUTYPE.E_TYPE_F:
				m_cpuMoveTypeList.Add(E_CPU_AI_MOVE.E_AI_MOVE_回避);
				m_cpuAttackTypeList.Add(E_CPU_AI_ATTACK.E_AI_ATTACK_無害);
				break;
			case E_CPUTYPE.E_TYPE_D:
				break;
			}
		}

		public bool StageSelectedAll
		{
			get
			{
				return StageSelected;
			}
			// Partners are updated too, so the whole group is selected or deselected together.
			set
			{
				StageSelected = value;
				if (DoublePeopleList.Count > 0)
				{
					DoublePeopleList.ForEach(delegate(PersonScript p)
					{
						p.PersonData.StageSelected = value;
					});
				}
			}
		}

		public bool StageSelectedTaikiAll
		{
			get
			{
				return StageSelectedTaiki;
			}
			set
			{
				StageSelectedTaiki = value;
				if (DoublePeopleList.Count > 0)
				{
					DoublePeopleList.ForEach(delegate(PersonScript p)
					{
						p.PersonData.StageSelectedTaiki = value;
					});
				}
			}
		}

		public string DeadMessage1
		{
			get
			{
				return m_sDeadMessage1;
			}
			set
			{
				m_sDeadMessage1 = value;
			}
		}

		public string DeadMessage2
		{
			get
			{
				return m_sDeadMessage2;
			}
			set
			{
				m_sDeadMessage2 = value;
			}
		}

		public string DeadMessage
		{
			get
			{
				// Outside casual mode, sides 1 and 2 use the line loaded from 死亡時台詞; all other
				// cases use the one from 撤退時台詞.
				if (GameStartScript.GD.setting1.IsCasual == 0 && IsMikata2 == 1)
				{
					return m_sDeadMessage1;
				}
				return m_sDeadMessage2;
			}
		}
	}
}
