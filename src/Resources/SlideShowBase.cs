/*
 * Runs a timed cutscene. A list of Slide objects plays in order against one shared clock, mTime,
 * while each SlideText fades itself in and out against the same clock. Start builds a full-screen
 * fade sprite and an optional skip button. Once any start fade is done, the first Update that
 * finds mTime at zero and nothing playing calls Play. Play starts the music and the first slide.
 * When the slides run out (and the last text has finished, if there are texts), or when skip is
 * pressed, HandleExit waits for the loading frame and the audio check and then loads mExitLevel.
 */
using UnityEngine;
/*  A simple slideshow/cutscene engine.
 *  
 *  - The black pixel in the UI atlas is hardcoded in code. It is used for fading.
 */ 
[System.Serializable]
public class SlideShowBase : MonoBehaviour {
  /// <summary>
  /// Countdown in seconds that drives the skip button's fade; zero means the button is idle and a
  /// new input may restart the countdown.
  /// </summary>
  private  float mSkipTime;
  private  float mSkipTimeLimit;
  private  UITextButton mSkipButton;
  private  UITextButton mNextButton;
  public   System.Collections.Generic.List<Slide> mSlideShow; /// A list of slides to show.
  public   System.Collections.Generic.List<SlideText> mSlideTexts; /// A list of text snippets to show.
  public   UIToolkit mToolkit; /// UIToolkit used to render the slideshow
  public   UIToolkit mTextToolkit;
  public   UIToolkit mButtonToolkit;
  public   int mSlideShowIndex;
  public   Slide mActiveSlide;
  public   string mExitLevel; /// The level to load at the end of the slide show.
  public   bool mAsyncLoad; /// Load level async.
  private  UIText mButtonFont;
  private  UISprite mFadeScreen;
  private  FadeMode mFadeMode;
  private  float mFadeTimeLimit;
  private  float mFadeTimeNow;
  private  bool mPlay;
  private  AudioSource mAudioSource;
  public   AudioClip mMusic;
  public   bool mMusicSync;
  public   bool mStopAmbient;
  public   float mStartTime;
  public   float mTime;
  public   bool mSkippable;
  public   bool mShowLoading;
  private  float mLoadingActiveTime;
  public   bool mAutoPlay;
  public   bool mFadeStart;
  public   bool mVertexFade;
  private  bool mSkipped;
  protected bool mNext;
  protected bool mUseRealTime;
  /// <summary>
  /// Defaults: the skip countdown is 3 seconds and the clock uses real time unless a subclass
  /// changes mUseRealTime.
  /// </summary>
  public   SlideShowBase()
  {
    mSkipTimeLimit = 3.0f;
    mSlideShow = new System.Collections.Generic.List<Slide>();
    mSlideTexts = new System.Collections.Generic.List<SlideText>();
    mMusicSync = true;
    mSkippable = true;
    mShowLoading = true;
    mAutoPlay = true;
    mUseRealTime = true;
  }

  public virtual void Awake()
  {
    // Resets the time scale so the deltaTime-based fades run at normal speed.
    Time.timeScale = 1.0f;
    return;
  }

  public virtual void OnDestroy()
  {
    return;
  }

  public virtual void Start()
  {
    GUI.enabled = false;
    if (mStopAmbient && Audio.The)
    {
      Audio.The.StopAmbient();
    }
    // The sprite sits 32 pixels off each edge and is sized to the screen plus 64, so it covers the
    // screen with a 32 pixel overhang on every side.
    mFadeScreen = mToolkit.addSprite("black_pixel.png", -32f, -32f);
    int _depth_ = -4;
    Vector3 _position_ = mFadeScreen.position;
    _position_.z = (float)_depth_;
    mFadeScreen.position = _position_;
    mFadeScreen.setSize((float)(Screen.width + 64), (float)(Screen.height + 64));
    if (mButtonToolkit && mSkippable)
    {
      mButtonFont = new UIText(mButtonToolkit, "buttoncap", "buttoncap.png");
      mSkipButton = UITextButton.create(mButtonFont, mButtonToolkit, Txt.Get(TextID.BUTTON_SKIP), 0f, 0f);
      mSkipButton.centerize();
      // The button is placed from the right edge and above the top edge in UI-scaled units, and
      // starts fully transparent until the skip countdown fades it in.
      float _x_ = Screen.width - UI.getW(120f);
      Vector3 _position_1 = mSkipButton.position;
      _position_1.x = _x_;
      mSkipButton.position = _position_1;
      float _y_ = -UI.getW(50f);
      Vector3 _position_3 = mSkipButton.position;
      _position_3.y = _y_;
      mSkipButton.position = _position_3;
      int _depth_0 = -4;
      Vector3 _position_5 = mSkipButton.position;
      _position_5.z = (float)_depth_0;
      mSkipButton.position = _position_5;
      mSkipButton.client.transform.parent = gameObject.transform;
      mSkipButton.onTouchUpInside += delegate { onSkipButton(); };
      mSkipButton.setAlpha(0f);
    }
    // With mFadeStart the fade sprite starts clear and FadeOut below takes it to opaque; otherwise
    // it starts opaque. mVertexFade picks the sprite's own colour instead of the manager's
    // material colour.
    if (mFadeStart)
    {
      if (!mVertexFade)
      {
        float _a_ = 0f;
        Color _color_ = mFadeScreen.manager.material.color;
        _color_.a = _a_;
        mFadeScreen.manager.material.color = _color_;
      }
      else
      {
        float _a_1 = 0f;
        Color _color_1 = mFadeScreen.color;
        _color_1.a = _a_1;
        mFadeScreen.color = _color_1;
      }
    }
    else if (!mVertexFade)
    {
      float _a_3 = 1f;
      Color _color_3 = mFadeScreen.manager.material.color;
      _color_3.a = _a_3;
      mFadeScreen.manager.material.color = _color_3;
    }
    else
    {
      float _a_5 = 1f;
      Color _color_5 = mFadeScreen.color;
      _color_5.a = _a_5;
      mFadeScreen.color = _color_5;
    }
    // -1 is Unity's never-sleep value, so the device stays awake while the cutscene plays.
    Screen.sleepTimeout = -1;
    mTime = 0f;
    mPlay = false;
    if (mFadeStart)
    {
      FadeOut(0.5f);
    }
    return;
  }

  public virtual void Play()
  {
    // Music is attached as a new AudioSource only when a clip is set; HandleExit's music-sync wait
    // later relies on this source.
    if (mMusic)
    {
      mAudioSource = ((AudioSource)(gameObject.AddComponent(typeof(AudioSource))));
      mAudioSource.clip = mMusic;
      mAudioSource.volume = 1f;
      mAudioSource.pitch = 1f;
      mAudioSource.loop = false;
      mAudioSource.Play();
    }
    // Precondition: mSlideShow must hold at least one slide, because index 0 is read with no
    // check.
    mStartTime = Time.realtimeSinceStartup;
    mTime = 0f;
    mPlay = true;
    mSlideShowIndex = 0;
    mActiveSlide = mSlideShow[mSlideShowIndex];
    mActiveSlide.Start(0f);
    return;
  }

  public virtual void Update()
  {
    // Once a level load is under way, nothing more is done, so HandleExit stops being called.
    if (Application.isLoadingLevel)
    {
      return;
    }
    HandleFade();
    // Slides do not start until HandleFade finishes the start fade and clears mFadeStart.
    if (mFadeStart)
    {
      return;
    }
    if ((mSkipButton != null))
    {
      if ((mSkipTime != 0f) && mPlay)
      {
        mSkipTime -= Time.deltaTime;
        if (mSkipTime < 0f)
        {
          mSkipTime = 0f;
        }
        // Example with mSkipTimeLimit 3: while the countdown is between 3 and 2, alpha = 1 -
        // (mSkipTime - 2), so 2.5 gives 0.5. From 2 down to 1 the alpha is held at 1. Below 1 the
        // alpha equals the remaining time, so the button fades out.
        if (mSkipTime > mSkipTimeLimit - 1.0f)
        {
          float _x_0 = mSkipTime - (mSkipTimeLimit - 1.0f);
          _x_0 = (1.0f - _x_0);
          float _alpha_ = _x_0;
          if ((mSkipButton != null))
          {
            mSkipButton.setAlpha(_alpha_);
          }
        }
        else if (mSkipTime < 1.0f)
        {
          float _alpha_0 = mSkipTime;
          if ((mSkipButton != null))
          {
            mSkipButton.setAlpha(_alpha_0);
          }
        }
        else if ((mSkipButton != null) && mSkipButton.color.a != 1.0f)
        {
          mSkipButton.setAlpha(1.0f);
        }
      }
      else if (!mSkipped)
      {
        if (mSkipButton.color.a != 0)
        {
          mSkipButton.setAlpha(0f);
        }
      }
    }
    // mTime is only zero before the first Play, so this starts playback once; after playback ends
    // mTime stays non-zero and nothing restarts.
    if (mTime == 0f && !mPlay)
    {
      Play();
    }
    if (mPlay)
    {
      // Real time ignores Time.timeScale and pauses, while the deltaTime sum follows them.
      if (mUseRealTime)
      {
        mTime = Time.realtimeSinceStartup - mStartTime;
      }
      else
      {
        mTime += Time.deltaTime;
      }
    }
    // A false return from the active slide's Update means it has ended, so the next slide starts
    // at the current mTime.
    if (mPlay && !mActiveSlide.Update(mTime))
    {
      mSlideShowIndex += 1;
      if (mSlideShowIndex >= mSlideShow.Count)
      {
        // Past the last slide, playback stops only when the last text in the list has reached
        // state 4. Until then the last slide stays active and is polled again each frame.
        if (mSlideTexts.Count != 0)
        {
          if ((mSlideTexts[mSlideTexts.Count - 1].mState == 4))
          {
            mPlay = false;
          }
        }
        else
        {
          mPlay = false;
        }
        if (!mPlay)
        {
          return;
        }
      }
      if (mSlideShowIndex < mSlideShow.Count)
      {
        mActiveSlide = mSlideShow[mSlideShowIndex];
        mActiveSlide.Start(mTime);
      }
    }
    // Texts are updated every frame against the same clock whether or not slides are still
    // playing.
    int _i_ = 0;
    for (; (_i_ < mSlideTexts.Count); _i_ += 1)
    {
      mSlideTexts[_i_].Update(mTime);
    }
    if (!Application.isLoadingLevel)
    {
      if (!mPlay)
      {
        // With music sync on, exit waits until the music source has stopped playing or no source
        // exists.
        if (mMusic && mMusicSync)
        {
          if (mAudioSource && !mAudioSource.isPlaying || !mAudioSource)
          {
            HandleExit();
          }
        }
        else
        {
          HandleExit();
        }
      }
      if (!Application.isLoadingLevel)
      {
        // Input restarts the skip countdown only after it has fully run out, so the button does
        // not flicker while it is already showing.
        if (mSkippable && Common.IsPossibleSelection() && mSkipTime == 0f)
        {
          mSkipTime = mSkipTimeLimit;
        }
        // After a skip, HandleExit is called every frame until a level load begins.
        if (mSkipped)
        {
          HandleExit();
        }
      }
    }
    return;
  }

  /// Handle the fading of the toolkit's sprite.
  public virtual void HandleFade()
  {
    // Example with mFadeTimeLimit 0.5: after 0.25 seconds have accumulated the alpha is 0.5. Lerp
    // clamps, so the alpha ends exactly at 1 (OUT) or 0 (IN). FadeIn(0) and FadeOut(0) set NONE,
    // so a zero limit never reaches the division here.
    if (mFadeMode != FadeMode.NONE)
    {
      mFadeTimeNow += Time.deltaTime;
      float _a_ = 0f;
      if (mFadeMode == FadeMode.OUT)
      {
        _a_ = Mathf.Lerp(0f, 1.0f, mFadeTimeNow / mFadeTimeLimit);
        if (!mVertexFade)
        {
          Color _color_ = mFadeScreen.manager.material.color;
          _color_.a = _a_;
          mFadeScreen.manager.material.color = _color_;
        }
        else
        {
          Color _color_1 = mFadeScreen.color;
          _color_1.a = _a_;
          mFadeScreen.color = _color_1;
        }
        if (_a_ >= 1.0f)
        {
          mFadeMode = FadeMode.NONE;
          // Clearing mFadeStart lets Update go on to start the slides.
          if (mFadeStart)
          {
            mFadeStart = false;
          }
        }
      }
      if (mFadeMode == FadeMode.IN)
      {
        _a_ = Mathf.Lerp(0f, 1.0f, mFadeTimeNow / mFadeTimeLimit);
        _a_ = 1.0f - _a_;
        if (!mVertexFade)
        {
          Color _color_3 = mFadeScreen.manager.material.color;
          _color_3.a = _a_;
          mFadeScreen.manager.material.color = _color_3;
        }
        else
        {
          Color _color_5 = mFadeScreen.color;
          _color_5.a = _a_;
          mFadeScreen.color = _color_5;
        }
        if (_a_ <= 0)
        {
          mFadeMode = FadeMode.NONE;
          // After the fade-in finishes, the sprite is hidden rather than left drawn at zero alpha.
          mFadeScreen.hidden = true;
        }
      }
    }
    return;
  }

  public virtual void HandleExit()
  {
    // The first call activates the loading frame and returns. Later calls wait until it has been
    // the active frame for at least 0.1 seconds before going on.
    if (mShowLoading && Gui_Loading.The)
    {
      if (Gui_Loading.The != Gui_Frame.gActiveFrame)
      {
        Gui_Loading.The.Activate(mExitLevel, string.Empty);
        mLoadingActiveTime = 0f;
        return;
      }
      mLoadingActiveTime += Time.deltaTime;
      if (mLoadingActiveTime < 0.1f)
      {
        return;
      }
    }
    // The level change happens only once UI.instance.isAudioSilent() returns true; until then
    // HandleExit keeps being retried from Update.
    if (UI.instance.isAudioSilent())
    {
      if (mPlay)
      {
        mPlay = false;
      }
      if (mSkipped)
      {
        OnSkip();
      }
      else
      {
        OnOver();
      }
    }
    return;
  }

  public virtual void OnOver()
  {
    if (!mAsyncLoad)
    {
      Application.LoadLevel(mExitLevel);
    }
    else
    {
      // The async load result is not kept, so nothing here waits on or tracks its progress.
      Application.LoadLevelAsync(mExitLevel);
    }
    return;
  }

  /// <summary>
  /// Skipping ends the same way as finishing unless a subclass overrides this.
  /// </summary>
  public virtual void OnSkip()
  {
    OnOver();
    return;
  }

  /// <summary>
  /// FadeIn takes the fade sprite's alpha from 1 to 0 over aTime seconds. A time of zero hides the
  /// sprite at once, with no animation.
  /// </summary>
  public virtual void FadeIn(float aTime)
  {
    if (aTime == 0f)
    {
      mFadeMode = FadeMode.NONE;
      mFadeScreen.hidden = true;
      mFadeTimeLimit = 0f;
      mFadeTimeNow = 0f;
    }
    else
    {
      if (mFadeScreen.hidden)
      {
        mFadeScreen.hidden = false;
      }
      mFadeMode = FadeMode.IN;
      mFadeTimeLimit = aTime;
      mFadeTimeNow = 0f;
    }
    return;
  }

  /// <summary>
  /// FadeOut takes the fade sprite's alpha from 0 to 1 over aTime seconds. A time of zero hides the
  /// sprite and stops any fade.
  /// </summary>
  public virtual void FadeOut(float aTime)
  {
    if (aTime == 0f)
    {
      mFadeMode = FadeMode.NONE;
      mFadeScreen.hidden = true;
      mFadeTimeLimit = 0f;
      mFadeTimeNow = 0f;
    }
    else
    {
      mFadeMode = FadeMode.OUT;
      mFadeScreen.hidden = false;
      mFadeTimeLimit = aTime;
      mFadeTimeNow = 0f;
    }
    return;
  }

  public virtual void onSkipButton()
  {
    if (mAudioSource)
    {
      mAudioSource.Stop();
    }
    if (mButtonToolkit)
    {
      // Turning off touch input on the button toolkit blocks further presses.
      mButtonToolkit.checkTouchInput = false;
    }
    mPlay = false;
    // mPlay false plus mSkipped true sends Update's exit path to HandleExit, which ends in OnSkip.
    mSkipped = true;
    return;
  }
}
/*  A simple text sprite that can be set to start fading in/out at a given time, and for a given duration. */
[System.Serializable]
public class SlideText {
  /// <summary>
  /// States advance in this order: -1 waits for the start time, FadeIn sets 0, Fade moves 0 to 1
  /// and 2 to 3, FadeOut sets 2, and Update sets 4 after the end time.
  /// </summary>
  public   int mState; /** -1 == pre-fadein, 0 == fadein, 1 == showing, 2 == fadeout, 3 == hidden, 4 == finished */
  private  Vector2 mPos;
  private  float mFadeInTime;
  private  float mFadeOutTime;
  private  float mStartTime; /// Overall start time from the beginning of this SlideText occurance.
  private  float mEndTime; /// The end after which the sprite gets hidden.
  private  UISprite mTexture;
  private  float mFadeTimeNow;
  private  SlideShowBase mSlideShow;
  private  TextBase mText;
  private  float mAlpha;
  public   UISprite mBgMain;
  public   SlideText(SlideShowBase aSlideShow, UIText aFont, string aText, float aStartTime, float aEndTime)
  {
    mState = -1;
    mAlpha = 0f;
    mSlideShow = aSlideShow;
    // The text sits higher from the bottom on narrow frames (160 instead of 100 UI units). With
    // the system font the text is scaled to 0.8 and gets a background sprite.
    float _y_ = 100f;
    if (Gui_Frame.IsNarrow())
    {
      _y_ = 160f;
    }
    float _size_ = 1.0f;
    if (Txt.SysFontUse())
    {
      _size_ = 0.8f;
    }
    if (Txt.SysFontUse())
    {
      mBgMain = aSlideShow.mTextToolkit.addSprite("load_fade2.png", 0f, 0f, -3);
    }
    mText = UI.CreateText(aFont, UI.gStoryFontColor, string.Empty, Screen.width / 2f, Screen.height - UI.getH(_y_), _size_, -4);
    mText.setAlignMode(UITextAlignMode.CENTER, UITextVerticalAlignMode.MIDDLE);
    mText.text = aText;
    mText.setAlpha(mAlpha);
    mText.hidden = true;
    if ((mBgMain != null))
    {
      // The background is the text size plus 20 relative units twice on each axis; for example,
      // 200 by 40 gives 240 by 80.
      Vector2 _size_0 = mText.getSize();
      _size_0.x = _size_0.x + UI.getRelative(20f);
      _size_0.y = _size_0.y + UI.getRelative(20f);
      mBgMain.setSize(_size_0.x + UI.getRelative(20f), _size_0.y + UI.getRelative(20f));
      mBgMain.centerize();
      float _x_0 = mText.position.x;
      Vector3 _position_ = mBgMain.position;
      _position_.x = _x_0;
      mBgMain.position = _position_;
      float _y_1 = mText.position.y;
      Vector3 _position_1 = mBgMain.position;
      _position_1.y = _y_1;
      mBgMain.position = _position_1;
      float _g_ = mAlpha;
      Color _c_ = mBgMain.color;
      _c_.a = _g_;
      mBgMain.color = _c_;
      mBgMain.hidden = true;
    }
    mFadeInTime = 0.5f;
    mFadeOutTime = 0.5f;
    mStartTime = aStartTime;
    mEndTime = aEndTime;
    float _sum_ = mEndTime - mStartTime;
    // These checks only log; construction goes on. For example, start 2 and end 3 gives a length
    // of 1, which is not above 0.5 + 0.5 + 0.01, so a warning is logged.
    if (mFadeInTime + mFadeOutTime + 0.01f >= _sum_)
    {
      Debug.Log("SlideText error : SlideText time is too short...");
    }
    // Only texts already in mSlideTexts are checked; the constructor does not add itself. A start
    // earlier than a listed text's end plus 0.01 logs a warning, so texts are expected to be
    // listed in time order.
    int _i_ = 0;
    for (; (_i_ < mSlideShow.mSlideTexts.Count); _i_ += 1)
    {
      SlideText _text_ = mSlideShow.mSlideTexts[_i_];
      float _text_sum_ = _text_.mEndTime - _text_.mStartTime;
      if (aStartTime < _text_.mStartTime + _text_sum_ + 0.01f)
      {
        Debug.Log("SlideText error : bad timing");
      }
    }
    mState = -1;
    return;
  }

  public virtual void Fade()
  {
    if (mState == 0 || mState == 2)
    {
      // Fade progress uses Time.deltaTime, not the clock passed to Update, so fade length does not
      // follow a real-time clock.
      mFadeTimeNow += Time.deltaTime;
      if (mState == 0)
      {
        mAlpha = Mathf.Lerp(0f, 1.0f, mFadeTimeNow / mFadeInTime);
        if (mAlpha >= 1.0f)
        {
          mFadeTimeNow = 0f;
          mAlpha = 1.0f;
          mState = 1;
        }
        if ((mTexture != null))
        {
          float _a_ = mAlpha;
          Color _color_ = mTexture.color;
          _color_.a = _a_;
          mTexture.color = _color_;
        }
        if ((mText != null))
        {
          mText.setAlpha(mAlpha);
        }
        if ((mBgMain != null))
        {
          // The background always runs at half the text's alpha.
          float _g_ = mAlpha / 2f;
          Color _c_ = mBgMain.color;
          _c_.a = _g_;
          mBgMain.color = _c_;
        }
      }
      else if (mState == 2)
      {
        mAlpha = Mathf.Lerp(0f, 1.0f, mFadeTimeNow / mFadeOutTime);
        mAlpha = 1.0f - mAlpha;
        if (mAlpha <= 0)
        {
          mAlpha = 0f;
          if ((mTexture != null))
          {
            float _a_1 = mAlpha;
            Color _color_2 = mTexture.color;
            _color_2.a = _a_1;
            mTexture.color = _color_2;
            mTexture.hidden = true;
          }
          if ((mText != null))
          {
            mText.setAlpha(mAlpha);
            mText.hidden = true;
          }
          if ((mBgMain != null))
          {
            float _g_1 = mAlpha / 2f;
            Color _c_0 = mBgMain.color;
            _c_0.a = _g_1;
            mBgMain.color = _c_0;
            mBgMain.hidden = true;
          }
          mFadeTimeNow = 0f;
          mState = 3;
        }
        else
        {
          if ((mTexture != null))
          {
            float _a_3 = mAlpha;
            Color _color_5 = mTexture.color;
            _color_5.a = _a_3;
            mTexture.color = _color_5;
          }
          if ((mText != null))
          {
            mText.setAlpha(mAlpha);
          }
          if ((mBgMain != null))
          {
            float _g_3 = mAlpha / 2f;
            Color _c_1 = mBgMain.color;
            _c_1.a = _g_3;
            mBgMain.color = _c_1;
          }
        }
      }
    }
    return;
  }

  public virtual void FadeIn()
  {
    if ((mTexture != null))
    {
      mTexture.hidden = false;
    }
    if ((mText != null))
    {
      mText.hidden = false;
    }
    if ((mBgMain != null))
    {
      mBgMain.hidden = false;
    }
    mFadeTimeNow = 0f;
    mState = 0;
    return;
  }

  public virtual void FadeOut()
  {
    mFadeTimeNow = 0f;
    mState = 2;
    return;
  }

  public virtual void Update(float aTime)
  {
    if (aTime < mStartTime)
    {
      return;
    }
    // Branch order matters. Example with start 1 and end 4: the fade in begins on the first frame
    // after time 1 (strictly greater) and lasts 0.5 seconds. The fade out starts once showing and
    // at time 3.5 or later. Once past 4 (usually from state 3), everything is hidden and the state
    // becomes 4.
    if (aTime > mStartTime && mState < 0)
    {
      FadeIn();
    }
    else if (mState == 1 && aTime >= mEndTime - mFadeOutTime)
    {
      FadeOut();
    }
    else if (aTime > mEndTime)
    {
      if ((mTexture != null))
      {
        mTexture.hidden = true;
      }
      if ((mText != null))
      {
        mText.hidden = true;
      }
      if ((mBgMain != null))
      {
        mBgMain.hidden = true;
      }
      mState = 4;
    }
    else
    {
      Fade();
    }
    return;
  }

}
