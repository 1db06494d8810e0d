using UnityEngine;

public class ShopButton : MonoBehaviour {

    public Animator animator;
    public GameObject unlockNotifyIcon;
    // Use this for initialization
    void Start () {
        animator = GetComponent<Animator>();

        // Plays the shop animation and shows the notify icon once 100 or more coins are saved.
        if (SaveData.GetCoin() >= 100)
        {
            animator.Play("Shop");
            unlockNotifyIcon.SetActive(true);
        }

    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
