/*
 * Plays a sound once when a collider named TriggerObject enters, re-arming when the maxDeath
 * message arrives; Start registers for that message and HandleMaxDeath clears hasPlayed.
 */
using UnityEngine;

public class SoundTrigger : MonoBehaviour
{
    public string TriggerObject;
    public AudioClip sound;
    bool hasPlayed;
    void Start() {
        Message.Instance.Listen("maxDeath", this);
    }

    void OnTriggerEnter(Collider coll)
    {
        // The name match is exact, and hasPlayed blocks repeats.
        if (coll.gameObject.name == TriggerObject && !hasPlayed) {
            Debug.Log("makesound");
            Tools.MakeSoundObject(gameObject, transform.position, sound, 250);
            hasPlayed = true;
        }
    }

    public void HandleMaxDeath()
    {
        hasPlayed = false;
    }

    public void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "soundchanger.tif");
    }
}
