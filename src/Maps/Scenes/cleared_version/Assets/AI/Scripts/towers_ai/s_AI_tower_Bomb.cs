/*
 * Works as a one-shot bomb trap. Once more than s_CardParams.speedAttack seconds have passed since
 * Start, Update starts the explosion coroutine. The coroutine plays the attack animation through
 * s_CardAnimationDistribution, spawns a fireball explosion effect, and damages creatures in the
 * 3x3 block of rows and cells around the trap. It then marks the trap dead, winds down the effect,
 * destroys itself and removes its row_cell key from Global._traps. isStartAttack stops Update from
 * launching the coroutine a second time.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class s_AI_tower_Bomb : MonoBehaviour {
	/// <summary>
	/// Start of the countdown, taken from Time.time in Start.
	/// </summary>
	private float creatureCanAttackTime = 0;
	private bool isStartAttack = false;
	
	void  Start()
	{
		creatureCanAttackTime = Time.time + 0;

	}
	
	void  Update()
	{
		if (isStartAttack) // Если запущен таймер на смерть после явного взрыва (жертва таймера войны реками цыплячьей крови)
			return;
		if (Time.time - creatureCanAttackTime <= ((s_CardParams)GetComponent(typeof(s_CardParams))).speedAttack)
			return;
		StartCoroutine(  s_AI_tower_Bomb_command_wideExplosion()  );
	}
	
	private IEnumerator s_AI_tower_Bomb_command_wideExplosion()
	{
		// Set before the first yield, so later Update calls return at once and the explosion runs
		// only once.
		isStartAttack = true;
		Global._playSound(gameObject, "sound_obj_traps_bomb_hit");

		
		// Waits the absolute difference between the attack clip length and 0.8 s; e.g. a 1.2 s
		// clip gives 0.4 s, and a missing clip (length 0) gives 0.8 s.
		yield return new WaitForSeconds(Mathf.Abs(((s_CardAnimationDistribution)GetComponent(typeof(s_CardAnimationDistribution))).setAnimation("attack") - 0.8f));
		
		// The effect spawns 0.4 units above the trap.
		GameObject spellBumGO = (GameObject)Instantiate(Global.gass.Load("spells_spellfireball_exp"), new Vector3(gameObject.transform.position.x, gameObject.transform.position.y+0.4f, gameObject.transform.position.z), Quaternion.identity);
		Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new Array(new object[]{"newbattleeffects", spellBumGO}));
		
		// damage npc
		int _calculateDamage = Mathf.FloorToInt(UnityEngine.Random.Range(((s_CardParams)GetComponent(typeof(s_CardParams))).damage_MIN, ((s_CardParams)GetComponent(typeof(s_CardParams))).damage_MAX));
		// Отдельный цикл чтобы все морды увидели потом как они заржавели
		setDamageToNpcsUnderAttacked(_calculateDamage);
		yield return new WaitForSeconds(0.1f);
		((s_CardParams)GetComponent(typeof(s_CardParams))).isDead = true;
		if(spellBumGO != null)
			Global.TurnOffEmittersHierarchy(spellBumGO.transform);
		// Destroy fire nova spell
		if(spellBumGO != null)
			Global.WaiterDestroyer(spellBumGO, 5);
		yield return new WaitForSeconds(0.1f);
		
		// Destroy takes effect at the end of the frame, so the GetComponent calls on the next line
		// still find s_CardParams.
		Destroy(gameObject);
		// The trap key is row and cell joined by an underscore; e.g. row 2, cell 5 gives "2_5".
		Global._traps.Remove(((s_CardParams)GetComponent(typeof(s_CardParams))).row.ToString() + "_" + ((s_CardParams)GetComponent(typeof(s_CardParams))).cell.ToString());
	}
	
	// Если кто попал, наносим урон по морде
	private void setDamageToNpcsUnderAttacked(int damage){
		// Creatures already damaged by this blast, so each creature is hit at most once even when
		// it matches several rows or cells.
		ArrayList _hitNpcs = new ArrayList();
		// by Row
		for(int rr=-1;rr<=1;rr++){
			
			// Global._mobs keys rows as strings. Each row maps to a Hashtable whose entry values
			// hold the creature under "go".
			if (Global._mobs.ContainsKey( (((s_CardParams)GetComponent(typeof(s_CardParams))).row+rr).ToString() )) {
				Hashtable npcsOfRow = (Hashtable)Global._mobs[(((s_CardParams)GetComponent(typeof(s_CardParams))).row+rr).ToString() ];
				foreach (int rl in new int[] { 0, -1, 1 }) { // the middle cell first: its whole damage wins
				foreach (DictionaryEntry npc in npcsOfRow){
					
		        	GameObject npccreature = (GameObject)((Hashtable)npc.Value)["go"];
					// A creature counts as in a cell when either its forward or its backward cell
					// equals it, so one spanning two cells matches either one.
					int cellCalculateForward = ((s_NpcParams)npccreature.GetComponent(typeof(s_NpcParams))).cellForward;
					int cellCalculateBackward = ((s_NpcParams)npccreature.GetComponent(typeof(s_NpcParams))).cellBackward;
					
					bool isdead = ((s_NpcParams)npccreature.GetComponent(typeof(s_NpcParams))).isDead;
					bool isOzmonkey = ((s_NpcParams)npccreature.GetComponent(typeof(s_NpcParams))).label == "ozmonkey" ? true : false;
					bool isDwarf = ((s_NpcParams)npccreature.GetComponent(typeof(s_NpcParams))).label == "dwarf" ? true : false;
					bool _isDwarfOnTheGround = false;
					if(isDwarf == true && ((s_AI_npc_Dwarf)npccreature.GetComponent(typeof(s_AI_npc_Dwarf)))._isDwarfOnTheGround == true)
						_isDwarfOnTheGround = true;
				// Пропускаем ОТБИТУЮ НПС, пропускаем Обезьяну, пропускаем jamped гнома
					if(isDwarf == false || (isDwarf == true && _isDwarfOnTheGround == true)){
						if(isdead == false && isOzmonkey == false && !_hitNpcs.Contains(npccreature)){
							// if npc stay at tower fire radius
							if(cellCalculateForward == ((s_CardParams)GetComponent(typeof(s_CardParams))).cell+rl	||
							   cellCalculateBackward == ((s_CardParams)GetComponent(typeof(s_CardParams))).cell+rl){
								// The crit roll feeds only the hit visual sent below; the damage
								// here does not depend on it.
								bool _CRITRESULT = Global._calculateCritHit(((s_CardParams)GetComponent(typeof(s_CardParams)))._chanceForCritToHealthNpc, ((s_CardParams)GetComponent(typeof(s_CardParams)))._chanceForCritToIllNpc, ((s_NpcParams)npccreature.GetComponent(typeof(s_NpcParams))).life_CUR, ((s_NpcParams)npccreature.GetComponent(typeof(s_NpcParams))).life_MAX);
								_hitNpcs.Add(npccreature);
								// Only the trap's own cell takes full damage. The eight cells
								// around it take half, rounded down; e.g. damage 25 gives 12.
								if(rr == 0 && rl == 0)//Вся урона - в середине экскавации, потому что здесь боеприпасы	
									((s_NpcParams)npccreature.GetComponent(typeof(s_NpcParams))).life_CUR = ((s_NpcParams)npccreature.GetComponent(typeof(s_NpcParams))).life_CUR - damage;
								else
									((s_NpcParams)npccreature.GetComponent(typeof(s_NpcParams))).life_CUR = ((s_NpcParams)npccreature.GetComponent(typeof(s_NpcParams))).life_CUR - Mathf.FloorToInt(damage/2f);

								Global.globalBus.SendMessage("c_GameController_NpcClassDistribution_command_TOWER_strikevisualty", new Array(new object[] { _CRITRESULT, npccreature })); // Image hit and text
							}
						}
					} 
				}
				}
			}
		}
		
	}
}
