using System;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class DailyTests : Fresh {
	readonly ITestOutputHelper mOut;
	public DailyTests(ITestOutputHelper o) { mOut = o; }

	[Fact]
	public void Probe() {
		using var s = TimeServer.Start(0, false);
		Environment.SetEnvironmentVariable("SMASHBALL_HOSTS", "timeservice.example=127.0.0.1:" + s.Port);
		Host.LoadScene("StartScreen");
		Host.Run(2);
		mOut.WriteLine(string.Join("\n", mLog));
		mOut.WriteLine(Screen());
		mOut.WriteLine(Host.DescribeObjects(""));
	}
}
