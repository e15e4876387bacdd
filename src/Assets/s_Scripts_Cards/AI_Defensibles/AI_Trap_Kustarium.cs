/*
 * Runs a trap card that eats enemies in its own row: once automatic mode is on, Update
 * re-evaluates targets at a random interval, re-arms the attack after speedAttack seconds, checks
 * for death every 0.1 s and plays an idle sound every 10 s. A target found in Global._mobs starts
 * the attack coroutine, which asks the game controller to eat it, plays attack, digest, down and
 * idle clips and spends one of chargesFear. The trap dies when health reaches zero or charges run
 * out, sinking, being destroyed and leaving Global._traps.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class s_AI_tower_Kustarium : MonoBehaviour
{
	public bool creatureCanAttack;
	
	private float creatureCanAttackTime;
	
	public float automaticMashineIntervalMin;
	
	public float automaticMashineIntervalMax;
	
	private bool isAutomaticMode;
	
	private float lastAutomaticMashineTime;
	
	private float automaticMashineIntervalReal;
	
	private GameObject _aiCurrentTarget;
	
	private float deathCheckTime;
	
	private float lastIdleMusikTime;
	
	/// <summary>
	/// False while an attack coroutine runs; Update re-arms creatureCanAttack only when this is
	/// true, so the speedAttack cooldown counts from the end of the attack, not its start.
	/// </summary>
	private bool _isCurrentAttackForTargetFinal;
	
	/// <summary>
	/// Attacks left; with the default of 5, the trap dies at the first death check after its fifth
	/// attack finishes.
	/// </summary>
	public int chargesFear;
	
	public s_AI_tower_Kustarium()
	{
		// Equal min and max make the decision interval a fixed 0.5 s unless these public fields
		// are changed.
		automaticMashineIntervalMin = 0.5f;
		automaticMashineIntervalMax = 0.5f;
		_isCurrentAttackForTargetFinal = true;
		chargesFear = 5;
	}
	
	public virtual void Start()
	{
		creatureCanAttackTime = Time.time;
		deathCheckTime = Time.time;
	}
	
	public virtual void s_AI_tower_Kustarium_command_BeginBeAutomaticBoy()
	{
		automaticMashineIntervalReal = UnityEngine.Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);
		isAutomaticMode = true;
		lastAutomaticMashineTime = Time.time;
	}
	
	public virtual void s_AI_tower_Kustarium_command_StopBeAutomaticBoy()
	{
		isAutomaticMode = false;
		lastAutomaticMashineTime = Time.time;
	}
	
	private void aiStateMashine()
	{
		_aiCurrentTarget = getOnDistanceEnemyForDamaging();
		// The madness test is made here rather than in the search, so a maddened enemy returned by
		// the search makes the trap skip this round even if another valid enemy stands in the
		// cell.
		if (_aiCurrentTarget != null && !((s_NpcParams) _aiCurrentTarget.GetComponent(typeof(s_NpcParams))).isDead && !((s_NpcParams) _aiCurrentTarget.GetComponent(typeof(s_NpcParams))).isMadness && creatureCanAttack && chargesFear > 0)
		{
			creatureCanAttack = false;
			_isCurrentAttackForTargetFinal = false;
			StartCoroutine_Auto(s_AI_tower_Kustarium_command_makeDamageForCurrentTarget());
		}
		automaticMashineIntervalReal = UnityEngine.Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);
		lastAutomaticMashineTime = Time.time;
	}
	
	public virtual void Update()
	{
		// The trap stays inert until the BeginBeAutomaticBoy command sets isAutomaticMode;
		// StopBeAutomaticBoy pauses it, including the death and idle-sound checks.
		if (!isAutomaticMode || ((s_CardParams) GetComponent(typeof(s_CardParams))).isDead)
		{
			return;
		}
		if (!(Time.time - lastAutomaticMashineTime <= automaticMashineIntervalReal))
		{
			this.aiStateMashine();
			lastAutomaticMashineTime = Time.time;
		}
		if (_isCurrentAttackForTargetFinal && !(Time.time - creatureCanAttackTime <= ((s_CardParams) GetComponent(typeof(s_CardParams))).speedAttack))
		{
			creatureCanAttack = true;
			creatureCanAttackTime = Time.time;
		}
		if (!(Time.time - deathCheckTime <= 0.1f))
		{
			if (((s_CardParams) GetComponent(typeof(s_CardParams))).life_CUR <= 0 || chargesFear <= 0)
			{
				StartCoroutine_Auto(this.getToDeath());
			}
			deathCheckTime = Time.time;
		}
		// lastIdleMusikTime starts at 0, so the first idle sound plays once game time passes 10 s.
		if (!(Time.time - lastIdleMusikTime <= 10))
		{
			lastIdleMusikTime = Time.time;
			Global._playSound(gameObject, "sound_obj_traps_kustarium_idle");
		}
	}
	
	private IEnumerator getToDeath()
	{
		((s_CardParams) GetComponent(typeof(s_CardParams))).isDead = true;
		iTween.MoveTo(gameObject, new Hashtable {
				{
					"x",
					gameObject.transform.position.x
				},
				{
					"y",
					gameObject.transform.position.y - 10f
				},
				{
					"z",
					gameObject.transform.position.z
				},
				{
					"time",
					3
				},
				{
					"delay",
					0
				},
				{
					"easetype",
					"linear"
				}
			});
		// Destroyed 0.8 s into the 3-second sink; Destroy is deferred to frame end, so the key
		// below can still be built.
		yield return new WaitForSeconds(0.8f);
		Destroy(gameObject);
		Global._traps.Remove("" + ((s_CardParams) GetComponent(typeof(s_CardParams))).row + "_" + ((s_CardParams) GetComponent(typeof(s_CardParams))).cell);
	}
	
	public virtual GameObject getOnDistanceEnemyForDamaging()
	{
		if (Global._mobs.ContainsKey("" + ((s_CardParams) GetComponent(typeof(s_CardParams))).row))
		{
			Hashtable mobsOnRow = (Hashtable) Global._mobs[(object) ("" + ((s_CardParams) GetComponent(typeof(s_CardParams))).row)];
			// Each row entry's value is a Hashtable whose "go" holds the enemy. The first enemy in
			// enumeration order that is alive, not labelled ozmonkey, not a dwarf off the ground,
			// and whose cellForward equals this trap's cell is returned, so with several in the
			// cell the choice follows Hashtable order, not distance.
			IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(mobsOnRow);
			while (enumerator.MoveNext())
			{
				DictionaryEntry mobCell = (DictionaryEntry) enumerator.Current;
				GameObject enemy = (GameObject) ((Hashtable) mobCell.Value)["go"];
				UnityRuntimeServices.Update(enumerator, mobCell);
				if (enemy != null)
				{
					int cellForward = ((s_NpcParams) enemy.GetComponent(typeof(s_NpcParams))).cellForward;
					int cellBackward = ((s_NpcParams) enemy.GetComponent(typeof(s_NpcParams))).cellBackward;
					bool isDead = ((s_NpcParams) enemy.GetComponent(typeof(s_NpcParams))).isDead;
					bool isOZMonkey = ((s_NpcParams) enemy.GetComponent(typeof(s_NpcParams))).label == "ozmonkey";
					bool isDwarf = ((s_NpcParams) enemy.GetComponent(typeof(s_NpcParams))).label == "dwarf";
					bool isDwarfOnTheGround = false;
					if (isDwarf && ((s_AI_npc_Dwarf) enemy.GetComponent(typeof(s_AI_npc_Dwarf)))._isDwarfOnTheGround)
					{
						isDwarfOnTheGround = true;
					}
					if ((!isDwarf || (isDwarf && isDwarfOnTheGround)) && !isDead && !isOZMonkey && cellForward == ((s_CardParams) GetComponent(typeof(s_CardParams))).cell)
					{
						return enemy;
					}
				}
			}
		}
		return null;
	}
	
	public virtual IEnumerator s_AI_tower_Kustarium_command_makeDamageForCurrentTarget()
	{
		Global._playSound(gameObject, "sound_obj_traps_kustarium_attack");
		float atime = ((s_CardAnimationDistribution) GetComponent(typeof(s_CardAnimationDistribution))).setAnimation("attack");
		if (_aiCurrentTarget != null)
		{
			Global.globalBus.SendMessage("c_GameController_NpcClassDistribution_command_TOWER_beeaten", _aiCurrentTarget);
			// Mathf.Abs keeps the wait non-negative: a 1.0 s attack clip waits 0.8 s before the
			// eat sound, while a 0.1 s clip waits 0.1 s.
			yield return new WaitForSeconds(Mathf.Abs(atime - 0.2f));
			Global._playSound(gameObject, "sound_obj_traps_kustarium_eat");
			((s_CardAnimationDistribution) GetComponent(typeof(s_CardAnimationDistribution))).setAnimation("digest");
			// damage_MIN and damage_MAX serve here as the range of the digest time in seconds, not
			// as damage dealt.
			yield return new WaitForSeconds(UnityEngine.Random.Range(((s_CardParams) GetComponent(typeof(s_CardParams))).damage_MIN, ((s_CardParams) GetComponent(typeof(s_CardParams))).damage_MAX));
			((s_CardAnimationDistribution) GetComponent(typeof(s_CardAnimationDistribution))).setAnimation("down");
			yield return new WaitForSeconds(0.1f);
			((s_CardAnimationDistribution) GetComponent(typeof(s_CardAnimationDistribution))).setAnimation("idle");
		}
		// A charge is spent and the cooldown restarted even when the target was null and nothing
		// was eaten.
		chargesFear--;
		creatureCanAttackTime = Time.time;
		_isCurrentAttackForTargetFinal = true;
	}
	
	public virtual void s_AI_tower_Kustarium_command_BrakeBuilding()
	{
		// Forced breaking goes through life_CUR, so the trap dies at the next 0.1 s check in
		// Update.
		if (!((s_CardParams) GetComponent(typeof(s_CardParams))).isDead)
		{
			if (((s_CardParams) GetComponent(typeof(s_CardParams))).isPaling)
			{
				((s_CardParams) ((s_CardParams) GetComponent(typeof(s_CardParams))).palingGO.GetComponent(typeof(s_CardParams))).life_CUR = -10;
				((s_CardParams) GetComponent(typeof(s_CardParams))).life_CUR = -10;
			}
			else
			{
				((s_CardParams) GetComponent(typeof(s_CardParams))).life_CUR = -10;
			}
		}
	}
	
	public virtual void Main()
	{
	}
}
