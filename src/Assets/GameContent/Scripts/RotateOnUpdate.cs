/*
 * Turns target, or this transform if unset, by rotationDelta degrees every frame.
 */
using UnityEngine;

public class RotateOnUpdate : MonoBehaviour {

	public Transform target;
	public Vector3 rotationDelta;

	void Update () {
		target.Rotate( rotationDelta );
	}

	void Start(){
		if( target == null ) target = transform;
	}
}
