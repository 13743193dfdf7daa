/*
 * Item box for swapping. Every cell of the grid, empty ones included, can be selected, and
 * confirming on an empty cell still gives a non-empty result.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AssemblyCSharp
{
	/// <summary>
	/// アイテム交換用の持ち物一覧。SetYNumの行数まで空き欄も選べる。
	/// </summary>
	public class ItemCommandBoxEx : ItemCommandBox
	{
		public ItemCommandBoxEx(PersonScript p, List<CommandItem> vtItem)
			: base(p, vtItem)
		{
		}

		/// <summary>
		/// 空き欄も含めた最後の番号
		/// </summary>
		public override int GetMaxCnt()
		{
			// With two columns and five rows, the last index is 9.
			return m_dwYNum * m_dwXNum - 1;
		}

		public override string Move()
		{
			string s = base.Move();
			// 空き欄で決定した時も空文字以外を返す
			if (string.IsNullOrEmpty(s) && IsActive == 1 && InputKey.IsButton0Down && GetMaxCnt() >= 0)
			{
				s = "空き";
			}
			return s;
		}
	}
}
