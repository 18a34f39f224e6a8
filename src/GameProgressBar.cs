/*
 * Drives a progress bar mesh each frame from the level's remaining game percentage. For two
 * seconds after a level loads it fills linearly to full. After that it eases toward the remaining
 * percentage, updates the time label and background width, and blinks its colour when a timed game
 * runs low.
 */
using UnityEngine;

public class GameProgressBar : ProgressBarMesh {
	
	
	public float currentGameTime = 0.0f;
	
	public CCText timeText = null;
	
	public GameObject background = null;
	
	public Color standardColor = Color.white;
	public Color warningColor = Color.yellow;
	public Color fatalColor = Color.red;
	
	void Update()
	{
		if (!LevelState.Instance)
		{
			Progress = 0;
			return;
		}
		
		if (Time.timeSinceLevelLoad < 2.0f)
		{
			renderer.material.color = standardColor;
			Progress = Time.timeSinceLevelLoad / 2.0f;
			return;
		}
		
		if (timeText)
		{
			if (GameState.IsUnlimitedTime.Value)
			{
				if (background)
				{
					Vector3 tscale = background.transform.localScale;
					tscale.x = 0.3f;
					background.transform.localScale = tscale;
				}
				
				timeText.Text = Localize.GetFormattedString("TimeBonusRemain");
			}
			else
			{
				if (background)
				{
					Vector3 tscale = background.transform.localScale;
					tscale.x = 0.15f;
					background.transform.localScale = tscale;
				}
				
				timeText.Text = Utils.FormatTime((int)LevelState.Instance.GameTimeRemaining, false, true);
			}
		}
		
		currentGameTime = LevelState.Instance.GameTime;

    	float diff = LevelState.Instance.GamePercentRemaining - Progress;
	
		// Closes a deltaTime-sized fraction of the gap each frame: at 0.016 s, Progress 1.0
		// chasing 0.5 becomes about 0.992.
		Progress += diff * Time.deltaTime;
		
		if (LevelState.Instance.GamePercentRemaining < 0.2f 
			&& !DropController.Instance.IsGameOver() && !GameState.IsUnlimitedTime.Value)
		{
			// Counts half-seconds, so the colour flips every 0.5 s: at 3.3 s time is 6 and shows
			// the standard colour, at 3.6 s it is 7 and shows warning or fatal.
			int time = (int)(Time.timeSinceLevelLoad * 2);
			
			if ((time % 2) == 0)
			{
				renderer.material.color = standardColor;
			}
			else
			{
				if (LevelState.Instance.GamePercentRemaining < 0.1f)
					renderer.material.color = fatalColor;
				else
					renderer.material.color = warningColor;
			}
		}
		else
		{
			renderer.material.color = standardColor;
		}
    }
}
