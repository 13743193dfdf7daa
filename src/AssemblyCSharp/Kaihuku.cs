/*
 * Applies one signed HP change to a single person and animates it, with Move called once per frame
 * until it returns true. The first call records the HP the person should end at. Once the camera
 * has stopped, the HP target is raised once. Later frames play the queued effects and, after a
 * short wait, call HPMove until the shown HP settles. Draw shows the current effect and, while
 * work remains, the moving HP bar.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AssemblyCSharp
{
	internal class Kaihuku
	{
		private PersonScript m_pTarget;
		private bool m_isUpDone;
		private bool m_isDamage;
		private int m_dwKaihuku;
		private int m_dwTargetKaihuku;
		private int m_dwTaikiCnt;
		private Effect m_tEffect;
		private List<Effect> m_vtKaihukuEffect;
		private bool isInit;

		public Kaihuku(PersonScript p, int dwKaihuku)
		{
			this.m_dwKaihuku = dwKaihuku;
			this.m_pTarget = p;
			// A negative amount marks damage, which suppresses the ground effect in Move; zero
			// counts as not damage.
			this.m_isDamage = (dwKaihuku < 0);
		}

		public Mas MasData
		{
			get
			{
				return this.m_pTarget.MasData;
			}
		}

		protected virtual void AddEffect()
		{
			this.m_vtKaihukuEffect.Add(new MojiEffectForSkill(this.m_dwKaihuku.ToString(), 22, Color.green, this.m_pTarget.ScreenPoint));
		}

		protected virtual void InitEffect()
		{
			this.m_vtKaihukuEffect = new List<Effect>();
			this.AddEffect();
		}

		protected virtual void MoveEffect()
		{
			// The effect list is built lazily on the first frame that reaches MoveEffect.
			if (this.m_vtKaihukuEffect == null)
			{
				this.InitEffect();
			}
			// Only the head of the list plays; when it reports IsEnd it is removed, and the next
			// call picks up the following entry.
			if (this.m_tEffect == null && this.m_vtKaihukuEffect.Count > 0)
			{
				this.m_tEffect = this.m_vtKaihukuEffect[0];
			}
			if (this.m_tEffect != null)
			{
				this.m_tEffect.Move();
				if (this.m_tEffect.IsEnd())
				{
					this.m_vtKaihukuEffect.Remove(this.m_tEffect);
					this.m_tEffect = null;
				}
			}
		}

		public bool Move()
		{
			if (!this.isInit)
			{
				// The end value is taken before UpTargetHP changes TargetHP: TargetHP 20 with an
				// amount of -5 gives 15, which IsHPMoveEnd compares HP against.
				this.m_dwTargetKaihuku = this.m_pTarget.PersonData.TargetHP + this.m_dwKaihuku;
				this.isInit = true;
			}
			if (GameStartScript.GCameraScript.IsMoveEnd())
			{
				if (!this.m_isUpDone)
				{
					this.m_pTarget.UpTargetHP(this.m_dwKaihuku);
					this.m_isUpDone = true;
				}
				else
				{
					this.MoveEffect();
					// m_dwTaikiCnt counts frames: from 0 to 30 it only waits, with the ground
					// effect started at 0. Above 30, HPMove runs each frame.
					if (this.m_dwTaikiCnt > 30)
					{
						this.m_pTarget.HPMove();
					}
					else
					{
						if (this.m_dwTaikiCnt == 0 && !this.m_isDamage)
						{
							EffectPrefab.SetEffect3D("sacredGround", this.m_pTarget.MasData, 5f, Vector3.zero, 3f, 0.5f, false, Color.white);
						}
						this.m_dwTaikiCnt++;
					}
				}
			}
			// After HP settles the counter keeps rising each frame, and finishing also needs 60
			// frames and an empty effect list.
			if (this.IsHPMoveEnd)
			{
				this.m_dwTaikiCnt++;
				if (this.IsEnd)
				{
					NGUI2D.UpdateDrawOff();
				}
			}
			return this.IsEnd;
		}

		protected bool IsHPMoveEnd
		{
			get
			{
				// HP counts as settled when it equals the recorded end value, when it is at
				// maximum, or when the person is dead with DeadCnt at 0.
				return this.m_pTarget.PersonData.HP == this.m_dwTargetKaihuku || this.m_pTarget.IsHPMAX || (this.m_pTarget.IsDead && this.m_pTarget.PersonData.DeadCnt == 0);
			}
		}

		protected bool IsEnd
		{
			get
			{
				return this.IsHPMoveEnd && this.m_dwTaikiCnt >= 60 && this.m_vtKaihukuEffect.Count == 0 ;
			}
		}

		public void Draw(bool isHpDraw)
		{
			this.DrawEffect();
			if (isHpDraw && this.m_isUpDone && !this.IsEnd)
			{
				this.m_pTarget.DrawHPMove();
			}
		}

		public void Draw()
		{
			this.Draw(true);
		}

		protected virtual void DrawEffect()
		{
			if (this.m_tEffect != null && !this.m_tEffect.IsEnd())
			{
				this.m_tEffect.Draw();
			}
		}
	}
}
