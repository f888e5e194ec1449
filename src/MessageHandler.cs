/*
 * Keeps a single instance alive across scene loads and reachable through a static field, and
 * records through the showing flag that one of the first three Show calls has requested a message.
 */
using UnityEngine;

public class MessageHandler : MonoBehaviour
{
	public static MessageHandler instance;
	
	public GUIStyle gs;

	string messageString;
	string actionStr = "";

	public bool showing;
	
	public Texture2D tex;
	
	float startVolume = 1.0f;
	
	// Use this for initialization
	void Awake ()
	{
		GameObject.DontDestroyOnLoad(this);
		// Set in Awake, so other scripts can already reach it from their Start methods.
		MessageHandler.instance = this;
		
		this.gs = new GUIStyle();
	}
	
	void Start ()
	{
	}
	
	
	public enum Message
	{
		m_7_1_1,
		m_8_10,
		m_8_11,
		m_7_2_19,
		m_7_2_20,
	}
	
	public static Message message;
	
	public void Show7_1_1()
	{
		this.showing = true;
	}

	public void Show8_10(int blocks)
	{
		this.showing = true;
	}
	
	public void Show8_11()
	{
		this.showing = true;
	}
	
	public void Show7_2_19()
	{
	}
	
	public void Show7_2_20()
	{
	}
	
	public void GotoDataManagement()
	{
	}
	
	void OnGUI ()
	{		
	}
	
	public void Update()
	{
	}
	
	public void CheckForNunchuck()
	{
	}
	
	public void Hide()
	{
	}
	
	
}
