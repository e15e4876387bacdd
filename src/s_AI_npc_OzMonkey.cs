/*
 * Drives one monkey enemy on a row-and-cell battle grid, using flags on the sibling s_NpcParams
 * component as shared state. Update polls for death and, while automatic mode is on, runs
 * aiStateMashine at a random interval and reopens the attack cooldown. Each tick recomputes the
 * monkey's cells, looks for a tower or mine in its own cell or the next one along its heading,
 * then walks to it, grabs it, steps forward, takes the row's emerald, or presses on to a fixed end
 * point. Claims on towers and mines are stored by the monkey's name in Global._towers and
 * Global._traps and released in getToDeath. Grabbing a target or the row's emerald ends in
 * makeFly, which lifts the monkey away and chains into getToDeath; hit and freeze coroutines pause
 * movement and automatic mode and restore them afterwards.
 */
using System.Collections;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using Boo.Lang;
using UnityScript.Lang;
[System.SerializableAttribute()]
public class s_AI_npc_OzMonkey : UnityEngine.MonoBehaviour
{

    /// <summary>
    /// Attack cooldown gate: aiStateMashine clears it when an attack starts, and Update sets it
    /// back once speedAttack plus the attack clip length has passed since creatureCanAttackTime.
    /// </summary>
    public bool creatureCanAttack;

    /// <summary>
    /// Time the cooldown last changed; Update measures the reopen delay from it.
    /// </summary>
    private float creatureCanAttackTime;

    /// <summary>
    /// Lower bound of the random delay between ticks; with min and max both 0.2 by default,
    /// Random.Range always yields 0.2.
    /// </summary>
    public float automaticMashineIntervalMin;

    public float automaticMashineIntervalMax;

    /// <summary>
    /// Update ticks the state machine and reopens the cooldown only while this is true; the Begin
    /// and Stop commands switch it, and hit recovery and freeze expiry call them.
    /// </summary>
    private bool isAutomaticMode;

    /// <summary>
    /// Time of the last tick or mode switch; both commands reset it, so the first tick after
    /// switching comes a full interval later.
    /// </summary>
    private float lastAutomaticMashineTime;

    /// <summary>
    /// Current delay between ticks, drawn from the min/max range when automatic mode starts and
    /// again after every tick.
    /// </summary>
    private float automaticMashineIntervalReal;

    /// <summary>
    /// Tower or mine found by the latest tick; the damage coroutine checks it for null again after
    /// its wait, since the object can be destroyed in between.
    /// </summary>
    private UnityEngine.GameObject _aiCurrentTarget;

    /// <summary>
    /// Last time Update checked life_CUR, so death is polled at most every 0.2 s; it starts at 0,
    /// so the first check runs once game time passes 0.2.
    /// </summary>
    private float deathCheckTime;

    /// <summary>
    /// Set while frozen, or kept set while slept; it blocks hit reactions and attacks and stops
    /// coroutines from turning isMoving back on.
    /// </summary>
    public bool isFreezed;

    /// <summary>
    /// Guards gethitstrike against overlapping runs; a hit that arrives while this is true is
    /// ignored.
    /// </summary>
    public bool isUnderStrike;

    /// <summary>
    /// Number of freeze spells still running; only the one that brings it back to zero unfreezes
    /// the monkey.
    /// </summary>
    private int freezeSpellCount = 0;
    /// <summary>
    /// When non-empty, hit timings are passed through Global.addPercentOfNumber with
    /// Global._icetower_percentslowage; this class only reads its length.
    /// </summary>
    public UnityScript.Lang.Array someFreezeStack;

    /// <summary>
    /// Carried emerald, parented 6 units above the monkey; created by makeEmeraldOnTopOfMob or by a
    /// bottle pickup in calculateCurrentCells.
    /// </summary>
    public UnityEngine.GameObject _someEmerald;

    /// <summary>
    /// Marker objects for the forward and backward cells; each tick destroys the old pair before
    /// drawing new ones, and getToDeath removes the last pair.
    /// </summary>
    private UnityEngine.GameObject test_tile1;

    private UnityEngine.GameObject test_tile2;
    /// <summary>
    /// Defaults for the serialized fields; values saved in the Unity inspector replace them when
    /// the component is deserialized.
    /// </summary>
    public s_AI_npc_OzMonkey()
    {
        this.creatureCanAttack = true;
        this.automaticMashineIntervalMin = 0.2f;
        this.automaticMashineIntervalMax = 0.2f;
        this.someFreezeStack = new UnityScript.Lang.Array();
    }

    /// <summary>
    /// Starts both timers at the current time, so neither a cooldown reset nor a tick is due on the
    /// first frame.
    /// </summary>
    public virtual void Start()
    {
        this.creatureCanAttackTime = UnityEngine.Time.time;
        this.lastAutomaticMashineTime = UnityEngine.Time.time;
    }

    /// <summary>
    /// Enters automatic mode with a fresh random interval; resetting the timer delays the first
    /// tick by that interval, e.g. an interval of 0.2 at time 5.0 gives the first tick just after
    /// 5.2.
    /// </summary>
    public virtual void s_AI_npc_OzMonkey_command_BeginBeAutomaticBoy()
    {
        this.automaticMashineIntervalReal = UnityEngine.Random.Range(this.automaticMashineIntervalMin, this.automaticMashineIntervalMax);
        this.isAutomaticMode = true;
        this.lastAutomaticMashineTime = UnityEngine.Time.time;
    }

    /// <summary>
    /// Leaves automatic mode; Update then neither ticks nor reopens the cooldown, so a closed
    /// cooldown stays closed until the mode resumes.
    /// </summary>
    public virtual void s_AI_npc_OzMonkey_command_StopBeAutomaticBoy()
    {
        this.isAutomaticMode = false;
        this.lastAutomaticMashineTime = UnityEngine.Time.time;
    }

    /// <summary>
    /// One decision tick. Cells are recomputed first because the markers, the target lookup and the
    /// emerald checks all read cellForward and isForwardGoing from s_NpcParams.
    /// </summary>
    private void aiStateMashine()
    {

        this.calculateCurrentCells();

        if (this.test_tile1 != null)
        {
            UnityEngine.MonoBehaviour.DestroyImmediate(this.test_tile1);
        }

        if (this.test_tile2 != null)
        {
            UnityEngine.MonoBehaviour.DestroyImmediate(this.test_tile2);
        }

        // Markers are drawn at the cellForward and cellBackward values that calculateCurrentCells
        // has just set.
        this.test_tile1 = Global.testDrawTileUnderNpc(((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row, ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward);
        this.test_tile2 = Global.testDrawTileUnderNpc(((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row, ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellBackward);

        // The lookup also claims the target for this monkey in the shared table, so the claim
        // holds even when the monkey does not attack on this tick.
        this._aiCurrentTarget = this.getOnDistanceEnemyForDamaging();

        if (this._aiCurrentTarget != null)
        {
            // Range is measured from the monkey's leading edge: x minus xcenteroffset when heading
            // forward, x plus it when heading back. Because && binds tighter than ||, only the
            // test that matches the current heading counts. Example: heading forward at x=10 with
            // offset 1, a target at x=7.5 and distanceAttack 2 gives a distance of 1.5 from x=9,
            // so the attack branch runs.
            if (!(UnityEngine.Vector3.Distance(this._aiCurrentTarget.transform.position, new UnityEngine.Vector3(this.gameObject.transform.position.x - ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).xcenteroffset, this.gameObject.transform.position.y, this.gameObject.transform.position.z)) <= ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).distanceAttack) && ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing || !(UnityEngine.Vector3.Distance(this._aiCurrentTarget.transform.position, new UnityEngine.Vector3(this.gameObject.transform.position.x + ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).xcenteroffset, this.gameObject.transform.position.y, this.gameObject.transform.position.z)) <= ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).distanceAttack) && !((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing)
            {
				// Steps happen only while isMoving is set; the hit, attack and freeze coroutines
				// clear it to hold the monkey still.
				if(((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving) {
					this.makeStepToAttackingTarget();
				}
            }
            else
            {
                // In range: an attack starts only if the cooldown is open and the monkey may move;
                // the tween is stopped in both cases, so the monkey halts at attack range.
                if (this.creatureCanAttack && ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving)
                {
                    iTween.Stop(this.gameObject);
                    // Closing the cooldown before the coroutine starts keeps later ticks from
                    // launching a second attack until Update reopens it.
                    this.creatureCanAttack = false;
                    this.creatureCanAttackTime = UnityEngine.Time.time;
                    this.StartCoroutine_Auto(this.s_AI_npc_OzMonkey_command_makeDamageForCurrentTarget());
                }
                else
                {
                    iTween.Stop(this.gameObject);
                }
            }
        }
        else
        {
            // No target: while heading forward with a forward cell of 8 or less, walk on one tile
            // at a time.
            if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward <= 8 && ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing)
            {
				if(((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving) {
					this.makeStepForward();
				}
            }
            else
            {
                // Past cell 8, if the row's emerald record still says "exists", the monkey takes
                // it. This check does not look at the heading.
                if (Global._battleEmeralds.ContainsKey(((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row.ToString()) && Boo.Lang.Runtime.RuntimeServices.ToBool((Global._battleEmeralds[((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row.ToString()] as System.Collections.Hashtable)["exists"]) && ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward > 8)
                {
					if(((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving) {
						this.makeEmeraldOnTopOfMob();
					}
                }
                else
                {
					// Otherwise a forward-heading monkey moves toward the end point; a
					// backward-heading monkey at cell 8 or less with no target matches no branch
					// and makes no move on this tick.
					if(((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing && ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving) {
						this.makeStepForwardToEmeraldCastle();
					}
                }
            }
        }

        // The interval is drawn again after every tick, so tick spacing varies whenever min and
        // max differ.
        this.automaticMashineIntervalReal = UnityEngine.Random.Range(this.automaticMashineIntervalMin, this.automaticMashineIntervalMax);
    }

    /// <summary>
    /// Takes the emerald from the row's record: marks it gone, destroys its object, turns the
    /// monkey back with its own copy on top, and starts makeFly.
    /// </summary>
    private void makeEmeraldOnTopOfMob()
    {

        (Global._battleEmeralds[((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row.ToString()] as System.Collections.Hashtable)["exists"] = false;
        UnityEngine.Object.Destroy((UnityEngine.Object)(Global._battleEmeralds[((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row.ToString()] as System.Collections.Hashtable)["go"]);

        ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing = false;
        ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isEmerald = true;

        // Prefab loaded by name through Global.gass; making it a child keeps it moving with the
        // monkey.
        this._someEmerald = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("common_emerald"), UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity);

        this._someEmerald.transform.parent = this.gameObject.transform;
        this._someEmerald.transform.localPosition = new UnityEngine.Vector3(0, 6, 0);

        this.StartCoroutine_Auto(this.makeFly());
    }

    /// <summary>
    /// Tweens straight to the target's position; LookAt uses the monkey's own y, so it only turns
    /// around the vertical axis.
    /// </summary>
    private void makeStepToAttackingTarget()
    {
        ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = true;
        iTween.Stop(this.gameObject);
        UnityEngine.Vector3 targetPosition = this._aiCurrentTarget.transform.position;
        float nextDistance = UnityEngine.Vector3.Distance(targetPosition, this.gameObject.transform.position);
        this.gameObject.transform.LookAt(new UnityEngine.Vector3(targetPosition.x, this.gameObject.transform.position.y, targetPosition.z));
        UnityEngine.GameObject dd = this.gameObject;
        Boo.Lang.Hash ea = new Boo.Lang.Hash();

        ea.Add("x", targetPosition.x);
        ea.Add("y", targetPosition.y);
        ea.Add("z", targetPosition.z);
        // Duration is distance / walkSpeed, which with linear easing gives constant speed; e.g. 6
        // units at walkSpeed 3 takes 2 s.
        ea.Add("time", (nextDistance / (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).walkSpeed * 1f)));
        ea.Add("delay", 0);
        ea.Add("easetype", "linear");

        // Any earlier tween on the object was stopped above, so only this move runs.
        iTween.MoveTo(dd, ea);

        if (!((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isDead)
        {
            ((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setWalkAnimation();
        }
    }

    /// <summary>
    /// End-of-row step: if the row's emerald is still on the field, this step uses it up once (the
    /// flag is cleared, the time stamped, and the battle controller told to explode it) and the
    /// monkey does not move.
    /// </summary>
    private void makeStepForwardToEmeraldCastle()
    {
        if (Boo.Lang.Runtime.RuntimeServices.ToBool((Global._battleEmeralds[((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row.ToString()] as System.Collections.Hashtable)["onthefield"]))
        {
            // Read below: the loss message is held back for 4 seconds after an emerald explosion
            // sent from here.
            Global._letNotLooseBattleTime = UnityEngine.Time.time;

            (Global._battleEmeralds[((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row.ToString()] as System.Collections.Hashtable)["onthefield"] = false;

            Global.globalBus.SendMessage("c_GameController_Battle_command_LetEmeraldExplodeOnBattleRow", ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row);
        }
        else
        {
            ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = true;
            iTween.Stop(this.gameObject);
            // The destination is one fixed world position, the same whatever row the monkey is on.
            UnityEngine.Vector3 targetPosition = new UnityEngine.Vector3(-0.9429848f, 0f, 15.65416f);
            float nextDistance = UnityEngine.Vector3.Distance(targetPosition, this.gameObject.transform.position);
            this.gameObject.transform.LookAt(new UnityEngine.Vector3(targetPosition.x, this.gameObject.transform.position.y, targetPosition.z));
            UnityEngine.GameObject dd = this.gameObject;
            Boo.Lang.Hash ea = new Boo.Lang.Hash();

            ea.Add("x", targetPosition.x);
            ea.Add("y", targetPosition.y);
            ea.Add("z", targetPosition.z);
            ea.Add("time", (nextDistance / (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).walkSpeed * 1f)));
            ea.Add("delay", 0);
            ea.Add("easetype", "linear");

            iTween.MoveTo(dd, ea);

            if (!((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isDead)
            {
                ((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setWalkAnimation();
            }

            // After the grace period each step sends the loss message unless
            // Global._isFadeDownCounterForLooseBattleGame is set. Example: with the stamp at t=10,
            // a step at t=13 sends nothing and a step at t=14.5 sends it.
            if (!Global._isFadeDownCounterForLooseBattleGame && !(UnityEngine.Time.time - Global._letNotLooseBattleTime <= 4))
            {
                Global.globalBus.SendMessage("c_GameController_Battle_command_LetLooseBattleGame");
            }
        }
    }

    /// <summary>
    /// Walks toward the tile after cellForward on its row, or to its current tile while isScared;
    /// the +1 does not depend on heading, and aiStateMashine calls this only when heading forward.
    /// </summary>
    private void makeStepForward()
    {
        ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = true;
        iTween.Stop(this.gameObject);

        int row = ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row;

        int col = ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward;

        int isCanBeScared;

        // Holds the cell offset: 1 normally, 0 while scared.
        if (!((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isScared)
        {
            isCanBeScared = 1;
        }
        else
        {
            isCanBeScared = 0;
        }

        UnityEngine.Vector3 targetPosition = Global.getVector3OfTileByRowCol(row, col + isCanBeScared, false, false);
        float nextDistance = UnityEngine.Vector3.Distance(targetPosition, this.gameObject.transform.position);
        this.gameObject.transform.LookAt(new UnityEngine.Vector3(targetPosition.x, this.gameObject.transform.position.y, targetPosition.z));
        UnityEngine.GameObject ff = this.gameObject;
        Boo.Lang.Hash gg = new Boo.Lang.Hash();

        gg.Add("x", targetPosition.x);
        gg.Add("y", targetPosition.y);
        gg.Add("z", targetPosition.z);
        gg.Add("time", (nextDistance / (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).walkSpeed * 1f)));
        gg.Add("delay", 0);
        gg.Add("easetype", "linear");

        iTween.MoveTo(ff, gg);

        if (!((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isDead)
        {
            ((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setWalkAnimation();
        }
    }

    /// <summary>
    /// Flight away: the monkey is marked dead and taken out of its row's Global._mobs table before
    /// it moves, then tweens 60 units up at four times walk speed and hands over to getToDeath.
    /// </summary>
    private System.Collections.IEnumerator makeFly()
    {
        ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).life_CUR = 1000;
        this.s_AI_npc_OzMonkey_command_StopBeAutomaticBoy();
        ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isDead = true;
        (Global._mobs[((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row.ToString()] as System.Collections.Hashtable).Remove(this.gameObject.name);
        iTween.Stop(this.gameObject);

        // Destination is the current forward tile raised 60 units.
        UnityEngine.Vector3 targetPlace = Global.getVector3OfTileByRowCol(((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row, ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward, false, false);

        targetPlace.y = targetPlace.y + 60;

        float nextDistance = UnityEngine.Vector3.Distance(targetPlace, this.gameObject.transform.position);

        UnityEngine.GameObject dd = this.gameObject;
        System.Collections.Hashtable ee = ((System.Collections.Hashtable)(new Boo.Lang.Hash()));

        ee.Add("x", targetPlace.x);
        ee.Add("y", targetPlace.y);
        ee.Add("z", targetPlace.z);
        // Four times walk speed: e.g. 60 units at walkSpeed 3 takes 5 s.
        ee.Add("time", (nextDistance / (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).walkSpeed * 4f)));
        ee.Add("delay", 0);
        ee.Add("easetype", "linear");

        iTween.MoveTo(dd, ee);

        if (!((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isDead)
        {
            ((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setWalkAnimation();
        }

        // After 3 s an emerald carrier clears its row's onthefield flag, so a later monkey
        // reaching that row's end walks on instead of exploding it.
        yield return new UnityEngine.WaitForSeconds(3);

        if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isEmerald)
        {
            (Global._battleEmeralds[((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row.ToString()] as System.Collections.Hashtable)["onthefield"] = false;
        }

        // Waits the full tween time again, so getToDeath starts 3 s plus the flight time after
        // takeoff, e.g. 8 s for a 5 s flight.
        yield return new UnityEngine.WaitForSeconds(nextDistance / (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).walkSpeed * 4f));

        this.StartCoroutine_Auto(this.getToDeath());
    }

    /// <summary>
    /// Recomputes the cell under the monkey's leading edge and, on entering a new cell, picks up
    /// any emerald bottle in that cell of its row.
    /// </summary>
    private void calculateCurrentCells()
    {
        UnityEngine.Vector3 _p = this.gameObject.transform.position;

        // The sample point is x minus xcenteroffset when heading forward and x plus it when
        // heading back, because the multiplier flips to -1. Example: x=10 with offset 1 samples
        // x=9 forward and x=11 back.
        int newCellForward = Global.getCellByVector3(new UnityEngine.Vector3(_p.x - ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).xcenteroffset * (!((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing ? -1 : 1), this.gameObject.transform.position.y, this.gameObject.transform.position.z), false);

        // cellBackward changes only when the cell changes; moving from 4 to 5 gives cellBackward 4
        // and cellForward 5 until the next change.
        if (newCellForward != ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward)
        {
            ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellBackward = ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward;

            // A bottle matches when its "mesh" child's s_EmeraldParams cell equals the new cell
            // and its row equals the monkey's row; the first match ends the scan.
            IEnumerator ie = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(Global._battleEmeraldBotles);
            while (ie.MoveNext())
            {
                DictionaryEntry q = ((DictionaryEntry)(ie.Current));
                if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(q.Value, null) && ((s_EmeraldParams)(q.Value as UnityEngine.GameObject).transform.Find("mesh").GetComponent(typeof(s_EmeraldParams))).cell == newCellForward && ((s_EmeraldParams)(q.Value as UnityEngine.GameObject).transform.Find("mesh").GetComponent(typeof(s_EmeraldParams))).row == ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row)
                {
                    ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward = newCellForward;
                    ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing = false;
                    ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isEmerald = true;
                    this._someEmerald = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("common_emerald"), UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity);
                    this._someEmerald.transform.parent = this.gameObject.transform;
                    this._someEmerald.transform.localPosition = new UnityEngine.Vector3(0, 6, 0);
                    ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward = newCellForward;
                    // The bottle's object is destroyed; its entry in Global._battleEmeraldBotles
                    // is not removed here.
                    UnityEngine.Object.Destroy((q.Value as UnityEngine.GameObject));

                    UnityScript.Lang.UnityRuntimeServices.Update(ie, q);
                    // Returning skips the final assignment, which is why cellForward is set inside
                    // this branch.
                    return;
                }
            }
        }

        ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward = newCellForward;
    }

    /// <summary>
    /// Per-frame driver. A dead monkey does nothing; the tutorial stop flag holds it idle;
    /// otherwise it polls for death, ticks the state machine and reopens the attack cooldown.
    /// </summary>
    public virtual void Update()
    {
        if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isDead)
        {
        }
        else
        {
            if (Global._isTutorial_woodsoldier_stop)
            {
                iTween.Stop(this.gameObject);

                ((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setIdleAnimation();
            }
            else
            {
                if (UnityEngine.Time.time - this.deathCheckTime > 0.2f)
                {
                    // life_CUR at or below 0 starts getToDeath, which sets isDead at once, so the
                    // next frame exits early and the coroutine is not started twice.
                    if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).life_CUR <= 0)
                    {
                        this.StartCoroutine_Auto(this.getToDeath());
                    }
                    this.deathCheckTime = UnityEngine.Time.time;
                }

                if (this.isAutomaticMode)
                {
                    // A tick runs once the interval has passed; the timer is reset after the tick,
                    // so a long frame does not queue extra ticks.
                    if (UnityEngine.Time.time - this.lastAutomaticMashineTime > this.automaticMashineIntervalReal)
                    {
                        this.aiStateMashine();
                        this.lastAutomaticMashineTime = UnityEngine.Time.time;
                    }

                    // Reopens attacks after speedAttack plus the attack clip length; e.g.
                    // speedAttack 1 and a 0.8 s clip after an attack at 5.0 reopen just after 6.8.
                    if (!this.creatureCanAttack && !(UnityEngine.Time.time - this.creatureCanAttackTime <= ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).speedAttack + ((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).animationt["attack"].length))
                    {
                        this.creatureCanAttack = true;
                        this.creatureCanAttackTime = UnityEngine.Time.time;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Hit reaction, ignored while frozen or already reacting. It pauses movement, automatic mode
    /// and tweens, waits out the hit clip, resumes automatic mode, then keeps isUnderStrike set for
    /// a further 0.7 s.
    /// </summary>
    public virtual System.Collections.IEnumerator s_AI_npc_OzMonkey_command_gethitstrike(bool isCrit)
    {
        if (!this.isFreezed && !this.isUnderStrike)
        {
            this.isUnderStrike = true;

            ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = false;
            this.s_AI_npc_OzMonkey_command_StopBeAutomaticBoy();
            iTween.Stop(this.gameObject);

            if (isCrit)
            {
                ((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).StartCoroutine_Auto(((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setHitAnimation());

                float realanimlengthFULL = ((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).animationt["hit"].length;

                if (this.someFreezeStack.length > 0)
                {
                    realanimlengthFULL = Global.addPercentOfNumber(realanimlengthFULL, Global._icetower_percentslowage);
                }

                // A crit waits the hit clip minus 0.6 s; e.g. a 1.0 s clip with an empty freeze
                // stack waits 0.4 s. With a non-empty stack both numbers go through
                // addPercentOfNumber.
                yield return new UnityEngine.WaitForSeconds(realanimlengthFULL - (this.someFreezeStack.length <= 0 ? 0.6f : Global.addPercentOfNumber(0.6f, Global._icetower_percentslowage)));
            }
            else
            {
                ((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).StartCoroutine_Auto(((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setHitShortAnimation());

                float realanimlengthSHORT = ((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).animationt["hitshort"].length;

                if (this.someFreezeStack.length > 0)
                {
                    realanimlengthSHORT = Global.addPercentOfNumber(realanimlengthSHORT, Global._icetower_percentslowage);
                }

                yield return new UnityEngine.WaitForSeconds(realanimlengthSHORT);
            }

            // Automatic mode restarts here even if it was off before the hit.
            this.s_AI_npc_OzMonkey_command_BeginBeAutomaticBoy();

            if (!this.isFreezed)
            {
                ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = true;
            }

            yield return new UnityEngine.WaitForSeconds(this.someFreezeStack.length <= 0 ? 0.7f : Global.addPercentOfNumber(0.7f, Global._icetower_percentslowage));

            // isMoving is set again after the extra wait unless frozen, which overrides any clear
            // made during that wait.
            if (!this.isFreezed)
            {
                ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = true;
            }

            this.isUnderStrike = false;
        }
    }

    /// <summary>
    /// Death sequence: releases this monkey's claims, restores animation speed, plays the death
    /// clip, removes the monkey from its row's mob table and hands the object to a delayed
    /// destroyer.
    /// </summary>
    private System.Collections.IEnumerator getToDeath()
    {
        ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isDead = true;
        ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = false;
        // a dead monkey lets go of the tower or mine it claimed
        foreach (System.Collections.Hashtable claims in new System.Collections.Hashtable[] { Global._towers, Global._traps })
        {
            IEnumerator rr = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(claims);
            while (rr.MoveNext())
            {
                DictionaryEntry key = ((DictionaryEntry)(rr.Current));
                System.Collections.Hashtable _hash = key.Value as Hashtable;
                UnityScript.Lang.UnityRuntimeServices.Update(rr, key);

                // Both claim keys are removed, so getOnDistanceEnemyForDamaging treats that tower
                // or mine as unclaimed again.
                if (_hash.ContainsKey("isMonkeyGot") && Boo.Lang.Runtime.RuntimeServices.EqualityOperator(_hash["isMonkeyGotName"], this.gameObject.name))
                {
                    _hash.Remove("isMonkeyGot");
                    _hash.Remove("isMonkeyGotName");
                }
            }
        }

        // Unfreezing here also sets animation speed back to 1, so the death clip plays at normal
        // speed even after a freeze.
        if (this.gameObject != null)
        {
            this.isFreezed = false;
            ((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setSpeedForAnimations(1f);
        }

        iTween.Stop(this.gameObject);

        ((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setDeathAnimation();

        // Waits the death clip length plus 1 s before cleanup.
        yield return new UnityEngine.WaitForSeconds(((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).animationt["death"].length + 1);

        // The "bspdummy" object is found by name in the hierarchy and destroyed at once if
        // present.
        UnityEngine.GameObject somebspGO = Global.TraverseHierarchy(this.transform, "bspdummy");

        if (somebspGO != null)
        {
            UnityEngine.MonoBehaviour.DestroyImmediate(somebspGO);
        }

        (Global._mobs[((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row.ToString()] as System.Collections.Hashtable).Remove(this.gameObject.name);

        // Removing the mob entry just above does nothing if makeFly already removed it, since
        // Hashtable.Remove ignores a missing key; then 3 s pass before
        // Global.AnimationDeathWaiterDestroyer is called.
        yield return new UnityEngine.WaitForSeconds(3);

        Global.AnimationDeathWaiterDestroyer(this.gameObject, 5);

        // The last marker pair from aiStateMashine is cleared.
        if (this.test_tile1 != null)
        {
            UnityEngine.MonoBehaviour.DestroyImmediate(this.test_tile1);
        }

        if (this.test_tile2 != null)
        {
            UnityEngine.MonoBehaviour.DestroyImmediate(this.test_tile2);
        }

        yield break;
    }

    /// <summary>
    /// Checks the monkey's cell and then the next cell along its heading, towers before mines at
    /// each distance. A target qualifies if it is unclaimed or claimed under this monkey's name and
    /// not dead; finding one claims it. Returns null when nothing qualifies.
    /// </summary>
    public virtual UnityEngine.GameObject getOnDistanceEnemyForDamaging()
    {
        for (int i = 0; i <= 1; i++)
        {
            string u = this.getOnDistanceEnemyForDamagingSubSome(i);

            if (Global._towers.ContainsKey(u))
            {
                System.Collections.Hashtable tracktower = Global._towers[u] as Hashtable;

                // Ownership is decided by the isMonkeyGotName value; isMonkeyGot only marks that a
                // claim exists.
                if (!tracktower.ContainsKey("isMonkeyGot") || (tracktower.ContainsKey("isMonkeyGot") && Boo.Lang.Runtime.RuntimeServices.EqualityOperator(tracktower["isMonkeyGotName"], this.gameObject.name)))
                {
                    UnityEngine.GameObject t = (UnityEngine.GameObject)(Global._towers[u] as Hashtable)["go"];
                    // A missing or dead tower is skipped without a claim, and the search goes on
                    // to the traps and then the next cell.
                    if (t != null && !((s_CardParams)t.GetComponent(typeof(s_CardParams))).isDead)
                    {
                        if (!tracktower.ContainsKey("isMonkeyGot"))
                        {
                            tracktower.Add("isMonkeyGot", true);
                        }

                        if (!tracktower.ContainsKey("isMonkeyGotName"))
                        {
                            tracktower.Add("isMonkeyGotName", this.gameObject.name);
                        }
                        return t;
                    }
                }
            }

            if (Global._traps.ContainsKey(u))
            {
                System.Collections.Hashtable tracktower = Global._traps[u] as Hashtable;

                if (!tracktower.ContainsKey("isMonkeyGot") || (tracktower.ContainsKey("isMonkeyGot") && Boo.Lang.Runtime.RuntimeServices.EqualityOperator(tracktower["isMonkeyGotName"], this.gameObject.name)))
                {
                    UnityEngine.GameObject t = (UnityEngine.GameObject)(Global._traps[u] as Hashtable)["go"];
                    // Only traps labelled "mine" qualify; the mine also gets this monkey's name in
                    // _monkeyName.
                    if (t != null && !((s_CardParams)t.GetComponent(typeof(s_CardParams))).isDead && ((s_CardParams)t.GetComponent(typeof(s_CardParams))).label == "mine")
                    {
                        if (!tracktower.ContainsKey("isMonkeyGot"))
                        {
                            tracktower.Add("isMonkeyGot", true);
                        }

                        if (!tracktower.ContainsKey("isMonkeyGotName"))
                        {
                            tracktower.Add("isMonkeyGotName", this.gameObject.name);
                        }
                        ((s_AI_tower_Mine)t.GetComponent(typeof(s_AI_tower_Mine)))._monkeyName = this.gameObject.name;
                        return t;
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Builds the "row_cell" key dist cells ahead along the heading: row 2 with cellForward 5 gives
    /// "2_5" for dist 0, and for dist 1 it gives "2_6" heading forward or "2_4" heading back.
    /// </summary>
    private System.String getOnDistanceEnemyForDamagingSubSome(System.Int32 dist)
    {
        return Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row.ToString(), "_"), (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward + (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing ? dist : -1 * dist)).ToString());
    }

    /// <summary>
    /// Attack: stops movement and plays the attack clip; near the clip's end it takes the target
    /// (messages the card controller, reparents it under "TOWERPARENT" with a reset local
    /// transform) and flies off, except with a mine that has already launched.
    /// </summary>
    public virtual System.Collections.IEnumerator s_AI_npc_OzMonkey_command_makeDamageForCurrentTarget()
    {

        if (this._aiCurrentTarget != null && !this.isFreezed)
        {
            ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = false;

            ((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setIdleAttackAnimation();

            ((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).StartCoroutine_Auto(((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setAttackAnimation());

            // Waits 0.2 s less than the attack clip, e.g. 0.6 s for a 0.8 s clip.
            yield return new UnityEngine.WaitForSeconds(((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).animationt["attack"].length - 0.2f);

            if (!this.isFreezed)
            {
                ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = true;
            }

            // Checked again after the wait; a target destroyed in the meantime, or a freeze during
            // the wait, cancels the grab.
            if (this._aiCurrentTarget != null && !this.isFreezed)
            {
                Global.globalBus.SendMessage("c_GameController_CardClassDistribution_command_GotMonkey", this._aiCurrentTarget);
                this._aiCurrentTarget.transform.parent = Global.TraverseHierarchy(this.transform, "TOWERPARENT").transform;
                this._aiCurrentTarget.transform.localPosition = UnityEngine.Vector3.zero;
                this._aiCurrentTarget.transform.localEulerAngles = UnityEngine.Vector3.zero;
                this._aiCurrentTarget.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);

                // A mine with thisMineHasLunched set is still reparented, but makeFly is not
                // started.
                if (((s_CardParams)this._aiCurrentTarget.GetComponent(typeof(s_CardParams))).label == "mine")
                {
                    if (!((s_AI_tower_Mine)this._aiCurrentTarget.GetComponent(typeof(s_AI_tower_Mine))).thisMineHasLunched)
                    {
                        this.StartCoroutine_Auto(this.makeFly());
                    }
                }
                else
                {
                    this.StartCoroutine_Auto(this.makeFly());
                }
            }
        }
    }

    /// <summary>
    /// Freeze spell: stops animation, movement, automatic mode and tweens for spellhash["duration"]
    /// seconds and shows an effect under "HITPOINT". Overlapping freezes are counted, so only the
    /// last one to end restores state, and while isSlept is set it leaves movement, isFreezed and
    /// automatic mode off.
    /// </summary>
    public virtual System.Collections.IEnumerator s_AI_npc_OzMonkey_SPELL_spellfreezing(System.Collections.Hashtable spellhash)
    {
        if (this.gameObject != null && !((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isDead)
        {
            this.isFreezed = true;
            ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isFrozen = true;
            freezeSpellCount++;
            UnityEngine.GameObject freezeEffect = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellfreezing"), this.transform.position, UnityEngine.Quaternion.identity);
            freezeEffect.transform.parent = Global.TraverseHierarchy(this.transform, "HITPOINT").transform;
            freezeEffect.transform.localPosition = UnityEngine.Vector3.zero;
            freezeEffect.transform.localEulerAngles = UnityEngine.Vector3.zero;
            freezeEffect.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
            // The speed restored at the end is walkAnimationSpeed from s_NpcParams, not whatever
            // speed was playing before the freeze.
            float savedAnimationSpeed = ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).walkAnimationSpeed;
            ((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setSpeedForAnimations(0f);
            ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = false;
            this.s_AI_npc_OzMonkey_command_StopBeAutomaticBoy();
            iTween.Stop(this.gameObject);

            // The duration is coerced to a string and parsed with the invariant culture, so "1.5"
            // reads as 1.5 under any system locale; a string that is not a number makes
            // Single.Parse throw.
            yield return new UnityEngine.WaitForSeconds(System.Single.Parse((string)Boo.Lang.Runtime.RuntimeServices.Coerce(spellhash["duration"], typeof(string)), (System.IFormatProvider)System.Globalization.CultureInfo.InvariantCulture));
            freezeSpellCount--;
            // Example: freezes cast at t=0 and t=1, each 3 s long. At t=3 the count drops to 1, so
            // only the first effect fades; at t=4 it reaches 0 and the monkey thaws.
            if (freezeSpellCount > 0)
            {
                if (freezeEffect != null) Global.TurnOffEmittersHierarchy(freezeEffect.transform);
                if (freezeEffect != null) Global.WaiterDestroyer(freezeEffect, 10);
                yield break;
            }

            // While asleep, isMoving and isFreezed stay as they are and automatic mode is not
            // restarted; isFrozen and animation speed are still restored.
            if (!((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isSlept)
            {
                ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = true;
            }

            if (this.gameObject != null)
            {
                if (!((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isSlept)
                {
                    this.isFreezed = false;
                }

                ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isFrozen = false;
                ((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setSpeedForAnimations(savedAnimationSpeed);

                if (!((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isSlept)
                {
                    this.s_AI_npc_OzMonkey_command_BeginBeAutomaticBoy();
                }
            }

            // Emitters are switched off first, and Global.WaiterDestroyer removes the effect
            // object after 10 s.
            if (freezeEffect != null)
            {
                Global.TurnOffEmittersHierarchy(freezeEffect.transform);
            }

            if (freezeEffect != null)
            {
                Global.WaiterDestroyer(freezeEffect, 10);
            }
        }
    }

    /// <summary>
    /// Has no body, and nothing in this class calls it.
    /// </summary>
    public virtual void Main()
    {
    }
}
