/*
 * Runs a spike trap that, in automatic mode, scans its own row's mob table on a randomised
 * interval and strikes a mob standing on its cell in a coroutine timed to the attack animation.
 * Damage is rolled between the card's bounds, adjusted by Global.increaseDamageForSpellCallToArms
 * and subtracted straight from the mob's life. A crit flag goes with the strike visual over the
 * global bus. A cooldown counted from the end of each strike gates the next one. A 0.1-second
 * check sinks and destroys the trap once its life is zero or below. The call-to-arms spell method
 * only spawns an effect above the trap.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class s_AI_tower_Spike : MonoBehaviour
{
	public bool creatureCanAttack = true;
	private float creatureCanAttackTime;
	public float automaticMashineIntervalMin = 0.5F;
	public float automaticMashineIntervalMax = 0.5F;
	private bool isAutomaticMode;
	private float lastAutomaticMashineTime;
	private float automaticMashineIntervalReal;
	private GameObject _aiCurrentTarget;
	private float deathCheckTime;
	/// <summary>
	/// Stays false while a strike coroutine runs, which keeps Update from reopening the cooldown
	/// mid-strike.
	/// </summary>
	private bool _isCurrentAttackForTargetFinal = true;
	private GameObject someFX_spellmagicbarrier;
	private GameObject someFX_spellcalltoarms;
	public virtual void Start()
	{
		creatureCanAttackTime = Time.time;
		deathCheckTime = Time.time;
	}
	public virtual void s_AI_tower_Spike_command_BeginBeAutomaticBoy()
	{
		// A new random interval and a restarted clock delay the first scan by one interval after
		// activation.
		automaticMashineIntervalReal = Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);
		isAutomaticMode = true;
		lastAutomaticMashineTime = Time.time;
	}
	public virtual void s_AI_tower_Spike_command_StopBeAutomaticBoy()
	{
		isAutomaticMode = false;
		lastAutomaticMashineTime = Time.time;
	}
	private void aiStateMashine()
	{
		// Reassigned on every tick whether or not a strike starts, so a strike already in flight
		// reads the latest scan result after its waits.
		_aiCurrentTarget = getOnDistanceEnemyForDamaging();
		// There is no charge limit: a live mob that is not in madness and an open cooldown are
		// enough to strike.
		if (_aiCurrentTarget != null && ! ((s_NpcParams) _aiCurrentTarget.GetComponent(typeof(s_NpcParams))).isDead && ! ((s_NpcParams) _aiCurrentTarget.GetComponent(typeof(s_NpcParams))).isMadness && creatureCanAttack)
		{
			creatureCanAttack = false;
			_isCurrentAttackForTargetFinal = false;
			StartCoroutine(s_AI_tower_Spike_command_makeDamageForCurrentTarget());
		}
		automaticMashineIntervalReal = Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);
		lastAutomaticMashineTime = Time.time;
	}
	public virtual void Update()
	{
		// The early return also blocks the death check, so a spike at zero life stays in place
		// while automatic mode is off.
		if (!isAutomaticMode || ((s_CardParams) GetComponent(typeof(s_CardParams))).isDead)
		{
			return;
		}
		if (!(Time.time - lastAutomaticMashineTime <= automaticMashineIntervalReal))
		{
			aiStateMashine();
			lastAutomaticMashineTime = Time.time;
		}
		// Example: speedAttack 1.5 and a reset at t=10 reopen striking on the first frame after
		// t=11.5, and only once the last strike has finished.
		if (!(Time.time - creatureCanAttackTime <= ((s_CardParams) GetComponent(typeof(s_CardParams))).speedAttack) && _isCurrentAttackForTargetFinal)
		{
			creatureCanAttack = true;
			creatureCanAttackTime = Time.time;
		}
		if (!(Time.time - deathCheckTime <= 0.1F))
		{
			// getToDeath marks the card dead immediately, so the early return keeps this from
			// starting a second sink.
			if (((s_CardParams) GetComponent(typeof(s_CardParams))).life_CUR <= 0)
			{
				StartCoroutine(getToDeath());
			}
			deathCheckTime = Time.time;
		}
	}
	private IEnumerator getToDeath()
	{
		((s_CardParams) GetComponent(typeof(s_CardParams))).isDead = true;
		GameObject t = gameObject;
		Hashtable hash = new Hashtable();
		((Hashtable) hash)["x"] = gameObject.transform.position.x;
		((Hashtable) hash)["y"] = gameObject.transform.position.y - 10;
		((Hashtable) hash)["z"] = gameObject.transform.position.z;
		((Hashtable) hash)["time"] = 2;
		((Hashtable) hash)["delay"] = 0;
		((Hashtable) hash)["easetype"] = "linear";
		// The 10-unit sink is set to take 2 seconds, but the object is destroyed 0.8 seconds in.
		iTween.MoveTo(t, hash);
		yield return new WaitForSeconds(0.8F);
		Destroy(gameObject);
		// Destroy takes effect at the end of the frame, so the card is still readable here for the
		// row_cell key.
		Global._traps.Remove(((s_CardParams) GetComponent(typeof(s_CardParams))).row + "_" + ((s_CardParams) GetComponent(typeof(s_CardParams))).cell);
	}
	/// <summary>
	/// Records in the row's table are Hashtables with the mob under "go". Only dead and ozmonkey
	/// mobs, and dwarves not on the ground, are excluded. Scared or sleeping mobs remain valid
	/// targets.
	/// </summary>
	public virtual GameObject getOnDistanceEnemyForDamaging()
	{
		GameObject target = null;
		int bestCell = -2;
		object rowMobs = Global._mobs[((s_CardParams) GetComponent(typeof(s_CardParams))).row.ToString()];
		if (!(rowMobs is Hashtable))
		{
			rowMobs = Boo.Lang.Runtime.RuntimeServices.Coerce(rowMobs, typeof(Hashtable));
		}
		IDictionary dictionary = (IDictionary) rowMobs;
		foreach (DictionaryEntry dictionaryEntry in dictionary)
		{
			if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(((Hashtable) dictionaryEntry.Value)["go"], null))
			{
				continue;
			}
			int cellForward = ((s_NpcParams) ((GameObject) ((Hashtable) dictionaryEntry.Value)["go"]).GetComponent(typeof(s_NpcParams))).cellForward;
			bool isDead = ((s_NpcParams) ((GameObject) ((Hashtable) dictionaryEntry.Value)["go"]).GetComponent(typeof(s_NpcParams))).isDead;
			bool isScared = ((s_NpcParams) ((GameObject) ((Hashtable) dictionaryEntry.Value)["go"]).GetComponent(typeof(s_NpcParams))).isScared;
			bool isOzmonkey = ((s_NpcParams) ((GameObject) ((Hashtable) dictionaryEntry.Value)["go"]).GetComponent(typeof(s_NpcParams))).label == "ozmonkey";
			bool isDwarf = ((s_NpcParams) ((GameObject) ((Hashtable) dictionaryEntry.Value)["go"]).GetComponent(typeof(s_NpcParams))).label == "dwarf";
			bool isDwarfOnTheGround = false;
			if (isDwarf)
			{
				if (((s_AI_npc_Dwarf) ((GameObject) ((Hashtable) dictionaryEntry.Value)["go"]).GetComponent(typeof(s_AI_npc_Dwarf)))._isDwarfOnTheGround)
				{
					isDwarfOnTheGround = true;
				}
			}
			if (!isDwarf || (isDwarf && isDwarfOnTheGround))
			{
				// cellForward must equal this spike's cell, so bestCell rises once and the first
				// qualifying record in Hashtable enumeration order is kept. Cells below -1 never
				// qualify.
				if (!isDead && !isOzmonkey && cellForward == ((s_CardParams) GetComponent(typeof(s_CardParams))).cell && cellForward > bestCell && cellForward >= -1)
				{
					bestCell = cellForward;
					object go = ((Hashtable) dictionaryEntry.Value)["go"];
					if (!(go is GameObject))
					{
						go = Boo.Lang.Runtime.RuntimeServices.Coerce(go, typeof(GameObject));
					}
					target = (GameObject) go;
				}
			}
		}
		return target;
	}
	public virtual IEnumerator s_AI_tower_Spike_command_makeDamageForCurrentTarget()
	{
		if (_aiCurrentTarget != null)
		{
			Global._playSound(gameObject, "sound_obj_traps_spike_attack");
			float attackTime = ((s_CardAnimationDistribution) GetComponent(typeof(s_CardAnimationDistribution))).setAnimation("attack");
			yield return new WaitForSeconds(0.3F);
			// Re-checked after the wait: Unity's null test turns true for a destroyed mob, and a
			// newer scan may have swapped the target.
			if (_aiCurrentTarget != null)
			{
				// Rolled between damage_MIN and damage_MAX and floored to a whole number before
				// the call-to-arms adjustment.
				int damage = Mathf.FloorToInt(Random.Range(((s_CardParams) GetComponent(typeof(s_CardParams))).damage_MIN, ((s_CardParams) GetComponent(typeof(s_CardParams))).damage_MAX));
				damage = Global.increaseDamageForSpellCallToArms(damage);
				// The crit roll uses the card's two chances and the target's current and maximum
				// life. Its result only goes to the visual message, and the subtracted damage is
				// the same either way.
				bool isCrit = Global._calculateCritHit(((s_CardParams) GetComponent(typeof(s_CardParams)))._chanceForCritToHealthNpc, ((s_CardParams) GetComponent(typeof(s_CardParams)))._chanceForCritToIllNpc, ((s_NpcParams) _aiCurrentTarget.GetComponent(typeof(s_NpcParams))).life_CUR, ((s_NpcParams) _aiCurrentTarget.GetComponent(typeof(s_NpcParams))).life_MAX);
				((s_NpcParams) _aiCurrentTarget.GetComponent(typeof(s_NpcParams))).life_CUR = ((s_NpcParams) _aiCurrentTarget.GetComponent(typeof(s_NpcParams))).life_CUR - damage;
				Global.globalBus.SendMessage("c_GameController_NpcClassDistribution_command_TOWER_strikevisualty", new UnityScript.Lang.Array(new object[] { isCrit, _aiCurrentTarget, }));
			}
			// Waits out the rest of the animation after the 0.3-second hit delay, so the cooldown
			// clock starts only when the animation ends.
			yield return new WaitForSeconds(attackTime - 0.3F);
			resetSomeForTimingAttackBack();
		}
		else
		{
			resetSomeForTimingAttackBack();
		}
	}
	private void resetSomeForTimingAttackBack()
	{
		// Only restarts the cooldown clock and marks the strike finished; nothing is counted down
		// here.
		creatureCanAttackTime = Time.time;
		_isCurrentAttackForTargetFinal = true;
	}
	public virtual void s_AI_tower_Spike_SPELL_spellcalltoarms()
	{
		GameObject effect = (GameObject) Instantiate(Global.gass.Load("spells_spellcalltoarms"), transform.position, Quaternion.identity);
		float raisedY = effect.transform.position.y + 4.5F;
		// Vector3 is a struct, so the position is copied, changed and written back. Assigning
		// transform.position.y directly would not compile.
		Vector3 position = effect.transform.position;
		position.y = raisedY;
		effect.transform.position = position;
		// The effect is put in the "newbattle" destroy group and also pushed onto
		// Global._commonSpellCalltoarmsEffs.
		Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[] { "newbattle", effect, }));
		Global._commonSpellCalltoarmsEffs.Push(effect);
	}
	public virtual void s_AI_tower_Spike_command_BrakeBuilding()
	{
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
