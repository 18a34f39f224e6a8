using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class NotificationTests : Scene
	{
		static GameObject Window(int lines)
		{
			GameObject window = Prefab(lines + " Line Window", typeof(NotifyWindow));
			NotifyWindow notify = window.GetComponent<NotifyWindow>();
			notify.textObj1 = Child(window, "1", typeof(TextMesh), typeof(LocalizeText));
			notify.textObj2 = Child(window, "2", typeof(TextMesh), typeof(LocalizeText));
			if (lines == 3) notify.textObj3 = Child(window, "3", typeof(TextMesh), typeof(LocalizeText));
			return window;
		}

		[Fact]
		public void TheNotifyWindowShowsItsLinesForItsTime()
		{
			Managers();
			GameState.Instance.NotificationWindow = Window(1);
			GameState.Instance.Notification3LineWindow = Window(3);

			GameState.Instance.OpenNotificationWindow("timesup", "resume", "", 2);
			Frames(1);
			NotifyWindow shown = (NotifyWindow)Object.FindObjectOfType(typeof(NotifyWindow));
			Assert.Equal("1 Line Window(Clone)", shown.name);
			Assert.Equal("Times Up!", shown.textObj1.GetComponent<TextMesh>().text);
			Frames(90);
			Assert.True(shown);
			Frames(20);
			Assert.False(shown);

			GameState.Instance.OpenNotificationWindow("timesup", "resume", "gamepause", 1);
			Frames(1);
			shown = (NotifyWindow)Object.FindObjectOfType(typeof(NotifyWindow));
			Assert.Equal("Game paused", shown.textObj3.GetComponent<TextMesh>().text);
		}

		[Fact]
		public void TheRewardTextShowsWhileTheGameRuns()
		{
			Managers();
			GameObject reward = Prefab("Reward", typeof(MeshRenderer), typeof(TextMesh), typeof(RewardText));
			GameState.Instance.rewardTextPrefab = reward;
			GameState.Instance.ShowReward("resume");
			Frames(1);
			Assert.Null(Object.FindObjectOfType(typeof(RewardText)));

			GameState.Instance.GameTimer.StartTimer();
			GameState.Instance.ShowReward("resume");
			Frames(1);
			RewardText shown = (RewardText)Object.FindObjectOfType(typeof(RewardText));
			Assert.Equal("Resume", shown.GetComponent<TextMesh>().text);
			Frames(60);
			Assert.False(shown);
		}

		[Fact]
		public void TheRatePromptComesEveryThirdTimeUntilAnswered()
		{
			Managers();
			GameState.Instance.RateApp = Prefab("Rate");
			int prompts = 0;
			for (int i = 0; i < 6; i++)
			{
				GameState.Instance.OpenRateApp();
				Frames(1);
				if (Prompted())
				{
					prompts++;
					GameState.Instance.CloseAppRating(true);
					Frames(1);
				}
			}
			Assert.Equal(2, prompts);

			for (int i = 0; i < 3; i++) GameState.Instance.OpenRateApp();
			Frames(1);
			GameState.Instance.CloseAppRating(false);
			for (int i = 0; i < 6; i++) GameState.Instance.OpenRateApp();
			Frames(1);
			Assert.False(Prompted());
		}

		static bool Prompted()
		{
			return System.Array.Exists((GameObject[])Object.FindObjectsOfType(typeof(GameObject)), go => go.name == "Rate(Clone)");
		}
	}
}
