/*
 * Checks that marble and background themes saved in PlayerPrefs are applied to a level and to the
 * theme picker, switcher and preview. It also checks that later theme changes reach both the
 * picker and the level's marbles. The textures are given names so the assertions can compare by
 * name.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ThemeTests : LevelScene
	{
		static Texture2D Art(string name)
		{
			Texture2D t = new Texture2D(2, 2, TextureFormat.ARGB32, false);
			t.name = name;
			return t;
		}

		[Fact]
		public void TheSavedThemesAreApplied()
		{
			// The preferences are written before Managers, so the theme is read at start.
			PlayerPrefs.SetInt("MarblesTheme", (int)GameState.ThemeMarbles.Granite);
			PlayerPrefs.SetInt("BackgroundTheme", (int)GameState.ThemeBackground.Beach);
			Managers();
			GameState state = GameState.Instance;
			// The art is assigned after Managers but before Play, so the level's marbles can pick
			// it up.
			state.marblesStandardHiRes = Art("Standard");
			state.marblesGranite = Art("Granite");
			state.marblesSymbols = Art("Symbols");
			state.backgroundBeach = Art("Beach");
			Play("Koi", 0);

			GameObject picker = Build("Marbles", typeof(MeshRenderer), typeof(MarbleThemePicker));
			GameObject switcher = Build("Switcher", typeof(MarbleSwitcher));
			switcher.GetComponent<MarbleSwitcher>().marbleSwitcherObject = Prefab("Marble Set");
			GameObject preview = Build("Preview", typeof(MeshRenderer), typeof(ThemePreview));
			picker.active = switcher.active = preview.active = true;
			// Two frames let the picker, switcher and preview start and apply the saved themes.
			Frames(2);
			Assert.Equal("Granite", marbles.renderer.material.mainTexture.name);
			Assert.Equal("Granite", picker.renderer.material.mainTexture.name);
			Assert.Equal("Beach", preview.renderer.material.mainTexture.name);

			// Changing the theme through the switcher updates the picker; changing it through
			// GameState updates the level's marbles.
			switcher.GetComponent<MarbleSwitcher>().SetMarbleTheme(GameState.ThemeMarbles.Symbols);
			Frames(1);
			Assert.Equal("Symbols", picker.renderer.material.mainTexture.name);
			state.SetThemeMarble(GameState.ThemeMarbles.Standard);
			Frames(1);
			Assert.Equal("Standard", marbles.renderer.material.mainTexture.name);
		}
	}
}
