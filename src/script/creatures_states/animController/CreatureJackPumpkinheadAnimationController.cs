/*
 * Drives a creature's Animation component from two pieces of state: a looping base clip (walk,
 * idle, idleattack) and a one-shot action clip (attack, attack_left, attack_right, turn, hit,
 * hitshort, death). Callers set the state through the set methods, and most of those are
 * coroutines that rewind a clip, hold the state for about the clip's length and then clear it.
 * Update reads both states every frame and cross-fades the matching clips. setStart must run
 * first, because it finds the Animation on the mesh child, puts the action clips on layer 1 above
 * the loops and enables Update. Once set, Death is cleared only by setNoneAnimation.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class s_CreatureJackPumpkinheadAnimationController : MonoBehaviour {
	public Animation animationt;  // Not using the name "animation" since it's already used internally.
	
	/// <summary>
	/// Stays false until setStart has finished, so Update does nothing before the Animation
	/// reference and clip settings exist.
	/// </summary>
	private bool isAnimationScriptStarted = false;
	
	/// <summary>
	/// Looping base state that Update cross-fades each frame; with None, Update starts no layer 0
	/// cross-fade.
	/// </summary>
	private CreatureJackPumpkinheadLoopAnimations _currentLoopAnimation = CreatureJackPumpkinheadLoopAnimations.None;
	/// <summary>
	/// One-shot action that Update plays on layer 1; the coroutines set it and later return it to
	/// None, and Death keeps every coroutine from starting or clearing it.
	/// </summary>
	private CreatureJackPumpkinheadAnimations _currentAnimation = CreatureJackPumpkinheadAnimations.None;
	
    /// <summary>
    /// Like the other loop setters, this records the choice only when the clip exists on the model;
    /// a missing clip leaves the previous loop state in place.
    /// </summary>
    public virtual void setIdleAnimation() {
        if (animationt["idle"] != null) {
            _currentLoopAnimation = CreatureJackPumpkinheadLoopAnimations.Idle;
        }
    }
    
    public virtual void setIdleAttackAnimation() {
        if (animationt["idleattack"] != null) {
            _currentLoopAnimation = CreatureJackPumpkinheadLoopAnimations.IdleAttack;
        }
    }
	
    public virtual void setWalkAnimation() {
        if (animationt["walk"] != null) {
            _currentLoopAnimation = CreatureJackPumpkinheadLoopAnimations.Walk;
        }
    }
	
    /// <summary>
    /// Turn may start over any state except Death, interrupting an attack or hit. It must be run
    /// with StartCoroutine, holds the state for the full clip length in scaled time, then clears it
    /// unless Death arrived meanwhile.
    /// </summary>
    public virtual IEnumerator setTurnAnimation() {
        if (animationt["turn"] != null && _currentAnimation != CreatureJackPumpkinheadAnimations.Death) {
            // Rewind restarts the clip from its first frame, since ClampForever from setStart
            // leaves a clip parked on its last frame after an earlier play.
            animationt.Rewind("turn");
            _currentAnimation = CreatureJackPumpkinheadAnimations.Turn;
            yield return new WaitForSeconds(animationt["turn"].length);
            if (_currentAnimation != CreatureJackPumpkinheadAnimations.Death) {
                _currentAnimation = CreatureJackPumpkinheadAnimations.None;
            }
        }
    }
	
	/// <summary>
	/// Side attacks can interrupt any action except Death, including a running attack or hit.
	/// </summary>
	public virtual IEnumerator setAttackRightAnimation() {
		if (animationt["attack_right"] != null && _currentAnimation != CreatureJackPumpkinheadAnimations.Death) {
			animationt.Rewind("attack_right");
			_currentAnimation = CreatureJackPumpkinheadAnimations.AttackRight;
			// Waits 0.1 s less than the clip: for a 1.2 s clip the state is cleared after 1.1 s.
			yield return new WaitForSeconds(animationt["attack_right"].length-0.1f);
			// Clears only when none of the listed actions took over during the wait; if Hit,
			// Attack or AttackLeft replaced this one, that action's own coroutine clears it later.
			if (_currentAnimation != CreatureJackPumpkinheadAnimations.Death && _currentAnimation != CreatureJackPumpkinheadAnimations.Hit && _currentAnimation != CreatureJackPumpkinheadAnimations.Attack && _currentAnimation != CreatureJackPumpkinheadAnimations.AttackLeft) {
				_currentAnimation = CreatureJackPumpkinheadAnimations.None;
			}
		}
	}
	
	public virtual IEnumerator setAttackLeftAnimation() {
		if (animationt["attack_left"] != null && _currentAnimation != CreatureJackPumpkinheadAnimations.Death) {
			animationt.Rewind("attack_left");
			_currentAnimation = CreatureJackPumpkinheadAnimations.AttackLeft;
			yield return new WaitForSeconds(animationt["attack_left"].length-0.1f);
			// Same hand-off rule as the right attack, with AttackRight as the competing side
			// attack.
			if (_currentAnimation != CreatureJackPumpkinheadAnimations.Death && _currentAnimation != CreatureJackPumpkinheadAnimations.Hit && _currentAnimation != CreatureJackPumpkinheadAnimations.Attack && _currentAnimation != CreatureJackPumpkinheadAnimations.AttackRight) {
				_currentAnimation = CreatureJackPumpkinheadAnimations.None;
			}
		}
	}
	
    public virtual IEnumerator setAttackAnimation() {
        // Unlike the side attacks, attack and hit start only from None, so they never cut into
        // another action or into death.
        if (animationt["attack"] != null && _currentAnimation == CreatureJackPumpkinheadAnimations.None) {
            animationt.Rewind("attack");
            _currentAnimation = CreatureJackPumpkinheadAnimations.Attack;
            yield return new WaitForSeconds(animationt["attack"].length-0.1f);
            if (_currentAnimation != CreatureJackPumpkinheadAnimations.Death && _currentAnimation != CreatureJackPumpkinheadAnimations.Hit && _currentAnimation != CreatureJackPumpkinheadAnimations.AttackRight && _currentAnimation != CreatureJackPumpkinheadAnimations.AttackLeft) {
                _currentAnimation = CreatureJackPumpkinheadAnimations.None;
            }
        }
    }
	
    public virtual IEnumerator setHitAnimation() {
        if (animationt["hit"] != null && _currentAnimation == CreatureJackPumpkinheadAnimations.None) {
            animationt.Rewind("hit");
            _currentAnimation = CreatureJackPumpkinheadAnimations.Hit;
            yield return new WaitForSeconds(animationt["hit"].length-0.1f);
            if (_currentAnimation != CreatureJackPumpkinheadAnimations.Death && _currentAnimation != CreatureJackPumpkinheadAnimations.Attack && _currentAnimation != CreatureJackPumpkinheadAnimations.AttackRight && _currentAnimation != CreatureJackPumpkinheadAnimations.AttackLeft) {
                _currentAnimation = CreatureJackPumpkinheadAnimations.None;
            }
        }
    }
	
    public virtual IEnumerator setHitShortAnimation() {
        if (animationt["hitshort"] != null && _currentAnimation == CreatureJackPumpkinheadAnimations.None) {
            animationt.Rewind("hitshort");
            _currentAnimation = CreatureJackPumpkinheadAnimations.HitShort;
            // The short hit ends 0.07 s before its clip does: with a 0.5 s clip the state lasts
            // 0.43 s.
            yield return new WaitForSeconds(animationt["hitshort"].length-0.07f);
            if (_currentAnimation != CreatureJackPumpkinheadAnimations.Death && _currentAnimation != CreatureJackPumpkinheadAnimations.Attack && _currentAnimation != CreatureJackPumpkinheadAnimations.AttackRight && _currentAnimation != CreatureJackPumpkinheadAnimations.AttackLeft) {
                _currentAnimation = CreatureJackPumpkinheadAnimations.None;
            }
        }
    }
    
    /// <summary>
    /// Clears the action state at once, Death included; a coroutine still waiting may change the
    /// state again when its wait ends.
    /// </summary>
    public virtual void setNoneAnimation() {
        _currentAnimation = CreatureJackPumpkinheadAnimations.None;
    }
	
    /// <summary>
    /// Only records the state; Update then cross-fades the looping death clip, and the action
    /// coroutines will not start or clear while it is set.
    /// </summary>
    public virtual void setDeathAnimation() {
        _currentAnimation = CreatureJackPumpkinheadAnimations.Death;
    }
	
    public virtual void setStart() {
		// Requires a child named mesh with an Animation component, and an s_NpcParams component on
		// this object for the walk speed below.
		animationt = (Animation)gameObject.transform.Find("mesh").GetComponent(typeof(Animation));
        animationt.Stop();
		
        // ClampForever makes each one-shot stop on its final frame instead of looping or ending
        // while its coroutine still holds the state.
        if (animationt["attack"] != null) {
            animationt["attack"].wrapMode = WrapMode.ClampForever;
        }
		
        if (animationt["turn"] != null) {
            animationt["turn"].wrapMode = WrapMode.ClampForever;
        }
		
		if (animationt["attack_right"] != null) {
			animationt["attack_right"].wrapMode = WrapMode.ClampForever;
		}
		
		if (animationt["attack_left"] != null) {
			animationt["attack_left"].wrapMode = WrapMode.ClampForever;
		}
		
        if (animationt["hit"] != null) {
            animationt["hit"].wrapMode = WrapMode.ClampForever;
        }
		
        if (animationt["hitshort"] != null) {
            animationt["hitshort"].wrapMode = WrapMode.ClampForever;
        }
		
		// Death is the only action clip set to loop, so it keeps playing for as long as the Death
		// state is held.
		if (animationt["death"] != null) {
			animationt["death"].wrapMode = WrapMode.Loop;
		}
		
        if (animationt["walk"] != null) {
            animationt["walk"].wrapMode = WrapMode.Default;
        }
		
        if (animationt["walk"] != null)
		{
			animationt["walk"].speed = ((s_NpcParams)(GetComponent(typeof(s_NpcParams)))).walkAnimationSpeed;
		}
		
		if (animationt["idle"] != null) {
			animationt["idle"].wrapMode = WrapMode.Default;
		}
		
		if (animationt["idleattack"] != null) {
			animationt["idleattack"].wrapMode = WrapMode.Default;
		}
		
		// Action clips go on layer 1 so that, when cross-faded in, they take precedence over the
		// layer 0 loops.
		if (animationt["attack"] != null) {
            animationt["attack"].layer = 1;
        }
		
        if (animationt["turn"] != null) {
            animationt["turn"].layer = 1;
        }
		
		if (animationt["attack_right"] != null) {
			animationt["attack_right"].layer = 1;
		}
		
		if (animationt["attack_left"] != null) {
			animationt["attack_left"].layer = 1;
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
		
        if (animationt["idle"] != null) {
            // Starts idle at a random point between 0 and its length, so creatures started
            // together do not play idle in step.
            animationt["idle"].time = Random.Range(0,animationt["idle"].length);
		}
		
        if (animationt["idle"] != null) {
			animationt.Play("idle");
		}
		
        setIdleAnimation();
		
		isAnimationScriptStarted = true;
	}
	
    /// <summary>
    /// Sets every clip's speed to 1/Time.timeScale so that playback follows real time: at timeScale
    /// 0.5 each clip runs at speed 2. This also replaces the walk speed from setStart, while the
    /// coroutine waits still use scaled time.
    /// </summary>
    public virtual void setActualSpeedForAnimations() {
        foreach (AnimationState state in animationt) {
            state.speed = 1.0f/Time.timeScale;
        }
    }
	
    /// <summary>
    /// Applies one speed to every clip, replacing the walk speed from setStart as well.
    /// </summary>
    public virtual void setSpeedForAnimations(float animspeed) {
        foreach (AnimationState state in animationt) {
            state.speed = animspeed;
        }
    }
	
	/// <summary>
	/// Both switches run every frame, so a state set from anywhere takes effect on the next Update:
	/// the loop fades on layer 0 and the action on layer 1.
	/// </summary>
	public virtual void Update() {
		
		if (!isAnimationScriptStarted) return;
		
		switch (_currentLoopAnimation) {
		case CreatureJackPumpkinheadLoopAnimations.Walk:
            animationt.CrossFade("walk");
			break;
		case CreatureJackPumpkinheadLoopAnimations.Idle:
            animationt.CrossFade("idle");
			break;
		case CreatureJackPumpkinheadLoopAnimations.IdleAttack:
            animationt.CrossFade("idleattack");
			break;
		default:
			break;
		}
		
		switch (_currentAnimation) {
        case CreatureJackPumpkinheadAnimations.Attack:
            animationt.CrossFade("attack");
            break;
        case CreatureJackPumpkinheadAnimations.AttackRight:
            animationt.CrossFade("attack_right");
            break;
        case CreatureJackPumpkinheadAnimations.AttackLeft:
            animationt.CrossFade("attack_left");
            break;
        case CreatureJackPumpkinheadAnimations.Turn:
            // Turn is blended to full weight over 0.1 s instead of cross-faded, so this call does
            // not fade the other clips out.
            animationt.Blend("turn",1,0.1f);
            break;
        case CreatureJackPumpkinheadAnimations.Hit:
            animationt.CrossFade("hit");
            break;
        case CreatureJackPumpkinheadAnimations.HitShort:
            // The short hit uses a 0.09 s fade, shorter than the 0.3 s default the other cases
            // use.
            animationt.CrossFade("hitshort",0.09f);
            break;
        case CreatureJackPumpkinheadAnimations.Death:
            animationt.CrossFade("death");
            break;
        default:
            break;
		}
	}
}
