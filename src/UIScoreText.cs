/*
 * Counts JumpInBlockEvents from scene start and shows the count as the score.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIScoreText : MonoBehaviour {

    private Text _scoreText;
    private int _score;

	// Use this for initialization
	void Start () {
        EventManager.Instance.AddListener<JumpInBlockEvent>(UpdateScoreText);
        _scoreText = GetComponent<Text>();
	}

    private void UpdateScoreText(JumpInBlockEvent _event)
    {
        _score++;
        _scoreText.text = string.Empty+ _score ;
    }
}
