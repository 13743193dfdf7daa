namespace AssemblyCSharp
{
	/// <summary>
	/// PersonData.IsMikata2 の値(1:味方側)。
	/// </summary>
	public static class MikataClass
	{
		public const int E_MIKATA_CHIRNO = 1;
	}
}
