/*
 * Declares five named rotation modes as an enum, with no behavior attached.
 */
namespace CydaLin
{
    public enum RotationMode
    {
        Ignore,
        ConstantUp,
        SlerpNodes,
        MinimizeDelta,
        LookTarget
    }
}
