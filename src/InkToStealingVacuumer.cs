/*
 * Sends an ink object from the pen tip to a point near the top of the screen, then ends its trail
 * and destroys it. Start places the ink 10 units behind the pen tip, on the side away from the
 * target. Update slerps from that moving start point to the target, and both points are recomputed
 * each frame.
 */
using UnityEngine;

public class InkToStealingVacuumer : MonoBehaviour {
        Pen pen;
        Transform penEnd;
        Vector3 startPos;
        float startTime;
        float curTime;
        Vector3 targetPos;
        Vector3 dVector;
        int duration = 20;
        
        float circleSize;
        float rotDir;
        Vector3 endPos;
        
    
        void Start () {
        
                pen = (Pen)GameHandler.instance.pen.GetComponent (typeof(Pen));
                penEnd = GameHandler.instance.penEnd.transform;
                startTime = Time.realtimeSinceStartup;
                
                dVector = targetPos - startPos;
                curTime = 0;
                circleSize = Random.RandomRange (3f, 20f);
                rotDir = Random.RandomRange (-1.0f, 1.0f);
                
                // The target sits 35 pixels right of screen centre and 130 below the top, at the
                // depth of the world z = 0 plane for a camera at negative z looking along +z.
                endPos = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width * 0.5f + 35, Screen.height - 130, -Camera.main.transform.position.z));
                transform.position = pen.penPosition + penEnd.localPosition;
                transform.position = transform.position - (endPos - transform.position).normalized * 10;
                
        }
        
        void Update () {
        
                
                Vector3 startPos = pen.penPosition + penEnd.localPosition;
                // This uses last frame's endPos, since endPos is only refreshed on the next line.
                startPos = startPos - (endPos - transform.position).normalized * 10;
        
        
                endPos = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width * 0.5f + 35, Screen.height - 130, -Camera.main.transform.position.z));
                if (curTime > duration) {
                        gameObject.GetComponent ("TimedTrail").SendMessage ("Kill", null, SendMessageOptions.RequireReceiver);
                        Destroy (gameObject);
                }
                // prop reaches 1 at a third of duration. With duration 20, the ink arrives when
                // curTime passes about 6.67 and then rests at endPos until curTime exceeds 20.
                float prop = 3 * curTime / duration;
                if (prop > 1) {
                        prop = 1;
                }
                // Vector3.Slerp rotates between the two vectors as directions from the world
                // origin while interpolating their lengths, so the path curves around the origin
                // instead of running straight.
                transform.localPosition = Vector3.Slerp (startPos, endPos, prop);
                curTime += Time.realtimeSinceStartup - startTime;
                
                
        }
}
