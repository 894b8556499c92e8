/*
 * Shows a floating hint: a translucent background sprite with centered text, registered with
 * HintManager, which supplies the toolkit and font and holds the list of live hints. Start picks
 * the text from mType and sizes the background to it. The hint is then shown at once, or, when
 * mTrigger is set, kept hidden until a collider on the Soul layer enters. SetPos places both
 * parts, Show(float) starts a countdown after which Update hides the hint, and OnDestroy removes
 * the sprite and deregisters.
 */
using System;

using UnityEngine;



[Serializable]
public class Gui_HintText : MonoBehaviour
{
    UIToolkit mToolkit = null;
    public UISprite mBgMain = null;
    public TextBase mInfo = null;
    public int mMainZ = -4;
    string mText = string.Empty;
    public HintType mType;

    public float mYOffset = 0;
    public int mX = 0; //x size of bg
    public int mY = 0; //y size of bg


    public Collider mTrigger = null;
    public bool mTriggerEnabled = true;
    /// <summary>
    /// When zero, leaving the trigger hides the hint again; any other value keeps it shown after
    /// exit.
    /// </summary>
    public float mLifeTime = 0;
    /// <summary>
    /// Seconds left before Update hides the hint; 0 means no countdown is running.
    /// </summary>
    float mHideTime = 0;

    public Renderer mRenderer = null;

    public virtual void Start()
    {
        mToolkit = HintManager.The.mToolkit;
        HintManager.The.mHints.Add(this);

        int z = GuiHandler.gGUIZ + 6;

        mBgMain = mToolkit.addSprite("load_fade2.png", 0, 0, z);
        mInfo = UI.CreateText(HintManager.The.mHintFont, UI.gBrightFontColor, string.Empty, 0, 0, 0.9f, z);
        mInfo.setAlignMode(UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
        mInfo.clear();

        mText = string.Empty;
        switch(mType)
        {
        case HintType.SMASH:
            mText = Txt.Get(TextID.HINT_SMASH);
            break;
        case HintType.CHECKPOINT:
			mText = Txt.Get(TextID.HINT_CP_HEAL);
            break;
        case HintType.TOUCH:
            mText = Txt.Get(TextID.HINT_TOUCH);
            break;
        case HintType.COLLECT:
            mText = Txt.Get(TextID.HINT_COLLECT);
            break;
        case HintType.SPINFAIL:
            mText = Txt.Get(TextID.HINT_SPINFAIL);
            break;
        case HintType.GAMESTART:
            mText = Txt.Get(TextID.HINT_START);
            break;
        case HintType.FOLLOW:
            mText = Txt.Get(TextID.HINT_FOLLOW);
            break;
        case HintType.SPEEDHEAL:
            mText = Txt.Get(TextID.HINT_HEAL);
            break;
        case HintType.GUIPAUSE:
            mText = Txt.Get(TextID.HINT_MAP);
            break;
        case HintType.PRESS_SPIN:
            mText = Txt.Get(TextID.HINT_SPIN);
            break;
        case HintType.PRESS_AGAIN:
            mText = Txt.Get(TextID.HINT_SPINAGAIN);
            break;
        case HintType.GUISKILLS:
            mText = Txt.Get(TextID.HINT_XP);
            break;
        case HintType.ENTER:
            mText = Txt.Get(TextID.HINT_ENTER);
            break;
        case HintType.SMASHALL:
            mText = Txt.Get(TextID.HINT_SMASHALL);
            break;
        case HintType.SPIN:
            mText = Txt.Get(TextID.HINT_FREESPIN);
            break;
        case HintType.GATE_RUNE_ALL:
            mText = Txt.Get(TextID.HINT_NEEDALL);
            break;
        case HintType.TAPTOBUY:
            mText = Txt.Get(TextID.HINT_TAPTOBUY);
            break;
        }

        // A type without a case leaves mText empty; the hint is still built, only with no text.
        if(mText == string.Empty)
        {
            Debug.Log("hint text missing : " + gameObject.name);
        }

        mInfo.text = mText;

        Vector2 size = mInfo.getSize();

        // The background is 20 relative units larger than the text in each dimension, and mX and
        // mY keep that size as ints.
        mX = (int)(size.x + UI.getRelative(20));
        mY = (int)(size.y + UI.getRelative(20));

        mBgMain.setSize(size.x + UI.getRelative(20), size.y + UI.getRelative(20));

        // Spin prompts get a pure red background (r 1, g 0, b 0); every hint then gets alpha 0.75.
        if(mType == HintType.PRESS_SPIN || mType == HintType.PRESS_AGAIN)
        {
            float alpha = 1;
            Color col = mBgMain.color;
            col.r = alpha;
            mBgMain.color = col;
            alpha = 0;
            col = mBgMain.color;
            col.g = alpha;
            mBgMain.color = col;
            alpha = 0;
            col = mBgMain.color;
            col.b = alpha;
            mBgMain.color = col;
        }

        {
            float alpha = 0.75f;
            Color col = mBgMain.color;
            col.a = alpha;
            mBgMain.color = col;
        }

        mBgMain.centerize();

        // Hiding first and then disabling trigger hints makes the final Show do nothing for them,
        // so untriggered hints appear at once while trigger hints wait for OnTriggerEnter.
        Hide();
        if(mTrigger)
        {
            mTriggerEnabled = false;
        }

		// Only these types look up a Renderer; for the others mRenderer stays null and
		// IsRendererVisible reports true.
		if(mType == HintType.SMASH || mType == HintType.CHECKPOINT || mType == HintType.GATE_RUNE_ALL || mType == HintType.ENTER || mType == HintType.SPIN)
        {
			mRenderer = (Renderer)gameObject.GetComponent(typeof(Renderer));
            if(mRenderer == null)
            {
                Debug.Log("missing renderer for hint");
            }
        }

        Show();
    }

    /// <summary>
    /// Moves the background and text to (aX, aY). Each part moves only while it is visible unless
    /// aForce is true, so a hidden hint keeps its old place unless forced.
    /// </summary>
    public virtual void SetPos(int aX, int aY, bool aForce)
    {
        if(mBgMain != null && !mBgMain.hidden || aForce)
        {
            Vector3 pos = mBgMain.position;
            pos.x = aX;
            mBgMain.position = pos;
            pos = mBgMain.position;
            pos.y = aY;
            mBgMain.position = pos;
        }

        if(mInfo != null && !mInfo.hidden || aForce)
        {
            Vector3 pos = mInfo.position;
            pos.x = aX;
            mInfo.position = pos;
            pos = mInfo.position;
            pos.y = aY;
            mInfo.position = pos;
        }
    }

    public virtual bool IsActive()
    {
        if(!gameObject.active)
        {
            return false;
        }
        return true;
    }

    public virtual void Update()
    {
        // Example: Show(2) sets 2, each frame subtracts its delta time, and once the value drops
        // below zero it is reset to 0 and the hint hides.
        if(mHideTime != 0)
        {
            mHideTime -= Time.deltaTime;
            if(mHideTime < 0)
            {
                mHideTime = 0;
                Hide();
            }
        }
    }

    /// <summary>
    /// Also runs when the timed Destroy in OnTriggerEnter removes this component.
    /// </summary>
    public virtual void OnDestroy()
    {
        if(mInfo != null)
        {
            mInfo.clear();
        }
        if(mBgMain != null)
        {
            mToolkit.removeElement(mBgMain);
        }
        HintManager.The.mHints.Remove(this);
    }

    public virtual void Hide()
    {
        if(mBgMain != null && !mBgMain.hidden)
        {
            mBgMain.hidden = true;
        }
        if(mInfo != null && !mInfo.hidden)
        {
            mInfo.hidden = true;
        }
    }


    public virtual void Show(float aHideTime)
    {
        mHideTime = aHideTime;
        Show();
    }


    /// <summary>
    /// Returns early while the trigger is disabled, so neither a timer nor a caller can show a
    /// trigger hint before the Soul collider enters.
    /// </summary>
    public virtual void Show()
    {
        bool show = true;
        if(!mTriggerEnabled)
        {
            return;
        }

        if(mBgMain != null && mBgMain.hidden == show)
        {
            mBgMain.hidden = !show;
        }
        if(mInfo != null && mInfo.hidden == show)
        {
            mInfo.hidden = !show;
        }
    }

    public virtual bool IsVisible()
    {
        return !mBgMain.hidden;
    }

    public virtual bool IsRendererVisible()
    {
		if(mRenderer == null)
		{
			return true;
		}

        return mRenderer.isVisible;
    }
    
    /// <summary>
    /// Acts only while the trigger is disabled. A Soul-layer collider enables and shows the hint,
    /// and this component is destroyed 5 seconds later, which runs OnDestroy.
    /// </summary>
    public virtual void OnTriggerEnter(Collider aObject) 
    {
        if(mTrigger)
        {
            if(mTriggerEnabled)
            {
                return;
            }
            if(aObject.gameObject.layer == Layer.Soul)
            {
                mTriggerEnabled = true;
                Show();
                Destroy(this, 5.0f);
            }
        }
    }

    public virtual void OnTriggerExit(Collider aObject) 
    {
        if(mTrigger && aObject.gameObject.layer == Layer.Soul )
        {
			if(mLifeTime == 0)
			{
	            mTriggerEnabled = false;
		        Hide();
			}
        }
    }
}
