/*
 * Shows a small centred tooltip-style popup whose text is chosen from mPopType, framed by a grid
 * of border sprites around one stretched background sprite. Start builds the text, sizes the frame
 * from the text, creates the sprites and immediately calls Deactivate, so the popup starts hidden.
 * Activate shows everything, records itself in gActivePop and disables mOwner. Deactivate hides
 * the sprites and starts a 0.3-second countdown. Update measures unscaled real time, runs that
 * countdown to LateDeactivate, and closes an open popup when a selection is possible after 0.3 s
 * or after 5 s.
 */
using System;


using System.Collections.Generic;

using UnityEngine;

[Serializable]

public class Gui_Pop : MonoBehaviour {



    public UIToolkit mToolkit;

    public UISprite mBgMainFrame;

    public List<UISprite> mBgFrame = new List<UISprite>();

    public int mW;

    public int mH;

    public string mNameMod = String.Empty;

    public int mRowZ = -1;

    public int mColumnZ = -1;

    public int mMainZ = -1;

    public float mScaleX = 1.0f;

    public float mScaleY = 1.0f;

    public UIText mFont;

    public TextBase mInfo;

    [NonSerialized]

    public static Gui_Pop gActivePop;

    float mHDw;

    float mHDh;

    public PopType mPopType;



    [Serializable]

    public enum PopType{

        POP_HEALTH,

        POP_DAMAGE,

        POP_ELECTRIC,

        POP_BALL_CRAMP,

        POP_BALL_THORN,

        POP_BALL_CUBE

    }



     public float mShowTime;

    public UITouchableSprite mOwner; 

    public float mFullDeactivateAfter;

    public float mLastTime;



    /// <summary>
    /// Each PopType maps to one text id; a type with no mapping leaves lText empty and only logs,
    /// so the popup is still built around an empty string.
    /// </summary>
    public virtual void Start() {

        string lText = String.Empty;



        if(mPopType == PopType.POP_HEALTH)

            lText = Txt.Get(TextID.SKILL_DESC_HEALTH);



        if(mPopType == PopType.POP_DAMAGE)

            lText = Txt.Get(TextID.SKILL_DESC_DAMAGE);



        if(mPopType == PopType.POP_ELECTRIC)

            lText = Txt.Get(TextID.SKILL_DESC_ELECTRIC);



        if(mPopType == PopType.POP_BALL_CRAMP)

            lText = Txt.Get(TextID.PASSIVE_SMOOTH);



        if(mPopType == PopType.POP_BALL_THORN)

            lText = Txt.Get(TextID.PASSIVE_SPIKEY);



        if(mPopType == PopType.POP_BALL_CUBE)

            lText = Txt.Get(TextID.PASSIVE_CUBE);



        if(lText == String.Empty)

            Debug.Log("error : invalid gui_pop item : " + mPopType);



        mFont = null;



        // The font comes from whichever screen singleton exists, checked in game-screen-first
        // order; if neither exists mFont stays null and is passed to UI.CreateText as is.
        if(GuiHandler.The)

            mFont = GuiHandler.The.mPopFont;

        else

            if(Menu_StartScreen.The)

                mFont = Menu_StartScreen.The.mPopFont;



        float t_scale = 0.8f;

        // The text is drawn one z step away from the main background (mMainZ - 1) so it sits on a
        // different layer from the frame it is framed by.
        mInfo = UI.CreateText(mFont, UI.gFontColor, string.Empty, 0, 0, t_scale, mMainZ - 1);

        mInfo.setAlignMode(UITextAlignMode.Center, UITextVerticalAlignMode.Center);



        mInfo.clear();

        mInfo.text = lText;



        // The grid size is the text size in frame pieces plus padding, truncated by the int cast:
        // text 200 x 40 with 24-unit pieces gives 8 + 6 = 14 columns and 1 + 4 = 5 rows.
        Vector2 lInfoSize = mInfo.getSize();

        int lNewW = (int) (lInfoSize.x / GetFramePieceSize()) + 6; 

        int lNewH = (int) (lInfoSize.y / GetFramePieceSize()) + 4; 



        if(UI.isHD())

        {

            mHDw = 2;

            mHDh = 2;

        }

        else

        {

            mHDw = 1; 

            mHDh = 1;

        }



        // CreateFrame needs mInfo already sized, and Deactivate needs mBgMainFrame and mBgFrame
        // filled, so this order must be kept.
        CreateFrame(lNewW, lNewH);

        

        Deactivate();

    }



    /// <summary>
    /// Base edge length of one frame piece: 24 units, passed through UI.getW when the UI is in HD
    /// mode.
    /// </summary>
    static public float GetFramePieceSize() {

        float lResult = 24;        

        if(UI.isHD())

            lResult = UI.getW(lResult);

        return lResult;

    }



    public virtual bool IsActive() {

        return this.gameObject.active;

    }

    

    /// <summary>
    /// Moves the popup so (aX, aY) is its centre, and must be called after Start has created the
    /// sprites. The text is placed at the point, nudged by UI.getRelative(3) on y. The main frame
    /// is offset by half its width and height, and the offset it moved by is added to every border
    /// piece. That keeps the border in the same place relative to the background.
    /// </summary>
    public virtual void SetCenter(int aX, int aY) {

        Vector2 lOldCenter;

        Vector2 lAddCenter;



        int i;



        int lNewPosX = aX;

        Vector3 lInfoPos = mInfo.position;

        lInfoPos.x = lNewPosX;

        mInfo.position = lInfoPos;

        float lNewPosY = aY + UI.getRelative(3);

        lInfoPos = mInfo.position;

        lInfoPos.y = lNewPosY;

        mInfo.position = lInfoPos;





        lOldCenter = new Vector2(mBgMainFrame.position.x, mBgMainFrame.position.y);

        

        Vector3 lFramePos = mBgMainFrame.position;

        lFramePos.x = aX - mBgMainFrame.width / 2;

        mBgMainFrame.position = lFramePos;



        lFramePos = mBgMainFrame.position;

        lFramePos.y = aY + mBgMainFrame.height / 2;

        mBgMainFrame.position = lFramePos;



        lAddCenter = new Vector2(mBgMainFrame.position.x - lOldCenter.x, 

                                 mBgMainFrame.position.y - lOldCenter.y);

        

        for(i = 0; i < mBgFrame.Count; i++) {

            Vector3 lPiecePos = mBgFrame[i].position;

            lPiecePos.x = mBgFrame[i].position.x + lAddCenter.x;

            mBgFrame[i].position = lPiecePos;

            lPiecePos = mBgFrame[i].position;

            lPiecePos.y = mBgFrame[i].position.y + lAddCenter.y;

            mBgFrame[i].position = lPiecePos;

        }

   }





    /// <summary>
    /// Lays out an aX by aY grid of frame cells centred on the screen, scaled by mScaleX/mScaleY,
    /// with every sprite parented to this object. The main background sprite is inset by half a
    /// piece and shrunk by one piece, so it sits inside the border. Each border cell gets its own
    /// sprite named from mNameMod and its GetFramePrefix code and is added to mBgFrame. Interior
    /// cells ("kk") get no sprite because the background already covers them.
    /// </summary>
    void CreateFrame(int aX, int aY) {

        float lPieceSize = GetFramePieceSize();

        String lRow = String.Empty;



        float lBgWidth = aX * (lPieceSize * mScaleX);

        float lBgHeight = aY * (lPieceSize * mScaleY);

        float lStartX = (Screen.width - lBgWidth) / 2;

        float lStartY = (Screen.height - lBgHeight) / 2;



        float lNextXBg = lStartX;

        float lNextYBg = lStartY;

        

        mBgMainFrame = mToolkit.addSprite("menu_kk" + ".png", 

            (int) (lNextXBg + lPieceSize / 2), 

            (int) (lNextYBg + lPieceSize / 2), 

            mMainZ);



        mBgMainFrame.setSize(lBgWidth - lPieceSize, lBgHeight - lPieceSize);



            Vector3 lMainScale = mBgMainFrame.localScale;

            lMainScale.x = mBgMainFrame.localScale.x * mScaleX;

            mBgMainFrame.localScale = lMainScale;

            lMainScale = mBgMainFrame.localScale;

            lMainScale.y = mBgMainFrame.localScale.y * mScaleY;

            mBgMainFrame.localScale = lMainScale;



        mBgMainFrame.client.transform.parent = transform;



        int lNextZ;

        float lPieceSmallW = -1;

        float lPieceSmallH = -1;



        for(int j = 0; j < aY; j++) {

            lNextXBg = lStartX;

            for(int i = 0; i < aX; i++) {

                lRow = GetFramePrefix(i, j, aX, aY);

                

                // The order of tests matters: corner codes contain both a column letter and a row
                // letter, so checking "b"/"j" first puts corners on mColumnZ. Only the top and
                // bottom edges get mRowZ, and only interior cells fall through to mMainZ.
                if(lRow.Contains("b") || lRow.Contains("j"))

                    lNextZ = mColumnZ;

                else

                    if(lRow.Contains("f") || lRow.Contains("a"))

                        lNextZ = mRowZ;

                    else

                        lNextZ = mMainZ;



                if(lRow != "kk") {

                    lRow = mNameMod + lRow;

                    UISprite lTemp = mToolkit.addSprite("menu_" + lRow + ".png", 

                        (int) lNextXBg, 

                        (int) lNextYBg, 

                        lNextZ);



                        Vector3 lTempScale = lTemp.localScale;

                        lTempScale.x = lTemp.localScale.x * mScaleX;

                        lTemp.localScale = lTempScale;

                        lTempScale = lTemp.localScale;

                        lTempScale.y = lTemp.localScale.y * mScaleY;

                        lTemp.localScale = lTempScale;                    



                    lTemp.client.transform.parent = transform;



                    mBgFrame.Add(lTemp);

                    lPieceSmallW = lTemp.width; 

                    lPieceSmallH = lTemp.height; 



                } else { // region for all small corrector frame sprites

                    lPieceSmallW = lPieceSize; 

                    lPieceSmallH = lPieceSize; 

                }

                // The cursor advances by the width of the sprite just placed, or by one piece for
                // an interior cell. The row step below uses the height of the row's last cell,
                // which is the right-edge piece whenever aX is at least 2.
                lNextXBg += lPieceSmallW * mScaleX;

            }

            lNextYBg += lPieceSmallH * mScaleY;

        }

    }



    /// <summary>
    /// Returns the two-letter code for grid cell (i, j): the first letter is set by the column
    /// (first, last or middle) and the second by the row (first, last or middle). For a 3 x 3 grid
    /// the rows read bf kf jf / bk kk jk / ba ka ja. With aY == 1 every cell gets a top-row code,
    /// and with aX == 1 every cell gets a first-column code.
    /// </summary>
    static public String GetFramePrefix(int i, int j, int aX, int aY) {

        String lResult = String.Empty;



        if(j == 0) {

            if(i == 0)

                lResult = "bf";

            else

                if(i == aX - 1)

                    lResult = "jf";

                else

                    lResult = "kf";

        } else {

            if(j == aY - 1) {

                if(i == 0)

                    lResult = "ba";

                else

                    if(i == aX - 1)

                        lResult = "ja";

                    else

                        lResult = "ka";

            } else {

                if(i == 0)

                    lResult = "bk";

                else

                    if(i == aX - 1)

                        lResult = "jk";

                    else

                        lResult = "kk";

            }

        }



        return lResult;

    }



    /// <summary>
    /// Shows all sprites, re-enables the whole object, and resets both timers. Setting
    /// mFullDeactivateAfter to 0 cancels any pending LateDeactivate from a recent close. mOwner is
    /// disabled so it cannot be pressed again while the popup is open.
    /// </summary>
    public virtual void Activate() {

        mBgMainFrame.hidden = false;

        mInfo.hidden = false;



        for(int i = 0; i < mBgFrame.Count; i++)

            mBgFrame[i].hidden = false;



        gameObject.SetActiveRecursively(true);



        Gui_Pop.gActivePop = this;



        mShowTime = 0;

        mLastTime = Time.realtimeSinceStartup;



        if(mOwner != null)

        {

                        

            mOwner.disabled = true;

        }



        mFullDeactivateAfter = 0;

    }



     /// <summary>
     /// Only hides the sprites; the game object stays active for 0.3 s so Update can count down and
     /// call LateDeactivate.
     /// </summary>
     public virtual void Deactivate() {

        mBgMainFrame.hidden = true;

        mInfo.hidden = true;



        for(int i = 0; i < mBgFrame.Count; i++)

            mBgFrame[i].hidden = true;



        if(Gui_Pop.gActivePop == this)

            Gui_Pop.gActivePop = null;



        mFullDeactivateAfter = 0.3f;

    }



    /// <summary>
    /// Finishes the close by deactivating the object tree, which also stops Update, and gives input
    /// back to mOwner.
    /// </summary>
    void LateDeactivate() {

        gameObject.SetActiveRecursively(false);



        if(mOwner != null) {

            mOwner.disabled = false;

        }

    }



    /// <summary>
    /// Time.realtimeSinceStartup is used instead of Time.deltaTime, so the timers keep running
    /// while the game is paused. A pending full deactivation takes priority and skips the show-time
    /// checks for that frame.
    /// </summary>
    public virtual void Update() {

        float lRealDeltaTime;



        lRealDeltaTime = (Time.realtimeSinceStartup - mLastTime);

        mLastTime = Time.realtimeSinceStartup;



        if(mFullDeactivateAfter != 0) {

            mFullDeactivateAfter -= lRealDeltaTime;



            if(mFullDeactivateAfter < 0) {

                LateDeactivate();

                mFullDeactivateAfter = 0;

            }

            return;

        }



        mShowTime = mShowTime + lRealDeltaTime;



        if(mShowTime > 0.3f) {

            if(Common.IsPossibleSelection())

                Deactivate();

        }



        if(mShowTime > 5)

            Deactivate();

    }



    /// <summary>
    /// Half the popup width in pixels from mW: mW = 10 with 24-unit pieces gives 240 / 2 = 120.
    /// </summary>
    public virtual int GetXOffset() {

        int lResult = (int) (mW * GetFramePieceSize());

        lResult /= 2;

        return lResult;

    } 



}
