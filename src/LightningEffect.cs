/*
 * Draws lightning between pairs of balls as sprites, using the drawing calls LightningEffect
 * inherits. SetupLightningEffect sizes the pair list and shows the object, ConnectLightning
 * appends pairs, and each Update clears the sprites and redraws every pair. A pair gets a spinning
 * orb at its first ball and, if it has a second ball, a bolt line to it. Each pair steps its orb
 * and bolt sprites through their frame cycles. Awake stores itself as the static Instance and
 * hides the object until setup, and Stop empties the list and hides it again.
 */
using UnityEngine;

public class LightningEffect : LightningAtlas
{
    struct BallList
    {
        public BallDescriptor ball1;
        public BallDescriptor ball2;

        public ID ballID;
        public ID lineID;

        public float nextTimeChange;
    };
    private static LightningEffect s_effect;

    BallList[] list;
    int count;

    public LightningEffect()
    {
    }
    public static LightningEffect Instance
    {
        get { return s_effect; }
    }

    public void SetupLightningEffect(int numBalls)
    {
        numBalls += 2;      // account for the power wheel

        // One orb and one line are drawn per pair, so Setup gets twice the pair capacity; for
        // example, 3 balls become 5 pairs and 10.
        Setup(numBalls * 2, false, false);

        list = new BallList[numBalls];
        gameObject.active = true;
        count = 0;
    }

    public void Stop()
    {
        count = 0;
        gameObject.active = false;
    }

    public void ConnectLightning(BallDescriptor ball1, BallDescriptor ball2)
    {
        // Pairs beyond capacity are dropped; count resets only in SetupLightningEffect or Stop.
        if (count >= list.Length)
            return;

        // nextTimeChange starts at 0, so the first Update draws the first frames and then advances
        // both.
        list[count] = new BallList();
        list[count].ball1 = ball1;
        list[count].ball2 = ball2;
        list[count].ballID = ID.LIGHTNINGORB1;
        list[count].lineID = ID.LIGHTNINGBOLT;
        count++;
    }

    void Awake()
    {
        s_effect = this;
        gameObject.active = false;
    }

	void Start()
	{
	}

	void Update()
	{
        ClearSprites();
        for (int i = 0; i < count; ++i)
        {
            // A pair with an inactive ball is skipped, and its frame animation pauses too.
            if (list[i].ball1 != null && !list[i].ball1.IsActive)
                continue;
            if (list[i].ball2 != null && !list[i].ball2.IsActive)
                continue;

            Vector3 loc1 = list[i].ball1.Position;
            loc1.z--;
            // The orb is 1.5 times the ball's radius, and its angle grows by pi for each second of
            // level time.
            DrawSpriteRotated(list[i].ballID, loc1, list[i].ball1.Radius * 1.5f, Time.timeSinceLevelLoad * Mathf.PI);

            if (list[i].ball2 != null)
            {
                Vector3 loc2 = list[i].ball2.Position;
                loc2.z--;

                Rect frame = GetAtlasRect(list[i].lineID);
                DrawLineSegment(loc1, loc2, 2, ref frame, Color.white);
            }

            // change time?
            if (Time.timeSinceLevelLoad > list[i].nextTimeChange)
            {
                // Bolts cycle through four frames and orbs through sixteen, one step per change;
                // for example, a bolt is back on its first frame after four steps.
                switch (list[i].lineID)
                {
                    case ID.LIGHTNINGBOLT: list[i].lineID = ID.LIGHTNINGBOLT2; break;
                    case ID.LIGHTNINGBOLT2: list[i].lineID = ID.LIGHTNINGBOLT3; break;
                    case ID.LIGHTNINGBOLT3: list[i].lineID = ID.LIGHTNINGBOLT4; break;
                    case ID.LIGHTNINGBOLT4: list[i].lineID = ID.LIGHTNINGBOLT; break;
                }
                switch (list[i].ballID)
                {
                    case ID.LIGHTNINGORB1: list[i].ballID = ID.LIGHTNINGORB2; break;
                    case ID.LIGHTNINGORB2: list[i].ballID = ID.LIGHTNINGORB3; break;
                    case ID.LIGHTNINGORB3: list[i].ballID = ID.LIGHTNINGORB4; break;
                    case ID.LIGHTNINGORB4: list[i].ballID = ID.LIGHTNINGORB5; break;
                    case ID.LIGHTNINGORB5: list[i].ballID = ID.LIGHTNINGORB6; break;
                    case ID.LIGHTNINGORB6: list[i].ballID = ID.LIGHTNINGORB7; break;
                    case ID.LIGHTNINGORB7: list[i].ballID = ID.LIGHTNINGORB8; break;
                    case ID.LIGHTNINGORB8: list[i].ballID = ID.LIGHTNINGORB9; break;
                    case ID.LIGHTNINGORB9: list[i].ballID = ID.LIGHTNINGORB10; break;
                    case ID.LIGHTNINGORB10: list[i].ballID = ID.LIGHTNINGORB11; break;
                    case ID.LIGHTNINGORB11: list[i].ballID = ID.LIGHTNINGORB12; break;
                    case ID.LIGHTNINGORB12: list[i].ballID = ID.LIGHTNINGORB13; break;
                    case ID.LIGHTNINGORB13: list[i].ballID = ID.LIGHTNINGORB14; break;
                    case ID.LIGHTNINGORB14: list[i].ballID = ID.LIGHTNINGORB15; break;
                    case ID.LIGHTNINGORB15: list[i].ballID = ID.LIGHTNINGORB16; break;
                    case ID.LIGHTNINGORB16: list[i].ballID = ID.LIGHTNINGORB1; break;
                }
                // The next change is timed from now, not from the missed deadline, so steps don't
                // bunch up after a slow frame.
                list[i].nextTimeChange = Time.timeSinceLevelLoad + 0.0625f;
            }
        }
    }
}
