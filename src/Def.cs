/// <summary>
/// Holds cursor move and count fields; E_Muki lists five facings.
/// </summary>
public struct CursorDef
{
    public int CursorMove;
    public int CursorCnt;
}

public enum E_Muki : int
{
    SHOUMEN,
    UE,
    MIGI,
    SHITA,
    HIDARI,
}
