/*
 * Named numeric codes for game buttons, stored as short, with Null at -1 meaning no button.
 */
namespace GBAExtentionLib
{
    public enum GameButtonKey : short
    {
        Null = -1,
        A = 0,
        B = 1,
        L = 9,
        R = 8,
        Left = 5,
        Up = 6,
        Right = 4,
        Down = 7,
        Start = 3,
        Select = 2,
        LeftUp = 1286,
        RightUp = 1030,
        LeftDown = 1287,
        RightDown = 1031,
        AB = 256,
    };
}
