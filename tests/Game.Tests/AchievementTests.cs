/*
 * Checks the match-four achievement from saved count to award. A saved count of 18 is read when
 * the level starts, and each row of four matched marbles adds one. The twentieth match awards the
 * achievement, shows its pop-up and raises the completed count. Later matches still count but show
 * no second pop-up, and the counts survive a quit.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class AchievementTests : LevelScene
	{
		[Fact]
		public void AMatchOfFourCountsAndTheTwentiethAwardsOnce()
		{
			PlayerPrefs.SetInt("AchievementMatch4", 18);
			Play("Koi", 0);
			Assert.Equal(18, Match4.Instance.Count);

			Row(BallRenderer.BallType.Ball1, 4, new Vector3(-4, 0, 0));
			Assert.Equal(19, Match4.Instance.Count);
			Assert.False(Match4.Instance.IsAwarded);
			Assert.Null(Object.FindObjectOfType(typeof(ShowAchievement)));

			// This second row takes the count from 19 to 20.
			Row(BallRenderer.BallType.Ball2, 4, new Vector3(-4, -3, 0));
			Assert.True(Match4.Instance.IsAwarded);
			Assert.Equal(1f, Match4.Instance.progress);
			ShowAchievement shown = (ShowAchievement)Object.FindObjectOfType(typeof(ShowAchievement));
			Assert.Equal("Match 4 Awarded", shown.text.Text);
			Assert.Equal("1 of 13", StringFormatter.Instance.FormatString("%achievementcompleted% of %achievementtotal%"));

			// the pop-up slides away; a later match counts but awards nothing more
			Frames(200);
			Assert.Null(Object.FindObjectOfType(typeof(ShowAchievement)));
			Row(BallRenderer.BallType.Ball3, 4, new Vector3(-4, -6, 0));
			Assert.Equal(21, Match4.Instance.Count);
			Assert.Null(Object.FindObjectOfType(typeof(ShowAchievement)));

			// the counts are kept for the next start
			Quit();
			Assert.Equal(21, Match4.Instance.Count);
			Assert.True(Match4.Instance.IsAwarded);
		}
	}
}
