/*
 * Drives one battle NPC along a grid row, keeping most of its state on the sibling s_NpcParams
 * component and in the shared Global tables _mobs, _battleEmeralds, _battleEmeraldBotles and
 * _towers. Update polls life every 0.2 seconds. While automatic mode is on, Update runs
 * aiStateMashine after a random interval. Each tick recomputes the cell, picks a target, and then
 * either attacks, walks with iTween, picks up an emerald or leaves the field. The hit, hand-drop,
 * freeze, sleep and tower-slow coroutines pause automatic mode through the Stop command and resume
 * it through the Begin command. They coordinate through isFreezed, isUnderStrike, isDroppingHand
 * and the s_NpcParams flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class s_AI_npc_WoodGeneral : MonoBehaviour
{
	/// <summary>
	/// Cleared when an attack starts; Update sets it back once speedAttack plus the "attack" clip
	/// length has passed since creatureCanAttackTime.
	/// </summary>
	public bool creatureCanAttack = true;

	/// <summary>
	/// Time the current attack cooldown started; Update compares it against speedAttack plus the
	/// attack clip length.
	/// </summary>
	private float creatureCanAttackTime;

	/// <summary>
	/// Lower bound for Random.Range when rolling the delay between state machine ticks; with both
	/// bounds at 0.2 the delay is always 0.2 seconds.
	/// </summary>
	public float automaticMashineIntervalMin = 0.2f;

	public float automaticMashineIntervalMax = 0.2f;

	/// <summary>
	/// Update runs aiStateMashine only while this is true; the Begin and Stop commands set and
	/// clear it.
	/// </summary>
	private bool isAutomaticMode;

	/// <summary>
	/// Time of the last state machine tick; the next tick runs once more than
	/// automaticMashineIntervalReal has passed since this.
	/// </summary>
	private float lastAutomaticMashineTime;

	/// <summary>
	/// Delay currently in use, rerolled by the Begin command and at the end of every tick.
	/// </summary>
	private float automaticMashineIntervalReal;

	/// <summary>
	/// Target chosen on the latest tick. The attack coroutine reads it again after its wait, by
	/// which time the object may be gone, hence the null checks there.
	/// </summary>
	private GameObject _aiCurrentTarget;

	/// <summary>
	/// Lets Update poll life_CUR at most once every 0.2 seconds instead of every frame.
	/// </summary>
	private float deathCheckTime;

	public bool hasHand = true;

	/// <summary>
	/// True during the hand-drop coroutine; blocks automatic ticks in Update, new attacks and hit
	/// reactions.
	/// </summary>
	public bool isDroppingHand;

	/// <summary>
	/// Set by the full freeze spell and by sleep; blocks hit reactions, hand drops, attack damage
	/// and new tower slows.
	/// </summary>
	public bool isFreezed;

	/// <summary>
	/// Keeps hit reactions from overlapping: a hit arriving while this is true is ignored.
	/// </summary>
	public bool isUnderStrike;

	/// <summary>
	/// Counts running spellfreezing coroutines so that only the last one to finish unfreezes the
	/// NPC.
	/// </summary>
	private int freezeSpellCount = 0;
	/// <summary>
	/// One entry per running tower slow; a non-zero length lengthens hit and hand-drop waits by
	/// Global._icetower_percentslowage and marks the NPC as slowed.
	/// </summary>
	public Array someFreezeStack = new Array();

	/// <summary>
	/// Emerald model carried 6 units above the NPC while isEmerald is set; getToDeath removes it.
	/// </summary>
	public GameObject _someEmerald;

	/// <summary>
	/// Debug tiles drawn under cellForward and cellBackward; each tick replaces them, and
	/// getToDeath removes them at the end.
	/// </summary>
	private GameObject test_tile1;

	private GameObject test_tile2;

	/// <summary>
	/// Stamps both timers so the first tick and the first cooldown are measured from spawn.
	/// </summary>
	public virtual void Start()
	{
		creatureCanAttackTime = Time.time;
		lastAutomaticMashineTime = Time.time;
	}

	/// <summary>
	/// Restarting the timer here makes the first tick after resuming wait a full fresh interval.
	/// </summary>
	public virtual void s_AI_npc_WoodGeneral_command_BeginBeAutomaticBoy()
	{
		automaticMashineIntervalReal = UnityEngine.Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);
		isAutomaticMode = true;
		lastAutomaticMashineTime = Time.time;
	}

	public virtual void s_AI_npc_WoodGeneral_command_StopBeAutomaticBoy()
	{
		isAutomaticMode = false;
		lastAutomaticMashineTime = Time.time;
	}

	/// <summary>
	/// Branch order matters. A target in the row always wins. Without one, a maddened,
	/// backward-going NPC retreats while cellForward is above -4. A forward-going NPC steps forward
	/// up to cell 8. Past cell 8 it takes the row's emerald if that emerald still exists, and
	/// otherwise marches on the castle. A backward-going NPC retreats until cell -4 and then leaves
	/// the field.
	/// </summary>
	private void aiStateMashine()
	{
		// Cells must be refreshed first, because the debug tiles, the target search and every
		// branch below read cellForward.
		calculateCurrentCells();
		if (test_tile1 != null)
		{
			DestroyImmediate(test_tile1);
		}
		if (test_tile2 != null)
		{
			DestroyImmediate(test_tile2);
		}
		test_tile1 = Global.testDrawTileUnderNpc(((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row, ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward);
		test_tile2 = Global.testDrawTileUnderNpc(((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row, ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellBackward);
		// Re-chosen on every tick, so a target that dies or moves away is dropped on the next
		// tick.
		_aiCurrentTarget = getOnDistanceEnemyForDamaging();
		if (_aiCurrentTarget != null)
		{
			// Range is measured from the NPC position shifted along x by xcenteroffset: minus the
			// offset when going forward, plus it when going backward. Example: at x 10 with offset
			// 1 going forward, distance is taken from x 9; if it exceeds distanceAttack, the NPC
			// walks toward the target instead of attacking.
			if ((!(Vector3.Distance(_aiCurrentTarget.transform.position, new Vector3(this.gameObject.transform.position.x - ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).xcenteroffset, this.gameObject.transform.position.y, this.gameObject.transform.position.z)) <= ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).distanceAttack) && ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing) || (!(Vector3.Distance(_aiCurrentTarget.transform.position, new Vector3(this.gameObject.transform.position.x + ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).xcenteroffset, this.gameObject.transform.position.y, this.gameObject.transform.position.z)) <= ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).distanceAttack) && !((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing))
			{
				// Only walks while isMoving holds; hit, freeze and sleep clear it so the NPC stays
				// put.
				if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving)
				{
					makeStepToAttackingTarget();
				}
			}
			else if (creatureCanAttack && !isDroppingHand && ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving)
			{
				// In range and off cooldown: halt the walk, start the cooldown, then run the
				// attack coroutine.
				iTween.Stop(this.gameObject);
				creatureCanAttack = false;
				creatureCanAttackTime = Time.time;
				StartCoroutine(s_AI_npc_WoodGeneral_command_makeDamageForCurrentTarget());
			}
			else
			{
				// In range but cooling down or dropping the hand: just stand still until the next
				// tick.
				iTween.Stop(this.gameObject);
			}
		}
		else if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward > -4 && ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMadness && !((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing)
		{
			// Maddened NPCs with no target retreat; this branch comes before the forward branch.
			if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving)
			{
				makeStepBackward();
			}
		}
		else if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward <= 8 && ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing)
		{
			// Forward-going NPCs advance one cell per tick while cellForward is 8 or less.
			if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving)
			{
				makeStepForward();
			}
		}
		else if (Global._battleEmeralds.ContainsKey(((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row.ToString()) && RuntimeServices.ToBool(((Hashtable)Global._battleEmeralds[((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row.ToString()])["exists"]) && ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward > 8)
		{
			// Past cell 8 with the row's emerald still marked "exists", the NPC grabs it and turns
			// back.
			if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving)
			{
				makeEmeraldOnTopOfMob();
			}
		}
		else if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing)
		{
			// Past cell 8 and the emerald is gone: walk to the fixed castle point.
			if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving)
			{
				makeStepForwardToEmeraldCastle();
			}
		}
		else if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward > -4 && !((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing)
		{
			// Backward-going NPCs retreat cell by cell until they pass cell -4.
			if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving)
			{
				makeStepBackward();
			}
		}
		else if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward <= -4 && !((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing)
		{
			// At cell -4 or beyond while going backward, the NPC leaves the field. It clears the
			// row's "onthefield" flag if it carries the emerald, marks itself dead and is removed
			// from its row in Global._mobs. Unity's Destroy takes effect after the frame, so the
			// GetComponent calls that follow still work in this call.
			if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isEmerald)
			{
				((Hashtable)Global._battleEmeralds[((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row.ToString()])["onthefield"] = false;
			}
			((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = false;
			iTween.Stop(this.gameObject);
			((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isDead = true;
			UnityEngine.Object.Destroy(this.gameObject);
			((Hashtable)Global._mobs[((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row.ToString()]).Remove(this.gameObject.name);
		}
		// A retreating carrier clears "onthefield" earlier, once it reaches cell -1.
		if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward <= -1 && !((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing && ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isEmerald)
		{
			((Hashtable)Global._battleEmeralds[((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row.ToString()])["onthefield"] = false;
		}
		// Reroll so ticks do not stay in lockstep when min and max differ.
		automaticMashineIntervalReal = UnityEngine.Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);
	}

	/// <summary>
	/// Marks the row's emerald as taken and destroys its scene object. Turns the NPC back, attaches
	/// a carried emerald model and starts the first backward step straight away.
	/// </summary>
	private void makeEmeraldOnTopOfMob()
	{
		((Hashtable)Global._battleEmeralds[((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row.ToString()])["exists"] = false;
		UnityEngine.Object.Destroy((UnityEngine.Object)((Hashtable)Global._battleEmeralds[((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row.ToString()])["go"]);
		((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing = false;
		((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isEmerald = true;
		_someEmerald = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("common_emerald"), Vector3.zero, Quaternion.identity);
		_someEmerald.transform.parent = this.gameObject.transform;
		_someEmerald.transform.localPosition = new Vector3(0f, 6f, 0f);
		makeStepBackward();
	}

	/// <summary>
	/// Tween time is distance divided by walkSpeed with linear easing, so speed stays constant;
	/// e.g. 6 units at walkSpeed 2 takes 3 seconds. Each tick stops and restarts the tween toward
	/// the target's current position.
	/// </summary>
	private void makeStepToAttackingTarget()
	{
		((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = true;
		iTween.Stop(this.gameObject);
		Vector3 vector = _aiCurrentTarget.transform.position;
		float num = Vector3.Distance(vector, this.gameObject.transform.position);
		// Looking at a point at the NPC's own height turns it only about the vertical axis.
		this.gameObject.transform.LookAt(new Vector3(vector.x, this.gameObject.transform.position.y, vector.z));
		iTween.MoveTo(this.gameObject, iTween.Hash("x", vector.x, "y", vector.y, "z", vector.z, "time", num * 1f / (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).walkSpeed * 1f), "delay", 0, "easetype", "linear"));
		if (!((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isDead)
		{
			((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setWalkAnimation();
		}
	}

	private void makeStepForwardToEmeraldCastle()
	{
		// If a carrier of the row's emerald is still on the field, the NPC does not advance. It
		// records the time, clears the flag and asks the game controller to explode the emerald on
		// this row.
		if (RuntimeServices.ToBool(((Hashtable)Global._battleEmeralds[((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row.ToString()])["onthefield"]))
		{
			Global._letNotLooseBattleTime = Time.time;
			((Hashtable)Global._battleEmeralds[((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row.ToString()])["onthefield"] = false;
			Global.globalBus.SendMessage("c_GameController_Battle_command_LetEmeraldExplodeOnBattleRow", ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row);
			return;
		}
		((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = true;
		iTween.Stop(this.gameObject);
		// Fixed world destination shared by every row.
		Vector3 vector = new Vector3(-0.9429848f, 0f, 15.65416f);
		float num = Vector3.Distance(vector, this.gameObject.transform.position);
		this.gameObject.transform.LookAt(new Vector3(vector.x, this.gameObject.transform.position.y, vector.z));
		iTween.MoveTo(this.gameObject, iTween.Hash("x", vector.x, "y", vector.y, "z", vector.z, "time", num * 1f / (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).walkSpeed * 1f), "delay", 0, "easetype", "linear"));
		if (!((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isDead)
		{
			((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setWalkAnimation();
		}
		// The lose command is sent only when no fade counter is running and more than 4 seconds
		// have passed since the last emerald explosion on any row. It repeats on each tick this
		// branch runs while those hold.
		if (!Global._isFadeDownCounterForLooseBattleGame && !(Time.time - Global._letNotLooseBattleTime <= 4f))
		{
			Global.globalBus.SendMessage("c_GameController_Battle_command_LetLooseBattleGame");
		}
	}

	/// <summary>
	/// Target tile is cellForward + 1 in the same row, or the current cell when isScared is set;
	/// e.g. cell 3 gives tile 4, or tile 3 if scared.
	/// </summary>
	private void makeStepForward()
	{
		((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = true;
		iTween.Stop(this.gameObject);
		int row = ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row;
		int num = ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward;
		num = num + (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isScared ? 0 : 1);
		Vector3 vector = Global.getVector3OfTileByRowCol(row, num, false, false);
		float num2 = Vector3.Distance(vector, this.gameObject.transform.position);
		this.gameObject.transform.LookAt(new Vector3(vector.x, this.gameObject.transform.position.y, vector.z));
		iTween.MoveTo(this.gameObject, iTween.Hash("x", vector.x, "y", vector.y, "z", vector.z, "time", num2 * 1f / (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).walkSpeed * 1f), "delay", 0, "easetype", "linear"));
		if (!((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isDead)
		{
			((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setWalkAnimation();
		}
	}

	/// <summary>
	/// Mirror of makeStepForward: tile cellForward - 1, or the current cell when scared.
	/// </summary>
	private void makeStepBackward()
	{
		((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = true;
		iTween.Stop(this.gameObject);
		int row = ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row;
		int num = ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward;
		num = num - (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isScared ? 0 : 1);
		Vector3 vector = Global.getVector3OfTileByRowCol(row, num, false, false);
		float num2 = Vector3.Distance(vector, this.gameObject.transform.position);
		this.gameObject.transform.LookAt(new Vector3(vector.x, this.gameObject.transform.position.y, vector.z));
		iTween.MoveTo(this.gameObject, iTween.Hash("x", vector.x, "y", vector.y, "z", vector.z, "time", num2 * 1f / (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).walkSpeed * 1f), "delay", 0, "easetype", "linear"));
		if (!((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isDead)
		{
			((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setWalkAnimation();
		}
	}

	/// <summary>
	/// Samples the cell at the NPC position shifted by xcenteroffset against the walking direction.
	/// When the cell changes, the old cellForward becomes cellBackward, and dropped emerald bottles
	/// on the new cell of this row are checked. The first match is picked up, making the NPC a
	/// backward-going carrier; otherwise cellForward simply takes the new value.
	/// </summary>
	private void calculateCurrentCells()
	{
		// Example: x 10 with offset 1 samples x 9 when going forward and x 11 when going backward.
		int num = Global.getCellByVector3(new Vector3(this.gameObject.transform.position.x - ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).xcenteroffset * (!((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing ? -1 : 1), this.gameObject.transform.position.y, this.gameObject.transform.position.z), false);
		if (num != ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward)
		{
			((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellBackward = ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward;
			IEnumerator enumerator = UnityRuntimeServices.GetEnumerator((object)Global._battleEmeraldBotles);
			while (enumerator.MoveNext())
			{
				DictionaryEntry dictionaryEntry = (DictionaryEntry)enumerator.Current;
				// Skips null entries; each bottle keeps its s_EmeraldParams on a child named
				// "mesh", matched on both cell and row.
				if (!RuntimeServices.EqualityOperator(dictionaryEntry.Value, null) && ((s_EmeraldParams)((Component)(dictionaryEntry.Value as GameObject).transform.Find("mesh")).GetComponent(typeof(s_EmeraldParams))).cell == num && ((s_EmeraldParams)((Component)(dictionaryEntry.Value as GameObject).transform.Find("mesh")).GetComponent(typeof(s_EmeraldParams))).row == ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row)
				{
					((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward = num;
					((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing = false;
					((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isEmerald = true;
					// Same carried-emerald setup as makeEmeraldOnTopOfMob: model parented to the
					// NPC 6 units up.
					_someEmerald = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("common_emerald"), Vector3.zero, Quaternion.identity);
					_someEmerald.transform.parent = this.gameObject.transform;
					_someEmerald.transform.localPosition = new Vector3(0f, 6f, 0f);
					((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward = num;
					UnityEngine.Object.Destroy((UnityEngine.Object)dictionaryEntry.Value);
					UnityRuntimeServices.Update(enumerator, dictionaryEntry);
					// Returns at the first match, so at most one bottle is taken per cell change.
					return;
				}
			}
		}
		((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward = num;
	}

	/// <summary>
	/// Order: dead NPCs do nothing, the tutorial stop flag holds the NPC idle each frame, then come
	/// the death poll, the automatic tick and finally the attack cooldown.
	/// </summary>
	public virtual void Update()
	{
		if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isDead)
		{
			return;
		}
		if (Global._isTutorial_woodsoldier_stop)
		{
			iTween.Stop(this.gameObject);
			((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setIdleAnimation();
			return;
		}
		// When life is at or below zero, getToDeath starts. That coroutine sets isDead before its
		// first wait, so the next Update returns early and it starts only once.
		if (!(Time.time - deathCheckTime <= 0.2f))
		{
			if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).life_CUR <= 0)
			{
				StartCoroutine(getToDeath());
			}
			deathCheckTime = Time.time;
		}
		// The cooldown below is also skipped while paused, so an attack cooldown cannot expire
		// during a hit or hand drop.
		if (!isAutomaticMode || isDroppingHand)
		{
			return;
		}
		if (!(Time.time - lastAutomaticMashineTime <= automaticMashineIntervalReal))
		{
			aiStateMashine();
			lastAutomaticMashineTime = Time.time;
		}
		// Cooldown is speedAttack plus the attack clip length; e.g. speedAttack 1 and a 0.8 second
		// clip allow the next attack 1.8 seconds after the last one began.
		if (!creatureCanAttack && !(Time.time - creatureCanAttackTime <= ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).speedAttack + ((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).animationt["attack"].length))
		{
			creatureCanAttack = true;
			creatureCanAttackTime = Time.time;
		}
	}

	/// <summary>
	/// Ignored while frozen, already reacting or dropping the hand. Stops walking and automatic
	/// mode, plays the hit animation and waits. Resumes automatic mode, then keeps isUnderStrike
	/// for a further 0.7 seconds, stretched under a tower slow, so a new hit cannot restart the
	/// reaction at once.
	/// </summary>
	public virtual IEnumerator s_AI_npc_WoodGeneral_command_gethitstrike(bool isCrit)
	{
		if (!isFreezed && !isUnderStrike && !isDroppingHand)
		{
			isUnderStrike = true;
			((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = false;
			s_AI_npc_WoodGeneral_command_StopBeAutomaticBoy();
			iTween.Stop(this.gameObject);
			((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).StartCoroutine(((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setHitAnimation());
			float realanimlength = ((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).animationt["hit"].length;
			// Under a tower slow the clip wait is scaled by Global.addPercentOfNumber with
			// _icetower_percentslowage.
			if (someFreezeStack.length > 0)
			{
				realanimlength = Global.addPercentOfNumber(realanimlength, Global._icetower_percentslowage);
			}
			// A critical hit waits the clip minus 0.6 seconds; a normal hit waits 20 percent of it
			// and then cuts the animation. With a 1 second clip, a crit waits 0.4 seconds and a
			// normal hit 0.2.
			if (isCrit)
			{
				yield return new WaitForSeconds(realanimlength - (someFreezeStack.length <= 0 ? 0.6f : Global.addPercentOfNumber(0.6f, Global._icetower_percentslowage)));
			}
			else
			{
				float realanimlength20 = realanimlength * 0.2f;
				yield return new WaitForSeconds(realanimlength20);
				((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setNoneAnimation();
				((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).animationt.Stop("hit");
			}
			s_AI_npc_WoodGeneral_command_BeginBeAutomaticBoy();
			// Movement is restored both before and after the last wait, each time only if no
			// freeze has started in the meantime.
			if (!isFreezed)
			{
				((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = true;
			}
			yield return new WaitForSeconds(someFreezeStack.length <= 0 ? 0.7f : Global.addPercentOfNumber(0.7f, Global._icetower_percentslowage));
			if (!isFreezed)
			{
				((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = true;
			}
			isUnderStrike = false;
		}
	}

	/// <summary>
	/// Skipped while frozen. Permanently clears hasHand, stops the NPC and plays the destroy
	/// animation, slowed by the tower slow count. After the clip minus 0.6 seconds it resumes
	/// automatic mode. Update still skips ticks until isDroppingHand clears 0.7 seconds later.
	/// </summary>
	public virtual IEnumerator s_AI_npc_WoodGeneral_command_dropoffhand()
	{
		if (!isFreezed)
		{
			((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = false;
			isDroppingHand = true;
			s_AI_npc_WoodGeneral_command_StopBeAutomaticBoy();
			hasHand = false;
			iTween.Stop(this.gameObject);
			((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).StartCoroutine(((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setDestroyAnimation(someFreezeStack.length));
			float realanimlength = ((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).animationt["destroy"].length;
			if (someFreezeStack.length > 0)
			{
				realanimlength = Global.addPercentOfNumber(realanimlength, Global._icetower_percentslowage);
			}
			yield return new WaitForSeconds(realanimlength - (someFreezeStack.length <= 0 ? 0.6f : Global.addPercentOfNumber(0.6f, Global._icetower_percentslowage)));
			s_AI_npc_WoodGeneral_command_BeginBeAutomaticBoy();
			if (!isFreezed)
			{
				((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = true;
			}
			yield return new WaitForSeconds(someFreezeStack.length <= 0 ? 0.7f : Global.addPercentOfNumber(0.7f, Global._icetower_percentslowage));
			if (!isFreezed)
			{
				((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = true;
			}
			isDroppingHand = false;
		}
	}

	/// <summary>
	/// Sets isDead and stops movement before anything else so Update goes idle. If the NPC carried
	/// an emerald and the row's _emeraldsSteps entry is false, a dropped bottle is spawned and
	/// registered. The NPC clears freeze, plays the death clip plus 1 second, leaves its row table
	/// and is handed to the global destroyer 3 seconds later.
	/// </summary>
	private IEnumerator getToDeath()
	{
		((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isDead = true;
		((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = false;
		if (_someEmerald != null)
		{
			DestroyImmediate(_someEmerald);
		}
		if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isEmerald && !RuntimeServices.ToBool(Global._emeraldsSteps[((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row.ToString()]))
		{
			// Bottle position is x = 41 - cellForward * 4 and z = 23 - row * 4; e.g. cell 3 in row
			// 2 gives (29, 0.4, 15).
			GameObject someEmerald = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("common_emeraldback"), new Vector3((float)(41 - ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward * 4), 0.4f, (float)(23 - ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row * 4)), Quaternion.identity);
			((s_EmeraldParams)someEmerald.transform.Find("mesh").GetComponent(typeof(s_EmeraldParams))).row = ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row;
			((s_EmeraldParams)someEmerald.transform.Find("mesh").GetComponent(typeof(s_EmeraldParams))).cell = ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward;
			// Random name emerald_NNNN_NNNN with each number from 1111 to 9998; Hashtable.Add
			// below throws if that name is already a key.
			someEmerald.name = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("emerald_", UnityEngine.Random.Range(1111, 9999).ToString()), "_"), UnityEngine.Random.Range(1111, 9999).ToString());
			Global._battleEmeraldBotleHoverToons.Add((object)someEmerald.name, (object)(s_EmeraldHoverToon)someEmerald.transform.Find("mesh").gameObject.GetComponent(typeof(s_EmeraldHoverToon)));
			Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", (object)new Array(new object[2] { "newbattleemerald", someEmerald }));
			// Registering in _battleEmeraldBotles lets calculateCurrentCells on another NPC of
			// this row pick the bottle up.
			Global._battleEmeraldBotles.Add((object)someEmerald.name, (object)someEmerald);
			Global.globalBus.SendMessage("c_GameController_Battle_dropEmeraldTutorial", someEmerald);
		}
		// Clears freeze and resets animation speed to 1 so the death clip plays at normal speed
		// even mid-freeze.
		if (this.gameObject != null)
		{
			isFreezed = false;
			((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setSpeedForAnimations(1f);
		}
		iTween.Stop(this.gameObject);
		((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setDeathAnimation();
		yield return new WaitForSeconds(((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).animationt["death"].length + 1);
		GameObject somebspGO = Global.TraverseHierarchy(this.transform, "bspdummy");
		if (somebspGO != null)
		{
			DestroyImmediate(somebspGO);
		}
		((Hashtable)Global._mobs[((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row.ToString()]).Remove(this.gameObject.name);
		yield return new WaitForSeconds(3f);
		Global.AnimationDeathWaiterDestroyer(this.gameObject, 5);
		if (test_tile1 != null)
		{
			DestroyImmediate(test_tile1);
		}
		if (test_tile2 != null)
		{
			DestroyImmediate(test_tile2);
		}
	}

	/// <summary>
	/// Scans this row's mob table, where each value is a hashtable holding the mob under "go". It
	/// skips itself by name and returns the first living maddened mob at cell -1 or higher. That
	/// mob must be on the NPC's own cell or the next cell in its walking direction. "First" follows
	/// Hashtable enumeration order.
	/// </summary>
	public virtual GameObject getOnDistanceMadnessEnemyForDamaging()
	{
		GameObject result = null;
		Hashtable hashtable = (Hashtable)Global._mobs[((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row.ToString()];
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator((object)hashtable);
		while (enumerator.MoveNext())
		{
			DictionaryEntry dictionaryEntry = (DictionaryEntry)enumerator.Current;
			if (RuntimeServices.EqualityOperator(((Hashtable)dictionaryEntry.Value)["go"], null))
			{
				continue;
			}
			int cellForward = ((s_NpcParams)((GameObject)((Hashtable)dictionaryEntry.Value)["go"]).GetComponent(typeof(s_NpcParams))).cellForward;
			UnityRuntimeServices.Update(enumerator, dictionaryEntry);
			bool isDead = ((s_NpcParams)((GameObject)((Hashtable)dictionaryEntry.Value)["go"]).GetComponent(typeof(s_NpcParams))).isDead;
			UnityRuntimeServices.Update(enumerator, dictionaryEntry);
			bool isMadness = ((s_NpcParams)((GameObject)((Hashtable)dictionaryEntry.Value)["go"]).GetComponent(typeof(s_NpcParams))).isMadness;
			UnityRuntimeServices.Update(enumerator, dictionaryEntry);
			string text = ((UnityEngine.Object)(GameObject)((Hashtable)dictionaryEntry.Value)["go"]).name;
			UnityRuntimeServices.Update(enumerator, dictionaryEntry);
			if (!(text != this.gameObject.name))
			{
				continue;
			}
			if (!((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing)
			{
				// Going backward from cell 5, a match must be on cell 5 or 4; going forward, on
				// cell 5 or 6.
				if (!isDead && isMadness && (cellForward == ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward || cellForward == ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward - 1) && cellForward >= -1)
				{
					result = (GameObject)((Hashtable)dictionaryEntry.Value)["go"];
					break;
				}
			}
			else if (!isDead && isMadness && (cellForward == ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward || cellForward == ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward + 1) && cellForward >= -1)
			{
				result = (GameObject)((Hashtable)dictionaryEntry.Value)["go"];
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Like the search above but for mobs that are not maddened. The lookahead is always
	/// cellForward - 1, the next cell for a mob that is not forward-going, which spellmadness makes
	/// every maddened NPC.
	/// </summary>
	public virtual GameObject getOnDistanceNotMadnessEnemyForDamaging()
	{
		GameObject result = null;
		Hashtable hashtable = (Hashtable)Global._mobs[((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row.ToString()];
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator((object)hashtable);
		while (enumerator.MoveNext())
		{
			DictionaryEntry dictionaryEntry = (DictionaryEntry)enumerator.Current;
			if (RuntimeServices.EqualityOperator(((Hashtable)dictionaryEntry.Value)["go"], null))
			{
				continue;
			}
			int cellForward = ((s_NpcParams)((GameObject)((Hashtable)dictionaryEntry.Value)["go"]).GetComponent(typeof(s_NpcParams))).cellForward;
			UnityRuntimeServices.Update(enumerator, dictionaryEntry);
			bool isDead = ((s_NpcParams)((GameObject)((Hashtable)dictionaryEntry.Value)["go"]).GetComponent(typeof(s_NpcParams))).isDead;
			UnityRuntimeServices.Update(enumerator, dictionaryEntry);
			bool isMadness = ((s_NpcParams)((GameObject)((Hashtable)dictionaryEntry.Value)["go"]).GetComponent(typeof(s_NpcParams))).isMadness;
			UnityRuntimeServices.Update(enumerator, dictionaryEntry);
			string text = ((UnityEngine.Object)(GameObject)((Hashtable)dictionaryEntry.Value)["go"]).name;
			UnityRuntimeServices.Update(enumerator, dictionaryEntry);
			if (text != this.gameObject.name && !isDead && !isMadness && (cellForward == ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward || cellForward == ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward - 1) && cellForward >= -1)
			{
				result = (GameObject)((Hashtable)dictionaryEntry.Value)["go"];
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// A maddened NPC targets only sane mobs. A sane NPC targets maddened mobs first, then towers
	/// on its own cell and then on the next cell in its walking direction. A null result sends
	/// aiStateMashine down the movement branches.
	/// </summary>
	public virtual GameObject getOnDistanceEnemyForDamaging()
	{
		GameObject result;
		if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMadness)
		{
			GameObject onDistanceNotMadnessEnemyForDamaging = getOnDistanceNotMadnessEnemyForDamaging();
			result = ((!(onDistanceNotMadnessEnemyForDamaging != null)) ? null : onDistanceNotMadnessEnemyForDamaging);
		}
		else
		{
			GameObject onDistanceMadnessEnemyForDamaging = getOnDistanceMadnessEnemyForDamaging();
			if (onDistanceMadnessEnemyForDamaging != null)
			{
				result = onDistanceMadnessEnemyForDamaging;
			}
			else
			{
				result = null;
				// i = 0 checks the own cell, i = 1 the next; row 2 at cell 5 gives keys "2_5" then
				// "2_6" going forward, or "2_5" then "2_4" going backward.
				for (int i = 0; i <= 1; i++)
				{
					string text = getOnDistanceEnemyForDamagingSubSome(i);
					if (!Global._towers.ContainsKey(text))
					{
						continue;
					}
					var gameObject = (GameObject)((Hashtable)Global._towers[text])["go"];
					// A missing or dead tower on the first cell falls through to the second.
					if (gameObject != null && !((s_CardParams)gameObject.GetComponent(typeof(s_CardParams))).isDead)
					{
						result = gameObject;
						break;
					}
				}
			}
		}
		return result;
	}

	private string getOnDistanceEnemyForDamagingSubSome(int dist)
	{
		return RuntimeServices.op_Addition(RuntimeServices.op_Addition(((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row.ToString(), "_"), (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward + (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing ? dist : (-1 * dist))).ToString());
	}

	/// <summary>
	/// Stops walking and plays the attack unless dropping the hand, then waits the attack clip
	/// minus 0.2 seconds. Target and freeze are checked again after the wait, since either may
	/// change during it. The roll between damage_MIN and damage_MAX is floored and then passed
	/// through the drummer bonus and the magic barrier absorption in that order.
	/// </summary>
	public virtual IEnumerator s_AI_npc_WoodGeneral_command_makeDamageForCurrentTarget()
	{
		if (_aiCurrentTarget != null && !isFreezed)
		{
			((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = false;
			if (!isDroppingHand)
			{
				((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setIdleAttackAnimation();
			}
			if (!isDroppingHand)
			{
				((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).StartCoroutine(((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setAttackAnimation());
			}
			yield return new WaitForSeconds(((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).animationt["attack"].length - 0.2f);
			if (!isFreezed)
			{
				((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = true;
			}
			if (_aiCurrentTarget != null && !isFreezed)
			{
				int damage = Mathf.FloorToInt((float)UnityEngine.Random.Range(((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).damage_MIN, ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).damage_MAX));
				damage = Global.addDamageBonusFromDrummer(damage);
				damage = Global.absorbDamageForSpellMagicBarrier(damage);
				attackRealTarget(damage);
			}
		}
	}

	/// <summary>
	/// Objects without s_CardParams are treated as mobs and lose life on s_NpcParams. A card with
	/// isPaling passes the damage to the card on its palingGO, and any other card takes it itself.
	/// Only subtracts; a mob target notices its own death through its Update poll.
	/// </summary>
	private void attackRealTarget(int damage)
	{
		if (_aiCurrentTarget != null)
		{
			if (_aiCurrentTarget.GetComponent(typeof(s_CardParams)) == null)
			{
				((s_NpcParams)_aiCurrentTarget.GetComponent(typeof(s_NpcParams))).life_CUR = ((s_NpcParams)_aiCurrentTarget.GetComponent(typeof(s_NpcParams))).life_CUR - damage;
			}
			else if (((s_CardParams)_aiCurrentTarget.GetComponent(typeof(s_CardParams))).isPaling)
			{
				((s_CardParams)((s_CardParams)_aiCurrentTarget.GetComponent(typeof(s_CardParams))).palingGO.GetComponent(typeof(s_CardParams))).life_CUR = ((s_CardParams)((s_CardParams)_aiCurrentTarget.GetComponent(typeof(s_CardParams))).palingGO.GetComponent(typeof(s_CardParams))).life_CUR - damage;
			}
			else
			{
				((s_CardParams)_aiCurrentTarget.GetComponent(typeof(s_CardParams))).life_CUR = ((s_CardParams)_aiCurrentTarget.GetComponent(typeof(s_CardParams))).life_CUR - damage;
			}
		}
	}

	/// <summary>
	/// Full freeze: animation speed 0, no movement, automatic mode stopped for the "duration"
	/// parsed from spellhash with invariant culture. Overlaps are counted. Two casts of 3 and 5
	/// seconds started together: at 3 seconds the count drops to 1 and only that effect fades; at 5
	/// seconds it reaches 0 and the NPC thaws.
	/// </summary>
	public virtual IEnumerator s_AI_npc_WoodGeneral_SPELL_spellfreezing(Hashtable spellhash)
	{
		if (this.gameObject != null && !((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isDead)
		{
			isFreezed = true;
			((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isFrozen = true;
			freezeSpellCount++;
			GameObject someFreezeFX = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellfreezing"), this.transform.position, Quaternion.identity);
			someFreezeFX.transform.parent = Global.TraverseHierarchy(this.transform, "HITPOINT").transform;
			someFreezeFX.transform.localPosition = Vector3.zero;
			someFreezeFX.transform.localEulerAngles = Vector3.zero;
			someFreezeFX.transform.localScale = new Vector3(1f, 1f, 1f);
			// Captured before zeroing the animation speed so the thaw can restore it.
			float walkas = ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).walkAnimationSpeed;
			((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setSpeedForAnimations(0f);
			((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = false;
			s_AI_npc_WoodGeneral_command_StopBeAutomaticBoy();
			iTween.Stop(this.gameObject);
			yield return new WaitForSeconds((float)float.Parse((string)spellhash["duration"], global::System.Globalization.CultureInfo.InvariantCulture));
			freezeSpellCount--;
			if (freezeSpellCount > 0)
			{
				if (someFreezeFX != null) Global.TurnOffEmittersHierarchy(someFreezeFX.transform);
				if (someFreezeFX != null) Global.WaiterDestroyer(someFreezeFX, 10);
				yield break;
			}
			// A sleeping NPC stays stopped: movement, isFreezed and automatic mode are restored
			// only when not asleep, while isFrozen is cleared regardless.
			if (!((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isSlept)
			{
				((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = true;
			}
			if (this.gameObject != null)
			{
				if (!((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isSlept)
				{
					isFreezed = false;
				}
				((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isFrozen = false;
				((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setSpeedForAnimations(walkas);
				if (!((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isSlept)
				{
					s_AI_npc_WoodGeneral_command_BeginBeAutomaticBoy();
				}
			}
			// Emitters are switched off first, and the global waiter destroys the effect object
			// later.
			if (someFreezeFX != null)
			{
				Global.TurnOffEmittersHierarchy(someFreezeFX.transform);
			}
			if (someFreezeFX != null)
			{
				Global.WaiterDestroyer(someFreezeFX, 10);
			}
		}
	}

	/// <summary>
	/// Sleep stops the NPC in idle pose for the given duration. Unlike the freeze spell there is no
	/// counter: each coroutine restores state when its own duration ends. Movement, isFreezed and
	/// automatic mode come back only if no full freeze is active.
	/// </summary>
	public virtual IEnumerator s_AI_npc_WoodGeneral_POPPY_sleep(float duration)
	{
		if (this.gameObject != null && !((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isDead)
		{
			isFreezed = true;
			((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isSlept = true;
			GameObject someFreezeFX = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellsleeping"), this.transform.position, Quaternion.identity);
			someFreezeFX.transform.parent = Global.TraverseHierarchy(this.transform, "HITPOINT").transform;
			someFreezeFX.transform.localPosition = Vector3.zero;
			someFreezeFX.transform.localEulerAngles = Vector3.zero;
			someFreezeFX.transform.localScale = new Vector3(1f, 1f, 1f);
			((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setIdleAnimation();
			((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = false;
			s_AI_npc_WoodGeneral_command_StopBeAutomaticBoy();
			iTween.Stop(this.gameObject);
			yield return new WaitForSeconds(duration);
			if (!((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isFrozen)
			{
				((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = true;
			}
			if (this.gameObject != null)
			{
				if (!((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isFrozen)
				{
					isFreezed = false;
				}
				((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isSlept = false;
				if (!((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isFrozen)
				{
					s_AI_npc_WoodGeneral_command_BeginBeAutomaticBoy();
				}
			}
			if (someFreezeFX != null)
			{
				Global.TurnOffEmittersHierarchy(someFreezeFX.transform);
			}
			if (someFreezeFX != null)
			{
				Global.WaiterDestroyer(someFreezeFX, 10);
			}
		}
	}

	/// <summary>
	/// Tower slow: ignored while dead, frozen or asleep. Each call pushes a stack entry and swaps
	/// in the someFreeze walk and animation speeds. Only the pop that empties the stack restores
	/// the etalon values: with two overlapping slows, the first to end leaves the NPC slowed.
	/// Animation speed is not restored if a full freeze began meanwhile, since that freeze manages
	/// it.
	/// </summary>
	public virtual IEnumerator s_AI_npc_WoodGeneral_TOWER_somefreeze(float duration)
	{
		if (this.gameObject != null && !((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isDead && !isFreezed)
		{
			someFreezeStack.Push((object)true);
			GameObject someFreezeFX = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellfreezing"), this.transform.position, Quaternion.identity);
			someFreezeFX.transform.parent = Global.TraverseHierarchy(this.transform, "HITPOINT").transform;
			someFreezeFX.transform.localPosition = Vector3.zero;
			someFreezeFX.transform.localEulerAngles = Vector3.zero;
			someFreezeFX.transform.localScale = new Vector3(1f, 1f, 1f);
			((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setSpeedForAnimations(((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).someFreezeWalkAnimationSpeed);
			((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).walkSpeed = ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).someFreezeWalkSpeed;
			yield return new WaitForSeconds(duration);
			someFreezeStack.Pop();
			if (this.gameObject != null && someFreezeStack.length <= 0)
			{
				if (!isFreezed)
				{
					((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setSpeedForAnimations(((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).etalonWalkAnimationSpeed);
				}
				((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).walkSpeed = ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).etalonWalkSpeed;
			}
			if (someFreezeFX != null)
			{
				Global.TurnOffEmittersHierarchy(someFreezeFX.transform);
			}
			if (someFreezeFX != null)
			{
				Global.WaiterDestroyer(someFreezeFX, 10);
			}
		}
	}

	/// <summary>
	/// Applies once: an already maddened NPC is skipped. Spawns the effect at HITPOINT and turns
	/// the NPC backward, so aiStateMashine then retreats it and targets sane mobs only. Hands the
	/// effect to the destroy controller's "newbattleeffects" group.
	/// </summary>
	public virtual void s_AI_npc_WoodGeneral_SPELL_spellmadness(Hashtable spellhash)
	{
		if (!(this.gameObject == null) && !((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isDead && !((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMadness)
		{
			GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellmadness"), this.transform.position, Quaternion.identity);
			gameObject.transform.parent = Global.TraverseHierarchy(this.transform, "HITPOINT").transform;
			gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
			gameObject.transform.localEulerAngles = Vector3.zero;
			gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing = false;
			Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", (object)new Array(new object[2] { "newbattleeffects", gameObject }));
			if (this.gameObject != null && !((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isDead)
			{
				((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMadness = true;
			}
		}
	}

	/// <summary>
	/// Immediate removal with no death animation and no emerald drop: stops automatic mode, marks
	/// dead, leaves the row table and destroys the object at once.
	/// </summary>
	public virtual void s_AI_npc_WoodGeneral_command_beeaten()
	{
		s_AI_npc_WoodGeneral_command_StopBeAutomaticBoy();
		((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isDead = true;
		((Hashtable)Global._mobs[((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row.ToString()]).Remove(this.gameObject.name);
		if (this.gameObject != null)
		{
			DestroyImmediate(this.gameObject);
		}
	}

	public virtual void Main()
	{
	}
}
