/*
 * An abstract ScriptableObject state driven by StackState: Action runs on push, UpdateState runs
 * each LateUpdate while current, and CheckCondition runs each FixedUpdate.
 */
using UnityEngine;

public abstract class State : ScriptableObject {

	public StateName stateName;
	public bool isCanStack;
	public GameObject go;
	public StackState stack;

	public abstract void Action ();

	public abstract void UpdateState ();

	public abstract void CheckCondition();

	public abstract bool CheckFinishState ();


	public void SetStack(StackState _stack)
	{
		stack = _stack;
	}
}
