/*
 * Runs a tower that, while automatic mode is on, scans its own row for the nearest eligible enemy
 * at random intervals and, when ready, fires two homing fireballs at it. Update drives three
 * timers: the target scan, the attack cooldown and a death check every 0.1 seconds. An attack
 * clears creatureCanAttack and _isCurrentAttackForTargetFinal; a fireball ending through
 * destroyFireballSpellGO or its fast variant restarts the cooldown. The shared _aiCurrentTarget
 * field is read by every in-flight fireball, so a new scan can redirect fireballs already flying.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class s_AI_tower_TowerMunchkins : MonoBehaviour {
	/// <summary>
	/// Attack-ready flag, cleared when an attack starts and set again by Update once speedAttack
	/// seconds pass after the last re-arm.
	/// </summary>
	public bool creatureCanAttack = true;
	private float creatureCanAttackTime;
	/// <summary>
	/// Bounds for the random delay between target scans; with both at 0.5 the delay is a fixed 0.5
	/// seconds.
	/// </summary>
	public float automaticMashineIntervalMin = 0.5f;
	public float automaticMashineIntervalMax = 0.5f;
	private bool isAutomaticMode;
	private float lastAutomaticMashineTime;
	private float automaticMashineIntervalReal;
	private GameObject _aiCurrentTarget;
	private bool _aiCurrentTarget_flag;
	private float deathCheckTime;
	/// <summary>
	/// False while a volley is in flight, which keeps Update from re-arming the attack until a
	/// fireball finishes.
	/// </summary>
	private bool _isCurrentAttackForTargetFinal = true;
	/// <summary>
	/// Units per second, used to turn the distance to the target into a flight time.
	/// </summary>
	private float fireBallSpeed = 10f;
	/// <summary>
	/// Distance at or below which a fireball takes its final leg and hits instead of re-aiming
	/// again.
	/// </summary>
	private float explosion_fireDistance = 1;
	public virtual void Start () {
		creatureCanAttackTime = Time.time;
		deathCheckTime = Time.time;
	}
	/// <summary>
	/// Rolls the first scan delay and restarts its timer, so the first scan comes one interval
	/// after the command.
	/// </summary>
	public virtual void s_AI_tower_TowerMunchkins_command_BeginBeAutomaticBoy () {
		automaticMashineIntervalReal = Random.Range ( automaticMashineIntervalMin , automaticMashineIntervalMax );
		isAutomaticMode = true;
		lastAutomaticMashineTime = Time.time;
	}
	/// <summary>
	/// Also stops the death check and cooldown in Update, since Update returns early while
	/// automatic mode is off.
	/// </summary>
	public virtual void s_AI_tower_TowerMunchkins_command_StopBeAutomaticBoy () {
		isAutomaticMode = false;
		lastAutomaticMashineTime = Time.time;
	}
	private void aiStateMashine () {
		UnityScript.Lang.Array targetResult = getOnDistanceEnemyForDamaging ();
		// Index 0 holds the chosen GameObject, which may be the row's placeholder enemy, and index
		// 1 says whether a real target was found.
		_aiCurrentTarget = (GameObject) targetResult [(int)(0)];
		_aiCurrentTarget_flag = Boo.Lang.Runtime.RuntimeServices.UnboxBoolean ( targetResult [(int)(1)] );
		// Dead or madness targets are skipped, and a false flag rules out the placeholder.
		if ( _aiCurrentTarget_flag && _aiCurrentTarget != null && !((s_NpcParams)_aiCurrentTarget.GetComponent<s_NpcParams>()).isDead && !((s_NpcParams)_aiCurrentTarget.GetComponent<s_NpcParams>()).isMadness && creatureCanAttack) {
			creatureCanAttack = false;
			_isCurrentAttackForTargetFinal = false;
			StartCoroutine(s_AI_tower_TowerMunchkins_command_makeDamageForCurrentTarget());
		}
		// A new random delay is rolled on every scan, whether or not an attack started.
		automaticMashineIntervalReal = Random.Range ( automaticMashineIntervalMin , automaticMashineIntervalMax );
		lastAutomaticMashineTime = Time.time;
	}
	public virtual void Update () {
		// After death, or outside automatic mode, no timer in this method runs.
		if (!isAutomaticMode || ((s_CardParams)GetComponent<s_CardParams>()).isDead) {
			return; }
		if  ( Time.time - lastAutomaticMashineTime > automaticMashineIntervalReal ) {
			aiStateMashine ();
			lastAutomaticMashineTime = Time.time;
		}
		// Re-arming waits for both the speedAttack delay and the end of the current volley; the
		// timer was reset when the last fireball finished.
		if  ( Time.time - creatureCanAttackTime > ((s_CardParams)GetComponent<s_CardParams>()).speedAttack && _isCurrentAttackForTargetFinal ) {
			creatureCanAttack = true;
			creatureCanAttackTime = Time.time;
		}
		// getToDeath sets isDead before its first yield, so the early return above keeps this from
		// starting it twice.
		if  ( Time.time - deathCheckTime > 0.1f ) {
			if ( ((s_CardParams)GetComponent<s_CardParams>()).life_CUR <= 0 ) {
				StartCoroutine(getToDeath());
			}
			deathCheckTime = Time.time;
		}
	}
	/// <summary>
	/// Marks the tower dead and frees its "row_cell" slot in Global._towers with no death animation
	/// and no Destroy.
	/// </summary>
	public virtual void s_AI_tower_TowerMunchkins_command_GotMonkey () {
		((s_CardParams)GetComponent<s_CardParams>()).isDead = true;
		Global._towers.Remove ( (((s_CardParams)GetComponent<s_CardParams>()).row.ToString() + "_") + ((s_CardParams)GetComponent<s_CardParams>()).cell.ToString() );
	}
	private IEnumerator getToDeath (  ) {
		((s_CardParams)GetComponent<s_CardParams>()).isDead = true;
		// Waits for the length that setAnimation returns for the death clip, then a further 0.2
		// seconds.
		yield return new WaitForSeconds(((s_CardAnimationDistribution)GetComponent<s_CardAnimationDistribution>()).setAnimation("death"));
		yield return new WaitForSeconds(0.2f);
		Destroy(gameObject);
		// Destroy takes effect at the end of the frame, so GetComponent still works here to build
		// the key.
		Global._towers.Remove ( (((s_CardParams)GetComponent<s_CardParams>()).row.ToString() + "_") + ((s_CardParams)GetComponent<s_CardParams>()).cell.ToString() );
	}
	/// <summary>
	/// Picks, from the mobs in this tower's row, the eligible one with the highest cellForward that
	/// is no greater than the tower's cell. Example: tower cell 5 and mobs at cells 2, 4 and 7
	/// gives the mob at 4, since 7 is past the tower.
	/// </summary>
	public virtual UnityScript.Lang.Array getOnDistanceEnemyForDamaging (  ) {
		GameObject closestNPC;
		bool targetFinded;
		int maxCellPosition;
		int npcCurrentCellPosition;
		bool isCurrentNpcDead;
		bool isCurrentNpcMonkey;
		bool isNpcDwarf;
		bool isCurrentDwarfOnGround;
		closestNPC = null;
		targetFinded = false;
		// Starting at -2 lets a mob at cell -1, the lowest accepted, be chosen.
		maxCellPosition = -2;
		foreach( DictionaryEntry n in ((System.Collections.Hashtable)Global._mobs [ ((s_CardParams)GetComponent<s_CardParams>()).row.ToString() ]))
		{
			npcCurrentCellPosition = ((s_NpcParams)((GameObject)(((System.Collections.Hashtable)n.Value)[ "go" ] as GameObject)).GetComponent<s_NpcParams>()).cellForward;
			isCurrentNpcDead = ((s_NpcParams)((GameObject)(((System.Collections.Hashtable)n.Value)[ "go" ] as GameObject)).GetComponent<s_NpcParams>()).isDead;
			isCurrentNpcMonkey = ((s_NpcParams)((GameObject)(((System.Collections.Hashtable)n.Value)[ "go" ] as GameObject)).GetComponent<s_NpcParams>()).label == "ozmonkey";
			bool isCurrentNpcScared = ((s_NpcParams)((GameObject)(((System.Collections.Hashtable)n.Value)[ "go" ] as GameObject)).GetComponent<s_NpcParams>()).isScared;
			isNpcDwarf = ((s_NpcParams)((GameObject)(((System.Collections.Hashtable)n.Value)[ "go" ] as GameObject)).GetComponent<s_NpcParams>()).label == "dwarf";
			isCurrentDwarfOnGround = false;
			// Dwarves count only while _isDwarfOnTheGround is set.
			if  ( isNpcDwarf && ((s_AI_npc_Dwarf)((GameObject)(((System.Collections.Hashtable)n.Value)[ "go" ] as GameObject)).GetComponent<s_AI_npc_Dwarf>())._isDwarfOnTheGround ) {
				isCurrentDwarfOnGround = true;
			}
			if ( (!isNpcDwarf ||  (isNpcDwarf && isCurrentDwarfOnGround != false)) ) {
				// Strict greater-than keeps the first mob met at a tied cell, and Hashtable order
				// is not defined.
				if ( (!isCurrentNpcDead && !isCurrentNpcMonkey && !isCurrentNpcScared && npcCurrentCellPosition <= ((s_CardParams)GetComponent<s_CardParams>()).cell && npcCurrentCellPosition > maxCellPosition && npcCurrentCellPosition >= -1) ) {
					maxCellPosition = npcCurrentCellPosition;
					closestNPC = (GameObject) ((System.Collections.Hashtable)n.Value)[ "go" ];
					targetFinded = true;
				}
			}
		}
		// The placeholder keeps index 0 non-null, while targetFinded stays false so no attack
		// starts against it.
		if ( closestNPC == null ) {
			closestNPC = (GameObject) Global._battleEmptyEnemy [ ((s_CardParams)GetComponent<s_CardParams>()).row.ToString() ];
		}
		return new UnityScript.Lang.Array(new object[]{closestNPC, targetFinded});
	}
	/// <summary>
	/// Plays the attack sound and animation, then launches two fireballs 0.5 seconds apart, each
	/// homing with up to 10 re-aims. If the target is gone, the cooldown is restarted at once.
	/// </summary>
	public virtual IEnumerator s_AI_tower_TowerMunchkins_command_makeDamageForCurrentTarget () {
		if (_aiCurrentTarget != null) {
			Global._playSound(gameObject,"sound_obj_towers_towermunchkins_attack");
			((s_CardAnimationDistribution)GetComponent<s_CardAnimationDistribution>()).setAnimation("attack");
			yield return new WaitForSeconds(0.1f);
			if (_aiCurrentTarget != null) {
				// Spawn point is offset 1.9 in x and 2.9 in y from the tower.
				GameObject spellFlyGO1 = (GameObject) Instantiate(Global.gass.Load("spells_fireball_fly") ,  new Vector3( gameObject.transform.position.x + 1.9f , gameObject.transform.position.y + 2.9f , gameObject.transform.position.z ) , Quaternion.identity );
				// Registers the effect in the "newbattleeffects" group of the destroy controller.
				Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP" ,  new UnityScript.Lang.Array(new object[]{"newbattleeffects",spellFlyGO1}) );
				StartCoroutine(go_fire_effects(spellFlyGO1,10));
				yield return new WaitForSeconds(0.5f);
				GameObject spellFlyGO2 = (GameObject) Instantiate(Global.gass.Load("spells_fireball_fly") ,  new Vector3( gameObject.transform.position.x + 1.9f , gameObject.transform.position.y + 2.9f , gameObject.transform.position.z ) , Quaternion.identity );
				Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP" ,  new UnityScript.Lang.Array(new object[]{"newbattleeffects",spellFlyGO2}) );
				StartCoroutine(go_fire_effects(spellFlyGO2,10));
			} else {
				destroyFireballSpellGO(null);
			}
		} else {
			destroyFireballSpellGO(null);
		}
	}
	/// <summary>
	/// Homes a fireball by repeated short tweens, re-aiming at the HITPOINT child of
	/// _aiCurrentTarget each step. Each step starts a fresh coroutine with depth one lower and then
	/// ends, so depth caps the number of re-aims.
	/// </summary>
	private IEnumerator go_fire_effects ( GameObject spellFlyGO , int depth ) {
		float npcGoDistanceWhileFireBallFly = 0;
		float fireDistance = 0;
		if (_aiCurrentTarget != null) {
			// A fireball already past the target's x by more than Global._offset_shell_charge is
			// sent to the row's placeholder enemy instead.
			if  ( spellFlyGO.transform.position.x - Global._offset_shell_charge > _aiCurrentTarget.transform.position.x ) {
				_aiCurrentTarget = (GameObject) Global._battleEmptyEnemy [ ((s_CardParams)GetComponent<s_CardParams>()).row.ToString() ];
			}
			GameObject hitpoint = Global.TraverseHierarchy ( _aiCurrentTarget.transform , "HITPOINT" );
			// Stops the previous leg's tween before a new one starts.
			iTween.Stop(spellFlyGO);
			fireDistance = Vector3.Distance(hitpoint.transform.position , spellFlyGO.transform.position);
			if (fireDistance > explosion_fireDistance && depth > 0) {
				// Example: distance 6 at speed 10 gives 0.6 seconds; walkSpeed 2 then gives a lead
				// of 1.2, negated to -1.2 when the target is going forward.
				float someTime = fireDistance * 1f/ (fireBallSpeed*1);
				// The lead is added to the aim point only while the target isMoving.
				npcGoDistanceWhileFireBallFly = someTime*((s_NpcParams)_aiCurrentTarget.GetComponent<s_NpcParams>()).walkSpeed*1;
				if (((s_NpcParams)_aiCurrentTarget.GetComponent<s_NpcParams>()).isForwardGoing) {
					npcGoDistanceWhileFireBallFly *= -1;
				}
				iTween.MoveTo(spellFlyGO, iTween.Hash("x",hitpoint.transform.position.x+  (((s_NpcParams)_aiCurrentTarget.GetComponent<s_NpcParams>()).isMoving ? npcGoDistanceWhileFireBallFly : 0),"y",hitpoint.transform.position.y,"z",hitpoint.transform.position.z,"time",someTime,"delay",0,"easetype","linear") );
				// Re-aims after two thirds of the leg, before the fireball reaches its aim point.
				yield return new WaitForSeconds(someTime/1.5f);
				StartCoroutine(go_fire_effects(spellFlyGO,depth-1));
			} else {
				if (_aiCurrentTarget != null) {
					iTween.Stop(spellFlyGO);
					fireDistance = Vector3.Distance(hitpoint.transform.position , spellFlyGO.transform.position);
					// The final leg aims with the same lead rule, but waits the whole flight time
					// before hitting.
					npcGoDistanceWhileFireBallFly = fireDistance * 1f/ (fireBallSpeed*1)*((s_NpcParams)_aiCurrentTarget.GetComponent<s_NpcParams>()).walkSpeed*1;
					if (((s_NpcParams)_aiCurrentTarget.GetComponent<s_NpcParams>()).isForwardGoing) {
						npcGoDistanceWhileFireBallFly *= -1;
					}
					iTween.MoveTo(spellFlyGO, iTween.Hash("x",hitpoint.transform.position.x + (((s_NpcParams)_aiCurrentTarget.GetComponent<s_NpcParams>()).isMoving ? npcGoDistanceWhileFireBallFly : 0),"y",hitpoint.transform.position.y,"z",hitpoint.transform.position.z,"time",(fireDistance * 1f/ (fireBallSpeed*1)),"delay",0,"easetype","linear") );
					yield return new WaitForSeconds(fireDistance * 1f/ (fireBallSpeed*1));
					if (_aiCurrentTarget != null) {
						GameObject spellBumGO = (GameObject) Instantiate(Global.gass.Load("spells_fireball_explosion") ,  new Vector3( _aiCurrentTarget.transform.position.x , _aiCurrentTarget.transform.position.y + 0.4f , _aiCurrentTarget.transform.position.z ) , Quaternion.identity );
						Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP" ,  new UnityScript.Lang.Array(new object[]{"newbattleeffects",spellBumGO}) );
						// Damage is rolled between damage_MIN and damage_MAX, floored, then raised
						// by the call-to-arms spell bonus.
						int damage = Mathf.FloorToInt((float)Random.Range(((s_CardParams)GetComponent<s_CardParams>()).damage_MIN , ((s_CardParams)GetComponent<s_CardParams>()).damage_MAX));
						damage = Global.increaseDamageForSpellCallToArms(damage);
						Global._playSound(_aiCurrentTarget,"sound_obj_towers_towermunchkins_hit");
						// Crit chance is worked out from the target's life before this hit is
						// subtracted.
						bool isCrit = Global._calculateCritHit ( ((s_CardParams)GetComponent<s_CardParams>())._chanceForCritToHealthNpc , ((s_CardParams)GetComponent<s_CardParams>())._chanceForCritToIllNpc , ((s_NpcParams)_aiCurrentTarget.GetComponent<s_NpcParams>()).life_CUR , ((s_NpcParams)_aiCurrentTarget.GetComponent<s_NpcParams>()).life_MAX );
						((s_NpcParams)_aiCurrentTarget.GetComponent<s_NpcParams>()).life_CUR = ((s_NpcParams)_aiCurrentTarget.GetComponent<s_NpcParams>()).life_CUR - damage;
						Global.globalBus.SendMessage("c_GameController_NpcClassDistribution_command_TOWER_strikevisualty" ,  new UnityScript.Lang.Array(new object[]{isCrit,_aiCurrentTarget}) );
						// Removes the flying fireball and restarts the cooldown; the explosion
						// stays 1 second before its emitters are turned off.
						destroyFireballSpellGO(spellFlyGO);
						yield return new WaitForSeconds(1);
						if (spellBumGO != null) {
							Global.TurnOffEmittersHierarchy ( spellBumGO.transform );
						}
						if (spellBumGO != null) {
							Global.WaiterDestroyer ( spellBumGO , 5 );
						}
					} else {
						destroyFireballSpellGOFast(spellFlyGO);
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
	/// Turns off the fireball's emitters and hands it to WaiterDestroyer with 5; with null it only
	/// restarts the cooldown and marks the volley done.
	/// </summary>
	private void destroyFireballSpellGO ( GameObject spellFlyGO ) {
		if (spellFlyGO != null) {
			Global.TurnOffEmittersHierarchy ( spellFlyGO.transform );
		}
		if (spellFlyGO != null) {
			Global.WaiterDestroyer ( spellFlyGO , 5 );
		}
		creatureCanAttackTime = Time.time;
		_isCurrentAttackForTargetFinal = true;
	}
	/// <summary>
	/// Same as destroyFireballSpellGO but passes 0.3, used when the target vanished before the hit.
	/// </summary>
	private void destroyFireballSpellGOFast ( GameObject spellFlyGO ) {
		if (spellFlyGO != null) {
			Global.TurnOffEmittersHierarchy ( spellFlyGO.transform );
		}
		if (spellFlyGO != null) {
			Global.WaiterDestroyer ( spellFlyGO , 0.3f );
		}
		creatureCanAttackTime = Time.time;
		_isCurrentAttackForTargetFinal = true;
	}
	/// <summary>
	/// Spawns the barrier effect at the tower, registers it in the "newbattle" group and pushes it
	/// onto the shared barrier list.
	/// </summary>
	public virtual void s_AI_tower_TowerMunchkins_SPELL_spellmagicalbarrier () {
		GameObject magicPanelGO = (GameObject) Instantiate(Global.gass.Load("spells_spellmagicalbarrier") ,  transform.position , Quaternion.identity );
		Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP" ,  new UnityScript.Lang.Array(new object[]{"newbattle",magicPanelGO}) );
		Global._commonSpellMagicbarrierEffs.Push ( magicPanelGO );
	}
	public virtual void s_AI_tower_TowerMunchkins_SPELL_spellcalltoarms () {
		GameObject magicPanelGO = (GameObject) Instantiate(Global.gass.Load("spells_spellcalltoarms") ,  transform.position , Quaternion.identity );
		// The call-to-arms effect is raised 4.5 units above the tower.
		float raisedY = magicPanelGO.transform.position.y + 4.5f;
		Vector3 raisedPosition = magicPanelGO.transform.position;
		raisedPosition.y = raisedY;
		magicPanelGO.transform.position = raisedPosition;
		Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP" ,  new UnityScript.Lang.Array(new object[]{"newbattle",magicPanelGO}) );
		Global._commonSpellCalltoarmsEffs.Push ( magicPanelGO );
	}
	/// <summary>
	/// Sets life to -10 on a living tower, and on its palingGO too when isPaling is set; the death
	/// check in Update then runs getToDeath within 0.1 seconds while automatic mode is on.
	/// </summary>
	public virtual void s_AI_tower_TowerMunchkins_command_BrakeBuilding () {
		if (!((s_CardParams)GetComponent<s_CardParams>()).isDead) {
			if ( ((s_CardParams)GetComponent<s_CardParams>()).isPaling ) {
				((s_CardParams)((s_CardParams)GetComponent<s_CardParams>()).palingGO.GetComponent<s_CardParams>()).life_CUR = -10;
				((s_CardParams)GetComponent<s_CardParams>()).life_CUR = -10;
			} else {
				((s_CardParams)GetComponent<s_CardParams>()).life_CUR = -10;}
		}
	}
	public virtual void Main () {
	}
}
