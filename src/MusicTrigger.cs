/*
 * When the object named Max enters this trigger, writes its loop area and layer flags into the
 * MusicLooper found under the soundController object; the area change waits for MusicLooper's next
 * even measure.
 */
using UnityEngine;

public class MusicTrigger : MonoBehaviour {
	

	
	public int LoopArea = 0;
	public bool basOn = true;
	public bool trommeOn = true;
	public bool mid1On = true;
	public bool melodiOn = true;
	
	void  OnTriggerEnter ( Collider collider ){
		if (collider.gameObject.name == "Max"){
			MusicLooper soundController = (MusicLooper) GameObject.Find("soundController").GetComponentInChildren(typeof(MusicLooper));
			
			soundController.tempLoopArea = LoopArea;
			
			// These flags act at the next ResetLoops, choosing which layers it starts and stops.
			soundController.mid1Play = mid1On;
			soundController.melodiPlay = melodiOn;
			soundController.trommePlay = trommeOn;
			soundController.basPlay = basOn;
		
		}
	}
	
	
	public void  OnDrawGizmos (){
		Gizmos.DrawIcon(transform.position, "soundchanger.tif" );
	}
}
