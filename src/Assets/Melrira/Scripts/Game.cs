/*
 * Runs one level of the game as a single scene controller. Awake builds collision geometry from
 * marked scene objects, sets difficulty multipliers and loads coin prefabs; Start fills fixed-size
 * debris pools, finds checkpoints and the exit gate, and launches StartGame to spawn the ball at
 * the current checkpoint. After that, Update drives everything through mState: game-over and
 * finish countdowns, the bullet-time slowdown, throttled rune-indicator refreshes, touch coin
 * pickup, and deferred scene loads queued in mLevelToLoad. Many members are static or reached
 * through the static Game.The, so other scripts call into this instance and share its counters.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[System.Serializable]
public class Game : MonoBehaviour {
    [System.NonSerialized]
    public static Game The;

    /// <summary>
    /// Filled by RefreshCheckPoints with every scene object that has a CheckPoint component;
    /// lookups match on CheckPoint.mIndex, not on list position.
    /// </summary>
    public List<GameObject> mCheckPoints = new List<GameObject>();
    public GameObject mGate;

    /// <summary>
    /// Collision objects that Awake placed on the ground layer.
    /// </summary>
    public List<GameObject> mGround = new List<GameObject>();

    public GameObject mDebris;

    /// <summary>
    /// Each helper is a ring cursor into the matching pool below; the Get* methods advance it by
    /// one and wrap it with the pool's Count.
    /// </summary>
    public int mShrapnelHelper;
    public int mRuinHelper;
    public int mBonesHelper;
    public int mWoodHelper;

    public int mBurningWoodHelper;

    public List<ExplodeFly> mShrapnels = new List<ExplodeFly>();
    public List<ExplodeFly> mRuins = new List<ExplodeFly>();
    public List<ExplodeFly> mBones = new List<ExplodeFly>();
    public List<ExplodeFly> mWood = new List<ExplodeFly>();
    public List<ExplodeFly> mBurningWood = new List<ExplodeFly>();

    /// <summary>
    /// Five slots indexed by rune index; 1 means collected, 0 means not yet. Start allocates it,
    /// ClearLevelData zeroes it.
    /// </summary>
    public int[] mRuneAreasState;
    public List<RuneArea> mActiveRuneAreas = new List<RuneArea>();

    public GameObject mBallPrefab;

    public float mBulletTimer;
    /// <summary>
    /// 0 means no bullet time, 1 means easing the time scale down, 2 means holding it at the low
    /// value; see HandleBulletTime.
    /// </summary>
    public int mBulletTimeState;

    /// <summary>
    /// Countdown in seconds before Over or Finish runs. Update only counts it down while it is
    /// above zero.
    /// </summary>
    public float mOverTimer;

    public float mGameTime;

    public int mEnemyIndicatorNum;
    /// <summary>
    /// Matched against CheckPoint.mIndex; CheckPointSave sets it and GetActualCheckPoint reads it,
    /// with negative values treated as 0.
    /// </summary>
    public int mActualCheckPointIndex;
    /// <summary>
    /// -1 until the first CheckPointSave; StartGame passes it to CameraMove.RotCamNow.
    /// </summary>
    public int mActualCamRotIndex;

    public UISprite mRuneIndicatorPic; // where is the next rune
    public List<UISprite> mEnemyIndicatorPic = new List<UISprite>(); // where are the enemies

    [System.NonSerialized]
    public static bool mPaused = false;
    public string mLevelToLoad;

    public int mLevelIndex;
    public bool mArenaGame;

    [System.NonSerialized]
    public static string gLevel = "";
    [System.NonSerialized]
    public static string gNextLevel = "";
    [System.NonSerialized]
    public static int gOptimizer = 0;
    public static void SetLevel(string aLevel) { gLevel = aLevel; }
    [System.NonSerialized]
    public static LevelType mLevelType;

    public QuestState mQuestState = QuestState.INACTIVE;

    /// <summary>
    /// Seconds since the last Smash call, advanced in Update; Smash compares it with the blood-coin
    /// time limit.
    /// </summary>
    [System.NonSerialized]
    public static float gSmashTime = 0;
    [System.NonSerialized]
    public static int gSmashCntr = 0;
    [System.NonSerialized]
    public static int gLifePrice = 50;
    [System.NonSerialized]
    public static int gNumOfFreeLives = 3;

    /// <summary>
    /// Counts smashes that come fast in a row. A gap at or above
    /// GameConfig.gBloodCoinSmashTimeLimit restarts the run at 1, a shorter gap extends it, and the
    /// timer is zeroed on every call. When the run reaches GameConfig.gBloodCoinSmashNum the
    /// counter drops to 0 and true is returned. For example, with a limit of 3 smashes, three quick
    /// calls return false, false, true, and the fourth call begins a new run. aSubject and aDamage
    /// are not read.
    /// </summary>
    public static bool Smash(int aSubject, float aDamage) { // return true if BLOOD COIN should drop
        if (gSmashTime >= GameConfig.gBloodCoinSmashTimeLimit) gSmashCntr = 1;
        else ++gSmashCntr;

        gSmashTime = 0;

        if (gSmashCntr >= GameConfig.gBloodCoinSmashNum)
        {
            gSmashCntr = 0;
            return true;
        }

        return false;
    }

    // coin prefabs
    public GameObject mCoinCopper;
    public GameObject mCoinSilver;
    public GameObject mCoinGold;
    public GameObject mCoinPotion;

    /// <summary>
    /// Game flow state: 0 active play, 1 game over pending with ball removal, 2 game over pending,
    /// 3 restart screen shown, 4 finish pending, 5 level finished, 6 scene load queued. IsActive is
    /// true only for 0.
    /// </summary>
    public int mState;

    /// <summary>
    /// When set, FindNextRuneArea pushes keeper-bounded rune areas back in its ranking;
    /// mPutAwayLast pushes rune index 4 back twice as far.
    /// </summary>
    public bool mPutAwayBoundedRuneIndicator;
    public bool mPutAwayLast;

    public int mShotIndex;

    /// <summary>
    /// Creates mEnemyIndicatorNum enemy arrows plus one rune arrow on the after-ingame toolkit, all
    /// hidden at first. Start sets the count to 8 before calling this. Without a GUI handler or
    /// toolkit it returns early, so both indicator fields stay empty.
    /// </summary>
    public virtual void InitIndicators()
    {
        if (GuiHandler.The == null) return;

        UIToolkit toolkit = GuiHandler.The.mAfterIngameToolkit;
        if (toolkit == null) return;

        for (int i = 0; i < mEnemyIndicatorNum; ++i)
        {
            UISprite uiSprite = toolkit.addSprite("indicator_enemy.png",0,0,2);
            uiSprite.centerize();
            uiSprite.hidden = true;
            mEnemyIndicatorPic.Add(uiSprite);
        }

        mRuneIndicatorPic = toolkit.addSprite("indicator_check_north.png", 0, 0, 1);
        // The rune arrow switches through four direction frames every 0.2 seconds.
        mRuneIndicatorPic.addSpriteAnimation(0.2f, new String[] { "indicator_check_north.png", "indicator_check_east.png", "indicator_check_south.png", "indicator_check_west.png" });
        mRuneIndicatorPic.centerize();
        mRuneIndicatorPic.hidden = true;
    }

    public virtual void EraseBall()
    {
        // Destroys the ball instance spawned by CreateBall; despite its name, mBallPrefab holds
        // that instance.
        if (mBallPrefab)
            GameObject.Destroy(mBallPrefab);
    }
	/// <summary>
	/// Runs before Start. Resolves the level name and index, applies difficulty multipliers, resets
	/// smash tracking, pauses the game, and turns the scene's marked meshes into invisible
	/// colliders.
	/// </summary>
	public virtual void Awake()
	{
        Resources.UnloadUnusedAssets();
        // An empty gLevel means no menu set a level beforehand, so the loaded scene's own name is
        // used.
        if (gLevel == "")
            SetLevel(Application.loadedLevelName);
	    GamePriceConfig.RefreshActualLevel();

        mLevelIndex = Menu_LevelSelect.GetLevelIndex(gLevel);
	    // An unknown level name falls back to index 0, which also turns hints on below.
	    if (mLevelIndex < 0)
	    {
            Debug.Log("game : level index error!");
            mLevelIndex = 0;
	    }
        Menu_StartScreen.gLastLevelIndex = mLevelIndex;

        if (mLevelIndex == 0)
            GuiHint.gEnableHints = true;

	    // Multipliers come from the level's price config when one exists. Anything still zero or
	    // less then becomes the level index: with no config at level 3, both damage and enemy HP
	    // multipliers become 3.
	    if (GamePriceConfig.gActualLevel != null)
	    {
            Smashball.gDamageEnhanceMul = GamePriceConfig.gActualLevel.mDamageMul;
            EnemyBase.gHPEnhanceMul = GamePriceConfig.gActualLevel.mEnemyHPMul;
            Destruct.gObjetHPMul = (int)GameConfig.gObjectHPMul;
	    }

	    if (Smashball.gDamageEnhanceMul <= 0)
            Smashball.gDamageEnhanceMul = mLevelIndex;
	    if (EnemyBase.gHPEnhanceMul <= 0)
            EnemyBase.gHPEnhanceMul = mLevelIndex;

		gNextLevel = string.Empty;
        gSmashTime = 0;
        gSmashCntr = 0;

	    Pause(true);

        mGround.Clear();

        GameObject[] gos = (GameObject[])FindObjectsOfType(typeof(GameObject));
        for (int i = 0; i < gos.Length; ++i)
        {
            // Only objects whose name contains "!coll_" and which have a renderer are handled.
            // They are hidden and given a MeshCollider. The wall check runs after the ground
            // check, so a name holding both markers ends on the wall layer and stays out of
            // mGround.
            if (gos[i].name.Contains("!coll_") && gos[i].renderer)
            {
                if (gos[i].name.Contains("!talaj"))
                    gos[i].layer = Layer.Ground;
                if (gos[i].name.Contains("!wall"))
                    gos[i].layer = Layer.Wall;

                gos[i].renderer.enabled = false;
                gos[i].AddComponent(typeof(MeshCollider));
                if (gos[i].layer == Layer.Ground)
                    mGround.Add(gos[i]);
            }
        }

        mLevelType = GetLevelType(gLevel);

	    mCoinCopper = (GameObject)Resources.Load("Coin/CopperCoinPrefab", typeof(GameObject));
	    mCoinSilver = (GameObject)Resources.Load("Coin/CoinPrefab", typeof(GameObject));
	    mCoinGold = (GameObject)Resources.Load("Coin/GoldCoinPrefab", typeof(GameObject));
        mCoinPotion = (GameObject)Resources.Load("Potion/MiniPotionPrefab", typeof(GameObject));

	    gOptimizer = 0;
        mLevelToLoad = "";
        mQuestState = QuestState.INACTIVE;
        gameObject.AddComponent(typeof(EnemyFactory));
        gameObject.AddComponent(typeof(Audio));
        Menu_Storyline.The = null;
        EnemyBase.gBossCntr = 0;

        // The in-game store prefab is created only when the resource loads.
        GameObject shop = (GameObject)Resources.Load("IngameStoreStore", typeof(GameObject));
        if (shop) Instantiate(shop);
	}

    /// <summary>
    /// Matches the name in the order North, Swamp, Dungeon, so a name containing two of them takes
    /// the first. Only the capitalised and the all-lowercase spellings are tested; any other name
    /// gives UNDEFINED.
    /// </summary>
    public static LevelType GetLevelType(string aName)
	{
        LevelType levelType = LevelType.UNDEFINED;
        if (aName.Contains("North") || aName.Contains("north"))
            levelType = LevelType.NORTHPOLE;
        else if (aName.Contains("Swamp") || aName.Contains("swamp"))
            levelType = LevelType.SWAMP;
        else if (aName.Contains("Dungeon") || aName.Contains("dungeon"))
            levelType = LevelType.DUNGEON;
		return levelType;
	}

    public virtual void Start()
	{
	    // The shared instance is set here, not in Awake, so other scripts' Awake code cannot reach
	    // it through Game.The.
	    The = this;

        Indicator.gRune = null;

        mEnemyIndicatorNum = 8;

        InitIndicators();

        mOverTimer = 0;

		if (!mDebris)
			mDebris = new GameObject("Debris");

		// Pools are filled once per level: 10 shrapnel pieces, each picking variant A or B at even
		// odds, 6 ruins, 8 bones loaded from BonePrefab0 to BonePrefab7, 8 wood planks and 4
		// burning planks. All are parented under mDebris, and every prefab needs an ExplodeFly
		// component for the pool entries.
		int i = 0;
		GameObject go = null;
		for (i = 0; i < 10; ++i)
		{
			if (UnityEngine.Random.value < 0.5f)
				go = (GameObject)Resources.Load("Mine/shrapnelAPrefab", typeof(GameObject));
			else
				go = (GameObject)Resources.Load("Mine/shrapnelBPrefab", typeof(GameObject));

			GameObject shrapnelGO = (GameObject)Instantiate(go);
			mShrapnels.Add((ExplodeFly)shrapnelGO.GetComponent(typeof(ExplodeFly)));
			Common.ObjectAttach(mDebris, shrapnelGO);
		}
		for(i = 0; i < 6; ++i)
		{
			go = (GameObject)Resources.Load("Debris/DebrisPrefab", typeof(GameObject));
			GameObject ruinGO = (GameObject)Instantiate(go);
			mRuins.Add((ExplodeFly)ruinGO.GetComponent(typeof(ExplodeFly)));
			Common.ObjectAttach(mDebris, ruinGO);
		}
		for(i = 0; i < 8; ++i)
		{
			go = (GameObject)Resources.Load("Skeleton/BonePrefab" +i, typeof(GameObject));
			GameObject boneGO = (GameObject)Instantiate(go);
			mBones.Add((ExplodeFly)boneGO.GetComponent(typeof(ExplodeFly)));
			Common.ObjectAttach(mDebris, boneGO);
		}
		for(i = 0; i < 8; ++i)
		{
			go = (GameObject)Resources.Load("DeszkaPrefab", typeof(GameObject));
			GameObject woodGO = (GameObject)Instantiate(go);
			mWood.Add((ExplodeFly)woodGO.GetComponent(typeof(ExplodeFly)));
			Common.ObjectAttach(mDebris, woodGO);
		}
		for(i = 0; i < 4; ++i)
		{
			go = (GameObject)Resources.Load("BurningDeszkaPrefab", typeof(GameObject));
			GameObject burningWoodGO = (GameObject)Instantiate(go);
			mBurningWood.Add((ExplodeFly)burningWoodGO.GetComponent(typeof(ExplodeFly)));
			Common.ObjectAttach(mDebris, burningWoodGO);
		}

        // Checkpoints must be gathered before GetActualCheckPoint can find anything.
        RefreshCheckPoints();

	    CheckPoint checkPoint = GetActualCheckPoint();
	    // Parks the debris root 5 units below the starting checkpoint and creates a FakeCache
	    // object 12 units further down, which is destroyed after one second.
	    if (checkPoint && mDebris)
	    {
	        Vector3 pos = checkPoint.gameObject.transform.position;
	        pos.y -= 5;
            mDebris.transform.position = pos;
	        pos.y -= 12;
            GameObject bindRes = (GameObject)Resources.Load("FakeCache", typeof(GameObject));
	        if (bindRes)
	        {
                GameObject res = (GameObject)Instantiate(bindRes, pos, Quaternion.identity);
                Destroy(res, 1);
	        }

	    }
        
        mBallPrefab = null;

        EnemyBase.CreateRoot();

        mBulletTimeState = 0;
        mBulletTimer = 0;
        mRuinHelper = 0;
        mShrapnelHelper = 0;
        mBonesHelper = 0;
        mWoodHelper = 0;
        mBurningWoodHelper = 0;

        // The exit gate is searched by name in a fixed order; the first match wins.
        mGate = GameObject.Find("RunedDimDoorPrefab");
		if (mGate == null) mGate = GameObject.Find("well");
        if (mGate == null) mGate = GameObject.Find("DimensionDoorPrefab");
        if (mGate == null) Debug.Log("exit gate not found!!!");

        GUI.enabled = false;

		// Stays false here, so fog is turned on by SetupLevelType.
		RuneArea.mNumOfRunes = 0;

        mRuneAreasState = new int[5];

        SetupLevelType();

        // The drop rate is computed from the statistics before Reset clears them; swapping these
        // two lines would compute it from cleared data.
        Coin.gDropRate = LevelStatistics.CalculateCoinDropRate();
        LevelStatistics.Reset();

        mGameTime = 0;
        mActualCheckPointIndex = 0;
        mActualCamRotIndex = -1;

        // On this first run no ball exists yet, so StartGame goes through without waiting a frame.
        StartCoroutine(StartGame());
	}

    public virtual void SetupLevelType()
	{
        RenderSettings.fog = true;
		if (mLevelType == LevelType.UNDEFINED)
			Debug.Log("level type undefined !!!");
	}

    /// <summary>
    /// Ends any bullet time first. EndBulletTime zeroes the state before calling Pause(false), so
    /// that call does not loop back. Returns the new pause flag.
    /// </summary>
    public virtual bool Pause(bool aPause)
	{
		bool oldPause = mPaused;
        if (mBulletTimeState != 0)
            EndBulletTime();
		Common.Pause(aPause);

		mPaused = aPause;

        // if unpaused, and staffring, then release
        if (oldPause && !mPaused && Smashball.The && CheckPoint.gDockIndex < 0 && Smashball.The.mPickedUp && !Smashball.The.mShoot && Smashball.mHealth > 0.0f)
            Smashball.The.ReleaseRing();

		return mPaused;
	}

    /// <summary>
    /// Waits 0.45 seconds so the 0.4-second fade-out has finished, closes the pause menu if it is
    /// open, removes the ball and restarts play at the current checkpoint.
    /// </summary>
    public virtual IEnumerator FadeRestart()
    {
        GuiHandler.The.FadeOut(0.4f);
        yield return new WaitForSeconds(0.45f);
        if (mPaused)
            GuiHandler.The.onPauseMenuButton();
        EraseBall();
        StartCoroutine(StartGame());
    }

    public virtual void RestartButton()
	{
        if (Indicator.gRune != null)
            Indicator.gRune.enabled = false;

        if (Gui_Frame.gActiveFrame)
            Gui_Frame.gActiveFrame.Deactivate();

        StartCoroutine(FadeRestart());
	}

    /// <summary>
    /// Reloads the current level from scratch. Setting mLevelToLoad together with mState 6 makes
    /// Update perform the scene load.
    /// </summary>
    public virtual void RestartWholeGame()
    {
        LevelStatistics.ExitRestart();
        EraseBall();
        mLevelToLoad = gLevel;

        GuiHandler.The.SetInactive();

        string displayName = Menu_LevelSelect.GetLevelName(mLevelToLoad);

        if (Audio.The != null)
        {
            Audio.The.StopAmbient();
        }

        Gui_Loading.The.Activate(mLevelToLoad, displayName);

        mState = 6;
    }

    /// <summary>
    /// The fade runs only without a storyline, because Finish already faded out when a storyline
    /// exists. SetLevel comes before the load so the next scene's Awake reads the new name into
    /// gLevel.
    /// </summary>
    public virtual IEnumerator NextLevelButton()
	{
        GuiHandler.The.SetInactive();
	    string level_name = Menu_LevelSelect.GetLevelName(gNextLevel);

        LevelStatistics.ExitNext();

	    Gui_Loading.The.Activate(gNextLevel, level_name);

        if (!Menu_Storyline.The)
        {
            GuiHandler.The.FadeOut(0.6f);
            yield return new WaitForSeconds(0.7f);
        }

        if (Audio.The != null)
        {
            Audio.The.StopAmbient();
        }

        SetLevel(gNextLevel);
	    mLevelToLoad = gNextLevel;
        mState = 6;
	}

    public virtual void ExitGameComplete()
	{
        ExitLevel();

        LevelStatistics.ExitMenuComplete();
	}

    public virtual void ExitGameYesNo()
	{
        ExitLevel();

        LevelStatistics.ExitMenuYesNo();
	}

    /// <summary>
    /// Shared by both exit paths: pauses, stops ambient audio and queues the start screen for
    /// Update to load.
    /// </summary>
    void ExitLevel()
	{
		Pause(true);

        if (Audio.The != null)
        {
            Audio.The.StopAmbient();
        }

        mLevelToLoad = "StartScreen";

        mState = 6;

        GuiHandler.The.SetInactive();
        Gui_Loading.The.Activate(mLevelToLoad, "");
	}

    /// <summary>
    /// Pool use for the Get* methods: the slot under the cursor is launched only if its ExplodeFly
    /// mState is 0. The cursor moves on either way, so a busy slot means nothing spawns for that
    /// call. With 4 burning planks and the cursor at 3, the cursor wraps to 0.
    /// </summary>
    public virtual void GetBurningWood(Vector3 aVec, int aForce, bool aBounce)
    {
        if (mBurningWood[mBurningWoodHelper].mState == 0)
        {
            mBurningWood[mBurningWoodHelper].mTr.position = aVec;
            mBurningWood[mBurningWoodHelper].mBouncing = aBounce;
            mBurningWood[mBurningWoodHelper].Explode(aForce);
        }
        ++mBurningWoodHelper;
        mBurningWoodHelper %= mBurningWood.Count;
    }

    public virtual void GetWood(Vector3 aVec, int aForce, bool aBounce)
    {
        if (mWood[mWoodHelper].mState == 0)
        {
            mWood[mWoodHelper].mTr.position = aVec;
            mWood[mWoodHelper].mBouncing = aBounce;
            mWood[mWoodHelper].Explode(aForce);
        }
        ++mWoodHelper;
        mWoodHelper %= mWood.Count;
    }

    public virtual void GetBone(Vector3 aVec, int aForce, bool aBounce)
    {
        if (mBones[mBonesHelper].mState == 0)
        {
            mBones[mBonesHelper].mTr.position = aVec;
            mBones[mBonesHelper].mBouncing = aBounce;
            mBones[mBonesHelper].Explode(aForce);
        }
        ++mBonesHelper;
        mBonesHelper %= mBones.Count;
    }

    /// <summary>
    /// aAddScale is passed to the piece as mShrapnelAddScale before it explodes.
    /// </summary>
    public virtual void GetRuin(Vector3 aVec, int aForce, bool aBounce, float aAddScale = 0)
    {
        if (mRuins[mRuinHelper].mState == 0)
        {
            mRuins[mRuinHelper].mShrapnelAddScale = aAddScale;
            mRuins[mRuinHelper].mTr.position = aVec;
            mRuins[mRuinHelper].mBouncing = aBounce;
            mRuins[mRuinHelper].Explode(aForce);
        }
        ++mRuinHelper;
        mRuinHelper %= mRuins.Count;
    }

    /// <summary>
    /// Same as the other overload, except the explosion is given a direction aDir.
    /// </summary>
    public virtual void GetRuin(Vector3 aVec, Vector3 aDir, int aForce, bool aBounce, float aAddScale = 0)
    {
        if (mRuins[mRuinHelper].mState == 0)
        {
            mRuins[mRuinHelper].mShrapnelAddScale = aAddScale;
            mRuins[mRuinHelper].mTr.position = aVec;
            mRuins[mRuinHelper].mBouncing = aBounce;
            mRuins[mRuinHelper].Explode(aDir, aForce);
        }
        ++mRuinHelper;
        mRuinHelper %= mRuins.Count;
    }

	public virtual void GetShrapnel(Vector3 aVec, Vector3 aDir, int aForce, bool aBounce)
	{
		if(mShrapnels[mShrapnelHelper].mState == 0)
		{
			mShrapnels[mShrapnelHelper].mTr.position = aVec;
			mShrapnels[mShrapnelHelper].mBouncing = aBounce;
			mShrapnels[mShrapnelHelper].Explode(aDir, aForce);
		}
		++mShrapnelHelper;
		mShrapnelHelper %= mShrapnels.Count;
	}

	public virtual void GetShrapnel(Vector3 aVec, int aForce, bool aBounce)
	{
        if (mShrapnels[mShrapnelHelper].mState == 0)
        {
            mShrapnels[mShrapnelHelper].mTr.position = aVec;
            mShrapnels[mShrapnelHelper].mBouncing = aBounce;
            mShrapnels[mShrapnelHelper].Explode(aForce);
        }
        ++mShrapnelHelper;
        mShrapnelHelper %= mShrapnels.Count;
	}

    /// <summary>
    /// If a ball instance still exists, waits one frame because Unity only carries out Destroy at
    /// the end of the frame. It then spawns the ball at the current checkpoint, snaps the camera to
    /// it and returns to active state. The pause menu opens only while mGameTime is still zero,
    /// which Start ensures for the first run.
    /// </summary>
    public virtual IEnumerator StartGame()
    {
        GuiHandler.The.FadeIn(0.4f);

        Resources.UnloadUnusedAssets();
        if (mBallPrefab)
            yield return new WaitForEndOfFrame();

        CheckPoint chekpoint = GetActualCheckPoint();

        CreateBall(chekpoint);

        CameraMove.The.RotCamNow(mActualCamRotIndex);
        CameraMove.The.Cut(chekpoint.mEffectPosition.transform.position);

        mState = 0;
        if (mGameTime == 0)
            Gui_PauseMenu.The.Activate();
    }

    public virtual bool IsActive()
    {
        return mState == 0 ? true : false;
    }

    /// <summary>
    /// Spawns the ball only when no Smashball exists, otherwise only logs. The skin name stored in
    /// prefs (default "original") picks the resource "BallAll_" plus that name, placed at the
    /// checkpoint's anchor.
    /// </summary>
    public virtual void CreateBall(CheckPoint aCheckPoint)
    {
        if (Smashball.The)
            Debug.Log("mar van egy smashball");
        else
        {
            string skinName = Prefs.GetString("my_ballskin", "original");
            mBallPrefab = Instantiate(Resources.Load("BallAll" + "_" +skinName), aCheckPoint.mAnchorVec, Quaternion.identity) as GameObject; 
        }

	 }

    /// <summary>
    /// Finish, game over with ball removal and plain game over each set a countdown and a pending
    /// state (4, 1, 2) that Update resolves. aTime must be above zero, or Update never counts it
    /// down and the follow-up never runs.
    /// </summary>
    public virtual void FinishAfter(float aTime)
    {
        if (mOverTimer != 0)
            Debug.Log("eleg egyszer meghivni");
        mOverTimer = aTime;
        mState = 4;
    }

    public virtual void OverAndDeleteBallAfter(float aTime)
    {
        if (mOverTimer != 0)
            Debug.Log("eleg egyszer meghivni");
        mOverTimer = aTime;
        mState = 1;
    }

    public virtual void OverAfter(float aTime)
    {
        if (mOverTimer != 0)
            Debug.Log("eleg egyszer meghivni");
        mOverTimer = aTime;
        mState = 2;
    }

    /// <summary>
    /// Waits for the end of the frame, removes the ball only for state 1, clears the timer so a
    /// later countdown can start, closes any open frame and shows the restart screen, then sets
    /// state 3.
    /// </summary>
    IEnumerator Over()
    {
        yield return new WaitForEndOfFrame();

        if(mState == 1)
            EraseBall();
        mOverTimer = 0;

        if (Gui_Frame.gActiveFrame)
            Gui_Frame.gActiveFrame.Deactivate();


        Gui_Restart.The.Activate();
        mState = 3;
    }

    /// <summary>
    /// Rune states are cleared and the ball removed before the next level is worked out. A
    /// storyline, when present, is shown after a 0.45-second fade; otherwise the congratulation
    /// screen appears.
    /// </summary>
    public virtual IEnumerator Finish()
    {
		// clear level stuffs (rune etc.)
		ClearLevelData();
        mOverTimer = 0;
        LevelStatistics.FinishLevel();
		EraseBall();

        mState = 5;
        if (Indicator.gRune != null)
            Indicator.gRune.enabled = false;

        // calculation of next level
        ActualizeNextLevel();

        if (Menu_Storyline.The)
        {
            GuiHandler.The.ShutDown();
            GuiHandler.The.FadeOut(0.4f);
            yield return new WaitForSeconds(0.45f);
            Menu_Storyline.The.gameObject.SetActiveRecursively(true);
        }
        else
        {
            Gui_Congrat.The.Activate();
        }
	}

    /// <summary>
    /// Goes to the start screen when the scene list is empty or this is the last level. Otherwise
    /// it finds the first scene whose gate counter is 0. If that scene lies beyond the current one,
    /// the next scene is unlocked and chosen. For example, with current index 1 and first zero-gate
    /// index 3, index 2 is unlocked. If no scene has a zero counter, the index stays -1 and the
    /// start screen is chosen.
    /// </summary>
    public virtual void ActualizeNextLevel()
    {
        if (Menu_LevelSelect.gSceneNames.Count == 0 || mLevelIndex >= Menu_LevelSelect.gSceneNames.Count - 1)
        {
            gNextLevel = "StartScreen";
            return;
        }

        // check if I have all runes from that level
        int display_index = -1;
        for (int i = 0; i < Menu_LevelSelect.gSceneNames.Count; ++i)
        {
            string level_name = Menu_LevelSelect.gSceneNames[i];
            int gate_cntr = Menu_LevelSelect.GetGateCntr(level_name);
            if (gate_cntr == 0)
            {
                display_index = i;
                break;
            }
        }

        // The achievement is reported only while its pref flag is 0; the flag is then set so it is
        // not reported again.
        if (display_index == Menu_LevelSelect.gSceneNames.Count - 1)
        {
            Debug.Log("game completed");
            int achievement = Prefs.GetInt("game_complete_ach", 0);
            if (achievement == 0)
                GameCenterBinding.reportAchievement("outro", 100);
            Prefs.SetInt("game_complete_ach", 1);
        }

        if (display_index > mLevelIndex)
        {
            int newLevelIndex = mLevelIndex + 1;
            Prefs.SetString(Menu_LevelSelect.gSceneNames[newLevelIndex] + "_status", "unlocked");
            Prefs.Save();

            gNextLevel = Menu_LevelSelect.gSceneNames[newLevelIndex];
        }
        else
            gNextLevel = "StartScreen";
    }

    /// <summary>
    /// Returns the active rune area closest to the ring. Flagged keeper-bounded areas get 1000
    /// added, or 2000 for rune index 4 with mPutAwayLast, so an open area at 300 wins over a
    /// bounded one at 50, which scores 1050. Areas 10000 or farther never win. In arena games, a
    /// best score above 1000 gives null.
    /// </summary>
    public virtual RuneArea FindNextRuneArea()
    {
        RuneArea nextArea = null;
        Vector3 playerPos = Smashball.mRingPos;
        Vector3 pos = new Vector3();
        float dist = 10000;

        for (int i = 0; i < mActiveRuneAreas.Count; ++i)
        {
          
            if (mActiveRuneAreas[i] && mActiveRuneAreas[i].gameObject)
            {
                pos = playerPos - mActiveRuneAreas[i].gameObject.transform.position;
                float distance = pos.magnitude;

                // we dont want to show an indicator pointing to locked rune

                if (mPutAwayBoundedRuneIndicator && mActiveRuneAreas[i].IsKeeperBounded())
                {
                    if (mPutAwayLast && mActiveRuneAreas[i].mRuneIndex == 4)
                        distance += 1000;
                    distance += 1000;
                }

                if (distance < dist)
                {
                    nextArea = mActiveRuneAreas[i];
                    dist = distance;
                }
            }
        }

        if (mArenaGame)
        {
            if (dist > 1000)
                return null; 
        }
     
        return nextArea;
    }

    /// <summary>
    /// Points the shared rune indicator at the nearest rune area or, when none is found, at the
    /// exit gate. It skips work while the current indicator is hidden or before the first Update.
    /// In arena games the gate is not targeted while any rune areas are still active.
    /// </summary>
    public virtual void UpdateRuneIndicator()
    {
        if (Indicator.gRune && Indicator.gRune.mHidden)
            return;

        if (gOptimizer == 0)
            return;

        RuneArea area = FindNextRuneArea();
        if (area)
            Indicator.gRune = area.mIndicator;
        else if (mGate)
        {
            if (mArenaGame && mActiveRuneAreas.Count != 0)
                return;

            Indicator.gRune = (Indicator)mGate.GetComponent(typeof(Indicator));
            Indicator.gRune.SetOwner(mGate);
        }
        if (Indicator.gRune)
        {
            Indicator.gRune.enabled = true;
            Indicator.gRune.mForceSetPicPosition = true;
        }
    }

    /// <summary>
    /// Linear search on mIndex. A negative index is treated as 0, and null is returned when no
    /// checkpoint matches.
    /// </summary>
    public virtual CheckPoint GetActualCheckPoint()
    {
        int index = mActualCheckPointIndex;
        if (index < 0) index = 0;

        for (int i = 0; i < mCheckPoints.Count; ++i)
            if (((CheckPoint)mCheckPoints[i].GetComponent(typeof(CheckPoint))).mIndex == index)
                return (CheckPoint)mCheckPoints[i].GetComponent(typeof(CheckPoint));

        return null;
    }

    /// <summary>
    /// Uses the docked checkpoint index and falls back to the current saved checkpoint when no
    /// checkpoint matches it.
    /// </summary>
    public virtual CheckPoint GetLastCheckPoint()
    {
        int index = CheckPoint.gDockIndex;
        if (index < 0) index = 0;

        for (int i = 0; i < mCheckPoints.Count; ++i)
            if (((CheckPoint)mCheckPoints[i].GetComponent(typeof(CheckPoint))).mIndex == index)
                return (CheckPoint)mCheckPoints[i].GetComponent(typeof(CheckPoint));

	    return GetActualCheckPoint();
    }

	public virtual void Update()
	{

	    // A queued scene load keeps the game paused every frame and loads only once no load is
	    // running and the UI audio is silent. Clearing mLevelToLoad afterwards stops the load from
	    // repeating.
	    if (mLevelToLoad != "")
	    {
            Pause(true);
	        if (!Application.isLoadingLevel && UI.instance.isAudioSilent())
	        {
                Application.LoadLevel(mLevelToLoad);
                mLevelToLoad = "";
	        }
	    }


        mGameTime += Time.deltaTime;
        gSmashTime += Time.deltaTime;
        ++gOptimizer;

        if (gOptimizer % 50 == 0 || gOptimizer == 1)
        {
            UpdateRuneIndicator();
        }

        HandleBulletTime();

		// Only states 1, 2 and 4 count down. The coroutine starts on the frame the timer goes
		// below zero. Over and Finish change mState or reset the timer, so the countdown does not
		// fire again.
		if(mState != 0)
		{
			if(mState == 2 || mState == 4 || mState == 1)
			{
				if(mOverTimer > 0)
				{
					mOverTimer -= Time.deltaTime;
					if(mOverTimer < 0)
					{
						if (mState == 1 || mState == 2)
						    StartCoroutine(Over());
						if(mState == 4)
                            StartCoroutine(Finish());
					}
				}
			}
		}

        int touchCount = 0;
        touchCount = Input.touchCount;
        Ray ray = new Ray();
        RaycastHit hit = new RaycastHit();
        // Each touch casts a ray against the given layer mask, and a hit object with a Coin
        // component is picked up.
        for (int i = 0; i < touchCount; i++)
        {
            ray = CameraMove.ScreenPointToRay(Input.touches[i].position);
            
            if (Physics.Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity, 268500992))
            {
                Coin coinComponent = (Coin)hit.collider.gameObject.GetComponent(typeof(Coin));

                if (coinComponent)
                {
                    coinComponent.Pickup();
                }
            }
        }
	}

	/// <summary>
	/// Rebuilds the list from every scene object carrying a CheckPoint. A repeated mIndex is only
	/// logged and still added, so lookups by index return whichever was added first.
	/// </summary>
	public virtual void RefreshCheckPoints()
	{
        mCheckPoints.Clear();

        GameObject[] gos = (GameObject[])FindObjectsOfType(typeof(GameObject));
        for (int i = 0; i < gos.Length; ++i)
        {
            if ((CheckPoint)gos[i].GetComponent(typeof(CheckPoint)))
            {
                for (int j = 0; j < mCheckPoints.Count; ++j)
                    if (((CheckPoint)mCheckPoints[j].GetComponent(typeof(CheckPoint))).mIndex == ((CheckPoint)gos[i].GetComponent(typeof(CheckPoint))).mIndex)
                        Debug.Log("!!! ilyen indexu checkpont mar van : " +((CheckPoint)gos[i].GetComponent(typeof(CheckPoint))).mIndex);

                mCheckPoints.Add(gos[i]);
            }
        }
	}

	/// <summary>
	/// Has no effect if bullet time is already running.
	/// </summary>
	public virtual void StartBulletTime()
	{
        if(mBulletTimeState == 0)
        {
            mBulletTimeState = 1;
            mBulletTimer = 0;
        }
	}

	public virtual void EndBulletTime()
	{
        mBulletTimeState = 0;
        mBulletTimer = 0;

        Pause(false);
	}

	/// <summary>
	/// Phase 1 eases the time scale from 1 to 0.5 over 0.2 seconds (timer times 5 reaches 1 at
	/// 0.2). Lerp clamps at exactly 0.5, which switches to phase 2 in the same frame. Phase 2 holds
	/// 0.2 until its own timer passes 0.2, then EndBulletTime unpauses. The timer adds
	/// Time.deltaTime, which is already scaled.
	/// </summary>
	public virtual void HandleBulletTime()
	{
        if (mBulletTimeState != 0)
        {
            float timeScale = new float();
            mBulletTimer += Time.deltaTime;
            if (mBulletTimeState == 1)
            {
                timeScale = Mathf.Lerp(1.0f, 0.5f, mBulletTimer * 5);
                if (timeScale == 0.5f)
                {
                    mBulletTimeState = 2;
                    mBulletTimer = 0;
                }
                else
                    Time.timeScale = timeScale;
            }

            if (mBulletTimeState == 2)
            {
                timeScale = 0.2f;
                if (mBulletTimer > 0.2f)
                    EndBulletTime();
                else
                    Time.timeScale = timeScale;
            }
        }
	}

    public virtual void ClearLevelData()
	{
        for (int i = 0; i < 5; ++i)
            mRuneAreasState[i] = 0;
	}

    /// <summary>
    /// Also stores the camera rotation mode so a restart at this checkpoint restores the view.
    /// </summary>
    public virtual void CheckPointSave(int aIndex)
	{
        mActualCheckPointIndex = aIndex;
        mActualCamRotIndex = CameraMove.The.mCamRotMode;
	}

    /// <summary>
    /// Counts slots set to 1 by PickupRune; values range from 0 to 5.
    /// </summary>
    public virtual int GetCollectedRunesNum()
	{
		int cntr = 0;

        for (int i = 0; i < 5; ++i)
            if (mRuneAreasState[i] == 1)
				++cntr;

		return cntr;
	}

	public virtual void OnDestroy()
	{
        // Hints are turned on by Awake only for level 0; clearing the flag here keeps them from
        // carrying over into other levels.
        if (GuiHint.gEnableHints)
            GuiHint.gEnableHints = false;

        Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// aRuneIndex must be 0 to 4, the size of mRuneAreasState.
	/// </summary>
	public virtual void PickupRune(int aRuneIndex)
	{
        mRuneAreasState[aRuneIndex] = 1;
        GuiHandler.The.RefreshRuneState();
        UpdateRuneIndicator();
	}

    /// <summary>
    /// Hides the power-up's root object and shows it again after aTime seconds; it must be started
    /// as a coroutine.
    /// </summary>
    public virtual IEnumerator RespawnPowerupAfter(PU_Base aPU, float aTime)
    {
        aPU.mRootObject.SetActiveRecursively(false);
        yield return new WaitForSeconds(aTime);
        aPU.mRootObject.SetActiveRecursively(true);
    }

    /// <summary>
    /// Gears 0 to 4 read the next price from GamePriceConfig.gSpinPrice; gear 5 or higher, or no
    /// ball, gives 0.
    /// </summary>
    public virtual int GetNextGearPrice()
    {
        if (Smashball.The)
        {
            int actualGear = Smashball.The.mGear;
            return actualGear < 5 ? GamePriceConfig.gSpinPrice[actualGear] : 0;
        }

        else
            return 0;
    }

    public virtual void QuestComplete()
    {
        Gui_Quest.The.QuestComplete();
        mQuestState = QuestState.COMPLETED;
    }

    /// <summary>
    /// Deletes all stored prefs, then seeds the starting coin count and skill points from
    /// GameConfig.
    /// </summary>
    public static void MasterReset()
    {
        Prefs.Delete();
        Prefs.SetInt("num_of_coins", GameConfig.gStartCoinsNum);
        Prefs.SetInt("original_unused_xp", GameConfig.gStartSkillPoints);
        Debug.Log("original_unused_xp : " +GameConfig.gStartSkillPoints);
    }

    public virtual void OnApplicationQuit()
    {
        GameAnalytics.EndSession();
    }

    public virtual void Main(){}
}
