using System.Collections;
using UnityEngine;
using GooglePlayGames;

/// <summary>
/// The Google Play Games leaderboards behind RubikGamePlayController's
/// androidGameCenterControllerPrefab: signs the player in and posts solve times, in milliseconds,
/// to the leaderboard of the cube's storage id.
/// </summary>
public class RubikGooglePlayController : MonoBehaviour, IRubikSocialInterface {
    IGameCenterInterface gameCenterListener;

    /// <summary>Leaderboard id for each cube storage id (GetRubikCubeStorageID).</summary>
    private static string[] leaderboardIds = new string[] {
        RubikGooglePlayIDS.leaderboard_3x3x3,
        RubikGooglePlayIDS.leaderboard_2x2x2,
        RubikGooglePlayIDS.leaderboard_4x4x4,
        RubikGooglePlayIDS.leaderboard_5x5x5,
        RubikGooglePlayIDS.leaderboard_floppy_slice,
        RubikGooglePlayIDS.leaderboard_big_slice,
        RubikGooglePlayIDS.leaderboard_mirror_cube,
        RubikGooglePlayIDS.leaderboard_memory_cube,
        RubikGooglePlayIDS.leaderboard_holey_3d,
        RubikGooglePlayIDS.leaderboard_pyraminx_3d
    };

    public void SetController(IGameCenterInterface controller) {
        gameCenterListener = controller;
        StartCoroutine(SignIn());
    }

    /// <summary>
    /// Signs in a frame later, as the service answers after the caller has set up its buttons.
    /// </summary>
    IEnumerator SignIn() {
        yield return null;
        PlayGamesPlatform.Activate();
        PlayGamesPlatform.Instance.Authenticate((bool success) => {
            if (gameCenterListener == null) {
                return;
            }
            if (success) {
                gameCenterListener.DidAuthenticateUser();
            } else {
                gameCenterListener.FailedAuthenticateUser();
            }
        });
    }

    public void ShowLeaderBoardUI() {
        PlayGamesPlatform.Instance.ShowLeaderboardUI();
    }

    public void ReportScore(long timeElapsed, int dim) {
        if (dim < 0 || dim >= leaderboardIds.GetLength(0)) {
            Debug.Log("No leaderboard for cube " + dim);
            return;
        }
        string leaderboardId = leaderboardIds[dim];
        PlayGamesPlatform.Instance.ReportScore(timeElapsed, leaderboardId, (bool success) => {
            Debug.Log("Score " + timeElapsed + " on " + leaderboardId + (success ? " reported" : " not reported"));
        });
    }
}
