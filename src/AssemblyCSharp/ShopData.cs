/*
 * Keeps the shop stock through static helpers over GameStartScript.GD.ShopSellData and appends a
 * fixed set of default items to GetItems results. A default item that is unused (Kaisuu at
 * MaxKaisuu, GekihaNum 0) counts as unlimited. Remove therefore leaves such an item in stock,
 * while used or sold items are stored and removed normally.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
namespace AssemblyCSharp
{
	[Serializable]
	public class ShopData:YusoutaiData
	{
		public ShopData ()
		{
		}
		
		protected new static List<string> defaulItems = new List<string>(){"追尾蒼弾","高速蒼弾"
			,"大型蒼弾","術式弾","回復札","傷薬"};

		public static void Remove(Item item)
		{
			if(!IsInfinity(item)) {
				GameStartScript.GD.ShopSellData.RemoveItem(item);
			}
		}
		
		public static bool IsInfinity(Item item)
		{
			return defaulItems.Contains(item.BaseName) && item.Kaisuu == item.MaxKaisuu 
				&& item.GekihaNum == 0;
		}
		
		public static void Add(Item item)
		{
			GameStartScript.GD.ShopSellData.AddItem(item);
		}
		
		public static List<Item> GetItemsList (string sTypeName)
		{
			List<Item> tList = new List<Item>();
			tList.AddRange(GameStartScript.GD.ShopSellData.GetItems(sTypeName));
			return tList;
		}
		
		/// <summary>
		/// Each listed kind key appends one fresh default item after the stored ones, and the
		/// all-kinds key appends all six. Any other key returns only the stored items.
		/// </summary>
		public override List<Item> GetItems (string sItemKind)
		{
			List<Item> vtItem = base.GetItems(sItemKind);
			switch(sItemKind)
			{
			case "全":
				defaulItems.ForEach(s=>{
					vtItem.Add(new Item(s));
				});
				break;
			case "速":
				vtItem.Add(new Item("高速蒼弾"));
				break;
			case "追":
				vtItem.Add(new Item("追尾蒼弾"));
				break;
			case "大":
				vtItem.Add(new Item("大型蒼弾"));
				break;
			case "札":
				vtItem.Add(new Item("回復札"));
				break;
			case "魔":
				vtItem.Add(new Item("術式弾"));
				break;
			case "他":
				vtItem.Add(new Item("傷薬"));
				break;
			}
			return vtItem;
		}
	}
}
