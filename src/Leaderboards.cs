/*
 * Configures one leaderboard panel for a play mode and, in Timed mode, a game length. On Start, it
 * passes mode and gameTime to each LeaderboardFormat in the scene whose grandparent is this panel,
 * and sets a localized title. ShowVisible lets a selector leave only the matching panel at the
 * origin and move the others out of view.
 */
using UnityEngine;


public class Leaderboards : MonoBehaviour
{
    public GameState.GamePlayMode mode;
    public TextMesh title = null;
    public int gameTime = 3;


	// Use this for initialization
	void Start () 
    {
        LeaderboardFormat[] formats = (LeaderboardFormat[])FindObjectsOfType(typeof(LeaderboardFormat));
        foreach(LeaderboardFormat format in formats)
        {
            // Only formats exactly two levels below this panel are updated. Formats elsewhere in
            // the scene belong to other panels.
            if (format.gameObject.transform.parent.parent == transform)
                format.UpdateValues(mode, gameTime);
        }
        if (title)
        {
            switch(mode)
            {
                case GameState.GamePlayMode.Elimination:
                    title.text = Localize.GetString("Elimination");
                    break;
                case GameState.GamePlayMode.Race:
                    title.text = Localize.GetString("Race");
                    break;
                case GameState.GamePlayMode.Timed:
                    title.text = Localize.GetString("Timed");
                    // Only 3, 5, 10, 15 and 20 minutes add a suffix. Any other gameTime leaves the
                    // title as just the Timed text.
                    switch(gameTime)
                    {
                        case 3:
                            title.text+= " : " + Localize.GetString("3Minutes");
                            break;
                        case 5:
                            title.text+= " : " + Localize.GetString("5Minutes");
                            break;
                        case 10:
                            title.text+= " : " + Localize.GetString("10Minutes");
                            break;
                        case 15:
                            title.text+= " : " + Localize.GetString("15Minutes");
                            break;
                        case 20:
                            title.text+= " : " + Localize.GetString("20Minutes");
                            break;
                    }
                    break;
                
            }

        }

	}

    
    public void ShowVisible(GameState.GamePlayMode showMode, int time)
    {
        Vector3 newPos = Vector3.zero;

        // A panel stays visible only when both the mode matches and, for Timed panels, the time
        // matches. For example, a Timed 5 panel asked to show Timed 10 moves 100 units up.
        if ((mode == GameState.GamePlayMode.Timed && time != gameTime) || showMode != mode)
        {
            newPos = Vector3.up * 100;
        }

        // Only x and y change; the panel keeps its own depth.
        newPos.z = gameObject.transform.position.z;
        gameObject.transform.position = newPos;
    }
	
	// Update is called once per frame
	void Update () 
    {
	}
}
