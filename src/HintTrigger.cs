/*
 * Trigger volume that keeps one of the Hints flags for jump, draw or pause set while
 * GameHandler.instance.max is inside. Entering or leaving clears all three flags.
 */
using UnityEngine;

public class HintTrigger : MonoBehaviour 
{
	public enum ButtonHint
	{
		JUMP,
		DRAW,
		PAUSE
	}
	public ButtonHint hint;

	bool ShowHint;
    void OnTriggerEnter(Collider other)
	{
		if(other.gameObject ==  GameHandler.instance.max)
		{
			Debug.Log("SHOW HINT!!!S");
			Hints.instance.showDrawHint = false;
			Hints.instance.showJumpHint = false;
			Hints.instance.showPauseHint = false;
			ShowHint = true;
			
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if(other.gameObject ==  GameHandler.instance.max)
		{
			Debug.Log("HIDE HINT!!!S");
			ShowHint = false;
			Hints.instance.showDrawHint = false;
			Hints.instance.showJumpHint = false;
			Hints.instance.showPauseHint = false;
		
		}
	}

	void Update () 
	{
	// The flag is set again every frame, so it returns even after another trigger's enter or exit
	// has cleared it.
	if (!ShowHint)
        {
            return;
        }
        if (hint == ButtonHint.JUMP)
        {
            Hints.instance.showJumpHint = true;
        }
        else if (hint == ButtonHint.DRAW)
        {
            Hints.instance.showDrawHint = true;
        }
        else if (hint == ButtonHint.PAUSE)
        {
            Hints.instance.showPauseHint = true;
        }
        else
        {
            return;
        }
}
    public void OnDrawGizmos()
    {
        Gizmos.DrawIcon( transform.position , "Hint Icon.tif" );
    }
}
