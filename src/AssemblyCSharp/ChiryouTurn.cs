/*
 * Implements BaseTurn's hooks for healing with a card. GetDamageNum picks the heal amount from the
 * equipped card. SetDamageExp turns the HP actually restored into card experience. ActionDone
 * applies the card's effect: two cards only cure ailments or set a magic-defence bonus, and the
 * area cards also heal a filtered list of other allies through SetKaihuku.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace AssemblyCSharp
{
	/// <summary>
	/// 札による治療ターン
	/// </summary>
	public class ChiryouTurn : BaseTurn
	{
		/// <summary>
		/// eState goes to the base; SaudouTurn sets m_eNormalState from eNormalState itself.
		/// </summary>
		public ChiryouTurn (PersonScript pChiryou, PersonScript pTarget, E_NormalState eNormalState, List<BaseTurn> vtBaseTurn, int dwKyori, E_NormalState eState)
			: base (pChiryou, pTarget, vtBaseTurn, dwKyori, eState)
		{
		}

		public override void Init ()
		{
			base.Init ();
			// SetKaihuku shows the healed number through m_tAnime.
			m_tAnime = new ChiryouNoAnime (this);
		}

		/// <summary>
		/// 治療に命中補正はない
		/// </summary>
		protected override void CheckOtherHosei ()
		{
		}

		/// <summary>
		/// 回復量: 魔力 + 札の攻撃力。全快札は最大HP、回復しない札は0。
		/// </summary>
		public override int GetDamageNum ()
		{
			// No equipped card means no healing.
			if (m_pAttack.PersonData.EquipItem == null) {
				return 0;
			}
			switch (m_pAttack.PersonData.EquipItem.BaseName) {
			case "回復札":
			case "超回復札":
			case "遠距離回復札":
			case "聖域札":
			case "神霊札":
				// Example: Maryoku2 12 with a card of Iryoku 5 heals 17.
				return m_pAttack.PersonData.Maryoku2 + m_pAttack.PersonData.EquipItem.Iryoku;
			case "全快札":
				// The full-heal card returns the target's whole max HP, not the missing part.
				return m_pDef.PersonData.MaxHP;
			default:
				return 0;
			}
		}

		/// <summary>
		/// 経験値: 10 + 実際に回復するHP (例: 残り8で回復量12なら18)
		/// </summary>
		protected override void SetDamageExp ()
		{
			// HP missing on the target, capped at the heal amount so that overhealing earns no
			// experience; missing 30 with heal 17 counts 17.
			int dwKaihuku = m_pDef.PersonData.MaxHP - m_pDef.PersonData.TargetHP;
			if (dwKaihuku > m_dwDamage) {
				dwKaihuku = m_dwDamage;
			}
			m_dwFudaExp = 10 + dwKaihuku;
		}

		/// <summary>
		/// 札の効果を反映
		/// </summary>
		protected override void ActionDone ()
		{
			switch (m_sBukiName) {
			case "厄除札":
				// This card and the next one never call SetKaihuku, so they show no number and
				// heal nothing.
				m_pDef.PersonData.ResetJoutaiHenka ();
				m_pDef.SetDotColor (m_pDef.PersonData.UnitJoutaiColor);
				break;
			case "対魔札":
				m_pDef.PersonData.MabouBonus = 6;
				break;
			// Allies other than the target and the user, below max HP and within Maryoku2/2
			// squares of the user; with integer division, Maryoku2 9 gives range 4.
			case "聖域札":
				// 使用者から魔力/2以内の味方全員
				m_vtHPMovePPL = GameStartScript.GD.AllMikataPeople.Where (p => p != m_pDef && p != m_pAttack && !p.IsHPMAX
					&& CommonFunctions.GetKyori (m_pAttack, p) <= m_pAttack.PersonData.Maryoku2 / 2).ToList ();
				SetKaihuku ();
				break;
			case "神霊札":
				// 味方全員
				m_vtHPMovePPL = GameStartScript.GD.AllMikataPeople.Where (p => p != m_pDef && p != m_pAttack && !p.IsHPMAX).ToList ();
				SetKaihuku ();
				break;
			default:
				SetKaihuku ();
				break;
			}
		}

		protected void SetKaihuku ()
		{
			// A heal of zero changes nothing and shows no green number.
			if (m_dwDamage > 0) {
				m_pDef.UpTargetHP (m_dwDamage);
				// Each extra ally gets the same amount as the target.
				m_vtHPMovePPL.ForEach (p => p.UpTargetHP (m_dwDamage));
				m_tAnime.SetMojiEffect (m_dwDamage.ToString (), 20, Color.green, m_pDef);
			}
		}
	}
}
