/*
 * Holds the remote rate config read by JsonUtility: the show flag and the close-button delay in
 * seconds.
 */
namespace TORVILOR.MODULE.FiveStarsRate
{
    public class RewardModel
    {
        public bool ifButtShow;
        public int buttCloseCountdown;
    }
}
