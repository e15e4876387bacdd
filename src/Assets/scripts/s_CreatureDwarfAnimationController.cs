/*
 * Drives a dwarf creature's legacy Animation component through two state fields, with extra heap
 * forms. Loop setters pick walk, idle, idleattack, heapWalk or heapIdle. One-shot setters pick
 * attack, hit, hitshort, death, heapDeath, or the dwarfToHeap and heapToDwarf transitions, and
 * Update cross-fades to both every frame. setStart must run first to find the Animation on the
 * child named mesh, set wrap modes and layers, and start idle. The coroutine setters must be run
 * with StartCoroutine; each rewinds its clip, takes _currentAnimation, waits out the clip, then
 * returns it to None unless a lasting state replaced it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class s_CreatureDwarfAnimationController : MonoBehaviour {
  public Animation animationt;
  /// <summary>
  /// False until setStart runs; Update returns early until then.
  /// </summary>
  private bool isAnimationScriptStarted;

  /// <summary>
  /// Looping clip that Update keeps cross-fading to; the transition coroutines never change this
  /// field, so after a transition the caller picks the heap or dwarf loop with its own setter.
  /// </summary>
  private CreatureDwarfLoopAnimations _currentLoopAnimation = CreatureDwarfLoopAnimations.None;
  /// <summary>
  /// One-shot clip owning layer 1; None means free, and only the attack and hit-type setters wait
  /// for None.
  /// </summary>
  private CreatureDwarfAnimations _currentAnimation = CreatureDwarfAnimations.None;

  #region CreatureDwarfAnimations setters
	/// <summary>
	/// Not a coroutine: HeapDeath stays set until setNoneAnimation or another setter replaces it,
	/// and unlike setDeathAnimation it is only set when the clip exists.
	/// </summary>
	public virtual void  setHeapDeathAnimation (){
		if (animationt["heapDeath"] != null) {
			_currentAnimation = CreatureDwarfAnimations.HeapDeath;
		}
	}

	/// <summary>
	/// Has no None guard, so it starts over any current one-shot, even death; afterwards it
	/// releases to None unless death or hit took over.
	/// </summary>
	public virtual IEnumerator setDwarfToHeapAnimation (){
		if (animationt["dwarfToHeap"] != null) {
			animationt.Rewind("dwarfToHeap");
			_currentAnimation = CreatureDwarfAnimations.DwarfToHeap;
			// A 1.5 s transition is released after 1.4 s.
			yield return new WaitForSeconds(animationt["dwarfToHeap"].length - 0.1f);
			if (_currentAnimation != CreatureDwarfAnimations.Death && _currentAnimation != CreatureDwarfAnimations.Hit) {
				_currentAnimation = CreatureDwarfAnimations.None;
			}
		}

	}

	/// <summary>
	/// Mirror of setDwarfToHeapAnimation for the way back, with the same missing start guard and
	/// the same release rule.
	/// </summary>
	public virtual IEnumerator setHeapToDwarfAnimation (){
		if (animationt["heapToDwarf"] != null) {
			animationt.Rewind("heapToDwarf");
			_currentAnimation = CreatureDwarfAnimations.HeapToDwarf;
			yield return new WaitForSeconds(animationt["heapToDwarf"].length - 0.1f);
			if (_currentAnimation != CreatureDwarfAnimations.Death && _currentAnimation != CreatureDwarfAnimations.Hit) {
				_currentAnimation = CreatureDwarfAnimations.None;
			}
		}
	}

	/// <summary>
	/// Like the other loop setters, leaves the loop unchanged when the clip is missing.
	/// </summary>
	public virtual void setHeapIdleAnimation (){
		if (animationt["heapIdle"] != null) {
			_currentLoopAnimation = CreatureDwarfLoopAnimations.HeapIdle;
		}
	}



	public virtual void setHeapWalkAnimation (){
		if (animationt["heapWalk"] != null) {
			_currentLoopAnimation = CreatureDwarfLoopAnimations.HeapWalk;
    }
	}

  public virtual void setIdleAnimation(){
    if(animationt["idle"]!=null){
      _currentLoopAnimation = CreatureDwarfLoopAnimations.Idle;
    }
  }
  public virtual void setIdleAttackAnimation(){
    if(animationt["idleattack"]!=null){
      _currentLoopAnimation = CreatureDwarfLoopAnimations.IdleAttack;
    }
  }
  public virtual void setWalkAnimation(){
    if(animationt["walk"]!=null) {
      _currentLoopAnimation = CreatureDwarfLoopAnimations.Walk;
    }
  }

  /// <summary>
  /// Requires None, so an attack requested during a transition or hit is dropped, not queued.
  /// </summary>
  public virtual IEnumerator setAttackAnimation(){
    if (animationt["attack"] != null && _currentAnimation == CreatureDwarfAnimations.None) {
			animationt.Rewind("attack");
			_currentAnimation = CreatureDwarfAnimations.Attack;
			yield return new WaitForSeconds(animationt["attack"].length - 0.1f);
			// Releases unless death or hit replaced it; a transition or HeapDeath set during the
			// wait is also returned to None here.
			if (_currentAnimation != CreatureDwarfAnimations.Death && _currentAnimation != CreatureDwarfAnimations.Hit) {
				_currentAnimation = CreatureDwarfAnimations.None;
			}
		}
  }
  public virtual IEnumerator setHitAnimation(){
    if (animationt["hit"] != null && _currentAnimation == CreatureDwarfAnimations.None) {
			animationt.Rewind("hit");
			_currentAnimation = CreatureDwarfAnimations.Hit;
			yield return new WaitForSeconds(animationt["hit"].length - 0.1f);
			// Mirrors the attack rule: hit goes back to None unless death or attack replaced it.
			if (_currentAnimation != CreatureDwarfAnimations.Death && _currentAnimation != CreatureDwarfAnimations.Attack) {
				_currentAnimation = CreatureDwarfAnimations.None;
			}
		}  }

  public virtual IEnumerator setHitShortAnimation(){
    if (animationt["hitshort"] != null && _currentAnimation == CreatureDwarfAnimations.None) {
			animationt.Rewind("hitshort");
			_currentAnimation = CreatureDwarfAnimations.HitShort;
			// Uses a 0.07 s margin instead of 0.1 s: a 0.5 s clip is released after 0.43 s.
			yield return new WaitForSeconds(animationt["hitshort"].length - 0.07f);
			if (_currentAnimation != CreatureDwarfAnimations.Death && _currentAnimation != CreatureDwarfAnimations.Attack) {
				_currentAnimation = CreatureDwarfAnimations.None;
			}
		}  }

  public virtual void setNoneAnimation(){
    _currentAnimation = CreatureDwarfAnimations.None;
  }

  /// <summary>
  /// Sets Death without checking that the clip exists; only setNoneAnimation, setHeapDeathAnimation
  /// or a transition coroutine moves it away.
  /// </summary>
  public virtual void setDeathAnimation(){
    _currentAnimation = CreatureDwarfAnimations.Death;
  }
  #endregion
	public virtual void  setStart (){
		// Needs a child named mesh with an Animation; every setter indexes animationt, so this
		// must come first.
		animationt = (Animation)transform.Find("mesh").GetComponent(typeof(Animation));
		animationt.Stop();

    #region Animation settings
      if (animationt["heapDeath"] != null) {
        // Both death clips use LoopFreeze, while the transitions and hits use ClampForever to hold
        // their last frame.
        animationt["heapDeath"].wrapMode = WrapMode.LoopFreeze;
      }
      if (animationt["dwarfToHeap"] != null) {
        animationt["dwarfToHeap"].wrapMode = WrapMode.ClampForever;
      }
      if (animationt["heapToDwarf"] != null) {
        animationt["heapToDwarf"].wrapMode = WrapMode.ClampForever;
      }
      if (animationt["attack"] != null) {
        animationt["attack"].wrapMode = WrapMode.ClampForever;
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
        // Requires an s_NpcParams component on this GameObject when a walk clip exists; heapWalk
        // keeps its default speed.
        animationt["walk"].speed = GetComponent<s_NpcParams>().walkAnimationSpeed;
      }
			if (animationt["heapIdle"] != null) {
				animationt["heapIdle"].wrapMode = WrapMode.Loop;
			}
			if (animationt["heapWalk"] != null) {
				animationt["heapWalk"].wrapMode = WrapMode.Loop;
			}
      if (animationt["idle"] != null) {
        animationt["idle"].wrapMode = WrapMode.Loop;
      }
      if (animationt["idleattack"] != null) {
        animationt["idleattack"].wrapMode = WrapMode.Loop;
      }
      if (animationt["heapDeath"] != null) {
        // The heap one-shots join attack, hit and death on layer 1 above the layer-0 loops, so
        // they override whichever loop is running.
        animationt["heapDeath"].layer = 1;
      }
      if (animationt["dwarfToHeap"] != null) {
        animationt["dwarfToHeap"].layer = 1;
      }
      if (animationt["heapToDwarf"] != null) {
        animationt["heapToDwarf"].layer = 1;
      }
      if (animationt["attack"] != null) {
        animationt["attack"].layer = 1;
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
      // Random start point in idle so dwarves set up together don't animate in step.
      animationt["idle"].time = Random.Range(0, animationt["idle"].length);
    }

    if (animationt["idle"] != null) {
      animationt.Play("idle");
    }


    // Selects the normal idle loop, not heapIdle, so a dwarf starts in dwarf form.
    setIdleAnimation();

		isAnimationScriptStarted = true;

  }




	public virtual void setActualSpeedForAnimations (){
		foreach (AnimationState state in animationt){
			// At timeScale 0.5 each state gets speed 2, offsetting the slowed clock.
			state.speed = 1.0f/Time.timeScale;
		}
		
	}

	public virtual void  setSpeedForAnimations (float animspeed){
		// Overwrites every state, including the walk speed from setStart.
		foreach (AnimationState state in animationt){
			state.speed = animspeed;
		}
		
	}

  public virtual void Update (){
    if (!isAnimationScriptStarted) return;

    #region CreatureDwarfLoopAnimations switch
		// Runs every frame; re-requesting the clip already fading in does not restart it, which is
		// why the one-shot setters Rewind first.
		switch( _currentLoopAnimation){
			case CreatureDwarfLoopAnimations.Walk:{
					animationt.CrossFade("walk");
          break;
        }
			case CreatureDwarfLoopAnimations.Idle:{
					animationt.CrossFade("idle");
          break;
        }
			case CreatureDwarfLoopAnimations.IdleAttack:{
					animationt.CrossFade("idleattack");
          break;
        }
			case CreatureDwarfLoopAnimations.HeapIdle:{
					animationt.CrossFade("heapIdle");
          break;
        }
			case CreatureDwarfLoopAnimations.HeapWalk:{
					animationt.CrossFade("heapWalk");
          break;
        }
    }
    #endregion CreatureDwarfLoopAnimations switch

    #region CreatureDwarfAnimations switch
		switch( _currentAnimation){
			case CreatureDwarfAnimations.Attack:{
					animationt.CrossFade("attack");
          break;
        }
			case CreatureDwarfAnimations.Hit:{
					animationt.CrossFade("hit");
          break;
        }
			case CreatureDwarfAnimations.HitShort:{
					// A 0.09 s blend instead of the default, so the short hit shows almost at
					// once.
					animationt.CrossFade("hitshort", 0.09f);
          break;
        }
			case CreatureDwarfAnimations.Death:{
					animationt.CrossFade("death");
          break;
        }
			// Transitions are cross-faded like any one-shot; the loop underneath stays whatever
			// loop setter was last called.
			case CreatureDwarfAnimations.DwarfToHeap:{
					animationt.CrossFade("dwarfToHeap");
          break;
        }
			case CreatureDwarfAnimations.HeapToDwarf:{
					animationt.CrossFade("heapToDwarf");
          break;
        }
			case CreatureDwarfAnimations.HeapDeath:{
					animationt.CrossFade("heapDeath");
          break;
        }
    }
    #endregion CreatureDwarfAnimations switch
  }
}
