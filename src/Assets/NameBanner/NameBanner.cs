/*
 * Shows the current quest's bounty name as screen text above an enemy. Start disables the
 * component unless the quest GUI, its name font and a non-empty name all exist. It then creates a
 * hidden, centred text instance and shows the name. Update projects the owner's position onto the
 * screen every frame and, after FadeOut, lowers the text's alpha. OnDestroy clears the text
 * instance.
 */
using System;
using UnityEngine;

[Serializable]
public class NameBanner : MonoBehaviour {
	private int mMainZ = 0;
    private EnemyBase mOwner;

    public float mYOffset = 10;
    public UITextInstance mUIText;
    public string mText;

    private bool mFadeOut;
	
	virtual public void Start () {
		if (!Gui_Quest.The) {
			enabled = false;
			return;
		}
		if (Gui_Quest.The.mNameFont == null) {
			enabled = false;
			return;
		}
		mText = Gui_Quest.gBountyNames[Gui_Quest.The.gQuestIndex];
		if (mText == string.Empty){
			Debug.Log("namebanner name missing!");
			enabled = false;
			return;
		}
		
		// The text is drawn at one below mMainZ, which is itself 5 below the GUI z.
		mMainZ = GuiHandler.gGUIZ-5;
		mUIText = Gui_Quest.The.mNameFont.addTextInstance("",0,0,0.6f,mMainZ-1);
		mUIText.alignMode = UITextAlignMode.Center;
		mUIText.verticalAlignMode = UITextVerticalAlignMode.Middle;
		mUIText.hidden = true;
		SetOwner((EnemyBase)GetComponent(typeof(EnemyBase)));
		if (mText != string.Empty)
			SetText(mText);
	}

    virtual public void OnDestroy()
    {
        if (mUIText != null)
            mUIText.clear();
    }

    virtual public void SetOwner(EnemyBase aEnemy)
    {
        mOwner = aEnemy;
    }

    virtual public void SetText(string aText)
    {
        mText = aText;
		mUIText.clear();
        mUIText.text = mText;
        mUIText.hidden = false;
    }

    //Reposition 
    virtual public void RePos()
    {
		// While the main camera is disabled, the text stays where it was last placed.
		if (!CameraMove.gMain.enabled)
			return;
        var pos = mOwner.gameObject.transform.position;
        pos.y += mYOffset;
        var npos = CameraMove.WorldToScreenPoint(pos);
        // Subtracting the screen height maps a projected y of 0 to -Screen.height.
        npos.y = npos.y - Screen.height;
        npos.z = GuiHandler.gGUIZ;
        mUIText.position = npos;
    }

    virtual public void FadeOut()
    {
        mFadeOut = true;
    }

    virtual public void Update()
    {
        // Without an owner there is no repositioning and no fading.
        if (!mOwner)
            return;
        RePos();
		if (mFadeOut) {
			Color c = new Color();
			if (mUIText.colors.Length >= 1) {
			   c = mUIText.colors[0];
			   // Alpha drops by the elapsed seconds each frame, starting from the first letter's
			   // colour, so fully opaque text vanishes in about one second. All letters get the
			   // same colour.
			   c.a -= Time.deltaTime;
			   mUIText.setColorForAllLetters(c);
			}
		}
    }
}
