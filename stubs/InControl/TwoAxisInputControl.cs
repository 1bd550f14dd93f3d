// Stand-in for InControl (InControl.TwoAxisInputControl), not the package itself: a two-axis input (a stick or four
// directions), each axis from -1 to 1.
namespace InControl
{
    public abstract class TwoAxisInputControl
    {
        public abstract float X { get; }
        public abstract float Y { get; }
    }
}
