/*
 * A ChiryouTurn that sets SaidouNoAnime after base initialisation, starts the defender's turn when
 * the action is done, and fixes the earned experience at 10.
 */
using System.Collections.Generic;

namespace AssemblyCSharp
{
	public class SaudouTurn:ChiryouTurn
	{
		public SaudouTurn (PersonScript pChiryou, PersonScript pTarget, E_NormalState eNormalState, List<BaseTurn> vtBaseTurn, int dwKyori, E_NormalState eState) : base(pChiryou, pTarget, eNormalState, vtBaseTurn, dwKyori, eState)
		{
			this.m_eNormalState = eNormalState;
		}
		
		public override void Init ()
		{
			base.Init ();
			this.m_tAnime = new SaidouNoAnime(this);
		}
		
		protected override void ActionDone ()
		{
			this.m_pDef.TurnStart ();
		}
		protected override void SetDamageExp ()
		{
			this.m_dwFudaExp = 10;
		}
	}
}
