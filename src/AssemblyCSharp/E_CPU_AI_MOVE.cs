/*
 * Move AI codes numbered 1 to 9 explicitly, leaving 0 without a member.
 */
namespace AssemblyCSharp
{
	public enum E_CPU_AI_MOVE : int
    {
        E_AI_MOVE_突撃 = 1,
        E_AI_MOVE_指定地点移動=2,
        E_AI_MOVE_静止=3,
        E_AI_MOVE_回避=4,
        E_AI_MOVE_集団=5,
        E_AI_MOVE_集団2=6,
        E_AI_MOVE_護衛=7,
        E_AI_MOVE_高AI移動=8,
        E_AI_MOVE_縦移動=9,
    }
}
