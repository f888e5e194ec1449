/*
 * Moves an ink object toward the pen tip along a shrinking spiral, then ends its trail and
 * destroys it. Each Update recomputes the target from the pen position and eases from the current
 * position toward it, so the ink keeps chasing a moving pen.
 */
using UnityEngine;

public class InkFollowPen : MonoBehaviour {
        public Pen pen;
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
                pen = (Pen)GameHandler.instance.pen.GetComponent (typeof(Pen));
                penEnd = GameHandler.instance.penEnd.transform;
                startTime = Time.realtimeSinceStartup;
                
                dVector = targetPos - startPos;
                curTime = 0;
                // circleSize sets the spiral's starting radius; rotDir sets how many full turns it
                // makes over duration, and a negative value turns the other way.
                circleSize = Random.RandomRange (10f, 100f);
                rotDir = Random.RandomRange (-1.0f, 1.0f);
                
        }
        
        void Update () {
            
                Vector3 pos = pen.penPosition + penEnd.localPosition;
                // The offset radius falls linearly to zero over duration. With circleSize 50 and
                // curTime 10 of 20, the radius is 25 and the angle is π × rotDir; at curTime 20
                // the offset vanishes, so the ink meets the pen tip.
                Vector3 circlePos = new Vector3 (circleSize * (1 - curTime / duration) * Mathf.Cos (curTime / duration * 2 * Mathf.PI * rotDir), circleSize * (1 - curTime / duration) * Mathf.Sin (curTime / duration * 2 * Mathf.PI * rotDir), 0);
                Vector3 targetPos = pos + circlePos;
                startPos = transform.position;
                // startPos and dVector restart from the current position each frame, so the easing
                // covers only the remaining gap to the target.
                dVector = targetPos - transform.position;
                
                if (curTime > duration) {
                        gameObject.GetComponent ("TimedTrail").SendMessage ("Kill", null, SendMessageOptions.RequireReceiver);
                        // Destroy takes effect at the end of the frame, so the position update
                        // below still runs once more.
                        Destroy (gameObject);
                }
                transform.localPosition = new Vector3 (Tween.easeOutStrong (curTime, startPos.x, dVector.x, duration), Tween.easeOutStrong (curTime, startPos.y, dVector.y, duration), Tween.easeInRegular (curTime, startPos.z, dVector.z, duration));
                // realtimeSinceStartup keeps advancing while Time.timeScale is 0, so the motion
                // continues during a pause.
                curTime += Time.realtimeSinceStartup - startTime;
                
                
        }
}
