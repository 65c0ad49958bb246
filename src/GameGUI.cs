/*
 * Runs the menus, score and ad pauses. Start finds scene objects and sound clips by name, shows
 * only the splash screen, wires the pause and restart handlers, and subscribes to Chartboost
 * interstitial events. Restart applies the chosen speed version. It then opens the confirm dialog,
 * closes it, or clears the crate grid and restarts the player and the three hooks. Pause,
 * interstitials and restarts all set Time.timeScale, which every scaled-time delay in the game
 * depends on. Update handles the Escape key and forwards each new touch to the object hit by a
 * raycast.
 */
using UnityEngine;
using System;
using ChartboostSDK;

public class GameGUI : MonoBehaviour
{
	public bool InterstitialShow;
	
	public AudioClip SoundUp;
	public AudioClip SoundDown;
	public AudioClip SoundExploiveCrates;
	public AudioClip SoundPushCrate;
	public AudioClip SoundPushCrate_Slow;
	public AudioClip SoundDeath;
	
	
	/// <summary>
	/// Start assigns only OnClickPause and OnClickRestart; the other click handlers stay null here.
	/// </summary>
	public EventHandler<EventArgs> OnClickLeft;
	public EventHandler<EventArgs> OnClickRight;
	public EventHandler<EventArgs> OnClickUp;
	public EventHandler<EventArgs> OnClickUpRight;
	public EventHandler<EventArgs> OnClickUpLeft;
	public EventHandler<EventArgs> OnClickPause;
	public EventHandler<RestartArgs> OnClickRestart;
	public EventHandler<EventArgs> OnClickExit;

	public Player Player;
	public GameObject Clock;
	public GameObject Buttons;
	public GameObject Splash;
	public GameObject Game;
	public GameObject Score;
	public TextMesh ScoreText;
	public GameObject HighScore;
	public TextMesh HighScoreText;
	public GameObject RestartConfirm;
	public GameObject GameVersion;
	
	public Hook Hook1;
	public Hook Hook2;
	public Hook Hook3;
	/// <summary>
	/// Scaled time rate used while playing; Restart replaces it with the chosen version's speed,
	/// and Pause restores it.
	/// </summary>
	public float GameSpeed = 2f;
	
	void Start ()
	{
		// Time runs at GameSpeed from the start, even while only the splash screen is visible.
		Time.timeScale = GameSpeed;
		SoundUp = Resources.Load<AudioClip>("Up");
		SoundDown = Resources.Load<AudioClip>("Down");
		SoundExploiveCrates = Resources.Load<AudioClip>("ExploiveCrates");
		SoundPushCrate = Resources.Load<AudioClip>("PushCrate");
		SoundPushCrate_Slow = Resources.Load<AudioClip>("PushCrate_slow_70");
		SoundDeath = Resources.Load<AudioClip>("Death");
		Player = GameObject.Find("Game/Player").GetComponent<Player>();
		Clock = GameObject.Find("GUI/Clock");
		Buttons = GameObject.Find("GUI/Buttons");
		Splash = GameObject.Find("GUI/Splash");
		Game = GameObject.Find("Game");
		Score = GameObject.Find("GUI/Score_bg");
		HighScore = GameObject.Find("GUI/High_Score");
		RestartConfirm = GameObject.Find("GUI/Restart_confirm");
		GameVersion = GameObject.Find("GUI/Version");
		// GameObject.Find only finds active objects, so these child lookups run before the panels
		// are hidden below.
		ScoreText = Score.transform.Find("Score_text").GetComponent<TextMesh>();
		HighScoreText = HighScore.transform.Find("SCORE").GetComponent<TextMesh>();
		// The best score is kept in PlayerPrefs under "score", defaulting to 0.
		HighScoreText.text = PlayerPrefs.GetInt("score", 0) + "";

		Hook1 = GameObject.Find("Hook-1").GetComponent<Hook>();
		Hook2 = GameObject.Find("Hook-2").GetComponent<Hook>();
		Hook3 = GameObject.Find("Hook-3").GetComponent<Hook>();

		// Скрываем счет, часики
		Clock.SetActive(false);
		Score.SetActive(false);
		HighScore.SetActive(false);
		Buttons.SetActive(false);
		Game.SetActive(false);
		RestartConfirm.SetActive(false);
		Splash.SetActive(true);
		GameVersion.SetActive(true);

		// Plain assignment, so these replace any handler set on the fields earlier.
		OnClickPause = Pause;
		OnClickRestart = Restart;
		Chartboost.didCloseInterstitial += CloseInterstitial;
		Chartboost.didDisplayInterstitial += ShowedInterstitial;

		Input.multiTouchEnabled = true;
		
	}

	void ShowedInterstitial(CBLocation obj)
	{
		InterstitialShow = true;
		// Freezes the game while the interstitial is on screen.
		Time.timeScale = 0;
	}

	void CloseInterstitial(CBLocation obj)
	{
		InterstitialShow = false;
		// After a death, time stays frozen; otherwise it resumes at the current version's speed.
		if (!Player.IsDead)
		{
			switch (Global.Ver)
			{
		    case RestartVer.Fast:
		        Time.timeScale = Global.GAMESPEED_FAST;
		        break;
		    case RestartVer.Original:
		        Time.timeScale = Global.GAMESPEED_ORIGINAL;
		        break;
			}
		}
	}

	void Pause(object sender, EventArgs eventArgs)
	{
		if (Player.IsDead)
			return;
		// Toggles between frozen and GameSpeed; e.g. a timeScale of 2 becomes 0, and 0 becomes
		// GameSpeed.
		Time.timeScale = Time.timeScale > 0 ? 0 : GameSpeed;
		// timeScale converts to false only at 0, so the score and clock panels show exactly while
		// paused.
		Score.SetActive(!Convert.ToBoolean(Time.timeScale));
		Clock.SetActive(Score.activeSelf);
	}
	
	void Restart(object sender, RestartArgs e)
	{
		// The version is stored before the branch on Param, so even Dialog and Cancel change the
		// speed used afterwards.
		Global.Ver = e.Ver;
		switch (e.Ver)
		{
		    case RestartVer.Original:
			    GameSpeed = Global.GAMESPEED_ORIGINAL;
			    Player._animator.speed = Global.ANIMATIONSPEED_ORIGINAL;
		        break;
		    case RestartVer.Fast:
				GameSpeed = Global.GAMESPEED_FAST;
			    Player._animator.speed = Global.ANIMATIONSPEED_FAST;
		        break;
		}
		switch (e.Param)
		{
		    case RestartParams.Dialog:
				// Скрываем кнопки и существующее меню, и делаем меню перезапуска
				Buttons.SetActive(false);
				HighScore.SetActive(false);
				RestartConfirm.SetActive(true);
		        // Time stays frozen while the dialog is open; Cancel resumes it only for a living
		        // player.
		        Time.timeScale = 0;
				break;
		    case RestartParams.Cancel:
				// Скрываем меню перезапуска, активируем кнопки
				RestartConfirm.SetActive(false);
				Buttons.SetActive(true);
				HighScore.SetActive(true);
		        if (!Player.IsDead)
		        {
		            Time.timeScale = GameSpeed;
					Score.SetActive(false);
					Clock.SetActive(false);
		        }
				break;
		    case RestartParams.Ok:
				Clock.SetActive(false);
				Score.SetActive(false);
				Splash.SetActive(false);
				GameVersion.SetActive(false);
				// Скрываем меню с перезапуском
				RestartConfirm.SetActive(false);
				HighScore.SetActive(true);
				// Включаем игру
				Game.SetActive(true);
				Buttons.SetActive(true);
				// Очищаем матрицу
				for (var i = 0; i < Boxes.Matrix.GetLength(0); i++)
					for (var j = 0; j < Boxes.Matrix.GetLength(1); j++)
						Boxes.Matrix[i, j] = null;
				// Grid cells are nulled first, then every object tagged Box is destroyed; Destroy
				// takes effect at the end of the frame.
				var objs = GameObject.FindGameObjectsWithTag("Box");
				// Уничтожаем все боксы
				foreach (var g in objs)
				{
					Destroy(g);
				}
				// Очищаем пустоты
				Boxes.FreeBoxes.Clear();
				// Игрок возвращается в начальную точку
				Player.Respawn();
				// Each hook is moved back and restarted with its own start time.
				Hook1.TeleportToStartPoint();
				Hook1.StartMatch(Hook1.StartTime);
				Hook2.TeleportToStartPoint();
				Hook2.StartMatch(Hook2.StartTime);
				Hook3.TeleportToStartPoint();
				Hook3.StartMatch(Hook3.StartTime);
				// Очищаем очки 
				Player.Score = 0;
				ScoreText.text = "0";
				// Resumes at the speed chosen for this version above.
				Time.timeScale = GameSpeed;
				// Counts restarts toward an interstitial shown every MaxRestart restarts;
				// PlayerDead also resets this counter to 0.
				Global.CurrRestart++;
				if (Global.CurrRestart >= Global.MaxRestart)
				{
					Chartboost.showInterstitial(CBLocation.GameOver);
					Global.CurrRestart = 0;
				}
		        break;
		}
	}

	// Добавление очков
	public void AddScore(int score)
	{
		Player.Score += score;
		ScoreText.text = Player.Score.ToString();
	}

	public void PlayerDead()
	{
		// The guard makes repeated death reports within one match, such as from several crates,
		// run the death sequence only once.
		if (Player.IsDead) return;
		Player.IsDead = true;
		// Проигрываем анимацию смерти и включаем счета 
		Player._animator.Play("Dead");
		audio.PlayOneShot(SoundDeath);
		Score.SetActive(true);
		var scorePref = PlayerPrefs.GetInt("score", 0);
		// The saved high score changes only when the current score beats it.
		if (Player.Score > scorePref)
		{
			PlayerPrefs.SetInt("score", Player.Score);
			HighScoreText.text = Player.Score.ToString();
		}
		// e.g. if MaxGameOver were 3, the interstitial would show on every third death, with the
		// counter reset after each showing.
		Global.CurrRestart = 0;
		Global.CurrGameOver++;
		if (Global.CurrGameOver >= Global.MaxGameOver)
		{
			Chartboost.showInterstitial(CBLocation.GameOver);
			Global.CurrGameOver = 0;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
            // From the game, Escape returns to the splash screen unless an interstitial is
            // showing; from the splash screen, where the version panel is active, it quits.
            if (!GameVersion.active && !InterstitialShow)
            {
                Clock.SetActive(false);
                Score.SetActive(false);
                Splash.SetActive(true);
                GameVersion.SetActive(true);
                RestartConfirm.SetActive(false);
                HighScore.SetActive(false);
                Game.SetActive(false);
                Buttons.SetActive(false);
            }
            else if (GameVersion.active)
            {
                Application.Quit();
            }
		}

		#region input
		// Each touch that began this frame is cast as a ray from the main camera. The first
		// collider hit receives an OnMouseDown message, so several buttons can be pressed at once.
		var hit = new RaycastHit();
		for (var i = 0; i < Input.touchCount; i++)
		{
			if (Input.GetTouch(i).phase.Equals(TouchPhase.Began))
			{
				var ray = Camera.main.ScreenPointToRay(Input.GetTouch(i).position);
				if (Physics.Raycast(ray, out hit))
				{
					hit.transform.gameObject.SendMessage("OnMouseDown");
				}

			}
		}
		#endregion
	}
}
