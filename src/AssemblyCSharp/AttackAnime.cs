/*
 * Plays one attack exchange between an attacker and a defender, each joined by the people in their
 * DoublePeopleList. The constructor builds both people lists and one BulletManager per attacker.
 * MoveAnime runs the per-frame logic and DrawAnime draws it. Until the first DrawAnime call
 * re-runs DotInit and sets m_isDotInit, MoveAnime stops after the before-skill step, so no
 * collision frame can be recorded before something has been drawn. IsEnd waits for every dot,
 * bullet and skill display to finish and for m_dwCnt to pass the collision frame, then hands the
 * bullet managers over to Attack.m_staticBulletManager.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


namespace AssemblyCSharp
{
	/// <summary>
	/// 攻撃アニメ.
	/// </summary>
	public class AttackAnime : AttackAnimeBase
	{
		//攻撃者のリスト
		private List<PersonScript> m_vAtkPeople;
		//防御者のリスト
		private List<PersonScript> m_vDefPeople;

		/// <summary>
		/// Holds one manager per attacking person, in the order of m_vAtkPeople. Only the
		/// constructor fills it, and InitDotSecond keeps it as it is.
		/// </summary>
		protected List<BulletManager> m_vtBulletManagerList = new List<BulletManager>();

		//攻撃側の攻撃アニメカメラの移動
		protected Vector2 m_cameraPositionDif = new Vector2();

		/// <summary>
		/// Holds the frame at which a bullet first reported a collision. int.MaxValue means no
		/// collision yet, which keeps IsEnd and IsJustAttackDone false.
		/// </summary>
		private int m_dwShoutotsuNum = int.MaxValue;

		private bool m_isDotInit = false;

		/// <summary>
		/// Once this counter reaches 10 it is reset to 10 before each increment, so the zoom target
		/// is applied again on every later waiting frame.
		/// </summary>
		private int m_dwCameraZoomTaikiCnt = 0;

		public AttackAnime(BaseTurn attackTurn, int dwKyori):base(attackTurn)
		{
	
			//ドット絵を初期化
			m_dwKyori = dwKyori;
			m_dwShoutotsuNum = int.MaxValue;
			m_vAtkPeople = new List<PersonScript>();
			m_vDefPeople = new List<PersonScript>();
			// The lists must be filled before InitAnime and the bullet managers below read them.
			DotInit();

			m_vAtkPeople.ForEach(p => p.InitAnime(IsAttackLeft, m_pDef, dwKyori));
			m_vDefPeople.ForEach(p => p.InitAnime(!IsAttackLeft, m_pAtk, dwKyori));

			// Bullet manager names follow list order, so the second attacker gets "A_1".
			m_vAtkPeople.ForEach(p => m_vtBulletManagerList.Add(new BulletManager(attackTurn, p.AnimePosition.PositionRect, 
				m_pDef.AnimePosition.PositionRect, "A_" + m_vAtkPeople.IndexOf(p), p)));
		}

		/// <summary>
		/// 全て終了したかを返します
		/// </summary>
		/// <returns></returns>
		public override bool IsEnd()
		{
			if (IsInitDone())
			{
				if (m_vAtkPeople.All(p => p.DotAction.IsEnd))
				{
					if (m_vDefPeople.All(p => p.DotAction.IsEnd))
					{
						if (m_vtBulletManagerList.All(b => b.IsEnd()))
						{
							if (m_vtAttackSkillList.All(skill => skill.IsDispEnd()))
							{
								if (m_vtDefSkillList.All(skill => skill.IsDispEnd()))
								{
									// The comparison is strict, so a collision at frame 12 lets
									// IsEnd return true from count 13 onward.
									if (m_dwCnt > m_dwShoutotsuNum)
									{
										// The bullets are destroyed, but their managers stay alive
										// in the static list.
										m_vtBulletManagerList.ForEach(b => b.DestoryBullets());
										Attack.m_staticBulletManager.AddRange(m_vtBulletManagerList);
										return true;
									}
								}
							}
						}
					}
				}
			}
			
			return false;
		}

		/// <summary>
		/// ドットの初期化が終わっているかを返します
		/// </summary>
		/// <returns></returns>
		protected bool IsInitDone()
		{
			return m_isDotInit;
		}

		/// <summary>
		/// 二回目用のドットを初期化する
		/// </summary>
		public void InitDotSecond()
		{
			// Only the people lists are rebuilt here; the bullet managers from the constructor are
			// kept.
			m_vAtkPeople = new List<PersonScript>();
			m_vDefPeople = new List<PersonScript>();
			DotInit();

			m_vAtkPeople.ForEach(p => p.InitAnime(IsAttackLeft, m_pDef, m_dwKyori));
			m_vDefPeople.ForEach(p => p.InitAnime(!IsAttackLeft, m_pAtk, m_dwKyori));
		}

		protected void DotInit()
		{
			//攻撃者
			m_vAtkPeople.Clear();
			m_vAtkPeople.Add(m_pAtk);
			m_pAtk.PersonData.DoublePeopleList.ForEach(p => m_vAtkPeople.Add(p));
			// The main attacker is always first, so it gets "attackDot_A0" and its companions
			// follow in order.
			m_vAtkPeople.ForEach(p => p.AttackDotInit("attackDot_A" + m_vAtkPeople.IndexOf(p), true));

			//防御者
			m_vDefPeople.Clear();
			m_vDefPeople.Add(m_pDef);
			m_pDef.PersonData.DoublePeopleList.ForEach(p => m_vDefPeople.Add(p));
			m_vDefPeople.ForEach(p => p.AttackDotInit("attackDot_D" + m_vDefPeople.IndexOf(p), false));
		}

		protected int GetDotMotionCnt()
		{
			return m_pAtk.GetDotTaikiAttackMotionCnt();
		}

		public int GetJustAttackDoneCnt()
		{
			return m_pAtk.GetJustAttackDoneCnt() + GetDotMotionCnt();
		}

		public override bool IsJustAttackDone()
		{
			return m_dwCnt == m_dwShoutotsuNum;
		}

		public virtual bool IsJustKaihiDone()
		{	
			// The dodge window opens one frame before the collision and lasts 70 frames after it:
			// a collision at 20 gives true for counts 19 through 90.
			return m_dwCnt + 1  >= m_dwShoutotsuNum && !(m_dwCnt > m_dwShoutotsuNum + 70);
		}

		public virtual bool IsShoutotsuDoneForMigawari()
		{
			return m_dwShoutotsuNum <= m_dwCnt;
		}

		public override void MoveAnime()
		{
			//攻撃スキルが終了したとき
			if (!IsEndBeforeSkillEnd())
			{
				MoveBeforeSkillToEnd();
			}

			if (!IsInitDone())
			{
				return;
			}

			//しょうとつと判定
			if (m_dwShoutotsuNum == int.MaxValue)
			{
				if (m_vtBulletManagerList.Any(b => b.IsShoutotsu()))
				{
					// Recording the next frame means IsJustAttackDone turns true on the following
					// count.
					m_dwShoutotsuNum = m_dwCnt + 1;
				}
			}

			// The defender's skill keeps moving on every frame that any bullet reports a
			// collision, until its display ends.
			if (m_vtBulletManagerList.Any(b => b.IsShoutotsu()) && !IsDefMoveSkillEnd)
			{
				MoveDefSkill();
			}
 
			AttackAnimeCamera.Move();

			//攻撃側が待機してる
			if (m_dwCnt >= m_pAtk.DotAction.GetTaikiMotionCnt() && this.IsType<AttackTurn>() && !IsAtkMoveSkillEnd)
			{
				if (IsEndBeforeSkillEnd())
				{
					//攻撃者スキルを移動
					MoveAttackSkill();
				}
			}
			//タンポ―ねの間
			else if (m_dwCnt < m_pAtk.DotAction.GetTaikiMotionCnt() && m_dwKyori > 1)
			{
				//カメラズームタイミング
				if (m_dwCameraZoomTaikiCnt >= 10 || m_attackTurn.GetCurrnetAttackTurnNum() > 0)
				{
					m_dwCameraZoomTaikiCnt = 10;
					AttackAnimeCamera.CameraTargetPosition = m_pAtk.AnimePosition.PositionRect.center;
					AttackAnimeCamera.TargetSize = 1f;
				}
				m_dwCameraZoomTaikiCnt++;

				//ドットキャラが動かないようにする
				m_vAtkPeople.ForEach(p => p.MoveAttackDot(IsAttackLeft, false, true));
				m_vDefPeople.ForEach(p => p.MoveAttackDot(!IsAttackLeft, m_attackTurn.IsKaihi && IsJustKaihiDone(), true));
			}
			//攻撃者のスキル移動がおわってない
			else if(!IsAtkMoveSkillEnd && this.IsType<AttackTurn>())
			{
				//ドットキャラが動かないようにする
				m_vAtkPeople.ForEach(p => p.MoveAttackDot(IsAttackLeft, false, true));
				m_vDefPeople.ForEach(p => p.MoveAttackDot(!IsAttackLeft, m_attackTurn.IsKaihi && IsJustKaihiDone(), false));
			}
			else
			{
				//それ以外
				m_vtBulletManagerList.ForEach(b => b.Move());
				// Bullets only advance in this branch, after the attacker's wait motion and skill
				// display are over.
				m_vAtkPeople.ForEach(p => p.MoveAttackDot(IsAttackLeft, false));
				m_vDefPeople.ForEach(p => p.MoveAttackDot(!IsAttackLeft, m_attackTurn.IsKaihi && IsJustKaihiDone(), false));
			}
		}

		protected bool IsAtkMoveSkillEnd
		{
			get
			{
				return m_vtAttackSkillList.All(atk => atk.IsDispEnd()); 
			}
		}

		protected override void MoveEffect()
		{
			base.MoveEffect();
		}

		protected bool IsAttackLeft
		{
			get 
			{
				// This decides the mirroring used in MoveAnime and DrawAnime.
				return m_pAtk == m_pLeft;
			}
		}

		protected override void DrawAnime(bool isAfterAttack)
		{
			if (!IsInitDone())
			{
				// At close range (distance 1 or less) the camera centres on the attacker straight
				// away, with no zoom delay.
				if (m_dwKyori <= 1)
				{
					AttackAnimeCamera.CameraTargetPosition = m_pAtk.AnimePosition.PositionRect.center;
				}
				// Rebuilds the lists from the current DoublePeopleList; the flag makes this happen
				// only once.
				DotInit();
				m_isDotInit = true;
			}

			// Whichever side stands on the left is rotated 180° around Y, so the two sides face
			// each other.
			m_vAtkPeople.ForEach(p => {Rect tRect = p.AnimePosition.PositionRect; p.DrawAttackDot(tRect.xMin + AttackAnimeCamera.CameraDefVector2.x, tRect.yMin + AttackAnimeCamera.CameraDefVector2.y, 
				IsAttackLeft ? new Vector3(0f, 180f, 0f) : Vector3.zero, false, p.AnimePosition.Layer); });

			m_vDefPeople.ForEach(p => {Rect tRect = p.AnimePosition.PositionRect; p.DrawAttackDot(tRect.xMin + AttackAnimeCamera.CameraDefVector2.x, tRect.yMin + AttackAnimeCamera.CameraDefVector2.y, 
				!IsAttackLeft ? new Vector3(0, 180f, 0) : Vector3.zero, m_attackTurn.IsKaihi && IsJustKaihiDone(), p.AnimePosition.Layer); });

			// After the attack, only the people are drawn, not the bullets.
			if (!isAfterAttack)
			{
				m_vtBulletManagerList.ForEach(b => b.Draw(AttackAnimeCamera.CameraDefVector2));
			}
		}

		protected override void DrawEffect()
		{
			base.DrawEffect();
		}

		public override void SetMojiEffect(string sString, int fontSize, Color color, PersonScript pTarget)
		{
		}

		public override void SetAttackEffect()
		{
		}
	}
}
