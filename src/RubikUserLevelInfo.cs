[System.Serializable]
public class RubikUserLevelInfo {

	public float bestTime;
	public float totalTime;
	public int numSuccess;
	public int numMoves;
	public RubikCubeState levelRubikCubeState;
	
	
		/// <summary>
		/// Leaves numMoves at zero; the level's cube state starts out null.
		/// </summary>
		public RubikUserLevelInfo(float _bestTime, float _totalTime, int _numSuccess){
			bestTime = _bestTime;
			totalTime = _totalTime;
			numSuccess = _numSuccess;
			levelRubikCubeState = null;
		}
	
		public RubikUserLevelInfo(){}
}
