/*
 * Holds the shared list of allied people for subclasses that implement Move and Draw. The
 * constructor calls the virtual SetPeopleListForDouble, so a subclass override runs before the
 * subclass constructor body.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
namespace AssemblyCSharp
{
	public abstract class UnitJunbiBase
	{
		protected List<CommandItem> m_vtItems = new List<CommandItem>();
		protected UnitCommandBox m_peopleBox;
		protected bool m_isEnd;
		protected List<PersonScript> m_vtPeople;
		protected PersonScript m_pCursorPerson;
		protected bool m_isPersonStatus;

		public UnitJunbiBase()
		{
			this.SetPeopleListForDouble();
		}

		public bool IsEnd
		{
			get
			{
				return this.m_isEnd;
			}
		}

		public abstract void Move();

		public abstract void Draw();

		public virtual void SetPeopleListForDouble()
		{
			this.m_vtItems = new List<CommandItem>();
			// Dead people and those flagged IsChild are left out.
			this.m_vtPeople = (from p in GameStartScript.GD.MasterAllMikataPeople
			where !p.IsDead && !p.PersonData.IsChild
			select p).ToList<PersonScript>();
			this.m_vtPeople.ForEach(delegate(PersonScript p)
			{
				// Items are added in the same order as m_vtPeople, so item i corresponds to
				// m_vtPeople[i].
				this.m_vtItems.Add(new CommandItem(p.ShortName));
			});
			this.m_peopleBox = new UnitCommandBox(this.m_vtItems, 4);
		}
	}
}
