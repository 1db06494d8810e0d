/*
 * When a Player enters this trigger, plays a drop sound and spawns a death popup 1.6 units above
 * and a wave 0.1 units below the player.
 */
using UnityEngine;

public class WaterCollider : MonoBehaviour {

	public GameObject popupDeath;
    public GameObject waveDie;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter2D(Collider2D coll){
		Player _player = coll.gameObject.GetComponent<Player>();

		// Colliders without a Player component are ignored.
		if(_player){
			Debug.Log("death");
			GameObject popup = GameObject.Instantiate(popupDeath);
			SoundManager.PlaySFX("Soundrop");
			popup.transform.position = new Vector3(_player.transform.position.x,_player.transform.position.y+1.6f,0);

			GameObject wave = GameObject.Instantiate(waveDie);
			wave.transform.position = new Vector3(_player.transform.position.x,_player.transform.position.y-.1f,0);
		}
	}
}
