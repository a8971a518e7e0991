using UnityEngine;

[System.Serializable]
public class Util : MonoBehaviour { //Not currently used

	/// <summary>
	/// Always returns 0 whatever i and j are.
	/// </summary>
	public int at(int i, int j) {
		return 0;
	}
}
