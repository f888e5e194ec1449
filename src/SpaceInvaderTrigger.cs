/*
 * Destroys this invader when a drawing touches it, reports the hit to the SpaceInvadersGimmick two
 * levels up, and deletes that drawing.
 */
using UnityEngine;

public class SpaceInvaderTrigger : MonoBehaviour {

	public GameObject explosion;
	SpaceInvadersGimmick sig;
	// Use this for initialization
	void Start () {
		sig = (SpaceInvadersGimmick)transform.parent.parent.GetComponent(typeof(SpaceInvadersGimmick));
	}
	public void OnTriggerEnter(Collider col) {
		if(col.gameObject.tag == "Drawings") {
			Instantiate(explosion,transform.position,Quaternion.identity);
			sig.HitObject();
			// Destroy is deferred, so the lines below still run.
			Destroy(gameObject);
			Drawing tempDrawing = (Drawing)Tools.GetComponentInParents(col.collider.gameObject.transform,"Drawing");
			tempDrawing.Delete(true);
		}
	}
}
