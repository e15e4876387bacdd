/*
 * Drives the king gnome's Animation component with the same two-state scheme as the pumpkinhead
 * controller: a looping base state and a one-shot action state, both read by Update. While isTank
 * is true, the names for walk, idleattack, attack, hit and hitshort get a "tank" prefix.
 * setDestroyAnimation plays tankdeath, deletes the mesh/tank child part-way through and turns
 * isTank off, after which those names resolve to the unprefixed clips. Idle always uses tankidle.
 * setStart must run before Update acts, and the coroutines must be started with StartCoroutine.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class s_CreatureKingGnomeAnimationController : MonoBehaviour {
	public Animation animationt;  // Not using the name "animation" since it's already used internally.
	
	/// <summary>
	/// Gate for Update, set only at the end of setStart.
	/// </summary>
	private bool isAnimationScriptStarted = false;
	
	/// <summary>
	/// Selects the tank clip set; it starts true, and only setDestroyAnimation turns it off, with
	/// no path back.
	/// </summary>
	private	bool isTank=true;
	
	private CreatureKingGnomeLoopAnimations _currentLoopAnimation = CreatureKingGnomeLoopAnimations.None;
	/// <summary>
	/// Death keeps attack and hit from starting and from being cleared, but setDestroyAnimation
	/// overwrites any state with Destroy.
	/// </summary>
	private CreatureKingGnomeAnimations _currentAnimation = CreatureKingGnomeAnimations.None;
	
    /// <summary>
    /// Idle checks and plays tankidle in both forms, so the Idle loop state is set only when that
    /// clip exists.
    /// </summary>
    public virtual void setIdleAnimation() {
		if (animationt["tankidle"] != null) {
            _currentLoopAnimation = CreatureKingGnomeLoopAnimations.Idle;
        }
    }
    
    public virtual void setIdleAttackAnimation() {
        // Clip names are rebuilt on each use, so once isTank flips, these setters and Update pick
        // the unprefixed clips.
        if (animationt[((!isTank) ? "":"tank")+"idleattack"] != null) {
            _currentLoopAnimation = CreatureKingGnomeLoopAnimations.IdleAttack;
        }
    }
	
    public virtual void setWalkAnimation() {
        if (animationt[((!isTank) ? "":"tank")+"walk"] != null) {
            _currentLoopAnimation = CreatureKingGnomeLoopAnimations.Walk;
        }
    }
	
    /// <summary>
    /// Starts only from None, and after the clip length minus 0.1 s clears unless Death or Hit
    /// replaced it; the hit coroutines clear unless Death or Attack did.
    /// </summary>
    public virtual IEnumerator setAttackAnimation() {
        if (animationt[((!isTank) ? "":"tank")+"attack"] != null && _currentAnimation == CreatureKingGnomeAnimations.None) {
            animationt.Rewind(((!isTank) ? "":"tank")+"attack");
            _currentAnimation = CreatureKingGnomeAnimations.Attack;
            yield return new WaitForSeconds(animationt[((!isTank) ? "":"tank")+"attack"].length-0.1f);
            if (_currentAnimation != CreatureKingGnomeAnimations.Death && _currentAnimation != CreatureKingGnomeAnimations.Hit) {
                _currentAnimation = CreatureKingGnomeAnimations.None;
            }
        }
    }
	
    public virtual IEnumerator setHitAnimation() {
        if (animationt[((!isTank) ? "":"tank")+"hit"] != null && _currentAnimation == CreatureKingGnomeAnimations.None) {
            animationt.Rewind(((!isTank) ? "":"tank")+"hit");
            _currentAnimation = CreatureKingGnomeAnimations.Hit;
            yield return new WaitForSeconds(animationt[((!isTank) ? "":"tank")+"hit"].length-0.1f);
            if (_currentAnimation != CreatureKingGnomeAnimations.Death && _currentAnimation != CreatureKingGnomeAnimations.Attack) {
                _currentAnimation = CreatureKingGnomeAnimations.None;
            }
        }
    }
	
    public virtual IEnumerator setHitShortAnimation() {
        if (animationt[((!isTank) ? "":"tank")+"hitshort"] != null && _currentAnimation == CreatureKingGnomeAnimations.None) {
            animationt.Rewind(((!isTank) ? "":"tank")+"hitshort");
            _currentAnimation = CreatureKingGnomeAnimations.HitShort;
            // The short hit ends 0.07 s before its clip instead of 0.1 s.
            yield return new WaitForSeconds(animationt[((!isTank) ? "":"tank")+"hitshort"].length-0.07f);
            if (_currentAnimation != CreatureKingGnomeAnimations.Death && _currentAnimation != CreatureKingGnomeAnimations.Attack) {
                _currentAnimation = CreatureKingGnomeAnimations.None;
            }
        }
    }
    
    public virtual void setNoneAnimation() {
        _currentAnimation = CreatureKingGnomeAnimations.None;
    }
	
    public virtual void setDeathAnimation() {
        _currentAnimation = CreatureKingGnomeAnimations.Death;
    }
	
	/// <summary>
	/// Does not check the current state, so it replaces any action, Death included, with Destroy.
	/// When isSomeFrezzy is above 0, both waits are passed through Global.addPercentOfNumber with
	/// _icetower_percentslowage.
	/// </summary>
	public virtual IEnumerator setDestroyAnimation(int isSomeFrezzy) {
        if (animationt["tankdeath"] != null) {
            animationt.Rewind("tankdeath");
            _currentAnimation = CreatureKingGnomeAnimations.Destroy;
            float realanimlength = animationt["tankdeath"].length-0.1f;
			if (isSomeFrezzy>0) {
            	realanimlength=Global.addPercentOfNumber(realanimlength,Global._icetower_percentslowage);
			}
            // Unfrozen trace with a 2.0 s tankdeath: realanimlength is 1.9, the first wait is 1.6
            // s, the tank is removed, the second wait is 0.3 s, and the state clears 1.9 s after
            // the start.
            yield return new WaitForSeconds(realanimlength-((isSomeFrezzy<=0)?0.3f:Global.addPercentOfNumber(0.3f,Global._icetower_percentslowage)));
			// The tank part is removed 0.3 s before the state ends, and isTank is cleared right
			// after, so later names lose the prefix.
			if (gameObject.transform.Find("mesh/tank")!=null) {
				Destroy(gameObject.transform.Find("mesh/tank").gameObject);
			}
			isTank=false;
			if (isSomeFrezzy>0) {
				yield return new WaitForSeconds(Global.addPercentOfNumber(0.3f,Global._icetower_percentslowage));
			} else {
				yield return new WaitForSeconds(0.3f);
			}
			// Clears the state unless Death was set during the waits.
			if (_currentAnimation != CreatureKingGnomeAnimations.Death) {
                _currentAnimation = CreatureKingGnomeAnimations.None;
            }
        }
    }
	
    public virtual void setStart() {
		// Needs a mesh child with an Animation component and an s_NpcParams component on this
		// object.
		animationt = (Animation)gameObject.transform.Find("mesh").GetComponent(typeof(Animation));
        animationt.Stop();
		
        if (animationt["attack"] != null) {
            animationt["attack"].wrapMode = WrapMode.ClampForever;
        }
        if (animationt["tankattack"] != null) {
            animationt["tankattack"].wrapMode = WrapMode.ClampForever;
        }
		
        if (animationt["hit"] != null) {
            animationt["hit"].wrapMode = WrapMode.ClampForever;
        }
        if (animationt["tankhit"] != null) {
            animationt["tankhit"].wrapMode = WrapMode.ClampForever;
        }
		
        if (animationt["hitshort"] != null) {
            animationt["hitshort"].wrapMode = WrapMode.ClampForever;
        }
        if (animationt["tankhitshort"] != null) {
            animationt["tankhitshort"].wrapMode = WrapMode.ClampForever;
        }
		
		if (animationt["death"] != null) {
			animationt["death"].wrapMode = WrapMode.Loop;
		}
		if (animationt["tankdeath"] != null) {
			// tankdeath clamps on its last frame, unlike the looping plain death clip.
			animationt["tankdeath"].wrapMode = WrapMode.ClampForever;
		}
		
        if (animationt["walk"] != null) {
            animationt["walk"].wrapMode = WrapMode.Default;
        }
        if (animationt["tankwalk"] != null) {
            animationt["tankwalk"].wrapMode = WrapMode.Default;
        }
		
		if (animationt["idleattack"] != null) {
			animationt["idleattack"].wrapMode = WrapMode.Default;
		}
		if (animationt["tankidleattack"] != null) {
			animationt["tankidleattack"].wrapMode = WrapMode.Default;
		}
		
		if (animationt["tankidle"] != null) {
			animationt["tankidle"].wrapMode = WrapMode.Default;
		}
		
        if (animationt["walk"] != null)
		{
			animationt["walk"].speed = ((s_NpcParams)(GetComponent(typeof(s_NpcParams)))).walkAnimationSpeed;
		}
        if (animationt["tankwalk"] != null)
		{
			// The tank walk runs at half of walkAnimationSpeed: with 1.0 it plays at 0.5.
			animationt["tankwalk"].speed = ((s_NpcParams)(GetComponent(typeof(s_NpcParams)))).walkAnimationSpeed/2f;
		}
		
		// Action clips of both sets go on layer 1, above the loops.
		if (animationt["attack"] != null) {
            animationt["attack"].layer = 1;
        }
		if (animationt["tankattack"] != null) {
            animationt["tankattack"].layer = 1;
        }
		
        if (animationt["hit"] != null) {
            animationt["hit"].layer = 1;
        }
        if (animationt["tankhit"] != null) {
            animationt["tankhit"].layer = 1;
        }
		
        if (animationt["hitshort"] != null) {
            animationt["hitshort"].layer = 1;
        }
        if (animationt["tankhitshort"] != null) {
            animationt["tankhitshort"].layer = 1;
        }
		
		if (animationt["death"] != null) {
			animationt["death"].layer = 1;
		}

		if (animationt["tankdeath"] != null) {
			animationt["tankdeath"].layer = 1;
		}
		
		animationt.Stop();
		
		if (animationt["tankidle"] != null) {
            // Starts tankidle at a random point between 0 and its length, so gnomes started
            // together do not idle in step.
            animationt["tankidle"].time = Random.Range(0,animationt["tankidle"].length);
		}
		
		if (animationt["tankidle"] != null) {
			animationt.Play("tankidle");
		}
		
        setIdleAnimation();
		
		isAnimationScriptStarted = true;
	}
	
    /// <summary>
    /// Speed 1/Time.timeScale makes clips follow real time, for example speed 2 at timeScale 0.5;
    /// this also replaces both walk speeds from setStart.
    /// </summary>
    public virtual void setActualSpeedForAnimations() {
        foreach (AnimationState state in animationt) {
            state.speed = 1.0f/Time.timeScale;
        }
    }
	
    public virtual void setSpeedForAnimations(float animspeed) {
        foreach (AnimationState state in animationt) {
            state.speed = animspeed;
        }
    }
	
	/// <summary>
	/// Names are resolved against isTank each frame, so the switch to unprefixed clips after
	/// destruction shows on the next Update.
	/// </summary>
	public virtual void Update() {
		
		if (!isAnimationScriptStarted) return;
		
		switch (_currentLoopAnimation) {
		case CreatureKingGnomeLoopAnimations.Walk:
            animationt.CrossFade(((!isTank) ? "":"tank")+"walk");
			break;
		case CreatureKingGnomeLoopAnimations.Idle:
            animationt.CrossFade("tankidle");
			break;
		case CreatureKingGnomeLoopAnimations.IdleAttack:
            animationt.CrossFade(((!isTank) ? "":"tank")+"idleattack");
			break;
		default:
			break;
		}
		
		switch (_currentAnimation) {
        case CreatureKingGnomeAnimations.Attack:
            animationt.CrossFade(((!isTank) ? "":"tank")+"attack");
            break;
        case CreatureKingGnomeAnimations.Hit:
            animationt.CrossFade(((!isTank) ? "":"tank")+"hit");
            break;
        case CreatureKingGnomeAnimations.HitShort:
            // Faster 0.09 s fade for the short hit, matching the pumpkinhead controller.
            animationt.CrossFade(((!isTank) ? "":"tank")+"hitshort",0.09f);
            break;
        case CreatureKingGnomeAnimations.Destroy:
            // Destroy and Death use fixed names, tankdeath and death, whatever isTank holds.
            animationt.CrossFade("tankdeath");
            break;
        case CreatureKingGnomeAnimations.Death:
            animationt.CrossFade("death");
            break;
        default:
            break;
		}
	}
}
