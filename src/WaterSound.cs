/*
 * Plays a splash when a falling body enters this trigger fast enough; OnTriggerEnter picks the
 * clip and position, and the next Update plays it through Tools.MakeSoundObject.
 */
using UnityEngine;

public class WaterSound : MonoBehaviour
{

    public AudioClip hardSplash;
    public AudioClip softSplash;
    bool waterHit;
    Vector3 colPos;
    AudioClip playClip;
    void Update()
    {
        if (waterHit)
        {
            Tools.MakeSoundObject(gameObject, colPos, playClip, 200);
            waterHit = false;
        }
    }



    void OnTriggerEnter(Collider collider)
    {
        // Downward speed: y of -30 gives 30, a soft splash; 50 or more gives the hard one; 10 or
        // less, nothing.
        float vel = (collider.attachedRigidbody.velocity.y)*-1f;
        if (vel > 10f)
        {

            if (vel > 10f && vel < 50f)
                playClip = softSplash;
            else
                playClip = hardSplash;


            colPos = collider.transform.position;
            waterHit = true;
        }
    }
}
