/*
 * Shows progress toward score milestones at 100, 300 and 500 on a slider, and turns each reached
 * milestone into a button for a character that is still locked. Start loads the character data,
 * and InitSlider marks the milestones already covered by the saved high score. When this run's
 * score beats that high score, SliderRun animates the slider from the old high to the new score
 * and processes milestones as it passes them. The isUnlock flags are shared by both paths, so each
 * milestone is processed at most once per visit.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class ArchivermentScorePanel : MonoBehaviour {

    public Slider slider;
    public GameObject mileStone100;
    public GameObject mileStone300;
    public GameObject mileStone500;
    public string characterName1;
    public string characterName2;
    public string characterName3;
    CharacterData _chardata;
    public bool isUnlock1;
    public bool isUnlock2;
    public bool isUnlock3;
    [Header("Test")]
    public bool isTest;
    public int scoreTest;
    public float timeSliderRun = 1;

    void Start() {
        // Clears any name from an earlier visit, so the key holds a character name only after
        // Unlock runs again.
        PlayerPrefs.SetString("UnlockCharacter", string.Empty);
        _chardata = Resources.Load<CharacterData>("Datas/DataChar");
        // LoadData must run before CheckCharUnlocked, which reads the isUnlock values in this
        // list.
        _chardata.LoadData(_chardata);
        
        Debug.Log("is unlock 100 :" + CheckCharUnlocked(characterName1));
        Debug.Log("is unlock 300 :" + CheckCharUnlocked(characterName2));
        Debug.Log("is unlock 500 :" + CheckCharUnlocked(characterName3));
        InitSlider();  
        int score = Singleton<GameManager>.Instance.GetScore();

       // In test mode the inspector value scoreTest replaces the real score.
       if (isTest)
       {
            score = scoreTest;
        }

        // The animation runs only for a new best; otherwise the slider stays at the saved high set
        // by InitSlider.
        if (score > SaveData.GetHigh())
        {
            StartCoroutine(SliderRun(SaveData.GetHigh(), score));
        }

    }

    void InitSlider()
    {   
        // GetHigh returns 0 when nothing is saved, so a first visit touches no milestone and
        // leaves the slider at 0.
        int score = SaveData.GetHigh();

        if(score >= 100)
        {
            isUnlock1 = true;
            UnlockMileStone(mileStone100, !CheckCharUnlocked(characterName1), characterName1);
        }
        if (score >= 300)
        {
            isUnlock2 = true;
            UnlockMileStone(mileStone300, !CheckCharUnlocked(characterName2), characterName2);
        }
        if (score >= 500)
        {
            isUnlock3 = true;
            UnlockMileStone(mileStone500, !CheckCharUnlocked(characterName3), characterName3);
        }

        
        slider.value = score;
        
    }

    /// <summary>
    /// Linear search by name: returns true if any entry with that name is unlocked, and false for a
    /// name that is not in the list.
    /// </summary>
    private bool CheckCharUnlocked(string charname)
    {
        for (int i = 0; i < _chardata.list.Count; i++)
        {
            if (_chardata.list[i].name == charname)
            {
                if (_chardata.list[i].isUnlock)
                {
                    return true;
                }
            }
            
        }
        return false;
    }

	// Update is called once per frame
	void Update () {
	
	}

    IEnumerator SliderRun(int startScore, int score)
    {
        // The delay per step is the total time divided by the final score, so timeSliderRun 1 and
        // score 250 give 0.004 seconds per step.
        float delayTime = timeSliderRun / score;
        int countScore = startScore;

        while(countScore < score)
        {

           
            // Counts up by 2, so the last value can pass the score by one: from 81 toward 100 the
            // count ends at 101.
            countScore += 2;

            yield return new WaitForSeconds(delayTime);

            slider.value = countScore;
            // From 80 to 320, the 100 milestone fires when the count reaches 100 and the 300 one
            // at 300. A milestone already reached in InitSlider has its flag set and is skipped.
            if (countScore >= 100 && !isUnlock1)
            {
                isUnlock1 = true;
                UnlockMileStone(mileStone100, !CheckCharUnlocked(characterName1), characterName1);
            }

            if (countScore >= 300 && !isUnlock2)
            {
                isUnlock2 = true;
                UnlockMileStone(mileStone300, !CheckCharUnlocked(characterName2), characterName2);
            }
            if (countScore >= 500 && !isUnlock3)
            {
                isUnlock3 = true;
                UnlockMileStone(mileStone500, !CheckCharUnlocked(characterName3), characterName3);
            }
        }
    }

    /// <summary>
    /// The milestone object needs at least four children: index 1 is the before-click look, 2 is
    /// the clickable button, and 3 is shown only when the character can still be unlocked.
    /// </summary>
    public void UnlockMileStone(GameObject mileStone, bool isCanUnlocked, string characterUnlock)
    {
        Transform putObjectBeforeClick = mileStone.transform.GetChild(1);
        Transform putObjectAfterClick = mileStone.transform.GetChild(2);
        Transform putObjectWhenMaximumScore = mileStone.transform.GetChild(3);
        
        putObjectBeforeClick.gameObject.SetActive(false);
        putObjectAfterClick.gameObject.SetActive(true);
        putObjectWhenMaximumScore.gameObject.SetActive(isCanUnlocked);

        if (isCanUnlocked)
        {
            
            GameObject effect = (GameObject)Instantiate(Resources.Load("ProgressbarEffect"));
            effect.transform.position = putObjectAfterClick.transform.position;
            SoundManager.PlaySFX("unlockScore");
            // Removing earlier listeners first keeps a click to a single Unlock call.
            putObjectAfterClick.GetComponent<Button>().onClick.RemoveAllListeners();
            putObjectAfterClick.GetComponent<Button>().onClick.AddListener(()=> Unlock(characterUnlock));

        }
        else
        {
            // For a character that is already unlocked, the button is only grayed, and no listener
            // is added.
            putObjectAfterClick.GetComponent<Image>().color = Color.gray;
        }
       
    }

    public void Unlock(string charName)
    {
        // The character name is stored under UnlockCharacter before the TempUnlock scene is
        // loaded.
        PlayerPrefs.SetString("UnlockCharacter", charName);
        SceneController.Instance.GoToScene("TempUnlock");
    }
    
}
