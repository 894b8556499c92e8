/*
 * Runs a five-day login reward cycle. Activate compares the given day number with the last entry
 * day stored in Prefs, then advances the stored counter modulo 5 or resets it to 0, and shows the
 * frame only when a day can be claimed. The state of every day box is derived from mDayIndex
 * alone. Start builds each day's label, three box sprites and bonus text, then hides them;
 * ShowItems chooses which sprite shows for each day. Claiming pays gDailyRewards[mDayIndex] coins,
 * closes the frame, and can chain to Gui_AppODay.
 */
using UnityEngine;

[System.Serializable]
public class Gui_Daily : Gui_Frame
{
    [System.NonSerialized]
    public static Gui_Daily The;
    public UITextButton mOKButton;
    public UITextButton mClaimButton;
    public UIToolkit mPicToolkit;
    public TextBase[] mBonusText;
    public TextBase[] mDaysText;
    public UISimpleButton[] mClosedDays;
    public UISimpleButton[] mOpenedDays;
    public UISimpleButton[] mCanOpenDays;
    public float mSinTimer;
    public float mLastTime;
    public int mDayIndex;
    public bool mAppoDayBonus;

    [System.Serializable]
     public enum DayState
     { 
        CLOSED,
        CAN_OPEN,
        OPENED,
     };

    [System.NonSerialized]
    public static System.Collections.Generic.List<int> gDailyRewards = new System.Collections.Generic.List<int>(new int[] { 300, 400, 500, 600, 1200 });
    
    /// <summary>
    /// True only when mDayIndex is between 0 and 4, because exactly that day is CAN_OPEN.
    /// </summary>
    virtual public bool IsDailyReward()
    {
        for (int i = 0; i < 5; i++)
            if (GetDayState(i) == DayState.CAN_OPEN)
                return true;

        return false;
    }

    /// <summary>
    /// For example, with mDayIndex 2, days 0 and 1 are OPENED, day 2 is CAN_OPEN, and days 3 and 4
    /// are CLOSED.
    /// </summary>
    virtual public DayState GetDayState(int aIndex)
    {
        if (mDayIndex < aIndex)
            return DayState.CLOSED;
        else if (mDayIndex == aIndex)
            return DayState.CAN_OPEN;
        else
            return DayState.OPENED;
    }

    override public void Start()
    {
        The = this;

        // -1 makes every day CLOSED, so no reward can be claimed before Activate sets an index.
        mDayIndex = -1;
        SetupFrame(15, 7, Txt.Get(TextID.DAILY_CHECK), 30, 14);

        mClaimButton = UITextButton.create(mButtonFont, mToolkit, Txt.Get(TextID.BUTTON_CLAIM));
        mClaimButton.centerize();
        Vector3 pos = mClaimButton.position;
        int z = mMainZ-1;
        pos.z = z;
        mClaimButton.position = pos;
        mClaimButton.client.transform.parent = this.gameObject.transform;
        mClaimButton.onTouchUpInside += sender => onDayOpen();

        mBonusText = new TextBase[5];
        mDaysText = new TextBase[5];
        mClosedDays = new  UISimpleButton[5];
        mOpenedDays = new  UISimpleButton[5];
        mCanOpenDays = new  UISimpleButton[5];

        int yOffset = (int)(-mBgRect.y -mBgRect.height / 2 - UI.getRelative(0));
        int xOffset = (int)(UI.getRelative(150));

        // The leftmost box is 2 * xOffset left of centre, so the five boxes at x + i * xOffset are
        // centred on the screen.
        int x = Screen.width / 2 - 2 * xOffset;
        
        for (int i = 0; i < 5; i++)
        {
            mDaysText[i] = UI.CreateText(mFont, UI.gFontColor, string.Empty, x + i * xOffset, mBgRect.y + UI.getRelative(135), 0.8f, mMainZ-1);
            mDaysText[i].setAlignMode(UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
            mDaysText[i].clear();
            mDaysText[i].text = Txt.Get(TextID.DAY) + " " + (i+1);


            // Three overlapping sprites per day; ShowItems shows just one. Only the can-open
            // sprite gets a touch handler.
            mClosedDays[i] = UISimpleButton.create(mPicToolkit, "reward_box_missed.png");
            mClosedDays[i].centerize();
            Vector3 pos1 = mClosedDays[i].position;
            int x1 = x + i * xOffset;
            pos1.x = x1;
            mClosedDays[i].position = pos1;
            int y1 = yOffset;
            pos1 = mClosedDays[i].position;
            pos1.y = y1;
            mClosedDays[i].position = pos1;
            int z1 = mMainZ-1;
            pos1 = mClosedDays[i].position;
            pos1.z = z1;
            mClosedDays[i].position = pos1;

            mCanOpenDays[i] = UISimpleButton.create(mPicToolkit, "reward_box_open.png");
            mCanOpenDays[i].centerize();
            int x2 = x + i * xOffset;
            Vector3 pos2 = mCanOpenDays[i].position;
            pos2.x = x2;
            mCanOpenDays[i].position = pos2;
            int y2 = yOffset;
            pos2 = mCanOpenDays[i].position;
            pos2.y = y2;
            mCanOpenDays[i].position = pos2;
            int z2 = mMainZ-1;
            pos2 = mCanOpenDays[i].position;
            pos2.z = z2;
            mCanOpenDays[i].position = pos2;
            mCanOpenDays[i].onTouchUpInside += sender => onDayOpen();

            int bonusYOffset = 90;
            
            // Created at 0,0 and then moved under its box, near the bottom of the background.
            mBonusText[i] = UI.CreateText(mFont, UI.gFontColor, string.Empty, 0, 0, 1, mMainZ-1);
            mBonusText[i].setAlignMode(UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
            mBonusText[i].clear();
            // For example, day index 0 shows 300 followed by the coin character.
            mBonusText[i].text = gDailyRewards[i] + Txt.GetCoinCharacter(false);
            float x3 = mCanOpenDays[i].position.x;
            Vector3 pos3 = mBonusText[i].position;
            pos3.x = x3;
            mBonusText[i].position = pos3;
            float y3 = -mBgRect.y -mBgRect.height + bonusYOffset * mHDh + UI.getRelative(50);
            pos3 = mBonusText[i].position;
            pos3.y = y3;
            mBonusText[i].position = pos3;

            mOpenedDays[i] = UISimpleButton.create(mPicToolkit, "reward_box_open.png");
            mOpenedDays[i].centerize();
            int x4 = x + i * xOffset;
            Vector3 pos4 = mOpenedDays[i].position;
            pos4.x = x4;
            mOpenedDays[i].position = pos4;
            int y4 = yOffset;
            pos4 = mOpenedDays[i].position;
            pos4.y = y4;
            mOpenedDays[i].position = pos4;
            int z4 = mMainZ-1;
            pos4 = mOpenedDays[i].position;
            pos4.z = z4;
            mOpenedDays[i].position = pos4;
        }

        Deactivate();
    }
   
    /// <summary>
    /// An empty override, so the base Update does not run for this frame.
    /// </summary>
    override public void Update()
    {

    }

    override public void ShowItems(bool aShow)
    {
        if (mOKButton != null)
            mOKButton.hidden = !aShow;
        
        if (mClaimButton != null)
            mClaimButton.hidden = !aShow;

        for (int i = 0; i < 5; i++)
        {
            if (aShow == true)
            {
                // The current day's bonus text is full size; the others are drawn at 0.7.
                if (mDayIndex == i)
                    mBonusText[i].localScale = Vector3.one;
                else
                    mBonusText[i].localScale = new Vector3(0.7f, 0.7f, 0.7f);
                
                mBonusText[i].hidden = !aShow;
                DayState state = GetDayState(i);

                if (state == DayState.CLOSED)
                {
                    mClosedDays[i].hidden = false;
                    mCanOpenDays[i].hidden = true;
                    mOpenedDays[i].hidden = true;
                }
                
                // The claim button is centred near the bottom only in the CAN_OPEN branch.
                if (state == DayState.CAN_OPEN)
                {
                    mClosedDays[i].hidden = true;
                    mCanOpenDays[i].hidden = false;
                    mOpenedDays[i].hidden = true;
                    int yOffset = 90;
                    float x = Screen.width / 2.0f;
                    Vector3 pos = mClaimButton.position;
                    pos.x = x;
                    mClaimButton.position = pos;
                    float y = -mBgRect.y - mBgRect.height + yOffset * mHDh;
                    pos = mClaimButton.position;
                    pos.y = y;
                    mClaimButton.position = pos;
                }
                
                if (state == DayState.OPENED)
                {
                    mClosedDays[i].hidden = true;
                    mCanOpenDays[i].hidden = true;
                    mOpenedDays[i].hidden = false;
                }
            }
            else
            {
                mBonusText[i].hidden = !aShow;
                mClosedDays[i].hidden = !aShow;
                mCanOpenDays[i].hidden = !aShow;
                mOpenedDays[i].hidden = !aShow;
            }
            mDaysText[i].hidden = !aShow;
        } 
    }

    /// <summary>
    /// Returns true only when the frame was shown. A negative day returns false without touching
    /// Prefs.
    /// </summary>
    virtual public bool Activate(int aDayOfYear, bool aAppoDayBonus)
    {
        int day = aDayOfYear;
       
        if (day < 0)
            return false;
                
        int lastDay = Prefs.GetInt("game_enter_day", -1);
        int counter = Prefs.GetInt("day_counter", 0);

        // The entry day is stored before the same-day check, so a second call on the same day
        // returns false.
        Prefs.SetInt("game_enter_day", day);
        Prefs.Save();

        if (day == lastDay)
            return false;
        
        // A consecutive day, or day 1 after a stored day of 365 or more, advances the cycle; for
        // example, counter 4 becomes 5 % 5 = 0. Any gap resets the index to 0.
        if (day == lastDay + 1 || (day == 1 && lastDay >= 365))
        {
            counter++;
            counter = counter % 5;
            mDayIndex = counter;
        }
        else
            mDayIndex = 0;
        
        Prefs.SetInt("day_counter", mDayIndex);
        Prefs.Save();
        
        if (IsDailyReward() == false)
            return false;
        
        mAppoDayBonus = aAppoDayBonus;

        base.Activate();

        // Level select loses focus while this frame is shown; Deactivate gives it focus back.
        if (Menu_LevelSelect.The)
            Menu_LevelSelect.The.LostFocus();
        
        ShowItems(true);
       
        return true;
    }

    override public void Deactivate()
    {
        ShowItems(false);

        if (gActiveFrame && Menu_LevelSelect.The)
            Menu_LevelSelect.The.GainFocus();

        base.Deactivate();
    }

    /// <summary>
    /// The reward comes from mDayIndex, and the guard ignores taps when no day is claimable.
    /// </summary>
    virtual public void onDayOpen()
    {
        if (IsDailyReward() == false)
            return;
            
        mCanOpenDays[mDayIndex].hidden = true;
        mOpenedDays[mDayIndex].hidden = false;

        Smashball.AddCoin(gDailyRewards[mDayIndex], true);
        // Analytics receives the amount and the 1-based day number.
        GameAnalytics.Report("gameplay", "", "", "daily_reward", gDailyRewards[mDayIndex], mDayIndex + 1);
        
        Deactivate();

        // When Activate was called with the bonus flag, Gui_AppODay opens after this frame closes.
        if (mAppoDayBonus)
            Gui_AppODay.The.Activate();
    }
}
