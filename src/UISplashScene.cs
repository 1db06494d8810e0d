/*
 * Splash screen: logs into the leaderboard, turns sound on at first launch, and applies a saved
 * mute. A tap plays the bubble burst and death animations, then loads MainGame after half a
 * second.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;

public class UISplashScene : MonoBehaviour {

	public SkeletonAnimation pig;
	public AudioClip clipButton;
	public AudioSource audio;
	// Use this for initialization
	void Start () {
		Singleton<LeaderBoard>.Instance.LogIn();
		// An unset "first" key reads as 0, which marks the first launch.
		if (PlayerPrefs.GetInt("first") == 0)
		{
			PlayerPrefs.SetInt("first", 1);
			SaveData.SaveSoundSetting(true);
		}

		if(SaveData.GetSoundSetting() == false){
			SoundManager.Mute();
			audio.mute = true;
		}
	}

	// Update is called once per frame
	void Update () {
	
	}

	void OnMouseDown(){
		SoundManager.PlaySFX("BustBubble");
		// The collider is disabled so further taps can't start the transition again.
		GetComponent<Collider2D>().enabled = false;
		StartCoroutine(GoMainScene());
	}

	IEnumerator GoMainScene(){
		GetComponent<SkeletonAnimation>().AnimationName = "play bust";
		pig.AnimationName = "die";
		yield return new WaitForSeconds(0.5f);
		SceneController.Instance.GoToScene ("MainGame");
	}
}
