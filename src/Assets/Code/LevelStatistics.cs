/*
 * Holds static per-level counters that game code fills during a run. Reset zeroes them and records
 * the level entry at start. FinishLevel scores the run and keeps best results in Prefs under keys
 * built from Game.gLevel. The Exit methods send the counters to GameAnalytics through one
 * coroutine.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LevelStatistics : MonoBehaviour
{
	[System.NonSerialized]
	
	public static int gMaxEnemyNum = 0;
	[System.NonSerialized]
	public static int gMaxDestructNum = 0;
	
	/// <summary>
	/// Enemy and destruction counts are floats and are divided in CalculateDestruction.
	/// </summary>
	[System.NonSerialized]
	public static float gEnemyNum = 0;
	[System.NonSerialized]
	public static float gDestructNum = 0;
	    
    [System.NonSerialized]
	public static int gInstantiatedEnemyNum = 0;
    [System.NonSerialized]
	public static int gFactoryEnemyNum = 0;
	[System.NonSerialized]
	public static float gDestruction = 0;
	[System.NonSerialized]
	public static float gGameTime = 0;
	
	//basic coins
	[System.NonSerialized]
	public static int gCoinPickupCntr;
	
	//spent
	[System.NonSerialized]
	public static int gCoinSpentCntr;
	
	[System.NonSerialized]
	public static float gRealMoneySpent;		
	
	[System.NonSerialized]
	public static float gCoinsPurchased;
	
	
	[System.NonSerialized]
	public static bool gCorrectGame = true;
	
	[System.NonSerialized]
	public static int gLives;
				
	[System.NonSerialized]
	public static int gSkillPoints=0;
	
	[System.NonSerialized]
	public static int gHealSpentCntr;
	[System.NonSerialized]
	public static int gSpinSpentCntr;
	[System.NonSerialized]
	public static int gReviveSpentCntr;
	[System.NonSerialized]
	public static int gCheckPointSpentCntr;
	[System.NonSerialized]
	public static int gCatapultSpentCntr;
	[System.NonSerialized]
	public static int gSkillPointSpentCntr;
	[System.NonSerialized]
	public static int gRuneSpentCntr;
	[System.NonSerialized]
	public static int gSkillUpH;
	[System.NonSerialized]
	public static int gSkillUpD;
	[System.NonSerialized]
	public static int gSkillUpT;
	[System.NonSerialized]
	public static int gSSUsed;
	
	public static void Log()
	{	
		Debug.Log("Destructables : "+gMaxDestructNum+"  Enemies : "+gMaxEnemyNum);
	}
	
	public static void FinishLevel()
	{	
		// Must run before the completion counter rises, since XP is given only while that count is
		// 0.
		CalculateSkillPoints();
		float sumTime = Game.The.mGameTime;
		bool dirty = false;	
		
		// The defaults -1, 0 and 0 mean no record yet. Lower is better for time and lives, higher
		// for destruction.
		float bestTime = Prefs.GetFloat(Game.gLevel+"_time",-1);
		float bestKill = Prefs.GetFloat(Game.gLevel+"_kill",0);
		
		int bestLives = Prefs.GetInt(Game.gLevel+"_lives",0);
		
		
		// A run that is not correct sets no time or lives record, but destruction is always
		// scored.
		if(gCorrectGame)
		{
			gGameTime = sumTime;	
			if( (bestTime <= 0 || gGameTime < bestTime ))
			{			
				Prefs.SetFloat(Game.gLevel+"_time",gGameTime);				
				dirty = true;
			}			
		}
		else
		{
			//bah nincs instancia ertek
			gGameTime = 0;
		}
		//always calculate destruction
		gDestruction = CalculateDestruction();
		if(bestKill ==0 || gDestruction > bestKill)
		{
			Prefs.SetFloat(Game.gLevel+"_kill",gDestruction);
			dirty = true;			
		} 		
		
		if(gCorrectGame) if(bestLives == 0 || gLives < bestLives)
		{			
			Prefs.SetInt(Game.gLevel+"_lives",gLives);
			dirty = true;
		}
		
		
		
		//completion count
		string ballSkinz = Prefs.GetString("my_ballskin","original");
				
		// Completions are counted per level and per ball skin. The first one raises the "player"
		// total, reported as an achievement at 10 percent per level: the tenth gives 100.
		int completeCnt = Prefs.GetInt(Game.gLevel+"_"+ballSkinz+"_gatecntr",0);
		if(completeCnt == 0)
		{
			//first finish, sum it up
			int sump = Prefs.GetInt("player",0);
			sump+=1;
			Prefs.SetInt("player",sump);			
			if(sump <= 10)GameCenterBinding.reportAchievement("player",sump*10);
		}
		
		completeCnt++;
		Prefs.SetInt(Game.gLevel+"_"+ballSkinz+"_gatecntr",completeCnt);
		
		// Exit time is saved as the string of DateTime.ToBinary.
		Prefs.SetString(Game.gLevel+"_exit_time",System.DateTime.Now.ToBinary().ToString());
		
		// dirty is forced true, so Save always runs.
		dirty = true;
		if(dirty) Prefs.Save();
					
	}		
	
	/// <summary>
	/// Gives the level's mXP only if this level and skin have no completions yet, else 0.
	/// </summary>
	public static void CalculateSkillPoints()
	{
		gSkillPoints = 0;
		//sum up actual level
		if(GamePriceConfig.gActualLevel != null)
		{
			string ballSkin = Prefs.GetString("my_ballskin","original");		
			int completeCnt = Prefs.GetInt(Game.gLevel+"_"+ballSkin+"_gatecntr",0);
			if(completeCnt == 0)
			{			
				gSkillPoints = GamePriceConfig.gActualLevel.mXP;
			}
		}		
	}
	
	/// <summary>
	/// Uses the entry time saved by Reset. If Common.GetRemainingTime with 60 returns a span of
	/// zero or more, the rate drops from 1 to 0.2. Otherwise the stored time is cleared, so later
	/// calls return 1 at once.
	/// </summary>
	public static float CalculateCoinDropRate()
	{
		float ret = 1f;
		long time = -1;
		string timeL = Prefs.GetString(Game.gLevel+"_enter_time",string.Empty);
		if(!string.IsNullOrEmpty(timeL) && timeL != string.Empty)
		{
			// Convert.ToInt64 throws if the stored text is not a number.
			time = System.Convert.ToInt64(timeL);
			System.TimeSpan span = Common.GetRemainingTime(time,60);			
			if(span.Ticks >= 0)
			{
				ret = 0.2f;
			}
			else 
				Prefs.SetString(Game.gLevel+"_enter_time",string.Empty);			
		}		
		return ret;
	}
	
	public static void Reset()
	{
		// Before zeroing, the level is saved as "continue", its entry count rises and the entry
		// time is stored.
		Prefs.SetString("continue",Game.gLevel);
		GameAnalytics.ReportP(1);
		int playTimes = Prefs.GetInt(Game.gLevel+"_entercntr",0);
		playTimes++;
		Prefs.SetInt(Game.gLevel+"_entercntr",playTimes);		
		Prefs.SetString(Game.gLevel+"_enter_time",System.DateTime.Now.ToBinary().ToString());
				
		gMaxEnemyNum = 0;
		gMaxDestructNum = 0;
        
        gEnemyNum = 0;
		gDestructNum = 0;
        
        gInstantiatedEnemyNum = 0;
        gFactoryEnemyNum = 0;
		
		gDestruction = 0;
		gGameTime = 0;
		
		gSkillPoints = 0;
		
		gCorrectGame = true;
			
		// Lives start at 1, not 0.
		gLives = 1;	
				
		gSpinSpentCntr= 0;
		gHealSpentCntr= 0;
		gReviveSpentCntr = 0;
		gCheckPointSpentCntr = 0;
		gCatapultSpentCntr = 0;
		gSkillPointSpentCntr = 0;
		gRuneSpentCntr = 0;
		
		gCoinPickupCntr = 0;
		
		gCoinSpentCntr = 0;		
		
		gRealMoneySpent = 0;
		
		gCoinsPurchased = 0;
		
		gSkillUpH = 0;
		gSkillUpD = 0;
		gSkillUpT = 0;
		
		gSSUsed = 0;				
	}
	
	public static void ExitRestart()
	{
		// The four Exit methods differ only in what they report before CommonExit. ExitMenuYesNo
		// reports nothing.
		GameAnalytics.ReportG("level_restarted");		
		GameAnalytics.ReportP(-1);
		Game.The.StartCoroutine(CommonExit());		
	}
	
	public static void ExitNext()
	{
		GameAnalytics.ReportP(-1);
		Game.The.StartCoroutine(CommonExit());		
	}
	
	public static void ExitMenuComplete()
	{
		GameAnalytics.ReportP(-1);
		Game.The.StartCoroutine(CommonExit());		
	}
	
	public static void ExitMenuYesNo()
	{
		Game.The.StartCoroutine(CommonExit());
	}
	
	/// <summary>
	/// Runs as a coroutine on Game.The and reads the static counters. Sinks are sent as negative
	/// amounts. A ball skin outside the four names sends no super_spin event.
	/// </summary>
	private static System.Collections.IEnumerator CommonExit()
	{
		string my_ball_skin = Prefs.GetString("my_ballskin","original");
		
		if(my_ball_skin == "original")
		GameAnalytics.ReportE("sink","super_spin","ss_purchased_balltype1",-1*gSpinSpentCntr);
		else  if(my_ball_skin == "cramp")
		GameAnalytics.ReportE("sink","super_spin","ss_purchased_balltype2",-1*gSpinSpentCntr);
		else  if(my_ball_skin == "box_v2")
		GameAnalytics.ReportE("sink","super_spin","ss_purchased_balltype3",-1*gSpinSpentCntr);
		else  if(my_ball_skin == "cube")
		GameAnalytics.ReportE("sink","super_spin","ss_purchased_balltype4",-1*gSpinSpentCntr);
		
		GameAnalytics.ReportE("sink","","health_recharge",-1*gHealSpentCntr);		
		GameAnalytics.ReportE("sink","","xp_purchase",-1*gSkillPointSpentCntr);
		GameAnalytics.ReportE("sink","","catapult_use",-1*gCatapultSpentCntr);
		GameAnalytics.ReportE("sink","","rune_purchased",-1*gRuneSpentCntr);
		
		//call backs
		yield return new WaitForSeconds(1.0f);
		
		GameAnalytics.ReportE("sink","","level_replay",-1*gReviveSpentCntr);
		GameAnalytics.ReportE("sink","","checkpoint",-1*gCheckPointSpentCntr);
		
		
		//sources
		GameAnalytics.ReportE("source","","coins_earned",gCoinPickupCntr);		
		GameAnalytics.ReportE("source","","coins_purchased",(int)gCoinsPurchased);

		GameAnalytics.ReportG("enemy_killed",gEnemyNum.ToString());
		
		//used
		GameAnalytics.ReportG("super_spin_used",gSSUsed.ToString());
	}
	
	/// <summary>
	/// Gives the share of destructibles and enemies removed as a percentage. For example, 8
	/// destroyed and 2 killed out of 10 and 10 gives 20 of 20, or 50. With no maximum, the ratio
	/// stays 1 and the result is 100.
	/// </summary>
	public static float CalculateDestruction()
	{
		float ret = 0;
		float maxNum = 0;
		float ratio = 1f;
		
		maxNum = gMaxDestructNum + gMaxEnemyNum;
		
		if(maxNum!=0)
		{
			ratio = gDestructNum + gEnemyNum;
			ratio/=maxNum;
		}
		
		ret = ratio*100;
		return ret;
	}
	
	public static string GetStars()
	{
		return GetStars(CalculateDestruction());
	}	
	
	public static string GetStars(float aDestruction)
	{		
		float vD = aDestruction;
		// Values of 95 or more count as full, so 96 gives 5 stars.
		if(vD>=95) vD = 100;
		int loop = 0;
		string ret = string.Empty;		
		
		// 59 gives 2 filled stars and 3 empty ones. The cap stops values over 120 from giving more
		// than 5.
		int b = (int)(vD/20);
		if(b>5)b=5;
	
		
		for(loop=0;loop<b;loop++)
		{
			ret+= Txt.GetStarCharacter(true);			
		}
		
		for(loop=b;loop<5;loop++)
		{
			ret+= Txt.GetStarCharacter(false);			
		}
		
		return ret;
	}
	
	virtual public void Main()
	{
	}
	
}
