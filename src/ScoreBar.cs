/*
 * Shows the level score and the coin count through two optional LocalizeText fields. They are
 * reformatted only when either number differs from the values last shown.
 */
using UnityEngine;

public class ScoreBar : MonoBehaviour 
{
	public LocalizeText coinValue;
	public LocalizeText scoreValue;
	
	public int lastScore = int.MinValue;
	public int lastCoins = int.MinValue;
	
	private void UpdateText()
	{
		lastScore = LevelState.Instance.Score;
		lastCoins = GameState.Coins;

		// The text comes from StringFormatter filling the placeholder, not from the cached number.
		if(coinValue != null)
			coinValue.Text = StringFormatter.Instance.FormatString("%coins%");
		if(scoreValue != null)
			scoreValue.Text = StringFormatter.Instance.FormatString("%score%");
	}
	
	void 				Start()
	{
		UpdateText();
	}
	
	void 				Update()
	{
		if(lastScore != LevelState.Instance.Score || lastCoins != GameState.Coins)
		{
			UpdateText();
		}
	}
}
