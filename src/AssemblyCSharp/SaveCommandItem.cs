/*
 * Wraps one SaveData as a menu item whose command text is its slot number, and exposes the save as
 * SD.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class SaveCommandItem : CommandItem{
		protected SaveData m_saveData;
		
		public SaveCommandItem(SaveData saveData):base( saveData.SaveNo.ToString(), E_NormalState.E_DUMMY ){
			m_saveData = saveData;
		}
		public SaveData SD{ get { return m_saveData; } }

	}
}
