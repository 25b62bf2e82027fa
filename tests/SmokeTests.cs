using UnityEngine;
using Xunit;

public class SmokeTests
{
	[Fact]
	public void LevelRuns()
	{
		TestGame.Start(1);
		Host.Run(2f);
		Assert.NotNull(GameObject.Find("Player"));
		TestGame.NoScriptErrors();
	}
}
