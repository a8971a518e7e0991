using UnityEngine;

/// <summary>
/// One cell's target state. A null entry means SetState leaves the cell alone.
/// </summary>
[System.Serializable]
public class TransitionData { //Required for level switching

	public bool baseActive;					//Is the base enabled when we load this state
	public GameObject worldObject;			//What static object in the world grid we will load when we load this state
	public bool worldObjectActive;			//Is the world object active yet
}
