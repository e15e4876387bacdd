/*
 * Runs one wood-soldier NPC on a row-and-cell battle grid. Update checks for death every 0.2 s
 * and, while automatic mode is on, calls aiStateMashine at a randomized interval. Each run
 * recomputes the current cell and picks a target. It then walks toward the target, starts the
 * attack coroutine, steps along the row, picks up or carries back an emerald, or leaves the field.
 * Hit, hand-drop, freeze, sleep and slow coroutines pause automatic mode and movement through
 * isFreezed, isUnderStrike, isDroppingHand and the shared s_NpcParams flags, then restart it.
 * Other state lives in the Global tables _mobs, _towers, _battleEmeralds and _battleEmeraldBotles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class s_AI_npc_WoodSoldier : MonoBehaviour
{
	/// <summary>
	/// Cleared when an attack starts; Update sets it back once speedAttack plus the attack clip
	/// length has passed since creatureCanAttackTime.
	/// </summary>
	public bool creatureCanAttack = true;

	/// <summary>
	/// Start time of the current attack cooldown, also reset when the cooldown ends.
	/// </summary>
	private float creatureCanAttackTime;

	/// <summary>
	/// Lower bound for the random delay between state-machine runs; with min and max both 0.2,
	/// Random.Range returns exactly 0.2.
	/// </summary>
	public float automaticMashineIntervalMin = 0.2f;

	public float automaticMashineIntervalMax = 0.2f;

	/// <summary>
	/// Start leaves this false, so aiStateMashine does not run until
	/// s_AI_npc_WoodSoldier_command_BeginBeAutomaticBoy is called.
	/// </summary>
	private bool isAutomaticMode;

	private float lastAutomaticMashineTime;

	/// <summary>
	/// Re-rolled between the min and max bounds on every state-machine run and on every restart of
	/// automatic mode.
	/// </summary>
	private float automaticMashineIntervalReal;

	/// <summary>
	/// Rewritten by each aiStateMashine run; the attack coroutine checks it again after its wait,
	/// because a destroyed GameObject compares equal to null.
	/// </summary>
	private GameObject _aiCurrentTarget;

	/// <summary>
	/// Throttles the life check in Update to one check per 0.2 s.
	/// </summary>
	private float deathCheckTime;

	public bool hasHand = true;

	/// <summary>
	/// While true, it blocks hit reactions, attack animations and state-machine runs in Update.
	/// </summary>
	public bool isDroppingHand;

	/// <summary>
	/// Set by a full freeze or by sleep; it blocks hit reactions, hand drops, attacks and the
	/// restoring of isMoving.
	/// </summary>
	public bool isFreezed;

	/// <summary>
	/// Keeps hit reactions from overlapping; a hit that arrives during one is ignored.
	/// </summary>
	public bool isUnderStrike;

	/// <summary>
	/// Counts overlapping freeze spells so that only the last one to end unfreezes the mob; with
	/// spells of 3 s and 5 s, the count falls to 1 at 3 s (still frozen) and to 0 at 5 s.
	/// </summary>
	private int freezeSpellCount = 0;
	/// <summary>
	/// One entry per active tower slow; a length above zero stretches the hit and hand-drop waits
	/// by Global._icetower_percentslowage.
	/// </summary>
	public UnityScript.Lang.Array someFreezeStack = new UnityScript.Lang.Array();

	/// <summary>
	/// Emerald carried above the mob as a child object, destroyed when the mob dies.
	/// </summary>
	public GameObject _someEmerald;

	/// <summary>
	/// Marker tiles under the forward and backward cells, redrawn on each state-machine run and
	/// destroyed on death.
	/// </summary>
	private GameObject test_tile1;

	private GameObject test_tile2;

	/// <summary>
	/// Timestamps from spawn, so the first cooldown and interval are measured from Start.
	/// </summary>
	public new void Start()
	{
		creatureCanAttackTime = Time.time;
		lastAutomaticMashineTime = Time.time;
	}

	/// <summary>
	/// Plays a hit reaction that pauses the AI. A critical hit waits the "hit" clip length minus
	/// 0.6 s, so the AI resumes before the clip ends; with a 1.5 s clip and no slow that is 0.9 s.
	/// A normal hit waits the full "hitshort" clip.
	/// </summary>
	public new IEnumerator s_AI_npc_WoodSoldier_command_gethitstrike(bool isCrit)
	{
		if (!this.isFreezed && !this.isUnderStrike && !this.isDroppingHand)
		{
			this.isUnderStrike = true;
			// Both automatic mode and the running iTween are stopped, so the mob halts in place
			// for the reaction.
			GetComponent<s_NpcParams>().isMoving = false;
			this.s_AI_npc_WoodSoldier_command_StopBeAutomaticBoy();
			iTween.Stop(base.gameObject);
			Global._playSound(base.gameObject, "sound_obj_npcs_npc_woodsoldier_hit");
			if (isCrit)
			{
				GetComponent<s_CreatureAnimationController>().StartCoroutine_Auto(GetComponent<s_CreatureAnimationController>().setHitAnimation());
				float realanimlengthFULL = GetComponent<s_CreatureAnimationController>().animationt["hit"].length;
				// While slowed, the clip wait and the 0.6 s early-resume margin are both stretched
				// by the same percentage.
				if (this.someFreezeStack.length > 0)
				{
					realanimlengthFULL = Global.addPercentOfNumber(realanimlengthFULL, Global._icetower_percentslowage);
				}
				yield return new WaitForSeconds(realanimlengthFULL - ((this.someFreezeStack.length > 0) ? Global.addPercentOfNumber(0.6f, Global._icetower_percentslowage) : 0.6f));
			}
			else
			{
				GetComponent<s_CreatureAnimationController>().StartCoroutine_Auto(GetComponent<s_CreatureAnimationController>().setHitShortAnimation());
				float realanimlengthSHORT = GetComponent<s_CreatureAnimationController>().animationt["hitshort"].length;
				if (this.someFreezeStack.length > 0)
				{
					realanimlengthSHORT = Global.addPercentOfNumber(realanimlengthSHORT, Global._icetower_percentslowage);
				}
				yield return new WaitForSeconds(realanimlengthSHORT);
			}
			// Automatic mode restarts before isUnderStrike clears, so the AI can move during the
			// 0.7 s tail while further hits are still ignored.
			this.s_AI_npc_WoodSoldier_command_BeginBeAutomaticBoy();
			if (!this.isFreezed)
			{
				GetComponent<s_NpcParams>().isMoving = true;
			}
			yield return new WaitForSeconds((this.someFreezeStack.length > 0) ? Global.addPercentOfNumber(0.7f, Global._icetower_percentslowage) : 0.7f);
			// Sets isMoving again after the tail wait, in case it was cleared during the wait,
			// unless a freeze or sleep has begun since.
			if (!this.isFreezed)
			{
				GetComponent<s_NpcParams>().isMoving = true;
			}
			this.isUnderStrike = false;
		}
	}

	/// <summary>
	/// Knocks the hand off and plays the "destroy" clip while the AI is paused, then resumes 0.6 s
	/// (stretched when slowed) before the clip ends. It is skipped only while frozen or asleep;
	/// unlike the hit reaction, it is not blocked by isUnderStrike or by a drop already in
	/// progress.
	/// </summary>
	public new IEnumerator s_AI_npc_WoodSoldier_command_dropoffhand()
	{
		if (!this.isFreezed)
		{
			GetComponent<s_NpcParams>().isMoving = false;
			this.isDroppingHand = true;
			this.s_AI_npc_WoodSoldier_command_StopBeAutomaticBoy();
			// One-way: nothing in this class sets hasHand back to true.
			this.hasHand = false;
			Global._playSound(base.gameObject, "sound_obj_npcs_npc_woodsoldier_hit");
			iTween.Stop(base.gameObject);
			GetComponent<s_CreatureAnimationController>().StartCoroutine_Auto(GetComponent<s_CreatureAnimationController>().setDestroyAnimation(someFreezeStack.length));
			float realanimlength = GetComponent<s_CreatureAnimationController>().animationt["destroy"].length;
			if (this.someFreezeStack.length > 0)
			{
				realanimlength = Global.addPercentOfNumber(realanimlength, Global._icetower_percentslowage);
			}
			yield return new WaitForSeconds(realanimlength - ((this.someFreezeStack.length > 0) ? Global.addPercentOfNumber(0.6f, Global._icetower_percentslowage) : 0.6f));
			this.s_AI_npc_WoodSoldier_command_BeginBeAutomaticBoy();
			if (!this.isFreezed)
			{
				GetComponent<s_NpcParams>().isMoving = true;
			}
			yield return new WaitForSeconds((this.someFreezeStack.length > 0) ? Global.addPercentOfNumber(0.7f, Global._icetower_percentslowage) : 0.7f);
			if (!this.isFreezed)
			{
				GetComponent<s_NpcParams>().isMoving = true;
			}
			this.isDroppingHand = false;
		}
	}

	/// <summary>
	/// Death sequence, started by Update when life_CUR drops to 0 or below. Setting isDead before
	/// the first yield makes Update return early from then on, so this coroutine starts only once.
	/// </summary>
	IEnumerator getToDeath()
	{
		GetComponent<s_NpcParams>().isDead = true;
		GetComponent<s_NpcParams>().isMoving = false;
		if (this._someEmerald != null)
		{
			// The carried emerald is always removed; a dropped replacement is spawned below only
			// if the _emeraldsSteps entry for this row is false.
			DestroyImmediate(this._someEmerald);
		}
		if (GetComponent<s_NpcParams>().isEmerald && !RuntimeServices.ToBool(Global._emeraldsSteps[GetComponent<s_NpcParams>().row.ToString()]))
		{
			// Dropped position from row and cell: row 2 at cell 3 gives x = 41 - 12 = 29 and z =
			// 23 - 8 = 15.
			GameObject someEmerald = (GameObject)Instantiate(Global.gass.Load("common_emeraldback"), new Vector3((float)(41 - GetComponent<s_NpcParams>().cellForward * 4), 0.4f, (float)(23 - GetComponent<s_NpcParams>().row * 4)), Quaternion.identity);
			someEmerald.transform.Find("mesh").GetComponent<s_EmeraldParams>().row = GetComponent<s_NpcParams>().row;
			someEmerald.transform.Find("mesh").GetComponent<s_EmeraldParams>().cell = GetComponent<s_NpcParams>().cellForward;
			// The name joins two integers from Random.Range(1111, 9999), each 1111 to 9998 since
			// the integer upper bound is exclusive, and serves as the key in both emerald tables.
			someEmerald.name = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("emerald_", UnityEngine.Random.Range(1111, 9999).ToString()), "_"), UnityEngine.Random.Range(1111, 9999).ToString());
			Global._battleEmeraldBotleHoverToons.Add(someEmerald.name, someEmerald.transform.Find("mesh").gameObject.GetComponent(typeof(s_EmeraldHoverToon)) as s_EmeraldHoverToon);
			Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[]
			{
				"newbattleemerald",
				someEmerald
			}));
			Global._battleEmeraldBotles.Add(someEmerald.name, someEmerald);
			Global.globalBus.SendMessage("c_GameController_Battle_dropEmeraldTutorial", someEmerald);
		}
		// Resets the animation speed to 1 so the death clip plays even if a freeze had set it to
		// 0.
		if (base.gameObject != null)
		{
			this.isFreezed = false;
			GetComponent<s_CreatureAnimationController>().setSpeedForAnimations(1f);
		}
		Global._playSound(base.gameObject, "sound_obj_npcs_npc_woodsoldier_death");
		iTween.Stop(base.gameObject);
		GetComponent<s_CreatureAnimationController>().setDeathAnimation();
		// Waits the death clip plus 1 s. Until the next line removes it, the mob stays in _mobs
		// flagged isDead, which target searches skip.
		yield return new WaitForSeconds(GetComponent<s_CreatureAnimationController>().animationt["death"].length + 1);
		GameObject somebspGO = Global.TraverseHierarchy(base.transform, "bspdummy");
		if (somebspGO != null)
		{
			DestroyImmediate(somebspGO);
		}
		(Global._mobs[GetComponent<s_NpcParams>().row.ToString()] as Hashtable).Remove(base.gameObject.name);
		// After 3 more seconds, the object goes to AnimationDeathWaiterDestroyer and the marker
		// tiles are removed.
		yield return new WaitForSeconds(3);
		Global.AnimationDeathWaiterDestroyer(base.gameObject, 5);
		if (this.test_tile1 != null)
		{
			DestroyImmediate(this.test_tile1);
		}
		if (this.test_tile2 != null)
		{
			DestroyImmediate(this.test_tile2);
		}
		yield break;
	}

	/// <summary>
	/// Scans this row's _mobs entries, each a Hashtable holding the mob under "go". It returns the
	/// first living, madness-affected mob other than this one (compared by name) that is in the
	/// same cell or in the adjacent cell: one ahead when going forward, one behind when going
	/// backward, and never below cell -1. Hashtable order is unspecified, so with several matches
	/// any one of them may be returned.
	/// </summary>
	public new GameObject getOnDistanceMadnessEnemyForDamaging()
	{
		GameObject result = null;
		Hashtable hashtable = (Hashtable)Global._mobs[GetComponent<s_NpcParams>().row.ToString()];
		foreach (DictionaryEntry dictionaryEntry in hashtable)
		{
			if (!RuntimeServices.EqualityOperator((dictionaryEntry.Value as Hashtable)["go"], null))
			{
				int cellForward = ((dictionaryEntry.Value as Hashtable)["go"] as GameObject).GetComponent<s_NpcParams>().cellForward;
				bool isDead = ((dictionaryEntry.Value as Hashtable)["go"] as GameObject).GetComponent<s_NpcParams>().isDead;
				bool isMadness = ((dictionaryEntry.Value as Hashtable)["go"] as GameObject).GetComponent<s_NpcParams>().isMadness;
				string name = ((dictionaryEntry.Value as Hashtable)["go"] as GameObject).name;
				if (name != base.gameObject.name)
				{
					if (!GetComponent<s_NpcParams>().isForwardGoing)
					{
						bool flag = isDead;
						if (!flag)
						{
							if (isMadness)
							{
								if (cellForward == GetComponent<s_NpcParams>().cellForward || cellForward == GetComponent<s_NpcParams>().cellForward - 1)
								{
									if (cellForward >= -1)
									{
										return (GameObject)(((dictionaryEntry.Value as Hashtable)["go"] as GameObject));
									}
								}
							}
						}
					}
					else
					{
						bool flag2 = isDead;
						if (!flag2)
						{
							if (isMadness)
							{
								// Example: a forward-going mob in cell 5 accepts mobs in cell 5 or
								// 6; going backward it accepts cell 5 or 4.
								if (cellForward == GetComponent<s_NpcParams>().cellForward || cellForward == GetComponent<s_NpcParams>().cellForward + 1)
								{
									if (cellForward >= -1)
									{
										return (GameObject)(((dictionaryEntry.Value as Hashtable)["go"] as GameObject));
									}
								}
							}
						}
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Used while this mob is under madness. It returns the first living, non-madness mob in the
	/// same cell or in cell - 1, whatever the direction. The madness spell sets isForwardGoing
	/// false, so cell - 1 lies in the direction of travel after the spell.
	/// </summary>
	public new GameObject getOnDistanceNotMadnessEnemyForDamaging()
	{
		GameObject result = null;
		Hashtable hashtable = (Hashtable)Global._mobs[GetComponent<s_NpcParams>().row.ToString()];
		foreach (DictionaryEntry dictionaryEntry in hashtable)
		{
			if (!RuntimeServices.EqualityOperator((dictionaryEntry.Value as Hashtable)["go"], null))
			{
				int cellForward = ((dictionaryEntry.Value as Hashtable)["go"] as GameObject).GetComponent<s_NpcParams>().cellForward;
				bool isDead = ((dictionaryEntry.Value as Hashtable)["go"] as GameObject).GetComponent<s_NpcParams>().isDead;
				bool isMadness = ((dictionaryEntry.Value as Hashtable)["go"] as GameObject).GetComponent<s_NpcParams>().isMadness;
				string name = ((dictionaryEntry.Value as Hashtable)["go"] as GameObject).name;
				if (name != base.gameObject.name && !isDead && !isMadness)
				{
					if (cellForward == GetComponent<s_NpcParams>().cellForward || cellForward == GetComponent<s_NpcParams>().cellForward - 1)
					{
						if (cellForward >= -1)
						{
							return (GameObject)(((dictionaryEntry.Value as Hashtable)["go"] as GameObject));
						}
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Chooses the attack target. A mad mob looks only at non-mad mobs and never at towers.
	/// Otherwise mad mobs come first, then towers in the current cell and the next cell in the
	/// direction of travel. A tower whose object is destroyed or whose s_CardParams is marked dead
	/// is skipped.
	/// </summary>
	public new GameObject getOnDistanceEnemyForDamaging()
	{
		if (GetComponent<s_NpcParams>().isMadness)
		{
			GameObject onDistanceNotMadnessEnemyForDamaging = this.getOnDistanceNotMadnessEnemyForDamaging();
			if (!(onDistanceNotMadnessEnemyForDamaging != null))
			{
				return null;
			}
			return onDistanceNotMadnessEnemyForDamaging;
		}
		else
		{
			GameObject onDistanceMadnessEnemyForDamaging = this.getOnDistanceMadnessEnemyForDamaging();
			if (onDistanceMadnessEnemyForDamaging != null)
			{
				return onDistanceMadnessEnemyForDamaging;
			}
			for (int i = 0; i <= 1; i++)
			{
				string key = this.getOnDistanceEnemyForDamagingSubSome(i);
				if (Global._towers.ContainsKey(key))
				{
					GameObject gameObject = (GameObject)(((Hashtable)Global._towers[key])["go"]);
					if (gameObject != null && !gameObject.GetComponent<s_CardParams>().isDead)
					{
						return gameObject;
					}
				}
			}
			return null;
		}
	}

	/// <summary>
	/// Builds the _towers key "row_cell": in row 3 at cell 4, distance 1 gives "3_5" going forward
	/// and "3_3" going backward.
	/// </summary>
	private string getOnDistanceEnemyForDamagingSubSome(int dist)
	{
		return RuntimeServices.op_Addition(RuntimeServices.op_Addition(GetComponent<s_NpcParams>().row.ToString(), "_"), (GetComponent<s_NpcParams>().cellForward + ((!GetComponent<s_NpcParams>().isForwardGoing) ? (-1 * dist) : dist)).ToString());
	}

	/// <summary>
	/// Attack coroutine, started by aiStateMashine after the cooldown flag is cleared. It waits the
	/// attack clip length minus 0.2 s, then deals damage only if the target still exists and this
	/// mob is not frozen or asleep at that moment. Damage is still dealt when the animation was
	/// skipped because the hand was dropping.
	/// </summary>
	public new IEnumerator s_AI_npc_WoodSoldier_command_makeDamageForCurrentTarget()
	{
		if (this._aiCurrentTarget != null && !this.isFreezed)
		{
			GetComponent<s_NpcParams>().isMoving = false;
			Global._playSound(base.gameObject, "sound_obj_npcs_npc_woodsoldier_attack");
			if (!this.isDroppingHand)
			{
				GetComponent<s_CreatureAnimationController>().setIdleAttackAnimation();
			}
			if (!this.isDroppingHand)
			{
				GetComponent<s_CreatureAnimationController>().StartCoroutine_Auto(GetComponent<s_CreatureAnimationController>().setAttackAnimation());
			}
			yield return new WaitForSeconds((float)GetComponent<s_CreatureAnimationController>().animationt["attack"].length - 0.2f);
			if (!this.isFreezed)
			{
				GetComponent<s_NpcParams>().isMoving = true;
			}
			if (this._aiCurrentTarget != null && !this.isFreezed)
			{
				// The roll lies between damage_MIN and damage_MAX and is floored; the drummer
				// bonus is applied before the magic-barrier absorption, so the barrier works on
				// the boosted value.
				int damage = (int)Mathf.FloorToInt((float)UnityEngine.Random.Range(GetComponent<s_NpcParams>().damage_MIN, GetComponent<s_NpcParams>().damage_MAX));
				damage = Global.addDamageBonusFromDrummer(damage);
				damage = Global.absorbDamageForSpellMagicBarrier(damage);
				attackRealTarget(damage);
			}
		}
		yield break;
	}

	/// <summary>
	/// Subtracts damage from the target's life. A target without s_CardParams is treated as a mob
	/// and loses s_NpcParams life. A card whose isPaling is set passes the damage to its palingGO's
	/// card. Life may go below zero here; death is handled by the target's own checks.
	/// </summary>
	private void attackRealTarget(int damage)
	{
		if (this._aiCurrentTarget != null)
		{
			if (this._aiCurrentTarget.GetComponent(typeof(s_CardParams)) as s_CardParams == null)
			{
				this._aiCurrentTarget.GetComponent<s_NpcParams>().life_CUR = this._aiCurrentTarget.GetComponent<s_NpcParams>().life_CUR - damage;
			}
			else if (this._aiCurrentTarget.GetComponent<s_CardParams>().isPaling)
			{
				this._aiCurrentTarget.GetComponent<s_CardParams>().palingGO.GetComponent<s_CardParams>().life_CUR = this._aiCurrentTarget.GetComponent<s_CardParams>().palingGO.GetComponent<s_CardParams>().life_CUR - damage;
			}
			else
			{
				this._aiCurrentTarget.GetComponent<s_CardParams>().life_CUR = this._aiCurrentTarget.GetComponent<s_CardParams>().life_CUR - damage;
			}
		}
	}

	/// <summary>
	/// One AI step. The branch order sets priority: a target first, then the movement cases along
	/// the row. The step in each case runs only while isMoving is true.
	/// </summary>
	public void aiStateMashine()
	{
		if (Global._isTutorial_woodsoldier_stop)
		{
			return;
		}
		// Must run first, because the target search and every branch below read cellForward.
		calculateCurrentCells();
		if (this.test_tile1 != null)
		{
			DestroyImmediate(this.test_tile1);
		}
		if (this.test_tile2 != null)
		{
			DestroyImmediate(this.test_tile2);
		}
		// Marker tiles are rebuilt every run at the forward and backward cells.
		this.test_tile1 = Global.testDrawTileUnderNpc(GetComponent<s_NpcParams>().row, GetComponent<s_NpcParams>().cellForward);
		this.test_tile2 = Global.testDrawTileUnderNpc(GetComponent<s_NpcParams>().row, GetComponent<s_NpcParams>().cellBackward);
		this._aiCurrentTarget = this.getOnDistanceEnemyForDamaging();
		if (this._aiCurrentTarget != null)
		{
			// Range is measured from a point shifted by xcenteroffset toward the front (minus x
			// when going forward, plus x when going backward), and only the test for the current
			// direction can pass.
			bool flag = Vector3.Distance(this._aiCurrentTarget.transform.position, new Vector3(base.gameObject.transform.position.x - GetComponent<s_NpcParams>().xcenteroffset, base.gameObject.transform.position.y, base.gameObject.transform.position.z)) <= GetComponent<s_NpcParams>().distanceAttack && GetComponent<s_NpcParams>().isForwardGoing;
			bool flag2 = Vector3.Distance(this._aiCurrentTarget.transform.position, new Vector3(base.gameObject.transform.position.x + GetComponent<s_NpcParams>().xcenteroffset, base.gameObject.transform.position.y, base.gameObject.transform.position.z)) <= GetComponent<s_NpcParams>().distanceAttack && !GetComponent<s_NpcParams>().isForwardGoing;
			if (!flag && !flag2)
			{
				// Out of range: a new linear tween toward the target's current position starts on
				// each run, so the path follows a moving target.
				if (GetComponent<s_NpcParams>().isMoving)
				{
					this.makeStepToAttackingTarget();
				}
			}
			else if (this.creatureCanAttack && !this.isDroppingHand && GetComponent<s_NpcParams>().isMoving)
			{
				// In range with the cooldown ready: the tween stops and the cooldown restarts
				// before the attack coroutine begins. In range but unable to attack: the mob just
				// stands still.
				iTween.Stop(base.gameObject);
				this.creatureCanAttack = false;
				this.creatureCanAttackTime = Time.time;
				StartCoroutine_Auto(s_AI_npc_WoodSoldier_command_makeDamageForCurrentTarget());
			}
			else
			{
				iTween.Stop(base.gameObject);
			}
		}
		else if (GetComponent<s_NpcParams>().cellForward > -4 && GetComponent<s_NpcParams>().isMadness && !GetComponent<s_NpcParams>().isForwardGoing)
		{
			if (GetComponent<s_NpcParams>().isMoving)
			{
				this.makeStepBackward();
			}
		}
		else if (GetComponent<s_NpcParams>().cellForward <= 8 && GetComponent<s_NpcParams>().isForwardGoing)
		{
			if (GetComponent<s_NpcParams>().isMoving)
			{
				this.makeStepForward();
			}
		}
		else if (Global._battleEmeralds.ContainsKey(GetComponent<s_NpcParams>().row.ToString()) && RuntimeServices.ToBool(((Hashtable)Global._battleEmeralds[GetComponent<s_NpcParams>().row.ToString()])["exists"]) && GetComponent<s_NpcParams>().cellForward > 8)
		{
			if (GetComponent<s_NpcParams>().isMoving)
			{
				this.makeEmeraldOnTopOfMob();
			}
		}
		else if (GetComponent<s_NpcParams>().isForwardGoing)
		{
			if (GetComponent<s_NpcParams>().isMoving)
			{
				this.makeStepForwardToEmeraldCastle();
			}
		}
		else if (GetComponent<s_NpcParams>().cellForward > -4 && !GetComponent<s_NpcParams>().isForwardGoing)
		{
			if (GetComponent<s_NpcParams>().isMoving)
			{
				this.makeStepBackward();
			}
		}
		else if (GetComponent<s_NpcParams>().cellForward <= -4 && !GetComponent<s_NpcParams>().isForwardGoing)
		{
			if (GetComponent<s_NpcParams>().isEmerald)
			{
				((Hashtable)Global._battleEmeralds[GetComponent<s_NpcParams>().row.ToString()])["onthefield"] = false;
			}
			GetComponent<s_NpcParams>().isMoving = false;
			iTween.Stop(base.gameObject);
			GetComponent<s_NpcParams>().isDead = true;
			UnityEngine.Object.Destroy(base.gameObject);
			(Global._mobs[GetComponent<s_NpcParams>().row.ToString()] as Hashtable).Remove(base.gameObject.name);
		}
		// Any run with an emerald-carrying, backward-going mob at cell -1 or lower clears
		// "onthefield" for its row, whichever branch ran above.
		if (GetComponent<s_NpcParams>().cellForward <= -1 && !GetComponent<s_NpcParams>().isForwardGoing && GetComponent<s_NpcParams>().isEmerald)
		{
			((Hashtable)Global._battleEmeralds[GetComponent<s_NpcParams>().row.ToString()])["onthefield"] = false;
		}
		this.automaticMashineIntervalReal = UnityEngine.Random.Range(this.automaticMashineIntervalMin, this.automaticMashineIntervalMax);
	}

	/// <summary>
	/// Takes the row's emerald: clears "exists", destroys its object, turns the mob back, parents a
	/// new emerald 6 units above it so that it moves with the mob, and starts the first backward
	/// step at once.
	/// </summary>
	private void makeEmeraldOnTopOfMob()
	{
		((Hashtable)Global._battleEmeralds[GetComponent<s_NpcParams>().row.ToString()])["exists"] = false;
		UnityEngine.Object.Destroy((UnityEngine.Object)((Hashtable)Global._battleEmeralds[GetComponent<s_NpcParams>().row.ToString()])["go"]);
		GetComponent<s_NpcParams>().isForwardGoing = false;
		GetComponent<s_NpcParams>().isEmerald = true;
		this._someEmerald = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("common_emerald"), Vector3.zero, Quaternion.identity);
		this._someEmerald.transform.parent = base.gameObject.transform;
		this._someEmerald.transform.localPosition = new Vector3(0f, 6f, 0f);
		this.makeStepBackward();
	}

	/// <summary>
	/// Tween time is distance divided by walkSpeed, which keeps the speed constant; a distance of 6
	/// at walkSpeed 2 gives a 3 s linear move. A later walkSpeed change applies only to tweens
	/// started afterwards.
	/// </summary>
	private void makeStepToAttackingTarget()
	{
		GetComponent<s_NpcParams>().isMoving = true;
		iTween.Stop(this.gameObject);
		Vector3 position = this._aiCurrentTarget.transform.position;
		float num = Vector3.Distance(position, this.gameObject.transform.position);
		this.gameObject.transform.LookAt(new Vector3(position.x, this.gameObject.transform.position.y, position.z));
		iTween.MoveTo(this.gameObject, new Hash
		{
			{
				"x",
				position.x
			},
			{
				"y",
				position.y
			},
			{
				"z",
				position.z
			},
			{
				"time",
				num * 1f / (GetComponent<s_NpcParams>().walkSpeed * 1f)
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
		if (!GetComponent<s_NpcParams>().isDead)
		{
			GetComponent<s_CreatureAnimationController>().setWalkAnimation();
		}
	}

	/// <summary>
	/// If this row's emerald is flagged "onthefield", that run clears the flag, records the time
	/// and asks the controller to explode it, and the mob does not move. Otherwise it walks to a
	/// fixed world position.
	/// </summary>
	private void makeStepForwardToEmeraldCastle()
	{
		if (RuntimeServices.ToBool(((Hashtable)Global._battleEmeralds[GetComponent<s_NpcParams>().row.ToString()])["onthefield"]))
		{
			Global._letNotLooseBattleTime = Time.time;
			((Hashtable)Global._battleEmeralds[GetComponent<s_NpcParams>().row.ToString()])["onthefield"] = false;
			Global.globalBus.SendMessage("c_GameController_Battle_command_LetEmeraldExplodeOnBattleRow", GetComponent<s_NpcParams>().row);
			return;
		}
		GetComponent<s_NpcParams>().isMoving = true;
		iTween.Stop(this.gameObject);
		Vector3 position = new Vector3(-0.9429848f, 0f, 15.65416f);
		float num = Vector3.Distance(position, this.gameObject.transform.position);
		this.gameObject.transform.LookAt(new Vector3(position.x, this.gameObject.transform.position.y, position.z));
		iTween.MoveTo(this.gameObject, new Hash
		{
			{
				"x",
				position.x
			},
			{
				"y",
				position.y
			},
			{
				"z",
				position.z
			},
			{
				"time",
				num * 1f / (GetComponent<s_NpcParams>().walkSpeed * 1f)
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
		if (!GetComponent<s_NpcParams>().isDead)
		{
			GetComponent<s_CreatureAnimationController>().setWalkAnimation();
		}
		// The loss message is sent on every run while no fade counter is active and more than 4 s
		// have passed since the last emerald explosion on any row.
		if (!Global._isFadeDownCounterForLooseBattleGame && Time.time - Global._letNotLooseBattleTime > 4f)
		{
			Global.globalBus.SendMessage("c_GameController_Battle_command_LetLooseBattleGame");
		}
	}

	/// <summary>
	/// Tweens to the centre of the next cell (cellForward + 1); a scared mob targets its current
	/// cell, which only re-centres it there. Each run retargets from the cell the mob occupies at
	/// that moment.
	/// </summary>
	private void makeStepForward()
	{
		GetComponent<s_NpcParams>().isMoving = true;
		iTween.Stop(this.gameObject);
		int row = GetComponent<s_NpcParams>().row;
		int num = GetComponent<s_NpcParams>().cellForward;
		if (GetComponent<s_NpcParams>().isScared)
		{
			num += 0;
		}
		else
		{
			num++;
		}
		Vector3 vector3OfTileByRowCol = Global.getVector3OfTileByRowCol(row, num, false, false);
		float num2 = Vector3.Distance(vector3OfTileByRowCol, this.gameObject.transform.position);
		this.gameObject.transform.LookAt(new Vector3(vector3OfTileByRowCol.x, this.gameObject.transform.position.y, vector3OfTileByRowCol.z));
		iTween.MoveTo(this.gameObject, new Hash
		{
			{
				"x",
				vector3OfTileByRowCol.x
			},
			{
				"y",
				vector3OfTileByRowCol.y
			},
			{
				"z",
				vector3OfTileByRowCol.z
			},
			{
				"time",
				num2 * 1f / (GetComponent<s_NpcParams>().walkSpeed * 1f)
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
		if (!GetComponent<s_NpcParams>().isDead)
		{
			GetComponent<s_CreatureAnimationController>().setWalkAnimation();
		}
	}

	/// <summary>
	/// Mirror of makeStepForward toward cellForward - 1; a scared mob stays on its current cell.
	/// </summary>
	private void makeStepBackward()
	{
		GetComponent<s_NpcParams>().isMoving = true;
		iTween.Stop(this.gameObject);
		int row = GetComponent<s_NpcParams>().row;
		int num = GetComponent<s_NpcParams>().cellForward;
		if (GetComponent<s_NpcParams>().isScared)
		{
			num -= 0;
		}
		else
		{
			num--;
		}
		Vector3 vector3OfTileByRowCol = Global.getVector3OfTileByRowCol(row, num, false, false);
		float num2 = Vector3.Distance(vector3OfTileByRowCol, this.gameObject.transform.position);
		this.gameObject.transform.LookAt(new Vector3(vector3OfTileByRowCol.x, this.gameObject.transform.position.y, vector3OfTileByRowCol.z));
		iTween.MoveTo(this.gameObject, new Hash
		{
			{
				"x",
				vector3OfTileByRowCol.x
			},
			{
				"y",
				vector3OfTileByRowCol.y
			},
			{
				"z",
				vector3OfTileByRowCol.z
			},
			{
				"time",
				num2 * 1f / (GetComponent<s_NpcParams>().walkSpeed * 1f)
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
		if (!GetComponent<s_NpcParams>().isDead)
		{
			GetComponent<s_CreatureAnimationController>().setWalkAnimation();
		}
	}

	/// <summary>
	/// Computes the cell from a point shifted by xcenteroffset toward the direction of travel. When
	/// the cell changes, the old one becomes cellBackward.
	/// </summary>
	private void calculateCurrentCells()
	{
		int num = Global.getCellByVector3(new Vector3(this.gameObject.transform.position.x - GetComponent<s_NpcParams>().xcenteroffset * ((!GetComponent<s_NpcParams>().isForwardGoing) ? -1 : 1), this.gameObject.transform.position.y, this.gameObject.transform.position.z), false);
		if (num != GetComponent<s_NpcParams>().cellForward)
		{
			GetComponent<s_NpcParams>().cellBackward = GetComponent<s_NpcParams>().cellForward;
			// A dropped emerald lying in the new cell on this row is picked up: the mob turns
			// back, carries a fresh emerald and destroys the dropped one. Only the first match is
			// taken.
			IEnumerator enumerator = Global._battleEmeraldBotles.GetEnumerator();
			while (enumerator.MoveNext())
			{
				DictionaryEntry dictionaryEntry = (DictionaryEntry)enumerator.Current;
				if (!RuntimeServices.EqualityOperator(dictionaryEntry.Value, null))
				{
					if ((dictionaryEntry.Value as GameObject).transform.Find("mesh").GetComponent<s_EmeraldParams>().cell == num && (dictionaryEntry.Value as GameObject).transform.Find("mesh").GetComponent<s_EmeraldParams>().row == GetComponent<s_NpcParams>().row)
					{
						GetComponent<s_NpcParams>().cellForward = num;
						GetComponent<s_NpcParams>().isForwardGoing = false;
						GetComponent<s_NpcParams>().isEmerald = true;
						this._someEmerald = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("common_emerald"), Vector3.zero, Quaternion.identity);
						this._someEmerald.transform.parent = base.gameObject.transform;
						this._someEmerald.transform.localPosition = new Vector3(0f, 6f, 0f);
						GetComponent<s_NpcParams>().cellForward = num;
						UnityEngine.Object.Destroy((UnityEngine.Object)dictionaryEntry.Value);
						break;
					}
				}
			}
		}
		// cellForward is always written here, whether or not the cell changed.
		GetComponent<s_NpcParams>().cellForward = num;
	}

	/// <summary>
	/// Per-frame driver. Dead mobs do nothing. The tutorial stop flag halts and idles the mob. The
	/// life check runs every 0.2 s. While automatic mode is off or a hand drop is in progress, the
	/// state machine does not run and the cooldown flag does not flip.
	/// </summary>
	public new void Update()
	{
		if (GetComponent<s_NpcParams>().isDead)
		{
			return;
		}
		if (Global._isTutorial_woodsoldier_stop)
		{
			iTween.Stop(this.gameObject);
			GetComponent<s_CreatureAnimationController>().setIdleAnimation();
			return;
		}
		if (Time.time - this.deathCheckTime > 0.2f)
		{
			if (GetComponent<s_NpcParams>().life_CUR <= 0)
			{
				StartCoroutine_Auto(this.getToDeath());
			}
			this.deathCheckTime = Time.time;
		}
		if (!this.isAutomaticMode || this.isDroppingHand)
		{
			return;
		}
		if (Time.time - this.lastAutomaticMashineTime > this.automaticMashineIntervalReal)
		{
			this.aiStateMashine();
			this.lastAutomaticMashineTime = Time.time;
		}
		// Example: speedAttack 1 and a 0.8 s attack clip let the mob attack again 1.8 s after the
		// last attack started. A cooldown that runs out while the AI is paused flips on the first
		// frame after it resumes.
		if (!this.creatureCanAttack && Time.time - this.creatureCanAttackTime > GetComponent<s_NpcParams>().speedAttack + GetComponent<s_CreatureAnimationController>().animationt["attack"].length)
		{
			this.creatureCanAttack = true;
			this.creatureCanAttackTime = Time.time;
		}
	}

	/// <summary>
	/// Timestamps the restart so the first state-machine run comes one fresh random interval later.
	/// </summary>
	public new void s_AI_npc_WoodSoldier_command_BeginBeAutomaticBoy()
	{
		this.automaticMashineIntervalReal = UnityEngine.Random.Range(this.automaticMashineIntervalMin, this.automaticMashineIntervalMax);
		this.isAutomaticMode = true;
		this.lastAutomaticMashineTime = Time.time;
	}

	public new void s_AI_npc_WoodSoldier_command_StopBeAutomaticBoy()
	{
		this.isAutomaticMode = false;
		this.lastAutomaticMashineTime = Time.time;
	}

	/// <summary>
	/// Full freeze. Animation speed drops to 0, and the AI and movement stop for
	/// spellhash["duration"], parsed from text with the invariant culture so that "2.5" reads as
	/// 2.5 in any locale. When another freeze is still counted, only this effect is faded out.
	/// Otherwise isFrozen clears and the captured walkAnimationSpeed is restored. The AI and
	/// movement resume only if the mob is not asleep; while it is asleep, isFreezed stays set and
	/// the sleep's own end resumes the mob.
	/// </summary>
	public new IEnumerator s_AI_npc_WoodSoldier_SPELL_spellfreezing(Hashtable spellhash)
	{
		if (base.gameObject != null && !GetComponent<s_NpcParams>().isDead)
		{
			this.isFreezed = true;
			GetComponent<s_NpcParams>().isFrozen = true;
			freezeSpellCount++;
			GameObject someFreezeFX = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellfreezing"), base.transform.position, Quaternion.identity);
			someFreezeFX.transform.parent = Global.TraverseHierarchy(base.transform, "HITPOINT").transform;
			someFreezeFX.transform.localPosition = Vector3.zero;
			someFreezeFX.transform.localEulerAngles = Vector3.zero;
			someFreezeFX.transform.localScale = new Vector3(1f, 1f, 1f);
			// Captured before the speed is set to 0, so the value restored at the end is the
			// pre-freeze one.
			float prewalkspeed = GetComponent<s_NpcParams>().walkAnimationSpeed;
			GetComponent<s_CreatureAnimationController>().setSpeedForAnimations(0);
			GetComponent<s_NpcParams>().isMoving = false;
			this.s_AI_npc_WoodSoldier_command_StopBeAutomaticBoy();
			iTween.Stop(base.gameObject);
			yield return new WaitForSeconds(float.Parse((string)RuntimeServices.Coerce(spellhash["duration"], typeof(string)), System.Globalization.CultureInfo.InvariantCulture));
			freezeSpellCount--;
			if (freezeSpellCount > 0)
			{
				// The effect is parented to the HITPOINT child; its emitters are turned off and it
				// is handed to WaiterDestroyer with 10 so that the particles fade out.
				if (someFreezeFX != null) Global.TurnOffEmittersHierarchy(someFreezeFX.transform);
				if (someFreezeFX != null) Global.WaiterDestroyer(someFreezeFX, 10);
				yield break;
			}
			if (!GetComponent<s_NpcParams>().isSlept)
			{
				GetComponent<s_NpcParams>().isMoving = true;
			}
			if (base.gameObject != null)
			{
				if (!GetComponent<s_NpcParams>().isSlept)
				{
					this.isFreezed = false;
				}
				GetComponent<s_NpcParams>().isFrozen = false;
				GetComponent<s_CreatureAnimationController>().setSpeedForAnimations(prewalkspeed);
				if (!GetComponent<s_NpcParams>().isSlept)
				{
					this.s_AI_npc_WoodSoldier_command_BeginBeAutomaticBoy();
				}
			}
			if (someFreezeFX != null)
			{
				Global.TurnOffEmittersHierarchy(someFreezeFX.transform);
			}
			if (someFreezeFX != null)
			{
				Global.WaiterDestroyer(someFreezeFX, 10f);
			}
		}
		yield break;
	}

	/// <summary>
	/// Sleep works like the full freeze but plays the idle animation instead of zeroing the
	/// animation speed. At the end it resumes the AI only if no full freeze is active. There is no
	/// counter: with two overlapping sleeps, the first one to finish clears isSlept and resumes the
	/// mob.
	/// </summary>
	public new IEnumerator s_AI_npc_WoodSoldier_POPPY_sleep(float duration)
	{
		if (base.gameObject != null && !GetComponent<s_NpcParams>().isDead)
		{
			this.isFreezed = true;
			GetComponent<s_NpcParams>().isSlept = true;
			GameObject someFreezeFX = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellsleeping"), base.transform.position, Quaternion.identity);
			someFreezeFX.transform.parent = Global.TraverseHierarchy(base.transform, "HITPOINT").transform;
			someFreezeFX.transform.localPosition = Vector3.zero;
			someFreezeFX.transform.localEulerAngles = Vector3.zero;
			someFreezeFX.transform.localScale = new Vector3(1f, 1f, 1f);
			GetComponent<s_CreatureAnimationController>().setIdleAnimation();
			GetComponent<s_NpcParams>().isMoving = false;
			this.s_AI_npc_WoodSoldier_command_StopBeAutomaticBoy();
			iTween.Stop(base.gameObject);
			yield return new WaitForSeconds(duration);
			if (!GetComponent<s_NpcParams>().isFrozen)
			{
				GetComponent<s_NpcParams>().isMoving = true;
			}
			if (base.gameObject != null)
			{
				if (!GetComponent<s_NpcParams>().isFrozen)
				{
					this.isFreezed = false;
				}
				GetComponent<s_NpcParams>().isSlept = false;
				if (!GetComponent<s_NpcParams>().isFrozen)
				{
					this.s_AI_npc_WoodSoldier_command_BeginBeAutomaticBoy();
				}
			}
			if (someFreezeFX != null)
			{
				Global.TurnOffEmittersHierarchy(someFreezeFX.transform);
			}
			if (someFreezeFX != null)
			{
				Global.WaiterDestroyer(someFreezeFX, 10f);
			}
		}
		yield break;
	}

	/// <summary>
	/// Tower slow, ignored while the mob is fully frozen or asleep. Each call pushes one entry and
	/// applies the slowed walk and animation speeds; base values come back only when the stack is
	/// empty. With slows of 2 s and 3 s, the mob is still slowed at 2 s and restored at 3 s. The
	/// animation speed is not restored while a full freeze is active.
	/// </summary>
	public new IEnumerator s_AI_npc_WoodSoldier_TOWER_somefreeze(float duration)
	{
		if (base.gameObject != null && !GetComponent<s_NpcParams>().isDead && !this.isFreezed)
		{
			this.someFreezeStack.Push(true);
			GameObject someFreezeFX = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellfreezing"), base.transform.position, Quaternion.identity);
			someFreezeFX.transform.parent = Global.TraverseHierarchy(base.transform, "HITPOINT").transform;
			someFreezeFX.transform.localPosition = Vector3.zero;
			someFreezeFX.transform.localEulerAngles = Vector3.zero;
			someFreezeFX.transform.localScale = new Vector3(1f, 1f, 1f);
			GetComponent<s_CreatureAnimationController>().setSpeedForAnimations(GetComponent<s_NpcParams>().someFreezeWalkAnimationSpeed);
			GetComponent<s_NpcParams>().walkSpeed = GetComponent<s_NpcParams>().someFreezeWalkSpeed;
			yield return new WaitForSeconds(duration);
			this.someFreezeStack.Pop();
			if (base.gameObject != null && this.someFreezeStack.length <= 0)
			{
				if (!GetComponent<s_NpcParams>().isFrozen)
				{
					GetComponent<s_CreatureAnimationController>().setSpeedForAnimations(GetComponent<s_NpcParams>().etalonWalkAnimationSpeed);
				}
				GetComponent<s_NpcParams>().walkSpeed = GetComponent<s_NpcParams>().etalonWalkSpeed;
			}
			if (someFreezeFX != null)
			{
				Global.TurnOffEmittersHierarchy(someFreezeFX.transform);
			}
			if (someFreezeFX != null)
			{
				Global.WaiterDestroyer(someFreezeFX, 10f);
			}
		}
		yield break;
	}

	/// <summary>
	/// Applies once per mob. It turns the mob backward and registers the effect with the destroy
	/// controller before setting isMadness. From then on the target search looks only at non-mad
	/// mobs and ignores towers.
	/// </summary>
	public new void s_AI_npc_WoodSoldier_SPELL_spellmadness(Hashtable spellhash)
	{
		if (base.gameObject != null && !GetComponent<s_NpcParams>().isDead && !GetComponent<s_NpcParams>().isMadness)
		{
			GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellmadness"), base.transform.position, Quaternion.identity);
			gameObject.transform.parent = Global.TraverseHierarchy(base.transform, "HITPOINT").transform;
			gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
			gameObject.transform.localEulerAngles = Vector3.zero;
			gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			GetComponent<s_NpcParams>().isForwardGoing = false;
			Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[]
			{
				"newbattleeffects",
				gameObject
			}));
			if (base.gameObject != null && !GetComponent<s_NpcParams>().isDead)
			{
				GetComponent<s_NpcParams>().isMadness = true;
			}
		}
	}

	/// <summary>
	/// Removes the mob at once. It is taken out of _mobs before DestroyImmediate, because the name
	/// and components are gone after that call.
	/// </summary>
	public new void s_AI_npc_WoodSoldier_command_beeaten()
	{
		this.s_AI_npc_WoodSoldier_command_StopBeAutomaticBoy();
		GetComponent<s_NpcParams>().isDead = true;
		(Global._mobs[GetComponent<s_NpcParams>().row.ToString()] as Hashtable).Remove(base.gameObject.name);
		if (base.gameObject != null)
		{
			DestroyImmediate(base.gameObject);
		}
	}

	public new void Main()
	{
	}
}
