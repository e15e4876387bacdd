/*
 * Chooses between a tower's two animation systems. A clip goes to s_CardAnimationNoBone when it
 * has a prefab under that name, and otherwise to s_CardAnimationController; the other system's
 * visuals are hidden. setStart starts both systems and then shows idle. setAnimation returns the
 * played clip's length, or 0 when neither system knows the name; s_AI_tower_Bomb times its blast
 * from this value.
 */
using UnityEngine;

[System.Serializable]
public class s_CardAnimationDistribution : MonoBehaviour {
	
	// start == Init animation system
	public virtual void setStart()
	{
		((s_CardAnimationController)GetComponent(typeof(s_CardAnimationController))).setStart();
		((s_CardAnimationNoBone)GetComponent(typeof(s_CardAnimationNoBone))).setStart();
		setAnimation("idle");
	}
	public virtual float setAnimation(string anim)
	{
		float retAnimLength;
		// Если такая анимация без костей через отдельный файл
		if(((s_CardAnimationNoBone)GetComponent(typeof(s_CardAnimationNoBone))).isNoBoneAnimationExists(anim)){
			((s_CardAnimationController)GetComponent(typeof(s_CardAnimationController))).hideAnimations();
			retAnimLength = ((s_CardAnimationNoBone)GetComponent(typeof(s_CardAnimationNoBone))).setAnimation(anim);
		}
		// Если такая анимация с костями, стандартные парамерты карт
		else if(((s_CardAnimationController)GetComponent(typeof(s_CardAnimationController))).isBoneAnimationExists(anim)){
			((s_CardAnimationNoBone)GetComponent(typeof(s_CardAnimationNoBone))).hideAnimations();
			retAnimLength = ((s_CardAnimationController)GetComponent(typeof(s_CardAnimationController))).setAnimation(anim);	
		}
		else
			retAnimLength = 0;
		return retAnimLength;
	}
	
}
