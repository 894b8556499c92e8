// Skin of the ball (Smashball.mSkin, stored as an int in the BallAll_<skin> prefabs).
// Order of the skins in the shop and in the statistics: original, cramp, box_v2 (thorn), cube.
[System.Serializable]
public enum BallSkinType {
	ORIGINAL,
	CRAMP,
	THORN,
	CUBE,
}
