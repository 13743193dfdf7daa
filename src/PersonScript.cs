/*
 * Drives one unit on the grid map as a Unity component: it holds the unit's Person data and keeps
 * the sprite, tint, facing and status effects in step with it. Reachable squares come from a
 * breadth-first flood out of the current Mas, where each entry keeps its remaining budget and a
 * MasBefore link. SetRoot follows those links back into m_rootToTarget, which
 * NormalMoveToTargetMas then walks one step per call. SetAttackCalc derives attack and heal
 * squares from the flood, and HP changes go through UpTargetHP while HPMove animates HP toward
 * TargetHP. Stacked doubles (up to two, in DoublePeople) mirror the parent's position, tint,
 * facing and target through the Double1 to Double3 child transforms.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using AssemblyCSharp;

public class PersonScript : MonoBehaviour
{
	/// <summary>
	/// Starts as an empty Person; LoadData replaces it, and Init fills it from the initial data
	/// table.
	/// </summary>
	Person personData = new Person();
	/// <summary>
	/// Square the unit is heading for. SetMoveTarget, SetMasDirectly and InitTargetMas set it, and
	/// it is reset to the current square when a bump starts an attack.
	/// </summary>
	Mas m_targetMas;
	/// <summary>
	/// Square the unit stood on before its current move. MoveCancel warps back here, and
	/// SetArroundMoveFlg also rechecks units around it.
	/// </summary>
	Mas m_exMas;
	bool m_isInit;
	/// <summary>
	/// When false, Update starts a SetMoveCalc coroutine and sets it true at once, so only one
	/// flood runs per reset. ResetMovableMas clears it again.
	/// </summary>
	bool m_isMoveCalcEnd;
	/// <summary>
	/// Set only at the end of SetAttackCalc, after both the move and the attack ranges exist.
	/// DrawMovableMass and the all-enemies-done check read this flag, not m_isMoveCalcEnd.
	/// </summary>
	bool m_isMoveCalcEndDone;
	public int RestIdou;
	bool m_isKemonoReAction;
	/// <summary>
	/// Built by InitAnime for each attack animation and read through AnimePosition.
	/// </summary>
	AttackAnimePerson m_AttackAnimePosition = null;
	/// <summary>
	/// Set once DrawMovableMass has projected the range lights, so later calls draw nothing.
	/// SetDrawLightReset(false) or MoveCancel clears it so the range can be drawn again.
	/// </summary>
	bool m_isDrawCalcEnd;

	/// <summary>
	/// The three per-turn action flags below are cleared by ResetDone at TurnStart and are combined
	/// by CanCancel.
	/// </summary>
	bool m_isDoneItemKoukan;
	bool m_isDoneHitoKoukan;
	bool m_isDoneYusoutai;

	/// <summary>
	/// Heal, attack and reach lists. SetMoveCalc and SetMoveCalc2 replace them with new lists
	/// rather than clearing the old ones, so any list a caller still holds from the getters keeps
	/// its old contents.
	/// </summary>
	List<Mas> m_vtChiryouMas;
	List<Mas> m_vtAttackbleMas;
	List<Mas> m_vtMovableMas;
	/// <summary>
	/// Looked up lazily by SetRenderer. DrawOnOff and the warp code toggle visibility through this
	/// reference, while most drawing code uses the component's renderer property.
	/// </summary>
	ParticleRenderer m_renderer;

	/// <summary>
	/// True while the unit named 紫 is hidden mid-warp. MoveToTargetMas routes movement to
	/// WarpMoveToTargetMas while it is set.
	/// </summary>
	bool m_isWarpDisppear = false;

	/// <summary>
	/// Counts Update calls while the unit is active and alive. The walk frame advances every 10
	/// counts, and the count also paces the facing turns.
	/// </summary>
	protected int m_dwHokouCnt;

	/// <summary>
	/// Holds this unit after ResetMovableMas. SetAttackCalc passes a copy to DrawTekiMassRange and
	/// then drops the list.
	/// </summary>
	List<PersonScript> m_vtUpdateTeki;
	/// <summary>
	/// Ordered path of Mas entries. Its first element is the next step, and NormalMoveToTargetMas
	/// removes each entry once the unit reaches it.
	/// </summary>
	List<Mas> m_rootToTarget;
	int m_dwWarpCnt;
	Vector3 m_tTargetVector3;

    public Person PersonData
    {
    	get
    	{
    		return personData;
    	}
    	set
    	{
    		personData = value;
    	}
    }
    public Mas ExMas
    {
		get
		{
			return m_exMas;
		}
		set
		{
			m_exMas = value;
		}
    }
    public Light PersonLight;

    GameObject KonranEffect;
    GameObject PoisonEffect;
    GameObject IceEffect;
    GameObject KizetsuEffect;
    GameObject SleepEffect;
	public bool IsKemonoReAction
	{
		get
		{
			return m_isKemonoReAction;
		}
		set
		{
			m_isKemonoReAction = value;
		}
	}

	public PersonScript m_exParent;
	public virtual bool IsMoveCalcEnd
	{
		get
		{
			return m_isMoveCalcEndDone;
		}
	}
	public bool IsDoneHitoKoukan
	{
		get
		{
			return m_isDoneHitoKoukan;
		}
	}
	public bool IsDoneItemKoukan
	{
		get
		{
			return m_isDoneItemKoukan;
		}
	}
	public bool IsDoneYusoutai
	{
		get
		{
			return m_isDoneYusoutai;
		}
	}
	/// <summary>
	/// True only while none of the three trade and convoy actions has been done this turn.
	/// </summary>
	public bool CanCancel
	{
		get
		{
			return (!m_isDoneItemKoukan && !m_isDoneYusoutai && !m_isDoneHitoKoukan);
		}
	}
	public void DoneHitoKoukan()
	{
		m_isDoneHitoKoukan = true;
	}
	public void DoneItemKoukan()
	{
		m_isDoneItemKoukan = true;
	}
	public void DoneYusoutai()
	{
		m_isDoneYusoutai = true;
	}

	public List<Mas> ChiryouMas
	{
		get
		{
			return m_vtChiryouMas;
		}
	}
	public List<Mas> AttackableMas
	{
		get
		{
			return m_vtAttackbleMas;
		}
	}
	public List<Mas> MovableMas
	{
		get
		{
			return m_vtMovableMas;
		}
	}

	/// <summary>
	/// Stores the caller's list itself, not a copy, so later changes the caller makes to masList
	/// show up in MovableMas.
	/// </summary>
	public void ReplaceForTemp(List<Mas> masList)
	{
		m_vtMovableMas = masList;
	}

	void Start()
	{
		SetRenderer();
	}

	/// <summary>
	/// Fetches the component by its type name only once, when the cached reference is still null.
	/// </summary>
	protected void SetRenderer()
	{
		if(m_renderer == null)
		{
			m_renderer = (ParticleRenderer)GetComponent("ParticleRenderer");
		}
	}

	/// <summary>
	/// SetData must run before SetImages, because both the data table lookup and the image paths
	/// use ShortName. m_isInit is set last, which is what lets Update start animating and computing
	/// movement.
	/// </summary>
	public void Init(string sName)
	{
		personData.ShortName = sName;
		SetData();
		SetImages();
		m_isInit = true;
	}

	/// <summary>
	/// Takes the square from the current world position and also stores it as ExMas, so a later
	/// cancel returns here.
	/// </summary>
	protected void InitTargetMas()
	{
		m_targetMas = CommonFunctions.GetMas(transform.position);
		ExMas = m_targetMas;
	}
	/// <summary>
	/// A 180x60 box centred on the screen. On a 1920x1080 screen it starts at x=870, y=510.
	/// </summary>
	public void DrawHPMove()
	{
		Rect rectBox = new Rect(Screen.width / 2 - 90, Screen.height / 2 - 30, 180, 60);
		DrawHPMove(rectBox, "0");
	}
	
	/// <summary>
	/// The name tab sits half a box height above the HP box, is 90 wide and half as tall. For a
	/// 60-high box at y=510 that gives a 90x30 tab at y=480.
	/// </summary>
	public void DrawHPMove(Rect rectBox, string sKeyNum)
	{
		AssemblyCSharp.AttackAnimeBase.DrawHPGage("HPMOVE" + sKeyNum, rectBox, this, 4, 15, 40, true);
		Rect rectNameBox = new Rect(rectBox);
		rectNameBox.y -= rectNameBox.height / 2;
		rectNameBox.width = 90;
		rectNameBox.height = rectNameBox.height / 2;
		NGUI2D.DrawBrightFlatOutline("HPMOVE_NAME", rectNameBox, UnitColor, true, 0.8f, -5);

		NGUI2D.DrawUILabel("HPMOVE_NAME_LABEL", rectNameBox, ShortName, 16, Color.white, UIWidget.Pivot.Center, 0.8f, true);
	}
	/// <summary>
	/// For a dead unit, reactivates the object first. Normal units (IsGateKind 0) also have their
	/// double display split with isJustDisp set, so no unit is unloaded from the pair. It then
	/// refills HP and TargetHP, clears the death counter, status changes and bonuses, and runs
	/// TurnStart. When isSetEmptyMas is set, the unit is warped to an empty square beside its
	/// current one.
	/// </summary>
	public void Fukkatsu(bool isSetEmptyMas)
	{
		if(IsDead)
		{
			GameStartScript.SetActiveObject(this.transform, true);
			if(IsGateKind == 0)
			{
				SetDoubleOff(true, false, false);
			}
		}
		PersonData.TargetHP = PersonData.MaxHP;
		PersonData.HP = PersonData.MaxHP;
		PersonData.ResetDeadCnt();
		PersonData.ResetJoutaiHenka();
		SetJoutaiEffect();
		PersonData.ResetBonus();
		TurnStart();

		if(isSetEmptyMas)
		{
			var emptyMas = CommonFunctions.GetArroundEmptyMas(MasData, this, false, false);
			SetMasDirectly(emptyMas, true, false);
		}
	}
	
	/// <summary>
	/// The base unit returns 0. HPMove and UpTargetHP give kinds 1 and 2 their own death handling,
	/// and IsMovableMas treats any kind above 0 as able to stand on any square.
	/// </summary>
	public virtual int IsGateKind
	{
		get
		{
			return 0;
		}
	}
	
	/// <summary>
	/// Called repeatedly. Each call moves HP one point toward TargetHP, bounded by 0 and MaxHP, and
	/// plays a sound; HP 20 with TargetHP 17 takes three calls. Once the two match at 0, each call
	/// lowers DeadCnt and plays that unit kind's death step instead.
	/// </summary>
	public void HPMove()
	{
		if(personData.HP != personData.TargetHP)
		{
			int up;
			if(personData.HP < personData.TargetHP)
			{
				up = 1;
				GameStartScript.GD.AudioSound.PlayAsSE("補給回復");
			}
			else
			{
				up = -1;
				GameStartScript.GD.AudioSound.PlayAsSE("チ");
			}

			var hp = personData.HP;
			CommonFunctions.NumUp(ref hp, up, 0, personData.MaxHP);
			personData.HP = hp;
		}
		else if(personData.HP == 0)
		{
			// Normal units fade by lowering the tint alpha 4.5/255 per call while DeadCnt is above
			// zero; twenty calls remove 90/255. When DeadCnt reaches 0 the object is hidden and
			// alpha is set back to 1, so a later revive starts fully opaque.
			personData.DownDeadCnt();
			if(IsGateKind == 0)
			{
				PersonData.ResetJoutaiHenka();
				SetJoutaiEffect();

				if(personData.DeadCnt == 0)
				{
					GameStartScript.SetActiveObject(this.transform, false);
					Color color = this.renderer.material.GetColor("_TintColor");
					color.a = 1;
					this.renderer.material.SetColor("_TintColor", color);

					if(PersonData.IsMikata == 1)
					{
						GameStartScript.GD.AudioSound.PlayAsSE("jingle_Death");
					}
				}
				else
				{
					Color color = this.renderer.material.GetColor("_TintColor");
					color.a -= 4.5f / 255;
					this.renderer.material.SetColor("_TintColor", color);
				}
			}
			else if(IsGateKind == 1)
			{
				// Kind 1 switches off its scene object and reroutes nearby units once the count
				// ends.
				if(personData.DeadCnt == 0)
				{
					SetGateOff();
				}
			}
			else if(IsGateKind == 2)
			{
				// Kind 2 spawns a hit effect when the count passes 20 and deactivates itself at 0.
				if(personData.DeadCnt == 0)
				{
					this.gameObject.SetActive(false);
				}
				else if(personData.DeadCnt == 20)
				{
					EffectData.SetEffect3D(MasData, "HitEffect03*size=2*life=2.0");
				}
			}		
		}
	}

	/// <summary>
	/// Every live unit with IsMikata2 equal to 1 that is closer than 10 to any of the given squares
	/// gets its movement range recomputed.
	/// </summary>
	protected void ResetMovableMasStage17(List<Mas> masList)
	{
		foreach(var p in GameStartScript.GD.AllPeopleLive())
		{
			if(p.PersonData.IsMikata2 == 1)
			{
				if(masList.Any(mas => (CommonFunctions.GetKyori(mas, p.MasData) < 10)))
				{
					p.ResetMovableMas();
				}
			}
		}
	}
	/// <summary>
	/// Hides the scene object named after this unit, then recomputes ranges around the squares
	/// listed under ShortName + "屋根".
	/// </summary>
	public void SetGateOff()
	{
		GameObject go = GameObject.Find(PersonData.ShortName);
		if(go != null)
		{
			go.SetActive(false);
		}

		var masList = StageScript.MapData.GetMasList(PersonData.ShortName + "屋根");
		ResetMovableMasStage17(masList);
	}
	public void UpTargetHP(int up)
	{
		UpTargetHP(up, true);
	}
	
	/// <summary>
	/// The revive case is decided before TargetHP changes: a positive change on a unit already at
	/// TargetHP 0. The new TargetHP is bounded by 0 and MaxHP.
	/// </summary>
	public void UpTargetHP(int up, bool isPichuunSound)
	{
		var shinenDead = false;
		shinenDead = (up > 0 && personData.TargetHP == 0);

		var targetHP = personData.TargetHP;
		CommonFunctions.NumUp(ref targetHP, up, 0, personData.MaxHP);
		personData.TargetHP = targetHP;

		// A kind 1 unit copies its new value into every gate within distance 1 that differs. It
		// sets both HP and TargetHP, so those gates jump straight to the value without an HPMove
		// animation, and the copy spreads no further than distance 1.
		if(IsGateKind == 1)
		{
			var otherGates = StageScript.MapData.GatePeople().Where(g => CommonFunctions.GetKyori(this, g) <= 1 && g.PersonData.TargetHP != PersonData.TargetHP).ToList();
			otherGates.ForEach(g =>
			{
				g.PersonData.TargetHP = PersonData.TargetHP;
				g.PersonData.HP = PersonData.TargetHP;
			});
		}

		// IsDead checks TargetHP, so death handling runs as soon as the hit is applied, before
		// HPMove has drained the visible HP.
		if(personData.IsDead)
		{
			if(IsGateKind == 0)
			{
				if(isPichuunSound)
				{
					CommonFunctions.PlayAsSE("撃破");
				}

				// A dead child leaves its parent's DoublePeople list, and the parent's pair
				// display is split with dead-state handling; the child's parent links are cleared.
				if(PersonData.IsChild)
				{
					PersonData.ParentPerson.PersonData.DoublePeople.Remove(ShortName);
					PersonData.ParentPerson.SetDoubleOff(true, false, true);
					PersonData.m_sParentPersonName = string.Empty;
					m_exParent = null;
				}
				SetTripleOffByDead();

				//随伴死亡時、周りの味方について、移動計算を要求する。
				if(active)
				{
					StartCoroutine(SetArroundMoveFlg());
				}

				// The search state of the dead unit's own side is reset, then the enemy attack
				// lists and dark lights are cleared so they can be rebuilt.
				if(PersonData.IsMikata2 == 1)
				{
					GameStartScript.GStageScript.SakutekiReset();
				}
				else
				{
					GameStartScript.GStageScript.TekiSakutekiReset();
				}
				GameStartScript.GStageScript.ClearTekiAllAttackList();
				GameStartScript.GStageScript.ClearTekiTargetAttackList();

				DrawMassLight.ClearDarkLights();

				// Redraws the enemy range with only this unit in the update list.
				var updatePeople = new List<PersonScript>();
				updatePeople.Add(this);
				StartCoroutine(GameStartScript.GStageScript.DrawTekiMassRange(updatePeople));

				// Enemies still marked as selected get their highlight tint again after the
				// redraw.
				GameStartScript.GD.AllTekiPeople().Where(p => p.PersonData.TekiSelected).ToList().ForEach(p =>
				{
					p.SetColor();
				});
			}
			else
			{
				// Kinds other than 0 play their own sound and make opposing units near this square
				// recompute their moves.
				if(isPichuunSound)
				{
					CommonFunctions.PlayAsSE("大砲");
				}
				SetArroundMoveFlg2();
			}
		}
		else
		{
			// HP and TargetHP are forced to 0 first so that Fukkatsu sees IsDead and reactivates
			// the object. After the full refill, both are set to the heal amount; healing a dead
			// unit by 5 leaves it at 5 HP on an empty square beside where it fell.
			if(shinenDead)
			{
				//蘇生処理
				PersonData.HP = 0;
				PersonData.TargetHP = 0;
				Fukkatsu(true);
				PersonData.HP = up;
				PersonData.TargetHP = up;
			}
		}
	}
	
	/// <summary>
	/// Only the current square is checked. Every live unit on the other side whose distance to it
	/// is at most that unit's OriginalIdou gets its range recomputed.
	/// </summary>
	public void SetArroundMoveFlg2()
	{
		List<Mas> steppedMasList = new List<Mas>();
		steppedMasList.Add(MasData);

		foreach (PersonScript p in GameStartScript.GD.AllPeopleLive())
		{
			if(p.personData.IsMikata2 != personData.IsMikata2)
			{
				if(steppedMasList.Any(mas => (CommonFunctions.GetKyori(mas, p.MasData) <= p.PersonData.OriginalIdou)))
				{
					p.ResetMovableMas();
				}
			}
		}
	}

	/// <summary>
	/// Same-side version of SetArroundMoveFlg2. It also checks ExMas because a unit that died while
	/// moving has left its start square. All the work happens before the single yield, so starting
	/// the coroutine does it immediately. Any exception ends the scan and only ShortName is logged.
	/// </summary>
	public IEnumerator SetArroundMoveFlg()
	{
		var steppedMasList = new List<Mas>();
		steppedMasList.Add(MasData);
		steppedMasList.Add(ExMas);//移動で死亡した時用。
		try
		{
			foreach (PersonScript p in GameStartScript.GD.AllPeopleLive())
			{
				if((p.personData.IsMikata2 == personData.IsMikata2) && steppedMasList.Any(mas => (CommonFunctions.GetKyori(mas, p.MasData) <= p.PersonData.OriginalIdou)))
				{
					p.ResetMovableMas();
				}
			}
		}
		catch (Exception ex)
		{
			Debug.Log(ShortName);
		}


		yield return null;
	}
    /// <summary>
    /// True when the HP animation has caught up, except at 0, where the death countdown must also
    /// have reached 0. HP = TargetHP = 0 with DeadCnt 3 gives false.
    /// </summary>
    public bool IsTargetHPSame
    {
        get
        {
            return (personData.TargetHP == personData.HP) && ((personData.TargetHP != 0) || (personData.DeadCnt == 0));
        }
    }

    public bool WarpDisappear
    {
    	get
    	{
    		return m_isWarpDisppear;
    	}
    	set
    	{
    		m_isWarpDisppear = value;
    	}
    }

    
    /// <summary>
    /// Does nothing until Init has run, and skips inactive or dead units.
    /// </summary>
    void Update()
    {
        if(m_isInit)
        {
	        if(gameObject.activeInHierarchy && !IsDead)
	        {
				// Computed once per call because both the frame step below and the facing turn use
				// it.
				var isGamenNai = MasData.IsGamenNai();
				if ((m_dwHokouCnt % 10) == 0)
				{
					Vector2 offset = renderer.material.GetTextureOffset("_MainTex");
					Vector2 scale = renderer.material.GetTextureScale("_MainTex");

					// 紫 on the moving texture uses 24/256-wide frames. The first time the frame
					// index passes 4 with the renderer on, the unit hides and is flagged as warped
					// out. If it passes 4 again with the flag already set, the walk texture comes
					// back facing SHOUMEN, the counter restarts and the rest of Update is skipped.
					if((ShortName == "紫") && (renderer.material.GetTexture("_MainTex") == m_pDotMoving))
					{
						int dwHokouCnt = m_dwHokouCnt / 10;
						if(dwHokouCnt > 4 && renderer.enabled)
						{
							if(!m_isWarpDisppear)
							{
								m_isWarpDisppear = true;
								DrawOnOff(false);
							}
							else
							{
								SetNormalHokouDot();
								SetMuki(E_Muki.SHOUMEN, false);
								m_isWarpDisppear = false;
								m_dwHokouCnt = 0;
								return;
							}
						}

						if(scale.x != 24 * 1.0f / 256)
						{
							scale.x = 24 * 1.0f / 256;
							renderer.material.SetTextureScale("_MainTex", scale);
						}

						SetDotTextureOffsetX(offset, dwHokouCnt);
					}
					else if(isGamenNai)
					{
						// The counter wraps at 40, so the walk cycles through four 48/256-wide
						// frames. A count of 30 gives frame 3 and an x offset of 144/256.
						if(m_dwHokouCnt == 40)
						{
							m_dwHokouCnt = 0;
						}
						int dwHokouCnt = (m_dwHokouCnt / 10) % 4;
						if(scale.x != 48 * 1.0f / 256)
						{
							scale.x = 48 * 1.0f / 256;
							renderer.material.SetTextureScale("_MainTex", scale);
						}

						SetDotTextureOffsetX(offset, dwHokouCnt);

						// Hidden enemies that have 潜伏 or 無意識 recheck their visibility on every
						// animation step, but only outside the search map and in the normal stage
						// state.
						if(!GameStartScript.GStageScript.IsSakutekiMap && (PersonData.IsMikata2 != 1) && (StageScript.ENormalState == E_NormalState.E_NORMAL))
						{
							if(HasSkill("潜伏") || HasSkill("無意識"))
							{
								SetSenpukuCansee();
							}
						}
					}
				}

				if(isGamenNai)
				{
					//4回に1回方向転換
					if(((m_dwHokouCnt % 4) == 0) && !PersonData.IsActionEnd && (this.ShortName == "雛"))
					{
						SetNextMuki();
					}
				}

				//移動計算
				if(!m_isMoveCalcEnd)
				{
					// Set right after starting so the next Update does not start a second flood;
					// ResetMovableMas clears it to request a new one.
					StartCoroutine(SetMoveCalc());
					m_isMoveCalcEnd = true;
				}

        		m_dwHokouCnt += 1;
			}
		}
    }

	public void ResetDone()
	{
		m_isDoneYusoutai = false;
		m_isDoneItemKoukan = false;
		m_isDoneHitoKoukan = false;
	}

	/// <summary>
	/// The x offset selects a 48-pixel column on a 256-wide sheet; frame 2 gives 96/256 = 0.375. A
	/// paired unit draws through its Double children, so the offset goes to Double1 and Double2,
	/// and also Double3 when there are two doubles.
	/// </summary>
	protected void SetDotTextureOffsetX(Vector2 offset, int dwHokouCnt)
	{
		offset.x = (48 * dwHokouCnt) * 1.0f / 256;
		if(PersonData.DoublePeople.Count == 0)
		{
			renderer.material.SetTextureOffset("_MainTex", offset);
		}
		else
		{
			transform1.renderer.material.SetTextureOffset("_MainTex", offset);
			transform2.renderer.material.SetTextureOffset("_MainTex", offset);
			if(PersonData.DoublePeople.Count == 2)
			{
				transform3.renderer.material.SetTextureOffset("_MainTex", offset);
			}
		}
	}

	/// <summary>
	/// Only units with IsMikata 0 are tinted here. Selected ones get a fixed red of (0.75, 0.25,
	/// 0.25); the rest get their status colour.
	/// </summary>
	public void SetColor()
	{
		if(personData.IsMikata == 0)
		{
			if(PersonData.TekiSelected)
			{
				SetDotColor(new Color(192 * 1.0f / 256, 64 * 1.0f / 256, 64 * 1.0f / 256, 1));
			}
			else
			{
				SetDotColor(PersonData.UnitJoutaiColor);
			}
		}
	}
	/// <summary>
	/// Steps the facing value by one within the range 1 to 4 and reapplies the texture row to this
	/// renderer only.
	/// </summary>
	protected void SetNextMuki()
	{
		int dwMuki = (int)(PersonData.m_eMuki);
		CommonFunctions.NumUp(ref dwMuki, 1, 1, 4, true);
		PersonData.m_eMuki = (E_Muki)dwMuki;
		SetMuki(renderer);
	}

	/// <summary>
	/// Halves every channel of the status colour, alpha included, then sets alpha to 0.8; white
	/// (1,1,1,1) becomes (0.5,0.5,0.5,0.8).
	/// </summary>
	Color TaikiColor
	{
		get
		{
			Color taiki = PersonData.UnitJoutaiColor * 0.5f;
			taiki.a = 0.8f;
			return taiki;
		}
	}

	/// <summary>
	/// Adopts a loaded Person and links it back to this component. The replaced Person is kept as
	/// old so the migration below can copy values from it.
	/// </summary>
	public void LoadData(Person p)
	{
		Person old = personData;
		personData = p;
		PersonData.MyPersonScript = this;
		p.ReplaceHyouketsu();
		old.ReplaceHyouketsu();

		// The version check compares text, not numbers, and an empty version also counts as old.
		// IsCheckBuki is set to 1 inside, so each Person is migrated only once.
		if(string.IsNullOrEmpty(GameStartScript.GD.setting1.StartGameVersion) || string.Compare(GameStartScript.GD.setting1.StartGameVersion, "1.3a") <= 0)
		{
			//0.9から1.3bに上げるときの対応。
			if(PersonData.IsCheckBuki == 0)
			{
				//21になったタイミングと他。
				if((PersonData.Level >= 21) || string.IsNullOrEmpty(GameStartScript.GD.setting1.StartGameVersion))
				{
					PersonData.IsCheckBuki = 1;
					PersonData.CCTsuibiLevel = old.CCTsuibiLevel;
					PersonData.CCOogataLevel = old.CCOogataLevel;
					PersonData.CCTueLevel = old.CCTueLevel;
					PersonData.CCKousokuLevel = old.CCKousokuLevel;
					PersonData.CCMahouLevel = old.CCMahouLevel;

					// Potential skills from the old data are added only if they are neither
					// learned nor already potential, so running this again adds no duplicates.
					PersonData.SkillPotentialList.AddRange(old.SkillPotentialList.Where(s => !PersonData.SkillList.Contains(s) && !PersonData.SkillPotentialList.Contains(s)).ToList());

					// At level 21 or above, the CC weapon levels are applied and every potential
					// skill not yet learned is learned.
					if(PersonData.Level >= 21)
					{
						PersonData.SetCCBukiLevel();
						PersonData.SkillList.AddRange(PersonData.SkillPotentialList.Where(s => !PersonData.SkillList.Contains(s)).ToList());
					}
				}
			}
		}


		// Places the object on the loaded square with the same height rule SetMasDirectly uses,
		// and clears any path left over from before the load.
		Vector3 position = transform.position;
		CommonFunctions.SetPositon(ref position, p.MasData);
		position.y = p.MasData.MasHeight + difHeightDot(p.MasData);
		m_tTargetVector3 = position;
        transform.position = position;
		PersonData.MasData = MasData;
		m_targetMas = MasData;

		if(m_rootToTarget != null)
		{
			m_rootToTarget.Clear();
		}
		SetImages();
		// Units that have already acted, and children, get the waiting tint.
		if(PersonData.IsActionEnd || PersonData.IsChild)
		{
			SetDotColor(TaikiColor);
		}
		// Dead units also get alpha 0 so they stay invisible if shown again. Units not selected
		// for the stage are hidden without touching alpha.
		if(PersonData.IsDead || !PersonData.StageSelectedAll)
		{
			if(PersonData.IsDead)
			{
				Color color = this.renderer.material.GetColor("_TintColor");
				color.a = 0;
				this.renderer.material.SetColor("_TintColor", color);
			}
			GameStartScript.SetActiveObject(this.transform, false);
		}
	}

	/// <summary>
	/// Turns the facing index by quarter turns to match the camera angle. A mostly horizontal view
	/// adds 2 when cos is positive and nothing when it is negative; a mostly vertical one adds 1
	/// when sin is positive and 3 otherwise, and the result is reduced by 4 once. For example,
	/// facing 3 with cos 1 and sin 0 becomes 1.
	/// </summary>
	E_Muki GetMukiWithCamera(E_Muki muki, double cos, double sin)
	{
		int dwMuki = (int)muki;

		var tan = sin / cos;
		if(Math.Abs(tan) < 1)
		{
			if(cos > 0)
			{
				dwMuki += 2;
			}
		}
		else
		{
			if(sin > 0)
			{
				dwMuki += 1;
			}
			else
			{
				dwMuki += 3;
			}
		}

		if(dwMuki >= 4)
		{
			dwMuki -= 4;
		}

		return (E_Muki)dwMuki;
	}

	/// <summary>
	/// Shortest reach among equipable items that are neither E_FUDA nor E_OTHER, or 99 when there
	/// are none. MaxAttackShatei returns -1 in the same case, so the range test in SetAttackCalc
	/// then accepts no square.
	/// </summary>
	public int MinAttackShatei
	{
		get
		{
			if(personData.ItemList.Any(i => (i.ItemKind != E_ItemKind.E_FUDA && i.ItemKind != E_ItemKind.E_OTHER) && IsEquipable(i)))
			{
				return personData.ItemList.Where(i => (i.ItemKind != E_ItemKind.E_FUDA && i.ItemKind != E_ItemKind.E_OTHER) && IsEquipable(i)).Min(i => i.MinKyori);
			}
			return 99;
		}
	}
	public int MaxAttackShatei
	{
		get
		{
			if(personData.ItemList.Any(i => (i.ItemKind != E_ItemKind.E_FUDA && i.ItemKind != E_ItemKind.E_OTHER) && IsEquipable(i)))
			{
				return personData.ItemList.Where(i => (i.ItemKind != E_ItemKind.E_FUDA && i.ItemKind != E_ItemKind.E_OTHER) && IsEquipable(i)).Max(i => i.MaxKyori(this));
			}
			return -1;
		}
	}

	/// <summary>
	/// Clearing both flags makes the next Update start a fresh SetMoveCalc. The unit adds itself to
	/// m_vtUpdateTeki once, so the enemy range redraw includes it.
	/// </summary>
	public void ResetMovableMas()
	{
		m_isMoveCalcEnd = false;
		m_isMoveCalcEndDone = false;
		m_vtMovableMas = new List<Mas>();
		
		if(m_vtUpdateTeki == null)
		{
			m_vtUpdateTeki = new List<PersonScript>();
		}
		
		if(!m_vtUpdateTeki.Contains(this))
		{
			m_vtUpdateTeki.Add(this);
		}
	}

	/// <summary>
	/// The material is written only when the colour changes. A parent also tints Double1, and a
	/// child tints Double2 or Double3 of its parent by its index in the parent's DoublePeople. The
	/// status effects are refreshed even when the colour stays the same.
	/// </summary>
	public void SetDotColor(Color color)
	{
		if(renderer.material.GetColor("_TintColor") != color)
		{
			renderer.material.SetColor("_TintColor", color);

			Transform trans = null;
			if(!PersonData.IsChild && (PersonData.DoublePeople.Count > 0))
			{
				trans = transform1;
			}
			else if(PersonData.IsChild)
			{
				var index = PersonData.ParentPerson.PersonData.DoublePeople.IndexOf(ShortName);
				switch(index)
				{
					case 0:
						trans = transform2;
						break;
					case 1:
						trans = transform3;
						break;
				}
			}

			if(trans != null)
			{
				trans.renderer.material.SetColor("_TintColor", color);
			}
		}
		SetJoutaiEffect();
	}

	/// <summary>
	/// The five effect objects are created on first use and parented to this unit. After that, each
	/// is switched on or off only when its active state differs from the matching status flag.
	/// </summary>
	protected void SetJoutaiEffect()
	{
		if(PoisonEffect == null)
		{
			PoisonEffect = EffectPrefab.MakeEffect3D("Warp FX Prefab", MasData, 1.5f, Vector3.zero, -1, 0.25f, true, Color.green);
			PoisonEffect.transform.parent = this.transform;
			PoisonEffect.transform.localPosition = new Vector3(0, 0.25f, 0);
		}
		if(IceEffect == null)
		{
			IceEffect = EffectPrefab.MakeEffect3D("iceBlockBaseMap", MasData, 2f, Vector3.zero, -1, 1, true, new Color(1, 1, 1, 0.25f));
			IceEffect.transform.parent = this.transform;
			IceEffect.transform.localPosition = new Vector3(0, 1, 0);
		}
		if(KonranEffect == null)
		{
			KonranEffect = EffectPrefab.MakeEffect3D("ConfusionBombEffect", MasData, 3f, Vector3.zero, -1, 0, true, new Color(1, 1, 1, 0.5f));
			KonranEffect.transform.parent = this.transform;
			KonranEffect.transform.localPosition = new Vector3(0, 0, 0);
		}
		if(KizetsuEffect == null)
		{
			KizetsuEffect = EffectPrefab.MakeEffect3D("CFX_MagicPoof", MasData, 5f, Vector3.zero, -1, 0, true, new Color(1, 1, 1, 0.5f));
			KizetsuEffect.transform.parent = this.transform;
			KizetsuEffect.transform.localPosition = new Vector3(0, 0, 0);
		}
		if(SleepEffect == null)
		{
			SleepEffect = EffectPrefab.MakeEffect3D("ConfusionBombEffect", MasData, 3f, Vector3.zero, -1, 0, true, new Color(1, 1, 1, 0.5f));
			SleepEffect.transform.parent = this.transform;
			SleepEffect.transform.localPosition = new Vector3(0, 0, 0);
		}
		
		if(IceEffect.activeSelf != PersonData.IsIce)
		{
			IceEffect.SetActive(PersonData.IsIce);
		}
		if(KonranEffect.activeSelf != PersonData.IsKonran)
		{
			KonranEffect.SetActive(PersonData.IsKonran);
		}
		if(PoisonEffect.activeSelf != PersonData.IsPoison)
		{
			PoisonEffect.SetActive(PersonData.IsPoison);
		}
		if(KizetsuEffect.activeSelf != PersonData.IsKizetsu)
		{
			KizetsuEffect.SetActive(PersonData.IsKizetsu);
		}
		if(SleepEffect.activeSelf != PersonData.IsSleep)
		{
			SleepEffect.SetActive(PersonData.IsSleep);
		}
	}
	/// <summary>
	/// A child takes its parent's ExMas, so that cancelling the pair's move returns both units to
	/// the same square.
	/// </summary>
	public void SetExMasForChild()
	{
		if(personData.IsChild)
		{
			ExMas = PersonData.ParentPerson.ExMas;
			m_exParent = PersonData.ParentPerson;
		}
		else
		{
			m_exParent = null;
		}
	}

	/// <summary>
	/// While ActionEndTurnNum is above zero it is counted down and the unit stays marked as done;
	/// with a value of 2, IsActionEnd is first cleared at the third TurnStart.
	/// </summary>
	public void TurnStart()
	{
		ResetDone();
		
		if(PersonData.ActionEndTurnNum > 0)
		{
			PersonData.SetActionEndTurnNum(PersonData.ActionEndTurnNum - 1);
		}
		else
		{
			personData.IsActionEnd = false;
		}
		if(!personData.IsChild)
		{
			SetDotColor(PersonData.UnitJoutaiColor);
		}
		SetMuki(E_Muki.SHOUMEN, false);
	}

	/// <summary>
	/// Clears the path and recomputes reach at once with SetMoveCalc2 when the object is active.
	/// Because ResetMovableMas also cleared the flags, Update will run the full coroutine as well,
	/// and the draw flag is reset so the new range is shown.
	/// </summary>
	public void ReAction()
	{
		m_rootToTarget = new List<Mas>();
		ResetMovableMas();
		SetMuki(E_Muki.SHOUMEN, false);
		DrawMassLight.ClearAllLights();
		if(gameObject.activeInHierarchy)
		{
			SetMoveCalc2();
		}
		SetDrawLightReset(false);
	}

	/// <summary>
	/// Only normal units (IsGateKind 0) can wait. After a kemono reaction, OriginalIdou is set back
	/// from TmpIdou before the reaction flags are cleared.
	/// </summary>
	public void Taiki()
	{
		if(IsGateKind == 0)
		{
			if(IsKemonoReAction)
			{
				PersonData.OriginalIdou = PersonData.TmpIdou;
			}
			RestIdou = 0;
			IsKemonoReAction = false;
			PersonData.IsShippuReAction = false;

			m_rootToTarget = new List<Mas>();
			ResetMovableMas();
			SetMuki(E_Muki.SHOUMEN, false);
			PersonData.IsActionEnd = true;
			SetDotColor(TaikiColor);
			// Double1 shows this unit's material in a pair, so it gets the same reference and
			// shows the new waiting tint.
			transform1.renderer.material = transform.renderer.material;
			
			DrawMassLight.ClearAllLights();
			if(PersonData.IsMikata2 == 1)
			{
				GameStartScript.GStageScript.SakutekiReset();
			}
			else
			{
				GameStartScript.GStageScript.TekiSakutekiReset();
			}

			if(gameObject.activeInHierarchy)
			{
				StartCoroutine(SetArroundMoveFlg());
			}
			
			// Finds opposing units within this unit's SakutekiRangeTotal that may need their
			// ranges rebuilt. Off the search map these are ones with 潜伏 or 無意識 whose square is in
			// the MovableMas of some unit of the other side within that unit's Idou of this one.
			// On the search map these are ones the stage cannot currently see.
			var peopleMovableForMe = new List<PersonScript>();
			if(!GameStartScript.GStageScript.IsSakutekiMap)
			{
				peopleMovableForMe = GameStartScript.GD.AllPeopleLive().Where(p => (p.PersonData.IsMikata2 != PersonData.IsMikata2) && (CommonFunctions.GetKyori(MasData, p.MasData) <= PersonData.SakutekiRangeTotal) && (p.PersonData.HasSkill("潜伏") || p.PersonData.HasSkill("無意識")) && GameStartScript.GD.AllPeopleLive().Any(p2 => (p2.PersonData.IsMikata2 != p.PersonData.IsMikata2) && !(CommonFunctions.GetKyori(p2, this) > p2.PersonData.Idou) && p2.MovableMas.Contains(p.MasData))).ToList();
			}
			else
			{
				peopleMovableForMe = GameStartScript.GD.AllPeopleLive().Where(p => (p.PersonData.IsMikata2 != PersonData.IsMikata2) && (CommonFunctions.GetKyori(MasData, p.MasData) <= PersonData.SakutekiRangeTotal) && !GameStartScript.GStageScript.IsCanSee(p)).ToList();
			}
			peopleMovableForMe.ForEach(p =>
			{
				if(p.gameObject.activeInHierarchy)
				{
					StartCoroutine(p.SetArroundMoveFlg());
				}
			});

			// Every double waits too. ExMas is updated last so that a later cancel or replacement
			// starts from the square where the unit waited.
			if(personData.DoublePeopleList.Count > 0)
			{
				personData.DoublePeopleList.ForEach(p =>
				{
					p.Taiki();
				});
			}
			//タイキ終わったらExMASを更新しておく。Replaceとかで困るので。
			ExMas = MasData;
		}
	}

	/// <summary>
	/// With isCameraCheck, the facing is first turned to match the camera. It is then applied to
	/// this renderer, passed on to every double, and applied to every child transform's renderer,
	/// including the Double children.
	/// </summary>
	public void SetMuki(E_Muki muki, bool isCameraCheck)
	{
		PersonData.m_eMuki = muki;
		if(isCameraCheck)
		{
			var cos = GameStartScript.GCameraScript.CosCamera;
			var sin = GameStartScript.GCameraScript.SinCamera;

			muki = GetMukiWithCamera(muki, cos, sin);
			personData.m_eMuki = muki;
		}
		SetMuki(renderer);
		if(personData.DoublePeople.Count > 0)
		{
			personData.DoublePeopleList.ForEach(p =>
			{
				if(this != p)
				{
					p.SetMuki(muki, isCameraCheck);
				}
			});
		}

		for(int dwIndex = 0; dwIndex < this.transform.childCount; dwIndex++)
		{
			SetMuki(this.transform.GetChild(dwIndex).renderer);
		}
	}

	/// <summary>
	/// Chooses the texture row by facing: SHITA 208/256, UE 64/256, MIGI 112/256, HIDARI 160/256,
	/// SHOUMEN 16/256. Any other value keeps the current row. 紫 is switched back to the walk
	/// texture first, so a turn also ends the moving texture.
	/// </summary>
	protected void SetMuki(Renderer pRenderer)
	{
		if(pRenderer != null)
		{
			if(ShortName == "紫")
			{
				SetNormalHokouDot();
			}
			Vector2 offset = pRenderer.material.GetTextureOffset("_MainTex");
			float pos = offset.y;
			switch(personData.m_eMuki)
			{
				case E_Muki.SHITA:
					pos = 208f / 256;
					break;
				case E_Muki.UE:
					pos = 64f / 256;
					break;
				case E_Muki.MIGI:
					pos = 112f / 256;
					break;
				case E_Muki.HIDARI:
					pos = 160f / 256;
					break;
				case E_Muki.SHOUMEN:
					pos = 16f / 256;
					break;
			}
		
			offset.y = pos;
			pRenderer.material.SetTextureOffset("_MainTex", offset); // 0.0～1.0の範囲で変更する。画像全体は(0, 0)。	
		}
	}
	
	public Mas TargetMasData
	{
		get
		{
			return m_targetMas;
		}
	}

	/// <summary>
	/// A square passes if it is feasible and either its GetMoveCost is within the unit's Idou value
	/// (TmpIdou during a kemono reaction, OriginalIdou otherwise) or it is the unit's own square.
	/// Any unit with IsGateKind above 0 passes every square.
	/// </summary>
	public bool IsMovableMas(Mas mas, bool canTaiki = true)
	{
		if(IsKemonoReAction)
		{
			return ((mas.IsFeasible && (((Chikei.GetMoveCost(mas, this, canTaiki) <= personData.TmpIdou) || (MasData == mas))))) || (IsGateKind > 0);
		}
		else
		{
			return ((mas.IsFeasible && (((Chikei.GetMoveCost(mas, this, canTaiki) <= personData.OriginalIdou) || (MasData == mas))))) || (IsGateKind > 0);
		}
	}

	public void SetStealth(bool isTrue)
	{
		personData.SetStealth(isTrue);
	}
	public bool Stealth
	{
		get
		{
			return personData.Stealth;
		}
	}
	/// <summary>
	/// Enters a neighbour when it is feasible and empty, holds a unit of the same side, or this
	/// unit has one of the listed pass-through skills. Its cost must fit the remaining budget:
	/// budget 5 and cost 2 store the square with 3 left.
	/// </summary>
	protected void AddMovableMas(Mas nextMas, Mas currentMas, E_Muki eMuki, int dwMoveCnt)
	{
		if(nextMas.IsFeasible)
		{
			var parentPerson = GameStartScript.GD.GetParentPersonData(nextMas, true, true, true);
			if(HasSkill(new List<string>{"スキマ移動", "すり抜け", "無意識"}, true) || (parentPerson == null) || (parentPerson.personData.IsMikata2 == personData.IsMikata2))
			{
				if(Chikei.GetMoveCost(nextMas, this, false) <= dwMoveCnt)
				{
					dwMoveCnt -= Chikei.GetMoveCost(nextMas, this, false);
					// The lookup uses a newly built Mas, so finding an existing entry depends on
					// how Mas defines equality.
					var index = m_vtMovableMas.IndexOf(nextMas);
					if(index == -1)
					{
						m_vtMovableMas.Add(new Mas(nextMas.m_x, nextMas.m_y, dwMoveCnt, eMuki, currentMas));
					}
					else
					{
						// A square reached again with more budget left is replaced with the better
						// entry, and it is expanded again at once, so squares past it can also
						// improve.
						var mas = m_vtMovableMas[index];
						if(mas.m_dwMoveRestCost < dwMoveCnt)
						{
							var betterMas = new Mas(nextMas.m_x, nextMas.m_y, dwMoveCnt, eMuki, currentMas);
							m_vtMovableMas[index] = betterMas;
							AddMovableMas(betterMas, dwMoveCnt);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Falls back to 100 when nothing in ItemBukiList is equipable, and MaxShatei falls back to -1,
	/// so no distance satisfies both.
	/// </summary>
	public int MinShatei
	{
		get
		{
			if(personData.ItemBukiList.Any(i => IsEquipable(i)))
			{
				return personData.ItemBukiList.Where(i => IsEquipable(i)).Min(it => it.MinKyori);
			}
			return 100;
	}
	}

	public int MaxShatei
	{
		get
		{
			if(personData.ItemBukiList.Any(i => IsEquipable(i)))
			{
				return personData.ItemBukiList.Where(i => IsEquipable(i)).Max(it => it.MaxKyori(this));
			}
			return -1;
		}
	}

	/// <summary>
	/// A negative minimum reach is raised to 0.
	/// </summary>
	public int MinChiryouShatei
	{
		get
		{
			if(personData.ItemChiryouList.Any(i => IsEquipable(i)))
			{
				var min = personData.ItemChiryouList.Where(i => IsEquipable(i)).Min(it => it.MinKyori);
				if(min < 0)
				{
					return 0;
				}
				return min;
			}
			return 100;
		}
	}

	public int MaxChiryouShatei
	{
		get
		{
			if(personData.ItemChiryouList.Any(i => IsEquipable(i)))
			{
				return personData.ItemChiryouList.Where(i => IsEquipable(i)).Max(it => it.MaxKyori(this));
			}
			return -1;
		}
	}

	/// <summary>
	/// For each list with items, scans a square of side 2 × (Idou + maximum reach) + 1 around the
	/// unit; Idou 5 and reach 2 give 15 × 15 = 225 candidates. A candidate is kept if it is
	/// feasible, within Idou + reach of the unit, and between the minimum and maximum reach of some
	/// reachable square.
	/// </summary>
	protected IEnumerator SetAttackCalc()
	{
		var cnt = 0;
		if(personData.ItemBukiList.Count > 0)
		{
			// Works on a snapshot so that a flood started elsewhere during a yield cannot change
			// the list while it is being scanned.
			var CopyMas = m_vtMovableMas.ToList();
			int maxShatei = MaxAttackShatei;
			int minShatei = MinAttackShatei;
			int dwAttackKyori = PersonData.Idou + maxShatei;
			Mas targetMas;
			for(int cntX = -dwAttackKyori; cntX <= dwAttackKyori; cntX++)
			{
				for(int cntY = -dwAttackKyori; cntY <= dwAttackKyori; cntY++)
				{
					targetMas = new Mas(MasData.m_x + cntX, MasData.m_y + cntY);

					if(targetMas.IsFeasible)
					{
						var dwAttackTargetKyori = CommonFunctions.GetKyori(MasData, targetMas);
						if((dwAttackTargetKyori <= dwAttackKyori) && CopyMas.Any(m =>
						{
							var dwHokanKyori = CommonFunctions.GetKyori(m, targetMas);
							return ((dwHokanKyori <= maxShatei) && (dwHokanKyori >= minShatei));
						}))
						{
							m_vtAttackbleMas.Add(targetMas);
							// The counter is read before it is incremented, so the coroutine
							// yields after every fifth square it adds.
							if((cnt++) == 4)
							{
								cnt = 0;
								yield return 0;
							}
						}
					}
				}
			}
			yield return 0;
		}

		if(personData.ItemChiryouList.Count > 0)
		{
			var CopyMas = m_vtMovableMas.ToList();
			int maxShatei = MaxChiryouShatei;
			int minShatei = MinChiryouShatei;
			int dwAttackKyori = PersonData.Idou + maxShatei;
			Mas targetMas;
			for(int cntX = -dwAttackKyori; cntX <= dwAttackKyori; cntX++)
			{
				for(int cntY = -dwAttackKyori; cntY <= dwAttackKyori; cntY++)
				{
					targetMas = new Mas(MasData.m_x + cntX, MasData.m_y + cntY);

					if(targetMas.IsFeasible)
					{
						var dwAttackTargetKyori = CommonFunctions.GetKyori(MasData, targetMas);
						if((dwAttackTargetKyori <= dwAttackKyori) && CopyMas.Any(m =>
						{
							var dwHokanKyori = CommonFunctions.GetKyori(m, targetMas);
							return ((dwHokanKyori <= maxShatei) && (dwHokanKyori >= minShatei));
						}))
						{
							m_vtChiryouMas.Add(targetMas);
							if((cnt++) == 4)
							{
								cnt = 0;
								yield return 0;
							}
						}
					}
				}
			}
			yield return 0;
		}

		// Marks the unit as done. When this is an active enemy and every enemy is done, the stage
		// lists are cleared and the enemy ranges are redrawn once for all the units that asked to
		// be updated, or with null when there are none.
		m_isMoveCalcEndDone = true;
		if((personData.IsMikata == 0) && this.gameObject.activeSelf)
		{
			if(GameStartScript.GD.AllTekiPeople().All(p => p.m_isMoveCalcEndDone))
			{
				GameStartScript.GStageScript.ClearTekiAllAttackList();
				GameStartScript.GStageScript.ClearTekiTargetAttackList();

				var vtUpdateTeki = new List<PersonScript>();
				if(m_vtUpdateTeki != null && m_vtUpdateTeki.Count > 0)
				{
					vtUpdateTeki.AddRange(m_vtUpdateTeki);
				}
				else
				{
					vtUpdateTeki = null;
				}
				StartCoroutine(GameStartScript.GStageScript.DrawTekiMassRange(vtUpdateTeki));
				m_vtUpdateTeki = null;
			}
		}
		yield return 0;
	}
	
	/// <summary>
	/// A breadth-first flood that yields after each square it takes from the queue, so a range of N
	/// squares takes at least N frames before SetAttackCalc runs. The first entry has the full
	/// Idou, facing SHITA and no parent.
	/// </summary>
	public IEnumerator SetMoveCalc()
	{
		int dwMoveCnt = personData.Idou;

		//20話は動かない仕様
		if(ShortName == "紫" && GameStartScript.GStageScript.GetStageData().m_dwStage == "20")
		{
			dwMoveCnt = 0;
		}
		m_vtMovableMas = new List<Mas>();
		//移動可能場所の初期化
		m_vtAttackbleMas = new List<Mas>();
		m_vtChiryouMas = new List<Mas>();
		m_vtMovableMas.Add(new Mas(PersonData.MasData.m_x, PersonData.MasData.m_y, dwMoveCnt, E_Muki.SHITA, null));
		int dwHead = 0;
		while(dwHead < m_vtMovableMas.Count)
		{
			var currentMas = m_vtMovableMas[dwHead++];
			dwMoveCnt = currentMas.m_dwMoveRestCost;
			AddMovableMas(currentMas, dwMoveCnt);
			yield return 0;
		}

		yield return StartCoroutine(SetAttackCalc());
		yield return 0;
	}

	/// <summary>
	/// The order in which neighbours are tried depends on the 縦移動 AI: UE, SHITA, MIGI, HIDARI
	/// versus HIDARI, MIGI, SHITA, UE. The first entry to reach a square sets its MasBefore, so
	/// this order chooses between paths that leave equal budget.
	/// </summary>
	void AddMovableMas(Mas currentMas, int dwMoveCnt)
	{
		if(HasAttackAI(E_CPU_AI_MOVE.E_AI_MOVE_縦移動))
		{
			AddMovableMas(new Mas(currentMas.m_x, currentMas.m_y + 1), currentMas, E_Muki.UE, dwMoveCnt);
			AddMovableMas(new Mas(currentMas.m_x, currentMas.m_y - 1), currentMas, E_Muki.SHITA, dwMoveCnt);
			AddMovableMas(new Mas(currentMas.m_x + 1, currentMas.m_y), currentMas, E_Muki.MIGI, dwMoveCnt);
			AddMovableMas(new Mas(currentMas.m_x - 1, currentMas.m_y), currentMas, E_Muki.HIDARI, dwMoveCnt);
		}
		else
		{
			AddMovableMas(new Mas(currentMas.m_x - 1, currentMas.m_y), currentMas, E_Muki.HIDARI, dwMoveCnt);
			AddMovableMas(new Mas(currentMas.m_x + 1, currentMas.m_y), currentMas, E_Muki.MIGI, dwMoveCnt);
			AddMovableMas(new Mas(currentMas.m_x, currentMas.m_y - 1), currentMas, E_Muki.SHITA, dwMoveCnt);
			AddMovableMas(new Mas(currentMas.m_x, currentMas.m_y + 1), currentMas, E_Muki.UE, dwMoveCnt);
		}
	}

	/// <summary>
	/// Runs the same flood in one call, without yielding. The attack and heal lists are emptied but
	/// not refilled, and the done flag is not set.
	/// </summary>
	public void SetMoveCalc2()
	{
		int dwMoveCnt = personData.Idou;
		//移動可能場所の初期化
		m_vtMovableMas = new List<Mas>();
		m_vtAttackbleMas = new List<Mas>();
		m_vtChiryouMas = new List<Mas>();
		m_vtMovableMas.Add(new Mas(MasData.m_x, MasData.m_y, dwMoveCnt, E_Muki.SHITA, null));
		int dwHead = 0;
		while(dwHead < m_vtMovableMas.Count)
		{
			Mas currentMas = m_vtMovableMas[dwHead++];
			dwMoveCnt = currentMas.m_dwMoveRestCost;
			AddMovableMas(currentMas, dwMoveCnt);
		}
	}
	public void SetDrawLightReset(bool isTrue)
	{
		m_isDrawCalcEnd = isTrue;
	}

	/// <summary>
	/// DrawMovableMass sets this, and StopDrawLight clears it. Each projector call checks it first.
	/// </summary>
	bool isDrawLight = false;
	public void StopDrawLight()
	{
		isDrawLight = false;
	}


	/// <summary>
	/// True when no unit stands on the square, or only this unit does.
	/// </summary>
	public bool IsMasNonePeople(Mas m)
	{
		var p = GameStartScript.GD.GetParentPersonData(m, false, false, true);
		return (p == null || p == this);
	}
	/// <summary>
	/// Draws only after SetAttackCalc is done, and only once per calculation. Blue goes to
	/// reachable squares that pass IsMovableMas, red to attack squares not already blue, and yellow
	/// to heal squares that are neither. Red and yellow are skipped during a kemono reaction.
	/// </summary>
	public IEnumerator DrawMovableMass(float alpha)
	{
		isDrawLight = true;
		if(!m_isDrawCalcEnd && m_isMoveCalcEndDone)
		{
			//移動可能場所の表示
			var masList = m_vtMovableMas.Where(m => IsMovableMas(m, true)).ToList();
			foreach(var m in masList)
			{
				if(isDrawLight)
				{
					DrawMassLight.DrawBlueLightProjector(m.m_x, m.m_y, false, alpha);
				}
			}
			if(!IsKemonoReAction)
			{
				//攻撃可能場所の表示
				var vtAttackMasList = m_vtAttackbleMas.Where(m => !IsMovableMas(m, true) || !m_vtMovableMas.Contains(m)).ToList();
				foreach(var m in vtAttackMasList)
				{
					if(isDrawLight)
					{
						DrawMassLight.DrawRedLightProjector(m.m_x, m.m_y, false, alpha);
					}
				}

				//回復可能場所の表示
				var vtChiryouMasList = m_vtChiryouMas.Where(m => (!IsMovableMas(m, true) || !m_vtMovableMas.Contains(m)) && !m_vtAttackbleMas.Contains(m)).ToList();
				foreach(var m in vtChiryouMasList)
				{
					if(isDrawLight)
					{
						DrawMassLight.DrawYellowLightProjector(m.m_x, m.m_y, false, alpha);
					}
				}
			}
			m_isDrawCalcEnd = true;
		}
		yield return 0;
	}
	/// <summary>
	/// Links the candidate to its parent and queues it when it passes the single-square test and is
	/// not queued yet. It returns true only when the candidate is the target, which lets the caller
	/// stop the search.
	/// </summary>
	protected bool IsAddToTarget(List<Mas> vtMasRoot, Mas parentMas, Mas mas, Mas targetMas)
	{
		if(IsMovableMas(mas, false) && !vtMasRoot.Contains(mas))
		{
			mas.MasBefore = parentMas;
			vtMasRoot.Add(mas);
			return (mas == targetMas);
		}
		return false;
	}
	/// <summary>
	/// A breadth-first search from TargetMasData that checks each square on its own, with no
	/// running budget, and stops as soon as the target is queued. Going from (0,0) to (2,0) without
	/// 縦移動 queues (1,0) first, finds (2,0) from it, and returns [(1,0), (2,0)]. The start square is
	/// not included, and the result is null when the target is never reached.
	/// </summary>
	public List<Mas> GetRootToTargetForCpu(Mas targetMas)
	{
		var vtMasRoot = new List<Mas>();
		var dwListCnt = 0;

		vtMasRoot.Add(TargetMasData);
		while(vtMasRoot.Count > dwListCnt)
		{
			var m = vtMasRoot[dwListCnt++];

			if(HasAttackAI(E_CPU_AI_MOVE.E_AI_MOVE_縦移動))
			{
				var mas1 = new Mas(m.m_x, m.m_y - 1);
				if(IsAddToTarget(vtMasRoot, m, mas1, targetMas))
				{
					break;
				}
				var mas2 = new Mas(m.m_x, m.m_y + 1);
				if(IsAddToTarget(vtMasRoot, m, mas2, targetMas))
				{
					break;
				}
				var mas3 = new Mas(m.m_x + 1, m.m_y);
				if(IsAddToTarget(vtMasRoot, m, mas3, targetMas))
				{
					break;
				}
				var mas4 = new Mas(m.m_x - 1, m.m_y);
				if(IsAddToTarget(vtMasRoot, m, mas4, targetMas))
				{
					break;
				}
			}
			else
			{
				var mas1 = new Mas(m.m_x + 1, m.m_y);
				if(IsAddToTarget(vtMasRoot, m, mas1, targetMas))
				{
					break;
				}
				var mas2 = new Mas(m.m_x - 1, m.m_y);
				if(IsAddToTarget(vtMasRoot, m, mas2, targetMas))
				{
					break;
				}
				var mas3 = new Mas(m.m_x, m.m_y - 1);
				if(IsAddToTarget(vtMasRoot, m, mas3, targetMas))
				{
					break;
				}
				var mas4 = new Mas(m.m_x, m.m_y + 1);
				if(IsAddToTarget(vtMasRoot, m, mas4, targetMas))
				{
					break;
				}
			}
		}

		// Follows MasBefore back from the target until the link points at the start entry, then
		// reverses the list so it runs from the first step to the target.
		if(vtMasRoot.Last() == targetMas)
		{
			List<Mas> vtRootFromTarget = new List<Mas>();
			var LastMas = vtMasRoot.Last();
			vtRootFromTarget.Add(LastMas);
			while(vtMasRoot.First() != LastMas.MasBefore)
			{
				vtRootFromTarget.Add(LastMas.MasBefore);
				LastMas = LastMas.MasBefore;
			}
			vtRootFromTarget.Reverse();
			return vtRootFromTarget;
		}
		
		return null;
	}

	public bool IsRootToTargetRmpty()
	{
		return (m_rootToTarget == null || m_rootToTarget.Count == 0);
	}

	/// <summary>
	/// Follows MasBefore from the target entry until it reaches the start entry, which has none,
	/// then reverses the list. The path therefore begins with the unit's current square, which the
	/// first move step reaches at once. The target must be in m_vtMovableMas, because First throws
	/// otherwise.
	/// </summary>
	protected void SetRoot()
	{
		m_rootToTarget = new List<Mas>();
		Mas root = m_vtMovableMas.First(m => m == m_targetMas);
		while(root != null)
		{
			m_rootToTarget.Add(root);
			root = root.MasBefore;
		}
		m_rootToTarget.Reverse();
	}

	/// <summary>
	/// Targets only squares that are in the current reach list. Before the path is built, the start
	/// square is saved as ExMas for this unit and its children, and every double gets the same
	/// target.
	/// </summary>
	public bool SetMoveTarget(Mas mas)
	{
		if(m_vtMovableMas.Contains(mas))
		{
			ExMas = MasData;
			PersonData.DoublePeopleList.ForEach(p => p.SetExMasForChild());
			m_targetMas = mas;
			PersonData.DoublePeopleList.ForEach(p => { p.m_targetMas = mas;});

			SetRoot();
			return true;
		}
		else
		{
			Debug.Log(ShortName + " can't move to " + mas);
		}
		return false;
	}

	/// <summary>
	/// Floods with a budget of 1000 in the fixed order UE, MIGI, SHITA, HIDARI and stops once a
	/// neighbour equal to the target comes up. This replaces the reach list. If the target still
	/// cannot be chosen, SetMoveTarget3 sets a one-step path to it.
	/// </summary>
	public void SetMoveTarget2(Mas mas)
	{
		int dwMoveCnt = 1000;
		//移動可能場所の初期化
		m_vtMovableMas = new List<Mas>();
		m_vtMovableMas.Add(new Mas(MasData.m_x, MasData.m_y, dwMoveCnt, E_Muki.SHITA, null));
		int dwHead = 0;
		while(dwHead < m_vtMovableMas.Count)
		{
			var currentMas = m_vtMovableMas[dwHead++];
			dwMoveCnt = currentMas.m_dwMoveRestCost;

			var masU = new Mas(currentMas.m_x, currentMas.m_y + 1);
			var masM = new Mas(currentMas.m_x + 1, currentMas.m_y);
			var masS = new Mas(currentMas.m_x, currentMas.m_y - 1);
			var masH = new Mas(currentMas.m_x - 1, currentMas.m_y);

			AddMovableMas(masU, currentMas, E_Muki.UE, dwMoveCnt);
			if(masU == mas)
			{
				break;
			}
			AddMovableMas(masM, currentMas, E_Muki.MIGI, dwMoveCnt);
			if(masM == mas)
			{
				break;
			}
			AddMovableMas(masS, currentMas, E_Muki.SHITA, dwMoveCnt);
			if(masS == mas)
			{
				break;
			}
			AddMovableMas(masH, currentMas, E_Muki.HIDARI, dwMoveCnt);
			if(masH == mas)
			{
				break;
			}
		}
		bool ret = SetMoveTarget(mas);
		if(!ret)
		{
			SetMoveTarget3(mas);
		}
	}

	/// <summary>
	/// A one-entry path straight to the square. The target keeps the unit's current facing, since
	/// NormalMoveToTargetMas turns to each step's facing.
	/// </summary>
	public void SetMoveTarget3(Mas mas)
	{
		m_targetMas = mas;
		m_targetMas.m_eMuki = PersonData.m_eMuki;
		
		m_rootToTarget = new List<Mas>();
		m_rootToTarget.Add(mas);
		
	}

	public bool m_isMoveForDouble = false;
	/// <summary>
	/// Like SetMoveTarget3, but it sets m_isMoveForDouble, which makes MoveToTargetMas skip the 紫
	/// warp handling.
	/// </summary>
	public void SetMoveTargetForDouble(Mas mas)
	{
		m_targetMas = mas;
		
		m_rootToTarget = new List<Mas>();
		m_rootToTarget.Add(mas);
		
		m_isMoveForDouble = true;
	}
	/// <summary>
	/// Returns the unit and its doubles to ExMas by warping, clears the path, and allows the range
	/// to be drawn again.
	/// </summary>
	public void MoveCancel()
	{
		m_targetMas = ExMas;
		PersonData.DoublePeopleList.ForEach(p => p.m_targetMas = ExMas);
		SetMasDirectly(ExMas, true, false);
		
		m_rootToTarget = new List<Mas>();
		m_isDrawCalcEnd = false;
		SetMuki(E_Muki.SHOUMEN, false);
	}

	/// <summary>
	/// Setting the position also moves every other non-null double, and each double passes the
	/// value on to its own doubles through this same setter.
	/// </summary>
	protected Vector3 TransformPosition
	{
		get
		{
			return transform.position;
		}
		set
		{
			transform.position = value;
			if(PersonData.DoublePeople.Count > 0)
			{
				PersonData.DoublePeopleList.ForEach(p =>
				{
					if((this != p) && (p != null))
					{
						p.TransformPosition = value;
					}
				});
			}
		}
	}
	protected bool CanTekiSurinuke()
	{
		return HasSkill("スキマ移動") || HasSkill("すり抜け") || HasSkill("無意識");
	}

	/// <summary>
	/// False when the square is empty or holds a same-side unit. On the search map or during a
	/// warp, an enemy counts only if the stage cannot see it. Otherwise it counts unless this unit
	/// can pass through, and even then it counts when the square is the last one on the path.
	/// </summary>
	protected bool IsTekiExist(Mas mas, bool isWarp)
	{
		var enemyPerson = GameStartScript.GD.GetParentPersonData(mas, false, false, true);
		if(enemyPerson != null && (enemyPerson.PersonData.IsMikata2 != PersonData.IsMikata2))
		{
			if(GameStartScript.GStageScript.IsSakutekiMap || isWarp)
			{
				return !(enemyPerson.IsCanSee());
			}
			else
			{
				return !CanTekiSurinuke() || ((m_rootToTarget != null) && (m_rootToTarget.Count > 0) && (mas == m_rootToTarget.Last()));
			}
		}
		return false;
	}
	/// <summary>
	/// 紫 alone, outside the E_JUNBI state, does not walk while single. The first call starts the
	/// vanish animation and Update then hides the unit. Once the path is empty the unit reappears.
	/// Between those two points, movement goes through WarpMoveToTargetMas.
	/// </summary>
	public void MoveToTargetMas()
	{
		//紫のワープは特別処理
		if((ShortName == "紫") && (PersonData.DoublePeople.Count == 0) && !m_isMoveForDouble && (StageScript.EState != E_StageState.E_JUNBI))
		{
			if(!m_isWarpDisppear && (MasData != TargetMasData))
			{
				SetWarpDisappearDot();
				return;
			}
			else
			{
				if((m_rootToTarget == null) || (m_rootToTarget.Count == 0))
				{
					if(m_isWarpDisppear)
					{
						SetWarpAppearDot();
						return;
					}
				}
			}
		}

		if(!m_isWarpDisppear)
		{
			NormalMoveToTargetMas();
		}
		else
		{
			WarpMoveToTargetMas();
		}
	}

	/// <summary>
	/// Acts on every second call. It clears the path and then either attacks an unseen enemy on the
	/// target square with attack type 2 or warps there. The next MoveToTargetMas call sees the
	/// empty path while still hidden, and the unit reappears.
	/// </summary>
	protected void WarpMoveToTargetMas()
	{
		m_dwWarpCnt = m_dwWarpCnt + 1;
		if(m_dwWarpCnt == 2)
		{
			m_dwWarpCnt = 0;
			m_rootToTarget.Clear();

			if(IsTekiExist(TargetMasData, true))
			{
				var enemyPerson = GameStartScript.GD.GetParentPersonData(TargetMasData, false, false, true);
				m_targetMas = MasData;
				SetMasDataForSave();
				GameStartScript.GStageScript.SetAttack(this, enemyPerson, 2);
				if(enemyPerson.IsGateKind == 0)
				{
					enemyPerson.DrawOnOff(true);
				}
			}
			else
			{
				SetMasDirectly(TargetMasData, true, false);
				if(GameStartScript.GStageScript.IsSakutekiMap && PersonData.IsMikata2 == 0)
				{
					SetSakutekiCanSee();
				}
			}
		}
	}
	/// <summary>
	/// Stops on the current square before the attack starts, so the move ends where the enemy was
	/// met, and shows the enemy when it is a normal unit that is not paired.
	/// </summary>
	protected void StartAttack(Mas nextMas)
	{
		var enemyPerson = GameStartScript.GD.GetParentPersonData(nextMas, false, false, true);
		m_targetMas = MasData;
		SetMasDataForSave();
		GameStartScript.GStageScript.SetAttack(this, enemyPerson, 1);
		if((enemyPerson.IsGateKind == 0) && (enemyPerson.PersonData.DoublePeople.Count == 0))
		{
			enemyPerson.DrawOnOff(true);
		}
	}

	/// <summary>
	/// Each call moves the unit at most WalkSpeed toward the centre of the next square; with a
	/// speed of 0.2 a 1.0 gap takes five calls. The height uses the next square's MasHeight plus
	/// the offset for the current square.
	/// </summary>
	protected void NormalMoveToTargetMas()
	{
		Mas nowMas = MasData;
		
		if(m_rootToTarget == null || m_rootToTarget.Count == 0)
		{
			return;
		} 
		var nextMas = m_rootToTarget.First();
		SetMuki(nextMas.m_eMuki, false);
		if(StageScript.EState != E_StageState.E_EVENTSCRIPT)
		{
			// Bumping into an enemy is checked only outside event scripts, and only during the
			// move state or on the enemy's turn.
			if(StageScript.ENormalState == E_NormalState.E_PERSONMOVE || (GameStartScript.GStageScript.GetStageData().m_isPlayerTurn != 1))
			{
				if(IsTekiExist(nextMas, false))
				{
					StartAttack(nextMas);
					return;
				}
			}
		}

		Vector3 targetVectorTmp = Vector3.zero;
		CommonFunctions.SetPositon(ref targetVectorTmp, nextMas);
		targetVectorTmp.y = transform.position.y;

		Vector3 currentVectorTmp = Vector3.MoveTowards(transform.position, targetVectorTmp, personData.WalkSpeed); // 移動させるベクトルを作る
		Mas masNext = StageScript.MapData.GetMasData(nextMas);
		currentVectorTmp.y = masNext.MasHeight + difHeightDot(MasData);
		TransformPosition = currentVectorTmp;

		Mas nowMas2 = MasData;

		// Once the unit has arrived over the next square it snaps to the centre and drops that
		// step. While it is still between squares it plays footsteps, unless it is a child whose
		// renderer is off.
		if(CommonFunctions.IsSameXY(targetVectorTmp, transform.position))
		{
			currentVectorTmp.x = targetVectorTmp.x;
			currentVectorTmp.z = targetVectorTmp.z;
			TransformPosition = currentVectorTmp;
			m_rootToTarget.Remove(nextMas);
		}
		else
		{
			if(m_renderer.enabled || (personData.ParentPerson == null))
			{
				GameStartScript.GD.AudioSound.PlayAsSE("足音");
			}
		}

		SetMasDataForSave();
		// On the search map, enemy units update their visibility only on the call where their
		// square changes.
		if(GameStartScript.GStageScript.IsSakutekiMap && (PersonData.IsMikata2 == 0) && (nowMas != nowMas2))
		{
			SetSakutekiCanSee();
		}
	}

	public void SetSenpukuCansee()
	{
		int nCanSee = IsSenpukuCanSee(1);
		SetDrawOnOffWithChild(nCanSee == 1);
	}

	/// <summary>
	/// Same test as IsSenpukuCanSee(1), but it measures from each friendly unit's ExMas, the square
	/// it started its move from, instead of where it stands now.
	/// </summary>
	public int IsSenpukuCanSeeFromAttackChoice()
	{
		if(PersonData.IsMikata2 != 1)
		{
			if(HasSkill("潜伏") || HasSkill("無意識"))
			{
				if(GameStartScript.GD.AllMikataPeople.All(p => CommonFunctions.GetKyori(p.ExMas, MasData) > p.PersonData.SakutekiRangeTotal))
				{
					return 0;
				}
			}
		}
		return 1;
	}
	/// <summary>
	/// Returns 0 (hidden) when a unit of the side under test has 潜伏 or 無意識 and every unit of the
	/// other side is farther away than its own SakutekiRangeTotal. All is true on an empty list, so
	/// with no observers on the other side the unit is hidden.
	/// </summary>
	public int IsSenpukuCanSee(int isFromMikata)
	{
		if(isFromMikata == 1)
		{
			if(PersonData.IsMikata2 != 1)
			{
				if(HasSkill("潜伏") || HasSkill("無意識"))
				{
					if(GameStartScript.GD.AllMikataPeople.All(p => CommonFunctions.GetKyori(p, this) > p.PersonData.SakutekiRangeTotal))
					{
						return 0;
					}
				}
			}
			return 1;
		}
		else
		{
			if(PersonData.IsMikata2 == 1)
			{
				if(HasSkill("潜伏") || HasSkill("無意識"))
				{
					if(GameStartScript.GD.AllTekiPeople().All(p => CommonFunctions.GetKyori(p, this) > p.PersonData.SakutekiRangeTotal))
					{
						return 0;
					}
				}
			}
			return 1;
		}
	}

	/// <summary>
	/// A parent shows or hides only the composite Double renderers, and a unit with no parent
	/// toggles itself. A child does nothing, because its parent's composite already shows it.
	/// </summary>
	void SetDrawOnOffWithChild(bool isCanSee)
	{
		if(PersonData.DoublePeople.Count > 0)
		{
			transform1.renderer.enabled = isCanSee;
			transform2.renderer.enabled = isCanSee;
			if(PersonData.DoublePeople.Count == 2)
			{
				transform3.renderer.enabled = isCanSee;
			}
		}
		else if(PersonData.ParentPerson == null)
		{
			DrawOnOff(isCanSee);
		}
	}

	public void SetSakutekiCanSee()
	{
		var isCanSee = IsCanSee();
		SetDrawOnOffWithChild(isCanSee);
	}

	public bool IsCanSee()
	{
		return GameStartScript.GStageScript.IsCanSee(this);
	}

	/// <summary>
	/// Derives the saved square from the current world position and snaps every double onto this
	/// unit's position and square.
	/// </summary>
	protected void SetMasDataForSave()
	{
		PersonData.MasData = CommonFunctions.GetMas(transform.position);
		
		personData.DoublePeopleList.ForEach(p =>
		{
			p.transform.position = base.transform.position;
			p.PersonData.MasData = CommonFunctions.GetMas(transform.position);
		});
	}
    /// <summary>
    /// True when no steps remain and the unit is not hidden mid-warp.
    /// </summary>
    public bool IsMoveToTarget
    {
        get
        {
            return (m_rootToTarget == null || m_rootToTarget.Count == 0) && !m_isWarpDisppear;
        }
    }
    public bool HasAttackAI(E_CPU_AI_ATTACK eAiAttack)
    {
        return (PersonData.CpuAttackTypeList.Contains(eAiAttack));
    }

    public bool HasAttackAI(E_CPU_AI_MOVE eAiAttack)
    {
        return (PersonData.CpuMoveTypeList.Contains(eAiAttack));
    }

    public bool HasAttackAI(E_CPU_AI_SPECIAL eAiAttack)
    {
        return (PersonData.CpuSpecialTypeList.Contains(eAiAttack));
    }

    public bool HasItem(string sItem)
    {
    	return PersonData.ItemList.Any(it => it.BaseName == sItem);
    }
    /// <summary>
    /// Returns the first item with that BaseName. Otherwise, when isForceCreate is set and the unit
    /// is not on IsMikata 1, it logs the inventory and adds a new item of that name. It returns
    /// null in all other cases.
    /// </summary>
    public Item GetItem(string sItem, bool isForceCreate)
    {
    	if(PersonData.ItemList.Any(it => it.BaseName == sItem))
    	{
    		return PersonData.ItemList.First(it => it.BaseName == sItem);
    	}

    	if(isForceCreate && (this.PersonData.IsMikata != 1))
    	{
    		foreach(var it in this.PersonData.ItemList)
    		{
    			Debug.Log(it.BaseName);
    		}
    		Debug.Log("force" + sItem);
    		
    		//強制的に持たせる。　輸送隊に見えてなかったのをもたせるためだと思われ。
    		var item = new Item(sItem);
    		PersonData.ItemList.Add(item);
    		return item;
    	}
    	return null;
    }

    /// <summary>
    /// With more than 30 HP missing, 特効薬 is tried first and then 治療薬. With more than 10 missing,
    /// and for those cases when both lookups failed, the order is 特効薬, 治療薬, then a forced 傷薬. With
    /// 10 or fewer missing, 傷薬 comes first. MaxHP 50 at 15 HP takes the first branch; at 45 HP it
    /// takes the last.
    /// </summary>
    public Item GetKauhukuItem()
    {
    	if(PersonData.MaxHP - PersonData.HP > 30)
    	{
    		var item = GetItem("特効薬", false);
    		if(item != null)
    		{
    			return item;
    		}
    		item = GetItem("治療薬", false);
    		if(item != null)
    		{
    			return item;
    		}
    	}

    	if(PersonData.MaxHP - PersonData.HP > 10)
    	{
	    	var item = GetItem("特効薬", false);
	    	if(item == null)
	    	{
	    		item = GetItem("治療薬", false);
	    		if(item != null)
	    		{
	    			return item;
	    		}
	    		item = GetItem("傷薬", true);
	    	}
	    	return item;
	    }
	    else
	    {
    		var item = GetItem("傷薬", false);
    		if(item == null)
    		{
    	    	item = GetItem("特効薬", false);
    	    	if(item == null)
    	    	{
    	    		item = GetItem("治療薬", false);
    	    		if(item != null)
    	    		{
    	    			return item;
    	    		}
    	    		item = GetItem("傷薬", true);
    	    	}
    	    }
    	    return item;
	    }
	}

    public string ShortName
    {
    	get
    	{
	    	return personData.ShortName;
    	}
    }
    
    public string DispName
    {
    	get
    	{
	    	return PersonData.DispName;
    	}
    }

    public Vector2 ScreenPoint
    {
    	get
		{
			return CommonFunctions.ScreenPoint(MasData);
		}
    }

    public bool IsEquipUnchiBuki(List<string> sTargetSkills)
    {
    	if(personData.EquipItem != null)
    	{
    		return sTargetSkills.Any(skill => personData.EquipItem.IsUnichiBuki(skill));
    	}
    	return false;
    }
    
    /// <summary>
    /// Recomputed from the world position on every read. A position off the map gives a new Mas(0,
    /// 0).
    /// </summary>
    public Mas MasData
    {
        get
        {
        	var mas = CommonFunctions.GetMas(transform.position);
        	if(mas == null)
        	{
        		mas = new Mas(0, 0);
        	}
            return mas;
        }
    }

    /// <summary>
    /// The base offset is 1.65. A 飛行 unit gets 6.65 on squares with Cost 30 that are at or above
    /// the stage's base terrain height and are not 川, 海, 池 or 崖, and 2.65 on any other square. A 水棲
    /// unit on 川, 海 or 池 gets 0.65.
    /// </summary>
    protected float difHeightDot(Mas targetMas)
    {
	    var dif = 1.65f;
	    if(HasSkill("飛行"))
	    {
	    	if((targetMas.Cost == 30) && (targetMas.MasHeight  >= Mas.baseTerrainHeight(GameStartScript.GStageScript.GetStageData().m_dwStage)) && (targetMas.EMas != "川") && (targetMas.EMas != "海") && (targetMas.EMas != "池") && (targetMas.EMas != "崖"))
	    	{
	    		return (dif + 5);
	    	}
	    	else
	    	{
		    	return (dif + 1);
		    }
	    }
	    else if(HasSkill("水棲"))
	    {
	    	if((targetMas.EMas == "川") || (targetMas.EMas == "海") || (targetMas.EMas == "池"))
	    	{
    			return (dif - 1);
    		}
    	}
    	return dif;
    }

    /// <summary>
    /// Works out the placed position but moves the unit only when isWarp is set; the path and
    /// target are then reset to the new square. isReCalc also resets the target and ExMas from the
    /// new position and asks for a new range.
    /// </summary>
    public void SetMasDirectly(Mas mas, bool isWarp = true, bool isReCalc = false)
    {
    	Vector3 position = transform.position;
    	CommonFunctions.SetPositon(ref position, mas);
    	position.y = mas.MasHeight + difHeightDot(mas);
    	m_tTargetVector3 = position;
        if(isWarp)
        {
        	TransformPosition = position;
			SetMasDataForSave();

			if(m_rootToTarget != null)
			{
				m_rootToTarget.Clear();
			}
			m_targetMas = MasData;
        }

        if(isReCalc)
        {
        	InitTargetMas();
			ResetMovableMas();
        }
    }

    /// <summary>
    /// Cached list of expression names, keyed by sSabunHeader; it is rebuilt when a different name
    /// is asked for.
    /// </summary>
    List<string> m_vtSabunList;
    string sSabunHeader = string.Empty;
    /// <summary>
    /// Lists entries with the prefix name + "_". When the game is not casual, Nanido is at least 0
    /// and TargetHP is 1, one more entry is added to a fresh copy. Otherwise the cached list itself
    /// is returned.
    /// </summary>
    public List<string> SabunList(string sShortName)
    {
    	if(m_vtSabunList == null || (sSabunHeader != sShortName))
    	{
			m_vtSabunList = NGUI2D.GetSabunTatieList(sShortName + "_");
			sSabunHeader = sShortName;
		}
		if(GameStartScript.GD.setting1.IsCasual == 0 && (PersonData.TargetHP == 1) && (GameStartScript.GD.setting1.Nanido >= 0))
		{
			List<string> list = new List<string>();
			list.AddRange(m_vtSabunList);
			list.Add(ShortName +"脱衣");
			return list;
		}
		else
		{
			return m_vtSabunList;
		}
    }

    List<string> m_vtSabunListAll;
	string sSabunAllHeader = string.Empty;
    public List<string> SabunListAll(string sShortName)
    {
    	if(m_vtSabunListAll == null || (sSabunAllHeader != sShortName))
    	{
			m_vtSabunListAll = NGUI2D.GetSabunTatieList(sShortName);
			sSabunAllHeader = sShortName;
		}
		return m_vtSabunListAll;
    }

    int m_dwSabunCnt;
    /// <summary>
    /// Moves the expression index by v within 0 and the last index of the current list.
    /// </summary>
    public void SabunMove(int v)
    {
    	CommonFunctions.NumUp(ref m_dwSabunCnt, v, 0, SabunList(ShortName).Count - 1, true);
    }

    public string CurrentSabun
    {
    	get
    	{
    		var sName = ShortName;
    		// The stage id is parsed as a float with the invariant culture, so a stage id that is
    		// not a number throws here. ルーミア uses the ルーミア2 list from stage 9 on.
    		if((sName == "ルーミア") && (float.Parse(GameStartScript.GStageScript.GetStageData().m_dwStage, System.Globalization.CultureInfo.InvariantCulture) >= 9))
    		{
    			sName = "ルーミア2";
    		}

    		// An index outside the list falls back to "通常".
    		if((m_dwSabunCnt >= 0) && (m_dwSabunCnt < SabunList(sName).Count))
    		{
	    		return SabunList(sName)[m_dwSabunCnt];
    		}
    		return "通常";
    	}
    }

    /// <summary>
    /// Picks a face from TargetHP. With MaxHP 40, 32 or more gives 笑 when that image exists, and 12
    /// or more gives 通常. From 4 to 11 it gives 苦 when available. At 1 the undress face applies if
    /// its conditions hold, and at 4 or less 苦 is returned with 赤面 added when available.
    /// </summary>
    public string CurrentHyoujou
    {
    	get
    	{
	    	int hp = PersonData.TargetHP;
	    	int maxHp = PersonData.MaxHP;

	    	if((hp >= maxHp * 0.8f) && SabunListAll(ShortName).Contains(ShortName + "_笑"))
    		{
    			return "笑";
    		}
    		else if(hp >= maxHp * 0.3f)
    		{
    		}
    		else if((hp >= maxHp * 0.1f) && SabunListAll(ShortName).Contains(ShortName + "_苦"))
    		{
    			return "苦";
    		}
    		else if((GameStartScript.GD.setting1.IsCasual == 0 && (hp == 1)) && SabunListAll(ShortName).Contains(ShortName + "脱衣") && (GameStartScript.GD.setting1.Nanido >= 0))
    		{
    			var tmp = "脱衣";
    			if(SabunListAll(ShortName).Contains(ShortName + "_赤面"))
    			{
    				tmp += "赤面";
    			}
    			return tmp;
    		}
    		else if((hp <= maxHp * 0.1f) && SabunListAll(ShortName).Contains(ShortName + "_苦"))
    		{
    			var tmp = "苦";
    			if(SabunListAll(ShortName).Contains(ShortName + "_赤面"))
    			{
    				tmp += "赤面";
    			}
    			return tmp;
    		}
    		return "通常";
    	}
    }

    protected bool IsZakoName()
    {
    	return (ShortName.StartsWith("妖精2") ||  ShortName.StartsWith("白狼天狗"));
    }
    
    /// <summary>
    /// Gates draw nothing and return null. Part names found in the expression string are removed
    /// from it and drawn as separate layers later.
    /// </summary>
    public List<GameObject> DrawTatieImage(string sKey, Rect rect, string sSabun, int layer, bool isReverse = false, bool isMakepixelPerfect = false, float dwSizeRate = -1f, int dwPanelNum = 0, bool isTmp = true)
    {
    	if(IsGateKind != 0)
    	{
    		return null;
    	}

    	var vtPartsList = new List<string>();
    	var vtPartsCandidates = new List<string>{"赤面", "リボン", "長髪", "ヒゲ", "闇", "よだれ"};
    	foreach(var sParts in vtPartsCandidates)
    	{
    		if(sSabun.Contains(sParts))
    		{
    			sSabun = sSabun.Replace(sParts, string.Empty).Trim();
    			vtPartsList.Add(sParts);
    		}
    	}

    	string sName = ShortName;

    	float dwStage;
    	// ルーミア switches to the ルーミア2 images only when event "8.5" has flag index 4 set to 1 and
    	// the current stage number parses as 9 or more.
    	if((sName == "ルーミア") && GameStartScript.GD.setting2.vvtEvent.ContainsKey("8.5") && (GameStartScript.GD.setting2.vvtEvent["8.5"][4] == 1) && float.TryParse(GameStartScript.GStageScript.DwStageNum, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dwStage) && (dwStage >= 9))
    	{
    		sName = "ルーミア2";
    	}

    	var vtGOList = new List<GameObject>();
    	
    	// The name prefix is stripped from the expression: "X_笑" and "X笑" both become "笑". With
    	// more than one underscore, only the part between the first two is kept.
    	if(sSabun.StartsWith(sName + "_"))
		{
    		sSabun = sSabun.Split('_')[1];
		}
		else if(sSabun.StartsWith(sName))
		{
    		sSabun = sSabun.Substring(sName.Length);
		}
    	
    	// When a single full image named name + expression exists, it is drawn alone and no layers
    	// are added.
    	if(SabunListAll(sName).Contains(sName + sSabun))
    	{
			var name = sName + sSabun;
    		vtGOList.Add(NGUI2D.DrawTatieTexture(name + sKey, rect, name, isTmp, isMakepixelPerfect, 1.0f, layer, isReverse, dwPanelNum));
    		SetTatieSizePlace(vtGOList, dwSizeRate, isMakepixelPerfect, rect);
    		return vtGOList;
    	}

    	// An unknown expression falls back to "通常". The error label is shown only when no parts
    	// were requested and the unit is neither ルーミア nor one of the IsZakoName units.
    	if(!SabunList(sName).Contains(sName + "_" + sSabun))
    	{
			if((vtPartsList.Count == 0) && ShortName != "ルーミア" && !IsZakoName())
    		{
    			NGUI2D.DrawUILabel("ErrorMessage", new Rect(Screen.width / 2 - 300, Screen.height / 2 - 30, 600, 30), sName + ":" + sSabun + "はありません", 30, Color.white, UIWidget.Pivot.Center, false);
    		}
    		sSabun = "通常";
    	}

    	// IsZakoName units with "通常" draw one image named after the unit. Everyone else is drawn
    	// as stacked layers: the 基本 image, then the expression, then each part in the order it was
    	// found.
    	if((sSabun == "通常") && IsZakoName())
    	{
    		var name = sName;
    		GameObject go = NGUI2D.DrawTatieTexture(name + sKey, rect, name, isTmp, isMakepixelPerfect, 1.0f, layer, isReverse, dwPanelNum);
    		vtGOList.Add(go);
    	}
    	else
    	{
	    	var name = sName + "基本";
	    	GameObject go = NGUI2D.DrawTatieTexture(name + sKey, rect, name, isTmp, isMakepixelPerfect, 1.0f, layer, isReverse, dwPanelNum);
			vtGOList.Add(go);

		    name = sName + "_" + sSabun;
		    go = NGUI2D.DrawTatieTexture(name + sKey, rect, name, isTmp, isMakepixelPerfect, 1.0f, layer, isReverse, dwPanelNum);
		
		    vtGOList.Add(go);

		    foreach(var sParts in vtPartsList)
		    {
		    	name = sName + "_" + sParts;
		    	go = NGUI2D.DrawTatieTexture(name + sKey, rect, name, isTmp, isMakepixelPerfect, 1.0f, layer, isReverse, dwPanelNum);
		    	vtGOList.Add(go);
		    }
		}

    	SetTatieSizePlace(vtGOList, dwSizeRate, isMakepixelPerfect, rect);

    	return vtGOList;
    }

    /// <summary>
    /// With a rate of 0 or more, every layer is scaled to its sprite's outer size times the rate;
    /// 400x600 at 0.5 becomes 200x300. It is then centred on rect.center.x and placed at
    /// Screen.height - rect.yMax.
    /// </summary>
    protected void SetTatieSizePlace(List<GameObject> vtGOList, float dwSizeRate, bool isMakepixelPerfect, Rect rect)
    {
    	if(dwSizeRate >= 0)
    	{
	    	foreach(var go in vtGOList)
	    	{
	    		UISprite tmpSprite = go.GetComponent<UISprite>();
				go.transform.localScale = new Vector3(tmpSprite.sprite.outer.width * dwSizeRate, tmpSprite.sprite.outer.height * dwSizeRate, 0);
				tmpSprite.transform.localPosition = new Vector3(-Screen.width / 2 + rect.center.x, Screen.height - rect.yMax, tmpSprite.transform.localPosition.z);
			}
    	}
    	else if(!isMakepixelPerfect)
    	{
	    	// Without a rate or pixel-perfect sizing, the first layer's scale divided by its
	    	// sprite size gives the ratio applied to the other layers, so all layers line up. For
	    	// a full-screen-height rect, the first layer is centred at y -44 and the others copy
	    	// its position.
	    	var basicGO = vtGOList.First();
	    	UISprite basicSprite = basicGO.GetComponent<UISprite>();
			
			var dwSizeRateX = basicGO.transform.localScale.x / basicSprite.sprite.outer.width;
			var dwSizeRateY = basicGO.transform.localScale.y / basicSprite.sprite.outer.height;
	    	
			UISprite basicTargetSprite = null;
			foreach(var go in vtGOList)
	    	{
	    		UISprite tmpSprite = go.GetComponent<UISprite>();
	    		if(go != basicGO)
				{
					go.transform.localScale = new Vector3(tmpSprite.sprite.outer.width * dwSizeRateX, tmpSprite.sprite.outer.height * dwSizeRateY, 0);
				}
				
				if(rect.height == Screen.height)
				{
					if(go == basicGO)
					{
						basicTargetSprite = tmpSprite;
						tmpSprite.transform.localPosition = new Vector3(Screen.width / 2 - go.transform.localScale.x / 2, -44f);
					}
					else
					{
						tmpSprite.transform.localPosition = basicTargetSprite.transform.localPosition;
					}
				}
			}
    	}
    }

    
    public Texture2D HokouImage
    {
    	get
    	{
    		return m_pDotHokouImage;
    	}
    }

    public Texture2D AttackImage
    {
    	get
    	{
    		return m_pDotAttackImage;
    	}
    }

    /// <summary>
    /// TargetHP, not HP, decides death, so a unit counts as dead while its HP bar is still
    /// draining.
    /// </summary>
    public bool IsDead
    {
        get
        {
            return (personData.TargetHP == 0);
        }
    }

    Texture2D m_pDotHokouImage;
    Texture2D m_pDotAttackImage;

    /// <summary>
    /// "なし" loads nothing. If the unit's walk texture is missing, baseDot is used instead.
    /// </summary>
    public void SetImages()
    {
        if(ShortName != "なし")
        {
        	m_pDotHokouImage = (Texture2D)Resources.Load(CommonFunctions.GetGameDataPath("CharaDot") + "/" + ShortName + "歩行");
			if(m_pDotHokouImage == null)
			{
		        m_pDotHokouImage = (Texture2D)Resources.Load(CommonFunctions.GetGameDataPath("CharaDot") + "/baseDot");
		    }

            // Works on a private copy of the material, so tint and offset changes do not reach
            // other objects that shared it.
            renderer.material = (Material)Instantiate(renderer.material);
        	SetNormalHokouDot();
            gameObject.layer = 8;

			// Finds the Double children and hides them. 紫 also loads its moving texture, which
			// Update and the warp code check for.
			SetDoubleDotTransform();
			if(ShortName == "紫")
			{
				m_pDotMoving = (Texture2D)Resources.Load(CommonFunctions.GetGameDataPath("CharaDot") + "/" + ShortName + "_移動");
			}
	        SetJoutaiEffect();
    	}
    }
    protected void SetNormalHokouDot()
    {
		if(renderer.material.GetTexture("_MainTex") != m_pDotHokouImage)
        {
            renderer.material.SetTexture ("_MainTex", m_pDotHokouImage);
        }
    }

	Texture2D m_pDotMoving;
	/// <summary>
	/// Acts only while visible and not yet on the moving texture. Resetting the counter lets Update
	/// count the moving frames from zero until it hides the unit.
	/// </summary>
	protected void SetWarpDisappearDot()
	{
		if(m_renderer.enabled && (renderer.material.GetTexture("_MainTex") != m_pDotMoving))
		{
            renderer.material.SetTexture ("_MainTex", m_pDotMoving);

            m_dwHokouCnt = 0;
            Vector2 offset = m_renderer.material.GetTextureOffset("_MainTex");
			float pos = offset.y;
			pos = 208f / 256;
            offset.y = pos;
			m_renderer.material.SetTextureOffset("_MainTex", offset); // 0.0～1.0の範囲で変更する。画像全体は(0, 0)。	
			GameStartScript.GD.AudioSound.PlayAsSE("SE_sukimaIN");
		}
	}

	/// <summary>
	/// Acts only while hidden. It shows the unit on row 160/256 with the counter reset.
	/// </summary>
	public void SetWarpAppearDot()
	{
		if(!m_renderer.enabled)
		{
            m_dwHokouCnt = 0;
            Vector2 offset = m_renderer.material.GetTextureOffset("_MainTex");
			float pos = offset.y;
			pos = 160f / 256;
            offset.y = pos;
			m_renderer.material.SetTextureOffset("_MainTex", offset); // 0.0～1.0の範囲で変更する。画像全体は(0, 0)。	

		    DrawOnOff(true);
			GameStartScript.GD.AudioSound.PlayAsSE("SE_sukimaOUT");
		}
	}

	/// <summary>
	/// IsMikata 1 gives dark blue, 2 dark green and 0 dark red; any other value gives dark yellow.
	/// </summary>
	public Color UnitColor
	{
		get
		{
			Color color;
			if(PersonData.IsMikata == 1)
			{
				color = new Color(0,0,0.5f);
			}
			else if(PersonData.IsMikata == 2)
			{
				color = new Color(0,0.5f,0);
			}
			else if(PersonData.IsMikata == 0)
			{
				color = new Color(0.5f,0,0);
			}
			else
			{
				color = new Color(0.5f,0.5f,0);
			}
			
			return color;
		}
	}

	/// <summary>
	/// Rebuilds the pair display from saved data with isJustDisp set, so nothing is added to
	/// DoublePeople again. A unit with no doubles and no parent name is shown single.
	/// </summary>
	public void SetImagesForDouble()
	{
		if(personData.DoublePeople.Count > 0)
		{
			SetDoubleOn(personData.DoublePeopleList[0], false, true, personData.GetFixedDouble);
			if(personData.DoublePeople.Count == 2)
			{
				SetTripleOn(personData.DoublePeopleList[1], true, false, personData.GetFixedDouble);
			}
		}
		else
		{
			if(string.IsNullOrEmpty(personData.m_sParentPersonName))
			{
				SetDoubleOff(true, false, false);
			}
		}
	}

	/// <summary>
	/// Double1 shows the parent's material, Double2 the first double's and Double3 the second
	/// double's. SetDoubleDotTransform finds and hides all three.
	/// </summary>
	Transform transform1 = null;
	Transform transform2 = null;
	Transform transform3 = null;
	protected void SetDoubleDotTransform()
    {
		transform1 = transform.FindChild("Double1");
		transform2 = transform.FindChild("Double2");
		transform3 = transform.FindChild("Double3");

    	GameStartScript.SetActiveObject(transform1, false);
    	GameStartScript.SetActiveObject(transform2, false);
    	GameStartScript.SetActiveObject(transform3, false);
    }
    public void SetAllChildKage()
    {
    }

    protected void SetChildKage(Transform trans, bool isOn)
    {
    }

	/// <summary>
	/// Shows the second double in Double3 with the waiting tint. Unless this is a swap, that
	/// double's range is recomputed. Both real renderers are hidden so that only the composite
	/// shows.
	/// </summary>
	public void SetTripleOn(PersonScript p, bool isJustDisp = false, bool isKoutai = false, int isFixed = 1)
	{
		personData.SetFixedDouble(isFixed);
		p.PersonData.SetFixedDouble(isFixed);

		if(!isJustDisp)
		{
			PersonData.AddDouble(p);
		}
		else
		{
			p.transform.position = base.transform.position;
		}
    	GameStartScript.SetActiveObject(transform3, true);
		transform3.renderer.material = p.renderer.material;
		SetChildKage(transform3, true);
		if(!isKoutai)
		{
			p.m_isMoveCalcEnd = false;
			p.m_isMoveCalcEndDone = false;
		}
		transform3.renderer.material.SetColor("_TintColor", TaikiColor);

		p.DrawOnOff(false);
    	DrawOnOff(false);
	}
    /// <summary>
    /// A call with a PersonScript and one bool binds here rather than to the overload with optional
    /// parameters, so it uses fixed value 0, while the overload below defaults to 1.
    /// </summary>
    public void SetDoubleOn(PersonScript p, bool isKoutai)
    {
    	SetDoubleOn(p, isKoutai, false, 0);
    }
    public void SetDoubleOn(PersonScript p, bool isKoutai = false, int isFixed = 1)
    {
    	SetDoubleOn(p, isKoutai, false, isFixed);
    }

    /// <summary>
    /// Without isJustDisp, p is added to this unit's doubles; with it, p is only moved onto this
    /// unit. Double1 shows this unit greyed unless it has already acted, and a swap also clears
    /// IsActionEnd. Double2 shows p with the waiting tint.
    /// </summary>
    public void SetDoubleOn(PersonScript p, bool isKoutai, bool isJustDisp, int isFixed)
    {
		personData.SetFixedDouble(isFixed);
		p.PersonData.SetFixedDouble(isFixed);

		if(!isJustDisp)
		{
			PersonData.AddDouble(p);
		}
		else
		{
			p.transform.position = base.transform.position;
		}
    	GameStartScript.SetActiveObject(transform1, true);
		transform1.renderer.material = renderer.material;
		SetChildKage(transform1, true);

    	GameStartScript.SetActiveObject(transform2, true);
		transform2.renderer.material = p.renderer.material;
		SetChildKage(transform2, true);
		if(!personData.IsActionEnd || isKoutai)
		{
			transform1.renderer.material.SetColor("_TintColor", Color.grey);

			if(isKoutai)
			{
				personData.IsActionEnd = false;
			}
		}

		if(!isKoutai)
		{
			p.m_isMoveCalcEnd = false;
			p.m_isMoveCalcEndDone = false;
		}
		transform2.renderer.material.SetColor("_TintColor", TaikiColor);

    	DrawOnOff(false);
		p.DrawOnOff(false);
    }

    /// <summary>
    /// Copies only the trade flags from the parent; the convoy flag is left as it is.
    /// </summary>
    public void SetParentCancelData(PersonScript pParent)
    {
    	m_isDoneHitoKoukan = pParent.m_isDoneHitoKoukan;
    	m_isDoneItemKoukan = pParent.m_isDoneItemKoukan;
    }

    public void SetDoubleOff()
    {
		SetDoubleOff(false, true, false);
    }

    /// <summary>
    /// Hides all three composite slots, clears the fixed flag when it is 1, and shows this unit and
    /// each double again. Only when isJustDisp is false does Orosu actually split the pair, passing
    /// isTaiki on.
    /// </summary>
    public void SetDoubleOff(bool isJustDisp, bool isTaiki, bool isByDead)
    {
    	GameStartScript.SetActiveObject(transform1, false);
      	GameStartScript.SetActiveObject(transform2, false);
      	GameStartScript.SetActiveObject(transform3, false);
		if(PersonData.GetFixedDouble == 1)
		{
			PersonData.SetFixedDouble(0);
		}

		DrawOnOff(true);

    	if(personData.DoublePeopleList.Count > 0)
    	{
			personData.DoublePeopleList.ForEach(p =>
			{
				if(p != null)
				{
					p.DrawOnOff(true);
				}
			});
		}
		if(!isJustDisp)
		{
			PersonData.Orosu(isTaiki);
		}
    }

    public List<string> GetNameList()
    {
    	List<string> vtNameList = new List<string>();
    	vtNameList.Add(ShortName);
    	vtNameList.AddRange(personData.DoublePeople);
    	
    	return vtNameList;
    }

    /// <summary>
    /// Works only with two doubles: it splits the group, then places each former double on an empty
    /// square around the first double's square and recomputes its range.
    /// </summary>
    public void SetTripleOff()
    {
    	var isTaiki = (personData.DoublePeople.Count == 2);
    	if(isTaiki)
    	{
    		PersonScript p1 = personData.DoublePeopleList[0];
    		PersonScript p2 = personData.DoublePeopleList[1];
    		
    		SetDoubleOff(false, false, false);

			p1.SetMasDirectly(CommonFunctions.GetArroundEmptyMas(p1.MasData, p1, false, false), true, true);
			p2.SetMasDirectly(CommonFunctions.GetArroundEmptyMas(p1.MasData, p1, false, false), true, true);
    	}
    }

	/// <summary>
	/// Two doubles: after the split, the first takes the second as its own double and neither is
	/// fixed. One double: its fixed flag is cleared before the split.
	/// </summary>
	protected void SetTripleOffByDead()
	{
    	var isTaiki = (personData.DoublePeople.Count == 2);
    	if(isTaiki)
    	{
    		PersonScript p1 = personData.DoublePeopleList[0];
    		PersonScript p2 = personData.DoublePeopleList[1];
    		
			SetDoubleOff(false, true, true);
			
			p1.SetDoubleOn(p2, false);
			p1.PersonData.SetFixedDouble(0);
			p2.PersonData.SetFixedDouble(0);
    	}
    	else if(personData.DoublePeople.Count == 1)
    	{
    		PersonScript parent = personData.DoublePeopleList[0];
    		if(parent != null)
    		{
				parent.PersonData.SetFixedDouble(0);
			}
			SetDoubleOff(false, true, true);
		}
    }

    /// <summary>
    /// On the search map, with QualityLevel of 1 or more, a friendly unit's child light follows its
    /// visibility.
    /// </summary>
    public void DrawOnOff(bool isActive)
    {
    	SetRenderer();
        m_renderer.enabled = isActive;
        if((GameStartScript.GStageScript.IsSakutekiMap) && (PersonData.IsMikata2 == 1) && (Global.setting3.QualityLevel >= 1))
        {
        	var light = GetComponentInChildren<Light>();
        	if(light != null)
        	{
        		light.enabled = isActive;
        	}
		}
        DrawKageOnOff(isActive);
    }
    public void DrawKageOnOff(bool isActive)
    {
    }
    
    /// <summary>
    /// Adds one basic weapon for each of the three listed kinds whose level is not "--". Oogata,
    /// Mahou and Tue form an else-if chain, so only the first of those three that is set gets a
    /// weapon. Levels Tsuibi "E", Oogata "--" and Mahou "D" give 追尾蒼弾 and 術式弾.
    /// </summary>
    protected void SetTetsuBuki()
    {
    	string sBuki;
    	if(PersonData.TsuibiLevel != "--")
    	{
			sBuki = "追尾蒼弾";
			PersonData.ItemList.Add(new Item(sBuki));
    	}
    	if(PersonData.KousokuLevel != "--")
    	{
			sBuki = "高速蒼弾";
			PersonData.ItemList.Add(new Item(sBuki));
    	}
    	if(PersonData.OogataLevel != "--")
    	{
			sBuki = "大型蒼弾";
			PersonData.ItemList.Add(new Item(sBuki));
    	}
    	else if(PersonData.MahouLevel != "--")
    	{
			sBuki = "術式弾";
			PersonData.ItemList.Add(new Item(sBuki));
    	}
    	else if(PersonData.TueLevel != "--")
    	{
			sBuki = "回復札";
			PersonData.ItemList.Add(new Item(sBuki));
    	}
    }
    /// <summary>
    /// Adds the weapon for each kind whose level passes IsCompareBuki against "D", and returns
    /// whether any was added so that AddItemFromString can fall back to a lower set. The grant
    /// methods below follow the same pattern with their own level letter.
    /// </summary>
    protected bool SetHaganeBuki()
    {
    	string sBuki;
    	bool isAttached = false;
    	string sLevel = "D";
    	if(IsCompareBuki(PersonData.TsuibiLevel, sLevel))
    	{
			sBuki = "追尾紅弾";
			PersonData.ItemList.Add(new Item(sBuki));
			isAttached = true;
    	}
    	if(IsCompareBuki(PersonData.KousokuLevel, sLevel))
    	{
			sBuki = "高速紅弾";
			PersonData.ItemList.Add(new Item(sBuki));
			isAttached = true;
    	}
    	if(IsCompareBuki(PersonData.OogataLevel, sLevel))
    	{
			sBuki = "大型紅弾";
			PersonData.ItemList.Add(new Item(sBuki));
			isAttached = true;
    	}
    	if(IsCompareBuki(PersonData.MahouLevel, sLevel))
    	{
			sBuki = "火術弾";
			PersonData.ItemList.Add(new Item(sBuki));
			isAttached = true;
    	}
    	if(IsCompareBuki(PersonData.TueLevel, sLevel))
    	{
			sBuki = "超回復札";
			PersonData.ItemList.Add(new Item(sBuki));
			isAttached = true;
    	}
    	return isAttached;
    }
    
    protected bool SetGinEnkyori()
    {
    	string sBuki;
    	bool isAttached = false;
    	string sLevel = "B";
    	if(IsCompareBuki(PersonData.TsuibiLevel, sLevel))
    	{
			sBuki = "雷鳴追尾弾";
			PersonData.ItemList.Add(new Item(sBuki));
			isAttached = true;
    	}
    	if(IsCompareBuki(PersonData.KousokuLevel, sLevel))
    	{
			sBuki = "遠距離高速銀弾";
			PersonData.ItemList.Add(new Item(sBuki));
			isAttached = true;
    	}
    	if(IsCompareBuki(PersonData.OogataLevel, sLevel))
    	{
			sBuki = "遠距離大型銀弾";
			PersonData.ItemList.Add(new Item(sBuki));
			isAttached = true;
    	}
    	if(IsCompareBuki(PersonData.MahouLevel, sLevel))
    	{
			sBuki = "極炎術弾";
			PersonData.ItemList.Add(new Item(sBuki));
			isAttached = true;
    	}
    	if(IsCompareBuki(PersonData.TueLevel, sLevel))
    	{
			sBuki = "遠距離回復札";
			PersonData.ItemList.Add(new Item(sBuki));
			isAttached = true;
    	}
    	return isAttached;
    }
    
    public bool SetGinBuki()
    {
    	string sBuki;
    	bool isAttached = false;
    	string sLevel = "A";
    	if(IsCompareBuki(PersonData.TsuibiLevel, sLevel))
    	{
			sBuki = "追尾銀弾";
			PersonData.ItemList.Add(new Item(sBuki));
			isAttached = true;
    	}
    	if(IsCompareBuki(PersonData.KousokuLevel, sLevel))
    	{
			sBuki = "高速銀弾";
			PersonData.ItemList.Add(new Item(sBuki));
			isAttached = true;
    	}
    	if(IsCompareBuki(PersonData.OogataLevel, sLevel))
    	{
			sBuki = "大型銀弾";
			PersonData.ItemList.Add(new Item(sBuki));
			isAttached = true;
    	}
    	if(IsCompareBuki(PersonData.MahouLevel, sLevel))
    	{
			sBuki = "遠距離火炎術弾";
			PersonData.ItemList.Add(new Item(sBuki));
			isAttached = true;
    	}
    	if(IsCompareBuki(PersonData.TueLevel, sLevel))
    	{
			sBuki = "全快札";
			PersonData.ItemList.Add(new Item(sBuki));
			isAttached = true;
    	}
    	return isAttached;
    }
    
    /// <summary>
    /// No Tue entry in this set, so a unit with only a Tue level gets nothing here.
    /// </summary>
    public bool SetIceBuki()
    {
    	string sBuki;
    	bool isAttached = false;
    	string sLevel = "D";
    	if(IsCompareBuki(PersonData.TsuibiLevel, sLevel))
    	{
			sBuki = "氷結追尾弾";
			PersonData.ItemList.Add(new Item(sBuki));
			isAttached = true;
    	}
    	if(IsCompareBuki(PersonData.KousokuLevel, sLevel))
    	{
			sBuki = "氷結高速弾";
			PersonData.ItemList.Add(new Item(sBuki));
			isAttached = true;
    	}
    	if(IsCompareBuki(PersonData.OogataLevel, sLevel))
    	{
			sBuki = "氷結大型弾";
			PersonData.ItemList.Add(new Item(sBuki));
			isAttached = true;
    	}
    	if(IsCompareBuki(PersonData.MahouLevel, sLevel))
    	{
			sBuki = "氷片弾";
			PersonData.ItemList.Add(new Item(sBuki));
			isAttached = true;
    	}
    	return isAttached;
    }

    public bool SetKillBuki()
    {
    	string sBuki;
    	bool isAttached = false;
    	string sLevel = "C";
    	if(IsCompareBuki(PersonData.TsuibiLevel, sLevel))
    	{
			sBuki = "雷鳴追尾弾";
			PersonData.ItemList.Add(new Item(sBuki));
			isAttached = true;
    	}
    	if(IsCompareBuki(PersonData.KousokuLevel, sLevel))
    	{
			sBuki = "雷鳴高速弾";
			PersonData.ItemList.Add(new Item(sBuki));
			isAttached = true;
    	}
    	if(IsCompareBuki(PersonData.OogataLevel, sLevel))
    	{
			sBuki = "雷鳴大型弾";
			PersonData.ItemList.Add(new Item(sBuki));
			isAttached = true;
    	}
    	if(IsCompareBuki(PersonData.MahouLevel, sLevel))
    	{
			sBuki = "雷光弾";
			PersonData.ItemList.Add(new Item(sBuki));
			isAttached = true;
    	}
    	if(IsCompareBuki(PersonData.TueLevel, sLevel))
    	{
			sBuki = "遠距離回復札";
			PersonData.ItemList.Add(new Item(sBuki));
			isAttached = true;
    	}
    	return isAttached;
    }

    public bool SetGoastBuki()
    {
    	string sBuki;
    	bool isAttached = false;
    	string sLevel = "D";
    	if(IsCompareBuki(PersonData.TsuibiLevel, sLevel))
    	{
			sBuki = "追尾霊撃弾";
			PersonData.ItemList.Add(new Item(sBuki));
			isAttached = true;
    	}
    	if(IsCompareBuki(PersonData.KousokuLevel, sLevel))
    	{
			sBuki = "高速霊撃弾";
			PersonData.ItemList.Add(new Item(sBuki));
			isAttached = true;
    	}
    	if(IsCompareBuki(PersonData.OogataLevel, sLevel))
    	{
			sBuki = "大型霊撃弾";
			PersonData.ItemList.Add(new Item(sBuki));
			isAttached = true;
    	}
    	if(IsCompareBuki(PersonData.MahouLevel, sLevel))
    	{
			sBuki = "旋風弾";
			PersonData.ItemList.Add(new Item(sBuki));
			isAttached = true;
    	}
    	if(IsCompareBuki(PersonData.TueLevel, sLevel))
    	{
			sBuki = "超回復札";
			PersonData.ItemList.Add(new Item(sBuki));
			isAttached = true;
    	}
    	return isAttached;
    }
    public bool Set_C_Buki()
    {
    	string sBuki;
    	bool isAttached = false;
    	string sLevel = "C";
    	if(IsCompareBuki(PersonData.TsuibiLevel, sLevel))
    	{
			sBuki = "吸奪追尾弾";
			PersonData.ItemList.Add(new Item(sBuki));
			isAttached = true;
    	}
    	if(IsCompareBuki(PersonData.KousokuLevel, sLevel))
    	{
			sBuki = "遠距離高速紅弾";
			PersonData.ItemList.Add(new Item(sBuki));
			isAttached = true;
    	}
    	if(IsCompareBuki(PersonData.OogataLevel, sLevel))
    	{
			sBuki = "遠距離大型紅弾";
			PersonData.ItemList.Add(new Item(sBuki));
			isAttached = true;
    	}
    	if(IsCompareBuki(PersonData.MahouLevel, sLevel))
    	{
			sBuki = "氷結弾";
			PersonData.ItemList.Add(new Item(sBuki));
			isAttached = true;
    	}
    	if(IsCompareBuki(PersonData.TueLevel, sLevel))
    	{
			sBuki = "遠距離回復札";
			PersonData.ItemList.Add(new Item(sBuki));
			isAttached = true;
    	}
    	return isAttached;
    }

    public bool SetFireBuki()
    {
    	string sBuki;
    	bool isAttached = false;
    	string sLevel = "D";
    	if(IsCompareBuki(PersonData.TsuibiLevel, sLevel))
    	{
			sBuki = "火炎追尾弾";
			PersonData.ItemList.Add(new Item(sBuki));
			isAttached = true;
    	}
    	if(IsCompareBuki(PersonData.KousokuLevel, sLevel))
    	{
			sBuki = "火炎高速弾";
			PersonData.ItemList.Add(new Item(sBuki));
			isAttached = true;
    	}
    	if(IsCompareBuki(PersonData.OogataLevel, sLevel))
    	{
			sBuki = "火炎大型弾";
			PersonData.ItemList.Add(new Item(sBuki));
			isAttached = true;
    	}
    	if(IsCompareBuki(PersonData.MahouLevel, sLevel))
    	{
			sBuki = "火術弾";
			PersonData.ItemList.Add(new Item(sBuki));
			isAttached = true;
    	}
    	if(IsCompareBuki(PersonData.TueLevel, sLevel))
    	{
			sBuki = "超回復札";
			PersonData.ItemList.Add(new Item(sBuki));
			isAttached = true;
    	}
    	return isAttached;
    }

    public bool SetFarFromBuki()
    {
    	string sBuki;
    	bool isAttached = false;
    	string sLevel = "A";
    	if(IsCompareBuki(PersonData.TsuibiLevel, sLevel))
    	{
			sBuki = "吸奪追尾弾";
			PersonData.ItemList.Add(new Item(sBuki));
			isAttached = true;
    	}
    	if(IsCompareBuki(PersonData.KousokuLevel, sLevel))
    	{
			sBuki = "遠距離高速銀弾";
			PersonData.ItemList.Add(new Item(sBuki));
			isAttached = true;
    	}
    	if(IsCompareBuki(PersonData.OogataLevel, sLevel))
    	{
			sBuki = "遠距離大型銀弾";
			PersonData.ItemList.Add(new Item(sBuki));
			isAttached = true;
    	}
    	if(IsCompareBuki(PersonData.MahouLevel, sLevel))
    	{
			sBuki = "遠距離火炎術弾";
			PersonData.ItemList.Add(new Item(sBuki));
			isAttached = true;
    	}
    	if(IsCompareBuki(PersonData.TueLevel, sLevel))
    	{
			sBuki = "遠距離回復札";
			PersonData.ItemList.Add(new Item(sBuki));
			isAttached = true;
    	}
    	return isAttached;
    }

    /// <summary>
    /// Prefers the first double whose TargetHP is at least 30% of its MaxHP, then this unit at the
    /// same threshold, then whichever has the higher TargetHP, with a tie going to the double. For
    /// this unit at 10/50 and a double at 8/40, neither reaches 30%, and 8 &lt; 10 keeps this unit.
    /// </summary>
    public PersonScript GetTargetKoutaiForCpu()
    {
    	if(PersonData.DoublePeopleList.Count > 0)
    	{
    		var vtPersons = PersonData.DoublePeopleList.Where(p =>  p.PersonData.TargetHP >= p.PersonData.MaxHP * 0.3f).ToList();
    		if(vtPersons.Count > 0)
			{
				return vtPersons.First();
			}
			else
			{
				if(PersonData.TargetHP >= PersonData.MaxHP * 0.3f)
				{
					return this;
				}

				vtPersons = PersonData.DoublePeopleList.OrderByDescending(p => p.PersonData.TargetHP).ToList();
				if(vtPersons.First().PersonData.TargetHP < PersonData.TargetHP)
				{
					return this;
				}
				return vtPersons.First();
			}
		}
		return this;
    }
    
    public bool Set2KaiBuki()
    {
    	string sBuki;
    	bool isAttached = false;
    	string sLevel = "B";
    	if(IsCompareBuki(PersonData.TsuibiLevel, sLevel))
    	{
			sBuki = "追尾連紅弾";
			PersonData.ItemList.Add(new Item(sBuki));
			isAttached = true;
    	}
    	if(IsCompareBuki(PersonData.KousokuLevel, sLevel))
    	{
			sBuki = "高速連紅弾";
			PersonData.ItemList.Add(new Item(sBuki));
			isAttached = true;
    	}
    	if(IsCompareBuki(PersonData.OogataLevel, sLevel))
    	{
			sBuki = "大型連紅弾";
			PersonData.ItemList.Add(new Item(sBuki));
			isAttached = true;
    	}
    	if(IsCompareBuki(PersonData.MahouLevel, sLevel))
    	{
			sBuki = "旋風弾";
			PersonData.ItemList.Add(new Item(sBuki));
			isAttached = true;
    	}
    	if(IsCompareBuki(PersonData.TueLevel, sLevel))
    	{
			sBuki = "遠距離回復札";
			PersonData.ItemList.Add(new Item(sBuki));
			isAttached = true;
    	}
    	return isAttached;
    }

    /// <summary>
    /// Branches are tested in order, so a keyword that appears in two branches uses the first one.
    /// Each higher set falls back down the chain when it adds nothing.
    /// </summary>
    public Item AddItemFromString(string sItemName, bool isCanGet)
    {
    	if(sItemName == "装備" || sItemName == "装備蒼" || sItemName == "装備E")
    	{
    		SetTetsuBuki();
    	}
    	else if(sItemName == "装備2" || sItemName == "装備紅" || sItemName == "装備D")
    	{
    		if(!SetHaganeBuki())
    		{
    			SetTetsuBuki();
    		}
    	}
    	else if(sItemName == "装備3" || sItemName == "装備遠" || sItemName == "装備C")
    	{
    		if(!Set_C_Buki())
    		{
    			if(!SetHaganeBuki())
    			{
					SetTetsuBuki();
    			}
    		}
    	}
    	else if(sItemName == "装備3" || sItemName == "装備遠" || sItemName == "装備B")
    	{
    		if(!SetGinEnkyori())
    		{
	    		if(!Set_C_Buki())
	    		{
	    			if(!SetHaganeBuki())
	    			{
						SetTetsuBuki();
	    			}
	    		}
	    	}
    	}
    	else if(sItemName == "装備4" || sItemName == "装備銀" || sItemName == "装備A")
    	{
    		if(!SetGinBuki())
    		{
	    		if(!SetGinEnkyori())
	    		{
		    		if(!Set_C_Buki())
		    		{
		    			if(!SetHaganeBuki())
		    			{
							SetTetsuBuki();
		    			}
		    		}
		    	}
		    }
    	}
    	else if(sItemName == "装備氷")
    	{
    		SetIceBuki();
    	}
    	else if(sItemName == "装備必")
    	{
    		SetKillBuki();
    	}
    	else if(sItemName == "装備霊")
    	{
    		SetGoastBuki();
    	}
    	else if(sItemName == "装備火" || sItemName == "装備炎")
    	{
    		SetFireBuki();
    	}
    	else if(sItemName == "装備遠2")
    	{
    		if(!SetFarFromBuki())
    		{
	    		if(!SetGinEnkyori())
	    		{
	    			if(!Set_C_Buki())
	    			{
	    				if(!SetHaganeBuki())
	    				{
							SetTetsuBuki();
						}
	    			}
	    		}
	    	}
    	}
    	else if(sItemName == "装備二" || sItemName == "装備2" || sItemName == "装備２" || sItemName == "装備二回" || sItemName =="装備２回" || sItemName == "装備2回")
    	{
    		Set2KaiBuki();
    	}
    	else if(Item.ExistItem(sItemName))
    	{
    		var item = new Item(sItemName);
    		item.CanGet = isCanGet;
    		// A unit holds up to seven items. A full friendly unit sends the item to the convoy,
    		// while a full unit of any other side gets the item returned without keeping it.
    		if(PersonData.ItemList.Count < 7)
    		{
    			PersonData.ItemList.Add(item);
    		}
    		else if(PersonData.IsMikata == 1)
    		{
    			GameStartScript.GD.YusouData.AddItem(item);
    			GameStartScript.SetHintMessage(item.DispName + "は輸送隊へ送られます");
    		}
    		return item;
    	}
    	// An unknown name returns a new 傷薬 that is not added to any list.
    	return new Item("傷薬");
    }

    public void SetTekiLevelData(List<string> argList)
    {
    	//ID ShortName CpuType TekiGroupID DispName Level 装備
    	PersonData.TekiID = argList[2];
    	PersonData.SetCpuType(argList[3]);
    	
    	PersonData.TekiGroupID = argList[4];
    	PersonData.SetDispName(argList[5]);
    	// The level column is used only when it is not "0" and the unit's "別データ" entry is ○.
    	if((argList[6] != "0") && (GameStartScript.GD.PersonInitData.GetData(ShortName, "別データ").Trim() == "○"))
    	{
    		SetLevel(argList[6]);
    	}
    	
    	if(argList.Count > 7)
    	{
    		var vtItems = argList.GetRange(7, argList.Count - 7);
    		foreach(var sItem in vtItems)
    		{
		    	AddItemFromString(sItem, false);
			}
			// When game title 1 is set and an enemy ends up with nothing equipable, every item
			// kind it holds is raised one weapon level per pass. This repeats for at most three
			// passes and stops early once a weapon in ItemBukiList becomes equipable; the log
			// marks a third pass.
			if((Global.G_dwGameTitle == 1) && (PersonData.IsMikata != 1))
			{
				//武器レベルが調整される敵に関しては、装備武器の変動を見る。
				int cnt = 0;
				if(!PersonData.ItemBukiList.Any(it => IsEquipable(it)) && !PersonData.ItemChiryouList.Any(it => IsEquipable(it)))
				{
					do
					{
						cnt++;
						var allKind = PersonData.ItemList.Where(it => it.ItemKind != E_ItemKind.E_OTHER).Select(it => it.ItemKind).Distinct().ToList();
						allKind.ForEach(it =>
						{
							PersonData.BukiLevelUp(it, 1);
						});
					}while(!PersonData.ItemBukiList.Any(it => IsEquipable(it)) && (cnt <= 2));
				}
				if(cnt > 2)
				{
					Debug.Log(ShortName + MasData);
				}
			}
			EquipDefault();
    	}
    }

    /// <summary>
    /// A level that cannot be parsed is logged with the unit name and the input, and Debug.Break
    /// pauses the editor.
    /// </summary>
    public void SetLevel(string sLevel)
    {
    	try
    	{
			PersonData.Level = int.Parse(sLevel);
			var dataContent = StageScript.GetDataContentForLevel(ShortName);
			PersonData.SetLevelData(dataContent, sLevel);
			PersonData.MyPersonScript = this;
    	}
    	catch(Exception ex)
    	{
    		Debug.Log(ShortName + ":" + sLevel + ":" + ex.Message);
    		Debug.Break();
    	}
    }
    
    /// <summary>
    /// Fills the Person from the initial data table by ShortName, then picks a default weapon.
    /// </summary>
    protected void SetData()
    {
		var dataContent = GameStartScript.GD.PersonInitData;
		PersonData.SetInitialData(dataContent, PersonData.ShortName);
		PersonData.MyPersonScript = this;
		
		EquipDefault();
    }

    /// <summary>
    /// On an empty list, the any-mode returns false and the all-mode returns true.
    /// </summary>
    public bool HasSkill(List<string> skillList, bool isAny)
    {
    	if(isAny)
    	{
    		return skillList.Any(s => HasSkill(s));
    	}
    	else
    	{
    		return skillList.All(s => HasSkill(s));
    	}
    }
    public bool HasSkill(string sSkillName)
    {
    	return PersonData.HasSkill(sSkillName);
    }

    public bool HasSkill(string sSkillName, PersonScript p)
    {
    	var hasSkill = PersonData.HasSkill(sSkillName, p);
    	if(hasSkill)
    	{
    		return true;
    	}
    	return false;
    }

    public int HasSkillChouhuku(string sSkillName)
    {
    	return PersonData.HasSkillChouhuku(sSkillName);
    }

    public bool IsHPMAX
    {
    	get
    	{
    		return (personData.HP == personData.MaxHP);
    	}
    }

    public bool HasKanarazuAttackAi()
	{
		return (HasAttackAI(E_CPU_AI_ATTACK.E_AI_ATTACK_突撃) ||
				HasAttackAI(E_CPU_AI_ATTACK.E_AI_ATTACK_ランダム) ||
				HasAttackAI(E_CPU_AI_ATTACK.E_AI_ATTACK_ダメージ) ||
				HasAttackAI(E_CPU_AI_ATTACK.E_AI_ATTACK_必殺) ||
				HasAttackAI(E_CPU_AI_ATTACK.E_AI_ATTACK_命中) ||
				HasAttackAI(E_CPU_AI_ATTACK.E_AI_ATTACK_ダメージ差));
	}

	/// <summary>
	/// True when a unit with level sPersonBuki may use an item of level sItemBuki, with letters
	/// ordered by string.Compare. "--" and any item ranked above the unit fail, as do S and SS
	/// items, except that an S unit takes anything below SS and an SS unit takes everything. Unit
	/// "B" passes item "D" but fails "A"; unit "S" passes "A" but fails "SS".
	/// </summary>
	public static bool IsCompareBuki(string sPersonBuki, string sItemBuki)
	{
		if(((sPersonBuki == "--") || (string.Compare(sItemBuki, sPersonBuki) < 0) || (sItemBuki == "SS") || (sItemBuki == "S")))
		{
			if(sPersonBuki != "SS")
			{
				return ((sPersonBuki == "S") && (sItemBuki != "SS"));
			}
		}
		return true;
	}
	/// <summary>
	/// Also true when the current level is "--".
	/// </summary>
	public static bool IsCompareBuki2(string ccBuki, string currentBuki)
    {
    	return (IsCompareBuki(ccBuki, currentBuki) || (currentBuki == "--"));
    }

	/// <summary>
	/// An item with Kaisuu 0 is never equipable. The listed unique items are tied to particular
	/// ShortNames, and 巫女 may also use 追尾銀弾 at any level. Other items follow the unit's level for
	/// that kind, and E_OTHER or unknown kinds return false.
	/// </summary>
	public bool IsEquipable(Item item)
    {
    	if(item.Kaisuu == 0)
    	{
    		return false;
    	}

    	if((PersonData.ShortName == "巫女") && (item.BaseName == "追尾銀弾"))
    	{
    		return true;
    	}
		if(item.BaseName == "陰陽玉")
		{
			if(PersonData.ShortName == "巫女")
			{
				return true;
			}
			return false;
		}
		if((item.BaseName == "魔閃極光弾") || (item.BaseName == "魔閃極光弾2"))
		{
			if(PersonData.ShortName == "幽香")
			{
				return true;
			}
			return false;
		}
		if(item.BaseName == "究極冷凍剣")
		{
			if(PersonData.ShortName == "チルノ")
			{
				return true;
			}
			return false;
		}
		if(item.BaseName == "真月弓")
		{
			if(PersonData.ShortName == "永琳")
			{
				return true;
			}
			return false;
		}
		if(item.BaseName == "境界弾")
		{
			if(PersonData.ShortName == "紫")
			{
				return true;
			}
			return false;
		}
		if(item.BaseName == "蓬莱の玉の枝")
		{
			if(PersonData.ShortName == "輝夜")
			{
				return true;
			}
			return false;
		}
		if(item.BaseName == "サードアイ")
		{
			if(PersonData.ShortName == "さとり" || PersonData.ShortName == "こいし")
			{
				return true;
			}
			return false;
		}
		if(item.BaseName == "十拳剣")
		{
			if(PersonData.ShortName == "依姫")
			{
				return true;
			}
			return false;
		}
		if((item.BaseName == "月光扇") || (item.BaseName == "月光扇2"))
		{
			if(PersonData.ShortName == "豊姫")
			{
				return true;
			}
			return false;
		}
		if(item.BaseName == "魂縛深淵弾")
		{
			if(PersonData.ShortName == "大妖精2")
			{
				return true;
			}
			return false;
		}
		switch(item.ItemKind)
		{
			case E_ItemKind.E_KOUSOKU:
				return IsCompareBuki(personData.KousokuLevel, item.BukiLevel);
			case E_ItemKind.E_HOMING:
				return IsCompareBuki(personData.TsuibiLevel, item.BukiLevel);
			case E_ItemKind.E_OOGATA:
				return IsCompareBuki(personData.OogataLevel, item.BukiLevel);
			case E_ItemKind.E_FUDA:
				return IsCompareBuki(personData.TueLevel, item.BukiLevel);
			case E_ItemKind.E_MAHOU:
				return IsCompareBuki(personData.MahouLevel, item.BukiLevel);
			default:
				return false;
		}
    }

	/// <summary>
	/// Only E_OTHER items with uses left can be used. Healing items need HP below maximum, the gems
	/// have level rules, 毒消し needs poison, the listed valuables are never usable, and any other
	/// name is usable.
	/// </summary>
	public bool IsUsable(Item item)
	{
    	if(item.Kaisuu == 0)
    	{
    		return false;
    	}
    	if(item.ItemKind == E_ItemKind.E_OTHER)
		{
			switch(item.BaseName)
			{
				case "傷薬":
				case "特効薬":
					return personData.HP < personData.MaxHP;
				case "進化の宝玉":
					return ((PersonData.Level <= 20) && !PersonData.IsUpperClass() && (personData.Level >= 10));
				case "転生の宝玉":
					return (PersonData.Level >= 10);
				case "毒消し":
					return PersonData.IsPoison;
				case "黒曜石":
				case "翡翠":
				case "黄金":
				case "ちいさなコイン":
				case "想いのカケラ":
					return false;
				default:
					return true;
			}
		}
		return false;
	}

    public void Equip(Item item)
    {
		personData.EquipItem = item;
    }

	/// <summary>
	/// Keeps the current weapon while it is still in the item list, even if it is no longer
	/// equipable. Otherwise it picks the first equipable item, or none.
	/// </summary>
	public void EquipDefault()
	{
		if(!PersonData.ItemList.Any(i => (PersonData.EquipItem == i)))
		{
			if(personData.ItemList.Any(i => IsEquipable(i)))
			{
				Equip(personData.ItemList.First(i => IsEquipable(i)));
			}
			else
			{
				Equip(null);
			}
		}
	}

    public string AttackNumStr
    {
    	get
    	{
        	if(AttackNum(1) < 0)
        	{
        		return "--";
        	}
            return AttackNum(1).ToString();
        }
    }
    
    /// <summary>
    /// The two named items always give 10. Otherwise the base stat (Maryoku2 for magic damage,
    /// Chikara2 otherwise) plus Iryoku × dwTokkou plus the level bonus is used. Chikara2 12, Iryoku
    /// 5, dwTokkou 3 and level A give 12 + 15 + 2 = 29. With nothing equipped the result is 0.
    /// </summary>
    public int AttackNum(int dwTokkou)
    {
    	if(PersonData.EquipItemName == "追尾侵蝕弾" || PersonData.EquipItemName == "高速侵蝕弾")
    	{
    		return 10;
    	}

    	int num = 0;
		if(personData.EquipItem != null)
        {
        	if(personData.EquipItem.IsMahouDamage())
        	{
            	num = personData.Maryoku2 + personData.EquipItem.Iryoku * dwTokkou;
            }
            else
            {
            	num = personData.Chikara2 + personData.EquipItem.Iryoku * dwTokkou;
            }
        }
        return num + AttackBukiHosei();
    }

    /// <summary>
    /// 飛行 units get no terrain modifier. Other units use the terrain type of the square they stand
    /// on.
    /// </summary>
    public int GetChikeiKaihiHosei()
    {
		if(!HasSkill("飛行"))
		{
			string sMas = StageScript.MapData.GetMasData(MasData).EMas;
			return Chikei.GetChikeiKaihiHosei(sMas);
		}
		return 0;
    }

	protected int GetChikeiShubiHosei()
    {
		if(!HasSkill("飛行"))
		{
			string sMas = StageScript.MapData.GetMasData(MasData).EMas;
			return Chikei.GetChikeiShubiHosei(sMas);
		}
		return 0;
    }
   	public int ShubiButsuriNum
   	{
   		get
   		{
   			return (personData.Shubi2 + GetChikeiShubiHosei());
   		}
   	}
   	
   	public int ShubiMabouNum
   	{
   		get
   		{
   			return (personData.Mabou2 + GetChikeiShubiHosei());
   		}
   	}
   	
    /// <summary>
    /// Half of Waza2, rounded down, plus the item's Hissatsu; Waza2 15 gives 7 + Hissatsu. With no
    /// item it is 0.
    /// </summary>
    public float HissatsuNum
    {
        get
        {
        	int num = 0;
        	if(personData.EquipItem != null)
        	{
        		if(personData.EquipItem.ItemKind == E_ItemKind.E_MAHOU)
        		{
            		num = (personData.Waza2 / 2) + personData.EquipItem.Hissatsu;
            	}
            	else
            	{
            		num = (personData.Waza2 / 2) + personData.EquipItem.Hissatsu;
            	}
            }
            return num;
        }
    }
    public string HissatsuStr
    {
    	get
    	{
	    	if(HissatsuNum < 0)
	    	{
	    		return "--";
	    	}
	        return HissatsuNum.ToString();
	    }
    }
    public int HissatsuKaihi
    {
        get
        {
        	return personData.Kouun;
        }
    }

    /// <summary>
    /// 5 per supporting unit level from CommonFunctions.GetShienPeopleLevel, capped at 30; a count
    /// of 7 gives 35, which is capped to 30. The two 必殺 versions below use 3 per level and reach
    /// the cap at 10.
    /// </summary>
    public float ShienMeichuuHosei
    {
    	get
		{
    		int cnt = CommonFunctions.GetShienPeopleLevel(this, 3);
    		int num = cnt * 5;
    		return num > 30 ? 30 : num;
		}
    }
    public float ShineKaihiHosei
    {
    	get
		{
    		int cnt = CommonFunctions.GetShienPeopleLevel(this, 3);
    		int num = cnt * 5;
    		return num > 30 ? 30 : num;
		}
    }
    public float ShineHissatuHosei
    {
    	get
		{
    		int cnt = CommonFunctions.GetShienPeopleLevel(this, 3);
    		int num = cnt * 3;
    		return num > 30 ? 30 : num;
		}
    }
    public float ShineHissatuKaihiHosei
    {
    	get
		{
    		int cnt = CommonFunctions.GetShienPeopleLevel(this, 3);
    		int num = cnt * 3;
    		return num > 30 ? 30 : num;
		}
    }
    
    /// <summary>
    /// Waza2 plus half of Kouun2, rounded down, plus the level bonus and the item's Meichuu; an
    /// unarmed unit has 0.
    /// </summary>
    public float MeichuuNum
    {
        get
        {
        	if(personData.EquipItem != null)
        	{
            	return personData.Waza2 + personData.Kouun2 / 2 + MeichuuBukiHosei() + personData.EquipItem.Meichuu;
            }
            else
            {
            	return 0;
            }
        }
    }
    /// <summary>
    /// A unit with Kizetsu has 0. Otherwise the item's Omosa is reduced by Chikara2 within 0 and
    /// its own value; weight 8 with Chikara2 5 leaves 3. The result is Hayasa2 minus that weight
    /// plus half of Kouun2, kept at 0 or above.
    /// </summary>
    public float KaihiNum
    {
        get
        {
        	if(PersonData.IsKizetsu)
        	{
        		return 0;
        	}

        	int omosa = 0;
        	if(personData.EquipItem != null)
        	{
        		omosa = personData.EquipItem.Omosa;
        	}

        	CommonFunctions.NumUp(ref omosa, -personData.Chikara2, 0, omosa);
        	var kaihi = personData.Hayasa2 - omosa + personData.Kouun2 / 2;
			CommonFunctions.NumUp(ref kaihi, 0, 0, kaihi);
            return kaihi;
        }
    }

    /// <summary>
    /// Kinds without a level field, such as E_OTHER, give "--".
    /// </summary>
    protected string GetBukiLevel(E_ItemKind eKind)
    {
    	var sLevel = "--";
    	switch(eKind)
    	{
		case E_ItemKind.E_MAHOU:
			sLevel = personData.MahouLevel;
			break;
		case E_ItemKind.E_FUDA:
			sLevel = personData.TueLevel;
			break;
		case E_ItemKind.E_KOUSOKU:
			sLevel = personData.KousokuLevel;
			break;
		case E_ItemKind.E_HOMING:
			sLevel = personData.TsuibiLevel;
			break;
		case E_ItemKind.E_OOGATA:
			sLevel = personData.OogataLevel;
			break;
		}
		return sLevel;
    }

    /// <summary>
    /// Attack bonus by the level for the equipped item's kind: SS 5, S 3, A 2, B 1, anything else
    /// 0.
    /// </summary>
    public int AttackBukiHosei()
    {
	    if(personData.EquipItem != null)
        {
        	var sLevel = GetBukiLevel(personData.EquipItem.ItemKind);
        	switch(sLevel)
        	{
            	case "SS":
            		return 5;
            	case "S":
            		return 3;
            	case "A":
            		return 2;
            	case "B":
            		return 1;
            }
    	}
    	return 0;
    }
    /// <summary>
    /// Hit bonus by the same level: 10 for SS or S, 5 for A or B, otherwise 0.
    /// </summary>
    public int MeichuuBukiHosei()
    {
    	if(personData.EquipItem != null)
    	{
        	var sLevel = GetBukiLevel(personData.EquipItem.ItemKind);
        	switch(sLevel)
        	{
        		case "SS":
        		case "S":
            		return 10;
            	case "A":
            	case "B":
            		return 5;
            }
    	}
    	return 0;
    }
    
    /// <summary>
    /// Only kinds whose level is not "--" are listed, under one-character keys.
    /// </summary>
    public Dictionary<string, string> GetUsableBukiLevel()
    {
    	var vvtRet = new Dictionary<string, string>();
    	if(personData.KousokuLevel != "--")
    	{
    		vvtRet.Add("速", personData.KousokuLevel);
    	}
    	if(personData.TsuibiLevel != "--")
    	{
    		vvtRet.Add("追", personData.TsuibiLevel);
    	}
    	if(personData.OogataLevel != "--")
    	{
    		vvtRet.Add("大", personData.OogataLevel);
    	}
    	if(personData.TueLevel != "--")
    	{
    		vvtRet.Add("札", personData.TueLevel);
    	}
    	if(personData.MahouLevel != "--")
    	{
    		vvtRet.Add("魔", personData.MahouLevel);
    	}
    	return vvtRet;
    }


	/// <summary>
	/// Handles the attack-sprite animation; the methods below forward to it.
	/// </summary>
	AttackDotAction m_tAttackDotAction = new AttackDotAction();

	public void AttackDotInit(string sKey, bool isAttack)
	{
		m_tAttackDotAction.AttackDotInit(sKey, this, ShortName, isAttack);
	}
	/// <summary>
	/// Finalizing a parent also finalizes each double.
	/// </summary>
	public void AttackDotFinalize()
	{
		m_tAttackDotAction.AttackDotFinalize();
		PersonData.DoublePeopleList.ForEach(p => p.AttackDotFinalize());
	}

	public void MoveAttackDot(bool isLeft, bool isKaihi)
	{
		MoveAttackDot(isLeft, isKaihi, false);
	}
	
	public void MoveAttackDot(bool isLeft, bool isKaihi, bool isDotStop)
	{
		m_tAttackDotAction.Move(isLeft, isKaihi, isDotStop);
	}
	
	public void DrawAttackDot(float x, float y, Vector3 rotation, bool isKaihi, int layer)
	{
		m_tAttackDotAction.Draw(x, y, rotation, isKaihi, layer);
	}

	/// <summary>
	/// Needs an equipped item, since it reads EquipItem directly.
	/// </summary>
	public int GetJustAttackDoneCnt()
	{
		return PersonData.EquipItem.GetJustAttackDoneCnt();
	}
	public int GetDotTaikiAttackMotionCnt()
	{
		return m_tAttackDotAction.GetTaikiMotionCnt() + m_tAttackDotAction.GetAttackMotionCnt();
	}
	public int GetDotHasshaCnt()
	{
		return m_tAttackDotAction.GetTaikiMotionCnt() + m_tAttackDotAction.GetHasshaCnt();
	}	
	public int GetDotHasshaCnt2()
	{
		return m_tAttackDotAction.GetTaikiMotionCnt() + m_tAttackDotAction.GetHasshaCnt2();
	}
	/// <summary>
	/// Number of counts between the two shot timings, taken straight from the animation helper.
	/// </summary>
	public int GetDotHasshaTaikiCnt()
	{
		return m_tAttackDotAction.GetHasshaCnt2() - m_tAttackDotAction.GetHasshaCnt();
	}

	public AttackDotAction DotAction
	{
		get
		{
			return m_tAttackDotAction;
		}
	}

	/// <summary>
	/// A child's index is its position in the parent's DoublePeople plus 1, and a parent uses 0;
	/// the second double therefore gets 2. A parent first sets up each double with the same
	/// arguments.
	/// </summary>
	public void InitAnime(bool isLeft, PersonScript pTarget, int dwKyori)
	{
		int nIndex = 0;
		if(PersonData.ParentPerson != null)
		{
			nIndex = PersonData.ParentPerson.PersonData.DoublePeopleList.IndexOf(this) + 1;
		}
		else
		{
			PersonData.DoublePeopleList.ForEach(p => p.InitAnime(isLeft, pTarget, dwKyori));
		}
		m_AttackAnimePosition = new AttackAnimePerson(nIndex, isLeft, this, pTarget, dwKyori);
	}

	public AttackAnimePerson AnimePosition
	{
		get
		{
			return m_AttackAnimePosition;
		}
	}
	
}
