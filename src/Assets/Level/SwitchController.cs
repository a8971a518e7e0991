using UnityEngine;

[System.Serializable]
public class SwitchController : MonoBehaviour {

	public LevelData targetData;			//The target level to transition to on trigger/detrigger
	public LevelManager levelManager;		//The level manager object that called instantiate on this
	public bool triggered = false;			//Whether the switch is currently on
	public TransitionData[,] activeState;	//The level to transition to on activation
	public TransitionData[,] restoreState;	//The level to restore on deactivation
	public Sprite[] frames;					//The array of frames of animation. currently just 2

	/// <summary>
	/// The first activation both records and applies the level through InitializeData. Later
	/// activations replay the stored activeState.
	/// </summary>
	public void Toggle() {
		SpriteRenderer sprite = renderer as SpriteRenderer;
		if (!triggered) {
			// restoreState is built together with activeState, so it is set before any
			// deactivation can happen.
			if (activeState == null) {															//If the active state hasn't been set before, initialize the two TransitionDatas
				activeState = new TransitionData[levelManager.xTile, levelManager.yTile];			//The active state holds what the level should look like when we're switched
				restoreState = new TransitionData[levelManager.xTile, levelManager.yTile];		//If the switch is a on/off switch, it needs data to revert back
				levelManager.InitializeData(targetData, activeState, restoreState);				
			} else {
				levelManager.SetState(activeState);												//Update the level to the state set by targetData
			}
			// frames needs at least two entries.
			sprite.sprite = frames[1];
			triggered = true;
		} else {
			levelManager.SetState(restoreState);												//Update the level to the state set before it was first changed
			sprite.sprite = frames[0];
			triggered = false;
		}
	}
}
