/*
 * Runs the hourglass power-up button: each press with stock spends one hourglass and adds
 * HourglassTimeBoost to the game duration. Its update enables the button under the same stock,
 * game-over and timing rules as the other power-ups, and keeps the counter text in step.
 */
using UnityEngine;

public class ButtonHourglass : PushButton {
	
	public GameObject backgroundObj;
	public GameObject counterObj;
	
	public Material hourglassDisable;
	
	private int numHourglass;

	public override void DoButtonAction ()
	{
		if(GameState.PowerupHourglass > 0){
			// With no stock, only the base action runs.
			GameState.PowerupHourglass -= 1;
			LevelState.Instance.GameDuration += LevelState.Instance.HourglassTimeBoost;
			GameAudio.PlaySoundEffect(GameAudio.SoundEffect.UseHourglass, 1f, AudioManager.AudioPriority.High);
			TimeShifter.Instance.Count++;
			
			Debug.Log("Adding: " + LevelState.Instance.HourglassTimeBoost + " seconds");
        }
		base.DoButtonAction ();
	}
		
	public override void DoUpdateButtonState ()
	{
		IsActive = GameState.PowerupHourglass > 0 && !DropController.Instance.IsGameOver() && Time.timeSinceLevelLoad > 1f;
		
		if (GameDB.Instance.IsFreeStylePlay && !Store.Instance.CanSupportFeature(Store.StoreCapabilities.IAP) )
		{
			IsActive = false;
		}
		
        // In free-to-play with unlimited time, the button takes the hourglassDisable material and
        // stays inactive.
        if (ApplicationState.Instance.IsFreeToPlay && GameState.IsUnlimitedTime.Value)
        {
            IsActive = true;
            InactiveMaterial = hourglassDisable;
            IsActive = false;
        }
		
		if(GameState.PowerupHourglass != numHourglass){
			counterObj.GetComponent<LocalizeText>().RebuildText();
			numHourglass = GameState.PowerupHourglass;	
		}
		
		Vector3 pos = gameObject.transform.localPosition;
		pos.z = -10f;
		gameObject.transform.localPosition = pos;
		
		base.DoUpdateButtonState();
	}
}
