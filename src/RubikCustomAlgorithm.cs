/// <summary>
/// One saved algorithm: its move string and a free-text description.
/// </summary>
[System.Serializable]
public class RubikCustomAlgorithm {
    public string algorithm;
    public string desc;
}
