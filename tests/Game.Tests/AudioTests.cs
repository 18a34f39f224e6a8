/*
 * Drives the option controls with simulated drags and checks that the volumes reach the sounds
 * played afterwards. The effect volume is set first by a slider and then by a scroll bar. It is
 * read back from the managers, from the next button-press sound and again after a quit and
 * restart. The music slider sets the volume of a level's ambient loop, and destroying that loop's
 * object brings back the default ambient clip.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class AudioTests : Scene
	{
		static AudioSource Playing(string clip)
		{
			// Returns the first source whose clip has the given name, or null; the bare clip test
			// relies on UnityEngine.Object's bool conversion to skip sources without a clip.
			return System.Array.Find((AudioSource[])Object.FindObjectsOfType(typeof(AudioSource)), s => s.clip && s.clip.name == clip);
		}

		[Fact]
		public void TheOptionSlidersSetTheVolumesTheNextEffectPlaysAt()
		{
			Managers();
			GameObject slider = Build("Sound Slider", typeof(MeshCollider), typeof(SoundEffectSlider));
			slider.transform.position = new Vector3(0, 3, 0);
			slider.transform.localScale = new Vector3(4, 1, 1);
			slider.GetComponent<SoundEffectSlider>().sliderButton = Child(slider, "Knob");
			slider.active = true;

			GameObject bar = Build("Sound Bar", typeof(ScrollBar));
			ScrollBar scroll = bar.GetComponent<ScrollBar>();
			scroll.action = ScrollBar.ScrollState.SoundFX;
			scroll.dir = ScrollBar.Direction.Horizontal;
			scroll.MouseMin = -2;
			scroll.MouseMax = 2;
			scroll.ScrollButton = Child(bar, "Knob", typeof(MeshCollider));
			bar.active = true;

			GameObject exit = Build("Exit", typeof(MeshCollider), typeof(ExitButton));
			exit.transform.position = new Vector3(0, -3, 0);
			exit.active = true;
			Frames(1);

			// the slider, dragged to a quarter
			Drag(new Vector3(0, 3, 0), new Vector3(-1, 3, 0));
			Assert.Equal(0.25f, AudioManager.Instance.SoundFXVolume, 3);
			Click(exit);
			Assert.True(Playing("ButtonPress").isPlaying);
			Assert.Equal(0.25f, Playing("ButtonPress").volume, 3);

			// the scroll bar's knob, dragged to three quarters
			Drag(Vector3.zero, new Vector3(1, 0, 0));
			Assert.Equal(0.75f, GameState.Instance.GetFXVolume(), 3);
			Click(exit);
			Assert.Equal(0.75f, Playing("ButtonPress").volume, 3);

			// and at the next start
			Quit();
			Managers();
			Assert.Equal(0.75f, GameState.Instance.GetFXVolume(), 3);
		}

		[Fact]
		public void TheMusicSliderSetsTheLevelsAmbientLoop()
		{
			Managers();
			AudioClip rain = new AudioClip();
			rain.name = "Rain";
			GameObject ambient = Build("Ambient", typeof(AmbientSoundOverride));
			ambient.GetComponent<AmbientSoundOverride>().clip = rain;
			ambient.active = true;
			Assert.True(Playing("Rain").isPlaying);

			GameObject slider = Build("Music Slider", typeof(MeshCollider), typeof(AmbientEffectSlider));
			slider.transform.localScale = new Vector3(4, 1, 1);
			slider.GetComponent<AmbientEffectSlider>().sliderButton = Child(slider, "Knob");
			slider.active = true;
			Frames(1);
			Drag(Vector3.zero, new Vector3(-1, 0, 0));
			Assert.Equal(0.25f, AudioManager.Instance.MusicVolume, 3);
			Assert.Equal(0.25f, Playing("Rain").volume, 3);

			// the level's loop ends with its object, and the default one plays again
			Object.Destroy(ambient);
			Frames(1);
			Assert.True(Playing("Ambient").isPlaying);
		}
	}
}
