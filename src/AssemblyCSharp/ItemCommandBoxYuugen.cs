/*
 * Item box that keeps only items whose use count is not negative, and re-initialises itself after
 * filtering.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	/// <summary>
	/// 回数に限りのあるアイテムだけの持ち物一覧（統合用）。回数が負（∞）のものは除く。
	/// </summary>
	public class ItemCommandBoxYuugen : ItemCommandBox
	{
		public ItemCommandBoxYuugen(PersonScript p, string sKey)
			: base(p, sKey)
		{
			m_tCommandList.RemoveAll(it => ((ItemCommandItem)it).ItemOne.Kaisuu < 0);
			Init(m_tCommandList);
		}
	}
}
