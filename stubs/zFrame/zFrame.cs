// Stands in for the zFrame joystick package's root namespace (zFrame). The game imports it but
// calls nothing in it; this type only makes the namespace exist.
namespace zFrame
{
    public static class ZFrameInfo
    {
        public const string Package = "zFrame Joystick";
    }
}
