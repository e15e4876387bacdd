/*
 * Runs one grid-walking NPC on a battlefield split into rows and cells. Update polls its life
 * every 0.2 s and, while automatic mode is on, calls aiStateMashine at a randomised interval. Each
 * tick first refreshes the NPC's cell, then picks a target (another NPC in the same row, chosen by
 * madness state, or a tower in the next two cells). It then either tweens toward the target,
 * starts the attack coroutine, or walks the row with iTween according to direction and cell
 * thresholds. Emerald and mob state is shared through Global hashtables keyed by the row number as
 * a string. The hit, hand-drop, freeze, sleep, tower-slow, madness and eaten commands stop
 * automatic mode, change flags on s_NpcParams, and restart automatic mode after their yields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;

/// <summary>
/// Needs s_NpcParams and s_CreatureAnimationController on the same GameObject, since nearly every
/// method reads or writes them through GetComponent on each use.
/// </summary>
[Serializable]
public class s_AI_npc_WoodCapral : MonoBehaviour
{
    /// <summary>
    /// Attack cooldown gate. It is cleared when an attack starts and set back by Update once
    /// speedAttack plus the "attack" clip length has passed since creatureCanAttackTime.
    /// </summary>
    public bool creatureCanAttack = true;
    private float creatureCanAttackTime;
    /// <summary>
    /// Bounds for the random gap between AI ticks. With both at 0.2 the gap is fixed at 0.2 s. The
    /// actual gap is redrawn when automatic mode begins and at the end of every tick.
    /// </summary>
    public float automaticMashineIntervalMin = 0.2f;
    public float automaticMashineIntervalMax = 0.2f;
    /// <summary>
    /// Only gate for AI ticks in Update. Start does not set it, so the NPC stays idle until
    /// s_AI_npc_WoodCapral_command_BeginBeAutomaticBoy is called.
    /// </summary>
    private bool isAutomaticMode;
    private float lastAutomaticMashineTime;
    private float automaticMashineIntervalReal;
    /// <summary>
    /// Refreshed on every tick and read later by the attack coroutine after its wait. The Unity
    /// null checks used on it also treat a destroyed object as null.
    /// </summary>
    private GameObject _aiCurrentTarget;
    /// <summary>
    /// Left at zero, so the first life check runs on the first Update where Time.time exceeds 0.2.
    /// </summary>
    private float deathCheckTime;
    public bool hasHand = true;
    /// <summary>
    /// While true, Update runs no AI ticks and aiStateMashine starts no attacks. The hand-drop
    /// coroutine holds it for the whole animation.
    /// </summary>
    public bool isDroppingHand;
    /// <summary>
    /// Set by the freeze spell and by sleep. It blocks hit reactions, hand drops, tower slows and
    /// the damage step of an attack.
    /// </summary>
    public bool isFreezed;
    public bool isUnderStrike;
    /// <summary>
    /// Counts overlapping freeze spells, so only the spell that finishes last unfreezes the NPC.
    /// </summary>
    private int freezeSpellCount = 0;
    /// <summary>
    /// Holds one entry per active tower slow. A length above zero means "slowed" and makes the hit
    /// and hand-drop waits longer.
    /// </summary>
    public UnityScript.Lang.Array someFreezeStack;
    /// <summary>
    /// Emerald model parented to this NPC while it carries one. getToDeath removes it.
    /// </summary>
    public GameObject _someEmerald;
    /// <summary>
    /// Marker tiles redrawn on every tick under the current and previous cells.
    /// </summary>
    private GameObject test_tile1;
    private GameObject test_tile2;

    /// <summary>
    /// Creates the slow stack before Start, so its length can be read even before any tower slow is
    /// applied.
    /// </summary>
    public s_AI_npc_WoodCapral()
    {
        this.someFreezeStack = new UnityScript.Lang.Array();
    }

    public virtual void Start()
    {
        // Both clocks start at spawn, so the first attack-cooldown and tick measurements count
        // from here.
        this.creatureCanAttackTime = Time.time;
        this.lastAutomaticMashineTime = Time.time;
    }


    /// <summary>
    /// The interval is drawn before the flag is set, and the tick clock is reset, so the first tick
    /// comes one full interval after the NPC resumes rather than at once.
    /// </summary>
    public virtual void s_AI_npc_WoodCapral_command_BeginBeAutomaticBoy()
    {
        this.automaticMashineIntervalReal = UnityEngine.Random.Range(this.automaticMashineIntervalMin, this.automaticMashineIntervalMax);
        this.isAutomaticMode = true;
        this.lastAutomaticMashineTime = Time.time;
    }

    /// <summary>
    /// Update stops ticking as soon as the flag is false. The timestamp is reset again when
    /// automatic mode begins.
    /// </summary>
    public virtual void s_AI_npc_WoodCapral_command_StopBeAutomaticBoy()
    {
        this.isAutomaticMode = false;
        this.lastAutomaticMashineTime = Time.time;
    }

    /// <summary>
    /// One AI decision. The if/else chain is ordered: the target test comes first, then the
    /// movement rules, which depend on direction and on cellForward against thresholds -4 and 8.
    /// Only the first matching branch runs.
    /// </summary>
    private void aiStateMashine()

    {
        // Must run first, because every branch reads cellForward. It may also pick up an emerald
        // bottle, which flips isForwardGoing before the branches test it.
        this.calculateCurrentCells();
        // The previous markers are destroyed immediately so only one pair exists. They are then
        // redrawn at row/cellForward and row/cellBackward.
        if (this.test_tile1 != null)
            UnityEngine.Object.DestroyImmediate(this.test_tile1);
        if (this.test_tile2 != null)
            UnityEngine.Object.DestroyImmediate(this.test_tile2);
        this.test_tile1 = Global.testDrawTileUnderNpc((int)((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row, (int)((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward);
        this.test_tile2 = Global.testDrawTileUnderNpc((int)((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row, (int)((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellBackward);
        this._aiCurrentTarget = this.getOnDistanceEnemyForDamaging();
        if (this._aiCurrentTarget != null)
        {
            // && binds tighter than ||, so this reads "out of range while going forward, or out of
            // range while going backward". Distance is measured from x minus xcenteroffset when
            // going forward, and from x plus xcenteroffset otherwise. Example: NPC at x=10, offset
            // 1, forward, so the reference point is x=9. A target at x=5 is 4 away, and with
            // distanceAttack 3 the NPC steps toward it.
            if (!(UnityEngine.Vector3.Distance(this._aiCurrentTarget.transform.position, new Vector3(this.gameObject.transform.position.x - ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).xcenteroffset, this.gameObject.transform.position.y, this.gameObject.transform.position.z)) <= (double)((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).distanceAttack) && ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing || !(UnityEngine.Vector3.Distance(this._aiCurrentTarget.transform.position, new Vector3(this.gameObject.transform.position.x + ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).xcenteroffset, this.gameObject.transform.position.y, this.gameObject.transform.position.z)) <= (double)((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).distanceAttack) && !((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing)
            {
                if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving)
                    this.makeStepToAttackingTarget();
            }
            else if (this.creatureCanAttack && !this.isDroppingHand && ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving)
            {
                // In range, cooldown ready and not dropping a hand. The walk tween stops, the
                // cooldown clock starts, and the damage coroutine runs. In range but unable to
                // attack, the NPC just stands still.
                iTween.Stop(this.gameObject);
                this.creatureCanAttack = false;
                this.creatureCanAttackTime = Time.time;
                this.StartCoroutine_Auto(this.s_AI_npc_WoodCapral_command_makeDamageForCurrentTarget());
            }
            else
                iTween.Stop(this.gameObject);
        }
        else if ((int)((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward > -4 && ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMadness && !((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing)
        {
            // No target. A maddened NPC walking backward keeps stepping back while its cell is
            // above -4.
            if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving)
                this.makeStepBackward();
        }
        else if ((int)((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward <= 8 && ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing)
        {
            // A forward walker steps one tile at a time up to and including cell 8.
            if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving)
                this.makeStepForward();
        }
        else if (Global._battleEmeralds.ContainsKey((object)((int)((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row).ToString()) && Boo.Lang.Runtime.RuntimeServices.ToBool((Global._battleEmeralds[(object)((int)((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row).ToString()] as Hashtable)["exists"]) && (int)((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward > 8)
        {
            // Reached only for cells above 8, and the test does not look at direction. If the
            // row's emerald entry still reports "exists", the NPC takes it and turns back.
            if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving)
                this.makeEmeraldOnTopOfMob();
        }
        else if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing)
        {
            // A forward walker past cell 8 with no emerald to take heads for the fixed point used
            // in makeStepForwardToEmeraldCastle.
            if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving)
                this.makeStepForwardToEmeraldCastle();
        }
        else if ((int)((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward > -4 && !((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing)
        {
            // A non-maddened backward walker retreats tile by tile while above cell -4.
            if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving)
                this.makeStepBackward();
        }
        else if ((int)((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward <= -4 && !((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing)
        {
            // At cell -4 or below while going backward, the NPC leaves the field. If it was
            // carrying an emerald, the row emerald's onthefield is cleared, then the NPC is marked
            // dead and destroyed. Object.Destroy takes effect at the end of the frame, so the
            // following GetComponent still finds s_NpcParams to remove the NPC's row entry from
            // Global._mobs.
            if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isEmerald)
                (Global._battleEmeralds[(object)((int)((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row).ToString()] as Hashtable)["onthefield"] = false;
            ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = false;
            iTween.Stop(this.gameObject);
            ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isDead = true;
            UnityEngine.Object.Destroy(this.gameObject);
            (Global._mobs[(object) Convert.ToString(((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row)] as Hashtable).Remove((object)this.gameObject.name);
        }
        // Runs after whichever branch fired. A carrier going backward clears onthefield as soon as
        // its cell reaches -1, before it reaches the exit threshold of -4.
        if ((int)((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward <= -1 && !((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing && ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isEmerald)
            (Global._battleEmeralds[(object)((int)((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row).ToString()] as Hashtable)["onthefield"] = false;
        // The next tick's gap is redrawn here.
        this.automaticMashineIntervalReal = UnityEngine.Random.Range(this.automaticMashineIntervalMin, this.automaticMashineIntervalMax);
    }

    /// <summary>
    /// Takes the row's emerald from the field. It sets "exists" to false, destroys the object
    /// stored under "go", attaches a new "common_emerald" model 6 units above the NPC, and reverses
    /// direction. It then calls makeStepBackward at once, so the retreat starts on this same tick.
    /// </summary>
    private void makeEmeraldOnTopOfMob()
    {
        (Global._battleEmeralds[(object)((int)((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row).ToString()] as Hashtable)["exists"] = false;
        // Hashtable values are untyped, so the stored object goes through Boo coercion when it is
        // not already a UnityEngine.Object.
        object a = (Global._battleEmeralds[(object)((int)((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row).ToString()] as Hashtable)["go"];
        if (!(a is UnityEngine.Object))
            a = Boo.Lang.Runtime.RuntimeServices.Coerce(a, typeof(UnityEngine.Object));
        UnityEngine.Object.Destroy((UnityEngine.Object)a);
        ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing = false;
        ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isEmerald = true;
        this._someEmerald = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("common_emerald"), Vector3.zero, Quaternion.identity);
        this._someEmerald.transform.parent = this.gameObject.transform;
        this._someEmerald.transform.localPosition = new Vector3(0.0f, 6f, 0.0f);
        this.makeStepBackward();
    }

    /// <summary>
    /// Tweens straight to the target's current position at walkSpeed. The time is distance divided
    /// by walkSpeed, so 6 units at walkSpeed 2 takes 3 s. Ticks repeat every interval, so the tween
    /// is restarted toward the target's new position each time.
    /// </summary>
    private void makeStepToAttackingTarget()
    {
        ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = true;
        // Stopping first lets the new MoveTo replace the running tween rather than run alongside
        // it.
        iTween.Stop(this.gameObject);
        Hash hash = new Hash();
        Vector3 position = this._aiCurrentTarget.transform.position;
        float num1 = (float)position.x;
        position = this._aiCurrentTarget.transform.position;
        float num2 = (float)position.y;
        position = this._aiCurrentTarget.transform.position;
        float num3 = (float)position.z;
        Vector3 vector3 = new Vector3(num1, num2, num3);
        float num4 = UnityEngine.Vector3.Distance(vector3, this.gameObject.transform.position);
        float num5 = (float)vector3.x;
        position = this.gameObject.transform.position;
        float num6 = (float)position.y;
        float num7 = (float)vector3.z;
        // Looks at the target point but with its own y, so the model turns only around the
        // vertical axis.
        this.gameObject.transform.LookAt(new Vector3(num5, num6, num7));
        ((Hashtable)hash).Add("x", (object)vector3.x);
        ((Hashtable)hash).Add("y", (object)vector3.y);
        ((Hashtable)hash).Add("z", (object)vector3.z);
        ((Hashtable)hash).Add("time", (object)(num4 * 1f / ((float)((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).walkSpeed * 1f)));
        ((Hashtable)hash).Add("delay", (object)0);
        ((Hashtable)hash).Add("easetype", "linear");
        iTween.MoveTo(this.gameObject, (Hashtable)hash);
        if (!((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isDead)
            ((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setWalkAnimation();
    }

    /// <summary>
    /// Two outcomes. If the row's emerald is still on the field, the NPC sets it off and does not
    /// move this tick. Otherwise it tweens to a fixed world point and may trigger the battle-loss
    /// message.
    /// </summary>
    private void makeStepForwardToEmeraldCastle()
    {
        if (Boo.Lang.Runtime.RuntimeServices.ToBool((Global._battleEmeralds[(object)((int)((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row).ToString()] as Hashtable)["onthefield"]))
        {
            // Records when the emerald was set off. This timestamp opens the 4 s window checked
            // below.
            Global._letNotLooseBattleTime = Time.time;
            (Global._battleEmeralds[(object)((int)((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row).ToString()] as Hashtable)["onthefield"] = false;
            // Clearing onthefield before sending the message means a later tick takes the else
            // branch instead of triggering the explosion again.
            Global.globalBus.SendMessage("c_GameController_Battle_command_LetEmeraldExplodeOnBattleRow", (object)((int)((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row));
        }
        else
        {
            ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = true;
            iTween.Stop(this.gameObject);
            Hash hash = new Hash();
            // The fixed destination is hard-coded here rather than taken from the tile grid.
            Vector3 vector3 = new Vector3(-0.9429848f, 0.0f, 15.65416f);
            float num1 = UnityEngine.Vector3.Distance(vector3, this.gameObject.transform.position);
            float num2 = (float)vector3.x;
            Vector3 position = this.gameObject.transform.position;
            float num3 = (float)position.y;
            float num4 = (float)vector3.z;
            this.gameObject.transform.LookAt(new Vector3(num2, num3, num4));
            ((Hashtable)hash).Add("x", (object)vector3.x);
            ((Hashtable)hash).Add("y", (object)vector3.y);
            ((Hashtable)hash).Add("z", (object)vector3.z);
            ((Hashtable)hash).Add("time", (object)(num1 * 1f / ((float)((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).walkSpeed * 1f)));
            ((Hashtable)hash).Add("delay", (object)0);
            ((Hashtable)hash).Add("easetype", "linear");
            iTween.MoveTo(this.gameObject, (Hashtable)hash);
            if (!((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isDead)
                ((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setWalkAnimation();
            // The loss message is sent only when no fade-down counter is running and more than 4 s
            // have passed since the last emerald explosion. Example: explosion at t=10; a tick at
            // t=13 sends nothing, a tick at t=14.1 sends it.
            if (!Global._isFadeDownCounterForLooseBattleGame && !((double)Time.time - (double) Global._letNotLooseBattleTime <= 4.0))
                Global.globalBus.SendMessage("c_GameController_Battle_command_LetLooseBattleGame");
        }
    }

    /// <summary>
    /// Target tile is cellForward+1 in the same row. When isScared, the NPC targets its own tile,
    /// which only re-centres it on that tile.
    /// </summary>
    private void makeStepForward()
    {
        ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = true;
        iTween.Stop(this.gameObject);
        Hash hash = new Hash();
        int row = (int)((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row;
        // Adds 0 or 1 depending on isScared.
        int num = (int)((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward + (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isScared ? 0 : 1);
        // World position of the tile comes from Global.getVector3OfTileByRowCol. The tween time is
        // again distance divided by walkSpeed.
        Vector3 vector3 = Global.getVector3OfTileByRowCol(row, num, false, false);
        float num1 = UnityEngine.Vector3.Distance(vector3, this.gameObject.transform.position);
        float num2 = (float)vector3.x;
        Vector3 position = this.gameObject.transform.position;
        float num3 = (float)position.y;
        float num4 = (float)vector3.z;
        this.gameObject.transform.LookAt(new Vector3(num2, num3, num4));
        ((Hashtable)hash).Add("x", (object)vector3.x);
        ((Hashtable)hash).Add("y", (object)vector3.y);
        ((Hashtable)hash).Add("z", (object)vector3.z);
        ((Hashtable)hash).Add("time", (object)(num1 * 1f / ((float)((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).walkSpeed * 1f)));
        ((Hashtable)hash).Add("delay", (object)0);
        ((Hashtable)hash).Add("easetype", "linear");
        iTween.MoveTo(this.gameObject, (Hashtable)hash);
        if (!((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isDead)
            ((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setWalkAnimation();
    }

    /// <summary>
    /// Mirror of makeStepForward. Target tile is cellForward-1, or the current tile when isScared.
    /// </summary>
    private void makeStepBackward()
    {
        ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = true;
        iTween.Stop(this.gameObject);
        Hash hash = new Hash();
        int row = (int)((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row;
        int num = (int)((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward - (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isScared ? 0 : 1);
        Vector3 vector3 = Global.getVector3OfTileByRowCol(row, num, false, false);
        float num1 = UnityEngine.Vector3.Distance(vector3, this.gameObject.transform.position);
        float num2 = (float)vector3.x;
        Vector3 position = this.gameObject.transform.position;
        float num3 = (float)position.y;
        float num4 = (float)vector3.z;
        this.gameObject.transform.LookAt(new Vector3(num2, num3, num4));
        ((Hashtable)hash).Add("x", (object)vector3.x);
        ((Hashtable)hash).Add("y", (object)vector3.y);
        ((Hashtable)hash).Add("z", (object)vector3.z);
        ((Hashtable)hash).Add("time", (object)(num1 * 1f / ((float)((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).walkSpeed * 1f)));
        ((Hashtable)hash).Add("delay", (object)0);
        ((Hashtable)hash).Add("easetype", "linear");
        iTween.MoveTo(this.gameObject, (Hashtable)hash);
        if (!((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isDead)
            ((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setWalkAnimation();
    }

    /// <summary>
    /// Recomputes cellForward from a point offset by xcenteroffset. The offset is subtracted when
    /// going forward and added when going backward. Example: x=20, offset 1.5, backward, so the
    /// probe point is x=21.5. On a cell change the old cell goes to cellBackward and the row's
    /// emerald bottles are checked for one on the new cell.
    /// </summary>
    private void calculateCurrentCells()
    {
        int cellByVector3 = Global.getCellByVector3(new Vector3(this.gameObject.transform.position.x - ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).xcenteroffset * (float)(!((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing ? -1 : 1), this.gameObject.transform.position.y, this.gameObject.transform.position.z), false);
        if (cellByVector3 != (int)((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward)
        {
            ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellBackward = ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward;
            // Bottles are stored under their names; a bottle is only taken when both its cell and
            // its row match the NPC's.
            foreach (DictionaryEntry dictionaryEntry in Global._battleEmeraldBotles)

            {
                // Entries with a null value are skipped before their "mesh" child is read.
                if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(dictionaryEntry.Value, (object)null) && (int)((s_EmeraldParams)(dictionaryEntry.Value as GameObject).transform.Find("mesh").GetComponent(typeof(s_EmeraldParams))).cell == cellByVector3 && (int)((s_EmeraldParams)(dictionaryEntry.Value as GameObject).transform.Find("mesh").GetComponent(typeof(s_EmeraldParams))).row == (int)((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row)
                {
                    ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward = cellByVector3;
                    ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing = false;
                    ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isEmerald = true;
                    // Picking up a bottle has the same effect as makeEmeraldOnTopOfMob: the NPC
                    // turns back, isEmerald is set, and a model is attached 6 units up.
                    this._someEmerald = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("common_emerald"), Vector3.zero, Quaternion.identity);
                    this._someEmerald.transform.parent = this.gameObject.transform;
                    this._someEmerald.transform.localPosition = new Vector3(0.0f, 6f, 0.0f);
                    ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward = cellByVector3;
                    object obj = dictionaryEntry.Value;
                    if (!(obj is UnityEngine.Object))
                        obj = Boo.Lang.Runtime.RuntimeServices.Coerce(obj, typeof(UnityEngine.Object));
                    UnityEngine.Object.Destroy((UnityEngine.Object)obj);
                    // Only the first matching bottle is taken per cell change.
                    break;
                }
            }
        }
        ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward = cellByVector3;
    }

    public virtual void Update()
    {
        // Once dead, this script does nothing more per frame. Death cleanup runs in getToDeath.
        if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isDead)
            return;
        // While the tutorial stop flag is set, the NPC is halted and idled every frame, and the
        // life check and AI ticks are skipped.
        if (Global._isTutorial_woodsoldier_stop)
        {
            iTween.Stop(this.gameObject);
            ((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setIdleAnimation();
        }
        else
        {
            // Life is polled at most every 0.2 s. getToDeath sets isDead before its first yield,
            // and a coroutine runs up to its first yield at once, so on later frames the check
            // above returns early and death starts only once.
            if ((double)Time.time - (double) this.deathCheckTime > 0.200000002980232)
            {
                if ((int)((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).life_CUR <= 0)
                    this.StartCoroutine_Auto(this.getToDeath());
                this.deathCheckTime = Time.time;
            }
            // No ticks or cooldown refresh while a hand drop is playing.
            if (this.isAutomaticMode && !this.isDroppingHand)
            {
                if ((double)Time.time - (double) this.lastAutomaticMashineTime > (double) this.automaticMashineIntervalReal)
                {
                    this.aiStateMashine();
                    this.lastAutomaticMashineTime = Time.time;
                }
                // The cooldown is speedAttack plus the attack clip length, counted from the attack
                // start. With speedAttack 1 and a 0.8 s clip, the next attack is allowed 1.8 s
                // later. The cooldown only expires while automatic mode is on.
                if (!this.creatureCanAttack && ((double)Time.time - (double) this.creatureCanAttackTime > (double) ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).speedAttack + (double)((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).animationt["attack"].length))
                {
                    this.creatureCanAttack = true;
                    this.creatureCanAttackTime = Time.time;
                }
            }
        }
    }

    /// <summary>
    /// Hit reaction, ignored while frozen, already reacting, or dropping a hand. A crit plays "hit"
    /// and waits its length minus 0.6 s. Both values are stretched by Global.addPercentOfNumber
    /// when tower slows are active. Example with no slow: a 1.5 s clip gives a 0.9 s wait. A normal
    /// hit plays "hitshort" for its full length.
    /// </summary>
    public virtual IEnumerator s_AI_npc_WoodCapral_command_gethitstrike(bool isCrit)
    {
        if (!this.isFreezed && !this.isUnderStrike && !this.isDroppingHand)
        {
            this.isUnderStrike = true;
            ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = false;
            // Stopping automatic mode and the tween keeps AI ticks from moving the NPC during the
            // reaction.
            this.s_AI_npc_WoodCapral_command_StopBeAutomaticBoy();
            iTween.Stop(this.gameObject);
            if (isCrit)
            {
                ((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).StartCoroutine_Auto(((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setHitAnimation());
                float realanimlengthFULL = ((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).animationt["hit"].length;
                if (this.someFreezeStack.length > 0)
                    realanimlengthFULL = Global.addPercentOfNumber(realanimlengthFULL, Global._icetower_percentslowage);
                yield return (object)new WaitForSeconds(realanimlengthFULL - (this.someFreezeStack.length > 0 ? Global.addPercentOfNumber(0.6f, Global._icetower_percentslowage) : 0.6f));
            }
            else
            {
                ((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).StartCoroutine_Auto(((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setHitShortAnimation());
                float realanimlengthSHORT = ((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).animationt["hitshort"].length;
                if (this.someFreezeStack.length > 0)
                    realanimlengthSHORT = Global.addPercentOfNumber(realanimlengthSHORT, Global._icetower_percentslowage);
                yield return (object)new WaitForSeconds(realanimlengthSHORT);
            }
            // Automatic mode resumes before the extra 0.7 s wait. Ticks may run during that wait,
            // but isUnderStrike still blocks a new hit reaction until the end.
            this.s_AI_npc_WoodCapral_command_BeginBeAutomaticBoy();
            if (!this.isFreezed)
                ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = true;
            // The 0.7 s tail is also stretched by the slow percentage while slowed.
            yield return (object)new WaitForSeconds(this.someFreezeStack.length > 0 ? Global.addPercentOfNumber(0.7f, Global._icetower_percentslowage) : 0.7f);
            if (!this.isFreezed)
                ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = true;
            this.isUnderStrike = false;
        }
    }

    /// <summary>
    /// Plays the "destroy" animation and clears hasHand. Nothing in this class sets hasHand back.
    /// The animation controller receives the slow-stack length. The timing follows the crit hit
    /// path: clip length minus 0.6 s, a restart of automatic mode, then 0.7 s before isDroppingHand
    /// clears.
    /// </summary>
    public virtual IEnumerator s_AI_npc_WoodCapral_command_dropoffhand()
    {
        if (!this.isFreezed)
        {
            ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = false;
            // Set before automatic mode stops, so Update also skips ticks for this whole period.
            this.isDroppingHand = true;
            this.s_AI_npc_WoodCapral_command_StopBeAutomaticBoy();
            this.hasHand = false;
            iTween.Stop(this.gameObject);
            ((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).StartCoroutine_Auto(((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setDestroyAnimation(this.someFreezeStack.length));
            float realanimlength = ((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).animationt["destroy"].length;
            if (this.someFreezeStack.length > 0)
                realanimlength = Global.addPercentOfNumber(realanimlength, Global._icetower_percentslowage);
            yield return (object)new WaitForSeconds(realanimlength - (this.someFreezeStack.length > 0 ? Global.addPercentOfNumber(0.6f, Global._icetower_percentslowage) : 0.6f));
            this.s_AI_npc_WoodCapral_command_BeginBeAutomaticBoy();
            if (!this.isFreezed)
                ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = true;
            yield return (object)new WaitForSeconds(this.someFreezeStack.length > 0 ? Global.addPercentOfNumber(0.7f, Global._icetower_percentslowage) : 0.7f);
            if (!this.isFreezed)
                ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = true;
            this.isDroppingHand = false;
        }
    }

    /// <summary>
    /// Death sequence. It marks the NPC dead and stationary, drops a carried emerald onto the
    /// field, plays the death clip at normal speed, unregisters the NPC from its row, and hands the
    /// object to Global.AnimationDeathWaiterDestroyer.
    /// </summary>
    private IEnumerator getToDeath()

    {
        ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isDead = true;
        ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = false;
        // The carried model is removed right away, whether or not a ground emerald is spawned.
        if (this._someEmerald != null)
            UnityEngine.Object.DestroyImmediate(this._someEmerald);
        // A ground emerald is spawned only when the NPC carried one and the row's
        // Global._emeraldsSteps entry is false.
        if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isEmerald && !Boo.Lang.Runtime.RuntimeServices.ToBool(Global._emeraldsSteps[(object)((int)((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row).ToString()]))

        {
            // Grid to world mapping used here: x = 41 - cell*4, z = 23 - row*4. Example: row 1,
            // cell 5 gives (21, 0.4, 19).
            GameObject someEmerald = (GameObject) UnityEngine.Object.Instantiate(Global.gass.Load("common_emeraldback"), new Vector3((float) (41 - (int) ((s_NpcParams) this.GetComponent(typeof (s_NpcParams))).cellForward * 4), 0.4f, (float) (23 - (int)((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row * 4)), Quaternion.identity);
            ((s_EmeraldParams)someEmerald.transform.Find("mesh").GetComponent(typeof(s_EmeraldParams))).row = ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row;
            ((s_EmeraldParams)someEmerald.transform.Find("mesh").GetComponent(typeof(s_EmeraldParams))).cell = ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward;
            // Name is "emerald_" plus two random numbers. Random.Range on ints excludes its max,
            // so each part is in 1111..9998.
            someEmerald.name = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("emerald_", UnityEngine.Random.Range(1111, 9999).ToString()), "_"), UnityEngine.Random.Range(1111, 9999).ToString());

            // The new bottle is registered under its name in the hover table, the destroy group
            // "newbattleemerald" and the bottle table that calculateCurrentCells scans. The
            // tutorial controller is also notified.
            s_EmeraldHoverToon component = ((s_EmeraldHoverToon) someEmerald.transform.Find("mesh").gameObject.GetComponent(typeof(s_EmeraldHoverToon)));
            Global._battleEmeraldBotleHoverToons.Add(someEmerald.name, component);
            Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", (object)new UnityScript.Lang.Array(new object[] { "newbattleemerald", (object) someEmerald }));

            Global._battleEmeraldBotles.Add(someEmerald.name, (object)someEmerald);

            Global.globalBus.SendMessage("c_GameController_Battle_dropEmeraldTutorial", (object) someEmerald);
        }

        // Clears freeze and resets animation speed to 1, so a frozen or slowed NPC still plays the
        // death clip at normal speed.
        if (this.gameObject != null)
        {
            this.isFreezed = false;
            ((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setSpeedForAnimations(1f);
        }
        iTween.Stop(this.gameObject);
        ((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setDeathAnimation();
        // Waits the death clip length plus 1 s. Until the row entry is removed below, other NPCs
        // still see this one in Global._mobs, but their searches skip it because isDead is true.
        yield return (object)new WaitForSeconds(((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).animationt["death"].length + 1f);
        GameObject somebspGO = Global.TraverseHierarchy(this.transform, "bspdummy");
        if (somebspGO != null)
            UnityEngine.Object.DestroyImmediate(somebspGO);
        (Global._mobs[(object) Convert.ToString(((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row)] as Hashtable).Remove((object)this.gameObject.name);
        // Another 3 s pass before the object is handed to Global.AnimationDeathWaiterDestroyer.
        yield return (object)new WaitForSeconds(3f);
        Global.AnimationDeathWaiterDestroyer(this.gameObject, 5);
        // Marker tiles are removed last.
        if (this.test_tile1 != null)
            UnityEngine.Object.DestroyImmediate(this.test_tile1);
        if (this.test_tile2 != null)
            UnityEngine.Object.DestroyImmediate(this.test_tile2);
    }

    /// <summary>
    /// Scans this row's mob table for another living, maddened NPC. It must be on the same cell or
    /// on the neighbouring cell in this NPC's walking direction (cell-1 going backward, cell+1
    /// going forward), and at cell -1 or above. The first match in Hashtable enumeration order
    /// wins, and that order is not defined.
    /// </summary>
    public virtual GameObject getOnDistanceMadnessEnemyForDamaging()
    {
        GameObject gameObject = (GameObject)null;
        object a = Global._mobs[(object)((int)((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row).ToString()];
        if (!(a is Hashtable))
            a = Boo.Lang.Runtime.RuntimeServices.Coerce(a, typeof(Hashtable));
        Hashtable hashtable = (Hashtable)a;
        foreach (DictionaryEntry dictionaryEntry in hashtable)
        {
            // Entries whose "go" is null are skipped before their components are read.
            if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator((dictionaryEntry.Value as Hashtable)["go"], (object)null))
            {
                int cellForward = (int)((s_NpcParams)((dictionaryEntry.Value as Hashtable)["go"] as GameObject).GetComponent(typeof(s_NpcParams))).cellForward;
                bool isDead = (bool)((s_NpcParams)((dictionaryEntry.Value as Hashtable)["go"] as GameObject).GetComponent(typeof(s_NpcParams))).isDead;
                bool isMadness = (bool)((s_NpcParams)((dictionaryEntry.Value as Hashtable)["go"] as GameObject).GetComponent(typeof(s_NpcParams))).isMadness;
                string name = ((UnityEngine.Object)((dictionaryEntry.Value as Hashtable)["go"] as GameObject)).name;
                // Name comparison excludes this NPC itself.
                if (name != this.gameObject.name)
                {
                    if (!((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing)
                    {
                        if (!isDead && isMadness && (cellForward == (int)((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward || cellForward == (int)((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward - 1) && cellForward >= -1)
                        {
                            object obj = (dictionaryEntry.Value as Hashtable)["go"];
                            if (!(obj is GameObject))
                                obj = Boo.Lang.Runtime.RuntimeServices.Coerce(obj, typeof(GameObject));
                            gameObject = (GameObject)obj;
                            break;
                        }
                    }
                    else if (!isDead && isMadness && (cellForward == (int)((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward || cellForward == (int)((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward + 1) && cellForward >= -1)
                    {
                        object obj = (dictionaryEntry.Value as Hashtable)["go"];
                        if (!(obj is GameObject))
                            obj = Boo.Lang.Runtime.RuntimeServices.Coerce(obj, typeof(GameObject));
                        gameObject = (GameObject)obj;
                        break;
                    }
                }
            }
        }
        return gameObject;
    }

    /// <summary>
    /// Same row scan, but looks for a living, non-maddened NPC on the same cell or cell-1. This
    /// variant ignores direction.
    /// </summary>
    public virtual GameObject getOnDistanceNotMadnessEnemyForDamaging()
    {
        GameObject gameObject = (GameObject)null;
        object a = Global._mobs[(object)((int)((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row).ToString()];
        if (!(a is Hashtable))
            a = Boo.Lang.Runtime.RuntimeServices.Coerce(a, typeof(Hashtable));
        Hashtable hashtable = (Hashtable)a;
        foreach (DictionaryEntry dictionaryEntry in hashtable)
        {
            if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator((dictionaryEntry.Value as Hashtable)["go"], (object)null))
            {
                int cellForward = (int)((s_NpcParams)((dictionaryEntry.Value as Hashtable)["go"] as GameObject).GetComponent(typeof(s_NpcParams))).cellForward;
                bool isDead = (bool)((s_NpcParams)((dictionaryEntry.Value as Hashtable)["go"] as GameObject).GetComponent(typeof(s_NpcParams))).isDead;
                bool isMadness = (bool)((s_NpcParams)((dictionaryEntry.Value as Hashtable)["go"] as GameObject).GetComponent(typeof(s_NpcParams))).isMadness;
                string name = ((UnityEngine.Object)((dictionaryEntry.Value as Hashtable)["go"] as GameObject)).name;
                if (name != this.gameObject.name && !isDead && !isMadness && (cellForward == (int)((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward || cellForward == (int)((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward - 1) && cellForward >= -1)
                {
                    object obj = (dictionaryEntry.Value as Hashtable)["go"];
                    if (!(obj is GameObject))
                        obj = Boo.Lang.Runtime.RuntimeServices.Coerce(obj, typeof(GameObject));
                    gameObject = (GameObject)obj;
                    break;
                }
            }
        }
        return gameObject;
    }

    /// <summary>
    /// A maddened NPC targets only non-maddened NPCs and never towers. A normal NPC first looks for
    /// a maddened NPC, then for a tower at distance 0 and then 1 along its direction. It returns
    /// null when none qualifies.
    /// </summary>
    public virtual GameObject getOnDistanceEnemyForDamaging()
    {
        if (((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMadness)
        {
            GameObject distanceNotMadnessEnemyForDamaging = this.getOnDistanceNotMadnessEnemyForDamaging();
            // Returns the found NPC, or null when the search found none.
            return !(distanceNotMadnessEnemyForDamaging != null) ? null : distanceNotMadnessEnemyForDamaging;
        }
        GameObject distanceMadnessEnemyForDamaging = this.getOnDistanceMadnessEnemyForDamaging();
        if (distanceMadnessEnemyForDamaging != null)
            return distanceMadnessEnemyForDamaging;
        // Tower keys are "row_cell". Example: row 2, cell 5, going forward checks "2_5" then
        // "2_6"; going backward checks "2_5" then "2_4".
        for (int index = 0; index <= 1; ++index)
        {
            string key = this.getOnDistanceEnemyForDamagingSubSome(index);
            if (Global._towers.ContainsKey((object)key))
            {
                object obj = (Global._towers[(object)key] as Hashtable)["go"];
                if (!(obj is GameObject))
                    obj = Boo.Lang.Runtime.RuntimeServices.Coerce(obj, typeof(GameObject));
                GameObject gameObject = (GameObject)obj;
                // A tower whose s_CardParams reports isDead is passed over, and the next distance
                // is tried.
                if (gameObject != null && !(bool)((s_CardParams)gameObject.GetComponent(typeof(s_CardParams))).isDead)
                    return gameObject;
            }
        }
        return (GameObject)null;
    }

    /// <summary>
    /// Builds the tower key from row and cellForward plus or minus dist, with the sign taken from
    /// isForwardGoing.
    /// </summary>
    private string getOnDistanceEnemyForDamagingSubSome(int dist)
    {
        return Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(((int)((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row).ToString(), "_"), (((int)((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).cellForward + (!((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing ? -1 : 1) * dist)).ToString());
    }

    /// <summary>
    /// Attack. It plays the attack animation unless a hand drop is running, waits the clip length
    /// minus 0.2 s, then deals damage. The target and the freeze state are checked again after the
    /// wait, since either may have changed.
    /// </summary>
    public virtual IEnumerator s_AI_npc_WoodCapral_command_makeDamageForCurrentTarget()
    {
        if (this._aiCurrentTarget != null && !this.isFreezed)
        {
            ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = false;
            if (!this.isDroppingHand)
                ((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setIdleAttackAnimation();
            if (!this.isDroppingHand)
                ((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).StartCoroutine_Auto(((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setAttackAnimation());
            yield return (object)new WaitForSeconds(((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).animationt["attack"].length - 0.2f);
            // Movement is allowed again after the swing even if the target is gone.
            if (!this.isFreezed)
                ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = true;
            if (this._aiCurrentTarget != null && !this.isFreezed)
            {
                // Integer Random.Range excludes its max. With damage_MIN 5 and damage_MAX 8 the
                // roll is 5, 6 or 7, and FloorToInt leaves the value unchanged.
                int damage = (int) Mathf.FloorToInt((float) UnityEngine.Random.Range((int) ((s_NpcParams) this.GetComponent(typeof (s_NpcParams))).damage_MIN, (int) ((s_NpcParams) this.GetComponent(typeof (s_NpcParams))).damage_MAX));
                // The drummer bonus is applied before the magic-barrier absorption.
                damage = Global.addDamageBonusFromDrummer(damage);
                damage = Global.absorbDamageForSpellMagicBarrier(damage);
                this.attackRealTarget(damage);
            }
        }
    }

    /// <summary>
    /// Subtracts damage only. Death is not handled here; for an NPC target, its own Update detects
    /// life_CUR at or below 0. NPC targets have no s_CardParams, so their s_NpcParams life is
    /// reduced.
    /// </summary>
    private void attackRealTarget(int damage)
    {
        if (this._aiCurrentTarget != null)
        {
            // A card with isPaling passes the damage to its palingGO's card instead of taking it
            // itself.
            if (this._aiCurrentTarget.GetComponent(typeof(s_CardParams)) == null)
                ((s_NpcParams)this._aiCurrentTarget.GetComponent(typeof(s_NpcParams))).life_CUR = (int)((s_NpcParams)this._aiCurrentTarget.GetComponent(typeof(s_NpcParams))).life_CUR - damage;
            else if ((bool)((s_CardParams)this._aiCurrentTarget.GetComponent(typeof(s_CardParams))).isPaling)
            {
                ((s_CardParams)((s_CardParams)this._aiCurrentTarget.GetComponent(typeof(s_CardParams))).palingGO.GetComponent(typeof(s_CardParams))).life_CUR = (int)((s_CardParams)((s_CardParams)this._aiCurrentTarget.GetComponent(typeof(s_CardParams))).palingGO.GetComponent(typeof(s_CardParams))).life_CUR - damage;
            }
            else
            {
                ((s_CardParams)this._aiCurrentTarget.GetComponent(typeof(s_CardParams))).life_CUR = (int)((s_CardParams)this._aiCurrentTarget.GetComponent(typeof(s_CardParams))).life_CUR - damage;
            }
        }
    }

    /// <summary>
    /// Freeze spell. It stops movement, automatic mode and animation, then waits the "duration"
    /// from spellhash, parsed with the invariant culture ("2.5" gives 2.5 s). The animation speed
    /// to restore is walkAnimationSpeed, read before the freeze.
    /// </summary>
    public virtual IEnumerator s_AI_npc_WoodCapral_SPELL_spellfreezing(Hashtable spellhash)
    {
        if (this.gameObject != null && !((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isDead)
        {
            this.isFreezed = true;
            ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isFrozen = true;
            // Overlapping freezes each add one. When an earlier freeze ends while the count is
            // still above zero, it only fades its own effect and returns.
            freezeSpellCount++;
            GameObject someFreezeFX = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellfreezing"), this.transform.position, Quaternion.identity);
            // The effect is parented under the "HITPOINT" child and reset to zero local offset and
            // rotation with unit scale.
            someFreezeFX.transform.parent = Global.TraverseHierarchy(this.transform, "HITPOINT").transform;
            someFreezeFX.transform.localPosition = Vector3.zero;
            someFreezeFX.transform.localEulerAngles = Vector3.zero;
            someFreezeFX.transform.localScale = new Vector3(1f, 1f, 1f);
            float sped = ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).walkAnimationSpeed;
            ((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setSpeedForAnimations(0.0f);
            ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = false;
            this.s_AI_npc_WoodCapral_command_StopBeAutomaticBoy();
            iTween.Stop(this.gameObject);
            object duration = spellhash["duration"];
            if (!(duration is string))
                duration = Boo.Lang.Runtime.RuntimeServices.Coerce(duration, typeof(string));
            yield return (object) new WaitForSeconds(float.Parse((string)duration, (IFormatProvider) System.Globalization.CultureInfo.InvariantCulture));
            freezeSpellCount--;
            if (freezeSpellCount > 0)
            {
                if (someFreezeFX != null) Global.TurnOffEmittersHierarchy(someFreezeFX.transform);
                if (someFreezeFX != null) Global.WaiterDestroyer(someFreezeFX, 10);
                yield break;
            }
            // If the NPC is also asleep, it stays stopped and isFreezed stays set, so the sleep
            // coroutine's ending restarts it.
            if (!((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isSlept)
                ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = true;
            if (this.gameObject != null)
            {
                if (!((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isSlept)
                    this.isFreezed = false;
                ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isFrozen = false;
                ((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setSpeedForAnimations(sped);
                if (!((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isSlept)
                    this.s_AI_npc_WoodCapral_command_BeginBeAutomaticBoy();
            }
            if (someFreezeFX != null)
                Global.TurnOffEmittersHierarchy(someFreezeFX.transform);
            if (someFreezeFX != null)
                Global.WaiterDestroyer(someFreezeFX, 10);
        }
    }

    /// <summary>
    /// Sleep. It mirrors the freeze spell but uses isSlept and no counter, and resumes only when
    /// isFrozen is false at the end of the wait.
    /// </summary>
    public virtual IEnumerator s_AI_npc_WoodCapral_POPPY_sleep(float duration)
    {
        if (this.gameObject != null && !((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isDead)
        {
            this.isFreezed = true;
            ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isSlept = true;
            GameObject someFreezeFX = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellsleeping"), this.transform.position, Quaternion.identity);
            someFreezeFX.transform.parent = Global.TraverseHierarchy(this.transform, "HITPOINT").transform;
            someFreezeFX.transform.localPosition = Vector3.zero;
            someFreezeFX.transform.localEulerAngles = Vector3.zero;
            someFreezeFX.transform.localScale = new Vector3(1f, 1f, 1f);
            ((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setIdleAnimation();
            ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = false;
            this.s_AI_npc_WoodCapral_command_StopBeAutomaticBoy();
            iTween.Stop(this.gameObject);
            yield return (object)new WaitForSeconds(duration);
            // A freeze still running keeps the NPC stopped. The freeze coroutine's own ending then
            // restarts it.
            if (!((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isFrozen)
                ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMoving = true;
            if (this.gameObject != null)
            {
                if (!((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isFrozen)
                    this.isFreezed = false;
                ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isSlept = false;
                if (!((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isFrozen)
                    this.s_AI_npc_WoodCapral_command_BeginBeAutomaticBoy();
            }
            if (someFreezeFX != null)
                Global.TurnOffEmittersHierarchy(someFreezeFX.transform);
            if (someFreezeFX != null)
                Global.WaiterDestroyer(someFreezeFX, 10);
        }
    }

    /// <summary>
    /// Tower slow, skipped while frozen. It pushes a stack entry and switches animation speed and
    /// walkSpeed to the slow values. walkSpeed feeds the distance / walkSpeed tween time of the
    /// next step.
    /// </summary>
    public virtual IEnumerator s_AI_npc_WoodCapral_TOWER_somefreeze(float duration)
    {
        if (this.gameObject != null && !((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isDead && !this.isFreezed)
        {
            this.someFreezeStack.Push((object)true);
            GameObject someFreezeFX = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellfreezing"), this.transform.position, Quaternion.identity);
            someFreezeFX.transform.parent = Global.TraverseHierarchy(this.transform, "HITPOINT").transform;
            someFreezeFX.transform.localPosition = Vector3.zero;
            someFreezeFX.transform.localEulerAngles = Vector3.zero;
            someFreezeFX.transform.localScale = new Vector3(1f, 1f, 1f);
            ((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setSpeedForAnimations(((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).someFreezeWalkAnimationSpeed);
            ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).walkSpeed = ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).someFreezeWalkSpeed;
            yield return (object)new WaitForSeconds(duration);
            // Only the slow that empties the stack restores the normal values. Example: slows of 3
            // s and 5 s start together; at 3 s the stack still holds one entry, and at 5 s
            // etalonWalkSpeed comes back.
            this.someFreezeStack.Pop();
            if (this.gameObject != null && (int)this.someFreezeStack.length <= 0)
            {
                // While frozen, the animation speed stays at the frozen value of 0. The freeze
                // ending later restores it.
                if (!this.isFreezed)
                    ((s_CreatureAnimationController)this.GetComponent(typeof(s_CreatureAnimationController))).setSpeedForAnimations(((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).etalonWalkAnimationSpeed);
                ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).walkSpeed = ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).etalonWalkSpeed;
            }
            if (someFreezeFX != null)
                Global.TurnOffEmittersHierarchy(someFreezeFX.transform);
            if (someFreezeFX != null)
                Global.WaiterDestroyer(someFreezeFX, 10);
        }
    }

    /// <summary>
    /// Madness is applied once. The NPC turns backward and its effect is added to the
    /// "newbattleeffects" destroy group. Once isMadness is set, target selection switches to
    /// non-maddened NPCs, and with no target the NPC retreats.
    /// </summary>
    public virtual void s_AI_npc_WoodCapral_SPELL_spellmadness(Hashtable spellhash)
    {
        if (this.gameObject != null && !((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isDead && !((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMadness)
        {
            GameObject madnessFX = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellmadness"), this.transform.position, Quaternion.identity);
            madnessFX.transform.parent = Global.TraverseHierarchy(this.transform, "HITPOINT").transform;
            madnessFX.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            madnessFX.transform.localEulerAngles = Vector3.zero;
            madnessFX.transform.localScale = new Vector3(1f, 1f, 1f);
            ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isForwardGoing = false;
            Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", (object)new UnityScript.Lang.Array(new object[] { "newbattleeffects", (object)madnessFX }));
            if (this.gameObject != null && !((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isDead)
                ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isMadness = true;
        }
    }

    /// <summary>
    /// Eaten. It stops the AI, marks the NPC dead, removes its row entry from Global._mobs, and
    /// destroys the object immediately, with no death animation or emerald drop.
    /// </summary>
    public virtual void s_AI_npc_WoodCapral_command_beeaten()
    {
        this.s_AI_npc_WoodCapral_command_StopBeAutomaticBoy();
        ((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).isDead = true;
        (Global._mobs[(object) Convert.ToString(((s_NpcParams)this.GetComponent(typeof(s_NpcParams))).row)] as Hashtable).Remove((object)this.gameObject.name);
        if (this.gameObject != null)
            UnityEngine.Object.DestroyImmediate(this.gameObject);
    }

    public virtual void Main()
    {
    }
}
