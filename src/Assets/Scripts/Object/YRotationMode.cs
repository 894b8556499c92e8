// Random start yaw of a destroyable object.
[System.Serializable]
public enum YRotationMode {
	NONE,
	RANDOM,
	RECTANGULAR,
}
