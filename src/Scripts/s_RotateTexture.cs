/*
 * Flipbook: every 0.09 seconds the material's main texture becomes the next entry of texAnimArray,
 * wrapping to index 0 after the last, so 10 frames cycle in about 0.9 seconds.
 */
using System ;
using UnityEngine;

[System.Serializable]
public class s_RotateTexture : MonoBehaviour
{
	public Texture[] texAnimArray;
	private int animIndex;
	private int animArrLength;
	private float lasTime;
	private Material curMaterial;
	
	public virtual void  Start ()
	{
		curMaterial = renderer.material;
		animArrLength = texAnimArray.Length;
	}
	
	public virtual void  Update ()
	{
		if (Time.time - lasTime > 0.09f) {
			lasTime = Time.time;
			curMaterial.mainTexture = texAnimArray [animIndex];
			if (animIndex >= animArrLength - 1) {
				animIndex = 0;
			} else {
				animIndex ++;
			}
		}
	}
	
	public virtual void  Main (){}
}
