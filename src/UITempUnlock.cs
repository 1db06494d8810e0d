/*
 * On scene start, unlocks one character, saves it as the selection and shows its model and name. A
 * name stored under "UnlockCharacter" is searched among all locked characters, special included.
 * Otherwise a random locked non-special character is chosen, with no coin cost here.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Spine.Unity;

public class UITempUnlock : MonoBehaviour {

	private CharacterData _chardata;
	public AudioClip unlock2;
	public Text nameField;
	public GameObject flare2;
	[SerializeField] private List<Character> lockedCharacterList;
	// Use this for initialization
	void Start () {

		_chardata = Resources.Load<CharacterData>("Datas/DataChar");
		_chardata.LoadData(_chardata);
			Unlock();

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

	void Unlock(){
		


		var mIndex = 0;
		// If no locked character matches the stored name, mIndex stays 0 and the first locked
		// entry is used.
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
			// Random.Range with ints excludes the upper bound, so 3 locked characters give an
			// index from 0 to 2.
			mIndex = Random.Range (0, lockedCharacterList.Count);

		}
		// With nothing left to unlock, the screen only offers Play.
		if (lockedCharacterList.Count == 0) return;

	
		lockedCharacterList [mIndex].isUnlock = true;
		SaveData.SaveSelectedCharacter (lockedCharacterList [mIndex].name);

		Debug.Log("Unlock");

		for(int i = 0;i<_chardata.list.Count;i++){
			if(_chardata.list[i].name == lockedCharacterList[mIndex].name){
				_chardata.list[i].isUnlock = true;
				Debug.Log("unlock : "+_chardata.list[i].name);
			}
			break;
		}

		// Persists the changed unlock flags through CharacterData.
		_chardata.SaveData(_chardata);

		CreateCharacterModel(lockedCharacterList[mIndex]);
		flare2.GetComponent<Animator>().CrossFade("fadeout",0);
		SoundManager.Play (unlock2, false, null);
	}
	void CreateCharacterModel(Character character){

		GameObject graphic = GameObject.Instantiate (character.graphic);
		// The model is placed at the world origin, scaled 2.5 on x and y.
		graphic.transform.position = Vector3.zero;
		graphic.transform.SetScaleXY(2.5f, 2.5f);	
		nameField.text = character.name;
	}


	// Update is called once per frame
	void Update () {
		
	}

	public void Play(){
		SceneController.Instance.GoToScene ("MainGame");
	}
}
