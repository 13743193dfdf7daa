/*
 * Runs the turn-start phase as a state. The constructor fills the queues through
 * SetJoutaiChangePeople, and Engun entries are collected for both turn sides. HP-change queues are
 * filled only when m_isPlayerTurn is 1. Each frame, Move drains the work in a fixed order. First
 * come the Engun entries one at a time, then every m_vtKaihukuIssei entry together, then
 * m_vtKaihuku entries one at a time with the camera on each target. Last come the turn-start setup
 * and an optional save prompt before m_isEnd is set. Draw follows the same priority, so it shows
 * whichever phase is active.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace AssemblyCSharp
{
	public class TurnStart : BaseState
	{
		private List<PersonScript> m_tKaihukuMasPeople;
		private List<PersonScript> m_tKaihukuSkillPeople;
		private Dictionary<PersonScript, List<PersonScript>> m_tChiryouSkillPeople;
		private List<Kaihuku> m_vtKaihuku;
		private Kaihuku m_tKaihuku;
		private BulletDataBase effect;
		private List<Kaihuku> m_vtKaihukuIssei;
		private List<Engun> m_vtEngun;
		private Engun m_tEngun;
		private MessageDisp m_tMessageScript;
		private SaveLoad m_AutoSave;
		private Confirm m_confirm;

		public TurnStart()
		{
			this.SetJoutaiChangePeople();
			// TurnStart runs on each live person after the queues have been built from their
			// current state.
			GameStartScript.GD.AllPeopleLive(false).ForEach(delegate(PersonScript p)
			{
				p.TurnStart();
			});
			if (GameStartScript.GStageScript.GetStageData().m_dwTurnNum > 0)
			{
				CommonFunctions.ResetSound();
			}
		}

		protected void SetDamage(List<PersonScript> people, float rate, int damageMin, int damageMax)
		{
			bool isTaihou = false;
			people.ForEach(delegate(PersonScript p)
			{
				if (CommonFunctions.IsKakuritsu100(rate))
				{
					EffectData.SetEffect3D(p.MasData, "GroundHit01*size=0.8");
					int num = UnityEngine.Random.Range(damageMin, damageMax);
					if (num + 1 >= p.PersonData.TargetHP)
					{
						num = p.PersonData.TargetHP - 2;
					}
					if (num > 0)
					{
						this.m_vtKaihuku.Add(new Kaihuku(p, -num));
						isTaihou = true;
					}
				}
			});
			// When anything was queued, a sound and a screen effect are set up; Move and Draw
			// advance that effect alongside the HP changes.
			if (this.m_vtKaihukuIssei.Count > 0 || isTaihou)
			{
				GameStartScript.GD.AudioSound.PlayAsSE("大砲", false);
				this.effect = EffectData.GetBulletData("TornadoEffect*alpha=0.7*x=90", 2, EffectMoveType.E_ONCESAISEI);
				this.effect.m_rotation = new Vector3(-1f, 1f);
				this.effect.CenterX = (float)Screen.width - 100f;
				this.effect.CenterY = 100f;
			}
		}

		protected void SetDamageByEarthquake(List<PersonScript> people, float rate, int damageMin, int damageMax)
		{
			bool isTaihou = false;
			people.ForEach(delegate(PersonScript p)
			{
				if (CommonFunctions.IsKakuritsu100(rate))
				{
					EffectData.SetEffect3D(p.MasData, "GroundHit01*size=0.8");
					int num = UnityEngine.Random.Range(damageMin, damageMax);
					if (num + 1 >= p.PersonData.TargetHP)
					{
						num = p.PersonData.TargetHP - 2;
					}
					if (num > 0)
					{
						this.m_vtKaihukuIssei.Add(new Kaihuku(p, -num));
						isTaihou = true;
					}
				}
			});
			if (this.m_vtKaihukuIssei.Count > 0 || isTaihou)
			{
				GameStartScript.GD.AudioSound.PlayAsSE("大砲", false);
			}
		}

		protected void SetJoutaiChangePeople()
		{
			// Engun entries are filtered by turn side: value 1 keeps IsMikata 2, value 0 keeps
			// IsMikata 0, and any other value keeps none.
			if (GameStartScript.GStageScript.GetStageData().m_isPlayerTurn == 1)
			{
				this.m_vtEngun = (from eng in GameStartScript.GStageScript.GetEngunListThisTurn()
				where eng.IsMikata == 2
				select eng).ToList<Engun>();
			}
			else if (GameStartScript.GStageScript.GetStageData().m_isPlayerTurn == 0)
			{
				this.m_vtEngun = (from eng in GameStartScript.GStageScript.GetEngunListThisTurn()
				where eng.IsMikata == 0
				select eng).ToList<Engun>();
			}
			else
			{
				this.m_vtEngun = new List<Engun>();
			}

			// The queues are created empty here, so outside player turn 1 they stay empty and Move
			// skips straight to the finishing step.
			this.m_tChiryouSkillPeople = new Dictionary<PersonScript, List<PersonScript>>();
			this.m_vtKaihuku = new List<Kaihuku>();
			this.m_vtKaihukuIssei = new List<Kaihuku>();

			if (GameStartScript.GStageScript.GetStageData().m_isPlayerTurn == 1)
			{
				List<PersonScript> source = (from p in GameStartScript.GD.AllPeopleLive(false)
				where p.MasData.IsKaihuku()
				select p).ToList<PersonScript>();
				List<PersonScript> source2 = (from p in GameStartScript.GD.AllPeopleLive(false)
				where p.HasSkill("回復")
				select p).ToList<PersonScript>();
				// People already at full HP get no terrain-based or skill-based entry.
				this.m_tKaihukuMasPeople = (from p in source
					where !p.IsHPMAX
					select p).ToList<PersonScript>();
				this.m_tKaihukuSkillPeople = (from p in source2
					where !p.IsHPMAX
					select p).ToList<PersonScript>();
				List<PersonScript> list = (from p in GameStartScript.GD.AllPeopleLive(false)
				where p.HasSkill("治癒")
				select p).ToList<PersonScript>();
				list.ForEach(delegate(PersonScript p)
				{
					// Each holder of the skill is paired with the nearby people that GetAllPerson
					// returns, limited to its own IsMikata2 side and not at full HP. Holders with
					// no such people get no dictionary entry.
					List<PersonScript> list2 = (from p2 in CommonFunctions.GetAllPerson(p, 1, 1, false, false)
					where p.PersonData.IsMikata2 == p2.PersonData.IsMikata2 && !p2.IsHPMAX
					select p2).ToList<PersonScript>();
					if (list2.Count > 0)
					{
						this.m_tChiryouSkillPeople.Add(p, list2);
					}
				});
				// Queue order is skill-based entries, then terrain-based, then per-healer targets,
				// then poison, then stage damage, then revivals. One person can get several
				// entries. The skill amount is 30% of MaxHP, rounded with Math.Round's default
				// to-even rule: MaxHP 25 gives 7.5, which becomes 8.
				this.m_tKaihukuSkillPeople.ForEach(delegate(PersonScript k)
				{
					this.m_vtKaihuku.Add(new Kaihuku(k, (int)Math.Round((double)(k.PersonData.MaxHP * 0.3f))));
				});
				this.m_tKaihukuMasPeople.ForEach(delegate(PersonScript k)
				{
					// The terrain amount is MaxHP times the Chikei.GetKaifuku percentage for the
					// person's square, then rounded.
					this.m_vtKaihuku.Add(new Kaihuku(k, (int)Math.Round((double)((float)k.PersonData.MaxHP * (float)Chikei.GetKaifuku(k.MasData.EMas) / 100f))));
				});
				this.m_tKaihukuMasPeople.Clear();
				this.m_tChiryouSkillPeople.Keys.ToList<PersonScript>().ForEach(delegate(PersonScript pMoto)
				{
					this.m_tChiryouSkillPeople[pMoto].ForEach(delegate(PersonScript pTarget)
					{
						// Each target gets half of the healer's Maryoku2, rounded.
						this.m_vtKaihuku.Add(new Kaihuku(pTarget, (int)Math.Round((double)(pMoto.PersonData.Maryoku2 / 2f))));
					});
				});
				List<PersonScript> list3 = (from p in GameStartScript.GD.AllPeopleLive(false)
				where p.PersonData.IsPoison
				select p).ToList<PersonScript>();
				list3.ForEach(delegate(PersonScript p)
				{
					// Poison takes 10% of MaxHP per PoisonLevel, and the int cast truncates toward
					// zero: MaxHP 25 at level 1 gives -2.5, which becomes -2.
					this.m_vtKaihuku.Add(new Kaihuku(p, (int)((float)(-(float)p.PersonData.MaxHP) * 0.1f * p.PersonData.PoisonLevel)));
				});
				// Stage-, turn- and title-specific checks queue extra damage; the first branch
				// also writes an event flag.
				if (GameStartScript.GStageScript.GetStageData().m_dwStage == "11" && GameStartScript.GStageScript.GetStageData().m_dwTurnNum % 2 == 0 && Global.G_dwGameTitle == 0)
				{
					this.SetDamage(GameStartScript.GD.AllPeopleLive(false), 20f, 3, 5);
					GameStartScript.GD.setting2.vvtEvent["11"][15] = 1;
				}
				else if (GameStartScript.GStageScript.GetStageData().m_dwStage == "5" && GameStartScript.GD.setting2.vvtEvent["5"][5] != 0 && GameStartScript.GD.setting2.vvtEvent["5"][17] == 0 && (GameStartScript.GStageScript.GetStageData().m_dwTurnNum - GameStartScript.GD.setting2.vvtEvent["5"][87]) % 3 == 0 && Global.G_dwGameTitle == 1)
				{
					List<PersonScript> kaname = (from p in GameStartScript.GD.AllTekiPeople(true)
					where p.DispName == "要石"
					select p).ToList<PersonScript>();
					if (kaname.Count > 0)
					{
						// The reach is 2 when Nanido is -1 and 3 otherwise. Affected people are
						// those within that distance of any matching enemy, excluding a fixed set
						// of short names.
						int dwKyori = GameStartScript.GD.setting1.Nanido == -1 ? 2 : 3;
						List<PersonScript> ppl = (from p in GameStartScript.GD.AllPeopleLive(false)
						where !new List<string>
						{
							"ミスティア",
							"文",
							"衣玖",
							"青娥",
							"天子"
						}.Contains(p.ShortName)
						select p).ToList<PersonScript>();
						ppl = (from p in ppl
						where kaname.Any((PersonScript r) => CommonFunctions.GetKyori(r, p) <= dwKyori)
						select p).ToList<PersonScript>();
						if (ppl.Count > 0)
						{
							// The camera is pointed at the first matching enemy before the
							// simultaneous hits are queued.
							GameStartScript.GCameraScript.SetCameraTarget(kaname.First<PersonScript>().MasData);
							this.SetDamageByEarthquake(ppl, 100f, 10, 10);
						}
					}
				}
				// Each revived person is moved to an empty neighbouring square. Their ReviveTime
				// is counted up, and they get 2 to 5 HP, because the upper bound of 6 is excluded.
				foreach (PersonScript current in GameStartScript.GD.AllRevivePeople)
				{
					Mas arroundEmptyMas = CommonFunctions.GetArroundEmptyMas(current.MasData, current, false, true);
					current.SetMasDirectly(arroundEmptyMas, true, true);
					current.PersonData.ReviveTime++;
					this.m_vtKaihuku.Add(new Kaihuku(current, UnityEngine.Random.Range(2, 6)));
				}
				// UpdateJoutai runs after all amounts are computed, so the amounts above use the
				// state from before this update.
				GameStartScript.GD.AllPeopleLive(false).ForEach(delegate(PersonScript p)
				{
					p.PersonData.UpdateJoutai();
				});
			}
		}

		public override void Move()
		{
			// One Engun entry is handled per frame, and every frame spent here returns early, so
			// nothing else advances until this queue is empty.
			if (this.m_vtEngun.Count > 0 || this.m_tEngun != null)
			{
				if (this.m_tEngun == null)
				{
					this.m_tEngun = this.m_vtEngun.First<Engun>();
					this.m_vtEngun.Remove(this.m_tEngun);
					if (this.m_tEngun.IsCommand())
					{
						this.m_tMessageScript = new MessageDisp(this.m_tEngun.MakePersonString, false);
					}
					// The camera is retargeted only when the spawn square is more than 3 away from
					// its current target. With no current target, the default of 10 forces the
					// move.
					if (this.m_tEngun.ShutsugenMas != null && !this.m_tEngun.ArgList[0].StartsWith("*TG"))
					{
						int num = 10;
						if (GameStartScript.GCameraScript.CameraMasTarget != null)
						{
							num = CommonFunctions.GetKyori(GameStartScript.GCameraScript.CameraMasTarget, this.m_tEngun.ShutsugenMas);
						}
						if (num > 3)
						{
							GameStartScript.GCameraScript.SetCameraTarget(this.m_tEngun.ShutsugenMas);
						}
					}
				}
				// Command entries keep their message running across frames until it ends. Other
				// entries create their people in a single frame.
				if (this.m_tEngun.IsCommand())
				{
					this.m_tMessageScript.Move();
					if (this.m_tMessageScript.IsEnd)
					{
						this.m_tMessageScript = null;
						this.m_tEngun = null;
						return;
					}
				}
				else
				{
					MessageDisp.MakePerson(this.m_tEngun.ArgList, this.m_tEngun.IsMikata);
					this.m_tEngun = null;
				}
				return;
			}
			// With every queue empty, the turn is finished off. On a player turn this means an
			// enemy range update and an optional cursor jump to the main person. Otherwise dark
			// lights are cleared, and on turn value 0 SetDoubleOrTripleKoutai2 runs on each live
			// enemy with DoublePeople.
			if (this.m_tKaihuku == null && this.m_vtKaihuku.Count == 0 && this.m_vtKaihukuIssei.Count == 0)
			{
				if (GameStartScript.GStageScript.GetStageData().m_isPlayerTurn == 1)
				{
					GameStartScript.GStageScript.SetTekiRangeUpdate(true);
					if (Global.setting3.IsAutoCursor == 1)
					{
						PersonScript personData = GameStartScript.GD.GetPersonData(Global.MainPersonName);
						CursorScript.SetTargetCursorMas(personData.MasData);
						CursorScript.SetTargetCursorMasDirectly();
					}
				}
				else
				{
					DrawMassLight.ClearDarkLights();
					if (GameStartScript.GStageScript.GetStageData().m_isPlayerTurn == 0)
					{
						List<PersonScript> list = (from pTeki in GameStartScript.GD.AllTekiPeople(false)
						where pTeki.PersonData.DoublePeople.Count > 0 && !pTeki.IsDead
						select pTeki).ToList<PersonScript>();
						list.ForEach(delegate(PersonScript pTeki)
						{
							CommonFunctions.SetDoubleOrTripleKoutai2(pTeki);
						});
					}
				}
				// The save prompt appears on player turns whose number is a multiple of 5, when
				// Nanido is 0 and the setting is on. A "yes" (IsNo 0) runs the save over several
				// frames before ending. Any other answer ends at once.
				if (GameStartScript.GD.setting1.Nanido == 0 && GameStartScript.GStageScript.GetStageData().m_dwTurnNum % 5 == 0 && GameStartScript.GStageScript.GetStageData().m_isPlayerTurn == 1 && Global.setting3.Is5TurnSave == 1)
				{
					if (this.m_confirm == null)
					{
						this.m_confirm = new Confirm("５ターン毎、開始時にセーブできます。\nセーブしますか？");
					}
					if (this.m_confirm.IsEnd)
					{
						if (this.m_confirm.IsNo == 0)
						{
							if (this.m_AutoSave == null)
							{
								this.m_AutoSave = new SaveLoad(true, false, false);
							}
							this.m_AutoSave.Move();
							if (this.m_AutoSave.IsEnd)
							{
								this.m_AutoSave = null;
								this.m_confirm = null;
								this.m_isEnd = true;
							}
						}
						else
						{
							this.m_confirm = null;
							this.m_isEnd = true;
						}
					}
					else
					{
						this.m_confirm.Move();
					}
				}
				else
				{
					this.m_confirm = null;
					this.m_isEnd = true;
				}
				return;
			}
			// Simultaneous entries start only once the camera has stopped. Each entry moves every
			// frame, and entries whose Move returns true are removed.
			if (this.m_vtKaihukuIssei.Count > 0)
			{
				if (GameStartScript.GCameraScript.IsMoveEnd())
				{
					this.m_vtKaihukuIssei.RemoveAll((Kaihuku t) => t.Move());
					if (this.effect != null)
					{
						List<BulletDataBase> list2 = new List<BulletDataBase>();
						this.effect.Move(ref list2);
						this.effect.MoveBullet(null);
					}
				}
				return;
			}
			if (this.m_tKaihuku == null)
			{
				// The next entry is dequeued and the camera sent to it. Its Move waits until the
				// camera stops, and the slot is cleared when it reports done.
				this.m_tKaihuku = this.m_vtKaihuku[0];
				this.m_vtKaihuku.RemoveAt(0);
				GameStartScript.GCameraScript.SetCameraTarget(this.m_tKaihuku.MasData);
			}
			if (this.effect != null)
			{
				List<BulletDataBase> list3 = new List<BulletDataBase>();
				this.effect.Move(ref list3);
				this.effect.MoveBullet(null);
			}
			if (GameStartScript.GCameraScript.IsMoveEnd() && this.m_tKaihuku.Move())
			{
				this.m_tKaihuku = null;
				return;
			}
		}

		public override void Draw()
		{
			// Simultaneous entries are drawn without HP bars; a single current entry is drawn with
			// its bar.
			if (this.m_vtKaihukuIssei.Count > 0)
			{
				this.m_vtKaihukuIssei.ForEach(delegate(Kaihuku kai)
				{
					kai.Draw(false);
				});
				if (this.effect != null)
				{
					this.effect.Draw("dummykey", Vector2.zero);
				}
				return;
			}
			if (this.m_tKaihuku != null)
			{
				this.m_tKaihuku.Draw();
				if (this.effect != null)
				{
					this.effect.Draw("dummykey", Vector2.zero);
				}
			}
			if (this.m_AutoSave != null)
			{
				this.m_AutoSave.Draw();
				return;
			}
			if (this.m_confirm != null)
			{
				this.m_confirm.Draw();
			}
		}
	}
}
