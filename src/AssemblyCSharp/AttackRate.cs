/*
 * Holds one attack option (attack data, target person, target square and item used) and formats it
 * as a colon-joined label.
 */
namespace AssemblyCSharp
{
	public class AttackRate
	{
		public Attack AttackData=null;										//攻撃データ
		public PersonScript TargetPerson=null;								//攻撃の対象となる人
		public Mas TargetMas=null;											//攻撃の対象となるマス
		public Item UseItem=null;											//使用アイテム

		/// <summary>
		/// 攻撃率に関する情報のコンストラクタ
		/// </summary>
		public AttackRate (Attack attackData,PersonScript targetPerson,Mas targetMas,Item useItem)
		{
			AttackData = attackData;
			TargetPerson = targetPerson;
			TargetMas = targetMas;
			UseItem = useItem;
		}

		/// <summary>
		/// ToString
		/// </summary>
		public override string ToString ()
		{
			// TargetPerson, TargetMas and UseItem must all be non-null here, since none is
			// checked.
			return TargetPerson.ShortName+":"+TargetMas.ToString ()+":"+UseItem.BaseName;
		}
	}
}
