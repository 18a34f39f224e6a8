/*
 * Checks localized text. Labels show their string with tokens filled in, and a label is rebuilt
 * when the language changes, taking English when French has no entry. The title switches to its
 * French image once loaded, and tips are chosen by level, icon variant and line count. Label
 * builds each text inactive and activates it only after textID and charsPerLine are set.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class TextTests : Scene
	{
		static LocalizeText Label(string id, int charsPerLine = 0)
		{
			GameObject go = Build("Label", typeof(TextMesh), typeof(LocalizeText));
			LocalizeText text = go.GetComponent<LocalizeText>();
			text.textID = id;
			text.charsPerLine = charsPerLine;
			go.active = true;
			return text;
		}

		[Fact]
		public void ALabelShowsItsStringWithTheTokensFilled()
		{
			Managers();
			LocalizeText coins = Label("coins");
			LocalizeText story = Label("newgame1");
			Frames(1);
			Assert.Equal("500", coins.GetComponent<TextMesh>().text);
			// %coins% becomes the coin count and %r% a line break.
			Assert.Equal("500\n", StringFormatter.Instance.FormatString("%coins%%r%"));
			Assert.Contains("west.", story.Text);
			Assert.Contains("generation and inspired", story.Text);
			Assert.Contains(".\n\nIt was a journey", story.Text);

			// a label is rebuilt in the new language; what French lacks comes from English
			LocalizeText drop = Label("dropstart");
			Frames(1);
			Assert.Equal("Drop a marble to begin", drop.Text);
			// the title shows English until its French image has loaded
			System.IO.Directory.CreateDirectory(GameState.BrandingPath() + "/Branding");
			System.IO.File.WriteAllBytes(GameState.BrandingPath() + "/Branding/Title_FR.png", new byte[0]);
			GameObject titleObject = Build("Title", typeof(MeshRenderer), typeof(LocalizeTitle));
			LocalizeTitle title = titleObject.GetComponent<LocalizeTitle>();
			title.englishTitle = new Texture2D(2, 2, TextureFormat.ARGB32, false);
			titleObject.active = true;
			// The try/finally puts English back even if an assertion fails.
			Localize.Instance.CurrentLanguage = Localize.SupportedLanguages.French;
			try
			{
				Frames(1);
				// French has no dropstart entry, so the rebuilt label shows the English string
				// with an EN: prefix; the coins label, which has no words, is unchanged.
				Assert.Equal("EN: Drop a marble to begin", drop.Text);
				Assert.Equal("500", coins.Text);
				// On the first frame the title still shows English. By the second, a French
				// texture from Branding/Title_FR.png is loaded and shown.
				Assert.Same(title.englishTitle, titleObject.renderer.material.mainTexture);
				Frames(1);
				Assert.NotNull(title.frenchTitle);
				Assert.Same(title.frenchTitle, titleObject.renderer.material.mainTexture);
				Assert.NotSame(title.englishTitle, title.frenchTitle);
			}
			finally
			{
				Localize.Instance.CurrentLanguage = Localize.SupportedLanguages.English;
			}

			// a key no table holds shows nothing
			Assert.Equal("", Label("nosuchkey").Text);
		}

		/// <summary>
		/// The absolute level index is set before the tip is built, because the test expects the
		/// tip to follow it.
		/// </summary>
		TipController Tip(int level, bool withIcon)
		{
			GameDB.Instance.CurrentLevelIndexAbsolute = level;
			GameObject go = Build("Tip", typeof(TipController));
			TipController tip = go.GetComponent<TipController>();
			tip.withIcon = withIcon;
			// Wrapping at 60 characters per line makes the tip's line count, and so its frame,
			// depend on the text.
			tip.textObj = Label("", 60);
			tip.oneLineObject = new GameObject("1");
			tip.twoLineObject = new GameObject("2");
			tip.threeLineObject = new GameObject("3");
			tip.fourLineObject = new GameObject("4");
			tip.fiveLineObject = new GameObject("5");
			tip.spriteImage = Build("Icon", typeof(MeshRenderer));
			tip.hourglassButton = new Material();
			go.active = true;
			Frames(1);
			return tip;
		}

		[Fact]
		public void TipsFollowTheirAliasTheMouseVariantAndTheLineCount()
		{
			Managers();
			TipController first = Tip(0, false);
			Assert.Equal(Localize.GetString("firstdropstartmouse"), first.textObj.Text.Replace("\n", " "));
			int lines = first.textObj.LineCount;
			Assert.InRange(lines, 2, 5);
			// Exactly one frame object is active: the one for the line count. For three lines only
			// threeLineObject is active.
			GameObject[] frames = { first.oneLineObject, first.twoLineObject, first.threeLineObject, first.fourLineObject, first.fiveLineObject };
			for (int i = 0; i < frames.Length; i++)
				Assert.Equal(i + 1 == lines, frames[i].active);

			// an icon tip shows only in the icon variant, with its icon
			Assert.False(Tip(9, false));
			TipController icon = Tip(9, true);
			Assert.Same(icon.hourglassButton, icon.spriteImage.renderer.sharedMaterial);

			// a level without a tip of its own shows the drop prompt
			Assert.Equal("Drop a marble to begin", Tip(70, false).textObj.Text);
		}

		[Fact]
		public void ATriviaLineShowsItsPartOfTheTrivia()
		{
			Managers();
			GameObject go = Build("Trivia", typeof(TextMesh), typeof(Trivia));
			// With firstLine false, the trivia object shows the second part of the trivia text.
			go.GetComponent<Trivia>().firstLine = false;
			go.active = true;
			Frames(1);
			Assert.Equal("He was banished from Heaven for offending the Moon Goddess.", go.GetComponent<TextMesh>().text);
		}
	}
}
