/*
 * Drives a ballista tower that fights along its own row. While automatic mode is on, Update
 * regularly scans the row for the nearest mob it may attack. When the attack cooldown allows,
 * Update starts a coroutine that plays the attack animation, spawns an arrow and steers it in hops
 * onto the target's HITPOINT, where damage is applied. Update and the coroutines share two flags:
 * creatureCanAttack gates new shots, and _isCurrentAttackForTargetFinal holds back the cooldown
 * until the current shot ends through one of the two destroy helpers. Update also polls the
 * tower's health and runs a death sequence that removes it from Global._towers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
public class s_AI_tower_Balista : MonoBehaviour {

	public bool creatureCanAttack = true;
	/// <summary>
	/// Time the cooldown last restarted. Update compares it with s_CardParams.speedAttack before
	/// setting creatureCanAttack again.
	/// </summary>
	private float creatureCanAttackTime; 

	/// <summary>
	/// Bounds for the random delay between target scans. With both at 0.5 the delay is a fixed 0.5
	/// seconds.
	/// </summary>
	public float automaticMashineIntervalMin = 0.5f;
	public float automaticMashineIntervalMax = 0.5f;
	private bool isAutomaticMode;
	private float lastAutomaticMashineTime;
	private float automaticMashineIntervalReal;

	private GameObject _aiCurrentTarget;
	/// <summary>
	/// True only when the last scan found a real mob, not the row's fallback empty enemy.
	/// </summary>
	private bool _aiCurrentTarget_flag;
	
	private float deathCheckTime;

	/// <summary>
	/// False from the moment a shot starts until destroyFireballSpellGO or
	/// destroyFireballSpellGOFast runs. While it is false, Update cannot set creatureCanAttack
	/// again.
	/// </summary>
	private bool _isCurrentAttackForTargetFinal = true;

	/// <summary>
	/// Arrow speed in world units per second. It converts each hop's distance into a tween time.
	/// </summary>
	private float fireBallSpeed = 80;
	/// <summary>
	/// The arrow counts as arrived once it is within this distance of the target's HITPOINT.
	/// </summary>
	private float explosion_fireDistance = 0.5f;
	

	// Use this for initialization
	public virtual void Start () { 
		// Both timers start at spawn, so the first cooldown and the first death check are measured
		// from that moment.
		creatureCanAttackTime = Time.time;
		deathCheckTime = Time.time;
	}

	public virtual void s_AI_tower_Balista_command_BeginBeAutomaticBoy(){
		// A delay is rolled at once, so the first scan happens one interval after the command, not
		// on the next frame.
		automaticMashineIntervalReal = Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);
		isAutomaticMode = true;
		lastAutomaticMashineTime = Time.time;
	}

	public virtual void s_AI_tower_Balista_command_StopBeAutomaticBoy(){
		isAutomaticMode = false;
		lastAutomaticMashineTime = Time.time;
	}

	/// <summary>
	/// Runs one scan. It stores the result in _aiCurrentTarget on every call, even while a shot is
	/// flying, and the flight coroutines read that field, so an arrow follows whichever target the
	/// latest scan chose.
	/// </summary>
	private void aiStateMashine(){
		Array _target_info = getOnDistanceEnemyForDamaging();
		object targetObject = _target_info[0];
		if (!(targetObject is GameObject)) {
			targetObject = Boo.Lang.Runtime.RuntimeServices.Coerce(targetObject, typeof(GameObject));
		}
		_aiCurrentTarget = (GameObject)targetObject;
		_aiCurrentTarget_flag = Boo.Lang.Runtime.RuntimeServices.UnboxBoolean(_target_info[1]);
		// A shot starts only for a real, living target that is not in madness, and only while the
		// cooldown allows it.
		if (_aiCurrentTarget_flag == true && _aiCurrentTarget != null && ((s_NpcParams) _aiCurrentTarget.GetComponent(typeof(s_NpcParams))).isDead == false &&
			((s_NpcParams) _aiCurrentTarget.GetComponent(typeof(s_NpcParams))).isMadness == false &&
		    creatureCanAttack == true){ 
			
			// Clearing both flags here stops a second shot, and any cooldown reset, until the
			// current shot has ended.
			creatureCanAttack = false;
			_isCurrentAttackForTargetFinal = false;
			StartCoroutine_Auto(s_AI_tower_Balista_command_makeDamageForCurrentTarget());
		}
		automaticMashineIntervalReal = Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);
		lastAutomaticMashineTime = Time.time;
	}

	// Update is called once per frame
	public virtual void Update () {
		// Once isDead is set, for example by getToDeath, everything below stops running. This also
		// keeps the death coroutine from starting a second time.
		if (isAutomaticMode == false || ((s_CardParams) GetComponent(typeof(s_CardParams))).isDead == true) {
			return;
		}
	 	if (Time.time - lastAutomaticMashineTime > automaticMashineIntervalReal){ // from aiStateMashine()

	 	aiStateMashine();
		lastAutomaticMashineTime = Time.time;

		}

		// The cooldown runs from the time a shot ended, set by the destroy helpers. For example,
		// with speedAttack 2 the next shot becomes possible 2 seconds after the last hit or abort.
		if (Time.time - creatureCanAttackTime > ((s_CardParams) GetComponent(typeof(s_CardParams))).speedAttack){ // from makeDamage
			if (_isCurrentAttackForTargetFinal == true){
			
				creatureCanAttack = true;
				creatureCanAttackTime = Time.time;
			}
		}

		// DEATH+HEALTH CHECK //
		if (Time.time - deathCheckTime > 0.1f){
			// Health is polled every 0.1 seconds instead of every frame. The poll only runs while
			// automatic mode is on, because of the early return above.
			if (((s_CardParams) GetComponent(typeof(s_CardParams))).life_CUR <= 0){
				StartCoroutine_Auto(getToDeath());
			}
			deathCheckTime = Time.time;
		}
	}

	/// <summary>
	/// Marks the tower dead and removes its "row_cell" key from Global._towers (row 2, cell 5 gives
	/// "2_5"), but does not destroy the object.
	/// </summary>
	public virtual void s_AI_tower_Balista_command_GotMonkey(){
		((s_CardParams) GetComponent(typeof(s_CardParams))).isDead = true;
		Global._towers.Remove(((s_CardParams) GetComponent(typeof(s_CardParams))).row.ToString() + "_" + ((s_CardParams) GetComponent(typeof(s_CardParams))).cell.ToString());
	}
	
	private IEnumerator getToDeath() {
		((s_CardParams) GetComponent(typeof(s_CardParams))).isDead = true;
		// The delay is the value setAnimation returns for "death", so the object lives until that
		// animation has played.
		yield return new WaitForSeconds(((s_CardAnimationDistribution) GetComponent(typeof(s_CardAnimationDistribution))).setAnimation("death"));
		yield return new WaitForSeconds(0.2f);
		Object.Destroy(gameObject);
		// Object.Destroy only takes effect at the end of the frame, so GetComponent here can still
		// read row and cell.
		Global._towers.Remove(((s_CardParams) GetComponent(typeof(s_CardParams))).row.ToString() + "_" + ((s_CardParams) GetComponent(typeof(s_CardParams))).cell.ToString());
	}

	/// <summary>
	/// Returns a two-item Array: the target GameObject, then a bool that is true only if a real mob
	/// was chosen.
	/// </summary>
	public virtual Array getOnDistanceEnemyForDamaging(){
		GameObject target_NPC_GO = null;
		bool _flag = false;
		// Starts below the lowest allowed cell, -1, so the first mob that qualifies always
		// replaces it.
		int nearestCell = -2;
		object rowObject = Global._mobs[((s_CardParams) GetComponent(typeof(s_CardParams))).row.ToString()];
		if (!(rowObject is Hashtable)) {
			rowObject = Boo.Lang.Runtime.RuntimeServices.Coerce(rowObject, typeof(Hashtable));
		}
		Hashtable _row_hash = (Hashtable)rowObject;
		DictionaryEntry _i;
		int _cellForward;
		bool _isDead_;
		bool _isScared_;
		bool isDwarf;
		bool isDwarf_ground;
		
		System.Collections.IEnumerator rowEnumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(_row_hash);
		while (rowEnumerator.MoveNext()) {
			_i = (DictionaryEntry) rowEnumerator.Current;
			_cellForward = ((s_NpcParams) (((_i.Value as Hashtable)["go"] as GameObject)).GetComponent(typeof(s_NpcParams))).cellForward;
			UnityScript.Lang.UnityRuntimeServices.Update(rowEnumerator, (DictionaryEntry) _i);
			_isDead_ = ((s_NpcParams) (((_i.Value as Hashtable)["go"] as GameObject)).GetComponent(typeof(s_NpcParams))).isDead;
			UnityScript.Lang.UnityRuntimeServices.Update(rowEnumerator, (DictionaryEntry) _i);
			_isScared_ = ((s_NpcParams) (((_i.Value as Hashtable)["go"] as GameObject)).GetComponent(typeof(s_NpcParams))).isScared;
			UnityScript.Lang.UnityRuntimeServices.Update(rowEnumerator, (DictionaryEntry) _i);
			isDwarf = ((s_NpcParams) (((_i.Value as Hashtable)["go"] as GameObject)).GetComponent(typeof(s_NpcParams))).label == "dwarf";
			UnityScript.Lang.UnityRuntimeServices.Update(rowEnumerator, (DictionaryEntry) _i);
			isDwarf_ground = false;
			// A dwarf can only be targeted while it is on the ground.
			if (isDwarf == true && ((s_AI_npc_Dwarf) (((_i.Value as Hashtable)["go"] as GameObject)).GetComponent(typeof(s_AI_npc_Dwarf)))._isDwarfOnTheGround == true) {
				isDwarf_ground = true;
			}
			if (isDwarf == false || (isDwarf == true && isDwarf_ground != false)){
				// Picks the mob with the largest cellForward that is not past the tower's cell.
				// Example: tower cell 3, mobs at 1, 4 and 2 gives 2, because 4 is past the tower.
				// On a tie the first mob found stays.
				if (_isDead_ == false && _isScared_ == false && _cellForward <= ((s_CardParams) GetComponent(typeof(s_CardParams))).cell && 
				    _cellForward > nearestCell && _cellForward >= -1){
					nearestCell = _cellForward;
					object goObject = (_i.Value as Hashtable)["go"];
					if (!(goObject is GameObject)) {
						goObject = Boo.Lang.Runtime.RuntimeServices.Coerce(goObject, typeof(GameObject));
					}
					target_NPC_GO = (GameObject)goObject;
					UnityScript.Lang.UnityRuntimeServices.Update(rowEnumerator, (DictionaryEntry) _i);
					_flag = true; 
				}
			}
		}
		// If no mob qualifies, the row's empty-enemy object is returned with the flag still false,
		// so aiStateMashine will not fire at it.
		if (target_NPC_GO == null) {
			object emptyEnemyObject = Global._battleEmptyEnemy[((s_CardParams) GetComponent(typeof(s_CardParams))).row.ToString()];
			if (!(emptyEnemyObject is GameObject)) {
				emptyEnemyObject = Boo.Lang.Runtime.RuntimeServices.Coerce(emptyEnemyObject, typeof(GameObject));
			}
			target_NPC_GO = (GameObject)emptyEnemyObject;
		}
		return new Array(new object[]{target_NPC_GO, _flag});
	}


	/// <summary>
	/// Waits 1.8 seconds for the attack animation, then checks the target again. Every path without
	/// an arrow calls destroyFireballSpellGO(null), so the cooldown is released.
	/// </summary>
	public virtual IEnumerator s_AI_tower_Balista_command_makeDamageForCurrentTarget() {
		if (_aiCurrentTarget != null){
			((s_CardAnimationDistribution) GetComponent(typeof(s_CardAnimationDistribution))).setAnimation("attack");
			yield return new WaitForSeconds(1.8f);
			if (_aiCurrentTarget != null){
				Global._playSound(gameObject, "sound_obj_towers_balista_attack");
				// The arrow spawns 4 units right of and 3.3 units above the tower.
				GameObject spellFlyGO = Object.Instantiate(Global.gass.Load("spells_arrow_fly"), new Vector3((gameObject.transform.position.x + 4), (gameObject.transform.position.y + 3.3f), gameObject.transform.position.z), Quaternion.identity) as GameObject;
				Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new Array(new object[]{"newbattleeffects", spellFlyGO}));
				// Five hops is the largest number of retargeting moves the arrow may make before
				// it hits.
				StartCoroutine_Auto(go_fire_effects(spellFlyGO, 5));
			}
			else {
				destroyFireballSpellGO(null);
			}
		}
		else {
			destroyFireballSpellGO(null);
		}
	}
	
	/// <summary>
	/// Homing step. Each call tweens the arrow straight to where the HITPOINT is now, waits, and
	/// then calls itself again, so a moving target is tracked.
	/// </summary>
	private IEnumerator go_fire_effects(GameObject spellFlyGO, int depth) {
		float fireDistance = 0;
		if (_aiCurrentTarget != null && ((s_NpcParams) _aiCurrentTarget.GetComponent(typeof(s_NpcParams))).isDead == false){
			// If the arrow has passed the target along x, by more than
			// Global._offset_shell_charge, it aims at the row's empty enemy instead.
			if (spellFlyGO.transform.position.x - Global._offset_shell_charge > _aiCurrentTarget.transform.position.x){
				object emptyEnemyObject = Global._battleEmptyEnemy[((s_CardParams) GetComponent(typeof(s_CardParams))).row.ToString()];
				if (!(emptyEnemyObject is GameObject)) {
					emptyEnemyObject = Boo.Lang.Runtime.RuntimeServices.Coerce(emptyEnemyObject, typeof(GameObject));
				}
				_aiCurrentTarget = (GameObject)emptyEnemyObject;
			}
			GameObject hitpoint = Global.TraverseHierarchy(_aiCurrentTarget.transform, "HITPOINT");
			fireDistance = Vector3.Distance(hitpoint.transform.position, spellFlyGO.transform.position);
			// Example: a distance of 40 gives a 40 / 80 = 0.5 second tween. When depth reaches 0
			// the next branch runs, and the hit lands whatever the distance.
			if (fireDistance > explosion_fireDistance && depth > 0){
				float someTime = (fireDistance * 1) / (fireBallSpeed * 1);
				iTween.Stop(spellFlyGO);
				iTween.MoveTo(spellFlyGO, new Hashtable{{"x", hitpoint.transform.position.x}, {"y", hitpoint.transform.position.y}, {"z", hitpoint.transform.position.z}, {"time", someTime}, {"delay", 0}, {"orienttopath", true}, {"easetype", "linear"}});

				yield return new WaitForSeconds(someTime);
				StartCoroutine_Auto(go_fire_effects(spellFlyGO, depth-1));
			}
			else if (_aiCurrentTarget != null && ((s_NpcParams) _aiCurrentTarget.GetComponent(typeof(s_NpcParams))).isDead == false){
				// The arrow is attached to the HITPOINT so it stays stuck in the target as it
				// moves.
				spellFlyGO.transform.parent = Global.TraverseHierarchy(_aiCurrentTarget.transform, "HITPOINT").transform;
				spellFlyGO.transform.localPosition = Vector3.zero;
				string labelWho = ((s_NpcParams) _aiCurrentTarget.GetComponent(typeof(s_NpcParams))).label;
				if (labelWho == "woodgeneral"){ 
					spellFlyGO.transform.localScale = new Vector3(1, 1, 1);
				}
				else {
					// Only "woodgeneral" keeps scale 1. Every other label gets 100.
					spellFlyGO.transform.localScale = new Vector3(100, 100, 100);
				}
				spellFlyGO.transform.localPosition = Vector3.zero;
				// The yaw turns to 180 for targets that are not going forward, so the arrow points
				// the same way as the target.
				spellFlyGO.transform.localEulerAngles = new Vector3(Random.Range(-25f, 25f), ((s_NpcParams) _aiCurrentTarget.GetComponent(typeof(s_NpcParams))).isForwardGoing == true ? 0 : 180, Random.Range(0f, 300f));
				spellFlyGO.transform.localPosition = Vector3.zero;
				
				GameObject spellBumGO = Object.Instantiate(Global.gass.Load("spells_fireball_explosion"), new Vector3(_aiCurrentTarget.transform.position.x + 0, _aiCurrentTarget.transform.position.y + 0.4f, _aiCurrentTarget.transform.position.z), Quaternion.identity) as GameObject;
				Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new Array(new object[]{"newbattleeffects", spellBumGO}));
				// The damage roll is floored, then raised by the call-to-arms effect, and only
				// then taken from life_CUR.
				int damage = Mathf.FloorToInt(Random.Range(((s_CardParams) GetComponent(typeof(s_CardParams))).damage_MIN, ((s_CardParams) GetComponent(typeof(s_CardParams))).damage_MAX));
				damage = Global.increaseDamageForSpellCallToArms(damage);
				Global._playSound(_aiCurrentTarget, "sound_obj_towers_balista_hit");
				bool isCrit = Global._calculateCritHit(((s_CardParams) GetComponent(typeof(s_CardParams)))._chanceForCritToHealthNpc, ((s_CardParams) GetComponent(typeof(s_CardParams)))._chanceForCritToIllNpc, ((s_NpcParams) _aiCurrentTarget.GetComponent(typeof(s_NpcParams))).life_CUR, ((s_NpcParams) _aiCurrentTarget.GetComponent(typeof(s_NpcParams))).life_MAX);
				((s_NpcParams) _aiCurrentTarget.GetComponent(typeof(s_NpcParams))).life_CUR = ((s_NpcParams) _aiCurrentTarget.GetComponent(typeof(s_NpcParams))).life_CUR - damage;
				Global.globalBus.SendMessage("c_GameController_NpcClassDistribution_command_TOWER_strikevisualty", new Array(new object[]{isCrit, _aiCurrentTarget}));
				
				iTween.Stop(spellFlyGO);	
				// Called as soon as damage is applied, so the cooldown starts at the hit, not
				// after the explosion has faded.
				destroyFireballSpellGO(spellFlyGO);
				yield return new WaitForSeconds(0.5f);
				if (spellBumGO != null){ 
					Global.TurnOffEmittersHierarchy(spellBumGO.transform);
				}
				if (spellBumGO != null){ 
					Global.WaiterDestroyer(spellBumGO, 5);
				}

			}
			else {
				// The target died during the flight, so the arrow fades after 0.3 seconds with no
				// damage.
				destroyFireballSpellGOFast(spellFlyGO);
			}
		}
		else {
			destroyFireballSpellGOFast(spellFlyGO);
		}
	}

	/// <summary>
	/// Ends a shot. Its emitters are turned off, it is destroyed after 12 seconds, the cooldown
	/// restarts and shots are released. A null arrow is allowed and only resets the state.
	/// </summary>
	private void destroyFireballSpellGO(GameObject spellFlyGO){
		if (spellFlyGO != null){ 
			Global.TurnOffEmittersHierarchy(spellFlyGO.transform);
		}
		if (spellFlyGO != null){ 
			Global.WaiterDestroyer(spellFlyGO, 12);
		}
		creatureCanAttackTime = Time.time;
		_isCurrentAttackForTargetFinal = true;
	}

	
	/// <summary>
	/// The same as destroyFireballSpellGO, but the arrow is removed after 0.3 seconds.
	/// </summary>
	private void destroyFireballSpellGOFast(GameObject spellFlyGO){
		if (spellFlyGO != null){ 
			Global.TurnOffEmittersHierarchy(spellFlyGO.transform);
		}
		if (spellFlyGO != null){ 
			Global.WaiterDestroyer(spellFlyGO, 0.3f);
		}
		creatureCanAttackTime = Time.time;
		_isCurrentAttackForTargetFinal = true;
	}

	public virtual void s_AI_tower_Balista_SPELL_spellmagicalbarrier(){
		GameObject magicShield = Object.Instantiate(Global.gass.Load("spells_spellmagicalbarrier"), transform.position, Quaternion.identity) as GameObject;
		// Added to the "newbattle" group and pushed to the shared effect stack, so other code can
		// find and remove it.
		Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new Array(new object[]{"newbattle", magicShield}));
		Global._commonSpellMagicbarrierEffs.Push(magicShield);
	}

	
	public virtual void s_AI_tower_Balista_SPELL_spellcalltoarms(){
		GameObject effectCallToArms = Object.Instantiate(Global.gass.Load("spells_spellcalltoarms"), transform.position, Quaternion.identity) as GameObject;
		float _y_effectCallToArms = effectCallToArms.transform.position.y + 4.5f;
		// Vector3 is a struct, so the changed copy must be written back to transform.position.
		Vector3 _pos_effectCallToArms = effectCallToArms.transform.position;
		_pos_effectCallToArms.y = _y_effectCallToArms;
		effectCallToArms.transform.position = _pos_effectCallToArms;
		Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new Array(new object[]{"newbattle", effectCallToArms}));
		Global._commonSpellCalltoarmsEffs.Push(effectCallToArms);
	}

	/// <summary>
	/// Setting life to -10 lets the 0.1-second health poll in Update start the death sequence. A
	/// tower with a paling also breaks the paling card.
	/// </summary>
	public virtual void s_AI_tower_Balista_command_BrakeBuilding(){
		if (((s_CardParams) GetComponent(typeof(s_CardParams))).isDead == false){
		if (((s_CardParams) GetComponent(typeof(s_CardParams))).isPaling){
			((s_CardParams) ((s_CardParams) GetComponent(typeof(s_CardParams))).palingGO.GetComponent(typeof(s_CardParams))).life_CUR = -10;
			((s_CardParams) GetComponent(typeof(s_CardParams))).life_CUR = -10;
		}
		else {
			((s_CardParams) GetComponent(typeof(s_CardParams))).life_CUR = -10;
		}
		}
	}
	
}
