/*
 * Serializable component holding one GameObject reference named metadata.
 */
using UnityEngine;

[System.Serializable]
public class Empty : MonoBehaviour {

	public GameObject metadata;
}
