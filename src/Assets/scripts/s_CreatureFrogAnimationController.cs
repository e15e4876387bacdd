/*
 * Drives a mounted creature's Animation with two states: a looping base animation on layer 0 and a
 * one-shot overlay on layer 1. The setters only change the two state fields, and Update
 * cross-fades to the matching clips on every frame. setStart must run first: it finds the clips,
 * sets their wrap modes, layers and speeds, and starts idle. Before that, Update does nothing. The
 * coroutine setters rewind a one-shot clip, wait for about its length in scaled game time, and
 * then free the overlay unless another state took its place. isOnFrog picks the "...frog" clips
 * until the deathfrog coroutine ends, after which the foot clips are used.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class s_CreatureFrogAnimationController : MonoBehaviour {
  /// <summary>
  /// Replaced in setStart by the Animation on the child named "mesh", whatever was assigned before.
  /// </summary>
  public Animation animationt;
  /// <summary>
  /// Keeps Update idle until setStart has configured the clips.
  /// </summary>
  private bool isAnimationScriptStarted;
  /// <summary>
  /// True while mounted; selects the frog variants of clips. Only setDestroyAnimation clears it,
  /// after its wait.
  /// </summary>
  private bool isOnFrog = true;

  /// <summary>
  /// Loop state that Update cross-fades to on every frame. With None, Update issues no loop
  /// cross-fade.
  /// </summary>
  private CreatureFrogLoopAnimations _currentLoopAnimation = CreatureFrogLoopAnimations.None;
  /// <summary>
  /// One-shot overlay state. None means free; the attack and both hit coroutines start only from
  /// None.
  /// </summary>
  private CreatureFrogAnimations _currentAnimation = CreatureFrogAnimations.None;

  #region CreatureFrogAnimations setters
  /// <summary>
  /// Only a frog idle clip is used here. Without "idlefrog" the loop state is left as it was, even
  /// when the creature is on foot.
  /// </summary>
  public virtual void setIdleAnimation(){
    if(animationt["idlefrog"]!=null){
      _currentLoopAnimation = CreatureFrogLoopAnimations.IdleFrog;
    }
  }
  /// <summary>
  /// Prefers the mounted clip while isOnFrog and falls back to the foot clip when dismounted or
  /// when the model lacks the frog version. If neither clip exists, nothing changes.
  /// </summary>
  public virtual void setIdleAttackAnimation(){
    if(isOnFrog && animationt["idleattackfrog"]!=null){
      _currentLoopAnimation = CreatureFrogLoopAnimations.IdleAttackFrog;
    } else if(animationt["idleattack"]!=null){
      _currentLoopAnimation = CreatureFrogLoopAnimations.IdleAttack;
    }
  }
  public virtual void setWalkAnimation(){
    if(isOnFrog && animationt["walkfrog"]!=null){
      _currentLoopAnimation = CreatureFrogLoopAnimations.WalkFrog;
    } else if(animationt["walk"]!=null) {
      _currentLoopAnimation = CreatureFrogLoopAnimations.Walk;
    }
  }
  public virtual void setRunAnimation(){
    if(animationt["runfrog"]!=null){
      _currentLoopAnimation = CreatureFrogLoopAnimations.RunFrog;
    }
  }

  /// <summary>
  /// Restarts runfrog as the loop. It returns to walking 0.1 s before the clip ends, unless another
  /// loop state was set in the meantime. The wait uses scaled time, so a stopped clock stretches
  /// it.
  /// </summary>
  public virtual IEnumerator setJumpAnimation(){
    if (animationt["runfrog"] != null) {
			animationt.Rewind("runfrog");
			_currentLoopAnimation = CreatureFrogLoopAnimations.RunFrog;
			yield return new WaitForSeconds(animationt["runfrog"].length - 0.1f);
			if (_currentLoopAnimation == CreatureFrogLoopAnimations.RunFrog) {
				setWalkAnimation();
			}
		}
  }

  public virtual IEnumerator setAttackAnimation(){
    string anim = isOnFrog ? "attackfrog" : "attack";
    // Refuses while any overlay is set, so an attack never cuts into a hit or a death. Rewind
    // restarts the clip from its first frame.
    if (animationt[anim] != null && _currentAnimation == CreatureFrogAnimations.None) {
			animationt.Rewind(anim);
			_currentAnimation = isOnFrog ? CreatureFrogAnimations.AttackFrog : CreatureFrogAnimations.Attack;
			yield return new WaitForSeconds(animationt[anim].length - 0.1f);
			// After the clip minus 0.1 s, frees the overlay unless a death or a non-short hit
			// replaced it meanwhile.
			if (_currentAnimation != CreatureFrogAnimations.Death && _currentAnimation != CreatureFrogAnimations.DeathFrog && _currentAnimation != CreatureFrogAnimations.Hit && _currentAnimation != CreatureFrogAnimations.HitFrog) {
				_currentAnimation = CreatureFrogAnimations.None;
			}
		}
  }
  public virtual IEnumerator setHitAnimation(){
    string anim = isOnFrog ? "hitfrog" : "hit";
    if (animationt[anim] != null && _currentAnimation == CreatureFrogAnimations.None) {
			animationt.Rewind(anim);
			_currentAnimation = isOnFrog ? CreatureFrogAnimations.HitFrog : CreatureFrogAnimations.Hit;
			yield return new WaitForSeconds(animationt[anim].length - 0.1f);
			// Mirrors setAttackAnimation: the overlay is kept if a death or an attack was set
			// during the wait.
			if (_currentAnimation != CreatureFrogAnimations.Death && _currentAnimation != CreatureFrogAnimations.DeathFrog && _currentAnimation != CreatureFrogAnimations.Attack && _currentAnimation != CreatureFrogAnimations.AttackFrog) {
				_currentAnimation = CreatureFrogAnimations.None;
			}
		}
  }

  public virtual IEnumerator setHitShortAnimation(){
    string anim = isOnFrog ? "hitshortfrog" : "hitshort";
    if (animationt[anim] != null && _currentAnimation == CreatureFrogAnimations.None) {
			animationt.Rewind(anim);
			_currentAnimation = isOnFrog ? CreatureFrogAnimations.HitShortFrog : CreatureFrogAnimations.HitShort;
			// Waits 0.07 s less than the clip rather than 0.1 s; Update also fades this clip in
			// over 0.09 s.
			yield return new WaitForSeconds(animationt[anim].length - 0.07f);
			if (_currentAnimation != CreatureFrogAnimations.Death && _currentAnimation != CreatureFrogAnimations.DeathFrog && _currentAnimation != CreatureFrogAnimations.Attack && _currentAnimation != CreatureFrogAnimations.AttackFrog) {
				_currentAnimation = CreatureFrogAnimations.None;
			}
		}
  }

  // the frog falls: the gnome goes on on foot
  public virtual IEnumerator setDestroyAnimation(int isSomeFrezzy){
    // Unlike the other one-shots, this one does not wait for a free overlay and replaces whatever
    // is set.
    if (animationt["deathfrog"] != null) {
			animationt.Rewind("deathfrog");
			_currentAnimation = CreatureFrogAnimations.DeathFrog;
			var realanimlength = animationt["deathfrog"].length - 0.1f;
			// With a positive isSomeFrezzy, the wait is lengthened by the ice tower slow
			// percentage through Global.addPercentOfNumber.
			if (isSomeFrezzy > 0) {
				realanimlength = Global.addPercentOfNumber(realanimlength, Global._icetower_percentslowage);
			}
			yield return new WaitForSeconds(realanimlength);
			// The dismount happens only after the wait, so setters called during the fall still
			// pick frog clips. A Death set meanwhile is kept.
			isOnFrog = false;
			if (_currentAnimation != CreatureFrogAnimations.Death) {
				_currentAnimation = CreatureFrogAnimations.None;
			}
		}
  }

  public virtual void setNoneAnimation(){
    _currentAnimation = CreatureFrogAnimations.None;
  }

  /// <summary>
  /// Nothing but setNoneAnimation clears Death: every coroutine ending keeps it, and the attack and
  /// hit setters refuse while it is set.
  /// </summary>
  public virtual void setDeathAnimation(){
    _currentAnimation = CreatureFrogAnimations.Death;
  }
  #endregion

	public virtual void  setStart (){
		// Requires a child named "mesh" that carries an Animation component.
		animationt = (Animation)transform.Find("mesh").GetComponent(typeof(Animation));
		animationt.Stop();

    #region Animation settings
      // One-shots clamp on their last frame and play on layer 1, above the layer-0 loops, holding
      // their final pose.
      foreach (string once in new string[] { "attack", "attackfrog", "hit", "hitshort", "hitfrog", "hitshortfrog", "jumpfailfrog", "deathfrog" }) {
        if (animationt[once] != null) {
          animationt[once].wrapMode = WrapMode.ClampForever;
          animationt[once].layer = 1;
        }
      }
      if (animationt["death"] != null) {
        animationt["death"].wrapMode = WrapMode.ClampForever;
        animationt["death"].layer = 1;
      }
      // Base animations repeat endlessly on the default layer.
      foreach (string loop in new string[] { "idlefrog", "idleattack", "idleattackfrog", "walk", "walkfrog", "runfrog" }) {
        if (animationt[loop] != null) {
          animationt[loop].wrapMode = WrapMode.Loop;
        }
      }
      // The three movement clips take their playback speed from this object's s_NpcParams, which
      // must be present.
      if (animationt["runfrog"] != null) {
        animationt["runfrog"].speed = GetComponent<s_NpcParams>().walkAnimationSpeed;
      }
      if (animationt["walkfrog"] != null) {
        animationt["walkfrog"].speed = GetComponent<s_NpcParams>().walkAnimationSpeed;
      }
      if (animationt["walk"] != null) {
        animationt["walk"].speed = GetComponent<s_NpcParams>().walkAnimationSpeed;
      }

		animationt.Stop();
	#endregion Animation settings

    if (animationt["idlefrog"] != null) {
      // Starts idle at a random point in the clip, so creatures set up together are out of step.
      animationt["idlefrog"].time = Random.Range(0, animationt["idlefrog"].length);
      animationt.Play("idlefrog");
    }

    // Sets the loop state to match, so Update keeps cross-fading to idle.
    setIdleAnimation();

		isAnimationScriptStarted = true;
  }

	/// <summary>
	/// Gives every clip one speed, overriding the walk speeds from setStart. For example, 0 freezes
	/// all of them.
	/// </summary>
	public virtual void  setSpeedForAnimations (float animspeed){
		foreach (AnimationState state in animationt){
			state.speed = animspeed;
		}
	}

  /// <summary>
  /// Re-issues CrossFade for both states on every frame. Because the overlay is on layer 1, an
  /// attack or hit plays over the ongoing loop; default fade lengths apply except for short hits.
  /// </summary>
  public virtual void Update (){
    if (!isAnimationScriptStarted) return;

    #region CreatureFrogLoopAnimations switch
		switch( _currentLoopAnimation){
			case CreatureFrogLoopAnimations.IdleFrog:{
					animationt.CrossFade("idlefrog");
          break;
        }
			case CreatureFrogLoopAnimations.IdleAttack:{
					animationt.CrossFade("idleattack");
          break;
        }
			case CreatureFrogLoopAnimations.IdleAttackFrog:{
					animationt.CrossFade("idleattackfrog");
          break;
        }
			case CreatureFrogLoopAnimations.Walk:{
					animationt.CrossFade("walk");
          break;
        }
			case CreatureFrogLoopAnimations.WalkFrog:{
					animationt.CrossFade("walkfrog");
          break;
        }
			case CreatureFrogLoopAnimations.RunFrog:{
					animationt.CrossFade("runfrog");
          break;
        }
    }
    #endregion CreatureFrogLoopAnimations switch

    #region CreatureFrogAnimations switch
		switch( _currentAnimation){
			case CreatureFrogAnimations.Attack:{
					animationt.CrossFade("attack");
          break;
        }
			case CreatureFrogAnimations.AttackFrog:{
					animationt.CrossFade("attackfrog");
          break;
        }
			case CreatureFrogAnimations.Hit:{
					animationt.CrossFade("hit");
          break;
        }
			case CreatureFrogAnimations.HitFrog:{
					animationt.CrossFade("hitfrog");
          break;
        }
			case CreatureFrogAnimations.HitShort:{
					// Fades in over 0.09 s instead of the default length.
					animationt.CrossFade("hitshort", 0.09f);
          break;
        }
			case CreatureFrogAnimations.HitShortFrog:{
					animationt.CrossFade("hitshortfrog", 0.09f);
          break;
        }
			case CreatureFrogAnimations.DeathFrog:{
					animationt.CrossFade("deathfrog");
          break;
        }
			case CreatureFrogAnimations.Death:{
					animationt.CrossFade("death");
          break;
        }
    }
    #endregion CreatureFrogAnimations switch
  }
}
