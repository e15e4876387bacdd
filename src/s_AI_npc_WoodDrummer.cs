/*
 * Controls one wood-drummer NPC on a grid of rows and cells: Update polls its life, and in
 * automatic mode runs aiStateMashine on a randomized interval. Each tick re-derives the current
 * cell from the world position, picks a target, and then chooses one action by a fixed priority:
 * approach or attack, walk forward or back, pick up an emerald, push on to the far end, or leave
 * the field. Movement is done with iTween tweens timed from walkSpeed. Hits, hand loss, freeze,
 * sleep, slow and madness run as coroutines that stop and restart the automatic mode. All of them
 * share the s_NpcParams flags and the Global row tables.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class s_AI_npc_WoodDrummer : MonoBehaviour {    
// COMMON //////////////////////////////////////////////////////////////////////////////////////////////////////////////
    public bool creatureCanAttack = true;
    /// <summary>
    /// Time of the last attack; Update reopens creatureCanAttack once speedAttack plus the attack
    /// clip length has passed since this time.
    /// </summary>
    private float creatureCanAttackTime;

    /// <summary>
    /// Bounds for the pause between AI ticks, drawn with Random.Range; with both at 0.2 the pause
    /// is always 0.2 seconds.
    /// </summary>
    public float automaticMashineIntervalMin = 0.2f;
    public float automaticMashineIntervalMax = 0.2f;

    /// <summary>
    /// Gates every aiStateMashine call in Update; the hit, hand, freeze and sleep coroutines clear
    /// it through StopBeAutomaticBoy and set it again through BeginBeAutomaticBoy.
    /// </summary>
    private bool isAutomaticMode = false;
    private float lastAutomaticMashineTime;
    /// <summary>
    /// Current tick interval, redrawn when automatic mode starts and again at the end of each
    /// aiStateMashine pass.
    /// </summary>
    private float automaticMashineIntervalReal;
    /// <summary>
    /// Result of the last target search. The attack coroutine reads it after its wait, so a target
    /// that has been destroyed in between compares equal to null and takes no damage.
    /// </summary>
    private GameObject _aiCurrentTarget = null;

    /// <summary>
    /// Time of the last life check; Update checks life only once every 0.2 seconds.
    /// </summary>
    private float deathCheckTime;
    private float lastIdleMusikTime;
    public bool hasHand = true;
    /// <summary>
    /// True while the hand-loss animation plays; it blocks the whole AI block in Update and any new
    /// attack.
    /// </summary>
    public bool isDroppingHand = false;
    public bool isFreezed = false;
    public bool isUnderStrike = false;
    /// <summary>
    /// Number of freezing spells still running, so that only the last one to finish unfreezes the
    /// NPC.
    /// </summary>
    private int freezeSpellCount = 0;
    /// <summary>
    /// One entry per active tower slow. A length above zero means slowed, and the hit and hand
    /// coroutines then stretch their waits with _icetower_percentslowage.
    /// </summary>
    public UnityScript.Lang.Array someFreezeStack = new UnityScript.Lang.Array();
    /// <summary>
    /// Emerald model carried 6 units above the NPC; getToDeath destroys it.
    /// </summary>
    public GameObject _someEmerald = null;
	
	/// <summary>
	/// Debug tiles drawn under cellForward and cellBackward; they are replaced on each AI tick and
	/// destroyed at the end of getToDeath.
	/// </summary>
	private GameObject test_tile1;
	private GameObject test_tile2;
	
    /// <summary>
    /// Both timers start at spawn, so the first attack cooldown and AI tick are measured from
    /// creation.
    /// </summary>
    public void Start () {
        creatureCanAttackTime = Time.time;
        lastAutomaticMashineTime = Time.time;
    }

    public void s_AI_npc_WoodDrummer_command_BeginBeAutomaticBoy () {
        // Picks the interval before enabling the mode and resets the timer, so the first tick
        // comes one full interval after the call rather than at once.
        automaticMashineIntervalReal = Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);
        isAutomaticMode = true;
        lastAutomaticMashineTime = Time.time;
    }

    public void s_AI_npc_WoodDrummer_command_StopBeAutomaticBoy () {
        // Only clears the flag. The timer reset means a later restart through BeginBeAutomaticBoy
        // always waits its interval again.
        isAutomaticMode = false;
        lastAutomaticMashineTime = Time.time;
    }

    /// <summary>
    /// Runs one decision tick. It refreshes the cells first, because every branch below reads
    /// cellForward and isForwardGoing. It takes the first matching branch, then applies the
    /// emerald-drop rule, then draws the next interval.
    /// </summary>
    private void aiStateMashine () {
        this.calculateCurrentCells();
		// The old debug tiles are destroyed before new ones are drawn, so at most two exist per
		// NPC.
		if (test_tile1 != null) Object.DestroyImmediate(test_tile1);
		if (test_tile2 != null) Object.DestroyImmediate(test_tile2);	
		test_tile1 = Global.testDrawTileUnderNpc(this.GetComponent<s_NpcParams>().row, this.GetComponent<s_NpcParams>().cellForward);  
		test_tile2 = Global.testDrawTileUnderNpc(this.GetComponent<s_NpcParams>().row, this.GetComponent<s_NpcParams>().cellBackward);            
		
		// Проверка, есть ли перед нами враг, который на растоянии и которого можно атаковать.
		_aiCurrentTarget = getOnDistanceEnemyForDamaging();
        // Target in range handling. The distance is measured from the NPC's position shifted by
        // xcenteroffset: minus when walking forward, plus when walking back, the same shift
        // calculateCurrentCells uses.
        if (_aiCurrentTarget != null) {
            // Operator precedence groups this as (forward distance too large and going forward) or
            // (backward distance too large and not going forward). The NPC steps toward the target
            // only if it is allowed to move.
            if ( Vector3.Distance(_aiCurrentTarget.transform.position, new Vector3(this.gameObject.transform.position.x - this.GetComponent<s_NpcParams>().xcenteroffset, this.gameObject.transform.position.y, this.gameObject.transform.position.z)) > this.GetComponent<s_NpcParams>().distanceAttack && this.GetComponent<s_NpcParams>().isForwardGoing || Vector3.Distance(_aiCurrentTarget.transform.position, new Vector3(this.gameObject.transform.position.x + this.GetComponent<s_NpcParams>().xcenteroffset, this.gameObject.transform.position.y, this.gameObject.transform.position.z)) > this.GetComponent<s_NpcParams>().distanceAttack && !this.GetComponent<s_NpcParams>().isForwardGoing) {
                // Проверяем, стоим ли мы на позиции, с которой можно атаковать моба, находящегося перед нами.
                if (this.GetComponent<s_NpcParams>().isMoving) {
                    // The tween moves straight onto the target; the next tick will take the attack
                    // branch once the distance is within distanceAttack.
                    this.makeStepToAttackingTarget();
                }
            } else if (creatureCanAttack && !isDroppingHand && this.GetComponent<s_NpcParams>().isMoving) {		
                // Иначе, атакуем.
				iTween.Stop(this.gameObject);				
                // The cooldown starts now; Update sets creatureCanAttack back after speedAttack
                // plus the attack clip length, for example 1.5 + 0.8 = 2.3 seconds.
                this.creatureCanAttack = false;
                this.creatureCanAttackTime = Time.time;
                // Damage is dealt later inside the coroutine, after most of the attack animation
                // has played.
                StartCoroutine(s_AI_npc_WoodDrummer_command_makeDamageForCurrentTarget());
            } else {
				// Иначе, просто останавливаемся.
				iTween.Stop(this.gameObject);
			}
		} else if (this.GetComponent<s_NpcParams>().cellForward > -4 && this.GetComponent<s_NpcParams>().isMadness && !this.GetComponent<s_NpcParams>().isForwardGoing) {
            /*
			 Если перед нами нет врагов, то мы продвигаемся назад, то есть отходим в сторону врагов, разрывая дистанцию.
             Важный момент: если мы в состоянии безумия и ходим вперед, то мы ходим, пока не упремся в замок противника.
			 Самое главное, что мы так же будем стремиться в сторону замка, даже если дорогу нам преградит мин пес или другой воин (мы его не трогаем и либо идем дальше, либо
             стоим на месте, проверяя, что он ушел.
             */
            if (this.GetComponent<s_NpcParams>().isMoving) {
                // A maddened NPC walking back with no target keeps stepping toward lower cells
                // until cellForward reaches -4.
                this.makeStepBackward();
            }
                        
        } else if (this.GetComponent<s_NpcParams>().cellForward <= 8 && this.GetComponent<s_NpcParams>().isForwardGoing) {
            /*
              Если перед нами нет врагов, и мы не в состоянии безумия, а также мы на центральной клетке или левее,
              то мы продвигаемся вперед.
             */
            if (this.GetComponent<s_NpcParams>().isMoving) {
                // Forward walking with no target applies up to cell 8; beyond 8 the emerald and
                // far-end branches take over.
                this.makeStepForward();
            }
        } else if (Global._battleEmeralds.ContainsKey(this.GetComponent<s_NpcParams>().row.ToString()) && Boo.Lang.Runtime.RuntimeServices.ToBool((Global._battleEmeralds[this.GetComponent<s_NpcParams>().row.ToString()] as Hashtable)["exists"]) && this.GetComponent<s_NpcParams>().cellForward > 8) {
			/*
             Если есть во вражеской ряду изумруды, и если мы уже за центральной клеткой - стараемся добраться до ближайшего изумруда
             для поднятия и отправки в сторону врагов для получения ахринеиной шпилихи.
			 */
			if (this.GetComponent<s_NpcParams>().isMoving) {
                // Only reached past cell 8 while the row's emerald entry has "exists" set. Picking
                // it up turns the NPC around, so later ticks take the walking-back branches.
                this.makeEmeraldOnTopOfMob();
            }
		} else if (this.GetComponent<s_NpcParams>().isForwardGoing) {
            /*
              Если же перед нами нет врагов, мы не в состоянии безумия, мы на центральной позиции и дальше, то мы продвигаемся к вражескому замку (в сторону OUT).
             */
            if (this.GetComponent<s_NpcParams>().isMoving) {
				// Past cell 8 with no emerald left in the row, the NPC keeps heading to the fixed
				// end point.
				this.makeStepForwardToEmeraldCastle();
			}
        } else if (this.GetComponent<s_NpcParams>().cellForward > -4 && !this.GetComponent<s_NpcParams>().isForwardGoing) {
            /*
              Если нас развернуло назад еще до подходов к замку врага и если мы не изумруд - понятное дело, что идем домой обратно в сторону замка игрока.
             */
			if (this.GetComponent<s_NpcParams>().isMoving) {
                // A non-maddened NPC turned back before cell -4 walks home one cell per tick.
                this.makeStepBackward();
            }
        } else if (this.GetComponent<s_NpcParams>().cellForward <= -4 && !this.GetComponent<s_NpcParams>().isForwardGoing) {
            /*
              Иначе, если мы уже дошли до замка, нам больше делать нехуй. Детектим, что мы изумруд (если есть то ставим _emeraldsonthefield[row] получается заметку
              о том, что поле "чисто" от изумрудов), а также бьем в бубен данной очень успешной военной операции и уходим в Мир Иной.
            */
			if (this.GetComponent<s_NpcParams>().isEmerald) {
				(Global._battleEmeralds[this.GetComponent<s_NpcParams>().row.ToString()] as Hashtable)["onthefield"] = false;
			}
			
			// Reaching cell -4 or below while walking back ends the NPC: it stops, is marked dead
			// so Update returns early, is destroyed, and is taken out of its row table.
			this.GetComponent<s_NpcParams>().isMoving = false;
			iTween.Stop(this.gameObject);
			this.GetComponent<s_NpcParams>().isDead = true;
            Destroy (this.gameObject);
			(Global._mobs[this.GetComponent<s_NpcParams>().row.ToString()] as Hashtable).Remove(this.gameObject.name);
		}
		// Блок добавочки. Значит, по механике - мы идем вперед или назад, и кладем изумруд с себя, как только за него отошли хотя бы на 1 клетку.
        if (this.GetComponent<s_NpcParams>().cellForward <= -1 && !this.GetComponent<s_NpcParams>().isForwardGoing && this.GetComponent<s_NpcParams>().isEmerald) {
			(Global._battleEmeralds[this.GetComponent<s_NpcParams>().row.ToString()] as Hashtable)["onthefield"] = false;
		}
		// Redrawn after every tick, so with different min and max each pause differs.
		automaticMashineIntervalReal = Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);
    }
	
	/// <summary>
	/// Moves the row's emerald onto this NPC. The row entry is marked as gone and its scene object
	/// is destroyed, the NPC turns back and flags itself as carrying, a model is parented above it,
	/// and it takes its first step home at once.
	/// </summary>
	private void makeEmeraldOnTopOfMob () {
        // Отмечаем в базе, что на нашей низине с растоянием от центральной клетки больше 1 нет изумрудов. Идем дальше.
        (Global._battleEmeralds[this.GetComponent<s_NpcParams>().row.ToString()] as Hashtable)["exists"] = false;
		// Самое тупое - удаление изумруда с экрана.
		Object.Destroy((Object)(Global._battleEmeralds[this.GetComponent<s_NpcParams>().row.ToString()] as Hashtable)["go"]);
		// Turning back here is what later routes the NPC into the walking-back branches and the
		// drop rule at cell -1.
		this.GetComponent<s_NpcParams>().isForwardGoing = false;
		
		this.GetComponent<s_NpcParams>().isEmerald = true;
		
        _someEmerald = (GameObject)Object.Instantiate(Global.gass.Load("common_emerald"), Vector3.zero, Quaternion.identity);
        _someEmerald.transform.parent = this.gameObject.transform;
        // Local offset keeps the carried model 6 units above the NPC while it moves.
        _someEmerald.transform.localPosition = new Vector3(0f, 6f, 0f);
		
		makeStepBackward();
	}

	/// <summary>
	/// Tweens onto the target's current position. The time is distance over walkSpeed, for example
	/// 8 units at speed 2 gives 4 seconds, so the speed stays constant whatever the distance.
	/// </summary>
	private void makeStepToAttackingTarget () {
		this.GetComponent<s_NpcParams>().isMoving = true;
		// Any running tween is stopped first so the new MoveTo does not compete with an older one.
		iTween.Stop(this.gameObject);
		Vector3 position = _aiCurrentTarget.transform.position;
        float dist = Vector3.Distance(position, this.gameObject.transform.position);
		// Looking at a point at the NPC's own height turns it only around the vertical axis.
		this.gameObject.transform.LookAt(new Vector3(position.x, this.gameObject.transform.position.y, position.z));
        iTween.MoveTo(this.gameObject, iTween.Hash("x", position.x, "y", position.y, "z", position.z, "time", dist * 1.0f / (this.GetComponent<s_NpcParams>().walkSpeed * 1.0f), "delay", 0, "easetype", "linear"));
	    if (!this.GetComponent<s_NpcParams>().isDead) {
            this.GetComponent<s_CreatureAnimationController>().setWalkAnimation();
        }
	}

	/// <summary>
	/// At the far end it either triggers the row's emerald or keeps walking to a fixed point and
	/// checks whether the battle is lost.
	/// </summary>
	private void makeStepForwardToEmeraldCastle () {
		// Подошли к вражескому замку - отстукиваем ему барабанное соло и прикалываемся под музыку, что он упал от нашего ударного меча.
		if (Boo.Lang.Runtime.RuntimeServices.ToBool((Global._battleEmeralds[this.GetComponent<s_NpcParams>().row.ToString()] as Hashtable)["onthefield"])) {
			Global._letNotLooseBattleTime = Time.time;
			(Global._battleEmeralds[this.GetComponent<s_NpcParams>().row.ToString()] as Hashtable)["onthefield"] = false;
			Global.globalBus.SendMessage("c_GameController_Battle_command_LetEmeraldExplodeOnBattleRow", this.GetComponent<s_NpcParams>().row);			
			return;
		}

		this.GetComponent<s_NpcParams>().isMoving = true;
		iTween.Stop(this.gameObject);
        // Fixed destination used for every row.
        Vector3 position = new Vector3(-0.9429848f, 0f, 15.65416f);
        float dist = Vector3.Distance(position, this.gameObject.transform.position);
		this.gameObject.transform.LookAt(new Vector3(position.x, this.gameObject.transform.position.y, position.z));
        iTween.MoveTo(this.gameObject, iTween.Hash("x", position.x, "y", position.y, "z", position.z, "time", dist * 1.0f / (this.GetComponent<s_NpcParams>().walkSpeed * 1.0f), "delay", 0, "easetype", "linear"));
	    if (!this.GetComponent<s_NpcParams>().isDead) {
            this.GetComponent<s_CreatureAnimationController>().setWalkAnimation();
        }
		
		/*
		 Если после ухода до амбразуры врагов (до того, как мы свернем обратно), мы понимаем, что врагов мы так и не нашли, то проверяем, не было ли чего-нибудь от выброса изумруда,
         то есть Global._letNotLooseBattleTime - гвоздирует время, после которого проигрываем. Это значит, что если разница между текущим временем и временем обнуления равна или менее n,
         то значит, что был введен в строй имя изумруд (изумруды не зарезали врагов, но они и не проиграли, потому что был танец-шоу с изумрудами, из-за которых мы просрали мозги).
         Если разница больше n секунд, то завершаем бой (флаг окончания боя сработал один раз, чтобы не проигрывать несколько раз подряд после каждой итерации цикла здесь).
		 */
		if (!Global._isFadeDownCounterForLooseBattleGame && Time.time - Global._letNotLooseBattleTime > 4) {
			Global.globalBus.SendMessage("c_GameController_Battle_command_LetLooseBattleGame");
		}
	}		

	/// <summary>
	/// Steps one cell toward higher cell numbers along the same row.
	/// </summary>
	private void makeStepForward () {
		this.GetComponent<s_NpcParams>().isMoving = true;
		iTween.Stop(this.gameObject);
		// Перемещаемся вперед клетку
		int row = this.GetComponent<s_NpcParams>().row;
		int cell = this.GetComponent<s_NpcParams>().cellForward;
		
		int addit;
		// A scared NPC uses offset 0, so it walks to the centre of its current tile instead of
		// advancing.
		if (this.GetComponent<s_NpcParams>().isScared) {
			addit = 0;
		} else {
			addit = 1;
		}
		
		// Target cell is cellForward plus the offset, for example cell 3 gives tile 4 when not
		// scared.
		Vector3 position = Global.getVector3OfTileByRowCol(row, cell + addit, false, false);
		
		float dist = Vector3.Distance(position, this.gameObject.transform.position);
		this.gameObject.transform.LookAt(new Vector3(position.x, this.gameObject.transform.position.y, position.z));
		// Tween time is distance over walkSpeed, so a tower slow that lowers walkSpeed makes each
		// step take longer.
		iTween.MoveTo(this.gameObject, iTween.Hash("x", position.x, "y", position.y, "z", position.z, "time", dist * 1.0f / (this.GetComponent<s_NpcParams>().walkSpeed * 1.0f), "delay", 0, "easetype", "linear"));
		if (!this.GetComponent<s_NpcParams>().isDead) {
            this.GetComponent<s_CreatureAnimationController>().setWalkAnimation();
        }
	}
	
	/// <summary>
	/// Mirror of makeStepForward toward lower cell numbers; a scared NPC again stays on its current
	/// tile.
	/// </summary>
	private void makeStepBackward () {
		this.GetComponent<s_NpcParams>().isMoving = true;
		iTween.Stop(this.gameObject);
		// Перемещаемся назад клетку
		int row = this.GetComponent<s_NpcParams>().row;
		int cell = this.GetComponent<s_NpcParams>().cellForward;
		
		int addit;
		if (this.GetComponent<s_NpcParams>().isScared) {
			addit = 0;
		} else {
			addit = 1;
		}
		
		// For example cell 3 gives tile 2 when not scared.
		Vector3 position = Global.getVector3OfTileByRowCol(row, cell - addit, false, false);
		
        float dist = Vector3.Distance(position, this.gameObject.transform.position);
		this.gameObject.transform.LookAt(new Vector3(position.x, this.gameObject.transform.position.y, position.z));
        iTween.MoveTo(this.gameObject, iTween.Hash("x", position.x, "y", position.y, "z", position.z, "time", dist * 1.0f / (this.GetComponent<s_NpcParams>().walkSpeed * 1.0f), "delay", 0, "easetype", "linear"));
        if (!this.GetComponent<s_NpcParams>().isDead) {
            this.GetComponent<s_CreatureAnimationController>().setWalkAnimation();
        }
	}

    // Необходимо было, так как дудосиком после поворота anglex такого же размера, как и тоон на поле, получается смещение его по позициям при поворотах->вращение мира. Поэтому считаем
	// клетку по позиции так.
	private void calculateCurrentCells () {
		// Определяем клетку игрока автоматически, в зависимости сколько он прошел пройденных пешком клеток.
		Vector3 realPosition;

		// The cell is read from the position shifted by xcenteroffset: backward when walking
		// forward and forward when walking back. This makes the cell refer to the NPC's leading
		// point.
		realPosition = this.gameObject.transform.position;
		int cellPrev = Global.getCellByVector3(new Vector3(realPosition.x - this.GetComponent<s_NpcParams>().xcenteroffset * (this.GetComponent<s_NpcParams>().isForwardGoing ? 1 : -1), this.gameObject.transform.position.y, this.gameObject.transform.position.z ), false);
		// Only on a cell change is the old cell kept in cellBackward and the field scanned for
		// dropped emerald bottles.
		if (cellPrev != this.GetComponent<s_NpcParams>().cellForward) {
			// Если вдруг изумруд сошел с центральной клетки, то проверяем, был ли он вообще в единственном числе в боевой низине.
			this.GetComponent<s_NpcParams>().cellBackward = this.GetComponent<s_NpcParams>().cellForward;
			// A bottle lying in the new cell of the same row is picked up. The NPC turns back,
			// marks itself as carrying, gets a model above it, and the bottle is destroyed. Only
			// the first match is taken because of the break.
			foreach (DictionaryEntry entry in Global._battleEmeraldBotles) {
				// The bottle stays in _battleEmeraldBotles after being destroyed. Unity's
				// overloaded null check makes destroyed entries compare equal to null, so they are
				// skipped here on later scans.
				if ((entry.Value as GameObject) != null && (entry.Value as GameObject).transform.Find("mesh").GetComponent<s_EmeraldParams>().cell == cellPrev && (entry.Value as GameObject).transform.Find("mesh").GetComponent<s_EmeraldParams>().row == this.GetComponent<s_NpcParams>().row) {
                    this.GetComponent<s_NpcParams>().cellForward = cellPrev;
                    this.GetComponent<s_NpcParams>().isForwardGoing = false;
                    this.GetComponent<s_NpcParams>().isEmerald = true;
					_someEmerald = (GameObject)Object.Instantiate(Global.gass.Load("common_emerald"), Vector3.zero, Quaternion.identity);
					_someEmerald.transform.parent = this.gameObject.transform;
					_someEmerald.transform.localPosition = new Vector3(0f, 6f, 0f);
					this.GetComponent<s_NpcParams>().cellForward = cellPrev;
                    Object.Destroy((Object)entry.Value);
					break;
                }
			}
			
		}
        // Assigned in every case, so cellForward always matches the position at the end of the
        // call.
        this.GetComponent<s_NpcParams>().cellForward = cellPrev;
	}

    /// <summary>
    /// Per frame the order is: return if dead; freeze everything during the tutorial pause; check
    /// life; then, only in automatic mode without hand loss, run AI ticks, the attack cooldown and
    /// the walking sound.
    /// </summary>
    public void Update () {
		// getToDeath sets isDead first, so after death starts nothing below runs again and the
		// death coroutine is not started twice.
		if (this.GetComponent<s_NpcParams>().isDead) { return; }
		// While this tutorial flag is set, movement stops and the idle pose is forced every frame.
		if (Global._isTutorial_woodsoldier_stop) {
            iTween.Stop(this.gameObject);
            this.GetComponent<s_CreatureAnimationController>().setIdleAnimation();
			return;
		}

		// Проверяем, не убили ли уже нас.
		if (Time.time - deathCheckTime > 0.2f) {
        	// Checked every 0.2 seconds rather than every frame; the first check after life drops
        	// to zero starts the death sequence.
        	if (this.GetComponent<s_NpcParams>().life_CUR <= 0) {
            	StartCoroutine(getToDeath());
        	}
        	deathCheckTime = Time.time;
		}
		
        if (isAutomaticMode) {
			if (!isDroppingHand) {
				
                // An AI tick runs when more than the current interval has passed since the last
                // one.
                if (Time.time - lastAutomaticMashineTime > automaticMashineIntervalReal) {
                    aiStateMashine();
                    lastAutomaticMashineTime = Time.time;
                }
				
				if (!creatureCanAttack) {
					// The cooldown is speedAttack plus the attack clip length; the cooldown clock
					// is reset when the attack is allowed again.
					if (Time.time - creatureCanAttackTime > this.GetComponent<s_NpcParams>().speedAttack + this.GetComponent<s_CreatureAnimationController>().animationt["attack"].length) {
 						this.creatureCanAttack = true;
                    	this.creatureCanAttackTime = Time.time;
					}
				}
				
				// The walking sound plays at most once per 20 seconds, and only while the NPC is
				// moving.
				if (Time.time - lastIdleMusikTime > 20) {
					lastIdleMusikTime = Time.time;
                    if (this.GetComponent<s_NpcParams>().isMoving) {
						Global._playSound(this.gameObject, "sound_obj_npcs_npc_wooddrummer_walkidle");
                    }
				}
			}
        }
    }

    /// <summary>
    /// Handles being hit. The hit is ignored while frozen, already under a hit, or losing the hand,
    /// so hits never stack. Otherwise the AI pauses for the animation, restarts, and after a
    /// further delay clears isUnderStrike.
    /// </summary>
    public IEnumerator s_AI_npc_WoodDrummer_command_gethitstrike (bool isCrit) {
        // Проверяем, не заморожены ли мы спеллом заморозки. Если нет - выполняем действуем.
		if (!isFreezed && !isUnderStrike && !isDroppingHand) {
            // Сначала ставим наши флаги, блокирующие различные действия нашей папаши.
            isUnderStrike = true;
            this.GetComponent<s_NpcParams>().isMoving = false;
            // Stopping automatic mode keeps Update from issuing new steps or attacks during the
            // hit animation.
            s_AI_npc_WoodDrummer_command_StopBeAutomaticBoy();
            iTween.Stop(this.gameObject);
            if (isCrit) {
                this.GetComponent<s_CreatureAnimationController>().StartCoroutine(this.GetComponent<s_CreatureAnimationController>().setHitAnimation());
                float realanimlengthFULL = this.GetComponent<s_CreatureAnimationController>().animationt["hit"].length;
                if (someFreezeStack.length > 0) {
                    realanimlengthFULL = Global.addPercentOfNumber(realanimlengthFULL, Global._icetower_percentslowage);
                }
                // A critical hit resumes 0.6 seconds before the "hit" clip ends. For example a 1.5
                // second clip gives 0.9 seconds. When slowed, both the clip length and the 0.6 are
                // stretched by _icetower_percentslowage.
                yield return new WaitForSeconds(realanimlengthFULL - (someFreezeStack.length <= 0 ? 0.6f : Global.addPercentOfNumber(0.6f, Global._icetower_percentslowage)));
            } else {
                this.GetComponent<s_CreatureAnimationController>().StartCoroutine(this.GetComponent<s_CreatureAnimationController>().setHitShortAnimation());
                float realanimlengthSHORT = this.GetComponent<s_CreatureAnimationController>().animationt["hitshort"].length;
                if (someFreezeStack.length > 0) {
                    realanimlengthSHORT = Global.addPercentOfNumber(realanimlengthSHORT, Global._icetower_percentslowage);
                }
                // A normal hit waits for the whole "hitshort" clip, stretched when slowed.
                yield return new WaitForSeconds(realanimlengthSHORT);
            }
            s_AI_npc_WoodDrummer_command_BeginBeAutomaticBoy();
            // isMoving is restored only if no freeze started while waiting, and again after the
            // second wait for the same reason.
            if (!isFreezed) {
                this.GetComponent<s_NpcParams>().isMoving = true;
            }
            // A further 0.7 seconds, stretched when slowed, during which isUnderStrike still
            // blocks new hits.
            yield return new WaitForSeconds(someFreezeStack.length <= 0 ? 0.7f : Global.addPercentOfNumber(0.7f, Global._icetower_percentslowage));
            if (!isFreezed) {
                this.GetComponent<s_NpcParams>().isMoving = true;
            }
            // Флаги снимаем.
            isUnderStrike = false;
        }
    }

    /// <summary>
    /// Plays the hand-loss animation. hasHand is cleared for good, and isDroppingHand blocks the AI
    /// and attacks until the animation and a 0.7 second tail have passed. Nothing happens while
    /// frozen.
    /// </summary>
    public IEnumerator s_AI_npc_WoodDrummer_command_dropoffhand() {
        // Проверяем, не заморожены ли мы спеллом заморозки. Если нет - выполняем действуем.
		if (!isFreezed) {
            // Сразу запрет не реагировать на кнопки.
            this.GetComponent<s_NpcParams>().isMoving = false;
            isDroppingHand = true;
            s_AI_npc_WoodDrummer_command_StopBeAutomaticBoy();
            // hasHand is never set back to true in this class.
            hasHand = false;
            iTween.Stop(this.gameObject);
            // The slow count is passed on so the controller can match the slowed playback.
            this.GetComponent<s_CreatureAnimationController>().StartCoroutine(this.GetComponent<s_CreatureAnimationController>().setDestroyAnimation(someFreezeStack.length));
			float realanimlength = this.GetComponent<s_CreatureAnimationController>().animationt["destroy"].length;
            if (someFreezeStack.length > 0) {
                realanimlength = Global.addPercentOfNumber(realanimlength, Global._icetower_percentslowage);
            }
            // As with a critical hit, the AI resumes 0.6 seconds before the "destroy" clip ends,
            // both values stretched when slowed.
            yield return new WaitForSeconds(realanimlength - (someFreezeStack.length <= 0 ? 0.6f : Global.addPercentOfNumber(0.6f, Global._icetower_percentslowage)));
            s_AI_npc_WoodDrummer_command_BeginBeAutomaticBoy(); // Даем возможность вызвать движения и атаки, в том числе и после освобождения руки, за счет чего боец продолжает выносить противников.
            // Разрешаем не реагировать на кнопки.
            if (!isFreezed) {
                this.GetComponent<s_NpcParams>().isMoving = true;
            }
			yield return new WaitForSeconds(someFreezeStack.length <= 0 ? 0.7f : Global.addPercentOfNumber(0.7f, Global._icetower_percentslowage));
            if (!isFreezed) {
                this.GetComponent<s_NpcParams>().isMoving = true;
            }
			// Cleared only after the second wait, so Update's AI block stays off until here even
			// though automatic mode is already on.
			isDroppingHand = false;
		}
	}

    /// <summary>
    /// Death sequence. It marks the NPC dead and stopped, drops any carried emerald as a bottle on
    /// the field, plays the death animation, removes the helper child and the row entry, and hands
    /// the object to a delayed destroyer.
    /// </summary>
    private IEnumerator getToDeath () {
		this.GetComponent<s_NpcParams>().isDead = true;
		this.GetComponent<s_NpcParams>().isMoving = false;
        // The carried model goes first; a separate bottle is spawned below if conditions allow.
        if (_someEmerald != null) Object.DestroyImmediate(_someEmerald);
        // Если выясняется, что за барабаном (дудосциком) лежал изумруд, кидаем его еще дальше по оси дырки в штампике в сторону врагов (в Y меняем row, в Х vector3 меняем cell).
        if (this.GetComponent<s_NpcParams>().isEmerald && !Boo.Lang.Runtime.RuntimeServices.ToBool(Global._emeraldsSteps[this.GetComponent<s_NpcParams>().row.ToString()])) {
            // Position is derived from the grid. For example cell 5 in row 2 gives (41 - 20, 0.4,
            // 23 - 8) = (21, 0.4, 15).
            GameObject someEmerald = (GameObject)Object.Instantiate(Global.gass.Load("common_emeraldback"), new Vector3(41 - this.GetComponent<s_NpcParams>().cellForward * 4, 0.4f, 23 - this.GetComponent<s_NpcParams>().row * 4), Quaternion.identity);
            someEmerald.transform.Find("mesh").GetComponent<s_EmeraldParams>().row = this.GetComponent<s_NpcParams>().row;
            // Row and cell stored on the bottle are what calculateCurrentCells compares when
            // another NPC later enters that cell.
            someEmerald.transform.Find("mesh").GetComponent<s_EmeraldParams>().cell = this.GetComponent<s_NpcParams>().cellForward;
            // The name is two random four-digit parts; it is the key for the hover table and the
            // bottle table.
            someEmerald.name = "emerald_" + Random.Range(1111, 9999).ToString() + "_" + Random.Range(1111, 9999).ToString();
            Global._battleEmeraldBotleHoverToons.Add(someEmerald.name, someEmerald.transform.Find("mesh").gameObject.GetComponent<s_EmeraldHoverToon>());
            Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[] { "newbattleemerald", someEmerald }));
			// Registering it here makes the bottle visible to calculateCurrentCells scans of every
			// NPC.
			Global._battleEmeraldBotles.Add(someEmerald.name, someEmerald);
			Global.globalBus.SendMessage("c_GameController_Battle_dropEmeraldTutorial", someEmerald);
        }
		// Не учитывать теперь
		Global._drummersLive.Pop();
		
        // Animation speed is reset to 1, which undoes a freeze that set it to 0, so the death clip
        // plays.
        if (this.gameObject != null) {
            isFreezed = false;
            this.GetComponent<s_CreatureAnimationController>().setSpeedForAnimations(1f);
        }
        iTween.Stop(this.gameObject);
        this.GetComponent<s_CreatureAnimationController>().setDeathAnimation();
        // Waits the full death clip plus one second before cleaning up.
        yield return new WaitForSeconds(this.GetComponent<s_CreatureAnimationController>().animationt["death"].length + 1f);
		
		// Traverse the hierarchy looking for child GameObjects with the desired name
		GameObject somebspGO = Global.TraverseHierarchy(this.transform, "bspdummy");
		if (somebspGO != null) {
			Object.DestroyImmediate(somebspGO);
		}		
		
		(Global._mobs[this.GetComponent<s_NpcParams>().row.ToString()] as Hashtable).Remove(this.gameObject.name);
		// After 3 more seconds the object is passed to Global.AnimationDeathWaiterDestroyer with
		// 5.
		yield return new WaitForSeconds(3f);
        Global.AnimationDeathWaiterDestroyer(this.gameObject, 5);
        if (test_tile1 != null) Object.DestroyImmediate(test_tile1);
		if (test_tile2 != null) Object.DestroyImmediate(test_tile2);		
    }

    /// <summary>
    /// Returns the first living maddened mob in this row, excluding itself, that is in this NPC's
    /// cell or the next cell in its walking direction. For example at cell 3 that means cell 2 or 3
    /// when walking back and cell 3 or 4 when walking forward. Cells below -1 never match.
    /// </summary>
    public GameObject getOnDistanceMadnessEnemyForDamaging () {
		GameObject resultgo = null;

		Hashtable rowar;
		// Row tables are keyed by the row number as a string, and each entry holds the mob under
		// "go".
		rowar = (Global._mobs[this.GetComponent<s_NpcParams>().row.ToString()] as Hashtable);
		
		foreach (DictionaryEntry entry in rowar) {
            if ((entry.Value as Hashtable)["go"] != null) {
                int _cf;
                _cf = ((entry.Value as Hashtable)["go"] as GameObject).GetComponent<s_NpcParams>().cellForward;

                bool _isDead;
                _isDead = ((entry.Value as Hashtable)["go"] as GameObject).GetComponent<s_NpcParams>().isDead;

                bool _isMadness;
                _isMadness = ((entry.Value as Hashtable)["go"] as GameObject).GetComponent<s_NpcParams>().isMadness;

                string _name;
                _name = ((entry.Value as Hashtable)["go"] as GameObject).name;		

                // The self-check is by name, so the search relies on mob names being unique in the
                // row.
                if (_name != this.gameObject.name) {
                    if (!this.GetComponent<s_NpcParams>().isForwardGoing) {
                        if (!_isDead) {
                            if (_isMadness) {
                                if (_cf == this.GetComponent<s_NpcParams>().cellForward || _cf == (this.GetComponent<s_NpcParams>().cellForward - 1)) {
                                    if (_cf >= -1) { 
                                        resultgo = ((entry.Value as Hashtable)["go"] as GameObject); break;
                                    }
                                }
                            }
                        }
                    } else {
                        if (!_isDead) {
                            if (_isMadness) {
                                if (_cf == this.GetComponent<s_NpcParams>().cellForward || _cf == (this.GetComponent<s_NpcParams>().cellForward + 1)) {
                                    if (_cf >= -1) {
                                        resultgo = ((entry.Value as Hashtable)["go"] as GameObject); break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
       	}
		
		// Null when nothing matches; the Hashtable order decides which of several matches wins.
		return resultgo;
	}

    /// <summary>
    /// Returns the first living non-maddened mob in this row, excluding itself, at cellForward or
    /// cellForward - 1 and not below -1. Unlike the maddened search, the second cell does not
    /// depend on the walking direction.
    /// </summary>
    public GameObject getOnDistanceNotMadnessEnemyForDamaging () {
		GameObject resultgo = null;

		Hashtable rowar;
		rowar = (Global._mobs[this.GetComponent<s_NpcParams>().row.ToString()] as Hashtable);
		
		foreach (DictionaryEntry entry in rowar) {
            if ((entry.Value as Hashtable)["go"] != null) {
                int _cf;
                _cf = ((entry.Value as Hashtable)["go"] as GameObject).GetComponent<s_NpcParams>().cellForward;

                bool _isDead;
                _isDead = ((entry.Value as Hashtable)["go"] as GameObject).GetComponent<s_NpcParams>().isDead;

                bool _isMadness;
                _isMadness = ((entry.Value as Hashtable)["go"] as GameObject).GetComponent<s_NpcParams>().isMadness;

                string _name;
                _name = ((entry.Value as Hashtable)["go"] as GameObject).name;		

                if (_name != this.gameObject.name) {
                    if (!_isDead) { 						
                        if (!_isMadness) {
                            if (_cf == this.GetComponent<s_NpcParams>().cellForward || _cf == (this.GetComponent<s_NpcParams>().cellForward - 1)) {
                                if (_cf >= -1) { 
                                    resultgo = ((entry.Value as Hashtable)["go"] as GameObject); break;
                                }
                            }
                        }
                    }
                }
            }
       	}
		
		return resultgo;
	}
    
    /// <summary>
    /// Target choice. A maddened NPC attacks only non-maddened mobs. Otherwise it takes a maddened
    /// mob first, then a live tower in its own cell or the next cell ahead, checked in that order.
    /// </summary>
    public GameObject getOnDistanceEnemyForDamaging () {
	    if (this.GetComponent<s_NpcParams>().isMadness) {
			GameObject _gaa = getOnDistanceNotMadnessEnemyForDamaging();
			return _gaa == null ? null : _gaa;
		} else {
			GameObject _gab = getOnDistanceMadnessEnemyForDamaging();
			if (_gab != null) {
				return _gab;
			} else {
				string _tostring = "";
				// Distance 0 then 1, so a tower in the NPC's own cell wins over one a cell ahead.
				for (int _diste = 0; _diste <= 1; _diste++) {
					_tostring = getOnDistanceEnemyForDamagingSubSome(_diste);
					if (Global._towers.ContainsKey(_tostring)) {
						GameObject _gac = (Global._towers[_tostring] as Hashtable)["go"] as GameObject;
						// A tower entry whose object is gone or whose card is dead is skipped.
						if (_gac != null && !_gac.GetComponent<s_CardParams>().isDead) {
							return _gac;
						}
					}
				}
			}
		}
		
		return null;
    }
	
	// dist = 0; dist = 1
	private string getOnDistanceEnemyForDamagingSubSome (int dist) {
		// Builds a tower key "row_cell". The offset is added when walking forward and subtracted
		// when walking back: row 3, cell 5, distance 1 gives "3_6" forward and "3_4" back.
		return this.GetComponent<s_NpcParams>().row.ToString() + "_" + (this.GetComponent<s_NpcParams>().cellForward + (this.GetComponent<s_NpcParams>().isForwardGoing ? 1 * dist : -1 * dist)).ToString();
	}

    /// <summary>
    /// Attack coroutine. It stops movement, plays the attack animation, waits until 0.2 seconds
    /// before the clip ends, then deals damage if the target still exists and the NPC is not
    /// frozen.
    /// </summary>
    public IEnumerator s_AI_npc_WoodDrummer_command_makeDamageForCurrentTarget () {
        if (_aiCurrentTarget != null && !isFreezed) {
            this.GetComponent<s_NpcParams>().isMoving = false;
			// Both animations are skipped if the hand is being lost, but the wait and the damage
			// still follow.
			if (!isDroppingHand) {
            	this.GetComponent<s_CreatureAnimationController>().setIdleAttackAnimation();
			}
			if (!isDroppingHand) {
				this.GetComponent<s_CreatureAnimationController>().StartCoroutine(this.GetComponent<s_CreatureAnimationController>().setAttackAnimation());				
			}
        	// The wait uses the unslowed attack clip length.
        	yield return new WaitForSeconds(this.GetComponent<s_CreatureAnimationController>().animationt["attack"].length - 0.2f);
			if (!isFreezed) {
            	this.GetComponent<s_NpcParams>().isMoving = true;
			}
            // Checked again after the wait, since the target may have died or a freeze may have
            // started meanwhile.
            if (_aiCurrentTarget != null && !isFreezed) {
				// Рандомный уронный разброс дамага.
				int damage = Mathf.FloorToInt(Random.Range(this.GetComponent<s_NpcParams>().damage_MIN, this.GetComponent<s_NpcParams>().damage_MAX));
				// В зависимости от того, есть ли рядом с нами барабанщик, прибавить бонусный урон моба.
				damage = Global.addDamageBonusFromDrummer(damage);
                // Проверка, в зависимости от того, есть ли на цели спелл магического барьера, который воровато крадет и возвращает хозяину наш дамага. 
                damage = Global.absorbDamageForSpellMagicBarrier(damage);
				attackRealTarget(damage);
            }
        }
	}
	
	
	/// <summary>
	/// Applies damage to the current target. A target without s_CardParams is treated as an NPC. A
	/// card marked isPaling passes the damage to the card on palingGO instead of its own life.
	/// </summary>
	private void attackRealTarget (int damage) {
		if (_aiCurrentTarget != null) {
			if (_aiCurrentTarget.GetComponent<s_CardParams>() == null) {
	            // Это NPC факт.
	            _aiCurrentTarget.GetComponent<s_NpcParams>().life_CUR -= damage;
	        } else {
	            if (_aiCurrentTarget.GetComponent<s_CardParams>().isPaling) {
	                _aiCurrentTarget.GetComponent<s_CardParams>().palingGO.GetComponent<s_CardParams>().life_CUR -= damage;
	            } else {
	                _aiCurrentTarget.GetComponent<s_CardParams>().life_CUR -= damage;
	            }
	        }
	    }
	}


    // Спелл заморозки.
    public IEnumerator s_AI_npc_WoodDrummer_SPELL_spellfreezing (Hashtable spellhash) {
        // Freezing spell. The NPC stops, its animations run at speed 0, and automatic mode is off
        // for the duration read from the hash. Overlapping freezes are counted so only the last
        // one to end restores the NPC.
        if (this.gameObject != null && !this.GetComponent<s_NpcParams>().isDead) {
            isFreezed = true;
            freezeSpellCount++;
            this.GetComponent<s_NpcParams>().isFrozen = true;
            GameObject someFreezeFX = (GameObject)Object.Instantiate(Global.gass.Load("spells_spellfreezing"), this.transform.position, Quaternion.identity);
			// The effect is parented to the child named "HITPOINT", so it follows the NPC.
			someFreezeFX.transform.parent = Global.TraverseHierarchy(this.transform, "HITPOINT").transform;
			someFreezeFX.transform.localPosition = Vector3.zero;
			someFreezeFX.transform.localEulerAngles = Vector3.zero;
			someFreezeFX.transform.localScale = new Vector3(1f, 1f, 1f);
            float _backanimspeed;
            // walkAnimationSpeed is saved to be restored as the animation speed when the freeze
            // ends.
            _backanimspeed = this.GetComponent<s_NpcParams>().walkAnimationSpeed;
            this.GetComponent<s_CreatureAnimationController>().setSpeedForAnimations(0);
            this.GetComponent<s_NpcParams>().isMoving = false;
            s_AI_npc_WoodDrummer_command_StopBeAutomaticBoy();
            iTween.Stop(this.gameObject);
            // The duration string is parsed with the invariant culture, so "1.5" reads as one and
            // a half seconds whatever the system locale.
            yield return new WaitForSeconds(float.Parse((string)spellhash["duration"], System.Globalization.CultureInfo.InvariantCulture));
            freezeSpellCount--;
            // Another freeze is still running, so this one only fades its own effect and leaves
            // the NPC frozen.
            if (freezeSpellCount > 0) {
                if (someFreezeFX != null) Global.TurnOffEmittersHierarchy(someFreezeFX.transform);
                if (someFreezeFX != null) Global.WaiterDestroyer(someFreezeFX, 10);
                yield break;
            }
            // If a sleep is active it keeps the NPC stopped; the sleep coroutine restores movement
            // when it ends.
            if (!this.GetComponent<s_NpcParams>().isSlept) {
                this.GetComponent<s_NpcParams>().isMoving = true;                			
            }

            if (this.gameObject != null) {
                if (!this.GetComponent<s_NpcParams>().isSlept) {
                    isFreezed = false;                
                }
                this.GetComponent<s_NpcParams>().isFrozen = false;
                this.GetComponent<s_CreatureAnimationController>().setSpeedForAnimations(_backanimspeed);
                if (!this.GetComponent<s_NpcParams>().isSlept) {
                    s_AI_npc_WoodDrummer_command_BeginBeAutomaticBoy();
                }
            }
			
			// Emitters are turned off first so the effect fades, then the object is handed to a
			// delayed destroy with 10.
			if (someFreezeFX != null) Global.TurnOffEmittersHierarchy(someFreezeFX.transform);
			if (someFreezeFX != null) Global.WaiterDestroyer(someFreezeFX, 10);
        }
    }	


    // Спелл усыпления.
    public IEnumerator s_AI_npc_WoodDrummer_POPPY_sleep (float duration) {
        // Sleep spell. It works like a freeze but uses isSlept and the idle pose. At the end it
        // resumes only if no freeze is active, so the two never restart each other's victim early.
        if (this.gameObject != null && !this.GetComponent<s_NpcParams>().isDead) {
            isFreezed = true;
            this.GetComponent<s_NpcParams>().isSlept = true;
            GameObject someFreezeFX = (GameObject)Object.Instantiate(Global.gass.Load("spells_spellsleeping"), this.transform.position, Quaternion.identity);
            someFreezeFX.transform.parent = Global.TraverseHierarchy(this.transform, "HITPOINT").transform;
            someFreezeFX.transform.localPosition = Vector3.zero;
            someFreezeFX.transform.localEulerAngles = Vector3.zero;
            someFreezeFX.transform.localScale = new Vector3(1f, 1f, 1f);
            // Switches to the idle pose instead of freezing animation speed.
            this.GetComponent<s_CreatureAnimationController>().setIdleAnimation();
            this.GetComponent<s_NpcParams>().isMoving = false;
            s_AI_npc_WoodDrummer_command_StopBeAutomaticBoy();
            iTween.Stop(this.gameObject);
            yield return new WaitForSeconds(duration);
            // isFrozen is set only by the freezing spell; while it is set, the freeze coroutine is
            // responsible for resuming.
            if (!this.GetComponent<s_NpcParams>().isFrozen) {
                this.GetComponent<s_NpcParams>().isMoving = true;                
            }

            if (this.gameObject != null) {
                if (!this.GetComponent<s_NpcParams>().isFrozen) {
                    isFreezed = false;                
                }
                // isSlept is always cleared, which lets a freeze that ends later resume the NPC.
                this.GetComponent<s_NpcParams>().isSlept = false;				
                if (!this.GetComponent<s_NpcParams>().isFrozen) {
                    s_AI_npc_WoodDrummer_command_BeginBeAutomaticBoy();
                }
            }
			if (someFreezeFX != null) Global.TurnOffEmittersHierarchy(someFreezeFX.transform);
			if (someFreezeFX != null) Global.WaiterDestroyer(someFreezeFX, 10);
        }
    }	


    // Спелл замедления (каждый раз все медленнее вариант), реализован через массив стека.
    public IEnumerator s_AI_npc_WoodDrummer_TOWER_somefreeze (float duration) {
        // Tower slow. It is skipped while frozen or asleep. Each call pushes a stack entry and
        // sets the slowed walk and animation speeds. When the last entry is popped, the reference
        // speeds come back.
        if (this.gameObject != null && !this.GetComponent<s_NpcParams>().isDead && !isFreezed) {
            someFreezeStack.Push(true);
            GameObject someFreezeFX = (GameObject)Object.Instantiate(Global.gass.Load("spells_spellfreezing"), this.transform.position, Quaternion.identity);
			someFreezeFX.transform.parent = Global.TraverseHierarchy(this.transform, "HITPOINT").transform;
			someFreezeFX.transform.localPosition = Vector3.zero;
			someFreezeFX.transform.localEulerAngles = Vector3.zero;
		 	someFreezeFX.transform.localScale = new Vector3(1f, 1f, 1f);
            this.GetComponent<s_CreatureAnimationController>().setSpeedForAnimations(this.GetComponent<s_NpcParams>().someFreezeWalkAnimationSpeed);
            // walkSpeed drives every tween time, so the steps themselves slow down, not just the
            // animation.
            this.GetComponent<s_NpcParams>().walkSpeed = this.GetComponent<s_NpcParams>().someFreezeWalkSpeed;
            yield return new WaitForSeconds(duration);
            someFreezeStack.Pop();
            if (this.gameObject != null) {
                // Speeds are restored only when no other slow is still on the stack.
                if (someFreezeStack.length <= 0) {
                    // The animation speed is left alone while frozen, because the freeze keeps it
                    // at 0 and restores it itself.
                    if (!isFreezed) this.GetComponent<s_CreatureAnimationController>().setSpeedForAnimations(this.GetComponent<s_NpcParams>().etalonWalkAnimationSpeed);
                    this.GetComponent<s_NpcParams>().walkSpeed = this.GetComponent<s_NpcParams>().etalonWalkSpeed;
                }
            }
			if (someFreezeFX != null) Global.TurnOffEmittersHierarchy(someFreezeFX.transform);
			if (someFreezeFX != null) Global.WaiterDestroyer(someFreezeFX, 10);
        }
    }


    /// <summary>
    /// Madness spell. It applies once only: it attaches the effect, turns the NPC back and sets
    /// isMadness. From then on target choice is reversed and the maddened branches of
    /// aiStateMashine apply.
    /// </summary>
    public void s_AI_npc_WoodDrummer_SPELL_spellmadness (Hashtable spellhash) {
        if (this.gameObject != null && !this.GetComponent<s_NpcParams>().isDead && !this.GetComponent<s_NpcParams>().isMadness) {
            GameObject someFreezeFX = (GameObject)Object.Instantiate(Global.gass.Load("spells_spellmadness"), this.transform.position, Quaternion.identity);
			someFreezeFX.transform.parent = Global.TraverseHierarchy(this.transform, "HITPOINT").transform; // прищепить к себе.
			someFreezeFX.transform.localPosition = new Vector3(0f, 0f, 0f);
			someFreezeFX.transform.localEulerAngles = Vector3.zero;
		 	someFreezeFX.transform.localScale = new Vector3(1f, 1f, 1f);
			// Turning back before setting isMadness means the next tick's maddened-retreat branch
			// sees a walking-back NPC.
			this.GetComponent<s_NpcParams>().isForwardGoing = false;
			// The effect is registered with the destroy controller's "newbattleeffects" group, so
			// it is not destroyed here.
			Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[] { "newbattleeffects", someFreezeFX }));
			if (this.gameObject != null && !this.GetComponent<s_NpcParams>().isDead) {
				this.GetComponent<s_NpcParams>().isMadness = true;
			}
        }
    }

    // Событие, если нас едят.
    public void s_AI_npc_WoodDrummer_command_beeaten () {
        // Being eaten ends the NPC at once: automatic mode stops, it is marked dead and removed
        // from its row table, and it is destroyed immediately without the death sequence or an
        // emerald drop.
        s_AI_npc_WoodDrummer_command_StopBeAutomaticBoy();
        this.GetComponent<s_NpcParams>().isDead = true;
        (Global._mobs[this.GetComponent<s_NpcParams>().row.ToString()] as Hashtable).Remove(this.gameObject.name);
		if (this.gameObject != null) Object.DestroyImmediate(this.gameObject);
    }	

}
