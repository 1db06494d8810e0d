using UnityEngine;

/// <summary>
/// Signs in, reports a new best score and shows the board through Social.
/// </summary>
public class LeaderBoard : Singleton<LeaderBoard>
{
    public void LogIn()
    {
        Social.localUser.Authenticate((bool success) =>
        {
            Debug.Log("Log in : " + success);
        });
    }

    public void OnAddScoreToLeaderBorad(int score)
    {
        if (Social.localUser.authenticated)
        {
            Social.ReportScore(score, GPGSIds.leaderboard_prince_ranking, (bool success) =>
            {
                Debug.Log("Report score " + score + " : " + success);
            });
        }
    }

    public void OnShowLeaderBoard()
    {
        Social.ShowLeaderboardUI();
    }
}
