/*
 * Flies an emitting ink object to a fixed point near the top of the screen and removes it later.
 * For duration units of curTime it eases toward that point, which is recomputed from the main
 * camera each frame. It stops emitting once within about 4.47 units of the point, and destroys
 * itself when curTime passes duration + 250.
 */
using UnityEngine;

public class InkGoFromPenToCheckPoint : MonoBehaviour {
        Transform penEnd;
        Vector3 startPos;
        float startTime;
        float curTime;
        Vector3 targetPos;
        Vector3 dVector;
        int duration = 5;
        
        float circleSize;
        float rotDir;
        Vector3 checkPointPos;
        
    
        void Start () {
                checkPointPos = GameHandler.instance.spawnPoint;
                startTime = Time.realtimeSinceStartup;
                
                dVector = targetPos - startPos;
                curTime = 0;
                circleSize = Random.RandomRange (10f, 100f);
                rotDir = Random.RandomRange (-1.0f, 1.0f);	
                
        }
        
        void Update () {
                if (GameHandler.instance.cam == null)
                        return;
                Camera cam = Camera.main;
                // The screen point sits 250 pixels left of centre and 40 below the top; on a 1024
                // × 768 screen that is (262, 728). Using the negated camera z as depth puts the
                // world point on the z = 0 plane for a camera at negative z looking along +z.
                Vector3 pos = new Vector3 (Screen.width * 0.5f - 250, Screen.height - 40, -Camera.main.transform.position.z);
                
                        pos = cam.ScreenToWorldPoint (pos);
                
                Vector3 backDiff = transform.position - pos;
                startPos = transform.position;
                dVector = pos - transform.position;
                float sqrDist = backDiff.sqrMagnitude;
                if (curTime < duration) {
                        particleEmitter.emit = true;
                        transform.localPosition = new Vector3 (Tween.easeInRegular (curTime, startPos.x, dVector.x, duration), Tween.easeInRegular (curTime, startPos.y, dVector.y, duration), Tween.easeInRegular (curTime, startPos.z, dVector.z, duration));
                        
                } else if ((curTime > duration + 250)) {
                        // Between duration and duration + 250 the object stays put without moving;
                        // only after that is it destroyed.
                        Destroy (gameObject);
                }
                
                curTime += Time.realtimeSinceStartup - startTime;
                
                // backDiff was measured before this frame's move, so the check uses last frame's
                // position; a sqrDist of 20 is a distance of about 4.47 units.
                if (sqrDist < 20)
                        particleEmitter.emit = false;
                
                
        }
}
