/*
 * Base for the per-turn battle animations. The constructor reads the attacker, defender and sides
 * from a BaseTurn, turns the two to face each other, keeps their starting squares and builds the
 * skill caption lists for both sides. Each frame the owner calls Move, which runs the subclass's
 * MoveAnime, advances one queued effect and the frame counter, and puts both persons back on their
 * starting squares once IsEnd is true. Draw then shows the effects, the subclass animation, the
 * started skill captions and any migawari HP display. Captions of consecutive turns are
 * coordinated through the previous turn's Anime, found by turn index.
 */
#region using
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
#endregion

namespace AssemblyCSharp
{
		/// <summary>
		/// 攻撃アニメ基底クラス
		/// </summary>
		public abstract class AttackAnimeBase
		{
				/// <summary>
				/// True when the defender's square has a smaller x or a smaller y than the
				/// attacker's.
				/// </summary>
				protected bool m_isHpDispChange;
				protected BaseTurn m_attackTurn;
				protected PersonScript m_pLeft;
				protected PersonScript m_pRight;
				/// <summary>
				/// Animation frame counter, advanced in Move; subclasses read it to step their
				/// motion.
				/// </summary>
				protected int m_dwCnt = 0;
				protected PersonScript m_pAtk, m_pDef;
				protected E_Muki m_eAtkMuki, m_eDefMuki;
				protected int m_difX, m_difY;
				protected Mas attackMotoMas, defMotoMas;
				protected float m_dwSpeed;
				protected float m_dwY;

				protected List<Effect> m_vtEffect;

				protected int m_dwKyori;

				protected List<SkillDisp> m_vtAttackSkillList = new List<SkillDisp> ();
				protected List<SkillDisp> m_vtDefSkillList = new List<SkillDisp> ();

				/*==============*/
				/*   メソッド   */
				/*==============*/
				protected AttackAnimeBase (BaseTurn attackTurn)
				{
						m_pAtk = attackTurn.AttackPerson;
						m_pDef = attackTurn.DefPerson;
						m_attackTurn = attackTurn;
						m_pLeft = m_attackTurn.LeftPerson;
						m_pRight = m_attackTurn.RightPerson;
						m_vtEffect = new List<Effect> ();
						// Compares the squares as they are before either person is moved by the
						// animation.
						m_isHpDispChange = (m_pDef.MasData.m_x < m_pAtk.MasData.m_x
						|| m_pDef.MasData.m_y < m_pAtk.MasData.m_y);
						// Facing is skipped while the turn is in the CPU-thinking state.
						if (attackTurn.ENormalState != E_NormalState.E_CPU_THINKING) {
								SetAttackMuki (m_pAtk, m_pDef);
						}
						// Speed per frame scaled by frame rate, e.g. FPS 60 gives 10/60 ≈ 0.167.
						m_dwSpeed = 10f / (float)GameStartScript.GD.FPS;

						// Starting squares, restored in Move when the animation ends unless
						// SetRescueFlg was called.
						attackMotoMas = m_pAtk.MasData;
						defMotoMas = m_pDef.MasData;

						m_dwY = Attack.ScreenY;

						InitSkillDisp ();
				}

				protected void InitSkillDisp ()
				{
						// Both sides' captions share a key built from the attacker's ShortName.
						string skey = m_pAtk.ShortName + "skillDisp";
						// The index handed to each SkillDisp starts at the list's full count, not
						// at zero, and rises by one per distinct name. For example, names
						// {"A","A","B"} give count 3, so A gets 3 and B gets 4.
						int cnt = m_attackTurn.AtkSkillNameList.Count;
						//同一スキルの多段攻撃ならスキルテロップは分割しない
						m_attackTurn.AtkSkillNameList.Distinct ().Select (s => s).ToList ().ForEach (ski => {
								m_vtAttackSkillList.Add (new SkillDisp (skey, m_pAtk, ski, (m_pAtk == m_pLeft), cnt++));
						});
						if (m_attackTurn.IsHissatsu ()) {
						}
						int cnt2 = m_attackTurn.DefSkillNameList.Count;
						m_attackTurn.DefSkillNameList.Distinct ().Select (s => s).ToList ().ForEach (ski => {
								m_vtDefSkillList.Add (new SkillDisp (skey, m_pDef, ski, m_pDef == m_pLeft, cnt2++));
						});

						//魅切りスキル
						m_attackTurn.AtkMikirareNameList.Distinct ().Select (s => s).ToList ().ForEach (ski => {
								// The linked caption for the mikiri skill goes on the side
								// opposite the attacker. It is added only if the defender list
								// does not already hold that skill name; otherwise the link passed
								// on is null.
								SkillDisp otherParam = new SkillDisp (skey, m_pDef, ski.sMikiriSkill, m_pAtk != m_pLeft, cnt2);
								if (!m_vtDefSkillList.Any (skill => skill.SkillName == ski.sMikiriSkill)) {
										m_vtDefSkillList.Add (otherParam);
										cnt2++;
								} else {
										otherParam = null;
								}
								m_vtAttackSkillList.Add (new SkillDispMikirare (skey, m_pAtk, ski.sName, (m_pAtk == m_pLeft), cnt++, otherParam, m_vtDefSkillList));
						});
						m_attackTurn.DefMikirareNameList.Distinct ().Select (s => s).ToList ().ForEach (ski => {
								// Mirror of the loop above: the caption for the defender's
								// mikirare entries goes on the attacker's list unless a caption
								// with that name is already there.
								SkillDisp otherParam = new SkillDisp (skey, m_pAtk, ski.sMikiriSkill, m_pDef != m_pLeft, cnt);
								if (!m_vtAttackSkillList.Any (skill => skill.SkillName == ski.sMikiriSkill)) {
										m_vtAttackSkillList.Add (otherParam);
										cnt++;
								} else {
										otherParam = null;
								}
								m_vtDefSkillList.Add (new SkillDispMikirare (skey, m_pDef, ski.sName, (m_pDef == m_pLeft), cnt2++, otherParam, m_vtAttackSkillList));
						});
				}

				/// <summary>
				/// 攻撃側、防御側の方向をセットします
				/// </summary>
				public void SetAttackMuki (PersonScript pAtk, PersonScript pDef)
				{
						// The axis with the larger gap decides facing, and a tie goes horizontal.
						// For example, attacker (2,3) and defender (5,4) give difX 3 and difY 1,
						// so the attacker faces MIGI and the defender faces HIDARI.
						m_difY = pDef.MasData.m_y - pAtk.MasData.m_y;
						m_difX = pDef.MasData.m_x - pAtk.MasData.m_x;
						if (Math.Abs (m_difX) >= Math.Abs (m_difY)) {
								if (m_difX > 0) {
										m_eAtkMuki = E_Muki.MIGI;
										m_eDefMuki = E_Muki.HIDARI;
								} else {
										m_eAtkMuki = E_Muki.HIDARI;
										m_eDefMuki = E_Muki.MIGI;
								}
						} else {
								if (m_difY > 0) {
										m_eAtkMuki = E_Muki.UE;
										m_eDefMuki = E_Muki.SHITA;
								} else {
										m_eAtkMuki = E_Muki.SHITA;
										m_eDefMuki = E_Muki.UE;
								}
						}
						pAtk.SetMuki (m_eAtkMuki, false);
						pDef.SetMuki (m_eDefMuki, false);
				}

				bool m_isRescue = false;

				public void SetRescueFlg ()
				{
						m_isRescue = true;
				}

				public virtual void Move ()
				{
						MoveAnime ();
						MoveEffect ();
						// Animations without motion, and distance 1, count at once. Otherwise
						// counting waits until the camera target is within 20 px of the attacker's
						// centre, or until more than 180 waiting frames have passed. After that it
						// keeps counting.
						if (this is AttackNoAnime || this is ChiryouNoAnime || m_dwKyori == 1) {
								m_dwCnt++;
						} else if (m_dwCnt > 0) {
								m_dwCnt++;
						} else if (Math.Abs (AttackAnimeCamera.CameraTargetPosition.x - m_pAtk.AnimePosition.PositionRect.center.x) <= 20 || dwDummyCnt > 180) {
								m_dwCnt++;
						} else {
								dwDummyCnt++;
						}

						// Without the rescue flag, both persons return to the squares saved in the
						// constructor.
						if (IsEnd () && !m_isRescue) {
								m_pAtk.SetMasDirectly (attackMotoMas, true, false);
								m_pDef.SetMasDirectly (defMotoMas, true, false);
						}
				}

				/// <summary>
				/// Frames spent waiting for the camera before m_dwCnt starts.
				/// </summary>
				int dwDummyCnt = 0;
				public abstract void MoveAnime ();

				public abstract bool IsEnd ();

				public abstract bool IsJustAttackDone ();

				protected bool IsDefMoveSkillEnd {
						get {
								// True for an empty list, since All over no items is true.
								return m_vtDefSkillList.All (ski => ski.IsDispEnd ());
						}
				}

				protected void MoveBeforeSkillToEnd ()
				{
						// Forces every caption of the previous attack turn to its end state; it
						// does nothing on the first turn.
						int num = m_attackTurn.GetCurrnetAttackTurnNum ();
						if (num > 0) {
								BaseTurn turn = m_attackTurn.GetAttackTurn (num - 1);
								turn.Anime.SkillMoveToEnd ();
						}
				}

				public void SkillMoveToEnd ()
				{
						m_vtAttackSkillList.ForEach (ski => {
								ski.MoveToEnd ();
						});
						m_vtDefSkillList.ForEach (ski => {
								ski.MoveToEnd ();
						});
				}

				protected bool IsSkillMoveToEnd ()
				{
						return (m_vtAttackSkillList.All (ski => ski.IsAllEnd) && m_vtDefSkillList.All (ski => ski.IsAllEnd));
				}

				protected bool IsEndBeforeSkillEnd ()
				{
						// On the first turn there is no earlier caption to wait for, so this
						// returns true.
						int num = m_attackTurn.GetCurrnetAttackTurnNum ();
						if (num > 0) {
								BaseTurn turn = m_attackTurn.GetAttackTurn (num - 1);
								return turn.Anime.IsSkillMoveToEnd ();
						}
						return true;
				}

				protected void MoveSkill (List<SkillDisp> vtSkillList)
				{
						// All started captions advance. When the number started equals the number
						// reporting IsNextOk, the first caption not yet started gets one Move, so
						// the captions chain one after another. With none started, 0 equals 0 and
						// the first is moved at once.
						vtSkillList.Where (ski => ski.IsStart).ToList ().ForEach (sk => {
								sk.Move ();
						});
						if (vtSkillList.Count (ski => ski.IsStart) == vtSkillList.Count (ski => ski.IsNextOk)) {
								if (vtSkillList.Count > vtSkillList.Count (ski => ski.IsStart)) {
										vtSkillList.Where (ski => !ski.IsStart).ToList ().First ().Move ();
								}
						}
				}

				protected void MoveAttackSkill ()
				{
						MoveSkill (m_vtAttackSkillList);
				}

				protected void MoveDefSkill ()
				{
						MoveSkill (m_vtDefSkillList);
				}

				/// <summary>
				/// The type parameter named Type hides System.Type here; this returns true when the
				/// turn object is of that type.
				/// </summary>
				protected bool IsType<Type> ()
				{
						if (m_attackTurn != null && m_attackTurn is Type)
								return true;
						return false;
				}

				protected virtual void MoveEffect ()
				{
						// Only the first unfinished effect moves, so queued effects play one at a
						// time in the order added. Finished ones are then dropped.
						if (m_vtEffect.Any (ef => !ef.IsEnd ())) {
								m_vtEffect.First (ef => !ef.IsEnd ()).Move ();
						}
						m_vtEffect.RemoveAll (ef => ef.IsEnd ());
				}

				/// <summary>
				/// エフェクトの描画
				/// </summary>
				protected virtual void DrawEffect ()
				{
						// Draws the same single effect that MoveEffect advances.
						if (m_vtEffect.Any (ef => !ef.IsEnd ())) {
								m_vtEffect.First (ef => !ef.IsEnd ()).Draw ();
						}
				}

				protected virtual void DrawMigawari ()
				{
						if (m_attackTurn.m_pMigawari != null) {
								if (this is AttackAnime) {
										if (((AttackAnime)this).IsShoutotsuDoneForMigawari ()) {
												Rect rect = new Rect (m_attackTurn.m_pMigawari.AnimePosition.PositionRect);
												rect.width = 200;
												rect.height = 40;
												if (rect.x > Screen.width / 2) {
														rect.x -= 100;
												} else {
														rect.x += 100;
												}
												m_attackTurn.m_pMigawari.DrawHPMove (rect, "0");
										}
								} else {
										m_attackTurn.m_pMigawari.DrawHPMove ();
								}
						}
				}

				public virtual void Draw (bool isAfterAttack)
				{
						DrawEffect ();
						DrawAnime (isAfterAttack);
						DrawSkill ();
						DrawMigawari ();
				}

				protected abstract void DrawAnime (bool isAfterAttack);

				/// <summary>
				/// スキル演出の表示
				/// </summary>
				protected void DrawSkill ()
				{
						m_vtAttackSkillList.Where (ski => ski.IsStart).ToList ().ForEach (sk => {
								sk.Draw ();
						});
						m_vtDefSkillList.Where (ski => ski.IsStart).ToList ().ForEach (sk => {
								sk.Draw ();
						});
				}

				public static void DrawHPGage (string sKey, Rect rectBox, PersonScript p, float hpWidth, float hpHeight, int dwHPMaxLine, bool isWaku)
				{
						//枠だけにかんする処理
						if (isWaku) {
								NGUI2D.DrawBrightFlatOutline ("atkHP" + sKey, rectBox, p.UnitColor, true, 0.8f, -6);
								Color pColor = p.UnitColor;
								NGUI2D.SetObjColor ("atkHP" + sKey, pColor);
						}
						//HPのデフォルト値
						Rect rect2 = new Rect (rectBox.x + 10, rectBox.yMin + 2.5f, hpWidth, hpHeight);
						Rect rect3 = new Rect (rect2.xMin, rect2.yMax, hpWidth, hpHeight);

						int drawnCnt = 0;
						// Above 100 HP, "HPBar0" bars for indices 2L to 3L−1 and 3L to 4L−1 are
						// drawn first, and drawnCnt moves the start of the lower row's HPBar loop
						// past them.
						if (p.PersonData.HP > 100) {
								for (int j = dwHPMaxLine * 2; j < p.PersonData.MaxHP && j < dwHPMaxLine * 3; j++) {
										NGUI2D.DrawUITexture (sKey + "HP1Bar" + j, rect3, "HPBar0", true, false, 1f, -3);
										rect3.x += hpWidth;
										drawnCnt++;
								}
								for (int j = dwHPMaxLine * 3; j < p.PersonData.MaxHP && j < dwHPMaxLine * 4; j++) {
										NGUI2D.DrawUITexture (sKey + "HP1Bar" + j, rect2, "HPBar0", true, false, 1f, -3);
										rect2.x += hpWidth;
										drawnCnt++;
								}
						}

						for (int j = drawnCnt; j < p.PersonData.HP && j < dwHPMaxLine; j++) {
								NGUI2D.DrawUITexture (sKey + "HP1Bar" + j, rect3, "HPBar", true, false, 1f, -5);
								rect3.x += hpWidth;
						}
						for (int j = p.PersonData.HP; j < p.PersonData.MaxHP && j < dwHPMaxLine; j++) {
								NGUI2D.DrawUITexture (sKey + "HP2Bar" + j, rect3, "HPBar2", true, false, 1f, -4);
								rect3.x += hpWidth;
						}
						for (int j = dwHPMaxLine < drawnCnt ? drawnCnt : dwHPMaxLine; j < p.PersonData.HP && j < dwHPMaxLine * 2; j++) {
								NGUI2D.DrawUITexture (sKey + "HP1Bar" + j, rect2, "HPBar", true, false, 1f, -5);
								rect2.x += hpWidth;
						}
						for (int j = p.PersonData.HP < dwHPMaxLine ? dwHPMaxLine : p.PersonData.HP; j < p.PersonData.MaxHP && j < dwHPMaxLine * 2; j++) {
								NGUI2D.DrawUITexture (sKey + "HP2Bar" + j, rect2, "HPBar2", true, false, 1f, -4);
								rect2.x += hpWidth;
						}
				}

				public virtual void SetMojiEffect (string sString, int fontSize, Color color, PersonScript pTarget)
				{
						Vector2 vec = pTarget.ScreenPoint;
						// The text effect is queued, so it waits behind any effect already in
						// progress.
						m_vtEffect.Add (new MojiEffect (sString, fontSize, color, vec));
				}

				public virtual void SetAttackEffect ()
				{
						//何もしない
						//AttackのOverrideで使用する。
				}
		}
}
