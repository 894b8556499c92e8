// Progress of the level's quest (Game.mQuestState).
[System.Serializable]
public enum QuestState {
	INACTIVE,
	ACTIVE,
	COMPLETED,
}
