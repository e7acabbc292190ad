/*
 * Each frame turns the object so its forward axis points back toward the main camera, or along the
 * camera's view when reverseFace is set, with the chosen axis in camera space as up.
 */
using UnityEngine;

public class CameraFacing : MonoBehaviour
{

	private Camera referenceCamera;
	public enum Axis {up, down, left, right, forward, back};
    public bool reverseFace=false; 
	public Axis axis = Axis.up;
	
	public Vector3 GetAxis (Axis refAxis)
	{
		switch (refAxis) {
		   
		case CameraFacing.Axis.down:
			return Vector3.down;
		 
		case CameraFacing.Axis.forward:
			return Vector3.forward;
		 
		case CameraFacing.Axis.back:
			return Vector3.back;
		
		case CameraFacing.Axis.left:
			return Vector3.left;
        
		case CameraFacing.Axis.right:
			return Vector3.right;
        default:
			return Vector3.up;
		}
	}

	void Awake ()
	{
		// Nothing else sets referenceCamera, so it is Camera.main as found at Awake, and Update
		// needs that camera to exist.
		if (referenceCamera == null) {
			referenceCamera = Camera.main;
		}
	}

	void Update ()
	{
        Vector3 targetPos = transform.position + referenceCamera.transform.rotation * (reverseFace ? Vector3.forward : Vector3.back);
		Vector3 targetOrientation = referenceCamera.transform.rotation * GetAxis (axis);

		transform.LookAt (targetPos, targetOrientation);
	}
}
