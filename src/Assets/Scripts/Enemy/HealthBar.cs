/*
 * Draws a two-sprite health bar over an enemy that stays hidden until the enemy's health first
 * drops below the value captured when the bar was bound. Start creates the background and fill
 * sprites through the GUI toolkit, hides them, and binds to the EnemyBase on the same object,
 * recording its health as the maximum. Each Update then shows the bar, places it above the owner
 * in screen space and scales the fill by current over maximum health. OnDestroy removes both
 * sprites from the toolkit.
 */
using UnityEngine;

[System.Serializable]
public class HealthBar : MonoBehaviour
{
	private int mMainZ;
	
	private EnemyBase mOwner;
	
	public UISprite mBarBg;	
	public UISprite mBar;	
	private float mMaxHealth;
	public Color mBarBgColor;
	public Color mBarColor;
	
	private bool mShow;
	
	public float mYOffset;
	
	public HealthBar()
	{
		mYOffset = 12.0f;
	}
	
	public virtual void Start()
	{
		mMainZ = GuiHandler.gGUIZ - 5;
		
		mBarBg = GuiHandler.The.mToolkit.addSprite( "bar_bg.png", 0 ,0 );				
		mBarBg.centerize();
		mBar = GuiHandler.The.mToolkit.addSprite( "bar.png" , 0 ,0 );
		mBar.centerize();
		
		Color lBarColor = mBar.color;
		lBarColor.r = 0.85f;
		lBarColor.g = 0.2f;
		lBarColor.b = 0.2f;
		lBarColor.a = 1;
		mBar.color = lBarColor;
		
		Color lBarBgColor = mBarBg.color;
		lBarBgColor.a = 1;
		mBarBg.color = lBarBgColor;
		
		mBarBg.hidden = true;
		mBar.hidden = true;

		mShow = false;
		
		// Binding here makes the maximum whatever health the EnemyBase holds when this bar starts.
		SetOwner( (EnemyBase)gameObject.GetComponent(typeof(EnemyBase)) );
	}
	
	public virtual void OnDestroy()
	{
		if(mBarBg != null)
			GuiHandler.The.mToolkit.removeElement( mBarBg );
		if(mBar != null)
			GuiHandler.The.mToolkit.removeElement( mBar );
	}
	
	public virtual void SetOwner( EnemyBase aEnemy )
	{
		mOwner = aEnemy;
		// The owner's health at bind time is the 100% reference for the fill ratio in Update.
		mMaxHealth = mOwner.mHealth;
	}
	
	public virtual void RePos()
	{
		// While the main camera mover is disabled the bar keeps its last position.
		if(!CameraMove.gMain.enabled)
			return;
		
		Vector3 lOwnerPos = mOwner.gameObject.transform.position;
		lOwnerPos.y += mYOffset;
		
		// The world point above the owner becomes screen pixels, then screen height is subtracted
		// so y runs negative from the top edge; on a 480-pixel-high screen, screen y 300 becomes
		// -180.
		Vector3 lPosition 	  = CameraMove.WorldToScreenPoint( lOwnerPos );
		lPosition.y -= Screen.height;
		lPosition.z = 8;
		
        
		
		mBarBg.position = lPosition;
		
		// The fill sits at z 7, one below the background's 8, so the two layers never share a
		// depth.
		lPosition.z = lPosition.z-1;
		
		mBar.position = lPosition;
		
	}
	
	public virtual void Show( bool aShow )
	{
		if (mBarBg != null)
		    mBarBg.hidden = !aShow;
		if (mBar != null)
		    mBar.hidden = !aShow; 
		
		mShow = aShow;		
	}
	
	public virtual void Update()
	{
		if (mOwner == null)
            return;
        
        float lMaxHealth = mMaxHealth;
		float lCurHealth = mOwner.mHealth;
		
		// Show is triggered on the first frame health falls below the captured maximum; nothing
		// here hides the bar again if health recovers.
		if(lCurHealth < lMaxHealth && !mShow)
			Show( true );
		
		if(!mShow)
			return;
		
		RePos();
		
		// For example, 30 of 120 health gives 0.25, so the fill sprite is scaled to a quarter of
		// its width.
		float lCurRateHealth = lCurHealth/lMaxHealth;
		
		float lRate = lCurRateHealth;
		Vector3 lBarScale = mBar.localScale;
		lBarScale.x = lRate;
		mBar.localScale = lBarScale;
		
		// Written as !(lRate > 0) so a NaN ratio hides the bar as well as zero or negative health.
		if(!(lRate > 0))
		{
			mBarBg.hidden = true;
			mBar.hidden = true;
		}
		
	}
}
