/*
 * A serializable record of nine public integer fields, UpLevel and stat values, with no logic.
 */
using System;
using UnityEngine;

namespace AssemblyCSharp
{
	[System.Serializable]
	public class StatusHistory
	{
		public int UpLevel;
		public int HP;
		public int CHIAKRA;
		public int MARYOKU;
		public int WAZA;
		public int HAYASA;
		public int KOUUN;
		public int SHUBI;
		public int MABOU;

		public StatusHistory ()
		{
		}
	}
}
