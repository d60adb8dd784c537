/*
 * Distinguishes a single tap from a double tap gesture.
 */
namespace GBAExtentionLib
{
    public enum GestureMode
    {
        Tap,
        DoubleTap
    };
}
