/*
 * Acts as a catch surface for things that fall out of play. Balls of an active type are put back
 * in at (0, 20, 0) with no velocity. Other balls are freed and cost 10 points, and when the game
 * has started a score popup appears and the dump is recorded with GameState. Objects without a
 * BallDescriptor are destroyed outright.
 */
using UnityEngine;

public class BallDestroyer : MonoBehaviour
{
    public GameObject scoreDropText = null;
    public float Y = 5;

    void OnCollisionEnter(Collision info)
    {
        BallDescriptor ball = info.gameObject.GetComponent(typeof(BallDescriptor)) as BallDescriptor;

        if (ball && BallRenderer.Instance.IsActiveBall(ball.BallType) )
        {			
            Vector3 p = Vector3.zero;
            // The reset point is fixed, whatever position the ball had when it hit.
            p.y = 20;
            info.gameObject.transform.position = p;
            info.gameObject.rigidbody.velocity = Vector3.zero;
        }
        else
        {
            if (ball)
            {
                ball.DestroyBall();
                // The 10-point penalty applies whether or not the game has started. Only the popup
                // depends on that.
                LevelState.Instance.Score-= 10;
                
                if (LevelState.Instance.IsGameStarted)
                {
                    // The popup is parented under the effect renderer at height Y.
                    GameObject obj = Utils.InstantiateAsChild(scoreDropText, new Vector3(0, Y, 0), EffectRenderer.Instance.gameObject);

                    if (obj)
                    {
                        ScoreChing ching = obj.GetComponent(typeof(ScoreChing)) as ScoreChing;
                        if (ching)
                        {
                            // Elimination and race modes show the drop as points gained, other modes as points lost.
                            if (scoreDropText && (GameState.Instance.GetPlayMode() == GameState.GamePlayMode.Elimination) ||
                                    (scoreDropText && GameState.Instance.GetPlayMode() == GameState.GamePlayMode.Race))
                                ching.SetScore(10, 1, true);
                            else
                                ching.SetScore(-10, 1, false);
                        }
                    }
                }

                // The dump is recorded for every freed ball, including before the game starts.
                GameState.Instance.RecordDumpBall();

            }
            else
            {
                Object.DestroyObject(info.gameObject);
            }
        }

    }
}
