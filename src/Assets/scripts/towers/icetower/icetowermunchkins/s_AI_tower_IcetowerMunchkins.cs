/*
 * Runs a lane tower that shoots homing iceballs at enemies in its own row. While automatic mode is
 * on, Update rescans for a target at a fixed interval. When the attack gate is open, it starts a
 * coroutine that spawns an iceball, steers it onto the target's HITPOINT with repeated iTween
 * moves, and applies damage and a slow on arrival. The shared fields _aiCurrentTarget,
 * creatureCanAttack and _isCurrentAttackForTargetFinal tie the scan, the flight coroutines and the
 * cooldown together. The component also handles its own death through the "row_cell" key in
 * Global._towers, and spawns two spell effects on request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[System.Serializable]
public class s_AI_tower_IcetowerMunchkins : MonoBehaviour {
    /// <summary>
    /// Attack gate: cleared when a shot starts, set back by Update once the cooldown has run and
    /// the previous shot is finished.
    /// </summary>
    public bool creatureCanAttack;
    /// <summary>
    /// Start of the current cooldown; reset by Update and by both destroy helpers, so speedAttack
    /// is counted from the end of a shot, not its start.
    /// </summary>
    float creatureCanAttackTime;
    /// <summary>
    /// Both bounds default to 0.5, so the scan interval is a fixed 0.5 seconds unless the inspector
    /// sets other values.
    /// </summary>
    public float automaticMashineIntervalMin;
    public float automaticMashineIntervalMax;
    /// <summary>
    /// While false, Update returns at once and the tower neither scans nor shoots.
    /// </summary>
    bool isAutomaticMode;
    float lastAutomaticMashineTime;
    float automaticMashineIntervalReal;
    /// <summary>
    /// The target being shot at; go_fire_effects may swap it mid-flight for the row's empty-enemy
    /// object.
    /// </summary>
    GameObject _aiCurrentTarget;
    /// <summary>
    /// True only when the scan found a real mob; false when the target is the row's empty-enemy
    /// fallback.
    /// </summary>
    bool _aiCurrentTarget_flag;
    float deathCheckTime;
    /// <summary>
    /// False while an iceball is in flight; this holds back the cooldown refill in Update until a
    /// destroy helper sets it true again.
    /// </summary>
    bool _isCurrentAttackForTargetFinal;
    /// <summary>
    /// Iceball speed in world units per second, used to turn distance into tween time.
    /// </summary>
    float fireBallSpeed;
    float explosion_fireDistance;
    /// <summary>
    /// Inspector-serialized values of the public fields can override these defaults on
    /// instantiation.
    /// </summary>
    public s_AI_tower_IcetowerMunchkins() {
        creatureCanAttack = true;
        automaticMashineIntervalMin = 0.5f;
        automaticMashineIntervalMax = 0.5f;
        _isCurrentAttackForTargetFinal = true;
        fireBallSpeed = 10f;
        explosion_fireDistance = 1;
    }
    /// <summary>
    /// Both timers start at spawn, so the first cooldown and the first death check are measured
    /// from here.
    /// </summary>
    public virtual void Start() {
        creatureCanAttackTime = UnityEngine.Time.time;
        deathCheckTime = UnityEngine.Time.time;
    }
    /// <summary>
    /// Resetting lastAutomaticMashineTime makes the first scan wait one full interval after the
    /// mode is turned on.
    /// </summary>
    public virtual void s_AI_tower_IcetowerMunchkins_command_BeginBeAutomaticBoy() {
        automaticMashineIntervalReal = UnityEngine.Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);
        isAutomaticMode = true;
        lastAutomaticMashineTime = UnityEngine.Time.time;
    }
    public virtual void s_AI_tower_IcetowerMunchkins_command_StopBeAutomaticBoy() {
        isAutomaticMode = false;
        lastAutomaticMashineTime = UnityEngine.Time.time;
    }
    /// <summary>
    /// Takes the [GameObject, bool] pair from getOnDistanceEnemyForDamaging and fires only when the
    /// gate is open and a live, non-madness mob was found. It rerolls the interval on every scan,
    /// whether it fires or not.
    /// </summary>
    void aiStateMashine() {
        UnityScript.Lang.Array targetInfo = getOnDistanceEnemyForDamaging();
        object targetObject = targetInfo[0];
        if (!(targetObject is GameObject)) {
            targetObject = Boo.Lang.Runtime.RuntimeServices.Coerce(targetObject, typeof(UnityEngine.GameObject));
        }
        this._aiCurrentTarget = (UnityEngine.GameObject) targetObject;
        _aiCurrentTarget_flag = Boo.Lang.Runtime.RuntimeServices.UnboxBoolean(targetInfo[1]);
        // The flag is tested first, so the empty-enemy fallback is never asked for s_NpcParams.
        if (_aiCurrentTarget_flag && (_aiCurrentTarget != null) && !((s_NpcParams)_aiCurrentTarget.GetComponent(typeof(s_NpcParams))).isDead && !((s_NpcParams)_aiCurrentTarget.GetComponent(typeof(s_NpcParams))).isMadness && creatureCanAttack) {
            creatureCanAttack = false;
            _isCurrentAttackForTargetFinal = false;
            StartCoroutine_Auto(s_AI_tower_IcetowerMunchkins_command_makeDamageForCurrentTarget());
        }
        automaticMashineIntervalReal = UnityEngine.Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);
        lastAutomaticMashineTime = UnityEngine.Time.time;
    }
    /// <summary>
    /// Runs three independent timers each frame: the target scan, the attack cooldown and a death
    /// check every 0.1 seconds.
    /// </summary>
    public virtual void Update() {
        // Once isDead is set, for instance by getToDeath, Update stops and no further scans or
        // death checks happen.
        if (!isAutomaticMode || ((s_CardParams) GetComponent(typeof(s_CardParams))).isDead) {
            return;
        }
        if (UnityEngine.Time.time - lastAutomaticMashineTime > automaticMashineIntervalReal) {
            aiStateMashine();
            lastAutomaticMashineTime = UnityEngine.Time.time;
        }
        // Example: speedAttack 1.5 and a shot ending at t=10 reopen the gate on the first frame
        // after t=11.5.
        if (UnityEngine.Time.time - creatureCanAttackTime > ((s_CardParams) GetComponent(typeof(s_CardParams))).speedAttack && _isCurrentAttackForTargetFinal) {
            creatureCanAttack = true;
            creatureCanAttackTime = UnityEngine.Time.time;
        }
        if (UnityEngine.Time.time - deathCheckTime > 0.1f) {
            // getToDeath sets isDead before its first yield, so the check at the top of Update
            // stops this block from starting it a second time.
            if (((s_CardParams) GetComponent(typeof(s_CardParams))).life_CUR <= 0) {
                StartCoroutine_Auto(getToDeath());
            }
            deathCheckTime = UnityEngine.Time.time;
        }
    }
    /// <summary>
    /// Marks the tower dead and frees its grid key, for example "2_5" for row 2, cell 5, but leaves
    /// the GameObject in the scene.
    /// </summary>
    public virtual void s_AI_tower_IcetowerMunchkins_command_GotMonkey() {
        ((s_CardParams) GetComponent(typeof(s_CardParams))).isDead = true;
        Global._towers.Remove((Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(((s_CardParams) GetComponent(typeof(s_CardParams))).row.ToString(), "_"), ((s_CardParams) GetComponent(typeof(s_CardParams))).cell.ToString())));
    }
    /// <summary>
    /// Plays the death animation and waits its returned length plus 0.2 seconds. Object.Destroy
    /// takes effect at the end of the frame, so reading components for the key right after it still
    /// works.
    /// </summary>
    IEnumerator getToDeath() {
        ((s_CardParams) GetComponent(typeof(s_CardParams))).isDead = true;
        yield return new UnityEngine.WaitForSeconds(((s_CardAnimationDistribution) GetComponent(typeof(s_CardAnimationDistribution))).setAnimation("death"));
        yield return new UnityEngine.WaitForSeconds(0.2f);
        UnityEngine.Object.Destroy(gameObject);
        Global._towers.Remove((Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(((s_CardParams) GetComponent(typeof(s_CardParams))).row.ToString(), "_"), ((s_CardParams) GetComponent(typeof(s_CardParams))).cell.ToString())));
    }
    /// <summary>
    /// Scans the row's mob table for the nearest eligible mob at or in front of the tower's cell.
    /// It returns an array of [target, found], with the row's empty-enemy object and false when
    /// none qualifies.
    /// </summary>
    public virtual UnityScript.Lang.Array getOnDistanceEnemyForDamaging() {
        UnityEngine.GameObject target = null;
        bool targetFound = false;
        // Starting below -1 lets any mob at cell -1 or more win the first comparison.
        int nearestCell = -2;
        object mobsInRow = Global._mobs[((s_CardParams) GetComponent(typeof(s_CardParams))).row.ToString()];
        if (!(mobsInRow is Hashtable)) {
            mobsInRow = Boo.Lang.Runtime.RuntimeServices.Coerce(mobsInRow, typeof(System.Collections.Hashtable));
        }
        System.Collections.Hashtable mobs = (System.Collections.Hashtable) mobsInRow;
        System.Collections.DictionaryEntry entry;
        int mobCell;
        bool isDead;
        bool isMonkey;
        bool isScared;
        bool isDwarf;
        System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(mobs);
        while (enumerator.MoveNext()) {
            entry = (System.Collections.DictionaryEntry) enumerator.Current;
            // Each entry's value is a Hashtable whose "go" key holds the mob's GameObject.
            mobCell = ((s_NpcParams) (((entry.Value as System.Collections.Hashtable)["go"] as UnityEngine.GameObject)).GetComponent(typeof(s_NpcParams))).cellForward;
            isDead = ((s_NpcParams) (((entry.Value as System.Collections.Hashtable)["go"] as UnityEngine.GameObject)).GetComponent(typeof(s_NpcParams))).isDead;
            isMonkey = ((s_NpcParams) (((entry.Value as System.Collections.Hashtable)["go"] as UnityEngine.GameObject)).GetComponent(typeof(s_NpcParams))).label == "ozmonkey";
            isScared = ((s_NpcParams) (((entry.Value as System.Collections.Hashtable)["go"] as UnityEngine.GameObject)).GetComponent(typeof(s_NpcParams))).isScared;
            isDwarf = ((s_NpcParams) (((entry.Value as System.Collections.Hashtable)["go"] as UnityEngine.GameObject)).GetComponent(typeof(s_NpcParams))).label == "dwarf";
            bool dwarfIsOnTheGround = false;
            if (isDwarf && ((s_AI_npc_Dwarf)(((entry.Value as System.Collections.Hashtable)["go"] as UnityEngine.GameObject)).GetComponent(typeof(s_AI_npc_Dwarf)))._isDwarfOnTheGround) {
                dwarfIsOnTheGround = true;
            }
            // Reduces to "not a dwarf, or a dwarf on the ground"; dwarves off the ground are
            // skipped.
            if (!isDwarf || (isDwarf && dwarfIsOnTheGround != false)) {
                // Picks the highest cellForward not past the tower's cell. Example: tower cell 5
                // with mobs at 3, 4 and 7 skips 7 and picks 4.
                if (!isDead && !isMonkey && !isScared && mobCell <= ((s_CardParams) GetComponent(typeof(s_CardParams))).cell && mobCell > nearestCell && mobCell >= -1) {
                    nearestCell = mobCell;
                    object mobObject = (entry.Value as System.Collections.Hashtable)["go"];
                    if (!(mobObject is GameObject)) {
                        mobObject = Boo.Lang.Runtime.RuntimeServices.Coerce(mobObject, typeof(UnityEngine.GameObject));
                    }
                    target = (UnityEngine.GameObject) mobObject;
                    targetFound = true;
                }
            }
        }
        if (target == null) {
            object emptyEnemy = Global._battleEmptyEnemy[((s_CardParams) GetComponent(typeof(s_CardParams))).row.ToString()];
            if (!(emptyEnemy is GameObject)) {
                emptyEnemy = Boo.Lang.Runtime.RuntimeServices.Coerce(emptyEnemy, typeof(UnityEngine.GameObject));
            }
            target = (UnityEngine.GameObject) emptyEnemy;
        }
        return new UnityScript.Lang.Array(new object[]{target,targetFound});
    }
    /// <summary>
    /// Plays the attack sound and animation, then waits 0.1 seconds before spawning the iceball at
    /// (+1.7, +3.4) from the tower. It registers the iceball with the destroy controller's
    /// "newbattleeffects" group and starts the homing flight with a depth of 50 steps.
    /// </summary>
    public virtual System.Collections.IEnumerator s_AI_tower_IcetowerMunchkins_command_makeDamageForCurrentTarget() {
        if (_aiCurrentTarget != null) {
            Global._playSound(gameObject, "sound_obj_towers_icetowermunchkins_attack");
            ((s_CardAnimationDistribution) GetComponent(typeof(s_CardAnimationDistribution))).setAnimation("attack");
            yield return new UnityEngine.WaitForSeconds(0.1f);
            // The target is checked again because it may have been destroyed during the 0.1 second
            // wait.
            if ((_aiCurrentTarget != null)) {
                GameObject spellFlyGO = (UnityEngine.GameObject) (UnityEngine.Object.Instantiate(Global.gass.Load("spells_iceball_fly"), new UnityEngine.Vector3(gameObject.transform.position.x + 1.7f, gameObject.transform.position.y + 3.4f, gameObject.transform.position.z), UnityEngine.Quaternion.identity));
                Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[]{"newbattleeffects",spellFlyGO}));
                StartCoroutine_Auto(go_fire_effects(spellFlyGO, 50));
            } else {
                // Passing null skips effect cleanup and only ends the attack, so the cooldown can
                // restart.
                destroyFireballSpellGO(null);
            }
        } else {
            destroyFireballSpellGO(null);
        }
    }
    /// <summary>
    /// One homing step per call. While the ball is farther than explosion_fireDistance and depth
    /// remains, it leads the target and re-aims. Otherwise it flies a final leg and applies the
    /// hit.
    /// </summary>
    IEnumerator go_fire_effects(GameObject spellFlyGO,int depth) {
        float npcGoDistanceWhileFireBallFly = 0;
        float fireDistance = 0;
        if (_aiCurrentTarget != null) {
            UnityEngine.Vector3 spellPosition = spellFlyGO.transform.position;
            // Once the ball has passed the target's x by more than Global._offset_shell_charge,
            // the row's empty-enemy object becomes the target.
            if (!((spellPosition.x - Global._offset_shell_charge) <= _aiCurrentTarget.transform.position.x)) {
                object emptyEnemy = Global._battleEmptyEnemy[((s_CardParams) GetComponent(typeof(s_CardParams))).row.ToString()];
                if (!(emptyEnemy is UnityEngine.GameObject)) {
                    emptyEnemy = Boo.Lang.Runtime.RuntimeServices.Coerce(emptyEnemy, typeof(UnityEngine.GameObject));
                }
                this._aiCurrentTarget = (UnityEngine.GameObject) emptyEnemy;
            }
            GameObject hitpoint = Global.TraverseHierarchy(_aiCurrentTarget.transform, "HITPOINT");
            iTween.Stop(spellFlyGO);
            fireDistance = UnityEngine.Vector3.Distance(hitpoint.transform.position, spellFlyGO.transform.position);
            // The depth counter limits the chain of steps to 50 before the final leg is forced.
            if ((fireDistance > explosion_fireDistance) && (depth > 0)) {
                // Example: a distance of 6 at speed 10 gives a time of 0.6 seconds; with walkSpeed
                // 2 the lead is 1.2 units, negated when isForwardGoing.
                float someTime = fireDistance * 1f / (fireBallSpeed * 1f);
                npcGoDistanceWhileFireBallFly = someTime * ((s_NpcParams) _aiCurrentTarget.GetComponent(typeof(s_NpcParams))).walkSpeed * 1f;
                if (((s_NpcParams) _aiCurrentTarget.GetComponent(typeof(s_NpcParams))).isForwardGoing) {
                    npcGoDistanceWhileFireBallFly *= -1;
                }
                System.Collections.Hashtable flyArgs = new System.Collections.Hashtable();
                // The lead offset is added only while the target is moving; otherwise the ball
                // aims straight at HITPOINT.
                flyArgs.Add("x", hitpoint.transform.position.x + ((((s_NpcParams) _aiCurrentTarget.GetComponent(typeof(s_NpcParams))).isMoving)?(npcGoDistanceWhileFireBallFly):(0)));
                flyArgs.Add("y", hitpoint.transform.position.y);
                flyArgs.Add("z", hitpoint.transform.position.z);
                flyArgs.Add("time", someTime);
                flyArgs.Add("delay", 0);
                flyArgs.Add("orienttopath", true);
                flyArgs.Add("easetype", "linear");
                iTween.MoveTo(spellFlyGO, flyArgs);
                // The wait is two thirds of the flight time, so the next step re-aims before the
                // tween finishes; in the example above that is 0.4 seconds.
                yield return new UnityEngine.WaitForSeconds(someTime / 1.5f);
                StartCoroutine_Auto(go_fire_effects(spellFlyGO,depth-1));
            } else if ((_aiCurrentTarget != null)) {
                iTween.Stop(spellFlyGO);
                fireDistance = UnityEngine.Vector3.Distance(hitpoint.transform.position, spellFlyGO.transform.position);
                npcGoDistanceWhileFireBallFly = fireDistance * 1f / (fireBallSpeed * 1f) * ((s_NpcParams) _aiCurrentTarget.GetComponent(typeof(s_NpcParams))).walkSpeed * 1f;
                if (((s_NpcParams) _aiCurrentTarget.GetComponent(typeof(s_NpcParams))).isForwardGoing) {
                    npcGoDistanceWhileFireBallFly *= -1;
                }
                System.Collections.Hashtable finalFlyArgs = new System.Collections.Hashtable();
                finalFlyArgs.Add("x", hitpoint.transform.position.x + ((((s_NpcParams) _aiCurrentTarget.GetComponent(typeof(s_NpcParams))).isMoving)?(npcGoDistanceWhileFireBallFly):(0)));
                finalFlyArgs.Add("y", hitpoint.transform.position.y);
                finalFlyArgs.Add("z", hitpoint.transform.position.z);
                finalFlyArgs.Add("time", fireDistance * 1f / (fireBallSpeed * 1f));
                finalFlyArgs.Add("delay", 0);
                finalFlyArgs.Add("orienttopath", true);
                finalFlyArgs.Add("easetype", "linear");
                iTween.MoveTo(spellFlyGO, finalFlyArgs);
                yield return new UnityEngine.WaitForSeconds(fireDistance * 1f / (fireBallSpeed * 1f));
                // The target may be gone after the flight, in which case the ball is removed
                // quickly with no damage.
                if (_aiCurrentTarget != null) {
                    // The explosion spawns at the target's position, raised 0.4 units.
                    UnityEngine.GameObject spellBumGO = (UnityEngine.GameObject) (UnityEngine.Object.Instantiate(Global.gass.Load("spells_iceball_explosion"), new UnityEngine.Vector3(_aiCurrentTarget.transform.position.x, _aiCurrentTarget.transform.position.y + 0.4f, _aiCurrentTarget.transform.position.z), UnityEngine.Quaternion.identity));
                    Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[]{"newbattleeffects",spellBumGO}));
                    // Rolls between damage_MIN and damage_MAX, floors the result, then passes it
                    // through increaseDamageForSpellCallToArms.
                    int damage = UnityEngine.Mathf.FloorToInt((float)UnityEngine.Random.Range(((s_CardParams) GetComponent(typeof(s_CardParams))).damage_MIN, ((s_CardParams) GetComponent(typeof(s_CardParams))).damage_MAX));
                    damage = Global.increaseDamageForSpellCallToArms(damage);
                    Global._playSound(_aiCurrentTarget, "sound_obj_towers_icetowermunchkins_hit");
                    // The crit roll uses the target's health before this hit is subtracted.
                    bool isCrit = Global._calculateCritHit(((s_CardParams) GetComponent(typeof(s_CardParams)))._chanceForCritToHealthNpc, ((s_CardParams) GetComponent(typeof(s_CardParams)))._chanceForCritToIllNpc, ((s_NpcParams) _aiCurrentTarget.GetComponent(typeof(s_NpcParams))).life_CUR, ((s_NpcParams) _aiCurrentTarget.GetComponent(typeof(s_NpcParams))).life_MAX);
                    ((s_NpcParams) _aiCurrentTarget.GetComponent(typeof(s_NpcParams))).life_CUR = (((s_NpcParams) _aiCurrentTarget.GetComponent(typeof(s_NpcParams))).life_CUR - damage);
                    Global.globalBus.SendMessage("c_GameController_NpcClassDistribution_command_TOWER_strikevisualty" , new UnityScript.Lang.Array(new object[]{isCrit,_aiCurrentTarget}));
                    // Asks the game controller to slow the target for
                    // Global._icetower_durationslowage.
                    Global.globalBus.SendMessage("c_GameController_NpcClassDistribution_command_TOWER_somefreezing" , new UnityScript.Lang.Array(new object[]{Global._icetower_durationslowage,_aiCurrentTarget}));
                    // Ends the attack here, so the cooldown restarts at the moment of impact. The
                    // ball is dropped 10 units within 0.1 seconds while its emitters fade during
                    // the 5 second destroy delay.
                    destroyFireballSpellGO(spellFlyGO);
                    if ((spellFlyGO != null)) {
                        System.Collections.Hashtable dropArgs = new System.Collections.Hashtable();
                        dropArgs.Add("x", spellFlyGO.transform.position.x);
                        dropArgs.Add("y", spellFlyGO.transform.position.y - 10);
                        dropArgs.Add("z", spellFlyGO.transform.position.z);
                        dropArgs.Add("time", 0.1f);
                        dropArgs.Add("delay", 0);
                        dropArgs.Add("orienttopath", true);
                        dropArgs.Add("easetype", "linear");
                        iTween.MoveTo(spellFlyGO, dropArgs);
                    }
                    // After 0.5 seconds the explosion's emitters stop, and the explosion is
                    // destroyed 5 seconds later.
                    yield return new UnityEngine.WaitForSeconds(0.5f);
                    if ((spellBumGO != null)) {
                        Global.TurnOffEmittersHierarchy(spellBumGO.transform);
                    }
                    if ((spellBumGO != null)) {
                        Global.WaiterDestroyer(spellBumGO, 5);
                    }
                } else {
                    destroyFireballSpellGOFast(spellFlyGO);
                }
            } else {
                destroyFireballSpellGOFast(spellFlyGO);
            }
        } else {
            destroyFireballSpellGOFast(spellFlyGO);
        }
    }
    /// <summary>
    /// Stops the ball's emitters and schedules its destruction after 5 seconds, then resets the
    /// cooldown start and marks the shot finished. A null ball only gets the state reset.
    /// </summary>
    void destroyFireballSpellGO(GameObject spellFlyGO) {
        if ((spellFlyGO != null)) {
            Global.TurnOffEmittersHierarchy(spellFlyGO.transform);
        }
        if ((spellFlyGO != null)) {
            Global.WaiterDestroyer(spellFlyGO, 5f);
        }
        creatureCanAttackTime = UnityEngine.Time.time;
        _isCurrentAttackForTargetFinal = true;
    }
    /// <summary>
    /// Same as destroyFireballSpellGO but with a 0.3 second destroy delay; used when a shot ends
    /// without a hit.
    /// </summary>
    void destroyFireballSpellGOFast(GameObject spellFlyGO) {
        if ((spellFlyGO != null)) {
            Global.TurnOffEmittersHierarchy(spellFlyGO.transform);
        }
        if ((spellFlyGO != null)) {
            Global.WaiterDestroyer(spellFlyGO, 0.3f);
        }
        creatureCanAttackTime = UnityEngine.Time.time;
        _isCurrentAttackForTargetFinal = true;
    }
    /// <summary>
    /// Spawns the barrier effect at the tower, puts it in the destroy controller's "newbattle"
    /// group and records it in Global._commonSpellMagicbarrierEffs.
    /// </summary>
    public virtual void s_AI_tower_IcetowerMunchkins_SPELL_spellmagicalbarrier() {
        UnityEngine.GameObject barrierGO = (UnityEngine.GameObject) (UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellmagicalbarrier"), transform.position, UnityEngine.Quaternion.identity));
        Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[]{"newbattle",barrierGO}));
        Global._commonSpellMagicbarrierEffs.Push(barrierGO);
    }
    /// <summary>
    /// Spawns the call-to-arms effect raised 4.5 units above the tower and records it in
    /// Global._commonSpellCalltoarmsEffs.
    /// </summary>
    public virtual void s_AI_tower_IcetowerMunchkins_SPELL_spellcalltoarms() {
        UnityEngine.GameObject callToArmsGO = (UnityEngine.GameObject) (UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellcalltoarms"), transform.position, UnityEngine.Quaternion.identity));
        float raisedY = callToArmsGO.transform.position.y + 4.5f;
        UnityEngine.Vector3 position = callToArmsGO.transform.position;
        float newY = raisedY;
        position.y = newY;
        UnityEngine.Vector3 newPosition = position;
        callToArmsGO.transform.position = newPosition;
        Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[]{"newbattle",callToArmsGO}));
        Global._commonSpellCalltoarmsEffs.Push(callToArmsGO);
    }
    /// <summary>
    /// Sets life to -10 so the 0.1 second death check in Update starts getToDeath. When isPaling is
    /// set, the palingGO's life is also forced to -10. Does nothing if the tower is already dead.
    /// </summary>
    public virtual void s_AI_tower_IcetowerMunchkins_command_BrakeBuilding() {
        if (!((s_CardParams) GetComponent(typeof(s_CardParams))).isDead) {
            if (((s_CardParams) GetComponent(typeof(s_CardParams))).isPaling){
                ((s_CardParams) ((s_CardParams) GetComponent(typeof(s_CardParams))).palingGO.GetComponent(typeof(s_CardParams))).life_CUR = (int)(-10);
               ((s_CardParams) GetComponent(typeof(s_CardParams))).life_CUR = (int)(-10);
            } else {
                ((s_CardParams) GetComponent(typeof(s_CardParams))).life_CUR = (int)(-10);
            }
        }
    }
    public virtual void Main() {
    }
}
