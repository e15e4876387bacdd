/*
 * Drives one enemy NPC that walks along a row/cell battle grid. A timed state machine in Update
 * chooses, on each tick, between attacking a target in reach, stepping one cell forward or back
 * with iTween, taking the row's emerald, walking to a fixed point that can end the battle, or
 * leaving the field. Position, life, speeds and status flags live on the sibling s_NpcParams
 * component, and clips on s_CreatureDrevenAnimationController, so both must sit on the same
 * GameObject. Coroutines for hits, attacks, death, freeze, slow, sleep and madness pause and
 * resume the machine through isAutomaticMode, isMoving and isFreezed. At two configurable
 * cellForward values it casts up to five mushroom NPCs around itself, and shared Global tables for
 * mobs, towers, traps and emeralds carry every interaction with other objects.
 */
using UnityEngine;

[System.Serializable]
public class s_AI_npc_Dreven :  MonoBehaviour
{
	/// <summary>
	/// Attack-ready flag: cleared when an attack starts and set again by Update once the cooldown
	/// has passed.
	/// </summary>
	public bool creatureCanAttack = true;

	/// <summary>
	/// Time the current attack cooldown started; Update measures speedAttack plus the attack clip
	/// length from here.
	/// </summary>
	private float creatureCanAttackTime;

	/// <summary>
	/// Lower and upper bounds for the random gap between state-machine ticks; Random.Range on
	/// floats includes both ends, so with both at 0.2 the gap is always 0.2 s.
	/// </summary>
	public float automaticMashineIntervalMin = 0.2f;

	public float automaticMashineIntervalMax = 0.2f;

	/// <summary>
	/// While false, Update skips trap checks, AI ticks, the attack cooldown and mushroom triggers,
	/// but death checks still run.
	/// </summary>
	private bool isAutomaticMode;

	private float lastAutomaticMashineTime;

	/// <summary>
	/// Current tick gap, rerolled after every tick and whenever automatic mode begins.
	/// </summary>
	private float automaticMashineIntervalReal;

	/// <summary>
	/// Target picked on each tick; the damage coroutine reads it again after its wait.
	/// </summary>
	private GameObject _aiCurrentTarget;

	/// <summary>
	/// Starts at 0, so the first life check runs on the first Update once game time is past 0.2 s.
	/// </summary>
	private float deathCheckTime;

	public bool hasHand = true;

	/// <summary>
	/// Read here as a block on AI ticks, hit reactions, attack starts and attack animations.
	/// </summary>
	public bool isDroppingHand;

	/// <summary>
	/// Set by both spell freeze and sleep; blocks hit reactions and attack damage.
	/// </summary>
	public bool isFreezed;

	/// <summary>
	/// Set for the length of one hit reaction so overlapping hits are ignored.
	/// </summary>
	public bool isUnderStrike;

	/// <summary>
	/// Number of spell freezes currently running; only the cast that brings it back to 0 restores
	/// the NPC.
	/// </summary>
	private int freezeSpellCount = 0;
	/// <summary>
	/// Only its length is used: one entry per active tower slow, which also lengthens hit-reaction
	/// waits.
	/// </summary>
	public UnityScript.Lang.Array someFreezeStack = new UnityScript.Lang.Array();

	/// <summary>
	/// Carried emerald model, parented to this object; destroyed at death.
	/// </summary>
	public  GameObject _someEmerald;

	/// <summary>
	/// cellForward value that triggers the first mushroom cast (compared with cellForward in
	/// Update).
	/// </summary>
	public  int _mushroomCasted_firstRow = 2;

	/// <summary>
	/// cellForward value that triggers the second mushroom cast.
	/// </summary>
	public  int _mushroomCasted_secondRow = 5;

	/// <summary>
	/// Once-only flags for the two casts.
	/// </summary>
	public  bool _isMushroomCasted_first;

	public  bool _isMushroomCasted_second;

	/// <summary>
	/// True during the cast animation; Update returns before the AI tick and the cast triggers
	/// while it is set.
	/// </summary>
	public  bool _isMushroomCastingRightNow;

	/// <summary>
	/// Five mushroom slots, index i matching key i.ToString() in _offset_mushroom.
	/// </summary>
	private UnityScript.Lang.Array _mushrooms = new UnityScript.Lang.Array();

	/// <summary>
	/// Debug tile objects marking cellForward and cellBackward; rebuilt every tick and destroyed at
	/// death.
	/// </summary>
	private GameObject test_tile1;

	private GameObject test_tile2;

	/// <summary>
	/// Offsets (row delta, cell delta) for the five mushroom slots, keyed by slot index as a
	/// string.
	/// </summary>
	private System.Collections.Hashtable _offset_mushroom;

	public s_AI_npc_Dreven()
	{
		// Keys are strings because castMushrooms looks them up with i.ToString(): slots 0 to 4
		// cover row-1 same cell, row-1 cell+1, same row cell+1, row+1 cell+1 and row+1 same cell.
		this._offset_mushroom = new System.Collections.Hashtable( new Boo.Lang.Hash { { "0", new Vector2( -1, 0 ) }, { "1", new Vector2( -1, 1 ) }, { "2", new Vector2( 0, 1 ) }, { "3", new Vector2( 1, 1 ) }, { "4", new Vector2( 1, 0 ) } });
	}
	
	public virtual void Start()
	{
		// Seeding the timers at start makes the first trap check and AI tick wait a full interval
		// after the object starts, not after game start.
		this.creatureCanAttackTime = UnityEngine.Time.time;
		this.pushoffTricksTime = UnityEngine.Time.time;
		this.lastAutomaticMashineTime = UnityEngine.Time.time;
		 // Five null slots make _mushrooms indexable at 0 to 4 before any cast; a null slot counts
		 // as free.
		 int i = 0;
		for (; i < 5; i += 1)
		{
			this._mushrooms.Push(null);
		}
	}
	
	public virtual void s_AI_npc_Dreven_command_BeginBeAutomaticBoy()
	{
		// A fresh interval is drawn on resume, and resetting lastAutomaticMashineTime delays the
		// first tick after resuming by one full interval.
		this.automaticMashineIntervalReal = Random.Range(this.automaticMashineIntervalMin, this.automaticMashineIntervalMax);
		this.isAutomaticMode = true;
		this.lastAutomaticMashineTime = UnityEngine.Time.time;
	}
	
	public virtual void s_AI_npc_Dreven_command_StopBeAutomaticBoy()
	{
		// Stamping the time here too means a later resume starts from a clean timer.
		this.isAutomaticMode = false;
		this.lastAutomaticMashineTime = UnityEngine.Time.time;
	}
	
	private string _getConfigNpcsParamHelper( string npcname,  string param)
	{
		// Looks up "npcname:param" with ":" as the separator, e.g. "mushroom:life", coercing the
		// value to a string; a missing key yields an empty string, which callers treat as keep the
		// prefab value.
		return (((bool)Global._containskeys( Global._configNPCS, npcname + ":" + param, ":")) ? (((string)Boo.Lang.Runtime.RuntimeServices.Coerce( Global._getValueByKeys( Global._configNPCS, npcname + ":" + param, ":"), typeof(string)))) : string.Empty);
	}
	
	private System.Collections.IEnumerator castMushrooms()
	{
		// The 4 s delay runs from the trigger in Update; the NPC keeps walking meanwhile, and
		// nothing is cast if it dies first.
		yield return new WaitForSeconds(4);
		if ( !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead)
		{
			// This flag makes Update return before the AI tick, so no step or attack is issued
			// during the cast; iTween.Stop halts the step in progress.
			this._isMushroomCastingRightNow = true;
			((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = false;
			iTween.Stop(gameObject);
			((s_CreatureDrevenAnimationController)GetComponent(typeof(s_CreatureDrevenAnimationController))).StartCoroutine_Auto(((s_CreatureDrevenAnimationController)GetComponent(typeof(s_CreatureDrevenAnimationController))).setCastAnimation());
			// Waits 0.05 s less than the cast clip, so walking resumes just before the clip ends.
			yield return new WaitForSeconds(((s_CreatureDrevenAnimationController)GetComponent(typeof(s_CreatureDrevenAnimationController))).animationt["cast"].length - 0.05f);
			this._isMushroomCastingRightNow = false;
			((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = true;
			 int i = 0;
			// Only free slots are refilled, so a second cast replaces losses without stacking
			// extra mushrooms.
			while ( i < 5)
			{
				// A slot is free when empty or when its mushroom's s_NpcParams.isDead is set; the
				// null test comes first so GetComponent is never called on an empty slot.
				if ( Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this._mushrooms[i], null) || !Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this._mushrooms[i], null) && ((s_NpcParams)(object)(this._mushrooms[i] as UnityEngine.GameObject).GetComponent(typeof(s_NpcParams))).isDead)
				{
					// Spawn cell is the caster's current row and cellForward plus the slot offset:
					// caster at row 2, cell 5 and slot 3 (1, 1) spawns at row 3, cell 6.
					Vector2 someV2 = ((UnityEngine.Vector2)this._offset_mushroom[i.ToString()]);
					this._mushrooms[i] = this.createMushroom(((int)(((s_NpcParams)GetComponent(typeof(s_NpcParams))).row + someV2.x)), ((int)(((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward + someV2.y)));
				}
				i += 1;
			}
		}
	}
	
	private GameObject createMushroom( int currentRow,  int currentCell)
	{
		// Spawn position is the tile at (currentRow, currentCell); the prefab is loaded by name
		// through Global.gass.
		Vector3 pArg = Global.getVector3OfTileByRowCol(currentRow, currentCell, false, false);
		GameObject anotherMushroom = ((GameObject)Instantiate(Global.gass.Load("npc_mushroom"), pArg, Quaternion.identity));
		// Each config value overrides the prefab only when present. Integers use Int32.Parse with
		// the current culture, decimals the invariant culture, so "0.5" parses alike on every
		// locale. A malformed value throws FormatException after Instantiate, ending the calling
		// coroutine. life_CUR is set equal to life_MAX so the mushroom starts at full health.
		if ( this._getConfigNpcsParamHelper("mushroom", "life") != string.Empty)
		{
			((s_NpcParams)(object)anotherMushroom.GetComponent(typeof(s_NpcParams))).life_MAX = System.Int32.Parse(this._getConfigNpcsParamHelper("mushroom", "life"));
			((s_NpcParams)(object)anotherMushroom.GetComponent(typeof(s_NpcParams))).life_CUR = ((s_NpcParams)(object)anotherMushroom.GetComponent(typeof(s_NpcParams))).life_MAX;
		}
		if ( this._getConfigNpcsParamHelper("mushroom", "damagemin") != string.Empty)
		{
			((s_NpcParams)(object)anotherMushroom.GetComponent(typeof(s_NpcParams))).damage_MIN = ( System.Int32.Parse(this._getConfigNpcsParamHelper("mushroom", "damagemin")));
		}
		if ( this._getConfigNpcsParamHelper("mushroom", "damagemax") != string.Empty)
		{
			((s_NpcParams)(object)anotherMushroom.GetComponent(typeof(s_NpcParams))).damage_MAX = ( System.Int32.Parse(this._getConfigNpcsParamHelper("mushroom", "damagemax")));
		}
		if ( this._getConfigNpcsParamHelper("mushroom", "speedattack") != string.Empty)
		{
			((s_NpcParams)(object)anotherMushroom.GetComponent(typeof(s_NpcParams))).speedAttack = ( System.Single.Parse(this._getConfigNpcsParamHelper("mushroom", "speedattack"), System.Globalization.CultureInfo.InvariantCulture));
		}
		if ( this._getConfigNpcsParamHelper("mushroom", "distanceattack") != string.Empty)
		{
			((s_NpcParams)(object)anotherMushroom.GetComponent(typeof(s_NpcParams))).distanceAttack = ( System.Single.Parse(this._getConfigNpcsParamHelper("mushroom", "distanceattack"), System.Globalization.CultureInfo.InvariantCulture));
		}
		if ( this._getConfigNpcsParamHelper("mushroom", "walkspeed") != string.Empty)
		{
			((s_NpcParams)(object)anotherMushroom.GetComponent(typeof(s_NpcParams))).walkSpeed = ( System.Single.Parse(this._getConfigNpcsParamHelper("mushroom", "walkspeed"), System.Globalization.CultureInfo.InvariantCulture));
		}
		if ( this._getConfigNpcsParamHelper("mushroom", "walkanimspeed") != string.Empty)
		{
			((s_NpcParams)(object)anotherMushroom.GetComponent(typeof(s_NpcParams))).walkAnimationSpeed = ( System.Single.Parse(this._getConfigNpcsParamHelper("mushroom", "walkanimspeed"), System.Globalization.CultureInfo.InvariantCulture));
		}
		if ( this._getConfigNpcsParamHelper("mushroom", "xcenteroffset") != string.Empty)
		{
			((s_NpcParams)(object)anotherMushroom.GetComponent(typeof(s_NpcParams))).xcenteroffset = ( System.Single.Parse(this._getConfigNpcsParamHelper("mushroom", "xcenteroffset"), System.Globalization.CultureInfo.InvariantCulture));
		}
		((UnityEngine.GameObject)anotherMushroom).name = "npc_" + Random.Range(1111, 9999).ToString() + "_" + Random.Range(1411, 9599).ToString() + Random.Range(1171, 9991).ToString();
		((s_CreatureAnimationController)(object)anotherMushroom.GetComponent(typeof(s_CreatureAnimationController))).setStart();
		// Rotated 270° about Y to set its facing. The next lines give it walking state:
		// cellBackward trails cellForward by one, etalon speeds keep the configured base values,
		// and the slowed speeds drop Global._icetower_percentslowage percent, so walkSpeed 2 at 30
		// gives 2 - 2*30/100 = 1.4.
		anotherMushroom.transform.Rotate(0, 270, 0);
		((s_NpcParams)(object)anotherMushroom.GetComponent(typeof(s_NpcParams))).cellForward = currentCell;
		((s_NpcParams)(object)anotherMushroom.GetComponent(typeof(s_NpcParams))).cellBackward = currentCell - 1;
		((s_NpcParams)(object)anotherMushroom.GetComponent(typeof(s_NpcParams))).row = currentRow;
		((s_NpcParams)(object)anotherMushroom.GetComponent(typeof(s_NpcParams))).isMoving = true;
		((s_NpcParams)(object)anotherMushroom.GetComponent(typeof(s_NpcParams))).etalonWalkAnimationSpeed = ((s_NpcParams)(object)anotherMushroom.GetComponent(typeof(s_NpcParams))).walkAnimationSpeed;
		((s_NpcParams)(object)anotherMushroom.GetComponent(typeof(s_NpcParams))).etalonWalkSpeed = ((s_NpcParams)(object)anotherMushroom.GetComponent(typeof(s_NpcParams))).walkSpeed;
		((s_NpcParams)(object)anotherMushroom.GetComponent(typeof(s_NpcParams))).someFreezeWalkAnimationSpeed = ((s_NpcParams)(object)anotherMushroom.GetComponent(typeof(s_NpcParams))).walkAnimationSpeed - ((s_NpcParams)(object)anotherMushroom.GetComponent(typeof(s_NpcParams))).walkAnimationSpeed * Global._icetower_percentslowage / 100f;
		((s_NpcParams)(object)anotherMushroom.GetComponent(typeof(s_NpcParams))).someFreezeWalkSpeed = ((s_NpcParams)(object)anotherMushroom.GetComponent(typeof(s_NpcParams))).walkSpeed - ((s_NpcParams)(object)anotherMushroom.GetComponent(typeof(s_NpcParams))).walkSpeed * Global._icetower_percentslowage / 100f;
		((s_CreatureAnimationController)(object)anotherMushroom.GetComponent(typeof(s_CreatureAnimationController))).setIdleAnimation();
		// The random name, two ranges of 1111 to 9998 and 1411 to 9598 plus 1171 to 9990 since the
		// integer maximum is exclusive, becomes the mushroom's key in Global._mobs; the bus is
		// asked to start its automatic mode.
		Global.globalBus.SendMessage("c_GameController_NpcClassDistribution_command_BeginBeAutomaticBoy", anotherMushroom);
		// Global._mobs must already hold a Hashtable for currentRow, or the cast yields null and
		// ContainsKey throws NullReferenceException. The ContainsKey test keeps Add from throwing
		// on a repeated random name; the existing entry is then reused.
		if ( !((System.Collections.Hashtable)(Global._mobs[currentRow.ToString()] as System.Collections.Hashtable)).ContainsKey(anotherMushroom.name))
		{
			(Global._mobs[currentRow.ToString()] as System.Collections.Hashtable).Add(anotherMushroom.name, new System.Collections.Hashtable());
		}
		System.Collections.Hashtable hash = ((System.Collections.Hashtable)Global._mobs[(currentRow).ToString()])[anotherMushroom.name] as System.Collections.Hashtable;
		// The "hash" entry describes the mob as type "mushroom"; the "go" entry holds the object
		// itself, which the target finders read.
		hash["hash"] = new System.Collections.Hashtable(new Boo.Lang.Hash { { "type", "mushroom" }, { "formation", 0 }, { "isHuge", false }, { "wpause", "20" } });
		(((System.Collections.Hashtable)Global._mobs[(currentRow).ToString()])[anotherMushroom.name] as System.Collections.Hashtable)["go"] = anotherMushroom;
		// Added to the "newbattlenpcs" group of the destroy controller.
		Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(( "newbattlenpcs"), ( anotherMushroom)));
		return (GameObject)anotherMushroom;
	}
	
	private void aiStateMashine()
	{
		// Cells are recomputed first so every branch below sees the current position; a bottle on
		// the new cell is also picked up there.
		this.calculateCurrentCells();
		// DestroyImmediate removes last tick's debug tiles at once before new ones are drawn on
		// the cellForward and cellBackward tiles.
		if ( this.test_tile1 != null)
		{
			GameObject.DestroyImmediate(this.test_tile1);
		}
		if ( this.test_tile2 != null)
		{
			GameObject.DestroyImmediate(this.test_tile2);
		}
		this.test_tile1 = Global.testDrawTileUnderNpc(((s_NpcParams)GetComponent(typeof(s_NpcParams))).row, ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward);
		this.test_tile2 = Global.testDrawTileUnderNpc(((s_NpcParams)GetComponent(typeof(s_NpcParams))).row, ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellBackward);
		// Reassigned on every tick, even while an attack coroutine is waiting, so its damage goes
		// to whichever target is current when that wait ends.
		this._aiCurrentTarget = this.getOnDistanceEnemyForDamaging();
		// With no target, the else-if chain is tried in order: maddened and going back; forward up
		// to cell 8; emerald pickup past cell 8; forward toward the fixed point; back while above
		// -4; leaving the field at -4 or below. Movement branches act only while isMoving, so a
		// paused NPC holds its place.
		if ( this._aiCurrentTarget != null)
		{
			// Reach is measured from a point shifted by xcenteroffset against the walking
			// direction, x - offset going forward and x + offset going back, the same shift
			// calculateCurrentCells uses. Out of reach means step toward the target; in reach
			// means attack if the cooldown allows, else stand.
			if ( !(Vector3.Distance(this._aiCurrentTarget.transform.position, new Vector3(((UnityEngine.GameObject)gameObject).transform.position.x - ((s_NpcParams)GetComponent(typeof(s_NpcParams))).xcenteroffset, ((UnityEngine.GameObject)gameObject).transform.position.y, ((UnityEngine.GameObject)gameObject).transform.position.z)) <= ((s_NpcParams)GetComponent(typeof(s_NpcParams))).distanceAttack) && ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isForwardGoing || !(Vector3.Distance(this._aiCurrentTarget.transform.position, new Vector3(((UnityEngine.GameObject)gameObject).transform.position.x + ((s_NpcParams)GetComponent(typeof(s_NpcParams))).xcenteroffset, ((UnityEngine.GameObject)gameObject).transform.position.y, ((UnityEngine.GameObject)gameObject).transform.position.z)) <= ((s_NpcParams)GetComponent(typeof(s_NpcParams))).distanceAttack) && !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isForwardGoing)
			{
				if ( ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving)
				{
					this.makeStepToAttackingTarget();
				}
			}
			else if ( this.creatureCanAttack && !this.isDroppingHand && ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving)
			{
				// The cooldown starts at launch; Update re-enables attacking after speedAttack
				// plus the attack clip length.
				iTween.Stop(gameObject);
				this.creatureCanAttack = false;
				this.creatureCanAttackTime = UnityEngine.Time.time;
				StartCoroutine_Auto(this.s_AI_npc_Dreven_command_makeDamageForCurrentTarget());
			}
			else
			{
				// In reach but cooling down: stopping keeps the NPC at the target instead of
				// walking past it.
				iTween.Stop(gameObject);
			}
		}
		else if ( ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward > -4 && ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMadness && !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isForwardGoing)
		{
			if ( ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving)
			{
				this.makeStepBackward();
			}
		}
		else if ( ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward <= 8 && ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isForwardGoing)
		{
			if ( ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving)
			{
				// Forward steps continue while cellForward is 8 or less; past that, the next two
				// branches choose between the emerald and the fixed point.
				this.makeStepForward();
			}
		}
		else if ( Global._battleEmeralds.ContainsKey(((s_NpcParams)GetComponent(typeof(s_NpcParams))).row.ToString()) && ( Boo.Lang.Runtime.RuntimeServices.ToBool(((System.Collections.Hashtable)Global._battleEmeralds[((s_NpcParams)GetComponent(typeof(s_NpcParams))).row.ToString()])["exists"])) && ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward > 8)
		{
			if ( ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving)
			{
				// Applies only when the row has an emerald entry whose "exists" flag is set.
				this.makeEmeraldOnTopOfMob();
			}
		}
		else if ( ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isForwardGoing)
		{
			if ( ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving)
			{
				// Reached only when going forward past cell 8 with no existing emerald in the row.
				this.makeStepForwardToEmeraldCastle();
			}
		}
		else if ( ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward > -4 && !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isForwardGoing)
		{
			if ( ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving)
			{
				this.makeStepBackward();
			}
		}
		else if ( ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward <= -4 && !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isForwardGoing)
		{
			// At cellForward -4 or below while going back, the NPC leaves the field: a carrier
			// clears its row emerald's "onthefield" flag, then it removes itself.
			// GameObject.Destroy takes effect at the end of the frame, so the GetComponent calls
			// after it still work.
			if ( ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isEmerald)
			{
				(Global._battleEmeralds[((s_NpcParams)GetComponent(typeof(s_NpcParams))).row.ToString()] as System.Collections.Hashtable)["onthefield"] = false;
			}
			((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = false;
			iTween.Stop(gameObject);
			((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead = true;
			GameObject.Destroy(((UnityEngine.GameObject)gameObject));
			(Global._mobs[((s_NpcParams)GetComponent(typeof(s_NpcParams))).row.ToString()] as System.Collections.Hashtable).Remove(gameObject.name);
		}
		// Separate from the chain: a carrier walking back clears "onthefield" as soon as it
		// reaches cell -1 or lower, well before it is removed at -4.
		if ( ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward <= -1 && !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isForwardGoing && ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isEmerald)
		{
			(Global._battleEmeralds[((s_NpcParams)GetComponent(typeof(s_NpcParams))).row.ToString()] as System.Collections.Hashtable)["onthefield"] = false;
		}
		// Rerolled every tick, so with unequal bounds the gap between ticks varies.
		this.automaticMashineIntervalReal = Random.Range(this.automaticMashineIntervalMin, this.automaticMashineIntervalMax);
	}
	
	/// <summary>
	/// Takes the row's emerald: marks it gone and destroys its object, turns the NPC back and shows
	/// a carried copy 6 units up in local space, then steps back in the same tick so the turn
	/// starts at once.
	/// </summary>
	private void makeEmeraldOnTopOfMob()
	{
		(Global._battleEmeralds[((s_NpcParams)GetComponent(typeof(s_NpcParams))).row.ToString()] as System.Collections.Hashtable)["exists"] = false;
		GameObject.Destroy((((System.Collections.Hashtable)Global._battleEmeralds[((s_NpcParams)GetComponent(typeof(s_NpcParams))).row.ToString()])["go"] as UnityEngine.Object));
		((s_NpcParams)GetComponent(typeof(s_NpcParams))).isForwardGoing = false;
		((s_NpcParams)GetComponent(typeof(s_NpcParams))).isEmerald = true;
		this._someEmerald = ((GameObject)Instantiate(Global.gass.Load("common_emerald"), Vector3.zero, Quaternion.identity));
		this._someEmerald.transform.parent = ((UnityEngine.GameObject)gameObject).transform;
		this._someEmerald.transform.localPosition = new Vector3( 0, 6, 0);
		this.makeStepBackward();
	}
	
	/// <summary>
	/// Each step method stops the previous tween first so MoveTo calls never overlap, faces the
	/// goal at its own height so it does not tilt, and tweens linearly over distance / walkSpeed
	/// seconds: 8 units at walkSpeed 2 takes 4 s. A walkSpeed of 0 makes this float division
	/// infinite rather than throwing.
	/// </summary>
	private void makeStepToAttackingTarget()
	{
		((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = true;
		iTween.Stop(gameObject);
		// Heads for the target's position at this moment, not a tile centre; the next tick
		// re-aims.
		Vector3 t = this._aiCurrentTarget.transform.position;
		float distance = Vector3.Distance(t, ((UnityEngine.GameObject)gameObject).transform.position);
		((UnityEngine.GameObject)gameObject).transform.LookAt(new Vector3(t.x, ((UnityEngine.GameObject)gameObject).transform.position.y, t.z));
		iTween.MoveTo(gameObject, new System.Collections.Hashtable(new Boo.Lang.Hash { { "x", t.x }, { "y", t.y }, { "z", t.z }, { "time", distance * 1 / (((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkSpeed * 1) }, { "delay", 0 }, { "easetype", "linear" } }));
		if ( !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead)
		{
			((s_CreatureDrevenAnimationController)GetComponent(typeof(s_CreatureDrevenAnimationController))).setWalkAnimation();
		}
	}
	
	private void makeStepForwardToEmeraldCastle()
	{
		// If the row's emerald is still on the field, arriving here sets it off: the time goes
		// into Global._letNotLooseBattleTime, the flag is cleared so this happens once, and the
		// row number is sent over the bus.
		if ( Boo.Lang.Runtime.RuntimeServices.ToBool((((System.Collections.Hashtable)Global._battleEmeralds[((s_NpcParams)GetComponent(typeof(s_NpcParams))).row.ToString()])["onthefield"])))
		{
			Global._letNotLooseBattleTime = UnityEngine.Time.time;
			(Global._battleEmeralds[((s_NpcParams)GetComponent(typeof(s_NpcParams))).row.ToString()] as System.Collections.Hashtable)["onthefield"] = false;
			Global.globalBus.SendMessage("c_GameController_Battle_command_LetEmeraldExplodeOnBattleRow", ((s_NpcParams)GetComponent(typeof(s_NpcParams))).row);
		}
		else
		{
			((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = true;
			iTween.Stop(gameObject);
			// A fixed world position rather than a tile; the tween moves y there as well.
			Vector3 t = new Vector3(- 0.9429848f, 0, 15.65416f);
			float distance = Vector3.Distance(t, ((UnityEngine.GameObject)gameObject).transform.position);
			((UnityEngine.GameObject)gameObject).transform.LookAt(new Vector3(t.x, ((UnityEngine.GameObject)gameObject).transform.position.y, t.z));
			iTween.MoveTo(gameObject, new System.Collections.Hashtable(new Boo.Lang.Hash { { "x", t.x }, { "y", t.y }, { "z", t.z }, { "time", distance * 1 / (((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkSpeed * 1) }, { "delay", 0 }, { "easetype", "linear" } }));
			if ( !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead)
			{
				((s_CreatureDrevenAnimationController)GetComponent(typeof(s_CreatureDrevenAnimationController))).setWalkAnimation();
			}
			// Loss is requested only when no fade-down is running and more than 4 s have passed
			// since the last emerald went off; the message repeats each tick while this holds.
			if ( !Global._isFadeDownCounterForLooseBattleGame && !(UnityEngine.Time.time - Global._letNotLooseBattleTime <= 4))
			{
				Global.globalBus.SendMessage("c_GameController_Battle_command_LetLooseBattleGame");
			}
		}
	}
	
	private void makeStepForward()
	{
		((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = true;
		iTween.Stop(gameObject);
		 int r = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).row;
		 int c = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward;
		 int k = 0;
		// A scared NPC gets k = 0 and re-centres on its own tile; otherwise it aims one cell
		// ahead, e.g. row 1, cell 3 targets tile (1, 4).
		if ( ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isScared)
		{
			k = 0;
		}
		else
		{
			k = 1;
		}
		Vector3 t = Global.getVector3OfTileByRowCol(r, c + k, false, false);
		float distance = Vector3.Distance(t, ((UnityEngine.GameObject)gameObject).transform.position);
		((UnityEngine.GameObject)gameObject).transform.LookAt(new Vector3(t.x, ((UnityEngine.GameObject)gameObject).transform.position.y, t.z));
		iTween.MoveTo(gameObject, new System.Collections.Hashtable(new Boo.Lang.Hash { { "x", t.x }, { "y", t.y }, { "z", t.z }, { "time", distance * 1 / (((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkSpeed * 1) }, { "delay", 0 }, { "easetype", "linear" } }));
		if ( !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead)
		{
			((s_CreatureDrevenAnimationController)GetComponent(typeof(s_CreatureDrevenAnimationController))).setWalkAnimation();
		}
	}
	
	private void makeStepBackward()
	{
		((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = true;
		iTween.Stop(gameObject);
		 int r = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).row;
		 int c = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward;
		 int k = 0;
		// Same rule backward: unscared at row 1, cell 3 targets tile (1, 2); scared stays on (1,
		// 3).
		if ( ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isScared)
		{
			k = 0;
		}
		else
		{
			k = 1;
		}
		Vector3 t = Global.getVector3OfTileByRowCol(r, c - k, false, false);
		float distance = Vector3.Distance(t, ((UnityEngine.GameObject)gameObject).transform.position);
		((UnityEngine.GameObject)gameObject).transform.LookAt(new Vector3(t.x, ((UnityEngine.GameObject)gameObject).transform.position.y, t.z));
		iTween.MoveTo(gameObject, new System.Collections.Hashtable(new Boo.Lang.Hash { { "x", t.x }, { "y", t.y }, { "z", t.z }, { "time", distance * 1 / (((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkSpeed * 1) }, { "delay", 0 }, { "easetype", "linear" } }));
		if ( !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead)
		{
			((s_CreatureDrevenAnimationController)GetComponent(typeof(s_CreatureDrevenAnimationController))).setWalkAnimation();
		}
	}
	
	/// <summary>
	/// Keeps s_NpcParams.cellForward in step with the world position, sampling a point shifted by
	/// xcenteroffset against the walking direction: x - offset going forward, x - offset * -1 = x +
	/// offset going back. On a cell change, cellBackward takes the old cell and a bottle lying on
	/// the new row and cell is picked up, turning the NPC back with a carried emerald.
	/// </summary>
	private void calculateCurrentCells()
	{
		 int cebef;
		 {
			Vector3 v3 = ((UnityEngine.GameObject)gameObject).transform.position;
			cebef = Global.getCellByVector3(new Vector3(v3.x - ((s_NpcParams)GetComponent(typeof(s_NpcParams))).xcenteroffset * (( !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isForwardGoing) ? - 1 : 1), ((UnityEngine.GameObject)gameObject).transform.position.y, ((UnityEngine.GameObject)gameObject).transform.position.z), false);
		}
		if ( cebef != ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward)
		{
			((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellBackward = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward;
			{
				System.Collections.IEnumerator iterator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(Global._battleEmeraldBotles);
				while ( iterator.MoveNext())
				{
					System.Collections.DictionaryEntry pair = ((System.Collections.DictionaryEntry)iterator.Current);
					// Null entries are skipped; a bottle's row and cell come from the
					// s_EmeraldParams on its "mesh" child, so each bottle needs that child.
					if ( !Boo.Lang.Runtime.RuntimeServices.EqualityOperator(pair.Value, null) && ((s_EmeraldParams)(object)(pair.Value as UnityEngine.GameObject).transform.Find("mesh").GetComponent(typeof(s_EmeraldParams))).cell == cebef && ((s_EmeraldParams)(object)(pair.Value as UnityEngine.GameObject).transform.Find("mesh").GetComponent(typeof(s_EmeraldParams))).row == ((s_NpcParams)GetComponent(typeof(s_NpcParams))).row)
					{
						((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward = cebef;
						((s_NpcParams)GetComponent(typeof(s_NpcParams))).isForwardGoing = false;
						((s_NpcParams)GetComponent(typeof(s_NpcParams))).isEmerald = true;
						this._someEmerald = ((GameObject)Instantiate(Global.gass.Load("common_emerald"), Vector3.zero, Quaternion.identity));
						this._someEmerald.transform.parent = ((UnityEngine.GameObject)gameObject).transform;
						this._someEmerald.transform.localPosition = new Vector3( 0, 6, 0);
						((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward = cebef;
						// The picked-up bottle's object is destroyed here, after the carried copy
						// is attached.
						GameObject.Destroy((pair.Value as UnityEngine.Object));
						UnityScript.Lang.UnityRuntimeServices.Update(iterator, pair);
						// Returning stops at the first match, so one bottle at most is taken per
						// cell change.
						return ;
					}
				}
			}
		}
		((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward = cebef;
	}
	
	/// <summary>
	/// Time of the last trap check, seeded in Start.
	/// </summary>
	private float pushoffTricksTime;
	
	/// <summary>
	/// Looks up a trap under "row_cellForward" (row 2, cell 5 gives "2_5"); while a trap's card on
	/// that cell is alive, the break request goes over the bus every time this runs, which Update
	/// does at most every 0.2 s.
	/// </summary>
	private void pushOffAnyTrick()
	{
		string cellROW = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).row + "_" + ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward;
		if ( Global._traps.ContainsKey(cellROW))
		{
			GameObject bg = (((System.Collections.Hashtable)Global._traps[cellROW])["go"] as UnityEngine.GameObject);
			if ( bg != null && !((s_CardParams)(object)bg.GetComponent(typeof(s_CardParams))).isDead)
			{
				Global.globalBus.SendMessage("c_GameController_CardClassDistribution_command_BrakeBuilding", bg);
			}
		}
	}
	
	public virtual void Update()
	{
		// Dead NPCs do nothing; getToDeath sets isDead before its first wait, so it is started
		// only once.
		if ( ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead)
		{
			return ;
		}
		// While this tutorial flag is set the NPC stands idle every frame and nothing else runs,
		// not even death checks.
		if ( Global._isTutorial_woodsoldier_stop)
		{
			iTween.Stop(gameObject);
			((s_CreatureDrevenAnimationController)GetComponent(typeof(s_CreatureDrevenAnimationController))).setIdleAnimation();
			return ;
		}
		// Life is checked once more than 0.2 s have passed since the last check; 0 or below starts
		// the death coroutine.
		if ( !(UnityEngine.Time.time - this.deathCheckTime <= 0.2f))
		{
			if ( ((s_NpcParams)GetComponent(typeof(s_NpcParams))).life_CUR <= 0)
			{
				StartCoroutine_Auto(this.getToDeath());
			}
			this.deathCheckTime = UnityEngine.Time.time;
		}
		// Everything below pauses while automatic mode is off (hit reactions, freeze, sleep),
		// during a hand drop, or during a mushroom cast.
		if ( !this.isAutomaticMode || this.isDroppingHand || this._isMushroomCastingRightNow)
		{
			return ;
		}
		if ( !(UnityEngine.Time.time - this.pushoffTricksTime <= 0.2f))
		{
			this.pushOffAnyTrick();
			this.pushoffTricksTime = UnityEngine.Time.time;
		}
		// Ticks are spaced by automaticMashineIntervalReal, which each tick rerolls.
		if ( !(UnityEngine.Time.time - this.lastAutomaticMashineTime <= this.automaticMashineIntervalReal))
		{
			this.aiStateMashine();
			this.lastAutomaticMashineTime = UnityEngine.Time.time;
		}
		// With speedAttack 1 and a 0.8 s attack clip, attacking is allowed again 1.8 s after the
		// last attack started.
		if ( !this.creatureCanAttack && !(UnityEngine.Time.time - this.creatureCanAttackTime <= ((s_NpcParams)GetComponent(typeof(s_NpcParams))).speedAttack + ((s_CreatureDrevenAnimationController)GetComponent(typeof(s_CreatureDrevenAnimationController))).animationt["attack"].length))
		{
			this.creatureCanAttack = true;
			this.creatureCanAttackTime = UnityEngine.Time.time;
		}
		// Each trigger fires once thanks to its flag and never during a running cast; with the
		// field defaults the NPC casts on reaching cells 2 and 5.
		if ( ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward == this._mushroomCasted_firstRow && !this._isMushroomCasted_first && !this._isMushroomCastingRightNow)
		{
			this._isMushroomCasted_first = true;
			StartCoroutine_Auto(this.castMushrooms());
		}
		if ( ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward == this._mushroomCasted_secondRow && !this._isMushroomCasted_second && !this._isMushroomCastingRightNow)
		{
			this._isMushroomCasted_second = true;
			StartCoroutine_Auto(this.castMushrooms());
		}
	}
	
	public virtual System.Collections.IEnumerator s_AI_npc_Dreven_command_gethitstrike( bool isCrit)
	{
		 float realanimlengthFULL = 0;
		 float realanimlengthSHORT = 0;
		// Hits are ignored while isFreezed is set (freeze or sleep), while a previous reaction
		// runs, or during a hand drop.
		if ( !this.isFreezed && !this.isUnderStrike && !this.isDroppingHand)
		{
			this.isUnderStrike = true;
			((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = false;
			// Stopping automatic mode pauses AI ticks for the reaction.
			this.s_AI_npc_Dreven_command_StopBeAutomaticBoy();
			iTween.Stop(gameObject);
			if ( isCrit)
			{
				((s_CreatureDrevenAnimationController)GetComponent(typeof(s_CreatureDrevenAnimationController))).StartCoroutine_Auto(((s_CreatureDrevenAnimationController)GetComponent(typeof(s_CreatureDrevenAnimationController))).setHitAnimation());
				realanimlengthFULL = ((s_CreatureDrevenAnimationController)GetComponent(typeof(s_CreatureDrevenAnimationController))).animationt["hit"].length;
				// While any tower slow is active, the clip time is lengthened by
				// Global._icetower_percentslowage through Global.addPercentOfNumber.
				if ( this.someFreezeStack.length > 0)
				{
					realanimlengthFULL = Global.addPercentOfNumber(realanimlengthFULL, Global._icetower_percentslowage);
				}
				// A critical hit resumes 0.6 s (scaled when slowed) before the clip ends: a 1.5 s
				// "hit" clip with no slow waits 0.9 s.
				yield return new WaitForSeconds(realanimlengthFULL - (((bool)(this.someFreezeStack.length <= 0)) ? 0.6f : Global.addPercentOfNumber(0.6f, Global._icetower_percentslowage)));
			}
			else
			{
				((s_CreatureDrevenAnimationController)GetComponent(typeof(s_CreatureDrevenAnimationController))).StartCoroutine_Auto(((s_CreatureDrevenAnimationController)GetComponent(typeof(s_CreatureDrevenAnimationController))).setHitShortAnimation());
				realanimlengthSHORT = ((s_CreatureDrevenAnimationController)GetComponent(typeof(s_CreatureDrevenAnimationController))).animationt["hitshort"].length;
				if ( this.someFreezeStack.length > 0)
				{
					realanimlengthSHORT = Global.addPercentOfNumber(realanimlengthSHORT, Global._icetower_percentslowage);
				}
				// A normal hit waits the whole "hitshort" clip.
				yield return new WaitForSeconds(realanimlengthSHORT);
			}
			// AI resumes now, but isUnderStrike stays set for another 0.7 s (scaled when slowed),
			// so new hits are still ignored in that window; isMoving is set before and after it
			// unless isFreezed is set.
			this.s_AI_npc_Dreven_command_BeginBeAutomaticBoy();
			if ( !this.isFreezed)
			{
				((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = true;
			}
			yield return new WaitForSeconds(((bool)(this.someFreezeStack.length <= 0)) ? 0.7f : Global.addPercentOfNumber(0.7f, Global._icetower_percentslowage));
			if ( !this.isFreezed)
			{
				((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = true;
			}
			this.isUnderStrike = false;
		}
	}
	
	private System.Collections.IEnumerator getToDeath()
	{
		((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead = true;
		((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = false;
		// The carried model is removed at once.
		if ( this._someEmerald != null)
		{
			GameObject.DestroyImmediate(this._someEmerald);
		}
		// A carrier drops a "common_emeraldback" bottle unless Global._emeraldsSteps is set for
		// its row. Its position is linear in cell and row: cell 3, row 2 gives (41 - 12, 0.4, 23 -
		// 8) = (29, 0.4, 15). Adding it to Global._battleEmeraldBotles lets other NPCs pick it up
		// in calculateCurrentCells; Hashtable.Add throws if the random name repeats.
		if ( ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isEmerald && !Boo.Lang.Runtime.RuntimeServices.ToBool(Global._emeraldsSteps[((s_NpcParams)GetComponent(typeof(s_NpcParams))).row.ToString()]))
		{
			GameObject someEmerald = ((GameObject)Instantiate(Global.gass.Load("common_emeraldback"), new Vector3( (41 - ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward * 4), 0.4f, (23 - ((s_NpcParams)GetComponent(typeof(s_NpcParams))).row * 4)), Quaternion.identity));
			((s_EmeraldParams)(object)someEmerald.transform.Find("mesh").GetComponent(typeof(s_EmeraldParams))).row = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).row;
			((s_EmeraldParams)(object)someEmerald.transform.Find("mesh").GetComponent(typeof(s_EmeraldParams))).cell = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward;
			((UnityEngine.GameObject)someEmerald).name = "emerald_" + Random.Range(1111, 9999).ToString() + "_" + Random.Range(1111, 9999).ToString();
			Global._battleEmeraldBotleHoverToons.Add(someEmerald.name, (s_EmeraldHoverToon)someEmerald.transform.Find("mesh").gameObject.GetComponent(typeof(s_EmeraldHoverToon)));
			Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(( "newbattleemerald" ), ( ((UnityEngine.GameObject)someEmerald) )));
			Global._battleEmeraldBotles.Add(someEmerald.name, (object)someEmerald);
			Global.globalBus.SendMessage("c_GameController_Battle_dropEmeraldTutorial", someEmerald);
		}
		// Clears the freeze flag and sets animation speed to 1, so the death clip plays at normal
		// speed even if it was frozen or slowed.
		if ( gameObject != null)
		{
			this.isFreezed = false;
			((s_CreatureDrevenAnimationController)GetComponent(typeof(s_CreatureDrevenAnimationController))).setSpeedForAnimations(1);
		}
		iTween.Stop(gameObject);
		((s_CreatureDrevenAnimationController)GetComponent(typeof(s_CreatureDrevenAnimationController))).setDeathAnimation();
		// The NPC stays in Global._mobs through the death clip plus 1 s; the target finders skip
		// it because isDead is set.
		yield return new WaitForSeconds(((s_CreatureDrevenAnimationController)GetComponent(typeof(s_CreatureDrevenAnimationController))).animationt["death"].length + 1);
		// A "bspdummy" object found in the hierarchy is destroyed before the row entry is removed.
		GameObject somebspGO = Global.TraverseHierarchy(transform, "bspdummy");
		if ( somebspGO != null)
		{
			GameObject.DestroyImmediate(somebspGO);
		}
		(Global._mobs[((s_NpcParams)GetComponent(typeof(s_NpcParams))).row.ToString()] as System.Collections.Hashtable).Remove(gameObject.name);
		yield return new WaitForSeconds(3);
		// After 3 more seconds the object goes to Global.AnimationDeathWaiterDestroyer with 5; the
		// debug tiles are removed last.
		Global.AnimationDeathWaiterDestroyer(((UnityEngine.GameObject)gameObject), 5);
		if ( this.test_tile1 != null)
		{
			GameObject.DestroyImmediate(this.test_tile1);
		}
		if ( this.test_tile2 != null)
		{
			GameObject.DestroyImmediate(this.test_tile2);
		}
	}
	
	/// <summary>
	/// Scans this NPC's row in Global._mobs for another living, maddened mob on its own cell or the
	/// next cell in its walking direction (cell - 1 going back, cell + 1 going forward), with that
	/// mob's cell at least -1. Returns the first match in Hashtable enumeration order, which is
	/// undefined, or null; entries whose "go" is null are skipped.
	/// </summary>
	public virtual GameObject getOnDistanceMadnessEnemyForDamaging()
	{
		 GameObject an = null;
		 System.Collections.Hashtable mashroom = (System.Collections.Hashtable)Boo.Lang.Runtime.RuntimeServices.Coerce(Global._mobs[((s_NpcParams)GetComponent(typeof(s_NpcParams))).row.ToString()], typeof(System.Collections.Hashtable));
		{
			System.Collections.IEnumerator iterator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(mashroom);
			while ( iterator.MoveNext())
			{
				System.Collections.DictionaryEntry pair = ((System.Collections.DictionaryEntry)iterator.Current);
				if ( !Boo.Lang.Runtime.RuntimeServices.EqualityOperator(((pair.Value as System.Collections.Hashtable)["go"] as UnityEngine.GameObject), null))
				{
					 int npcCell = ((s_NpcParams)(object)((pair.Value as System.Collections.Hashtable)["go"] as UnityEngine.GameObject).GetComponent(typeof(s_NpcParams))).cellForward;
					UnityScript.Lang.UnityRuntimeServices.Update(iterator, pair);
					 bool isDead = ((s_NpcParams)(object)((pair.Value as System.Collections.Hashtable)["go"] as UnityEngine.GameObject).GetComponent(typeof(s_NpcParams))).isDead;
					UnityScript.Lang.UnityRuntimeServices.Update(iterator, pair);
					 bool isMadness = ((s_NpcParams)(object)((pair.Value as System.Collections.Hashtable)["go"] as UnityEngine.GameObject).GetComponent(typeof(s_NpcParams))).isMadness;
					UnityScript.Lang.UnityRuntimeServices.Update(iterator, pair);
					 string mwname = ((UnityEngine.Object)((pair.Value as System.Collections.Hashtable)["go"] as UnityEngine.GameObject)).name;
					UnityScript.Lang.UnityRuntimeServices.Update(iterator, pair);
					// The name test excludes this NPC itself, since names are also the table keys.
					if ( mwname != gameObject.name)
					{
						if ( !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isForwardGoing)
						{
							if ( !isDead && isMadness && (npcCell == ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward || npcCell == ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward - 1))
							{
								if ( npcCell >= -1)
								{
									return ((UnityEngine.GameObject)(pair.Value as System.Collections.Hashtable)["go"]);
								}
							}
						}
						else if ( !isDead && isMadness && (npcCell == ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward || npcCell == ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward + 1))
						{
							if ( npcCell >= -1)
							{
								return ((UnityEngine.GameObject)(pair.Value as System.Collections.Hashtable)["go"]);
							}
						}
					}
				}
			}
		}
		return an;
	}
	
	/// <summary>
	/// Same scan for living mobs without madness, used by a maddened NPC; only cellForward and
	/// cellForward - 1 match, whatever the walking direction.
	/// </summary>
	public virtual GameObject getOnDistanceNotMadnessEnemyForDamaging()
	{
		 GameObject an = null;
		 System.Collections.Hashtable mashroom = (System.Collections.Hashtable)Boo.Lang.Runtime.RuntimeServices.Coerce(Global._mobs[((s_NpcParams)GetComponent(typeof(s_NpcParams))).row.ToString()], typeof(System.Collections.Hashtable));
		{
			System.Collections.IEnumerator iterator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(mashroom);
			while ( iterator.MoveNext())
			{
				System.Collections.DictionaryEntry pair = ((System.Collections.DictionaryEntry)iterator.Current);
				if ( !Boo.Lang.Runtime.RuntimeServices.EqualityOperator(((pair.Value as System.Collections.Hashtable)["go"] as UnityEngine.GameObject), null))
				{
					 int npcCell = ((s_NpcParams)(object)((pair.Value as System.Collections.Hashtable)["go"] as UnityEngine.GameObject).GetComponent(typeof(s_NpcParams))).cellForward;
					UnityScript.Lang.UnityRuntimeServices.Update(iterator, pair);
					 bool isDead = ((s_NpcParams)(object)((pair.Value as System.Collections.Hashtable)["go"] as UnityEngine.GameObject).GetComponent(typeof(s_NpcParams))).isDead;
					UnityScript.Lang.UnityRuntimeServices.Update(iterator, pair);
					 bool isMadness = ((s_NpcParams)(object)((pair.Value as System.Collections.Hashtable)["go"] as UnityEngine.GameObject).GetComponent(typeof(s_NpcParams))).isMadness;
					UnityScript.Lang.UnityRuntimeServices.Update(iterator, pair);
					 string mwname = ((UnityEngine.Object)((pair.Value as System.Collections.Hashtable)["go"] as UnityEngine.GameObject)).name;
					UnityScript.Lang.UnityRuntimeServices.Update(iterator, pair);
					if ( mwname != gameObject.name && !isDead && !isMadness && (npcCell == ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward || npcCell == ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward - 1))
					{
						if ( npcCell >= -1)
						{
							return ((UnityEngine.GameObject)(pair.Value as System.Collections.Hashtable)["go"]);
						}
					}
				}
			}
		}
		return an;
	}
	
	/// <summary>
	/// Target priority: a maddened NPC attacks only sane mobs in its row and never towers. A sane
	/// NPC attacks maddened mobs first, then a living tower on its own cell or the next cell in its
	/// walking direction.
	/// </summary>
	public virtual GameObject getOnDistanceEnemyForDamaging()
	{
		if ( ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMadness)
		{
			GameObject an = getOnDistanceNotMadnessEnemyForDamaging();
			return an != null ? an : null;
		}
		else
		{
			GameObject an = getOnDistanceMadnessEnemyForDamaging();
			if ( an != null)
			{
				return an;
			}
			else
			{
				 int bs = 0;
				// bs 0 then 1 checks the current cell before the next: row 3, cell 4 going forward
				// gives "3_4" then "3_5", going back "3_4" then "3_3"; a tower whose card is dead
				// is passed over.
				for (; bs <= 1; bs += 1)
				{
					 string cellROW = this.getOnDistanceEnemyForDamagingSubSome(bs);
					if ( Global._towers.ContainsKey(cellROW))
					{
						 GameObject bg = (GameObject)Boo.Lang.Runtime.RuntimeServices.Coerce((((System.Collections.Hashtable)(Global._towers[cellROW] as System.Collections.Hashtable))["go"] as UnityEngine.GameObject), typeof(GameObject));
						if ( bg != null && !((s_CardParams)(object)bg.GetComponent(typeof(s_CardParams))).isDead)
						{
							return bg;
						}
					}
				}
				return null;
			}
		}
	}
	
	/// <summary>
	/// Builds the "row_cell" key shifted by dist cells in the walking direction, in the same format
	/// as the Global._towers and Global._traps keys.
	/// </summary>
	private string getOnDistanceEnemyForDamagingSubSome( int dist)
	{
		return ((s_NpcParams)GetComponent(typeof(s_NpcParams))).row.ToString() + "_" + (((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward + (((s_NpcParams)GetComponent(typeof(s_NpcParams))).isForwardGoing ? dist : - 1 * dist)).ToString();
	}
	
	public virtual System.Collections.IEnumerator s_AI_npc_Dreven_command_makeDamageForCurrentTarget()
	{
		// With no target or while frozen nothing happens, though the caller has already started
		// the cooldown.
		if ( this._aiCurrentTarget != null && !this.isFreezed)
		{
			((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = false;
			if ( !this.isDroppingHand)
			{
				((s_CreatureDrevenAnimationController)GetComponent(typeof(s_CreatureDrevenAnimationController))).setIdleAttackAnimation();
			}
			if ( !this.isDroppingHand)
			{
				((s_CreatureDrevenAnimationController)GetComponent(typeof(s_CreatureDrevenAnimationController))).StartCoroutine_Auto(((s_CreatureDrevenAnimationController)GetComponent(typeof(s_CreatureDrevenAnimationController))).setAttackAnimation());
			}
			// Damage lands 0.2 s before the attack clip ends; target and freeze are checked again
			// afterwards because either may change during the wait.
			yield return new WaitForSeconds(((s_CreatureDrevenAnimationController)GetComponent(typeof(s_CreatureDrevenAnimationController))).animationt["attack"].length - 0.2f);
			if ( !this.isFreezed)
			{
				((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = true;
			}
			if ( this._aiCurrentTarget != null && !this.isFreezed)
			{
				 // A random value between damage_MIN and damage_MAX is floored, then passed
				 // through the drummer bonus and the magic barrier absorption in that order.
				 int damage = Mathf.FloorToInt(Random.Range(((s_NpcParams)GetComponent(typeof(s_NpcParams))).damage_MIN, ((s_NpcParams)GetComponent(typeof(s_NpcParams))).damage_MAX));
				damage = Global.addDamageBonusFromDrummer(damage);
				damage = Global.absorbDamageForSpellMagicBarrier(damage);
				this.attackRealTarget(damage);
			}
		}
	}
	
	/// <summary>
	/// Damage goes to the target's s_NpcParams when it has no s_CardParams, to the card on palingGO
	/// when its card is paling, and otherwise to its own card. Only life_CUR drops; reaching 0 is
	/// handled by the owner's own checks, as Update does here.
	/// </summary>
	private void attackRealTarget( int damage)
	{
		if ( this._aiCurrentTarget != null)
		{
			if (((s_CardParams)(object)this._aiCurrentTarget.GetComponent(typeof(s_CardParams))) == null)
			{
				((s_NpcParams)(object)this._aiCurrentTarget.GetComponent(typeof(s_NpcParams))).life_CUR = ((s_NpcParams)(object)this._aiCurrentTarget.GetComponent(typeof(s_NpcParams))).life_CUR - damage;
			}
			else if ( ((s_CardParams)(object)this._aiCurrentTarget.GetComponent(typeof(s_CardParams))).isPaling)
			{
				((s_CardParams)(object)((s_CardParams)(object)this._aiCurrentTarget.GetComponent(typeof(s_CardParams))).palingGO.GetComponent(typeof(s_CardParams))).life_CUR = ((s_CardParams)(object)((s_CardParams)(object)this._aiCurrentTarget.GetComponent(typeof(s_CardParams))).palingGO.GetComponent(typeof(s_CardParams))).life_CUR - damage;
			}
			else
			{
				((s_CardParams)(object)this._aiCurrentTarget.GetComponent(typeof(s_CardParams))).life_CUR = ((s_CardParams)(object)this._aiCurrentTarget.GetComponent(typeof(s_CardParams))).life_CUR - damage;
			}
		}
	}
	
	/// <summary>
	/// Full freeze: animation speed 0, movement and AI stopped for the parsed duration. Overlapping
	/// casts are counted in freezeSpellCount; each ending cast retires its own effect, but only the
	/// one bringing the count to 0 restores the NPC. A 3 s cast inside a 5 s cast ends with count 1
	/// and changes nothing.
	/// </summary>
	public virtual System.Collections.IEnumerator s_AI_npc_Dreven_SPELL_spellfreezing( System.Collections.Hashtable spellhash)
	{
		 GameObject someFreezeFX = null;
		 float prstoredAnimationSpeed;
		if ( gameObject != null && !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead)
		{
			this.isFreezed = true;
			((s_NpcParams)GetComponent(typeof(s_NpcParams))).isFrozen = true;
			freezeSpellCount++;
			// The effect is parented to the "HITPOINT" transform found in the hierarchy and zeroed
			// locally, so it sits on that point at unit scale; later its emitters are turned off
			// and it goes to Global.WaiterDestroyer with 10.
			someFreezeFX = ((GameObject)Instantiate(Global.gass.Load("spells_spellfreezing"), transform.position, Quaternion.identity));
			someFreezeFX.transform.parent = Global.TraverseHierarchy(transform, "HITPOINT").transform;
			someFreezeFX.transform.localPosition = Vector3.zero;
			someFreezeFX.transform.localEulerAngles = Vector3.zero;
			someFreezeFX.transform.localScale = new Vector3( 1, 1, 1);
			// The speed restored at the end is walkAnimationSpeed as read now, at the start of
			// this cast.
			prstoredAnimationSpeed = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkAnimationSpeed;
			((s_CreatureDrevenAnimationController)GetComponent(typeof(s_CreatureDrevenAnimationController))).setSpeedForAnimations(0);
			((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = false;
			this.s_AI_npc_Dreven_command_StopBeAutomaticBoy();
			iTween.Stop(gameObject);
			// Duration comes from spellhash["duration"] as a string parsed with the invariant
			// culture, so "2.5" waits 2.5 s.
			yield return new WaitForSeconds(System.Single.Parse(((string)Boo.Lang.Runtime.RuntimeServices.Coerce(spellhash["duration"], typeof(string))), System.Globalization.CultureInfo.InvariantCulture));
			freezeSpellCount--;
			if (freezeSpellCount > 0)
			{
				// Only this cast's effect is retired; the NPC stays frozen for the casts still
				// running.
				if (someFreezeFX != null) Global.TurnOffEmittersHierarchy(someFreezeFX.transform);
				if (someFreezeFX != null) Global.WaiterDestroyer(someFreezeFX, 10);
				yield break;
			}
			// Freeze and sleep share isFreezed: while isSlept is set, movement, the flag and the
			// AI stay off, and the sleep's own end restores them.
			if ( !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isSlept)
			{
				((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = true;
			}
			if ( gameObject != null)
			{
				if ( !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isSlept)
				{
					this.isFreezed = false;
				}
				((s_NpcParams)GetComponent(typeof(s_NpcParams))).isFrozen = false;
				((s_CreatureDrevenAnimationController)GetComponent(typeof(s_CreatureDrevenAnimationController))).setSpeedForAnimations(prstoredAnimationSpeed);
				if ( !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isSlept)
				{
					this.s_AI_npc_Dreven_command_BeginBeAutomaticBoy();
				}
			}
			if ( someFreezeFX != null)
			{
				Global.TurnOffEmittersHierarchy(someFreezeFX.transform);
			}
			if ( someFreezeFX != null)
			{
				Global.WaiterDestroyer(someFreezeFX, 10);
			}
		}
	}
	
	/// <summary>
	/// Tower slow: lowers animation and walk speed to the precomputed slowed values instead of
	/// stopping, and is skipped while isFreezed is set. Each active slow adds one someFreezeStack
	/// entry; base speeds return only when the last one ends, animation speed only if not frozen
	/// then. A step already tweening keeps its duration; the new walkSpeed applies from the next
	/// MoveTo.
	/// </summary>
	public virtual System.Collections.IEnumerator s_AI_npc_Dreven_TOWER_somefreeze( float duration)
	{
		 GameObject someFreezeFX = null;
		if ( gameObject != null && !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead && !this.isFreezed)
		{
			this.someFreezeStack.Push(true);
			someFreezeFX = ((GameObject)Instantiate(Global.gass.Load("spells_spellfreezing"), transform.position, Quaternion.identity));
			someFreezeFX.transform.parent = Global.TraverseHierarchy(transform, "HITPOINT").transform;
			someFreezeFX.transform.localPosition = Vector3.zero;
			someFreezeFX.transform.localEulerAngles = Vector3.zero;
			someFreezeFX.transform.localScale = new Vector3( 1, 1, 1);
			((s_CreatureDrevenAnimationController)GetComponent(typeof(s_CreatureDrevenAnimationController))).setSpeedForAnimations(((s_NpcParams)GetComponent(typeof(s_NpcParams))).someFreezeWalkAnimationSpeed);
			((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkSpeed = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).someFreezeWalkSpeed;
			yield return new WaitForSeconds(duration);
			this.someFreezeStack.Pop();
			if ( gameObject != null && this.someFreezeStack.length <= 0)
			{
				if ( !this.isFreezed)
				{
					((s_CreatureDrevenAnimationController)GetComponent(typeof(s_CreatureDrevenAnimationController))).setSpeedForAnimations(((s_NpcParams)GetComponent(typeof(s_NpcParams))).etalonWalkAnimationSpeed);
				}
				((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkSpeed = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).etalonWalkSpeed;
			}
			if ( someFreezeFX != null)
			{
				Global.TurnOffEmittersHierarchy(someFreezeFX.transform);
			}
			if ( someFreezeFX != null)
			{
				Global.WaiterDestroyer(someFreezeFX, 10);
			}
		}
	}
	
	/// <summary>
	/// Sleep: like a freeze but plays idle rather than zeroing animation speed, and marks isSlept.
	/// At the end, if a spell freeze is still running (isFrozen), movement, isFreezed and the AI
	/// stay off for that freeze to restore; the effect is retired either way.
	/// </summary>
	public virtual System.Collections.IEnumerator s_AI_npc_Dreven_POPPY_sleep( float duration)
	{
		 GameObject someFreezeFX = null;
		if ( gameObject != null && !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead)
		{
			this.isFreezed = true;
			((s_NpcParams)GetComponent(typeof(s_NpcParams))).isSlept = true;
			someFreezeFX = ((GameObject)Instantiate(Global.gass.Load("spells_spellsleeping"), transform.position, Quaternion.identity));
			someFreezeFX.transform.parent = Global.TraverseHierarchy(transform, "HITPOINT").transform;
			someFreezeFX.transform.localPosition = Vector3.zero;
			someFreezeFX.transform.localEulerAngles = Vector3.zero;
			someFreezeFX.transform.localScale = new Vector3( 1, 1, 1);
			((s_CreatureDrevenAnimationController)GetComponent(typeof(s_CreatureDrevenAnimationController))).setIdleAnimation();
			((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = false;
			this.s_AI_npc_Dreven_command_StopBeAutomaticBoy();
			iTween.Stop(gameObject);
			yield return new WaitForSeconds(duration);
			if ( !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isFrozen)
			{
				((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = true;
			}
			if ( gameObject != null)
			{
				if ( !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isFrozen)
				{
					this.isFreezed = false;
				}
				((s_NpcParams)GetComponent(typeof(s_NpcParams))).isSlept = false;
				if ( !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isFrozen)
				{
					this.s_AI_npc_Dreven_command_BeginBeAutomaticBoy();
				}
			}
			if ( someFreezeFX != null)
			{
				Global.TurnOffEmittersHierarchy(someFreezeFX.transform);
			}
			if ( someFreezeFX != null)
			{
				Global.WaiterDestroyer(someFreezeFX, 10);
			}
		}
	}
	
	/// <summary>
	/// Madness, applied once: attaches the effect under HITPOINT, adds it to the "newbattleeffects"
	/// destroy group, turns the NPC back and sets isMadness, which flips its target choice and
	/// enables the madness branch of the state machine.
	/// </summary>
	public virtual void s_AI_npc_Dreven_SPELL_spellmadness( System.Collections.Hashtable spellhash)
	{
		if ( gameObject != null && !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead && !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMadness)
		{
			GameObject someMadnessFX = ((GameObject)Instantiate(Global.gass.Load("spells_spellmadness"), transform.position, Quaternion.identity));
			someMadnessFX.transform.parent = Global.TraverseHierarchy(transform, "HITPOINT").transform;
			someMadnessFX.transform.localPosition = new Vector3( 0, 0, 0);
			someMadnessFX.transform.localEulerAngles = Vector3.zero;
			someMadnessFX.transform.localScale = new Vector3( 1, 1, 1);
			((s_NpcParams)GetComponent(typeof(s_NpcParams))).isForwardGoing = false;
			Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(( "newbattleeffects" ), ( someMadnessFX )));
			if ( gameObject != null && !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead)
			{
				((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMadness = true;
			}
		}
	}
	
	/// <summary>
	/// Instant removal without death clip or emerald drop: stops the AI, marks the NPC dead,
	/// removes its entry from its row in Global._mobs and destroys the object at once with
	/// DestroyImmediate.
	/// </summary>
	public virtual void s_AI_npc_Dreven_command_beeaten()
	{
		this.s_AI_npc_Dreven_command_StopBeAutomaticBoy();
		((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead = true;
		(Global._mobs[((s_NpcParams)GetComponent(typeof(s_NpcParams))).row.ToString()] as System.Collections.Hashtable).Remove(gameObject.name);

		if ( gameObject != null)
		{
			GameObject.DestroyImmediate(gameObject);
		}
	}
	public	virtual	void	Main() {}
}
