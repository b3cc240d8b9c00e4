/*
 * Runs the main menu as a chain of panels: only the panels a handler turns on show, and each Back
 * handler undoes one step. Free mode goes from mode selection to bus choice and loads the GamePlay
 * scene. Missions goes through difficulty, bus and level selection, then a timed loading screen
 * that loads build index 2. Each choice is saved to PlayerPrefs under ModeSelected,
 * DifficultyLevel, BusSelected and Level_num, and the later handlers branch on those saved values.
 * AdsManager calls show and remove ads around these steps.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI; 
public class MainMenu : MonoBehaviour {

	public GameObject MainMenuPanel;
	public GameObject ModeSelectionPanel;
	public GameObject DifficultyLevelPanel;
	public GameObject VehicleSelectionPanel;
	public GameObject LevelSelectionPanel;
	public GameObject LoadingPanel;
	public GameObject QuitPanel;


    public GameObject[] Buses;
    /// <summary>
    /// Index into Buses of the one bus on screen; each method that changes it hides the old entry
    /// before showing the new one, so one bus stays active.
    /// </summary>
    int BusIndex;
    /// <summary>
    /// Entry 0 is shown only when an earlier bus exists and entry 1 only when a later one does, so
    /// entry 1 is hidden at index 3.
    /// </summary>
    public GameObject[] NextPreviousBus;

   
    void Start () 
	{
        AdsManager.Instance.nativeaddLarge();
        BusIndex = 0;
        // Puts time back to normal speed, since WaitForSeconds in the coroutines uses scaled time
        // and would never finish at a time scale of 0.
        Time.timeScale = 1;
		MainMenuPanel.SetActive (true);
		ModeSelectionPanel.SetActive (false);
		VehicleSelectionPanel.SetActive (false);
		LevelSelectionPanel.SetActive (false);
		LoadingPanel.SetActive (false);
		StartCoroutine ("MainPanel");

		QuitPanel.SetActive (false);
       
        
    }
	void Awake()
	{

	}

	IEnumerator MainPanel()
	{
		// Three seconds of scaled time in all before the panels are set again.
		yield return new WaitForSeconds (1f);
		yield return new WaitForSeconds (2f);
		
		MainMenuPanel.SetActive (true);
		LoadingPanel.SetActive (false);
     
     }

	void Update()
    {
		// Escape quits at once without showing QuitPanel.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit ();

		}
    }
	public void OnPlay()
	{
        MainMenuPanel.SetActive (false);
        AdsManager.Instance.Nativealargedestroy();
        AdsManager.Instance.nativeadd();
		ModeSelectionPanel.SetActive (true);
	}

	public void FreeMode()
	{
       
		// 1 marks free mode; SelectVehicl and BackFromBusSelection branch on this value.
		PlayerPrefs.SetInt ("ModeSelected", 1);
		ModeSelectionPanel.SetActive (false);
		VehicleSelectionPanel.SetActive (true);
        NextPreviousBus[0].SetActive(false);
        NextPreviousBus[1].SetActive(true);
        // Hides whichever bus was last shown before showing the first one, so the panel never
        // shows two buses.
        Buses[BusIndex].SetActive (false);
        Buses[0].SetActive (true);
        BusIndex = 0;
		print ("Mode   " + PlayerPrefs.GetInt ("ModeSelected"));
	}

    public void Missions()
    {
       
        // 2 marks missions, which go through difficulty and level selection.
        PlayerPrefs.SetInt("ModeSelected", 2);
        ModeSelectionPanel.SetActive(false);
        DifficultyLevelPanel.SetActive(true);
        NextPreviousBus[0].SetActive(false);
        NextPreviousBus[1].SetActive(true);
        Buses[BusIndex].SetActive(false);
        Buses[0].SetActive(true);
        BusIndex = 0;
        print("Mode   " + PlayerPrefs.GetInt("ModeSelected"));
    }

	public void Easy()
	{
	
		// Difficulty is stored as 1, 2 or 3; onLevelClick checks for these values.
		PlayerPrefs.SetInt ("DifficultyLevel", 1);
		DifficultyLevelPanel.SetActive (false);
		VehicleSelectionPanel.SetActive(true);
		print ("Dificulty   " + PlayerPrefs.GetInt ("DifficultyLevel"));
	}


	public void Medium()
	{
	   
		PlayerPrefs.SetInt ("DifficultyLevel", 2);
		DifficultyLevelPanel.SetActive (false);
        VehicleSelectionPanel.SetActive(true);
        print ("Difficulty   " + PlayerPrefs.GetInt ("DifficultyLevel"));
	}
	public void Hards()
	{
        PlayerPrefs.SetInt ("DifficultyLevel", 3);
		DifficultyLevelPanel.SetActive (false);
        VehicleSelectionPanel.SetActive(true);
        print ("Difficulty   " + PlayerPrefs.GetInt ("DifficultyLevel"));
	}
   
    

    public void SelectVehicl(int i)
    {
        // Saved before BusIndex is reset below, so it holds the bus on screen; the parameter i is
        // not used.
        PlayerPrefs.SetInt("BusSelected" , BusIndex);

        if (PlayerPrefs.GetInt("ModeSelected") == 1)
        {

            VehicleSelectionPanel.SetActive(false);
            LoadingPanel.SetActive(true);
            AdsManager.Instance.nativeaddLarge();
            // LoadScene takes effect at the end of the frame, so the interstitial call after it
            // still runs in this scene.
            UnityEngine.SceneManagement.SceneManager.LoadScene("GamePlay");
            AdsManager.Instance.ShowInterstitial();
        }
        else if (PlayerPrefs.GetInt("ModeSelected") == 2)
        {

            VehicleSelectionPanel.SetActive(false);
            LevelSelectionPanel.SetActive(true);
        }
        // The next visit to bus selection starts from the first bus, shown with its arrows.
        Buses[BusIndex].SetActive(false);
        BusIndex = 0;
        Buses[0].SetActive(true);
        NextPreviousBus[0].SetActive(false);
        NextPreviousBus[1].SetActive(true);
        print("Bus Value" + PlayerPrefs.GetInt("BusSelected"));
    }

    public void NextVehicle()
    {

        print("Next Button Pressed");
        Debug.Log("Value" + BusIndex);
       
        Buses[BusIndex].SetActive(false);
        BusIndex++;

        // Example: at index 2, pressing next hides bus 2, moves to 3, hides the next arrow, shows
        // the previous arrow and shows bus 3.
        if (BusIndex == 3)
        {
            NextPreviousBus[1].SetActive(false);
        }
       

        if (BusIndex >= 1)
        {
            NextPreviousBus[0].SetActive(true);
        }

        Buses[BusIndex].SetActive(true);
    }


    public void PreviousVehicle()
    {
        print("Previous Button Pressed");
        Debug.Log("Value" + BusIndex);

        Buses[BusIndex].SetActive(false);
        BusIndex--;

        // Mirrors NextVehicle: going back to index 0 hides the previous arrow.
        if (BusIndex == 0)
        {
            NextPreviousBus[0].SetActive(false);
        }

        // After a step back the index is always at most 3, so the next arrow reappears on every
        // step back.
        if (BusIndex <= 3)
        {
            NextPreviousBus[1].SetActive(true);
        }
        Buses[BusIndex].SetActive(true);
    }

    public void onLevelClick(int num)
    {

        AdsManager.Instance.ShowInterstitial();

        // All three branches store the same num, so Level_num changes only when DifficultyLevel is
        // 1, 2 or 3 and keeps its old value otherwise.
        if (PlayerPrefs.GetInt("DifficultyLevel")==1)
        {
            PlayerPrefs.SetInt("Level_num", num);
        }
        if (PlayerPrefs.GetInt("DifficultyLevel")==2)
        {
            PlayerPrefs.SetInt("Level_num", num);
        }
        if (PlayerPrefs.GetInt("DifficultyLevel") == 3)
        {
            PlayerPrefs.SetInt("Level_num", num);
        }
        LevelSelectionPanel.SetActive(false);
        AdsManager.Instance.nativeadddestroy();
        AdsManager.Instance.nativeaddLarge();
        LoadingPanel.SetActive(true);
        StartCoroutine("LevelSelection");
    }

    /// <summary>
    /// Waits four seconds of scaled time while the loading panel shows, then loads the scene at
    /// build index 2.
    /// </summary>
    IEnumerator LevelSelection()
    {
        yield return new WaitForSeconds(1f);
        yield return new WaitForSeconds(3f);
        LevelSelectionPanel.SetActive(false);
        Application.LoadLevel(2);
        AdsManager.Instance.ShowInterstitial();
    }

    public void OnRateUs()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.factroybus.transport&hl=en");
    }

    public void MoreGames()
	{
		Application.OpenURL("https://play.google.com/store/apps/developer?id=ExampleStudio&hl=en");
	}
	public void BackFromMode()
	{
		AdsManager.Instance.ShowInterstitial ();
        AdsManager.Instance.nativeadddestroy();
        AdsManager.Instance.nativeaddLarge();
		ModeSelectionPanel.SetActive (false);
		MainMenuPanel.SetActive (true);
	}

    public void BackFromDifficulty()
    {
        DifficultyLevelPanel.SetActive(false);
        ModeSelectionPanel.SetActive(true);
    }
	public void BackFromBusSelection()
	{
		// Returns to the panel that led here: mode selection for free mode, difficulty for
		// missions; for any other stored mode nothing changes.
		if (PlayerPrefs.GetInt ("ModeSelected") == 1) 
		{
			VehicleSelectionPanel.SetActive (false);
            ModeSelectionPanel.SetActive (true);
		} 
		else if (PlayerPrefs.GetInt ("ModeSelected") == 2) 
		{
			VehicleSelectionPanel.SetActive (false);
			DifficultyLevelPanel.SetActive (true);
		}
	}
	public void BackFromLevels ()
	{
        
        LevelSelectionPanel.SetActive (false);
		VehicleSelectionPanel.SetActive (true);
	}


	/// <summary>
	/// Swaps the main panel for the quit confirmation; OnYes quits and OnNo restores the main
	/// panel.
	/// </summary>
	public void  OnExit()
	{
		MainMenuPanel.SetActive (false);
		QuitPanel.SetActive (true);
    }
    public void OnYes()
    {
        Application.Quit();
    }
    public void OnNo()
    {
        QuitPanel.SetActive(false);
        MainMenuPanel.SetActive(true);
    }
}
