using UnityEngine;

/// <summary>
/// The arena's score, read by EndArenaPanel.
/// </summary>
public class ArenaManager : MonoBehaviour
{
    public int score;

    public void AddScore(int value)
    {
        score += value;
    }
}
