using UnityEngine;
using System.Collections;

/// <summary>
/// Named message channels: behaviours listen on a channel, and Send calls a method on every
/// listener of that channel that is still in the scene.
/// </summary>
public class Message : MonoBehaviour
{
	public static Message Instance;
	
	private Hashtable channels;
	
	public void Init()
	{
		Message.Instance = this;
		
		// GameHandler calls Init again whenever it searches the scene, so the listeners are kept.
		if (channels == null)
		{
			channels = new Hashtable();
		}
	}
	
	public void Listen(string channel, MonoBehaviour listener)
	{
		ArrayList listeners = (ArrayList) channels[channel];
		
		if (listeners == null)
		{
			listeners = new ArrayList();
			channels[channel] = listeners;
		}
		
		if (!listeners.Contains(listener))
		{
			listeners.Add(listener);
		}
	}
	
	public void Send(string channel, string method, object param)
	{
		ArrayList listeners = (ArrayList) channels[channel];
		
		if (listeners == null) return;
		
		for (int i = 0; i < listeners.Count; i++)
		{
			MonoBehaviour listener = (MonoBehaviour) listeners[i];
			
			// A destroyed listener compares equal to null.
			if (listener != null)
			{
				listener.SendMessage(method, param, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
