// Stand-in for UnityEngine.QualitySettings (Unity 4 API): keeps the chosen quality level.
namespace UnityEngine
{
	public sealed class QualitySettings
	{
		private static int s_level;

		public static void SetQualityLevel(int index, bool applyExpensiveChanges)
		{
			s_level = index;
		}
	}
}
