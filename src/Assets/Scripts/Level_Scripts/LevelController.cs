/*
 * Drives the switch between the title screen and a run. Awake looks up scene objects by name and
 * closes the panels. Start records the start branch's position and then calls ResetToTitleScreen,
 * and StartGame later sets isPlayingTheGame and swaps the UI. Each Update first sets the pause
 * state from the open panels; during a run it then ticks the score and spawns birds while the leaf
 * lives, and once the leaf is dead and its explosion gone it plays an ad and returns to the title.
 * Load reads scores and the debug unlock from disk, and Save writes them.
 */
using UnityEngine;

public class LevelController : MonoBehaviour
{
    public ScoreController scoreControl;
    
    [Header("Game Level Controller")] 
    //PlayerController
    public GameObject leaf;
    //Factories
    public BranchFactory branchFactory; 
    public BackgroundBranchController backgroundBranchFactory;
    public BirdFactory birdFactory; 
    public CloudFactory cloudFactory; 
    public TwigFactory twigFactory; 
    
    public bool isPlayingTheGame;
    private GameObject settingsPanel;
    private GameObject creditsPanel;
    private GameObject debugController;
    public GameObject debugTutorial;
    private GameObject mouse;
    private GameObject guide;
    private GameObject startBranch;
    /// <summary>
    /// Start branch position, captured in Start after Awake's lookups and restored on each return
    /// to the title.
    /// </summary>
    private Vector3 defaltBranchPos;
    private GameObject Title;
    private GameObject highScoreObj;
    private GameObject scoreObj;
    private AudioSource audioSource;
    private GameObject dustSystem;
    private GameObject ambientLeafsSystem;
    private GameObject ambientSeedsSystem;

    /// <summary>
    /// Recomputed every frame by ShouldPause from which panels are open.
    /// </summary>
    public bool isGamePaused = false;
    public void Save()
    {
        SaveLoadController.SaveData(this);
    }

    /// <summary>
    /// Overwrites both live scores with the saved ones, so a call mid-run would replace the running
    /// Score. Needs an active object named Debug Menu with a DebugController.
    /// </summary>
    public void Load()
    {
        SaveData savedData = SaveLoadController.LoadScore();
        scoreControl.Score = savedData.scores[0];
        scoreControl.HighScore = savedData.scores[1];
        GameObject.Find("Debug Menu").GetComponent<DebugController>().debugUnlocked = savedData.debugUnlocked;
    }

    /// <summary>
    /// Returns everything to the title state: stops the dust, restarts the music, resets the
    /// factories, leaf and scores, removes spawned obstacles and parks the start branch. It ends
    /// with Save, so every death and the first Start both write the save file.
    /// </summary>
    public void ResetToTitleScreen()
    {
        dustSystem.GetComponent<ParticleSystem>().Stop();
        audioSource.Play();
        isPlayingTheGame = false;

        birdFactory.Reset(true);
        branchFactory.Reset(true);
        leaf.GetComponent<LeafController>().ResetLeafVariables();
        leaf.GetComponent<LeafController>().LeafIsAlive();
        // Folds the finished run's Score into HighScore before the Save below, so the file holds
        // the new best.
        scoreControl.UpdateScore();
        DestroyObstacles();

        ambientLeafsSystem.GetComponent<ParticleController>().enabled = false;
        ambientSeedsSystem.GetComponent<ParticleController>().enabled = false;

        ToggleBetweenTitleScreenAndInGameUI(isPlayingTheGame);

        mouse.GetComponent<MouseAnimator>().enabled = true;

        GameObject.Find("Wind Controller").GetComponent<WindController>().DestroyArrow();

        startBranch.transform.position = defaltBranchPos;
        // Zero gravity and velocity keep the branch resting where it began until StartGame gives
        // it a slight negative gravity.
        startBranch.GetComponent<Rigidbody2D>().gravityScale = 0;
        startBranch.GetComponent<Rigidbody2D>().velocity = Vector3.zero;

        SetSettingsPanel(false);

        Save();
    }

    private void ToggleBetweenTitleScreenAndInGameUI(bool playing)
    {
        Title.SetActive(!playing);
        scoreObj.SetActive(!playing);
        highScoreObj.SetActive(!playing);
        scoreControl.ToggleScoresInGame(playing);
        mouse.SetActive(!playing);
        guide.SetActive(!playing);
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Destroys every active object whose tag contains Wind, Branch, Particle, Twig or Bird.
    /// Matching is by substring, so any tag that merely includes one of these words is removed too.
    /// </summary>
    private static void DestroyObstacles()
    {
        foreach (var item in FindObjectsOfType<GameObject>())
        {
            if (item.tag.Contains("Wind"))
            {
                Destroy(item);
            }

            if (item.tag.Contains("Branch"))
            {
                Destroy(item);
            }

            if (item.tag.Contains("Particle"))
            {
                Destroy(item);
            }

            if (item.tag.Contains("Twig"))
            {
                Destroy(item);
            }
            
            if (item.tag.Contains("Bird"))
            {
                Destroy(item);
            }
        }
    }

    /// <summary>
    /// Begins a run: reloads saved values, then zeros only Score so the high score survives. It
    /// enables the leaf controller, swaps to the in-game UI, stops the tutorial mouse and starts
    /// the ambient particles.
    /// </summary>
    public void StartGame()
    {
        Load();
        SetSettingsPanel(false);
        scoreControl.Score = 0;
        isPlayingTheGame = true;

        LeafController leafController = leaf.GetComponent<LeafController>();
        leafController.ResetLeafVariables();
        leafController.enabled = isPlayingTheGame; 

        
        ToggleBetweenTitleScreenAndInGameUI(isPlayingTheGame);
        mouse.GetComponent<MouseAnimator>().Reset();
        mouse.GetComponent<MouseAnimator>().enabled = false;

        startBranch.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
        // A negative gravity scale makes the start branch drift slowly upward instead of falling.
        startBranch.GetComponent<Rigidbody2D>().gravityScale = -0.05f;


        ambientLeafsSystem.GetComponent<ParticleController>().enabled = true;
        ambientSeedsSystem.GetComponent<ParticleController>().enabled = true;

        // Clears the previous run's hurt look: white opaque tint, level camera and the hurt flag
        // off.
        leaf.GetComponent<Renderer>().material.color = new Color(1, 1, 1, 1);
        Camera.main.transform.eulerAngles = new Vector3(0, 0, 0);
        leaf.GetComponent<LeafController>().IsLeafHurt = false;
        dustSystem.GetComponent<ParticleSystem>().Play();

    }


    public void SetMusicVolume(float volume)
    {
        audioSource.volume = volume;
    }

    public void SetDebugTutorial(bool value)
    {
        debugTutorial.SetActive(value);
    }

    public void SetDebugSetting(bool value)
    {
        // Only the first child is toggled, so the Debug Menu object itself stays active and
        // GameObject.Find can still reach it in Load and in SaveData.
        debugController.transform.GetChild(0).gameObject.SetActive(value);
    }

    public void ToggleCreditsPanel()
    {
        SetCreditsPanel(!creditsPanel.activeSelf);
    }

    public void ToggleSettingsPanel()
    {
        SetSettingsPanel(!settingsPanel.activeSelf);
    }

    public void SetCreditsPanel(bool value)
    {
        creditsPanel.SetActive(value);
    }

    public void SetSettingsPanel(bool value)
    {
        settingsPanel.SetActive(value);
    }

    void Awake()
    {
        // GameObject.Find only returns active objects, so every lookup here must run before the
        // Set calls below hide anything; those calls then leave every panel closed.
        settingsPanel = GameObject.Find("Settings");
        creditsPanel = GameObject.Find("Credits");
        Title = GameObject.Find("Main Title");
        highScoreObj = GameObject.Find("HighScore");
        scoreObj = GameObject.Find("Score");
        audioSource = GetComponent<AudioSource>();

        dustSystem = GameObject.Find("Dust System");
        ambientSeedsSystem = GameObject.Find("Seed Particles");
        ambientLeafsSystem = GameObject.Find("Leaf Particles");

        mouse = GameObject.Find("Tutorial Mouse");
        guide = GameObject.Find("Guide Arrow");
        startBranch = GameObject.Find("Start Branch");

        scoreControl = GameObject.Find("Score Controller").GetComponent<ScoreController>();
        branchFactory = GameObject.Find("Branch Factory").GetComponent<BranchFactory>();
        backgroundBranchFactory = GameObject.Find("Background Branch Factory").GetComponent<BackgroundBranchController>();
        birdFactory = GameObject.Find("Bird Factory").GetComponent<BirdFactory>();
        cloudFactory = GameObject.Find("Cloud Factory").GetComponent<CloudFactory>();
        twigFactory = GameObject.Find("Twig Factory").GetComponent<TwigFactory>();

        debugController = GameObject.Find("Debug Menu");
        debugTutorial = GameObject.Find("Debug Tutorial");

        SetDebugTutorial(false);
        SetDebugSetting(false);
        SetCreditsPanel(false);
        SetSettingsPanel(false);
        Load();
    }

    private void ShouldPause()
    {

        // The game pauses while the settings panel, the Debug Menu's first child or the debug
        // tutorial is open.
        if (settingsPanel.activeSelf || debugController.transform.GetChild(0).gameObject.activeSelf || debugTutorial.activeSelf)
        {
            isGamePaused = true;
        }
        else if (!settingsPanel.activeSelf && !debugController.transform.GetChild(0).gameObject.activeSelf || debugTutorial.activeSelf)
        {
            isGamePaused = false;
        }

        // A timeScale of 0 makes Time.deltaTime zero, which stops ScoreController's timer and
        // halts FixedUpdate; 1 restores normal speed.
        if (isGamePaused)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }

        // Disabling the wind controller stops its Update calls while paused.
        GameObject.Find("Wind Controller").GetComponent<WindController>().enabled = !isGamePaused;
    }

    // Start is called before the first frame update
    void Start()
    {
        Load();
        // Must be captured before ResetToTitleScreen, which writes this value back to the branch.
        defaltBranchPos = startBranch.transform.position;
        ResetToTitleScreen();
    }

    // Update is called once per frame
    void Update()
    {
        // Pause is evaluated on the title screen too, so opening settings there also sets
        // timeScale to 0.
        ShouldPause();
        if (isPlayingTheGame)
        {
            LeafController leafController = leaf.GetComponent<LeafController>();

            // While the leaf lives, the score accrues with time and the bird factory is asked to
            // spawn every frame.
            if (leafController.LeafIsAlive())
            {
                scoreControl.UpdateScoreInGame();
                birdFactory.SpawnBird(); 
            }
            else if (leafController.ExplosionIsNull())
            {
                FindObjectOfType<AdController>().ShowVideoAd();
                ResetToTitleScreen();
            }
        }
    }
}
