/*
 * Drives a creature's legacy Animation component from two state fields. Setters record which
 * looping clip (walk, idle, idleattack) and which one-shot clip (attack, cast, hit, hitshort,
 * death) should show, and Update cross-fades to both every frame. setStart must run first: it
 * finds the Animation on the child named mesh, sets wrap modes, puts the one-shots on layer 1
 * above the loops, and starts idle. The one-shot setters are coroutines that must be run with
 * StartCoroutine. Each rewinds its clip, claims _currentAnimation, waits out the clip, then
 * returns the state to None unless another one-shot has taken over.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class s_CreatureDrevenAnimationController : MonoBehaviour {
  public Animation animationt;
  /// <summary>
  /// Stays false until setStart has assigned animationt, so Update does nothing before then.
  /// </summary>
  private bool isAnimationScriptStarted;

  /// <summary>
  /// Looping clip that Update keeps cross-fading to; None requests no loop at all.
  /// </summary>
  private CreatureDrevenLoopAnimations _currentLoopAnimation = CreatureDrevenLoopAnimations.None;
  /// <summary>
  /// One-shot clip that owns layer 1; None means free, and the attack and hit setters only start
  /// from None.
  /// </summary>
  private CreatureDrevenAnimations _currentAnimation = CreatureDrevenAnimations.None;



  #region CreatureDrevenAnimations setters
  /// <summary>
  /// Each loop setter leaves the state unchanged when its clip is missing, so a creature without
  /// that clip keeps its previous loop.
  /// </summary>
  public virtual void setIdleAnimation(){
    if(animationt["idle"]!=null){
      _currentLoopAnimation = CreatureDrevenLoopAnimations.Idle;
    }
  }
  public virtual void setIdleAttackAnimation(){
    if(animationt["idleattack"]!=null){
      _currentLoopAnimation = CreatureDrevenLoopAnimations.IdleAttack;
    }
  }
  public virtual void setWalkAnimation(){
    if(animationt["walk"]!=null) {
      _currentLoopAnimation = CreatureDrevenLoopAnimations.Walk;
    }
  }

  /// <summary>
  /// Unlike attack and hit, cast only refuses to start over death, so it can interrupt a running
  /// attack or hit; that coroutine then sees Cast at the end of its wait and leaves it alone.
  /// </summary>
  public virtual IEnumerator setCastAnimation(){
    if (animationt["cast"] != null && _currentAnimation != CreatureDrevenAnimations.Death) {
			animationt.Rewind("cast");
			_currentAnimation = CreatureDrevenAnimations.Cast;
			// Releases 0.1 s before the clip ends: a 1.2 s cast is released after 1.1 s.
			yield return new WaitForSeconds(animationt["cast"].length - 0.1f);
			// Returns to None only if no other lasting one-shot replaced Cast during the wait;
			// Death is never cleared here.
			if (_currentAnimation != CreatureDrevenAnimations.Death && _currentAnimation != CreatureDrevenAnimations.Hit && _currentAnimation != CreatureDrevenAnimations.Attack) {
				_currentAnimation = CreatureDrevenAnimations.None;
			}
		}
  }

  public virtual IEnumerator setAttackAnimation(){
    // Requires None, so an attack requested while any one-shot is active is dropped rather than
    // queued.
    if (animationt["attack"] != null && _currentAnimation == CreatureDrevenAnimations.None) {
			animationt.Rewind("attack");
			_currentAnimation = CreatureDrevenAnimations.Attack;
			yield return new WaitForSeconds(animationt["attack"].length - 0.1f);
			if (_currentAnimation != CreatureDrevenAnimations.Death && _currentAnimation != CreatureDrevenAnimations.Hit && _currentAnimation != CreatureDrevenAnimations.Cast) {
				_currentAnimation = CreatureDrevenAnimations.None;
			}
		}
  }
  public virtual IEnumerator setHitAnimation(){
    if (animationt["hit"] != null && _currentAnimation == CreatureDrevenAnimations.None) {
			animationt.Rewind("hit");
			_currentAnimation = CreatureDrevenAnimations.Hit;
			yield return new WaitForSeconds(animationt["hit"].length - 0.1f);
			if (_currentAnimation != CreatureDrevenAnimations.Death && _currentAnimation != CreatureDrevenAnimations.Attack && _currentAnimation != CreatureDrevenAnimations.Cast) {
				_currentAnimation = CreatureDrevenAnimations.None;
			}
		}  }

  public virtual IEnumerator setHitShortAnimation(){
    if (animationt["hitshort"] != null && _currentAnimation == CreatureDrevenAnimations.None) {
			animationt.Rewind("hitshort");
			_currentAnimation = CreatureDrevenAnimations.HitShort;
			// Uses a 0.07 s margin instead of 0.1 s: a 0.5 s clip is released after 0.43 s.
			yield return new WaitForSeconds(animationt["hitshort"].length - 0.07f);
			if (_currentAnimation != CreatureDrevenAnimations.Death && _currentAnimation != CreatureDrevenAnimations.Attack && _currentAnimation != CreatureDrevenAnimations.Cast) {
				_currentAnimation = CreatureDrevenAnimations.None;
			}
		}  }

  /// <summary>
  /// Clears the one-shot state directly, including Death, which no coroutine clears.
  /// </summary>
  public virtual void setNoneAnimation(){
    _currentAnimation = CreatureDrevenAnimations.None;
  }

  public virtual void setDeathAnimation(){
    _currentAnimation = CreatureDrevenAnimations.Death;
  }
  #endregion
	public virtual void  setStart (){
		// Requires a child named mesh with an Animation component; every setter indexes
		// animationt, so this must run before them.
		animationt = (Animation)transform.Find("mesh").GetComponent(typeof(Animation));
		animationt.Stop();

    #region Animation settings

      if (animationt["attack"] != null) {
        // ClampForever holds the last frame instead of ending the clip.
        animationt["attack"].wrapMode = WrapMode.ClampForever;
      }
      if (animationt["cast"] != null) {
        animationt["cast"].wrapMode = WrapMode.ClampForever;
      }
      if (animationt["hit"] != null) {
        animationt["hit"].wrapMode = WrapMode.ClampForever;
      }
      if (animationt["hitshort"] != null) {
        animationt["hitshort"].wrapMode = WrapMode.ClampForever;
      }
      if (animationt["death"] != null) {
        animationt["death"].wrapMode = WrapMode.LoopFreeze;
      }
      if (animationt["walk"] != null) {
        animationt["walk"].wrapMode = WrapMode.Loop;
      }
      if (animationt["walk"] != null) {
        // Requires an s_NpcParams component on this GameObject whenever a walk clip exists.
        animationt["walk"].speed = GetComponent<s_NpcParams>().walkAnimationSpeed;
      }
      if (animationt["idle"] != null) {
        animationt["idle"].wrapMode = WrapMode.Loop;
      }
      if (animationt["idleattack"] != null) {
        animationt["idleattack"].wrapMode = WrapMode.Loop;
      }
      if (animationt["attack"] != null) {
        // Layer 1 sits above the layer-0 loops, so a one-shot overrides walk or idle while it
        // plays.
        animationt["attack"].layer = 1;
      }
      if (animationt["cast"] != null) {
        animationt["cast"].layer = 1;
      }
      if (animationt["death"] != null) {
        animationt["death"].layer = 1;
      }
      if (animationt["hit"] != null) {
        animationt["hit"].layer = 1;
      }
      if (animationt["hitshort"] != null) {
        animationt["hitshort"].layer = 1;
      }

		animationt.Stop();
	#endregion Animation settings

    if (animationt["idle"] != null) {
      // Starts idle at a random point in the clip so creatures set up together don't animate in
      // step.
      animationt["idle"].time = Random.Range(0, animationt["idle"].length);
    }

    if (animationt["idle"] != null) {
      animationt.Play("idle");
    }


    setIdleAnimation();

		isAnimationScriptStarted = true;


  }



	/// <summary>
	/// Divides out the time scale so clips keep real-time pace: at timeScale 0.5 each speed becomes
	/// 2.
	/// </summary>
	public virtual void setActualSpeedForAnimations (){
		foreach (AnimationState state in animationt){
			state.speed = 1.0f/Time.timeScale;
		}
		
	}

	/// <summary>
	/// Overwrites every state's speed, including the walk speed set in setStart.
	/// </summary>
	public virtual void  setSpeedForAnimations (float animspeed){
		foreach (AnimationState state in animationt){
			state.speed = animspeed;
		}
		
	}

  public virtual void Update (){
    if (!isAnimationScriptStarted) return;

    #region CreatureDrevenLoopAnimations switch
		// Cross-fades are requested every frame; asking for the clip already fading in does not
		// restart it, which is why the one-shot setters call Rewind.
		switch( _currentLoopAnimation){
			case CreatureDrevenLoopAnimations.Walk:{
					animationt.CrossFade("walk");
          break;
        }
			case CreatureDrevenLoopAnimations.Idle:{
					animationt.CrossFade("idle");
          break;
        }
			case CreatureDrevenLoopAnimations.IdleAttack:{
					animationt.CrossFade("idleattack");
          break;
        }
    }
    #endregion CreatureDrevenLoopAnimations switch

    #region CreatureDrevenAnimations switch
		switch( _currentAnimation){
			case CreatureDrevenAnimations.Attack:{
					animationt.CrossFade("attack");
          break;
        }
			case CreatureDrevenAnimations.Cast:{
					animationt.CrossFade("cast");
          break;
        }
			case CreatureDrevenAnimations.Hit:{
					animationt.CrossFade("hit");
          break;
        }
			case CreatureDrevenAnimations.HitShort:{
					// A 0.09 s blend instead of the default, so the quick hit shows almost at
					// once.
					animationt.CrossFade("hitshort", 0.09f);
          break;
        }
			case CreatureDrevenAnimations.Death:{
					animationt.CrossFade("death");
          break;
        }
    }
    #endregion CreatureDrevenAnimations switch
  }
}
