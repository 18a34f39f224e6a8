/*
 * Fills the leaderboard panel with a title from the selected stone's level name, six stone labels
 * whose %count% and %score% placeholders are resolved by per-stone parsers, six score texts and a
 * total. Start hides the invite button when the social service lacks that feature, then builds the
 * panel; Update rebuilds it whenever the stored index differs from the map selection.
 */
using UnityEngine;

public class SocialPage : MonoBehaviour {

	public LocalizeText leaderboardTitle = null;
	public LocalizeText[] stepStones;
	public CCText[] levelScore;
	public CCText totalScore;

	/// <summary>
	/// Starts at a value no clamped map index can equal.
	/// </summary>
	private int currentIndex = int.MaxValue;

	public GameObject tellFriend = null;
	public GameObject leaderboard = null;

	/// <summary>
	/// %count% yields the level number itself; %score% yields the score with "," grouping, or
	/// "----" when the level is not completed; any other key yields null.
	/// </summary>
	private string ParseString(ref string key, int level) {
		if(key == "%count%") {
			return level.ToString();
		}
		else if (key == "%score%") {
			if(GameDB.Instance.GetLevelCompleted(level)) {
				return Utils.FormatValue(GameDB.Instance.GetLevelScore(level), ",");
			}
			else {
				return "----";
			}
		}
		return null;
	}

	/// <summary>
	/// The parser delegate receives only the key, so each stone gets a wrapper with its level
	/// number fixed.
	/// </summary>
	string ParseStone1 (ref string key) {
		return ParseString(ref key, 1);
	}
	string ParseStone2 (ref string key) {
		return ParseString(ref key, 2);
	}
	string ParseStone3 (ref string key) {
		return ParseString(ref key, 3);
	}
	string ParseStone4 (ref string key) {
		return ParseString(ref key, 4);
	}
	string ParseStone5 (ref string key) {
		return ParseString(ref key, 5);
	}
	string ParseStone6 (ref string key) {
		return ParseString(ref key, 6);
	}

	private void ResolveLeaderboardTitle() {
		if(leaderboardTitle != null) {
			leaderboardTitle.SetTextID(MapSelector.Instance.GetLevelName, null);
		}

		stepStones[0].CustomParser = new StringFormatter.ParseString(ParseStone1);
		stepStones[1].CustomParser = new StringFormatter.ParseString(ParseStone2);
		stepStones[2].CustomParser = new StringFormatter.ParseString(ParseStone3);
		stepStones[3].CustomParser = new StringFormatter.ParseString(ParseStone4);
		stepStones[4].CustomParser = new StringFormatter.ParseString(ParseStone5);
		stepStones[5].CustomParser = new StringFormatter.ParseString(ParseStone6);

		string tmpKey = "%score%";
		levelScore[0].Text = ParseString(ref tmpKey, 0);
		levelScore[1].Text = ParseString(ref tmpKey, 1);
		levelScore[2].Text = ParseString(ref tmpKey, 2);
		levelScore[3].Text = ParseString(ref tmpKey, 3);
		levelScore[4].Text = ParseString(ref tmpKey, 4);
		levelScore[5].Text = ParseString(ref tmpKey, 5);

		int total = 0;
		// Levels 0 to 5 are summed, with incomplete levels counting 0.
		for(int s=0; s<6; ++s) {
			int score = 0;
			if(GameDB.Instance.GetLevelCompleted(s)) {
				score = GameDB.Instance.GetLevelScore(s);
			}
			total += score;
		}
		totalScore.Text = Localize.FormatInt(total);
	}
	
	void Start () {
		if(tellFriend && !SocialNetworking.Instance.CanSupportFeature(SocialNetworking.Capabilities.InviteFriend)) {
			Utils.SetObjectActive(tellFriend, false, true);
		}

		ResolveLeaderboardTitle();
	}

	void Update() {
		if(currentIndex != MapSelector.Instance.CurrentLevelIndex) {
			ResolveLeaderboardTitle();
		}
	}
}
