/*
 * Runs the bomb power-up button: a press with bombs in stock arms a bomb touch effect whose
 * callback, DoFireEffect, runs on the chosen ball. DoFireEffect collects the locked balls that
 * EnumActiveBalls yields into a 200-slot array, then pushes out and unlocks balls near the tapped
 * one. It then starts a chain: each melted ball schedules a search explodeRate seconds later,
 * which melts unsearched collected balls within bombRange of it, and each of those schedules its
 * own search. Finally one bomb is spent and the level state is updated.
 */
using UnityEngine;

public class ButtonBomb : PushButton {
	
	public GameObject backgroundObj;
	public GameObject counterObj;
	
	public GameObject notificationPrefab;
	
	public GameObject largeFlame;
	public GameObject smallFlame;
	
	public float bombRange = 3f;
	public float explodeRate = 0.25f;
	
	private int numBomb;
	
	private  BallDescriptor[] balls;
	private Vector3 explosionPoint;
	private int totalballs;
	
	public override void DoButtonAction ()
	{
		if(GameState.PowerupBombs > 0){
			MultiTouchEffect.Instance.BeginCurrentEffect(MultiTouchEffect.TouchEffect.Bomb, new MultiTouchEffect.BeginEffectCallback(DoFireEffect));
		}
		base.DoButtonAction ();
	}
		
	public override void DoUpdateButtonState ()
	{
		// Usable only with bombs left, before game over and after the level's first second;
		// freestyle play on a store without in-app purchase turns it off.
		IsActive = GameState.PowerupBombs > 0 && !DropController.Instance.IsGameOver() && Time.timeSinceLevelLoad > 1f;
		
		if (GameDB.Instance.IsFreeStylePlay && !Store.Instance.CanSupportFeature(Store.StoreCapabilities.IAP) )
		{
			IsActive = false;
		}
		
		// The counter text is rebuilt only when the stock count changes.
		if(GameState.PowerupBombs != numBomb){
			counterObj.GetComponent<LocalizeText>().RebuildText();
			numBomb = GameState.PowerupBombs;	
		}
		
		Vector3 pos = gameObject.transform.localPosition;
		pos.z = -10f;
		gameObject.transform.localPosition = pos;
		
		base.DoUpdateButtonState();
	}
	
	private void TimedSearchCallback(object obj) {
		
		BallDescriptor ball = obj as BallDescriptor;
		if(ball != null)
			DoFrozenSearch(ball);
	}
	
	private void MeltThisBall(BallDescriptor ball) {
		
		// The timed search is queued before the ball is flagged; the flag keeps later searches
		// from melting it twice.
		LevelState.Instance.AddTimedEvent(explodeRate, new EventCallback( TimedSearchCallback ), ball);
		ball.Searched = true;
		Vector3 ballpos = ball.gameObject.transform.position;
		
		Vector3 diff = ballpos - explosionPoint;
		
		diff.Normalize();
		ball.gameObject.rigidbody.velocity = diff * 15f;
		ballpos = ball.gameObject.transform.position;
		ballpos.z = -1f;
		
		Utils.InstantiateAsChild(smallFlame, ballpos, BallRenderer.Instance.gameObject);
		
		if (ball.IsLocked) {
			EffectRenderer.Instance.BeginExplosion(ball.transform.position, 20, EffectRenderer.ParticleType.GoldStar);
			
			
			// Locked is tested first so that a Locked2 ball drops one level to Locked, not
			// straight to Active.
			if(ball.State == BallRenderer.BallState.Locked){
				ball.State = BallRenderer.BallState.Active;
			}
			if(ball.State == BallRenderer.BallState.Locked2){
				ball.State = BallRenderer.BallState.Locked;
			}
		}
	}
	
	/// <summary>
	/// Only the first totalballs entries are scanned: the balls FindFrozen collected, before the
	/// explosion, in DoFireEffect.
	/// </summary>
	private void DoFrozenSearch(BallDescriptor ball) {
		Vector3 center = ball.transform.position;
		for (int i = 0; i < totalballs; ++i) {
			if (balls[i].Searched) continue;

			if((balls[i].transform.position - center).magnitude < bombRange){
				
				Debug.Log("Melting " + balls[i].gameObject.name + " at " + Time.timeSinceLevelLoad);
				
				MeltThisBall(balls[i]);
			}
		}
	}	
	
	
	private void FindFrozen(BallDescriptor ball) {
		
		if (ball.IsLocked == true) {
			// The 200-slot array from DoFireEffect holds the collected locked balls; Searched is
			// cleared so the chain can reach each of them.
			balls[totalballs] = ball;
			ball.Searched = false;
			totalballs++;
		}
		
	}
	
	/// <summary>
	/// Applied to every active ball: any ball within 8 units is pushed out at speed 15 and, but for
	/// the tapped one (marked searched), unlocked by one level.
	/// </summary>
	private void DoExplosion(BallDescriptor ball) {
		Vector3 ballpos = ball.gameObject.transform.position;
		
		Vector3 diff = ballpos - explosionPoint;
		
		float mag = diff.magnitude;
		if(mag < 8f){
			diff.Normalize();
			ball.gameObject.rigidbody.velocity = diff * 15f;
			
			// Balls unlocked here stay unsearched, so a later chain step within bombRange can take
			// another lock level off them.
			if (ball.IsLocked && !ball.Searched) {
				EffectRenderer.Instance.BeginExplosion(ball.transform.position, 20, EffectRenderer.ParticleType.GoldStar);
				
				if(ball.State == BallRenderer.BallState.Locked){
					ball.State = BallRenderer.BallState.Active;
				}
				if(ball.State == BallRenderer.BallState.Locked2){
					ball.State = BallRenderer.BallState.Locked;
				}
			}
			
		}
	}	
	
	
	private void DoFireEffect(BallDescriptor ball){
		
		if(balls == null)
			balls = new BallDescriptor[200];
		
		totalballs = 0;
		
		explosionPoint = ball.gameObject.transform.position;
		explosionPoint.z = -1f;
		
		Utils.InstantiateAsChild(largeFlame, explosionPoint, BallRenderer.Instance.gameObject);
		
		BallRenderer.Instance.EnumActiveBalls( new BallHeap.EnumBalls( FindFrozen ) );
		// The tapped ball loses its one lock level in MeltThisBall, not in the explosion too.
		ball.Searched = true;
		BallRenderer.Instance.EnumActiveBalls( new BallHeap.EnumBalls( DoExplosion ) );
		
		MeltThisBall(ball);
		
		GameAudio.PlaySoundEffect(GameAudio.SoundEffect.UseBomb, 1f, AudioManager.AudioPriority.High);
		MultiTouchEffect.Instance.CancelEffect();
		
		DropController.Instance.IsGameRunning = true;
		// The stock and stats change only once the effect has run on a ball, not when the button
		// is pressed.
		GameState.PowerupBombs--;
		Bombadier.Instance.Count++;
		
		LevelState.Instance.ScoreMultiplier = 1;
		
		LevelState.Instance.UsedPowerUp = true;
	}
	
	
}
