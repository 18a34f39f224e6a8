/*
 * Pop-up score text that rises and fades, destroying itself once alpha is below 0.1. SetScore
 * stores score and multiplier, plays negative audio for non-positive or timed scores, adds timed
 * scores to the level's game time and fills the label.
 */
using UnityEngine;

public class ScoreChing : MonoBehaviour {
	
	private int score = 0;
	private int multiplier = 1;
	
	public float raiseRate = 1.0f;
	public float fadeRate = 1.0f;
	
	public GameObject sprite = null;
	
	private bool time = false;
	
	private float alpha = 1.0f;
	
	public void SetScore(int newScore, int mult, bool timed)
	{
		score = newScore;
		multiplier = mult;
		
		if (newScore <= 0 || timed)
		{
			GameState.Instance.PlayNegativeAudio ();
		}
		
		if (timed)
			LevelState.Instance.GameTime += newScore;
		
		time = timed;
		
		CCText text = GetComponent<CCText>();
		
		if (text != null)
		{
			// Untimed scores show only when score tracking is on, e.g. 50 with multiplier 3 reads
			// "50x3".
			if (GameState.Instance.TrackScore && !time)
			{
				if (multiplier == 1)
					text.Text = score.ToString();
				else
					text.Text = score.ToString() + "x" + multiplier.ToString();
			}
			else if (!time)
			{
				text.Text = string.Empty;
			}
			else
			{
				// Timed scores read as seconds after "0:", minus in race mode and plus otherwise;
				// 5 reads "+0:5".
				if (GameState.Instance.GetPlayMode() == GameState.GamePlayMode.Race)
					text.Text = "-0:" + score.ToString();
				else
					text.Text = "+0:" + score.ToString();
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		if (alpha < 0.1f)
		{
			DestroyObject(gameObject);
			return;
		}
		
		Vector3 pos = transform.position;
		
		pos.y += Time.deltaTime * raiseRate;
		
		alpha -= Time.deltaTime * fadeRate;
		
		Utils.SetAlphaColor(gameObject, alpha);
		
		transform.position = pos;
	}
}
