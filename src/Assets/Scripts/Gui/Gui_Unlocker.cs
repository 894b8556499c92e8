/*
 * A modal result frame for code unlocking, with a headline, one centred text and a single OK
 * button that closes it. Setup(bool) picks the headline and body for success or failure. Activate
 * shows the widgets and takes focus from the level-select and store menus, and Deactivate hides
 * them and hands focus back while a frame is still active.
 */
using UnityEngine;

[System.Serializable]
public class Gui_Unlocker : Gui_Frame
{
    [System.NonSerialized]
    public static new Gui_Unlocker The;
	
	public UITextButton mOKButton;
	
	public TextBase mText;
	
	public override void Start()
    {				           
        The = this;
        // Setup :
        SetupFrame( 10, 5, " ", 18, 10 );
		
		// OK Button : 
		mOKButton = UITextButton.create( mButtonFont, mToolkit, Txt.Get( TextID.BUTTON_OK ), 0, 0 );
		mOKButton.centerize(); 
		Vector3 lOKPos = mOKButton.position;
		lOKPos.x = Screen.width/2;
		// -mBgRect.y - height is the frame's bottom edge in these negative-down coordinates, and
		// adding UI.getRelative(90) lifts OK above it.
		lOKPos.y = -mBgRect.y - mBgRect.height + UI.getRelative(90);
		lOKPos.z = (mMainZ-1);
		mOKButton.position = lOKPos;
		mOKButton.onTouchUpInside += sender => onOKButton();
		        
        
		// Text : 
        mText = UI.CreateText( mFont, UI.gFontColor , " ", Screen.width/2, Screen.height/2 - UI.getRelative(0), 0.85f, mMainZ-1 );
		mText.setAlignMode( UITextAlignMode.Center, UITextVerticalAlignMode.Middle );
        mText.client.transform.parent = gameObject.transform;
        mText.clear();
		        
        // Deactivate : 
		Deactivate();
	}
	
	public override void onOKButton()
	{
		Deactivate();
	}
	
	public override void Activate()
	{
		base.Activate();
		
		mOKButton.hidden = false;
		
		mText.hidden = false;
		
        if(Menu_LevelSelect.The)
            Menu_LevelSelect.The.LostFocus();
        if(Menu_Store.The)
            Menu_Store.The.LostFocus();
	}
	public override void Deactivate()
	{
		// OBJECTS :
		// if focus is given back : 
		if(Gui_Frame.gActiveFrame)
		{
			if(Menu_LevelSelect.The)
			    Menu_LevelSelect.The.GainFocus();
			if(Menu_Store.The)
		        Menu_Store.The.GainFocus();
		}
		
		mOKButton.hidden = true;
		
		mText.hidden = true;
		
		base.Deactivate();
	}
	
	/// <summary>
	/// Setup only sets the text, so the caller still has to Activate the frame. The body is cleared
	/// before each write so no old text remains.
	/// </summary>
	public virtual void Setup( bool aSuccess )
	{
		if(aSuccess)
		{
			SetHeadLine( Txt.Get( TextID.CODE_UNLOCK_GOOD ) );
		    mText.clear();
		    mText.text = Txt.Get( TextID.CODE_UNLOCK_TEXT_GOOD );
		}
		else
		{
			SetHeadLine( Txt.Get( TextID.CODE_UNLOCK_BAD ) );
		    mText.clear();
		    mText.text = Txt.Get( TextID.CODE_UNLOCK_TEXT_BAD );
		}
	}
}
