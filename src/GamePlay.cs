/*
 * Runs one bus-driving round on the object that also carries the car controller and Rigidbody. At
 * start it reads saved choices to enable one bus model, activate one pickup point with its
 * passenger group, and set a countdown in seconds scaled by difficulty. Waiting in the pickup
 * trigger freezes the bus while a passenger boards, then gives control back and shows the drop
 * point one index higher; entering the drop trigger finishes the level and may advance the stored
 * unlock value. Water contact, too many Blockers hits for the difficulty, or the countdown
 * reaching zero shows the fail panel. The shared Location index ties the pickup, passenger and
 * drop arrays together, and both success and failure slow or stop Time.timeScale instead of
 * loading a scene.
 */
using UnityEngine.UI;
using System.Collections;
using UnityEngine;

public class GamePlay : MonoBehaviour
{
    /// <summary>
    /// Counts physics steps spent inside a PickPassenger trigger; only OnTriggerStay changes it,
    /// and boarding waits until it passes a threshold.
    /// </summary>
    int stepsInPickupZone;
    /// <summary>
    /// Pickup markers indexed by Location; LevelLoader or FreeMode activates the one entry chosen
    /// for this round.
    /// </summary>
    public GameObject[] PickPassengerLocations;
    /// <summary>
    /// Drop markers are read one index above Location, so this array needs at least Location + 2
    /// entries for the chosen point.
    /// </summary>
    public GameObject[] DropPassengerLocations;
    /// <summary>
    /// Passenger groups run parallel to PickPassengerLocations. The same Location index activates
    /// one at start, and PassengersSitOrNot hides it again after boarding.
    /// </summary>
    public GameObject[] LevelPassengers;
    /// <summary>
    /// Index shared by the pickup, passenger and drop arrays; the level list sets it to Level_num
    /// minus 1 and free mode picks it at random.
    /// </summary>
    int Location;
    public GameObject LevelCompletePanel;
    public GameObject LevelFailPanel;


    public GameObject TimeImage;
    /// <summary>
    /// Bus models indexed by the saved BusSelected value; Start activates at most one of the first
    /// four.
    /// </summary>
    public GameObject[] Player;
    public Text DamageText;

    public Text TimeText;
    /// <summary>
    /// Remaining countdown in seconds. LevelLoader sets the base, Start scales it by difficulty,
    /// and TimeLeft decrements it and shows it.
    /// </summary>
    int time;
    /// <summary>
    /// Set after the first drop-off, so further DropPassenger triggers do not unlock again, call
    /// the ad again or reopen the panel.
    /// </summary>
    bool IsLevelUnlockCall;
    public Text Earn;
    public Text TotalCash;
    int Cash;

    /// <summary>
    /// Number of collisions with Blockers-tagged objects; DamageCollector turns this count into the
    /// damage label and the failure decision.
    /// </summary>
    int blockerHits;

    void Start()
    {
        AdsManager.Instance.nativeadd();
        AdsManager.Instance.Nativealargedestroy();
      

        // This starting label stays until the first Blockers hit, when DamageCollector replaces it
        // with its own text.
        DamageText.text = "DAMAGE : 0%";
        print("dfdddddddddddddddddddd");

        print("Player is " + PlayerPrefs.GetInt("BusSelected"));

        // PlayerPrefs.GetInt returns 0 for an unset key, so a first run shows Player[0]; a stored
        // value outside 0 to 3 activates no bus at all.
        if (PlayerPrefs.GetInt("BusSelected")==0)
        {
          
            Player[0].SetActive(true);
        }
        if (PlayerPrefs.GetInt("BusSelected") == 1)
        {
            Player[1].SetActive(true);
        }
        if (PlayerPrefs.GetInt("BusSelected") == 2)
            {
            Player[2].SetActive(true);
        }
        if (PlayerPrefs.GetInt("BusSelected") == 3)
        {
            Player[3].SetActive(true);
        }


        // ModeSelected 1 runs free mode and 2 runs the level list. Any other value activates no
        // pickup point and starts no countdown.
        if (PlayerPrefs.GetInt("ModeSelected") == 1)
        {
            time = time * 100000000;
            // Free mode hides the timer image, and because only LevelLoader starts TimeLeft, no
            // countdown runs in this mode.
            TimeImage.SetActive(false);
            FreeMode();
        }

        if (PlayerPrefs.GetInt("ModeSelected") == 2)
        {
            // LevelLoader also starts TimeLeft. The coroutine runs only up to its first one-second
            // wait and then returns, so the difficulty scaling below is in place before the first
            // decrement.
            LevelLoader();
        }

        // Applied after LevelLoader has set the base time, so the order here matters. Difficulty 1
        // triples the time, 2 doubles it, and 3 leaves it unchanged. Any other value keeps the
        // base time.
        if (PlayerPrefs.GetInt("DifficultyLevel") == 1)
        {
            // Example: level 3 sets 130 seconds, and difficulty 1 raises it to 130 * 3 = 390
            // seconds.
            time = time * 3;
        }
        if (PlayerPrefs.GetInt("DifficultyLevel") == 2)
        {
            time = time * 2;
        }
        if (PlayerPrefs.GetInt("DifficultyLevel") == 3)
        {
            time = time * 1;
        }


    }

    void Awake()
    {
      
    }

    public void FreeMode()
    {
        time = time * 1000000;
        // Random.Range with int arguments excludes the upper bound, so Location falls in 0 to 59,
        // the same range the sixty levels use.
        Location = Random.Range(0, 60);
        PickPassengerLocations[Location].SetActive(true);
        LevelPassengers[Location].SetActive(true);
        print("PickPoint   " + Location);
    }

    public void LevelLoader()
    {
        // Level_num n from 1 to 60 selects Location n - 1. The start time is 150 for levels 1 and
        // 2, 130 for 3 to 10, 120 for 11 and 12, and 100 from 13 on. Any other value matches no
        // branch, so no pickup is shown and time keeps its earlier value.
        if (PlayerPrefs.GetInt("Level_num") == 1)
        {
            time = 150;
            Location = 0;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }
        else if (PlayerPrefs.GetInt("Level_num") == 2)
        {
            time = 150;
            Location = 1;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }
        else if (PlayerPrefs.GetInt("Level_num") == 3)
            {
            time = 130;
            Location = 2;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }
        else if (PlayerPrefs.GetInt("Level_num") == 4)
        {
            time = 130;
            Location = 3;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }
        else if (PlayerPrefs.GetInt("Level_num") == 5)
        {
            time = 130;
            Location = 4;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }
        else if (PlayerPrefs.GetInt("Level_num") == 6)
        {
            time = 130;
            Location = 5;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }
        else if (PlayerPrefs.GetInt("Level_num") == 7)
        {
            time = 130;
            Location = 6;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }
        else if (PlayerPrefs.GetInt("Level_num") == 8)
        {
            time = 130;
            Location = 7;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }
        else if (PlayerPrefs.GetInt("Level_num") == 9)
        {
            time = 130;
            Location = 8;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }
        else if (PlayerPrefs.GetInt("Level_num") == 10)
        {
            time = 130;
            Location = 9;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }

        else if (PlayerPrefs.GetInt("Level_num") == 11)
        {
            time = 120;
            Location = 10;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }

        else if (PlayerPrefs.GetInt("Level_num") == 12)
        {
            time = 120;
            Location = 11;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }

        else if (PlayerPrefs.GetInt("Level_num") == 13)
        {
            time = 100;
            Location = 12;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }

        else if (PlayerPrefs.GetInt("Level_num") == 14)
        {
            time = 100;
            Location = 13;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }

        else if (PlayerPrefs.GetInt("Level_num") == 15)
        {
            time = 100;
            Location = 14;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }

        else if (PlayerPrefs.GetInt("Level_num") == 16)
        {
            time = 100;
            Location = 15;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }

        else if (PlayerPrefs.GetInt("Level_num") == 17)
        {
            time = 100;
            Location = 16;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }

        else if (PlayerPrefs.GetInt("Level_num") == 18)
        {
            time = 100;
            Location = 17;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }

        else if (PlayerPrefs.GetInt("Level_num") == 19)
        {
            time = 100;
            Location = 18;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }

        else if (PlayerPrefs.GetInt("Level_num") == 20)
        {
            time = 100;
            Location = 19;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }


        else if (PlayerPrefs.GetInt("Level_num") == 21)
        {
            time = 100;
            Location = 20;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }

        else if (PlayerPrefs.GetInt("Level_num") == 22)
        {
            time = 100;
            Location = 21;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }

        else if (PlayerPrefs.GetInt("Level_num") == 23)
        {
            time = 100;
            Location = 22;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }

        else if (PlayerPrefs.GetInt("Level_num") == 24)
        {
            time = 100;
            Location = 23;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }

        else if (PlayerPrefs.GetInt("Level_num") == 25)
        {
            time = 100;
            Location = 24;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }

        else if (PlayerPrefs.GetInt("Level_num") == 26)
        {
            time = 100;
            Location = 25;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }

        else if (PlayerPrefs.GetInt("Level_num") == 27)
        {
            time = 100;
            Location = 26;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }

        else if (PlayerPrefs.GetInt("Level_num") == 28)
        {
            time = 100;
            Location = 27;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }

        else if (PlayerPrefs.GetInt("Level_num") == 29)
        {
            time = 100;
            Location = 28;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }

        else if (PlayerPrefs.GetInt("Level_num") == 30)
        {
            time = 100;
            Location = 29;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }

        else if (PlayerPrefs.GetInt("Level_num") == 31)
        {
            time = 100;
            Location = 30;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }

        else if (PlayerPrefs.GetInt("Level_num") == 32)
        {
            time = 100;
            Location = 31;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }

        else if (PlayerPrefs.GetInt("Level_num") == 33)
        {
            time = 100;
            Location = 32;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }

        else if (PlayerPrefs.GetInt("Level_num") == 34)
        {
            time = 100;
            Location = 33;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }

        else if (PlayerPrefs.GetInt("Level_num") == 35)
        {
            time = 100;
            Location = 34;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }

       else if (PlayerPrefs.GetInt("Level_num") == 36)
        {
            time = 100;
            Location = 35;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }

        else if (PlayerPrefs.GetInt("Level_num") == 37)
        {
            time = 100;
            Location = 36;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }

        else if (PlayerPrefs.GetInt("Level_num") == 38)
        {
            time = 100;
            Location = 37;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }

        else if (PlayerPrefs.GetInt("Level_num") == 39)
        {
            time = 100;
            Location = 38;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }

        else if (PlayerPrefs.GetInt("Level_num") == 40)
        {
            time = 100;
            Location = 39;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }


        else if (PlayerPrefs.GetInt("Level_num") == 41)
        {
            time = 100;
            Location = 40;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }

        else if (PlayerPrefs.GetInt("Level_num") == 42)
        {
            time = 100;
            Location = 41;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }

        else if (PlayerPrefs.GetInt("Level_num") == 43)
        {
            time = 100;
            Location = 42;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }

        else if (PlayerPrefs.GetInt("Level_num") == 44)
        {
            time = 100;
            Location = 43;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }

        else if (PlayerPrefs.GetInt("Level_num") == 45)
        {
            time = 100;
            Location = 44;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }

        else if (PlayerPrefs.GetInt("Level_num") == 46)
        {
            time = 100;
            Location = 45;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }

        else if (PlayerPrefs.GetInt("Level_num") == 47)
        {
            time = 100;
            Location = 46;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }

        else if (PlayerPrefs.GetInt("Level_num") == 48)
        {
            time = 100;
            Location = 47;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }

        else if (PlayerPrefs.GetInt("Level_num") == 49)
        {
            time = 100;
            Location = 48;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }

        else if (PlayerPrefs.GetInt("Level_num") == 50)
        {
            time = 100;
            Location = 49;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }

        else if (PlayerPrefs.GetInt("Level_num") == 51)
        {
            time = 100;
            Location = 50;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }

        else if (PlayerPrefs.GetInt("Level_num") == 52)
        {
            time = 100;
            Location = 51;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }

        else if (PlayerPrefs.GetInt("Level_num") == 53)
        {
            time = 100;
            Location = 52;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }

        else if (PlayerPrefs.GetInt("Level_num") == 54)
        {
            time = 100;
            Location = 53;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }

        else if (PlayerPrefs.GetInt("Level_num") == 55)
        {
            time = 100;
            Location = 54;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }


        else if (PlayerPrefs.GetInt("Level_num") == 56)
        {
            time = 100;
            Location = 55;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }

        else if (PlayerPrefs.GetInt("Level_num") == 57)
        {
            time = 100;
            Location = 56;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }

        else if (PlayerPrefs.GetInt("Level_num") == 58)
        {
            time = 100;
            Location = 57;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }

        else if (PlayerPrefs.GetInt("Level_num") == 59)
        {
            time = 100;
            Location = 58;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }

        else if (PlayerPrefs.GetInt("Level_num") == 60)
        {
            time = 100;
            Location = 59;
            PickPassengerLocations[Location].SetActive(true);
            LevelPassengers[Location].SetActive(true);
        }


        // Started after the chain whatever Level_num was, so the countdown runs even when no
        // branch matched.
        StartCoroutine("TimeLeft");

    }

    /// <summary>
    /// Called on every physics step while the bus sits inside a trigger, so stepsInPickupZone counts
    /// physics steps spent in the pickup zone rather than seconds. Boarding starts on the 101st step;
    /// at Unity's default fixed timestep of 0.02 s that is about two seconds of waiting.
    /// stepsInPickupZone is never reset.
    /// </summary>
    void OnTriggerStay(Collider Other)
    {
        if (Other.gameObject.CompareTag("PickPassenger"))
        {
            // The count is checked before it is incremented: the check sees 0 on the first step,
            // so the block runs only once the count has already reached 101.
            if (stepsInPickupZone > 100)
            {

                // Disabling the controller and freezing position hold the bus still while the
                // passenger boards; PassengersSitOrNot undoes both after eight seconds.
                GetComponent<RCC_CarControllerV3>().enabled = false;
                GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePosition;
                // Removing the pickup trigger stops further stay calls for it once the destroy
                // takes effect, which ends this boarding sequence.
                Destroy(Other.gameObject);
                // The drop point is the entry one above the pickup; for example, Location 4 shows
                // DropPassengerLocations[5].
                DropPassengerLocations[Location+1].SetActive(true);
                // GameObject.Find searches only active objects by name, so this reaches the first
                // active object named MalePassenger. The same lookup is repeated on the next line
                // to set the Animator flag.
                GameObject.Find("MalePassenger").GetComponent<MaleMoveAndSit>().enabled = true;
                GameObject.Find("MalePassenger").GetComponent<Animator>().SetBool("TaxiReached",true);
                StartCoroutine("PassengersSitOrNot");
                
            }
            stepsInPickupZone++;
        }
    }

    void OnTriggerEnter(Collider Other)
    {
        // Unlike pickup, drop-off reacts on first contact with no waiting count.
        if (Other.gameObject.CompareTag("DropPassenger"))
        {
            Destroy(Other.gameObject);
            GetComponent<RCC_CarControllerV3>().enabled = false;
            GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePosition;

            if(!IsLevelUnlockCall)
            {
                UnlockLevels();
                print("Rowan Level Completed");
                AdsManager.Instance.FailAd_Heyzapp_Admob_Unity_Applovin_Startapp();
                LevelCompletePanel.SetActive(true);
                print("Rowan Level Completed Panel Showed");
                IsLevelUnlockCall = true;
            }
         

            // A near-zero scale instead of zero lets scaled-time code creep forward; one TimeLeft
            // tick, for instance, would need about 10,000 real seconds at this scale.
            Time.timeScale = 0.0001f;
        }
    }

    IEnumerator PassengersSitOrNot()
    {
        // WaitForSeconds uses scaled time, so these eight seconds stretch if Time.timeScale is
        // lowered while boarding is under way.
        yield return new WaitForSeconds(8);
        LevelPassengers[Location].SetActive(false);
        Debug.Log("sit");
            GetComponent<RCC_CarControllerV3>().enabled = true;
            // None clears every constraint, which also drops the FreezePosition set at boarding
            // and lets the car controller move the bus again.
            GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
      
    }

    void OnCollisionEnter(Collision other)
    {
        // Runs on every new Water contact, so the ad call and panel activation repeat for each
        // one; the near-zero time scale is set after the panel opens.
        if(other.gameObject.CompareTag("Water"))
        {
            AdsManager.Instance.FailAd_Heyzapp_Admob_Unity_Applovin_Startapp();
            LevelFailPanel.SetActive(true);
            Time.timeScale = 0.00001f;
        }


        // Printed for every collision, whatever its tag, before the Blockers check.
        print("Damage getting");
        if(other.gameObject.CompareTag("Blockers"))
        {
            // blockerHits only grows, so damage never heals within a scene.
            blockerHits = blockerHits + 1;
            Debug.Log(blockerHits);
            print("Damage gettingh");
            DamageCollector();
        }
  }

    /// <summary>
    /// Shows damage as a percentage of a per-difficulty crash budget, driven by blockerHits, the
    /// count of Blockers hits. Easy steps 15% per hit and fails at 7 or more. Medium steps 20% and fails at
    /// 5 or more. Hard steps 30% and fails at 3 or more. An unknown difficulty shows nothing.
    /// </summary>
    void DamageCollector()
    {
        //////////EASY MODE
        if (PlayerPrefs.GetInt("DifficultyLevel") == 1)
        {
            print("Damage getting in function");
            if (blockerHits == 0)
        {
                print("Damage getting in condition");
                DamageText.text = "Damage: 0%";
            }

        if(blockerHits==1)
        {
                DamageText.text = "Damage: 15%";
            }
        if (blockerHits == 2)
        {
                DamageText.text = "Damage: 30%";
            }
        // For blockerHits = 3 this shows 45%. For blockerHits of 4 to 6 the exact-match checks below
        // overwrite it with the matching step, so the later checks must stay after this one.
        if (blockerHits>=3)
        {
                DamageText.text = "Damage: 45%";
            }
        if (blockerHits == 4)
        {
                DamageText.text = "Damage: 60%";
            }
        if (blockerHits == 5)
            {
                DamageText.text = "Damage: 75%";
            }
        if (blockerHits == 6)
        {
                DamageText.text = "Damage: 90%";
            }
        // The failure text replaces the 100% label straight away. The ad and fail panel are
        // triggered again on every further hit, since blockerHits keeps growing.
        if (blockerHits >= 7)
        {
                DamageText.text = "Damage: 100%";
            // With the scale this low, scaled waits such as TimeLeft's one-second tick all but
            // stop, so the countdown effectively freezes once the level fails.
            Time.timeScale = 0.00001f;
            DamageText.text = "Level Failed";

            AdsManager.Instance.FailAd_Heyzapp_Admob_Unity_Applovin_Startapp();
            LevelFailPanel.SetActive(true);
        }
        print("Damage =" + DamageText);
        }



        //////////MID MODE

        if (PlayerPrefs.GetInt("DifficultyLevel") == 2)
        {
            if (blockerHits == 0)
            {
                DamageText.text = "Damage: 0%";
            }

            if (blockerHits == 1)
            {
                DamageText.text = "Damage: 20%";
            }
            if (blockerHits == 2)
            {
                DamageText.text = "Damage: 40%";
            }
            // For blockerHits = 3 this shows 60%. At 4 the next check overwrites it with 80%, and
            // at 5 or more the failure block below replaces it, so the order of these checks
            // matters.
            if (blockerHits >= 3)
            {
                DamageText.text = "Damage: 60%";
            }
            if (blockerHits == 4)
            {
                DamageText.text = "Damage: 80%";
            }
            // As in the easy block, every hit after the fifth sets the time scale again and
            // repeats the ad call and panel activation.
            if (blockerHits >= 5)
            {
                DamageText.text = "Damage: 100%";
                Time.timeScale = 0.00001f;
                DamageText.text = "Level Failed";
                AdsManager.Instance.FailAd_Heyzapp_Admob_Unity_Applovin_Startapp();
                LevelFailPanel.SetActive(true);
            }
            print("Damage =" + DamageText);
        }


        //////////HARD MODE

        if (PlayerPrefs.GetInt("DifficultyLevel") == 3)
        {
            if (blockerHits == 0)
            {
                DamageText.text = "Damage: 0%";
            }

            if (blockerHits == 1)
            {
                DamageText.text = "Damage: 30%";
            }
            if (blockerHits == 2)
            {
                DamageText.text = "Damage: 60%";
            }
            // Hard has no step between 60% and failure: the third hit goes straight to the failure
            // text and fail panel, and each later hit repeats them.
            if (blockerHits >= 3)
            {
                DamageText.text = "Damage: 100%";
                Time.timeScale = 0.00001f;
                DamageText.text = "Level Failed";
                AdsManager.Instance.FailAd_Heyzapp_Admob_Unity_Applovin_Startapp();
                LevelFailPanel.SetActive(true);
            }
         
            print("Damage =" + DamageText);
        }
    }

    IEnumerator TimeLeft()
    { 
        // Loops until the coroutine is stopped or the object destroyed; each pass waits one scaled
        // second and then lowers time by one.
        while(true)
        {
            yield return new WaitForSeconds(1);
            time = time - 1;
            TimeText.text = time.ToString();
            // Only an exact match with zero triggers failure. Setting timeScale to 0 then keeps
            // the scaled one-second wait from ever finishing, so the loop makes no further pass
            // while the scale stays 0.
            if(time == 0)
            {
                
                Time.timeScale = 0f;
                AdsManager.Instance.FailAd_Heyzapp_Admob_Unity_Applovin_Startapp();
                LevelFailPanel.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Advances the stored unlock value by one, but only when the level played ("Level_num") equals
    /// the current value. That condition stops replaying an older level from unlocking further. The
    /// value is capped below 61. An unset value reads as 1, so a fresh install advances from 1 to
    /// 2 after the first level.
    /// </summary>
    void UnlockLevels()
    {
        Debug.Log("aflahfa");
        // The stored progress key is levelNum, a separate key from Level_num, which names the
        // level just played.
        int levelnum = PlayerPrefs.GetInt("levelNum", 1);

        // Example: stored 5 with Level_num 5 writes 6; Level_num 3 with stored 5 leaves it at 5;
        // stored 60 with Level_num 60 writes 61, after which the first condition fails on every
        // call.
        if (levelnum<61 && PlayerPrefs.GetInt("Level_num") == levelnum)

        {
            levelnum = levelnum + 1;
            PlayerPrefs.SetInt("levelNum", levelnum);
        }
    }
}
