/*
 * Holds five inspector-visible ExplodeFly lists, one per debris kind, each paired with an integer
 * field; Start and Update are empty, so the component only stores this data.
 */
using UnityEngine;
using System.Collections.Generic;

public class Debris : MonoBehaviour {
	public int mShrapnelHelper = 0;
	public int mRuinHelper = 0;
	public int mBonesHelper = 0;
	public int mWoodHelper = 0;
	public int mBurningWoodHelper = 0;
	
	public List<ExplodeFly> mShrapnels = new List<ExplodeFly>();
	public List<ExplodeFly> mRuins = new List<ExplodeFly>();
	public List<ExplodeFly> mBones = new List<ExplodeFly>();
	public List<ExplodeFly> mWood = new List<ExplodeFly>();
	public List<ExplodeFly> mBurningWood = new List<ExplodeFly>();
	
	public void Start() {
    }
    
  public void Update() {
    
  }
}
