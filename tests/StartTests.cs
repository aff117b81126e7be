/*
 * Checks the Loader found at start: within three seconds it loads the Game scene additively, fills
 * its bar and deactivates itself.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StartTests
	{
		[Fact]
		public void LoaderLoadsTheGameSceneAndFadesAway()
		{
			TestGame.Start();
			Loader loader = Object.FindObjectOfType<Loader>();
			Assert.NotNull(loader);
			string log = TestGame.Run("wait 3");
			Assert.Contains("Loading scene 'Game' (additive)", log);
			Assert.Equal(1f, loader.loadingBar.fillAmount, 3);
			Assert.False(loader.gameObject.activeSelf);
		}
	}
}
