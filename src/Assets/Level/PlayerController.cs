/*
 * Moves the player from input and drives switches and sprite animation. Update stores normalized
 * input times acceleration in movement, which FixedUpdate applies as rigidbody force. Fire1
 * toggles each SwitchController within 0.32 units; the sprite idles on frame 0 or cycles frames,
 * flipping player and shadow toward horizontal velocity.
 */
using UnityEngine;

[System.Serializable]
public class PlayerController : MonoBehaviour {  //Handles player movement
	public float moveSpeed;
	public float acceleration = 100;
	public Vector2 movement;
	public float animateSpeed = 9;
	public Sprite[] frames;
	public GameObject shadow;
	
	private Vector3 moveDirection;
	
	public void FixedUpdate() {
		rigidbody2D.AddForce(movement * Time.deltaTime);
		transform.rotation = Quaternion.identity;
	}

	public void Update () {
		//Get player input
		float h = Input.GetAxisRaw("Horizontal");
		float v = Input.GetAxisRaw("Vertical");
		// Normalizing keeps diagonal input from exceeding acceleration in magnitude.
		movement = new Vector2(h,v).normalized * acceleration;

		if (Input.GetButtonDown("Fire1")) {
			//Find all nearby colliders and see if they are switches.
			Collider2D[] hitColliders = Physics2D.OverlapCircleAll(transform.position, 0.32f);
			for(int i = 0; i < hitColliders.Length; i++) {
				// Skips the player's own collider, which the circle also overlaps.
				if (hitColliders[i] != collider2D) {
					SwitchController currentSwitch = hitColliders[i].gameObject.GetComponent<SwitchController>();
					if (currentSwitch != null) {
						currentSwitch.Toggle();
					}
				}
			}
		}

		//Rotation things, removed for top down
		transform.rotation = Quaternion.identity;	

		//Animate player's sprite based on the velocity in that direction
		SpriteRenderer sprite = renderer as SpriteRenderer;

		if (rigidbody2D.velocity.magnitude <= 3 * Time.deltaTime) {
			sprite.sprite = frames[0];
		} else {
			Vector3 playerScale = transform.localScale;
			Vector3 shadowScale = shadow.transform.localScale;
			if(rigidbody2D.velocity.x <= 0) {
				// Zero horizontal speed counts as facing left.
				playerScale.x = -1;
				shadowScale.x = -1;
			} else {
				playerScale.x = 1;
				shadowScale.x = 1;
			}
			transform.localScale = playerScale;
			shadow.transform.localScale = shadowScale;
			// Example: at 2.5 s with animateSpeed 9, index 22 wraps to frame 2 of 4.
			int frameIndex = (int) (Time.timeSinceLevelLoad * animateSpeed);
			frameIndex %= frames.Length;
			sprite.sprite = frames[frameIndex];
		}

		
	}
}
