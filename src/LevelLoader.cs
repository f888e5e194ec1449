using UnityEngine;

/// <summary>
/// Shows a picture from a shuffled sequence and starts loading the next level once the fade-in has
/// finished.
/// </summary>
public class LevelLoader : MonoBehaviour
{	
	private float timeLoaded;
	private bool loadInited = false;
	public MeshRenderer mr;
	public ChangeText loadingText;

	// Use this for initialization
	void Start () 
	{
		// The language index must be in range for Consts.loading. It is 0 when no SettingsHandler
		// exists yet.
		this.loadingText.text = Consts.loading[SettingsHandler.GET_LANGUAGE()];
		
		this.timeLoaded = Time.realtimeSinceStartup;
		
		// get new random screen from array
		LoadHandler.instance.loadScreenArrayPos++;
		
		// if the screen array has reached its end, start again
		if(LoadHandler.instance.loadScreenArrayPos >= LoadHandler.instance.loadScreenArray.Length)
			LoadHandler.instance.loadScreenArrayPos = 0;
		

		// The values in loadScreenArray are material slots, so this renderer needs at least 8
		// shared materials for the default values 1 to 7.
		Material newMat = this.mr.sharedMaterials[ LoadHandler.instance.loadScreenArray[ LoadHandler.instance.loadScreenArrayPos ] ];

		this.mr.materials = new Material[1];
		this.mr.material = newMat;
		
		// fade in
		Transition.instance.TransIn("ExecLoad", this.gameObject);
	}
	
	/// <summary>
	/// Called by name from Transition.TransIn, so renaming it breaks the callback.
	/// </summary>
	void ExecLoad()
	{
		LoadHandler.instance.LoadLevel();
		this.loadInited = true;
	}
}
