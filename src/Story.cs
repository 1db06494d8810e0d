using UnityEngine;

public class Story : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Called from the story screen to move on to BeginScene.
    /// </summary>
    public void PlayGame()
    {
        SceneController.Instance.GoToScene("BeginScene");
    }
}
