/*
 * One bit per key, so keys combine with bitwise OR; for example UP | RIGHT is 1 + 8 = 9.
 */
namespace AssemblyCSharp
{
    public enum KEY : int
    {
        UP = 1 << 0,
        DOWN = 1 << 1,
        LEFT = 1 << 2,
        RIGHT = 1 << 3,
        BUTTON_0 = 1 << 4,
        BUTTON_1 = 1 << 5,
        BUTTON_2 = 1 << 6,
        BUTTON_3 = 1 << 7,
        BUTTON_L = 1 << 8,
        BUTTON_R = 1 << 9,
        BUTTON_SPACE = 1 << 10,
    }
}
