/*
 * Gives a tower animations without bones, one prefab per clip. setStart instantiates each
 * available "towers_<towername>_a_<anim>" prefab as a hidden child. setAnimation hides them all,
 * shows the requested one, restarts its mesh animation and returns the clip length.
 * s_CardAnimationDistribution uses isNoBoneAnimationExists to choose this system or the boned
 * controller, and it calls hideAnimations when the boned one plays.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class s_CardAnimationNoBone : MonoBehaviour {
	/// <summary>
	/// Must be set before setStart, because it forms the resource names that are loaded.
	/// </summary>
	public string towername;
	private Hashtable towerAnimations = new Hashtable();
	private Array anims = new Array(new string[] { "idle", "attack", "death", "death1", "death2" });
	
	// Launch when Scene Starts
	public virtual void setStart()
	{
		this.loadAnimations();
	}
	
	private void loadAnimations()
	{
		foreach (string anim in anims) {
			if (Global.gass.Load("towers_" + towername + "_a_" + anim) != null) {
				GameObject torng = Instantiate(Global.gass.Load("towers_" + towername + "_a_" + anim), Vector3.zero, 
					Quaternion.identity) as GameObject;
				torng.name = "a_" + anim;
				torng.transform.parent = gameObject.transform;
				torng.transform.localPosition = Vector3.zero;
				// Hashtable.Add throws when the key is already present, so setStart must run only
				// once per object.
				towerAnimations.Add(anim, torng);
				Global.setGameObjectInvisible(torng);
			}
		}		
	}
	
	public virtual void hideAnimations()
	{
		foreach (string anim in anims) {
			if (towerAnimations.ContainsKey(anim))
				Global.setGameObjectInvisible(towerAnimations[anim] as GameObject);	
		}	
	}
	
	public virtual float setAnimation(string anim)
	{
		// Hide before animations
		foreach (string _anim in anims) {
			if (towerAnimations.ContainsKey(_anim))
				Global.setGameObjectInvisible(towerAnimations[_anim] as GameObject);	
		}
		
		float realAnimLength;
		// Set new animation
		if (towerAnimations.ContainsKey(anim)) {
			GameObject towerAnimation = towerAnimations[anim] as GameObject;
			Global.setGameObjectVisible(towerAnimation);
			// Each prefab needs a "mesh" child whose Animation has a clip named "Take 001"; that
			// clip's length is returned.
			GameObject childgo = towerAnimation.transform.Find("mesh").gameObject;
			
			childgo.animation.Rewind();
			childgo.animation.Play();
			
			realAnimLength = childgo.animation["Take 001"].length;
		}
		else
			realAnimLength = 0;
			
		return realAnimLength;
	}
	
	public virtual bool isNoBoneAnimationExists(string animname)
	{
		return towerAnimations.ContainsKey(animname) ? true : false;
	}
	
}
