/*
 * Delays a one-shot sound until Metronom's beatSub8Counter next changes, then plays it once with a
 * volume from its 2D distance to the GameHandler's audio listener and removes itself after the
 * clip's length. audioClip, pos and soundDist are public and must be set before that beat.
 */
using UnityEngine;

public class WaitForMetronome : MonoBehaviour
{
    int oldBeatSub8 = 0;
    public AudioListener audioListener;
    public AudioClip audioClip;
    public bool played;
    public int soundDist;
    public Vector3 pos;
    float volume = 1f;
	
    void Start()
    {
        if (GameHandler.instance == null)
            return;

        // Baseline counter; the sound waits until the counter differs from it.
        oldBeatSub8 = Metronom.getInstance().beatSub8Counter;
        audioListener = GameHandler.instance.audioListener;
    }

    void Update()
    {

        if (GameHandler.instance == null)
            return;
        if (audioListener == null)
            return;

        if (Metronom.getInstance())
        {
            int curBeatSub8 = Metronom.getInstance().beatSub8Counter;
            if (oldBeatSub8 != curBeatSub8 && !played)
            {

                // played makes later beats do nothing while the component waits to be destroyed.
                played = true;

                float dist;
                float vol;
                Vector2 pA = new Vector2(pos.x, pos.y);
                Vector2 pB = new Vector2(audioListener.transform.position.x, audioListener.transform.position.y);
                dist = Vector2.Distance(pA, pB);
                // Linear falloff: with soundDist 200, a distance of 50 gives 0.75 and a distance
                // of 200 gives 0.
                vol = (dist / soundDist * -1) + 1;
                vol = vol * volume;
                Object.Destroy(this, audioClip.length);
                // The clip is placed 1% of the way from the listener toward pos, so it sounds
                // almost at the listener and vol supplies the distance falloff.
                AudioSource.PlayClipAtPoint(audioClip, audioListener.transform.position + (pos - audioListener.transform.position) * 0.01f, vol);
            }

            oldBeatSub8 = curBeatSub8;
        }
    }
}
