/*
 * Pushes the Rigidbody sideways with a random force. Integer Random.Range excludes its maximum, so
 * x runs from -40 to 39.
 */
using UnityEngine;

public class misca_funia : MonoBehaviour {

	void Start () {
		
	}

	void misca() {
		gameObject.GetComponent<Rigidbody> ().AddForce (new Vector3 (Random.Range (-40, 40), 0, 0));
	}
}
