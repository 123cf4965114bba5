/*
 * Counts points scored in the current run from deliveries, robber hits and tricks. It reports
 * delivery achievements as the count passes set milestones. The count is exposed through the
 * static Instance, which is assigned in Awake.
 */
using UnityEngine;

public class CurrentScore : MonoBehaviour
{
    public static CurrentScore Instance;
    private int score;
    public int Score
    {
        get { return score; }
    }

    //-------------------------------------------------------------------

    void Awake()
    {
        Instance = this;
    }
    void OnEnable()
    {
        DestinationBox.OnDestinationReached += DestinationReached;
        Robbers.OnRobberHit += DestinationReached;
        SlickSkater.OnTrickPerformed += DestinationReached;
    }
    void OnDisable()
    {
        DestinationBox.OnDestinationReached -= DestinationReached;
        Robbers.OnRobberHit -= DestinationReached;
        SlickSkater.OnTrickPerformed -= DestinationReached;
    }
    void DestinationReached()
    {
        DestinationReached(Vector3.zero);
    }
    void DestinationReached(Vector3 position)
    {
        score++;

        // Each milestone is matched by equality, so it is reported only on the exact point that
        // reaches it: 1, 5, 10, 20, 30, 40 and 50. Counts above 50 report nothing more.
        if (score == 1)
        {
            LeaderboardsAndAchievements.Instance.ReportAchievements(LeaderboardsAndAchievements.AchievementsTypes.FirstDelivery, 100.0f);
        }
        if (score == 5)
        {
            LeaderboardsAndAchievements.Instance.ReportAchievements(LeaderboardsAndAchievements.AchievementsTypes.FiveDelivery, 100.0f);
        }
        if (score == 10)
        {
            LeaderboardsAndAchievements.Instance.ReportAchievements(LeaderboardsAndAchievements.AchievementsTypes.TenDelivery, 100.0f);
        }
        if (score == 20)
        {
            LeaderboardsAndAchievements.Instance.ReportAchievements(LeaderboardsAndAchievements.AchievementsTypes.TwentyDelivery, 100.0f);
        }
        if (score == 30)
        {
            LeaderboardsAndAchievements.Instance.ReportAchievements(LeaderboardsAndAchievements.AchievementsTypes.ThirtyDelivery, 100.0f);
        }
        if (score == 40)
        {
            LeaderboardsAndAchievements.Instance.ReportAchievements(LeaderboardsAndAchievements.AchievementsTypes.FortyDelivery, 100.0f);
        }
        if (score == 50)
        {
            LeaderboardsAndAchievements.Instance.ReportAchievements(LeaderboardsAndAchievements.AchievementsTypes.PostmanMaster, 100.0f);
        }
    }
}
