/*
 * Shows one leaderboard value on a TextMesh: a time for Elimination, a score for Race and Timed,
 * or a dash placeholder when the value is not positive.
 */
using UnityEngine;

public class LeaderboardFormat : MonoBehaviour
{
	public string levelName;
	public GameState.PlayDifficulty difficulty;
	public TextMesh val;
	
	// Use this for initialization
	void Start ()
	{
		// Any TextMesh on this object gets a fixed character size of 0.3.
		TextMesh mesh = GetComponent(typeof(TextMesh)) as TextMesh;
		
		if (mesh) {
			mesh.characterSize = 0.3f;	
		}
	}
	
	public void UpdateValues(GameState.GamePlayMode mode, int gameTime)
	{
		switch (mode) {
		case GameState.GamePlayMode.Elimination:
			float time1 = 0;
			float time2 = 0;
			
				
			// A positive first time is shown, and a nonzero second time is appended after a slash
			// with an asterisk.
			if (val && time1 > 0) {
				val.text = Utils.FormatTime((int)time1, false, false);
				if (time2 != 0) {
					val.text += "/" + Utils.FormatTime((int)time2, false, false) + "*";	
				}
			} else if (val) {
				val.text = "-- : --"; // No time recorded
			}
			break;
		case GameState.GamePlayMode.Race:
			int lowScore = 0;

			if (val && lowScore > 0) {
				val.text = lowScore.ToString();
			} else if (val) {
				val.text = "-----"; // No score recorded
			}
			break;
		case GameState.GamePlayMode.Timed:
			int score = 0;
			
			if (val && score > 0) {
				val.text = score.ToString();
			} else if (val) {
				val.text = "-----"; // No score recorded
			}
			break;
		}
	}
}
