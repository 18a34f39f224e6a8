/*
 * Runs the lightning power-up: the armed touch effect calls DoLightningEffect on the tapped ball,
 * which gathers balls of that type from EnumActiveBalls and blasts them hop by hop. Each blasted
 * ball is joined by a bolt to its nearest already-blasted ball. Then, blastRate seconds later, it
 * searches outward for the next unsearched ones. After 1 + count × blastRate seconds,
 * ReleaseTheBalls stops the bolts and frees each gathered ball still active.
 */
using UnityEngine;

public class ButtonLightning : PushButton {
	
	public GameObject backgroundObj;
	public GameObject counterObj;
	private int numLightning;
	
	public GameObject notificationPrefab;
	
	
	private  BallDescriptor[] balls;
	private BallDescriptor referenceBall;
	private int blastedBalls;
	private int totalballs;
	
	public float startSearchRange = 2f;
	public float blastRate = 0.25f;

	public override void DoButtonAction ()
	{
		if(GameState.PowerupLightning > 0){
			MultiTouchEffect.Instance.BeginCurrentEffect(MultiTouchEffect.TouchEffect.Lightning, new MultiTouchEffect.BeginEffectCallback(DoLightningEffect));
		}
		base.DoButtonAction ();
	}
		
	public override void DoUpdateButtonState ()
	{
		IsActive = GameState.PowerupLightning > 0 && !DropController.Instance.IsGameOver() && Time.timeSinceLevelLoad > 1f;
		
		if (GameDB.Instance.IsFreeStylePlay && !Store.Instance.CanSupportFeature(Store.StoreCapabilities.IAP) )
		{
			IsActive = false;
		}
		
		if(GameState.PowerupLightning != numLightning){
			counterObj.GetComponent<LocalizeText>().RebuildText();
			numLightning = GameState.PowerupLightning;	
		}
		
		Vector3 pos = gameObject.transform.localPosition;
		pos.z = -10f;
		gameObject.transform.localPosition = pos;
		
		base.DoUpdateButtonState();
	}
	
	private void TimedSearchCallback(object obj) {
		BallDescriptor ball = obj as BallDescriptor;
		
		if(ball != null)
			DoLightningSearch(ball);
	}
	
	private void ReleaseTheBalls(object obj) {
		//Stop lightning effect
		LightningEffect.Instance.Stop();
		//Unlock balls
		for (int i = 0; i < totalballs; ++i) {
			
			if(balls[i].IsActive == false)
				continue;
			
			BallRenderer.Instance.FreeBallFade(balls[i], Vector3.down);
			
			
			EffectRenderer.Instance.BeginExplosion(balls[i].transform.position, 20, EffectRenderer.ParticleType.GoldStar);
		}
	}
	
	private BallDescriptor FindClosestBall(BallDescriptor ball){
		float closest = float.MaxValue;
		BallDescriptor closeball = null;
		
		for (int i = 0; i < totalballs; ++i) {
			// Only balls already blasted count, so each bolt joins the chain; for the first ball
			// none qualify and null is returned.
			if (balls[i] == ball || !balls[i].Searched) continue;	
			
			Vector3 distance = balls[i].transform.position - ball.transform.position;
			
			if(distance.sqrMagnitude < closest){
				closest = distance.sqrMagnitude;
				closeball = balls[i];
			}
		}
		
		return closeball;
	}
	
	
	private void BlastThisBall(BallDescriptor ball) {
		
		LevelState.Instance.AddTimedEvent(blastRate, new EventCallback( TimedSearchCallback ), ball);
		ball.Searched = true;
		
		BallDescriptor closestBall = FindClosestBall(ball);
		
		
		Vector3 ballpos = PowerArea.Instance.LightningPosition;
		
		if(closestBall != null)
			ballpos = closestBall.transform.position;

		LightningEffect.Instance.ConnectLightning(ball, closestBall);
		
		blastedBalls++;

	}
	
	private void DoLightningSearch(BallDescriptor ball) {
		
		Vector3 center = ball.transform.position;
		
		int localBlastedBalls = blastedBalls;
		int iteration = 0;
		float range = startSearchRange;
		
		// The range starts at startSearchRange and grows by 1 until a pass blasts a ball, all are
		// blasted, or 100 passes run. With the nearest remaining ball 4.5 away, passes at 2, 3 and
		// 4 find nothing and the pass at 5 blasts it, with any others inside 5.
		do{
			for (int i = 0; i < totalballs; ++i) {
				if (balls[i].Searched) continue;
				
				if((balls[i].transform.position - center).magnitude < range){
					BlastThisBall(balls[i]);
				}
			}
			range += 1.0f;
			++iteration;
			
		}while(blastedBalls == localBlastedBalls && blastedBalls < totalballs && iteration < 100);
	}	
	
	
	private void FindTheSimilar(BallDescriptor ball) {
		
		if (ball.BallType == referenceBall.BallType) {
			balls[totalballs] = ball;
			ball.Searched = false;
			totalballs++;
		}
		
	}
	
	private void DoLightningEffect(BallDescriptor ball){
		
		// A puzzle or power-up ball cannot be chosen; returning here leaves the stock unchanged.
		if(ball.IsPuzzle || ball.IsPowerUp)
			return;
		
		if(balls == null)
			balls = new BallDescriptor[200];
		
		totalballs = 0;
		blastedBalls = 0;
		referenceBall = ball;
		
		BallRenderer.Instance.EnumActiveBalls( new BallHeap.EnumBalls( FindTheSimilar ) );
		
		Utils.Assert(BallRenderer.Instance.GetNumBallsOfType(ball.BallType) == totalballs, "Mismatch between the number of balls enumerated and the number of balls in the tracker");
		
		// Two bolt slots are reserved per gathered ball.
		LightningEffect.Instance.SetupLightningEffect(totalballs*2);
		
		GameAudio.PlaySoundEffect(GameAudio.SoundEffect.LightningBolt, 1f, AudioManager.AudioPriority.High);
		
		BlastThisBall(ball);
		
		MultiTouchEffect.Instance.CancelEffect();
		
		DropController.Instance.IsGameRunning = true;
		GameState.PowerupLightning--;
		
		LevelState.Instance.UsedPowerUp = true;
		LightningBlaster.Instance.Count++;
		
		LevelState.Instance.ScoreMultiplier = 1;
		
		// For example, 8 gathered balls at blastRate 0.25 are released after 1 + 8 × 0.25 = 3
		// seconds.
		LevelState.Instance.AddTimedEvent(1f + totalballs * blastRate, new EventCallback( ReleaseTheBalls ), ball);
	}
		
	
}
