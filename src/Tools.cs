/*
 * Collects static helpers for scene objects: parent component search, recursive activation,
 * renderer toggling, delayed calls made by adding DelayedCall components to the Tools object, 2D
 * bounds tests, time formatting through Consts with the current language, sound component setup,
 * and word wrapping. The static instance set in Awake is needed by Invoke and by the position-only
 * MakeSoundObject.
 */
using UnityEngine;

public class Tools : MonoBehaviour
{
	public static Tools instance;
	
	public void Awake()
	{
		Tools.instance = this;
	}
	
	public static Component GetComponentInParents(Transform t, string type)
	{
		Component result = null;
		// Starts at the parent, so a component on t itself is never returned; the result is null
		// when no ancestor has one.
		while(t.parent != null && result == null)
		{
			t = t.parent;
			result = t.gameObject.GetComponent(type);
		}
		
		return result;
	}
	
	public static Component GetComponentInParents(Transform t, System.Type type)
	{
		Component result = null;
		while(t.parent != null && result == null)
		{
			t = t.parent;
			result = t.gameObject.GetComponent(type);
		}
		
		return result;
	}
	
 
	public static void DeActivateObjectAndChildren(GameObject go)
	{
		int i;
		for(i = 0; i < go.transform.GetChildCount(); i++)
		{
			// Children are handled before the object itself, depth first, down the whole
			// hierarchy.
			Tools.DeActivateObjectAndChildren(go.transform.GetChild(i).gameObject);
		}
		
		go.active = false;
	}

	public static void ActivateObjectAndChildren(GameObject go)
	{
		int i;
		for(i = 0; i < go.transform.GetChildCount(); i++)
		{
			Tools.ActivateObjectAndChildren(go.transform.GetChild(i).gameObject);
		}
		
		go.active = true;
	}

	public static void DeActivateRendererInChildren(GameObject go)
	{
		// GetComponentsInChildren includes the object's own renderer as well.
		foreach (Renderer r in go.GetComponentsInChildren(typeof(Renderer)))
		{
			r.enabled = false; 
		}
	}

	public static void ActivateRendererInChildren(GameObject go)
	{
		foreach (Renderer r in go.GetComponentsInChildren(typeof(Renderer)))
		{
			r.enabled = true; 
		}
	}
	
	
	public static void Invoke(string method, float delay, GameObject target)
	{
		// Returns without scheduling anything when no Tools instance exists.
		if(Tools.instance == null)
			return;
		
        // Each call adds a new DelayedCall component, so repeated calls stack rather than replace
        // one another.
        DelayedCall dc = (DelayedCall)Tools.instance.gameObject.AddComponent(typeof(DelayedCall));
        dc.delay = delay;
        dc.message = method;
        dc.target = target;
    }
	
	public static void Invoke(string method, float delay, GameObject target, bool runInFreezeMode)
	{
        DelayedCall dc = (DelayedCall)Tools.instance.gameObject.AddComponent(typeof(DelayedCall));
        dc.delay = delay;
        dc.runInFreezeMode = runInFreezeMode;
        dc.message = method;
        dc.target = target;
    }

	public static void Invoke(string method, UnityEngine.Object param, float delay, GameObject target, bool runInFreezeMode)
	{
        DelayedCall dc = (DelayedCall)Tools.instance.gameObject.AddComponent(typeof(DelayedCall));
        dc.delay = delay;
        dc.runInFreezeMode = runInFreezeMode;
        dc.message = method;
        dc.target = target;
		dc.param = param;
    }

	public static bool BoundsIntersect(Bounds b1, Bounds b2)
	{
	    float min1x = b1.center.x-b1.extents.x;
		float min2x = b2.center.x-b2.extents.x;
	    float max2x = b2.center.x+b2.extents.x;
		float max1x = b1.center.x+b1.extents.x;
		
		float min1y = b1.center.y-b1.extents.y;
		float min2y = b2.center.y-b2.extents.y;
	    float max2y = b2.center.y+b2.extents.y;
		float max1y = b1.center.y+b1.extents.y;

		// Compares only x and y, ignoring z, and touching edges count as intersecting. For
		// example, x ranges 0–2 and 2–4 overlap when the y ranges also meet.
		return (min1x <= max2x && max1x >= min2x && min1y <= max2y && max1y >= min2y);
	}

	public static bool PointInsideBounds(Vector3 p, Bounds bounds)
	{
		// This is the same 2D test as above, inclusive on the borders, with z ignored.
		return(p.x >= bounds.center.x-bounds.extents.x && p.x <= bounds.center.x+bounds.extents.x && p.y >= bounds.center.y-bounds.extents.y && p.y <= bounds.center.y+bounds.extents.y);
	}
	
	public static string ConvertSecsToTime(int secs)
	{
		string result = "";
		
		// Minutes are not capped at 60: 125 gives "2:05", and 3700 gives "61:40".
		int mins = secs / 60;
		int remainder_secs = secs % 60;
		
		result = ""+mins+":";
		
		if(remainder_secs < 10)
			result += "0";
		
		result += ""+remainder_secs;
		
		return result;
	}
	
	public static string ConvertSecsToHoursMinuts(int secs)
	{		
		int hours = secs / 3600;
		// Leftover seconds are dropped: 3725 gives hours 1 and mins 62−60=2, printed as "1", the
		// hours suffix, "02" and the minutes suffix.
		int mins = (secs / 60) - (hours * 60);
		
		string minsStr = ""+mins;
		if(minsStr.Length == 1) minsStr = "0"+minsStr;
		return ""+hours+Consts.shortForHours[SettingsHandler.GET_LANGUAGE()]+minsStr+Consts.shortForMin[SettingsHandler.GET_LANGUAGE()];
	}
	
	public static void AddSound(GameObject go, AudioClip clip, bool looping, bool autoplay, float volume, int soundDist)
	{
		if(clip == null)
			return;
		
		AudioSource aus = (AudioSource)go.AddComponent(typeof(AudioSource));
		aus.playOnAwake = false;
		// A rolloff factor of 0 keeps the volume independent of distance from the listener.
		aus.rolloffFactor = 0.0f;
		aus.loop = false;
		
		// The looping, autoplay, volume and distance settings are handed to the Audio component
		// rather than to the AudioSource.
		Audio a = (Audio)go.AddComponent(typeof(Audio));
		aus.clip = clip;
		a.looping = looping;
		a.autoPlay = autoplay;
		a.volume = volume;
		a.soundDist = soundDist;
		a.externalControl = true;
	}
	
	public static void MakeSoundObject(GameObject go, Vector3 pos, AudioClip clip, int soundDist)
	{
		if(clip == null)
			return;
		
		// check if already have waitForMetronome
		if(go.GetComponent(typeof(WaitForMetronome)) != null)
			return;
		
		WaitForMetronome w4m = (WaitForMetronome)go.AddComponent(typeof(WaitForMetronome));
		w4m.audioClip = clip;
		w4m.soundDist = soundDist;
		w4m.pos = pos;
	}

	public static void MakeSoundObject(Vector3 pos, AudioClip clip, int soundDist)
	{
		if(clip == null)
			return;
		
		if(GameHandler.instance == null || Tools.instance == null)
			return;
		
		// Attaches to the shared Tools object, so several of these can coexist there.
		WaitForMetronome w4m = (WaitForMetronome)Tools.instance.gameObject.AddComponent(typeof(WaitForMetronome));
		w4m.audioClip = clip;
		w4m.soundDist = soundDist;
		w4m.pos = pos;
	}
	
	public static string MakeMultiline(string _str, int _charsPerLine)
	{
		// Splits only on single spaces, so two spaces in a row produce an empty word.
		string[] words = _str.Split(new char[]{' '});
		
		string result = "";
		
		string line = "";
		
		int i;
		for(i = 0; i < words.Length; i++)
		{
			// check if current line would be too long with the next word too
			if(line.Length + words[i].Length > _charsPerLine && !words[i].Contains("\n"))
			{
				line = "";
				result += "\n";
				// append to the beginning of a new line
			}
			else
			{
				// just append
				if(i != 0)
					result += " ";
			}
			
			line += words[i];
			result += words[i];
			
			// manual line break
			if(line.Contains("\n"))
				line = "";
		}
		return result;
	}
}
