/*
 * Outlines an object while the pointer is over it: enter saves the material's shader and swaps in
 * "Toon/Lighted Outline", and exit restores the saved one. isEnteredJustNow stops a repeated enter
 * from saving the outline shader as the original.
 */
using UnityEngine;

[System.Serializable]
public class s_EmeraldHoverToon : MonoBehaviour {
	
	private Shader someShader;
	public bool isEnteredJustNow;	
	
	public virtual void mouseDownOnIt()
	{
	}
	
	public virtual void mouseEnterOnIt()
	{
		if (!isEnteredJustNow) {
			isEnteredJustNow = true;
			someShader = renderer.material.shader;
			renderer.material.shader = Shader.Find("Toon/Lighted Outline");
		}
	}
	
	public virtual void mouseExitOnIt()
	{
		if (isEnteredJustNow) {
			isEnteredJustNow = false;
			renderer.material.shader = someShader;
		}
	}
	
}
