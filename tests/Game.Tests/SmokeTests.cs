using Xunit;
using UnityEngine;

public class SmokeTests
{
	[Fact]
	public void GameplayLoads()
	{
		Host.Gameplay();
		Assert.Equal("4_Gameplay", Engine.scene);
		Assert.NotNull(GameManager.localPlayer);
	}
}
