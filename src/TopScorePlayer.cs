/// <summary>
/// One row of the leaderboard answer. Filled by JsonUtility, so the field names must match the
/// JSON keys exactly. name is Base64-encoded; isMe is 1 on the asking player's own row.
/// </summary>
[System.Serializable]
public class TopScorePlayer
{
    public int rank;
    public string name;
    public string score;
    public int isMe;
}
