/*
 * Removes its game object duration seconds after Start runs.
 */
using System;
using UnityEngine;

public class DestroyObjectTimed : MonoBehaviour
{
	private void Start()
	{
		Destroy(gameObject, duration);
	}

	private void Update()
	{
	}

	public float startTime;

	public float duration = 5f;
}
