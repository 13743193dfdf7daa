namespace AssemblyCSharp
{
	/// <summary>
	/// 転生の宝玉による転生。レベル1のデータに戻す画面 (ReClassChangeAction) を再生する。
	/// </summary>
	public class TenseiChange : ClassChange
	{
		public TenseiChange (PersonScript p) : base (p, new ReClassChangeAction (p))
		{
		}
	}
}
