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
		var c = UnityEngine.Object.FindObjectOfType(typeof(Menu_BannerCtrl)) as Menu_BannerCtrl;
		for (int i = 0; i < 14; i++) {
			Host.Run(0.25f);
			mOut.WriteLine(Time.realtimeSinceStartup + " st=" + c.mState + " idx=" + c.mCenterIndex + " b=" + c.mBanner.name + " x=" + c.mBanner.pixelInset + " a=" + c.mBanner.color.a);
		}
		Host.Drag(100, 250, 900, 250, 0.5f);
		mOut.WriteLine("drag st=" + c.mState + " idx=" + c.mCenterIndex + " b=" + c.mBanner.name + " x=" + c.mBanner.pixelInset);
		Host.TouchDown(100, 250); Host.Frame();
		for (int i = 1; i <= 10; i++) { Host.TouchMove(100 + i * 60, 250); Host.Frame(); mOut.WriteLine("move st=" + c.mState + " x=" + c.mBanner.pixelInset); }
		Host.TouchUp(); Host.Frame();
		for (int i = 0; i < 10; i++) { Host.Frame(); mOut.WriteLine("after st=" + c.mState + " x=" + c.mBanner.pixelInset); }
		Host.Run(1); Host.Tap(512, 250); mOut.WriteLine("tap st=" + c.mState + " x=" + c.mBanner.pixelInset);
		mOut.WriteLine(string.Join("\n", mLog.FindAll(l => l.Contains("URL") || l.Contains("url"))));
	}
}
