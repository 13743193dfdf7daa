/*
 * Plays the "manaRitual" 3D effect at defMotoMas at the moment IsJustAttackDone is true, and draws
 * nothing of its own.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class SaidouNoAnime : AttackNoAnime
	{
		public SaidouNoAnime(BaseTurn baseTurn):base(baseTurn){
			
		}
		public override void MoveAnime ()
		{
			if(IsJustAttackDone()){
				EffectPrefab.SetEffect3D ("manaRitual",defMotoMas , 5f, Vector3.zero, 3f, 0.5f, false, Color.white);
			}
		}
		
		protected override void DrawAnime (bool isAfterAttack)
		{
			
		}
	}
}
