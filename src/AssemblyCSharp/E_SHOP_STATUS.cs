namespace AssemblyCSharp
{
    /// <summary>
    /// Shop modes: main command, then buy, sell, repair and improve.
    /// </summary>
    public enum E_SHOP_STATUS : int
    {
        E_SHOP_COMMAND,
        E_SHOP_BUY,//買う
        E_SHOP_SELL,//売る
        E_SHOP_SHUURI,//修理
        E_SHOP_IMPROVE,//強化
    }
}
