//A plain stand-in for the part of the Unity engine's API that src/Assets calls; it is not the engine.
//It holds only those members, plus the little state the console example (example/) needs to play the engine's part:
//the scene list, the time and input of each frame, and what Application was asked for.
//Positions ignore rotation and scale; physics moves bodies by their forces, with no collision response and no drag.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute {}
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute {}

	public class Object {
		/// <summary>
		/// Only a null reference is false in this stub; in Unity a destroyed object also tests
		/// false.
		/// </summary>
		public static implicit operator bool(Object exists) {
			return exists is not null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object {
			//The components of type T on the active objects of the scene
			return GameObject.scene.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<T>().ToArray();
		}

		public static Object Instantiate(Object original) {
			//Copies a GameObject with its components and children into the scene, then points
			//every field of a copied component that held a part of the original at the copy of that part
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject copy = Copy((GameObject) original, null, copies);
			foreach (Component made in copies.Values.OfType<Component>()) {
				for (Type type = made.GetType(); type != typeof(Transform) && type != typeof(Component); type = type.BaseType) {
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (field.GetValue(made) is Object part && copies.TryGetValue(part, out Object twin)) {
							field.SetValue(made, twin);
						}
					}
				}
			}
			return copy;
		}

		private static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> copies) {
			GameObject copy = new GameObject(original.name);
			copy.SetActive(original.activeSelf);
			copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			copy.transform.localScale = original.transform.localScale;
			copies[original] = copy;
			copies[original.transform] = copy.transform;
			foreach (Component part in original.components) {
				if (part is not Transform) {
					// The clone shares lists and other reference fields with the original, while
					// Unity's copy of a serialized list is its own.
					Component twin = (Component) part.MemberwiseClone();
					twin.gameObject = copy;
					copy.components.Add(twin);
					copies[part] = twin;
				}
			}
			foreach (Transform child in original.transform.children) {
				Copy(child.gameObject, copy.transform, copies);
			}
			return copy;
		}
	}

	public sealed class GameObject : Object {
		public static readonly List<GameObject> scene = new List<GameObject>();	//The objects of the loaded scene; every new object joins it
		internal readonly List<Component> components = new List<Component>();
		public string name;
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; private set; }

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			scene.Add(this);
		}

		public void SetActive(bool value) {
			activeSelf = value;
		}

		public T GetComponent<T>() where T : Component {
			return components.OfType<T>().FirstOrDefault();
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);
		internal readonly List<Transform> children = new List<Transform>();
		private Transform parentTransform;

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 world = position;			//Keeps the world position
				if (parentTransform) { parentTransform.children.Remove(this); }
				parentTransform = value;
				if (value) { value.children.Add(this); }
				position = world;
			}
		}

		public Vector3 position {
			get { return parentTransform ? parentTransform.position + localPosition : localPosition; }
			set { localPosition = parentTransform ? value - parentTransform.position : value; }
		}

		/// <summary>
		/// The world rotation here is the local one; Unity combines the parents' rotations.
		/// </summary>
		public Quaternion rotation {
			get { return localRotation; }
			set { localRotation = value; }
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {}

	public class Renderer : Component {
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Sprite : Object {}

	public class GUIText : Behaviour {
		public string text = "";
	}

	public class Collider2D : Behaviour {}

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		internal Vector2 force;

		public void AddForce(Vector2 force) {
			this.force = this.force + force;
		}
	}

	public static class Physics2D {
		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) {
			// Each collider counts as a point at its object's position here, while Unity tests the
			// circle against the collider's shape.
			return Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled && ((Vector2) (c.transform.position - point)).magnitude <= radius).ToArray();
		}

		/// <summary>
		/// No gravity acts here, while Unity's bodies fall under Physics2D.gravity by default.
		/// </summary>
		public static void Simulate(float step) {
			//Each body has a mass of 1: the force gathered since the last step changes its velocity, which moves it
			foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>()) {
				body.velocity = body.velocity + body.force * step;
				body.force = new Vector2(0, 0);
				body.transform.position = body.transform.position + (Vector3) (body.velocity * step);
			}
		}
	}

	public struct Vector2 {
		public float x;
		public float y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public float magnitude { get { return (float) Math.Sqrt(x * x + y * y); } }
		public Vector2 normalized { get { return magnitude > 1e-5f ? new Vector2(x / magnitude, y / magnitude) : new Vector2(0, 0); } }

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
	}

	public struct Vector3 {
		public float x;
		public float y;
		public float z;
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

		public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime) {
			return new Vector3(Mathf.SmoothDamp(current.x, target.x, ref currentVelocity.x, smoothTime),
			                   Mathf.SmoothDamp(current.y, target.y, ref currentVelocity.y, smoothTime),
			                   Mathf.SmoothDamp(current.z, target.z, ref currentVelocity.z, smoothTime));
		}
	}

	public struct Quaternion {
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public struct Color {
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public static class Mathf {
		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime) {
			//One Time.deltaTime step of the exact critically damped spring whose rate is 2 / smoothTime
			float rate = 2 / smoothTime;
			float offset = current - target;
			float push = (currentVelocity + rate * offset) * Time.deltaTime;
			float decay = (float) Math.Exp(-rate * Time.deltaTime);
			float next = target + (offset + push) * decay;
			currentVelocity = (currentVelocity - rate * push) * decay;
			if ((next - target) * offset < 0) {			//Never overshoot the target
				next = target;
				currentVelocity = 0;
			}
			return next;
		}
	}

	public static class Time {
		public static float deltaTime;			//Set by the example each frame
		public static float timeSinceLevelLoad;
	}

	public enum KeyCode { R, Escape }

	public static class Input {
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();	//Held axes, set by the example
		public static readonly HashSet<string> buttonsDown = new HashSet<string>();					//Buttons and keys pressed this frame
		public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		public static float GetAxisRaw(string axisName) {
			return axes.TryGetValue(axisName, out float value) ? value : 0;
		}

		public static bool GetButtonDown(string buttonName) {
			return buttonsDown.Contains(buttonName);
		}

		public static bool GetKeyDown(KeyCode key) {
			return keysDown.Contains(key);
		}
	}

	public static class Application {
		public static int loadedLevel;
		public static int levelAsked = -1;		//The level LoadLevel asked for, which the example loads at the end of the frame
		public static bool quitAsked;

		public static void LoadLevel(int index) {
			levelAsked = index;
		}

		/// <summary>
		/// This stub only records the request; Unity closes the player.
		/// </summary>
		public static void Quit() {
			quitAsked = true;
		}
	}
}
