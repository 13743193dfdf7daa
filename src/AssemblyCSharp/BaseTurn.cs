using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace AssemblyCSharp
{
	/// <summary>
	/// 専用
	/// </summary>
	public abstract class BaseTurn
	{
		/// <summary>
		/// ターン実行
		/// </summary>
		abstract protected void ActionDone ();

		/// <summary>
		/// 正直な攻撃、攻撃のみのスキルの命中補正
		/// </summary>
		abstract protected void CheckOtherHosei ();

		/// <summary>
		/// ダメージ設定
		/// </summary>
		abstract protected void SetDamageExp ();

		/// <summary>
		/// ダメージを得る
		/// </summary>
		/// <returns>The damage number.</returns>
		public abstract int GetDamageNum ();

		/// <summary>
		/// 距離
		/// </summary>
		protected int m_dwKyori = 1;

		/// <summary>
		/// 攻撃回数
		/// </summary>
		/// <note>3減/増ループによる攻撃回数の増減は除外</note>
		protected int m_dwAttackTime = 1;
		/// <summary>
		/// 攻撃者の物理ダメージ率
		/// </summary>
		protected float m_dwAtkPDamageRate = 1;
		/// <summary>
		/// 攻撃者のスキル
		/// </summary>
		protected List<string> m_vsAtkSkillNameList = new List<string> ();

		/// <summary>
		/// 攻撃者の見切られるスキル
		/// </summary>
		protected List<MikirareSkill> m_vsAtkMikirareSkillList = new List<MikirareSkill> ();

		/// <summary>
		/// 被攻撃者のスキル
		/// </summary>
		protected List<string> m_vsDefSkillNameList = new List<string> ();

		/// <summary>
		/// 受けた側の見切られるスキル
		/// </summary>
		protected List<MikirareSkill> m_vsDefMikirareSkillList = new List<MikirareSkill> ();


		/// <summary>
		/// 再帰で発生する攻撃ターン
		/// </summary>
		public List<AttackTurn> m_vtAttackChildTurn = new List<AttackTurn> ();

		/// <summary>
		/// 武器の攻撃回数(表示用)
		/// </summary>
		private int m_dwDispBukiAttackTime = 1;

		/// <summary>
		/// Attacker and defender for the whole turn; nearly every roll and bonus in this class is
		/// computed from these two.
		/// </summary>
		protected PersonScript m_pAttack, m_pDef;

		/// <summary>
		/// 滅殺などで変わる可能性が有るので定義
		/// </summary>
		protected PersonScript m_pLeft;
		protected PersonScript m_pRight;

		protected E_NormalState m_eNormalState;

		/// <summary>
		/// 全員が均等にダメージを受ける
		/// </summary>
		/// <note>一望の流星</note>
		protected List<PersonScript> m_vtHPMovePPL = new List<PersonScript>();

		/// <summary>
		/// Experience values filled by subclasses through SetDamageExp, which Init only calls when
		/// the attacker's IsMikata is 1.
		/// </summary>
		protected int m_dwFudaExp;
		protected int m_dwGekihaExp;
		/// <summary>
		/// Latched to true by Move once no hit remains, and also by reading IsEnd; nothing in this
		/// class sets it back to false.
		/// </summary>
		protected bool m_isEnd;
		/// <summary>
		/// ダメージ
		/// </summary>
		protected int m_dwDamage;
		protected string m_sBukiName;

		/// <summary>
		/// Bonus totals built in Init from the persons' support values plus the skill bonuses that
		/// SetSkillMeichuuKaihi adds up.
		/// </summary>
		protected float m_dwAttackMeichuuHosei;
		protected float m_dwDefKaihiHosei;
		protected float m_dwAttackHissatsuHosei;
		protected float m_dwDefHissatsuKaihiHosei;
		/// <summary>
		/// Hits finished so far; Move compares it with m_dwAttackTime to decide whether another hit
		/// follows.
		/// </summary>
		protected int m_dwAttackCnt;
		protected bool m_isKaihi;

		/// <summary>
		/// Counts of "見切り" on each side, plus weapon bonuses; their difference is read by
		/// IsMikiriForAttack.
		/// </summary>
		protected int m_dwAttackMikiri;
		protected int m_dwDefMikiri;

		/// <summary>
		/// Set when the "連続" skill fires; SetGekkou and SetRyuusei both refuse to fire while it is
		/// true, so the three skills never stack.
		/// </summary>
		protected bool m_isAttackRenzokuSkill;//武器による連続などを排除

		/// <summary>
		/// Skill-based hit and evade bonuses gathered before Init adds them into
		/// m_dwAttackMeichuuHosei and m_dwDefKaihiHosei.
		/// </summary>
		protected float m_dwAttackSkillMeichuuHosei;
		protected float m_dwDefSkillKaihiHosei;

		protected bool m_isAtkMessatsu;
		//squreのHP, ATKステータスによる補正
		protected float m_dwAtkSkillBonus;

		/// <summary>
		/// Animation driving the turn; Move advances it and replaces it with a fresh one before
		/// each extra hit.
		/// </summary>
		protected AttackAnimeBase m_tAnime;
		/// <summary>
		/// True when "貫通" fired; this makes IsBougyoSkillIgore true, so the defender's
		/// damage-cutting skills are listed as blocked rather than applied.
		/// </summary>
		protected bool m_isGekkou;//貫通効果

		protected bool m_isPoison;
		protected bool m_isIce;
		protected bool m_isKonran;
		protected bool m_isKizetsu;

		protected bool m_isCurse;
		protected bool m_isFuuin;
		protected bool m_isDatsuryoku;

		public PersonScript m_pMigawari;

		/// <summary>
		/// イベント戦で発生する攻撃か
		/// </summary>
		protected int m_isFromEvent;

		/// <summary>
		/// 全ターン
		/// </summary>
		protected List<BaseTurn> m_vtBaseTurn;
		/// <summary>
		/// Incremented once per Move call, whether or not the turn has ended.
		/// </summary>
		private int m_dwGeneralCnt;

		public BaseTurn (PersonScript pAttack,PersonScript pDefence,List<BaseTurn> vtBaseTurn,int dwKyori,E_NormalState eNoramlState)
		{
			// Persons and the shared turn list are stored first because the weapon name and side
			// ordering below read them.
			m_eNormalState = eNoramlState;
			m_vtBaseTurn = vtBaseTurn;
			m_pAttack = pAttack;
			m_pDef = pDefence;

			m_sBukiName = m_pAttack.PersonData.EquipItemName;
			m_pLeft = m_pAttack;
			m_pRight = m_pDef;
			// Attack.IsLeftRight decides the screen sides; when it returns false the pair is
			// swapped so the defender is drawn on the left.
			if (!Attack.IsLeftRight (m_pLeft, m_pRight)) {
				m_pRight = m_pAttack;
				m_pLeft = m_pDef;
			}

			m_dwKyori = dwKyori;
		}
		public E_NormalState ENormalState{
			get{ 
				return m_eNormalState;
			}
		}

		public bool IsKaihi {
			get {
				return m_isKaihi;
			}
			set {
				m_isKaihi = value;
			}
		}

		public AttackAnimeBase Anime {
			get {
				return m_tAnime;
			}
		}

		public PersonScript LeftPerson{
			get{ 
				return m_pLeft;
			}
		}

		public PersonScript RightPerson{
			get{ 
				return m_pRight;
			}
		}

		public int Kyori{
			get{ 
				return m_dwKyori;
			}
		}


		public int DwFudaExp{
			get{ 
				return m_dwFudaExp;
			}
		}

		public int DamageForExp{
			get{ 
				// Experience is only earned by the attacker's side when IsMikata is 1; an evaded
				// hit counts as zero damage.
				if (m_isKaihi||m_pAttack.PersonData.IsMikata!=1) {
					//避けられたとき
					return 0;
				}
				return m_dwDamage;
			}
		}


		public void ResetDamage(){
			// Recomputes damage from the current state, as Init and Move do, so it reflects any
			// skill flags set since.
			m_dwDamage = GetDamageNum ();
		}

		/// <summary>
		/// 撃破経験値
		/// </summary>
		/// <returns>The e.</returns>
		public virtual int GekihaExp(PersonScript p,PersonScript pTeki,bool isCalcNow){
			// When isCalcNow is false the value already stored in m_dwGekihaExp is returned
			// without recalculation.
			if (isCalcNow) {
				int dwReturn = 0;

				if ((p.PersonData.IsMikata!=1)) {
					//味方側への撃破経験値はゼロ
					return 0;
				}
					
				if (pTeki.PersonData.IsBoss) {
					//当たった時
					dwReturn = 100;
				} else {
					// Positive when the enemy is higher level. Example: enemy 15, own 10 gives 40
					// + 4 * 5 = 60; a difference of 14 takes the wide branch, 40 + (40 + 2 * 4) =
					// 88; a difference of -14 gives 40 - 48 = -8 before the bounds call.
					int dwLevelDif = pTeki.PersonData.Level - p.PersonData.Level;
					if (Math.Abs(dwLevelDif) > 10) {
						//レベルの差が10以上のとき
						int nSign = dwLevelDif < 0 ? -1 : 1;
						dwReturn = 40 + (40 + 2 * (Math.Abs(dwLevelDif) - 10)) * nSign;
					} else {
						dwReturn = 40 + 4 * (dwLevelDif);
					}
					// Passed to NumUp with bounds 0 and 100, the same limits used for a boss,
					// which always gives 100.
					CommonFunctions.NumUp (ref dwReturn, 0, 0, 100);
				}
				return dwReturn;
			}else{
				return m_dwGekihaExp;
			}
		}
		public List<string> AtkSkillNameList {
			get {
				return m_vsAtkSkillNameList;
			}
		}

		public List<string> DefSkillNameList {
			get {
				return m_vsDefSkillNameList;
			}
		}

		/// <summary>
		/// 見切られているスキル名
		/// </summary>
		/// <value>The atk mikirare name list.</value>
		public List<MikirareSkill> AtkMikirareNameList {
			get {
				return m_vsAtkMikirareSkillList;
			}
		}

		/// <summary>
		/// The def mikirare name list.
		/// </summary>
		/// <value>The def mikirare name list.</value>
		public List<MikirareSkill> DefMikirareNameList {
			get {
				return m_vsDefMikirareSkillList;
			}
		}

		/// <summary>
		/// ReplayText用
		/// </summary>
		/// <value>The name of the buki.</value>
		public string BukiName {
			get {
				return m_sBukiName;
			}
		}

		public virtual int Is3SukumiYuuri {
			get {
				return 0;
			}
		}

		/// <summary>
		/// 道中だとHPは変化しない事を考慮
		/// </summary>
		/// <value><c>true</c> if this instance is chiryou; otherwise, <c>false</c>.</value>
		public bool IsChiryou {
			get {
				// Any turn that is not an AttackTurn counts as healing; Init skips all skill rolls
				// for such turns.
				return !(this is AttackTurn);
			}
		}

		/// <summary>
		/// Clears every per-roll flag, bonus and count so Init can roll the turn again; only the
		/// "突撃" entries survive in the two skill name lists, while m_isKaihi, m_dwDamage and
		/// m_isEnd are left untouched.
		/// </summary>
		public virtual void ResetForTotsugeki ()
		{
			m_dwAttackMeichuuHosei = 0;
			m_dwDefKaihiHosei = 0;

			m_dwAttackHissatsuHosei = 0;
			m_dwDefHissatsuKaihiHosei = 0;

			m_dwAttackTime = 1;
			m_dwAttackCnt = 0;
			m_dwAttackMikiri = 0;
			m_dwDefMikiri = 0;

			m_isAttackRenzokuSkill = false;

			m_dwAttackSkillMeichuuHosei = 0;
			m_dwDefSkillKaihiHosei = 0;

			m_isAtkMessatsu = false;

			m_dwAtkPDamageRate = 1;

			m_dwAtkSkillBonus = 0;
			m_isGekkou = false;

			m_isPoison = false;
			m_isIce = false;

			m_isKonran = false;
			m_isKizetsu = false;

			m_isCurse = false;
			m_isFuuin = false;
			m_isDatsuryoku = false;

			m_vsAtkSkillNameList.RemoveAll (
				(s)=>
			{ 
					return s != "突撃"; 
			});
			m_vsDefSkillNameList.RemoveAll ((s)=> {
				return s != "突撃";
			});
			m_pMigawari = null;

			// A new list replaces the old one, so anyone still holding the previous child turn
			// list keeps their own copy.
			m_vtAttackChildTurn = new List<AttackTurn>();
		}

		/// <summary>
		/// m_vtAttackChildTurnがいじられないと思ったのでinitに反映
		/// </summary>
		public virtual void Init ()
		{
			// Order matters: SetSkillMikiri must come first because SetRenzoku, SetGekkou and
			// SetRyuusei read IsMikiriForAttack, SetRenzoku must precede the skills blocked by
			// m_isAttackRenzokuSkill, and SetGekkou must precede SetSkillMeichuuKaihi since the
			// defence skills there check IsBougyoSkillIgore.
			if (!IsChiryou) {
				SetSkillMikiri ();
				SetRenzoku ();
				SetGekkou ();
				SetRyuusei ();

				SetJoutaiSkill ();
				SetSkillMeichuuKaihi ();
			}
			//基本治療で関係ないから後ろに
			m_dwAttackMeichuuHosei = m_pAttack.ShienMeichuuHosei + m_dwAttackSkillMeichuuHosei;
			m_dwDefKaihiHosei =  m_pDef.ShineKaihiHosei + m_dwDefSkillKaihiHosei;

			m_dwAttackHissatsuHosei = m_pAttack.ShineHissatuHosei;
			m_dwDefHissatsuKaihiHosei = m_pDef.ShineHissatuKaihiHosei;

			//命中毎に変化するやつ
			CheckOtherHosei();

			m_dwDamage = GetDamageNum ();
			SetKaihi ();
			SetMigawari ();
			if (m_pAttack.PersonData.IsMikata == 1) {
				SetDamageExp ();
			}
		}

		public virtual bool IsTokkou(){
			return false;
		}

		public virtual void SetEventAttack(){

		}

		protected void SetIceAttack(){
			// Each Set...Attack helper follows one pattern: if the defender lacks the matching
			// immunity flag the effect name is listed and its flag set, otherwise it is recorded
			// as a blocked skill paired with the immunity name.
			if (!m_pDef.PersonData.IsUnchiIce) {
				m_vsAtkSkillNameList.Add ("凍傷");
				m_isIce = true;
			} else {
				//状態異常無効無視の場合
				m_vsAtkMikirareSkillList.Add (new MikirareSkill("凍傷","凍傷無効"));
			}
		}

		protected void SetPoisonAttack(){
			if (!m_pDef.PersonData.IsUnchiPoison) {
				m_vsAtkSkillNameList.Add ("猛毒");
				m_isPoison = true;
			} else {
				//状態異常無効無視の場合
				m_vsAtkMikirareSkillList.Add (new MikirareSkill("猛毒","猛毒無効"));
			}
		}

		protected void SetKonranAttack(){
			if (!m_pDef.PersonData.IsUnchiKonran) {
				m_vsAtkSkillNameList.Add ("混乱");
				m_isKonran = true;
			} else {
				//状態異常無効無視の場合
				m_vsAtkMikirareSkillList.Add (new MikirareSkill("混乱","混乱無効"));
			}
		}

		protected void SetKizetsuAttack(){
			if (!m_pDef.PersonData.IsUnchiMahi) {
				m_vsAtkSkillNameList.Add ("気絶");
				m_isKizetsu = true;
			} else {
				//状態異常無効無視の場合
				m_vsAtkMikirareSkillList.Add (new MikirareSkill("気絶","気絶無効"));
			}
		}

		protected void SetCurseAttack(){
			if (!m_pDef.PersonData.IsUnchiCurse) {
				m_vsAtkSkillNameList.Add ("呪い");
				m_isCurse = true;
			} else {
				//状態異常無効無視の場合
				m_vsAtkMikirareSkillList.Add (new MikirareSkill("呪い","呪い無効"));
			}
		}
		protected void SetFuuinAttack(){
			if (!m_pDef.PersonData.IsUnchiFuuin) {
				m_vsAtkSkillNameList.Add ("封印");
				m_isFuuin = true;
			} else {
				//状態異常無効無視の場合
				m_vsAtkMikirareSkillList.Add (new MikirareSkill("封印","封印無効"));
			}
		}

		protected void SetDatsuryokuAttack(){
			if (!m_pDef.PersonData.IsUnchiDatsuryoku) {
				m_vsAtkSkillNameList.Add ("脱力");
				m_isDatsuryoku = true;
			} else {
				//状態異常無効無視の場合
				m_vsAtkMikirareSkillList.Add (new MikirareSkill("脱力","脱力無効"));
			}
		}


		/// <summary>
		/// 状態以上系スキルをセット
		/// </summary>
		protected void SetJoutaiSkill(){
			// Status effects are only rolled against persons whose IsGateKind is 0.
			if (m_pDef.IsGateKind==0) {
				//門攻撃禁止のため

				//単体攻撃なら
				string sBukiName = m_pAttack.PersonData.EquipItemName;
				// Skill chance for the first four effects is 60% of (100 - MaxHP); for example
				// MaxHP 50 gives 30. Because && binds before ||, the listed weapons apply the
				// effect with no roll at all.
				float dwRatio = (100 - m_pDef.PersonData.MaxHP) * 0.6f;
				if (((m_pAttack.HasSkill ("氷結", m_pDef)) || (m_pAttack.HasSkill ("凍傷", m_pDef))) && CommonFunctions.IsKakuritsu100 (dwRatio) 
					||
					(sBukiName == "凍傷弾" || sBukiName == "高速凍傷弾" || sBukiName == "追尾凍傷弾"
					)) {
					SetIceAttack ();
				}
				// The early return means a defender with IsMikata2 0 and IsBoss can still be given
				// the ice effect but none of the later ones.
				if (m_pDef.PersonData.IsMikata2==0 &&m_pDef.PersonData.IsBoss) {
					return;
				}
				if ((m_pAttack.HasSkill ("猛毒", m_pDef))&& CommonFunctions.IsKakuritsu100 (dwRatio) 
					||
					(sBukiName == "大型猛毒弾" || sBukiName == "追尾猛毒弾" || sBukiName == "高速猛毒弾"
					)) {
					SetPoisonAttack ();
				}
				if ((m_pAttack.HasSkill ("混乱", m_pDef))&& CommonFunctions.IsKakuritsu100 (dwRatio) 
					||
					(sBukiName == "高速錯乱弾" || sBukiName == "追尾錯乱弾" || sBukiName == "錯乱術弾"
					)) {
					SetKonranAttack ();
				}
				if ((m_pAttack.HasSkill ("気絶", m_pDef))&& CommonFunctions.IsKakuritsu100 (dwRatio) 
					||
					(sBukiName == "大型衝撃弾"
					)) {
					SetKizetsuAttack ();
				}

				// Curse and seal use the defender's Kouun3 in place of MaxHP, and the weakening
				// roll below uses Chikara3, each scaled by 0.6 as well.
				float dwCurseRatio = (100 - m_pDef.PersonData.Kouun3) * 0.6f;
				if (m_pAttack.HasSkill ("呪い", m_pDef) && CommonFunctions.IsKakuritsu100 (dwCurseRatio) 
					||
					(
						sBukiName == "追尾呪怨弾" || sBukiName == "大型呪怨弾" || sBukiName == "呪怨術弾" || sBukiName == "高速呪怨弾"
				)) {
					SetCurseAttack ();
				}
				if (m_pAttack.HasSkill ("封印", m_pDef)&& CommonFunctions.IsKakuritsu100 (dwCurseRatio) 
					||
					(
						sBukiName == "封印術弾"
					)) {
					SetFuuinAttack ();
				}
				if (m_pAttack.HasSkill ("脱力", m_pDef) && CommonFunctions.IsKakuritsu100 ((100 - m_pDef.PersonData.Chikara3) * 0.6f)
					||
					(
						sBukiName == "追尾脱力弾" || sBukiName == "高速脱力弾" || sBukiName == "大型脱力弾"
					)) {
					SetDatsuryokuAttack ();
				}

				// This weapon rolls each effect again at the unscaled ratio, e.g. MaxHP 50 gives
				// 50, skipping any effect already set above so none is added twice.
				if (sBukiName == "真月弓") {
					dwRatio = 100 - m_pDef.PersonData.MaxHP;
					dwCurseRatio = 100 - m_pDef.PersonData.Kouun3;
					float dwCurseRatio2 = 100 - m_pDef.PersonData.Chikara3;
					//状態異常攻撃
					if (CommonFunctions.IsKakuritsu100 (dwRatio) && !m_isIce) {
						SetIceAttack ();
					}
					if (CommonFunctions.IsKakuritsu100 (dwRatio) && !m_isPoison) {
						SetPoisonAttack ();
					}
					if (CommonFunctions.IsKakuritsu100 (dwRatio) && !m_isKonran) {
						SetKonranAttack ();
					}
					if (CommonFunctions.IsKakuritsu100 (dwRatio) && !m_isKizetsu) {
						SetKizetsuAttack ();
					}
					if (CommonFunctions.IsKakuritsu100 (dwCurseRatio) && !m_isCurse) {
						SetCurseAttack ();
					}
					if (CommonFunctions.IsKakuritsu100 (dwCurseRatio) && !m_isFuuin) {
						SetFuuinAttack ();
					}
					if (CommonFunctions.IsKakuritsu100 (dwCurseRatio2) && !m_isDatsuryoku) {
						SetDatsuryokuAttack ();
					}
				}
			}
		}

		protected void SetGekkou(){
			//貫通
			if ((m_pAttack.HasSkill ("貫通", m_pDef))&&(!m_isAttackRenzokuSkill)
				&& m_pDef.IsGateKind == 0 && (CommonFunctions.IsKakuritsu100 (m_pAttack.PersonData.Waza2))) {
				if (IsMikiriForAttack >= 0) {
					if (!DefPerson.PersonData.IsUnchiKantsuu) {
						m_vsAtkSkillNameList.Add ("貫通");
						m_isGekkou = true;
					} else {
						m_vsAtkMikirareSkillList.Add (new MikirareSkill("貫通","貫通無効"));
					}
				}else{
					m_vsAtkMikirareSkillList.Add(new MikirareSkill("貫通",IsAttackMikiriString));
				}
			}
		}

		public int DispBukiAttackTime{
			get{
				return m_dwDispBukiAttackTime;
			}
		}

		protected void SetRenzoku(){
			/*
					 * 連続
					 */


			if ((m_pAttack.HasSkill ("連続", m_pDef)) && CommonFunctions.IsKakuritsu100 (m_pAttack.PersonData.Hayasa2)) {
				if (IsMikiriForAttack >= 0) {
					m_vsAtkSkillNameList.Add ("連続");
					m_dwAttackTime++;
					m_isAttackRenzokuSkill = true;
				} else {
					m_vsAtkMikirareSkillList.Add (new MikirareSkill("連続",IsAttackMikiriString));
				}
			}
			switch (m_pAttack.PersonData.EquipItemName) {
			case "追尾連紅弾":
			case "高速連紅弾":
			case "大型連紅弾":
			case "大型連銀弾":
			case "追尾連銀弾":
			case "高速連銀弾":
				m_dwAttackTime++;
				// m_dwDispBukiAttackTime only holds the weapon's own hit count for display;
				// skill-added hits are not included.
				m_dwDispBukiAttackTime = 2;
				break;
			case "蓬莱の玉の枝":
				//2回攻撃
				m_dwAttackTime += 2;
				m_dwDispBukiAttackTime = 3;
				// With the difficulty setting at 1 or more and a wielder whose IsMikata2 is not 1,
				// this weapon gets two more hits, five in total shown.
				if (GameStartScript.GD.setting1.Nanido >= 1&& m_pAttack.PersonData.IsMikata2!=1) {
					//真以降
					m_dwAttackTime += 2;
					m_dwDispBukiAttackTime = 5;
				}
				break;
			}
		}

		/// <summary>
		/// 乱舞
		/// </summary>
		protected void SetRyuusei(){
			// Blocked when "連続" fired; on success damage rate halves and four hits are added, so a
			// single-hit attack becomes five hits at 0.5 rate each.
			if ((m_pAttack.HasSkill ("乱舞", m_pDef))&& (!m_isAttackRenzokuSkill) && CommonFunctions.IsKakuritsu100 (m_pAttack.PersonData.Hayasa2)) {
				if (IsMikiriForAttack >= 0) {
					m_vsAtkSkillNameList.Add ("乱舞");
					m_dwAtkPDamageRate *= 0.5f;
					m_dwAttackTime += 4;
				} else {
					m_vsAtkMikirareSkillList.Add (new MikirareSkill("乱舞",IsAttackMikiriString));
				}
			}
		}

		/// <summary>
		/// 何回目のターンかを取得   
		/// </summary>
		/// <returns>The currnet attack turn num.</returns>
		public int GetCurrnetAttackTurnNum(){
			//一応このクラスが存在する場所を検索
			return m_vtBaseTurn.IndexOf (this);
		}

		/// <summary>
		/// 指定したターンを取得
		/// </summary>
		/// <returns>The attack turn.</returns>
		/// <param name="num">Number.</param>
		public BaseTurn GetAttackTurn(int num){
			// The index is clamped to 0..Count - 1.
			CommonFunctions.NumUp (ref num, 0, 0,m_vtBaseTurn.Count - 1);
			return m_vtBaseTurn [num];
		}


		/// <summary>
		/// 	見切りを入れます
		/// </summary>
		protected void SetSkillMikiri(){
			// Each side's count starts from how many "見切り" skills it holds; attacker and defender
			// equipment then add to it.
			m_dwAttackMikiri = m_pAttack.HasSkillChouhuku ("見切り");
			if (m_pAttack != null) {
				if (m_pAttack.PersonData.EquipItemName == "サードアイ"&&m_pAttack.PersonData.EquipItemName =="サードアイ") {
					m_dwAttackMikiri += 5;
				}
			}

			m_dwDefMikiri = m_pDef.HasSkillChouhuku ("見切り");
			if (m_pDef != null) {
				//サードアイ武器
				if (m_pDef.PersonData.EquipItemName == "星光術弾"||m_pDef.PersonData.EquipItemName =="サードアイ") {
					if (m_pDef.PersonData.EquipItemName == "サードアイ") {
						m_dwDefMikiri += 5;
					} else {
						m_dwDefMikiri += 1;
					}
				}
			}
		}


		protected int IsMikiriForAttack{
			get{
				// Zero or above lets the attacker's mikiri-checked skills fire; a negative value
				// means the defender sees through them.
				return m_dwAttackMikiri - m_dwDefMikiri;
			}
		}


		/// <summary>
		/// スキルによる必ダメ、必中、回避のセット
		/// </summary>
		protected void SetSkillMeichuuKaihi(){

			//対○種族特攻
			SetShuzokuTokkou ("妖怪","対魔特性",10,10);
			// Each race call adds the bonus only for the side whose opponent belongs to that race
			// and who holds the matching skill.
			SetShuzokuTokkou ("人間", "対人特性",10,10);

			//範囲スキルのセット 範囲を布尽くすスキルは使われてないので未対応
			SetRangeSkill("カリスマ",3,10,10,true,true);
			SetRangeSkill("カリスマＭ",3,5,5,true,true);
			SetRangeSkill("恐怖",3,-10,-10,false,false);
			// "闇" is checked twice, once counting holders on the opposite side and once counting
			// holders on the same side.
			SetRangeSkill("闇",1,-10,-10,false,false);
			SetRangeSkill("闇",1,-10,-10,true,false);

			//命中関係の高速機動を除くスキル
			if (m_pAttack.HasSkill ("レーダー", m_pDef)) {
				m_dwAttackSkillMeichuuHosei += 10;
				m_vsAtkSkillNameList.Add ("レーダー");
			}

			//滅殺系
			SetMessatsuSkill ();

			//防御系スキルの追加
			if (!m_isKaihi) {
				SetKyoukaiSkill ();
				string sSkillName = "幽霊";
				List<E_ItemKind> vtItemKind = new List<E_ItemKind> ();
				vtItemKind.Add (E_ItemKind.E_HOMING);
				vtItemKind.Add (E_ItemKind.E_KOUSOKU);
				vtItemKind.Add (E_ItemKind.E_OOGATA);
				// Damage rates multiply: "幽霊" at 0.5 followed by "境界" at 0.75 leaves the attacker
				// at 0.375 of base damage.
				SetDamageSkill (sSkillName, vtItemKind, 1 / 2.0f,new List<string>{"幽霊"});

				sSkillName = "金剛";
				vtItemKind = new List<E_ItemKind> ();
				vtItemKind.Add (E_ItemKind.E_HOMING);
				vtItemKind.Add (E_ItemKind.E_KOUSOKU);
				vtItemKind.Add (E_ItemKind.E_OOGATA);
				SetDamageSkill (sSkillName, vtItemKind, 0.667f,new List<string>{string.Empty});

				sSkillName = "精神結界";
				vtItemKind = new List<E_ItemKind> ();
				vtItemKind.Add (E_ItemKind.E_MAHOU);
				vtItemKind.Add (E_ItemKind.E_FUDA);
				vtItemKind.Add (E_ItemKind.E_OTHER);
				SetDamageSkill (sSkillName, vtItemKind, 1 / 2.0f,new List<string>{"精神結界"});
			}
		}

		/// <summary>
		/// 身代わり
		/// </summary>
		protected void SetMigawari(){
			if (!m_isKaihi) {
				int nTurnNum = GetCurrnetAttackTurnNum ();
				//1ターン目か2ターン目
				if (nTurnNum == 0 || (nTurnNum == 1 && m_vtBaseTurn [0].AttackPerson == m_pDef)) {
					// "みがわらせ" is tried first, and requires the defender itself to hold it; both
					// branches need a partner from DoublePeopleList with the skill and TargetHP
					// above the damage, and a roll of 20 + MaxHP - HP, e.g. MaxHP 100 and HP 60
					// gives 60.
					if (m_pDef.HasSkill("みがわらせ")&& m_pDef.PersonData.DoublePeopleList.Any((p)=>
							{ 
								return p.HasSkill("みがわらせ") && p.PersonData.TargetHP > m_dwDamage;
							})
						&& CommonFunctions.IsKakuritsu100 (20 + m_pDef.PersonData.MaxHP - m_pDef.PersonData.HP)) {
						m_vsDefSkillNameList.Add ("みがわらせ");
						// First picks the same partner that made Any succeed, so the predicate
						// here must stay identical to the one above.
						m_pMigawari = m_pDef.PersonData.DoublePeopleList.First ((p)=> {
							return p.HasSkill("みがわらせ")&& p.PersonData.TargetHP>m_dwDamage;
						});
					} else if (m_pDef.PersonData.DoublePeopleList.Any((p)=>
						{ 
							return p.HasSkill("みがわり") && p.PersonData.TargetHP > m_dwDamage;
						})
						&& CommonFunctions.IsKakuritsu100 (20 + m_pDef.PersonData.MaxHP - m_pDef.PersonData.HP)) {
						m_vsDefSkillNameList.Add ("みがわり");
						m_pMigawari = m_pDef.PersonData.DoublePeopleList.First ((p)=> {
							return p.HasSkill("みがわり")&& p.PersonData.TargetHP>m_dwDamage;
						});
					}
				}
			}
		}

		/// <summary>
		/// Sets the damage skill.
		/// </summary>
		/// <param name="sSkill">S skill.</param>
		/// <param name="tTargetItems">T target items.</param>
		/// <param name="dwDamageRate">Dw damage rate.</param>
		/// <param name="skillNameForUnichiBuki">無知状態になるスキル</param>
		protected void SetDamageSkill(string sSkill,List<E_ItemKind> tTargetItems,float dwDamageRate,List<string> skillNameForUnichiBuki){
			// With no equipped item the defender's skill is never checked, so a turn without a
			// weapon gets no reduction from these skills.
			if (m_pAttack.PersonData.EquipItem != null) {
				//攻撃側の使用する武器が対象の武器で当者側にスキルがある場合
				if (m_pDef.HasSkill (sSkill) && tTargetItems.Contains (m_pAttack.PersonData.EquipItem.ItemKind)) {
					//攻撃側が無知武器でない場合
					if (!m_pAttack.IsEquipUnchiBuki (skillNameForUnichiBuki)||
						(sSkill == "精神結界"&&m_pAttack.HasSkill(new List<string>{"猛毒","混乱","氷結","凍傷"},true)))
					{
						//攻撃側の妖精スキルが発動している場合
						if (IsBougyoSkillIgore) {
							m_vsDefMikirareSkillList.Add(new MikirareSkill(sSkill,IsBougyoSkillIgoreString));
						} else {
							m_dwAtkPDamageRate *= dwDamageRate;
							m_vsDefSkillNameList.Add (sSkill);
						}
					}
				}
			}
		}

		/// <summary>
		/// 滅殺スキルをセット
		/// </summary>
		protected void SetMessatsuSkill(){
			// Chance is half the attacker's Waza2; gates and defenders holding "不死", "蓬莱" or the
			// "妖精" race are excluded, then mikiri and immunity decide between applying and listing
			// it as blocked.
			if ((m_pAttack.HasSkill ("滅殺"))&&(CommonFunctions.IsKakuritsu100(m_pAttack.PersonData.Waza2/2f))
				&& m_pDef.IsGateKind == 0 && !m_pDef.HasSkill ("不死")&&!m_pDef.HasSkill("蓬莱")
				&& !m_pDef.PersonData.HasShuzoku("妖精")) {
				//単体攻撃なら
				if (IsMikiriForAttack >= 0) {
					//見切られてない時
					if (!m_pDef.PersonData.IsUnchiMessatsu) {
						m_vsAtkSkillNameList.Add ("滅殺");
						m_isAtkMessatsu = true;
					} else {
						m_vsAtkMikirareSkillList.Add (new MikirareSkill("滅殺","滅殺無効"));
					}
				} else {
					m_vsAtkMikirareSkillList.Add (new MikirareSkill("滅殺",IsAttackMikiriString));
				}
			} else if (m_pAttack.ShortName == "巫女" &&m_pDef.IsGateKind==1
				&& !m_pDef.ShortName.Contains("さとり")&&!m_pDef.ShortName.Contains("こいし")) {
				m_vsAtkSkillNameList.Add ("開錠");
				m_isAtkMessatsu = true;
			}
		}

		public bool IsBougyoSkillIgore{
			get{
				// True when "貫通" fired or when the attacker wields either listed shot; in that
				// case defence skills are recorded as blocked and do not reduce damage.
				return (m_isGekkou || m_pAttack.PersonData.EquipItemName == "境界弾" || m_pAttack.PersonData.EquipItemName == "月光術弾");
			}
		}

		public string IsBougyoSkillIgoreString{
			get{
				if (IsBougyoSkillIgore) {
					if (m_isGekkou) {
						return "貫通";
					} else {
						//無視する攻撃が貫通でない場合は妖精スキルになっているため妖精スキルを返す
						return m_pAttack.PersonData.EquipItemName;
					}
				}
				return string.Empty;
			}
		}

		/// <summary>
		/// Gives the name shown for a blocked skill: the defender's mikiri weapon if equipped,
		/// otherwise "見切り" if held, or an empty string.
		/// </summary>
		public string IsAttackMikiriString{
			get{
				if (m_pDef.PersonData.EquipItemName == "星光術弾"||m_pDef.PersonData.EquipItemName == "サードアイ") {
					return m_pDef.PersonData.EquipItemName;
				}
				if (m_pDef.HasSkill ("見切り")) {
					return "見切り";
				}
				return string.Empty;
			}
		}
		/// <summary>
		/// The kyoukai skill.
		/// </summary>
		protected void SetKyoukaiSkill(){
			if (m_pDef.HasSkill("境界")) {
				//攻撃側の妖精スキルが発動している場合
				if (IsBougyoSkillIgore) {
					m_vsDefMikirareSkillList.Add(new MikirareSkill("境界",IsBougyoSkillIgoreString));
				} else {
					m_vsDefSkillNameList.Add ("境界");
					// Cuts the attacker's damage rate to three quarters, stacking multiplicatively
					// with other defence skills.
					m_dwAtkPDamageRate *= 0.75f;
				}
			}
		}

		/// <summary>
		/// The set syukokutai tokkou.
		/// </summary>
		/// <param name="sTargetShuzoku">S target shuzoku.</param>
		/// <param name="sSkill">S skill.</param>
		/// <param name="MeichuHose">Meichu hose.</param>
		/// <param name="KaihuHosei">Kaihu hosei.</param>
		protected void SetShuzokuTokkou(string sTargetShuzoku,string sSkill,float MeichuHose,float KaihuHosei){
			if (m_pDef.PersonData.HasShuzoku(sTargetShuzoku)) {
				//被攻撃人物が対象
				if (m_pAttack.HasSkill (sSkill)) {
					m_vsAtkSkillNameList.Add (sSkill);
					m_dwAttackSkillMeichuuHosei += MeichuHose;
				}
			}
				
			if (m_pAttack.PersonData.HasShuzoku(sTargetShuzoku)) {

				if (m_pDef.HasSkill (sSkill)) {
					m_vsDefSkillNameList.Add (sSkill);
					m_dwDefSkillKaihiHosei += KaihuHosei;
				}
			}
		}

		/// <summary>
		/// The set range skill.
		/// </summary>
		/// <param name="sSkillName">S skill name.</param>
		/// <param name="dwRange">Dw range.</param>
		/// <param name="MeichuHosei">Meichu hosei.</param>
		/// <param name="KaihiHosei">Kaihi hosei.</param>
		/// <param name="isMikata">If set to <c>true</c> is mikata.</param>
		/// <param name="isChouhuku">If set to <c>true</c> is chouhuku.</param>
		protected void SetRangeSkill(string sSkillName,int dwRange,float MeichuHosei,float KaihiHosei,
			bool isMikata,bool isChouhuku){
			// Counts people returned by GetAllPerson around the attacker within dwRange whose side
			// matches the attacker's exactly when isMikata is true, and who hold the skill; the
			// same count is then done around the defender for the evade bonus.
			int dwCnt = CommonFunctions.GetAllPerson (m_pAttack,0, dwRange,false,false).Where(
				(p)=>
				{
					return ((p.PersonData.IsMikata2==m_pAttack.PersonData.IsMikata2)==isMikata);
				}).ToList().Where(
					(p)=>
					{ 
						return p.HasSkill(sSkillName);
					}).Count();
			// Without stacking the count is capped at 1, so the bonus never exceeds one
			// MeichuHosei.
			if (!isChouhuku) {
				if (dwCnt > 1) {
					dwCnt = 1;
				}
			} 
			m_dwAttackSkillMeichuuHosei += dwCnt * MeichuHosei;
			if (dwCnt > 0) {
				m_vsAtkSkillNameList.Add (sSkillName);
			}

			dwCnt = CommonFunctions.GetAllPerson (m_pDef, 0, dwRange,false,false).Where(
				(p)=>
				{
					return ((p.PersonData.IsMikata2==m_pDef.PersonData.IsMikata2)==isMikata);
				}).ToList().Where(
					(p)=>
					{ 
						return p.HasSkill(sSkillName);
					}).Count();
			if (!isChouhuku) {
				if (dwCnt > 1) {
					dwCnt = 1;
				}
			} 
			m_dwDefSkillKaihiHosei += dwCnt * KaihiHosei;

			if (dwCnt > 0) {
				m_vsDefSkillNameList.Add (sSkillName);
			}
		}

		public PersonScript AttackPerson{
			get{
				return m_pAttack;
			}
		}

		public PersonScript DefPerson{
			get{
				return m_pDef;
			}
		}
		/// <summary>
		/// 避けるかどうかをセットする
		/// </summary>
		virtual protected void SetKaihi(){
		}

		/// <summary>
		/// The move.
		/// </summary>
		public virtual void Move(){
			// Called once per frame-like step; the HP updates below run even after the turn has
			// ended so bars finish moving.
			m_dwGeneralCnt++;
			if (!m_isEnd) {
				m_tAnime.Move ();
				// A hit counts as finished only when the animation has ended and every affected
				// person's HP display has reached its target.
				if (m_tAnime.IsEnd () && m_pDef.IsTargetHPSame && m_pAttack.IsTargetHPSame
					&& m_vtHPMovePPL.All((p)=>{return p.IsTargetHPSame;})) {
					m_dwAttackCnt++;
					if (!(this is SaudouTurn)) {
						// With "乱舞" a weapon use is only consumed on the final hit; otherwise one
						// is consumed per hit unless evaded, and an evaded long-range magic shot
						// (MinKyori 3 or more) still uses one.
						if(!m_vsAtkSkillNameList.Contains("乱舞")||m_dwAttackCnt==m_dwAttackTime){
							if(!m_isKaihi||(m_pAttack.PersonData.EquipItem != null &&m_pAttack.PersonData.EquipItem.MinKyori>=3&&m_pAttack.PersonData.EquipItem.IsMahouDamage())){
								m_pAttack.PersonData.EquipItem.Kaisuu--;
							}
						}
					}
					// Another hit follows while hits remain, both persons live and uses remain;
					// the skill list keeps only "乱舞" and hit correction, damage and evasion are
					// rolled again.
					if (m_dwAttackCnt < m_dwAttackTime && !m_pDef.IsDead && !m_pAttack.IsDead&&m_pAttack.PersonData.EquipItem.Kaisuu!=0) {
						//攻撃回数が終えてないかつ片方が死んでいない場合
						m_vsAtkSkillNameList.RemoveAll ((s)=>{ 
							return s != "乱舞"; 
						});
						//相手に当たっていたら戻す
						m_tAnime.SkillMoveToEnd ();
						CheckOtherHosei ();
						m_dwDamage = GetDamageNum ();

						SetKaihi ();
						//アニメーションの初期化
						if (IsAnime) {
							m_tAnime = new AttackAnime (this, m_dwKyori);
							AttackAnimeCamera.ResetSize();
							Rect pRect = AttackPerson.AnimePosition.PositionRect;
							AttackAnimeCamera.CameraTargetPosition = pRect.center;
						} else {
							m_tAnime = new AttackNoAnime (this);
						}
					} else {
						m_isEnd = true;
					}
				} else if (m_tAnime.IsJustAttackDone ()) {
					ActionDone ();
				}
			}
			m_vtHPMovePPL.ForEach ((p)=>{ p.HPMove();});
			m_pAttack.HPMove ();
			m_pDef.HPMove ();
			if (m_pMigawari != null) {
				m_pMigawari.HPMove ();
			}

			//続くかどうかのチェック
			if (IsEnd && !(this is SaudouTurn)) {
				int dwTurnNum = GetCurrnetAttackTurnNum ();
				if (m_vtBaseTurn.Any ((a) => {
					//前にこの攻撃者が攻撃しているかどうか
					return (a.GetCurrnetAttackTurnNum () < dwTurnNum && a.m_pAttack == m_pAttack && !a.IsKaihi
					);
				})) {
					//前に攻撃しているので武器経験値は増やさない

				} else {
					m_pAttack.PersonData.EquipItemBukiEx++;
				}
				//紫交流値判定
				//イベント戦用
				if (!IsChiryou && GameStartScript.GStageScript.GetStageData ().m_dwStage == "20"
					&& m_pDef.ShortName == "紫" && m_dwDamage > 0 && !m_isKaihi) {
					GameStartScript.GD.setting2.vvtEvent ["20"] [99]++;
					//数値変更によりセット
					GameStartScript.GStageScript.GetStageData ().m_vsWinJouken = EventWinLose.GetWinJouken (GameStartScript.GStageScript.GetStageData ().m_dwStage);
				}
			}
		}

		/// <summary>
		/// プレイヤー以外は一応ターンが0から始まることはないのでのお
		/// </summary>
		/// <value>The general cnt.</value>
		public int GeneralCnt{
			get{ 
				return m_dwGeneralCnt;
			}
		}

		virtual public bool IsEnd {
			get {
				//攻撃の射撃回数が0 or 外が乱入の場合
				bool isEnd =  m_isEnd || ((m_pAttack.PersonData.EquipItem==null || m_pAttack.PersonData.EquipItem.Kaisuu == 0)&& !(this is SaudouTurn));
				if (isEnd) {
					m_isEnd = isEnd;
					m_pAttack.PersonData.ResetHyoui ();
					m_pDef.PersonData.ResetHyoui ();
				}
				return isEnd;
			}
		}

		/// <summary>
		/// 描写
		/// </summary>
		virtual public void Draw(){
			//ダメージ要素
			if (m_tAnime != null) {
				m_tAnime.Draw (false);
			}
			m_vtHPMovePPL.ForEach ((p)=>
				{
					// Each person in m_vtHPMovePPL gets a 180 by 60 HP box drawn 30 units above
					// its screen point, labelled with its index in the list.
					Vector2 pPoint =p.MasData.ScreenPoint;
					p.DrawHPMove(new Rect(pPoint.x,pPoint.y-30,180,60),m_vtHPMovePPL.IndexOf(p).ToString());
				});
		}
		/// <summary>
		/// アニメーションを実行するかどうか
		/// </summary>
		/// <value><c>true</c> if this instance is anime; otherwise, <c>false</c>.</value>
		public bool IsAnime {
			get {
				// Animation runs only when the global setting is 1, the turn is an AttackTurn and
				// the defender is not a gate.
				return Global.setting3.IsAnime==1 && (this is AttackTurn)&&m_pDef.IsGateKind==0;
			}
		}
		protected void AllocateAttackAnime(){
			if (IsAnime) {
				//汎用用のコードだが門の場合は動きを統一する必要はない
				m_tAnime = new AttackAnime (this, m_dwKyori);
			} else {
				//NoAttackAnime
				//HPの即時反映
				m_tAnime = new AttackNoAnime (this);
			}
		}

		/// <summary>
		/// HPが連続して変化する攻撃かどうか
		/// </summary>
		/// <returns><c>true</c> if this instance is hissatsu; otherwise, <c>false</c>.</returns>
		public virtual bool  IsHissatsu(){
			return false;
		}
	}
}
