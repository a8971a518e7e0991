using UnityEngine;

[System.Serializable]
public class WallController : MonoBehaviour {

	public GameObject childSprite;														//A child sprite that is on top of the tile
	public bool raised;																	//Whether the tile is raised at the moment
	public GameObject topShadow;														//8-way shadow variables. Up, Right, and the top sprite are self explantory.
	public GameObject rightShadow;														//The corner shadows are duplicated on either side (A and B, like A is in the top left, B is in the bottom right.
	public GameObject cornerShadowA;													//The bottom shadow is diagonal which is why it appears with both corner shadows.
	public GameObject cornerShadowB;
	public GameObject bottomShadow;
	public GameObject floorTint;														//Used to add tint to floors
	public float topShadowVis = 1;														//Locals for the shader materials and their target visibility (0,1)
	private float topShadowVel = 0;
	public float rightShadowVis = 1;
	private float rightShadowVel = 0;
	public float cornerShadowAVis = 1;
	private float cornerShadowAVel = 0;
	public float cornerShadowBVis = 1;
	private float cornerShadowBVel = 0;
	public float bottomShadowVis = 1;
	private float bottomShadowVel = 0;
	public float tintVis = 1;
	public float tintVel = 0;
	public float origHeight;															//The original height of our sprite, so we can raise and lower it
	private float targetHeight;															//The target height of our sprite (lowered or raised
	private Vector3 targetPosition;														//The above variable mapped to a Vector3 for easier work in code
	/// <summary>
	/// Until SetRaised has run, Update does not move the sprite. Otherwise targetHeight's default
	/// of 0 would pull it to y = 0.
	/// </summary>
	private bool initialized = false;													//Used to get origHeight, because when it's null we can't yet assign
	public float smoothTime = 0.3f;														//Animation controls for changing tile state
    private Vector3 velocity = Vector3.zero;
	
	public void Awake() {
	}

	/// <summary>
	/// Shadow and tint alphas ease every frame, even before initialization. Each Vel field keeps
	/// SmoothDamp's velocity between frames.
	/// </summary>
	public void Update () {
		if (initialized) {																
			//Smoothly damp to target height in y. could have just as easily made a function for sin easing (or in the shader)
			targetPosition = new Vector3(childSprite.transform.position.x, targetHeight, childSprite.transform.position.z);
			// x and z follow the current position, so only y moves.
			childSprite.transform.position = Vector3.SmoothDamp(childSprite.transform.position, targetPosition,
									  							ref velocity, smoothTime);
		}
		
		//Set each shadow's materials color (defaults 1, lerps to 0) and lerp that one to the value specified from SetRaised
		float newTopA = Mathf.SmoothDamp((topShadow.renderer as SpriteRenderer).color.a, topShadowVis, ref topShadowVel, smoothTime);
		Color newTop = (topShadow.renderer as SpriteRenderer).color;
		newTop.a = newTopA;
		(topShadow.renderer as SpriteRenderer).color = newTop;
		float newRightA = Mathf.SmoothDamp((rightShadow.renderer as SpriteRenderer).color.a, rightShadowVis, ref rightShadowVel, smoothTime);
		Color newRight = (rightShadow.renderer as SpriteRenderer).color;
		newRight.a = newRightA;
		(rightShadow.renderer as SpriteRenderer).color = newRight;
		float newCornerA = Mathf.SmoothDamp((cornerShadowA.renderer as SpriteRenderer).color.a, cornerShadowAVis, ref cornerShadowAVel, smoothTime);
		Color newCornerAColor = (cornerShadowA.renderer as SpriteRenderer).color;
		newCornerAColor.a = newCornerA;
		(cornerShadowA.renderer as SpriteRenderer).color = newCornerAColor;
		float newCornerB = Mathf.SmoothDamp((cornerShadowB.renderer as SpriteRenderer).color.a, cornerShadowBVis, ref cornerShadowBVel, smoothTime);
		Color newCornerBColor = (cornerShadowB.renderer as SpriteRenderer).color;
		newCornerBColor.a = newCornerB;
		(cornerShadowB.renderer as SpriteRenderer).color = newCornerBColor;
		float newBottomA = Mathf.SmoothDamp((bottomShadow.renderer as SpriteRenderer).color.a, bottomShadowVis, ref bottomShadowVel, smoothTime);
		Color newBottom = (bottomShadow.renderer as SpriteRenderer).color;
		newBottom.a = newBottomA;
		(bottomShadow.renderer as SpriteRenderer).color = newBottom;
		float newTintA = Mathf.SmoothDamp((floorTint.renderer as SpriteRenderer).color.a, tintVis, ref tintVel, smoothTime);
		Color newTint = (floorTint.renderer as SpriteRenderer).color;
		newTint.a = newTintA;
		(floorTint.renderer as SpriteRenderer).color = newTint;
	}

	public void SetRaised (bool newState) {
		//Sets the tile's raised state based on a bool
		if (!initialized) { //Only needed to run once
			// A world-space height, so the tile must already be placed.
			origHeight = childSprite.transform.position.y;									//Cache the origHeight
			targetHeight = origHeight;														//Sets a target height in case we're not raised but call SetRaised
			initialized = true;																//Don't set these again if called again
		}
		// Repeating a call with the same state changes nothing, including the collider and tint.
		if (newState != raised) {															//Only update the tile if needed
			raised = newState;
			if (raised) {
				collider2D.enabled = true;													//Turn on the collider
				// 5.12/32 = 0.16, half of a 0.32 tile.
				targetHeight = origHeight + 5.12f/32;										//Raise the tile to the height specified
				// Tint shows only on lowered tiles.
				tintVis = 0;
			} else {	
				collider2D.enabled = false;													//Turn off the collider
				targetHeight = origHeight;													//Lower back to normal
				tintVis = 1;
			}
		}
	}
	
	/// <summary>
	/// Used for lowered tiles. The tint is left to SetRaised.
	/// </summary>
	public void ClearShadows() {
		//Turn off all shadows
		topShadowVis = 0;
		rightShadowVis = 0;
		cornerShadowAVis = 0;
		cornerShadowBVis = 0;
		bottomShadowVis = 0;
	}

	public void SetShadow(bool up, bool topCorner, bool right, bool bottomCorner, bool bottom) {
		topShadowVis = up ? 0 : 1;								//Hides a shadow where the neighbouring tile is raised, otherwise shows it
		rightShadowVis = right ? 0 : 1;
		cornerShadowAVis = !(!up && !topCorner) ? 0 : 1;		//The top corner shadow only shows when neither the top nor the top corner tile is raised
		cornerShadowBVis = !(!right && !topCorner) ? 0 : 1;		//The other corner shadow only shows when neither the right nor the top corner tile is raised
		// Shows only when the right, bottom-right and bottom neighbours are all lowered.
		bottomShadowVis = !(!bottomCorner && !right && !bottom) ? 0 : 1;
	}
}
