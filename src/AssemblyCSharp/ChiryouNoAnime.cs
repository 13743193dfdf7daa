/*
 * Replaces the attack motion for healing: the transform does not move, and at the halfway tick a
 * "sacredGround" effect is spawned. With "神霊札" it goes on every ally not at full HP; otherwise it
 * goes on defMotoMas.
 */
using System.Linq;
using UnityEngine;


namespace AssemblyCSharp
{
	public class ChiryouNoAnime:AttackNoAnime
	{
		public ChiryouNoAnime (BaseTurn baseTurn) : base (baseTurn)
		{
		}

		public override void MoveAnime ()
		{
			//ここで攻撃を発射
			if (IsJustAttackDone ()) {
				switch (m_attackTurn.BukiName) {
				case "神霊札":
					var deads = GameStartScript.GD.AllMikataPeople.Where (p => !p.IsHPMAX).ToList ();
					deads.ForEach (p => {
						EffectPrefab.SetEffect3D ("sacredGround", p.MasData,
							5, Vector3.zero, 3, 0.5f);
					});
					break;
				default:
					EffectPrefab.SetEffect3D ("sacredGround", defMotoMas,
						5, Vector3.zero, 3, 0.5f);
					break;
				}
			}
		}


		protected override void DrawAnime (bool isAfterAttack)
		{
		}
	}
}
