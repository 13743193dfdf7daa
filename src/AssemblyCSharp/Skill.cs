/*
 * Holds a skill's name and its explanation, which is looked up once at construction from the
 * shared skill data under "効果".
 */
using System;
using UnityEngine;

namespace AssemblyCSharp
{
	[Serializable]
	public class Skill
	{
		public Skill(string s)
		{
			this.m_sName = s;
			DataContent skillData = GameStartScript.GD.SkillData;
			this.m_sExplain = skillData.GetData(s, "効果");
		}

		public string Name
		{
			get
			{
				return this.m_sName;
			}
		}

		public string Explain
		{
			get
			{
				return this.m_sExplain;
			}
		}

		private string m_sName;

		private string m_sExplain;
	}
}
