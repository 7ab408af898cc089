using UnityEngine;

public class ObjectScript : MonoBehaviour
{
	// Sent by the goat's ExplosionDamage with the goat's position.
	void AddExplosionForce(Vector3 position)
	{
		// The blast reaches 50 from its origin, as in ExplosionDamage.
		rigidbody.AddExplosionForce(1000, position, 50.0f);
	}
	
	void OnCollisionEnter(Collision other)
	{
		// Only the goat running into the object scores it.
		if (other.gameObject == GoatController.SharedController().gameObject)
		{
			GoatController.SharedController().Hit(name);
		}
	}
}
