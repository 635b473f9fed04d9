using UnityEngine;

/// <summary>
/// One background of the game play scene: its name and preview in the list, and the prefab shown.
/// </summary>
[System.Serializable]
public class RubikBackgroundInfo {
    public string backgroundName;
    public Sprite previewSprite;
    public GameObject prefab;
}
