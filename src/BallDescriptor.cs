/*
 * Holds the per-ball state read by BallRenderer and the tracker: position snapshots, rolling
 * angle, scale, alpha, type and lifecycle state. Setting BallType also fetches the matching
 * tracker. OnCollisionEnter then uses that tracker to request a neighbour search and plays an
 * impact sound. Each frame, Update pins the ball to z = 0, frees it once it falls below y -100,
 * caps its speed at 50 and turns horizontal travel into rolling angle. Freeing is always delegated
 * to BallRenderer.FreeBall.
 */
using UnityEngine;

public class BallDescriptor : MonoBehaviour
{
    private const int c_InvalidIndex = -1;

    int trackerID = -1;

    float radius = 1.0f;

    Vector3 lastVelocityDir;

    BallTracker tracker = null;

    float angle = 0.0f;

    float circum = 0.0f;

    public int ballIndex = c_InvalidIndex;

    public BallRenderer.BallType ballID = BallRenderer.BallType.Ball1;

    float meshScale = 1.4f;

    float targetScale = 1.4f;

    float currentScale = 1.4f;

    MarbleAtlas.ID atlasID;

    bool faceCam = false;

    Vector3 dir;

    bool searchState = false;

    /// <summary>
    /// Starts far above the play area until Start or a snapshot sets a real position.
    /// </summary>
    Vector3 lastPosition = Vector3.up * 1000.0f;
    Vector3 renderPosition = Vector3.up * 1000.0f;

    public BallRenderer.BallState state = BallRenderer.BallState.Free;

    float alpha = 1f;

    public Vector3 Position { get { return lastPosition; } set { lastPosition = value; } }
    public Vector3 RenderPosition { get { return renderPosition; } set { renderPosition = value; } }

    public float Radius 
    { 
        get 
        {
            return radius;
        }
        // Changing the radius resets both scales at once. For example, radius 0.5 gives a mesh
        // scale of 0.7 and a circumference of about 3.14, which Update uses for rolling.
        set 
        { 
            radius = value;
            meshScale = radius * 1.4f;

            circum = Mathf.PI * 2 * radius;
            transform.localScale = new Vector3(radius, radius, radius);

            targetScale = meshScale;
            currentScale = targetScale;

        } 
    }

    public float TargetScale 
    { 
        get 
        {
            return targetScale;
        }

        // A target of zero falls back to the mesh scale instead of shrinking the ball to nothing.
        set 
        {
            targetScale = value;
            
            if (Mathf.Approximately(targetScale, 0.0f))
                targetScale = meshScale;
        } 
    }

    public float MeshScale
    {
        get 
        {
            return meshScale;
        }
    }

    public float Rotation { get { return angle; } set { angle = value; } }

    public float Alpha { get { return alpha;} set {alpha = value;} }

    public Vector3 Direction { get { return dir; } set { dir = value; } }            

    public MarbleAtlas.ID AtlasID { get { return atlasID; } set { atlasID = value;} }

    public bool Searched { get { return searchState; } set {searchState = value;} }

    public int TrackerID { get { return trackerID; } set { trackerID = value;} }

    public BallRenderer.BallType BallType 
    { 
        get {return ballID;} 
        
        // This sets them for tracker
        set 
        {
            ballID = value;
            tracker = BallRenderer.Instance.GetBallTracker(value);
        }
    }
    public BallRenderer.BallState State 
    {
        set 
        {
            state = value;
        }
        get 
        {
            return state;
        } 
    }

    public bool IsParticle 
    {
        get
        {
            return state == BallRenderer.BallState.Particle;
        }
    }

    /// <summary>
    /// Active, Frozen, Locked and Locked2 count as active; Free and Particle do not.
    /// </summary>
    public bool IsActive
    {
        get 
        {
            return state == BallRenderer.BallState.Active 
                || state == BallRenderer.BallState.Frozen
                || state == BallRenderer.BallState.Locked
                || state == BallRenderer.BallState.Locked2;
        }
    }

    public bool IsPowerUp
    {
        get
        {
            return this.BallType == BallRenderer.BallType.Fire
                || this.BallType == BallRenderer.BallType.Lightning
                || this.BallType == BallRenderer.BallType.Bomb
                || this.BallType == BallRenderer.BallType.Hourglass;
        }
    }

    public bool IsPuzzle
    {
        get
        {
            return this.BallType == BallRenderer.BallType.Puzzle;
        }
    }

    public bool IsLocked
    {
        get
        {
            return state == BallRenderer.BallState.Locked || state == BallRenderer.BallState.Locked2;
        }
    }

    public bool IsFrozen
    {
        get
        {
            return state == BallRenderer.BallState.Frozen;
        }

    }

    /// <summary>
    /// Types that are not one of the four power-ups fall through to the power wheel position.
    /// </summary>
    public Vector3 PowerupPosition
    {
        get
        {
            switch (this.BallType)
            {
                case BallRenderer.BallType.Fire:
                    return PowerArea.Instance.FirePosition;

                case BallRenderer.BallType.Bomb:
                    return PowerArea.Instance.BombPosition;

                case BallRenderer.BallType.Hourglass:
                    return PowerArea.Instance.HourglassPosition;

                case BallRenderer.BallType.Lightning:
                    return PowerArea.Instance.LightningPosition;

            }

            return PowerArea.Instance.PowerWheelPosition;
        }
    }

    public void SnapshotAndCachePosition()
    {
        lastPosition = gameObject.transform.position;
    }


    public int BallIndex { get { return ballIndex; } set { ballIndex = value; } }

    void Start()
    {
        lastPosition = transform.position;
    }

    public void DestroyBall()
    {
        BallRenderer.Instance.FreeBall(this);
    }

    /// <summary>
    /// The position is snapshotted even when the early return below skips everything else.
    /// </summary>
    void OnCollisionEnter(Collision info)
    {
        lastPosition = gameObject.transform.position;

        if (tracker == null || info == null || info.rigidbody == null)
            return;

        // Impact speed is scaled by 1/10. At speed 8, vel is 0.8, so the sound plays at volume 0.2
        // with Normal priority. At speed 5 it plays at 0.125 with Low priority. At speed 3 or less
        // no sound plays.
        float vel = info.rigidbody.velocity.magnitude / 10f;
        if (vel > 0.3f)
        {
            if (vel > 0.7f)
            {
                GameAudio.PlaySoundEffect(GameAudio.SoundEffect.MarbleOnGlass, vel / 4, AudioManager.AudioPriority.Normal);
            }
            else            
            {
                GameAudio.PlaySoundEffect(GameAudio.SoundEffect.MarbleOnGlass, vel / 4, AudioManager.AudioPriority.Low);
            }
        }


        // Marks the tracker's collision data stale and starts the next search from this ball.
        tracker.IsCollisionsDirty = true;
        tracker.StartSearchID = TrackerID;

    }

    void Update()
    {
        Vector3 pos = transform.position;

        // A small tolerance avoids rewriting the transform for tiny float drift.
        if (pos.z > 0.001f || pos.z < -0.001f)
        {
            pos.z = 0.0f;
            transform.position = pos;
        }

        // A ball that has fallen out of the world is returned to the renderer, and no further work
        // is done for it.
        if (pos.y < -100)
        {
            BallRenderer.Instance.FreeBall(this);
            return;
        }

        Vector3 velocity = rigidbody.velocity;
        float mag = velocity.magnitude;
        Vector3 norm = velocity;
        norm.Normalize();

        if (velocity.z > 0.001f || velocity.z < -0.001f)
        {
            velocity.z = 0;
            rigidbody.velocity = velocity;
        }

        // The cap keeps the original direction and sets the speed to exactly 50.
        if (mag > 50)
        {
            rigidbody.velocity = norm * 50.0f;
        }

        

        lastVelocityDir = norm;

        Vector3 newPos = pos;
        Vector3 lastPos = lastPosition;

        Vector3 diff = newPos - lastPos;
        float diffMag = diff.magnitude;

        // lastPosition is not updated here, so small moves add up until they pass the threshold.
        if (diffMag < 0.015f)
            return;

        if (ballIndex == c_InvalidIndex)
            Debug.LogError("Unable to resolve ball index");

        // The angle changes by distance divided by radius, in radians. With radius 1, a move of
        // 0.5 units gives 0.5 radians. Moving right decreases the angle, and purely vertical moves
        // leave it unchanged.
        float rotateT = (diffMag / circum);

        if (lastPos.x < newPos.x)
        {            
            angle -= (2 * Mathf.PI) * rotateT;            
        }
        else if (lastPos.x > newPos.x)
        {
            angle += (2 * Mathf.PI) * rotateT;            
        }
        

        lastPosition = pos;
    }
}
