/*
 * Plays a plain attack without sprite frames, timing everything from m_dwCnt against
 * GameStartScript.GD.FPS. It moves the chosen transform toward the target and back and spawns one
 * hit effect at the halfway tick. It finishes after a full FPS of ticks once every effect in
 * m_vtEffect has ended. The constructor picks the transform according to ParentPerson and
 * DoublePeople.
 */
using System;
using System.Linq;
using UnityEngine;

namespace AssemblyCSharp
{
	public class AttackNoAnime:AttackAnimeBase
	{
		Transform m_tTrans;
		public AttackNoAnime (BaseTurn baseTurn):base(baseTurn)
		{
			// A lone person moves its own transform. A parent with DoublePeople moves its child 0.
			// A member moves the parent's child at its DoublePeople index plus one.
			m_tTrans = m_pAtk.transform;

			if (m_pAtk.PersonData.ParentPerson == null && m_pAtk.PersonData.DoublePeople.Count==0) {//人が一人の場合
				
			}else if(m_pAtk.PersonData.ParentPerson == null){
				m_tTrans=m_pAtk.transform.GetChild (0).transform;
			}else{
				int num=m_pAtk.PersonData.ParentPerson.PersonData.DoublePeople.IndexOf (m_pAtk.ShortName);
				m_tTrans=m_pAtk.PersonData.ParentPerson.transform.GetChild (num+1).transform;
			}
			


		}

		protected void MoveForward ()
		{
			// The step is split by Manhattan distance, so difX 3, difY 1 and speed 4 move (3, 0,
			// 1). The y difference maps to the z axis.
			float shortenMove = Math.Abs (m_difX) + Math.Abs (m_difY);
			m_tTrans.transform.Translate (
				m_dwSpeed * m_difX / shortenMove, 0,
				m_dwSpeed * m_difY / shortenMove);
			
		}

		protected void MoveBack ()
		{
			float shortenMove = Math.Abs (m_difX) + Math.Abs (m_difY);
			m_tTrans.Translate ( - m_dwSpeed * m_difX / shortenMove, 0,
				- m_dwSpeed * m_difY / shortenMove);
			
		}

		/// <summary>
		/// 通常攻撃を発射する。
		/// </summary>
		/// <returns><c>true</c>, if just attack done was ised, <c>false</c> otherwise.</returns>
		public override bool IsJustAttackDone ()
		{
			//攻撃をここでした
			return m_dwCnt == GameStartScript.GD.FPS / 2;
		}

		//終わりました。
		public override bool IsEnd ()
		{
			return m_dwCnt >= GameStartScript.GD.FPS && m_vtEffect.All (e => e.IsEnd ());
		}

		public override void MoveAnime ()
		{
			if (!IsEndBeforeSkillEnd ()) {
				MoveBeforeSkillToEnd ();
			} else {
				MoveAttackSkill();
			}
			if (!IsDefMoveSkillEnd) {
				MoveDefSkill ();
			}

			// At 60 FPS it moves forward on ticks 20–29 and back on 30–39. The two windows are
			// equal, so the transform ends where it began.
			if (m_dwCnt < GameStartScript.GD.FPS / 2 && m_dwCnt >= GameStartScript.GD.FPS / 3) {
				MoveForward();
			} else if (m_dwCnt >= GameStartScript.GD.FPS / 2 && m_dwCnt < GameStartScript.GD.FPS / 1.5f) {
				MoveBack();
			}


			//ここで攻撃を発射
			if (IsJustAttackDone ()) {
				// Named attackers get their own effect before the hissatsu check applies.
				if (m_pAtk.ShortName == "チルノ") {
					EffectPrefab.SetEffect3D ("iceExplosionBase", defMotoMas,
						6, Vector3.zero, 3);
				}else if(m_pAtk.ShortName=="ルーミア"){
					EffectPrefab.SetEffect3D ("blackHoleBase", defMotoMas,
						6, Vector3.zero, 3);
				}else if(m_pAtk.ShortName=="衣玖"){
					EffectPrefab.SetEffect3D ("LightningBlast", defMotoMas,
						6, Vector3.zero, 3);
				}else if(m_attackTurn.IsHissatsu()){
					EffectPrefab.SetEffect3D ("hitEffect4Base", defMotoMas,
						20, Vector3.zero, 6,0.5f);
				}else{
					EffectPrefab.SetEffect3D ("miniHitEffect", defMotoMas,
						20, Vector3.zero, 3,0.5f);
				}

			}
				


		}

		/// <summary>
		/// 通常攻撃のアニメ、防御アニメ、共にここを使う。
		/// </summary>
		/// <param name="isAfterAttack">.</param>
		protected override void DrawAnime (bool isAfterAttack)
		{
		}
	}
}
