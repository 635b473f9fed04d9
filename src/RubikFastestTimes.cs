/// <summary>
/// Best-time tables, one RubikFastestTimes per dimension, each holding five ascending best times
/// with -1 marking an empty slot. UpdateFastestTime records the latest time and inserts it in rank
/// order.
/// </summary>
[System.Serializable]
public class RubikFastestTimesAllDim
{
	public RubikFastestTimes[] dimFastestTimes;
	
	public RubikFastestTimesAllDim(){}
	
}

[System.Serializable]
public class RubikFastestTimes {

	public float[] bestTimes;
	public float mostRecentTime;
	
	
	public RubikFastestTimes(){}
	
	public RubikFastestTimes(int a)
	{
		 bestTimes = new float[5];
		 bestTimes[0] = bestTimes[1] = bestTimes[2] = bestTimes[3] = bestTimes[4] = -1.0f;
		 mostRecentTime = -1.0f;
	}
	
	// returns -1 if the time did not earn it a write in the fastest times
	public int UpdateFastestTime(float time)
	{
		mostRecentTime = time;
		
		for(int i = 0 ; i < 5 ; i ++)
		{
			// Example: {10,12,-1,-1,-1} and time 11 puts 11 in slot 1, shifts 12 down and returns
			// 1.
			if(bestTimes[i] == -1.0f || bestTimes[i] > time)
			{
				
				for(int j = 4 ; j > i ; j--)
				{
					bestTimes[j] = bestTimes[j-1];
				}
				
				bestTimes[i] = time;
				
				return i;
			}
		}
		
		return -1;
	}
	
	public float GetFastestTime()
	{
		return bestTimes[0];
	}
	
}
