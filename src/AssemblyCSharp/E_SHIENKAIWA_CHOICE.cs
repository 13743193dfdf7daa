/*
 * Internal three-step choice valued 0 to 2, having no access modifier.
 */
namespace AssemblyCSharp
{
    enum E_SHIENKAIWA_CHOICE : int
    {
        E_ShienUnitChoice,
        E_ShienUnitChoice2,//会話対象の決定
        E_ShienMessage,
    }
}
