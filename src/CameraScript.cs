using UnityEngine;

public class CameraScript : MonoBehaviour
{
	private Transform target;
	private Vector3 offset;
	
	// From now on the camera follows the target, keeping its distance from it.
	public void SetupForRagdoll(Transform ragdoll)
	{
		target = ragdoll;
		offset = transform.position - target.position;
	}
	
	void LateUpdate()
	{
		if (target != null)
		{
			transform.position = target.position + offset;
		}
	}
}
