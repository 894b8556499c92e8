/*
 * Static helpers used across the game: screen-scale factors, countdown and clock formatting, a
 * ground raycast, pause control, hierarchy search and reparenting, one shared sound-effect
 * AudioSource, immediate-mode GUI fading, input reading that switches between mouse, accelerometer
 * and touch, and animation events that trigger sounds. The static fields hold a lazily created
 * audio object and fade texture that later calls reuse. The drawing helpers use GUI calls, so they
 * only work when called from OnGUI.
 */
using System;
using UnityEngine;

public class Common : MonoBehaviour {
	
	public static GameObject gAudioGO;
	/// <summary>
	/// Scale factors against a 640 x 960 reference layout, read once when the class is first
	/// initialised; a 1280 x 1920 screen gives 2 for both.
	/// </summary>
	public static float gMulh = Screen.height / 960.0f;
	public static float gMulw = Screen.width / 640.0f;

	public static Texture2D gFadeTexture;
	public static GUIStyle gLoadintyle;

	public static bool gStartWait = true;

	public static float g3DSMaxFrameTime = (1.0f/30.0f);
	public static int gBannerEdgeOffsetSize = 32;

	//-----------------------------------------------------------------
	public static void Log(String aLog) {
      NativeCodeConnection.Log(aLog);
	}

	/// <summary>
	/// aSavedTime is a DateTime.ToBinary value, and the limit becomes ticks at 600,000,000 per
	/// minute. Saved 10 minutes ago with a 30-minute limit, it returns 20 minutes; the result turns
	/// negative once the limit has passed.
	/// </summary>
	public static TimeSpan GetRemainingTime(long aSavedTime, long aMinutesLimit) {
		DateTime saveDateTime = System.DateTime.FromBinary(aSavedTime);
		
		TimeSpan delta = DateTime.Now.Subtract(saveDateTime);
		TimeSpan minutesLimit = new TimeSpan(aMinutesLimit*1000*1000*10*60);	
			
		return minutesLimit - delta;	
	}	
	
	//-----------------------------------------------------------------
	public static float GetGroundY(Vector3 aPos) {
		RaycastHit hit = new RaycastHit();		
		
		// Casts at most 100 units downward, against the ground layer only; with no hit the input
		// height is returned unchanged.
		bool ret = Physics.Raycast(aPos, Vector3.down, out hit, 100.0f, Layer.GroundMask);
		
		if(ret == false) return aPos.y;			
		
		return hit.point.y;
	}	
	
	//-----------------------------------------------------------------
	public static String getTimeString(float aTime) {
		// 3725.5 s gives 1, 2 and 5, shown as "01:02:05"; fractions are dropped, and hours above
		// 99 print in full.
		int hours = (int)(aTime / 3600);
		int minutes = (int)(aTime % 3600 / 60);
		int seconds = (int)(aTime % 60);
		
		System.String secondsText = seconds.ToString("00");
		System.String minutesText = minutes.ToString("00");
		System.String hoursText = hours.ToString("00");
			
		return hoursText + ":" + minutesText + ":" + secondsText;		
	}
	
	//-----------------------------------------------------------------
	public static void Pause(bool aPause) {
		if(aPause == true) Time.timeScale = 0;
		else Time.timeScale = 1.0f;	
	}
	
	//-----------------------------------------------------------------
	public static GameObject Find(String aName, GameObject aObject) {
		// Depth-first search of aObject's descendants, not aObject itself. Each child's name is
		// checked, then its subtree, before the next sibling; the first match wins and null means
		// no match.
		foreach(Transform child in aObject.transform) {		
	       if(child.name == aName) return child.gameObject;
		   
		   if(aObject.transform.childCount != 0) {
		   	 GameObject foundObj = Find(aName, child.gameObject);
		   	 if(foundObj) return foundObj;
		   }
		} //end foreach
		
		return null;
	}

	//-----------------------------------------------------------------
	public static void PlaySFX(AudioClip aClip, float aVol) {
		if(gAudioGO == null) {
			gAudioGO = new GameObject("audio_gameobject");
			AudioSource s = (AudioSource)gAudioGO.AddComponent(typeof(AudioSource));
			s.rolloffMode = AudioRolloffMode.Linear;
		}
		
		// One source serves every effect, so a new call replaces the clip and cuts off any sound
		// still playing.
		AudioSource source = (AudioSource)gAudioGO.GetComponent("AudioSource");		
		source.priority = 255;
		source.volume = aVol;
		source.clip = aClip;			        	
		source.Play();		
	}
	
	//-----------------------------------------------------------------
	public static void FadeScreen() {
		// Draws a 75% black overlay, then "Loading..." in LoadingGUISkin, scaled about the screen
		// centre by half the reference-layout factors; the label rectangle is twice the screen
		// size and centred on the pivot.
		Vector2 scalingFactor = new Vector2(0.5f * gMulw, 0.5f * gMulh);
		Vector2 pivotPoint = new Vector2(Screen.width/2, Screen.height/2);
	
		DrawFadeScreen(0.75f);
		
		GUISkin save = GUI.skin;
		
		GUIUtility.ScaleAroundPivot(scalingFactor, pivotPoint);
	
		// Draw single label
		GUI.skin = Resources.Load("LoadingGUISkin", typeof(GUISkin)) as GUISkin;
		Rect rect = new Rect(-pivotPoint.x, -pivotPoint.y, Screen.width*2, Screen.height*2);
		Color color = new Color(1,1,1,1);
		GUI.color = color;
		GUI.Label( rect , "Loading..." );
		GUI.skin = save;

		// Restore the matrix so any code that is run after us will get the unscaled one.
		GUI.matrix = Matrix4x4.identity;
	}
	
	//-----------------------------------------------------------------
	public static void DrawFadeScreen(float aAlpha) {
		// A single 1x1 texture is created on first use, recoloured on each call and stretched over
		// the whole screen.
		if(!gFadeTexture) gFadeTexture = new Texture2D(1,1);
		
		gFadeTexture.SetPixel(0,0, new Color(0,0,0, aAlpha));
		gFadeTexture.Apply();	
		 
	    Rect rect = new Rect(0,0, Screen.width, Screen.height);
	    GUI.DrawTexture(rect, gFadeTexture);	        
	}
	
	//-----------------------------------------------------------------
	public static Boolean ItIsAName(String aWord) {
		// True when the first character is unchanged by upper-casing, so digits and punctuation
		// count too; an empty string throws.
		String x = aWord[0].ToString();		
		String c = x.ToUpper();
		return (x==c);
	}
	
	//-----------------------------------------------------------------
	public static Boolean IsEditor() {		
		return false;
	}
	
	//-----------------------------------------------------------------
	public static float GetAccX() {
		// IsEditor returns false, so the mouse branch is not taken; on Android the device axes are
		// swapped and x is negated.
		if(IsEditor()) return (Input.mousePosition.x - (Screen.width/2)) / (Screen.width/2);
		return (Application.platform != RuntimePlatform.Android) ? Input.acceleration.x : -Input.acceleration.y;
	}
	
	//-----------------------------------------------------------------
	public static float GetAccY() {
		if(IsEditor()) return (Input.mousePosition.y - (Screen.height/2)) / (Screen.height/2);
		return (Application.platform != RuntimePlatform.Android) ? Input.acceleration.y : Input.acceleration.x;
	}

	//-----------------------------------------------------------------
	public static Boolean IsPaused() {
		return Time.timeScale == 0;
	} 
	
	//-----------------------------------------------------------------
	public static void PauseAnim(bool aPause, GameObject aObject) {
		// Sets every clip state's speed to 0 or 1, so resuming gives normal speed rather than any
		// earlier custom speed.
		if(!aObject || aObject.animation == null) return;
		float speed = 1;
		if(aPause) speed = 0;
   		foreach (AnimationState state in aObject.animation) {
			state.speed = speed;	
		}	
	}


	//-----------------------------------------------------------------
	public static void soundTrigger(GameObject aMovie, String aAnimName, int aFrameNum, String aSoundFilename) {
		soundTrigger(aMovie, aAnimName, aFrameNum, aSoundFilename, "playSound");    
	}
	//--------------------------------
	public static void soundEffectTrigger(GameObject aMovie, String aAnimName, int aFrameNum, String aSoundFilename) {
		soundTrigger(aMovie, aAnimName, aFrameNum, aSoundFilename, "playEffect");    
	}
	//--------------------------------
	public static void soundTrigger(GameObject aMovie, int aFrameNum, String aSoundFilename) {
		soundTrigger(aMovie, String.Empty, aFrameNum, aSoundFilename, "playSound");
	}
	//--------------------------------
   public static void soundEffectTrigger(GameObject aMovie, int aFrameNum, String aSoundFilename) {
		soundTrigger(aMovie, String.Empty, aFrameNum, aSoundFilename, "playEffect");
	}
	//--------------------------------
   public static void soundTrigger(GameObject aMovie, int aFrameNum, System.Object aSoundFilename, String aPlayerFuncName) {
		soundTrigger(aMovie, String.Empty, aFrameNum, aSoundFilename, aPlayerFuncName);
   }
   //--------------------------------
   public static void soundTrigger(GameObject aMovie, String aClipName, int aFrameNum, System.Object aSoundFilename, String aPlayerFuncName) {
        AnimationEvent evt = new AnimationEvent();
        evt.functionName = aPlayerFuncName;
        // At 30 frames per second, frame 45 fires at 1.5 s.
        evt.time = aFrameNum * g3DSMaxFrameTime;

		System.Object file = aSoundFilename;
		
        
        System.Object audiFile = Resources.Load((String)file);
        // A missing resource is only logged; the event is still added with a null object.
        if (audiFile == null) Debug.Log("audiofile not found" + file);
        
        evt.objectReferenceParameter = (UnityEngine.Object)audiFile;
        // An empty clip name attaches the event to the default clip, otherwise to the named
        // state's clip.
        if (aClipName == String.Empty) aMovie.animation.clip.AddEvent(evt);
        else aMovie.animation[aClipName].clip.AddEvent(evt);
        
        // The justPlaySfx component is added only when the object lacks one, so repeated triggers
        // share it.
        if (aMovie.GetComponent("justPlaySfx")) return;
        aMovie.AddComponent("justPlaySfx");
	}
	
	//------------------------------------
	public static void SetLayerRecursively(GameObject aObj, int aLayer) {
		aObj.layer = aLayer;
			
		foreach (Transform child in aObj.transform)
			SetLayerRecursively(child.gameObject, aLayer);
	}

	public static Boolean IsPossibleSelection() {
		return ((Input.touchCount != 0) ? true : false);
	}
	

	public static int GetTouchCount() {
		return Input.touchCount;
	}

	public static Vector2 GetTouchPos(int aIndex) {
		// Outside the editor, an index past the current touch count yields zero instead of
		// throwing.
		return ((!IsEditor()) ? ((Input.touchCount <= aIndex) ? (Vector2)Vector3.zero : Input.GetTouch(aIndex).position) : (Vector2)Input.mousePosition);
	}
	
	public static Vector2 GetInputDelta(int aIndex) { // az aIndex sorszámú ujjal hány pixelt mozgatunk
		if(IsEditor()) {
			Vector2 temp = Vector2.zero;
			if(aIndex == 0) {
				if(Input.GetMouseButton(0)) {
					temp.x = Input.GetAxis("Mouse X");
					temp.y = Input.GetAxis("Mouse Y");
				}
			}
			// Only index 0 reads the mouse, and only while the left button is held, with axis
			// values scaled by 20.
			return temp * 20;
		} else {
			Vector2 temp2 = Vector2.zero;
			if(Input.touchCount > aIndex) temp2 = Input.GetTouch(aIndex).deltaPosition;
			return temp2;
		}
	}
	
	//---------------------------------
	public static void TileTexture(Texture texture, Rect tile, Rect areaToFill)    { 
		float startingX = 0; 
		float startingY = 0; 
		 
		// Steps by tile size from the area's corner while each start point lies inside, so the
		// last row and column can spill past the area; tile width and height must be positive for
		// the loops to end.
		for (startingY = areaToFill.y; startingY < (areaToFill.y + areaToFill.height); startingY+=tile.height) { 
			for (startingX = areaToFill.x; startingX < (areaToFill.x + areaToFill.width); startingX+=tile.width) {
	   			tile.x = startingX; 
				tile.y = startingY; 
				GUI.DrawTexture(tile, texture); 
			} 
		} 
	}	
 
    //---------------------------------
    public static void ObjectAttach(GameObject aNodeOwner, GameObject aObject, Vector3 aOffset, float aScale) { 
        if(aNodeOwner) {            	
            Transform aNode = aNodeOwner.transform;                   
            // Parents, then sets local position to aOffset, rotation to identity and scale to
            // aScale; a null owner does nothing.
            aObject.transform.parent = aNode.transform;
            aObject.transform.localPosition = aOffset;
            aObject.transform.localRotation = Quaternion.identity;
            aObject.transform.localScale = new Vector3(aScale, aScale, aScale);
            aObject.transform.Rotate(0,0,0);
        }        
	}
    
    //---------------------------------
    public static void ObjectAttach(String aNodeName, GameObject aNodeOwner, GameObject aObject, Vector3 aOffset, float aScale) { 
        GameObject nodeObj = Find(aNodeName, aNodeOwner);
        if(nodeObj) {
            Transform aNode = nodeObj.transform;            
            aObject.transform.parent = aNode.transform;
            aObject.transform.localPosition = aOffset;
            aObject.transform.localRotation = Quaternion.identity;
            aObject.transform.localScale = new Vector3(aScale, aScale, aScale);
            aObject.transform.Rotate(0,0,0);
        }
        else Debug.Log("nincs meg : "+aNodeName);
	}
   
    //---------------------------------
    public static void ObjectAttach(GameObject aOwner, GameObject aObject, float aScale) {		
		aObject.transform.parent = aOwner.transform;
        aObject.transform.localPosition = Vector3.zero;
        aObject.transform.localRotation = Quaternion.identity;
        aObject.transform.localScale = new Vector3(aScale, aScale, aScale);
   		aObject.transform.Rotate(0,0,0);       
	}
    
    //---------------------------------
    public static void ObjectAttach(GameObject aOwner, GameObject aObject) {
		Common.ObjectAttach(aOwner, aObject, 1);
	}
	
	public static void ObjectAttach(GameObject aOwner, GameObject aObject, bool aNoScale) {
		Vector3 apro = aObject.transform.localScale;
		aObject.transform.parent = aOwner.transform;
		aObject.transform.localScale = apro;
	}

    //---------------------------------    
    public static void ObjectAttach(String aNodeName, GameObject aNodeOwner, GameObject aObject, float aScale) {        
		Common.ObjectAttach(aNodeName, aNodeOwner, aObject, Vector3.zero, aScale);
    }
	

	
	/// <summary>
	/// Moves aNumber toward aTo by aSpeed per second without overshooting, e.g. 0 toward 10 at
	/// speed 5 with a 0.1 s frame gives 0.5.
	/// </summary>
	public static float Approach(float aNumber, float aTo, float aSpeed) {
		if(aNumber == aTo) return aNumber;
		float res = aNumber;
		if(aNumber < aTo) {
			res += aSpeed * Time.deltaTime;
			if(res > aTo) res = aTo;
		}
		if(aNumber > aTo) {					
			res -= aSpeed * Time.deltaTime;
			if(res < aTo) res = aTo;
		}
			
		return res;
	}

}
