/*
 * Runs a tower's automatic attack loop. When automatic mode is on, Update calls aiStateMashine
 * every 0.5 seconds by default. aiStateMashine picks the nearest valid mob in the tower's row and
 * may launch a fireball coroutine. The fireball re-aims at the moving target until it is close
 * enough, then deals damage. The flags creatureCanAttack and _isCurrentAttackForTargetFinal, with
 * creatureCanAttackTime, make each shot finish before the attack cooldown starts. Update also
 * polls the tower's life so it can run the death sequence and remove the tower from
 * Global._towers.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class s_AI_tower_LodgeMunchkins : MonoBehaviour
{
    // declarations
    public bool creatureCanAttack = true;

    /// <summary>
    /// Start of the current attack cooldown. It is reset when a shot ends, so speedAttack counts
    /// from the end of the last fireball, not from its launch.
    /// </summary>
    private float creatureCanAttackTime;

    /// <summary>
    /// Bounds for the random delay between AI decisions. Both default to 0.5, so the delay is a
    /// fixed 0.5 seconds unless set otherwise.
    /// </summary>
    public float automaticMashineIntervalMin = 0.5f;

    public float automaticMashineIntervalMax = 0.5f;

    /// <summary>
    /// Update does nothing until s_AI_tower_LodgeMunchkins_command_BeginBeAutomaticBoy turns this
    /// on.
    /// </summary>
    private bool isAutomaticMode = false;

    private float lastAutomaticMashineTime;

    private float automaticMashineIntervalReal;

    private GameObject _aiCurrentTarget;

    private bool _aiCurrentTarget_flag;

    private float deathCheckTime;

    /// <summary>
    /// Is false while a fireball is in flight. Update will not re-arm creatureCanAttack until one
    /// of the destroy helpers sets it back to true.
    /// </summary>
    private bool _isCurrentAttackForTargetFinal = true;

    /// <summary>
    /// Speed in world units per second, used as time = distance / speed. A 5-unit gap takes 0.5 s.
    /// </summary>
    private float fireBallSpeed = 10f;

    /// <summary>
    /// Distance to the hit point below which the fireball stops re-aiming and takes its final leg.
    /// </summary>
    private float explosion_fireDistance = 1;

    // start
    public virtual void Start()
    {
        // Both timers start now, so the first cooldown and the first death check are measured from
        // spawn.
        creatureCanAttackTime = Time.time;
        deathCheckTime = Time.time;
    }

    // command automatic boy
    public virtual void s_AI_tower_LodgeMunchkins_command_BeginBeAutomaticBoy()
    {
        // Draws the first decision delay and restarts the decision timer, so the first decision
        // comes one interval after the command.
        automaticMashineIntervalReal = UnityEngine.Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);
        isAutomaticMode = true;
        lastAutomaticMashineTime = Time.time;
    }

    // command > stop
    public virtual void s_AI_tower_LodgeMunchkins_command_StopBeAutomaticBoy()
    {
        isAutomaticMode = false;
        lastAutomaticMashineTime = Time.time;
    }

    /// <summary>
    /// Makes one AI decision. It finds a target, fires if every condition holds, then draws a fresh
    /// delay for the next decision.
    /// </summary>
    private void aiStateMashine()
    {
        // The result is a two-slot array: [0] is a GameObject (a real mob, or the row's empty
        // placeholder) and [1] is whether a real mob was found.
        UnityScript.Lang.Array targetInfo = this.getOnDistanceEnemyForDamaging();
        object target = targetInfo[0];
        if (!(target is GameObject))
        {
            target = RuntimeServices.Coerce(target, typeof(GameObject));
        }

        _aiCurrentTarget = (GameObject)target;
        _aiCurrentTarget_flag = RuntimeServices.UnboxBoolean(targetInfo[1]);
        // The found flag keeps the tower from firing at the empty placeholder. The target is also
        // skipped if it is dead or has isMadness set.
        if (_aiCurrentTarget_flag && _aiCurrentTarget != null && !((s_NpcParams)_aiCurrentTarget.GetComponent(typeof(s_NpcParams))).isDead && !((s_NpcParams)_aiCurrentTarget.GetComponent(typeof(s_NpcParams))).isMadness && creatureCanAttack)
        {
            // Both flags drop before the coroutine starts. Until the shot ends, neither a new
            // decision nor Update's cooldown check can start a second fireball.
            creatureCanAttack = false;
            _isCurrentAttackForTargetFinal = false;
            StartCoroutine_Auto(s_AI_tower_LodgeMunchkins_command_makeDamageForCurrentTarget());
        }

        // Draws a new random delay after each decision, so a wider min/max range varies the rhythm
        // from one decision to the next.
        automaticMashineIntervalReal = UnityEngine.Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);
        lastAutomaticMashineTime = Time.time;
    }

    public virtual void Update()
    {
        // Once isDead is set, by getToDeath, GotMonkey or elsewhere, every behaviour below stops,
        // including further death checks.
        if (!isAutomaticMode || ((s_CardParams)this.GetComponent(typeof(s_CardParams))).isDead)
        {
            return;
        }

        if (Time.time - this.lastAutomaticMashineTime > this.automaticMashineIntervalReal)
        {
            this.aiStateMashine();
            this.lastAutomaticMashineTime = Time.time;
        }

        // Re-arms the attack only when speedAttack seconds have passed since creatureCanAttackTime
        // and no shot is pending. With speedAttack 2 and a shot ending at t=10, the tower can fire
        // again after t=12.
        if (Time.time - this.creatureCanAttackTime > ((s_CardParams)this.GetComponent(typeof(s_CardParams))).speedAttack && this._isCurrentAttackForTargetFinal)
        {
            this.creatureCanAttack = true;
            this.creatureCanAttackTime = Time.time;
        }

        // Life is polled at most every 0.1 s. getToDeath sets isDead before its first yield, so
        // the early return above keeps it from being started again.
        if (Time.time - this.deathCheckTime > 0.1f)
        {
            if (((s_CardParams)this.GetComponent(typeof(s_CardParams))).life_CUR <= 0)
            {
                this.StartCoroutine_Auto(this.getToDeath());
            }

            this.deathCheckTime = Time.time;
        }
    }

    /// <summary>
    /// Marks the tower dead and frees its grid key without destroying the GameObject or playing an
    /// animation.
    /// </summary>
    public virtual void s_AI_tower_LodgeMunchkins_command_GotMonkey()
    {
        ((s_CardParams)this.GetComponent(typeof(s_CardParams))).isDead = true;
        // Towers are keyed by "row_cell", so row 2, cell 5 gives "2_5".
        Global._towers.Remove(((s_CardParams)this.GetComponent(typeof(s_CardParams))).row.ToString() + "_" + ((s_CardParams)this.GetComponent(typeof(s_CardParams))).cell.ToString());
    }

    /// <summary>
    /// Plays the death animation, then destroys the tower. It waits for the duration returned by
    /// setAnimation("death") plus another 0.2 s.
    /// </summary>
    private IEnumerator getToDeath()
    {
        ((s_CardParams)this.GetComponent(typeof(s_CardParams))).isDead = true;
        yield return new WaitForSeconds(((s_CardAnimationDistribution)this.GetComponent(typeof(s_CardAnimationDistribution))).setAnimation("death"));
        yield return new WaitForSeconds(0.2f);
        UnityEngine.Object.Destroy(this.gameObject);
        // This runs after Destroy in the same frame. Unity delays the actual destruction until the
        // end of the frame, so the s_CardParams lookup still works here.
        Global._towers.Remove(((s_CardParams)this.GetComponent(typeof(s_CardParams))).row.ToString() + "_" + ((s_CardParams)this.GetComponent(typeof(s_CardParams))).cell.ToString());
    }

    /// <summary>
    /// Scans every mob in the tower's row in Global._mobs. It keeps the one with the largest
    /// cellForward that lies between -1 and the tower's own cell.
    /// </summary>
    public virtual UnityScript.Lang.Array getOnDistanceEnemyForDamaging()
    {
        GameObject nearestEnemy = null;
        bool enemyFound = false;
        // The start value of -2 lets cell -1 win. Because the comparison is strict, on a tie the
        // first mob met in Hashtable enumeration order is kept.
        int nearestCell = -2;
        Hashtable mobsInRow = (Hashtable)Global._mobs[((s_CardParams)this.GetComponent(typeof(s_CardParams))).row.ToString()];
        foreach (DictionaryEntry entry in mobsInRow)
        {
            int cellForward = ((s_NpcParams)((entry.Value as Hashtable)["go"] as GameObject).GetComponent(typeof(s_NpcParams))).cellForward;
            bool isDead = ((s_NpcParams)((entry.Value as Hashtable)["go"] as GameObject).GetComponent(typeof(s_NpcParams))).isDead;
            bool isOzMonkey = ((s_NpcParams)((entry.Value as Hashtable)["go"] as GameObject).GetComponent(typeof(s_NpcParams))).label == "ozmonkey";
            bool isScared = ((s_NpcParams)((entry.Value as Hashtable)["go"] as GameObject).GetComponent(typeof(s_NpcParams))).isScared;
            bool isDwarf = ((s_NpcParams)((entry.Value as Hashtable)["go"] as GameObject).GetComponent(typeof(s_NpcParams))).label == "dwarf";
            bool isDwarfOnTheGround = false;
            if (isDwarf && ((s_AI_npc_Dwarf)((entry.Value as Hashtable)["go"] as GameObject).GetComponent(typeof(s_AI_npc_Dwarf)))._isDwarfOnTheGround)
            {
                isDwarfOnTheGround = true;
            }

            // A dwarf counts only while _isDwarfOnTheGround is true. Every other label goes on to
            // the checks below.
            if (!isDwarf || isDwarf && isDwarfOnTheGround)
            {
                // Dead, scared and "ozmonkey" mobs are skipped. For a tower in cell 4, mobs at
                // cells 1, 3 and 6 give 3, because 6 is past the tower.
                if (!isDead && !isOzMonkey && !isScared && cellForward <= ((s_CardParams)this.GetComponent(typeof(s_CardParams))).cell && cellForward > nearestCell && cellForward >= -1)
                {
                    nearestCell = cellForward;
                    object mobGO = (entry.Value as Hashtable)["go"];
                    if (!(mobGO is GameObject))
                    {
                        mobGO = RuntimeServices.Coerce(mobGO, typeof(GameObject));
                    }

                    nearestEnemy = (GameObject)mobGO;
                    enemyFound = true;
                }
            }
        }

        // When nothing qualifies, the row's entry in Global._battleEmptyEnemy is returned, so
        // callers still get a GameObject while enemyFound stays false.
        if (nearestEnemy == null)
        {
            object emptyEnemy = Global._battleEmptyEnemy[((s_CardParams)this.GetComponent(typeof(s_CardParams))).row.ToString()];
            if (!(emptyEnemy is GameObject))
            {
                emptyEnemy = RuntimeServices.Coerce(emptyEnemy, typeof(GameObject));
            }

            nearestEnemy = (GameObject)emptyEnemy;
        }

        return new UnityScript.Lang.Array(new object[] { nearestEnemy, enemyFound });
    }

    /// <summary>
    /// Launches one fireball. If the target is gone before or after the 0.1 s wind-up, it calls
    /// destroyFireballSpellGO(null), which only ends the shot so the cooldown can restart.
    /// </summary>
    public virtual IEnumerator s_AI_tower_LodgeMunchkins_command_makeDamageForCurrentTarget()
    {
        if (this._aiCurrentTarget != null)
        {
            Global._playSound(this.gameObject, "sound_obj_towers_lodgemunchkins_attack");
            yield return new WaitForSeconds(0.1f);
            if (this._aiCurrentTarget != null)
            {
                // The fireball spawns 2 units above the tower and is added to the
                // "newbattleeffects" destroy group.
                UnityEngine.GameObject spellFlyGO = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(
                    Global.gass.Load("spells_fireball_fly"),
                    new UnityEngine.Vector3(
                        this.gameObject.transform.position.x,
                        this.gameObject.transform.position.y + 2f,
                        this.gameObject.transform.position.z),
                    UnityEngine.Quaternion.identity
                );
                Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[] { "newbattleeffects", spellFlyGO }));
                // A depth of 50 caps how many times the fireball re-aims before it is forced into
                // its final leg.
                StartCoroutine_Auto(this.go_fire_effects(spellFlyGO, 50));
            }
            else
            {
                this.destroyFireballSpellGO(null);
            }
        }
        else
        {
            this.destroyFireballSpellGO(null);
        }
    }

    /// <summary>
    /// Moves the fireball in steps. Each call aims at the target's HITPOINT, flies for two thirds
    /// of the computed time, then calls itself with depth minus one.
    /// </summary>
    private IEnumerator go_fire_effects(GameObject spellFlyGO, int depth)
    {
        float npcGoDistanceWhileFireBallFly = 0;
        float fireDistance = 0;

        if (this._aiCurrentTarget != null)
        {
            // If the fireball's x, less Global._offset_shell_charge, is already past the target's
            // x, the target becomes the row's empty placeholder.
            if (spellFlyGO.transform.position.x - Global._offset_shell_charge > this._aiCurrentTarget.transform.position.x)
            {
                object newTarget = Global._battleEmptyEnemy[((s_CardParams)this.GetComponent(typeof(s_CardParams))).row.ToString()];
                if (!(newTarget is GameObject))
                {
                    newTarget = RuntimeServices.Coerce(newTarget, typeof(GameObject));
                }
                this._aiCurrentTarget = (GameObject)newTarget;
            }

            // The aim point is the child named "HITPOINT", not the target's root position.
            UnityEngine.GameObject hitpoint = Global.TraverseHierarchy(this._aiCurrentTarget.transform, "HITPOINT");

            iTween.Stop(spellFlyGO);

            fireDistance = Vector3.Distance(hitpoint.transform.position, spellFlyGO.transform.position);

            // The steering leg runs while the fireball is farther than explosion_fireDistance and
            // depth remains. Otherwise it jumps straight to the final leg.
            if (fireDistance > this.explosion_fireDistance && depth > 0)
            {
                // This gives the flight time plus a lead for target motion. With a distance of 5,
                // speed 10 and walkSpeed 2, the time is 0.5 s and the lead is 1.0 in x, made
                // negative when isForwardGoing is set. The lead is used only when isMoving is set.
                float someTime = fireDistance * 1.0f / (this.fireBallSpeed * 1.0f);

                npcGoDistanceWhileFireBallFly = someTime * ((s_NpcParams)this._aiCurrentTarget.GetComponent(typeof(s_NpcParams))).walkSpeed * 1.0f;

                if (((s_NpcParams)this._aiCurrentTarget.GetComponent(typeof(s_NpcParams))).isForwardGoing)
                {
                    npcGoDistanceWhileFireBallFly *= -1;
                }

                iTween.MoveTo(spellFlyGO, new Boo.Lang.Hash
                {
                    {"x", hitpoint.transform.position.x + (!((s_NpcParams)this._aiCurrentTarget.GetComponent(typeof(s_NpcParams))).isMoving ? 0 : npcGoDistanceWhileFireBallFly)},
                    {"y", hitpoint.transform.position.y},
                    {"z", hitpoint.transform.position.z},
                    {"time", someTime},
                    {"delay", 0},
                    {"easetype", "linear"}
                });

                // It waits only 0.5 / 1.5 ≈ 0.33 s of the 0.5 s tween, so the next call re-aims
                // before arrival using the target's updated position.
                yield return new WaitForSeconds(someTime / 1.5f);
                StartCoroutine_Auto(this.go_fire_effects(spellFlyGO, depth - 1));
            }
            else if (this._aiCurrentTarget != null)
            {
                // The final leg uses the same lead formula. It then waits the full flight time, so
                // the fireball reaches the hit point before damage is applied.
                iTween.Stop(spellFlyGO);
                fireDistance = Vector3.Distance(hitpoint.transform.position, spellFlyGO.transform.position);
                npcGoDistanceWhileFireBallFly = fireDistance * 1.0f / (this.fireBallSpeed * 1.0f) * ((s_NpcParams)this._aiCurrentTarget.GetComponent(typeof(s_NpcParams))).walkSpeed * 1.0f;

                if (((s_NpcParams)this._aiCurrentTarget.GetComponent(typeof(s_NpcParams))).isForwardGoing)
                {
                    npcGoDistanceWhileFireBallFly *= -1;
                }

                iTween.MoveTo(spellFlyGO, new Boo.Lang.Hash
                {
                    {"x", hitpoint.transform.position.x + (!((s_NpcParams)this._aiCurrentTarget.GetComponent(typeof(s_NpcParams))).isMoving ? 0 : npcGoDistanceWhileFireBallFly)},
                    {"y", hitpoint.transform.position.y},
                    {"z", hitpoint.transform.position.z},
                    {"time", fireDistance * 1.0f / (this.fireBallSpeed * 1.0f)},
                    {"delay", 0},
                    {"easetype", "linear"}
                });

                // The target is checked again after the flight. If it is gone, the fireball is
                // removed quickly (0.3 s) and no damage is dealt.
                yield return new WaitForSeconds(fireDistance * 1.0f / (this.fireBallSpeed * 1.0f));

                if (this._aiCurrentTarget != null)
                {
                    UnityEngine.GameObject spellBumGO = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(
                        Global.gass.Load("spells_fireball_explosion"),
                        new UnityEngine.Vector3(
                            this._aiCurrentTarget.transform.position.x,
                            this._aiCurrentTarget.transform.position.y + 0.4f,
                            this._aiCurrentTarget.transform.position.z),
                        UnityEngine.Quaternion.identity
                    );

                    Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[] { "newbattleeffects", spellBumGO }));

                    // The damage roll is rounded down to an int, then passed through the Call to
                    // Arms bonus.
                    int damage = Mathf.FloorToInt(UnityEngine.Random.Range(((s_CardParams)this.GetComponent(typeof(s_CardParams))).damage_MIN, ((s_CardParams)this.GetComponent(typeof(s_CardParams))).damage_MAX));

                    damage = Global.increaseDamageForSpellCallToArms(damage);

                    Global._playSound(this._aiCurrentTarget, "sound_obj_towers_lodgemunchkins_hit");

                    // The crit roll uses the target's life before this hit, because the
                    // subtraction comes after.
                    bool isCrit = Global._calculateCritHit(
                        ((s_CardParams)this.GetComponent(typeof(s_CardParams)))._chanceForCritToHealthNpc,
                        ((s_CardParams)this.GetComponent(typeof(s_CardParams)))._chanceForCritToIllNpc,
                        ((s_NpcParams)this._aiCurrentTarget.GetComponent(typeof(s_NpcParams))).life_CUR,
                        ((s_NpcParams)this._aiCurrentTarget.GetComponent(typeof(s_NpcParams))).life_MAX);

                    ((s_NpcParams)this._aiCurrentTarget.GetComponent(typeof(s_NpcParams))).life_CUR -= damage;

                    // The crit flag and target go to the global bus for hit visuals. The hit
                    // itself has already been applied to life_CUR.
                    Global.globalBus.SendMessage("c_GameController_NpcClassDistribution_command_TOWER_strikevisualty", new UnityScript.Lang.Array(new object[] { isCrit, this._aiCurrentTarget }));

                    // The shot ends here. Clearing the pending flag and resetting
                    // creatureCanAttackTime starts the cooldown even while the explosion is still
                    // shown.
                    destroyFireballSpellGO(spellFlyGO);

                    // The explosion stays visible for 1 s. Its emitters are then turned off and it
                    // is destroyed after a further 5 s.
                    yield return new WaitForSeconds(1f);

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
                    this.destroyFireballSpellGOFast(spellFlyGO);
                }
            }
            else
            {
                this.destroyFireballSpellGOFast(spellFlyGO);
            }
        }
        else
        {
            this.destroyFireballSpellGOFast(spellFlyGO);
        }
    }

    /// <summary>
    /// Ends a shot after a hit. It fades and destroys the fireball after 5 s, and with null it only
    /// does the bookkeeping below.
    /// </summary>
    private void destroyFireballSpellGO(UnityEngine.GameObject spellFlyGO)
    {
        if (spellFlyGO != null)
        {
            Global.TurnOffEmittersHierarchy(spellFlyGO.transform);
        }

        if (spellFlyGO != null)
        {
            Global.WaiterDestroyer(spellFlyGO, 5f);
        }

        // Both lines must run on every shot ending, or the tower would never re-arm: Update needs
        // _isCurrentAttackForTargetFinal to be true.
        this.creatureCanAttackTime = Time.time;
        this._isCurrentAttackForTargetFinal = true;
    }

    /// <summary>
    /// Same bookkeeping as destroyFireballSpellGO, but the fireball is removed after 0.3 s, for
    /// shots that end without a hit.
    /// </summary>
    private void destroyFireballSpellGOFast(UnityEngine.GameObject spellFlyGO)
    {
        if (spellFlyGO != null)
        {
            Global.TurnOffEmittersHierarchy(spellFlyGO.transform);
        }

        if (spellFlyGO != null)
        {
            Global.WaiterDestroyer(spellFlyGO, 0.3f);
        }

        this.creatureCanAttackTime = Time.time;
        this._isCurrentAttackForTargetFinal = true;
    }

    /// <summary>
    /// Spawns the barrier effect at the tower and adds it to the "newbattle" group. It is also
    /// pushed onto Global._commonSpellMagicbarrierEffs for shared tracking.
    /// </summary>
    public virtual void s_AI_tower_LodgeMunchkins_SPELL_spellmagicalbarrier()
    {
        UnityEngine.GameObject barrierGO = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellmagicalbarrier"), this.transform.position, UnityEngine.Quaternion.identity);
        Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[] { "newbattle", barrierGO }));
        Global._commonSpellMagicbarrierEffs.Push(barrierGO);
    }

    /// <summary>
    /// Spawns the Call to Arms effect 4.5 units above the tower, adds it to the "newbattle" group
    /// and records it in Global._commonSpellCalltoarmsEffs.
    /// </summary>
    public virtual void s_AI_tower_LodgeMunchkins_SPELL_spellcalltoarms()
    {
        UnityEngine.GameObject callToArmsGO = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellcalltoarms"), this.transform.position, UnityEngine.Quaternion.identity);
        float raisedY = callToArmsGO.transform.position.y + 4.5f;
        Vector3 position = callToArmsGO.transform.position;
        position.y = raisedY;
        callToArmsGO.transform.position = position;
        Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[] { "newbattle", callToArmsGO }));
        Global._commonSpellCalltoarmsEffs.Push(callToArmsGO);
    }

    /// <summary>
    /// Forces destruction by setting life_CUR to -10 and leaves the rest to Update's 0.1 s life
    /// poll. Towers already dead are ignored.
    /// </summary>
    public virtual void s_AI_tower_LodgeMunchkins_command_BrakeBuilding()
    {
        if (!((s_CardParams)this.GetComponent(typeof(s_CardParams))).isDead)
        {
            // When isPaling is set, the card on palingGO gets the same -10 so both are broken
            // together.
            if (((s_CardParams)this.GetComponent(typeof(s_CardParams))).isPaling)
            {
                ((s_CardParams)((s_CardParams)this.GetComponent(typeof(s_CardParams))).palingGO.GetComponent(typeof(s_CardParams))).life_CUR = -10;
                ((s_CardParams)this.GetComponent(typeof(s_CardParams))).life_CUR = -10;
            }
            else
            {
                ((s_CardParams)this.GetComponent(typeof(s_CardParams))).life_CUR = -10;
            }
        }
    }
}
