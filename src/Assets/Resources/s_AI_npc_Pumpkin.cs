/*
 * Runs one pumpkin creature that walks along a row of grid cells, chases or attacks nearby
 * targets, and reacts to hits, lost hands, freeze spells and tower slows. Update checks the
 * creature's life every 0.2 s. While automatic mode is on, Update also runs aiStateMashine at a
 * random interval. Each tick recomputes the creature's cell, then picks a target and either walks
 * toward it, attacks it, steps one cell forward or leaves the field. An attack damages every
 * living tower in the 3x3 block of cells around the creature, spawns an explosion and then starts
 * the death sequence. Nearly every method reads and writes the sibling s_NpcParams component,
 * which holds row, cells, direction, movement and death flags, plus the row-keyed Global._mobs
 * table and the "row_cell"-keyed Global._towers table. The hit, hand-drop and freeze coroutines
 * pause the AI with StopBeAutomaticBoy and later resume it with BeginBeAutomaticBoy.
 */
using System;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class s_AI_npc_Pumpkin : MonoBehaviour
{
    /// <summary>
    /// Cleared when an attack starts. Update sets it back once speedAttack plus the attack clip
    /// length have passed since creatureCanAttackTime.
    /// </summary>
    public bool creatureCanAttack;
    private float creatureCanAttackTime;
    /// <summary>
    /// Bounds for the random delay between AI ticks. Both default to 0.2, so the interval stays a
    /// fixed 0.2 s unless they are changed.
    /// </summary>
    public float automaticMashineIntervalMin;
    public float automaticMashineIntervalMax;
    /// <summary>
    /// Update runs AI ticks only while this is true.
    /// </summary>
    private bool isAutomaticMode;
    private float lastAutomaticMashineTime;
    private float automaticMashineIntervalReal;
    private GameObject _aiCurrentTarget;
    /// <summary>
    /// Limits the zero-life check in Update to one run every 0.2 s.
    /// </summary>
    private float deathCheckTime;
    /// <summary>
    /// Makes sure the zero-life explosion starts only once, even though the life check repeats
    /// every 0.2 s.
    /// </summary>
    private bool isExploding;
    public bool hasHand;
    /// <summary>
    /// True for the whole dropoffhand sequence. It blocks AI ticks in Update, new hit reactions and
    /// attack animations.
    /// </summary>
    public bool isDroppingHand;
    public bool isFreezed;
    public bool isUnderStrike;
    /// <summary>
    /// Number of freezing-spell coroutines still waiting. Only the last one to finish unfreezes the
    /// creature.
    /// </summary>
    private int freezeSpellCount = 0;
    /// <summary>
    /// Holds one entry per active tower slow. A length above zero means the creature is slowed, and
    /// the hit and hand-drop waits are then passed through Global.addPercentOfNumber.
    /// </summary>
    public UnityScript.Lang.Array someFreezeStack;
    public GameObject _someEmerald;
    /// <summary>
    /// Set while a tower slow is active. At zero life, Update then calls getToDeath directly and
    /// skips the explosion.
    /// </summary>
    private bool _is_some_freezing;
    /// <summary>
    /// Markers made by Global.testDrawTileUnderNpc under the forward and backward cells. They are
    /// replaced on every AI tick and destroyed at the end of getToDeath.
    /// </summary>
    private GameObject test_tile1;
    private GameObject test_tile2;
    /// <summary>
    /// Sets the defaults: attacks allowed, hand present, a fixed 0.2 s AI interval and an empty
    /// slow stack.
    /// </summary>
    public s_AI_npc_Pumpkin()
    {
        this.creatureCanAttack = true;
        this.automaticMashineIntervalMin = 0.2f;
        this.automaticMashineIntervalMax = 0.2f;
        this.hasHand = true;
        this.someFreezeStack = new UnityScript.Lang.Array();
    }
    /// <summary>
    /// Both timers start at spawn time, so the first cooldown and the first AI tick are measured
    /// from spawn, not from time zero.
    /// </summary>
    public virtual void Start()
    {
        this.creatureCanAttackTime = Time.time;
        this.lastAutomaticMashineTime = Time.time;
    }
    /// <summary>
    /// Rolls a new interval and resets the tick timer, so the first tick after resuming comes one
    /// full interval later instead of on the next frame.
    /// </summary>
    public virtual void s_AI_npc_Pumpkin_command_BeginBeAutomaticBoy()
    {
        this.automaticMashineIntervalReal = UnityEngine.Random.Range(this.automaticMashineIntervalMin, this.automaticMashineIntervalMax);
        this.isAutomaticMode = true;
        this.lastAutomaticMashineTime = Time.time;
    }
    /// <summary>
    /// Resetting the timer here means the pause is measured from the moment the AI was stopped.
    /// </summary>
    public virtual void s_AI_npc_Pumpkin_command_StopBeAutomaticBoy()
    {
        this.isAutomaticMode = false;
        this.lastAutomaticMashineTime = Time.time;
    }
    /// <summary>
    /// One AI tick. It updates the cells first so every later check uses the current cell. If a
    /// target is out of range, the creature walks toward it. If the target is in range, it attacks.
    /// With no target, a forward-going creature at cell 15 or below steps forward, and one past 15
    /// that is still moving is removed. A backward-going creature with no target and cellForward at
    /// 15 or less does nothing this tick.
    /// </summary>
    private void aiStateMashine()
    {
        this.calculateCurrentCells();
        // The old markers are destroyed before the new ones are drawn, so only one pair ever
        // exists.
        if (this.test_tile1 != null)
        {
            UnityEngine.Object.DestroyImmediate(this.test_tile1);
        }
        if (this.test_tile2 != null)
        {
            UnityEngine.Object.DestroyImmediate(this.test_tile2);
        }
        this.test_tile1 = Global.testDrawTileUnderNpc(((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row, ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward);
        this.test_tile2 = Global.testDrawTileUnderNpc(((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row, ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellBackward);
        this._aiCurrentTarget = this.getOnDistanceEnemyForDamaging();
        if (this._aiCurrentTarget != null)
        {
            // Range is measured from a point shifted by xcenteroffset against the walking
            // direction: forward-going subtracts it from x, backward-going adds it. Example: at
            // x=10 with offset 1 and distanceAttack 2, a forward-going creature measures from x=9.
            // A target at x=12 is 3 away, so the creature keeps walking toward it.
            if (!(Vector3.Distance(this._aiCurrentTarget.transform.position, new Vector3(this.gameObject.transform.position.x - ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).xcenteroffset, this.gameObject.transform.position.y, this.gameObject.transform.position.z)) <= ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).distanceAttack) && ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing)
            {
                // It only walks when isMoving is already true, so a creature stopped by a hit or a
                // freeze stays where it is.
                if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving)
                {
                    this.makeStepToAttackingTarget();
                }
            }
            else if (!(Vector3.Distance(this._aiCurrentTarget.transform.position, new Vector3(this.gameObject.transform.position.x + ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).xcenteroffset, this.gameObject.transform.position.y, this.gameObject.transform.position.z)) <= ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).distanceAttack) && !((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing)
            {
                if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving)
                {
                    this.makeStepToAttackingTarget();
                }
            }
            else
            {
                // An attack starts only when the cooldown has run out, no hand drop is in progress
                // and the creature is moving. Otherwise the tween is just stopped, so the creature
                // stands in range.
                if (this.creatureCanAttack && !this.isDroppingHand && ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving)
                {
                    iTween.Stop(this.gameObject);
                    // The flag is cleared and the time stamped before the coroutine starts, so the
                    // next tick cannot start a second attack.
                    this.creatureCanAttack = false;
                    this.creatureCanAttackTime = Time.time;
                    this.StartCoroutine_Auto(this.s_AI_npc_Pumpkin_command_makeDamageForCurrentTarget());
                }
                else
                {
                    iTween.Stop(this.gameObject);
                }
            }
        }
        else if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward <= 15 && ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing)
        {
            if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving)
            {
                this.makeStepForward();
            }
        }
        else if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward > 15 && ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving)
        {
            ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = false;
            iTween.Stop(this.gameObject);
            ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isDead = true;
            UnityEngine.Object.Destroy(this.gameObject);
            ((Hashtable)Global._mobs[((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row.ToString()]).Remove(this.gameObject.name);
        }
        // The interval is re-rolled after every tick, so if min and max differ, the spacing
        // between ticks varies.
        this.automaticMashineIntervalReal = UnityEngine.Random.Range(this.automaticMashineIntervalMin, this.automaticMashineIntervalMax);
    }
    /// <summary>
    /// Tweens straight to the target's current position. The tween time is distance / walkSpeed, so
    /// the speed stays constant: 6 units at walkSpeed 2 takes 3 s. Each tick restarts the tween, so
    /// the path re-aims as the target moves. The caller must have set _aiCurrentTarget to a
    /// non-null object.
    /// </summary>
    private void makeStepToAttackingTarget()
    {
        ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = true;
        iTween.Stop(this.gameObject);
        Vector3 nextTilePos = this._aiCurrentTarget.transform.position;
        float oldDist = Vector3.Distance(nextTilePos, this.gameObject.transform.position);
        // The creature looks at the target at its own height, so it only turns horizontally.
        this.gameObject.transform.LookAt(new Vector3(nextTilePos.x, this.gameObject.transform.position.y, nextTilePos.z));
        Hashtable moveArgs = new Hashtable();
        moveArgs.Add("x", nextTilePos.x);
        moveArgs.Add("y", nextTilePos.y);
        moveArgs.Add("z", nextTilePos.z);
        moveArgs.Add("time", oldDist / ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).walkSpeed);
        moveArgs.Add("delay", 0);
        moveArgs.Add("easetype", "linear");
        iTween.MoveTo(this.gameObject, moveArgs);
        if (!((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isDead)
        {
            ((s_CreaturePumpkinAnimationController)this.GetComponent(typeof(s_CreaturePumpkinAnimationController))).setWalkAnimation();
        }
    }
    /// <summary>
    /// Moves toward the tile at cellForward + 1, or toward the tile of cellForward itself when
    /// isScared leaves cellStep at 0, so a scared creature does not advance. The cell index always
    /// grows; aiStateMashine calls this only when isForwardGoing is true.
    /// </summary>
    private void makeStepForward()
    {
        ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = true;
        iTween.Stop(this.gameObject);
        int nextTileRow = ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row;
        int nextTileCell = ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward;
        int cellStep = 0;
        if (!((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isScared)
        {
            cellStep = 1;
        }
        Vector3 nextTilePos = Global.getVector3OfTileByRowCol(nextTileRow, nextTileCell + cellStep, false, false);
        float oldDist = Vector3.Distance(nextTilePos, this.gameObject.transform.position);
        this.gameObject.transform.LookAt(new Vector3(nextTilePos.x, this.gameObject.transform.position.y, nextTilePos.z));
        Hashtable moveArgs = new Hashtable();
        moveArgs.Add("x", nextTilePos.x);
        moveArgs.Add("y", nextTilePos.y);
        moveArgs.Add("z", nextTilePos.z);
        moveArgs.Add("time", oldDist / ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).walkSpeed);
        moveArgs.Add("delay", 0);
        moveArgs.Add("easetype", "linear");
        iTween.MoveTo(this.gameObject, moveArgs);
        if (!((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isDead)
        {
            ((s_CreaturePumpkinAnimationController)this.GetComponent(typeof(s_CreaturePumpkinAnimationController))).setWalkAnimation();
        }
    }
    /// <summary>
    /// Finds the current cell from a point shifted by xcenteroffset, using the same sign rule as
    /// the range check in aiStateMashine. When the cell changes, the old cellForward moves into
    /// cellBackward. Global._battleEmeraldBotles is then searched for a bottle in the same row and
    /// the new cell.
    /// </summary>
    private void calculateCurrentCells()
    {
        int oldcell = 0;
        oldcell = Global.getCellByVector3(new Vector3(this.gameObject.transform.position.x - ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).xcenteroffset * (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing ? 1 : -1), this.gameObject.transform.position.y, this.gameObject.transform.position.z), false);
        if (oldcell != ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward)
        {
            ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellBackward = ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward;
            IEnumerator emeraldEnumerator = UnityRuntimeServices.GetEnumerator(Global._battleEmeraldBotles);
            while (emeraldEnumerator.MoveNext())
            {
                DictionaryEntry header = (DictionaryEntry)emeraldEnumerator.Current;
                // Null entries are skipped. Each bottle's row and cell are read from its child
                // object named "mesh".
                if (!RuntimeServices.EqualityOperator(header.Value, null) && ((s_EmeraldParams)(header.Value as GameObject).transform.Find("mesh").GetComponent(typeof(s_EmeraldParams))).cell == oldcell && ((s_EmeraldParams)(header.Value as GameObject).transform.Find("mesh").GetComponent(typeof(s_EmeraldParams))).row == ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row)
                {
                    ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward = oldcell;
                    ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing = false;
                    ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isEmerald = true;
                    this._someEmerald = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("common_emerald"), Vector3.zero, Quaternion.identity);
                    this._someEmerald.transform.parent = this.gameObject.transform;
                    this._someEmerald.transform.localPosition = new Vector3(0f, 6f, 0f);
                    ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward = oldcell;
                    UnityEngine.Object.Destroy((UnityEngine.Object)header.Value);
                    // Returns at the first match, so at most one bottle is picked up per cell
                    // change. cellForward has already been stored above.
                    return;
                }
            }
        }
        ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward = oldcell;
    }
    /// <summary>
    /// Does nothing once isDead is set, which getToDeath and the other removal paths set first. The
    /// cooldown is restored only while automatic mode is on and no hand drop is running, so a
    /// paused creature's cooldown waits until the AI resumes.
    /// </summary>
    public virtual void Update()
    {
        if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isDead)
        {
            return;
        }
        if (Time.time - this.deathCheckTime > 0.2f)
        {
            if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).life_CUR <= 0)
            {
                // A slowed creature dies without exploding. Otherwise it runs the attack coroutine
                // once, which deals the explosion damage and then calls getToDeath.
                if (this._is_some_freezing)
                {
                    this.StartCoroutine_Auto(this.getToDeath());
                }
                else if (!this.isExploding)
                {
                    this.isExploding = true;
                    iTween.Stop(this.gameObject);
                    this.creatureCanAttack = false;
                    this.creatureCanAttackTime = Time.time;
                    this.StartCoroutine_Auto(this.s_AI_npc_Pumpkin_command_makeDamageForCurrentTarget());
                }
            }
            this.deathCheckTime = Time.time;
        }
        if (this.isAutomaticMode && !this.isDroppingHand)
        {
            if (Time.time - this.lastAutomaticMashineTime > this.automaticMashineIntervalReal)
            {
                this.aiStateMashine();
                this.lastAutomaticMashineTime = Time.time;
            }
            // The cooldown is speedAttack plus the attack clip length. Example: with speedAttack
            // 1.5 and a 0.8 s clip, attacks are allowed again on the first frame more than 2.3 s
            // after creatureCanAttackTime.
            if (!this.creatureCanAttack && Time.time - this.creatureCanAttackTime > ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).speedAttack + ((s_CreaturePumpkinAnimationController)this.GetComponent(typeof(s_CreaturePumpkinAnimationController))).animationt["attack"].length)
            {
                this.creatureCanAttack = true;
                this.creatureCanAttackTime = Time.time;
            }
        }
    }
    /// <summary>
    /// Hit reaction. It is ignored while frozen, already reacting or dropping a hand, so
    /// overlapping hits do not stack. It stops the AI and movement, plays the full (crit) or short
    /// hit animation, waits, resumes the AI, then waits about 0.7 s more before accepting the next
    /// hit.
    /// </summary>
    public virtual IEnumerator s_AI_npc_Pumpkin_command_gethitstrike(bool isCrit)
    {
        if (!this.isFreezed && !this.isUnderStrike && !this.isDroppingHand)
        {
            this.isUnderStrike = true;
            ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = false;
            this.s_AI_npc_Pumpkin_command_StopBeAutomaticBoy();
            iTween.Stop(this.gameObject);
            if (isCrit)
            {
                ((s_CreaturePumpkinAnimationController)this.GetComponent(typeof(s_CreaturePumpkinAnimationController))).StartCoroutine_Auto(((s_CreaturePumpkinAnimationController)this.GetComponent(typeof(s_CreaturePumpkinAnimationController))).setHitAnimation());
                // The crit wait is the hit clip length minus 0.6 s, and both values go through
                // Global.addPercentOfNumber while slowed. Example unslowed: a 1.5 s clip means the
                // AI resumes after 0.9 s.
                float realanimlengthFULL = ((s_CreaturePumpkinAnimationController)this.GetComponent(typeof(s_CreaturePumpkinAnimationController))).animationt["hit"].length;
                if (this.someFreezeStack.length > 0)
                {
                    realanimlengthFULL = Global.addPercentOfNumber(realanimlengthFULL, Global._icetower_percentslowage);
                }
                yield return new WaitForSeconds(realanimlengthFULL - (this.someFreezeStack.length <= 0 ? 0.6f : Global.addPercentOfNumber(0.6f, Global._icetower_percentslowage)));
            }
            else
            {
                ((s_CreaturePumpkinAnimationController)this.GetComponent(typeof(s_CreaturePumpkinAnimationController))).StartCoroutine_Auto(((s_CreaturePumpkinAnimationController)this.GetComponent(typeof(s_CreaturePumpkinAnimationController))).setHitShortAnimation());
                float realanimlengthSHORT = ((s_CreaturePumpkinAnimationController)this.GetComponent(typeof(s_CreaturePumpkinAnimationController))).animationt["hitshort"].length;
                if (this.someFreezeStack.length > 0)
                {
                    realanimlengthSHORT = Global.addPercentOfNumber(realanimlengthSHORT, Global._icetower_percentslowage);
                }
                // A short hit waits for the whole clip before resuming.
                yield return new WaitForSeconds(realanimlengthSHORT);
            }
            this.s_AI_npc_Pumpkin_command_BeginBeAutomaticBoy();
            // isMoving is set again after the extra wait, so movement that was cleared during the
            // wait comes back, unless a freeze is active.
            if (!this.isFreezed)
            {
                ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = true;
            }
            yield return new WaitForSeconds(this.someFreezeStack.length <= 0 ? 0.7f : Global.addPercentOfNumber(0.7f, Global._icetower_percentslowage));
            if (!this.isFreezed)
            {
                ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = true;
            }
            this.isUnderStrike = false;
        }
    }
    /// <summary>
    /// Hand drop, skipped while frozen. hasHand is cleared for good. The destroy animation gets the
    /// slow count, and the wait has the same timing as a crit hit. isDroppingHand stays true until
    /// the final wait ends.
    /// </summary>
    public virtual IEnumerator s_AI_npc_Pumpkin_command_dropoffhand()
    {
        if (!this.isFreezed)
        {
            ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = false;
            this.isDroppingHand = true;
            this.s_AI_npc_Pumpkin_command_StopBeAutomaticBoy();
            this.hasHand = false;
            iTween.Stop(this.gameObject);
            ((s_CreaturePumpkinAnimationController)this.GetComponent(typeof(s_CreaturePumpkinAnimationController))).StartCoroutine_Auto(((s_CreaturePumpkinAnimationController)this.GetComponent(typeof(s_CreaturePumpkinAnimationController))).setDestroyAnimation(this.someFreezeStack.length));
            float realanimlength = ((s_CreaturePumpkinAnimationController)this.GetComponent(typeof(s_CreaturePumpkinAnimationController))).animationt["destroy"].length;
            if (this.someFreezeStack.length > 0)
            {
                realanimlength = Global.addPercentOfNumber(realanimlength, Global._icetower_percentslowage);
            }
            yield return new WaitForSeconds(realanimlength - (this.someFreezeStack.length <= 0 ? 0.6f : Global.addPercentOfNumber(0.6f, Global._icetower_percentslowage)));
            this.s_AI_npc_Pumpkin_command_BeginBeAutomaticBoy();
            if (!this.isFreezed)
            {
                ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = true;
            }
            yield return new WaitForSeconds(this.someFreezeStack.length <= 0 ? 0.7f : Global.addPercentOfNumber(0.7f, Global._icetower_percentslowage));
            if (!this.isFreezed)
            {
                ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = true;
            }
            this.isDroppingHand = false;
        }
    }
    /// <summary>
    /// Death sequence. isDead is set first, so Update stops running the AI. Frozen animations are
    /// reset to speed 1 and the death clip plays. After the clip length plus 1 s, the "bspdummy"
    /// child is destroyed and the creature leaves its row table. After 3 s more, the object is
    /// handed to Global.AnimationDeathWaiterDestroyer and the markers are removed.
    /// </summary>
    private IEnumerator getToDeath()
    {
        ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isDead = true;
        ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = false;
        if (this.gameObject != null)
        {
            this.isFreezed = false;
            ((s_CreaturePumpkinAnimationController)this.GetComponent(typeof(s_CreaturePumpkinAnimationController))).setSpeedForAnimations(1f);
        }
        iTween.Stop(this.gameObject);
        ((s_CreaturePumpkinAnimationController)this.GetComponent(typeof(s_CreaturePumpkinAnimationController))).setDeathAnimation();
        yield return new WaitForSeconds(((s_CreaturePumpkinAnimationController)this.GetComponent(typeof(s_CreaturePumpkinAnimationController))).animationt["death"].length + 1);
        GameObject somebspGO = Global.TraverseHierarchy(this.transform, "bspdummy");
        if (somebspGO != null)
        {
            UnityEngine.Object.DestroyImmediate(somebspGO);
        }
        ((Hashtable)Global._mobs[((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row.ToString()]).Remove(this.gameObject.name);
        yield return new WaitForSeconds(3f);
        Global.AnimationDeathWaiterDestroyer(this.gameObject, 5);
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
    /// Returns the first living isMadness mob in this row, other than this one, whose cell is -1 or
    /// higher. It must sit in this creature's cell or the next cell in the walking direction: cells
    /// 4 or 5 when going forward from 4, and 4 or 3 going backward. Hashtable order is unspecified,
    /// so with several candidates the result is not fixed.
    /// </summary>
    public virtual GameObject getOnDistanceMadnessEnemyForDamaging()
    {
        GameObject _result_ = null;
        Hashtable curHash_ = (Hashtable)RuntimeServices.Coerce(Global._mobs[((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row.ToString()], typeof(Hashtable));
        IEnumerator mobEnumerator = UnityRuntimeServices.GetEnumerator(curHash_);
        while (mobEnumerator.MoveNext())
        {
            DictionaryEntry hs = (DictionaryEntry)mobEnumerator.Current;
            if (!RuntimeServices.EqualityOperator(((Hashtable)hs.Value)["go"], null))
            {
                GameObject mobGO = ((Hashtable)hs.Value)["go"] as GameObject;
                int mobCell = ((s_NpcParams)mobGO.GetComponent(typeof(s_NpcParams))).cellForward;
                bool mobIsDead = ((s_NpcParams)mobGO.GetComponent(typeof(s_NpcParams))).isDead;
                bool mobIsMadness = ((s_NpcParams)mobGO.GetComponent(typeof(s_NpcParams))).isMadness;
                // Self is excluded by name, so any other mob with the same name is skipped too.
                if (mobGO.name != this.gameObject.name && !mobIsDead && mobIsMadness && mobCell >= -1)
                {
                    if (!((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing)
                    {
                        if (mobCell == ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward || mobCell == ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward - 1)
                        {
                            return mobGO;
                        }
                    }
                    else if (mobCell == ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward || mobCell == ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward + 1)
                    {
                        return mobGO;
                    }
                }
            }
        }
        return _result_;
    }
    /// <summary>
    /// Same scan for non-madness mobs, but the accepted cells are always cellForward or cellForward
    /// - 1, whatever the direction. Example: from cell 4 it accepts mobs in 4 or 3.
    /// </summary>
    public virtual GameObject getOnDistanceNotMadnessEnemyForDamaging()
    {
        GameObject _result_ = null;
        Hashtable curHash_ = (Hashtable)RuntimeServices.Coerce(Global._mobs[((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row.ToString()], typeof(Hashtable));
        IEnumerator mobEnumerator = UnityRuntimeServices.GetEnumerator(curHash_);
        while (mobEnumerator.MoveNext())
        {
            DictionaryEntry hs = (DictionaryEntry)mobEnumerator.Current;
            if (!RuntimeServices.EqualityOperator(((Hashtable)hs.Value)["go"], null))
            {
                GameObject mobGO = ((Hashtable)hs.Value)["go"] as GameObject;
                int mobCell = ((s_NpcParams)mobGO.GetComponent(typeof(s_NpcParams))).cellForward;
                bool mobIsDead = ((s_NpcParams)mobGO.GetComponent(typeof(s_NpcParams))).isDead;
                bool mobIsMadness = ((s_NpcParams)mobGO.GetComponent(typeof(s_NpcParams))).isMadness;
                if (mobGO.name != this.gameObject.name && !mobIsDead && !mobIsMadness)
                {
                    if ((mobCell == ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward || mobCell == ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward - 1) && mobCell >= -1)
                    {
                        return mobGO;
                    }
                }
            }
        }
        return _result_;
    }
    /// <summary>
    /// A madness creature targets only non-madness mobs. A normal one first targets madness mobs,
    /// then towers at its own cell and then the next cell in the walking direction, skipping dead
    /// towers. It returns null when nothing qualifies.
    /// </summary>
    public virtual GameObject getOnDistanceEnemyForDamaging()
    {
        if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMadness)
        {
            GameObject notMadnessUnit = this.getOnDistanceNotMadnessEnemyForDamaging();
            return (!(notMadnessUnit != null)) ? null : notMadnessUnit;
        }
        else
        {
            GameObject madnessUnit = this.getOnDistanceMadnessEnemyForDamaging();
            if (madnessUnit != null)
            {
                return madnessUnit;
            }
            else
            {
                for (int i = 0; i <= 1; i++)
                {
                    string tmpObjPlace = this.getOnDistanceEnemyForDamagingSubSome(i);
                    if (Global._towers.ContainsKey(tmpObjPlace))
                    {
                        GameObject someTower = (GameObject)RuntimeServices.Coerce(((Hashtable)Global._towers[tmpObjPlace])["go"], typeof(GameObject));
                        if (someTower != null && !((s_CardParams)someTower.GetComponent(typeof(s_CardParams))).isDead)
                        {
                            return someTower;
                        }
                    }
                }
                return null;
            }
        }
    }
    /// <summary>
    /// Builds a Global._towers key. Example: row 2, cellForward 7, dist 1 gives "2_8" going forward
    /// and "2_6" going backward.
    /// </summary>
    private string getOnDistanceEnemyForDamagingSubSome(int dist)
    {
        return ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row.ToString() + "_" + (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward + (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing ? dist : -1 * dist)).ToString();
    }
    /// <summary>
    /// Spawns the explosion effect on the tile at height 0.4. After 1 s it turns off the effect's
    /// emitters and passes it to Global.WaiterDestroyer. The null checks cover an effect that was
    /// destroyed during the wait.
    /// </summary>
    private IEnumerator _makeExplosionOnOneRowOnTheField(int row, int cell)
    {
        Vector3 cPos = Global.getVector3OfTileByRowCol(row, cell, false, false);
        GameObject someFXExp = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellfireball_exp"), new Vector3(cPos.x, 0.4f, cPos.z), Quaternion.identity);
        yield return new WaitForSeconds(1f);
        if (someFXExp != null)
        {
            Global.TurnOffEmittersHierarchy(someFXExp.transform);
        }
        if (someFXExp != null)
        {
            Global.WaiterDestroyer(someFXExp, 10);
        }
    }
    /// <summary>
    /// Attack that ends in death. If the creature is frozen at the start, it only dies when life is
    /// 0 or below. Otherwise it stops, plays the attack animations (unless a hand drop is running)
    /// and waits the attack clip length minus 0.1 s. If still not frozen, it damages towers,
    /// explodes and dies. If frozen during the wait, it deals no damage and dies only at zero life.
    /// </summary>
    public virtual IEnumerator s_AI_npc_Pumpkin_command_makeDamageForCurrentTarget()
    {
        if (!this.isFreezed)
        {
            ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = false;
            if (!this.isDroppingHand)
            {
                ((s_CreaturePumpkinAnimationController)this.GetComponent(typeof(s_CreaturePumpkinAnimationController))).setIdleAttackAnimation();
            }
            if (!this.isDroppingHand)
            {
                ((s_CreaturePumpkinAnimationController)this.GetComponent(typeof(s_CreaturePumpkinAnimationController))).StartCoroutine_Auto(((s_CreaturePumpkinAnimationController)this.GetComponent(typeof(s_CreaturePumpkinAnimationController))).setAttackAnimation());
            }
            yield return new WaitForSeconds(((s_CreaturePumpkinAnimationController)this.GetComponent(typeof(s_CreaturePumpkinAnimationController))).animationt["attack"].length - 0.1f);
            if (!this.isFreezed)
            {
                ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = true;
            }
            if (!this.isFreezed)
            {
                // Covers the nine cells from row-1..row+1 and cell-1..cell+1. Example: row 2, cell
                // 5 checks keys "1_4" through "3_6".
                for (int rr = -1; rr <= 1; rr++)
                {
                    for (int cc = -1; cc <= 1; cc++)
                    {
                        int towerRow = ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row + rr;
                        string towerPlace = towerRow.ToString() + "_" + (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward + cc).ToString();
                        if (Global._towers.ContainsKey(towerPlace))
                        {
                            GameObject someCard = (GameObject)RuntimeServices.Coerce(((Hashtable)Global._towers[towerPlace])["go"], typeof(GameObject));
                            if (someCard != null && !((s_CardParams)someCard.GetComponent(typeof(s_CardParams))).isDead)
                            {
                                // Each tower gets its own roll between damage_MIN and damage_MAX,
                                // floored. The roll then goes through the drummer bonus and then
                                // the magic barrier absorption, in that order.
                                int damage = Mathf.FloorToInt((float)UnityEngine.Random.Range(((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).damage_MIN, ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).damage_MAX));
                                damage = Global.addDamageBonusFromDrummer(damage);
                                damage = Global.absorbDamageForSpellMagicBarrier(damage);
                                // attackRealTarget reads _aiCurrentTarget, so it is pointed at
                                // each tower in turn before the call.
                                this._aiCurrentTarget = someCard;
                                this.attackRealTarget(damage);
                            }
                        }
                    }
                }
                this.StartCoroutine_Auto(this._makeExplosionOnOneRowOnTheField(((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row, ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward));
                this.StartCoroutine_Auto(this.getToDeath());
            }
            else if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).life_CUR <= 0)
            {
                this.StartCoroutine_Auto(this.getToDeath());
            }
        }
        else if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).life_CUR <= 0)
        {
            this.StartCoroutine_Auto(this.getToDeath());
        }
    }
    /// <summary>
    /// A target without s_CardParams is treated as a mob, and the damage comes off its s_NpcParams
    /// life. A card with isPaling passes the damage to the card on its palingGO. Any other card
    /// takes the damage itself. Life is not clamped, so it can go below zero.
    /// </summary>
    private void attackRealTarget(int damage)
    {
        if (this._aiCurrentTarget != null)
        {
            if ((s_CardParams)this._aiCurrentTarget.GetComponent(typeof(s_CardParams)) == null)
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
    /// Freezing spell, ignored once dead. Each cast adds to freezeSpellCount, attaches an effect to
    /// the HITPOINT child, sets animation speed to 0 and stops the AI. The duration string is
    /// parsed with the invariant culture, so "2.5" means 2.5 s in any locale.
    /// </summary>
    public virtual IEnumerator s_AI_npc_Pumpkin_SPELL_spellfreezing(Hashtable spellhash)
    {
        if (this.gameObject != null && !((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isDead)
        {
            this.isFreezed = true;
            ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isFrozen = true;
            freezeSpellCount++;
            GameObject localFreezingFX = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellfreezing"), this.transform.position, Quaternion.identity);
            localFreezingFX.transform.parent = Global.TraverseHierarchy(this.transform, "HITPOINT").transform;
            localFreezingFX.transform.localPosition = Vector3.zero;
            localFreezingFX.transform.localEulerAngles = Vector3.zero;
            localFreezingFX.transform.localScale = new Vector3(1f, 1f, 1f);
            // walkAnimationSpeed is read at cast time and is the animation speed restored when the
            // freeze ends.
            float prewalkspeed = ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).walkAnimationSpeed;
            ((s_CreaturePumpkinAnimationController)this.GetComponent(typeof(s_CreaturePumpkinAnimationController))).setSpeedForAnimations(0f);
            ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = false;
            this.s_AI_npc_Pumpkin_command_StopBeAutomaticBoy();
            iTween.Stop(this.gameObject);
            yield return new WaitForSeconds(float.Parse((string)spellhash["duration"], CultureInfo.InvariantCulture));
            freezeSpellCount--;
            // Other casts are still pending, so this one only retires its own effect and leaves
            // the creature frozen. Example: casts of 3 s at t=0 and t=2 unfreeze the creature at
            // t=5.
            if (freezeSpellCount > 0)
            {
                if (localFreezingFX != null) Global.TurnOffEmittersHierarchy(localFreezingFX.transform);
                if (localFreezingFX != null) Global.WaiterDestroyer(localFreezingFX, 10);
                yield break;
            }
            // A sleeping creature stays stopped, keeps isFreezed and does not resume its AI. Only
            // isFrozen and the animation speed are reset.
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
                ((s_CreaturePumpkinAnimationController)this.GetComponent(typeof(s_CreaturePumpkinAnimationController))).setSpeedForAnimations(prewalkspeed);
                if (!((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isSlept)
                {
                    this.s_AI_npc_Pumpkin_command_BeginBeAutomaticBoy();
                }
            }
            if (localFreezingFX != null)
            {
                Global.TurnOffEmittersHierarchy(localFreezingFX.transform);
            }
            if (localFreezingFX != null)
            {
                Global.WaiterDestroyer(localFreezingFX, 10);
            }
        }
    }
    /// <summary>
    /// Tower slow, skipped while frozen or dead. Each call pushes one stack entry and applies
    /// someFreezeWalkAnimationSpeed and someFreezeWalkSpeed. After the duration it pops the entry,
    /// and only the call that empties the stack restores the normal speeds. Example: two 3 s slows
    /// started 1 s apart end at t=4.
    /// </summary>
    public virtual IEnumerator s_AI_npc_Pumpkin_TOWER_somefreeze(float duration)
    {
        if (this.gameObject != null && !((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isDead && !this.isFreezed)
        {
            this.someFreezeStack.Push(true);
            GameObject someFreezeFX = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellfreezing"), this.transform.position, Quaternion.identity);
            someFreezeFX.transform.parent = Global.TraverseHierarchy(this.transform, "HITPOINT").transform;
            someFreezeFX.transform.localPosition = Vector3.zero;
            someFreezeFX.transform.localEulerAngles = Vector3.zero;
            someFreezeFX.transform.localScale = new Vector3(1f, 1f, 1f);
            ((s_CreaturePumpkinAnimationController)this.GetComponent(typeof(s_CreaturePumpkinAnimationController))).setSpeedForAnimations(((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).someFreezeWalkAnimationSpeed);
            ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).walkSpeed = ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).someFreezeWalkSpeed;
            this._is_some_freezing = true;
            yield return new WaitForSeconds(duration);
            this.someFreezeStack.Pop();
            if (this.gameObject != null && this.someFreezeStack.length <= 0)
            {
                // A frozen creature keeps animation speed 0, but its walk speed is still restored.
                if (!this.isFreezed)
                {
                    ((s_CreaturePumpkinAnimationController)this.GetComponent(typeof(s_CreaturePumpkinAnimationController))).setSpeedForAnimations(((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).etalonWalkAnimationSpeed);
                }
                ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).walkSpeed = ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).etalonWalkSpeed;
                this._is_some_freezing = false;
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
    /// Being eaten: the creature stops its AI, is marked dead and leaves its row table by name,
    /// then is destroyed immediately.
    /// </summary>
    public virtual void s_AI_npc_Pumpkin_command_beeaten()
    {
        this.s_AI_npc_Pumpkin_command_StopBeAutomaticBoy();
        ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isDead = true;
        ((Hashtable)Global._mobs[((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row.ToString()]).Remove(this.gameObject.name);
        if (this.gameObject != null)
        {
            UnityEngine.Object.DestroyImmediate(this.gameObject);
        }
    }
    public virtual void Main()
    {
    }
}
