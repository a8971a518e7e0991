using UnityEngine;

[System.Serializable]
public class LevelManager : MonoBehaviour { //Manages the level state, data, and setting/unsetting

	public GameObject wallPrefab;			//The template for an empty wall tile
	public GameObject switchPrefab;			//The template for a switch
	public LevelData startLevel;			//The leveldata object to initialize to at runtime
	public GameObject player;				//Reference to the player object
	public GameObject[,] worldGrid;			//The grid of tiles which can contain an object
	public GameObject[,] baseTiles;			//The grid of tiles which can contain a base
	/// <summary>
	/// 32/100 = 0.32 world units per tile.
	/// </summary>
	public float boxSize = 32/100f;			//In world units the size of a tile
	/// <summary>
	/// -512 * 0.32 / 32 = -5.12 and 384 * 0.32 / 32 = 3.84, so the grid starts at (-5.12, 3.84).
	/// </summary>
	public Vector2 topLeft = new Vector2(-512 * (32/100f) / 32, 384 * (32/100f) / 32);		//In world units, designates the start point of the grid
	public Vector2 bottomLeft = new Vector2(-512 * (32/100f) / 32, -384 * (32/100f) / 32);  //In world units, designates the bottom left corner of the grid
	public int xTile = 32;					//The maximum number of horizontal tiles in this level
	public int yTile = 23;					//The maximum number of vertical tiles in this level

	public void Update() {
		// Needs a GUIText on this object. The player counts as escaped once it is above y = 3.84.
		if (player.transform.position.y > topLeft.y) { //Player left the grid past the top edge
			player.SetActive(false);
			GetComponent<GUIText>().text = "You Win!\n\n\n(press r to reset)";
		}

		//Limited debug functionality
		if (Input.GetKeyDown(KeyCode.R)) {
			// Reloading the scene runs Awake again, so the level is rebuilt from startLevel and
			// every switch is reset.
			Application.LoadLevel(Application.loadedLevel);
		}
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit();
		}
	}

	public void Awake() { //Called when instantiated
		// Both grids are indexed straight from level data, so hTiles and the rows in tileList must
		// fit within xTile by yTile, or indexing throws.
		worldGrid = new GameObject[xTile,yTile]; //Initialize arrays to the appropriate level size
		baseTiles = new GameObject[xTile,yTile];
		
		//Create an empty gameobject next to the manager to hold the tiles
		//This just makes the hierarchy much more cleaner to look at since all these objects would otherwise be created loose in the scene
		GameObject folder = new GameObject("Tile Folder");
		folder.transform.parent = transform.parent;
		folder.transform.localPosition = transform.localPosition;
		folder.transform.localRotation = transform.localRotation;
		folder.transform.localScale = transform.localScale;
		
		//Generates tiles, looping from right to left and from top to bottom
		//Note for designer friends that don't know anything about programming: Arrays & Lists start at index 0, not 1. Be careful with this kinda thing!!
		for (int i = xTile - 1; i >= 0; i--) {
			for (int j = 0; j < yTile; j ++) {
				// y is negated so that row j is laid out downward from topLeft.
				Vector2 currentPos = new Vector2(i,-j);
				// Each tile sits at topLeft plus half a tile (0.16) in x and minus one tile (0.32)
				// in y. Tile (0,0) lands at (-4.96, 3.52).
				GameObject currentTile = Instantiate(wallPrefab) as GameObject; 						//This is how you create an in-world object. You have a prefab (basically a
																										//template for the object, and instantiate that prefab to actually get an object.
				currentTile.transform.position = topLeft + new Vector2(currentPos.x * boxSize + 5.12f/32,currentPos.y * boxSize - 5.12f/16); //Update world position
				currentTile.transform.parent = folder.transform;										//Parent this tile to the tile folder
				// A lower row gets a higher order, so it draws over the rows above it. The tint
				// goes at 2j+1, between this row's wall and the next row's wall at 2j+2.
				currentTile.GetComponent<WallController>().childSprite.renderer.sortingOrder = j*2;	//Layering order for sprites to make depth sorting easier
				currentTile.GetComponent<WallController>().floorTint.renderer.sortingOrder = j*2+1;		//Layering order for sprites to make depth sorting easier
				// The first SetRaised call caches origHeight from the sprite's current position,
				// so it has to come after the tile is placed.
				currentTile.GetComponent<WallController>().SetRaised(false);							//Initialize all tiles to be lowered, since we'll be overwriting them later
				baseTiles[i,j] = currentTile;															//Store reference to this tile in the grid
			}
		}
		// Fresh arrays are passed here, so the start level's recorded states are never used again.
		InitializeData(startLevel, new TransitionData[xTile, yTile], new TransitionData[xTile, yTile]);	//Set up level
	}
	
	public void CalcShadows() {
		//Loops through each tile in the grid and calculates whether or not it should be grounded and should have shadows
		//Note the order! It loops through this specific way because items are layered bottom-to-top- from left to right and from top to bottom, which is the typical top down view
		for (int i = xTile - 1; i >= 0; i--) {
			for (int j = 0; j < yTile; j ++) {
				// Every cell of baseTiles must already hold a tile. Only neighbours above, below
				// and to the right are read. A neighbour past the edge counts as lowered.
				WallController curTile =  baseTiles[i,j].GetComponent<WallController>();
				if (curTile.raised) {
					bool up = false;
					bool topCorner = false;
					bool right = false;
					bool bottomCorner = false;
					bool bottom = false;
					if (i < xTile - 1) {
						right = baseTiles[i + 1,j].GetComponent<WallController>().raised;
						if (j > 0) {
							topCorner = baseTiles[i + 1,j - 1].GetComponent<WallController>().raised;
						}
						if (j < yTile - 1) {
							bottomCorner = baseTiles[i + 1,j + 1].GetComponent<WallController>().raised;
						}
					}
					if (j > 0) {
						up = baseTiles[i,j - 1].GetComponent<WallController>().raised;
					}
					if (j < yTile - 1) {
						bottom = baseTiles[i, j + 1].GetComponent<WallController>().raised;
					}
					curTile.SetShadow(up, topCorner, right, bottomCorner, bottom);
				} else {
					curTile.ClearShadows();
				}
			}
		}
	}
	
	/// <summary>
	/// A null cell is skipped, so only the cells the stored level defined are changed.
	/// </summary>
	public void SetState(TransitionData[,] targetState) {
		//Translates from the passed level data to the arrays at top
		for (int i = xTile - 1; i >= 0; i--) {
			for (int j = 0; j < yTile; j ++) {
				if (targetState[i,j] != null) {
					baseTiles[i,j].GetComponent<WallController>().SetRaised(targetState[i,j].baseActive);	//update this time on the tile's base level
					// The old object is hidden before its reference is replaced. If the same
					// object stays in the cell, it is hidden and then shown again according to the
					// flag.
					if (worldGrid[i,j]) {																		//If we had something, and the new state doesn't hold something...
						if (!targetState[i,j].worldObject || !targetState[i,j].worldObjectActive) {
							worldGrid[i,j].SetActive(false);													//...deactivate it
						}
					}
					worldGrid[i,j] = targetState[i,j].worldObject;
					if (worldGrid[i,j]) {																		//If we have an object and we want it active...
						worldGrid[i,j].SetActive(targetState[i,j].worldObjectActive);							//...activate it
					}
				}
			}
		}
		// This runs after every base has been set, because each tile's shadows depend on its
		// neighbours.
		CalcShadows();
	}
	
	/// <summary>
	/// Captures the current cell as restore data and the new cell as active data, writing both into
	/// arrays the caller owns. Those arrays must be xTile by yTile. Each call also makes a new
	/// folder, named from targetData's string form.
	/// </summary>
	public void InitializeData(LevelData targetData, TransitionData[,] activeState, TransitionData[,] restoreState) { //This is the key function!
	
		//Create and lay out a folder for the level data objects, into the larger box of LevelManagers, to keep things neat, as before
		GameObject folder = new GameObject(targetData + " Folder");	
		folder.transform.parent = transform.parent;
		folder.transform.localPosition = transform.localPosition;
		folder.transform.localRotation = transform.localRotation;
		folder.transform.localScale = transform.localScale;

		// Counts only the switches that were given a target, so targets are assigned in the order
		// the switches appear in tileList.
		int switchIndex = 0;
		for (int i = 0; i < targetData.tileList.Count; i++) {									//Loops over the level data grid
			Vector2 gridPosition = targetData.unpack(i);										//Calculates the grid position from the index
			int tx = (int) gridPosition.x;
			int ty = (int) gridPosition.y;
			// tx and ty are taken before the flip, so they stay valid non-negative indices.
			gridPosition.y *= -1;																//Invert Y
			bool initialized = false;
			TransitionData restoreData = new TransitionData();									//Creates a restore and active transition data; the restore data is used to 
			TransitionData activeData = new TransitionData();									//store the state of a level from the state it'll be in while playing it
			
			switch (targetData.tileList[i]) {													//Parses a code from the tile data, and calling the appropriate code
				//If it's a wall, store the wall in the restore data, and overwrite the current base and grid positions
				case "W":
					// The restore data has to be read before the base and object below are
					// changed.
					restoreData.baseActive = baseTiles[tx,ty].GetComponent<WallController>().raised;
					restoreData.worldObject = worldGrid[tx, ty];
					if (restoreData.worldObject !=  null) { restoreData.worldObjectActive = worldGrid[tx, ty].activeSelf; }
					// The hidden object stays in worldGrid. activeData.worldObject stays null, so
					// a later SetState clears the cell.
					if(worldGrid[tx,ty]) { worldGrid[tx,ty].SetActive(false); }
					activeData.baseActive = true;
					baseTiles[tx,ty].GetComponent<WallController>().SetRaised(true);
					initialized = true;
					break;
				
				//If it's a floor, store whatever is in the grid, then clear, and lower the base
				case "F":
					restoreData.worldObject = worldGrid[tx,ty];
					restoreData.baseActive = baseTiles[tx,ty].GetComponent<WallController>().raised;
					if (restoreData.worldObject !=  null) { restoreData.worldObjectActive = worldGrid[tx, ty].activeSelf; }
					if(worldGrid[tx,ty]) { worldGrid[tx,ty].SetActive(false); }
					activeData.baseActive = false;
					baseTiles[tx,ty].GetComponent<WallController>().SetRaised(false);
					initialized = true;
					break;
				
				//If it's a switch...
				case "S":
					//...create a switch, place it's position in the box
					//A future optimization could be to create and pool an arbitrary number of switch/wall/floor tile prefabs, but because we have so few objects
					//and that they are only instantiated once, I would guess it'll still run fine.
					GameObject newSwitch = Instantiate(switchPrefab) as GameObject;
					newSwitch.transform.position = topLeft + new Vector2(gridPosition.x * boxSize + 5.12f/32,gridPosition.y * boxSize - 5.12f/16);
					newSwitch.transform.parent = folder.transform;
					newSwitch.GetComponent<SwitchController>().levelManager = this;
					// Shares its row's floor-tint order, above that row's wall and below the next
					// row.
					newSwitch.renderer.sortingOrder = ty * 2 + 1;									//Switches are always rendered on top, unlike tiles
					//Associate switches with targets in the order they appear(reasoning: it would be a nightmare to figure out which switch goes to which level, and if the 
					//order is changed it becomes a nightmare to debug, so it's much safer to default to the order they appear.)
					if (switchIndex < targetData.switchTargets.Count) {
						// Switches past the end of switchTargets keep a null targetData.
						newSwitch.GetComponent<SwitchController>().targetData = targetData.switchTargets[switchIndex];
						switchIndex ++;
					}
					restoreData.baseActive = baseTiles[tx,ty].GetComponent<WallController>().raised;
					restoreData.worldObject = worldGrid[tx,ty];
					if (restoreData.worldObject !=  null) { restoreData.worldObjectActive = worldGrid[tx, ty].activeSelf; }
					// Restore data was captured above, before the tile is lowered.
					baseTiles[tx,ty].GetComponent<WallController>().SetRaised(false);			//Though possible to place a switch on a raised tile, it's not intended
					activeData.baseActive = false;				
					
					activeData.worldObject = newSwitch;
					activeData.worldObjectActive = true;
					
					// A new switch is instantiated on every call for a level that contains "S".
					worldGrid[tx,ty] = newSwitch;
					initialized = true;
					break;
			}

			//If we ran a block, store the initialized data into the appropriate data sets
			if(initialized) {
				// Cells with no match stay null in both arrays.
				restoreState[tx,ty] = restoreData;
				activeState[tx,ty] = activeData;
			}
		}
		// Shadows are recomputed once every cell has been written.
		CalcShadows();
	}
}
