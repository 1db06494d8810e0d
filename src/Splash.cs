/*
 * Waits three seconds on the splash scene, then sends the first run to Story and every later run
 * to BeginScene.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;

public class Splash : MonoBehaviour {

    private SkeletonAnimation animation;

	// Use this for initialization
	void Start () {
        StartCoroutine(DelayToMainGame());
        TurnOffDebugInBuild();
    }

    IEnumerator DelayToMainGame()
    { 
        yield return new WaitForSeconds(3);
        int storyState = PlayerPrefs.GetInt("Story", 0);

        if (storyState == 0)
        {
            // The flag is set before the scene loads, so Story is shown only once.
            PlayerPrefs.SetInt("Story", 1);
            SceneController.Instance.GoToScene("Story");
        }
        else
        {
            SceneController.Instance.GoToScene("BeginScene");
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    void TurnOffDebugInBuild()
    {
        // Turns off the Unity logger for the rest of the session.
        UnityEngine.Debug.logger.logEnabled = false;
    }
}
