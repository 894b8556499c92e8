/*
 * Shows a loading frame with a single hint line. Activate runs Setup, which picks the hint: a
 * one-off hint for certain level-select entries that have no saved exit time, and otherwise one
 * from a general pool, chosen at random or by the caller's index. Setup creates the hint text
 * first, then SetupFrameForText sizes the frame around that text's measured size. Finally the text
 * is centred horizontally and placed from the frame's background rect. The static The points at
 * the live instance from Awake until OnDestroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Gui_Loading : Gui_Frame
{
	[NonSerialized] public static Gui_Loading The;
	/// <summary>
	/// Hint text object; a new one is created on every Setup call.
	/// </summary>
	public TextBase mLoading;

	public override void Awake()
	{
		The = this;
	}

	/// <summary>
	/// aIndex below zero picks a random hint; otherwise it selects one deterministically, wrapped
	/// by modulo.
	/// </summary>
	public virtual void Setup(string aSceneName, string aHeadLine, int aIndex)
	{
		List<string> _texts = new List<string>();
		List<int> _weights = new List<int>();

		int _levelIndex = Menu_LevelSelect.GetLevelIndex(aSceneName);

		// A negative index means the scene is not a level-select entry, so only the general pool
		// applies.
		if (_levelIndex >= 0)
		{
			string _time = Prefs.GetString(aSceneName + "_exit_time", string.Empty);

			// An empty saved exit time marks a level never left before; level indexes with no case
			// here add nothing and fall through to the general pool.
			if (_time == string.Empty)
			{
				//	New button level, not entered yet: display a text.
				// Please ensure that all entries of the level select have a case in this switch, otherwise that
				// level wont have hint messages when you load it the first time.  If you want it to have one, add
				// a case and display the text you need there.  If you want it to not have a hint, you dont need
				// to do anything.
				switch (_levelIndex)
				{
					case 0:
						_texts.Add(Txt.Get(TextID.LOAD_HINT_1));
						_weights.Add(1);
						break;
					
					case 1:
						_texts.Add(Txt.Get(TextID.LOAD_HINT_2));
						_weights.Add(1);
						break;
					
					case 4:
						_texts.Add(Txt.Get(TextID.LOAD_HINT_3));
						_weights.Add(1);
						break;
					
					case 5:
						_texts.Add(Txt.Get(TextID.LOAD_HINT_4));
						_weights.Add(1);
						break;
					
					case 7:
						_texts.Add(Txt.Get(TextID.LOAD_HINT_5));
						_weights.Add(1);
						break;
					
					case 10:
						_texts.Add(Txt.Get(TextID.LOAD_HINT_6));
						_weights.Add(1);
						break;
					
					case 16:
						_texts.Add(Txt.Get(TextID.LOAD_HINT_7));
						_weights.Add(1);
						break;
					
					case 22:
						_texts.Add(Txt.Get(TextID.LOAD_HINT_8));
						_weights.Add(1);
						break;
				}
			}
		}

		// The general pool is used whenever no level-specific hint was added, so the lists are
		// never empty below.
		if (_texts.Count == 0)
		{
			_texts.Add(Txt.Get(TextID.LOAD_HINT_9));
			_weights.Add(1);

			_texts.Add(Txt.Get(TextID.LOAD_HINT_10));
			_weights.Add(1);

			_texts.Add(Txt.Get(TextID.LOAD_HINT_11));
			_weights.Add(1);

			_texts.Add(Txt.Get(TextID.LOAD_HINT_12));
			_weights.Add(1);

			_texts.Add(Txt.Get(TextID.LOAD_HINT_13));
			_weights.Add(1);

			_texts.Add(Txt.Get(TextID.LOAD_HINT_14));
			_weights.Add(1);

			_texts.Add(Txt.Get(TextID.LOAD_HINT_15));
			_weights.Add(1);

			_texts.Add(Txt.Get(TextID.LOAD_HINT_16));
			_weights.Add(1);

			_texts.Add(Txt.Get(TextID.LOAD_HINT_17));
			_weights.Add(1);

			_texts.Add(Txt.Get(TextID.LOAD_HINT_18));
			_weights.Add(1);

			_texts.Add(Txt.Get(TextID.LOAD_HINT_19));
			_weights.Add(1);

			_texts.Add(Txt.Get(TextID.LOAD_HINT_20));
			_weights.Add(1);

			_texts.Add(Txt.Get(TextID.LOAD_HINT_21));
			_weights.Add(1);

			_texts.Add(Txt.Get(TextID.LOAD_HINT_22));
			_weights.Add(1);

			_texts.Add(Txt.Get(TextID.LOAD_HINT_23));
			_weights.Add(1);

			_texts.Add(Txt.Get(TextID.LOAD_HINT_24));
			_weights.Add(1);

			_texts.Add(Txt.Get(TextID.LOAD_HINT_25));
			_weights.Add(1);

			_texts.Add(Txt.Get(TextID.LOAD_HINT_26));
			_weights.Add(1);

			_texts.Add(Txt.Get(TextID.LOAD_HINT_27));
			_weights.Add(1);

			_texts.Add(Txt.Get(TextID.LOAD_HINT_28));
			_weights.Add(1);

			_texts.Add(Txt.Get(TextID.LOAD_HINT_29));
			_weights.Add(1);

			_texts.Add(Txt.Get(TextID.LOAD_HINT_30));
			_weights.Add(1);

			_texts.Add(Txt.Get(TextID.LOAD_HINT_31));
			_weights.Add(1);

			_texts.Add(Txt.Get(TextID.LOAD_HINT_32));
			_weights.Add(1);

			_texts.Add(Txt.Get(TextID.LOAD_HINT_33));
			_weights.Add(1);

			_texts.Add(Txt.Get(TextID.LOAD_HINT_34));
			_weights.Add(1);

			_texts.Add(Txt.Get(TextID.LOAD_HINT_35));
			_weights.Add(1);

			_texts.Add(Txt.Get(TextID.LOAD_HINT_36));
			_weights.Add(1);

			_texts.Add(Txt.Get(TextID.LOAD_HINT_37));
			_weights.Add(1);

			_texts.Add(Txt.Get(TextID.LOAD_HINT_38));
			_weights.Add(1);
		}

		//	Weighed random pool.
		int _textii = 0;
		int _weighti = 0;
		List<int> _indexes = new List<int>();

		// Each text index is repeated as many times as its weight. With every weight 1, _indexes
		// is simply 0..n-1, giving uniform odds.
		for (_textii = 0; _textii < _weights.Count; _textii++)
		{
			for (_weighti = 0; _weighti < _weights[_textii]; _weighti++)
			{
				_indexes.Add(_textii);
			}
		}

		// The integer Range excludes its upper bound, so _index is always a valid position in
		// _indexes.
		int _index = UnityEngine.Random.Range(0, _indexes.Count);

		int _textIndex = (-1);

		if (aIndex < 0)
		{
			_textIndex = _indexes[_index];
		}
		else
		{
			// The index wraps into the pool. For the 30-entry general pool, aIndex 35 gives 5, the
			// sixth entry (LOAD_HINT_14); with a single level hint every aIndex gives 0.
			_textIndex = aIndex % _indexes.Count;
		}

		float _loadingScale = (0.900000f);
		int _loadingOffset = 20;

		//	Font.
		SetFonts();

		//	Hint text.
		mLoading = UI.CreateText(mFont, UI.gFontColor, string.Empty, 0, 0, _loadingScale, mMainZ - 1);
		mLoading.setAlignMode(UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
		mLoading.clear();
		// The text must be set before SetupFrameForText, which measures mLoading to size the
		// frame.
		mLoading.text = _texts[_textIndex];

		if (mLoading.text == string.Empty)
		{
			mLoading.text = Txt.Get(TextID.LOADING_AND_DOTS);
		}

		//	Loading frame.
		if (!string.IsNullOrEmpty(aHeadLine) && aHeadLine != string.Empty && UI.gLanguage == Language.ENG)
		{
			SetupFrameForText(Txt.Get(TextID.LOADING) + " " + aHeadLine + "...", _texts[_textIndex], _loadingScale);
		}
		else
		{
			SetupFrameForText(Txt.Get(TextID.LOADING_AND_DOTS), _texts[_textIndex], _loadingScale);
		}

		//	Loading text.
		int _loadingX = (int)(0.500000f * Screen.width);
		Vector3 _scratch = mLoading.position;
		_scratch.x = _loadingX;
		mLoading.position = _scratch;

		// Negated vertical centre of mBgRect plus a 20-unit offset, read after the frame was set
		// up.
		float _loadingY = ((-1f) * (mBgRect.y + 0.5f * mBgRect.height + (float)_loadingOffset));
		_scratch = mLoading.position;
		_scratch.y = _loadingY;
		mLoading.position = _scratch;
	}

	public virtual void SetupFrameForText(string aText, string aInFrameText, float aFontScale)
	{
		//	Font.
		SetFonts();

		//	Frame.
		if (mFont != null)
		{
			// The frame width follows the hint text's width: text width in frame pieces plus 4,
			// never below 9 columns.
			Vector2 _size = mLoading.getSize();

			int _cols = (int)((_size.x / Gui_Frame.GetFramePieceSize()) + 4);

			if (_cols < 9)
			{
				_cols = 9;
			}

			int _rows = 4;

			// A hint containing a line break gets a fifth row.
			if (aInFrameText.Contains("\n"))
			{
				_rows++;
			}

			SetupFrame(_cols, _rows, aText, _cols, _cols);
		}
	}

	public virtual void Activate(string aSceneName, string aHeadLine = "")
	{
		Activate(aSceneName, aHeadLine, (-1));
	}

	/// <summary>
	/// Setup runs before the base activation so the frame and text already exist when it is shown.
	/// </summary>
	public virtual void Activate(string aSceneName, string aHeadLine, int aIndex)
	{
		Setup(aSceneName, aHeadLine, aIndex);
		base.Activate();
		mLoading.hidden = false;
	}

	public override void Deactivate()
	{
		// The text is hidden before the base frame is deactivated.
		mLoading.hidden = true;
		base.Deactivate();
	}

	public override void OnDestroy()
	{
		The = null;
	}

	public override void Erase()
	{
		base.Erase();
		mLoading.clear();
		// Removes the text's client object, since base.Erase is not shown to handle it.
		UnityEngine.Object.Destroy(mLoading.client);
	}
}
