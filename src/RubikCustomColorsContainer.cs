/// <summary>
/// The colours of a custom cube's check point: six per cubie, in cubie order.
/// </summary>
[System.Serializable]
public class RubikCustomColorsContainer {
    public RubikCubeColors[] rubikCustomColors;

    public RubikCustomColorsContainer(RubikCubeColors[] _rubikCustomColors) {
        rubikCustomColors = _rubikCustomColors;
    }
}
