[System.Serializable]
public class RubikUserLevelInfo {

	public float bestTime;
	public float totalTime;
	public int numSuccess;
	public int numMoves;
	public RubikCubeState levelRubikCubeState;
	
	
		/// <summary>
		/// Stores the tries argument in numSuccess and leaves numMoves at zero; the level's cube
		/// state starts out null.
		/// </summary>
		public RubikUserLevelInfo(float _bestTime, float _totalTime, int _numTries){
			bestTime = _bestTime;
			totalTime = _totalTime;
			numSuccess = _numTries;
			levelRubikCubeState = null;
		}
	
		public RubikUserLevelInfo(){}
}
