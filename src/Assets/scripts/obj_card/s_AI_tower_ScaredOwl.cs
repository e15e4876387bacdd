/*
 * A row-based tower that, once automatic mode is on, scans its row of mobs on a randomised
 * interval and scares the chosen one. A scared mob is moved to an adjacent row in Global._mobs,
 * and the tower spends one fear charge per attack. When its life or its charges run out, it plays
 * a death animation and leaves Global._towers, whose keys are "row_cell". Start sets the timers;
 * the command that begins automatic mode must be called before Update does any work.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class s_AI_tower_ScaredOwl : MonoBehaviour {
	
	public bool creatureCanAttack = true;
	private float creatureCanAttackTime;
	
	/// <summary>
	/// Bounds for the random delay between AI ticks; the equal defaults give a fixed 0.5 s.
	/// </summary>
	public float automaticMashineIntervalMin = 0.5F;
	public float automaticMashineIntervalMax = 0.5F;
	private bool isAutomaticMode = false;
	private float lastAutomaticMashineTime;
	private float automaticMashineIntervalReal;
	
	private GameObject _aiCurrentTarget = null;
	
	private float deathCheckTime;
	/// <summary>
	/// False while an attack coroutine runs, so the cooldown in Update cannot re-arm
	/// creatureCanAttack in the middle of an attack.
	/// </summary>
	private bool _isCurrentAttackForTargetFinal = true;
	
	/// <summary>
	/// Each finished or aborted attack spends one charge; at zero, no more attacks start and the
	/// next death check kills the tower.
	/// </summary>
	public  int chargesFear = 5;

      public virtual void Start () {
		creatureCanAttackTime = Time.time;	
		deathCheckTime = Time.time;
		
	}
	
	public virtual void s_AI_tower_ScaredOwl_command_BeginBeAutomaticBoy () {
		automaticMashineIntervalReal = UnityEngine.Random.Range(this.automaticMashineIntervalMin, this.automaticMashineIntervalMax);
		isAutomaticMode = true;
		lastAutomaticMashineTime = Time.time;
	}
	
	public virtual void s_AI_tower_ScaredOwl_command_StopBeAutomaticBoy () {
		isAutomaticMode = false;
		lastAutomaticMashineTime = Time.time;
	}
	
	private void aiStateMashine () {
		_aiCurrentTarget = getOnDistanceEnemyForDamaging();
		// An attack starts only if the target exists, is neither dead nor mad, the cooldown has
		// passed, and a charge remains.
		if (_aiCurrentTarget != null && !_aiCurrentTarget.GetComponent<s_NpcParams>().isDead && !_aiCurrentTarget.GetComponent<s_NpcParams>().isMadness && creatureCanAttack && chargesFear > 0) {
			creatureCanAttack = false;
			_isCurrentAttackForTargetFinal = false;
			StartCoroutine(s_AI_tower_ScaredOwl_command_makeDamageForCurrentTarget());
		}
		// The interval is redrawn on every tick, so the gaps vary between the min and max bounds.
		automaticMashineIntervalReal = UnityEngine.Random.Range (automaticMashineIntervalMin, automaticMashineIntervalMax);
		lastAutomaticMashineTime = Time.time;
	}
	
	#region Little Actions Update
	public virtual void Update () {
		
		if (isAutomaticMode && !GetComponent<s_CardParams>().isDead) {
			// A negated <= means the tick fires once strictly more than the interval has passed.
			if (!(Time.time-lastAutomaticMashineTime <= automaticMashineIntervalReal)) {
				aiStateMashine();
				lastAutomaticMashineTime = Time.time;
			}
			// The cooldown counts from the last reset, which resetSomeForTimingAttackBack also
			// sets, so speedAttack is measured from the end of an attack.
			if (!(Time.time - creatureCanAttackTime <= GetComponent<s_CardParams>().speedAttack) && _isCurrentAttackForTargetFinal) {
				creatureCanAttack = true;
                creatureCanAttackTime = Time.time;
			}
			// The death check runs at most every 0.1 s; getToDeath sets isDead at once, so the
			// guard above stops repeat starts.
			if (!(Time.time - deathCheckTime <= 0.1F)) {
				if (GetComponent<s_CardParams>().life_CUR <= 0 || chargesFear <= 0) {
					StartCoroutine(getToDeath());
				}
				deathCheckTime = Time.time;
			}
		}
	}
	
	/// <summary>
	/// Marks the tower dead and unregisters it, with no animation and no Destroy.
	/// </summary>
	public virtual void s_AI_tower_ScaredOwl_command_GotMonkey () {
		GetComponent<s_CardParams>().isDead = true;
		Global._towers.Remove (GetComponent<s_CardParams>().row.ToString() + "_" + GetComponent<s_CardParams>().cell.ToString());
	}
	#endregion Little Actions Update
	
	#region StateMashine methods
	
	IEnumerator getToDeath () {
		GetComponent<s_CardParams>().isDead = true;
		// Waits for the length that setAnimation returns for "death", then 0.2 s more.
		yield return new WaitForSeconds(GetComponent<s_CardAnimationDistribution>().setAnimation("death"));
		yield return new WaitForSeconds(0.2F);
		Destroy (this.gameObject);
		// Unity defers Destroy to the end of the frame, so row and cell can still be read here.
		Global._towers.Remove (GetComponent<s_CardParams>().row.ToString() + "_" + GetComponent<s_CardParams>().cell.ToString());
	}
	
	public virtual GameObject getOnDistanceEnemyForDamaging () {
		GameObject choosedMob = null;
		// Starting at -2 lets a mob at cell -1 qualify.
		int maxCell = -2;
		Hashtable _tMobs = Global._mobs[GetComponent<s_CardParams>().row.ToString()] as Hashtable;
		foreach (DictionaryEntry _curMob in _tMobs) {
			if ((_curMob.Value as Hashtable)["go"] != null) {
				int curCellForward = ((_curMob.Value as Hashtable)["go"] as GameObject).GetComponent<s_NpcParams>().cellForward;
				int curCellBackward = ((_curMob.Value as Hashtable)["go"] as GameObject).GetComponent<s_NpcParams>().cellBackward;
				bool curIsDead = ((_curMob.Value as Hashtable)["go"] as GameObject).GetComponent<s_NpcParams>().isDead;
				bool curIsScared = ((_curMob.Value as Hashtable)["go"] as GameObject).GetComponent<s_NpcParams>().isScared;
				bool curIsFrozen = ((_curMob.Value as Hashtable)["go"] as GameObject).GetComponent<s_NpcParams>().isFrozen;
				bool curIsMonkey = ((_curMob.Value as Hashtable)["go"] as GameObject).GetComponent<s_NpcParams>().label == "ozmonkey";
				bool curIsPumpkin = ((_curMob.Value as Hashtable)["go"] as GameObject).GetComponent<s_NpcParams>().label == "pumpkin";
				bool curIsDwarf = ((_curMob.Value as Hashtable)["go"] as GameObject).GetComponent<s_NpcParams>().label == "dwarf";
				bool isDwarfIsOnTheGround = false;
				// A dwarf can be picked only while it is on the ground.
				if (curIsDwarf && ((_curMob.Value as Hashtable)["go"] as GameObject).GetComponent<s_AI_npc_Dwarf>()._isDwarfOnTheGround) {
					isDwarfIsOnTheGround = true;
				}
				if ((!curIsDwarf || (curIsDwarf && isDwarfIsOnTheGround))) {
					// This picks the mob just behind the tower with the highest cellForward. For
					// example, a tower at cell 5 accepts cells 2, 3 and 4 and picks 4. On a tie,
					// the first entry met in Hashtable order stays chosen.
					if (!curIsDead && !curIsScared && !curIsMonkey && !curIsPumpkin && !curIsFrozen && curCellForward < GetComponent<s_CardParams>().cell && (curCellForward >= GetComponent<s_CardParams>().cell-3) && curCellForward > maxCell && curCellForward >= -1) {
						maxCell = curCellForward;
						choosedMob = (_curMob.Value as Hashtable)["go"] as GameObject;
					}
				}
			}
		}
		return choosedMob;
	}
	
	public virtual IEnumerator s_AI_tower_ScaredOwl_command_makeDamageForCurrentTarget () {
		if (_aiCurrentTarget != null) {
			Global._playSound (this.gameObject, "sound_obj_traps_scaredowl_attack");
			float attackTime = GetComponent<s_CardAnimationDistribution>().setAnimation("attack");
			// The scare lands 0.3 s into the animation. aiStateMashine may reassign
			// _aiCurrentTarget on each tick, so the mob moved is whatever the field holds after
			// the wait.
			yield return new WaitForSeconds(0.3F);
			if (_aiCurrentTarget != null) {
                int oldRow = _aiCurrentTarget.GetComponent<s_NpcParams> ().row, newRow = getRandomRow (_aiCurrentTarget);
				// The mob's entry is copied into the new row, creating the slot if needed, removed
				// from the old row, and then the mob's own row field is updated.
				Hashtable someMobHash = ((Global._mobs [oldRow.ToString ()] as Hashtable) [_aiCurrentTarget.name] as Hashtable) ["hash"] as Hashtable;
				GameObject someMobGO = ((Global._mobs [oldRow.ToString ()] as Hashtable) [_aiCurrentTarget.name] as Hashtable) ["go"] as GameObject;
				someMobGO.GetComponent<s_NpcParams>().isScared = true;
				// Starts the mob's unscare coroutine, which runs on the mob so it is not tied to
				// this tower's coroutines.
				someMobGO.GetComponent<s_NpcParams>().StartCoroutine(someMobGO.GetComponent<s_NpcParams>().setNpsNotScared());
				if (!(Global._mobs [newRow.ToString ()] as Hashtable).ContainsKey (_aiCurrentTarget.name)) {
					(Global._mobs [newRow.ToString ()] as Hashtable).Add (_aiCurrentTarget.name, new Hashtable ());
				}
				((Global._mobs [newRow.ToString()] as Hashtable)[_aiCurrentTarget.name] as Hashtable)["hash"] = someMobHash;
				((Global._mobs [newRow.ToString()] as Hashtable)[_aiCurrentTarget.name] as Hashtable)["go"] = someMobGO;
				(Global._mobs [oldRow.ToString()] as Hashtable).Remove (_aiCurrentTarget.name);
				_aiCurrentTarget.GetComponent<s_NpcParams>().row = newRow;
			
            }
			// Waits for the rest of the attack animation before the charge is spent and the
			// cooldown is re-armed.
			yield return new WaitForSeconds(attackTime-0.3F);
			resetSomeForTimingAttackBack();
		}
		else {
			// An attack started with no target still spends a charge.
			resetSomeForTimingAttackBack();	
		}
		
	}
	
	void resetSomeForTimingAttackBack () {
		chargesFear--;
        creatureCanAttackTime = Time.time;
		_isCurrentAttackForTargetFinal = true;
	}
	
	int getRandomRow (GameObject target) {
        int finalRow;
        if (target != null) {
            int currentRow = target.GetComponent<s_NpcParams> ().row;
            if (currentRow > 3) {
                finalRow = 3;
            } else if (currentRow < 1) {
                finalRow = 1;
            } else if ((currentRow <= 3) && (currentRow >= 1)) {
                // Random.Range with ints excludes the upper bound, giving -10..9, and
                // Mathf.Sign(0) is 1. So 0..9 give +1 and -10..-1 give -1; for example, row 2
                // becomes 3 or 1, and row 1 becomes 2 or 0.
                int newRowPred = (int)Mathf.Sign (UnityEngine.Random.Range (-10, 10));
                finalRow = currentRow + newRowPred;
            } else {
                finalRow = currentRow;
            }
        }
        else {
            finalRow = -1;
        }
        return finalRow;
	}
	
	#endregion StateMashine methods
	
	#region Special Spells
	
	public virtual void s_AI_tower_ScaredOwl_SPELL_spellmagicalbarrier () {
		GameObject curGo = Instantiate (Global.gass.Load("spells_spellmagicalbarrier"), transform.position, Quaternion.identity) as GameObject;
		// Registers the effect in the "newbattle" group so the destroy controller can clear it,
		// and pushes it onto the shared barrier-effects stack.
		Global.globalBus.SendMessage ("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array("newbattle", curGo));
		Global._commonSpellMagicbarrierEffs.Push (curGo);
	}
	
	public virtual void s_AI_tower_ScaredOwl_SPELL_spellcalltoarms () {
		GameObject curGo = Instantiate (Global.gass.Load("spells_spellcalltoarms"), transform.position, Quaternion.identity) as GameObject;
		// The call-to-arms effect is raised 4.5 units above the tower.
		float newYVal = curGo.transform.position.y+4.5F;
		Vector3 currPos = curGo.transform.position;
		currPos.y = newYVal;
		curGo.transform.position = currPos;
		Global.globalBus.SendMessage ("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array("newbattle", curGo));
		Global._commonSpellCalltoarmsEffs.Push (curGo);
	}
	#endregion Special Spells
	
	#region Other
	public virtual void s_AI_tower_ScaredOwl_command_BrakeBuilding () {
		if (!GetComponent<s_CardParams>().isDead) {
			// A paling tower also zeroes its linked palingGO. Setting life to -10 lets the regular
			// death check in Update start getToDeath.
			if (GetComponent<s_CardParams>().isPaling) {
				GetComponent<s_CardParams>().palingGO.GetComponent<s_CardParams>().life_CUR = -10;
				GetComponent<s_CardParams>().life_CUR = -10;
			}
			else {
				GetComponent<s_CardParams>().life_CUR = -10;
			}
		}
	}
	
	#endregion Other
}
