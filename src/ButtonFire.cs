/*
 * Runs the fire power-up button: a press with fire in stock arms a fire touch effect whose
 * callback, DoFireEffect, runs on the chosen ball. DoFireEffect gathers frozen balls into a
 * 200-slot array. For each ball within 8 units of the tap, it launches the nearer ones and melts
 * the frozen ones. Each melt turns a Frozen ball Active and, explodeRate seconds later, melts
 * unsearched gathered balls within bombRange of it, so the thaw spreads outward. One fire charge
 * is then spent.
 */
using UnityEngine;

public class ButtonFire : PushButton {
	
	public GameObject backgroundObj;
	public GameObject counterObj;
	
	public GameObject notificationPrefab;
	
	public GameObject largeFlame;
	public GameObject smallFlame;
	
	public float bombRange = 3f;
	public float explodeRate = 0.25f;
	
	private int numFire;
	
	private  BallDescriptor[] balls;
	private Vector3 explosionPoint;
	private int totalballs;
	
	public override void DoButtonAction ()
	{
		if(GameState.PowerupFire > 0){
			MultiTouchEffect.Instance.BeginCurrentEffect(MultiTouchEffect.TouchEffect.Fire, new MultiTouchEffect.BeginEffectCallback(DoFireEffect));
		}
		base.DoButtonAction ();
	}
		
	public override void DoUpdateButtonState ()
	{
		IsActive = GameState.PowerupFire > 0 && !DropController.Instance.IsGameOver() && Time.timeSinceLevelLoad > 1f;
		
		if (GameDB.Instance.IsFreeStylePlay && !Store.Instance.CanSupportFeature(Store.StoreCapabilities.IAP) )
		{
			IsActive = false;
		}
		
		if(GameState.PowerupFire != numFire){
			counterObj.GetComponent<LocalizeText>().RebuildText();
			numFire = GameState.PowerupFire;	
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
		
		LevelState.Instance.AddTimedEvent(explodeRate, new EventCallback( TimedSearchCallback ), ball);
		ball.Searched = true;
		Vector3 ballpos = ball.gameObject.transform.position;
		ballpos.z = -1f;
		
		Utils.InstantiateAsChild(smallFlame, ballpos, BallRenderer.Instance.gameObject);
		
		// Only Frozen changes here; a tapped ball in any other state still starts a chain search.
		if (ball.State == BallRenderer.BallState.Frozen) {
			ball.State = BallRenderer.BallState.Active;
		}
	}
	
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
		
		if (ball.IsFrozen == true) {
			// Searched is cleared so the chain can reach each gathered ball.
			balls[totalballs] = ball;
			ball.Searched = false;
			totalballs++;
		}
		
	}
	
	private void DoExplosion(BallDescriptor ball) {
		Vector3 ballpos = ball.gameObject.transform.position;
		
		Vector3 diff = ballpos - explosionPoint;
		
		float mag = diff.magnitude;
		if (mag < 8f) {
			
			// Balls within 4 units are thrown mostly upward at speed 20. A ball directly to the
			// right gives (1,0,0) + 2 × up = (1,2,0), which normalizes to about (0.45, 0.89, 0).
			if (mag < 4f) {
				diff.Normalize();
				diff += Vector3.up;
				diff += Vector3.up;
				
				diff.Normalize();
				ball.gameObject.rigidbody.velocity = diff * 20f;
			}
			
			if (ball.IsFrozen) {
				Debug.Log("Melting ball " + ball.BallIndex);
				
				// Melting marks the ball Searched, so the timed searches skip it.
				MeltThisBall(ball);
			}
			
		}
	}	
	
	
	private void DoFireEffect(BallDescriptor ball){
		
		if(balls == null)
			balls = new BallDescriptor[200];
		
		totalballs = 0;
		
		explosionPoint = ball.gameObject.transform.position;
		explosionPoint.z = -1f;
		
		Debug.Log("Instantiate large flame at " + ball.RenderPosition);
		
		Utils.InstantiateAsChild(largeFlame, explosionPoint, BallRenderer.Instance.gameObject);
		
		// Frozen balls are gathered before the blast, so balls it thaws are already listed and
		// flagged as searched.
		BallRenderer.Instance.EnumActiveBalls( new BallHeap.EnumBalls( FindFrozen ) );
		BallRenderer.Instance.EnumActiveBalls( new BallHeap.EnumBalls( DoExplosion ) );
		
		
		Debug.Log("Lock search returned " + totalballs + " balls locked");
		MeltThisBall(ball);
		
		GameAudio.PlaySoundEffect(GameAudio.SoundEffect.UseFire, 1f, AudioManager.AudioPriority.High);
		MultiTouchEffect.Instance.CancelEffect();
		
		DropController.Instance.IsGameRunning = true;
		GameState.PowerupFire--;
		FireBalls.Instance.Count++;
		
		LevelState.Instance.ScoreMultiplier = 1;
		
		LevelState.Instance.UsedPowerUp = true;
	}
	
	
}
