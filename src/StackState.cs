/*
 * Keeps a per-object stack of states. InitState registers State assets, Push makes a registered
 * state current by name and runs its Action, and Pop returns to the state below. In every
 * FixedUpdate each registered state checks its condition, while LateUpdate updates only the
 * current state.
 */
using System.Collections.Generic;
using UnityEngine;

public class StackState : MonoBehaviour {
	public GameObject mainGO { get; set;}
	private State currentState{ get; set;}

	public List<State> _stackState;
	public List<StateName> _stackStateName;

 	StateName oldState;
	void Awake()
	{
		_stackState = new List<State> ();
		_stackStateName = new List<StateName> ();
	}
		
	void FixedUpdate () {
		if (_stackState == null || _stackState.Count == 0) {	
			return;
		}
		for (int i = 0; i < _stackState.Count; i++) {
			_stackState [i].CheckCondition ();
		}
	}

	void LateUpdate()
	{	
		if (currentState != null)
			currentState.UpdateState ();
	}

	public void Pop()
	{
		Debug.Log ("pop : " + currentState.stateName);
		oldState = currentState.stateName;
		// Pop needs a current state and a non-empty stack; the popped name is kept for
		// GetOldState.
		_stackStateName.RemoveAt (_stackStateName.Count - 1);
		if (_stackStateName.Count > 0)
			currentState = GetStateByName (_stackStateName [_stackStateName.Count - 1]);
		else
			currentState = null;
	}

	public void InitState(State newState)
	{
		newState.SetStack (this);
		_stackState.Add (newState);
	}

	public void Push(StateName newState)
	{
		// A name already on the stack is ignored, so each state appears at most once.
		if (_stackStateName.Contains (newState)) {
			return;
		}
		if (currentState)
			oldState = currentState.stateName;
		_stackStateName.Add (newState);
		currentState = GetStateByName (newState);
		currentState.Action ();
	}

	public StateName GetOldState()
	{
		return oldState;
	}

	public StateName GetNextState()
	{
		// This needs at least two entries and returns the name just below the top.
		return _stackStateName[_stackStateName.Count-2];
	}

	public State GetStateByName(StateName name)
	{
		for (int i = 0; i < _stackState.Count; i++) {
			if (_stackState [i].stateName == name) {
				return _stackState [i];
			}
		}
		return null;
	}
}
