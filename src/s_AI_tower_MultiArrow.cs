/*
 * Drives a tower that, while in automatic mode, scans its own row and the rows just above and
 * below for the nearest eligible enemy in front of it. It then fires a volley of homing arrows at
 * every target it holds. Update is the clock: it runs the targeting pass after a random delay,
 * reopens the attack gate once the last volley has resolved and the card's attack speed has
 * passed, and checks the card's life every 0.1 s to start death. The targeting pass writes targets
 * into shared fields, which the volley coroutine and the three per-lane homing coroutines read
 * later. Each arrow, on hit or abort, resets the cooldown timestamp and the pending flag that
 * Update waits for.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// The GameObject needs s_CardParams and s_CardAnimationDistribution components; every method looks
/// them up with GetComponent on each use rather than caching them.
/// </summary>
[Serializable]
public class s_AI_tower_MultiArrow : MonoBehaviour
{

	/// <summary>
	/// Attack gate: the targeting pass launches a volley only while this is true and clears it at
	/// launch; Update sets it back to true once the cooldown and pending conditions both hold.
	/// </summary>
	public bool creatureCanAttack = true;

	/// <summary>
	/// Time the cooldown is measured from; reset when an arrow resolves (hit or abort) and when
	/// Update reopens the gate, so attack speed counts from the end of a volley, not its start.
	/// </summary>
	private float creatureCanAttackTime;

	/// <summary>
	/// Bounds for the random delay between targeting passes, in seconds; with both at 0.5 the delay
	/// is always exactly 0.5.
	/// </summary>
	public float automaticMashineIntervalMin = 0.5f;

	public float automaticMashineIntervalMax = 0.5f;

	/// <summary>
	/// Set only by the begin and stop commands; while false, Update does nothing at all, including
	/// the death check.
	/// </summary>
	private bool isAutomaticMode;

	private float lastAutomaticMashineTime;

	/// <summary>
	/// Current random delay, rolled again on activation and after each targeting pass.
	/// </summary>
	private float automaticMashineIntervalReal;

	/// <summary>
	/// Target in the tower's own row; may be the row's placeholder enemy from
	/// Global._battleEmptyEnemy when no mob qualifies.
	/// </summary>
	private GameObject _aiCurrentTarget;

	/// <summary>
	/// Target in row - 1; assigned only while row &gt;= 1, so for a tower in row 0 it stays null
	/// and no left arrow is ever fired.
	/// </summary>
	private GameObject _aiCurrentTarget_left;

	/// <summary>
	/// Target in row + 1; assigned only while row &lt;= 3, so for a tower in row 4 or higher it
	/// stays null.
	/// </summary>
	private GameObject _aiCurrentTarget_right;

	/// <summary>
	/// True only when a real mob, not the placeholder, was found for the matching lane; a volley is
	/// launched only from a lane whose flag is set.
	/// </summary>
	private bool _aiCurrentTarget_flag;

	private bool _aiCurrentTarget_left_flag;

	private bool _aiCurrentTarget_right_flag;

	/// <summary>
	/// Timestamp for the 0.1 s life check in Update.
	/// </summary>
	private float deathCheckTime;

	/// <summary>
	/// False while a volley is pending; set back to true by destroyFireballSpellGO or
	/// destroyFireballSpellGOFast, so the first arrow of a volley to resolve lets the cooldown
	/// start.
	/// </summary>
	private bool _isCurrentAttackForTargetFinal = true;

	/// <summary>
	/// Arrow speed in world units per second, used to size each tween; a target 40 units away gives
	/// a 0.5 s tween.
	/// </summary>
	private float fireBallSpeed = 80f;

	/// <summary>
	/// An arrow within this distance of the target's HITPOINT counts as a hit and stops homing.
	/// </summary>
	private float explosion_fireDistance = 0.5f;

	/// <summary>
	/// Sets both timers so the first cooldown and the first death check are measured from start.
	/// </summary>
	public virtual void Start()
	{
		creatureCanAttackTime = Time.time;
		deathCheckTime = Time.time;
	}

	/// <summary>
	/// Enters automatic mode with a fresh random delay; the first targeting pass happens once that
	/// delay has passed from now.
	/// </summary>
	public virtual void s_AI_tower_MultiArrow_command_BeginBeAutomaticBoy()
	{
		automaticMashineIntervalReal = UnityEngine.Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);
		isAutomaticMode = true;
		lastAutomaticMashineTime = Time.time;
	}

	/// <summary>
	/// Leaves automatic mode; volleys and arrows already in flight keep running as coroutines.
	/// </summary>
	public virtual void s_AI_tower_MultiArrow_command_StopBeAutomaticBoy()
	{
		isAutomaticMode = false;
		lastAutomaticMashineTime = Time.time;
	}

	/// <summary>
	/// Queries the three lanes and stores a target and found-flag for each, then starts at most one
	/// volley coroutine. The first lane (center, then left, then right) with a live, non-mad real
	/// target wins, and because it clears creatureCanAttack the later checks fail. The volley then
	/// shoots at all three stored targets, whichever lane started it.
	/// </summary>
	private void aiStateMashine()
	{
		// Left lane only from row 1 upward and right lane only up to row 3, so neighbour rows stay
		// inside 0..4 for towers in rows 0 to 4.
		if (((s_CardParams)GetComponent(typeof(s_CardParams))).row >= 1)
		{
			UnityScript.Lang.Array leftResult = getOnDistanceEnemyForDamaging(((s_CardParams)GetComponent(typeof(s_CardParams))).row - 1);
			_aiCurrentTarget_left = (GameObject)leftResult[0];
			_aiCurrentTarget_left_flag = RuntimeServices.UnboxBoolean(leftResult[1]);
		}
		UnityScript.Lang.Array centerResult = getOnDistanceEnemyForDamaging(((s_CardParams)GetComponent(typeof(s_CardParams))).row);
		_aiCurrentTarget = (GameObject)centerResult[0];
		_aiCurrentTarget_flag = RuntimeServices.UnboxBoolean(centerResult[1]);
		if (((s_CardParams)GetComponent(typeof(s_CardParams))).row <= 3)
		{
			UnityScript.Lang.Array rightResult = getOnDistanceEnemyForDamaging(((s_CardParams)GetComponent(typeof(s_CardParams))).row + 1);
			_aiCurrentTarget_right = (GameObject)rightResult[0];
			_aiCurrentTarget_right_flag = RuntimeServices.UnboxBoolean(rightResult[1]);
		}
		// Because of the isMadness check, a mad mob never starts a volley, though it can still be
		// shot when another lane starts one.
		if (_aiCurrentTarget_flag && _aiCurrentTarget != null && !((s_NpcParams)_aiCurrentTarget.GetComponent(typeof(s_NpcParams))).isDead && !((s_NpcParams)_aiCurrentTarget.GetComponent(typeof(s_NpcParams))).isMadness && creatureCanAttack)
		{
			creatureCanAttack = false;
			_isCurrentAttackForTargetFinal = false;
			StartCoroutine_Auto(s_AI_tower_MultiArrow_command_makeDamageForCurrentTarget());
		}
		if (_aiCurrentTarget_left_flag && _aiCurrentTarget_left != null && !((s_NpcParams)_aiCurrentTarget_left.GetComponent(typeof(s_NpcParams))).isDead && !((s_NpcParams)_aiCurrentTarget_left.GetComponent(typeof(s_NpcParams))).isMadness && creatureCanAttack)
		{
			creatureCanAttack = false;
			_isCurrentAttackForTargetFinal = false;
			StartCoroutine_Auto(s_AI_tower_MultiArrow_command_makeDamageForCurrentTarget());
		}
		if (_aiCurrentTarget_right_flag && _aiCurrentTarget_right != null && !((s_NpcParams)_aiCurrentTarget_right.GetComponent(typeof(s_NpcParams))).isDead && !((s_NpcParams)_aiCurrentTarget_right.GetComponent(typeof(s_NpcParams))).isMadness && creatureCanAttack)
		{
			creatureCanAttack = false;
			_isCurrentAttackForTargetFinal = false;
			StartCoroutine_Auto(s_AI_tower_MultiArrow_command_makeDamageForCurrentTarget());
		}
		// The delay is rolled again and restarted here as well; Update then overwrites the
		// timestamp with the same Time.time.
		automaticMashineIntervalReal = UnityEngine.Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);
		lastAutomaticMashineTime = Time.time;
	}

	/// <summary>
	/// Per-frame scheduler, active only in automatic mode while the tower card is alive.
	/// </summary>
	public virtual void Update()
	{
		if (isAutomaticMode && !((s_CardParams)GetComponent(typeof(s_CardParams))).isDead)
		{
		// Strict comparison: with a 0.5 s delay the pass runs on the first frame more than 0.5 s
		// after the last one.
		if (!(Time.time - lastAutomaticMashineTime <= automaticMashineIntervalReal))
		{
			aiStateMashine();
			lastAutomaticMashineTime = Time.time;
		}
		// Both conditions are needed: speedAttack seconds must have passed since the last arrow
		// resolved, and no volley may be pending. With speedAttack 2 and an arrow resolving at t =
		// 10, the gate reopens on the first frame after t = 12.
		if(!(Time.time - creatureCanAttackTime <= ((s_CardParams)GetComponent(typeof(s_CardParams))).speedAttack) && _isCurrentAttackForTargetFinal)
		{
			creatureCanAttack = true;
			creatureCanAttackTime = Time.time;
		}
		// Life is checked at most every 0.1 s; getToDeath sets isDead before its first yield, so
		// the outer check stops a second death coroutine from starting.
		if(!(Time.time - deathCheckTime <= 0.1f))
		{
			if (((s_CardParams)GetComponent(typeof(s_CardParams))).life_CUR <= 0)
			{
				StartCoroutine_Auto(getToDeath());
			}
			deathCheckTime = Time.time;
		}
		}
	}

	/// <summary>
	/// Marks the tower dead and drops it from Global._towers without playing a death or destroying
	/// the object; the key is row and cell joined by an underscore, e.g. row 2, cell 7 gives "2_7".
	/// </summary>
	public virtual void s_AI_tower_MultiArrow_command_GotMonkey()
	{
		((s_CardParams)GetComponent(typeof(s_CardParams))).isDead = true;
		Global._towers.Remove(((s_CardParams)GetComponent(typeof(s_CardParams))).row.ToString() + "_" + ((s_CardParams)GetComponent(typeof(s_CardParams))).cell.ToString());
	}

	/// <summary>
	/// Death sequence: set isDead, which halts Update's logic, play the death animation and wait
	/// its returned length plus 0.2 s, then destroy the object and remove it from the registry.
	/// </summary>
	private IEnumerator getToDeath()
	{
		((s_CardParams)GetComponent(typeof(s_CardParams))).isDead = true;
		yield return new WaitForSeconds(((s_CardAnimationDistribution)GetComponent(typeof(s_CardAnimationDistribution))).setAnimation("death"));
		yield return new WaitForSeconds(0.2f);
		// Unity destroys the object at the end of the frame, so the GetComponent calls on the next
		// line still find the card.
		UnityEngine.Object.Destroy(gameObject);
		Global._towers.Remove(((s_CardParams)GetComponent(typeof(s_CardParams))).row.ToString() + "_" + ((s_CardParams)GetComponent(typeof(s_CardParams))).cell.ToString());
	}

	/// <summary>
	/// Returns a two-element array: the chosen GameObject and whether a real mob was found. In row
	/// crow it picks the mob with the greatest cellForward below this tower's cell and at least -1.
	/// Dead and scared mobs are skipped, and dwarfs count only when on the ground. With the tower
	/// at cell 5 and mobs at 2, 4 and 6, it picks 4, since 6 is at or past the tower. On ties the
	/// first one met in Hashtable order is kept.
	/// </summary>
	public virtual UnityScript.Lang.Array getOnDistanceEnemyForDamaging(int crow)
	{
		GameObject npcGo = null;
		bool foundNpcFlag = false;
		// Starts below the lowest allowed cell (-1) so that a mob at -1 can still be chosen.
		int nearestCell = -2;
		// The row key must be present: a missing row yields a null Hashtable and the foreach
		// throws.
		Hashtable rowMobs = (Hashtable)Global._mobs[crow.ToString()];
		foreach (DictionaryEntry entry in rowMobs)
		{
			int cellForward = ((s_NpcParams)((GameObject)((Hashtable)entry.Value)["go"]).GetComponent(typeof(s_NpcParams))).cellForward;
			bool isDead = ((s_NpcParams)((GameObject)((Hashtable)entry.Value)["go"]).GetComponent(typeof(s_NpcParams))).isDead;
			bool isScared = ((s_NpcParams)((GameObject)((Hashtable)entry.Value)["go"]).GetComponent(typeof(s_NpcParams))).isScared;
			bool isDwarf = ((s_NpcParams)((GameObject)((Hashtable)entry.Value)["go"]).GetComponent(typeof(s_NpcParams))).label == "dwarf";
			bool isDwarfOnGround = false;
			if (isDwarf && ((s_AI_npc_Dwarf)((GameObject)((Hashtable)entry.Value)["go"]).GetComponent(typeof(s_AI_npc_Dwarf)))._isDwarfOnTheGround)
			{
				isDwarfOnGround = true;
			}
			if ((!isDwarf || isDwarfOnGround) && !isDead && !isScared && cellForward < ((s_CardParams)GetComponent(typeof(s_CardParams))).cell && cellForward > nearestCell && cellForward >= -1)
			{
				nearestCell = cellForward;
				npcGo = (GameObject)((Hashtable)entry.Value)["go"];
				foundNpcFlag = true;
			}
		}
		// No eligible mob: fall back to the row's placeholder enemy and leave the flag false.
		if (npcGo == null)
		{
			npcGo = (GameObject)Global._battleEmptyEnemy[crow.ToString()];
		}
		return new UnityScript.Lang.Array(new object[]
		{
			npcGo,
			foundNpcFlag
		});
	}

	/// <summary>
	/// One volley: sound and attack animation, a 1.8 s wind-up, then one arrow per non-null lane
	/// target. Each arrow starts 4 units along x and 3.3 up from the tower, at z +4 for the left
	/// lane and -4 for the right. Targets are read after the wait, so they reflect whatever later
	/// targeting passes stored. A null lane calls destroyFireballSpellGO with null, which only
	/// resets the cooldown timestamp and pending flag.
	/// </summary>
	public virtual IEnumerator s_AI_tower_MultiArrow_command_makeDamageForCurrentTarget()
	{
        if (_aiCurrentTarget != null || _aiCurrentTarget_left != null || _aiCurrentTarget_right != null)
        {
            Global._playSound(gameObject, "sound_obj_towers_multiarrow_attack");
            ((s_CardAnimationDistribution)GetComponent(typeof(s_CardAnimationDistribution))).setAnimation("attack");
            yield return new WaitForSeconds(1.8f);
            if (_aiCurrentTarget != null)
            {
                GameObject spellFlyGO = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spells_arrow_fly"), new Vector3(gameObject.transform.position.x + 4f, gameObject.transform.position.y + 3.3f, gameObject.transform.position.z), Quaternion.identity);
                // Adding the arrow to the "newbattleeffects" destroy group lets the destroy
                // controller clear it along with other battle effects.
                Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[]
                {
                    "newbattleeffects",
                    spellFlyGO
                }));
                StartCoroutine_Auto(go_fire_effects(spellFlyGO, 5));
            }
            else
            {
                destroyFireballSpellGO((GameObject)null);
            }
            if (_aiCurrentTarget_left != null)
            {
                GameObject spellFlyGO_left = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spells_arrow_fly"), new Vector3(gameObject.transform.position.x + 4f, gameObject.transform.position.y + 3.3f, gameObject.transform.position.z + 4f), Quaternion.identity);
                Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[]
                {
                    "newbattleeffects",
                    spellFlyGO_left
                }));
                StartCoroutine_Auto(go_fire_effects_left(spellFlyGO_left, 5));
            }
            else
            {
                destroyFireballSpellGO((GameObject)null);
            }
            if (_aiCurrentTarget_right != null)
            {
                GameObject spellFlyGO_right = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spells_arrow_fly"), new Vector3(gameObject.transform.position.x + 4f, gameObject.transform.position.y + 3.3f, gameObject.transform.position.z - 4f), Quaternion.identity);
                Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[]
                {
                    "newbattleeffects",
                    spellFlyGO_right
                }));
                StartCoroutine_Auto(go_fire_effects_right(spellFlyGO_right, 5));
            }
            else
            {
                destroyFireballSpellGO((GameObject)null);
            }
        }
        else
        {
            destroyFireballSpellGO((GameObject)null);
        }
	}

	/// <summary>
	/// Homing loop for the right-lane arrow. Each call aims again at the target's HITPOINT child,
	/// tweens there at fireBallSpeed and restarts itself with depth - 1. A moving target is
	/// therefore chased for at most five tweens before the arrow lands where it is. On arrival it
	/// sticks into the target, spawns an explosion, applies damage and resolves the arrow.
	/// </summary>
	private IEnumerator go_fire_effects_right(GameObject spellFlyGO, int depth)
	{
        float fireDistance = 0f;
        // A missing or dead target at any step aborts the arrow with the fast cleanup.
        if (_aiCurrentTarget_right != null && !((s_NpcParams)_aiCurrentTarget_right.GetComponent(typeof(s_NpcParams))).isDead)
        {
            Vector3 position = spellFlyGO.transform.position;
            // If the arrow is more than Global._offset_shell_charge ahead of the target on x, it
            // has overshot; it is redirected to the placeholder enemy of the tower's own row, not
            // the right lane's.
            if (!(position.x - Global._offset_shell_charge <= _aiCurrentTarget_right.transform.position.x))
            {
                _aiCurrentTarget_right = (GameObject)Global._battleEmptyEnemy[((s_CardParams)GetComponent(typeof(s_CardParams))).row.ToString()];
            }
            GameObject hitpoint = Global.TraverseHierarchy(_aiCurrentTarget_right.transform, "HITPOINT");
            fireDistance = Vector3.Distance(hitpoint.transform.position, spellFlyGO.transform.position);
            // Keep homing while farther than explosion_fireDistance and retries remain; at depth 0
            // it falls through and hits even if still far away.
            if (!(fireDistance <= explosion_fireDistance) && depth > 0)
            {
                // Tween time is distance over speed: 16 units at 80 units per second gives 0.2 s.
                float someTime = fireDistance * 1f / (fireBallSpeed * 1f);
                // Stops any earlier tween so the new one starts from the arrow's current position.
                iTween.Stop(spellFlyGO);
                iTween.MoveTo(spellFlyGO, new Hashtable
                {
                    {
                        "x",
                        hitpoint.transform.position.x
                    },
                    {
                        "y",
                        hitpoint.transform.position.y
                    },
                    {
                        "z",
                        hitpoint.transform.position.z
                    },
                    {
                        "time",
                        someTime
                    },
                    {
                        "delay",
                        0
                    },
                    {
                        "orienttopath",
                        true
                    },
                    {
                        "easetype",
                        "linear"
                    }
                });
                yield return new WaitForSeconds(someTime);
                // The restart begins a new coroutine and this one ends, so only one homing
                // coroutine per arrow runs at a time.
                StartCoroutine_Auto(go_fire_effects_right(spellFlyGO, depth - 1));
                yield break;
            }
            // Checks again because the target may now be the placeholder chosen above.
            if (!(_aiCurrentTarget_right != null) || ((s_NpcParams)_aiCurrentTarget_right.GetComponent(typeof(s_NpcParams))).isDead)
            {
                destroyFireballSpellGOFast(spellFlyGO);
                yield break;
            }
            // Parenting to HITPOINT makes the arrow move with the target after impact.
            spellFlyGO.transform.parent = Global.TraverseHierarchy(_aiCurrentTarget_right.transform, "HITPOINT").transform;
            spellFlyGO.transform.localPosition = Vector3.zero;
            string labelWho = ((s_NpcParams)_aiCurrentTarget_right.GetComponent(typeof(s_NpcParams))).label;
            // Targets labelled woodgeneral keep unit scale and all others get 100, so the arrow's
            // world size depends on the target hierarchy's scale.
            if (labelWho == "woodgeneral")
            {
                spellFlyGO.transform.localScale = new Vector3(1f, 1f, 1f);
            }
            else
            {
                spellFlyGO.transform.localScale = new Vector3(100f, 100f, 100f);
            }
            spellFlyGO.transform.localPosition = Vector3.zero;
            // Random tilt and roll keep stuck arrows from lining up; yaw is 180 degrees for
            // targets with isForwardGoing set, else 0.
            spellFlyGO.transform.localEulerAngles = new Vector3(UnityEngine.Random.Range(-25f, 25f), (!((s_NpcParams)_aiCurrentTarget_right.GetComponent(typeof(s_NpcParams))).isForwardGoing) ? 0 : 180, UnityEngine.Random.Range(0f, 300f));
            spellFlyGO.transform.localPosition = Vector3.zero;
            GameObject spellBumGO = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spells_fireball_explosion"), new Vector3(_aiCurrentTarget_right.transform.position.x, _aiCurrentTarget_right.transform.position.y + 0.4f, _aiCurrentTarget_right.transform.position.z), Quaternion.identity);
            Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[]
            {
                "newbattleeffects",
                spellBumGO
            }));
            // Rolls between the card's damage_MIN and damage_MAX, floors the roll, then passes it
            // through the call-to-arms bonus.
            int damage = Mathf.FloorToInt((float)UnityEngine.Random.Range(((s_CardParams)GetComponent(typeof(s_CardParams))).damage_MIN, ((s_CardParams)GetComponent(typeof(s_CardParams))).damage_MAX));
            damage = Global.increaseDamageForSpellCallToArms(damage);
            Global._playSound(_aiCurrentTarget_right, "sound_obj_towers_multiarrow_hit");
            // The crit is computed from the target's life before this hit's damage is subtracted.
            bool isCrit = Global._calculateCritHit(((s_CardParams)GetComponent(typeof(s_CardParams)))._chanceForCritToHealthNpc, ((s_CardParams)GetComponent(typeof(s_CardParams)))._chanceForCritToIllNpc, ((s_NpcParams)_aiCurrentTarget_right.GetComponent(typeof(s_NpcParams))).life_CUR, ((s_NpcParams)_aiCurrentTarget_right.GetComponent(typeof(s_NpcParams))).life_MAX);
            ((s_NpcParams)_aiCurrentTarget_right.GetComponent(typeof(s_NpcParams))).life_CUR -= damage;
            Global.globalBus.SendMessage("c_GameController_NpcClassDistribution_command_TOWER_strikevisualty", new UnityScript.Lang.Array(new object[]
            {
                isCrit,
                _aiCurrentTarget_right
            }));
            iTween.Stop(spellFlyGO);
            // The arrow resolves here: its emitters go off, and the cooldown timestamp and pending
            // flag reset, so Update reopens the gate after speedAttack.
            destroyFireballSpellGO(spellFlyGO);
            // The explosion plays for 0.5 s before its emitters are turned off; it is then passed
            // to WaiterDestroyer with 5 s.
            yield return new WaitForSeconds(0.5f);
            if (spellBumGO != null)
            {
                Global.TurnOffEmittersHierarchy(spellBumGO.transform);
            }
            if (spellBumGO != null)
            {
                Global.WaiterDestroyer(spellBumGO, 5f);
            }
        }
        else
        {
            // Target missing or dead before the arrow could fly: quick cleanup with a 0.3 s delay,
            // which also resets the cooldown.
            destroyFireballSpellGOFast(spellFlyGO);
        }
	}

	/// <summary>
	/// Same homing and hit logic as the right-lane version, driven by _aiCurrentTarget_left.
	/// </summary>
	private IEnumerator go_fire_effects_left(GameObject spellFlyGO, int depth)
	{
        float fireDistance = 0f;
        if (_aiCurrentTarget_left != null && !((s_NpcParams)_aiCurrentTarget_left.GetComponent(typeof(s_NpcParams))).isDead)
        {
            Vector3 position = spellFlyGO.transform.position;
            // On overshoot the left arrow is also redirected to the placeholder of the tower's own
            // row.
            if (!(position.x - Global._offset_shell_charge <= _aiCurrentTarget_left.transform.position.x))
            {
                _aiCurrentTarget_left = (GameObject)Global._battleEmptyEnemy[((s_CardParams)GetComponent(typeof(s_CardParams))).row.ToString()];
            }
            GameObject hitpoint = Global.TraverseHierarchy(_aiCurrentTarget_left.transform, "HITPOINT");
            fireDistance = Vector3.Distance(hitpoint.transform.position, spellFlyGO.transform.position);
            if (!(fireDistance <= explosion_fireDistance) && depth > 0)
            {
                float someTime = fireDistance * 1f / (fireBallSpeed * 1f);
                iTween.Stop(spellFlyGO);
                iTween.MoveTo(spellFlyGO, new Hashtable
                {
                    {
                        "x",
                        hitpoint.transform.position.x
                    },
                    {
                        "y",
                        hitpoint.transform.position.y
                    },
                    {
                        "z",
                        hitpoint.transform.position.z
                    },
                    {
                        "time",
                        someTime
                    },
                    {
                        "delay",
                        0
                    },
                    {
                        "orienttopath",
                        true
                    },
                    {
                        "easetype",
                        "linear"
                    }
                });
                yield return new WaitForSeconds(someTime);
                StartCoroutine_Auto(go_fire_effects_left(spellFlyGO, depth - 1));
                yield break;
            }
            if (!(_aiCurrentTarget_left != null) || ((s_NpcParams)_aiCurrentTarget_left.GetComponent(typeof(s_NpcParams))).isDead)
            {
                destroyFireballSpellGOFast(spellFlyGO);
                yield break;
            }
            spellFlyGO.transform.parent = Global.TraverseHierarchy(_aiCurrentTarget_left.transform, "HITPOINT").transform;
            spellFlyGO.transform.localPosition = Vector3.zero;
            string labelWho = ((s_NpcParams)_aiCurrentTarget_left.GetComponent(typeof(s_NpcParams))).label;
            if (labelWho == "woodgeneral")
            {
                spellFlyGO.transform.localScale = new Vector3(1f, 1f, 1f);
            }
            else
            {
                spellFlyGO.transform.localScale = new Vector3(100f, 100f, 100f);
            }
            spellFlyGO.transform.localPosition = Vector3.zero;
            spellFlyGO.transform.localEulerAngles = new Vector3(UnityEngine.Random.Range(-25f, 25f), (!((s_NpcParams)_aiCurrentTarget_left.GetComponent(typeof(s_NpcParams))).isForwardGoing) ? 0 : 180, UnityEngine.Random.Range(0f, 300f));
            spellFlyGO.transform.localPosition = Vector3.zero;
            GameObject spellBumGO = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spells_fireball_explosion"), new Vector3(_aiCurrentTarget_left.transform.position.x, _aiCurrentTarget_left.transform.position.y + 0.4f, _aiCurrentTarget_left.transform.position.z), Quaternion.identity);
            Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[]
            {
                "newbattleeffects",
                spellBumGO
            }));
            int damage = Mathf.FloorToInt((float)UnityEngine.Random.Range(((s_CardParams)GetComponent(typeof(s_CardParams))).damage_MIN, ((s_CardParams)GetComponent(typeof(s_CardParams))).damage_MAX));
            damage = Global.increaseDamageForSpellCallToArms(damage);
            Global._playSound(_aiCurrentTarget_left, "sound_obj_towers_multiarrow_hit");
            bool isCrit = Global._calculateCritHit(((s_CardParams)GetComponent(typeof(s_CardParams)))._chanceForCritToHealthNpc, ((s_CardParams)GetComponent(typeof(s_CardParams)))._chanceForCritToIllNpc, ((s_NpcParams)_aiCurrentTarget_left.GetComponent(typeof(s_NpcParams))).life_CUR, ((s_NpcParams)_aiCurrentTarget_left.GetComponent(typeof(s_NpcParams))).life_MAX);
            ((s_NpcParams)_aiCurrentTarget_left.GetComponent(typeof(s_NpcParams))).life_CUR -= damage;
            Global.globalBus.SendMessage("c_GameController_NpcClassDistribution_command_TOWER_strikevisualty", new UnityScript.Lang.Array(new object[]
            {
                isCrit,
                _aiCurrentTarget_left
            }));
            iTween.Stop(spellFlyGO);
            destroyFireballSpellGO(spellFlyGO);
            yield return new WaitForSeconds(0.5f);
            if (spellBumGO != null)
            {
                Global.TurnOffEmittersHierarchy(spellBumGO.transform);
            }
            if (spellBumGO != null)
            {
                Global.WaiterDestroyer(spellBumGO, 5f);
            }
        }
        else
        {
            destroyFireballSpellGOFast(spellFlyGO);
        }
	}

	/// <summary>
	/// Same homing and hit logic, for the arrow aimed at the tower's own row through
	/// _aiCurrentTarget.
	/// </summary>
	private IEnumerator go_fire_effects(GameObject spellFlyGO, int depth)
	{
        float fireDistance = 0f;
        if (_aiCurrentTarget != null && !((s_NpcParams)_aiCurrentTarget.GetComponent(typeof(s_NpcParams))).isDead)
        {
            Vector3 position = spellFlyGO.transform.position;
            if (!(position.x - Global._offset_shell_charge <= _aiCurrentTarget.transform.position.x))
            {
                // Overshoot here swaps in the placeholder of this same row, so the next step homes
                // on it.
                _aiCurrentTarget = (GameObject)Global._battleEmptyEnemy[((s_CardParams)GetComponent(typeof(s_CardParams))).row.ToString()];
            }
            GameObject hitpoint = Global.TraverseHierarchy(_aiCurrentTarget.transform, "HITPOINT");
            fireDistance = Vector3.Distance(hitpoint.transform.position, spellFlyGO.transform.position);
            if (!(fireDistance <= explosion_fireDistance) && depth > 0)
            {
                float someTime = fireDistance * 1f / (fireBallSpeed * 1f);
                iTween.Stop(spellFlyGO);
                iTween.MoveTo(spellFlyGO, new Hashtable
                {
                    {
                        "x",
                        hitpoint.transform.position.x
                    },
                    {
                        "y",
                        hitpoint.transform.position.y
                    },
                    {
                        "z",
                        hitpoint.transform.position.z
                    },
                    {
                        "time",
                        someTime
                    },
                    {
                        "delay",
                        0
                    },
                    {
                        "orienttopath",
                        true
                    },
                    {
                        "easetype",
                        "linear"
                    }
                });
                yield return new WaitForSeconds(someTime);
                StartCoroutine_Auto(go_fire_effects(spellFlyGO, depth - 1));
                yield break;
            }
            if (!(_aiCurrentTarget != null) || ((s_NpcParams)_aiCurrentTarget.GetComponent(typeof(s_NpcParams))).isDead)
            {
                destroyFireballSpellGOFast(spellFlyGO);
                yield break;
            }
            spellFlyGO.transform.parent = Global.TraverseHierarchy(_aiCurrentTarget.transform, "HITPOINT").transform;
            spellFlyGO.transform.localPosition = Vector3.zero;
            string labelWho = ((s_NpcParams)_aiCurrentTarget.GetComponent(typeof(s_NpcParams))).label;
            if (labelWho == "woodgeneral")
            {
                spellFlyGO.transform.localScale = new Vector3(1f, 1f, 1f);
            }
            else
            {
                spellFlyGO.transform.localScale = new Vector3(100f, 100f, 100f);
            }
            spellFlyGO.transform.localPosition = Vector3.zero;
            spellFlyGO.transform.localEulerAngles = new Vector3(UnityEngine.Random.Range(-25f, 25f), (!((s_NpcParams)_aiCurrentTarget.GetComponent(typeof(s_NpcParams))).isForwardGoing) ? 0 : 180, UnityEngine.Random.Range(0f, 300f));
            spellFlyGO.transform.localPosition = Vector3.zero;
            GameObject spellBumGO = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spells_fireball_explosion"), new Vector3(_aiCurrentTarget.transform.position.x, _aiCurrentTarget.transform.position.y + 0.4f, _aiCurrentTarget.transform.position.z), Quaternion.identity);
            Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[]
            {
                "newbattleeffects",
                spellBumGO
            }));
            int damage = Mathf.FloorToInt((float)UnityEngine.Random.Range(((s_CardParams)GetComponent(typeof(s_CardParams))).damage_MIN, ((s_CardParams)GetComponent(typeof(s_CardParams))).damage_MAX));
            damage = Global.increaseDamageForSpellCallToArms(damage);
            Global._playSound(_aiCurrentTarget, "sound_obj_towers_multiarrow_hit");
            bool isCrit = Global._calculateCritHit(((s_CardParams)GetComponent(typeof(s_CardParams)))._chanceForCritToHealthNpc, ((s_CardParams)GetComponent(typeof(s_CardParams)))._chanceForCritToIllNpc, ((s_NpcParams)_aiCurrentTarget.GetComponent(typeof(s_NpcParams))).life_CUR, ((s_NpcParams)_aiCurrentTarget.GetComponent(typeof(s_NpcParams))).life_MAX);
            ((s_NpcParams)_aiCurrentTarget.GetComponent(typeof(s_NpcParams))).life_CUR -= damage;
            Global.globalBus.SendMessage("c_GameController_NpcClassDistribution_command_TOWER_strikevisualty", new UnityScript.Lang.Array(new object[]
            {
                isCrit,
                _aiCurrentTarget
            }));
            iTween.Stop(spellFlyGO);
            destroyFireballSpellGO(spellFlyGO);
            yield return new WaitForSeconds(0.5f);
            if (spellBumGO != null)
            {
                Global.TurnOffEmittersHierarchy(spellBumGO.transform);
            }
            if (spellBumGO != null)
            {
                Global.WaiterDestroyer(spellBumGO, 5f);
            }
        }
        else
        {
            destroyFireballSpellGOFast(spellFlyGO);
        }
	}

	/// <summary>
	/// Cleanup after a hit: turns off the arrow's particle emitters, passes it to WaiterDestroyer
	/// with 12 s, and resets the cooldown timestamp and pending flag. A null arrow only resets the
	/// two fields.
	/// </summary>
	private void destroyFireballSpellGO(GameObject spellFlyGO)
	{
		if (spellFlyGO != null)
		{
			Global.TurnOffEmittersHierarchy(spellFlyGO.transform);
		}
		if (spellFlyGO != null)
		{
			Global.WaiterDestroyer(spellFlyGO, 12f);
		}
		creatureCanAttackTime = Time.time;
		_isCurrentAttackForTargetFinal = true;
	}

	/// <summary>
	/// Abort cleanup, used when the target is missing or dead: like destroyFireballSpellGO but with
	/// a 0.3 s delay.
	/// </summary>
	private void destroyFireballSpellGOFast(GameObject spellFlyGO)
	{
		if (spellFlyGO != null)
		{
			Global.TurnOffEmittersHierarchy(spellFlyGO.transform);
		}
		if (spellFlyGO != null)
		{
			Global.WaiterDestroyer(spellFlyGO, 0.3f);
		}
		creatureCanAttackTime = Time.time;
		_isCurrentAttackForTargetFinal = true;
	}

	/// <summary>
	/// Spawns the magical barrier effect at the tower, adds it to the "newbattle" destroy group and
	/// pushes it onto Global._commonSpellMagicbarrierEffs.
	/// </summary>
	public virtual void s_AI_tower_MultiArrow_SPELL_spellmagicalbarrier()
	{
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellmagicalbarrier"), transform.position, Quaternion.identity);
		Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[]
		{
			"newbattle",
			gameObject
		}));
		Global._commonSpellMagicbarrierEffs.Push(gameObject);
	}

	/// <summary>
	/// Same pattern for the call-to-arms effect, raised 4.5 units above the tower and pushed onto
	/// Global._commonSpellCalltoarmsEffs.
	/// </summary>
	public virtual void s_AI_tower_MultiArrow_SPELL_spellcalltoarms()
	{
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellcalltoarms"), transform.position, Quaternion.identity);
		Vector3 position = gameObject.transform.position;
		position.y += 4.5f;
		gameObject.transform.position = position;
		Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[]
		{
			"newbattle",
			gameObject
		}));
		Global._commonSpellCalltoarmsEffs.Push(gameObject);
	}

	/// <summary>
	/// Breaks the tower by setting its life to -10, and its paling object's life too when isPaling
	/// is set. The death itself starts on Update's next 0.1 s life check, which runs only in
	/// automatic mode. Calls on an already dead card do nothing.
	/// </summary>
	public virtual void s_AI_tower_MultiArrow_command_BrakeBuilding()
	{
		if (!((s_CardParams)GetComponent(typeof(s_CardParams))).isDead)
		{
			if (((s_CardParams)GetComponent(typeof(s_CardParams))).isPaling)
			{
				((s_CardParams)((s_CardParams)GetComponent(typeof(s_CardParams))).palingGO.GetComponent(typeof(s_CardParams))).life_CUR = -10;
				((s_CardParams)GetComponent(typeof(s_CardParams))).life_CUR = -10;
			}
			else
			{
				((s_CardParams)GetComponent(typeof(s_CardParams))).life_CUR = -10;
			}
		}
	}
}
