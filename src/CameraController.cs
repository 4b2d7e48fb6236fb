/*
 * Shakes the camera vertically for about one second: each frame the coroutine adds the curve value
 * at the elapsed time, scaled by lean, to the world height, then restores the starting local
 * position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraController : MonoBehaviour
{
	[SerializeField]
	private AnimationCurve curve;
	private Transform parentTransform;
	
	[SerializeField]
	private float lean = 2;
	
	private void Awake () {
		parentTransform = transform.parent;
	}
	
	public void StartShaking(){
		StartCoroutine(Shake());
	}
	
	private IEnumerator Shake()
	{
		Vector3 startLocalPos = transform.localPosition;
		Vector3 startGlobalPos = transform.position;
		Vector3 parentMovementDelta = parentTransform.position; //initialize to anything
		Vector3 parentsPrevDelta = parentTransform.position;
		
		for (float perc = 0; perc <= 1; )
		{
			parentMovementDelta = parentTransform.position - parentsPrevDelta;
			parentsPrevDelta = parentTransform.position;
			
			perc += Time.deltaTime;
			transform.position = transform.position + new Vector3(0, curve.Evaluate(perc), 0) * lean;
			yield return null;
		}
		
		// Resetting the local rather than the world position keeps the camera in place relative to
		// a parent that moved during the shake.
		transform.localPosition = startLocalPos;
	}
}
