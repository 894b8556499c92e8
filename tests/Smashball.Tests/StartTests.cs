using UnityEngine;
using Xunit;

public class StartTests : Fresh {
	[Fact]
	public void The_start_runs_typed_commands_until_quit() {
		Host.LoadScene(Scenes.Boot);
		Assert.True(Program.Command("wait 1"));
		Assert.True(Time.realtimeSinceStartup >= 1f);
		Assert.False(Program.Command("quit"));
	}
}
