namespace AssemblyCSharp
{
	/// <summary>
	/// Special behaviours numbered from one, with zero unused.
	/// </summary>
	public enum E_CPU_AI_SPECIAL : int
    {
        E_AI_SPECIAL_回復 = 1,//回復
        E_AI_SPECIAL_獣=2,//獣２
        E_AI_SPECIAL_回復アイテム=3,//回復アイテム
        E_AI_SPECIAL_状態回復=4,//状態回復
        E_AI_SPECIAL_天狗=5,//天狗
    }
}
