/*
 * Each frame, keeps its object's local position on the line from startPos to endPos at the scroll
 * area's T, so a T of 0.5 puts it midway.
 */
using UnityEngine;

[AddComponentMenu("User Interfaces/Scroll Actor")]

public class ScrollActor : MonoBehaviour
{
	public ScrollArea scrollArea = null;
	public Vector3 startPos = Vector3.zero;
	public Vector3 endPos = Vector3.zero;
	
	private void Start()
	{
		Utils.Assert(scrollArea != null, "There is no scroll area attached to " + gameObject.name);
		transform.localPosition = Vector3.Lerp(startPos, endPos, scrollArea.T);
	}

	private void Update()
	{
		transform.localPosition = Vector3.Lerp(startPos, endPos, scrollArea.T);
	}
}
