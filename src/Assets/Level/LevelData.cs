using UnityEngine;
using System.Collections.Generic;

//The level data that holds all the necessary information for a stage
[System.Serializable]
public class LevelData : MonoBehaviour {
	public int vTiles;						//Number of tiles that appear vertically
	public int hTiles;						//Number of tiles that appear horizontally
	public float uiSize;					//Size of board
	/// <summary>
	/// "E" has no case in LevelManager.InitializeData, so an "E" cell is left untouched and nothing
	/// is stored for it.
	/// </summary>
	[System.NonSerialized] public List<string> tileCodes = new List<string>(new string[] {"E", "W", "F", "S"}); 								//List of possible tile codes, expandable
	[System.NonSerialized] public List<Color> tileColors = new List<Color>(new Color[] {new Color(0,0,0,0.1f), new Color(0,1,0,0.4f), new Color(1,1,1,0.4f), new Color(0,0,1,0.4f)});							//The colors representing each tile in the editor
	public List<LevelData> switchTargets;	//The target level to use for each switch encountered
	[SerializeField][HideInInspector] public List<string> tileList;		//The list of tiles
	
	/// <summary>
	/// Row-major index. With hTiles = 10, index 23 gives (3, 2). hTiles must not be zero.
	/// </summary>
	public Vector2 unpack(int i) {
		//Returns a vector2 representing the xy coordinates of the given index
		return new Vector2(i % hTiles, i / hTiles);
	}
}
