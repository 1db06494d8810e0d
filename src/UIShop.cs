/*
 * Builds the character shop: loads character data, lists unlocked characters before locked ones,
 * and creates one scroll-snap page per character. Start must run SortList before SetUpGraphic,
 * because page indices, _content child indices and _charList indices are all expected to line up.
 * Paging highlights the current page and saves an unlocked character as the selection. The buttons
 * either send the player to the unlock scene, which spends coins, or start an in-app purchase.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine.UI.Extensions;
using UnityEngine.Analytics;


public class UIShop : MonoBehaviour {
	private CharacterData _chardata;


	[Header("UI")]
	public GameObject _content;
	public GameObject _charGraphicShop;
	public Text _costtext, _coinText, _comingSoonText;
	public Button _unlockBtn, _playBtn, purchaseBtn;
	public Color mysticColor;
	public Color unlockColor;
	private HorizontalScrollSnap _scroll;

	public List<Character> _charList = new List<Character>();
	List<Character> lockedCharacterList = new List<Character>();

	// Use this for initialization
	void Start () {
		
		// Clears the named-unlock key so the unlock scenes take their random, non-special path.
		PlayerPrefs.SetString ("UnlockCharacter", string.Empty);
		_chardata = Resources.Load<CharacterData>("Datas/DataChar");
		_chardata.LoadData(_chardata);
		_scroll = FindObjectOfType<HorizontalScrollSnap>(); 
		_coinText.text = string.Empty + SaveData.GetCoin();
		SortList();
		SetUpGraphic();
		SetupUnlockButton();

		LoadLockedCharList(false);
		// With no locked non-special character left, both buy buttons are hidden and a coming-soon
		// text is shown.
		if(lockedCharacterList.Count == 0){
			_unlockBtn.gameObject.SetActive (false);
			purchaseBtn.gameObject.SetActive (false);
			_comingSoonText.gameObject.SetActive (true);
		}

	}
		
	/// <summary>
	/// Two passes keep data order within each group, so unlocked A, C and locked B give A, C, B.
	/// </summary>
	public void SortList ()
	{
		for (int i = 0; i < _chardata.list.Count; i++) {

			if (_chardata.list [i].isUnlock) {
				_charList.Add (_chardata.list [i]);
				Debug.Log ("name unlocked : " + _chardata.list [i].name);
			}
		}

		for (int i = 0; i < _chardata.list.Count; i++) {
			if (_chardata.list [i].isUnlock == false) {
				_charList.Add (_chardata.list [i]);
			}
		}
	}

	public void SetupUnlockButton ()
	{
		// Below the unlock cost, the coin button is swapped for the purchase button.
		if (SaveData.GetCoin () < _chardata.Cost) {
			_unlockBtn.gameObject.SetActive (false);
			purchaseBtn.gameObject.SetActive (true);
		} else {
			_unlockBtn.gameObject.SetActive (true);
			_unlockBtn.GetComponent<Animator> ().CrossFade ("Shop", 0);
			purchaseBtn.gameObject.SetActive (false);

		}
	}

	public void SetUpGraphic ()
	{

		for (int i = 0; i < _charList.Count; i++) {
			GameObject graphic = GameObject.Instantiate (_charList [i].graphic);
			GameObject tempGraphicShop = GameObject.Instantiate (_charGraphicShop);
			// The frame goes into the scroll snap, and the character graphic is placed at the
			// origin of the frame's first child.
			_scroll.AddChild (tempGraphicShop);
			tempGraphicShop.GetComponent<RectTransform> ().localScale = Vector3.one;
			graphic.transform.parent = tempGraphicShop.transform.GetChild (0);
			graphic.transform.localPosition = new Vector3 (0, 0, 0);


			if (_charList [i].isUnlock) {
				// Only an unlocked character that matches the saved selection sets the starting
				// page.
				if (_charList [i].name.Equals (SaveData.GetSelectedCharacter ())) {
					_scroll._currentPage = i;
					Debug.Log ("change start scene : " + i);
				}
				Debug.Log (graphic.transform.GetChild (0).gameObject.name);
				graphic.transform.GetChild (0).gameObject.GetComponent<SpineColorSystem> ().ChangeColor (unlockColor);
			} else {
				graphic.transform.GetChild (0).gameObject.GetComponent<SpineColorSystem> ().ChangeColor (mysticColor);
				
				
				// Locked pages enable the frame's overlay child, with its own sorting, so it draws
				// above the tinted character.
				tempGraphicShop.transform.GetChild (0).GetChild (0).gameObject.SetActive (true);
				tempGraphicShop.transform.GetChild (0).GetChild (0).GetComponent<Canvas> ().overrideSorting = true;
			}

		}

		// Every page is reset to normal scale, then only the current page is enlarged to 1.2.
		for (int i = 0; i < _charList.Count; i++) {
			_content.transform.GetChild (i).GetChild (0).transform.localScale = new Vector3 (1f, 1f, 1f);
		}
		var page = _scroll._currentPage;
		_content.transform.GetChild (page).GetChild (0).localScale = new Vector3 (1.2f, 1.2f, 1f);
		_scroll.UpdateLayout ();

		_costtext.text = string.Empty + _charList [page].name;

	}

	public void OnPageChange ()
	{
		var page = _scroll._currentPage;

		for (int i = 0; i < _charList.Count; i++) {
			_content.transform.GetChild (i).GetChild (0).transform.localScale = new Vector3 (1f, 1f, 1f);
		}
		_content.transform.GetChild (page).GetChild (0).localScale = new Vector3 (1.2f, 1.2f, 1f);

		// Only unlocked characters become the saved selection; locked ones show "???" and leave
		// the selection unchanged.
		if (_charList [page].isUnlock) {
			_costtext.text = string.Empty + _charList [page].name;
			
			SaveData.SaveSelectedCharacter (_charList [page].name);
		} else {
			_costtext.text = "???";
		}

		SoundManager.PlaySFX ("shop_select");
	}

	public void GotoGame ()
	{
		// Analytics are sent only outside the editor.
		if (!Application.isEditor) {
			string eventName = "Select Skin";

			var eventValues = new Dictionary<string, object> ();
			eventValues.Add ("skinName", SaveData.GetSelectedCharacter ());

			Analytics.CustomEvent (eventName, eventValues);

		}

		SceneController.Instance.GoToScene ("MainGame");
	}

	public void Back ()
	{
		SceneController.Instance.GoToScene ("MainGame");
	}

	public void Unlock ()
	{

		SceneController.Instance.GoToScene ("SceneUnlock");


	}

	public void BuyChar ()
	{
		LoadLockedCharList (false);
		var random = Random.Range (0, lockedCharacterList.Count);
		Singleton<IAPSupport>.Instance.BuyRandomProduct ();
	}

	/// <summary>
	/// True collects every locked character; false skips special ones. Entries are appended to the
	/// existing list.
	/// </summary>
	void LoadLockedCharList (bool isIncludeSpecial)
	{
		for (int i = 0; i < _chardata.list.Count; i++) {
			
			if (isIncludeSpecial) {
				if (_chardata.list [i].isUnlock == false) {
					
					lockedCharacterList.Add (_chardata.list [i]);
				}
			} else {
				
				if (_chardata.list [i].isUnlock == false && _chardata.list [i].isSpecial == false) 
				{

					lockedCharacterList.Add (_chardata.list [i]);
				}
			}
		}

	}
	void Update(){
		for (int i = 0; i < _chardata.list.Count; i++) {
			
			
		}
	}
}
