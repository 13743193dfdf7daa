using AssemblyCSharp;

/// <summary>
/// 城門と岩。Mas が門マスと *ROK で作る。門 (名前が「門」で始まる) は1、岩・要石は2。
/// </summary>
public class GatePersonScript : PersonScript
{
	public override int IsGateKind
	{
		get
		{
			return PersonData.ShortName.StartsWith("門") ? 1 : 2;
		}
	}
}
