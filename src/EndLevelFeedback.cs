/*
 * Runs the end-of-level results screen. Init prepares it hidden. Once show is set, Update takes
 * the results once through SetScores, which also saves progress and queues popup names. ScoreCount
 * then counts up three stages in order (time, pickups, secrets) on a tick it schedules itself,
 * pausing for achievement sounds and resuming through CountAchievementDelay, and ends by calling
 * ShowButtons. Update handles button choices; the next-level choice first works through the queued
 * popups, each name being sent by SendMessage to the public method of that name.
 */
using UnityEngine;
using System.Collections;

public class EndLevelFeedback : MonoBehaviour 
{
	/// <summary>
	/// Child objects created in Init give the tick and the achievement sound their own AudioSource,
	/// apart from the screen's own audio used by PlaySound and the end music.
	/// </summary>
	private GameObject countSoundHolder;
	private GameObject achievementSoundHolder;
	public AudioClip countSound;
	public AudioClip achievementSound;
	public AudioClip endLevelMusic;
	public float countSoundVol = 0.6f;
	public float musicWaitTime;
	
	/// <summary>
	/// Set by ShowScores. While false, Update only clears counting; once true, Update runs
	/// SetScores once and starts the count.
	/// </summary>
	public bool	show;
	private int score;
	private int maxScore;
	private int secrets_Score;
	private int maxSecret;
	private float trick_score;
	private bool btnsActive;
	Transform feedbackBox;
	public int speedRunTime = 120;
	private float startTime;
	private float totalTime;
	private float totalMinutes;
	private float totalSeconds;
	private string totalSecondsString;
	/// <summary>
	/// Seconds between ScoreCount ticks within one stage.
	/// </summary>
	private float countDelayValue = 0.01f;
	private bool scoresSet;
	private float distanceDrawn;
	private bool counting;
	ChangeText pickupsScore;
	ChangeText secretsScore;
	ChangeText timeScore;
	ChangeText speedRunTimeChangeText;
	ChangeText spinsScore;
	ChangeText inkUsedScore;
	/// <summary>
	/// Names of popup methods queued by SetScores and consumed front to back by Update; it can hold
	/// NewWorldUnlocked twice if both worlds unlock on the same run.
	/// </summary>
	ArrayList popups = new ArrayList();
	int curStage = 1;
	public void Init()
	{
		title.text = Consts.levelComplete[SettingsHandler.GET_LANGUAGE()];
		countSoundHolder = new GameObject("countSoundHolder");
	    countSoundHolder.transform.parent = gameObject.transform;
		countSoundHolder.AddComponent("AudioSource");
		countSoundHolder.audio.clip = countSound;
		countSoundHolder.audio.playOnAwake = false;
		achievementSoundHolder = new GameObject("achievementSoundHolder");
	    achievementSoundHolder.transform.parent = gameObject.transform;
		achievementSoundHolder.AddComponent("AudioSource");
		achievementSoundHolder.audio.clip = achievementSound;
		achievementSoundHolder.audio.playOnAwake = false;

		// Start of the level timer; SetScores subtracts GameHandler.instance.timeNotInLevel from
		// the real time elapsed since here.
		startTime = Time.realtimeSinceStartup;
		
		// EndscreenButton reaches this object through GameHandler.instance.elf to call
		// ActivateButton on mouse-over.
		GameHandler.instance.elf = this;
		scoreObj =  ((Score)GameHandler.instance.cam.gameObject.GetComponent(typeof(Score)) );
		maxScore = scoreObj.maxScore;
		maxSecret = scoreObj.maxSecrets;
		feedbackBox = transform.FindChild("EndLevelFeedback");
		
		pickupsScore = (ChangeText) GameObject.Find("PickupsScore").GetComponent(typeof(ChangeText) );
		pickupsScore.text = "0/" + maxScore;
		secretsScore = (ChangeText) GameObject.Find("SecretsScore").GetComponent(typeof(ChangeText) );
		secretsScore.text = "0/" +  maxSecret;
		timeScore = (ChangeText) GameObject.Find("TimeScore").GetComponent(typeof(ChangeText) );
		speedRunTimeChangeText = (ChangeText) GameObject.Find("SpeedRunTime").GetComponent(typeof(ChangeText) );
		// Scenes 0 and 1 keep the inspector value; scene n reads entry n - 2, so scene 2 reads
		// index 0.
		if(Application.loadedLevel > 1)
		{
			speedRunTime = Consts.fastTimeOnLevels[Application.loadedLevel - 2];
		}
		speedRunTimeChangeText.text = Tools.ConvertSecsToTime(speedRunTime);
		// Starts hidden; ShowScores activates it again.
		Tools.DeActivateObjectAndChildren(gameObject);
	}

	void SetScores()
	{
		// Elapsed real time is rounded, time spent outside the level is subtracted, and the result
		// is rounded up, since the subtracted time can be fractional: 95.6 s rounds to 96, minus
		// 3.4 gives 92.6, kept as 93.
		totalTime = Mathf.Round(Time.realtimeSinceStartup - startTime);
		totalTime -= GameHandler.instance.timeNotInLevel;
		totalTime = Mathf.Ceil(totalTime);
		score = (int) scoreObj.score;
		maxScore = scoreObj.maxScore;
		secrets_Score = scoreObj.secrets;



		scoresSet = true;


		// A cheating run only queues the Cheater popup: nothing is saved, no best time, medal or
		// unlock is checked, and showMedal stays false.
		if(SettingsHandler.Cheating())
		{
			popups.Add("Cheater");
			return;
		}

		if(SaveHandler.instance != null)
		{
			// Save slots sit one below the scene index. The record is read before SaveGame below,
			// so this run is compared with the previous best; a stored 0 counts as no record.
			LevelData levelData = SaveHandler.instance.GetLevelData(Application.loadedLevel-1);
			if(levelData != null &&  levelData.bestTime != 0 && levelData.bestTime > totalTime && totalTime < speedRunTime)
			{
				newBestTime = true;
				popups.Add("NewBestTime");
				Debug.Log("NewBestTime");
			}
		}

		// Beating the target hides the small medal and removes the target-time text; showMedal
		// makes ScoreCount tween in the big medal at the end of the time stage.
		if(totalTime < speedRunTime)
		{
			smallMedal.renderer.enabled = false;
			Destroy(speedRunTimeChangeText.gameObject);
			showMedal = true;
		
		}
	
		for(int i = 0; i < scoreObj.secretsNameArr.Count; i++)
		{
			Debug.Log(i + "secret names= " + scoreObj.secretsNameArr[i]);
		}


		if(SaveHandler.instance != null && !SettingsHandler.Cheating())
		{
			int[] secArr = new int[scoreObj.secretsNameArr.Count];
			scoreObj.secretsNameArr.CopyTo(secArr);
			// Unlock states are checked before and after saving this run, and only flags that turn
			// from false to true queue a popup.
			UnlockChecker uCheckBef = new UnlockChecker();
			uCheckBef.Check(SaveHandler.instance);
			SaveHandler.instance.SaveGame(Application.loadedLevel-1, (int)totalTime, score, secArr);
			UnlockChecker uCheck = new UnlockChecker();
			uCheck.Check(SaveHandler.instance);
			if(!uCheckBef.playgroundUnlocked && uCheck.playgroundUnlocked)
			{
				Debug.Log("PlaygroundUnlocked");
				popups.Add("PlaygroundUnlocked");
			
			}
			if(!uCheckBef.fullMarkerUnlocked && uCheck.fullMarkerUnlocked)
			{
				Debug.Log("FullMarkerUnlocked");
				
				popups.Add("FullMarkerUnlocked");
			}
			if(!uCheckBef.supermaxUnlocked && uCheck.supermaxUnlocked)
			{
				Debug.Log("SuperMaxUnlocked");
				
				popups.Add("SuperMaxUnlocked");
			}

			if(!uCheckBef.speedModeUnlocked && uCheck.speedModeUnlocked)
			{
				Debug.Log("SpeedModeUnlocked");
				
				popups.Add("SpeedModeUnlocked");
			}

			if(!uCheckBef.pirateWorldUnlocked && uCheck.pirateWorldUnlocked)
			{
				Debug.Log("NewWorldUnlocked");
				
				popups.Add("NewWorldUnlocked");
			}
			if(!uCheckBef.robotWorldUnlocked && uCheck.robotWorldUnlocked)
			{
				Debug.Log("NewWorldUnlocked");
				
				popups.Add("NewWorldUnlocked");
			}
			
		}		
	}

	public EndscreenButton activeBtn;
	public EndscreenButton tryAgainBtn;
	public EndscreenButton nxtLvlBtn;
	public EndscreenButton menuBtn;
	public AlphaTween medal;
	public GameObject smallMedal;
	private bool showMedal;
	private bool showBestTime;
	private bool newBestTime;
	public GameObject stage1;
	public GameObject stage2;
	
	public Label stage2text;
	
	
	public void PlaySound()
	{
		if(audio != null)
		{
			audio.Play();
		}
	}

	private void ShowOutro()
	{
		Application.LoadLevel("OutroPc");
	}
	
	/// <summary>
	/// Shows the screen with the popup panel and all three buttons hidden; ShowButtons brings the
	/// buttons back when counting ends.
	/// </summary>
	void ShowScores()
	{
		show = true;
		Tools.ActivateObjectAndChildren(gameObject);
		
		stage2.SetActiveRecursively(false);
		tryAgainBtn.changeText.text = Consts.retry[SettingsHandler.GET_LANGUAGE()];
		nxtLvlBtn.changeText.text = Consts.continueTxt[SettingsHandler.GET_LANGUAGE()];
		menuBtn.changeText.text = Consts.menu[SettingsHandler.GET_LANGUAGE()];
		tryAgainBtn.gameObject.SetActiveRecursively(false);
		nxtLvlBtn.gameObject.SetActiveRecursively(false);
		menuBtn.gameObject.SetActiveRecursively(false);
	}	
	
	/// <summary>
	/// All three are deactivated first so at most one is enlarged; a button that is none of the
	/// three leaves all deactivated and activeBtn unchanged.
	/// </summary>
	public void ActivateButton(EndscreenButton _btn)
	{
		// make sure not both buttons are active
		tryAgainBtn.DeActivate();
		nxtLvlBtn.DeActivate();
		menuBtn.DeActivate();
	
		if(_btn == tryAgainBtn) 
		{
			tryAgainBtn.Activate();
			activeBtn = tryAgainBtn;
		}
		
		if(_btn == menuBtn) 
		{
			menuBtn.Activate();
			activeBtn = menuBtn;
		}
		
		if(_btn == nxtLvlBtn) 
		{
			nxtLvlBtn.Activate();
			activeBtn = nxtLvlBtn;
		}
	}
	
	void Update () 
	{
		
		if(Application.loadedLevel == 1) return;
		if(show)
		{
			if(btnsActive)
			{
				// Releasing the mouse button or Pause triggers whichever button was last
				// activated.
				if(Input.GetMouseButtonUp(0) || Input.GetButtonUp("Pause"))
				{
					if(activeBtn == menuBtn)
					{
						Tools.DeActivateObjectAndChildren(gameObject);
						GameHandler.instance.CleanLevel();
					}
					if(activeBtn == nxtLvlBtn)
					{

						// While popups are queued, the next-level button shows them one at a time
						// instead of leaving: the score panel is destroyed, the first name is sent
						// as a message, and ShowButtons offers only this button until the queue is
						// empty.
						if(popups.Count != 0)
						{
							if(stage1 != null)
							{
								Destroy(stage1);
							}
							gameObject.SendMessage((string)popups[0]);
							popups.RemoveAt(0);
							ShowButtons();
							return;
						}
						Tools.DeActivateObjectAndChildren(gameObject);
						GameHandler.instance.NextLevel();
						
					}
					
					if(activeBtn == tryAgainBtn)
					{
						Tools.DeActivateObjectAndChildren(gameObject);
						GameHandler.instance.RetryLevel();
					}
				}
				
			}
			
			if(!scoresSet)
			{
				
				SetScores();
			}
			// Starts the count once countUpStep + 1 seconds have passed, which is 1 s at stage 0;
			// CountToggleDelay sets counting, so later ticks come from ScoreCount itself.
			if(!counting)
			{
				elapsedCountTime += Time.deltaTime;
				if(elapsedCountTime >= countUpStep + 1)
				{
					elapsedCountTime = 0;
					CountToggleDelay();
				}
				
			}
			
		}
		else
		{
			counting = false;
		}
	}
	
	/// <summary>
	/// Switches the screen's own AudioSource to the end music and loops it.
	/// </summary>
	public void EndLevelMusicDelay()
	{
		audio.clip = endLevelMusic;
		audio.loop = true;
		audio.Play();
	}
	
	public void CountToggleDelay()
	{

		
		if(!counting) 
		{
			counting = true;
		}
		ScoreCount();
	}
	
	void OnDisable()
	{
		Debug.Log("ELF: stopping coroutines");
		StopAllCoroutines();
	}
	
	/// <summary>
	/// Ends an achievement pause two seconds after it starts: it clears the flag, resets the
	/// running count and moves to the next stage, whose ticks ScoreCount then schedules.
	/// </summary>
	public void CountAchievementDelay()
	{
		Debug.Log("CountAchievementDelay");
		showAchievement = false;
		tmpScoreCount = 0;
		countUpStep++;
		ScoreCount();
	}
	
	Score scoreObj;
	int showCount;
	/// <summary>
	/// Current stage: 0 time, 1 pickups, 2 secrets, 3 show buttons, 4 done.
	/// </summary>
	int countUpStep;
	int tmpScoreCount;
	public GameObject camTarget;
	/// <summary>
	/// True during an achievement pause; ScoreCount schedules no tick until CountAchievementDelay
	/// clears it.
	/// </summary>
	bool showAchievement;
	public GameObject balloons;
	float elapsedCountTime = 0;
	public ChangeText title;
	public void ScoreCount() 
	{
		// The stage on entry is compared at the end to choose between the next short tick and a
		// one-second pause.
		int step = countUpStep;
		if(countUpStep == 0)
		{
			if(tmpScoreCount < totalTime)
			{
				
				// Times over a minute count in steps of a sixtieth, so the count takes about 60
				// ticks: 150 s counts by 2 in 75 ticks. Any overshoot is corrected by the else
				// branch, which shows the exact time.
				if(totalTime > 60)
				{
					tmpScoreCount += (int)totalTime/60;
					totalSeconds += (int)totalTime/60;
				}
				else
				{
					tmpScoreCount++;
					totalSeconds++;
				}
				// Pitch rises with the count and reaches 2 at 600.
				countSoundHolder.audio.pitch = 1 + (tmpScoreCount/600f);
				if(countSoundHolder.audio != null)
				{
					countSoundHolder.audio.Play();
				}
				timeScore.text = Tools.ConvertSecsToTime((int)totalSeconds);
			}
			else 
			{
				timeScore.text =  Tools.ConvertSecsToTime((int)totalTime);
				// Under the target with showMedal set, the stage pauses for the medal; otherwise
				// it moves on at once. After each recursive call the outer call returns, so only
				// the inner call schedules the next tick.
				if(totalTime < speedRunTime)
				{
					if(!showAchievement)
					{
						
						if(showMedal)
						{
							achievementSoundHolder.audio.Play();
							showAchievement = true;
							Tools.Invoke("CountAchievementDelay", 2, gameObject);
							medal.StartTween();
							Debug.Log("you are super fast");
						}
						else
						{
							Debug.Log("1");
							tmpScoreCount = 0;
							countUpStep++;
							ScoreCount();
							return;
						}
					}
				}
				else
				{
					Debug.Log("2");
					tmpScoreCount = 0;
					countUpStep++;
					ScoreCount();
					return;
				}
				
			}
		}
		else if (countUpStep == 1)
		{
			if(!showAchievement)
			{
				// With no pickups, the count goes straight to the secrets stage.
				if(score == 0)
				{
					countUpStep = 2;
					ScoreCount();
					return;
				}
				countSoundHolder.audio.pitch = 1 + (tmpScoreCount/scoreObj.maxScore);
				if(countSoundHolder.audio != null)
				{
					countSoundHolder.audio.Play();
				}
				// Counts one per tick up to score. Having every pickup then pauses for the
				// achievement sound; a partial score resets the count and moves to the secrets
				// stage.
				if(tmpScoreCount < score)
				{
				
					tmpScoreCount ++;
					pickupsScore.text =  tmpScoreCount + "/" + scoreObj.maxScore;
				}
				else if(tmpScoreCount == scoreObj.maxScore)
				{
					
					if(!showAchievement)
					{
						achievementSoundHolder.audio.Play();
						showAchievement = true;
						Tools.Invoke("CountAchievementDelay", 2, gameObject);
						Debug.Log("you got all the pickups");
					}
				}
				else
				{
					tmpScoreCount = 0;
					countUpStep ++;
					ScoreCount();
					return;
				}
			}
		}
		else if (countUpStep == 2)
		{
			if(!showAchievement)
			{
				Debug.Log("secrets_Score= " + secrets_Score + "   time:" + Time.realtimeSinceStartup);
				// With no secrets, the count ends here with the buttons, and the early return
				// schedules nothing further.
				if(secrets_Score == 0)
				{
					
					
					countUpStep = 3;
					ShowButtons();
					return;
				}
				
				countSoundHolder.audio.pitch = 1 + (tmpScoreCount/scoreObj.maxSecrets);
				if(countSoundHolder.audio != null)
				{
					countSoundHolder.audio.Play();
				}
				// Having every secret pauses for the achievement sound; otherwise the stage ends
				// at 3 and the buttons show.
				if(tmpScoreCount < secrets_Score)
				{
				
					tmpScoreCount ++;
					secretsScore.text = tmpScoreCount.ToString() + "/" + scoreObj.maxSecrets;
				}
				else if(tmpScoreCount == scoreObj.maxSecrets)
				{
						if(!showAchievement)
						{
						achievementSoundHolder.audio.Play();
						showAchievement = true;
						Tools.Invoke("CountAchievementDelay", 2, gameObject);
						Debug.Log("you got all the secret pickups");
					}
				}
				else 
				{
					tmpScoreCount = 0;
					countUpStep ++;
					ShowButtons();
				}
			}
		}
		if(countUpStep <= 2)
		{
			// A click or Push/Pull release during stages 0 to 2 jumps the display to the final
			// value and sets the running count to it, so the next tick finishes the stage.
			if(Input.GetMouseButtonUp(0) || Input.GetButtonUp("Push/Pull"))
			{	
				if(countUpStep == 0)
				{
					timeScore.text =  Tools.ConvertSecsToTime((int)totalTime);
					tmpScoreCount = (int)totalTime;
				}
				else if(countUpStep == 1)
				{
					pickupsScore.text =  score + "/" + maxScore;
					tmpScoreCount = score;
				
				}
				else if(countUpStep == 2)
				{
					secretsScore.text =  secrets_Score + "/" + maxSecret;
					tmpScoreCount = secrets_Score;
				}
			}
			
		}
		else if(countUpStep == 3)
		{
			// Stage 3 shows the buttons and moves to 4, where no branch above applies.
			ShowButtons();
			countUpStep = 4;
			
		}

		// In the same stage, the next tick follows after countDelayValue; if the stage changed
		// without recursing, CountToggleDelay runs ScoreCount again after one second.
		if(step == countUpStep)
		{
			// While an achievement shows, CountAchievementDelay goes on with the count.
			if(!showAchievement) Invoke("ScoreCount", countDelayValue);
		}
		else
		{
            Tools.Invoke("CountToggleDelay", 1, gameObject);
		}
	}

	
	/// <summary>
	/// The next-level button is shown, enlarged and accepted as input; retry and menu appear only
	/// when no popup is queued.
	/// </summary>
	private void ShowButtons()
	{
		nxtLvlBtn.gameObject.SetActiveRecursively(true);
			nxtLvlBtn.FadeIn();
			nxtLvlBtn.Activate();
			btnsActive = true;
			if(popups.Count != 0) return;
			tryAgainBtn.gameObject.SetActiveRecursively(true);
			tryAgainBtn.FadeIn();
			menuBtn.gameObject.SetActiveRecursively(true);
			menuBtn.FadeIn();
	}

	/// <summary>
	/// Each popup method below is called through SendMessage with a name that SetScores queued, so
	/// renaming one breaks its popup; each shows the stage2 panel with localised text.
	/// </summary>
	public void Cheater()
	{
		stage2.SetActiveRecursively(true);
		stage2text.FadeIn();
		stage2text.changeText.text = Consts.achievementsNotSavedWhileCheating[SettingsHandler.GET_LANGUAGE()];
	}

	public void NewBestTime()
	{
		stage2.SetActiveRecursively(true);
		stage2text.FadeIn();
		stage2text.changeText.text = Consts.newBestTime[SettingsHandler.GET_LANGUAGE()];
	}

	public void NewWorldUnlocked()
	{
		stage2.SetActiveRecursively(true);
		stage2text.FadeIn();
		stage2text.changeText.text = Consts.newWorldUnlocked[SettingsHandler.GET_LANGUAGE()];
	}

	public void SuperMaxUnlocked()
	{
		stage2.SetActiveRecursively(true);
		stage2text.FadeIn();
		stage2text.changeText.text = Tools.MakeMultiline(Consts.congratulationsSuperMaxUnlocked[SettingsHandler.GET_LANGUAGE()], 45);
	}

	public void FullMarkerUnlocked()
	{
		stage2.SetActiveRecursively(true);
		stage2text.FadeIn();
		stage2text.changeText.text = Tools.MakeMultiline(Consts.congratulationsFullMarkerUnlocked[SettingsHandler.GET_LANGUAGE()],45);
	}

	public void SpeedModeUnlocked()
	{
		stage2.SetActiveRecursively(true);
		stage2text.FadeIn();
		
		stage2text.changeText.text = Tools.MakeMultiline(Consts.congratulationsSpeedModeUnlocked[SettingsHandler.GET_LANGUAGE()],45);
	}

	public void PlaygroundUnlocked()
	{
		stage2.SetActiveRecursively(true);
		stage2text.FadeIn();
		stage2text.changeText.text = Tools.MakeMultiline(Consts.congratulationsPlaygroundUnlocked[SettingsHandler.GET_LANGUAGE()],45);
	}
}
