/*
 * Command entry for one item. Its label is the item's display name, and it keeps the item so it
 * can be looked up later.
 */
namespace AssemblyCSharp
{
	/// <summary>
	/// アイテム一つの項目。表示はアイテムの名前。
	/// </summary>
	public class ItemCommandItem : CommandItem
	{
		protected Item m_item;

		public ItemCommandItem(Item item)
			: this(item, E_NormalState.E_DUMMY)
		{
		}

		public ItemCommandItem(Item item, E_NormalState e)
			: base(item.DispName, e)
		{
			m_item = item;
		}

		public Item ItemOne
		{
			get
			{
				return m_item;
			}
		}
	}
}
