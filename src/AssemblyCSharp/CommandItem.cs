/*
 * Pairs a menu label with the state to go to. The one-argument constructor uses E_DUMMY.
 * CommandBox.Move(int) returns this state when the item is chosen.
 */
using System;

namespace AssemblyCSharp
{
	/// <summary>
	/// メニューの一項目。表示する文字列と、選ばれた時に移る状態。
	/// </summary>
	public class CommandItem
	{
		protected string m_sCommandStr;
		protected E_NormalState m_eNormalState;

		public CommandItem(string s)
			: this(s, E_NormalState.E_DUMMY)
		{
		}

		public CommandItem(string s, E_NormalState e)
		{
			m_sCommandStr = s;
			m_eNormalState = e;
		}

		public string CommandStr
		{
			get
			{
				return m_sCommandStr;
			}
		}

		public E_NormalState NormalState
		{
			get
			{
				return m_eNormalState;
			}
		}
	}
}
