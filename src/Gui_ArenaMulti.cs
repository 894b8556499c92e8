/*
 * Shows an info frame that pauses the game, with an OK button and a picture button that opens a
 * web page in the browser. Activate pauses the game and shows both buttons. OK, or Escape while
 * this is the active frame, unpauses and hides them again.
 */
using UnityEngine;

[System.Serializable]
public class Gui_ArenaMulti : Gui_Frame
{
    [System.NonSerialized]
    public static Gui_ArenaMulti The;

    public UITextButton mOKButton;
    public UIButton mFacebook;

    /// <summary>
    /// Set true at the end of Start and cleared by every Activate, and nothing here sets it back,
    /// so it is true only until the frame is first shown.
    /// </summary>
    public bool mShowIt = false;

    // ----------------------------------------------------------------
    public override void Start()
    {
        The = this;
        SetupFrame(8, 6, Txt.Get(TextID.ARENA_MULTI), 16, 12);


        // Centred across the frame horizontally, 100 scaled units above its bottom edge in the
        // negative-downward sprite space.
        Vector2 center = new Vector2(mBgRect.x + mBgRect.width/ 2,
                                     -mBgRect.y - mBgRect.height + UI.getRelative(100.0f));

        mOKButton = UITextButton.create(mButtonFont, mToolkit, Txt.Get(TextID.BUTTON_OK), 0, 0);
        mOKButton.centerize();
        mOKButton.position = new Vector3(center.x, mOKButton.position.y, mOKButton.position.z);
        mOKButton.position = new Vector3(mOKButton.position.x, center.y, mOKButton.position.z);
        mOKButton.position = new Vector3(mOKButton.position.x, mOKButton.position.y, mMainZ - 1);
        mOKButton.client.transform.parent = gameObject.transform;
        mOKButton.onTouchUpInside += sender => onOKButton();              

        mFacebook = UIButton.create(mToolkit, "ss_arena.png", "ss_arena.png", 0, mMainZ - 1);
        mFacebook.centerize();
        mFacebook.position = new Vector3(Screen.width / 2, mFacebook.position.y, mFacebook.position.z);
        // Negated half screen height puts the button at the vertical middle, and 10 scaled units
        // lift it slightly.
        mFacebook.position = new Vector3(mFacebook.position.x, -Screen.height / 2 + UI.getRelative(10.0f), mFacebook.position.z);
        mFacebook.position = new Vector3(mFacebook.position.x, mFacebook.position.y, mMainZ - 1);

        mFacebook.onTouchUpInside += sender => onFbIcon();

        // The picture button is drawn at 1.2 times its sprite size.
        mFacebook.localScale = new Vector3(1.2f, 1.2f, 1.2f);

        mShowIt = true;
        // Deactivate hides both buttons, so the frame starts closed.
        Deactivate();
    }

    // ----------------------------------------------------------------
    public override void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && The == gActiveFrame)
            onOKButton();
    }

    // ----------------------------------------------------------------
    public override void ShowItems(bool aShow)
    {
        mOKButton.hidden = !aShow;
        mFacebook.hidden = !aShow;
    }

    // ----------------------------------------------------------------
    public override void onOKButton()
    {
        Debug.Log("onOKButton");
        
        // Unpause before closing; the check lets this run when no Game instance exists.
        if (Game.The)
            Game.The.Pause(false);

        Deactivate();
    }

    // ----------------------------------------------------------------
    public virtual void onFbIcon()
    {
        Application.OpenURL("http://www.studio.example/smashspinrage/");
    }

    // ----------------------------------------------------------------
    public override void Activate()
    {
        // The buttons are shown only after base.Activate has opened the frame.
        mShowIt = false;
        base.Activate();
        ShowItems(true);

        if (Game.The)
            Game.The.Pause(true);
    }

    // ----------------------------------------------------------------
    public override void Deactivate()
    {       
        ShowItems(false);
        base.Deactivate();
    }
}
