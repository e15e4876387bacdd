/*
 * A star projectile launched by startFlyForDamage turns to one of five headings and drifts 50
 * units over 5 seconds. While flying, it checks every frame which grid row and cell it is over,
 * and compares that against the NPCs listed for that row in Global._mobs. The first live NPC in
 * that cell takes random damage and a crit roll, and a strike message goes to Global.globalBus.
 * The star then stops hitting and is handed to Global.WaiterDestroyer.
 */
using System ;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class s_AI_tower_StarTower_Star : MonoBehaviour
{
	public int damage_MIN;
	public int damage_MAX;
	
	public float _chanceForCritToHealthNpc;
	public float _chanceForCritToIllNpc;
	
	private bool _isFlying;
	
	private int cRow;
	private int cCell;
	
	/// <summary>
	/// Heading in degrees about the Y axis for each direction number; any dir not listed here
	/// converts from null to 0, so the star keeps its current heading.
	/// </summary>
	private Hashtable _mapDir = new Hashtable{{"1", 45}, {"2", 135}, {"3", -45}, {"4", -135}, {"5", -90}};
	
	public s_AI_tower_StarTower_Star ()
	{
		damage_MIN = 1;
		damage_MAX = 10;
		
		_chanceForCritToHealthNpc = 15f;
		_chanceForCritToIllNpc = 30f;
		
		cRow = -5;
		cCell = -5;
	}
	
	public virtual IEnumerator startFlyForDamage (int dir)
	{
		gameObject.transform.Rotate (0, Convert.ToSingle (_mapDir [dir.ToString ()]), 0, Space.Self);
		_isFlying = true;
		
		iTween.MoveAdd (gameObject, iTween.Hash ("x", 0, "y", 0, "z", 50, "time", 5, "delay", 0, "easetype", "linear"));
		// The star is destroyed after this wait whether or not it hit anything.
		yield return new WaitForSeconds (5);
		Destroy (gameObject);
	}
	
	public virtual void  Update ()
	{
		if (!_isFlying) {return;}
		
		cRow = Global.getRowByVector3 (gameObject.transform.position, false);
		cCell = Global.getCellByVector3 (gameObject.transform.position, false);
		
		Hashtable arrNpc = Global._mobs [cRow.ToString ()] as Hashtable;
		
		foreach (DictionaryEntry oneNpc in ((Hashtable) arrNpc)) {
			if ((oneNpc.Value as Hashtable) ["go"] != null) {
				int nmap_cell_forward = ((s_NpcParams) ((oneNpc.Value as Hashtable) ["go"] as GameObject).GetComponent(typeof(s_NpcParams))).cellForward;
				int nmap_row = ((s_NpcParams) ((oneNpc.Value as Hashtable) ["go"] as GameObject).GetComponent(typeof(s_NpcParams))).row;
				
				bool collideNpcCertainDead = ((s_NpcParams) ((oneNpc.Value as Hashtable) ["go"] as GameObject).GetComponent(typeof(s_NpcParams))).isDead;
				
				bool isOzMonkey = false; if (((s_NpcParams) ((oneNpc.Value as Hashtable) ["go"] as GameObject).GetComponent(typeof(s_NpcParams))).label == "ozmonkey") {isOzMonkey = true;} else {isOzMonkey = false;}
				
				bool isDwarf = false; if (((s_NpcParams) ((oneNpc.Value as Hashtable) ["go"] as GameObject).GetComponent(typeof(s_NpcParams))).label == "dwarf") {isDwarf = true;} else {isDwarf = false;}
				
				bool checkDwarfHasbeenFall = false;
				if (isDwarf && ((s_AI_npc_Dwarf) ((oneNpc.Value as Hashtable) ["go"] as GameObject).GetComponent(typeof(s_AI_npc_Dwarf)))._isDwarfOnTheGround) {checkDwarfHasbeenFall = true;}
				
				// A dwarf can only be hit once _isDwarfOnTheGround is set; dead NPCs and ozmonkey
				// are never hit, and the NPC's cellForward, not its position, must match the
				// star's cell.
				if (((isDwarf == false) || (isDwarf == true && checkDwarfHasbeenFall != false)) && (!collideNpcCertainDead && !isOzMonkey && nmap_row == cRow && nmap_cell_forward == cCell)) {
					GameObject npcGO = (oneNpc.Value as Hashtable) ["go"] as GameObject;
					
					// Random.Range with two ints excludes the maximum, so with the defaults 1 and
					// 10 the base damage is 1 to 9 before the call-to-arms increase.
					int cDam = Mathf.FloorToInt (UnityEngine.Random.Range (damage_MIN, damage_MAX));
					cDam = Global.increaseDamageForSpellCallToArms(cDam);
                    
					Global._playSound (npcGO, "sound_obj_towers_startower_hit");
					
					// The crit roll uses the NPC's life before this hit is subtracted.
					bool isCrit = Global._calculateCritHit (_chanceForCritToHealthNpc, _chanceForCritToIllNpc, ((s_NpcParams)npcGO.GetComponent(typeof(s_NpcParams))).life_CUR, ((s_NpcParams)npcGO.GetComponent(typeof(s_NpcParams))).life_MAX);
				
					((s_NpcParams) npcGO.GetComponent(typeof(s_NpcParams))).life_CUR -= cDam;
				
					Global.globalBus.SendMessage ("c_GameController_NpcClassDistribution_command_TOWER_strikevisualty", new UnityScript.Lang.Array (new object[]{isCrit, npcGO}));
		
					Global.WaiterDestroyer (gameObject, 0.2f);
					
					// Clearing _isFlying and breaking keep the star to one hit in this and any
					// later frame.
					_isFlying = false;
					break;
				}
			}
		}
	}
	
	public virtual void  Main (){}
}
