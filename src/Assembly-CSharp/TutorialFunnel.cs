/*
 * Reports a "start" event once per run, then reports mReportText when a Soul-layer object enters
 * the trigger.
 */
using System;
using UnityEngine;

[Serializable]
public class TutorialFunnel : MonoBehaviour
{
	/// <summary>
	/// Static, so the start report is shared across all instances.
	/// </summary>
	[NonSerialized]
	public static bool mStarted;

	public string mReportText;

	public bool mDisableCollider;

	public TutorialFunnel()
	{
		mDisableCollider = true;
	}

	static TutorialFunnel()
	{
		mStarted = false;
	}

	public virtual void Start()
	{
		if (!mStarted)
		{
			GameAnalytics.ReportT("start");
			mStarted = true;
		}
	}

	public virtual void OnTriggerEnter(Collider aObject)
	{
		if (aObject.gameObject.layer == Layer.Soul)
		{
			// An empty mReportText skips the report but still disables the collider and component.
			if (mReportText != string.Empty)
			{
				GameAnalytics.ReportT(mReportText);
			}
			if (mDisableCollider)
			{
				this.collider.enabled = false;
			}
			this.enabled = false;
		}
	}
}
