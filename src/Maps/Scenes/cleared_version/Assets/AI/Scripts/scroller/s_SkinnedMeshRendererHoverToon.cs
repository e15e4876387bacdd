using UnityEngine;

[System.Serializable]
public class s_SkinnedMeshRendererHoverToon : MonoBehaviour {
	
	private Shader someShader;
	public bool isEnteredJustNow;	
	public Color selecterColor = Color.white;
	
	public virtual void mouseDownOnIt()
	{
	}
	
}
