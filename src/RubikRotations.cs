/// <summary>
/// Three floats kept in a saved cube state: a cubie's local Euler angles or its local position.
/// </summary>
[System.Serializable]
public class RubikRotations {
    public float x;
    public float y;
    public float z;

    public RubikRotations(float _x, float _y, float _z) {
        x = _x;
        y = _y;
        z = _z;
    }
}
