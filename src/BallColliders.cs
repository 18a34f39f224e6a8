/*
 * Detects clusters of same-ID balls through physics contacts. Each ball records up to ten touching
 * balls in objList and removes them again on contact exit. When at least two recorded neighbours
 * share this ball's ID, it spawns explosions and destroys those neighbours and itself through
 * BallDescriptor. Update keeps the ball on the z = 0 plane.
 */
using UnityEngine;

public class BallColliders : MonoBehaviour
{
    private struct Ball
    {
        public GameObject obj;
        public int ballID;
    }

    public int ballID = 0;
    public GameObject explosion = null;
    public bool addExplosionForce = false;
    
    /// <summary>
    /// Fixed array of maxObj slots. A null obj marks a free slot.
    /// </summary>
    private Ball[] objList;
    private int maxObj = 10;
    /// <summary>
    /// One past the highest slot in use; the counting loops only scan this far.
    /// </summary>
    private int totalObj = 0;

    private bool startCalled = false;

    private void Start()
    {
        // Start may already have run early from OnCollisionEnter, so a second call must not wipe
        // the list.
        if (startCalled)
            return;

        objList = new Ball[maxObj];
        totalObj = 0;

        startCalled = true;
        
    }

    private void OnCollisionEnter(Collision collision)
    {
        // A collision can arrive before Unity calls Start, and objList would not exist yet.
        if (!startCalled)
            Start();
        if (GameState.Instance.IsStickyBall())
        {
            // In sticky-ball mode any contact stops the ball in place.
            rigidbody.useGravity = false;
            rigidbody.velocity = Vector3.zero;
        }

        BallColliders ball = collision.gameObject.GetComponent(typeof(BallColliders)) as BallColliders;

        if (ball == null)
            return;

        // The first free slot is used. If all ten slots are full, the new contact is not recorded.
        for (int i = 0; i < maxObj; i++)
        {
            if (objList[i].obj == null)
            {
                if (totalObj < i + 1)
                    totalObj = i + 1;

                objList[i].obj = collision.gameObject;
                objList[i].ballID = ball.ballID;
                break;
            }
        }
        if (totalObj < 2)
            return;

        
        int count = 0;
        for (int i = 0; i < totalObj; ++i)
        {                
            if (objList[i].obj == null)
                continue;        
            
            if (objList[i].ballID == ballID)
                count++;                		

        }

        // Two matching neighbours plus this ball make a group of three, which is what triggers
        // destruction.
        if (count >= 2)
        {
            for (int i = 0; i < totalObj; ++i)
            {
                // Cleared slots keep their old ID, so they are skipped.
                if (objList[i].obj != null && objList[i].ballID == ballID)
                {
                    // Any exception while spawning the effect is swallowed, so the neighbour is
                    // still destroyed.
                    try
                    {
                        if (explosion)
                            Instantiate(explosion, objList[i].obj.transform.position, Quaternion.identity);
                    }
                    catch
                    {
                    }
                    DestroyBall(objList[i].obj);
                }
            }

            if (explosion)
                Instantiate(explosion, transform.position, Quaternion.identity);
            DestroyBall(gameObject);
        }


    }
    /// <summary>
    /// Forwards the ball to BallDescriptor.DestroyBall. A null object or one without a
    /// BallDescriptor is only logged.
    /// </summary>
    void DestroyBall(GameObject obj)
    {    
        if (null == obj)
        {
            Debug.LogError("Asked to destroy a NULL ball");
            return;
        }
        BallDescriptor ballDescriptor = obj.GetComponent(typeof(BallDescriptor)) as BallDescriptor;

        if (null == ballDescriptor)
        {
            Debug.LogError("Object passed that isn't a ball");
        }else 
        {
            ballDescriptor.DestroyBall();
        }

        
    }

    private void OnCollisionExit(Collision collision)
    {
        for (int i = 0; i < totalObj; ++i)
        {
            if (objList[i].obj == collision.gameObject)
            {
                objList[i].obj = null;
                // Removing the top slot shrinks totalObj to one past the highest slot still
                // occupied. For example, with slots 0 and 2 used, an exit from slot 2 gives 1.
                if (i + 1 == totalObj)
                {
                    for (int j = 0; j < maxObj; j++)
                    {
                        if (objList[j].obj != null)
                            totalObj = j + 1;
                    }
                }
                break;
            }
        }       
    }

    /// <summary>
    /// Returns the ball ID.
    /// </summary>
    /// <returns></returns>
    public int GetBallID()
    {
        return ballID;
    }


    private void Update()
    {
        Vector3 pos = transform.position;
        pos.z = 0f;
        transform.position = pos;


        // The z part of the velocity is also zeroed, so physics cannot push the ball off the
        // plane.
        pos = rigidbody.velocity;
        pos.z = 0f;
        rigidbody.velocity = pos;
    }


}
