/*
 * Shows, hides, positions and destroys on-screen hint labels, one per Gui_HintText in mHints,
 * according to each hint's type and the current game state. Awake publishes the instance through
 * the static The and builds a shared text object. Start places the GUI-anchored hints once,
 * relative to GuiHandler widgets. Update then checks every hint each frame and moves
 * world-anchored ones through HandlePos, using screen positions whose y runs from 0 down to
 * -Screen.height. Once Smashball.gGateExit is set, Update hides all hints, deactivates the toolkit
 * and disables itself.
 */
using UnityEngine;

using System.Collections.Generic;
[System.Serializable]
public class HintManager : MonoBehaviour {

public List<Gui_HintText> mHints;

[System.NonSerialized]
public static HintManager The;

public UIToolkit mToolkit;

/// <summary>
/// Set in Start to the SPINFAIL hint; it stays null if the list has none, and the last one wins if
/// there are several.
/// </summary>
public Gui_HintText gSpinFailHint;
public UIText mHintFont;
public void Awake()
{
	The=this;
	mHintFont=new UIText(mToolkit,"story_font","story_font.png");
}
public void Start()
{


	// The anchor starts at (0,0), so any type not matched below is placed at the origin. For
	// left-handed play, the hint sits left of its widget by half its width plus a margin,
	// otherwise to the right.
	for(int i=0; i<mHints.Count; i++)
	{
		Vector2 a=new Vector2();
		Gui_HintText h=mHints[i];
		
		if(h.mType==HintType.GUISKILLS)
		{
			if(Menu_Options.gLeftHanded)
				a.x=GuiHandler.The.mSkillGui.position.x-h.mX/2- UI.getRelative(20);
			else
				a.x=GuiHandler.The.mSkillGui.position.x+h.mX/2+ UI.getRelative(20);
			a.y=GuiHandler.The.mSkillGui.position.y-h.mY + UI.getRelative(10);
		}

		if(h.mType==HintType.SMASHALL)
		{
			a.x = Screen.width/2;
			a.y = -Screen.height/4; 
	           
		}
		if(h.mType==HintType.SPEEDHEAL)
		{
			a.x = Screen.width/2;
			a.y = -Screen.height/3; 
			// Starts hidden; Update shows it only while the nearest checkpoint has its healing
			// effect.
			h.Hide();
		}
		if(h.mType==HintType.SPINFAIL)
		{
			// Starts hidden, and Update only repositions this type; it never shows it.
			gSpinFailHint=h;
			h.Hide();
		}
		if(h.mType==HintType.GUIPAUSE)
		{
			a.x=GuiHandler.The.mPauseGui.position.x-h.mX/2- UI.getRelative(10);
			a.y=GuiHandler.The.mPauseGui.position.y-h.mY + UI.getRelative(10);
		}
		if(h.mType==HintType.TAPTOBUY)
		{
			a.x=GuiHandler.The.mRuneButton.position.x;
			a.y=GuiHandler.The.mRuneButton.position.y-h.mY + UI.getRelative(10);
		}
		if(h.mType==HintType.PRESS_SPIN)
		{
			if(Menu_Options.gLeftHanded)
				a.x=GuiHandler.The.mSpinBanners[0].position.x-h.mX/2- UI.getRelative(30);
			else
				a.x=GuiHandler.The.mSpinBanners[0].position.x+h.mX/2+ UI.getRelative(30);
			a.y=GuiHandler.The.mSpinBanners[0].position.y-h.mY + UI.getRelative(10);
		}
		if(h.mType==HintType.PRESS_AGAIN)
		{
			if(Menu_Options.gLeftHanded)
				a.x=GuiHandler.The.mSpinBanners[0].position.x-h.mX/2- UI.getRelative(30);
			else
				a.x=GuiHandler.The.mSpinBanners[0].position.x+h.mX/2+ UI.getRelative(30);
			a.y=GuiHandler.The.mSpinBanners[0].position.y-h.mY + UI.getRelative(10);
		}

		h.SetPos((int)a.x,(int)a.y,true);
	}



}
public void Update()
{
	int i=0;
	Gui_HintText h=null;
	
	// The active check on the toolkit makes this shutdown run only once.
	if(Smashball.gGateExit && mToolkit.gameObject.active)
	{
		mToolkit.gameObject.SetActiveRecursively(false);
		this.enabled=false;
		
		for(i=0; i<this.mHints.Count; i++)
		{
			h=mHints[i];
			h.Hide();
		}
		return;
	}
	
	for(i=0; i<this.mHints.Count; i++)
	{
		h=mHints[i];
		
		// Destroy removes the component but leaves its list entry, and Unity's null check makes
		// destroyed entries fail here so they are skipped.
		if(h)
			if(h.mType==HintType.GUISKILLS)
			{
				if(Gui_Frame.gActiveFrame==Gui_Skills.The)
					Destroy(h);

				
			}
			else
				if(h.mType==HintType.GUIPAUSE)
			{
					if(!Gui_PauseMenu.gFirstTimeInfo && Gui_Frame.gActiveFrame==Gui_PauseMenu.The)
						Destroy(h);
	
					
			}
			else
				if(h.mType==HintType.ENTER )
			{
				if(Game.The && Game.The.mGate)
				{
					DimGate d=(DimGate)Game.The.mGate.GetComponent(typeof(DimGate));

					// Shown only when the gate is open and all its runes are carved.
					if(d.mOpen&&(d.mRunesCarved==d.mRunesNum))
					{
						if(h.IsRendererVisible())
						{
							h.Show();
							HandlePos(h);
						}
						else
							h.Hide();
					}
					else
						h.Hide();
							
					
				}
			}
			else
				if(h.mType==HintType.GATE_RUNE_ALL || h.mType==HintType.TAPTOBUY)
			{
					if(h.IsRendererVisible())
					{
						h.Show();
	
						if(h.mType==(HintType.GATE_RUNE_ALL))
							HandlePos(h);
					}
					else
						h.Hide();

					
				// Checked only on frames where gOptimizer is a multiple of 15, e.g. 30 but not 31,
				// and only once five runes are collected.
				if(Game.The &&Game.The.mGate && Game.gOptimizer%15==0 && Game.The &&  Game.The.GetCollectedRunesNum()==5)
					Destroy(h);
			}
			else
				if(h.mType==HintType.CHECKPOINT)
			{
				if(h.IsRendererVisible())
				{
					h.Show();
					HandlePos(h);
				}
				else
					h.Hide();


				
				CheckPoint c=(CheckPoint)(h.gameObject.GetComponent(typeof(CheckPoint)));
				
		
						
					if(c && c.IsEffect())
					{
						Destroy(h);
						continue;
					}
		
			}
			else
				if(h.mType==HintType.TOUCH)
					{

						PriceTag p=(PriceTag)(h.gameObject.GetComponent(typeof(PriceTag)));

						if(p && p.IsVisible())
							h.Show();
						else
							h.Hide();

				// Repositioned every frame; HandlePos itself does nothing for hidden hints.
				HandlePos(h);

				}
				else
				if(h.mType==HintType.GAMESTART)
					{
				HandlePos(h);

				if(Smashball.The && Smashball.The.mPickedUp)
				{
					Destroy(h);
				}

				}
			else
					if(h.mType==HintType.SMASHALL)
					{
						//Skipping Smash all Gate Hint.
						continue;
				}
				else
						if(h.mType==HintType.SPEEDHEAL)
							{
									if(CheckPoint.gNearCheckPoint)							
										if(CheckPoint.gNearCheckPoint.mHealingEffect)
											h.Show();
										else						
											h.Hide();

									else
										h.Hide();
		
							}
							else
								if(h.mType==HintType.THROW)
								{
									HandlePos(h);

								}
								else
									if(h.mType==HintType.COLLECT)
								{
									RuneArea r=(RuneArea)h.gameObject.GetComponent(typeof(RuneArea));
									if(r && h.gameObject.active && r.IsRuneDropped() )
									{
										h.Show();
									}
									else
									h.Hide();

									HandlePos(h);
								}
								
								else
									if(h.mType==HintType.PRESS_AGAIN)
									{

													// Shown at gear 1 or more with roll type 1 and spin
													// state 0; reaching gear 2 destroys it.
													if(Smashball.The.mGear>=1 &&Smashball.The.mRollType==1&& Smashball.The.GetSpinState()==0)
													{
																		h.Show();
																		if(Smashball.The.mGear==2)
																			Destroy(h);
													}
													else
														h.Hide();



									}
								else
									if(h.mType==HintType.PRESS_SPIN)
									{	
										// After Destroy, the show/hide below still runs on the
										// destroyed component for this frame.
										if(Smashball.The.mGear==1 &&Smashball.The.mRollType==1 )
										{
											Destroy(h);
											
										}
										if(	Smashball.The.mGear!=0 || Smashball.The.GetSpinState()!=0 )
											h.Hide();		
										else
											h.Show();
									}
									else
										if(h.mType==HintType.FOLLOW)
									{
										if(Indicator.gRune && Indicator.gRune.mPic!=null)
										{
											Vector3 v=new Vector3();
											v.x=Indicator.gRune.mPic.position.x;
											v.y=Indicator.gRune.mPic.position.y;
											// Points toward the rune indicator's picture from 70
											// pixels lower. Only positions below relative -100 are
											// considered.
											v.y=v.y-70;

											float margin = 80;
											if(v.y<=UI.getRelative(-100))
											{

												v.x = Mathf.Clamp(v.x,margin,Screen.width-margin);
												v.y = Mathf.Clamp(v.y,-Screen.height+margin,-margin);


												// Shown only when clamping leaves the point on the
												// 80-pixel margin box. For example, with a width of
												// 800, x=900 clamps to 720 and shows, while x=400
												// stays inside and hides.
												if(v.x == margin ||v.x==Screen.width-margin || v.y == -Screen.height + margin ||v.y == -margin)
												{ 

													h.Show();

													// A hidden indicator picture overrides the Show
													// above.
													if(Indicator.gRune.mPic.hidden)
														h.Hide();

													h.SetPos((int)v.x,(int)v.y,false);

												}
												else
													h.Hide();
												
											}
											else
												h.Hide();
										}
										else
											h.Hide();
									}
									else 
										if(h.mType==HintType.SPINFAIL)
											{
												HandlePos(h);
											}
										else
					if(h.IsRendererVisible())
					{
						h.Show();
						HandlePos(h);
					}
					else
						h.Hide();
				
				
	}	

}
public void HandlePos(Gui_HintText aHint)
{
	if(aHint.IsVisible())
	{
		// Projects the hint object's world position to screen space through the camera helper.
		Vector3 a= CameraMove.WorldToScreenPoint(aHint.gameObject.transform.position);
		
		// Moves y into the negative-down range: with a height of 600, a screen y of 450 becomes
		// -150.
		a.y-=Screen.height;

		// mYOffset is applied in units scaled by UI.getH(15).
		a.y = a.y + aHint.mYOffset* UI.getH(15);

		
		aHint.SetPos((int)a.x,(int)a.y,false);
		
	}
	return;
	
}

}
