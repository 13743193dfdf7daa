/*
 * Explicitly numbered attack AI codes, 1 to 11 then 20 to 23, so a default value of 0 names no
 * member.
 */
namespace AssemblyCSharp
{
	public enum E_CPU_AI_ATTACK : int
    {
        E_AI_ATTACK_突撃 = 1,
        E_AI_ATTACK_ランダム=2,
        E_AI_ATTACK_ダメージ=3,
        E_AI_ATTACK_トドメ=4,
        E_AI_ATTACK_粘着=5,
        E_AI_ATTACK_必殺=6,
        E_AI_ATTACK_特効=7,
        E_AI_ATTACK_高AI=8,
        E_AI_ATTACK_無害=9,
        E_AI_ATTACK_命中=10,
        E_AI_ATTACK_無抵抗=11,
        E_AI_ATTACK_ダメージ差=20,
        E_AI_ATTACK_静止攻撃=21,
        E_AI_ATTACK_水中制限=22,
        E_AI_ATTACK_状態変化=23,
    }
}
