/*
 * Outlines and tints a renderer while the pointer is over it: enter saves the shader, then sets
 * "Toon/Lighted Outline" and selecterColor. Exit restores the saved shader and sets the color to
 * white, not to the earlier color. isEnteredJustNow stops a second enter from overwriting the
 * saved shader.
 */
using UnityEngine;

[System.Serializable]
public class s_SkinnedMeshRendererHoverToon : MonoBehaviour {
	
	private Shader someShader;
	public bool isEnteredJustNow;	
	public Color selecterColor = Color.white;
	
	public virtual void mouseDownOnIt()
	{
	}
	
	public virtual void mouseEnterOnIt()
	{
		if (!isEnteredJustNow) {
			isEnteredJustNow = true;
			someShader = renderer.material.shader;
			renderer.material.shader = Shader.Find("Toon/Lighted Outline");
			renderer.material.color = selecterColor;
		}
	}
	
	public virtual void mouseExitOnIt()
	{
		if (isEnteredJustNow) {
			isEnteredJustNow = false;
			renderer.material.shader = someShader;
			renderer.material.color = Color.white;
		}
	}
	
}
