/*
 * Checks that a prefab loader instantiates the prefabs in its list one per frame, and keeps itself
 * across a level load. A second loader made in the new level then removes itself, so only the
 * first one is left.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class PrefabLoaderTests : Scene
	{
		[Fact]
		public void FirstLoaderSurvivesLevelsAndCreatesOnePrefabAFrame()
		{
			GameObject manager = Prefab("Manager", typeof(TextMesh));
			GameObject loaderObject = Build("Loader", typeof(PrefabLoader));
			PrefabLoader loader = loaderObject.GetComponent<PrefabLoader>();
			// The same prefab is listed twice, so the TextMesh count shows how many frames have
			// created one: one after the first frame, two after the second.
			loader.objectList = new GameObject[] { manager, manager };
			loaderObject.active = true;

			Frames(1);
			Assert.Single(Object.FindObjectsOfType(typeof(TextMesh)));
			Frames(1);
			Assert.Equal(2, Object.FindObjectsOfType(typeof(TextMesh)).Length);

			// the level's own loader finds the first one and removes itself
			Application.LoadLevel("mainmenu");
			Frames(1);
			// This copy is made after the load, so it plays the new level's own loader, which
			// finds the surviving first loader.
			Object.Instantiate(loaderObject);
			Frames(2);
			Assert.Single(Object.FindObjectsOfType(typeof(PrefabLoader)));
			// The two managers it created are gone after the load, although the loader itself
			// survives.
			Assert.Empty(Object.FindObjectsOfType(typeof(TextMesh)));
			Assert.True(loader);
			Assert.Equal("mainmenu", Application.loadedLevelName);
		}
	}
}
