// Stand-in for InControl (InControl.PlayerTwoAxisAction), not the package itself: two axes made of four actions; each
// axis is its positive action's value minus its negative one's (Y up is positive).
namespace InControl
{
    public class PlayerTwoAxisAction : TwoAxisInputControl
    {
        readonly PlayerAction negativeX, positiveX, negativeY, positiveY;

        internal PlayerTwoAxisAction(PlayerAction negativeX, PlayerAction positiveX, PlayerAction negativeY, PlayerAction positiveY)
        {
            this.negativeX = negativeX;
            this.positiveX = positiveX;
            this.negativeY = negativeY;
            this.positiveY = positiveY;
        }

        public override float X => positiveX.Value - negativeX.Value;
        public override float Y => positiveY.Value - negativeY.Value;
    }
}
