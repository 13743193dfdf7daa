namespace AssemblyCSharp
{
    public enum E_ATTACKAFTER : int
    {
        E_EXP,//経験値を加算
        E_DEADTALK,//死亡メッセージ
        /// <summary>
        /// Set to three, so the value two is left unused and later members count up from three.
        /// </summary>
        E_ITEM_BROKEN = 3,//武器破損メッセージ
        E_ITEM_GET,//アイテムゲット
        E_BUKI_LEVELUP,
        E_ITEM_OVER,
        E_ITEM_STEAL,//武器スティール
        E_ITEM_GET2,//アイテムゲット
    }
}
