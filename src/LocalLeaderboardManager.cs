using UnityEngine;
/// <summary>
/// Local leaderboard manager.
/// </summary>
public class LocalLeaderboardManager : MonoBehaviour {
    void Start () {
    }
    
    void Update () {
    }
}
