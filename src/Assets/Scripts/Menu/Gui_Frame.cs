/*
 * Builds and toggles a tiled menu frame drawn with UIToolkit sprites. A subclass or caller first
 * sets the z layers, scale and name fields, then calls SetupFrame or SetupFullScreenFrame. Both
 * reach the private Setup, which adds an optional fade sprite, lays out the background and border
 * tiles through CreateFrame, resolves the fonts and adds a headline with a separator. Everything
 * is created hidden: Activate shows it, enables the component and records the frame in the static
 * gActiveFrame, Deactivate hides it and hands control back to the game, and Erase removes the
 * sprites. mBgRect, filled by CreateFrame, is the shared geometry that later placement reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;



[Serializable]
public class Gui_Frame : MonoBehaviour
{
    /// <summary>
    /// Frame currently shown as the foreground menu. Activate sets it unless mMenuBG is true, and
    /// Deactivate clears it only when it still points at this frame.
    /// </summary>
    [NonSerialized]
    public static Gui_Frame gActiveFrame = null;
    public UIToolkit mToolkit = null;

    public UIToolkit mFontToolkit = null;
    /// <summary>
    /// Every sprite that CreateFrame adds, background first; Activate, Deactivate and Erase walk
    /// this list.
    /// </summary>
    public List<UISprite> mBgFrame = new List<UISprite>();
    /// <summary>
    /// Frame bounds in screen pixels, with y counted down from the top. CreateFrame sets them, and
    /// the headline, separator and subclass content are placed from them.
    /// </summary>
    public Rect mBgRect = new Rect();
    public TextBase mHeadlineText = null;
    GameObject mObject;

    public string mNameMod = string.Empty;
    /// <summary>
    /// Z layers: mColumnZ for tiles in the first and last column (corners included), mRowZ for the
    /// other top and bottom edge tiles, and mMainZ for the background and fade. The headline and
    /// separator use mMainZ-1.
    /// </summary>
    public int mRowZ = -1;
    public int mColumnZ = -1;
    public int mMainZ = -1;
    /// <summary>
    /// Per-tile scale factors; CreateFrame multiplies both the tile spacing and each sprite's
    /// localScale by them.
    /// </summary>
    public float mScaleX = 1.0f;
    public float mScaleY = 1.0f;
    public UIText mFont = null;
    public UIText mButtonFont = null;
    public UISprite mFadeScreen = null;
    public UISprite mSeparator = null;
    public bool mUseFadeScreen = true;
    public float mFadeScreenAlpha = 0.5f;
    public bool mMenuBG = false;
    public bool mCreateOwnFont = false;
    public bool mCreateOwnButtonFont = false;
    public bool mChangeGuiToMenuMode = true;
    /// <summary>
    /// Set by SetupFrame to scale the headline and separator offsets. They are 1 outside HD,
    /// otherwise the screen size over 1024x768, so 2048x1536 gives 2 and 2.
    /// </summary>
    public float mHDw;
    public float mHDh;

    public bool mUsePopGui = false;


    /// <summary>
    /// Edge length of one frame tile, 64 or 128 when UI reports HD. It is the grid unit for
    /// CreateFrame and for the full-screen tile count.
    /// </summary>
    public static float GetFramePieceSize()
    {
        float fSize = 64;
        if(UI.isHD())
        {
            fSize = 128;
        }
        return fSize;
    }


    public virtual void Awake() {}
    public virtual void Start() {}
    public virtual void Update() {}
    public virtual void OnDestroy() {}
    public virtual void ShowItems(bool aShow) {}
    public virtual void onOKButton() {}
    public virtual void onContinueButton() {}
    public virtual void onBuyButton() {}
    public virtual void onYesButton() {}
    public virtual void onNoButton() {}
    public virtual void onExitButton() {}
    public virtual void onShopButton() {}
    public virtual void onRestartButton() {}
    public virtual void NotEnough() {}
    public virtual void SkillFull() {}
    public virtual void Setup(int aPrice, Gui_Buy.ProductType aProduct) {}

    public virtual void SetupFrame(int aX, int aY, string aText, int aHDX, int aHDY)
    {
        if(UI.isHD())
        {
            mHDw = (float)Screen.width / 1024f;
            mHDh = (float)Screen.height / 768f;
        }
        else
        {
            mHDw = 1.0f;
            mHDh = 1.0f;
        }
        Setup(aX, aY, aText);
    }

	/// <summary>
	/// Fills the screen with as many whole tiles as fit, plus one per axis when the screen is
	/// narrow or not an exact multiple, so the centered grid reaches past every edge. With 64
	/// tiles, 1024x768 gives 16x12 and divides evenly, so Setup(16, 12). For 1136x640, 17x10
	/// becomes 18 through the width rule, and since 1136 is not a multiple of 64 the call is
	/// Setup(19, 11).
	/// </summary>
	public virtual void SetupFullScreenFrame(string aText)
	{
		// Offsets are not scaled for full-screen frames, unlike in SetupFrame.
		mHDw = 1.0f;
		mHDh = 1.0f;

        float fSize = GetFramePieceSize();

		int aX = (int)(Screen.width / fSize);
		int aY = (int)(Screen.height / fSize);

		// A screen exactly 1136 pixels wide gets one extra column on top of the expansion below.
		if(Screen.width == 1136)
		{
			aX ++;
		}
		if(IsExpandedFrame())
		{
			Setup(aX + 1, aY + 1, aText);
		}
		else
		{
			Setup(aX, aY, aText);
		}
	}

    public static bool IsNarrow()
    {
		return Screen.height < 600;
    }

    /// <summary>
    /// True on narrow screens, or when either dimension is not a whole number of tiles. With 64
    /// tiles, 1024x768 gives false, and 1280x720 gives true because 720 % 64 = 16.
    /// </summary>
    public static bool IsExpandedFrame()
    {
		if(IsNarrow())
		{
			return true;
		}

        int fSize = (int)GetFramePieceSize();
        if(Screen.width % fSize == 0 && Screen.height % fSize == 0)
        {
            return false;
        }
        return true;
    }


    /// <summary>
    /// Order matters here. SetFonts runs before the headline because the headline is built only
    /// when mFont is set, and CreateFrame runs first because the separator and text are placed from
    /// mBgRect. Empty aText skips both and leaves mHeadlineText null, so Activate and Deactivate
    /// skip them too.
    /// </summary>
    void Setup(int aX, int aY, string aText)
    {
        if(mUseFadeScreen)
        {
            // The fade sprite starts 32 pixels beyond the top-left and is 64 larger than the
            // screen, so it overhangs each edge by 32. It takes mFadeScreenAlpha and stays hidden
            // until Activate.
            mFadeScreen = mToolkit.addSprite("load_fade.png", -32, -32, mMainZ);
            mFadeScreen.setSize(Screen.width + 64, Screen.height + 64);
            float alpha = mFadeScreenAlpha;
            Color col = mFadeScreen.color;
            col.a = alpha;
            mFadeScreen.color = col;
            mFadeScreen.hidden = true;
        }

        CreateFrame(aX, aY);

        mObject = gameObject;
        SetFonts();

        if(aText != string.Empty && mFont != null)
        {
            mSeparator = mToolkit.addSprite("separator.png", 0, 0, mMainZ);
            mSeparator.centerize();
            Vector3 pos = mSeparator.position;
            pos.x = Screen.width / 2;
            mSeparator.position = pos;
            pos = mSeparator.position;
            // The separator sits 95 units below the frame top, scaled by mHDh. Its y is negated
            // because sprite positions here count downward as negative.
            pos.y = -1 * (mBgRect.y + 95 * mHDh);
            mSeparator.position = pos;
            pos = mSeparator.position;
            pos.z = mMainZ-1;
            mSeparator.position = pos;
            mSeparator.hidden = true;

            mHeadlineText = UI.CreateText(true, mFont, UI.gFontColor, string.Empty, Screen.width/2, mBgRect.y+65 * mHDh, 1.0f, mMainZ-1);
            mHeadlineText.setAlignMode(UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
            SetHeadLine(aText);
        }
    }

    /// <summary>
    /// Fills mFont and mButtonFont in order of precedence. A value already assigned comes first.
    /// Next, when the matching mCreateOwn flag is true, a font is built on mFontToolkit, or on
    /// mToolkit when that is unset. After that come the fonts of GuiHandler.The if it exists,
    /// otherwise those of Menu_StartScreen.The. A font stays null when none of these applies.
    /// </summary>
    protected virtual void SetFonts()
    {
        if(mFont == null && mCreateOwnFont)
        {
            if(mFontToolkit)
            {
                mFont = new UIText(mFontToolkit, "main_font", "main_font.png");
            }
            else
            {
                mFont = new UIText(mToolkit, "main_font", "main_font.png");
            }
        }
        if(mButtonFont == null && mCreateOwnButtonFont)
        {
            if(mFontToolkit)
            {
                mButtonFont = new UIText(mFontToolkit, "buttoncap", "buttoncap.png");
            }
            else
            {
                mButtonFont = new UIText(mToolkit, "buttoncap", "buttoncap.png");
            }
        }
        if(GuiHandler.The)
        {
            if(mFont == null)
            {
                mFont = GuiHandler.The.mMenuFont;
            }
            if(mButtonFont == null)
            {
                mButtonFont = GuiHandler.The.mMenuButtonFont;
            }
        }
        else if(Menu_StartScreen.The)
        {
            if(mFont == null)
            {
                mFont = Menu_StartScreen.The.mFrameFont;
            }
            if(mButtonFont == null)
            {
                mButtonFont = Menu_StartScreen.The.mFrameButtonFont;
            }
        }
    }


    /// <summary>
    /// Replaces the headline text and leaves it hidden until Activate. It needs mHeadlineText,
    /// which exists only when Setup got non-empty text and a font.
    /// </summary>
    public virtual void SetHeadLine(string aText)
    {
        mHeadlineText.clear();
        mHeadlineText.text = aText;
        mHeadlineText.hidden = true;
    }


    public virtual bool IsActive()
    {
        if(!enabled)
            return false;
        return true;
    }


    /// <summary>
    /// Centers an aX by aY grid of tiles on the screen and records it in mBgRect. One background
    /// sprite goes 32 pixels in from the top-left, one tile smaller than the frame per axis, and
    /// the border tiles follow row by row. Example: aX=3, aY=2, 64 tiles and scale 1 on 1024x768
    /// give a 192x128 frame at (416,320) and a 128x64 background at (448,352).
    /// </summary>
    protected virtual void CreateFrame(int aX, int aY)
    {
        float fSize = GetFramePieceSize();

        string prefix = string.Empty;

        float frameWidth = aX * (fSize * mScaleX);
        float frameHeigth = aY * (fSize * mScaleY);

        float x0 = (Screen.width - frameWidth)/2;
        float y0 = (Screen.height - frameHeigth)/2;

        float x = x0, y = y0;

        mBgRect.x = x0;
        mBgRect.y = y0;
        mBgRect.width = frameWidth;
        mBgRect.height = frameHeigth;

        // The background sprite name uses the same mNameMod prefix as the tiles, with the interior
        // tile code.
        UISprite picBg = mToolkit.addSprite("menu_" + mNameMod + "kk" + ".png", (int)(x + 32), (int)(y + 32), mMainZ);
        picBg.setSize(frameWidth - fSize, frameHeigth - fSize);
        Vector3 bgScale = picBg.localScale;
        bgScale.x = picBg.localScale.x * mScaleX;
        picBg.localScale = bgScale;
        bgScale = picBg.localScale;
        bgScale.y = picBg.localScale.y * mScaleY;
        picBg.localScale = bgScale;
        picBg.client.transform.parent = gameObject.transform;

        mBgFrame.Add(picBg);

        float w = -1f;
        float h = -1f;
        for(int j = 0; j < aY; j ++)
        {
            x = x0;
            for(int i = 0; i < aX; i ++)
            {
                prefix = GetFramePrefix(i, j, aX, aY);

                int z;
                // The column test comes first, so corners take mColumnZ, not mRowZ.
                if(prefix.Contains("b") || prefix.Contains("j"))
                {
                    z = mColumnZ;
                }
                else if(prefix.Contains("f") || prefix.Contains("a"))
                {
                    z = mRowZ;
                }
                else
                {
                    z = mMainZ;
                }

                // Interior positions get no sprite because the background covers them, but the
                // cursor still advances one fSize.
                if(prefix != "kk")
                {
                    prefix = mNameMod + prefix;
                    UISprite pic = mToolkit.addSprite("menu_" + prefix + ".png", (int)x, (int)y, z);
                    Vector3 scale = pic.localScale;
                    scale.x = pic.localScale.x * mScaleX;
                    pic.localScale = scale;
                    scale = pic.localScale;
                    scale.y = pic.localScale.y * mScaleY;
                    pic.localScale = scale;
                    pic.client.transform.parent = gameObject.transform;
                    mBgFrame.Add(pic);
                    w = pic.width;
                    h = pic.height;
                }
                else
                {
                    w = fSize;
                    h = fSize;
                }
                // x advances by the placed sprite's own width times mScaleX, and y advances per
                // row by the last tile's height times mScaleY, so spacing follows the sprite
                // assets rather than fSize.
                x += w * mScaleX;
            }
            y += h * mScaleY;
        }
    }


    /// <summary>
    /// Returns a two-letter tile code from the grid position. The first letter depends on the
    /// column (first, last, other) and the second on the row (first, last, other). The first-row
    /// test wins, so with aY=1 every tile takes a first-row code, and with aX=1 every tile takes
    /// the first-column letter.
    /// </summary>
    public static string GetFramePrefix(int i, int j, int aX, int aY)
    {
        string prefix = string.Empty;

        if(j == 0)
        {
            if(i == 0)
            {
                prefix = "bf";
            }
            else if(i == aX - 1)
            {
                prefix = "jf";
            }
            else
            {
                prefix = "kf";
            }
        }
        else if(j == aY - 1)
        {
            if(i == 0)
            {
                prefix = "ba";
            }
            else if(i == aX - 1)
            {
                prefix = "ja";
            }
            else
            {
                prefix = "ka";
            }
        }
        else
        {
            if(i == 0)
            {
                prefix = "bk";
            }
            else if(i == aX - 1)
            {
                prefix = "jk";
            }
            else
            {
                prefix = "kk";
            }
        }

        return prefix;
    }


    /// <summary>
    /// Shows everything Setup built, enables the component so Update runs, and activates all child
    /// objects. With mChangeGuiToMenuMode set, GuiHandler switches to menu mode and is passed
    /// mUsePopGui.
    /// </summary>
    public virtual void Activate()
    {
        if(GuiHandler.The && mChangeGuiToMenuMode)
        {
            GuiHandler.The.SetMenuMode(mUsePopGui);
        }

        if(mFadeScreen != null)
        {
            mFadeScreen.hidden = false;
        }

        if(mHeadlineText != null)
        {
            mHeadlineText.hidden = false;
            mSeparator.hidden = false;
        }

        for(int i = 0; i < mBgFrame.Count; i ++)
        {
            mBgFrame[i].hidden = false;
        }

        enabled = true;
        foreach(Transform t in gameObject.transform)
        {
            if(t.gameObject)
            {
                t.gameObject.SetActiveRecursively(true);
            }
        }

        // The rune indicator is hidden only when its sprite lies inside the screen by at least its
        // own width and height on every side; y is compared as a negative, downward value.
        if(Indicator.gRune && Indicator.gRune.enabled && Indicator.gRune.mPic != null)
        {
            Vector3 pos = Indicator.gRune.mPic.position;
            float w = Indicator.gRune.mPic.width;
            float h = Indicator.gRune.mPic.height;

            if(pos.x > w && pos.x < Screen.width-w && pos.y < -h && pos.y > -Screen.height+h)
            {
                Indicator.gRune.Hide();
            }
        }

        if(!mMenuBG)
        {
            gActiveFrame = this;
        }
    }

    /// <summary>
    /// Removes the sprites and destroys the headline object, but does not hide anything, disable
    /// the component or clear gActiveFrame; call Deactivate first while the frame is shown.
    /// </summary>
    public virtual void Erase()
    {
        if(mFadeScreen != null)
        {
            mToolkit.removeElement(mFadeScreen);
        }
        if(mSeparator != null)
        {
            mToolkit.removeElement(mSeparator);
        }
        if(mHeadlineText != null)
        {
            mHeadlineText.clear();
            Destroy(mHeadlineText.client);
        }

        for(int i = 0; i < mBgFrame.Count; i ++)
        {
            mToolkit.removeElement(mBgFrame[i]);
        }

        mBgFrame.Clear();
    }

    /// <summary>
    /// Reverses Activate and brings the rune indicator back if it is hidden. Game mode is restored
    /// only when this frame was the active one.
    /// </summary>
    public virtual void Deactivate()
    {
        if(mFadeScreen != null)
        {
            mFadeScreen.hidden = true;
        }

        if(mHeadlineText != null)
        {
            mHeadlineText.hidden = true;
            mSeparator.hidden = true;
        }

        for(int i = 0; i < mBgFrame.Count; i ++)
        {
            mBgFrame[i].hidden = true;
        }

        enabled = false;
        foreach(Transform t in gameObject.transform)
        {
            if(t.gameObject)
            {
                t.gameObject.SetActiveRecursively(false);
            }
        }

        if(Indicator.gRune && Indicator.gRune.mHidden)
        {
            Indicator.gRune.Show();
        }

        if(gActiveFrame == this)
        {
            gActiveFrame = null;
            if(GuiHandler.The && mChangeGuiToMenuMode)
            {
                GuiHandler.The.SetGameMode();
            }
        }

        if(Smashball.The)
        {
            // Applied on every Deactivate, whether or not this frame was the active one.
            Smashball.The.mNotPickupTime = 0.2f;
        }

        if(mUsePopGui)
        {
			if (Gui_Pop.gActivePop)
            {
				Gui_Pop.gActivePop.Deactivate();
            }
        }
    }
}
