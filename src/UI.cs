using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System;

public class UI : MonoBehaviour {

    /*
    Description: Singleton instance for easier access to the UI script's methods and variables from other scripts (Example: UI.instance for accessing current instance).
    */
    public static UI instance = null;

    public Rotator instanceRotor;
    public Generator instanceGenerator;
    public AchievementSystem instanceAchievementSystem;

    public Text gemPreview;
    public Text rewardPreviewText;
    public Text gemPreviewMainMenu;
    public Text gemPreviewAchievment;

    /*
    Description: Sounds handling.
    */
    public AudioSource UISounds;
    public AudioClip playSound;
    public AudioClip buttonSound;
    /*
    Description: Will blink when high score is achieved.
    */
    public Animator blinkingAnim;

    /*
    Description: Hold the current amount of gems collected by the player.
    */
    [SerializeField]
    public static int currentGems;
    /*
    Description: Returns the points to add from the gems collected.
    */
    public static int pointsToAdd;
    /*
    Description: Holds the highscore of laps.
    */
    public static int highScoreLaps;
    /*
    Description: Holds the highscore of gems.
    */
    public static int highScoreGems;

    /*
    Description: It will show the remaning time which player can watch an ad.
    */
    public Image loader;

    /*
    Description: Holds the current state of the UI.
    */
    private byte state;

    /*
    Description: Laps Text indicator.
    */
    public Text LapsText;

    /*
    Description: GEMS Text indicator.
    */
    public Text GemsText;

    /*
    Description: Will show the Highscore of Laps.
    */
    public Text highScoreLapsText;

    /*
    Description: Will show the Highscore of Gems.
    */
    public Text highScoreGemsText;

    /*
    Description: Will show the current error messages if any.
    */
    public Text debugText;
    /*
    Description: Laps Text indicator for gameplay.
    */
     public Text lapsGameplayText;
    /*
    Description: Gems Text indicator for gameplay.
    */
     public Text gemsGameplayText;
    /*
    Description: Score Text indicator for gameplay.
    */
     
     public Text scoreLabel;

    /*
    Description: Sounds Toggle enable/disable.
    */
     public Toggle soundsToggle;

    /*
    Description: Will tell the player which trap has been spotted.
    */
    public Text trapIndicatorText;
    /*
    Description: Holds the Trap Indicator Object.
    */
    public GameObject trapIndicatorGO;
    /*
    Description: Animates the Trap Indicator Object.
    */
    public Animator trapIndicatorAnim;

    /*
    Description: Stats Canvas for gameover screen.
    */
     public Canvas stats;
    /*
    Description: GameOver screen menu canvas.
    */
    public Canvas gameOverCanvas;
    /*
    Description: Loader Canvas for gameover screen.
    */
    public Canvas loader2Ref;
    /*
    Description: Counting the gems collected per round.
    */
    [SerializeField]
    private int gems;
    /*
    Description: Counting the traps warnings per round.
    */
    [SerializeField]
    private int traps;
    /*
    Description: Counting the asteroids destroyed per round.
    */
            [SerializeField]
    private int asteroidsDestroyed;


    /*
    Description: References to all UI canvases.
    */
     public Canvas[] canvases;

	/*
    Description: Retrieves the singleton variable instance.
     */
    void Awake () {
        instance = this; 
    }

	/*
    	Description: 
        1) Get the highscore values of laps and gems from the player pref parameters.
        2) Disables the Rotator.
        3) Disable the Generator.
        4) Resets the position of the UI.
        5) Change the UI State to GameUI.
        6) Change the UI state to MainMenu Canvas.
    */
    void Start () {
        highScoreGems = PlayerPrefs.GetInt("HighScoreGems");
        highScoreLaps = PlayerPrefs.GetInt("HighScoreLaps");

        instanceAchievementSystem = GameObject.FindGameObjectWithTag("AchievmentSystem").GetComponent<AchievementSystem>();

        instanceRotor.enabled = false;
        instanceGenerator.enabled = false;
        transform.position = Vector3.zero;
        ChangeStateTo(0);
        ChangeStateTo(UIState.MainMenu);
    }

    public void UpdateGems()
    {
        gemPreview.text = currentGems.ToString();
        gemPreviewAchievment.text = currentGems.ToString();
        gemPreviewMainMenu.text = currentGems.ToString();
        PlayerPrefs.SetInt("Current Gems", currentGems);

    }

	/*
    Description: Returns the current UI State value.
     */
	public byte State {
        get {
            return state;
        }
        set {
            state = value;
            ChangeStateTo(value);
        }
    }
    
    /*
    Description: Sets and Get the amount of gems collected.
     */
    public int Gems {
        get {
            return gems;
        }
        set {
            gems = value;
            UpdateScoreText();
        }
    }
    /*
    Description: Sets and Get the amount of traps warnings collected.
     */
    public int Traps {
        get {
            return traps;
        }
        set {
            traps = value;
        }
    }
    /*
    Description: Sets and Get the amount of asteroid destroyed.
     */
    public int AsteroidsDestroyed {
        get {
            return asteroidsDestroyed;
        }
        set {
            asteroidsDestroyed = value;
        }
    }

    /*
    Description: Checks if HighScore acieved from laps or gems, then it will save the number with the blinking text.
     */
    public void HighScoreCheck(int laps, int gems)
    {
        //Laps HS
        if (laps > highScoreLaps)
        {
            highScoreLaps = laps;
            highScoreLapsText.text = highScoreLaps.ToString();
            PlayerPrefs.SetInt("HighScoreLaps", highScoreLaps);
            instance.scoreLabel.text = "High Score";
            blinkingAnim.SetTrigger("BlinkHS");
        }
        else
        {
            highScoreLapsText.text = highScoreLaps.ToString();
            blinkingAnim.Play("Idle");

        }
        // Gems HS
        if(gems > highScoreGems)
        {   
            
            highScoreGems = gems;
            highScoreGemsText.text = highScoreGems.ToString();
            PlayerPrefs.SetInt("HighScoreGems", highScoreGems);
            instance.scoreLabel.text = "High Score";
            blinkingAnim.SetTrigger("BlinkHS");
        }
        else
        {
            highScoreGemsText.text = highScoreGems.ToString();
            blinkingAnim.Play("Idle");
        }
    }

    /*
    Description: Updates the gameplay Laps and Gems text with the corresponding values.
     */
    public void UpdateScoreText() {

        lapsGameplayText.text = "Laps " + Rotator.LAP;
        gemsGameplayText.text = gems.ToString();
        highScoreLapsText.text = highScoreLaps.ToString();
        highScoreGemsText.text = highScoreGems.ToString();
        LapsText.text = "Laps " + Rotator.LAP.ToString();
        GemsText.text = "Gems " +   gems.ToString();
    }

    /*
    Description: Changes the UI State of the game depending on the state and enabled the current canvas.
    Parameters:
        value: New UI State
     */
    void ChangeStateTo(byte value) {
        foreach (Canvas canvas in canvases) {
            canvas.enabled = (canvas == canvases[value]);
        }
        switch (value) {
            case 0: Rotator.Restart(); break;
            case 1: Rotator.Pause = true; break;
            case 2: Rotator.Pause = true;  gameOverCanvas.enabled = true; break;
            case 3: Rotator.Pause = true; break;
            case 4: Rotator.Pause = true; break;
            case 5: Rotator.Pause = true; break;
            case 6: Rotator.Pause = true; gameOverCanvas.enabled = false; break;
            case 7: Rotator.Pause = true; stats.enabled = true; gameOverCanvas.enabled = false; loader2Ref.enabled = true; break;
        }
    }

	/*
    Description: When the Player lost after watching ad prompt and choose to exist.
     */
	public void ExitAdPrompt ()
    {
        State = UIState.GameOverScreen;
        GameObject.Find("AdPromptCanvas").gameObject.SetActive(false);
        loader.fillAmount = 0;
    }

	/*
    Description: Reset score texts to 0. Enables the Roattor and the Generator, Restart the game and change the UI state to Game play.
     */
	public void PlayAgain() {

        Time.timeScale = 1;

        if (soundsToggle.isOn == true)
        {
            UISounds.clip = playSound;
            UISounds.Play();
        }
        if (BoostPowerUpBuy.instance.boostGiveAway % 5 != 0)
        {

            BoostPowerUpBuy.instance.ShopObjects[3].gameObject.SetActive(false);
            BoostPowerUpBuy.instance.ShopObjects[4].gameObject.SetActive(false);
            BoostPowerUpBuy.instance.ShopObjects[5].gameObject.SetActive(false);

            BoostPowerUpBuy.instance.ShopObjects[0].gameObject.SetActive(true);
            BoostPowerUpBuy.instance.ShopObjects[1].gameObject.SetActive(true);
            BoostPowerUpBuy.instance.ShopObjects[2].gameObject.SetActive(true);

        }


        BoostPowerUpBuy.instance.BoostGiveAway();
        
        PlayerMovement.instance.adCheckPoint = false;
        PlayerMovement.instance.endSession = false;
        instance.UpdateGems();
        blinkingAnim.Play("Idle");
        gemPreview.text = currentGems.ToString();
        gemPreviewAchievment.text = currentGems.ToString();
        highScoreLapsText.text = highScoreLaps.ToString();
        highScoreGemsText.text = highScoreGems.ToString();
        instanceAchievementSystem.achievementsCount = 0;
        instanceAchievementSystem.achievementsText.text = "Achievements: " + instanceAchievementSystem.achievementsCount;
        scoreLabel.text = "Score";

        instanceRotor.enabled = true;
        instanceGenerator.enabled = true;
        Generator.instance.ResetTime();
        State = UIState.GameScreen;
        BoostPowerUpBuy.instance.ResetAllButtons();

    }

	/*
    Description: Sends the user to the Ahchievement screen.
     */
	public void ShowAchievements() {

        if (soundsToggle.isOn == true)
        {
            UISounds.clip = buttonSound;
            UISounds.Play();
        }

        instanceAchievementSystem.achievementsCount = 0;
        instanceAchievementSystem.achievementsText.text = "Achievements: " + instanceAchievementSystem.achievementsCount;
        instanceRotor.enabled = false;
        instanceGenerator.enabled = false;
        State = UIState.AchievementsScreen;
    }

	/*
    Description: Sends the user to the MainMenu Screen.
    */
	public void ShowMainMenu()
    {
        if (soundsToggle.isOn == true)
        {
            UISounds.clip = buttonSound;
            UISounds.Play();
        }

        instanceAchievementSystem.achievementsCount = 0;
        instanceAchievementSystem.achievementsText.text = "Achievements: " + instanceAchievementSystem.achievementsCount;
        instanceRotor.enabled = false;
        instanceGenerator.enabled = false;
        State = UIState.MainMenu;
    }


    public void ShowSettings()
    {
        if (soundsToggle.isOn == true)
        {
            UISounds.clip = buttonSound;
            UISounds.Play();
        }

        instanceAchievementSystem.achievementsCount = 0;
        instanceAchievementSystem.achievementsText.text = "Achievements: " + instanceAchievementSystem.achievementsCount;
        instanceRotor.enabled = false;
        instanceGenerator.enabled = false;
        State = UIState.SettingsScreen;
    }

	/*
    Description: Close the game.
    */
	public void Quit()
    {

        if (soundsToggle.isOn == true)
        {
            UISounds.clip = buttonSound;
            UISounds.Play();
        }

        Application.Quit();
    }


}
