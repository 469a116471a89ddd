/*
 * One leaderboard row: SetValues writes the rank, player name and score into its three text
 * fields.
 */
using TMPro;
using UnityEngine;

public class LeaderboardEntry : MonoBehaviour
{
    public TextMeshProUGUI Rank;
    public TextMeshProUGUI Name;
    public TextMeshProUGUI Score;

    void Start()
    {
    }

    void Update()
    {
    }

    public void SetValues(int rank, string name, int score)
    {
        Rank.text = rank.ToString();
        Name.text = name;
        Score.text = score.ToString();
    }
}
