/*
 * Drives one dwarf NPC along a row of grid cells. Update throttles a state machine
 * (aiStateMashine) that, every automaticMashineIntervalReal seconds, recomputes the dwarf's cells,
 * picks a target and then walks with iTween, starts an attack coroutine, switches to the on-ground
 * state or despawns. The dwarf starts with _isDwarfOnTheGround false and walks forward until
 * cellForward passes 7 (or turns back early on an emerald). setDwarfOnTheGround then turns it
 * round, and from then on it walks back and fights mobs or towers in its row. Most state lives on
 * the sibling s_NpcParams component and in the Global tables _mobs, _towers and
 * _battleEmeraldBotles. Spell, sleep and tower coroutines pause or slow the dwarf by clearing
 * isMoving and stopping automatic mode, and restart it through
 * s_AI_npc_Dwarf_command_BeginBeAutomaticBoy; Update does no AI work until that command has run.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class s_AI_npc_Dwarf : MonoBehaviour
{
    /// <summary>
    /// Attack cooldown flag. aiStateMashine clears it when an attack starts, and Update sets it
    /// again once speedAttack plus the "attack" clip length has passed since creatureCanAttackTime.
    /// </summary>
    public bool creatureCanAttack;

    /// <summary>
    /// Time the current attack started; Update measures the cooldown from it.
    /// </summary>
    private float creatureCanAttackTime;

    /// <summary>
    /// Bounds for the random delay between state machine ticks. With both at 0.2 a tick runs on the
    /// first frame after 0.2 s have passed, so slightly more than 0.2 s apart.
    /// </summary>
    public float automaticMashineIntervalMin;

    public float automaticMashineIntervalMax;

    /// <summary>
    /// Set by BeginBeAutomaticBoy and cleared by StopBeAutomaticBoy. While false, Update skips both
    /// the state machine and the attack cooldown reset.
    /// </summary>
    private bool isAutomaticMode;

    /// <summary>
    /// Time of the last tick. It is reset whenever automatic mode starts or stops, so the first
    /// tick after a restart waits one full interval.
    /// </summary>
    private float lastAutomaticMashineTime;

    /// <summary>
    /// Current interval, rerolled from Min/Max after each tick and on each restart.
    /// </summary>
    private float automaticMashineIntervalReal;

    /// <summary>
    /// Target picked on the latest tick. The attack coroutine reads it again after its wind-up, so
    /// by then it may have changed or been destroyed.
    /// </summary>
    private GameObject _aiCurrentTarget;

    /// <summary>
    /// Last time Update checked life_CUR; limits the check to once per 0.2 s.
    /// </summary>
    private float deathCheckTime;

    public bool hasHand;

    /// <summary>
    /// While true, Update does no AI work, no new attack starts and the attack clips are skipped.
    /// </summary>
    public bool isDroppingHand;

    /// <summary>
    /// Stop flag shared by the freezing spell and sleep. Each effect clears it only if the other is
    /// not active (isSlept / isFrozen on s_NpcParams). It also blocks hit reactions, tower slows
    /// and dealing damage.
    /// </summary>
    public bool isFreezed;

    /// <summary>
    /// Guards s_AI_npc_Dwarf_command_gethitstrike, so hits that overlap are ignored until its full
    /// wait ends.
    /// </summary>
    public bool isUnderStrike;

    /// <summary>
    /// Number of freezing spells still running; only the cast that brings it back to zero restores
    /// the dwarf.
    /// </summary>
    private int freezeSpellCount = 0;
    /// <summary>
    /// Holds one entry per active tower slow. While it is non-empty, hit reaction waits are
    /// lengthened and the slowed speeds stay in place.
    /// </summary>
    public UnityScript.Lang.Array someFreezeStack;

    /// <summary>
    /// Emerald model attached as a child when calculateCurrentCells picks up a bottle.
    /// </summary>
    public GameObject _someEmerald;

    /// <summary>
    /// Makes the "dwarfToHeap" intro play only on the first BeginBeAutomaticBoy call; later
    /// restarts after hits or spells skip it.
    /// </summary>
    public bool _firstDigging;

    /// <summary>
    /// Set when setDwarfOnTheGround finishes. It gates fighting, hit reactions, sleep, slows,
    /// madness and being eaten, and chooses between the walk and heap animations.
    /// </summary>
    public bool _isDwarfOnTheGround;

    /// <summary>
    /// True only while the "heapToDwarf" clip plays in setDwarfOnTheGround; Update does no AI work
    /// while it is set.
    /// </summary>
    public bool _isDwarfOnTheGround_ing;

    /// <summary>
    /// Set when setDwarfOnTheGround starts and never cleared, so that coroutine is launched only
    /// once.
    /// </summary>
    public bool _isDwarfOnTheGround_inging;

    /// <summary>
    /// Debug tile markers under the forward and backward cells. They are rebuilt on each tick and
    /// destroyed on death.
    /// </summary>
    private GameObject test_tile1;

    private GameObject test_tile2;

    /// <summary>
    /// These are defaults; Unity's serialized values for public fields can replace them on the
    /// instance.
    /// </summary>
    public s_AI_npc_Dwarf()
    {
        creatureCanAttack = true;
        automaticMashineIntervalMin = 0.2f;
        automaticMashineIntervalMax = 0.2f;
        hasHand = true;
        someFreezeStack = new UnityScript.Lang.Array();
    }

    /// <summary>
    /// Starts both timers at spawn time, so the first cooldown and tick interval are measured from
    /// then.
    /// </summary>
    public virtual void Start()
    {
        creatureCanAttackTime = Time.time;
        lastAutomaticMashineTime = Time.time;
    }

    /// <summary>
    /// Enters automatic mode and must be started as a coroutine. On the first call it plays
    /// "dwarfToHeap", switches to heap idle after 0.5 s and waits out the rest of the clip, so
    /// ticks begin only after the whole clip. Example: a 1.5 s clip gives a 0.5 s wait and then a
    /// 1.0 s wait.
    /// </summary>
    public virtual IEnumerator s_AI_npc_Dwarf_command_BeginBeAutomaticBoy()
    {
        if (!_firstDigging)
        {
            _firstDigging = true;
            ((s_CreatureDwarfAnimationController)GetComponent(typeof(s_CreatureDwarfAnimationController))).StartCoroutine_Auto(((s_CreatureDwarfAnimationController)GetComponent(typeof(s_CreatureDwarfAnimationController))).setDwarfToHeapAnimation());
            yield return new WaitForSeconds(0.5f);
            ((s_CreatureDwarfAnimationController)GetComponent(typeof(s_CreatureDwarfAnimationController))).setHeapIdleAnimation();
            yield return new WaitForSeconds(((s_CreatureDwarfAnimationController)GetComponent(typeof(s_CreatureDwarfAnimationController))).animationt["dwarfToHeap"].length - 0.5f);
        }
        // Rolls the interval and resets the tick timer, so the first tick comes one interval after
        // this point.
        automaticMashineIntervalReal = UnityEngine.Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);
        isAutomaticMode = true;
        lastAutomaticMashineTime = Time.time;
    }

    /// <summary>
    /// Stops state machine ticks but not a running iTween move, so callers also call iTween.Stop.
    /// </summary>
    public virtual void s_AI_npc_Dwarf_command_StopBeAutomaticBoy()
    {
        isAutomaticMode = false;
        lastAutomaticMashineTime = Time.time;
    }

    /// <summary>
    /// Moves the dwarf into its on-ground state once it has passed cell 7. _inging is set first, so
    /// aiStateMashine never starts this twice. After 0.7 s, _ing blocks the AI while "heapToDwarf"
    /// plays: 0.5 s, then the clip's remaining length.
    /// </summary>
    private IEnumerator setDwarfOnTheGround()
    {
        _isDwarfOnTheGround_inging = true;
        yield return new WaitForSeconds(0.7f);
        _isDwarfOnTheGround_ing = true;
        ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = false;
        ((s_CreatureDwarfAnimationController)GetComponent(typeof(s_CreatureDwarfAnimationController))).StartCoroutine_Auto(((s_CreatureDwarfAnimationController)GetComponent(typeof(s_CreatureDwarfAnimationController))).setHeapToDwarfAnimation());
        yield return new WaitForSeconds(0.5f);
        ((s_CreatureDwarfAnimationController)GetComponent(typeof(s_CreatureDwarfAnimationController))).setIdleAnimation();
        yield return new WaitForSeconds(((s_CreatureDwarfAnimationController)GetComponent(typeof(s_CreatureDwarfAnimationController))).animationt["heapToDwarf"].length - 0.5f);
        // Faces the tile one cell behind cellForward in the same row, which is the direction the
        // dwarf walks from now on.
        Vector3 targetPlace = Global.getVector3OfTileByRowCol(((s_NpcParams)GetComponent(typeof(s_NpcParams))).row, ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward - 1, false, false);
        gameObject.transform.LookAt(new Vector3(targetPlace.x, gameObject.transform.position.y, targetPlace.z));
        // Clearing _ing resumes the AI. isForwardGoing false makes later ticks step backward and
        // search for targets in that direction.
        _isDwarfOnTheGround_ing = false;
        ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = true;
        _isDwarfOnTheGround = true;
        ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isForwardGoing = false;
    }

    /// <summary>
    /// One AI tick. Cells are recalculated first because the target search and every branch read
    /// cellForward and isForwardGoing, and an emerald pickup can change both. Branches are tested
    /// top to bottom and only the first match runs.
    /// </summary>
    private void aiStateMashine()
    {
        this.calculateCurrentCells();
        if (test_tile1 != null)
        {
            DestroyImmediate(test_tile1);
        }
        if (test_tile2 != null)
        {
            DestroyImmediate(test_tile2);
        }
        // Rebuilds the debug markers for the cells just computed.
        test_tile1 = Global.testDrawTileUnderNpc(((s_NpcParams)GetComponent(typeof(s_NpcParams))).row, ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward);
        test_tile2 = Global.testDrawTileUnderNpc(((s_NpcParams)GetComponent(typeof(s_NpcParams))).row, ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellBackward);
        // May be null; a target only matters once the dwarf is on the ground.
        _aiCurrentTarget = getOnDistanceEnemyForDamaging();
        if (_aiCurrentTarget != null && _isDwarfOnTheGround)
        {
            // Distance is measured from a point shifted by xcenteroffset (x minus it when going
            // forward, plus it when going back), the same point calculateCurrentCells samples. If
            // that distance is above distanceAttack, the dwarf keeps walking toward the target.
            if ((!(Vector3.Distance(_aiCurrentTarget.transform.position, new Vector3(gameObject.transform.position.x - ((s_NpcParams)GetComponent(typeof(s_NpcParams))).xcenteroffset, gameObject.transform.position.y, gameObject.transform.position.z)) <= ((s_NpcParams)GetComponent(typeof(s_NpcParams))).distanceAttack) && ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isForwardGoing) || (!(Vector3.Distance(_aiCurrentTarget.transform.position, new Vector3(gameObject.transform.position.x + ((s_NpcParams)GetComponent(typeof(s_NpcParams))).xcenteroffset, gameObject.transform.position.y, gameObject.transform.position.z)) <= ((s_NpcParams)GetComponent(typeof(s_NpcParams))).distanceAttack) && !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isForwardGoing))
            {
                if (((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving)
                {
                    // Steps only while isMoving, so hits, spells and attacks that clear it hold
                    // the dwarf in place.
                    this.makeStepToAttackingTarget();
                }
            }
            else if (creatureCanAttack && !isDroppingHand && ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving)
            {
                // In range and off cooldown: stop walking, start the cooldown now, and run the
                // attack as a coroutine so this tick returns at once.
                iTween.Stop(gameObject);
                creatureCanAttack = false;
                creatureCanAttackTime = Time.time;
                StartCoroutine_Auto(s_AI_npc_Dwarf_command_makeDamageForCurrentTarget());
            }
            else
            {
                // In range but on cooldown, dropping a hand or not moving: just stand still.
                iTween.Stop(gameObject);
            }
        }
        else if (((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward > -4 && ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMadness && !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isForwardGoing)
        {
            // A mad dwarf with no target walks back until cell -4, whether or not it is on the
            // ground.
            if (((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving)
            {
                this.makeStepBackward();
            }
        }
        else if (((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward <= 7 && ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isForwardGoing)
        {
            if (((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving)
            {
                // Before turning, the dwarf walks forward while cellForward is 7 or less.
                this.makeStepForward();
            }
        }
        else if (((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward > 7 && !_isDwarfOnTheGround)
        {
            // Past cell 7 and not yet on the ground: start the switch once. During its 0.7 s
            // lead-in, ticks land here and do nothing else.
            if (!_isDwarfOnTheGround_inging)
            {
                StartCoroutine_Auto(this.setDwarfOnTheGround());
            }
        }
        else if (((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward > -4 && !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isForwardGoing)
        {
            // Walking back covers both an on-ground dwarf with no target and one turned round by
            // an emerald.
            if (((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving)
            {
                this.makeStepBackward();
            }
        }
        else if (((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward <= -4 && !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isForwardGoing)
        {
            ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = false;
            // Reaching cell -4 while going back removes the dwarf. It is marked dead so Update
            // stops, the object is destroyed, and its entry leaves its row in Global._mobs.
            // Destroy takes effect at the end of the frame, so gameObject.name can still be read
            // afterwards.
            iTween.Stop(gameObject);
            ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead = true;
            UnityEngine.Object.Destroy(gameObject);
            ((Hashtable)Global._mobs[((s_NpcParams)GetComponent(typeof(s_NpcParams))).row.ToString()]).Remove(gameObject.name);
        }
        // Rerolls the delay before the next tick.
        automaticMashineIntervalReal = UnityEngine.Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);
    }

    /// <summary>
    /// Walks straight at the target's position. The tween lasts distance / walkSpeed seconds, e.g.
    /// 6 units at walkSpeed 2 gives 3 s. The next tick normally stops and re-aims it long before it
    /// ends, so speed changes take effect within one tick.
    /// </summary>
    private void makeStepToAttackingTarget()
    {
        ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = true;
        iTween.Stop(gameObject);
        Vector3 targetPlace = _aiCurrentTarget.transform.position;
        float distance = Vector3.Distance(targetPlace, gameObject.transform.position);
        gameObject.transform.LookAt(new Vector3(targetPlace.x, gameObject.transform.position.y, targetPlace.z));
        iTween.MoveTo(gameObject, new Hashtable
        {
            {
                "x",
                targetPlace.x
            },
            {
                "y",
                targetPlace.y
            },
            {
                "z",
                targetPlace.z
            },
            {
                "time",
                distance * 1f / (((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkSpeed * 1f)
            },
            {
                "delay",
                0
            },
            {
                "easetype",
                "linear"
            }
        });
        // Skips the walk animation once dead so it does not replace the death animation.
        if (!((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead)
        {
            ((s_CreatureDwarfAnimationController)GetComponent(typeof(s_CreatureDwarfAnimationController))).setWalkAnimation();
        }
    }

    /// <summary>
    /// Walks toward the tile of the next cell in the row (cellForward + 1). While isScared the
    /// target is the current cell's tile, so the dwarf only settles there.
    /// </summary>
    private void makeStepForward()
    {
        ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = true;
        iTween.Stop(gameObject);
        Vector3 targetPlace = Global.getVector3OfTileByRowCol(((s_NpcParams)GetComponent(typeof(s_NpcParams))).row, ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward + ((!((s_NpcParams)GetComponent(typeof(s_NpcParams))).isScared) ? 1 : 0), false, false);
        float distance = Vector3.Distance(targetPlace, gameObject.transform.position);
        gameObject.transform.LookAt(new Vector3(targetPlace.x, gameObject.transform.position.y, targetPlace.z));
        iTween.MoveTo(gameObject, new Hashtable
        {
            {
                "x",
                targetPlace.x
            },
            {
                "y",
                targetPlace.y
            },
            {
                "z",
                targetPlace.z
            },
            {
                "time",
                distance * 1f / (((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkSpeed * 1f)
            },
            {
                "delay",
                0
            },
            {
                "easetype",
                "linear"
            }
        });
        // When dead the tween has still been started; only the animation change is skipped.
        if (((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead)
        {
            return;
        }
        // Before the dwarf is on the ground, the heap walk animation is used instead.
        if (_isDwarfOnTheGround)
        {
            ((s_CreatureDwarfAnimationController)GetComponent(typeof(s_CreatureDwarfAnimationController))).setWalkAnimation();
        }
        else
        {
            ((s_CreatureDwarfAnimationController)GetComponent(typeof(s_CreatureDwarfAnimationController))).setHeapWalkAnimation();
        }
    }

    /// <summary>
    /// Mirror of makeStepForward toward cellForward - 1, or toward the current cell while isScared.
    /// It always uses the normal walk animation.
    /// </summary>
    private void makeStepBackward()
    {
        ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = true;
        iTween.Stop(gameObject);
        Vector3 targetPlace = Global.getVector3OfTileByRowCol(((s_NpcParams)GetComponent(typeof(s_NpcParams))).row, ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward - ((!((s_NpcParams)GetComponent(typeof(s_NpcParams))).isScared) ? 1 : 0), false, false);
        float distance = Vector3.Distance(targetPlace, gameObject.transform.position);
        gameObject.transform.LookAt(new Vector3(targetPlace.x, gameObject.transform.position.y, targetPlace.z));
        iTween.MoveTo(gameObject, new Hashtable
        {
            {
                "x",
                targetPlace.x
            },
            {
                "y",
                targetPlace.y
            },
            {
                "z",
                targetPlace.z
            },
            {
                "time",
                distance * 1f / (((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkSpeed * 1f)
            },
            {
                "delay",
                0
            },
            {
                "easetype",
                "linear"
            }
        });
        if (!((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead)
        {
            ((s_CreatureDwarfAnimationController)GetComponent(typeof(s_CreatureDwarfAnimationController))).setWalkAnimation();
        }
    }

    /// <summary>
    /// Updates cellForward from the world position, sampled xcenteroffset off the centre (x minus
    /// the offset going forward, plus it going back). Example: x 10.3 with offset 0.5 going forward
    /// samples x 9.8. On a cell change the old cellForward becomes cellBackward, so cellBackward
    /// moves only when a cell boundary is crossed.
    /// </summary>
    private void calculateCurrentCells()
    {
        Vector3 position = gameObject.transform.position;
        int cell = Global.getCellByVector3(new Vector3(position.x - ((s_NpcParams)GetComponent(typeof(s_NpcParams))).xcenteroffset * (float)((!((s_NpcParams)GetComponent(typeof(s_NpcParams))).isForwardGoing) ? (-1) : 1), gameObject.transform.position.y, gameObject.transform.position.z), false);
        if (cell != ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward)
        {
            ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellBackward = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward;
            // On entering a new cell, looks for an emerald bottle lying in that same row and cell.
            IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(Global._battleEmeraldBotles);
            while (enumerator.MoveNext())
            {
                DictionaryEntry dictionaryEntry = (DictionaryEntry)enumerator.Current;
                // Only the first match is used. The dwarf turns back (isForwardGoing false), gets
                // isEmerald, carries a "common_emerald" model 6 units above itself, and the bottle
                // object is destroyed. The early return skips the assignment below, which was
                // already made.
                if (!RuntimeServices.EqualityOperator(dictionaryEntry.Value, null) && ((s_EmeraldParams)((GameObject)dictionaryEntry.Value).transform.Find("mesh").GetComponent(typeof(s_EmeraldParams))).cell == cell && ((s_EmeraldParams)((GameObject)dictionaryEntry.Value).transform.Find("mesh").GetComponent(typeof(s_EmeraldParams))).row == ((s_NpcParams)GetComponent(typeof(s_NpcParams))).row)
                {
                    ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward = cell;
                    ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isForwardGoing = false;
                    ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isEmerald = true;
                    _someEmerald = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("common_emerald"), Vector3.zero, Quaternion.identity);
                    _someEmerald.transform.parent = gameObject.transform;
                    _someEmerald.transform.localPosition = new Vector3(0f, 6f, 0f);
                    ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward = cell;
                    UnityEngine.Object.Destroy((UnityEngine.Object)RuntimeServices.Coerce(dictionaryEntry.Value, typeof(UnityEngine.Object)));
                    UnityRuntimeServices.Update(enumerator, dictionaryEntry);
                    return;
                }
            }
        }
        ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward = cell;
    }

    /// <summary>
    /// Per-frame driver. A dead dwarf does nothing, and the tutorial stop flag holds the dwarf in
    /// idle. Otherwise it runs the death check, then the AI tick and the attack cooldown.
    /// </summary>
    public virtual void Update()
    {
        if (((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead)
        {
            return;
        }
        if (Global._isTutorial_woodsoldier_stop)
        {
            iTween.Stop(gameObject);
            ((s_CreatureDwarfAnimationController)GetComponent(typeof(s_CreatureDwarfAnimationController))).setIdleAnimation();
            return;
        }
        // At most every 0.2 s, starts dying once life is gone. getToDeath sets isDead at once, so
        // the early return above stops it from starting a second time.
        if (!(Time.time - deathCheckTime <= 0.2f))
        {
            if (((s_NpcParams)GetComponent(typeof(s_NpcParams))).life_CUR <= 0)
            {
                StartCoroutine_Auto(this.getToDeath());
            }
            deathCheckTime = Time.time;
        }
        // Hits, spells, a hand drop or the on-ground switch pause the AI and also the cooldown
        // reset below. The cooldown is timed from creatureCanAttackTime, so it catches up when the
        // AI resumes.
        if (!isAutomaticMode || isDroppingHand || _isDwarfOnTheGround_ing)
        {
            return;
        }
        if (!(Time.time - lastAutomaticMashineTime <= automaticMashineIntervalReal))
        {
            this.aiStateMashine();
            lastAutomaticMashineTime = Time.time;
        }
        // The cooldown ends once speedAttack plus the "attack" clip length has passed, e.g. 1.0 +
        // 0.8 = 1.8 s after the attack started.
        if (!creatureCanAttack && !(Time.time - creatureCanAttackTime <= ((s_NpcParams)GetComponent(typeof(s_NpcParams))).speedAttack + ((s_CreatureDwarfAnimationController)GetComponent(typeof(s_CreatureDwarfAnimationController))).animationt["attack"].length))
        {
            creatureCanAttack = true;
            creatureCanAttackTime = Time.time;
        }
    }

    /// <summary>
    /// Hit reaction coroutine. It is ignored while frozen, before the dwarf is on the ground,
    /// during another hit or during a hand drop. It stops the AI, plays a hit clip, restarts
    /// automatic mode, then keeps isUnderStrike set for another 0.7 s so hits in that window are
    /// ignored.
    /// </summary>
    public virtual IEnumerator s_AI_npc_Dwarf_command_gethitstrike(bool isCrit)
    {
        if (!isFreezed && _isDwarfOnTheGround && !isUnderStrike && !isDroppingHand)
        {
            isUnderStrike = true;
            ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = false;
            s_AI_npc_Dwarf_command_StopBeAutomaticBoy();
            iTween.Stop(gameObject);
            if (isCrit)
            {
                ((s_CreatureDwarfAnimationController)GetComponent(typeof(s_CreatureDwarfAnimationController))).StartCoroutine_Auto(((s_CreatureDwarfAnimationController)GetComponent(typeof(s_CreatureDwarfAnimationController))).setHitAnimation());
                // A crit waits the "hit" clip length minus 0.6 s. While a tower slow is active,
                // both numbers are passed through Global.addPercentOfNumber with
                // Global._icetower_percentslowage.
                float realanimlengthFULL = ((s_CreatureDwarfAnimationController)GetComponent(typeof(s_CreatureDwarfAnimationController))).animationt["hit"].length;
                if (someFreezeStack.length > 0)
                {
                    realanimlengthFULL = Global.addPercentOfNumber(realanimlengthFULL, Global._icetower_percentslowage);
                }
                yield return new WaitForSeconds(realanimlengthFULL - ((someFreezeStack.length <= 0) ? 0.6f : Global.addPercentOfNumber(0.6f, Global._icetower_percentslowage)));
            }
            else
            {
                ((s_CreatureDwarfAnimationController)GetComponent(typeof(s_CreatureDwarfAnimationController))).StartCoroutine_Auto(((s_CreatureDwarfAnimationController)GetComponent(typeof(s_CreatureDwarfAnimationController))).setHitShortAnimation());
                // A normal hit waits the whole "hitshort" clip, lengthened in the same way under a
                // tower slow.
                float realanimlengthSHORT = ((s_CreatureDwarfAnimationController)GetComponent(typeof(s_CreatureDwarfAnimationController))).animationt["hitshort"].length;
                if (someFreezeStack.length > 0)
                {
                    realanimlengthSHORT = Global.addPercentOfNumber(realanimlengthSHORT, Global._icetower_percentslowage);
                }
                yield return new WaitForSeconds(realanimlengthSHORT);
            }
            // _firstDigging is already set here, because reaching the ground needs automatic mode,
            // so this restart skips the intro clip.
            StartCoroutine_Auto(s_AI_npc_Dwarf_command_BeginBeAutomaticBoy());
            // If a freeze landed during the hit, the dwarf stays still.
            if (!isFreezed)
            {
                ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = true;
            }
            // Extra guard window, scaled like the hit wait while a tower slow is active.
            yield return new WaitForSeconds((someFreezeStack.length <= 0) ? 0.7f : Global.addPercentOfNumber(0.7f, Global._icetower_percentslowage));
            if (!isFreezed)
            {
                ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = true;
            }
            isUnderStrike = false;
        }
    }

    /// <summary>
    /// Death sequence. It marks the dwarf dead and stops it, clears isFreezed and resets animation
    /// speed to 1 so the death clip plays, then waits the "death" clip length plus 1 s. Only then
    /// does it remove "bspdummy" and the Global._mobs entry; until that point target searches still
    /// see the body but skip it as dead. After 3 s more the object goes to
    /// Global.AnimationDeathWaiterDestroyer.
    /// </summary>
    private IEnumerator getToDeath()
    {
        ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead = true;
        ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = false;
        if (gameObject != null)
        {
            isFreezed = false;
            ((s_CreatureDwarfAnimationController)GetComponent(typeof(s_CreatureDwarfAnimationController))).setSpeedForAnimations(1f);
        }
        iTween.Stop(gameObject);
        if (_isDwarfOnTheGround)
        {
            ((s_CreatureDwarfAnimationController)GetComponent(typeof(s_CreatureDwarfAnimationController))).setDeathAnimation();
        }
        else
        {
            ((s_CreatureDwarfAnimationController)GetComponent(typeof(s_CreatureDwarfAnimationController))).setHeapDeathAnimation();
        }
        // The heap death animation also waits on the "death" clip length.
        yield return new WaitForSeconds(((s_CreatureDwarfAnimationController)GetComponent(typeof(s_CreatureDwarfAnimationController))).animationt["death"].length + 1);
        GameObject somebspGO = Global.TraverseHierarchy(transform, "bspdummy");
        if (somebspGO != null)
        {
            DestroyImmediate(somebspGO);
        }
        ((Hashtable)Global._mobs[((s_NpcParams)GetComponent(typeof(s_NpcParams))).row.ToString()]).Remove(gameObject.name);
        yield return new WaitForSeconds(3f);
        Global.AnimationDeathWaiterDestroyer(gameObject, 5);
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
    /// Finds another living mad mob in the same row, one cell ahead at most: cellForward or
    /// cellForward + 1 when going forward, cellForward or cellForward - 1 when going back, and at
    /// cell -1 or above. It returns the first match in Hashtable enumeration order, which is
    /// unspecified, or null if none matches.
    /// </summary>
    public virtual GameObject getOnDistanceMadnessEnemyForDamaging()
    {
        GameObject result = null;
        // Global._mobs is keyed by row number as a string. Each value maps object names to
        // Hashtables that hold the GameObject under "go".
        object mobsRowObject = Global._mobs[((s_NpcParams)GetComponent(typeof(s_NpcParams))).row.ToString()];
        if (!(mobsRowObject is Hashtable))
        {
            mobsRowObject = RuntimeServices.Coerce(mobsRowObject, typeof(Hashtable));
        }
        Hashtable hashtable = (Hashtable)mobsRowObject;
        IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(hashtable);
        while (enumerator.MoveNext())
        {
            DictionaryEntry dictionaryEntry = (DictionaryEntry)enumerator.Current;
            GameObject go = (GameObject)(dictionaryEntry.Value as Hashtable)["go"];
            // Skips entries whose object is gone.
            if (RuntimeServices.EqualityOperator(go, null))
            {
                continue;
            }
            int cell = ((s_NpcParams)go.GetComponent(typeof(s_NpcParams))).cellForward;
            UnityRuntimeServices.Update(enumerator, dictionaryEntry);
            bool isDead = ((s_NpcParams)go.GetComponent(typeof(s_NpcParams))).isDead;
            UnityRuntimeServices.Update(enumerator, dictionaryEntry);
            bool isMadness = ((s_NpcParams)go.GetComponent(typeof(s_NpcParams))).isMadness;
            UnityRuntimeServices.Update(enumerator, dictionaryEntry);
            string name = go.name;
            UnityRuntimeServices.Update(enumerator, dictionaryEntry);
            // The dwarf's own entry is excluded by name.
            if (name != gameObject.name && (!((s_NpcParams)GetComponent(typeof(s_NpcParams))).isForwardGoing ? (!isDead && isMadness && (cell == ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward || cell == ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward - 1)) : (!isDead && isMadness && (cell == ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward || cell == ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward + 1))))
            {
                // A matching mob below cell -1 is skipped, not returned.
                if (cell >= -1)
                {
                    object found = (dictionaryEntry.Value as Hashtable)["go"];
                    if (!(found is GameObject))
                    {
                        found = RuntimeServices.Coerce(found, typeof(GameObject));
                    }
                    result = (GameObject)found;
                    break;
                }
                continue;
            }
        }
        return result;
    }

    /// <summary>
    /// Target search for a mad dwarf: another living mob that is not mad, at cellForward or
    /// cellForward - 1 whatever the direction, and at cell -1 or above. It returns the first match
    /// in Hashtable order, or null.
    /// </summary>
    public virtual GameObject getOnDistanceNotMadnessEnemyForDamaging()
    {
        GameObject result = null;
        object mobsRowObject = Global._mobs[((s_NpcParams)GetComponent(typeof(s_NpcParams))).row.ToString()];
        if (!(mobsRowObject is Hashtable))
        {
            mobsRowObject = RuntimeServices.Coerce(mobsRowObject, typeof(Hashtable));
        }
        Hashtable hashtable = (Hashtable)mobsRowObject;
        IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(hashtable);
        while (enumerator.MoveNext())
        {
            DictionaryEntry dictionaryEntry = (DictionaryEntry)enumerator.Current;
            GameObject go = (GameObject)(dictionaryEntry.Value as Hashtable)["go"];
            if (RuntimeServices.EqualityOperator(go, null))
            {
                continue;
            }
            int cell = ((s_NpcParams)go.GetComponent(typeof(s_NpcParams))).cellForward;
            UnityRuntimeServices.Update(enumerator, dictionaryEntry);
            bool isDead = ((s_NpcParams)go.GetComponent(typeof(s_NpcParams))).isDead;
            UnityRuntimeServices.Update(enumerator, dictionaryEntry);
            bool isMadness = ((s_NpcParams)go.GetComponent(typeof(s_NpcParams))).isMadness;
            UnityRuntimeServices.Update(enumerator, dictionaryEntry);
            string name = go.name;
            UnityRuntimeServices.Update(enumerator, dictionaryEntry);
            if (name != gameObject.name && !isDead && !isMadness && (cell == ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward || cell == ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward - 1) && cell >= -1)
            {
                object found = (dictionaryEntry.Value as Hashtable)["go"];
                if (!(found is GameObject))
                {
                    found = RuntimeServices.Coerce(found, typeof(GameObject));
                }
                result = (GameObject)found;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Chooses what the dwarf attacks. A mad dwarf looks only at mobs that are not mad, never at
    /// towers. Otherwise mad mobs come first, then the tower at the dwarf's own cell, then the
    /// tower one cell further in its walking direction. A tower counts only if its object exists
    /// and its s_CardParams is not dead.
    /// </summary>
    public virtual GameObject getOnDistanceEnemyForDamaging()
    {
        GameObject result;
        if (((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMadness)
        {
            GameObject notMadnessEnemy = getOnDistanceNotMadnessEnemyForDamaging();
            // Equivalent to returning notMadnessEnemy.
            result = ((!(notMadnessEnemy != null)) ? null : notMadnessEnemy);
        }
        else
        {
            GameObject madnessEnemy = getOnDistanceMadnessEnemyForDamaging();
            if (madnessEnemy != null)
            {
                result = madnessEnemy;
            }
            else
            {
                // dist 0, then 1. Example: row 2, cellForward 5, going back checks "2_5" and then
                // "2_4".
                for (int i = 0; i <= 1; i++)
                {
                    string towerKey = this.getOnDistanceEnemyForDamagingSubSome(i);
                    if (!Global._towers.ContainsKey(towerKey))
                    {
                        continue;
                    }
                    object towerObject = (Global._towers[towerKey] as Hashtable)["go"];
                    if (!(towerObject is GameObject))
                    {
                        towerObject = RuntimeServices.Coerce(towerObject, typeof(GameObject));
                    }
                    GameObject tower = (GameObject)towerObject;
                    if (tower != null && !((s_CardParams)tower.GetComponent(typeof(s_CardParams))).isDead)
                    {
                        return tower;
                    }
                }
                result = null;
            }
        }
        return result;
    }

    /// <summary>
    /// Builds the Global._towers key "row_cell" for the cell dist steps away in the walking
    /// direction (added when going forward, subtracted when going back).
    /// </summary>
    private string getOnDistanceEnemyForDamagingSubSome(int dist)
    {
        return ((s_NpcParams)GetComponent(typeof(s_NpcParams))).row + "_" + (((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward + ((!((s_NpcParams)GetComponent(typeof(s_NpcParams))).isForwardGoing) ? (-1 * dist) : dist));
    }

    /// <summary>
    /// Attack coroutine, started by aiStateMashine after it clears creatureCanAttack. It holds the
    /// dwarf, plays the attack clips and waits the "attack" length minus 0.2 s. It then deals
    /// damage only if the target still exists and the dwarf was not frozen in the meantime.
    /// </summary>
    public virtual IEnumerator s_AI_npc_Dwarf_command_makeDamageForCurrentTarget()
    {
        if (_aiCurrentTarget != null && !isFreezed)
        {
            ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = false;
            if (!isDroppingHand)
            {
                ((s_CreatureDwarfAnimationController)GetComponent(typeof(s_CreatureDwarfAnimationController))).setIdleAttackAnimation();
            }
            if (!isDroppingHand)
            {
                ((s_CreatureDwarfAnimationController)GetComponent(typeof(s_CreatureDwarfAnimationController))).StartCoroutine_Auto(((s_CreatureDwarfAnimationController)GetComponent(typeof(s_CreatureDwarfAnimationController))).setAttackAnimation());
            }
            yield return new WaitForSeconds(((s_CreatureDwarfAnimationController)GetComponent(typeof(s_CreatureDwarfAnimationController))).animationt["attack"].length - 0.2f);
            if (!isFreezed)
            {
                ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = true;
            }
            if (_aiCurrentTarget != null && !isFreezed)
            {
                // Damage is floored from a random value between damage_MIN and damage_MAX, then
                // passed through the drummer bonus and the magic barrier absorption, in that
                // order.
                int damage = Mathf.FloorToInt(UnityEngine.Random.Range(((s_NpcParams)GetComponent(typeof(s_NpcParams))).damage_MIN, ((s_NpcParams)GetComponent(typeof(s_NpcParams))).damage_MAX));
                damage = Global.addDamageBonusFromDrummer(damage);
                damage = Global.absorbDamageForSpellMagicBarrier(damage);
                attackRealTarget(damage);
            }
        }
    }

    /// <summary>
    /// Subtracts damage from the target's life_CUR; life is not clamped here. A target with no
    /// s_CardParams is treated as a mob (s_NpcParams). A card with isPaling passes the damage to
    /// the s_CardParams on its palingGO, and any other card takes it itself.
    /// </summary>
    private void attackRealTarget(int damage)
    {
        if (!(_aiCurrentTarget == null))
        {
            if ((s_CardParams)_aiCurrentTarget.GetComponent(typeof(s_CardParams)) == null)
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
    /// Freezing spell coroutine. The duration comes from spellhash["duration"] as a string parsed
    /// with the invariant culture, so "2.5" means 2.5 s in any locale. Casts stack: each increments
    /// freezeSpellCount, and only the cast that brings it back to zero restores the dwarf; earlier
    /// ones just fade their own effect.
    /// </summary>
    public virtual IEnumerator s_AI_npc_Dwarf_SPELL_spellfreezing(Hashtable spellhash)
    {
        if (gameObject != null && !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead)
        {
            isFreezed = true;
            ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isFrozen = true;
            freezeSpellCount++;
            GameObject someFreezeFX = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellfreezing"), transform.position, Quaternion.identity);
            // The effect attaches to "HITPOINTHEAP" before the dwarf is on the ground and to
            // "HITPOINT" after.
            someFreezeFX.transform.parent = Global.TraverseHierarchy(transform, (!_isDwarfOnTheGround) ? "HITPOINTHEAP" : "HITPOINT").transform;
            someFreezeFX.transform.localPosition = Vector3.zero;
            someFreezeFX.transform.localEulerAngles = Vector3.zero;
            someFreezeFX.transform.localScale = new Vector3(1f, 1f, 1f);
            // Saved before animations are stopped, so this cast can restore that speed when it
            // ends.
            float walkAnimationSpeedReserve = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkAnimationSpeed;
            ((s_CreatureDwarfAnimationController)GetComponent(typeof(s_CreatureDwarfAnimationController))).setSpeedForAnimations(0f);
            ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = false;
            s_AI_npc_Dwarf_command_StopBeAutomaticBoy();
            iTween.Stop(gameObject);
            yield return new WaitForSeconds(float.Parse((string)spellhash["duration"], System.Globalization.CultureInfo.InvariantCulture));
            freezeSpellCount--;
            // Example: 3 s casts at t=0 and t=1 end at t=3 (count 1, early exit) and at t=4 (count
            // 0, restore).
            if (freezeSpellCount > 0)
            {
                if (someFreezeFX != null) Global.TurnOffEmittersHierarchy(someFreezeFX.transform);
                if (someFreezeFX != null) Global.WaiterDestroyer(someFreezeFX, 10);
                yield break;
            }
            // While sleep is still running the dwarf stays stopped; sleep resumes it when it ends.
            if (!((s_NpcParams)GetComponent(typeof(s_NpcParams))).isSlept)
            {
                ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = true;
            }
            if (gameObject != null)
            {
                if (!((s_NpcParams)GetComponent(typeof(s_NpcParams))).isSlept)
                {
                    isFreezed = false;
                }
                ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isFrozen = false;
                ((s_CreatureDwarfAnimationController)GetComponent(typeof(s_CreatureDwarfAnimationController))).setSpeedForAnimations(walkAnimationSpeedReserve);
                if (!((s_NpcParams)GetComponent(typeof(s_NpcParams))).isSlept)
                {
                    StartCoroutine_Auto(s_AI_npc_Dwarf_command_BeginBeAutomaticBoy());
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
    /// Sleep coroutine, only for a living dwarf on the ground. It shares isFreezed with the
    /// freezing spell and checks isFrozen on s_NpcParams, so whichever effect ends last resumes
    /// movement and automatic mode. isSlept is cleared whenever a sleep ends.
    /// </summary>
    public virtual IEnumerator s_AI_npc_Dwarf_POPPY_sleep(float duration)
    {
        if (gameObject != null && !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead && _isDwarfOnTheGround)
        {
            isFreezed = true;
            ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isSlept = true;
            GameObject someFreezeFX = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellsleeping"), transform.position, Quaternion.identity);
            someFreezeFX.transform.parent = Global.TraverseHierarchy(transform, "HITPOINT").transform;
            someFreezeFX.transform.localPosition = Vector3.zero;
            someFreezeFX.transform.localEulerAngles = Vector3.zero;
            someFreezeFX.transform.localScale = new Vector3(1f, 1f, 1f);
            ((s_CreatureDwarfAnimationController)GetComponent(typeof(s_CreatureDwarfAnimationController))).setIdleAnimation();
            ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = false;
            s_AI_npc_Dwarf_command_StopBeAutomaticBoy();
            iTween.Stop(gameObject);
            yield return new WaitForSeconds(duration);
            // While a freeze is still active the dwarf stays stopped; the freezing spell resumes
            // it.
            if (!((s_NpcParams)GetComponent(typeof(s_NpcParams))).isFrozen)
            {
                ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = true;
            }
            if (gameObject != null)
            {
                if (!((s_NpcParams)GetComponent(typeof(s_NpcParams))).isFrozen)
                {
                    isFreezed = false;
                }
                ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isSlept = false;
                if (!((s_NpcParams)GetComponent(typeof(s_NpcParams))).isFrozen)
                {
                    StartCoroutine_Auto(s_AI_npc_Dwarf_command_BeginBeAutomaticBoy());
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
    /// Tower slow. It is ignored while isFreezed (freeze or sleep), before the dwarf is on the
    /// ground, or when dead. Each application pushes onto someFreezeStack and swaps in the slowed
    /// walk and animation speeds. The etalon values return only when the last slow pops.
    /// </summary>
    public virtual IEnumerator s_AI_npc_Dwarf_TOWER_somefreeze(float duration)
    {
        if (gameObject != null && !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead && !isFreezed && _isDwarfOnTheGround)
        {
            someFreezeStack.Push(true);
            GameObject someFreezeFX = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellfreezing"), transform.position, Quaternion.identity);
            someFreezeFX.transform.parent = Global.TraverseHierarchy(transform, "HITPOINT").transform;
            someFreezeFX.transform.localPosition = Vector3.zero;
            someFreezeFX.transform.localEulerAngles = Vector3.zero;
            someFreezeFX.transform.localScale = new Vector3(1f, 1f, 1f);
            ((s_CreatureDwarfAnimationController)GetComponent(typeof(s_CreatureDwarfAnimationController))).setSpeedForAnimations(((s_NpcParams)GetComponent(typeof(s_NpcParams))).someFreezeWalkAnimationSpeed);
            ((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkSpeed = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).someFreezeWalkSpeed;
            yield return new WaitForSeconds(duration);
            someFreezeStack.Pop();
            if (gameObject != null && someFreezeStack.length <= 0)
            {
                // If a freeze or sleep is active at this point, animation speed is left as that
                // effect set it; walkSpeed is restored either way.
                if (!isFreezed)
                {
                    ((s_CreatureDwarfAnimationController)GetComponent(typeof(s_CreatureDwarfAnimationController))).setSpeedForAnimations(((s_NpcParams)GetComponent(typeof(s_NpcParams))).etalonWalkAnimationSpeed);
                }
                ((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkSpeed = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).etalonWalkSpeed;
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
    /// Madness spell, ignored if the dwarf is dead, already mad or not on the ground. It turns the
    /// dwarf round (isForwardGoing false) and registers the effect in the "newbattleeffects" group
    /// through Global.globalBus. It then sets isMadness, which makes the dwarf target only mobs
    /// that are not mad and keep walking back.
    /// </summary>
    public virtual void s_AI_npc_Dwarf_SPELL_spellmadness(Hashtable spellhash)
    {
        if (gameObject != null && !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead && !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMadness && _isDwarfOnTheGround)
        {
            GameObject madnessFX = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellmadness"), transform.position, Quaternion.identity);
            madnessFX.transform.parent = Global.TraverseHierarchy(transform, "HITPOINT").transform;
            madnessFX.transform.localPosition = new Vector3(0f, 0f, 0f);
            madnessFX.transform.localEulerAngles = Vector3.zero;
            madnessFX.transform.localScale = new Vector3(1f, 1f, 1f);
            ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isForwardGoing = false;
            Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array
            {
                "newbattleeffects",
                madnessFX
            });
            if (gameObject != null && !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead)
            {
                ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMadness = true;
            }
        }
    }

    /// <summary>
    /// Removes a dwarf that is on the ground at once: stops the AI, marks it dead, drops its
    /// Global._mobs entry and destroys the object immediately rather than at frame end. Before the
    /// dwarf is on the ground the call does nothing.
    /// </summary>
    public virtual void s_AI_npc_Dwarf_command_beeaten()
    {
        if (_isDwarfOnTheGround)
        {
            s_AI_npc_Dwarf_command_StopBeAutomaticBoy();
            ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead = true;
            ((Hashtable)Global._mobs[((s_NpcParams)GetComponent(typeof(s_NpcParams))).row.ToString()]).Remove(gameObject.name);
            if (gameObject != null)
            {
                DestroyImmediate(gameObject);
            }
        }
    }

    public virtual void Main()
    {
    }
}
