/*
 * Builds and runs the end-of-level results panel. Start creates three buttons and a column of
 * label/value text rows placed around the screen centre and the frame background, then hides them
 * all through Deactivate. Activate resets the counter fields, shows the items and calls Refresh,
 * which fills the rows from LevelStatistics and decides whether Next is offered. Update then
 * counts destruction, kills and coins up one step at a time through states 0, 1 and 2, and stops
 * at state 4. A fresh Common.IsPossibleSelection jumps straight to the final values. Each button
 * hands control to Game.The and then deactivates the frame.
 */
using UnityEngine;

[System.Serializable]
public class Gui_Congrat : Gui_Frame
{
    [System.NonSerialized]
    public static Gui_Congrat The;
    public UITextButton mRestartButton;
    public UITextButton mNextButton;
    public UITextButton mExitButton;
    public TextBase mTimeText;
    public TextBase mTime;
    public TextBase mDestructionText;
    public TextBase mKillsText;
    public TextBase mDestruction;
    public TextBase mKills;
    public TextBase mCoinText;
    public TextBase mCoins;
    public TextBase mLivesText;
    public TextBase mLives;
    public TextBase mOneLife;
    public TextBase mAchievementsIcon;
    public TextBase mSkillPointText;
    public TextBase mSkillPoint;
    public TextBase mStars;
    /// <summary>
    /// Value currently shown by the running count; it restarts at 0 in Activate and at each change
    /// of counting phase.
    /// </summary>
    public int mCounterHelper = 0;
    /// <summary>
    /// Time accumulated by Update and compared with mCounterTimerLimit; only Activate sets it back
    /// to 0, so once it passes the limit the count advances one step per frame.
    /// </summary>
    public float mCounterTimer = 0;
    /// <summary>
    /// Delay threshold for the next count step; it starts at 0.6 and drops by 0.005 per step while
    /// above zero.
    /// </summary>
    public float mCounterTimerLimit = 0;
    /// <summary>
    /// Counting phase: 0 destruction, 1 kills, 2 coins, 4 finished; Update returns early in state
    /// 4.
    /// </summary>
    public int mCounterState;
    /// <summary>
    /// True when a selection was already possible at activation, so a press that was already held
    /// does not skip the count; it clears once selection becomes impossible.
    /// </summary>
    public bool mTouchHelper = false;
    
    override public void Start()
    {
        The = this;
        // Narrow screens get a frame with different size arguments; the title and the last two
        // arguments are the same in both branches.
        if (IsNarrow() == true)
            SetupFrame(14, 9, Txt.Get(TextID.CONGRATS), 21, 16);
        else        
            SetupFrame(13, 10, Txt.Get(TextID.CONGRATS), 21, 16);
        
        // All three buttons sit at -mBgRect.y - mBgRect.height + 90 * mHDh, a fixed scaled
        // distance from the bottom edge of the background.
        int offsetY = 90;
        
        mRestartButton = UITextButton.create(mButtonFont, mToolkit, Txt.Get(TextID.BUTTON_RESTART));
        mRestartButton.centerize();
        // position is read as a Vector3 copy, changed in one component, and assigned back;
        // changing the copy alone would not move the button.
        Vector3 pos = mRestartButton.position;
        // Restart sits 230 scaled units left of centre; for example, width 1024 and mHDw 1 give x
        // = 512 - 230 = 282.
        float x = Screen.width / 2 - 230 * mHDw;
        pos.x = x;
        mRestartButton.position = pos;
        float y = -mBgRect.y - mBgRect.height + offsetY * mHDh;
        pos = mRestartButton.position;
        pos.y = y;
        mRestartButton.position = pos;
        int z = mMainZ-1;
        pos = mRestartButton.position;
        pos.z = z;
        mRestartButton.position = pos;
        // Parenting the button under this frame's object keeps it in the panel's hierarchy.
        mRestartButton.client.transform.parent = this.gameObject.transform;
        mRestartButton.onTouchUpInside += sender => onRestartButton();
      
        mNextButton = UITextButton.create(mButtonFont, mToolkit, Txt.Get(TextID.BUTTON_NEXT));
        mNextButton.centerize();
        x = Screen.width / 2 + 230 * mHDw;
        pos = mNextButton.position;
        pos.x = x;
        mNextButton.position = pos;
        y = -mBgRect.y - mBgRect.height + offsetY * mHDh;
        pos = mNextButton.position;
        pos.y = y;
        mNextButton.position = pos;
        z = mMainZ-1;
        pos = mNextButton.position;
        pos.z = z;
        mNextButton.position = pos;
        mNextButton.client.transform.parent = this.gameObject.transform;
        mNextButton.onTouchUpInside += sender => onNextButton();
        
        mExitButton = UITextButton.create(mButtonFont, mToolkit, Txt.Get(TextID.BUTTON_EXIT));
        mExitButton.centerize();
        // Exit starts in the same right-hand slot as Next; Refresh moves it to the centre when
        // Next is shown.
        x = Screen.width / 2 + 230 * mHDw;
        pos = mExitButton.position;
        pos.x = x;
        mExitButton.position = pos;
        y = -mBgRect.y - mBgRect.height + offsetY * mHDh;
        pos = mExitButton.position;
        pos.y = y;
        mExitButton.position = pos;
        z = mMainZ-1;
        pos = mExitButton.position;
        pos.z = z;
        mExitButton.position = pos;
        mExitButton.client.transform.parent = this.gameObject.transform;
        mExitButton.onTouchUpInside += sender => onExitButton();
       
        // Rows use left-aligned labels at centre - xOffset - xOffsetValue and right-aligned values
        // at centre + xOffsetValue; row n sits at height/2 - offset + n * stepOffset. With mHDh 1,
        // row 0 is at height/2 - 150 and row 5 at height/2 + 80.
        int xOffset = (int)(40 * mHDw);
        int offset = (int)(150 * mHDh);
        int stepOffset = (int)(46 * mHDh);
        float scale = 0.9f;
        int xOffsetValue = (int)(255 * mHDw);
        float step;
        
        // Row 0 holds the game time.
        mTimeText = UI.CreateText(mFont, UI.gFontColor, string.Empty, Screen.width / 2 - xOffset - xOffsetValue, Screen.height / 2 - offset, scale, mMainZ-1);
        mTimeText.setAlignMode(UITextAlignMode.Left, UITextVerticalAlignMode.Middle);
        // Each text is cleared before new text is assigned; the same clear-then-set order is used
        // wherever values change.
        mTimeText.clear();
        mTimeText.text = Txt.Get(TextID.TIME);
        
        mTime = UI.CreateText(mFont, UI.gFontColor, string.Empty, Screen.width / 2 + xOffsetValue, Screen.height / 2 - offset, scale, mMainZ-1);
        mTime.setAlignMode(UITextAlignMode.Right, UITextVerticalAlignMode.Middle);
        
        step = 1;
        mDestructionText = UI.CreateText(mFont, UI.gFontColor, string.Empty, Screen.width / 2 - xOffset - xOffsetValue, Screen.height / 2 - offset + step * stepOffset, scale, mMainZ-1);
        mDestructionText.setAlignMode(UITextAlignMode.Left, UITextVerticalAlignMode.Middle);
        mDestructionText.clear();
        mDestructionText.text = Txt.Get(TextID.OBJ_DEST);
        
        mDestruction = UI.CreateText(mFont, UI.gFontColor, string.Empty, Screen.width / 2 + xOffsetValue, Screen.height / 2 - offset + step * stepOffset, scale, mMainZ-1);
        mDestruction.setAlignMode(UITextAlignMode.Right, UITextVerticalAlignMode.Middle);
        
        step = 2;
        mKillsText = UI.CreateText(mFont, UI.gFontColor, string.Empty, Screen.width / 2 - xOffset - xOffsetValue, Screen.height / 2 - offset + step * stepOffset, scale, mMainZ-1);
        mKillsText.setAlignMode(UITextAlignMode.Left, UITextVerticalAlignMode.Middle);
        mKillsText.clear();
        mKillsText.text = Txt.Get(TextID.ENEMY_KILLED);
        
        mKills = UI.CreateText(mFont, UI.gFontColor, string.Empty, Screen.width / 2 + xOffsetValue, Screen.height / 2 - offset + step * stepOffset, scale, mMainZ-1);
        mKills.setAlignMode(UITextAlignMode.Right, UITextVerticalAlignMode.Middle);
        
        step = 3;
        mCoinText = UI.CreateText(mFont, UI.gFontColor, string.Empty, Screen.width / 2 - xOffset - xOffsetValue, Screen.height / 2 - offset + step * stepOffset, scale, mMainZ-1);
        mCoinText.setAlignMode(UITextAlignMode.Left, UITextVerticalAlignMode.Middle);
        mCoinText.clear();
        mCoinText.text = Txt.Get(TextID.COINS_COLLECT);
        
        mCoins = UI.CreateText(mFont, UI.gFontColor, string.Empty, Screen.width / 2 + xOffsetValue, Screen.height / 2 - offset + step * stepOffset, scale, mMainZ-1);
        mCoins.setAlignMode(UITextAlignMode.Right, UITextVerticalAlignMode.Middle);
        
        // Row 5 holds lives; row 4 is filled further down with skill points.
        step = 5;
        mLivesText = UI.CreateText(mFont, UI.gFontColor, string.Empty, Screen.width / 2 - xOffset - xOffsetValue, Screen.height / 2 - offset + step * stepOffset, scale, mMainZ-1);
        mLivesText.setAlignMode(UITextAlignMode.Left, UITextVerticalAlignMode.Middle);
        mLivesText.clear();
        mLivesText.text = Txt.Get(TextID.LIVES);
        
        mLives = UI.CreateText(mFont, UI.gFontColor, string.Empty, Screen.width / 2 + xOffsetValue, Screen.height / 2 - offset + step * stepOffset, scale, mMainZ-1);
        mLives.setAlignMode(UITextAlignMode.Right, UITextVerticalAlignMode.Middle);
        
        // The single-life marker is centred on the lives row at scale 1 and starts hidden; Refresh
        // decides whether it appears.
        mOneLife = mFont.addTextInstance(string.Empty, Screen.width / 2, Screen.height / 2 - offset + step * stepOffset, 1, mMainZ-1);
        mOneLife.setAlignMode(UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
        mOneLife.clear();
        mOneLife.text = Txt.GetLifeCharacter();
        mOneLife.hidden = true;
        
        // Stars go on row 6.5, half a row below the lives row, centred.
        step = 6.5f;
        mStars = UI.CreateText(mFont, UI.gFontColor, string.Empty, Screen.width / 2, Screen.height / 2 - offset + step * stepOffset, 1, mMainZ-1);
        mStars.setAlignMode(UITextAlignMode.Center, UITextVerticalAlignMode.Middle);  
        step = 4;
        mSkillPointText = UI.CreateText(mFont, UI.gFontColor, string.Empty, Screen.width / 2 - xOffset - xOffsetValue, Screen.height / 2 - offset + step * stepOffset, scale, mMainZ-1);
        mSkillPointText.setAlignMode(UITextAlignMode.Left, UITextVerticalAlignMode.Middle);
        mSkillPointText.clear();
        mSkillPointText.text = Txt.Get(TextID.END_SKILL_POINTS);
        
        mSkillPoint = UI.CreateText(mFont, UI.gFontColor, string.Empty, Screen.width / 2 + xOffsetValue, Screen.height / 2 - offset + step * stepOffset, scale, mMainZ-1);
        mSkillPoint.setAlignMode(UITextAlignMode.Right, UITextVerticalAlignMode.Middle);
        mSkillPoint.clear();
        
        // Hides everything at once; the panel stays invisible until Activate.
        Deactivate();
    }

    virtual public void onAchievementsButton()
    {
        GameCenterBinding.showAchievements();
    }

    /// <summary>
    /// Sets the starting display for this activation: counted values show 0 against their maximum
    /// so Update can count up from there.
    /// </summary>
    virtual public void Refresh()
    {
        mTime.clear();
        // A game time of zero or less shows a placeholder instead of a formatted time.
        if (LevelStatistics.gGameTime > 0)
        {
            mTime.scale = 1;
            mTime.text = Common.getTimeString(LevelStatistics.gGameTime);
        }
        else
            mTime.text = "--:--:--";

        // Builds "0 / max", e.g. "0 / 12" when gMaxDestructNum is 12.
        string destructionString = "0";
        destructionString = destructionString + " / ";
        destructionString = destructionString + LevelStatistics.gMaxDestructNum.ToString();
        mDestruction.clear();
        mDestruction.text = destructionString;
        string enemyString = "0";
        enemyString = enemyString + " / ";
        enemyString = enemyString + LevelStatistics.gMaxEnemyNum.ToString();
        mKills.clear();
        mKills.text = enemyString;

        mCoins.clear();
        mCoins.text = "0";
        mStars.clear();
        mStars.text = LevelStatistics.GetStars();
        mLives.clear();

        // The marker shows only when exactly one life remains and gCorrectGame is true.
        if (LevelStatistics.gLives == 1 && LevelStatistics.gCorrectGame == true)
            mOneLife.hidden = false;
        else
            mOneLife.hidden = true;
        
        mLives.text = LevelStatistics.gLives.ToString();
        
        // Positive skill points are shown and also credited through Smashball.AddCommonSkillPoints
        // on each Refresh call; zero or negative shows "-".
        int skillPoint = LevelStatistics.gSkillPoints;
        if (skillPoint > 0)
        {
            mSkillPoint.text = skillPoint.ToString();
            Smashball.AddCommonSkillPoints(skillPoint);
        }
        else
            mSkillPoint.text = "-";
        
        // With no next level, or when the next level is "StartScreen", Next is hidden and Exit
        // takes the right-hand slot. Otherwise Next stays on the right and Exit moves to the
        // centre between Restart and Next.
        if (Game.gNextLevel == string.Empty || Game.gNextLevel == "StartScreen")
        {
            float x = Screen.width / 2 + 230 * mHDw;
            Vector3 pos = mExitButton.position;
            pos.x = x;
            mExitButton.position = pos;
            mNextButton.hidden = true;
            mExitButton.hidden = false;
        }
        else
        {
            int x = Screen.width / 2;
            Vector3 pos = mExitButton.position;
            pos.x = x;
            mExitButton.position = pos;
            mNextButton.hidden = false;
            mExitButton.hidden = false;
        }
    }
    
    /// <summary>
    /// Formats "n / max"; for example, aNum 3 with gMaxDestructNum 10 gives "3 / 10".
    /// </summary>
    virtual public void SetDestructionText(int aNum)
    {
        mDestruction.clear();
        string destructionString = aNum.ToString();
        destructionString = destructionString + " / ";
        destructionString = destructionString + LevelStatistics.gMaxDestructNum;
        mDestruction.text = destructionString;
    }

    virtual public void SetKillsText(int aNum)
    {
        mKills.clear();
        string enemyString = aNum.ToString();
        enemyString = enemyString + " / ";
        enemyString = enemyString + LevelStatistics.gMaxEnemyNum;
        mKills.text = enemyString;
    }

    override public void Update()
    {
        // Escape acts like Exit only while this panel is active and Exit is visible.
        if (Input.GetKeyDown(KeyCode.Escape) && The == gActiveFrame && mExitButton != null && mExitButton.hidden == false)
            onExitButton();

        if (mCounterState == 4)
            return;

        bool isPossibleSelection = Common.IsPossibleSelection();
        
        // Once selection becomes impossible, the guard lifts so that the next possible selection
        // counts as a new press.
        if (mTouchHelper == true && isPossibleSelection == false)
            mTouchHelper = false;

        if (mTouchHelper == false)
        {
            // A new press ends the count: the final destruction, kill and coin values are written
            // at once and the state jumps to 4.
            if (isPossibleSelection == true)
            {
                SetDestructionText((int)LevelStatistics.gDestructNum);
                SetKillsText((int)LevelStatistics.gEnemyNum);
                mCoins.clear();
                mCoins.text = LevelStatistics.gCoinPickupCntr.ToString();

                // Unused assets are unloaded when counting finishes, whether it is skipped here or
                // completed in state 2.
                Resources.UnloadUnusedAssets();

                UI.instance.playButtonSound();
                mCounterState = 4;
            }
        }

        switch (mCounterState)
        {
            case 0:
                mCounterTimer += Time.deltaTime;
                if (mCounterTimer > mCounterTimerLimit)
                {
                    // When the shown value reaches the destruction total, the next phase starts
                    // from 0 with the limit back at 0.6.
                    if (mCounterHelper == LevelStatistics.gDestructNum)
                    {
                        mCounterTimerLimit = 0.6f;
                        mCounterHelper = 0;
                        mCounterState = 1;

                        return;
                    }

                    mCounterHelper++;
                    SetDestructionText(mCounterHelper);

                    // Once the limit reaches zero it stops shrinking. From 0.6 this takes about
                    // 120 steps of 0.005.
                    if (mCounterTimerLimit <= 0)
                        return;

                    mCounterTimerLimit -= 0.005f;
                }
                break;

            case 1:
                mCounterTimer += Time.deltaTime;
                if (mCounterTimer > mCounterTimerLimit)
                {
                    // Same pattern as state 0, using enemy kills.
                    if (mCounterHelper == LevelStatistics.gEnemyNum)
                    {
                        mCounterTimerLimit = 0.6f;
                        mCounterHelper = 0;
                        mCounterState = 2;

                        return;
                    }

                    mCounterHelper++;
                    SetKillsText(mCounterHelper);

                    if (mCounterTimerLimit <= 0)
                        return;

                    mCounterTimerLimit -= 0.005f;
                }
                break;
            case 2:
                mCounterTimer += Time.deltaTime;
                if (mCounterTimer > mCounterTimerLimit)
                {
                    // After coins, the state goes straight to 4, which stops Update's counting.
                    if (mCounterHelper == LevelStatistics.gCoinPickupCntr)
                    {
                        mCounterTimerLimit = 0.6f;
                        mCounterHelper = 0;
                        mCounterState = 4;
                        
                        Resources.UnloadUnusedAssets();

                        return;
                    }

                    mCounterHelper++;
                    mCoins.clear();
                    mCoins.text = mCounterHelper.ToString();

                    if (mCounterTimerLimit <= 0)
                        return;

                    mCounterTimerLimit -= 0.005f;
                }
                break;
        }
    }

    /// <summary>
    /// Restart, Next and Exit each start the game action before hiding the panel.
    /// </summary>
    override public void onRestartButton()
    {
        Game.The.RestartWholeGame();
        Deactivate();
    }

    virtual public void onNextButton()
    {
        // NextLevelButton runs as a coroutine on this component.
        StartCoroutine(Game.The.NextLevelButton());
        Deactivate();
    }

    override public void onExitButton()
    {
        Game.The.ExitGameComplete();
        Deactivate();
    }
    
    /// <summary>
    /// The single-life marker is hidden here whatever aShow is; only Refresh can show it.
    /// </summary>
    override public void ShowItems(bool aShow)
    {
        mTimeText.hidden = !aShow;
        mTime.hidden = !aShow;
        mDestructionText.hidden = !aShow;
        mDestruction.hidden = !aShow;
        mKillsText.hidden = !aShow;
        mKills.hidden = !aShow;
        mStars.hidden = !aShow;
        mRestartButton.hidden = !aShow;
        mNextButton.hidden = !aShow;
        mExitButton.hidden = !aShow;
        
        if (mAchievementsIcon != null)
            mAchievementsIcon.hidden = !aShow;
        
        mLivesText.hidden = !aShow;
        mLives.hidden = !aShow;
        mOneLife.hidden = true;
        mCoinText.hidden = !aShow;
        mCoins.hidden = !aShow;
        mSkillPointText.hidden = !aShow;
        mSkillPoint.hidden = !aShow;
    }

    override public void Activate()
    {
        base.Activate();
        ShowItems(true);
        // Resets the counters before Refresh, so each showing counts again from 0.
        mCounterHelper = 0;
        mCounterTimer = 0;
        mCounterTimerLimit = 0.6f;
        mTouchHelper = Common.IsPossibleSelection();
        
        // Restores normal time scale so Time.deltaTime advances the count in Update.
        if (Time.timeScale != 1)
            Time.timeScale = 1;

        Refresh();
        
        // Analytics reports "finished" only when the level index is 0.
        if (Game.The && Game.The.mLevelIndex == 0)
            GameAnalytics.ReportT("finished");
    }
 
    override public void Deactivate()
    {
        ShowItems(false);
        
        // The game is unpaused on close only when its game time is non-zero.
        if (Game.The && Game.The.mGameTime != 0)
            Game.The.Pause(false);

        base.Deactivate();
    }
}
