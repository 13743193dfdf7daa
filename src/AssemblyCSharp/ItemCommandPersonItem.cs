/*
 * Item entry that also keeps the person holding the item, both taken from one ItemPerson pair.
 */
namespace AssemblyCSharp
{
	/// <summary>
	/// 持ち主つきのアイテム項目。持ち主がnullなら輸送隊のアイテム。
	/// </summary>
	public class ItemCommandPersonItem : ItemCommandItem
	{
		protected PersonScript m_pPerson;

		public ItemCommandPersonItem(ItemPerson ip)
			: base(ip.m_item)
		{
			m_pPerson = ip.m_pPerson;
		}

		public PersonScript PersonHas
		{
			get
			{
				return m_pPerson;
			}
		}
	}
}
