/// <summary>
/// One layer turn: the rotation group and its direction.
/// </summary>
public class RubikRotation {
    public int groupNum;
    public bool ccw;

    public RubikRotation(int _groupNum, bool _ccw) {
        groupNum = _groupNum;
        ccw = _ccw;
    }
}
