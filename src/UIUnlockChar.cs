/*
 * Coin-based unlock screen. Start caches the coin balance and the locked non-special characters.
 * The unlock button calls Unlock, which picks a character, charges coins on the random path, saves
 * it as selected and shows its model. PlayUnlockEffect plays the reveal: spine action, a flare
 * after 0.7 s, and an animator crossfade after 2 s. Update keeps the audio source matched to the
 * saved sound setting.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Spine.Unity;

public class UIUnlockChar : MonoBehaviour {

	public Button playButton;
	public Button unlockButton;
	public GameObject background;
	public GameObject flare1;
	public GameObject flare2;
	public Text nameField;
	private CharacterData _chardata;
	public Animator _animator;
	public AudioClip unlock;
	[SerializeField] private List<Character> lockedCharacterList;
	public SkeletonAnimation animationSpine;
	public AudioSource _audio;

	/// <summary>
	/// Balance read once in Start; Unlock subtracts from this cached value.
	/// </summary>
	private int _coin;
	// Use this for initialization
	void Start () {
		_chardata = Resources.Load<CharacterData>("Datas/DataChar");
		_chardata.LoadData(_chardata);
		for(int i = 0;i<_chardata.list.Count;i++){
			if (_chardata.list[i].isUnlock == false && _chardata.list[i].isSpecial==false)
			{
				lockedCharacterList.Add(_chardata.list[i]);
			}
		}

		_coin = SaveData.GetCoin();
	}

	void Update(){
		
		// Checked every frame, so a sound change made elsewhere takes effect at once.
		if (!SaveData.GetSoundSetting()) {
			_audio.enabled = false;
		} else {
			_audio.enabled = true;
		}
	}

	public void PlayUnlockEffect ()
	{
		animationSpine.state.SetAnimation(0,"action",false);


		// Restores the volume that Unlock set to 0.
		_audio.volume = 1;

		StartCoroutine (DelayRotateFlare ());

		
		// Hidden so the effect can't be started twice.
		unlockButton.gameObject.SetActive(false);
		StartCoroutine(IEPlayAnimation());
	}

	IEnumerator DelayRotateFlare ()
	{
		yield return new WaitForSeconds (.7f);
		flare1.SetActive(true);
	}

	IEnumerator IEPlayAnimation(){
		yield return new WaitForSeconds(2f);
		PlayAnimation();
	}

	void PlayAnimation(){
		_animator.CrossFade("Unlock",0);
	}

	void LoadLockedCharList(bool isIncludeSpecial){
		for (int i = 0; i < _chardata.list.Count; i++) {
			
			if (isIncludeSpecial) {
				if (_chardata.list [i].isUnlock == false) {
					
					lockedCharacterList.Add (_chardata.list [i]);
				}
			} else {
				
				if (_chardata.list [i].isUnlock == false && _chardata.list [i].isSpecial == false) {
					
					lockedCharacterList.Add (_chardata.list [i]);
				}
			}
		}

	}
	public void Unlock(){

		// Unlock silences this source, and PlayUnlockEffect restores it.
		_audio.volume = 0;

		var mIndex = 0;
		// A stored name is searched among all locked characters, special included, and no coins
		// are charged on that path.
		if (!PlayerPrefs.GetString ("UnlockCharacter").Equals (string.Empty)) {
			
			LoadLockedCharList(true);
			for (int i = 0; i < lockedCharacterList.Count; i++) {
				Debug.Log("char : "+lockedCharacterList[i].name);
				if (PlayerPrefs.GetString ("UnlockCharacter").Equals (lockedCharacterList [i].name)){
					Debug.Log("unlock "+ PlayerPrefs.GetString ("UnlockCharacter"));
					Debug.Log("set selected : "+mIndex);
					mIndex = i;
					break;
				}
			}
		} else {
			
			LoadLockedCharList(false);
			mIndex = Random.Range (0, lockedCharacterList.Count);
			// With nothing left to unlock, no coins are taken and only Play is offered.
			if (lockedCharacterList.Count == 0) {
				playButton.gameObject.SetActive(true);
				return;
			}
			
			// Only the random path charges coins: a balance of 150 with Cost 100 saves 50.
			_coin -= _chardata.Cost;
			SaveData.SaveCoin (_coin);
		}



		lockedCharacterList [mIndex].isUnlock = true;
		SaveData.SaveSelectedCharacter (lockedCharacterList [mIndex].name);


		// Play is offered once a character has been picked.
		playButton.gameObject.SetActive(true);
		Debug.Log("Unlock");

		for(int i = 0;i<_chardata.list.Count;i++){
			if(_chardata.list[i].name == lockedCharacterList[mIndex].name){
				_chardata.list[i].isUnlock = true;
				Debug.Log("unlock : "+_chardata.list[i].name);
			}
			break;
		}

		_chardata.SaveData(_chardata);

		CreateCharacterModel(lockedCharacterList[mIndex]);
		SoundManager.Play (unlock, false, null);
		Debug.Log("change anime");
		// The second flare fades out after the new model appears.
		flare2.GetComponent<Animator>().CrossFade("fadeout",0);
	}

	void CreateCharacterModel(Character character){
		
		GameObject graphic = GameObject.Instantiate (character.graphic);
		graphic.transform.position = Vector3.zero;
		graphic.transform.SetScaleXY(2.5f, 2.5f);	
		nameField.text = character.name;
	}

	public void Play(){
		SceneController.Instance.GoToScene ("MainGame");
	}


}
