/*
 * Connects to the Tapjoy plugin once per run and reacts to its events. The first Start subscribes
 * all handlers and requests a connection on Android or iOS. It then asks for the point balance and
 * keeps the object alive across scene loads. A static flag makes any later instance skip all of
 * this. Earned points are turned into coins and spent on the Tapjoy side. Game audio is muted
 * while a video ad plays and restored through Menu_Options when it ends or fails. Connect results
 * are kept in gTapJoyReady.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TapJoyHandler : MonoBehaviour
{
	/// <summary>
	/// Set only by the connect callbacks: true after a successful connect, false after a failed
	/// one.
	/// </summary>
	[NonSerialized]
	public static bool gTapJoyReady;

	/// <summary>
	/// Static and set at the end of the first Start, so it survives scene loads and blocks repeated
	/// setup.
	/// </summary>
	[NonSerialized]
	public static bool gTapJoyStarted;

	public TapJoyHandler()
	{
	}

	static TapJoyHandler()
	{
		gTapJoyReady = false;
		gTapJoyStarted = false;
	}

	/// <summary>
	/// The handlers are subscribed before the connect request, so the connect result cannot arrive
	/// with no handler attached.
	/// </summary>
	public virtual void Start()
	{
		if (gTapJoyStarted)
		{
			return;
		}
		Common.Log("----->Start Tapjoy Events");
		TapjoyPlugin.connectCallSucceeded += HandleTapjoyConnectSuccess;
		TapjoyPlugin.connectCallFailed += HandleTapjoyConnectFailed;
		TapjoyPlugin.getTapPointsSucceeded += HandleGetTapPointsSucceeded;
		TapjoyPlugin.tapPointsEarned += HandleTapPointsEarned;
		TapjoyPlugin.viewOpened += HandleViewOpened;
		TapjoyPlugin.viewClosed += HandleViewClosed;
		TapjoyPlugin.videoAdStarted += HandleVideoAdStarted;
		TapjoyPlugin.videoAdFailed += HandleVideoAdFailed;
		TapjoyPlugin.videoAdCompleted += HandleVideoAdCompleted;
		if (Application.platform == RuntimePlatform.Android)
		{
			// The Android thread must be attached to the JVM before the plugin makes its Java
			// calls.
			AndroidJNI.AttachCurrentThread();
		}
		TapjoyPlugin.EnableLogging(true);
		// Android and iOS each connect with their own id and key; iOS also passes one option in a
		// dictionary. Other platforms make no connect request but still ask for points.
		if (Application.platform == RuntimePlatform.Android)
		{
			TapjoyPlugin.RequestTapjoyConnect("YOUR_ANDROID_TAPJOY_APP_ID", "YOUR_ANDROID_TAPJOY_SECRET_KEY");
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary.Add("TJC_OPTION_COLLECT_MAC_ADDRESS", "1");
			TapjoyPlugin.RequestTapjoyConnect("YOUR_IOS_TAPJOY_APP_ID", "YOUR_IOS_TAPJOY_SECRET_KEY", dictionary);
		}

		TapjoyPlugin.GetTapPoints();
		// Keeping this object alive keeps its subscribed handlers alive across scenes.
		DontDestroyOnLoad(gameObject);
		gTapJoyStarted = true;
	}

	/// <summary>
	/// Removes the same nine handlers that Start adds.
	/// </summary>
	public virtual void OnDestroy()
	{
		Common.Log("----->Disabling and removing Tapjoy Events");
		TapjoyPlugin.connectCallSucceeded -= HandleTapjoyConnectSuccess;
		TapjoyPlugin.connectCallFailed -= HandleTapjoyConnectFailed;
		TapjoyPlugin.getTapPointsSucceeded -= HandleGetTapPointsSucceeded;
		TapjoyPlugin.tapPointsEarned -= HandleTapPointsEarned;
		TapjoyPlugin.viewOpened -= HandleViewOpened;
		TapjoyPlugin.viewClosed -= HandleViewClosed;
		TapjoyPlugin.videoAdStarted -= HandleVideoAdStarted;
		TapjoyPlugin.videoAdFailed -= HandleVideoAdFailed;
		TapjoyPlugin.videoAdCompleted -= HandleVideoAdCompleted;
	}

	public virtual void HandleGetTapPointsSucceeded(int aPoints)
	{
		Common.Log("----->HandleGetTapPointsSucceeded: " + aPoints);
	}

	public virtual void HandleTapPointsEarned(int aPoints)
	{
		Common.Log("----->CurrencyEarned: " + aPoints);
		// Earned points are converted as soon as they are reported.
		ConvetTapPoints(aPoints);
	}

	public virtual void HandleViewOpened(TapjoyViewType aViewType)
	{
		Common.Log("----->HandleViewOpened of view type " + aViewType.ToString() + "Total TapPoints : " + TapjoyPlugin.QueryTapPoints());
	}

	public virtual void HandleViewClosed(TapjoyViewType aViewType)
	{
		Common.Log("----->HandleViewClosed of view type " + aViewType.ToString() + "Total TapPoints : " + TapjoyPlugin.QueryTapPoints());
		// Closing any Tapjoy view triggers a fresh balance request.
		TapjoyPlugin.GetTapPoints();
	}

	public virtual void HandleTapjoyConnectSuccess()
	{
		Common.Log("----->HandleTapjoyConnectSuccess");
		gTapJoyReady = true;
	}

	public virtual void HandleTapjoyConnectFailed()
	{
		Common.Log("----->HandleTapjoyConnectFailed");
		gTapJoyReady = false;
	}

	/// <summary>
	/// For 50 earned points, the player gets 50 coins, and 50 points are spent back on the Tapjoy
	/// side. Zero or negative input skips the conversion and only logs the balance.
	/// </summary>
	public virtual void ConvetTapPoints(int aPoints)
	{
		if (aPoints > 0)
		{
			TapjoyPlugin.ShowDefaultEarnedCurrencyAlert();
			Smashball.AddCoin(aPoints, true);
			TapjoyPlugin.SpendTapPoints(aPoints);
			Common.Log("----->Convert TapPoints : " + aPoints);
		}
		int tapPoints = TapjoyPlugin.QueryTapPoints();
		tapPoints = TapjoyPlugin.QueryTapPoints();
		Common.Log("----->Total TapPoints : " + tapPoints);
	}

	public virtual void HandleVideoAdStarted()
	{
		NativeCodeConnection.Log("HandleVideoAdStarted");
		// Muting the listener silences all game audio during the ad. Either ending path restores
		// the volume from the options menu settings.
		AudioListener.volume = 0f;
	}

	public virtual void HandleVideoAdFailed()
	{
		NativeCodeConnection.Log("HandleVideoAdFailed");
		Menu_Options.RefreshVolume();
	}

	public virtual void HandleVideoAdCompleted()
	{
		NativeCodeConnection.Log("HandleVideoAdCompleted");
		Menu_Options.RefreshVolume();
	}

	public virtual void Main()
	{
	}
}
