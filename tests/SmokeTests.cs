using UnityEngine;
using Xunit;

public class SmokeTests
{
	[Fact]
	public void NewGameReachesTheBattleMap()
	{
		Game.NewGame();
		Assert.True(Game.OnMap(), string.Join("\n", Game.Text()));
		Assert.Equal("", Game.Exceptions);
		Game.NewGame();
		Assert.True(Game.OnMap(), string.Join("\n", Game.Text()) + "\nEXC:" + Game.Exceptions + "\nST:" + StageScript.EState + " " + StageScript.ENormalState + " " + (GameStartScript.GStageScript == null));
	}
}
