/*
 * When the power wheel is charged, a press picks balls through DropController and schedules each
 * one's zap at a growing random delay, so removals are staggered. Each zap shows a pulse from the
 * wheel to the ball, sparks at 2.9 seconds and frees the ball at 3 seconds. Drawing a power-up
 * ball switches to a grab that zaps up to 3 balls of its type and awards that power-up. Otherwise
 * every pebble is zapped after the picked balls, then the charges reset.
 */
using System;
using UnityEngine;

public class ButtonPowerWheel : PushButton {

	public GameObject blastPrefab;
	
	public override void DoButtonAction ()
	{
        if (!LevelState.Instance.IsPowerWheelCharged)
            return;

        DropController.Instance.IsGameRunning = true;
        Debug.Log("Use Power Wheel");

        int totalBalls = BallRenderer.Instance.GetNumActiveBalls();
        int numballstoget = 3;            
        // The count is the larger of 3 and 20% of active balls, plus the charges beyond 4, clamped
        // to the ball count. For example, 30 balls and 6 charges give max(3, 6) + 2 = 8.
        numballstoget = (int)Mathf.Max(numballstoget, totalBalls * 0.2f);
        numballstoget += LevelState.Instance.PowerWheelCharges - 4;
        numballstoget = Mathf.Clamp(numballstoget, 0, totalBalls);
        int numgot = 0;            
        int numtried = 0;
        Debug.Log("Begin ball search for " + numballstoget + " balls out of " + totalBalls);
        BallDescriptor[] ballsgot = new BallDescriptor[numballstoget];
        float delay = 0;
        // Draws stop after 100 tries, so repeated picks of the same ball can leave fewer than the
        // target.
        while (numgot < numballstoget && numtried < 100) {             
            ++numtried;
            BallDescriptor ball = DropController.Instance.GetPowerWheelZapBall();
            
			// If a power-up ball is picked, up to 3 balls of its type are zapped, the matching
			// power-up is awarded after they are gone, and the normal zap and pebble pass are
			// skipped. A grab is a use of the wheel, and counts for the Grabber achievement.
			if(ball.IsPowerUp){
                BallDescriptor[] similarBalls = BallRenderer.Instance.GetAllBallsOfType(ball.BallType);
                int similarNum = 0;
                for (int i = 0; i < similarBalls.Length; ++i) {                     
                    if (similarBalls[i] == null)
                        continue;
                         
                    similarNum++;
                    // The delay carries on from balls already scheduled in this press, and those
                    // keep their zaps.
                    delay += UnityEngine.Random.Range(0.1f, 0.5f);
                    LevelState.Instance.AddTimedEvent(delay, new EventCallback( ZapBallCallback ), similarBalls[i]);  

                    if (similarNum >= 3)
                        break;                         
                }
				
				// The award is queued at the same delay as the last zap event, ahead of that
				// ball's 3-second removal.
				LevelState.Instance.AddTimedEvent(delay, new EventCallback( ZapIncrementPowerUp ), ball);
				LevelState.Instance.PowerWheelCharges = 0;
				LevelState.Instance.UsePowerWheel();
				Grabber.Instance.Count++;
				GameAudio.PlaySoundEffect(GameAudio.SoundEffect.PowerWheelGrabPower, 1f, AudioManager.AudioPriority.High);
				
				return;
            } else {
                
                bool skipball = false;
                // A ball drawn twice is skipped; the first kept ball is scheduled at delay 0
                // because the delay grows only after each schedule.
                for (int i = 0; i < numgot; ++i) {                     
                    if (ballsgot[i] == ball) {
                        skipball = true;
                        break;
                    }
                }
    
                if (!skipball) {
                    ballsgot[numgot] = ball;
                    LevelState.Instance.AddTimedEvent(delay, new EventCallback( ZapBallCallback ), ball);  
                    delay += UnityEngine.Random.Range(0.1f, 0.5f);
                    numgot++;
                }
            }
        }
		
		BallDescriptor[] pebbles = BallRenderer.Instance.GetAllBallsOfType(BallRenderer.BallType.Pebble);
		if (pebbles != null && pebbles.Length > 0) {
			for(int i = 0; i < pebbles.Length;++i){
				
                delay += UnityEngine.Random.Range(0.1f, 0.5f);
                LevelState.Instance.AddTimedEvent(delay, new EventCallback( ZapBallCallback ), pebbles[i]);  
			}
        }
		LevelState.Instance.PowerWheelCharges = 0;
        LevelState.Instance.UsePowerWheel();
		GameAudio.PlaySoundEffect(GameAudio.SoundEffect.UsePowerWheel, 1f, AudioManager.AudioPriority.High);
		// The grab path returns before this, so it never runs the base action.
		base.DoButtonAction ();
	}
	
	
	public void ZapIncrementPowerUp( object data ) {
		BallDescriptor ball = data as BallDescriptor;
		
		if(ball){
			// Each power-up type adds one to its stock and takes one from its piece count; Coins
			// and any other type change nothing.
			switch(ball.BallType){
			case BallRenderer.BallType.Bomb:
				GameState.PowerupBombs++;
				GameDB.Instance.NumBombPieces--;
				break;
			case BallRenderer.BallType.Fire:
				GameState.PowerupFire++;
				GameDB.Instance.NumFirePieces--;
				break;
			case BallRenderer.BallType.Hourglass:
				GameState.PowerupHourglass++;
				GameDB.Instance.NumHourglassPieces--;
				break;
			case BallRenderer.BallType.Lightning:
				GameState.PowerupLightning++;
				GameDB.Instance.NumLightningPieces--;
				break;
			case BallRenderer.BallType.Coins:
				break;
			}
		}
	}
	
	public void ZapBallCallback( object data ) {
		BallDescriptor nextBall = data as BallDescriptor;
		if (nextBall)
            ZapBall(nextBall);
		
	}
	
	public void ShowSparks(object data) {
		BallDescriptor ball = data as BallDescriptor;
		if(ball){
			GameObject newBlast = Utils.InstantiateAsChild(blastPrefab, Vector3.zero, EffectRenderer.Instance.EffectOwner);
			newBlast.transform.position = BallRenderer.Instance.BallWorldPosition(ball); 
		}
	}
	
	public void ZapBall(BallDescriptor ball){
		
        if (ball == null) 
            return;
		
		EffectRenderer.Instance.AddPulseEffect(EffectRenderer.PulseEffect.PowerWheelZap, PowerArea.Instance.PowerWheelPosition, BallRenderer.Instance.BallWorldPosition(ball));
		
		LevelState.Instance.AddTimedEvent(2.9f, new EventCallback( ShowSparks ), ball);

        // Delay the actual removal of the ball to provide time for the spark effect (the
        //   second blast) to be seen.

        LevelState.Instance.DelayFreeBall(ball, 3.0f);           
	}
}
