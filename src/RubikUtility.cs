/// <summary>
/// Text helpers: the timer's format, and reading back the custom cube's colour string.
/// </summary>
public class RubikUtility {
    /// <summary>"mm:ss.t": minutes, seconds and tenths; 65.37 seconds gives "01:05.3".</summary>
    public static string RubikFormattedTime(float seconds) {
        if (seconds < 0f) {
            seconds = 0f;
        }
        int tenths = (int)(seconds * 10f);
        int minutes = tenths / 600;
        int secs = (tenths / 10) % 60;
        return string.Format("{0:00}:{1:00}.{2}", minutes, secs, tenths % 10);
    }

    /// <summary>
    /// Reads what RubikCube3DCustomController.PrintRubikColorString writes: "id,c0,...,c5" entries
    /// joined by "|", colours as the enum's numbers, faces in RubikCubeFaceController's order
    /// (Front, Back, Left, Right, Top, Bottom). Returns six colours for each of the 27 cubies, every
    /// face not listed being RubikCubeDefault. A null string gives null (no colours).
    /// </summary>
    public static RubikCubeColors[] RubikCubeColorsFromString(string str) {
        if (str == null) {
            return null;
        }
        int numCubes = 27;
        RubikCubeColors[] colors = new RubikCubeColors[numCubes * 6];
        for (int i = 0; i < colors.GetLength(0); i++) {
            colors[i] = RubikCubeColors.RubikCubeDefault;
        }
        string[] entries = str.Split('|');
        foreach (string entry in entries) {
            if (entry.Trim().Length == 0) {
                continue;
            }
            string[] values = entry.Split(',');
            int id = int.Parse(values[0].Trim());
            for (int j = 0; j < 6 && j + 1 < values.GetLength(0); j++) {
                colors[id * 6 + j] = (RubikCubeColors)int.Parse(values[j + 1].Trim());
            }
        }
        return colors;
    }
}
