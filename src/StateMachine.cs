/*
 * A singleton that attaches a StackState to a given GameObject and lists it. The list is created
 * in Start, so CreateStackState has to be called after that.
 */
using System.Collections.Generic;
using UnityEngine;

public class StateMachine : Singleton<StateMachine>
{	
	public List<StackState> listStack;



	void Start()
	{
		listStack = new List<StackState>();
	}

	public void CreateStackState(GameObject mainGameObject)
	{
		StackState newStack = mainGameObject.AddComponent<StackState>();
		newStack.mainGO = mainGameObject;
		listStack.Add (newStack);
	}
		
	void Update () {
		
	}
}
