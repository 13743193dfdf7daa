namespace AssemblyCSharp
{
	/// <summary>
	/// デバッグ用(DebugEffect)の名残。SKILL_EFFECT はエフェクト確認用の状態で、
	/// E_Status にはないのでどの状態とも一致しない値にしている。
	/// </summary>
	public static class GameData
	{
		public static class STATUS
		{
			public const E_Status SKILL_EFFECT = (E_Status)(-1);
		}
	}
}
