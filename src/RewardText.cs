/*
 * Floating reward label: SetText shows the localized string for a key on its text mesh and
 * optional shadow, and each frame the object rises while both fade.
 */
using UnityEngine;

public class RewardText : MonoBehaviour {
	
	public float raiseRate = 1.0f;
	public float fadeRate = 1.0f;
	
	public TextMesh shadow = null;
	
	private bool time = false;
	
	private float alpha = 1.0f;
	
	public void SetText(string text)
	{
		TextMesh tm = GetComponent(typeof(TextMesh)) as TextMesh;
		
		tm.text = Localize.GetString(text, null);
		
		if (shadow)
			shadow.text = tm.text;
	}
	
	// Update is called once per frame
	void Update () {
		
		// Checks the alpha written on the previous frame; with fadeRate 1 it drops below 0.1 after
		// about 0.9 s and the object destroys itself.
		if (renderer.material.color.a < 0.1f)
		{
			DestroyObject(gameObject);
			return;
		}
		
		Vector3 pos = transform.position;
		
		pos.y += Time.deltaTime * raiseRate;
		
		alpha -= Time.deltaTime * fadeRate;
		
		Color c = renderer.material.color;
		c.a = alpha;
		
		transform.position = pos;
		renderer.material.color = c;
		
		if (shadow)
		{
			c = shadow.renderer.material.color;
			c.a = alpha;
			shadow.renderer.material.color = c;
		}
	}
}
