/*
 * On start, reads the saved count of unlocked levels and unlocks the first that many levels by
 * hiding each lock image and enabling the matching button.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelsHandlerLock : MonoBehaviour
{

    public Button[] LevelButtons;
    public GameObject[] LockImages;
    int unlockedLevels;
    void Start()
    {
        // With nothing saved the count is 0, so no level is changed here.
        unlockedLevels = PlayerPrefs.GetInt("levelNum", 0);

        for (int i = 0; i < unlockedLevels; i++)
        {
            if (unlockedLevels > i)
            {
                LockImages[i].SetActive(false);
                LevelButtons[i].interactable = true;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
