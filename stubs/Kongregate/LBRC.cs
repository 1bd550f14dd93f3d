// Stand-in for the Kongregate/Kartridge SDK's leaderboard result codes (Kongregate.LBRC), not the SDK itself: the
// code a score-submitted callback receives; the game's leaderboards treat -1 as failure and anything else as success.
namespace Kongregate
{
    public static class LBRC
    {
        public const int Success = 0;
    }
}
