using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Gets a shared check point by id from the check point server, whose address is the setting
/// RUBIK_CHECKPOINT_SERVER (an environment variable; by default http://127.0.0.1:8765/). The server
/// holds a folder per id with the files a custom cube check point consists of:
///   &lt;id&gt;/state.dat       the RubikCubeState (RubikCubeStates/FreePlay&lt;n&gt;.dat of the sharer)
///   &lt;id&gt;/colors.dat      the RubikCustomColorsContainer (Rubik3DCustomColors/FreePlay&lt;n&gt;.dat)
///   &lt;id&gt;/screenshot.png  the screenshot (RubikStateScreenShot/&lt;n&gt;FreePlay&lt;n&gt;.png)
///   &lt;id&gt;/checkpoint.dat  optional, the RubikCubeUserCheckPoint (RubikCheckPoints/&lt;n&gt;FreePlay&lt;n&gt;.dat),
///                        for its name; without it the check point is named after the id.
/// The files are saved at RubikGameController's ...ForInternetId paths, a RubikCubeUserCheckPoint
/// carrying the id is recorded, and the check point list is shown again. An id whose state,
/// colours or screenshot the server lacks adds nothing.
/// </summary>
public class RubikNetworkManager : MonoBehaviour {
    static string serverSettingName = "RUBIK_CHECKPOINT_SERVER";
    static string defaultServerAddress = "http://127.0.0.1:8765/";

    static private RubikNetworkManager instance;

    public static RubikNetworkManager GetInstance() {
        if (instance == null) {
            GameObject go = new GameObject("RubikNetworkManager");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<RubikNetworkManager>();
        }
        return instance;
    }

    static string GetServerAddress() {
        string address = System.Environment.GetEnvironmentVariable(serverSettingName);
        if (string.IsNullOrEmpty(address)) {
            address = defaultServerAddress;
        }
        if (!address.EndsWith("/")) {
            address += "/";
        }
        return address;
    }

    public void GetCheckPoint(string id) {
        if (id == null || id.Trim().Length == 0) {
            Debug.Log("GetCheckPoint: no id");
            return;
        }
        StartCoroutine(DownloadCheckPoint(id.Trim()));
    }

    IEnumerator DownloadCheckPoint(string id) {
        string baseUrl = GetServerAddress() + System.Uri.EscapeDataString(id) + "/";
        string[] fileNames = new string[] { "state.dat", "colors.dat", "screenshot.png", "checkpoint.dat" };
        byte[][] files = new byte[fileNames.GetLength(0)][];
        for (int i = 0; i < fileNames.GetLength(0); i++) {
            WWW www = new WWW(baseUrl + fileNames[i]);
            yield return www;
            if (!string.IsNullOrEmpty(www.error)) {
                Debug.Log("GetCheckPoint " + id + ": " + fileNames[i] + ": " + www.error);
                continue;
            }
            files[i] = www.bytes;
        }
        if (files[0] == null || files[1] == null || files[2] == null) {
            Debug.Log("GetCheckPoint: the server has no check point " + id);
            yield break;
        }
        SaveCheckPoint(id, files[0], files[1], files[2], files[3]);
    }

    private void SaveCheckPoint(string id, byte[] state, byte[] colors, byte[] screenShot, byte[] checkPoint) {
        RubikGameController gameController = RubikGameController.GetInstance();
        string statePath = gameController.RubikStateFilePathForInternetId(id);
        string screenShotPath = gameController.ScreenShotFilePathForInternetID(id);
        string selfPath = gameController.UserCheckPointPath(id);
        RubikCubeUtility.WriteAllBytesToFile(statePath, state);
        RubikCubeUtility.WriteAllBytesToFile(gameController.ColorsPathNameFromRubikStateFile(statePath), colors);
        RubikCubeUtility.WriteAllBytesToFile(screenShotPath, screenShot);

        string checkPointName = id;
        if (checkPoint != null) {
            string sharedPath = Path.Combine(Application.persistentDataPath, "SharedCheckPoint.tmp");
            RubikCubeUtility.WriteAllBytesToFile(sharedPath, checkPoint);
            RubikCubeUserCheckPoint shared = null;
            try {
                shared = RubikCubeUtility.ReadDataFromFile(sharedPath) as RubikCubeUserCheckPoint;
            } catch (System.Exception e) {
                Debug.Log("GetCheckPoint: unreadable checkpoint.dat: " + e.Message);
            }
            File.Delete(sharedPath);
            if (shared != null && !string.IsNullOrEmpty(shared.checkPointName)) {
                checkPointName = shared.checkPointName;
            }
        }

        RubikCubeUserCheckPoint cp = new RubikCubeUserCheckPoint(checkPointName, statePath, Path.GetFileName(screenShotPath), selfPath, id);
        gameController.SaveDataInFile(cp, selfPath);
        gameController.RefreshCheckPointInformation();
        Debug.Log("GetCheckPoint: added check point " + id);

        // The check point list builds its rows when its scene starts, so show the scene again.
        if (Application.loadedLevel == 2) {
            Application.LoadLevel(2);
        }
    }
}
