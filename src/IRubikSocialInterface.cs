/*
 * Social service front end: takes an authentication listener, shows the leaderboard, and reports
 * an elapsed time for a cube size.
 */
using UnityEngine;

public interface IRubikSocialInterface {
    void SetController(IGameCenterInterface controller);
    void ShowLeaderBoardUI();
    void ReportScore(long timeElapsed, int dim);
}
