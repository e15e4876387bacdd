/*
 * Runs the lane behaviour of one grid-walking creature in a battle. Update checks the creature's
 * life every 0.2 s. While automatic mode is on, Update also runs aiStateMashine at a random
 * interval between the min and max fields. Each tick works out the creature's cells from its
 * position, picks a target and then does one thing: walks toward the target, starts an attack
 * coroutine, steps along its row, picks up an emerald, or despawns past the back edge. State is
 * shared through the s_NpcParams and s_CreatureAnimationController on the same object and through
 * Global tables keyed by the row number as a string. The hit, hand-drop, freeze, sleep, slow and
 * madness commands pause the AI with StopBeAutomaticBoy and restart it with BeginBeAutomaticBoy
 * after timed waits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class s_AI_npc_MushRoom : MonoBehaviour
{
	/// <summary>
	/// Cleared when an attack starts; Update sets it back to true once speedAttack plus the attack
	/// clip length has passed since creatureCanAttackTime.
	/// </summary>
	public bool creatureCanAttack = true;

	/// <summary>
	/// Time the current attack started, or when the cooldown was last reset; the start of the
	/// attack cooldown window.
	/// </summary>
	private float creatureCanAttackTime;

	/// <summary>
	/// Lower bound for the Random.Range that draws automaticMashineIntervalReal; with both defaults
	/// at 0.2 the tick is a fixed 0.2 s.
	/// </summary>
	public float automaticMashineIntervalMin = 0.2f;

	public float automaticMashineIntervalMax = 0.2f;

	/// <summary>
	/// Off until BeginBeAutomaticBoy is called, so a freshly started creature does nothing until
	/// commanded; Update runs ticks and the attack cooldown only while this is true.
	/// </summary>
	private bool isAutomaticMode;

	/// <summary>
	/// Time of the last AI tick, or of the last Begin/Stop call; the next tick fires once more than
	/// automaticMashineIntervalReal has passed since it.
	/// </summary>
	private float lastAutomaticMashineTime;

	/// <summary>
	/// Current tick interval, redrawn by BeginBeAutomaticBoy and again at the end of every tick.
	/// </summary>
	private float automaticMashineIntervalReal;

	/// <summary>
	/// Target picked on the latest tick; the attack coroutine reads it again after its wait, so by
	/// then it may be a different object or destroyed.
	/// </summary>
	private GameObject _aiCurrentTarget;

	/// <summary>
	/// Throttles the life check in Update to at most once every 0.2 s.
	/// </summary>
	private float deathCheckTime;

	/// <summary>
	/// Set to false by the hand-drop coroutine and never set back to true in this class.
	/// </summary>
	public bool hasHand = true;

	/// <summary>
	/// True while the hand-drop coroutine runs. It blocks AI ticks, new attacks and hit reactions,
	/// and it suppresses attack animations.
	/// </summary>
	public bool isDroppingHand;

	/// <summary>
	/// Set by the freeze spell and by sleep. It blocks hit reactions, hand drops, tower slows and
	/// the damage step of an attack.
	/// </summary>
	public bool isFreezed;

	/// <summary>
	/// Stays true for the whole hit reaction, including its trailing 0.7 s wait, so hits that land
	/// meanwhile are ignored.
	/// </summary>
	public bool isUnderStrike;

	/// <summary>
	/// Counts freeze spells that overlap; only the cast whose wait ends with the count at zero
	/// restores movement.
	/// </summary>
	private int freezeSpellCount = 0;
	/// <summary>
	/// Holds one entry per active tower slow. While it is non-empty, the hit and hand-drop waits
	/// are passed through Global.addPercentOfNumber with the ice-tower percentage.
	/// </summary>
	public UnityScript.Lang.Array someFreezeStack = new UnityScript.Lang.Array();

	/// <summary>
	/// Carried emerald instance, parented 6 units above the creature; destroyed at death.
	/// </summary>
	public GameObject _someEmerald;

	/// <summary>
	/// Marker drawn under cellForward on each tick; the tick replaces it and the death coroutine
	/// destroys it.
	/// </summary>
	private GameObject test_tile1;

	private GameObject test_tile2;

	/// <summary>
	/// Both timers start at spawn, so the attack cooldown and the first tick interval count from
	/// this moment.
	/// </summary>
	public virtual void Start()
	{
		this.creatureCanAttackTime = Time.time;
		this.lastAutomaticMashineTime = Time.time;
	}

	/// <summary>
	/// Turns the AI on with a fresh random interval; resetting the timer means the first tick comes
	/// one full interval later, not at once.
	/// </summary>
	public virtual void s_AI_npc_MushRoom_command_BeginBeAutomaticBoy()
	{
		this.automaticMashineIntervalReal = UnityEngine.Random.Range(this.automaticMashineIntervalMin, this.automaticMashineIntervalMax);
		this.isAutomaticMode = true;
		this.lastAutomaticMashineTime = Time.time;
	}

	/// <summary>
	/// Turns the AI off; ticks and the attack cooldown in Update stop until the next Begin call.
	/// </summary>
	public virtual void s_AI_npc_MushRoom_command_StopBeAutomaticBoy()
	{
		this.isAutomaticMode = false;
		this.lastAutomaticMashineTime = Time.time;
	}

	/// <summary>
	/// Runs one decision tick. The if/else chain is a priority order: a target in the row wins,
	/// then madness retreat, forward walking up to cell 8, picking up the row's emerald, walking on
	/// to the fixed destination, backward walking, and finally despawning at cell -4 or below.
	/// </summary>
	private void aiStateMashine()
	{
		// Cells must be refreshed first, because the target search and every branch below read
		// cellForward and isForwardGoing.
		this.calculateCurrentCells();
		// The previous markers are destroyed before new ones are drawn, so at most two exist per
		// creature.
		if (this.test_tile1 != null)
		{
			UnityEngine.Object.DestroyImmediate(this.test_tile1);
		}
		if (this.test_tile2 != null)
		{
			UnityEngine.Object.DestroyImmediate(this.test_tile2);
		}
		this.test_tile1 = Global.testDrawTileUnderNpc(((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).row, ((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).cellForward);
		this.test_tile2 = Global.testDrawTileUnderNpc(((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).row, ((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).cellBackward);
		// Returns null when no mob or tower is within reach; the no-target branches below then
		// drive movement.
		this._aiCurrentTarget = this.getOnDistanceEnemyForDamaging();
		if (this._aiCurrentTarget != null)
		{
			// Distance to the target is measured from the creature's x shifted by xcenteroffset:
			// minus when forward-going, plus when going backward. Outside distanceAttack the
			// creature walks toward the target instead of attacking.
			if (!(Vector3.Distance(this._aiCurrentTarget.transform.position, new Vector3(base.gameObject.transform.position.x - ((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).xcenteroffset, base.gameObject.transform.position.y, base.gameObject.transform.position.z)) <= ((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).distanceAttack) && ((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isForwardGoing)
			{
				// isMoving is false while a hit, hand drop, freeze, sleep or attack has paused the
				// creature, so no new tween is started then.
				if (((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isMoving)
				{
					this.makeStepToAttackingTarget();
				}
			}
			else if (!(Vector3.Distance(this._aiCurrentTarget.transform.position, new Vector3(base.gameObject.transform.position.x + ((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).xcenteroffset, base.gameObject.transform.position.y, base.gameObject.transform.position.z)) <= ((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).distanceAttack) && !((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isForwardGoing)
			{
				if (((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isMoving)
				{
					this.makeStepToAttackingTarget();
				}
			}
			else if (this.creatureCanAttack && !this.isDroppingHand && ((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isMoving)
			{
				// In range and off cooldown: the tween stops, the cooldown flag and its timestamp
				// are set, and the damage coroutine runs.
				iTween.Stop(base.gameObject);
				this.creatureCanAttack = false;
				this.creatureCanAttackTime = Time.time;
				base.StartCoroutine_Auto(this.s_AI_npc_MushRoom_command_makeDamageForCurrentTarget());
			}
			else
			{
				// In range but cooling down or dropping the hand: the creature just holds its
				// position.
				iTween.Stop(base.gameObject);
			}
		}
		else if (((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).cellForward > -4 && ((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isMadness && !((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isForwardGoing)
		{
			// With no target, a maddened creature walks backward while its cell is above -4,
			// taking priority over every branch below.
			if (((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isMoving)
			{
				this.makeStepBackward();
			}
		}
		else if (((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).cellForward <= 8 && ((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isForwardGoing)
		{
			// Forward-going with no target: steps one cell forward per tick up to cell 8.
			if (((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isMoving)
			{
				this.makeStepForward();
			}
		}
		else if (Global._battleEmeralds.ContainsKey(((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).row.ToString()) && RuntimeServices.ToBool((Global._battleEmeralds[((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).row.ToString()] as Hashtable)["exists"]) && ((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).cellForward > 8)
		{
			// Past cell 8 with this row's emerald still marked as existing: the creature takes it
			// and turns back.
			if (((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isMoving)
			{
				this.makeEmeraldOnTopOfMob();
			}
		}
		else if (((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isForwardGoing)
		{
			// Past cell 8 and the row's emerald is gone: it heads for the fixed destination point.
			if (((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isMoving)
			{
				this.makeStepForwardToEmeraldCastle();
			}
		}
		else if (((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).cellForward > -4 && !((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isForwardGoing)
		{
			// Going backward: steps back one cell per tick until cell -4.
			if (((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isMoving)
			{
				this.makeStepBackward();
			}
		}
		else if (((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).cellForward <= -4 && !((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isForwardGoing)
		{
			// At cell -4 or below going backward, the creature leaves the field. If it carries the
			// emerald, the row's onthefield flag is cleared, and the mob is marked dead and
			// removed from _mobs.
			if (((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isEmerald)
			{
				(Global._battleEmeralds[((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).row.ToString()] as Hashtable)["onthefield"] = false;
			}
			((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isMoving = false;
			iTween.Stop(base.gameObject);
			((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isDead = true;
			// Object.Destroy takes effect at the end of the frame, so the GetComponent calls that
			// follow in this tick still work.
			UnityEngine.Object.Destroy(base.gameObject);
			(Global._mobs[((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).row.ToString()] as Hashtable).Remove(base.gameObject.name);
		}
		// Runs outside the chain: a carrier heading back is taken as off the field from cell -1
		// on, before it reaches the despawn edge.
		if (((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).cellForward <= -1 && !((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isForwardGoing && ((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isEmerald)
		{
			(Global._battleEmeralds[((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).row.ToString()] as Hashtable)["onthefield"] = false;
		}
		// A new random interval for the next tick, so creatures whose min and max differ do not
		// tick in lockstep.
		this.automaticMashineIntervalReal = UnityEngine.Random.Range(this.automaticMashineIntervalMin, this.automaticMashineIntervalMax);
	}

	/// <summary>
	/// Takes the row's emerald. It marks the emerald as no longer existing, destroys its scene
	/// object, flips the creature to backward, attaches a fresh emerald model 6 units above it, and
	/// starts the first backward step at once.
	/// </summary>
	private void makeEmeraldOnTopOfMob()
	{
		(Global._battleEmeralds[((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).row.ToString()] as Hashtable)["exists"] = false;
		object obj = (Global._battleEmeralds[((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).row.ToString()] as Hashtable)["go"];

		UnityEngine.Object.Destroy((UnityEngine.Object)obj);
		((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isForwardGoing = false;
		((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isEmerald = true;
		this._someEmerald = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("common_emerald"), Vector3.zero, Quaternion.identity);
		this._someEmerald.transform.parent = base.gameObject.transform;
		this._someEmerald.transform.localPosition = new Vector3(0f, 6f, 0f);
		this.makeStepBackward();
	}

	/// <summary>
	/// Tweens straight to the target's position. Time is distance divided by walkSpeed, with linear
	/// easing, so the speed stays constant: 8 units at walkSpeed 2 gives 4 s. Each tick stops and
	/// restarts the tween, so the path follows a moving target.
	/// </summary>
	private void makeStepToAttackingTarget()
	{
		((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isMoving = true;
		iTween.Stop(base.gameObject);
		Vector3 position = this._aiCurrentTarget.transform.position;
		float num = Vector3.Distance(position, base.gameObject.transform.position);
		// LookAt uses the creature's own y, so it only turns around the vertical axis.
		base.gameObject.transform.LookAt(new Vector3(position.x, base.gameObject.transform.position.y, position.z));
		GameObject mover = base.gameObject;
		Hashtable hashtable = new Hashtable();
		hashtable.Add("x", position.x);
		hashtable.Add("y", position.y);
		hashtable.Add("z", position.z);
		hashtable.Add("time", num * 1f / ((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).walkSpeed * 1f);
		hashtable.Add("delay", 0);
		hashtable.Add("easetype", "linear");
		iTween.MoveTo(mover, hashtable);
		// The walk animation is skipped for a dead creature so it does not replace the death
		// animation.
		if (!((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isDead)
		{
			((s_CreatureAnimationController)base.GetComponent(typeof(s_CreatureAnimationController))).setWalkAnimation();
		}
	}

	/// <summary>
	/// If the row's emerald is still flagged on the field, reaching this point uses it up. The game
	/// controller is asked to explode it on this row, and the time is stamped. Otherwise the
	/// creature walks to a fixed point.
	/// </summary>
	private void makeStepForwardToEmeraldCastle()
	{
		if (RuntimeServices.ToBool((Global._battleEmeralds[((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).row.ToString()] as Hashtable)["onthefield"]))
		{
			// This timestamp opens a 4-second window in which the else branch below will not send
			// the lose-battle message.
			Global._letNotLooseBattleTime = Time.time;
			(Global._battleEmeralds[((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).row.ToString()] as Hashtable)["onthefield"] = false;
			Global.globalBus.SendMessage("c_GameController_Battle_command_LetEmeraldExplodeOnBattleRow", ((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).row);
		}
		else
		{
			((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isMoving = true;
			iTween.Stop(base.gameObject);
			// A fixed world-space destination, the same for every row.
			Vector3 vector = new Vector3(-0.9429848f, 0f, 15.65416f);
			float num = Vector3.Distance(vector, base.gameObject.transform.position);
			base.gameObject.transform.LookAt(new Vector3(vector.x, base.gameObject.transform.position.y, vector.z));
			GameObject mover = base.gameObject;
			Hashtable hashtable = new Hashtable();
			hashtable.Add("x", vector.x);
			hashtable.Add("y", vector.y);
			hashtable.Add("z", vector.z);
			hashtable.Add("time", num * 1f / ((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).walkSpeed * 1f);
			hashtable.Add("delay", 0);
			hashtable.Add("easetype", "linear");
			iTween.MoveTo(mover, hashtable);
			if (!((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isDead)
			{
				((s_CreatureAnimationController)base.GetComponent(typeof(s_CreatureAnimationController))).setWalkAnimation();
			}
			// Sent on every tick while walking here, unless a fade is already running or an
			// emerald exploded within the last 4 s. An explosion at t=10 blocks the message at
			// t=13.5 but not at t=14.2.
			if (!Global._isFadeDownCounterForLooseBattleGame && !((Time.time - Global._letNotLooseBattleTime <= 4f)))
			{
				Global.globalBus.SendMessage("c_GameController_Battle_command_LetLooseBattleGame");
			}
		}
	}

	/// <summary>
	/// Walks to the centre of the next cell forward (cellForward + 1). A scared creature uses
	/// offset 0 and walks to the centre of its current cell instead: row 2, cell 5 gives tile
	/// (2,6), or (2,5) when scared.
	/// </summary>
	private void makeStepForward()
	{
		((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isMoving = true;
		iTween.Stop(base.gameObject);
		int row = ((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).row;
		int cellForward = ((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).cellForward;
		int num;
		// isScared is read from s_NpcParams; this class never sets it.
		if (((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isScared)
		{
			num = 0;
		}
		else
		{
			num = 1;
		}
		Vector3 vector = Global.getVector3OfTileByRowCol(row, cellForward + num, false, false);
		float num2 = Vector3.Distance(vector, base.gameObject.transform.position);
		base.gameObject.transform.LookAt(new Vector3(vector.x, base.gameObject.transform.position.y, vector.z));
		GameObject mover = base.gameObject;
		Hashtable hashtable = new Hashtable();
		hashtable.Add("x", vector.x);
		hashtable.Add("y", vector.y);
		hashtable.Add("z", vector.z);
		hashtable.Add("time", num2 * 1f / ((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).walkSpeed * 1f);
		hashtable.Add("delay", 0);
		hashtable.Add("easetype", "linear");
		iTween.MoveTo(mover, (Hashtable)hashtable);
		if (!((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isDead)
		{
			((s_CreatureAnimationController)base.GetComponent(typeof(s_CreatureAnimationController))).setWalkAnimation();
		}
	}

	/// <summary>
	/// Mirror of makeStepForward toward cellForward - 1, with the same scared rule and the same
	/// time formula.
	/// </summary>
	private void makeStepBackward()
	{
		((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isMoving = true;
		iTween.Stop(base.gameObject);
		int row = ((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).row;
		int cellForward = ((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).cellForward;
		int num;
		if (((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isScared)
		{
			num = 0;
		}
		else
		{
			num = 1;
		}
		Vector3 vector = Global.getVector3OfTileByRowCol(row, cellForward - num, false, false);
		float num2 = Vector3.Distance(vector, base.gameObject.transform.position);
		base.gameObject.transform.LookAt(new Vector3(vector.x, base.gameObject.transform.position.y, vector.z));
		GameObject mover = base.gameObject;
		Hashtable hashtable = new Hashtable();
		hashtable.Add("x", vector.x);
		hashtable.Add("y", vector.y);
		hashtable.Add("z", vector.z);
		hashtable.Add("time", num2 * 1f / ((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).walkSpeed * 1f);
		hashtable.Add("delay", 0);
		hashtable.Add("easetype", "linear");
		iTween.MoveTo(mover, (Hashtable)hashtable);
		if (!((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isDead)
		{
			((s_CreatureAnimationController)base.GetComponent(typeof(s_CreatureAnimationController))).setWalkAnimation();
		}
	}

	/// <summary>
	/// Works out the cell from x shifted by xcenteroffset, subtracted when forward-going and added
	/// when going backward. When the cell changes, the old cellForward moves into cellBackward.
	/// Dropped emerald bottles are then checked only on this change, so a bottle is picked up on
	/// entering its cell, not while standing in it.
	/// </summary>
	private void calculateCurrentCells()
	{
		// Global.getCellByVector3 turns the shifted world position into a column index on the
		// grid.
		int num = Global.getCellByVector3(new Vector3(base.gameObject.transform.position.x - ((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).xcenteroffset * (float)(((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isForwardGoing ? 1 : -1), base.gameObject.transform.position.y, base.gameObject.transform.position.z), false);
		if (num != ((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).cellForward)
		{
			((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).cellBackward = ((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).cellForward;
			IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(Global._battleEmeraldBotles);
			try
			{
				while (enumerator.MoveNext())
				{
					DictionaryEntry entry = (DictionaryEntry)enumerator.Current;
					// A bottle matches only when its mesh child's s_EmeraldParams has both the new
					// cell and this creature's row; null entries are skipped.
					if (!RuntimeServices.EqualityOperator(entry.Value, null) && ((s_EmeraldParams)(entry.Value as GameObject).transform.Find("mesh").GetComponent(typeof(s_EmeraldParams))).cell == num && ((s_EmeraldParams)(entry.Value as GameObject).transform.Find("mesh").GetComponent(typeof(s_EmeraldParams))).row == ((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).row)
					{
						((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).cellForward = num;
						((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isForwardGoing = false;
						((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isEmerald = true;
						// On pickup the creature turns backward and carries a new emerald model,
						// and the bottle object is destroyed. The early return is safe because
						// cellForward was already set.
						this._someEmerald = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("common_emerald"), Vector3.zero, Quaternion.identity);
						this._someEmerald.transform.parent = base.gameObject.transform;
						this._someEmerald.transform.localPosition = new Vector3(0f, 6f, 0f);
						((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).cellForward = num;
						object obj = entry.Value;

						UnityEngine.Object.Destroy((UnityEngine.Object)obj);
						UnityRuntimeServices.Update(enumerator, entry);
						return;
					}
				}
			}
			finally
			{
				// The finally disposes the enumerator even when the loop returns early after a
				// pickup.
				IDisposable disposable = enumerator as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
		}
		((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).cellForward = num;
	}

	/// <summary>
	/// Per-frame driver. A dead creature does nothing. While the tutorial stop flag is set, the
	/// creature is held idle every frame. Otherwise the death check and the AI timers run.
	/// </summary>
	public virtual void Update()
	{
		if (((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isDead)
		{
		}
		else if (Global._isTutorial_woodsoldier_stop)
		{
			iTween.Stop(base.gameObject);
			((s_CreatureAnimationController)base.GetComponent(typeof(s_CreatureAnimationController))).setIdleAnimation();
		}
		else
		{
			// The life check runs only when more than 0.2 s has passed. getToDeath sets isDead
			// before its first yield, so the next frame returns at the top and the coroutine is
			// never started twice.
			if (!((Time.time - this.deathCheckTime <= 0.200000002980232f)))
			{
				if (((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).life_CUR <= 0)
				{
					base.StartCoroutine_Auto(this.getToDeath());
				}
				this.deathCheckTime = Time.time;
			}
			// While a hand drop is running, ticks and the cooldown both pause, even if automatic
			// mode has been switched back on.
			if (this.isAutomaticMode && !this.isDroppingHand)
			{
				if (!((Time.time - this.lastAutomaticMashineTime <= this.automaticMashineIntervalReal)))
				{
					this.aiStateMashine();
					this.lastAutomaticMashineTime = Time.time;
				}
				// Cooldown is speedAttack plus the attack clip length, counted from the attack
				// start. With speedAttack 1.0 and a 0.8 s clip, the next attack is allowed 1.8 s
				// later.
				if (!this.creatureCanAttack && !((Time.time - this.creatureCanAttackTime <= ((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).speedAttack + ((s_CreatureAnimationController)base.GetComponent(typeof(s_CreatureAnimationController))).animationt["attack"].length)))
				{
					this.creatureCanAttack = true;
					this.creatureCanAttackTime = Time.time;
				}
			}
		}
	}

	/// <summary>
	/// Plays a hit reaction and pauses the AI. It is ignored while frozen, already reacting or
	/// dropping the hand. A critical hit plays the full hit animation, and a normal one plays the
	/// short version. The AI restarts before the final 0.7 s wait, but isUnderStrike blocks new
	/// hits until that wait ends.
	/// </summary>
	public virtual IEnumerator s_AI_npc_MushRoom_command_gethitstrike(bool isCrit)
	{
		if (!this.isFreezed && !this.isUnderStrike && !this.isDroppingHand)
		{
			this.isUnderStrike = true;
			((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isMoving = false;
			this.s_AI_npc_MushRoom_command_StopBeAutomaticBoy();
			iTween.Stop(base.gameObject);
			if (isCrit)
			{
				((s_CreatureAnimationController)base.GetComponent(typeof(s_CreatureAnimationController))).StartCoroutine_Auto(((s_CreatureAnimationController)base.GetComponent(typeof(s_CreatureAnimationController))).setHitAnimation());
				// When a tower slow is active, the clip length is passed through
				// addPercentOfNumber with the slow percentage, and so is the 0.6 s cut below.
				float realAnimLengthFull = ((s_CreatureAnimationController)base.GetComponent(typeof(s_CreatureAnimationController))).animationt["hit"].length;
				if (this.someFreezeStack.length > 0)
				{
					realAnimLengthFull = Global.addPercentOfNumber(realAnimLengthFull, Global._icetower_percentslowage);
				}
				// The AI restarts 0.6 s before the full hit clip ends: a 1.5 s clip with no slow
				// means a 0.9 s wait.
				yield return new WaitForSeconds(realAnimLengthFull - ((this.someFreezeStack.length <= 0) ? 0.6f : Global.addPercentOfNumber(0.6f, Global._icetower_percentslowage)));
			}
			else
			{
				((s_CreatureAnimationController)base.GetComponent(typeof(s_CreatureAnimationController))).StartCoroutine_Auto(((s_CreatureAnimationController)base.GetComponent(typeof(s_CreatureAnimationController))).setHitShortAnimation());
				float realAnimLengthShort = ((s_CreatureAnimationController)base.GetComponent(typeof(s_CreatureAnimationController))).animationt["hitshort"].length;
				if (this.someFreezeStack.length > 0)
				{
					realAnimLengthShort = Global.addPercentOfNumber(realAnimLengthShort, Global._icetower_percentslowage);
				}
				yield return new WaitForSeconds(realAnimLengthShort);
			}
			// Begin resets the tick timer, so the first tick after the hit comes one interval
			// later.
			this.s_AI_npc_MushRoom_command_BeginBeAutomaticBoy();
			// A freeze cast during the wait leaves isMoving false; the freeze restores it when it
			// ends.
			if (!this.isFreezed)
			{
				((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isMoving = true;
			}
			yield return new WaitForSeconds((this.someFreezeStack.length <= 0) ? 0.7f : Global.addPercentOfNumber(0.7f, Global._icetower_percentslowage));
			if (!this.isFreezed)
			{
				((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isMoving = true;
			}
			this.isUnderStrike = false;
		}
	}

	/// <summary>
	/// Plays the hand-drop animation with the AI stopped and hasHand cleared. Only an active freeze
	/// blocks it; isDroppingHand keeps ticks off until the last wait ends, even though Begin is
	/// called earlier.
	/// </summary>
	public virtual IEnumerator s_AI_npc_MushRoom_command_dropoffhand()
	{
		if (!this.isFreezed)
		{
			((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isMoving = false;
			this.isDroppingHand = true;
			this.s_AI_npc_MushRoom_command_StopBeAutomaticBoy();
			this.hasHand = false;
			iTween.Stop(base.gameObject);
			((s_CreatureAnimationController)base.GetComponent(typeof(s_CreatureAnimationController))).StartCoroutine_Auto(((s_CreatureAnimationController)base.GetComponent(typeof(s_CreatureAnimationController))).setDestroyAnimation(this.someFreezeStack.length));
			float realAnimLength = ((s_CreatureAnimationController)base.GetComponent(typeof(s_CreatureAnimationController))).animationt["destroy"].length;
			if (this.someFreezeStack.length > 0)
			{
				realAnimLength = Global.addPercentOfNumber(realAnimLength, Global._icetower_percentslowage);
			}
			// Same timing as a critical hit, using the destroy clip: wait its length minus 0.6 s,
			// both scaled when slowed.
			yield return new WaitForSeconds(realAnimLength - ((this.someFreezeStack.length <= 0) ? 0.6f : Global.addPercentOfNumber(0.6f, Global._icetower_percentslowage)));
			this.s_AI_npc_MushRoom_command_BeginBeAutomaticBoy();
			if (!this.isFreezed)
			{
				((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isMoving = true;
			}
			yield return new WaitForSeconds((this.someFreezeStack.length <= 0) ? 0.7f : Global.addPercentOfNumber(0.7f, Global._icetower_percentslowage));
			if (!this.isFreezed)
			{
				((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isMoving = true;
			}
			// Only now can Update tick again and new attacks start.
			this.isDroppingHand = false;
		}
	}

	/// <summary>
	/// Death sequence. The creature is flagged dead and stopped at once, drops a carried emerald as
	/// a bottle, and plays the death clip. It stays in _mobs until the clip plus 1 s has passed;
	/// target searches skip it because it is dead.
	/// </summary>
	private IEnumerator getToDeath()
	{
		((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isDead = true;
		((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isMoving = false;
		if (this._someEmerald != null)
		{
			UnityEngine.Object.DestroyImmediate(this._someEmerald);
		}
		// The bottle is dropped only if the creature carried the emerald and _emeraldsSteps for
		// its row is falsey.
		if (((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isEmerald && !RuntimeServices.ToBool(Global._emeraldsSteps[((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).row.ToString()]))
		{
			// The drop position follows from grid indices: x = 41 - cell*4, z = 23 - row*4. Cell 3
			// in row 2 gives (29, 0.4, 15).
			GameObject someEmerald = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("common_emeraldback"), new Vector3((float)(41 - ((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).cellForward * 4), 0.4f, (float)(23 - ((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).row * 4)), Quaternion.identity);
			((s_EmeraldParams)someEmerald.transform.Find("mesh").GetComponent(typeof(s_EmeraldParams))).row = ((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).row;
			((s_EmeraldParams)someEmerald.transform.Find("mesh").GetComponent(typeof(s_EmeraldParams))).cell = ((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).cellForward;
			// Random name built from two numbers in the 1111–9999 range. It serves as the key in
			// both the hover table and the bottles table.
			someEmerald.name = "emerald_" + UnityEngine.Random.Range(1111, 9999).ToString() + "_" + UnityEngine.Random.Range(1111, 9999).ToString();
			Global._battleEmeraldBotleHoverToons.Add(someEmerald.name, (s_EmeraldHoverToon)someEmerald.transform.Find("mesh").gameObject.GetComponent(typeof(s_EmeraldHoverToon)));
			Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[]
			{
				"newbattleemerald",
				someEmerald
			}));
			// Registering the bottle in _battleEmeraldBotles lets calculateCurrentCells of other
			// creatures on the row pick it up.
			Global._battleEmeraldBotles.Add(someEmerald.name, someEmerald);
			Global.globalBus.SendMessage("c_GameController_Battle_dropEmeraldTutorial", someEmerald);
		}
		if (base.gameObject != null)
		{
			// Resets the freeze flag and the animation speed to 1, so the death clip plays even if
			// a freeze had set the speed to 0.
			this.isFreezed = false;
			((s_CreatureAnimationController)base.GetComponent(typeof(s_CreatureAnimationController))).setSpeedForAnimations(1f);
		}
		iTween.Stop(base.gameObject);
		((s_CreatureAnimationController)base.GetComponent(typeof(s_CreatureAnimationController))).setDeathAnimation();
		// Waits for the death clip plus a 1 s margin before the cleanup steps.
		yield return new WaitForSeconds(((s_CreatureAnimationController)base.GetComponent(typeof(s_CreatureAnimationController))).animationt["death"].length + 1f);
		GameObject someBspGO = Global.TraverseHierarchy(base.transform, "bspdummy");
		if (someBspGO != null)
		{
			UnityEngine.Object.DestroyImmediate(someBspGO);
		}
		(Global._mobs[((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).row.ToString()] as Hashtable).Remove(base.gameObject.name);
		// Waits 3 s more, then hands the object to Global.AnimationDeathWaiterDestroyer for
		// removal.
		yield return new WaitForSeconds(3f);
		Global.AnimationDeathWaiterDestroyer(base.gameObject, 5);
		// The debug tile markers outlive the creature unless they are removed here.
		if (this.test_tile1 != null)
		{
			UnityEngine.Object.DestroyImmediate(this.test_tile1);
		}
		if (this.test_tile2 != null)
		{
			UnityEngine.Object.DestroyImmediate(this.test_tile2);
		}
	}

	/// <summary>
	/// Scans this row's _mobs entries, each a Hashtable whose "go" holds the mob. It skips itself
	/// by name and returns the first living maddened mob in this cell or the next cell in its
	/// heading: cell+1 forward, cell-1 backward. Cells below -1 are excluded. Hashtable order is
	/// unspecified, so ties go to whichever entry comes first. Returns null if none match.
	/// </summary>
	public virtual GameObject getOnDistanceMadnessEnemyForDamaging()
	{
		GameObject result = null;
		object obj = Global._mobs[((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).row.ToString()];

		Hashtable hashtable = (Hashtable)obj;
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(hashtable);
		try
		{
			while (enumerator.MoveNext())
			{
				DictionaryEntry entry = (DictionaryEntry)enumerator.Current;
				if (!RuntimeServices.EqualityOperator((entry.Value as Hashtable)["go"], null))
				{
					int targetCell = ((s_NpcParams)((entry.Value as Hashtable)["go"] as GameObject).GetComponent(typeof(s_NpcParams))).cellForward;
					UnityRuntimeServices.Update(enumerator, entry);
					bool targetIsDead = ((s_NpcParams)((entry.Value as Hashtable)["go"] as GameObject).GetComponent(typeof(s_NpcParams))).isDead;
					UnityRuntimeServices.Update(enumerator, entry);
					bool targetIsMadness = ((s_NpcParams)((entry.Value as Hashtable)["go"] as GameObject).GetComponent(typeof(s_NpcParams))).isMadness;
					UnityRuntimeServices.Update(enumerator, entry);
					string text = ((entry.Value as Hashtable)["go"] as GameObject).name;
					UnityRuntimeServices.Update(enumerator, entry);
					// Comparing names excludes this creature's own entry.
					if (text != base.gameObject.name)
					{
						if (!((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isForwardGoing)
						{
							object obj2;
							if (!targetIsDead && targetIsMadness && 
								(targetCell == ((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).cellForward
								|| targetCell == ((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).cellForward - 1
								) 
								&& targetCell >= -1)
							{
								obj2 = (entry.Value as Hashtable)["go"];

								result = (GameObject)obj2;
								break;
							}
						}
						else
						{
							object obj3;
							// Forward at cell 4, this accepts targets at 4 or 5.
							if (!targetIsDead && targetIsMadness
								&& (targetCell == ((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).cellForward
								|| targetCell == ((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).cellForward + 1
								)
								&& targetCell >= -1)
							{
								obj3 = (entry.Value as Hashtable)["go"];

								result = (GameObject)obj3;
								break;
							}
						}
					}
				}
			}
		}
		finally
		{
			IDisposable disposable = enumerator as IDisposable;
			if (disposable != null)
			{
				disposable.Dispose();
			}
		}
		return result;
	}

	/// <summary>
	/// Target search for a maddened creature: the first living, non-maddened mob in the row at the
	/// creature's own cell or cell-1, and at -1 or above. Only cell-1 is checked because the
	/// madness spell turns the creature backward, and backward steps go to cell-1.
	/// </summary>
	public virtual GameObject getOnDistanceNotMadnessEnemyForDamaging()
	{
		GameObject result = null;
		object obj = Global._mobs[((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).row.ToString()];

		Hashtable hashtable = (Hashtable)obj;
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(hashtable);
		try
		{
			while (enumerator.MoveNext())
			{
				DictionaryEntry entry = (DictionaryEntry)enumerator.Current;
				if (!RuntimeServices.EqualityOperator((entry.Value as Hashtable)["go"], null))
				{
					int targetCell = ((s_NpcParams)((entry.Value as Hashtable)["go"] as GameObject).GetComponent(typeof(s_NpcParams))).cellForward;
					UnityRuntimeServices.Update(enumerator, entry);
					bool targetIsDead = ((s_NpcParams)((entry.Value as Hashtable)["go"] as GameObject).GetComponent(typeof(s_NpcParams))).isDead;
					UnityRuntimeServices.Update(enumerator, entry);
					bool targetIsMadness = ((s_NpcParams)((entry.Value as Hashtable)["go"] as GameObject).GetComponent(typeof(s_NpcParams))).isMadness;
					UnityRuntimeServices.Update(enumerator, entry);
					string text = ((entry.Value as Hashtable)["go"] as GameObject).name;
					UnityRuntimeServices.Update(enumerator, entry);
					if (text != base.gameObject.name && !targetIsDead && !targetIsMadness && 
						(targetCell == ((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).cellForward
						|| targetCell == ((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).cellForward - 1
						)
						&& targetCell >= -1)
					{
						object obj2 = (entry.Value as Hashtable)["go"];

						result = (GameObject)obj2;
						break;
					}
				}
			}
		}
		finally
		{
			IDisposable disposable = enumerator as IDisposable;
			if (disposable != null)
			{
				disposable.Dispose();
			}
		}
		return result;

	}

	/// <summary>
	/// Chooses the attack target. A maddened creature targets only non-maddened mobs. Any other
	/// creature prefers maddened mobs, then towers at distance 0 and then 1 ahead. The first tower
	/// whose s_CardParams is not dead wins; otherwise the result is null.
	/// </summary>
	public virtual GameObject getOnDistanceEnemyForDamaging()
	{
		object result;
		if (((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isMadness)
		{
			GameObject onDistanceNotMadnessEnemyForDamaging = this.getOnDistanceNotMadnessEnemyForDamaging();
			
			if (onDistanceNotMadnessEnemyForDamaging != null)
			{
				result = onDistanceNotMadnessEnemyForDamaging;
			}
			else
			{
				result = null;
			}
		}
		else
		{
			GameObject onDistanceMadnessEnemyForDamaging = this.getOnDistanceMadnessEnemyForDamaging();
			if (!(onDistanceMadnessEnemyForDamaging == null))
			{
				result = onDistanceMadnessEnemyForDamaging;
			}
			else
			{
				// Towers are keyed "row_cell". Row 2, cell 5 forward checks "2_5" then "2_6";
				// backward checks "2_5" then "2_4".
				for (int i = 0; i <= 1; i++)
				{
					string onDistanceEnemyForDamagingSubSome = this.getOnDistanceEnemyForDamagingSubSome(i);
					if (Global._towers.ContainsKey(onDistanceEnemyForDamagingSubSome))
					{
						object obj = (Global._towers[onDistanceEnemyForDamagingSubSome] as Hashtable)["go"];
						
						GameObject gameObject = (GameObject)obj;
						if (gameObject != null && !((s_CardParams)gameObject.GetComponent(typeof(s_CardParams))).isDead)
						{
							result = gameObject;
							return (GameObject)result;
						}
					}
				}
				result = null;
			}
		}
		return (GameObject)result;
	}

	/// <summary>
	/// Builds the tower key: row, underscore, and cellForward offset by dist in the heading
	/// direction.
	/// </summary>
	private string getOnDistanceEnemyForDamagingSubSome(int dist)
	{
		return ((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).row.ToString() + "_" + (((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).cellForward + (((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isForwardGoing ? dist : (-1 * dist))).ToString();
	}

	/// <summary>
	/// Attack coroutine, started only by the tick. It stops movement, plays the attack, and waits
	/// until 0.2 s before the clip ends. It then resumes movement and applies damage only if the
	/// target still exists and no freeze began during the wait.
	/// </summary>
	public virtual IEnumerator s_AI_npc_MushRoom_command_makeDamageForCurrentTarget()
	{
		if (this._aiCurrentTarget != null && !this.isFreezed)
		{
			((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isMoving = false;
			if (!this.isDroppingHand)
			{
				((s_CreatureAnimationController)base.GetComponent(typeof(s_CreatureAnimationController))).setIdleAttackAnimation();
			}
			if (!this.isDroppingHand)
			{
				((s_CreatureAnimationController)base.GetComponent(typeof(s_CreatureAnimationController))).StartCoroutine_Auto(((s_CreatureAnimationController)base.GetComponent(typeof(s_CreatureAnimationController))).setAttackAnimation());
			}
			// The wait is the attack clip length minus 0.2 s: a 1.0 s clip applies damage after
			// 0.8 s.
			yield return new WaitForSeconds(((s_CreatureAnimationController)base.GetComponent(typeof(s_CreatureAnimationController))).animationt["attack"].length - 0.2f);
			if (!this.isFreezed)
			{
				((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isMoving = true;
			}
			if (this._aiCurrentTarget != null && !this.isFreezed)
			{
				// Damage is a random roll between damage_MIN and damage_MAX, floored to an int.
				// The drummer bonus is added and the magic barrier absorption applied, in that
				// order.
				int damage = Mathf.FloorToInt((float)UnityEngine.Random.Range(((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).damage_MIN, ((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).damage_MAX));
				damage = Global.addDamageBonusFromDrummer(damage);
				damage = Global.absorbDamageForSpellMagicBarrier(damage);
				this.attackRealTarget(damage);
			}
		}
	}

	/// <summary>
	/// Subtracts damage from the current target. A mob, meaning no s_CardParams, loses life_CUR
	/// from its s_NpcParams and notices its death in its own Update check. A card marked isPaling
	/// passes the damage to palingGO's card; any other card takes it itself. Life is not clamped
	/// and can go negative.
	/// </summary>
	private void attackRealTarget(int damage)
	{
		if (this._aiCurrentTarget != null)
		{
			if (this._aiCurrentTarget.GetComponent(typeof(s_CardParams)) == null)
			{
				((s_NpcParams)this._aiCurrentTarget.GetComponent(typeof(s_NpcParams))).life_CUR = ((s_NpcParams)this._aiCurrentTarget.GetComponent(typeof(s_NpcParams))).life_CUR - damage;
			}
			else if (((s_CardParams)this._aiCurrentTarget.GetComponent(typeof(s_CardParams))).isPaling)
			{
				((s_CardParams)((s_CardParams)this._aiCurrentTarget.GetComponent(typeof(s_CardParams))).palingGO.GetComponent(typeof(s_CardParams))).life_CUR = ((s_CardParams)((s_CardParams)this._aiCurrentTarget.GetComponent(typeof(s_CardParams))).palingGO.GetComponent(typeof(s_CardParams))).life_CUR - damage;
			}
			else
			{
				((s_CardParams)this._aiCurrentTarget.GetComponent(typeof(s_CardParams))).life_CUR = ((s_CardParams)this._aiCurrentTarget.GetComponent(typeof(s_CardParams))).life_CUR - damage;
			}
		}
	}

	/// <summary>
	/// Full freeze. Movement, AI and animation stop for the spell's duration. Overlapping casts are
	/// counted, and only the cast that brings the count to zero restores the creature. If it is
	/// also asleep, movement and the isFreezed flag stay off, and the sleep coroutine's end
	/// restores them.
	/// </summary>
	public virtual IEnumerator s_AI_npc_MushRoom_SPELL_spellfreezing(Hashtable spellhash)
	{
		if (base.gameObject != null && !((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isDead)
		{
			this.isFreezed = true;
			((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isFrozen = true;
			freezeSpellCount++;
			GameObject someFreezeFX = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellfreezing"), base.transform.position, Quaternion.identity);
			someFreezeFX.transform.parent = Global.TraverseHierarchy(base.transform, "HITPOINT").transform;
			someFreezeFX.transform.localPosition = Vector3.zero;
			someFreezeFX.transform.localEulerAngles = Vector3.zero;
			someFreezeFX.transform.localScale = new Vector3(1f, 1f, 1f);
			// The walk animation speed is saved before it is zeroed, so it can be restored when
			// the freeze ends.
			float walkAnimationSpeed = ((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).walkAnimationSpeed;
			((s_CreatureAnimationController)base.GetComponent(typeof(s_CreatureAnimationController))).setSpeedForAnimations(0f);
			((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isMoving = false;
			this.s_AI_npc_MushRoom_command_StopBeAutomaticBoy();
			iTween.Stop(base.gameObject);
			// The duration is coerced to a string and parsed with the invariant culture, so "2.5"
			// means 2.5 s in any locale.
			yield return new WaitForSeconds(float.Parse((string)RuntimeServices.Coerce(spellhash["duration"], typeof(string)), CultureInfo.InvariantCulture));
			freezeSpellCount--;
			// Another freeze is still active: only this cast's effect is faded out and removed,
			// and the creature stays frozen.
			if (freezeSpellCount > 0)
			{
				if (someFreezeFX != null) Global.TurnOffEmittersHierarchy(someFreezeFX.transform);
				if (someFreezeFX != null) Global.WaiterDestroyer(someFreezeFX, 10);
				yield break;
			}
			if (!((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isSlept)
			{
				((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isMoving = true;
			}
			// A Unity null check, since the object may have been destroyed during the wait.
			if (base.gameObject != null)
			{
				if (!((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isSlept)
				{
					this.isFreezed = false;
				}
				((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isFrozen = false;
				((s_CreatureAnimationController)base.GetComponent(typeof(s_CreatureAnimationController))).setSpeedForAnimations(walkAnimationSpeed);
				if (!((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isSlept)
				{
					this.s_AI_npc_MushRoom_command_BeginBeAutomaticBoy();
				}
			}
			if (someFreezeFX != null)
			{
				// Emitters are turned off first and the object is destroyed later through
				// Global.WaiterDestroyer.
				Global.TurnOffEmittersHierarchy(someFreezeFX.transform);
			}
			if (someFreezeFX != null)
			{
				Global.WaiterDestroyer(someFreezeFX, 10);
			}
		}
	}

	/// <summary>
	/// Sleep for a set duration. The creature is shown idle and its AI stopped. On waking it is
	/// restored unless a freeze is active (isFrozen); in that case isFreezed stays set and the
	/// freeze's end restores it instead.
	/// </summary>
	public virtual IEnumerator s_AI_npc_MushRoom_POPPY_sleep(float duration)
	{
		if (base.gameObject != null && !((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isDead)
		{
			this.isFreezed = true;
			((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isSlept = true;
			GameObject someFreezeFX = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellsleeping"), base.transform.position, Quaternion.identity);
			someFreezeFX.transform.parent = Global.TraverseHierarchy(base.transform, "HITPOINT").transform;
			someFreezeFX.transform.localPosition = Vector3.zero;
			someFreezeFX.transform.localEulerAngles = Vector3.zero;
			someFreezeFX.transform.localScale = new Vector3(1f, 1f, 1f);
			((s_CreatureAnimationController)base.GetComponent(typeof(s_CreatureAnimationController))).setIdleAnimation();
			((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isMoving = false;
			this.s_AI_npc_MushRoom_command_StopBeAutomaticBoy();
			iTween.Stop(base.gameObject);
			// Unlike the freeze, sleeps are not counted; the first sleep to finish clears isSlept.
			yield return new WaitForSeconds(duration);
			if (!((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isFrozen)
			{
				((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isMoving = true;
			}
			if (base.gameObject != null)
			{
				if (!((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isFrozen)
				{
					this.isFreezed = false;
				}
				((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isSlept = false;
				if (!((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isFrozen)
				{
					this.s_AI_npc_MushRoom_command_BeginBeAutomaticBoy();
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
	/// Tower slow. It lowers walkSpeed and the animation speed instead of stopping the creature,
	/// and is ignored while frozen or asleep. Each call pushes an entry, and only when the stack
	/// empties are the etalon speeds restored. Steps take their time from walkSpeed, so a slow
	/// takes effect from the next tween.
	/// </summary>
	public virtual IEnumerator s_AI_npc_MushRoom_TOWER_somefreeze(float duration)
	{
		if (base.gameObject != null && !((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isDead && !this.isFreezed)
		{
			this.someFreezeStack.Push(true);
			GameObject someFreezeFX = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellfreezing"), base.transform.position, Quaternion.identity);
			someFreezeFX.transform.parent = Global.TraverseHierarchy(base.transform, "HITPOINT").transform;
			someFreezeFX.transform.localPosition = Vector3.zero;
			someFreezeFX.transform.localEulerAngles = Vector3.zero;
			someFreezeFX.transform.localScale = new Vector3(1f, 1f, 1f);
			((s_CreatureAnimationController)base.GetComponent(typeof(s_CreatureAnimationController))).setSpeedForAnimations(((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).someFreezeWalkAnimationSpeed);
			((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).walkSpeed = ((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).someFreezeWalkSpeed;
			yield return new WaitForSeconds(duration);
			this.someFreezeStack.Pop();
			// Restores speeds only when this was the last active slow; if a freeze started
			// meanwhile, the animation speed is left for the freeze to restore.
			if (base.gameObject != null && this.someFreezeStack.length <= 0)
			{
				if (!this.isFreezed)
				{
					((s_CreatureAnimationController)base.GetComponent(typeof(s_CreatureAnimationController))).setSpeedForAnimations(((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).etalonWalkAnimationSpeed);
				}
				((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).walkSpeed = ((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).etalonWalkSpeed;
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
	/// Madness spell, applied only once per creature. It attaches the madness effect, turns the
	/// creature backward and sets isMadness. From then on the creature attacks non-maddened mobs
	/// and, with no target, retreats until the despawn edge.
	/// </summary>
	public virtual void s_AI_npc_MushRoom_SPELL_spellmadness(Hashtable spellhash)
	{
		if (base.gameObject != null && !((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isDead && !((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isMadness)
		{
			GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellmadness"), base.transform.position, Quaternion.identity);
			gameObject.transform.parent = Global.TraverseHierarchy(base.transform, "HITPOINT").transform;
			gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
			gameObject.transform.localEulerAngles = Vector3.zero;
			gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isForwardGoing = false;
			// The effect object is registered with the destroy controller's "newbattleeffects"
			// group.
			Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[]
			{
				"newbattleeffects",
				gameObject
			}));
			if (base.gameObject != null && !((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isDead)
			{
				((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isMadness = true;
			}
		}
	}

	/// <summary>
	/// Instant removal. The creature is flagged dead, taken out of _mobs and destroyed at once,
	/// with no death animation and no emerald drop. The row lookup needs s_NpcParams, so it has to
	/// run before DestroyImmediate.
	/// </summary>
	public virtual void s_AI_npc_MushRoom_command_beeaten()
	{
		this.s_AI_npc_MushRoom_command_StopBeAutomaticBoy();
		((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).isDead = true;
		(Global._mobs[((s_NpcParams)base.GetComponent(typeof(s_NpcParams))).row.ToString()] as Hashtable).Remove(base.gameObject.name);
		if (base.gameObject != null)
		{
			UnityEngine.Object.DestroyImmediate(base.gameObject);
		}
	}

	public virtual void Main()
	{
	}
}
