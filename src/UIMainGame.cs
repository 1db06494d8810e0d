/*
 * Hides the shop button on the first jump click and opens the Shop scene on request.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMainGame : MonoBehaviour {

	// Use this for initialization
	void Start () {
        EventManager.Instance.AddListener<ClickButtonEvent>(HideButton);
    }

    public void HideButton(ClickButtonEvent _event)
    {
        // A crossfade of zero duration switches to HideShop at once; unsubscribing afterward makes
        // this run only for the first click.
        GetComponent<Animator>().CrossFade("HideShop", 0);

        EventManager.Instance.RemoveListener<ClickButtonEvent>(HideButton);
        EventManager.Instance.RemoveListener<ClickButtonEvent>(HideButton);
    }


    public void OpenShop()
    {
        SceneController.Instance.GoToScene("Shop");
    }
}
