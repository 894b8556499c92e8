/*
 * Plays sound effects, ambient background sounds and looping tracks through Unity AudioSources,
 * mostly via static helpers. Awake loads a shared set of clips into static fields once, guarded by
 * gAudioLoaded. Start then fills the ambient pool for Game.mLevelType, starts that level's loop,
 * creates the reusable default source and publishes the instance in The. Update adds frame time to
 * a static timer and, past a random 7 to 17 second limit, plays a random pool clip if the ambient
 * source is idle, then fires any sound queued by PlayAfter. One-shot helpers reuse the default
 * source when idle and otherwise spawn a temporary object.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Audio : MonoBehaviour
{
    /// <summary>
    /// Set at the end of Start; the static play helpers check it before touching the ambient timer,
    /// so calls made before any instance has started leave the timer alone.
    /// </summary>
    public static Audio The = null;
    /// <summary>
    /// Seconds counted toward the next random ambient sound; it is static, so Start zeroes it for
    /// each new instance.
    /// </summary>
    public static float mAmbientTime = 0;
    /// <summary>
    /// When true, play helpers that start a clip reset mAmbientTime, pushing the next random
    /// ambient back a full interval; Start sets it false for each level.
    /// </summary>
    public static bool mAmbientWhenSilent = false;

    /// <summary>
    /// Start sets this true only when the level's pool has clips, which keeps Update from drawing
    /// from an empty list; StopAmbient clears it.
    /// </summary>
    public bool mAmbientEnabled = false;

    /// <summary>
    /// All ambient clips loaded for the current level type; it stays empty for level types Start
    /// does not handle.
    /// </summary>
    public List<AudioClip> mAmbientContainer = new List<AudioClip>();
    /// <summary>
    /// Working list Update draws a random ambient from; RefreshAmbients copies the container into
    /// it only while it is empty.
    /// </summary>
    public List<AudioClip> mAmbients = new List<AudioClip>();
    /// <summary>
    /// Holds gGear1 to gGear5 in order, so PlayGearMusic maps gear n to index n-1.
    /// </summary>
    public List<AudioClip> mGearMusic = new List<AudioClip>();

    /// <summary>
    /// Seconds mAmbientTime must exceed before the next ambient; SetAmbientTimeLimit picks it
    /// between 7 and 17.
    /// </summary>
    public float mAmbientTimeLimit = 0;

    /// <summary>
    /// Added to this object in Start and used by Update for the random one-shot ambients.
    /// </summary>
    public AudioSource mAmbientSource = null;
    /// <summary>
    /// Source on a separate "ambient" object that loops the level's mLoopAmbient clip.
    /// </summary>
    public AudioSource mAmbientLoopSource = null;

    public AudioClip mLoopAmbient = null;

    /// <summary>
    /// Shared source on the "d_snd" object; one-shot helpers take it when idle instead of creating
    /// a temporary object, and it stays null until an instance's Start runs.
    /// </summary>
    public static AudioSource mDefaultSource = null;

    /// <summary>
    /// Static, so the clip loads in Awake happen once and later instances reuse the same clips.
    /// </summary>
    public static bool gAudioLoaded = false; 

    /// <summary>
    /// Shared clips filled by Awake; each stays null if its resource is missing, and
    /// PlayVolumePitch(AudioClip, ...) then returns null without playing.
    /// </summary>
    public static AudioClip gBoxHit0 = null;
    public static AudioClip gBoxHit1 = null;
    public static AudioClip gExplosion0 = null;
    public static AudioClip gExplosion1 = null;
    public static AudioClip gGolemBlow = null;
    public static AudioClip gHurt = null;
    public static AudioClip gWoodenBox = null;
    public static AudioClip gStoneBlow = null;    
    public static AudioClip gNewExplode = null;



    public static AudioClip gStoneBlow0 = null;
    public static AudioClip gStoneBlow1 = null;
    public static AudioClip gStoneBlow2 = null;

    public static AudioClip gGear1 = null;
    public static AudioClip gGear2 = null;
    public static AudioClip gGear3 = null;
    public static AudioClip gGear4 = null;
    public static AudioClip gGear5 = null;
    
    public static AudioClip gRuneGot = null;
    public static AudioClip gRuneShow = null;

    public static AudioClip gPottery = null;
    public static AudioClip gWallSlam = null;

    public static AudioClip gEnemyBorn = null;



    /// <summary>
    /// Countdown in seconds for the sound queued by PlayAfter; zero means nothing is pending.
    /// </summary>
    public float mTimer = 0;
    public string mTimedSoundName = "";


    /// <summary>
    /// Each load looks the name up in a Resources folder; a failed load yields null through the as
    /// cast rather than an exception.
    /// </summary>
    public void Awake()
    {
        if (!Audio.gAudioLoaded)
        {
            Audio.gBoxHit0 = Resources.Load("boxhit_0", typeof(AudioClip)) as AudioClip;
            Audio.gBoxHit1 = Resources.Load("boxhit_1", typeof(AudioClip)) as AudioClip;
            Audio.gExplosion0 = Resources.Load("explosion0", typeof(AudioClip)) as AudioClip;
            Audio.gExplosion1 = Resources.Load("explosion1", typeof(AudioClip)) as AudioClip;
            Audio.gGolemBlow = Resources.Load("blow_golemdie0", typeof(AudioClip)) as AudioClip;
            Audio.gHurt = Resources.Load("hurt", typeof(AudioClip)) as AudioClip;

            Audio.gWoodenBox = Resources.Load("woodenbox", typeof(AudioClip)) as AudioClip;
            Audio.gStoneBlow = Resources.Load("stoneblow", typeof(AudioClip)) as AudioClip;            
            Audio.gNewExplode = Resources.Load("new_explode", typeof(AudioClip)) as AudioClip;

            Audio.gStoneBlow0 = Resources.Load("stoneblow_0", typeof(AudioClip)) as AudioClip;
            Audio.gStoneBlow1 = Resources.Load("stoneblow_1", typeof(AudioClip)) as AudioClip;
            Audio.gStoneBlow2 = Resources.Load("stoneblow_2", typeof(AudioClip)) as AudioClip;

            Audio.gGear1 = Resources.Load("xrot1", typeof(AudioClip)) as AudioClip;
            Audio.gGear2 = Resources.Load("xrot2", typeof(AudioClip)) as AudioClip;
            Audio.gGear3 = Resources.Load("xrot3", typeof(AudioClip)) as AudioClip;
            Audio.gGear4 = Resources.Load("xrot4", typeof(AudioClip)) as AudioClip;
            Audio.gGear5 = Resources.Load("xrot5", typeof(AudioClip)) as AudioClip;

            Audio.gRuneGot = Resources.Load("rune-got", typeof(AudioClip)) as AudioClip;
            Audio.gRuneShow = Resources.Load("rune-show", typeof(AudioClip)) as AudioClip;

            Audio.gPottery = Resources.Load("pottery", typeof(AudioClip)) as AudioClip;
            Audio.gWallSlam = Resources.Load("wall_slam", typeof(AudioClip)) as AudioClip;

            gEnemyBorn = Resources.Load("enemy-born", typeof(AudioClip)) as AudioClip;
            
            Audio.gAudioLoaded = true;
        }
    }

    // Use this for initialization
	public void Start () 
    {
        // Reset per level so a value left from an earlier scene does not keep zeroing the ambient
        // timer.
        Audio.mAmbientWhenSilent = false;

        AudioClip vAC1 = null;
        // Loop volume kept when the level type matches none of the branches below; mLoopAmbient
        // then stays null and nothing loops.
        float vLoopVolume = 0.6f;

        // The level type can equal only one of the three checked values, so at most one branch
        // fills the pool and picks the loop clip.
        if (Game.mLevelType == LevelType.DUNGEON)
        {
			vAC1 = Resources.Load("Dungeon_bg_sfx_01", typeof(AudioClip)) as AudioClip;
            this.mAmbientContainer.Add(vAC1);
			vAC1 = Resources.Load("Dungeon_bg_sfx_02", typeof(AudioClip)) as AudioClip;
            this.mAmbientContainer.Add(vAC1);
			vAC1 = Resources.Load("Dungeon_bg_sfx_07", typeof(AudioClip)) as AudioClip;
            this.mAmbientContainer.Add(vAC1);
			vAC1 = Resources.Load("Dungeon_bg_sfx_10", typeof(AudioClip)) as AudioClip;
            this.mAmbientContainer.Add(vAC1);
			vAC1 = Resources.Load("Dungeon_bg_sfx_15", typeof(AudioClip)) as AudioClip;
            this.mAmbientContainer.Add(vAC1);
			vAC1 = Resources.Load("Dungeon_bg_sfx_16", typeof(AudioClip)) as AudioClip;
            this.mAmbientContainer.Add(vAC1);
			vAC1 = Resources.Load("Dungeon_bg_sfx_18", typeof(AudioClip)) as AudioClip;
            this.mAmbientContainer.Add(vAC1);

			this.mLoopAmbient = Resources.Load("Dungeon_loop", typeof(AudioClip)) as AudioClip ;

            vLoopVolume = 0.9f;
        }

        if (Game.mLevelType == LevelType.NORTHPOLE)
        {
			vAC1 = Resources.Load("SnowDesert_02", typeof(AudioClip)) as AudioClip;
            this.mAmbientContainer.Add(vAC1);
			vAC1 = Resources.Load("SnowDesert_03", typeof(AudioClip)) as AudioClip;
            this.mAmbientContainer.Add(vAC1);
			vAC1 = Resources.Load("SnowDesert_05", typeof(AudioClip)) as AudioClip;
            this.mAmbientContainer.Add(vAC1);
			vAC1 = Resources.Load("SnowDesert_07", typeof(AudioClip)) as AudioClip;
            this.mAmbientContainer.Add(vAC1);
			vAC1 = Resources.Load("Swamp_05", typeof(AudioClip)) as AudioClip;
            this.mAmbientContainer.Add(vAC1);
			vAC1 = Resources.Load("Swamp_06", typeof(AudioClip)) as AudioClip;
            this.mAmbientContainer.Add(vAC1);

			this.mLoopAmbient = Resources.Load("SnowDesert_loop", typeof(AudioClip)) as AudioClip ;

            vLoopVolume = 0.6f;
        }

        if (Game.mLevelType == LevelType.SWAMP)
        {
			vAC1 = Resources.Load("Swamp_01", typeof(AudioClip)) as AudioClip;
            this.mAmbientContainer.Add(vAC1);
			vAC1 = Resources.Load("Swamp_02", typeof(AudioClip)) as AudioClip;
            this.mAmbientContainer.Add(vAC1);
			vAC1 = Resources.Load("Swamp_05", typeof(AudioClip)) as AudioClip;
            this.mAmbientContainer.Add(vAC1);
			vAC1 = Resources.Load("Swamp_06", typeof(AudioClip)) as AudioClip;
            this.mAmbientContainer.Add(vAC1);
			vAC1 = Resources.Load("Swamp_08", typeof(AudioClip)) as AudioClip;
            this.mAmbientContainer.Add(vAC1);
			vAC1 = Resources.Load("Swamp_09", typeof(AudioClip)) as AudioClip;
            this.mAmbientContainer.Add(vAC1);
			vAC1 = Resources.Load("Swamp_10", typeof(AudioClip)) as AudioClip;
            this.mAmbientContainer.Add(vAC1);
			vAC1 = Resources.Load("Swamp_11", typeof(AudioClip)) as AudioClip;
            this.mAmbientContainer.Add(vAC1);
			vAC1 = Resources.Load("Swamp_12", typeof(AudioClip)) as AudioClip;
            this.mAmbientContainer.Add(vAC1);
			vAC1 = Resources.Load("Swamp_14", typeof(AudioClip)) as AudioClip;
            this.mAmbientContainer.Add(vAC1);
			vAC1 = Resources.Load("Swamp_15", typeof(AudioClip)) as AudioClip;
            this.mAmbientContainer.Add(vAC1);

			this.mLoopAmbient = Resources.Load("Swamp_loop", typeof(AudioClip)) as AudioClip ;

            vLoopVolume = 0.4f;
        }

        if (this.mAmbientContainer.Count != 0)
            this.mAmbientEnabled = true;

        // Cleared first so the list holds exactly the five gear clips in order, whatever was
        // serialized into it.
        this.mGearMusic.Clear();
        this.mGearMusic.Add(Audio.gGear1);
        this.mGearMusic.Add(Audio.gGear2);
        this.mGearMusic.Add(Audio.gGear3);
        this.mGearMusic.Add(Audio.gGear4);
        this.mGearMusic.Add(Audio.gGear5);

        // Zeroed here because the timer is static and would otherwise carry the count from a
        // previous scene.
        Audio.mAmbientTime = 0;
        this.SetAmbientTimeLimit();
        // Copies the freshly filled container into mAmbients, which is empty at this point unless
        // serialized data put clips there.
        this.RefreshAmbients();

        this.mAmbientSource = (AudioSource)this.gameObject.AddComponent(typeof(AudioSource));

        Audio.The = this;

        GameObject vAL = new GameObject("ambient");
        this.mAmbientLoopSource = (AudioSource)vAL.AddComponent(typeof(AudioSource));
        // Forced, so anything on the loop source is stopped first; with a null loop clip this
        // returns false and the source stays silent.
        Audio.PlayLoopVolume(this.mAmbientLoopSource, this.mLoopAmbient, vLoopVolume, true);

        GameObject vDS = new GameObject("d_snd");
        Audio.mDefaultSource = (AudioSource)vDS.AddComponent(typeof(AudioSource));
    }

    /// <summary>
    /// Stops the loop and blocks new random ambients; an ambient one-shot already playing on
    /// mAmbientSource runs to its end.
    /// </summary>
    public void StopAmbient()
    {
        this.mAmbientEnabled = false;

        if (this.mAmbientLoopSource)
            this.mAmbientLoopSource.Stop();
    }

    /// <summary>
    /// Appends the container in order, and only when the working list is empty, so the repeated
    /// calls from Update do not grow it.
    /// </summary>
    public void RefreshAmbients()
    {
        if (this.mAmbients.Count == 0)
            for (int i = 0; i < this.mAmbientContainer.Count; i++)
                this.mAmbients.Add(this.mAmbientContainer[i]); 
    }

    public void SetAmbientTimeLimit()
    {
        // Random.value 0.5 gives 7 + 5 = 12 seconds; the limit always falls between 7 and 17.
        this.mAmbientTimeLimit = 7 + Random.value * 10;
    }

    // Update is called once per frame
	public void Update () 
    {
        // The timer advances only while ambient is enabled, so after StopAmbient it freezes at its
        // current value.
        if (this.mAmbientEnabled)
            Audio.mAmbientTime += Time.deltaTime;

        // Timer and limit are renewed even when the ambient source is busy, so a skipped ambient
        // waits one whole new interval.
        if (this.mAmbientEnabled && Audio.mAmbientTime > this.mAmbientTimeLimit)
        {
            Audio.mAmbientTime = 0;
            this.SetAmbientTimeLimit();
            this.RefreshAmbients();
            // Integer Random.Range excludes the upper bound, so with 7 clips vNb is 0 to 6.
            int vNb = Random.Range(0, this.mAmbients.Count);

            if (!this.mAmbientSource.isPlaying)
            {
                  // Uses the PlayVolume(AudioSource, AudioClip, float) overload, which has no
                  // force option and plays here because the source was just checked idle.
                  Audio.PlayVolume(this.mAmbientSource, this.mAmbients[vNb], 0.5f);
            }
        }


        // A pending PlayAfter counts down here; PlayAfter(1.5f, name) plays on the first frame
        // after 1.5 seconds, through Play(string) at volume and pitch 1, and a negative delay
        // plays on the next frame.
        if (this.mTimer != 0)
        {
            this.mTimer -= Time.deltaTime;
            if (this.mTimer < 0)
            {
                this.mTimer = 0;
                Audio.Play(this.mTimedSoundName);
                this.mTimedSoundName = "";
            }
        }
	}

    /// <summary>
    /// Drops this instance's references to the level clips before Resources.UnloadUnusedAssets
    /// runs, so those clips can be freed; the static clip fields keep holding their clips.
    /// </summary>
    public void OnDestroy()
    {
        this.mAmbientLoopSource = null;
        this.mLoopAmbient = null;

        int i = 0;

        for (i = 0; i < this.mGearMusic.Count; i++)
            this.mGearMusic[i] = null;

        for (i = 0; i < this.mAmbientContainer.Count; i++)
            this.mAmbientContainer[i] = null;

        Resources.UnloadUnusedAssets();
    }


 
    /// <summary>
    /// The string overloads fill a missing volume or pitch with 1 and all end in Play(string,
    /// float, float).
    /// </summary>
    public static AudioSource Play(string aSound)
    {
        return Audio.Play(aSound, 1, 1); 
    }

    public static AudioSource PlayVolume(string aSound, float aVolume)
    {
        return Audio.Play(aSound, aVolume, 1);
    }

    public static AudioSource PlayPitch(string aSound, float aPitch)
    {
        return Audio.Play(aSound, 1, aPitch); 
    }

    public static AudioSource PlayVolumePitch(string aSound, float aVolume, float aPitch)
    {
        return Audio.Play(aSound, aVolume, aPitch); 
    }

    /// <summary>
    /// Loads the clip by name on every call and returns null when no such resource exists, without
    /// touching any source.
    /// </summary>
    public static AudioSource Play(string aSound, float aVolume, float aPitch)
    {
        AudioClip vAC = Resources.Load(aSound, typeof(AudioClip)) as AudioClip;

        if (vAC)
        {
            if (Audio.The && Audio.mAmbientWhenSilent)
                Audio.mAmbientTime = 0;

            AudioSource vAS = null;
            GameObject vGO = null;

            // The shared default source is used only when it exists and is idle; a busy one means
            // a new temporary source, so overlapping sounds do not cut each other off.
            if (Audio.mDefaultSource && !Audio.mDefaultSource.isPlaying)
            {
                vAS = Audio.mDefaultSource;
            }
            else
            {
                vGO = new GameObject("snd");
                vAS = (AudioSource)vGO.AddComponent(typeof(AudioSource));
            }
            
            vAS.clip = vAC;
            vAS.volume = aVolume;
            vAS.pitch = aPitch;
            vAS.Play();

            // The temporary object lives for the clip length divided by pitch, so a 2 s clip at
            // pitch 2 is removed after 1 s; the default source is not destroyed here.
            if (vGO != null)
                Object.Destroy(vGO, vAC.length / aPitch);

            // The returned source may be the shared default, whose clip, volume and pitch later
            // one-shots overwrite.
            return vAS;
        }
        else
            return null;        
    }

    /// <summary>
    /// Same reuse-or-spawn logic as Play(string, float, float), for a clip already in hand; a null
    /// clip returns null.
    /// </summary>
    public static AudioSource PlayVolumePitch(AudioClip aClip, float aVolume, float aPitch)
    {
        if (aClip)
        {
            if (Audio.The && Audio.mAmbientWhenSilent)
                Audio.mAmbientTime = 0;

            AudioSource vAS = null;
            GameObject vGO = null;

            if (Audio.mDefaultSource && !Audio.mDefaultSource.isPlaying)
            {
                vAS = Audio.mDefaultSource;
            }
            else
            {
                vGO = new GameObject("snd");
                vAS = (AudioSource)vGO.AddComponent(typeof(AudioSource));
            }
            
            vAS.clip = aClip;
            vAS.volume = aVolume;
            vAS.pitch = aPitch;
            vAS.Play();

            if (vGO != null)
                Object.Destroy(vGO, aClip.length / aPitch);

            return vAS;
        }
        else
            return null;
    }

    /// <summary>
    /// Always makes a new "snd3d" object at aPos with aMin and aMax as the source's distance range,
    /// independent of the default source.
    /// </summary>
    public static bool Play3D(string aSound, Vector3 aPos, float aMin, float aMax)
    {
        AudioClip vAC = Resources.Load(aSound, typeof(AudioClip)) as AudioClip;

        if (vAC)
        {
            if (Audio.The && Audio.mAmbientWhenSilent)
                Audio.mAmbientTime = 0;

            GameObject vGO = new GameObject("snd3d");
            vGO.transform.position = aPos;

            AudioSource vAS = (AudioSource)vGO.AddComponent(typeof(AudioSource));
            vAS.clip = vAC;
            vAS.volume = 1;
            vAS.pitch = 1;
            vAS.minDistance = aMin;
            vAS.maxDistance = aMax;
            vAS.Play();

            // Removed after the plain clip length, since pitch is fixed at 1 here.
            Object.Destroy(vGO, vAC.length);

            return vAS != null;
        }
        else
            return false;        
    }

    public static AudioSource PlayLoop(string aSound)
    {
        AudioClip vAC = Resources.Load(aSound, typeof(AudioClip)) as AudioClip;

        if (vAC)
        {
            return Audio.PlayLoop(vAC); 
        }
        else
            return null;        
    }

    /// <summary>
    /// Creates a new "snd_loop" object on each call and does not destroy it; stopping or removing
    /// it is left to the caller through the returned source.
    /// </summary>
    public static AudioSource PlayLoop(AudioClip aClip)
    {
        if (aClip)
        {
            if (Audio.The && Audio.mAmbientWhenSilent)
                Audio.mAmbientTime = 0;

            AudioSource vAS = null;
            GameObject vGO = new GameObject("snd_loop");
            vAS = (AudioSource)vGO.AddComponent(typeof(AudioSource));            

            vAS.clip = aClip;
            vAS.loop = true;            
            vAS.Play();

            return vAS;
        }
        else
            return null;
    }

    /// <summary>
    /// Returns false without loading when the source is busy and aForce is false; otherwise it
    /// stops the source and loads the clip by name.
    /// </summary>
    public static bool PlayLoop(AudioSource aSource, string aSound, bool aForce)
    {
        if (aSource.isPlaying) 
        {
            if (aForce)
                aSource.Stop(); 
            else
                return false;
        }

        AudioClip vAC = Resources.Load(aSound, typeof(AudioClip)) as AudioClip;

        return Audio.PlayLoop(aSource, vAC, true);
    }

    public static bool PlayLoop(AudioSource aSource, AudioClip aClip, bool aForce)
    {
        if (aSource.isPlaying) 
        {
            if (aForce)
                aSource.Stop(); 
            else
                return false;
        }

        return Audio.PlayLoopVolume(aSource, aClip, 1, true);
    }

    /// <summary>
    /// When forced, a playing source is stopped before the clip is checked, so a null clip leaves
    /// it silent and returns false; volume is set per call and pitch resets to 1.
    /// </summary>
    public static bool PlayLoopVolume(AudioSource aSource, AudioClip aClip, float aVolume, bool aForce)
    {
        if (aSource.isPlaying) 
        {
            if (aForce)
                aSource.Stop(); 
            else
                return false;
        }

        if (aClip)
        {
            if (Audio.The && Audio.mAmbientWhenSilent)
                Audio.mAmbientTime = 0;

            aSource.clip = aClip;
            aSource.volume = aVolume;
            aSource.pitch = 1;
            aSource.loop = true;
            aSource.Play();
            return true;
        }
        else
            return false;
    }

    /// <summary>
    /// These source overloads default volume and pitch to 1 and aForce to false where not given,
    /// and all end in PlayVolumePitch(AudioSource, AudioClip, float, float, bool).
    /// </summary>
    public static bool Play(AudioSource aSource, string aSound, bool aForce)
    {
        return Audio.PlayPitch(aSource, aSound, 1, aForce); 
    }

    public static bool Play(AudioSource aSource, string aSound)
    {
        return Audio.PlayPitch(aSource, aSound, 1, false); 
    }

    public static bool PlayPitch(AudioSource aSource, string aSound, float aPitch)
    {
        return Audio.PlayPitch(aSource, aSound, aPitch, false); 
    }

    public static bool PlayVolume(AudioSource aSource, string aSound, float aVolume)
    {
        return Audio.PlayVolume(aSource, aSound, aVolume, false); 
    }

    public static bool PlayPitch(AudioSource aSource, string aSound, float aPitch, bool aForce)
    {
        return Audio.PlayVolumePitch(aSource, aSound, 1, aPitch, aForce); 
    }

    public static bool PlayVolume(AudioSource aSource, string aSound, float aVolume, bool aForce)
    {
        return Audio.PlayVolumePitch(aSource, aSound, aVolume, 1, aForce); 
    }

    public static bool PlayVolumePitch(AudioSource aSource, string aSound, float aVolume, float aPitch, bool aForce)
    {      
        AudioClip vAC = Resources.Load(aSound, typeof(AudioClip)) as AudioClip;
        // The null check short-circuits, so a missing resource returns false before the source is
        // touched.
        return vAC != null && Audio.PlayVolumePitch(aSource, vAC, aVolume, aPitch, aForce);
    }

    /// <summary>
    /// Unlike the string overloads, this clip overload forces by default and interrupts whatever
    /// the source is playing.
    /// </summary>
    public static bool PlayVolumePitch(AudioSource aSource, AudioClip aClip, float aVolume, float aPitch)
    {      
        return Audio.PlayVolumePitch(aSource, aClip, aVolume, aPitch, true);
    }

    /// <summary>
    /// Returns false for a missing source or clip, or for a busy source when aForce is false;
    /// otherwise it replaces clip, volume and pitch and restarts playback.
    /// </summary>
    public static bool PlayVolumePitch(AudioSource aSource, AudioClip aClip, float aVolume, float aPitch, bool aForce)
    {      
        if (!aSource || !aClip)
            return false; 

        if (aSource.isPlaying) 
        {
            if (aForce)
                aSource.Stop(); 
            else
                return false;
        }

        if (aClip)
        {
            if (Audio.The && Audio.mAmbientWhenSilent)
                Audio.mAmbientTime = 0;

            aSource.clip = aClip;
            aSource.volume = aVolume;
            aSource.pitch = aPitch;            
            aSource.Play();
            return true;
        }
        else
            return false;
    }

    /// <summary>
    /// Same reuse-or-spawn path as the other one-shot helpers at volume and pitch 1, with any
    /// temporary object removed after aClip.length.
    /// </summary>
    public static AudioSource Play(AudioClip aClip)
    {
        AudioSource vAS = null;
        GameObject vGO = null;

        if (Audio.mDefaultSource && !Audio.mDefaultSource.isPlaying)
        {
            vAS = Audio.mDefaultSource;
        }
        else
        {
            vGO = new GameObject("snd");
            vAS = (AudioSource)vGO.AddComponent(typeof(AudioSource));
        }

        if (Audio.The && Audio.mAmbientWhenSilent)
            Audio.mAmbientTime = 0;

        vAS.clip = aClip;
        vAS.volume = 1;
        vAS.pitch = 1;
        vAS.Play();

        if (vGO != null)
            Object.Destroy(vGO, aClip.length);
 
        return vAS;
    }

    /// <summary>
    /// Plays only on an idle source and never interrupts; a busy source instead zeroes the ambient
    /// timer whatever mAmbientWhenSilent holds, which delays the next random ambient.
    /// </summary>
    public static void PlayVolume(AudioSource aSource, AudioClip aClip, float aVolume)
    {
        if (aSource.isPlaying)
            Audio.mAmbientTime = 0;
        else
        {
            if (Audio.The && Audio.mAmbientWhenSilent)
                Audio.mAmbientTime = 0;

            aSource.clip = aClip;
            aSource.volume = aVolume;
            aSource.pitch = 1;
            aSource.Play();
        }
    }

    /// <summary>
    /// Keeps one pending sound: a second call before the first fires replaces both delay and name,
    /// and a delay of exactly 0 means nothing plays.
    /// </summary>
    public void PlayAfter(float aTime, string aSound)
    {
        this.mTimer = aTime;
        this.mTimedSoundName = aSound;
    }

    /// <summary>
    /// Non-null while menu music plays; it is marked DontDestroyOnLoad, so the music keeps playing
    /// across scene loads until StopMenuMusic.
    /// </summary>
    public static GameObject gMusicPlayerGO = null;

    public static void PlayMenuMusic()
    {
        // Does nothing when the player already exists, so repeated calls do not stack the music.
        if (Audio.gMusicPlayerGO == null)
        {
            AudioClip vAC = Resources.Load("Music/MenuMusic", typeof(AudioClip)) as AudioClip;

            Audio.gMusicPlayerGO = new GameObject("menu_music");
            AudioSource vAS = (AudioSource)Audio.gMusicPlayerGO.AddComponent(typeof(AudioSource));
            vAS.clip = vAC;
            vAS.volume = 0.5f;
            vAS.pitch = 1;
            vAS.loop = true;
            vAS.Play();

            Object.DontDestroyOnLoad(Audio.gMusicPlayerGO);
        }
    }

    public static void StopMenuMusic()
    {
        if (Audio.gMusicPlayerGO != null)
        {
            Object.Destroy(Audio.gMusicPlayerGO);
            Resources.UnloadUnusedAssets();
            // Cleared after destroying so a later PlayMenuMusic builds a fresh player.
            Audio.gMusicPlayerGO = null;
        }
    }

    public static void PlayMapSound()
    {
        // Pitch runs from 1 to about 1.33; Random.value 0.6 gives 1.2.
        Audio.PlayVolumePitch("menu_map", 0.4f, 1 + Random.value / 3);
    }

    /// <summary>
    /// aGear 1 to 5 picks gGear1 to gGear5, so aGear 3 plays index 2; 0, negatives or values past
    /// the list are ignored. The loop is forced and replaces whatever aSource plays.
    /// </summary>
    public void PlayGearMusic(AudioSource aSource, int aGear)
    {
        int vId = aGear - 1;

        if (vId < 0 || vId > this.mGearMusic.Count - 1)
            return;

        Audio.PlayLoop(aSource, this.mGearMusic[vId], true);  
    }
}
