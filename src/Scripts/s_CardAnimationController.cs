/*
 * Drives a card's mesh Animation through two slots that Update reads every frame: a looping slot
 * (idle or digest) and a one-shot slot (attack, down or death), each cross-faded while set.
 * setStart must run first, since it finds the Animation on the mesh child, sets wrap modes and
 * layers, and enables Update. After that, the set* methods only change the slots and make the mesh
 * visible.
 */
using System ;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class s_CardAnimationController : MonoBehaviour
{
	
	public Animation animationt;
	
	private bool isAnimationScriptStarted;
	
	private CardLoopAnimations _currentLoopAnimation = CardLoopAnimations.None;
	private CardAnimations _currentAnimation = CardAnimations.None;
	
	
	
	/// <summary>
	/// Returns the chosen clip's length so callers can time follow-up actions; an unknown name
	/// returns 0 and changes nothing.
	/// </summary>
	public virtual float setAnimation (String anim)
	{
		if (anim == "idle") {
			setIdleAnimation ();
			return animationt ["idle"].length;
		} else if (anim == "attack") {
			StartCoroutine (setAttackAnimation ());
			return animationt ["attack"].length;
		} else if (anim == "death") {
			setDeathAnimation ();
			return animationt ["death"].length;
		} else if (anim == "digest") {
			setDigestAnimation ();
			return animationt ["digest"].length;
		} else if (anim == "down") {
			StartCoroutine (setDownAnimation ());
			return animationt ["down"].length;
		} else {
			return 0;
		}
	}
	
	public virtual void  setIdleAnimation ()
	{
		if (animationt ["idle"] != null) {
			showAnimations ();
			_currentLoopAnimation = CardLoopAnimations.Idle;
		}
	}
	
	public virtual void  setDigestAnimation ()
	{
		if (animationt ["digest"] != null) {
			showAnimations ();
			_currentLoopAnimation = CardLoopAnimations.Digest;
		}
	}
	
	public virtual IEnumerator setAttackAnimation ()
	{
		if (animationt ["attack"] != null) {
			showAnimations ();
			_currentAnimation = CardAnimations.Attack;
			
			// Clears the slot 0.1 seconds before the clip ends, unless death was set in the
			// meantime, so death always survives a finishing attack or down.
			yield return new WaitForSeconds (animationt ["attack"].length - 0.1f);
			
			if (_currentAnimation != CardAnimations.Death) {
				_currentAnimation = CardAnimations.None;
			}
		}
	}
	
	public virtual IEnumerator setDownAnimation ()
	{
		if (animationt ["down"] != null) {
			showAnimations ();
			_currentAnimation = CardAnimations.Down;
			
			yield return new WaitForSeconds (animationt ["down"].length - 0.1f);
			
			if (_currentAnimation != CardAnimations.Death) {
				_currentAnimation = CardAnimations.None;
			}
		}
	}
	
	public virtual void  setDeathAnimation ()
	{
		if (animationt ["death"] != null) {
			showAnimations ();
			// Death is never cleared here, so with ClampForever it holds its final pose.
			_currentAnimation = CardAnimations.Death;
		}
	}
	
	public virtual void  setStart ()
	{
		hideAnimations ();
		animationt = (Animation)gameObject.transform.Find ("mesh").GetComponent(typeof(Animation));
		animationt.Stop ();
		
		if (animationt ["attack"] != null) {animationt ["attack"].wrapMode = WrapMode.Once;}
		if (animationt ["death"] != null) {animationt ["death"].wrapMode = WrapMode.ClampForever;}
		if (animationt ["idle"] != null) {animationt ["idle"].wrapMode = WrapMode.Loop;}
		
		// Attack and death sit on layer 1 so they play over the layer-0 idle loop instead of
		// replacing it.
		if (animationt ["attack"] != null) {animationt ["attack"].layer = 1;}
		if (animationt ["death"] != null) {animationt ["death"].layer = 1;}
		
		animationt.Stop ();
		
		
		// A random start time keeps several cards' idle loops out of step with each other.
		if (animationt ["idle"] != null) {animationt ["idle"].time = UnityEngine.Random.Range (0, animationt ["idle"].length);}
		if (animationt ["idle"] != null) {animationt.Play ("idle");}
			
		isAnimationScriptStarted = true;
	}
	
	public virtual void  setActualSpeedForAnimations ()
	{
		foreach (AnimationState one_animation in animationt) {
			// Cancels Time.timeScale: at a timeScale of 0.5 each state gets speed 2, so clips run
			// at real-time pace.
			one_animation.speed = 1f / Time.timeScale;
		}
	}
	
	public virtual bool isBoneAnimationExists (String animname)
	{
		return (animationt [animname] != null) ? true : false;
	}
	
	public virtual void  hideAnimations ()
	{
		Global.setGameObjectInvisible (((Transform)gameObject.transform.Find ("mesh")).gameObject);
	}
	
	public virtual void  showAnimations ()
	{
		Global.setGameObjectVisible (((Transform)gameObject.transform.Find ("mesh")).gameObject);
	}
	
	public virtual void  Update ()
	{
		if (!isAnimationScriptStarted) {return;}
		// Re-issuing CrossFade every frame keeps the slot's clip playing; a None slot leaves
		// whatever is playing untouched.
		switch (_currentLoopAnimation) {
			case CardLoopAnimations.Idle:
				animationt.CrossFade ("idle");
				break;
			case CardLoopAnimations.Digest:
				animationt.CrossFade ("digest");
				break;
			default:
				break;
		}
		
		switch (_currentAnimation) {
			case CardAnimations.Down:
				animationt.CrossFade ("down");
				break;
			case CardAnimations.Attack:
				animationt.CrossFade ("attack");
				break;
			case CardAnimations.Death:
				animationt.CrossFade ("death");
				break;
			default:
				break;
		}
	}
	
	public virtual void  Main (){}
}
