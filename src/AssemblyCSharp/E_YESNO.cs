namespace AssemblyCSharp
{
	/// <summary>
	/// Confirm.IsNo の値(0:はい)。
	/// </summary>
	public static class E_YESNO
	{
		public const int E_YES = 0;
	}
}
