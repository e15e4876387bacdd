/*
 * Drives a creature's legacy Animation component through two state fields: a looping base clip
 * (idle, idle attack, walk, run) and a one-shot overlay (jump, attack, hit, short hit, destroy,
 * death). Other scripts call the set methods. The IEnumerator ones must be started as coroutines;
 * they only change state and wait. Update crossfades or plays the matching clips every frame.
 * setStart must run first, because it fetches the Animation on the "mesh" child, sets wrap modes,
 * speeds and layers, and enables Update. Each one-shot coroutine clears its own state after the
 * clip, unless a higher-priority state replaced it meanwhile.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class s_CreaturePumpkinAnimationController : MonoBehaviour {
	public Animation animationt;
	/// <summary>
	/// Gate for Update: it stays false until setStart has fetched animationt, so Update does
	/// nothing before that.
	/// </summary>
	private bool isAnimationScriptStarted = false;
	/// <summary>
	/// Clip used for the Walk loop state. setDestroyAnimation switches it to "walkafterdestroy",
	/// and nothing here switches it back.
	/// </summary>
	private string walkanimname = "walk";
	private string runanimname = "run";
	/// <summary>
	/// Base looping state read by Update. A set method whose clip is missing leaves this unchanged,
	/// so the previous loop keeps playing.
	/// </summary>
	private CreaturePumpkinLoopAnimations _currentLoopAnimation = CreaturePumpkinLoopAnimations.None;
	/// <summary>
	/// One-shot overlay state read by Update; None means no overlay is requested.
	/// </summary>
	private CreaturePumpkinAnimations _currentAnimation = CreaturePumpkinAnimations.None;
	
	public virtual void setIdleAnimation()
	{
		// An absent clip name returns null here, so the state is changed only for clips the model
		// has.
		if (animationt["idle"] != null)
			_currentLoopAnimation = CreaturePumpkinLoopAnimations.Idle;
	}
	
	public virtual void setIdleAttackAnimation()
	{
		if (animationt["idleattack"] != null)
			_currentLoopAnimation = CreaturePumpkinLoopAnimations.IdleAttack;
	}	
	
	public virtual void setWalkAnimation()
	{
		if (animationt[walkanimname] != null)
			_currentLoopAnimation = CreaturePumpkinLoopAnimations.Walk;
	}
	
	public virtual void setRunAnimation()
	{
		if (animationt[runanimname] != null)
			_currentLoopAnimation = CreaturePumpkinLoopAnimations.Run;
	}
	
	public virtual IEnumerator setJumpAnimation()
	{
		if (animationt["jump"] != null) {
			// Rewind restarts the clip from its first frame, because Update only keeps requesting
			// it each frame while the state is Jump.
			animationt.Rewind("jump");
			_currentAnimation = CreaturePumpkinAnimations.Jump;
			// Waits slightly less than the clip length, so the state clears just before the
			// clamped last frame; e.g. a 0.8 s clip clears after 0.7 s.
			yield return new WaitForSeconds(animationt["jump"].length - 0.1f);
			// Death set during the wait must survive, so only a state other than Death is reset to
			// None.
			if (_currentAnimation != CreaturePumpkinAnimations.Death)
				_currentAnimation = CreaturePumpkinAnimations.None;
		}
	}


	public virtual IEnumerator setAttackAnimation()
	{
			if (animationt["attack"] != null) {

				// A creature labelled "ozmonkey" restarts its attack even while another overlay is
				// active; every other creature attacks only when no overlay is running.
				if (((s_NpcParams)GetComponent(typeof(s_NpcParams))).label == "ozmonkey" || ((s_NpcParams)GetComponent(typeof(s_NpcParams))).label != "ozmonkey" && _currentAnimation == CreaturePumpkinAnimations.None) {
					animationt.Rewind("attack");
					_currentAnimation = CreaturePumpkinAnimations.Attack;
					yield return new WaitForSeconds(animationt["attack"].length - 0.1f);
					// Keeps any overlay that started during the wait, so a finishing attack cannot
					// cancel a later hit, jump, destroy or death.
					if (_currentAnimation != CreaturePumpkinAnimations.Death && 
						_currentAnimation != CreaturePumpkinAnimations.Destroy && 
						_currentAnimation != CreaturePumpkinAnimations.Hit && 
						_currentAnimation != CreaturePumpkinAnimations.Jump)
						_currentAnimation = CreaturePumpkinAnimations.None;					
				}
			}
	}
	
	public virtual IEnumerator setHitAnimation()
	{
			// A hit only begins when no overlay is active, so it never interrupts an attack, jump,
			// destroy or death already running.
			if (animationt["hit"] != null && _currentAnimation == CreaturePumpkinAnimations.None) {
				animationt.Rewind("hit");
				_currentAnimation = CreaturePumpkinAnimations.Hit;
				yield return new WaitForSeconds(animationt["hit"].length - 0.1f);
				if (_currentAnimation != CreaturePumpkinAnimations.Death && 
					_currentAnimation != CreaturePumpkinAnimations.Destroy && 
					_currentAnimation != CreaturePumpkinAnimations.Attack && 
					_currentAnimation != CreaturePumpkinAnimations.Jump)
				_currentAnimation = CreaturePumpkinAnimations.None;
			}
	}

	public virtual IEnumerator setHitShortAnimation()
	{
			if (animationt["hitshort"] != null && _currentAnimation == CreaturePumpkinAnimations.None) {
				animationt.Rewind("hitshort");
				_currentAnimation = CreaturePumpkinAnimations.HitShort;
				// Uses a 0.07 s margin instead of 0.1 s; Update also blends this clip in over a
				// shorter 0.09 s.
				yield return new WaitForSeconds(animationt["hitshort"].length - 0.07f);
				if (_currentAnimation != CreaturePumpkinAnimations.Death && 
					_currentAnimation != CreaturePumpkinAnimations.Destroy && 
					_currentAnimation != CreaturePumpkinAnimations.Attack && 
					_currentAnimation != CreaturePumpkinAnimations.Jump)
				_currentAnimation = CreaturePumpkinAnimations.None;
			}
	}
	
	/// <summary>
	/// Clears the overlay unconditionally, Death included, so Update falls back to the loop clip
	/// alone.
	/// </summary>
	public virtual void setNoneAnimation()
	{
			_currentAnimation = CreaturePumpkinAnimations.None;
	}	
		
	/// <summary>
	/// isSomeFrezzy above zero means the creature is slowed; every wait is then stretched with
	/// Global.addPercentOfNumber by the ice tower slow percentage.
	/// </summary>
	public virtual IEnumerator setDestroyAnimation(int isSomeFrezzy)
	{
		if (animationt["destroy"] != null) {
			animationt.Rewind("destroy");
			_currentAnimation = CreaturePumpkinAnimations.Destroy;
			// The total wait is this value, split into a first wait that ends 0.3 s early, the
			// hand removal, and the last 0.3 s (both scaled when slowed); e.g. an unslowed 1.1 s
			// clip gives 0.7 s, then the removal, then 0.3 s.
			float realanimlength = animationt["destroy"].length - 0.1f;
			if (isSomeFrezzy > 0)
				realanimlength = Global.addPercentOfNumber(realanimlength, Global._icetower_percentslowage);
			yield return new WaitForSeconds(realanimlength - (isSomeFrezzy <= 0 ? 0.3f : Global.addPercentOfNumber(0.3f, Global._icetower_percentslowage))); // Время когда трещит он и заметно что уже будет отрыв
			// The hand child may already be gone, so it is looked up before it is destroyed.
			if(gameObject.transform.Find("mesh/lefthand") != null)
				Destroy(gameObject.transform.Find("mesh/lefthand").gameObject);

			walkanimname = "walkafterdestroy";
			if (isSomeFrezzy > 0)
				yield return new WaitForSeconds(Global.addPercentOfNumber(0.3f, Global._icetower_percentslowage));
			else {
				yield return new WaitForSeconds(0.3f);
			}
			if (_currentAnimation != CreaturePumpkinAnimations.Death)
				_currentAnimation = CreaturePumpkinAnimations.None;
		}
	}
	
	/// <summary>
	/// None of the one-shot coroutines clears Death; only setNoneAnimation removes it.
	/// </summary>
	public virtual void setDeathAnimation()
	{
		_currentAnimation = CreaturePumpkinAnimations.Death;
	}
	
	public virtual void setStart()
	{
		// Requires a child named "mesh" that carries the Animation component.
		animationt = (Animation)gameObject.transform.Find("mesh").GetComponent(typeof(Animation));
		animationt.Stop();
		
		// ClampForever holds each one-shot on its last frame instead of snapping back, until
		// Update requests another clip.
		if (animationt["attack"] != null)
			animationt["attack"].wrapMode = WrapMode.ClampForever;
		if (animationt["destroy"] != null)
			animationt["destroy"].wrapMode = WrapMode.ClampForever;		
		if (animationt["hit"] != null)
			animationt["hit"].wrapMode = WrapMode.ClampForever;		
		if (animationt["hitshort"] != null)
			animationt["hitshort"].wrapMode = WrapMode.ClampForever;		
		if (animationt["jump"] != null)
			animationt["jump"].wrapMode = WrapMode.ClampForever;		
		
		// Death loops so its clip keeps playing for as long as the state stays Death.
		if (animationt["death"] != null)
			animationt["death"].wrapMode = WrapMode.Loop;		
		if (animationt["run"] != null) animationt["run"].wrapMode = WrapMode.PingPong;
		// Run, walk and walk-after-destroy speeds all come from s_NpcParams.walkAnimationSpeed,
		// which must be on this GameObject.
		if (animationt["run"] != null)
			animationt["run"].speed = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkAnimationSpeed;
		if (animationt["walk"] != null) animationt["walk"].wrapMode = WrapMode.PingPong;
		if (animationt["walk"] != null)
			animationt["walk"].speed = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkAnimationSpeed;
		if (animationt["walkafterdestroy"] != null) animationt["walkafterdestroy"].wrapMode = WrapMode.PingPong;
		if (animationt["walkafterdestroy"] != null)
			animationt["walkafterdestroy"].speed = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkAnimationSpeed;

		if (animationt["idle"] != null) animationt["idle"].wrapMode = WrapMode.PingPong;
		if (animationt["idleattack"] != null) animationt["idleattack"].wrapMode = WrapMode.PingPong;
		
		// The overlays on layer 1 outrank the layer-0 loop clips and show over the base pose; jump
		// stays on layer 0 with the loops.
		if (animationt["attack"] != null)
            animationt["attack"].layer = 1;
		if (animationt["death"] != null)
            animationt["death"].layer = 1;
		if (animationt["hit"] != null)
            animationt["hit"].layer = 1;
		if (animationt["hitshort"] != null)
            animationt["hitshort"].layer = 1;
		if (animationt["destroy"] != null)
            animationt["destroy"].layer = 1;
		
		animationt.Stop();
		
		if (animationt["idle"] != null) {
			// A random start time keeps several creatures from idling in step.
			animationt["idle"].time = Random.Range(0f, animationt["idle"].length);
			animationt.Play("idle");
		}
		setIdleAnimation();
		
		isAnimationScriptStarted = true;
	}
	
	/// <summary>
	/// Overwrites every clip's speed, including the walk speeds from setStart. 1/timeScale cancels
	/// global time scaling: at timeScale 2 the speed becomes 0.5, which keeps the real-time pace
	/// normal.
	/// </summary>
	public virtual void setActualSpeedForAnimations()
	{
		foreach (AnimationState anim in animationt) {
			anim.speed = 1f/Time.timeScale;
		}
	}
	
	public virtual void setSpeedForAnimations(float animspeed)
	{
		foreach (AnimationState anim in animationt) {
			anim.speed = animspeed;
		}
	}
	
	/// <summary>
	/// Requests the loop clip first and then any overlay clip, every frame once setStart has run.
	/// </summary>
	void Update()
	{
		if (isAnimationScriptStarted == false)
			return;
		switch (_currentLoopAnimation) {
		case CreaturePumpkinLoopAnimations.Walk:
			animationt.CrossFade(walkanimname);
			break;
		case CreaturePumpkinLoopAnimations.Run:
			animationt.CrossFade(runanimname);
			break;
		case CreaturePumpkinLoopAnimations.Idle:
			animationt.CrossFade("idle");
			break;
		case CreaturePumpkinLoopAnimations.IdleAttack:
			animationt.CrossFade("idleattack");
			break;
		default:
			break;
		}
		switch (_currentAnimation) {
		case CreaturePumpkinAnimations.Jump:
			animationt.Play("jump");
			break;
		case CreaturePumpkinAnimations.Attack:
			animationt.Play("attack");
			break;
		case CreaturePumpkinAnimations.Destroy:
			animationt.CrossFade("destroy");
			break;
		case CreaturePumpkinAnimations.Hit:
			animationt.CrossFade("hit");
			break;
		case CreaturePumpkinAnimations.HitShort:
			// Short hit blends in over 0.09 s instead of CrossFade's default fade length.
			animationt.CrossFade("hitshort", 0.09f);
			break;
		case CreaturePumpkinAnimations.Death:
			animationt.CrossFade("death");
			break;
		default:
			break;
		}
	}
	
}
