/*
 * Holds a row and cell position as a serialized component.
 */
using UnityEngine;

[System.Serializable]
public class s_EmeraldParams : MonoBehaviour {
	
	public int row;
	public int cell;
	
}
