using UnityEngine;
using Spine.Unity;

/// <summary>
/// Tints the whole Spine skeleton on the same GameObject; needs a SkeletonRenderer there.
/// </summary>
public class SpineColorSystem : MonoBehaviour {

    public Color _startColor;
    private SkeletonRenderer _renderer;

	// Use this for initialization
	void Awake () {
        _renderer = this.GetComponent<SkeletonRenderer>();
        // Applied in Awake so the start colour is set before any other script's Start can change
        // it.
        ChangeColor(_startColor);
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ChangeColor(Color newColor)
    {
        _renderer.skeleton.SetColor(newColor);
    }
}
