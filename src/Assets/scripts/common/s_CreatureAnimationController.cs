/*
 * Drives a creature's legacy Animation component from two state fields: a looping base state and a
 * one-shot state that can overlay it. The setter methods only record a state. The one-shot setters
 * are coroutines that wait out the clip's length and then clear the state, unless a state they
 * protect took over in the meantime. Update turns both states into clip cross-fades every frame.
 * setStart must run first: it finds the Animation on the "mesh" child, sets wrap modes, speeds and
 * layers, starts idle, and only then lets Update act.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class s_CreatureAnimationController : MonoBehaviour
{
    /// <summary>
    /// Reassigned by setStart from the "mesh" child, replacing any inspector value; every other
    /// method indexes it by clip name and assumes it is set.
    /// </summary>
    public Animation animationt;

    /// <summary>
    /// Stays false until setStart has configured animationt, so Update does nothing before that.
    /// </summary>
    private bool isAnimationScriptStarted = false;

    /// <summary>
    /// setDestroyAnimation changes this to "walkafterdestroy", after which the Walk loop state
    /// plays that clip instead.
    /// </summary>
    private string walkanimname = "walk";
    private string runanimname = "run";

    /// <summary>
    /// Each setter changes this only when its clip exists, so a creature lacking, for example,
    /// "run" keeps its previous loop.
    /// </summary>
    private CreatureLoopAnimations _currentLoopAnimation = CreatureLoopAnimations.None;
    /// <summary>
    /// None means no one-shot is active; none of the coroutines here clear Death once it is set.
    /// </summary>
    private CreatureAnimations _currentAnimation = CreatureAnimations.None;

    public virtual void setIdleAnimation()
    {
        if (animationt["idle"] != null)
        {
            _currentLoopAnimation = CreatureLoopAnimations.Idle;
        }
    }

    public virtual void setIdleAttackAnimation()
    {
        if (animationt["idleattack"] != null)
        {
            _currentLoopAnimation = CreatureLoopAnimations.IdleAttack;
        }
    }

    public virtual void setWalkAnimation()
    {
        if (animationt[walkanimname] != null)
        {
            _currentLoopAnimation = CreatureLoopAnimations.Walk;
        }
    }

    public virtual void setRunAnimation()
    {
        if (animationt[runanimname] != null)
        {
            _currentLoopAnimation = CreatureLoopAnimations.Run;
        }
    }

    /// <summary>
    /// Must be started with StartCoroutine to have any effect. It sets Jump without checking the
    /// current one-shot state. Rewind makes a repeated jump replay from frame zero, and the wait
    /// ends 0.1 s before the clip does, so a 1.0 s clip clears after 0.9 s.
    /// </summary>
    public virtual IEnumerator setJumpAnimation()
    {
        if (animationt["jump"] != null)
        {
            animationt.Rewind("jump");
            _currentAnimation = CreatureAnimations.Jump;
            yield return new WaitForSeconds(animationt["jump"].length - 0.1f);

            // Only Death survives the reset; any other state set during the wait is overwritten
            // with None.
            if (_currentAnimation != CreatureAnimations.Death)
            {
                _currentAnimation = CreatureAnimations.None;
            }
        }
    }

    public virtual IEnumerator setAttackAnimation()
    {
        if (animationt["attack"] != null)
        {
            // For the "ozmonkey" label an attack starts whatever the current one-shot state is,
            // restarting one already in progress; other labels attack only when no one-shot is
            // active. Each lookup assumes an s_NpcParams component is present.
            if (((s_NpcParams)GetComponent(typeof(s_NpcParams))).label == "ozmonkey" || (((s_NpcParams)GetComponent(typeof(s_NpcParams))).label != "ozmonkey" && _currentAnimation == CreatureAnimations.None))
            {
                animationt.Rewind("attack");
                _currentAnimation = CreatureAnimations.Attack;
                yield return new WaitForSeconds(animationt["attack"].length - 0.1f);

                // HitShort is not in this list, so an attack that ends during a HitShort clears
                // it.
                if (_currentAnimation != CreatureAnimations.Death && _currentAnimation != CreatureAnimations.Destroy && _currentAnimation != CreatureAnimations.Hit && _currentAnimation != CreatureAnimations.Jump)
                {
                    _currentAnimation = CreatureAnimations.None;
                }
            }
        }
    }

    public virtual IEnumerator setHitAnimation()
    {
        // Starts only when no one-shot is active, so a hit never interrupts an attack, jump,
        // destroy or death.
        if (animationt["hit"] != null && _currentAnimation == CreatureAnimations.None)
        {
            animationt.Rewind("hit");
            _currentAnimation = CreatureAnimations.Hit;
            yield return new WaitForSeconds(animationt["hit"].length - 0.1f);
            if (_currentAnimation != CreatureAnimations.Death && _currentAnimation != CreatureAnimations.Destroy && _currentAnimation != CreatureAnimations.Attack && _currentAnimation != CreatureAnimations.Jump)
            {
                _currentAnimation = CreatureAnimations.None;
            }
        }
    }

    public virtual IEnumerator setHitShortAnimation()
    {
        if (animationt["hitshort"] != null && _currentAnimation == CreatureAnimations.None)
        {
            animationt.Rewind("hitshort");
            _currentAnimation = CreatureAnimations.HitShort;
            // Ends 0.07 s before the clip instead of 0.1 s, to fit this shorter clip.
            yield return new WaitForSeconds(animationt["hitshort"].length - 0.07f);
            if (_currentAnimation != CreatureAnimations.Death && _currentAnimation != CreatureAnimations.Destroy && _currentAnimation != CreatureAnimations.Attack && _currentAnimation != CreatureAnimations.Jump)
            {
                _currentAnimation = CreatureAnimations.None;
            }
        }
    }

    /// <summary>
    /// Clears whatever one-shot state is set, Death included.
    /// </summary>
    public virtual void setNoneAnimation()
    {
        _currentAnimation = CreatureAnimations.None;
    }

    /// <summary>
    /// A positive isSomeFrezzy marks the creature as slowed, and both waits are then adjusted
    /// through Global.addPercentOfNumber with the ice tower slow percentage.
    /// </summary>
    public virtual IEnumerator setDestroyAnimation(int isSomeFrezzy)
    {
        if (animationt["destroy"] != null)
        {
            animationt.Rewind("destroy");
            _currentAnimation = CreatureAnimations.Destroy;

            var realanimlength = animationt["destroy"].length - 0.1f;
            if (isSomeFrezzy > 0)
            {
                realanimlength = Global.addPercentOfNumber(realanimlength, Global._icetower_percentslowage);
            }

            // The wait is split so the hand removal and walk-clip swap happen near the end of the
            // clip. For an unslowed 1.5 s clip: wait 1.4 - 0.3 = 1.1 s, swap, then wait 0.3 s, for
            // 1.4 s in total.
            yield return new WaitForSeconds(realanimlength - (isSomeFrezzy <= 0 ? 0.3f : Global.addPercentOfNumber(0.3f, Global._icetower_percentslowage)));

            // Find is called twice with the same path; after the first destroy the child is gone,
            // so later destroys skip this.
            if (gameObject.transform.Find("mesh/lefthand") != null)
            {
                Destroy(gameObject.transform.Find("mesh/lefthand").gameObject);
            }

            // From here on the Walk loop state plays the post-destroy walk clip, and
            // setWalkAnimation checks that clip's existence instead of "walk".
            walkanimname = "walkafterdestroy";

            if (isSomeFrezzy > 0)
            {
                yield return new WaitForSeconds(Global.addPercentOfNumber(0.3f, Global._icetower_percentslowage));
            }
            else
            {
                yield return new WaitForSeconds(0.3f);
                
                if (isSomeFrezzy > 0)
                {
                    yield return new WaitForSeconds(0.3f * Global._icetower_percentslowage * 1f / 100f);
                }
            }
            
            // A Death set during the waits is kept.
            if (_currentAnimation != CreatureAnimations.Death)
            {
                _currentAnimation = CreatureAnimations.None;
            }
        }
    }

    /// <summary>
    /// Nothing here clears Death except setNoneAnimation, and its clip's ClampForever wrap mode
    /// holds the final pose.
    /// </summary>
    public virtual void setDeathAnimation()
    {
        _currentAnimation = CreatureAnimations.Death;
    }

    public virtual void setStart()
    {
        // Throws if there is no "mesh" child or it has no Animation component.
        animationt = (Animation)gameObject.transform.Find("mesh").GetComponent(typeof(Animation));
        animationt.Stop();

        // Set the wrap mode of the animations.
        if (animationt["attack"] != null)
        {
            animationt["attack"].wrapMode = WrapMode.Once;
        }

        if (animationt["destroy"] != null)
        {
            animationt["destroy"].wrapMode = WrapMode.Once;
        }

        if (animationt["hit"] != null)
        {
            animationt["hit"].wrapMode = WrapMode.Once;
        }

        if (animationt["hitshort"] != null)
        {
            animationt["hitshort"].wrapMode = WrapMode.Once;
        }

        if (animationt["jump"] != null)
        {
            animationt["jump"].wrapMode = WrapMode.Once;
        }

        if (animationt["death"] != null)
        {
            animationt["death"].wrapMode = WrapMode.ClampForever;
        }

        if (animationt["run"] != null)
        {
            animationt["run"].wrapMode = WrapMode.Loop;
        }

        if (animationt["run"] != null)
        {
            // Run, walk and walkafterdestroy all take the same walkAnimationSpeed from
            // s_NpcParams.
            animationt["run"].speed = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkAnimationSpeed;
        }

        if (animationt["walk"] != null)
        {
            animationt["walk"].wrapMode = WrapMode.Loop;
        }

        if (animationt["walk"] != null)
        {
            animationt["walk"].speed = ((s_NpcParams) GetComponent(typeof(s_NpcParams))).walkAnimationSpeed;
        }

        if (animationt["walkafterdestroy"] != null)
        {
            animationt["walkafterdestroy"].wrapMode = WrapMode.Loop;
        }

        if (animationt["walkafterdestroy"] != null)
        {
            animationt["walkafterdestroy"].speed = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkAnimationSpeed;
        }


        if (animationt["idle"] != null)
        {
            animationt["idle"].wrapMode = WrapMode.Loop;
        }

        if (animationt["idleattack"] != null)
        {
            animationt["idleattack"].wrapMode = WrapMode.Loop;
        }


        // One-shot clips go on layer 1 so they play over the looping clips on the default layer 0
        // without stopping them. Jump is not moved, so it shares layer 0 with the loops.
        if (animationt["attack"] != null)
        {
            animationt["attack"].layer = 1;
        }

        if (animationt["death"] != null)
        {
            animationt["death"].layer = 1;
        }

        if (animationt["hit"] != null)
        {
            animationt["hit"].layer = 1;
        }

        if (animationt["hitshort"] != null)
        {
            animationt["hitshort"].layer = 1;
        }

        if (animationt["destroy"] != null)
        {
            animationt["destroy"].layer = 1;
        }

        animationt.Stop();

        if (animationt["idle"] != null)
        {
            // A random start time keeps several creatures from idling in step.
            animationt["idle"].time = UnityEngine.Random.Range(0, animationt["idle"].length);
        }

        if (animationt["idle"] != null)
        {
            animationt.Play("idle");
        }

        // Sets the Idle loop state so Update keeps fading to idle. The flag is set last, so Update
        // never runs on a half-configured component.
        setIdleAnimation();
        isAnimationScriptStarted = true;
    }

    /// <summary>
    /// Setting speed to 1 / timeScale cancels the global time scale; for example, timeScale 0.5
    /// gives speed 2, so clips play at their real-time rate. It applies to every clip and replaces
    /// the walk speeds set in setStart.
    /// </summary>
    public virtual void setActualSpeedForAnimations()
    {
        {
            // Uses the UnityScript runtime enumerator over all AnimationStates: each item is
            // coerced if it is not already typed, and Update writes the changed state back.
            var annString = UnityRuntimeServices.GetEnumerator(animationt);
            while (annString.MoveNext())
            {
                object currentItem = annString.Current;
                AnimationState animationString;
                if (!(currentItem is AnimationState))
                {
                    currentItem = RuntimeServices.Coerce(currentItem, typeof(AnimationState));
                }
                animationString = (AnimationState) currentItem;
                animationString.speed = 1 / Time.timeScale;
                UnityRuntimeServices.Update(annString, animationString);
            }
        }
    }

    /// <summary>
    /// Sets one fixed speed on every clip, also replacing the per-creature walk speed.
    /// </summary>
    public virtual void setSpeedForAnimations(float animspeed)
    {
        {
            var annString = UnityRuntimeServices.GetEnumerator(animationt);
            while (annString.MoveNext())
            {
                object currentItem = annString.Current;
                AnimationState animationString;
                if (!(currentItem is AnimationState))
                {
                    currentItem = RuntimeServices.Coerce(currentItem, typeof(AnimationState));
                }
                animationString = (AnimationState) currentItem;
                animationString.speed = animspeed;
                UnityRuntimeServices.Update(annString, animationString);
            }
        }
    }

    /// <summary>
    /// Runs each frame. The loop clip is cross-faded first and the one-shot clip second, and
    /// because most one-shots use layer 1 both keep playing. Repeating CrossFade on the same target
    /// each frame only continues the fade already running.
    /// </summary>
    public virtual void Update()
    {
        if (!isAnimationScriptStarted)
        {
            return;
        }

        CreatureLoopAnimations creaturedrivedloopanim = _currentLoopAnimation;
        if (creaturedrivedloopanim == CreatureLoopAnimations.Walk)
        {
            animationt.CrossFade(walkanimname);
        }
        else if (creaturedrivedloopanim == CreatureLoopAnimations.Run)
        {
            animationt.CrossFade(runanimname);
        }
        else if (creaturedrivedloopanim == CreatureLoopAnimations.Idle)
        {
            animationt.CrossFade("idle");
        }
        else if (creaturedrivedloopanim == CreatureLoopAnimations.IdleAttack)
        {
            animationt.CrossFade("idleattack");
        }

        CreatureAnimations creaturedrivedanim = _currentAnimation;
        if (creaturedrivedanim == CreatureAnimations.Jump)
        {
            // Jump is on layer 0, so Play stops the looping clip there for as long as the Jump
            // state lasts, and does not rewind jump while it is already playing.
            animationt.Play("jump");
        }
        else if (creaturedrivedanim == CreatureAnimations.Attack)
        {
            animationt.CrossFade("attack");
        }
        else if (creaturedrivedanim == CreatureAnimations.Destroy)
        {
            animationt.CrossFade("destroy");
        }
        else if (creaturedrivedanim == CreatureAnimations.Hit)
        {
            animationt.CrossFade("hit");
        }
        else if (creaturedrivedanim == CreatureAnimations.HitShort)
        {
            // Uses a 0.09 s fade instead of CrossFade's default length, so the short hit shows up
            // almost at once.
            animationt.CrossFade("hitshort", 0.09f);
        }
        else if (creaturedrivedanim == CreatureAnimations.Death)
        {
            animationt.CrossFade("death");
        }
    }

    public virtual void Main()
    {
    }
}
