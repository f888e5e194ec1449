/*
 * Animates a bar made of this object's renderer plus child 0, the fill, and child 1. Update drives
 * three frame-counted states: a fade in over COUNT_TO frames, a fade out over COUNT_TO frames, and
 * a fill over FILL_COUNT_TO frames. The fades share count, so FadeIn and FadeOut each reset it and
 * clear the other flag. A finished fade in schedules FadeOut two seconds later through
 * Tools.Invoke. Durations are counted in frames, so their length in seconds depends on the frame
 * rate.
 */
using UnityEngine;

public class Progressbar : MonoBehaviour
{
	private bool fadeIn;
	private bool fadeOut;
	private bool filling;

	private int count;
	private int fillCount;
	
	private int COUNT_TO = 30;
	private int FILL_COUNT_TO = 60;
	
	private float fillTo;
	private float fillFrom;
	
	private Vector3 origPos;
	
	void Start()
	{
		this.origPos = this.transform.GetChild(0).localPosition;
		// Starts fully transparent until FadeIn is called.
		this.Hide();
	}
	
	void Update()
	{
		if(this.fadeIn)
			this.FadeInExec();
		
		if(this.fadeOut)
			this.FadeOutExec();
		
		if(this.filling)
			this.FillInExec();
	}

	public void SetScale(float percentage)
	{
		// Resets child 0 to local x 4.8, then shifts it in world space by 9.6 times the percentage
		// and scales its width by the percentage; for example, 0.5 moves it 4.8 units and halves
		// its width.
		this.transform.GetChild(0).localPosition = new Vector3(4.8f, 0.0f, 0.0f);
		this.transform.GetChild(0).position += new Vector3(9.6f * percentage, 0.0f, 0.0f);
		this.transform.GetChild(0).localScale = new Vector3(percentage, 1.0f, 1.0f);
	}
	
	private void FillInExec()
	{
		// The counter rises before it is used, so the first frame samples step 1 and the last
		// samples step 60, after which filling stops and the counter resets.
		this.fillCount++;
		
		this.SetScale(Tween.easeInOutRegular(this.fillCount, this.fillFrom, this.fillTo, this.FILL_COUNT_TO));
		
		if(this.fillCount >= this.FILL_COUNT_TO)
		{
			this.fillCount = 0;
			this.filling = false;
		}
	}
	
	public void Fill(float _fillFrom, float _fillTo)
	{
		// Clears the visible fill at once, before the first tween frame runs.
		this.SetScale(0.0f);
		this.fillFrom = _fillFrom;
		// fillTo holds the difference, not the target: Fill(0.2, 0.7) stores fillFrom 0.2 and
		// fillTo 0.5, and both go to Tween.easeInOutRegular.
		this.fillTo = _fillTo - _fillFrom;
		this.filling = true;
	}
	
	private void FadeInExec()
	{
		this.count++;
		
		this.renderer.material.color = new Color(1, 1, 1, Tween.easeInOutRegular(this.count, 0, 1, COUNT_TO) );
		this.transform.GetChild(0).renderer.material.color = new Color(1, 1, 1, Tween.easeInOutRegular(this.count, 0, 1, COUNT_TO) );
		this.transform.GetChild(1).renderer.material.color = new Color(1, 1, 1, Tween.easeInOutRegular(this.count, 0, 1, COUNT_TO) );

		
		if(this.count >= COUNT_TO)
		{
			this.count = 0;
			this.fadeIn = false;
			
			// Tools.Invoke schedules nothing when no Tools instance exists, and then the bar stays
			// visible.
			Tools.Invoke("FadeOut", 2.0f, this.gameObject);
		}
	}
	
	public void FadeIn()
	{
		// Starts every part at alpha 0 so the fade rises from fully transparent.
		this.renderer.material.color = new Color(1, 1, 1, 0);
		this.transform.GetChild(0).renderer.material.color = new Color(1, 1, 1, 0);
		this.transform.GetChild(1).renderer.material.color = new Color(1, 1, 1, 0);

		this.count = 0;
		this.fadeOut = false;
		this.fadeIn = true;
	}
	
	private void FadeOutExec()
	{
		this.count++;
		
		this.renderer.material.color = new Color(1, 1, 1, 1 - Tween.easeInOutRegular(this.count, 0, 1, COUNT_TO) );
		this.transform.GetChild(0).renderer.material.color = new Color(1, 1, 1, 1 - Tween.easeInOutRegular(this.count, 0, 1, COUNT_TO) );
		this.transform.GetChild(1).renderer.material.color = new Color(1, 1, 1, 1 - Tween.easeInOutRegular(this.count, 0, 1, COUNT_TO) );
		
		if(this.count >= COUNT_TO)
		{
			this.count = 0;
			this.fadeOut = false;
		}
	}
	
	public void FadeOut()
	{
		this.renderer.material.color = new Color(1, 1, 1, 1);
		this.transform.GetChild(0).renderer.material.color = new Color(1, 1, 1, 1);
		this.transform.GetChild(1).renderer.material.color = new Color(1, 1, 1, 1);

		this.count = 0;
		this.fadeIn = false;
		this.fadeOut = true;
	}
	
	/// <summary>
	/// Makes every part transparent at once, without touching the fade or fill flags.
	/// </summary>
	public void Hide()
	{
		this.renderer.material.color = new Color(1, 1, 1, 0);
		this.transform.GetChild(0).renderer.material.color = new Color(1, 1, 1, 0);
		this.transform.GetChild(1).renderer.material.color = new Color(1, 1, 1, 0);
	}
}
