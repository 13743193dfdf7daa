namespace AssemblyCSharp
{
	/// <summary>
	/// CommandBox.IsActive に入れる値
	/// </summary>
	public enum eActiveState
	{
		IsNotActive = 0,	//入力なし、矢印なし
		IsActive = 1,		//入力あり
		IsTargeted = 2		//選んだまま待つ、灰色の矢印
	}
}
