/*
 * Drives one enemy creature on a row-and-cell battlefield. Update runs a death check every 0.2 s
 * and, while automatic mode is on, calls aiStateMashine at a random interval. Each tick,
 * aiStateMashine recomputes the creature's cells from its position, picks a target (a mob or a
 * tower in its row) and issues one iTween move, attack, jump, emerald pickup or exit. Per-creature
 * state is kept on the sibling s_NpcParams component, and shared battle state is kept in Global
 * tables keyed by row strings (_mobs, _towers, _battleEmeralds, _battleEmeraldBotles). The hit,
 * hand-drop, freeze, sleep, jump and death coroutines pause the state machine through
 * StopBeAutomaticBoy or isMoving and resume it later. They coordinate with each other through the
 * isFreezed, isUnderStrike, isDroppingHand and jump flags.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class s_AI_npc_SaberToothedTiger : MonoBehaviour {
	
	/// <summary>
	/// Cleared when an attack starts. Update sets it true again once speedAttack plus the "attack"
	/// clip length has passed since creatureCanAttackTime.
	/// </summary>
	public bool creatureCanAttack = true;
	private float creatureCanAttackTime;
	/// <summary>
	/// Bounds for Random.Range when picking automaticMashineIntervalReal. With both defaults at 0.2
	/// the state machine ticks every 0.2 s.
	/// </summary>
	public float automaticMashineIntervalMin = 0.2f;
	public float automaticMashineIntervalMax = 0.2f;
	/// <summary>
	/// Set only by the Begin/Stop commands and false by default, so the creature does nothing until
	/// BeginBeAutomaticBoy is called.
	/// </summary>
	private bool isAutomaticMode;
	private float lastAutomaticMashineTime;
	private float automaticMashineIntervalReal;
	
	/// <summary>
	/// Reassigned on every tick. The attack coroutine reads it again after its wait, so damage goes
	/// to whatever the latest tick chose, or to nobody if that tick chose null.
	/// </summary>
	private GameObject _aiCurrentTarget;
	
	/// <summary>
	/// Throttles the life_CUR check in Update to once per 0.2 s. lastIdleMusikTime throttles the
	/// idle sound to once per 10 s.
	/// </summary>
	private float deathCheckTime;
	private float lastIdleMusikTime;
	
	public bool hasHand = true;
	public bool isDroppingHand = false;
	public bool isFreezed = false;
	public bool isUnderStrike = false;
	
	/// <summary>
	/// Counts overlapping freeze spells, so that only the last spell to expire unfreezes the
	/// creature.
	/// </summary>
	private int freezeSpellCount = 0;
	/// <summary>
	/// Holds one entry per active tower slow. A length above zero means "slowed" and stretches the
	/// animation waits in the hit and hand-drop coroutines.
	/// </summary>
	public UnityScript.Lang.Array someFreezeStack = new UnityScript.Lang.Array();
	/// <summary>
	/// The emerald model parented above the creature while it carries one. getToDeath destroys it.
	/// </summary>
	public GameObject _someEmerald;
	
	/// <summary>
	/// The flag is set when a jump starts, and the other bool is set when the jump lands. They
	/// differ only during a jump, and the hit and freeze handlers use that mismatch to detect a
	/// jump in progress.
	/// </summary>
	public bool isFirstTowerHasBeenJumped = false;
	public bool isFirstTowerHasBeenJumpedFlag = false;
	
	/// <summary>
	/// Makes sure walk speed is halved at most once, whichever of emerald pickup, jump landing or
	/// madness happens first.
	/// </summary>
	private bool _isSpeedWasSlowed = false;
	
	private GameObject test_tile1;
	private GameObject test_tile2;

	/// <summary>
	/// Stamps both timers so the attack cooldown and the first tick are measured from spawn.
	/// </summary>
	public void Start () {
		creatureCanAttackTime = Time.time;
		lastAutomaticMashineTime = Time.time;
	}
	
	/// <summary>
	/// Rolls a fresh interval and restarts the tick clock, so the first tick comes one interval
	/// later rather than at once.
	/// </summary>
	public void s_AI_npc_SaberToothedTiger_command_BeginBeAutomaticBoy () {
		automaticMashineIntervalReal = Random.Range(automaticMashineIntervalMin,automaticMashineIntervalMax);
		isAutomaticMode = true;
		lastAutomaticMashineTime = Time.time;
	}
	
	public void s_AI_npc_SaberToothedTiger_command_StopBeAutomaticBoy () {
		isAutomaticMode = false;
		lastAutomaticMashineTime = Time.time;
	}
	
	/// <summary>
	/// Order matters: cells are recomputed first because every branch reads cellForward. Branch
	/// priority is: target in reach, then maddened retreat, then walking forward up to cell 8, then
	/// emerald pickup past 8, then castle approach, then backward walking, then leaving the field
	/// at cell -4.
	/// </summary>
	private void aiStateMashine () {
		this.calculateCurrentCells();
		
		// Debug tile markers are destroyed and redrawn each tick under the current forward and
		// backward cells.
		if(test_tile1 != null) {
			DestroyImmediate(test_tile1);
		}
		if(test_tile2 != null) {
			DestroyImmediate(test_tile2);
		}
		test_tile1 = Global.testDrawTileUnderNpc(GetComponent<s_NpcParams>().row,GetComponent<s_NpcParams>().cellForward);
		test_tile2 = Global.testDrawTileUnderNpc(GetComponent<s_NpcParams>().row,GetComponent<s_NpcParams>().cellBackward);

		_aiCurrentTarget = this.getOnDistanceEnemyForDamaging();
		if(_aiCurrentTarget != null) {
			// Distance is measured from a body point shifted by xcenteroffset along the heading
			// (minus when going forward, plus when going back). Because && binds tighter than ||,
			// each clause pairs the distance test with one direction. Beyond distanceAttack the
			// creature keeps closing in.
			if( 
				Vector3.Distance(_aiCurrentTarget.transform.position,new Vector3(gameObject.transform.position.x - GetComponent<s_NpcParams>().xcenteroffset,gameObject.transform.position.y,gameObject.transform.position.z)) > GetComponent<s_NpcParams>().distanceAttack && GetComponent<s_NpcParams>().isForwardGoing ||
				Vector3.Distance(_aiCurrentTarget.transform.position,new Vector3(gameObject.transform.position.x + GetComponent<s_NpcParams>().xcenteroffset,gameObject.transform.position.y,gameObject.transform.position.z)) > GetComponent<s_NpcParams>().distanceAttack && !GetComponent<s_NpcParams>().isForwardGoing
			) {
				// Movement is only issued while isMoving is set. Coroutines clear isMoving to hold
				// the creature still without stopping the ticks.
				if(GetComponent<s_NpcParams>().isMoving) {
					this.makeStepToAttackingTarget();
				}
			} else {
				// Mobs have no s_CardParams, so they are always attacked. The first card in reach
				// that is not labelled "superwall" is jumped over instead. The flag is set before
				// the coroutine starts so that ticks during the jump don't start a second one.
				if(!isFirstTowerHasBeenJumped && _aiCurrentTarget.GetComponent<s_CardParams>() != null && _aiCurrentTarget.GetComponent<s_CardParams>().label != "superwall") {
					if(!isFirstTowerHasBeenJumpedFlag) {
						isFirstTowerHasBeenJumpedFlag = true;
						StartCoroutine(s_AI_npc_SaberToothedTiger_command_makeJumpOverCurrentTarget());
					} 
				} else {
					// Attacking needs a ready cooldown, no hand drop in progress and isMoving.
					// Otherwise the creature just stands in range with its tween stopped.
					if(creatureCanAttack && !isDroppingHand && GetComponent<s_NpcParams>().isMoving) {
						// STOP THIS SHITE!
						iTween.Stop( gameObject );
						// Starts the cooldown that Update clears.
						creatureCanAttack = false;
						creatureCanAttackTime = Time.time;
						
						StartCoroutine(s_AI_npc_SaberToothedTiger_command_makeDamageForCurrentTarget());
					} else {
						iTween.Stop( gameObject );
					}
				}
			}
		} else if(GetComponent<s_NpcParams>().cellForward > -4 && GetComponent<s_NpcParams>().isMadness && !GetComponent<s_NpcParams>().isForwardGoing) {
			if(GetComponent<s_NpcParams>().isMoving) {
				this.makeStepBackward();
			}
		} else if(GetComponent<s_NpcParams>().cellForward <= 8 && GetComponent<s_NpcParams>().isForwardGoing) {
			if(GetComponent<s_NpcParams>().isMoving) {
				this.makeStepForward();
			}
		} else if(Global._battleEmeralds.ContainsKey(GetComponent<s_NpcParams>().row.ToString()) && System.Convert.ToBoolean((Global._battleEmeralds[GetComponent<s_NpcParams>().row.ToString()] as Hashtable)["exists"]) && GetComponent<s_NpcParams>().cellForward > 8) {
			if(GetComponent<s_NpcParams>().isMoving) {
				this.makeEmeraldOnTopOfMob();
			}
		} else if(GetComponent<s_NpcParams>().isForwardGoing) {
			if(GetComponent<s_NpcParams>().isMoving) {
				this.makeStepForwardToEmeraldCastle();
			}
		} else if(GetComponent<s_NpcParams>().cellForward > -4 && !GetComponent<s_NpcParams>().isForwardGoing) {
			if(GetComponent<s_NpcParams>().isMoving) {
				this.makeStepBackward();
			}
		} else if(GetComponent<s_NpcParams>().cellForward <= -4 && !GetComponent<s_NpcParams>().isForwardGoing) {
			if(GetComponent<s_NpcParams>().isEmerald) {
				(Global._battleEmeralds[GetComponent<s_NpcParams>().row.ToString()] as Hashtable)["onthefield"] = false;
			}
			GetComponent<s_NpcParams>().isMoving = false;
			
			// dead?
			iTween.Stop( gameObject );
			GetComponent<s_NpcParams>().isDead = true;
			Destroy(gameObject);

			(Global._mobs[GetComponent<s_NpcParams>().row.ToString()] as Hashtable).Remove(gameObject.name);
		}
		
		// A carrying creature at cell -1 or lower marks the row emerald as off the field before it
		// reaches -4.
		if( GetComponent<s_NpcParams>().cellForward <= -1 
			&& !GetComponent<s_NpcParams>().isForwardGoing 
			&& GetComponent<s_NpcParams>().isEmerald 
		) {
			(Global._battleEmeralds[GetComponent<s_NpcParams>().row.ToString()] as Hashtable)["onthefield"] = false;
		}
 
		// Re-rolls the tick interval after every tick.
		automaticMashineIntervalReal = Random.Range(automaticMashineIntervalMin,automaticMashineIntervalMax);
	} // state mashine
	
	/// <summary>
	/// Clears the row emerald's "exists" flag, destroys its scene object, turns the creature
	/// backward and parents a new emerald model 6 units above it.
	/// </summary>
	private void makeEmeraldOnTopOfMob () {
		(Global._battleEmeralds[GetComponent<s_NpcParams>().row.ToString()] as Hashtable)["exists"] = false;
		object __sedgah = (Global._battleEmeralds[GetComponent<s_NpcParams>().row.ToString()] as Hashtable)["go"];
		Destroy(__sedgah as UnityEngine.Object);
		GetComponent<s_NpcParams>().isForwardGoing = false;
		GetComponent<s_NpcParams>().isEmerald = true;

		_someEmerald = (GameObject)Instantiate(Global.gass.Load("common_emerald"),Vector3.zero,Quaternion.identity);
		_someEmerald.transform.parent = gameObject.transform;
		_someEmerald.transform.localPosition = new Vector3(0,6,0);
		
		// slow speed
		if(!_isSpeedWasSlowed) {
			_isSpeedWasSlowed = true;
			GetComponent<s_NpcParams>().walkSpeed = GetComponent<s_NpcParams>().walkSpeed/2f;
			GetComponent<s_NpcParams>().etalonWalkSpeed = GetComponent<s_NpcParams>().walkSpeed;
			GetComponent<s_NpcParams>().someFreezeWalkSpeed = GetComponent<s_NpcParams>().walkSpeed - GetComponent<s_NpcParams>().walkSpeed*Global._icetower_percentslowage/100f;
		}
		
		// moving again!
		this.makeStepBackward();
	} // makeEmeraldOnTopOfMob
	
	/// <summary>
	/// Tweens straight to the target's current position, stopping any older tween first. Time is
	/// distance / walkSpeed, so 10 units at 2 per second is a 5 s linear move. Ticks reissue this
	/// with the target's new position. LookAt uses the creature's own y, so it only turns
	/// horizontally.
	/// </summary>
	private void makeStepToAttackingTarget () {
		GetComponent<s_NpcParams>().isMoving = true;
		iTween.Stop( gameObject );
		Vector3 positionon = _aiCurrentTarget.transform.position;
		float distance = Vector3.Distance(positionon,gameObject.transform.position);
		gameObject.transform.LookAt(new Vector3(positionon.x,gameObject.transform.position.y,positionon.z));
		float onCalculatedTimeDistance = distance*1f/(GetComponent<s_NpcParams>().walkSpeed*1f);
		iTween.MoveTo(
			gameObject,
			new Hashtable {
				{"x",positionon.x},
				{"y",positionon.y},
				{"z",positionon.z},
				{"time",onCalculatedTimeDistance},
				{"delay",0},
				{"easetype","linear"}
			}
		);
		// Walks after the first jump and runs before it.
		if(isFirstTowerHasBeenJumped) {
			if(!GetComponent<s_NpcParams>().isDead) {
				GetComponent<s_CreatureAnimationController>().setWalkAnimation();
			}
		} else {
			if(!GetComponent<s_NpcParams>().isDead) {
				GetComponent<s_CreatureAnimationController>().setRunAnimation();
			}
		}
	} //makeStepToAttackingTarget
	
	/// <summary>
	/// If the row's emerald is still "onthefield", this creature clears that flag, stamps
	/// _letNotLooseBattleTime and asks the game controller to explode the row's emerald, without
	/// moving. Otherwise it walks to the fixed castle point.
	/// </summary>
	private void makeStepForwardToEmeraldCastle () {
		// CHECK IF THIS MOB IS LAST FOR BATTLE
		if(System.Convert.ToBoolean((Global._battleEmeralds[GetComponent<s_NpcParams>().row.ToString()] as Hashtable)["onthefield"])) {
			Global._letNotLooseBattleTime = Time.time;
			(Global._battleEmeralds[GetComponent<s_NpcParams>().row.ToString()] as Hashtable)["onthefield"] = false;
			Global.globalBus.SendMessage("c_GameController_Battle_command_LetEmeraldExplodeOnBattleRow",GetComponent<s_NpcParams>().row);
		} else {
			GetComponent<s_NpcParams>().isMoving = true;
			iTween.Stop( gameObject );
			// A fixed world point that does not depend on the row.
			Vector3 positionon = new Vector3(-0.9429848f,0,15.65416f);
			float distance = Vector3.Distance(positionon,gameObject.transform.position);
			gameObject.transform.LookAt(new Vector3(positionon.x,gameObject.transform.position.y,positionon.z));
			float onCalculatedTimeDistance = distance*1f/(GetComponent<s_NpcParams>().walkSpeed*1f);

			iTween.MoveTo(
				gameObject,
				new Hashtable {
					{"x",positionon.x},
					{"y",positionon.y},
					{"z",positionon.z},
					{"time",onCalculatedTimeDistance},
					{"delay",0},
					{"easetype","linear"}
				}
			);
			if(isFirstTowerHasBeenJumped) {
				if(!GetComponent<s_NpcParams>().isDead) {
					GetComponent<s_CreatureAnimationController>().setWalkAnimation();
				}
			} else {
				if(!GetComponent<s_NpcParams>().isDead) {
					GetComponent<s_CreatureAnimationController>().setRunAnimation();
				}
			}
			
			// P0 - LOOSE BATTLE GAME
			if(!Global._isFadeDownCounterForLooseBattleGame) {
				if(!(Time.time-Global._letNotLooseBattleTime<=4)) {
					Global.globalBus.SendMessage("c_GameController_Battle_command_LetLooseBattleGame");
				} // to avoid loed duplicates
			}
		}
	} // makeStepForwardToEmeraldCastle
	
	/// <summary>
	/// The target is the tile at cellForward+1, or the current cell when isScared. Time is again
	/// distance / walkSpeed.
	/// </summary>
	private void makeStepForward () {
		GetComponent<s_NpcParams>().isMoving = true;
		iTween.Stop( gameObject );
		Vector3 positionon = Global.getVector3OfTileByRowCol(GetComponent<s_NpcParams>().row,GetComponent<s_NpcParams>().cellForward+(GetComponent<s_NpcParams>().isScared ? 0 : 1),false,false);
		float distance = Vector3.Distance(positionon,gameObject.transform.position);
		gameObject.transform.LookAt(new Vector3(positionon.x,gameObject.transform.position.y,positionon.z));
		float onCalculatedTimeDistance = distance*1f/(GetComponent<s_NpcParams>().walkSpeed*1f);
		iTween.MoveTo(
			gameObject,
			new Hashtable {
				{"x",positionon.x},
				{"y",positionon.y},
				{"z",positionon.z},
				{"time",onCalculatedTimeDistance},
				{"delay",0},
				{"easetype","linear"}
			}
		);
		if(isFirstTowerHasBeenJumped) {
			if(!GetComponent<s_NpcParams>().isDead) {
				GetComponent<s_CreatureAnimationController>().setWalkAnimation();
			}
		} else {
			if(!GetComponent<s_NpcParams>().isDead) {
				GetComponent<s_CreatureAnimationController>().setRunAnimation();
			}
		}
	} // makeStepForward
	
	/// <summary>
	/// Mirrors makeStepForward with cellForward-1 and always plays the walk animation.
	/// </summary>
	private void makeStepBackward () {
		GetComponent<s_NpcParams>().isMoving = true;
		iTween.Stop( gameObject );
		Vector3 positionon = Global.getVector3OfTileByRowCol(GetComponent<s_NpcParams>().row,GetComponent<s_NpcParams>().cellForward-(GetComponent<s_NpcParams>().isScared ? 0 : 1),false,false);
		float distance = Vector3.Distance(positionon,gameObject.transform.position);
		gameObject.transform.LookAt(new Vector3(positionon.x,gameObject.transform.position.y,positionon.z));
		float onCalculatedTimeDistance = distance*1f/(GetComponent<s_NpcParams>().walkSpeed*1f);
		iTween.MoveTo(
			gameObject,
			new Hashtable {
				{"x",positionon.x},
				{"y",positionon.y},
				{"z",positionon.z},
				{"time",onCalculatedTimeDistance},
				{"delay",0},
				{"easetype","linear"}
			}
		);
		if(!GetComponent<s_NpcParams>().isDead) {
			GetComponent<s_CreatureAnimationController>().setWalkAnimation();
		}
	} // makeStepBackward
	
	/// <summary>
	/// Samples the cell at a point shifted by xcenteroffset toward the heading, which matches the
	/// distance check in aiStateMashine. On a cell change, the old cell becomes cellBackward and
	/// the first emerald bottle found on the new cell in this row is picked up: the creature turns
	/// back, gets the emerald model, and the bottle is destroyed. The null check skips bottles
	/// whose object is already destroyed.
	/// </summary>
	private void calculateCurrentCells () {
		int npcCurrentCell = Global.getCellByVector3(new Vector3(gameObject.transform.position.x - GetComponent<s_NpcParams>().xcenteroffset*(GetComponent<s_NpcParams>().isForwardGoing ? 1 : -1),gameObject.transform.position.y,gameObject.transform.position.z),false);
		
		if(npcCurrentCell != GetComponent<s_NpcParams>().cellForward) {
			GetComponent<s_NpcParams>().cellBackward = GetComponent<s_NpcParams>().cellForward;
			
			foreach(DictionaryEntry item in Global._battleEmeraldBotles) {
				if((item.Value as GameObject) != null && (item.Value as GameObject).transform.Find("mesh").GetComponent<s_EmeraldParams>().cell == npcCurrentCell && (item.Value as GameObject).transform.Find("mesh").GetComponent<s_EmeraldParams>().row == GetComponent<s_NpcParams>().row) {
					GetComponent<s_NpcParams>().cellForward = npcCurrentCell;
					GetComponent<s_NpcParams>().isForwardGoing = false;
					GetComponent<s_NpcParams>().isEmerald = true;
					
					_someEmerald = (GameObject)Instantiate(Global.gass.Load("common_emerald"),Vector3.zero,Quaternion.identity);
					_someEmerald.transform.parent = gameObject.transform;
					_someEmerald.transform.localPosition = new Vector3(0,6,0);
					
					GetComponent<s_NpcParams>().cellForward = npcCurrentCell;
					
					Destroy(item.Value as UnityEngine.Object);
					break;
				}
			}

		}
		// Stored on every call, even when the cell is unchanged.
		GetComponent<s_NpcParams>().cellForward = npcCurrentCell;
	} // calculateCurrentCells
	
	/// <summary>
	/// Runs in this order: dead creatures do nothing, the tutorial stop idles the creature, then
	/// the throttled death check, then the automatic tick, attack cooldown and idle sound.
	/// </summary>
	public void Update () {
		if(GetComponent<s_NpcParams>().isDead) {
			return;
		}
		
		if(Global._isTutorial_woodsoldier_stop) {
			iTween.Stop(gameObject);
			GetComponent<s_CreatureAnimationController>().setIdleAnimation();
			return;
		}
	
		// recheck death
		if(Time.time-deathCheckTime > 0.2f) {
			if(GetComponent<s_NpcParams>().life_CUR <= 0) {
				// getToDeath sets isDead before its first yield, so the next Update returns early
				// and the coroutine is never started twice.
				StartCoroutine(getToDeath());
			}
			deathCheckTime = Time.time;
		}

		// A hand drop suspends ticks, cooldown recovery and the idle sound together.
		if(isAutomaticMode && !isDroppingHand) {
			// mashine
			if(Time.time-lastAutomaticMashineTime > automaticMashineIntervalReal) {
				this.aiStateMashine();
			
				lastAutomaticMashineTime = Time.time;
			}
	
			// check for attack
			if(!creatureCanAttack && Time.time-creatureCanAttackTime > GetComponent<s_NpcParams>().speedAttack+GetComponent<s_CreatureAnimationController>().animationt["attack"].length) {
				creatureCanAttack = true;
				creatureCanAttackTime = Time.time;
			}
			
			// idle music
			if(Time.time-lastIdleMusikTime > 10) {
				lastIdleMusikTime = Time.time;
				if(GetComponent<s_NpcParams>().isMoving) { // play music only for walking
					Global._playSound(gameObject,"sound_obj_npcs_npc_sabertoothedtiger_idle");
				}
			}
		} // automatic mode
	} // update();

	/// <summary>
	/// Ignored while frozen, while already under a strike, during a hand drop, or during a jump
	/// (when the two jump flags differ). Otherwise it stops the AI, plays the hit animation, waits
	/// for it (with waits scaled through Global.addPercentOfNumber when tower-slowed), and then
	/// resumes.
	/// </summary>
	public IEnumerator s_AI_npc_SaberToothedTiger_command_gethitstrike (bool isCrit) {
		if(
			!isFreezed 
			&& !isUnderStrike 
			&& !isDroppingHand
		) {
			if(
				(!isFirstTowerHasBeenJumped && !isFirstTowerHasBeenJumpedFlag) 
				|| (isFirstTowerHasBeenJumped && isFirstTowerHasBeenJumpedFlag)
			) {
				isUnderStrike = true;
				GetComponent<s_NpcParams>().isMoving = false;
				s_AI_npc_SaberToothedTiger_command_StopBeAutomaticBoy();
				
				// stop any fucken move
				iTween.Stop( gameObject );
				
				Global._playSound(gameObject,"sound_obj_npcs_npc_sabertoothedtiger_hit");
				
				if(isCrit) {
					GetComponent<s_CreatureAnimationController>().StartCoroutine(GetComponent<s_CreatureAnimationController>().setHitAnimation());
					
					// YIELD ANIM DEPENDS ON ACTUAL SLOW OR NOT
					float realanimlengthFULL = GetComponent<s_CreatureAnimationController>().animationt["hit"].length;
					if(someFreezeStack.length > 0) {
						realanimlengthFULL = Global.addPercentOfNumber(realanimlengthFULL,Global._icetower_percentslowage);
					}
					// A crit waits the clip length minus 0.6 s, so the AI resumes before the clip
					// ends. For example, a 1.6 s hit clip with no slow gives a 1.0 s wait.
					yield return new WaitForSeconds(realanimlengthFULL-(someFreezeStack.length<=0 ? 0.6f : Global.addPercentOfNumber(0.6f,Global._icetower_percentslowage)));
				} else {
					GetComponent<s_CreatureAnimationController>().StartCoroutine(GetComponent<s_CreatureAnimationController>().setHitShortAnimation());
					
					// YIELD ANIM DEPENDS ON ACTUAL SLOW OR NOT
					float realanimlengthSHORT = GetComponent<s_CreatureAnimationController>().animationt["hitshort"].length;
					if(someFreezeStack.length > 0) {
						realanimlengthSHORT = Global.addPercentOfNumber(realanimlengthSHORT,Global._icetower_percentslowage);
					}
					yield return new WaitForSeconds(realanimlengthSHORT);
				}
			
				// Resumes only if no freeze arrived during the wait. In that case the freeze
				// coroutine handles resuming.
				if(!isFreezed) {
					s_AI_npc_SaberToothedTiger_command_BeginBeAutomaticBoy();
				}
				if(!isFreezed) {
					GetComponent<s_NpcParams>().isMoving = true;
				}
				
				// During this extra 0.7 s (scaled when slowed), isUnderStrike stays true, so new
				// hits are ignored.
				yield return new WaitForSeconds((someFreezeStack.length<=0 ? 0.7f : Global.addPercentOfNumber(0.7f,Global._icetower_percentslowage)));
				
				if(!isFreezed) {
					GetComponent<s_NpcParams>().isMoving = true;
				}
				isUnderStrike = false; // to next
			}
		}
	} // s_AI_npc_SaberToothedTiger_command_gethitstrike
	
	/// <summary>
	/// hasHand is cleared for good. isDroppingHand blocks Update ticks and incoming hits until the
	/// two waits end.
	/// </summary>
	public IEnumerator s_AI_npc_SaberToothedTiger_command_dropoffhand () {
		if(!isFreezed) {
			GetComponent<s_NpcParams>().isMoving = false;
			isDroppingHand = true;
			s_AI_npc_SaberToothedTiger_command_StopBeAutomaticBoy();
			hasHand = false;
			
			// stop any fucken idiotic move
			iTween.Stop( gameObject );
			
			// The destroy animation receives the slow-stack length so it can adapt its own pacing.
			GetComponent<s_CreatureAnimationController>().StartCoroutine(GetComponent<s_CreatureAnimationController>().setDestroyAnimation(someFreezeStack.length));
			// YIELD ANIM DEPENDS ON ACTUAL SLOW OR NOT
			float realanimlength = GetComponent<s_CreatureAnimationController>().animationt["destroy"].length;
			if(someFreezeStack.length > 0) {
				realanimlength = Global.addPercentOfNumber(realanimlength,Global._icetower_percentslowage);
			}
			yield return new WaitForSeconds(realanimlength-(someFreezeStack.length<=0 ? 0.6f : Global.addPercentOfNumber(0.6f,Global._icetower_percentslowage)));
			
			s_AI_npc_SaberToothedTiger_command_BeginBeAutomaticBoy();
			
			if(!isFreezed) {
				GetComponent<s_NpcParams>().isMoving = true;
			}
			
			yield return new WaitForSeconds((someFreezeStack.length<=0 ? 0.7f : Global.addPercentOfNumber(0.7f,Global._icetower_percentslowage)));
			
			if(!isFreezed) {
				GetComponent<s_NpcParams>().isMoving = true;
			}
		
			isDroppingHand = false;
		}
	} // s_AI_npc_SaberToothedTiger_command_dropoffhand
	
	/// <summary>
	/// Marks the creature dead at once and drops the carried model. If it was carrying and the
	/// row's _emeraldsSteps entry is false, it spawns a dropped emerald at x = 41 - cell*4 and z =
	/// 23 - row*4 (cell 5, row 2 gives (21, 0.4, 15)). The emerald is registered under a random
	/// name in the bottle tables, so other creatures' calculateCurrentCells can pick it up.
	/// </summary>
	private IEnumerator getToDeath () {
		
		GetComponent<s_NpcParams>().isDead = true;
		GetComponent<s_NpcParams>().isMoving = false;
		
		if(_someEmerald != null) {
			DestroyImmediate(_someEmerald);
		}
		
		
		if(GetComponent<s_NpcParams>().isEmerald && !System.Convert.ToBoolean(Global._emeraldsSteps[GetComponent<s_NpcParams>().row.ToString()])) {
			GameObject _someEmeraldBack = (GameObject)Instantiate(Global.gass.Load("common_emeraldback"),
				new Vector3(41-GetComponent<s_NpcParams>().cellForward*4,0.4f,23-GetComponent<s_NpcParams>().row*4), 
				Quaternion.identity);
			
			_someEmeraldBack.transform.Find("mesh").GetComponent<s_EmeraldParams>().row = GetComponent<s_NpcParams>().row;
			_someEmeraldBack.transform.Find("mesh").GetComponent<s_EmeraldParams>().cell = GetComponent<s_NpcParams>().cellForward;
			
			_someEmeraldBack.name = "emerald_"+Random.Range(1111,9999)+"_"+Random.Range(1111,9999);
			
			Global._battleEmeraldBotleHoverToons.Add(_someEmeraldBack.name,_someEmeraldBack.transform.Find("mesh").gameObject.GetComponent<s_EmeraldHoverToon>());
			Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP",new UnityScript.Lang.Array(new object[] {"newbattleemerald",_someEmeraldBack}));
			Global._battleEmeraldBotles.Add(_someEmeraldBack.name,_someEmeraldBack);
			
			Global.globalBus.SendMessage("c_GameController_Battle_dropEmeraldTutorial",_someEmeraldBack);
		}
		
		if(gameObject != null) {
			// A frozen creature has animation speed 0, so speed is reset to 1 for the death clip
			// to play.
			isFreezed = false; // just in case, if unit freezed and die.
			GetComponent<s_CreatureAnimationController>().setSpeedForAnimations(1f);
		}
		
		Global._playSound(gameObject,"sound_obj_npcs_npc_sabertoothedtiger_death");
		
		// stop any fucken idiotic shit
		iTween.Stop( gameObject );
		GetComponent<s_CreatureAnimationController>().setDeathAnimation();
		// Waits for the death clip plus one extra second.
		yield return new WaitForSeconds(GetComponent<s_CreatureAnimationController>().animationt["death"].length+1); // death anim makes some time...
		
		// killing bsp too for avoid leaking
		GameObject somebspGO = Global.TraverseHierarchy(transform,"bspdummy");
		if(somebspGO != null) {
			DestroyImmediate(somebspGO);
		}
		
		(Global._mobs[GetComponent<s_NpcParams>().row.ToString()] as Hashtable).Remove(gameObject.name);
		yield return new WaitForSeconds(3); // wait 3 seconds
		
		// Final removal is handed to Global.AnimationDeathWaiterDestroyer, and the debug tiles are
		// cleared here because ticks no longer run.
		Global.AnimationDeathWaiterDestroyer(gameObject,5);
		if(test_tile1 != null) {
			DestroyImmediate(test_tile1);
		}
		if(test_tile2 != null) {
			DestroyImmediate(test_tile2);
		}
	} // getToDeath
	
	/*******************
	*
	* UTILITES
	*
	*******************/
	public GameObject getOnDistanceMadnessEnemyForDamaging () {
		// Returns the first other living, maddened mob in this row whose cell is the current cell
		// or the next one along the heading (+1 forward, -1 backward), skipping cells below -1.
		// Hashtable order is unspecified, so with several matches any of them may be returned.
		// Returns null when none match. Self is excluded by name comparison.
		GameObject __return = null;
		
		Hashtable _mobCurrent = Global._mobs[GetComponent<s_NpcParams>().row.ToString()] as Hashtable;
		
		foreach(DictionaryEntry item in _mobCurrent) { 
			GameObject mobGO = (item.Value as Hashtable)["go"] as GameObject;
			if(mobGO != null) {
				int mobCurrentCell = mobGO.GetComponent<s_NpcParams>().cellForward;
				bool mobCurrentDead = mobGO.GetComponent<s_NpcParams>().isDead;
				bool mobCurrentMadness = mobGO.GetComponent<s_NpcParams>().isMadness;
				string mobCurrenName = mobGO.name;
				
				if(mobCurrenName != gameObject.name) {
					if(GetComponent<s_NpcParams>().isForwardGoing) {
						if(!mobCurrentDead) {
							if(mobCurrentMadness) {
								if(mobCurrentCell == GetComponent<s_NpcParams>().cellForward || mobCurrentCell == GetComponent<s_NpcParams>().cellForward+1) {
									if(mobCurrentCell >= -1) { // dont atack from pille
										__return = mobGO;
										break;
									}
								}
							} // madness check
						} // deadcheck
					} else {
						if(!mobCurrentDead) {
							if(mobCurrentMadness) {
								if(mobCurrentCell == GetComponent<s_NpcParams>().cellForward || mobCurrentCell == GetComponent<s_NpcParams>().cellForward-1) {
									if(mobCurrentCell >= -1) { // dont atack from pille
										__return = mobGO;
										break;
									}
								}
							} // madness check
						} // deadcheck
					}
				} // not me.
			}
		} // items iteration loop
		
		return __return;
	} // getOnDistanceMadnessEnemyForDamaging
	
	/// <summary>
	/// Used by maddened creatures. Looks for the first other living, non-maddened mob at
	/// cellForward or cellForward-1 only, because maddened creatures always head backward.
	/// </summary>
	public GameObject getOnDistanceNotMadnessEnemyForDamaging () {
		GameObject __return = null;
		
		Hashtable _mobCurrent = Global._mobs[GetComponent<s_NpcParams>().row.ToString()] as Hashtable;
		
		foreach(DictionaryEntry item in _mobCurrent) { 
			GameObject mobGO = (item.Value as Hashtable)["go"] as GameObject;
			if(mobGO != null) {
				int mobCurrentCell = mobGO.GetComponent<s_NpcParams>().cellForward;
				bool mobCurrentDead = mobGO.GetComponent<s_NpcParams>().isDead;
				bool mobCurrentMadness = mobGO.GetComponent<s_NpcParams>().isMadness;
				string mobCurrenName = mobGO.name;
				
				if(mobCurrenName != gameObject.name && !mobCurrentDead && !mobCurrentMadness) {
					if(mobCurrentCell == GetComponent<s_NpcParams>().cellForward || mobCurrentCell == GetComponent<s_NpcParams>().cellForward-1) { // LOGIC IS ON THE FORWARD ONLY
						if(mobCurrentCell >= -1) { // dont atack from pille
							__return = mobGO;
							break;
						}
					}
				} // madness check
			}
		} // items iteration loop
		
		return __return;
	} // getOnDistanceNotMadnessEnemyForDamaging
	
	/// <summary>
	/// A maddened creature targets only non-maddened mobs and never towers. A normal creature
	/// prefers maddened mobs, then checks towers in its own cell (dist 0) and then in the next cell
	/// along its heading (dist 1), skipping dead towers.
	/// </summary>
	public GameObject getOnDistanceEnemyForDamaging () {
		GameObject __return = null;
		GameObject sik;
		GameObject tow;
		
		if(GetComponent<s_NpcParams>().isMadness) {
			// lets find only not madness mobs...
			sik = this.getOnDistanceNotMadnessEnemyForDamaging();
			if(sik != null) {
				__return = sik;
			}
		} else {
			sik = this.getOnDistanceMadnessEnemyForDamaging();
			if(sik != null) {
				__return = sik;
			} else {
				// lets search for towers if no any mobs to attack!
				for(int i=0;i<=1;i++) { // iterate by dist
					string subsomebutt = this.getOnDistanceEnemyForDamagingSubSome(i);
					if(Global._towers.ContainsKey(subsomebutt)) {
						tow = (Global._towers[subsomebutt] as Hashtable)["go"] as GameObject;
						if(tow != null && !tow.GetComponent<s_CardParams>().isDead) {
							__return = tow;
							break;
						}
					}
				}
			}
		}
		
		return __return;
	} // getOnDistanceEnemyForDamaging
	
	/// <summary>
	/// Builds a "row_cell" key. For row 2 and cell 5, dist 1 gives "2_6" going forward and "2_4"
	/// going backward.
	/// </summary>
	private string getOnDistanceEnemyForDamagingSubSome (int dist) {
		return (GetComponent<s_NpcParams>().row.ToString()+"_"+(GetComponent<s_NpcParams>().cellForward + (GetComponent<s_NpcParams>().isForwardGoing ? dist : -1*dist)).ToString());
	} // getOnDistanceEnemyForDamagingSubSome
	
	/// <summary>
	/// Tweens to 2 units short in x of the next tile in half the jump clip length (a 1.2 s clip
	/// gives 0.6 s). isMoving is left unchanged.
	/// </summary>
	private void makeStepForward_forJump () {
		float animtimeforjump = GetComponent<s_CreatureAnimationController>().animationt["jump"].length/2f;
		iTween.Stop( gameObject );
		Vector3 positionon = Global.getVector3OfTileByRowCol(GetComponent<s_NpcParams>().row,GetComponent<s_NpcParams>().cellForward+1,false,false);
		gameObject.transform.LookAt(new Vector3(positionon.x-2,gameObject.transform.position.y,positionon.z));
		iTween.MoveTo(
			gameObject,
			new Hashtable {
				{"x",positionon.x-2},
				{"y",positionon.y},
				{"z",positionon.z},
				{"time",animtimeforjump},
				{"delay",0},
				{"easetype","linear"}
			}
		);
	} // makeStepForward_forJump
	
	/// <summary>
	/// Clears isMoving so ticks stop issuing moves, plays the jump, and waits for the full clip. It
	/// then halves speed once and marks the jump landed. If a freeze arrived mid-jump, the
	/// animation is set to speed 0 here, because the freeze handler skipped that step while
	/// jumping.
	/// </summary>
	public IEnumerator s_AI_npc_SaberToothedTiger_command_makeJumpOverCurrentTarget () {
		GetComponent<s_NpcParams>().isMoving = false;
		
		if(!GetComponent<s_NpcParams>().isDead) {
			GetComponent<s_CreatureAnimationController>().setWalkAnimation();
		}
		if(!GetComponent<s_NpcParams>().isDead) {
			GetComponent<s_CreatureAnimationController>().StartCoroutine(GetComponent<s_CreatureAnimationController>().setJumpAnimation());
		}
		if(!GetComponent<s_NpcParams>().isDead) {
			makeStepForward_forJump();
		}
		
		yield return new WaitForSeconds(GetComponent<s_CreatureAnimationController>().animationt["jump"].length);
		
		// slow speed
		if(!_isSpeedWasSlowed) {
			_isSpeedWasSlowed = true;
			GetComponent<s_NpcParams>().walkSpeed = GetComponent<s_NpcParams>().walkSpeed/2f;
			GetComponent<s_NpcParams>().etalonWalkSpeed = GetComponent<s_NpcParams>().walkSpeed;
			GetComponent<s_NpcParams>().someFreezeWalkSpeed = GetComponent<s_NpcParams>().walkSpeed - GetComponent<s_NpcParams>().walkSpeed*Global._icetower_percentslowage/100f;
		}
		
		isFirstTowerHasBeenJumped = true;
		
		if(!isFreezed) {
			GetComponent<s_NpcParams>().isMoving = true;
		} else if(!GetComponent<s_NpcParams>().isDead) {
			GetComponent<s_CreatureAnimationController>().setSpeedForAnimations(0f);
		}
	} // s_AI_npc_SaberToothedTiger_command_makeJumpOverCurrentTarget
	
	/// <summary>
	/// Skipped if there is no target or the creature is frozen. Damage is a floored random value
	/// between damage_MIN and damage_MAX, then passed through the drummer bonus and the magic
	/// barrier absorption, in that order.
	/// </summary>
	public IEnumerator s_AI_npc_SaberToothedTiger_command_makeDamageForCurrentTarget () {
		if(_aiCurrentTarget != null && !isFreezed) {
			GetComponent<s_NpcParams>().isMoving = false;

			Global._playSound(gameObject,"sound_obj_npcs_npc_sabertoothedtiger_attack");
			
			// make some attack
			GetComponent<s_CreatureAnimationController>().setIdleAttackAnimation();
			GetComponent<s_CreatureAnimationController>().StartCoroutine(GetComponent<s_CreatureAnimationController>().setAttackAnimation());
			
			// Damage lands 0.2 s before the clip ends. For example, a 1.0 s attack clip lands
			// damage at 0.8 s.
			yield return new WaitForSeconds(GetComponent<s_CreatureAnimationController>().animationt["attack"].length-0.2f);
			
			// restore walking!
			if(!isFreezed) {
				GetComponent<s_NpcParams>().isMoving = true;
			}
			
			if(_aiCurrentTarget != null && !isFreezed) { 
				int damage = Mathf.FloorToInt(Random.Range(GetComponent<s_NpcParams>().damage_MIN,GetComponent<s_NpcParams>().damage_MAX)); // destructor for card/players
				damage = Global.addDamageBonusFromDrummer(damage);
				damage = Global.absorbDamageForSpellMagicBarrier(damage);
				
				attackRealTarget(damage);
			}
		}
	} // s_AI_npc_SaberToothedTiger_command_makeDamageForCurrentTarget
	
	/// <summary>
	/// Targets without s_CardParams are mobs and lose life_CUR on s_NpcParams. A card with isPaling
	/// passes the damage to its palingGO's card. Any other card takes the damage itself.
	/// </summary>
	private void attackRealTarget (int damage) {
		if(_aiCurrentTarget != null) {
			if(_aiCurrentTarget.GetComponent<s_CardParams>() == null) {
				_aiCurrentTarget.GetComponent<s_NpcParams>().life_CUR = _aiCurrentTarget.GetComponent<s_NpcParams>().life_CUR - damage;
			} else if(_aiCurrentTarget.GetComponent<s_CardParams>().isPaling) {
				(_aiCurrentTarget.GetComponent<s_CardParams>().palingGO as GameObject).GetComponent<s_CardParams>().life_CUR = (_aiCurrentTarget.GetComponent<s_CardParams>().palingGO as GameObject).GetComponent<s_CardParams>().life_CUR - damage;
			} else {
				_aiCurrentTarget.GetComponent<s_CardParams>().life_CUR = _aiCurrentTarget.GetComponent<s_CardParams>().life_CUR - damage;
			}
		}
	} // attackRealTarget
	
	/*******************
	*
	* SPELL & TOWERS HANDLERS
	*
	*******************/
	// freezespell
	public IEnumerator s_AI_npc_SaberToothedTiger_SPELL_spellfreezing (Hashtable spellhash) {
		if(this.gameObject != null && !GetComponent<s_NpcParams>().isDead) {
			isFreezed = true;
			GetComponent<s_NpcParams>().isFrozen = true;
			freezeSpellCount++;
			
			GameObject someFreezeFX = (GameObject)Instantiate(Global.gass.Load("spells_spellfreezing"),transform.position,Quaternion.identity);
			
			someFreezeFX.transform.parent = Global.TraverseHierarchy(transform,"HITPOINT").transform;
			someFreezeFX.transform.localPosition = Vector3.zero;
			someFreezeFX.transform.localEulerAngles = Vector3.zero;
			someFreezeFX.transform.localScale = new Vector3(1,1,1);
			
			
			// The walk animation speed saved here is restored when the last freeze ends.
			float _saveSpeed = GetComponent<s_NpcParams>().walkAnimationSpeed;
			// The animation is frozen only when no jump is in progress. The jump coroutine applies
			// the freeze on landing.
			if((isFirstTowerHasBeenJumpedFlag && isFirstTowerHasBeenJumped) || (!isFirstTowerHasBeenJumpedFlag && !isFirstTowerHasBeenJumped)) {
				GetComponent<s_CreatureAnimationController>().setSpeedForAnimations(0f);
			}
			GetComponent<s_NpcParams>().isMoving = false;
			s_AI_npc_SaberToothedTiger_command_StopBeAutomaticBoy();
			iTween.Stop( gameObject );
			// The duration is parsed with the invariant culture, so "2.5" means 2.5 s regardless
			// of system locale.
			yield return new WaitForSeconds(float.Parse(System.Convert.ToString(spellhash["duration"],System.Globalization.CultureInfo.InvariantCulture),System.Globalization.CultureInfo.InvariantCulture));
			freezeSpellCount--;
			if (freezeSpellCount > 0) {
				if (someFreezeFX != null) Global.TurnOffEmittersHierarchy(someFreezeFX.transform);
				if (someFreezeFX != null) Global.WaiterDestroyer(someFreezeFX, 10);
				yield break;
			}
			
			// test for sleeped!
			if(!GetComponent<s_NpcParams>().isSlept) {
				GetComponent<s_NpcParams>().isMoving = true;
			}
			
			
			if(this.gameObject != null) {
				if(!GetComponent<s_NpcParams>().isSlept) {
					isFreezed = false;
				}
				GetComponent<s_NpcParams>().isFrozen = false;
				GetComponent<s_CreatureAnimationController>().setSpeedForAnimations(_saveSpeed);
				if(!GetComponent<s_NpcParams>().isSlept) {
					s_AI_npc_SaberToothedTiger_command_BeginBeAutomaticBoy();
				}
			}
			if(someFreezeFX != null) {
				Global.TurnOffEmittersHierarchy(someFreezeFX.transform);
			}
			if(someFreezeFX != null) {
				Global.WaiterDestroyer(someFreezeFX,10);
			}
		}
	} // s_AI_npc_SaberToothedTiger_SPELL_spellfreezing
	
	// towers hanlders
	public IEnumerator s_AI_npc_SaberToothedTiger_POPPY_sleep (float duration) {
		if(this.gameObject != null && !GetComponent<s_NpcParams>().isDead) {
			isFreezed = true;
			GetComponent<s_NpcParams>().isSlept = true;
			
			// PLAY SLEEP
			
			GameObject someFreezeFX = (GameObject)Instantiate(Global.gass.Load("spells_spellsleeping"),transform.position,Quaternion.identity);
			
			someFreezeFX.transform.parent = Global.TraverseHierarchy(transform,"HITPOINT").transform;
			someFreezeFX.transform.localPosition = Vector3.zero;
			someFreezeFX.transform.localEulerAngles = Vector3.zero;
			someFreezeFX.transform.localScale = new Vector3(1,1,1);
			
			GetComponent<s_CreatureAnimationController>().setIdleAnimation();
			GetComponent<s_NpcParams>().isMoving = false;
			s_AI_npc_SaberToothedTiger_command_StopBeAutomaticBoy();
			iTween.Stop( gameObject );
			yield return new WaitForSeconds(duration);
			
			// freezed?
			if(!GetComponent<s_NpcParams>().isFrozen) {
				GetComponent<s_NpcParams>().isMoving = true; // restore animation
			}
			
			if(this.gameObject != null) {
				if(!GetComponent<s_NpcParams>().isFrozen) {
					isFreezed = false;
				}
				GetComponent<s_NpcParams>().isSlept = false;
				if(!GetComponent<s_NpcParams>().isFrozen) {
					s_AI_npc_SaberToothedTiger_command_BeginBeAutomaticBoy();
				}
			}
			
			if(someFreezeFX != null) {
				Global.TurnOffEmittersHierarchy(someFreezeFX.transform);
			}
			if(someFreezeFX != null) {
				Global.WaiterDestroyer(someFreezeFX,10);
			}
		}
	} // s_AI_npc_SaberToothedTiger_POPPY_sleep
	
	/// <summary>
	/// A tower slow, ignored while fully frozen or asleep. Each call pushes a stack entry and
	/// applies someFreezeWalkSpeed, which affects the next tween since step times are computed from
	/// walkSpeed. Only when the stack empties are the etalon walk and animation speeds restored,
	/// and animation speed only if the creature is not frozen.
	/// </summary>
	public IEnumerator s_AI_npc_SaberToothedTiger_TOWER_somefreeze (float duration) {
		if(this.gameObject != null && !GetComponent<s_NpcParams>().isDead) {
			if(!isFreezed) {
				someFreezeStack.Push(true);
			
				GameObject someFreezeFX = (GameObject)Instantiate(Global.gass.Load("spells_spellfreezing"),transform.position,Quaternion.identity);
				someFreezeFX.transform.parent = Global.TraverseHierarchy(transform,"HITPOINT").transform;
				someFreezeFX.transform.localPosition = Vector3.zero;
				someFreezeFX.transform.localEulerAngles = Vector3.zero;
				someFreezeFX.transform.localScale = new Vector3(1,1,1);
			
				GetComponent<s_CreatureAnimationController>().setSpeedForAnimations(GetComponent<s_NpcParams>().someFreezeWalkAnimationSpeed);
				GetComponent<s_NpcParams>().walkSpeed = GetComponent<s_NpcParams>().someFreezeWalkSpeed;
				
				yield return new WaitForSeconds(duration);
			
				someFreezeStack.Pop();
				if(this.gameObject != null && someFreezeStack.length <= 0) {
					if(!isFreezed) {
						GetComponent<s_CreatureAnimationController>().setSpeedForAnimations(GetComponent<s_NpcParams>().etalonWalkAnimationSpeed);
					}
					GetComponent<s_NpcParams>().walkSpeed = GetComponent<s_NpcParams>().etalonWalkSpeed;
				}
				
				if(someFreezeFX != null) {
					Global.TurnOffEmittersHierarchy(someFreezeFX.transform);
				}
				if(someFreezeFX != null) {
					Global.WaiterDestroyer(someFreezeFX,10);
				}
			}
		}
	} // s_AI_npc_SaberToothedTiger_TOWER_somefreeze
	
	// others hanlders
	public void s_AI_npc_SaberToothedTiger_SPELL_spellmadness (Hashtable spellhash) {
		if(this.gameObject != null && !GetComponent<s_NpcParams>().isDead && !GetComponent<s_NpcParams>().isMadness) { 
			GameObject mad = (GameObject)Instantiate(Global.gass.Load("spells_spellmadness"),transform.position,Quaternion.identity);
			mad.transform.parent = Global.TraverseHierarchy(transform,"HITPOINT").transform;
			mad.transform.localPosition = new Vector3(0,0,0);
			mad.transform.localEulerAngles = Vector3.zero;
			mad.transform.localScale = new Vector3(1,1,1);
			
			GetComponent<s_NpcParams>().isForwardGoing = false;
		
			Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP",new UnityScript.Lang.Array(new object[] {"newbattleeffects",mad}));
			
			if(this.gameObject != null && !GetComponent<s_NpcParams>().isDead) {
				GetComponent<s_NpcParams>().isMadness = true;
				// slow speed
				if(!_isSpeedWasSlowed) {
					_isSpeedWasSlowed = true;
					
					isFirstTowerHasBeenJumped = true; // cencel jump logic!
					isFirstTowerHasBeenJumpedFlag = true; // cencel jump logic!
					
					GetComponent<s_NpcParams>().walkSpeed = GetComponent<s_NpcParams>().walkSpeed/2f;
					GetComponent<s_NpcParams>().etalonWalkSpeed = GetComponent<s_NpcParams>().walkSpeed;
					GetComponent<s_NpcParams>().someFreezeWalkSpeed = GetComponent<s_NpcParams>().walkSpeed - GetComponent<s_NpcParams>().walkSpeed*Global._icetower_percentslowage/100f;
				}
			}
			
		}
	} // s_AI_npc_SaberToothedTiger_SPELL_spellmadness
	
	/// <summary>
	/// Removes the creature immediately, without a death animation, emerald drop or death sound. It
	/// stops the AI, marks the creature dead and drops it from the row's mob table before
	/// destroying it.
	/// </summary>
	public void s_AI_npc_SaberToothedTiger_command_beeaten () {
		s_AI_npc_SaberToothedTiger_command_StopBeAutomaticBoy();
		GetComponent<s_NpcParams>().isDead = true;
		
		(Global._mobs[GetComponent<s_NpcParams>().row.ToString()] as Hashtable).Remove(gameObject.name);
		if(this.gameObject != null) {
			DestroyImmediate(this.gameObject);
		} // if goes wrong way
	} // s_AI_npc_SaberToothedTiger_command_beeaten
} // control class
