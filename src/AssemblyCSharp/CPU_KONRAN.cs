/*
 * Lets CpuType_K choose the action for each living person whose PersonData has IsKonran set.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

namespace AssemblyCSharp
{
	public class CPU_KONRAN : CPU
	{
		public CPU_KONRAN(StageScript s):base(s)
		{
		}

		protected override List<PersonScript> GetPeopleList ()
		{
			// A person is picked only when IsKonran is set, IsActionEnd and IsKizetsu are clear,
			// and IsGateKind is 0.
			return GameStartScript.GD.AllPeopleLive(false).Where(p=>p.PersonData.IsKonran && !p.PersonData.IsActionEnd && p.IsGateKind == 0 && !p.PersonData.IsKizetsu).ToList();
		}

		protected override CPUAction Think(PersonScript p)
		{
			BaseCpuType c = new CpuType_K(p);
			c.Think();
			return c.CpuAction;
		}
	}
}
