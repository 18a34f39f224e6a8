/*
 * Picks a dragon texture at start from the facing, eye and jaw flags and whether the level has
 * snow; eye pieces also fade their material alpha each frame, with ShowFire ramping it up to 1,
 * after which it decays back to 0.
 */
using UnityEngine;
 
public class DragonSidePicker : MonoBehaviour {
	public bool eye;
	public bool jaw;
	public bool facing;
	private bool rampUp = false;
	
	public float rateMult = 2f;
	
	public void ShowFire () {
		rampUp = true;
	}
	
	void Start () {
		if(!facing) {
			if(eye) {
				if(GameDB.Instance.HasSnow) {
					// Setting the texture on sharedMaterial changes every renderer that shares
					// this material, not only this one.
					renderer.sharedMaterial.mainTexture = Resources.Load("DragonSideFreezeEye") as Texture;
				}
				else {
					renderer.sharedMaterial.mainTexture = Resources.Load("DragonSideFire") as Texture;
				}
			}
			else {
				if(GameDB.Instance.HasSnow) {
					renderer.sharedMaterial.mainTexture = Resources.Load("DragonSideFreeze") as Texture;
				}
				else {
					renderer.sharedMaterial.mainTexture = Resources.Load("DragonSide") as Texture;
				}
			}
		}
		else {
			if(eye) {
				if(GameDB.Instance.HasSnow){
					// The jaw flag only matters for front-facing pieces; side pieces ignore it.
					if(jaw) {
						renderer.sharedMaterial.mainTexture = Resources.Load("DragonFaceIceJawEye") as Texture;
					}
					else{
						renderer.sharedMaterial.mainTexture = Resources.Load("DragonFaceIceEye") as Texture;
					}
				}
				else {
					if(jaw) {
						renderer.sharedMaterial.mainTexture = Resources.Load("DragonFaceFireJaw") as Texture;
					}
					else{
						renderer.sharedMaterial.mainTexture = Resources.Load("DragonFaceFire") as Texture;
					}
				}
			}
			else {
				if(GameDB.Instance.HasSnow){
					if(jaw){
						renderer.sharedMaterial.mainTexture = Resources.Load("DragonFaceIceJaw") as Texture;
					}
					else{
						renderer.sharedMaterial.mainTexture = Resources.Load("DragonFaceIce") as Texture;
					}
				}
				else {
					if(jaw){
						renderer.sharedMaterial.mainTexture = Resources.Load("DragonFrontJaw") as Texture;
					}
					else{
						renderer.sharedMaterial.mainTexture = Resources.Load("DragonFrontFace") as Texture;
					}
				}
			}
		}
	}
	void Update () {
		if(!eye) return;
		// renderer.material gives this renderer its own material instance, so the alpha fade stays
		// per object.
		Color tmpColor = renderer.material.color;
		if(rampUp) {
			if(tmpColor.a < 1f){
				tmpColor.a = Mathf.Clamp01(tmpColor.a + Time.deltaTime*rateMult);
			}
			else {
				// The ramp ends the frame after alpha reaches 1; with rateMult 2 a full fade-in
				// from 0 takes about half a second.
				rampUp = false;
			}
		}
		// Fades out whenever not ramping, including the same frame the ramp ends.
		if(!rampUp && tmpColor.a > 0f){
			tmpColor.a = Mathf.Clamp01(tmpColor.a - Time.deltaTime*rateMult);
		}
		renderer.material.color = tmpColor;
	}
}
