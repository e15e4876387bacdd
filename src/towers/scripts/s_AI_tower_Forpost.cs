/*
 * Runs a tower that, while in automatic mode and alive, scans its own row for the nearest valid
 * enemy on each side, shoots arrow projectiles at them and subtracts damage when an arrow arrives.
 * Update drives two timers. Every automaticMashineIntervalReal seconds, aiStateMashine picks
 * targets and may fire. A separate speedAttack cooldown, gated by _isCurrentAttackForTargetFinal,
 * re-arms the tower and shows the arrow meshes again. Projectiles move with iTween in
 * go_fire_effects, and each shot's cleanup method restarts the cooldown clock. Removal from
 * Global._towers uses a "row_cell" key, e.g. row 2, cell 5 gives "2_5".
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class s_AI_tower_Forpost : MonoBehaviour {
    /// <summary>
    /// Cleared when a shot starts; set again in Update only after the cooldown has elapsed and no
    /// shot is still unresolved.
    /// </summary>
    public bool creatureCanAttack = true;
    /// <summary>
    /// Start of the attack cooldown; set in Start, on re-arm and whenever a projectile is cleaned
    /// up.
    /// </summary>
    private float creatureCanAttackTime;
    /// <summary>
    /// Bounds for the randomly rolled scan interval; with both at 0.5 the tower scans every 0.5 s.
    /// </summary>
    public float automaticMashineIntervalMin = 0.5f;
    public float automaticMashineIntervalMax = 0.5f;
    private bool isAutomaticMode;
    private float lastAutomaticMashineTime;
    private float automaticMashineIntervalReal;
    /// <summary>
    /// Target fields are read again at every step of go_fire_effects, so a later scan or an
    /// overshoot check changes where an arrow in flight goes.
    /// </summary>
    private GameObject _aiCurrentTargetForward;
    /// <summary>
    /// True only when a real enemy was found; false means the field holds the row's empty-enemy
    /// placeholder.
    /// </summary>
    private bool _aiCurrentTargetForward_flag;
    private GameObject _aiCurrentTargetBackward;
    private bool _aiCurrentTargetBackward_flag;
    private float deathCheckTime;
    /// <summary>
    /// False while a shot is unresolved; blocks re-arming in Update until a cleanup method sets it
    /// back.
    /// </summary>
    private bool _isCurrentAttackForTargetFinal = true;
    /// <summary>
    /// Units per second used for leg duration: a distance of 8 gives 8 / 80 = 0.1 s.
    /// </summary>
    private float fireBallSpeed = 80f;
    /// <summary>
    /// An arrow within this distance of the HITPOINT counts as arrived and deals damage.
    /// </summary>
    private float explosion_fireDistance = 0.5f;

    /// <summary>
    /// Starting both clocks at spawn time delays the first death poll by 0.1 s; creatureCanAttack
    /// already starts true, so the first shot is not delayed.
    /// </summary>
    public virtual void Start() {
        creatureCanAttackTime = Time.time;
        deathCheckTime = Time.time;
    }

    /// <summary>
    /// Resetting the clock makes the first scan happen one rolled interval after this call, not at
    /// once.
    /// </summary>
    public virtual void s_AI_tower_Forpost_command_BeginBeAutomaticBoy() {
        automaticMashineIntervalReal = UnityEngine.Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);
        isAutomaticMode = true;
        lastAutomaticMashineTime = Time.time;
    }

    /// <summary>
    /// With the mode off, Update does nothing, including death polling.
    /// </summary>
    public virtual void s_AI_tower_Forpost_command_StopBeAutomaticBoy() {
        isAutomaticMode = false;
        lastAutomaticMashineTime = Time.time;
    }

    /// <summary>
    /// Scans both directions on every call, even while unable to attack, so the target fields keep
    /// following the current enemies.
    /// </summary>
    private void aiStateMashine() {
        Array array = getOnDistanceEnemyForDamaging(true);
        _aiCurrentTargetForward = (GameObject) array[0];
        _aiCurrentTargetForward_flag = RuntimeServices.UnboxBoolean(array[1]);
        Array array2 = getOnDistanceEnemyForDamaging(false);
        _aiCurrentTargetBackward = (GameObject) array2[0];
        _aiCurrentTargetBackward_flag = RuntimeServices.UnboxBoolean(array2[1]);
        // creatureCanAttack is tested once before both branches, so one scan can fire forward and
        // backward together: one forward arrow and two backward arrows.
        if (creatureCanAttack) {
            if (_aiCurrentTargetForward_flag && _aiCurrentTargetForward != null && !_aiCurrentTargetForward.GetComponent<s_NpcParams>().isDead && !_aiCurrentTargetForward.GetComponent<s_NpcParams>().isMadness) {
                creatureCanAttack = false;
                _isCurrentAttackForTargetFinal = false;
                s_AI_tower_Forpost_command_makeDamageForCurrentTarget(true, true);
            }
            if (_aiCurrentTargetBackward_flag && _aiCurrentTargetBackward != null && !_aiCurrentTargetBackward.GetComponent<s_NpcParams>().isDead && !_aiCurrentTargetBackward.GetComponent<s_NpcParams>().isMadness) {
                creatureCanAttack = false;
                _isCurrentAttackForTargetFinal = false;
                s_AI_tower_Forpost_command_makeDamageForCurrentTarget(false, true);
                StartCoroutine(makeSecondBackwardDamage());
            }
        }
        // Rolls a new interval for the next scan; Update also resets the clock after this returns.
        automaticMashineIntervalReal = UnityEngine.Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);
        lastAutomaticMashineTime = Time.time;
    }

    /// <summary>
    /// Second backward arrow, 0.3 s after the first; isFirstShot false selects its own spawn offset
    /// and the arrow3 mesh.
    /// </summary>
    private IEnumerator makeSecondBackwardDamage() {
        yield return new WaitForSeconds(0.3f);
        s_AI_tower_Forpost_command_makeDamageForCurrentTarget(false, false);
    }

    public virtual void Update() {
        if (isAutomaticMode && !GetComponent<s_CardParams>().isDead) {
            // Strict comparison: with a 0.5 s interval, the scan runs on the first frame more than
            // 0.5 s after the last one.
            if (Time.time - lastAutomaticMashineTime > automaticMashineIntervalReal) {
                aiStateMashine();
                lastAutomaticMashineTime = Time.time;
            }
            // Example: speedAttack 1.2 and an arrow cleaned up at t = 10 re-arm the tower on the
            // first frame after t = 11.2, provided no shot is still unresolved.
            if (Time.time - creatureCanAttackTime > GetComponent<s_CardParams>().speedAttack) {
                if (_isCurrentAttackForTargetFinal) {
                    Global.setGameObjectVisible(transform.Find("a_idle/mesh/arrow1").gameObject);
                    Global.setGameObjectVisible(transform.Find("a_idle/mesh/arrow2").gameObject);
                    Global.setGameObjectVisible(transform.Find("a_idle/mesh/arrow3").gameObject);
                    creatureCanAttack = true;
                    creatureCanAttackTime = Time.time;
                }
            }
            // getToDeath sets isDead at once, which stops this whole block, so the death coroutine
            // starts only once.
            if (Time.time - deathCheckTime > 0.1f) {
                if (GetComponent<s_CardParams>().life_CUR <= 0) {
                    StartCoroutine(getToDeath());
                }
                deathCheckTime = Time.time;
            }
        }
    }

    /// <summary>
    /// Marks the tower dead and unregisters it without a death animation or destroying the object.
    /// </summary>
    public virtual void s_AI_tower_Forpost_command_GotMonkey() {
        GetComponent<s_CardParams>().isDead = true;
        Global._towers.Remove(GetComponent<s_CardParams>().row + "_" + GetComponent<s_CardParams>().cell);
    }

    /// <summary>
    /// Waits for the length that setAnimation returns for "death", plus 0.2 s. Unity defers Destroy
    /// to the end of the frame, so the component is still readable for the removal after it.
    /// </summary>
    private IEnumerator getToDeath() {
        GetComponent<s_CardParams>().isDead = true;
        yield return new WaitForSeconds(GetComponent<s_CardAnimationDistribution>().setAnimation("death"));
        yield return new WaitForSeconds(0.2f);
        Destroy(gameObject);
        Global._towers.Remove(GetComponent<s_CardParams>().row + "_" + GetComponent<s_CardParams>().cell);
    }

    /// <summary>
    /// Returns a two-item Array of [target, found]. Forward picks the highest cellForward at or
    /// below the tower's cell, but not below -1. Backward picks the lowest cellForward above the
    /// tower's cell and below 10. Example: tower cell 4, enemies at 1, 3, 6 and 8: forward picks 3,
    /// backward picks 6. Strict comparisons keep the first enemy met on a tie, and Hashtable order
    /// is not defined.
    /// </summary>
    public virtual Array getOnDistanceEnemyForDamaging(bool isForward) {
        GameObject target = null;
        bool flag = false;
        int num = -2;
        int num2 = 10;
        // Mobs are grouped by row number as a string; each value is a Hashtable whose "go" entry
        // is the NPC object.
        Hashtable hashtable = (Hashtable) Global._mobs[GetComponent<s_CardParams>().row.ToString()];
        foreach (DictionaryEntry currentItem in hashtable) {
            GameObject npc = ((Hashtable) currentItem.Value)["go"] as GameObject;
            int num3 = npc.GetComponent<s_NpcParams>().cellForward;
            bool isDead = npc.GetComponent<s_NpcParams>().isDead;
            bool flag2 = npc.GetComponent<s_NpcParams>().label == "ozmonkey";
            bool isScared = npc.GetComponent<s_NpcParams>().isScared;
            bool flag3 = npc.GetComponent<s_NpcParams>().label == "dwarf";
            bool flag4 = false;
            if (flag3 && npc.GetComponent<s_AI_npc_Dwarf>()._isDwarfOnTheGround) {
                flag4 = true;
            }
            // Enemies labelled "dwarf" are only considered once _isDwarfOnTheGround is true.
            if (!flag3 || (flag3 && flag4)) {
                // Dead, scared and "ozmonkey" NPCs are skipped in both directions.
                if (!isDead && !flag2 && isForward && !isScared && num3 <= GetComponent<s_CardParams>().cell && num3 > num && num3 >= -1) {
                    num = num3;
                    target = npc;
                    flag = true;
                }
                if (!isDead && !flag2 && !isForward && !isScared && num3 > GetComponent<s_CardParams>().cell && num3 < num2 && num3 <= 10) {
                    num2 = num3;
                    target = npc;
                    flag = true;
                }
            }
        }
        // With nothing found, the row's empty-enemy object is returned so callers get an object,
        // and the flag stays false.
        if (target == null) {
            target = (GameObject) RuntimeServices.Coerce(Global._battleEmptyEnemy[GetComponent<s_CardParams>().row.ToString()], typeof(GameObject));
        }
        return new Array(new object[] { target, flag });
    }

    public virtual void s_AI_tower_Forpost_command_makeDamageForCurrentTarget(bool isForward, bool isFirstShot) {
        Global._playSound(gameObject, "sound_obj_towers_forpost_attack");
        // The spawn offset from the tower depends on direction and on first or second shot; the
        // matching arrow mesh is hidden below and shown again when the tower re-arms.
        GameObject spellFlyGO = (GameObject) Instantiate(Global.gass.Load("spells_arrow_fly_back"), new Vector3(gameObject.transform.position.x + (isForward ? (isFirstShot ? 0.9808229f : 0f) : (isFirstShot ? -1.071528f : -0.9176021f)), gameObject.transform.position.y + (isForward ? (isFirstShot ? 3.636964f : 0f) : (isFirstShot ? 3.611309f : 2.803196f)), gameObject.transform.position.z + (isForward ? (isFirstShot ? 0.01282732f : 0f) : (isFirstShot ? 0.01282674f : -0.8337678f))), Quaternion.identity);
        if (isForward) {
            Global.setGameObjectInvisible(transform.Find("a_idle/mesh/arrow1").gameObject);
        } else if (isFirstShot) {
            Global.setGameObjectInvisible(transform.Find("a_idle/mesh/arrow2").gameObject);
        } else {
            Global.setGameObjectInvisible(transform.Find("a_idle/mesh/arrow3").gameObject);
        }
        // Registers the projectile under the "newbattleeffects" group of the destroy controller.
        Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new Array(new object[] { "newbattleeffects", spellFlyGO }));
        // Allows up to five movement legs before the arrow is forced to resolve.
        StartCoroutine(go_fire_effects(spellFlyGO, 5, isForward));
    }

    private IEnumerator go_fire_effects(GameObject spellFlyGO, int depth, bool isForward) {
        float fireDistance = 0f;
        // If the current target is gone or dead, the arrow is cleaned up quickly and no damage is
        // dealt.
        if ((isForward ? _aiCurrentTargetForward : _aiCurrentTargetBackward) != null && !(isForward ? _aiCurrentTargetForward : _aiCurrentTargetBackward).GetComponent<s_NpcParams>().isDead) {
            if (isForward) {
                // If the arrow has passed the target along x by more than _offset_shell_charge,
                // the shared target field becomes the row's placeholder, and the arrow heads for
                // the placeholder's HITPOINT.
                if (spellFlyGO.transform.position.x - Global._offset_shell_charge > _aiCurrentTargetForward.transform.position.x) {
                    _aiCurrentTargetForward = (GameObject) RuntimeServices.Coerce(Global._battleEmptyEnemy[GetComponent<s_CardParams>().row.ToString()], typeof(GameObject));
                }
            } else if (spellFlyGO.transform.position.x + Global._offset_shell_charge < _aiCurrentTargetBackward.transform.position.x) {
                _aiCurrentTargetBackward = (GameObject) RuntimeServices.Coerce(Global._battleEmptyEnemy[GetComponent<s_CardParams>().row.ToString()], typeof(GameObject));
            }
            GameObject hitpoint = Global.TraverseHierarchy((isForward ? _aiCurrentTargetForward : _aiCurrentTargetBackward).transform, "HITPOINT");
            fireDistance = Vector3.Distance(hitpoint.transform.position, spellFlyGO.transform.position);
            // Each leg moves in a straight line to the HITPOINT's current position. After the
            // leg's time, a new coroutine re-reads the target, so moving enemies are followed.
            // Once depth reaches 0, the arrow resolves even if still far away.
            if (fireDistance > explosion_fireDistance && depth > 0) {
                float time = (fireDistance * 1f) / (fireBallSpeed * 1f);
                iTween.Stop(spellFlyGO);
                iTween.MoveTo(spellFlyGO, new Boo.Lang.Hash { 
                    { "x", hitpoint.transform.position.x }, 
                    { "y", hitpoint.transform.position.y }, 
                    { "z", hitpoint.transform.position.z }, { "time", time }, { "delay", 0 }, { "orienttopath", true }, { "easetype", "linear" } });
                yield return new WaitForSeconds(time);
                StartCoroutine(go_fire_effects(spellFlyGO, depth - 1, isForward));
            } else {
                if ((isForward ? _aiCurrentTargetForward : _aiCurrentTargetBackward) != null && !(isForward ? _aiCurrentTargetForward : _aiCurrentTargetBackward).GetComponent<s_NpcParams>().isDead) {
                    // The arrow sticks to the target's HITPOINT at local zero.
                    spellFlyGO.transform.parent = Global.TraverseHierarchy((isForward ? _aiCurrentTargetForward : _aiCurrentTargetBackward).transform, "HITPOINT").transform;
                    spellFlyGO.transform.localPosition = Vector3.zero;
                    string label = (isForward ? _aiCurrentTargetForward : _aiCurrentTargetBackward).GetComponent<s_NpcParams>().label;
                    // Local scale is 100 for every target except the "woodgeneral" label, which
                    // gets 1.
                    if (!(label == "woodgeneral")) {
                        spellFlyGO.transform.localScale = new Vector3(100f, 100f, 100f);
                    } else {
                        spellFlyGO.transform.localScale = new Vector3(1f, 1f, 1f);
                    }
                    spellFlyGO.transform.localPosition = Vector3.zero;
                    // Random tilt and roll. The yaw of 0 or 180 depends on both the target's
                    // isForwardGoing and the shot direction.
                    spellFlyGO.transform.localEulerAngles = new Vector3(UnityEngine.Random.Range(-25f, 25f), (float) (((isForward ? _aiCurrentTargetForward : _aiCurrentTargetBackward).GetComponent<s_NpcParams>().isForwardGoing ? (isForward ? 180 : 0) : (isForward ? 0 : 180))), UnityEngine.Random.Range(0f, 300f));
                    spellFlyGO.transform.localPosition = Vector3.zero;
                    GameObject spellBumGO = (GameObject) Instantiate(Global.gass.Load("spells_fireball_explosion"), new Vector3((isForward ? _aiCurrentTargetForward : _aiCurrentTargetBackward).transform.position.x, (isForward ? _aiCurrentTargetForward : _aiCurrentTargetBackward).transform.position.y + 0.4f, (isForward ? _aiCurrentTargetForward : _aiCurrentTargetBackward).transform.position.z), Quaternion.identity);
                    Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new Array(new object[] { "newbattleeffects", spellBumGO }));
                    // A random value between damage_MIN and damage_MAX is floored, then increased
                    // by the call-to-arms spell.
                    int damage = Mathf.FloorToInt(UnityEngine.Random.Range(GetComponent<s_CardParams>().damage_MIN, GetComponent<s_CardParams>().damage_MAX));
                    damage = Global.increaseDamageForSpellCallToArms(damage);
                    Global._playSound((isForward ? _aiCurrentTargetForward : _aiCurrentTargetBackward), "sound_obj_towers_forpost_hit");
                    // The crit roll uses the target's life before this hit is subtracted.
                    bool isCrit = Global._calculateCritHit(GetComponent<s_CardParams>()._chanceForCritToHealthNpc, GetComponent<s_CardParams>()._chanceForCritToIllNpc, (isForward ? _aiCurrentTargetForward : _aiCurrentTargetBackward).GetComponent<s_NpcParams>().life_CUR, (isForward ? _aiCurrentTargetForward : _aiCurrentTargetBackward).GetComponent<s_NpcParams>().life_MAX);
                    (isForward ? _aiCurrentTargetForward : _aiCurrentTargetBackward).GetComponent<s_NpcParams>().life_CUR = (isForward ? _aiCurrentTargetForward : _aiCurrentTargetBackward).GetComponent<s_NpcParams>().life_CUR - damage;
                    // The crit result is passed on with the target, so the hit can be shown as a
                    // crit or a normal strike.
                    Global.globalBus.SendMessage("c_GameController_NpcClassDistribution_command_TOWER_strikevisualty", new Array(new object[] { isCrit, (isForward ? _aiCurrentTargetForward : _aiCurrentTargetBackward) }));
                    iTween.Stop(spellFlyGO);
                    // The cleanup runs before the 0.5 s wait, so the cooldown starts at impact,
                    // not after the explosion fades.
                    destroyFireballSpellGO(spellFlyGO);
                    yield return new WaitForSeconds(0.5f);
                    if (spellBumGO != null) {
                        // Both null checks allow for the explosion object being destroyed during
                        // the wait.
                        Global.TurnOffEmittersHierarchy(spellBumGO.transform);
                    }
                    if (spellBumGO != null) {
                        Global.WaiterDestroyer(spellBumGO, 5);
                    }
                } else {
                    destroyFireballSpellGOFast(spellFlyGO);
                }
            }
        } else {
            destroyFireballSpellGOFast(spellFlyGO);
        }
    }

    /// <summary>
    /// Turns off emitters, then destroys the arrow after 12 s, so a stuck arrow stays visible for a
    /// while. It also ends the attack for re-arming.
    /// </summary>
    private void destroyFireballSpellGO(GameObject spellFlyGO) {
        if (spellFlyGO != null) {
            Global.TurnOffEmittersHierarchy(spellFlyGO.transform);
        }
        if (spellFlyGO != null) {
            Global.WaiterDestroyer(spellFlyGO, 12);
        }
        creatureCanAttackTime = Time.time;
        _isCurrentAttackForTargetFinal = true;
    }

    /// <summary>
    /// Same as the slow cleanup, but destroys after 0.3 s; used when the arrow never reaches a live
    /// target.
    /// </summary>
    private void destroyFireballSpellGOFast(GameObject spellFlyGO) {
        if (spellFlyGO != null) {
            Global.TurnOffEmittersHierarchy(spellFlyGO.transform);
        }
        if (spellFlyGO != null) {
            Global.WaiterDestroyer(spellFlyGO, 0.3f);
        }
        creatureCanAttackTime = Time.time;
        _isCurrentAttackForTargetFinal = true;
    }

    public virtual void s_AI_tower_Forpost_SPELL_spellmagicalbarrier() {
        // Spawned at the tower, registered under the "newbattle" group and pushed onto the shared
        // barrier-effect list.
        GameObject effectGO = (GameObject) Instantiate(Global.gass.Load("spells_spellmagicalbarrier"), transform.position, Quaternion.identity);
        Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new Array(new object[] { "newbattle", effectGO }));
        Global._commonSpellMagicbarrierEffs.Push(effectGO);
    }

    public virtual void s_AI_tower_Forpost_SPELL_spellcalltoarms() {
        GameObject effectGO = (GameObject) Instantiate(Global.gass.Load("spells_spellcalltoarms"), transform.position, Quaternion.identity);
        // Raises the effect 4.5 units above the tower before registering it.
        float num = effectGO.transform.position.y + 4.5f;
        effectGO.transform.position = new Vector3(effectGO.transform.position.x, num, effectGO.transform.position.z);
        Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new Array(new object[] { "newbattle", effectGO }));
        Global._commonSpellCalltoarmsEffs.Push(effectGO);
    }

    /// <summary>
    /// Sets life to -10 rather than destroying the tower, so the next death poll in Update starts
    /// getToDeath; that poll only runs in automatic mode.
    /// </summary>
    public virtual void s_AI_tower_Forpost_command_BrakeBuilding() {
        if (!GetComponent<s_CardParams>().isDead) {
            // A tower with isPaling also sets its paling object's life to -10.
            if (GetComponent<s_CardParams>().isPaling) {
                GetComponent<s_CardParams>().palingGO.GetComponent<s_CardParams>().life_CUR = -10;
                GetComponent<s_CardParams>().life_CUR = -10;
            } else {
                GetComponent<s_CardParams>().life_CUR = -10;
            }
        }
    }

    public virtual void Main() {
    }
}
