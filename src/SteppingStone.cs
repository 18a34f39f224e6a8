/*
 * A map button for one level, holding the puzzle, the level and the progress flags that
 * MapSelector fills in; it picks its material from those flags and, when pressed, selects its
 * level in GameDB and moves the map selection to it.
 */
using UnityEngine;

public class SteppingStone : PushButton {
	public string puzzleName;
	public int index;
	public int levelID;
	public bool isMilestone = false;
	public bool isVisited = false;
	public bool isMissing = false;
	public bool isNext = false;

	public Material normalStone;
	public Material visitedStone;
	public Material visitedMissing;
	public Material milestone;
	public Material nextStone;

	public override void DoUpdateButtonState() {
		Vector3 pos = this.gameObject.transform.localPosition;
		pos.z = -11f;
		this.gameObject.transform.localPosition = pos;
		IsActive = false;
		// Later checks override earlier ones: milestone beats next, next beats visited-missing,
		// which beats visited, then normal. The stone is clickable only when visited or next.
		NormalMaterial = normalStone;
		if(isVisited) {
			NormalMaterial = visitedStone;
			if(isMissing) {
				NormalMaterial = visitedMissing;
			}
		}
		if(isNext) {
			NormalMaterial = nextStone;
		}
		if(isMilestone) {
			NormalMaterial = milestone;
		}
		IsActive = isVisited || isNext;

		base.DoUpdateButtonState();
	}
	public override void DoButtonAction() {
		GameDB.Instance.SetPuzzle(puzzleName);
        GameDB.Instance.SetLevelDB(levelID);

		// The selector's setter decides whether the pieces walk or snap to this stone.
		MapSelector.Instance.CurrentLevelIndex = index;
		GameDB.Instance.CurrentLevelIndexAbsolute = index;

		GameAudio.PlaySoundEffect(GameAudio.SoundEffect.ButtonPress,1f, AudioManager.AudioPriority.Normal);
		base.DoButtonAction();
	}
}
