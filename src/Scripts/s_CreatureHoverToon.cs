/*
 * Holds only an isEnteredJustNow flag and an empty mouseDownOnIt hook.
 */
using System ;
using UnityEngine;

[System.Serializable]
public class s_CreatureHoverToon : MonoBehaviour
{
	private Shader someShader;
	
	public bool isEnteredJustNow;
	
	public virtual void  mouseDownOnIt ()
	{
	}
	
	public virtual void  Main (){}
}
