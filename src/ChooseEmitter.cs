/*
 * Runs once on the first Update, keeping either the outer pair of dragon emitters or the center
 * pair and deactivating the other pair along with their sliders.
 */
using UnityEngine;
 
public class ChooseEmitter : MonoBehaviour {
	
	public BallEmitter leftDragon;
	public BallEmitter rightDragon;
	public BallEmitter leftCenterDragon;
	public BallEmitter rightCenterDragon;
	
	private bool first = true;
	
	void Update(){
		if(!first)
			return;
		
		first = false;
		
		// An unscaled layout (x scale of 1) or a portrait screen keeps the outer dragons; only a
		// scaled landscape layout uses the center ones.
		if(Mathf.Approximately(gameObject.transform.localScale.x, 1.0f) || !ScreenManager.Instance.IsLandscape){
			Utils.SetObjectActive(leftCenterDragon.gameObject, false, true);
			Utils.SetObjectActive(rightCenterDragon.gameObject, false, true);
			Utils.SetObjectActive(leftCenterDragon.dragonSlider, false, true);
			Utils.SetObjectActive(rightCenterDragon.dragonSlider, false, true);
		}
		else{
			Utils.SetObjectActive(leftDragon.gameObject, false, true);
			Utils.SetObjectActive(rightDragon.gameObject, false, true);
			Utils.SetObjectActive(leftDragon.dragonSlider, false, true);
			Utils.SetObjectActive(rightDragon.dragonSlider, false, true);
		}
	}
}
