using UnityEngine;

[System.Serializable]
public class s_EmeraldHoverToon : MonoBehaviour {
	
	private Shader someShader;
	public bool isEnteredJustNow;	
	
	public virtual void mouseDownOnIt()
	{
	}
	
}
