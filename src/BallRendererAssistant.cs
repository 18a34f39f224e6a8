/*
 * Calls Setup(5, false, false) once when Unity starts the component.
 */
using UnityEngine;

using BallType = BallRenderer.BallType;

public class BallRendererAssistant : MarbleAtlas {
	
	private void Start () {
		Setup(5, false, false);
	
	}
}
