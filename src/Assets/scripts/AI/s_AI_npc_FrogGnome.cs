/*
 * Runs one frog-gnome battle creature as a timed state machine that reads and writes its
 * s_NpcParams component and Global's per-row tables, keyed by the row number as a string. While
 * automatic mode is on, Update calls aiStateMashine once per automaticMashineIntervalReal seconds.
 * That call refreshes the creature's cell, picks a target, and then chooses whether to approach,
 * jump the first tower, attack, walk the row, take the row's emerald, carry it back, or leave the
 * field. Hit, hand-drop, jump, attack, freeze, sleep, slow and death coroutines switch automatic
 * mode off with StopBeAutomaticBoy and back on with BeginBeAutomaticBoy. They share the isFreezed,
 * isUnderStrike, isDroppingHand and jump flags with the state machine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Boo.Lang.Runtime;
/// <summary>
/// Every collaborator is looked up through gameObject.GetComponent on each access, so the
/// GameObject must carry s_NpcParams and s_CreatureFrogAnimationController for any method here to
/// work.
/// </summary>
[Serializable]
public class s_AI_npc_FrogGnome : MonoBehaviour
{
    /// <summary>
    /// Cleared when an attack starts. Update sets it back once speedAttack plus the "attack" clip
    /// length has passed since creatureCanAttackTime.
    /// </summary>
    public bool creatureCanAttack;
    /// <summary>
    /// Time stamp that the attack cooldown in Update measures from. Start sets it, and so does each
    /// attack.
    /// </summary>
    private float creatureCanAttackTime;
    /// <summary>
    /// Lower bound for the random tick interval. It equals the upper bound by default, so the
    /// interval is a fixed 0.2 seconds unless the serialized values differ.
    /// </summary>
    public float automaticMashineIntervalMin;
    public float automaticMashineIntervalMax;
    /// <summary>
    /// Gate for the whole state machine. Start leaves it false, so the creature does nothing until
    /// BeginBeAutomaticBoy is called.
    /// </summary>
    private bool isAutomaticMode;
    /// <summary>
    /// Time of the last state-machine tick. Begin and Stop both reset it, so the first tick after
    /// resuming waits a full interval.
    /// </summary>
    private float lastAutomaticMashineTime;
    /// <summary>
    /// Seconds between ticks. It is rolled between the min and max on Begin and again at the end of
    /// every tick.
    /// </summary>
    private float automaticMashineIntervalReal;
    /// <summary>
    /// Overwritten on every tick. The attack coroutine reads it again after its wait, so damage
    /// goes to whatever target the latest tick chose.
    /// </summary>
    private GameObject _aiCurrentTarget;
    /// <summary>
    /// Lets Update check life at most once every 0.2 seconds.
    /// </summary>
    private float deathCheckTime;
    /// <summary>
    /// Keeps the idle sounds in Update to one pair every 20 seconds.
    /// </summary>
    private float lastIdleMusikTime;
    /// <summary>
    /// Chooses between the rider clips ("hit", "hitshort") and the frog clips ("hitfrog",
    /// "hitshortfrog"). Only dropoffhand clears it.
    /// </summary>
    public bool hasHand;
    /// <summary>
    /// True while the hand-drop coroutine runs. While it is set, Update does nothing, hits are
    /// ignored and no attack starts.
    /// </summary>
    public bool isDroppingHand;
    /// <summary>
    /// Set by both the freeze spell and the sleep. It blocks hits, attacks and the resumption of
    /// movement until both isFrozen and isSlept allow it to clear.
    /// </summary>
    public bool isFreezed;
    /// <summary>
    /// True for the length of a hit reaction, so a second hit cannot overlap it.
    /// </summary>
    public bool isUnderStrike;
    /// <summary>
    /// Counts overlapping freeze spells, so only the spell that finishes last unfreezes the
    /// creature.
    /// </summary>
    private int freezeSpellCount = 0;
    /// <summary>
    /// Holds one entry per active tower slow. While its length is above zero, hit, hand-drop and
    /// recovery waits are stretched by the ice-tower percentage.
    /// </summary>
    public UnityScript.Lang.Array someFreezeStack;
    /// <summary>
    /// The emerald shown as a child of this creature while it carries one. getToDeath removes it.
    /// </summary>
    public GameObject _someEmerald;
    /// <summary>
    /// Set once the jump coroutine finishes, or directly by the hand drop or madness. From then on,
    /// walk animations replace run animations.
    /// </summary>
    public bool isFirstTowerHasBeenJumped;
    /// <summary>
    /// Set when the jump starts. While it differs from isFirstTowerHasBeenJumped the creature is
    /// mid-jump, and gethitstrike and the freeze pose check for that.
    /// </summary>
    public bool isFirstTowerHasBeenJumpedFlag;
    /// <summary>
    /// Guards the one-time division of walkSpeed by 1.5, which four different events can trigger.
    /// </summary>
    private bool _isSpeedWasSlowed;
    /// <summary>
    /// Marker objects for the tiles under the creature. They are rebuilt every tick and removed on
    /// death.
    /// </summary>
    private GameObject test_tile1;
    private GameObject test_tile2;
    /// <summary>
    /// Field defaults for a new component. Serialized values stored on the object replace the
    /// public ones after construction.
    /// </summary>
    public s_AI_npc_FrogGnome()
    {
        //Script defaults
                creatureCanAttack = true;
        // With min and max equal, Random.Range returns 0.2 every time, so ticks come five times a
        // second.
        automaticMashineIntervalMin = 0.2f;
        automaticMashineIntervalMax = 0.2f;
        hasHand = true;
        // Starts empty, so the creature begins unslowed.
        someFreezeStack = new UnityScript.Lang.Array();
    }
    
    
    /// <summary>
    /// Stamps both timers at spawn, so the attack cooldown and the first tick count from here
    /// rather than from time zero.
    /// </summary>
    public virtual void Start()
    {
        creatureCanAttackTime = Time.time;
        lastAutomaticMashineTime = Time.time;
    }
    
    /// <summary>
    /// Switches automatic mode on. It rolls a fresh interval and resets the tick timer, so the
    /// first decision comes one interval later.
    /// </summary>
    public virtual void s_AI_npc_FrogGnome_command_BeginBeAutomaticBoy()
    {
        // Example: min 0.2 and max 0.4 give a wait anywhere in that range before the next tick.
        automaticMashineIntervalReal = UnityEngine.Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);
        isAutomaticMode = true;
        lastAutomaticMashineTime = Time.time;
    }
    
    /// <summary>
    /// Switches automatic mode off so Update stops ticking. The timestamp reset keeps Begin's delay
    /// consistent.
    /// </summary>
    public virtual void s_AI_npc_FrogGnome_command_StopBeAutomaticBoy()
    {
        isAutomaticMode = false;
        lastAutomaticMashineTime = Time.time;
    }
    
    /// <summary>
    /// One decision step. It refreshes the cells, redraws the tile markers, picks a target, then
    /// takes the first branch that matches: target handling first, then backward while mad, forward
    /// up to cell 8, taking the emerald past cell 8, heading to the end point, walking back, and
    /// leaving below cell -4. It finishes by rolling the next interval.
    /// </summary>
    private void aiStateMashine()
    {
        // Must run first, because every branch below reads cellForward, and the pickup inside it
        // can flip isForwardGoing and isEmerald.
        this.calculateCurrentCells();
        // The previous markers are destroyed before new ones are drawn, so only one pair exists at
        // a time.
        if (test_tile1 != null) {
            UnityEngine.Object.DestroyImmediate(test_tile1);
        }
        if (test_tile2 != null) {
            UnityEngine.Object.DestroyImmediate(test_tile2);
        }
        // One marker goes under the current cell and one under the cell the creature last left.
        test_tile1 = Global.testDrawTileUnderNpc(((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams)))
            .row, ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).cellForward);
        test_tile2 = Global.testDrawTileUnderNpc(((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams)))
            .row, ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams)))
            .cellBackward);
        // Null means nothing to fight within reach, so the movement branches below take over.
        _aiCurrentTarget = getOnDistanceEnemyForDamaging();
        // Four cases follow: out of range, so approach; in range of the first tower, so jump; in
        // range and ready, so attack; otherwise stand still.
        if (_aiCurrentTarget != null) {
            // Distance is measured from a point shifted by xcenteroffset: x minus the offset when
            // walking forward, x plus it when walking back. Example: x=10, offset 1.3, forward
            // gives 8.7; a target at x=6 is 2.7 away, and with distanceAttack 2 the creature
            // approaches.
            if (!(UnityEngine.Vector3.Distance(_aiCurrentTarget.transform.position, new UnityEngine.Vector3(gameObject.transform.position.x - ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).xcenteroffset, gameObject.transform.position.y, gameObject.transform.position.z)) <= ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).distanceAttack) && ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isForwardGoing ||
            !(UnityEngine.Vector3.Distance(_aiCurrentTarget.transform.position, new UnityEngine.Vector3(gameObject.transform.position.x + ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).xcenteroffset, gameObject.transform.position.y, gameObject.transform.position.z)) <= ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).distanceAttack) && !((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isForwardGoing) {
                // isMoving is false during hits, attacks, jumps and freezes, so no new tween
                // starts during those.
                if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isMoving) {
                    this.makeStepToAttackingTarget();
                }
            } else if (!isFirstTowerHasBeenJumped && _aiCurrentTarget.GetComponent(typeof(s_CardParams)) != null && ((s_CardParams)_aiCurrentTarget.GetComponent(typeof(s_CardParams))).label != "superwall") {
                // The flag is set before the coroutine starts, so later ticks during the jump take
                // none of the branches that follow.
                if (!isFirstTowerHasBeenJumpedFlag) {
                    isFirstTowerHasBeenJumpedFlag = true;
                    StartCoroutine(s_AI_npc_FrogGnome_command_makeJumpOverCurrentTarget());
                }
            }  else if (creatureCanAttack && !isDroppingHand && ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isMoving) {
                // Stops the approach tween so the creature stands still for the attack.
                iTween.Stop(gameObject);
                creatureCanAttack = false;
                creatureCanAttackTime = Time.time;
                StartCoroutine(s_AI_npc_FrogGnome_command_makeDamageForCurrentTarget());
            } else {
                // In range but unable to attack yet, so the creature stops and waits.
                iTween.Stop(gameObject);
            }
        } else if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).cellForward > -4 && ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isMadness && 
            !((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isForwardGoing) {
            if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isMoving) {
                this.makeStepBackward();
            }
        } else if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).cellForward <= 8 && ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isForwardGoing) {
            if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isMoving) {
                this.makeStepForward();
            }
        } else if (Global._battleEmeralds.ContainsKey(((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).row.ToString()) && RuntimeServices.ToBool((Global._battleEmeralds[((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).row.ToString()] as Hashtable)["exists"]) && 
            ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).cellForward > 8) {
            if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isMoving) {
                this.makeEmeraldOnTopOfMob();
            }
        } else if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isForwardGoing) {
            if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isMoving) {
                this.makeStepForwardToEmeraldCastle();
            }
        } else if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).cellForward > -4 && !((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isForwardGoing) {
            if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isMoving) {
                this.makeStepBackward();
            }
        } else if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).cellForward <= -4 && 
            !((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isForwardGoing) {
            // Marks the carried emerald as no longer on the field before the creature disappears.
            if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isEmerald) {
                (Global._battleEmeralds[((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).row.ToString()] as Hashtable)["onthefield"] = false;
            }
            ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isMoving = false;
            // Stops the tween and sets isDead so that Update and the coroutines stop acting on the
            // creature.
            iTween.Stop(gameObject);
            ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isDead = true;
            // Object.Destroy takes effect at the end of the frame, so gameObject is still readable
            // for the _mobs removal that follows.
            UnityEngine.Object.Destroy(gameObject);
            (Global._mobs[((s_NpcParams)gameObject
                        .GetComponent(typeof(s_NpcParams))).row.ToString()] as Hashtable).Remove(gameObject.name);
        }
        // Runs after every branch. Once a carrier walking back reaches cell -1 or lower, the row's
        // emerald counts as off the field.
        if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).cellForward <= -1 && 
            !((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isForwardGoing && ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isEmerald) {
            (Global._battleEmeralds[((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).row.ToString()] as Hashtable)["onthefield"] = false;
        }
        // Re-rolls the next interval, so min and max can vary the tick rate.
        automaticMashineIntervalReal = UnityEngine.Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);
    }
    
    /// <summary>
    /// Takes the row's emerald. It clears "exists", destroys the emerald object, turns the creature
    /// back, attaches a carried emerald 6 units above it, applies the one-time slowdown, and starts
    /// the first step back.
    /// </summary>
    private void makeEmeraldOnTopOfMob()
    {
        (Global._battleEmeralds[((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).row.ToString()] as Hashtable)["exists"] = false;
        UnityEngine.Object.Destroy((UnityEngine.Object)RuntimeServices.Coerce((Global._battleEmeralds[((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).row.ToString()] as Hashtable)["go"], typeof(UnityEngine.Object)));
        ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isForwardGoing = false;
        ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isEmerald = true;
        _someEmerald = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("common_emerald"), UnityEngine.Vector3.zero, Quaternion.identity);
        _someEmerald.transform.parent = gameObject.transform;
        _someEmerald.transform.localPosition = new UnityEngine.Vector3(0, 6, 0);
        // Runs once per creature. Example: walkSpeed 3 becomes 2, etalonWalkSpeed becomes 2 so
        // tower slows restore to the slowed speed, and with a 30% ice slow someFreezeWalkSpeed
        // becomes 1.4.
        if (!_isSpeedWasSlowed) {
            _isSpeedWasSlowed = true;
            ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).walkSpeed = ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).walkSpeed / 1.5f;
            ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).etalonWalkSpeed = ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).walkSpeed;
            ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).someFreezeWalkSpeed = ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).walkSpeed - ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).walkSpeed * Global._icetower_percentslowage / 100f;
        }
        // Begins the return at once instead of waiting for the next tick.
        this.makeStepBackward();
    }
    
    /// <summary>
    /// Moves straight at the target over distance / walkSpeed seconds. Example: 6 units at speed 2
    /// gives a 3-second tween. Ticks restart it every interval, so it follows a moving target.
    /// </summary>
    private void makeStepToAttackingTarget()
    {
        ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isMoving = true;
        // Any earlier tween is stopped first so two MoveTo calls do not compete.
        iTween.Stop(gameObject);
        UnityEngine.Vector3 realTargetPosition = _aiCurrentTarget.transform.position;
        float realDistance = UnityEngine.Vector3.Distance(realTargetPosition, gameObject.transform.position);
        // The look point keeps the creature's own y, so it only turns around the vertical axis.
        gameObject.transform.LookAt(new UnityEngine.Vector3(realTargetPosition.x, gameObject.transform
            .position.y, realTargetPosition.z));
        iTween.MoveTo(gameObject, iTween.Hash("x", realTargetPosition.x, "y", realTargetPosition.y, 
                    "z", realTargetPosition.z, "time", realDistance * 1f / (((s_NpcParams)gameObject
                            .GetComponent(typeof(s_NpcParams))).walkSpeed * 1f), "delay", 0, "easetype", "linear"));
        // A walk animation after the jump and a run animation before it. A dead creature keeps its
        // death animation.
        if (isFirstTowerHasBeenJumped) {
            if (!((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isDead) {
                ((s_CreatureFrogAnimationController)gameObject.GetComponent(typeof(s_CreatureFrogAnimationController)))
                    .setWalkAnimation();
            }
        } else if (!((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isDead) {
            ((s_CreatureFrogAnimationController)gameObject.GetComponent(typeof(s_CreatureFrogAnimationController)))
                .setRunAnimation();
        }
    }
    
    /// <summary>
    /// If the row's emerald is still on the field, the creature makes it explode and clears the
    /// flag. Otherwise it walks to a fixed world point and may end the battle.
    /// </summary>
    private void makeStepForwardToEmeraldCastle()
    {
        // The explode path runs once per emerald, because the flag is cleared before the message
        // is sent.
        if (RuntimeServices.ToBool((Global._battleEmeralds[((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).row.ToString()] as Hashtable)["onthefield"])) {
            // This stamp opens a 4-second window in which the lose message below is held back.
            Global._letNotLooseBattleTime = Time.time;
            (Global._battleEmeralds[((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).row.ToString()] as Hashtable)["onthefield"] = false;
            // Passes the row so the game controller acts on this row's emerald.
            Global.globalBus.SendMessage("c_GameController_Battle_command_LetEmeraldExplodeOnBattleRow", ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams)))
                .row);
        } else {
            ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isMoving = true;
            iTween.Stop(gameObject);
            // A fixed target in world space, independent of row or cell.
            UnityEngine.Vector3 realTargetPosition = new UnityEngine.Vector3(-0.9429848f, 0, 15.65416f);
            float realDistance = UnityEngine.Vector3.Distance(realTargetPosition, gameObject.transform.position);
            gameObject.transform.LookAt(new UnityEngine.Vector3(realTargetPosition.x, gameObject.transform
                .position.y, realTargetPosition.z));
            // Tween time is distance / walkSpeed, the same as for the other moves.
            iTween.MoveTo(gameObject, iTween.Hash("x", realTargetPosition.x, "y", realTargetPosition.y, "z", realTargetPosition.z, "time", realDistance * 
                            1f / (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).walkSpeed * 1f), "delay", 0, "easetype", "linear"));
            if (isFirstTowerHasBeenJumped) {
                if (!((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isDead) {
                    ((s_CreatureFrogAnimationController)gameObject.GetComponent(typeof(s_CreatureFrogAnimationController)))
                        .setWalkAnimation();
                }
            } else if (!((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isDead) {
                ((s_CreatureFrogAnimationController)gameObject.GetComponent(typeof(s_CreatureFrogAnimationController)))
                    .setRunAnimation();
            }
            // Sends the lose message only when no fade-down is running and more than 4 seconds
            // have passed since the last explosion stamp. Example: an explosion at t=10 holds it
            // back until just after t=14.
            if (!Global._isFadeDownCounterForLooseBattleGame && !(Time.time - Global._letNotLooseBattleTime <= 4)) {
                Global.globalBus.SendMessage("c_GameController_Battle_command_LetLooseBattleGame");
            }
        }
    }
    
    /// <summary>
    /// Tweens to the centre of the next tile in the row. A scared creature targets its current tile
    /// instead, so it does not advance.
    /// </summary>
    private void makeStepForward()
    {
        ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isMoving = true;
        iTween.Stop(gameObject);
        // Example: row 2, cellForward 5 targets tile (2, 6), or (2, 5) when scared.
        UnityEngine.Vector3 realTargetPosition = Global.getVector3OfTileByRowCol(((s_NpcParams)gameObject
            .GetComponent(typeof(s_NpcParams))).row, ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams)))
            .cellForward + (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isScared ? 0 : 1), false, false);
        float realDistance = UnityEngine.Vector3.Distance(realTargetPosition, gameObject.transform.position);
        gameObject.transform.LookAt(new UnityEngine.Vector3(realTargetPosition.x, gameObject.transform
            .position.y, realTargetPosition.z));
        // Time is distance / walkSpeed, so a changed walkSpeed takes effect on the next tick's
        // tween.
        iTween.MoveTo(gameObject, iTween.Hash("x", realTargetPosition.x, "y", realTargetPosition.y, 
                    "z", realTargetPosition.z, "time", realDistance * 1f / (((s_NpcParams)gameObject
                            .GetComponent(typeof(s_NpcParams))).walkSpeed * 1f), "delay", 0, "easetype", "linear"));
        if (isFirstTowerHasBeenJumped) {
            if (!((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isDead) {
                ((s_CreatureFrogAnimationController)gameObject.GetComponent(typeof(s_CreatureFrogAnimationController)))
                    .setWalkAnimation();
            }
        } else if (!((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isDead) {
            ((s_CreatureFrogAnimationController)gameObject.GetComponent(typeof(s_CreatureFrogAnimationController)))
                .setRunAnimation();
        }
    }
    
    /// <summary>
    /// Mirror of makeStepForward toward cellForward - 1. It always uses the walk animation, because
    /// walking back only happens after the jump, the hand drop or madness, or while carrying.
    /// </summary>
    private void makeStepBackward()
    {
        ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isMoving = true;
        iTween.Stop(gameObject);
        // Example: row 2, cellForward 5 targets tile (2, 4), or (2, 5) when scared.
        UnityEngine.Vector3 realTargetPosition = Global.getVector3OfTileByRowCol(((s_NpcParams)gameObject
            .GetComponent(typeof(s_NpcParams))).row, ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams)))
            .cellForward - (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isScared ? 0 : 1), false, false);
        float realDistance = UnityEngine.Vector3.Distance(realTargetPosition, gameObject.transform.position);
        gameObject.transform.LookAt(new UnityEngine.Vector3(realTargetPosition.x, gameObject.transform
            .position.y, realTargetPosition.z));
        iTween.MoveTo(gameObject, iTween.Hash("x", realTargetPosition.x, "y", realTargetPosition.y, 
                    "z", realTargetPosition.z, "time", realDistance * 1f / (((s_NpcParams)gameObject
                            .GetComponent(typeof(s_NpcParams))).walkSpeed * 1f), "delay", 0, "easetype", "linear"));
        if (!((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isDead) {
            ((s_CreatureFrogAnimationController)gameObject.GetComponent(typeof(s_CreatureFrogAnimationController)))
                .setWalkAnimation();
        }
    }
    
    /// <summary>
    /// Recomputes cellForward from the creature's position. When the cell changes, it moves the old
    /// value into cellBackward and checks for a dropped emerald on the new cell of the same row to
    /// pick up.
    /// </summary>
    private void calculateCurrentCells()
    {
        // The sample point is x minus xcenteroffset when walking forward and x plus it when
        // walking back. Example: x=20, offset 1.3 samples x=18.7 forward and x=21.3 back.
        UnityEngine.Vector3 gp = gameObject.transform.position;
        int curCell = Global.getCellByVector3(new UnityEngine.Vector3(gp.x - ((s_NpcParams)gameObject
            .GetComponent(typeof(s_NpcParams))).xcenteroffset * (!((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams)))
            .isForwardGoing ? -1 : 1), gameObject.transform.position.y, gameObject.transform
            .position.z), false);
        // Pickup and cellBackward only update on a change of cell, not on every tick.
        if (curCell != ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).cellForward) {
            ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).cellBackward = ((s_NpcParams)((GameObject)
                        gameObject).GetComponent(typeof(s_NpcParams))).cellForward;
            // Scans every dropped emerald that getToDeath registered.
            IEnumerator iterator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(Global._battleEmeraldBotles);
            while (iterator.MoveNext()) {
                DictionaryEntry nuIterator = (DictionaryEntry)iterator.Current;
                // A match needs a live entry whose "mesh" child sits on the new cell and on this
                // creature's row.
                if (!RuntimeServices.EqualityOperator(nuIterator.Value, null) && ((s_EmeraldParams)(nuIterator.Value as GameObject)
                            .transform.Find("mesh").GetComponent(typeof(s_EmeraldParams))).cell == curCell && ((s_EmeraldParams)(nuIterator.Value as GameObject)
                        .transform.Find("mesh").GetComponent(typeof(s_EmeraldParams))).row == ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).row) {
                    ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).cellForward = curCell;
                    ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isForwardGoing = false;
                    ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isEmerald = true;
                    // Picking up turns the creature back and attaches the same carried emerald
                    // visual as makeEmeraldOnTopOfMob, but without the one-time slowdown.
                    _someEmerald = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("common_emerald"), UnityEngine.Vector3.zero, 
                        Quaternion.identity);
                    _someEmerald.transform.parent = gameObject.transform;
                    _someEmerald.transform.localPosition = new UnityEngine.Vector3(0, 6, 0);
                    ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).cellForward = curCell;
                    // The dropped emerald is destroyed, while its entry stays in
                    // _battleEmeraldBotles.
                    UnityEngine.Object.Destroy((UnityEngine.Object)RuntimeServices.Coerce(nuIterator.Value, typeof(UnityEngine.Object)));
                    UnityScript.Lang.UnityRuntimeServices.Update(iterator, nuIterator);
                    // Stops at the first match, so one emerald is taken per cell change.
                    break;
                }
            }
        }
        ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).cellForward = curCell;
    }
    
    /// <summary>
    /// Each frame it either does nothing, holds still for the tutorial, or runs the timers for
    /// ticks, attack cooldown, death check and idle sound.
    /// </summary>
    public virtual void Update()
    {
        // Not in automatic mode, dead, or dropping the hand: nothing runs, and the life check also
        // waits until automatic mode resumes.
        if (!isAutomaticMode || ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isDead || 
            isDroppingHand) {
        }  else if (Global._isTutorial_woodsoldier_stop) {
            iTween.Stop(gameObject);
            ((s_CreatureFrogAnimationController)gameObject.GetComponent(typeof(s_CreatureFrogAnimationController))).setIdleAnimation();
        } else {
            // Strictly greater than the interval, so with 0.2 a tick needs just over 0.2 seconds
            // of elapsed time.
            if (Time.time - lastAutomaticMashineTime > automaticMashineIntervalReal) {
                this.aiStateMashine();
                lastAutomaticMashineTime = Time.time;
            }
            // Example: speedAttack 1.5 and an "attack" clip of 0.8 let the next attack start 2.3
            // seconds after the previous one began.
            if (!creatureCanAttack && Time.time - creatureCanAttackTime > ((s_NpcParams)gameObject
                .GetComponent(typeof(s_NpcParams))).speedAttack + ((s_CreatureFrogAnimationController)((GameObject)
                        gameObject).GetComponent(typeof(s_CreatureFrogAnimationController))).animationt["attack"].length) {
                creatureCanAttack = true;
                creatureCanAttackTime = Time.time;
            }
            // getToDeath sets isDead before its first yield, so the next frame's isDead gate stops
            // Update from starting it again.
            if (Time.time - deathCheckTime > 0.2f) {
                if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).life_CUR <= 0) {
                    StartCoroutine(this.getToDeath());
                }
                deathCheckTime = Time.time;
            }
            // Idle sounds play only while the creature is moving. The timer resets even when it is
            // not moving.
            if (Time.time - lastIdleMusikTime > 20) {
                lastIdleMusikTime = Time.time;
                if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isMoving) {
                    Global._playSound(gameObject, "sound_obj_npcs_npc_froggnome_frogidle");
                    Global._playSound(gameObject, "sound_obj_npcs_npc_froggnome_rideridle");
                }
            }
        }
    }
    
    /// <summary>
    /// Hit reaction. It is ignored while frozen, already hit or dropping the hand, and mid-jump
    /// (when the two jump flags disagree). It stops the creature, plays a long or short hit clip,
    /// waits, resumes, waits a recovery time, and then accepts hits again.
    /// </summary>
    public virtual IEnumerator s_AI_npc_FrogGnome_command_gethitstrike(bool isCrit)
    {
        if (!isFreezed && !isUnderStrike && !isDroppingHand) {
            // Passes only when both jump flags are false (before the jump) or both are true (after
            // it).
            if (!isFirstTowerHasBeenJumped && !isFirstTowerHasBeenJumpedFlag || isFirstTowerHasBeenJumped && isFirstTowerHasBeenJumpedFlag) {
                isUnderStrike = true;
                ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isMoving = false;
                // Stops ticks so the state machine does not restart a tween during the hit.
                s_AI_npc_FrogGnome_command_StopBeAutomaticBoy();
                iTween.Stop(gameObject);
                // A critical hit plays the full hit clip. The wait ends 0.6 seconds before the
                // clip does. Example: a 1.5-second clip waits 0.9 seconds when not slowed.
                if (isCrit) {
                    ((s_CreatureFrogAnimationController)gameObject.GetComponent(typeof(s_CreatureFrogAnimationController))).StartCoroutine(((s_CreatureFrogAnimationController)(
                                RuntimeServices.Coerce(gameObject.GetComponent(typeof(s_CreatureFrogAnimationController)), typeof(s_CreatureFrogAnimationController)))).setHitAnimation());
                    float realanimlengthFULL = ((s_CreatureFrogAnimationController)gameObject.GetComponent(typeof(s_CreatureFrogAnimationController)))
                        .animationt[!hasHand ? "hit" : "hitfrog"].length;
                    // While tower-slowed, the clip length and the 0.6 offset are both stretched by
                    // the ice-tower percentage, matching the slower animation.
                    if (someFreezeStack.length > 0) {
                        realanimlengthFULL = Global.addPercentOfNumber(realanimlengthFULL, Global._icetower_percentslowage);
                    }
                    yield return new WaitForSeconds(realanimlengthFULL - (someFreezeStack.length <= 0 ? 0.6f : Global.addPercentOfNumber(
                                0.6f, Global._icetower_percentslowage)));
                } else {
                    ((s_CreatureFrogAnimationController)gameObject.GetComponent(typeof(s_CreatureFrogAnimationController))).StartCoroutine(((s_CreatureFrogAnimationController)(
                                RuntimeServices.Coerce(gameObject.GetComponent(typeof(s_CreatureFrogAnimationController)), typeof(s_CreatureFrogAnimationController)))).setHitShortAnimation());
                    // The short clip is waited out in full, with no offset.
                    float realanimlengthSHORT = ((s_CreatureFrogAnimationController)gameObject.GetComponent(typeof(s_CreatureFrogAnimationController)))
                        .animationt[!hasHand ? "hitshort" : "hitshortfrog"].length;
                    if (someFreezeStack.length > 0) {
                        realanimlengthSHORT = Global.addPercentOfNumber(realanimlengthSHORT, Global._icetower_percentslowage);
                    }
                    yield return new WaitForSeconds(realanimlengthSHORT);
                }
                // Stays stopped if a freeze or sleep began during the wait.
                if (!isFreezed) {
                    s_AI_npc_FrogGnome_command_BeginBeAutomaticBoy();
                }
                if (!isFreezed) {
                    ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isMoving = true;
                }
                // Recovery time: 0.7 seconds, stretched when tower-slowed. Only after it can
                // another hit land.
                yield return new WaitForSeconds(someFreezeStack.length <= 0 ? 0.7f : Global.addPercentOfNumber(0.7f, Global._icetower_percentslowage));
                if (!isFreezed) {
                    ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isMoving = true;
                }
                isUnderStrike = false;
            }
        }
    }
    
    /// <summary>
    /// The creature loses its rider's hand. It blocks Update and hits, marks the tower jump as
    /// done, plays the destroy clip, then resumes with a new centre offset, the one-time slowdown
    /// and the walk animation. A frozen creature ignores it.
    /// </summary>
    public virtual IEnumerator s_AI_npc_FrogGnome_command_dropoffhand()
    {
        if (!isFreezed) {
            ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isMoving = false;
            isDroppingHand = true;
            s_AI_npc_FrogGnome_command_StopBeAutomaticBoy();
            hasHand = false;
            // Both jump flags become true, so the jump branch in aiStateMashine no longer fires
            // and hit checks treat the creature as past the jump.
            isFirstTowerHasBeenJumped = true;
            isFirstTowerHasBeenJumpedFlag = true;
            iTween.Stop(gameObject);
            ((s_CreatureFrogAnimationController)gameObject.GetComponent(typeof(s_CreatureFrogAnimationController))).StartCoroutine(((s_CreatureFrogAnimationController)gameObject.GetComponent(typeof(s_CreatureFrogAnimationController))).setDestroyAnimation(someFreezeStack.length));
            // Waits 0.6 seconds less than "deathfrog", with both values stretched when
            // tower-slowed.
            float realanimlength = ((s_CreatureFrogAnimationController)gameObject.GetComponent(typeof(s_CreatureFrogAnimationController))).animationt["deathfrog"].length;
            if (someFreezeStack.length > 0) {
                realanimlength = Global.addPercentOfNumber(realanimlength, Global._icetower_percentslowage);
            }
            yield return new WaitForSeconds(realanimlength - (someFreezeStack.length <= 0 ? 0.6f : Global.addPercentOfNumber(
                        0.6f, Global._icetower_percentslowage)));
            ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).xcenteroffset = 1.3f;
            // Same one-time slowdown as in makeEmeraldOnTopOfMob, so a creature that already
            // slowed is not slowed twice.
            if (!_isSpeedWasSlowed) {
                _isSpeedWasSlowed = true;
                ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).walkSpeed = ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).walkSpeed / 1.5f;
                ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).etalonWalkSpeed = ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).walkSpeed;
                ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).someFreezeWalkSpeed = ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).walkSpeed - ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).walkSpeed * Global._icetower_percentslowage / 100f;
            }
            if (!((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isDead) {
                ((s_CreatureFrogAnimationController)gameObject.GetComponent(typeof(s_CreatureFrogAnimationController))).setWalkAnimation();
            }
            // Ticks resume before the recovery wait, but isDroppingHand keeps Update idle until
            // the end.
            s_AI_npc_FrogGnome_command_BeginBeAutomaticBoy();
            if (!isFreezed) {
                ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isMoving = true;
            }
            // Recovery time: 0.7 seconds, stretched when tower-slowed.
            yield return new WaitForSeconds(someFreezeStack.length <= 0 ? 0.7f : Global.addPercentOfNumber(0.7f, Global._icetower_percentslowage));
            if (!isFreezed) {
                ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isMoving = true;
            }
            // From here on, Update ticks again and hits are accepted.
            isDroppingHand = false;
        }
    }

    /// <summary>
    /// Death sequence. It marks the creature dead, removes the carried emerald, drops a pickup if
    /// it was carrying one, plays the death clip, then unregisters the creature and hands it to a
    /// delayed destroyer.
    /// </summary>
    private IEnumerator getToDeath()
    {
        ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isDead = true;
        ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isMoving = false;
        // DestroyImmediate removes the visual in this frame, before the replacement pickup is
        // created.
        if (_someEmerald != null) {
            UnityEngine.Object.DestroyImmediate(_someEmerald);
        }
        // A pickup is dropped only when the creature carried an emerald and _emeraldsSteps for its
        // row is false.
        if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isEmerald && !RuntimeServices.ToBool(
                        Global._emeraldsSteps[((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).row.ToString()])) {
            // World position from the creature's cell and row. Example: cellForward 3, row 2 gives
            // (41 - 12, 0.4, 23 - 8) = (29, 0.4, 15).
            GameObject someEmerald = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("common_emeraldback"), new UnityEngine.Vector3(41 - (
                            (s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).cellForward * 4, 0.4f, 23 - ((s_NpcParams)gameObject
                                .GetComponent(typeof(s_NpcParams))).row * 4), Quaternion.identity);
            ((s_EmeraldParams)((someEmerald.transform.Find("mesh"))).GetComponent(typeof(s_EmeraldParams))).row = ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).row;
            ((s_EmeraldParams)((someEmerald.transform.Find("mesh"))).GetComponent(typeof(s_EmeraldParams))).cell = ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).cellForward;
            // Hashtable.Add throws if the key is already present. The name is two integers drawn
            // from 1111 to 9998, so a repeat is unlikely.
            someEmerald.name = "emerald_" + UnityEngine.Random.Range(
                            1111, 9999).ToString() + "_" + UnityEngine.Random.Range(1111, 9999).ToString();
            Global._battleEmeraldBotleHoverToons.Add(someEmerald.name, 
                (s_EmeraldHoverToon)((someEmerald.transform.Find("mesh")).gameObject.GetComponent(typeof(s_EmeraldHoverToon))));
            Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[]{"newbattleemerald", 
                        someEmerald}));
            // Registered where calculateCurrentCells looks, so another mob reaching this cell
            // picks it up.
            Global._battleEmeraldBotles.Add(someEmerald.name, someEmerald);
            Global.globalBus.SendMessage("c_GameController_Battle_dropEmeraldTutorial", someEmerald);
        }
        // Clears the freeze and resets animation speed to 1, so the death clip plays normally even
        // on a frozen or slowed creature.
        if (gameObject != null) {
            isFreezed = false;
            ((s_CreatureFrogAnimationController)gameObject.GetComponent(typeof(s_CreatureFrogAnimationController))).setSpeedForAnimations(1f);
        }
        iTween.Stop(gameObject);
        ((s_CreatureFrogAnimationController)gameObject.GetComponent(typeof(s_CreatureFrogAnimationController)))
            .setDeathAnimation();
        // Waits one second past the "death" clip before cleaning up.
        yield return new WaitForSeconds(((s_CreatureFrogAnimationController)gameObject.GetComponent(typeof(s_CreatureFrogAnimationController)))
            .animationt["death"].length + 1);
        GameObject somebspGO = Global.TraverseHierarchy(gameObject.transform, "bspdummy");
        if (somebspGO != null) {
            UnityEngine.Object.DestroyImmediate(somebspGO);
        }
        (Global._mobs[((s_NpcParams)gameObject
                    .GetComponent(typeof(s_NpcParams))).row.ToString()] as Hashtable).Remove(gameObject.name);
        // Another 3 seconds, then destruction is handed to Global.AnimationDeathWaiterDestroyer
        // with 5.
        yield return new WaitForSeconds(3);
        Global.AnimationDeathWaiterDestroyer(gameObject, 5);
        if (test_tile1 != null) {
            UnityEngine.Object.DestroyImmediate(test_tile1);
        }
        if (test_tile2 != null) {
            UnityEngine.Object.DestroyImmediate(test_tile2);
        }
    }
    
    /// <summary>
    /// Scans this row's mobs for another live mob under madness, on the current cell or the next
    /// one in the walking direction, at cell -1 or beyond. Returns the first match in table order,
    /// or null.
    /// </summary>
    public virtual GameObject getOnDistanceMadnessEnemyForDamaging()
    {
        GameObject target = null;
        Hashtable rowc = ((Hashtable)RuntimeServices.Coerce(Global._mobs[
                        ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).row.ToString()], 
                    typeof(Hashtable)));
        IEnumerator iterator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(rowc);
        while (iterator.MoveNext()) {
            DictionaryEntry realEnemy = (DictionaryEntry)iterator.Current;
            // Entries whose "go" is null are skipped.
            if (!RuntimeServices.EqualityOperator((realEnemy.Value as Hashtable)["go"], null)) {
                int enemyCellForChecking = ((s_NpcParams)((realEnemy.Value as Hashtable)[
                            "go"] as GameObject).GetComponent(typeof(s_NpcParams))).cellForward;
                UnityScript.Lang.UnityRuntimeServices.Update(iterator, realEnemy);
                bool enemyIsDead = ((s_NpcParams)((realEnemy.Value as Hashtable)["go"] as GameObject)
                    .GetComponent(typeof(s_NpcParams))).isDead;
                UnityScript.Lang.UnityRuntimeServices.Update(iterator, realEnemy);
                bool enemyIsMadness = ((s_NpcParams)((realEnemy.Value as Hashtable)["go"] as GameObject)
                    .GetComponent(typeof(s_NpcParams))).isMadness;
                UnityScript.Lang.UnityRuntimeServices.Update(iterator, realEnemy);
                string cura = ((realEnemy.Value as Hashtable)[
                        "go"] as GameObject).name;
                UnityScript.Lang.UnityRuntimeServices.Update(iterator, realEnemy);
                // Skips itself by GameObject name.
                if (cura != gameObject.name) {
                    // Walking back, it looks at cellForward and cellForward - 1. Example: cell 5
                    // matches mobs on 5 or 4.
                    if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isForwardGoing == false) {
                        if (!enemyIsDead) {
                            if (enemyIsMadness) {
                                if (enemyCellForChecking == ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).cellForward || enemyCellForChecking == ((s_NpcParams)((GameObject)
                                            gameObject).GetComponent(typeof(s_NpcParams))).cellForward - 1) {
                                    // Mobs at cell -2 or lower are ignored.
                                    if (enemyCellForChecking >= -1) {
                                        object somebigattackingtower = (realEnemy.Value as Hashtable)[
                                            "go"];
                                        target = (GameObject)RuntimeServices.Coerce(somebigattackingtower, typeof(GameObject));
                                        break;
                                    }
                                }
                            }
                        }
                    } else if (!enemyIsDead) {
                        // Walking forward, it looks at cellForward and cellForward + 1. Example:
                        // cell 5 matches mobs on 5 or 6.
                        if (enemyIsMadness) {
                            if (enemyCellForChecking == ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).cellForward || enemyCellForChecking == ((s_NpcParams)((GameObject)
                                        gameObject).GetComponent(typeof(s_NpcParams))).cellForward + 1) {
                                if (enemyCellForChecking >= -1) {
                                    object somebigattackingtower = (realEnemy.Value as Hashtable)[
                                        "go"];
                                    target = (GameObject)RuntimeServices.Coerce(somebigattackingtower, typeof(GameObject));
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
        return target;
    }
    
    /// <summary>
    /// Target search for a mad creature. It takes the first other live mob in the row that is not
    /// under madness, on cellForward or cellForward - 1 and at cell -1 or beyond. The side checked
    /// does not depend on direction.
    /// </summary>
    public virtual GameObject getOnDistanceNotMadnessEnemyForDamaging()
    {
        GameObject target = null;
        Hashtable rowc = ((Hashtable)RuntimeServices.Coerce(Global._mobs[
                        ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).row.ToString()], 
                    typeof(Hashtable)));
        IEnumerator iterator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(rowc);
        while (iterator.MoveNext()) {
            DictionaryEntry realEnemy = (DictionaryEntry)iterator.Current;
            if (!RuntimeServices.EqualityOperator((realEnemy.Value as Hashtable)["go"], null)) {
                int enemyCellForChecking = ((s_NpcParams)((realEnemy.Value as Hashtable)[
                            "go"] as GameObject).GetComponent(typeof(s_NpcParams))).cellForward;
                UnityScript.Lang.UnityRuntimeServices.Update(iterator, realEnemy);
                bool enemyIsDead = ((s_NpcParams)((realEnemy.Value as Hashtable)["go"] as GameObject)
                    .GetComponent(typeof(s_NpcParams))).isDead;
                UnityScript.Lang.UnityRuntimeServices.Update(iterator, realEnemy);
                bool enemyIsMadness = ((s_NpcParams)((realEnemy.Value as Hashtable)["go"] as GameObject)
                    .GetComponent(typeof(s_NpcParams))).isMadness;
                UnityScript.Lang.UnityRuntimeServices.Update(iterator, realEnemy);
                string cura = ((realEnemy.Value as Hashtable)[
                        "go"] as GameObject).name;
                UnityScript.Lang.UnityRuntimeServices.Update(iterator, realEnemy);
                // Excludes itself, dead mobs and other mad mobs in one test.
                if (cura != gameObject.name && !enemyIsDead && !enemyIsMadness) {
                    // Example: cell 5 matches non-mad mobs on 5 or 4.
                    if (enemyCellForChecking == ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).cellForward || 
                        enemyCellForChecking == ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).cellForward - 1) {
                        if (enemyCellForChecking >= -1) {
                            object somebigattackingtower = (realEnemy.Value as Hashtable)[
                                "go"];
                            target = (GameObject)RuntimeServices.Coerce(somebigattackingtower, typeof(GameObject));
                            break;
                        }
                    }
                }
            }
        }
        return target;
    }
    
    /// <summary>
    /// A mad creature fights only non-mad mobs and never towers. Otherwise mad mobs come first,
    /// then towers on the current tile and on the next tile in the walking direction. Returns null
    /// when nothing qualifies.
    /// </summary>
    public virtual GameObject getOnDistanceEnemyForDamaging()
    {
        if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isMadness) {
            GameObject notmadnessenemy = this.getOnDistanceNotMadnessEnemyForDamaging();
            // Returns the same value as notmadnessenemy, null included.
            return notmadnessenemy != null ? notmadnessenemy : null;
        }
        GameObject madnessenemy = this.getOnDistanceMadnessEnemyForDamaging();
        if (madnessenemy != null) {
            return madnessenemy;
        }
        // ixx 0 is checked before 1, so a tower on the current tile wins over one a tile ahead.
        for (int ixx = 0; ixx <= 1; ixx++) {
            string enemyhashString = this.getOnDistanceEnemyForDamagingSubSome(ixx);
            // Tower keys have the form "row_cell". A missing key means no tower on that tile.
            if (Global._towers.ContainsKey(enemyhashString)) {
                object somebigattackingtower = (Global._towers[enemyhashString] as Hashtable)[
                    "go"];
                GameObject realenemy = (GameObject)RuntimeServices.Coerce(somebigattackingtower, typeof(GameObject));
                // A tower marked dead is passed over, and the next distance is checked.
                if (realenemy != null && !((s_CardParams)realenemy.GetComponent(typeof(s_CardParams))).isDead) {
                    return realenemy;
                }
            }
        }
        return null;
    }
    
    /// <summary>
    /// Builds the "row_cell" key for the tile dist steps along the walking direction. Example: row
    /// 2, cell 5 gives "2_6" forward or "2_4" backward for dist 1.
    /// </summary>
    private string getOnDistanceEnemyForDamagingSubSome(int dist)
    {
        return ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).row.ToString(
                    ) + "_" + (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).cellForward + (((s_NpcParams)((GameObject)
                                gameObject).GetComponent(typeof(s_NpcParams))).isForwardGoing ? dist : -1 * dist)).ToString();
    }
    
    /// <summary>
    /// Tweens toward a point 2 units short in x of the next tile's centre, over half the "runfrog"
    /// clip and not at walkSpeed. Example: a 1.2-second clip gives a 0.6-second tween.
    /// </summary>
    private void makeStepForward_forJump()
    {
        float spl = ((s_CreatureFrogAnimationController)gameObject.GetComponent(typeof(s_CreatureFrogAnimationController))).animationt[
                "runfrog"].length / 2;
        iTween.Stop(gameObject);
        UnityEngine.Vector3 realTargetPosition = Global.getVector3OfTileByRowCol(((s_NpcParams)gameObject
            .GetComponent(typeof(s_NpcParams))).row, ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams)))
            .cellForward + 1, false, false);
        gameObject.transform.LookAt(new UnityEngine.Vector3(realTargetPosition.x - 2, gameObject.transform.position.y, realTargetPosition.z));
        iTween.MoveTo(gameObject, iTween.Hash("x", realTargetPosition.x - 2, "y", realTargetPosition.y, 
                    "z", realTargetPosition.z, "time", spl, "delay", 0, "easetype", "linear"));
    }
    
    /// <summary>
    /// Jumps over the first tower. It halts tick-driven movement, plays the jump animation and
    /// tween, waits the whole "runfrog" clip, applies the one-time slowdown, and then marks the
    /// jump done.
    /// </summary>
    public virtual IEnumerator s_AI_npc_FrogGnome_command_makeJumpOverCurrentTarget()
    {
        ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isMoving = false;
        ((s_CreatureFrogAnimationController)gameObject.GetComponent(typeof(s_CreatureFrogAnimationController))).StartCoroutine(((s_CreatureFrogAnimationController)(
                    RuntimeServices.Coerce(gameObject.GetComponent(typeof(s_CreatureFrogAnimationController)), typeof(s_CreatureFrogAnimationController)))).setJumpAnimation());
        // The tween covers only the first half of the wait, so the creature lands and stays put
        // for the rest.
        makeStepForward_forJump();
        yield return new WaitForSeconds(((s_CreatureFrogAnimationController)gameObject.GetComponent(typeof(s_CreatureFrogAnimationController)))
            .animationt["runfrog"].length);
        if (!_isSpeedWasSlowed) {
            _isSpeedWasSlowed = true;
            ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).walkSpeed = ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).walkSpeed / 1.5f;
            ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).etalonWalkSpeed = ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).walkSpeed;
            ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).someFreezeWalkSpeed = ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).walkSpeed - ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).walkSpeed * Global._icetower_percentslowage / 100f;
        }
        // Together with the flag set in aiStateMashine, both jump flags are now true, so the jump
        // branch stops matching and later hits are accepted.
        isFirstTowerHasBeenJumped = true;
        // A creature frozen mid-jump did not get its animation stopped by the freeze spell, so the
        // animation is stopped here instead.
        if (!isFreezed) {
            ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isMoving = true;
        } else {
            ((s_CreatureFrogAnimationController)gameObject.GetComponent(typeof(s_CreatureFrogAnimationController))).setSpeedForAnimations(0);
        }
    }
    
    /// <summary>
    /// Attack. It plays the attack clip, waits until 0.2 seconds before it ends, resumes moving,
    /// and then deals damage if a target is still set and the creature is not frozen. A freeze
    /// during the wait cancels the damage.
    /// </summary>
    public virtual IEnumerator s_AI_npc_FrogGnome_command_makeDamageForCurrentTarget()
    {
        if (_aiCurrentTarget != null && !isFreezed) {
            ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isMoving = false;
            ((s_CreatureFrogAnimationController)gameObject.GetComponent(typeof(s_CreatureFrogAnimationController)))
                .setIdleAttackAnimation();
            ((s_CreatureFrogAnimationController)gameObject.GetComponent(typeof(s_CreatureFrogAnimationController))).StartCoroutine(((s_CreatureFrogAnimationController)(
                        RuntimeServices.Coerce(gameObject.GetComponent(typeof(s_CreatureFrogAnimationController)), typeof(s_CreatureFrogAnimationController)))).setAttackAnimation());
            // Ticks keep running during this wait, so _aiCurrentTarget may be a different object
            // afterwards.
            yield return new WaitForSeconds(((s_CreatureFrogAnimationController)gameObject.GetComponent(typeof(s_CreatureFrogAnimationController)))
                .animationt["attack"].length - 0.2f);
            if (!isFreezed) {
                ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isMoving = true;
            }
            if (_aiCurrentTarget != null && !isFreezed) {
                // Float Range floored to an int. Example: min 4 and max 7 give 4, 5 or 6, and 7
                // only when the roll lands exactly on the maximum.
                int damage = (int)Mathf.FloorToInt(UnityEngine.Random.Range(((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).damage_MIN, 
                            ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).damage_MAX));
                // The drummer bonus is applied before the barrier absorbs damage, so the barrier
                // works on the boosted value.
                damage = Global.addDamageBonusFromDrummer(damage);
                damage = Global.absorbDamageForSpellMagicBarrier(damage);
                attackRealTarget(damage);
            }
        }
    }
    /// <summary>
    /// Subtracts damage from the target's life. It uses s_NpcParams when there is no s_CardParams,
    /// the linked palingGO card when the card has isPaling, and otherwise the card itself. Life is
    /// not clamped, so it can go below zero.
    /// </summary>
    private void attackRealTarget(int damage)
    {
        if (_aiCurrentTarget != null) {
            // Mobs carry no s_CardParams, so a missing card marks the target as a mob.
            if ((s_CardParams)_aiCurrentTarget.GetComponent(typeof(s_CardParams)) == null) {
                ((s_NpcParams)_aiCurrentTarget.GetComponent(typeof(s_NpcParams))).life_CUR = ((s_NpcParams)_aiCurrentTarget
                    .GetComponent(typeof(s_NpcParams))).life_CUR - damage;
            } else if (((s_CardParams)_aiCurrentTarget
                .GetComponent(typeof(s_CardParams))).isPaling) {
                ((s_CardParams)((s_CardParams)_aiCurrentTarget.GetComponent(typeof(s_CardParams))).palingGO
                    .GetComponent(typeof(s_CardParams))).life_CUR = ((s_CardParams)((s_CardParams)_aiCurrentTarget.GetComponent(
                                typeof(s_CardParams))).palingGO.GetComponent(typeof(s_CardParams))).life_CUR - damage;
            } else {
                ((s_CardParams)_aiCurrentTarget.GetComponent(typeof(s_CardParams))).life_CUR = ((s_CardParams)_aiCurrentTarget
                    .GetComponent(typeof(s_CardParams))).life_CUR - damage;
            }
        }
    }
    
    /// <summary>
    /// Freeze spell. It stops the creature, shows an effect, waits the spell's duration, and then
    /// restores movement and animation speed, unless another freeze is still running or a sleep is
    /// active. Dead creatures are ignored.
    /// </summary>
    public virtual IEnumerator s_AI_npc_FrogGnome_SPELL_spellfreezing(Hashtable spellhash)
    {
                if (gameObject != null && !((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isDead) {
            isFreezed = true;
            ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isFrozen = true;
            // Counts this spell so overlapping freezes end together when the last one finishes.
            freezeSpellCount++;
            GameObject someFreezeFX = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellfreezing"), gameObject
                .transform.position, Quaternion.identity);
            // The effect is attached to the "HITPOINT" child with zeroed local transform, so it
            // follows the creature.
            someFreezeFX.transform.parent = Global.TraverseHierarchy(gameObject.transform, "HITPOINT").transform;
            someFreezeFX.transform.localPosition = UnityEngine.Vector3.zero;
            someFreezeFX.transform.localEulerAngles = UnityEngine.Vector3.zero;
            someFreezeFX.transform.localScale = new UnityEngine.Vector3(1, 1, 1);
            // Saves walkAnimationSpeed now so it can be restored later.
            float etalonSpeed = ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).walkAnimationSpeed;
            // The animation is stopped only when not mid-jump. A mid-jump freeze is handled when
            // the jump coroutine finishes.
            if (isFirstTowerHasBeenJumpedFlag && isFirstTowerHasBeenJumped || !isFirstTowerHasBeenJumpedFlag && !isFirstTowerHasBeenJumped) {
                ((s_CreatureFrogAnimationController)gameObject.GetComponent(typeof(s_CreatureFrogAnimationController)))
                    .setSpeedForAnimations(0);
            }
            ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isMoving = false;
            s_AI_npc_FrogGnome_command_StopBeAutomaticBoy();
            iTween.Stop(gameObject);
            // The duration is parsed with the invariant culture, so "2.5" means 2.5 seconds on any
            // system locale.
            yield return new WaitForSeconds((float)float.Parse((string)RuntimeServices.Coerce(spellhash[
                                "duration"], typeof(string)), System.Globalization.CultureInfo.InvariantCulture));
            freezeSpellCount--;
            // Another freeze is still active. Only this spell's effect is faded and destroyed, and
            // the creature stays frozen.
            if (freezeSpellCount > 0) {
                if (someFreezeFX != null) Global.TurnOffEmittersHierarchy(someFreezeFX.transform);
                if (someFreezeFX != null) Global.WaiterDestroyer(someFreezeFX, 10);
                yield break;
            }
            // A sleeping creature stays still. The sleep coroutine resumes it when the sleep ends.
            if (!((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isSlept) {
                ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isMoving = true;
            }
            if (gameObject != null) {
                if (!((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isSlept) {
                    isFreezed = false;
                }
                ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isFrozen = false;
                ((s_CreatureFrogAnimationController)gameObject.GetComponent(typeof(s_CreatureFrogAnimationController)))
                    .setSpeedForAnimations(etalonSpeed);
                // Ticks restart only when no sleep is active.
                if (!((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isSlept) {
                    s_AI_npc_FrogGnome_command_BeginBeAutomaticBoy();
                }
            }
            // Emitters are turned off first, so particles fade out before the object is destroyed
            // 10 seconds later.
            if (someFreezeFX != null) {
                Global.TurnOffEmittersHierarchy(someFreezeFX.transform);
            }
            if (someFreezeFX != null) {
                Global.WaiterDestroyer(someFreezeFX, 10);
            }
        }
    }
    
    /// <summary>
    /// Sleep for duration seconds. It works like the freeze but holds the idle animation instead of
    /// zero speed. It has no counter, so the first overlapping sleep to end clears isSlept.
    /// </summary>
    public virtual IEnumerator s_AI_npc_FrogGnome_POPPY_sleep(float duration)
    {
                // Dead creatures are ignored.
                if (gameObject != null && !((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isDead) {
            isFreezed = true;
            ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isSlept = true;
            // The sleeping effect is attached to "HITPOINT" the same way as the freeze effect.
            GameObject someFreezeFX = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellsleeping"), gameObject
                .transform.position, Quaternion.identity);
            someFreezeFX.transform.parent = Global.TraverseHierarchy(gameObject.transform, "HITPOINT").transform;
            someFreezeFX.transform.localPosition = UnityEngine.Vector3.zero;
            someFreezeFX.transform.localEulerAngles = UnityEngine.Vector3.zero;
            someFreezeFX.transform.localScale = new UnityEngine.Vector3(1, 1, 1);
            ((s_CreatureFrogAnimationController)gameObject.GetComponent(typeof(s_CreatureFrogAnimationController)))
                .setIdleAnimation();
            ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isMoving = false;
            s_AI_npc_FrogGnome_command_StopBeAutomaticBoy();
            iTween.Stop(gameObject);
            yield return new WaitForSeconds(duration);
            // An active freeze keeps the creature still. The freeze coroutine resumes it when the
            // freeze ends.
            if (!((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isFrozen) {
                ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isMoving = true;
            }
            // isFreezed is cleared only when no freeze remains, because isFreezed serves both
            // states.
            if (gameObject != null) {
                if (!((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isFrozen) {
                    isFreezed = false;
                }
                ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isSlept = false;
                // Ticks restart only when no freeze is active.
                if (!((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isFrozen) {
                    s_AI_npc_FrogGnome_command_BeginBeAutomaticBoy();
                }
            }
            if (someFreezeFX != null) {
                Global.TurnOffEmittersHierarchy(someFreezeFX.transform);
            }
            if (someFreezeFX != null) {
                Global.WaiterDestroyer(someFreezeFX, 10);
            }
        }
    }
    
    /// <summary>
    /// Tower slow. It lowers walkSpeed and animation speed for duration seconds, and pushes a stack
    /// entry that stretches hit and recovery waits. It is skipped while fully frozen or asleep.
    /// </summary>
    public virtual IEnumerator s_AI_npc_FrogGnome_TOWER_somefreeze(float duration)
    {
                if (gameObject != null && !((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isDead && !isFreezed) {
            // One entry per active slow. Overlapping slows keep the creature slowed until the last
            // entry is popped.
            someFreezeStack.Push(true);
            GameObject someFreezeFX = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellfreezing"), gameObject
                .transform.position, Quaternion.identity);
            someFreezeFX.transform.parent = Global.TraverseHierarchy(gameObject.transform, "HITPOINT").transform;
            someFreezeFX.transform.localPosition = UnityEngine.Vector3.zero;
            someFreezeFX.transform.localEulerAngles = UnityEngine.Vector3.zero;
            someFreezeFX.transform.localScale = new UnityEngine.Vector3(1, 1, 1);
            ((s_CreatureFrogAnimationController)gameObject.GetComponent(typeof(s_CreatureFrogAnimationController)))
                .setSpeedForAnimations(((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).someFreezeWalkAnimationSpeed);
            ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).walkSpeed = ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams)))
                .someFreezeWalkSpeed;
            yield return new WaitForSeconds(duration);
            // Pops this slow's entry. Normal speed returns only when the stack is empty.
            someFreezeStack.Pop();
            if (gameObject != null) {
                if (someFreezeStack.length <= 0) {
                    // Animation speed is restored only if no freeze began meanwhile. walkSpeed
                    // goes back to etalonWalkSpeed either way.
                    if (!isFreezed) {
                        ((s_CreatureFrogAnimationController)gameObject.GetComponent(typeof(s_CreatureFrogAnimationController))).setSpeedForAnimations(((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).etalonWalkAnimationSpeed);
                    }
                    ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).walkSpeed = ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).etalonWalkSpeed;
                }
            }
            // Emitters are turned off before the delayed destroy, as with the freeze effect.
            if (someFreezeFX != null) {
                Global.TurnOffEmittersHierarchy(someFreezeFX.transform);
            }
            if (someFreezeFX != null) {
                Global.WaiterDestroyer(someFreezeFX, 10);
            }
        }
    }
    
    /// <summary>
    /// Madness spell. It takes effect once per creature, turns it back, and marks it mad.
    /// aiStateMashine then walks it back toward cell -4, and it targets only non-mad mobs. Other
    /// mobs find it through getOnDistanceMadnessEnemyForDamaging.
    /// </summary>
    public virtual void s_AI_npc_FrogGnome_SPELL_spellmadness(Hashtable spellhash)
    {
                if (gameObject != null && !((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isDead && !((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isMadness) {
            GameObject legsGO = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellmadness"), gameObject
                .transform.position, Quaternion.identity);
            // The madness effect is attached to "HITPOINT" and registered with the destroy group
            // "newbattleeffects".
            legsGO.transform.parent = Global.TraverseHierarchy(gameObject.transform, "HITPOINT").transform;
            legsGO.transform.localPosition = new UnityEngine.Vector3(0, 0, 0);
            legsGO.transform.localEulerAngles = UnityEngine.Vector3.zero;
            legsGO.transform.localScale = new UnityEngine.Vector3(1, 1, 1);
            ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams)))
                .isForwardGoing = false;
            Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[]{"newbattleeffects", 
                        legsGO}));
            // The creature is checked again for being alive before it is marked mad.
            if (gameObject != null && !((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isDead) {
                ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams)))
                    .isMadness = true;
                // The one-time slowdown also sets both jump flags, so a mad creature never tries
                // the tower jump.
                if (!_isSpeedWasSlowed) {
                    _isSpeedWasSlowed = true;
                    isFirstTowerHasBeenJumped = true;
                    isFirstTowerHasBeenJumpedFlag = true;
                    ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).walkSpeed = ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).walkSpeed / 1.5f;
                    ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).etalonWalkSpeed = ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).walkSpeed;
                    ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).someFreezeWalkSpeed = ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).walkSpeed - ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).walkSpeed * Global._icetower_percentslowage / 100f;
                }
            }
        }
    }
    
    /// <summary>
    /// Removes the creature at once, with no death animation and no emerald drop. It stops ticks,
    /// marks it dead, and unregisters it from _mobs, using its name before DestroyImmediate
    /// destroys it in this frame.
    /// </summary>
    public virtual void s_AI_npc_FrogGnome_command_beeaten()
    {
        s_AI_npc_FrogGnome_command_StopBeAutomaticBoy();
        ((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).isDead = true;
        (Global._mobs[((s_NpcParams)gameObject
                    .GetComponent(typeof(s_NpcParams))).row.ToString()] as Hashtable).Remove(gameObject
                .name);
        if (gameObject != null) {
            UnityEngine.Object.DestroyImmediate(gameObject);
        }
    }
}
