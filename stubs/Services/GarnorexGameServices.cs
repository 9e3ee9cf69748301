using UnityEngine;

/// <summary>
/// Stands in for the platform's game services (leaderboards, achievements). The player is never
/// signed in here, so scores are not posted and nothing opens; each request is logged.
/// </summary>
public class GarnorexGameServices
{
    private static GarnorexGameServices instance;

    public static GarnorexGameServices Instance
    {
        get
        {
            if (instance == null)
                instance = new GarnorexGameServices();
            return instance;
        }
    }

    public void PushScoreToLeaderBoard(string leaderBoard, float score)
    {
        Debug.Log("GarnorexGameServices: PushScoreToLeaderBoard(" + leaderBoard + ", " + score + ") (not signed in, not posted)");
    }

    public void ShowLeaderBoard()
    {
        Debug.Log("GarnorexGameServices: ShowLeaderBoard (not signed in)");
    }

    public void ShowAchievements()
    {
        Debug.Log("GarnorexGameServices: ShowAchievements (not signed in)");
    }
}
