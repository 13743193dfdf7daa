/*
 * A CPU controller for the NPC list. It overrides only the choice of people and keeps the base
 * class's thinking.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;


namespace AssemblyCSharp
{
	public class NPC : CPU
	{
		public NPC(StageScript s):base(s)
		{
		}

		protected override List<PersonScript> GetPeopleList ()
		{
			// Skips anyone with a ParentPerson, with IsActionEnd or IsKizetsu set, or with a
			// nonzero IsGateKind.
			return GameStartScript.GD.AllNPCPeople.Where(p=> !p.PersonData.IsActionEnd && p.PersonData.ParentPerson == null && p.IsGateKind == 0 && !p.PersonData.IsKizetsu).ToList();
		}
	}
}
