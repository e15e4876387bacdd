/*
 * Runs a grid tower that, in automatic mode, scans the global mob tables for a living target in a
 * fixed set of cells around its own row and cell. When its cooldown allows, it fires five star
 * projectiles at once. Update drives three timers: the scan interval, the attack cooldown taken
 * from s_CardParams.speedAttack, and a 0.1-second life check that starts the death coroutine. The
 * cell table stays empty until the begin-automatic command fills it, so no target is found before
 * that call. The spell methods spawn effects at the tower and register them with the global bus
 * and spell stacks.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class s_AI_tower_StarTower : MonoBehaviour
{
	public  bool  creatureCanAttack = true;
	/// <summary>
	/// Time the attack cooldown last restarted; Update compares it against speedAttack.
	/// </summary>
	private  float  creatureCanAttackTime;
	public  float  automaticMashineIntervalMin = 0.5f;
	public  float  automaticMashineIntervalMax = 0.5f;
	private  bool  isAutomaticMode;
	private  float  lastAutomaticMashineTime;
	private  float  automaticMashineIntervalReal;
	private  GameObject  _aiCurrentTarget;
	private  float  deathCheckTime;
	/// <summary>
	/// False only between claiming an attack and finishing it, and while false the cooldown cannot
	/// rearm.
	/// </summary>
	private  bool  _isCurrentAttackForTargetFinal = true;
	/// <summary>
	/// Keys are "row_cell" strings for cells in range; only key presence matters.
	/// </summary>
	private  Hashtable  _targetCells = new Hashtable();
	private  float  fireBallSpeed = 80f;
	private  float  explosion_fireDistance = 0.5f;
	
	public virtual void  Start (){
		this.creatureCanAttackTime = Time.time;
		this.deathCheckTime = Time.time;
	}
	
	private void  fillTargetCells (){
		// Hashtable.Add throws on an existing key, so clearing first lets the begin command be
		// called again.
		_targetCells.Clear();
		// Example for row 3, cell 5: the straight line covers 3_6 through 3_14, and for i2 up to 4
		// the four diagonals add 2_4, 4_4, 2_6, 4_6, out to 7_1 and 7_9.
		for ( int i2 = 1; i2 <= 9; i2++ ) {
			int r2 = GetComponent<s_CardParams>().row;
			int c2 = GetComponent<s_CardParams>().cell;
			_targetCells.Add(((r2).ToString() + "_" + (c2 + i2).ToString()), true);
			if ( i2 <= 4 ) {
				_targetCells.Add(((r2 - i2).ToString() + "_" + (c2 - i2).ToString()), true);
				_targetCells.Add(((r2 + i2).ToString() + "_" + (c2 - i2).ToString()), true);
				_targetCells.Add(((r2 - i2).ToString() + "_" + (c2 + i2).ToString()), true);
				_targetCells.Add(((r2 + i2).ToString() + "_" + (c2 + i2).ToString()), true);
			}
		}
	}
	
	private  bool  isAffectedAreaForShot ( int r3  ,   int c3  ){
		if ( _targetCells.ContainsKey(((r3).ToString() + "_" + (c3).ToString()) )) {
			return true;
		}
		return false;
	}
	
	public virtual void  s_AI_tower_StarTower_command_BeginBeAutomaticBoy (){
		fillTargetCells ();
		// The interval is drawn between min and max; with both defaults at 0.5 it is always 0.5
		// seconds.
		this.automaticMashineIntervalReal = Random.Range(this.automaticMashineIntervalMin, this.automaticMashineIntervalMax);
		this.isAutomaticMode = true;
		this.lastAutomaticMashineTime = Time.time;
	}
	
	public virtual void  s_AI_tower_StarTower_command_StopBeAutomaticBoy (){
		this.isAutomaticMode = false;
		this.lastAutomaticMashineTime = Time.time;
	}
	
	private void  aiStateMashine (){
		this._aiCurrentTarget = ((GameObject)(Boo.Lang.Runtime.RuntimeServices.Coerce(getOnDistanceEnemyForDamaging(), typeof(GameObject))));
		// A target is found on every tick, but damage happens only once creatureCanAttack has been
		// rearmed by the cooldown in Update.
		if ( this._aiCurrentTarget != null && this._aiCurrentTarget.GetComponent<s_NpcParams>().isDead == false && this._aiCurrentTarget.GetComponent<s_NpcParams>().isMadness == false  &&  this.creatureCanAttack ) {
			this.creatureCanAttack = false;
			this._isCurrentAttackForTargetFinal = false;
			s_AI_tower_StarTower_command_makeDamageForCurrentTarget ();
		}
		this.automaticMashineIntervalReal = Random.Range(this.automaticMashineIntervalMin, this.automaticMashineIntervalMax);
		this.lastAutomaticMashineTime = Time.time;
	}
	
	public virtual void  Update (){
		if (  this.isAutomaticMode  && !GetComponent<s_CardParams>().isDead) {
			if ( Time.time - this.lastAutomaticMashineTime > this.automaticMashineIntervalReal ) {
				aiStateMashine ();
				this.lastAutomaticMashineTime = Time.time;
			}
			// Rearms only after the previous attack has completed, so attacks are spaced by at
			// least speedAttack seconds.
			if ( Time.time - this.creatureCanAttackTime > GetComponent<s_CardParams>().speedAttack  &&  _isCurrentAttackForTargetFinal ) {
				creatureCanAttack = true;
				this.creatureCanAttackTime = Time.time;
			}
			// getToDeath sets isDead at once, so the outer check in Update stops this block from
			// starting the coroutine again.
			if ( Time.time - this.deathCheckTime > 0.1f ) {
				if ( GetComponent<s_CardParams>().life_CUR <= 0 ) {
					StartCoroutine(getToDeath ());
				}
				this.deathCheckTime = Time.time;
			}
		}
	}
	
	/// <summary>
	/// Marks the tower dead and removes it from the tower table without destroying it or playing
	/// the death animation.
	/// </summary>
	public virtual void  s_AI_tower_StarTower_command_GotMonkey (){
		GetComponent<s_CardParams>().isDead = true;
		Global._towers.Remove(((GetComponent<s_CardParams>().row).ToString() + "_" + (GetComponent<s_CardParams>().cell).ToString()));
	}
	
	private IEnumerator  getToDeath (){
		GetComponent<s_CardParams>().isDead = true;
		// setAnimation returns the wait time, so the object lives until the death animation
		// finishes, plus 0.2 seconds.
		yield return new WaitForSeconds(GetComponent<s_CardAnimationDistribution>().setAnimation("death"));
		yield return new WaitForSeconds(0.2f);
		Destroy(gameObject);
		// Destroy only takes effect after the current frame, so GetComponent still works here for
		// the removal key.
		Global._towers.Remove(((GetComponent<s_CardParams>().row).ToString() + "_" + (GetComponent<s_CardParams>().cell).ToString()));
		yield break;
	}
	
	[Boo.Lang.DuckTyped]
	public virtual object getOnDistanceEnemyForDamaging (){
		// Groups "0" to "4" are searched in order and the first match is returned, so earlier
		// groups and earlier entries take priority.
		for (int i = 0; i <= 4; i ++) {
			Hashtable mobsForFinding = (Hashtable) Boo.Lang.Runtime.RuntimeServices.Coerce(Global._mobs[i.ToString()], typeof(Hashtable));
			foreach (DictionaryEntry mob in mobsForFinding) {
				if ( (mob.Value as Hashtable)["go"] as GameObject != null)
				{
					// Range is tested with the mob's cellForward, not its current cell.
					int cellNum = ((mob.Value as Hashtable)["go"] as GameObject).GetComponent<s_NpcParams>().cellForward;
					int rowNum = ((mob.Value as Hashtable)["go"] as GameObject).GetComponent<s_NpcParams>().row;
					bool mobIsDead = ((mob.Value as Hashtable)["go"] as GameObject).GetComponent<s_NpcParams>().isDead;
					bool isOzmonkey = ((( (mob.Value as Hashtable)["go"] as GameObject).GetComponent<s_NpcParams>().label == "ozmonkey") ? true : false);
					bool isDwarf = ((( (mob.Value as Hashtable)["go"] as GameObject).GetComponent<s_NpcParams>().label == "dwarf") ? true : false);
					bool dwarfIsOnTheGround = false;
					if ( isDwarf && ( (mob.Value as Hashtable)["go"] as GameObject).GetComponent<s_AI_npc_Dwarf>()._isDwarfOnTheGround == true ) {
						dwarfIsOnTheGround = true;
					}
					// A dwarf can be targeted only while it is on the ground; other mobs skip this
					// test.
					if ( !isDwarf ||  isDwarf  &&  dwarfIsOnTheGround != false ) {
						if ( mobIsDead != true && isOzmonkey != true && this.isAffectedAreaForShot ( rowNum  ,   cellNum )) {
							return (mob.Value as Hashtable)["go"];
						}
					}
				}
			}
		}
		return null;
	}
	
	/// <summary>
	/// Plays the sound and spawns five stars numbered 1 to 5. Each branch restarts the cooldown and
	/// marks the attack final, so Update can rearm it.
	/// </summary>
	public virtual void  s_AI_tower_StarTower_command_makeDamageForCurrentTarget (){
		if ( this._aiCurrentTarget != null ) {
			Global._playSound ( this.gameObject , "sound_obj_towers_startower_attack" );
			if ( this._aiCurrentTarget != null ) {
				for ( int i = 1; i <= 5; i++ ) {
					this.createStarForDamage ( i );
				}
				this.creatureCanAttackTime = Time.time;
				this._isCurrentAttackForTargetFinal = true;
			} else {
				this.creatureCanAttackTime = Time.time;
				this._isCurrentAttackForTargetFinal = true;
			}
		} else {
			this.creatureCanAttackTime = Time.time;
			this._isCurrentAttackForTargetFinal = true;
		}
	}
	
	private void  createStarForDamage ( int ff  ){
		// Spawns the star 4 units above the tower, registers it for cleanup in the
		// "newbattleeffects" group, and copies the tower's damage range and crit chances onto it
		// before starting its flight with its index.
		GameObject neededProjectileObj = ((GameObject)(GameObject.Instantiate(Global.gass.Load("spell_startower_star" ), new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + 4, gameObject.transform.position.z) , Quaternion.identity )));
		Global.globalBus.SendMessage ( "c_DestroyController_command_ADD_to_GROUP" , new UnityScript.Lang.Array("newbattleeffects" , neededProjectileObj));
		((s_AI_tower_StarTower_Star) neededProjectileObj.GetComponent(typeof(s_AI_tower_StarTower_Star))).damage_MIN = GetComponent<s_CardParams>().damage_MIN;
		((s_AI_tower_StarTower_Star) neededProjectileObj.GetComponent(typeof(s_AI_tower_StarTower_Star))).damage_MAX = GetComponent<s_CardParams>().damage_MAX;
		((s_AI_tower_StarTower_Star) neededProjectileObj.GetComponent(typeof(s_AI_tower_StarTower_Star)))._chanceForCritToHealthNpc = GetComponent<s_CardParams>()._chanceForCritToHealthNpc;
		((s_AI_tower_StarTower_Star) neededProjectileObj.GetComponent(typeof(s_AI_tower_StarTower_Star)))._chanceForCritToIllNpc = GetComponent<s_CardParams>()._chanceForCritToIllNpc;
		((s_AI_tower_StarTower_Star) neededProjectileObj.GetComponent(typeof(s_AI_tower_StarTower_Star))).StartCoroutine(((s_AI_tower_StarTower_Star) neededProjectileObj.GetComponent(typeof(s_AI_tower_StarTower_Star))).startFlyForDamage(ff));
	}
	
	public virtual void  s_AI_tower_StarTower_SPELL_spellmagicalbarrier (){
		// The barrier effect is placed at the tower and kept both in the "newbattle" cleanup group
		// and on the shared barrier stack.
		GameObject obj = ((GameObject)(GameObject.Instantiate(Global.gass.Load("spells_spellmagicalbarrier" ), transform.position , Quaternion.identity )));
		Global.globalBus.SendMessage ( "c_DestroyController_command_ADD_to_GROUP" , new UnityScript.Lang.Array("newbattle" , obj));
		Global._commonSpellMagicbarrierEffs.Push ( obj );
	}
	
	public virtual void  s_AI_tower_StarTower_SPELL_spellcalltoarms (){
		GameObject obj = ((GameObject)(GameObject.Instantiate(Global.gass.Load("spells_spellcalltoarms" ), transform.position , Quaternion.identity )));
		// Lifts the call-to-arms effect 4.5 units above the tower's position.
		float yy = obj.transform.position.y + 4.5f;
		Vector3 pos = obj.transform.position;
		pos.y = yy;
		obj.transform.position = pos;
		Global.globalBus.SendMessage ( "c_DestroyController_command_ADD_to_GROUP" , new UnityScript.Lang.Array("newbattle" , obj));
		Global._commonSpellCalltoarmsEffs.Push ( obj );
	}
	
	public virtual void  s_AI_tower_StarTower_command_BrakeBuilding (){
		// Setting life to -10 does not destroy anything directly; the 0.1-second check in Update
		// starts the death coroutine, and only while automatic mode is on.
		if ( !GetComponent<s_CardParams>().isDead ) {
			if ( GetComponent<s_CardParams>().isPaling ) {
				// A tower with a paling also drives the linked palingGO's life below zero.
				GetComponent<s_CardParams>().palingGO.GetComponent<s_CardParams>().life_CUR = -10;
				GetComponent<s_CardParams>().life_CUR = -10;
			} else {
				GetComponent<s_CardParams>().life_CUR = -10;
			}
		}
	}
	
	public virtual void  Main (){
	}
}
