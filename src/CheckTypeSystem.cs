/*
 * Hooks CheckBlockType to the block's landing event, but the handler's body is empty, so a landing
 * does nothing here.
 */
using UnityEngine;

public class CheckTypeSystem : MonoBehaviour
{
    CollisionSystem _collisionSystem;


    void Start()
    {
        _collisionSystem = GetComponent<CollisionSystem>();
        _collisionSystem.BeginOnground += CheckBlockType;
    }

    public void CheckBlockType()
    {
    }
}
