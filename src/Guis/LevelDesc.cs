using UnityEngine;

[System.Serializable]
public class LevelDesc {
	public GameObject mGO;
	
	public UISimpleButton mTexture;
	
	// before res split it was generic tex, but now as it's separated, which resource should it load if both of them exist ?
	public UISimpleButton mLevelTexture;
	public UISimpleButton mLockedTexture;

	public int mPrice;
	
	public int mXP;
	
	public int mXPTimeLimit;
	
	// level scene file name
	public string mSceneName;
	
	// language dependant name
	public string mName;
	
	// dynamically calculated pos on map
	public int mIndex;
	public Vector3 mPosition;
	
	// - locked
	// - unlocked
	// - paid
	public string mStatus;
	
	// how many times the level was entered
	public int mEnterCntr;
	
	// how many times the level was cleared
	public int mGateCntr;
	
	public Vector3 mPricePos;
	
	public Vector3 mXPPos;
	
	
	public LevelDesc( string aSceneName, string aName, int aPrice, int aFee, int aXP ) {
		// init GameObject
		mGO = GameObject.Find( aSceneName );
		if ( !mGO ) Debug.Log( "error : add resource, then run custom/make levelselection" );
		
		mSceneName = aSceneName;
		mName = aName;
		
		mPrice = aPrice;
		mXP = aXP;

		

		Menu_LevelSelect.gSceneNames.Add( mSceneName );
		Menu_LevelSelect.gLevelNames.Add( mName );
		
		
		
		// pos
		Vector2 levelPos = Menu_LevelSelect.The.mCenter;
		levelPos.y += 0;
		// Levels line up left to right in creation order. With mIconX 100 and mPixelsBetweenLevels
		// 20, the third level (counter 2) sits 240 px right of mCenter.
		levelPos.x += Menu_LevelSelect.The.mLevelCntr * ( Menu_LevelSelect.The.mIconX + Menu_LevelSelect.The.mPixelsBetweenLevels );
		
		
		mPricePos.x = 0;
		mPricePos.y = 205;

		
		mXPPos.x = 0;
		mXPPos.y = 205;

	
		// status is loaded
		mStatus = Menu_LevelSelect.GetLevelStatus( mSceneName );
		
		// The key is the scene name plus "_entercntr"; a level never entered reads 0.
		mEnterCntr = Prefs.GetInt( mSceneName + "_entercntr", 0 );
		mGateCntr = Menu_LevelSelect.GetGateCntr( mSceneName );
		
		
		
		// levels are organized into groups, and there are level and locked level textures
		// therefore, load the textures first depending on the level status
		Load();
		
		// now what position ?
		SetPos( levelPos );
		
		
		
		// assume all levels loaded, because the launcher is not changing dynamically, but made all together at once when scene went loaded
		mIndex = Menu_LevelSelect.The.mLevelCntr;
		// Runs last: both the position above and mIndex use the count before this increment, so
		// the first level gets index 0 and sits at mCenter.
		Menu_LevelSelect.The.mLevelCntr ++;
		
  	}
	
	
	
	// what to do ? by status ?
	public virtual void Load() {
		// Any other status only logs and leaves mTexture null, so SetPos and Enable then do
		// nothing for this level.
		if ( mStatus == "paid" || mStatus == "unlocked" ) {
			
			// remove locked texture if any
			mLockedTexture = null;
			
			ShowMap();
			
		}
		
		else if ( mStatus == "locked" ) {
			
			LoadLockedTexture();
			
			mLevelTexture = null;
			mTexture = mLockedTexture;
		}
		
		else Common.Log( "invalid level status" );
	}

	
	/// <summary>
	/// Named scenes get their own lock art, and every other scene falls back to its level type.
	/// Each locked scene must end up with a toolkit, because setupTexture below is called without a
	/// null check.
	/// </summary>
	public virtual void LoadLockedTexture() {
		UIToolkit toolkit = null;
		
		// different outlook for NPC levels
		if ( mSceneName == "TileDungeon_Catapult" ) toolkit = Menu_LevelSelect.The.mLockedGolemToolkit;

		else if ( mSceneName == "Swamp" ) toolkit = Menu_LevelSelect.The.mLockedSpiderToolkit;
		
		else if ( mSceneName == "TileDungeon_Arena" ) toolkit = Menu_LevelSelect.The.mLockedKnightToolkit;

		else if ( mSceneName == "TileDungeon_Arena_Octogon" ) toolkit = Menu_LevelSelect.The.mLockedMastodonToolkit;
		
		else if ( mSceneName == "TileDungeon_BridgeArena" ) toolkit = Menu_LevelSelect.The.mLockedGeishaToolkit;
		
		// no else tied to this var !
		if ( toolkit == null ) {
			// map types !
			LevelType type = Game.GetLevelType( mSceneName );
			switch ( type ) {
				case LevelType.DUNGEON: toolkit = Menu_LevelSelect.The.mLockedDungeonToolkit; break;
				case LevelType.SWAMP: toolkit = Menu_LevelSelect.The.mLockedSwampToolkit; break;
				case LevelType.NORTHPOLE: toolkit = Menu_LevelSelect.The.mLockedWinterToolkit; break;
			}
		}
		

		toolkit.setupTexture();
		toolkit.material.renderQueue = 0;
		mLockedTexture = UISimpleButton.create( toolkit, toolkit.textureName, 0, 0 );
		mLockedTexture.centerize();
		mLockedTexture.onTouchUpInside += ( aSender ) => OnPush();
		
		// When called from the constructor this runs before SetPos, so mPosition is still zero
		// here. SetPos then moves the button through mTexture.
		mLockedTexture.position = mLockedTexture.position.Change( mPosition.x );
		mLockedTexture.position = mLockedTexture.position.Change( null, mPosition.y );
		mLockedTexture.position = mLockedTexture.position.Change( null, null, -2 );
		
		// not depending on toolkits, but screen size now
		if ( Gui_Frame.IsNarrow() ) mLockedTexture.localScale *= 0.5f;
		else if ( NativeCodeConnection.IsPhone() ) mLockedTexture.localScale *= 0.7f;
	}
	
	
	
	// tex to use !
	public virtual void LoadLevelTexture() {
		// obviously for every texture toolkit
		UIToolkit toolkit = (UIToolkit) mGO.GetComponent( typeof( UIToolkit ) );
		// Needs mGO to have been found in the constructor and to carry a UIToolkit; neither is
		// checked here.
		toolkit.material.renderQueue = 0;
		
		// load it the first time it's needed
		if ( mLevelTexture == null ) {
			
			toolkit.setupTexture();
			// assume, that the toolkit texture has the same name as the level
			mLevelTexture = UISimpleButton.create( toolkit, mSceneName + ".png", 0, 0 );
			mLevelTexture.centerize();
			mLevelTexture.onTouchUpInside += ( aSender ) => OnPush();
			mLevelTexture.position = mLevelTexture.position.Change( mPosition.x );
			mLevelTexture.position = mLevelTexture.position.Change( null, mPosition.y );
			mLevelTexture.position = mLevelTexture.position.Change( null, null, -2 );
			
			// The narrow check wins, so a narrow phone scales by 0.5, not 0.35.
			if ( Gui_Frame.IsNarrow() ) mLevelTexture.localScale *= 0.5f;
			else if ( NativeCodeConnection.IsPhone() ) mLevelTexture.localScale *= 0.7f;
		}
	}
	
	
	public virtual void ShowMap() {
		// load proper texture
		LoadLevelTexture();
		
		// switch all visibility options
		if ( mLockedTexture != null ) mLockedTexture.hidden = true;
		mLevelTexture.hidden = false;
		
		
		mTexture = mLevelTexture;
	}

	
	public virtual void Paid() {
		// dirty mStatus flag set skipping lock
		mStatus = "paid";
		
		Prefs.SetString( mSceneName + "_status", mStatus );
		
		Prefs.Save();
		
		// The sink amount is the negated price, e.g. price 50 reports -50.
		GameAnalytics.ReportE("sink", "", "level_unlock", -1*mPrice, mIndex);
		
		ShowMap();
		
		Common.Log( "level early unlocked (paid) : " + mSceneName );
	}

	
	public virtual void SetPos( Vector2 aPos ) {
		mPosition.x = aPos.x;
		// The stored y is shifted down by the screen height and SetX adds it back: aPos.y 300 on a
		// 768 px screen stores -468, and SetX restores 300.
		mPosition.y = aPos.y - Screen.height;
		
		// only if systems are up, otherwise it stops after first static pos init
		if ( mTexture != null ) {
			mTexture.position = mTexture.position.Change( aPos.x );
			mTexture.position = mTexture.position.Change( null, aPos.y - Screen.height );
			mTexture.position = mTexture.position.Change( null, null, -2 );
			
			// deactivate levels far out of view
			mGO.SetActiveRecursively( true );
		
			// Only levels within two screen widths stay active: on a 1024 px screen, x beyond 2048
			// or below -2048 deactivates mGO.
			if ( mPosition.x > 2 * Screen.width ) mGO.SetActiveRecursively( false );
			if ( mPosition.x < -2 * Screen.width ) mGO.SetActiveRecursively( false );
		}
	}

	
	public virtual void SetX( float aX ) {
		Vector2 v = new Vector2();
		v.x = aX;
		v.y = mPosition.y + Screen.height;
		SetPos( v );
	}
	
	public virtual void MoveX( float aX ) {
		SetX( mPosition.x + aX );
	}
	
	

	/// <summary>
	/// Touch handler for both textures. It is ignored while a Gui_Frame is active and always plays
	/// the button sound.
	/// </summary>
	public virtual void OnPush() {
		// works only on push, not drag, for now :)
		if ( Gui_Frame.gActiveFrame == null ) OnPush( true );
	}

	
	// icon is at center
	public virtual void OnPush( bool aSound ) {
		// Acts only for the level resting at the center; a push on any other level does nothing.
		if ( Menu_LevelSelect.The.GetRestingCenterIndex() == mIndex ) {
			int coins = Smashball.GetCoins();
			
			
			// open level
			if ( mStatus != "locked" ) {
				Game.SetLevel( mSceneName );
				
				// Menu_LevelSelect will be losing focus anyway !
				Menu_LevelSelect.The.LostFocus();
				
				Gui_Loading.The.Activate( mSceneName, "" );
				
				Audio.StopMenuMusic();
				
				if ( aSound ) {
					AudioClip sound = (AudioClip) Resources.Load( "menubutton", typeof( AudioClip ) );
					UI.instance.playSound( sound );
				}
			}
			
			// could you buy
			else {
				// allow credits unlock only when credits are visible = not locked and fully unlocked
				if ( Menu_LevelSelect.The.mCreditsLocked ) {
					// don't overbuy and don't buy credits at bottom
					if ( mIndex == Menu_LevelSelect.The.mLevels.Count - 1 ) return;
				}
				
				// also prohibit the second to last level
				if ( mIndex == Menu_LevelSelect.The.mLevels.Count - 2 ) return;
			
				
				
				// Reached only for locked levels not excluded above. Equal coins are enough, and a
				// second push while the buy dialog is open closes it.
				if ( coins >= mPrice ) {
					// close active gui, because there may be network problems and you want to get out if possible !
					if ( Gui_Buy.The.IsActive() ) Gui_Buy.The.Deactivate();
					else {
						Common.Log( "open buy dialog, level price : " + mPrice);
						Gui_Buy.The.Setup( mPrice, Gui_Buy.ProductType.LEVEL );
						Gui_Buy.The.Activate();
					}
				} else {
					Menu_StartScreen.The.onCoinButton();
				}
			}
		
		}
	}
	
	
	public virtual void Enable( bool aEnable ) {
		// don't disable complete level, because it would hide locks and such stuff, only the click through
		if ( mTexture != null ) mTexture.disabled = !aEnable;
	}
	
	
	public virtual float GetX() {
		return mPosition.x;
	}
}
