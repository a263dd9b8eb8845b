/*
 * Destroys its own GameObject delay seconds after Start; the delay defaults to one second.
 */
using UnityEngine;

public class DeleteParticles : MonoBehaviour {

	public float delay = 1f;
	
	private void 	Start ()
	{
		Destroy (gameObject, delay);
	}
}
