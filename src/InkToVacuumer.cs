/*
 * Pulls an ink object toward the monster along a shrinking spiral, then ends its trail and
 * destroys it once curTime passes duration. Each Update eases from the current position toward the
 * monster plus a circular offset, so the ink keeps up with a moving monster.
 */
using UnityEngine;

public class InkToVacuumer : MonoBehaviour {

        public GameObject monster;
        Transform penEnd;
        Vector3 startPos;
        float startTime;
        float curTime;
        Vector3 targetPos;
        Vector3 dVector;
        int duration = 20;
        float circleSize;
        float rotDir;
        
    
        void Start () {
                startTime = Time.realtimeSinceStartup;
                
                dVector = targetPos - startPos;
                curTime = 0;
                circleSize = Random.RandomRange (10f, 100f);
                rotDir = Random.RandomRange (-1.0f, 1.0f);
        }
        
        void Update () {
        
                Vector3 follow = new Vector3 ();
                // With no monster, follow stays the zero vector and the ink heads for the world
                // origin.
                if (monster != null) {
                        Vector3 pos = monster.transform.position;
                        // The offset radius shrinks from circleSize to zero over duration while
                        // turning rotDir full circles; at curTime 5 of 20 with circleSize 40, the
                        // radius is 30.
                        Vector3 circlePos = new Vector3 (circleSize * (1 - curTime / duration) * Mathf.Cos (curTime / duration * 2 * Mathf.PI * rotDir), circleSize * (1 - curTime / duration) * Mathf.Sin (curTime / duration * 2 * Mathf.PI * rotDir), 0);
                        follow = pos + circlePos;
                }
                
                startPos = transform.position;
                dVector = follow - transform.position;
                
                if (curTime > duration) {
                        // RequireReceiver makes Unity log an error if nothing on the object
                        // handles Kill.
                        gameObject.GetComponent ("TimedTrail").SendMessage ("Kill", null, SendMessageOptions.RequireReceiver);
                        Destroy (gameObject);
                }
                transform.localPosition = new Vector3 (Tween.easeInRegular (curTime, startPos.x, dVector.x, duration), Tween.easeInRegular (curTime, startPos.y, dVector.y, duration), Tween.easeInRegular (curTime, startPos.z, dVector.z, duration));
                
                curTime += Time.realtimeSinceStartup - startTime;
                
                
        }
}
