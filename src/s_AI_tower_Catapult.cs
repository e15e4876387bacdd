using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;

[System.Serializable]
public class s_AI_tower_Catapult : MonoBehaviour
{
	private float creatureCanAttackTime; // time, when creatures can attack
	public bool canStartAttack = true; // can attack
	private float deathCheckTime;

	public virtual void Start()
	{
		creatureCanAttackTime = Time.time - ((s_CardParams)GetComponent(typeof(s_CardParams))).speedAttack; // set value for attack animation
	}
	
	public virtual void Update()
	{
		if (((s_CardParams)GetComponent(typeof(s_CardParams))).isDead) // panic, if he's ded
		{
			return;
		}
		
		if (!(Time.time - deathCheckTime <= 0.1f)) // value for checking val life
		{
			if (((s_CardParams)GetComponent(typeof(s_CardParams))).life_CUR <= 0) // check it
			{
				StartCoroutine(getToDeath()); // no life, no joy
			}
			
			deathCheckTime = Time.time; // new value for checking
		}
		
		// attack
		if (!(canStartAttack))
		{
			if (!(Time.time - creatureCanAttackTime <= ((s_CardParams)GetComponent(typeof(s_CardParams))).speedAttack))
			{
				((s_SkinnedMeshRendererHoverToon)transform.Find("a_idle/mesh/catapult").gameObject.GetComponent(typeof(s_SkinnedMeshRendererHoverToon))).selecterColor = Color.white; // set color as normal mode
				Global.setGameObjectVisible(transform.Find("a_idle/mesh/stone").gameObject); // stone is on
				canStartAttack = true; // can attack again
			}
		}
	}
	
	public virtual void s_AI_tower_Catapult_command_GotMonkey()
	{
		((s_CardParams)GetComponent(typeof(s_CardParams))).isDead = true; // no life
		Global._towers.Remove(((s_CardParams)GetComponent(typeof(s_CardParams))).row + "_" +((s_CardParams)GetComponent(typeof(s_CardParams))).cell); // removing from stack (we can do that becase we dead, see above)
	}
	
	// dying with animation
	private IEnumerator getToDeath()
	{
		((s_CardParams)GetComponent(typeof(s_CardParams))).isDead = true; // no life
		
		// loading this animation
		yield return new WaitForSeconds(((s_CardAnimationDistribution)GetComponent(typeof(s_CardAnimationDistribution))).setAnimation("death"));
		
		// waiting for effect for smoke
		yield return new WaitForSeconds(0.2f);
		
		// destroying
		Destroy(gameObject);
		
		// removing from stack
		Global._towers.Remove(((s_CardParams)GetComponent(typeof(s_CardParams))).row + "_" + ((s_CardParams)GetComponent(typeof(s_CardParams))).cell);
	}

	// attack
	public virtual IEnumerator s_AI_tower_Catapult_command_attackSelectedTargetTile()
	{
		if (canStartAttack)
		{
			((s_SkinnedMeshRendererHoverToon)transform.Find("a_idle/mesh/catapult").gameObject.GetComponent(typeof(s_SkinnedMeshRendererHoverToon))).selecterColor = Color.red; // red colors
			
			creatureCanAttackTime = Time.time; // can attack
			canStartAttack = false; // can't attack again
			Global._playSound(gameObject, "sound_obj_towers_catapult_attack"); // tadatam sound
			float attackTime = ((s_CardAnimationDistribution)GetComponent(typeof(s_CardAnimationDistribution))).setAnimation("attack"); // define lenght of animation			
			
			// timing immitation blow scene
			yield return new WaitForSeconds(1.7f);
			
			// stone is off
			Global.setGameObjectInvisible(transform.Find("mesh/stone").gameObject);
			
			// start calc of trajectory
			StartCoroutine(calculateAcrOfCatapultStone(Global.getVector3OfTileByRowCol(((s_CardParams)GetComponent(typeof(s_CardParams))).row, ((s_CardParams)GetComponent(typeof(s_CardParams))).cell, false, false), Global.getVector3OfTileByRowCol(((s_CardParams)GetComponent(typeof(s_CardParams))).damagerow, ((s_CardParams)GetComponent(typeof(s_CardParams))).damagecell, false, false)));
			
			// timing to return animation idle
			yield return new WaitForSeconds(Mathf.Abs(attackTime - 1.7f));
			
			// calling animation to idle
			((s_CardAnimationDistribution)GetComponent(typeof(s_CardAnimationDistribution))).setAnimation("idle");
			
			// preparing to second baseball pitch))
			Global.setGameObjectInvisible(transform.Find("a_idle/mesh/stone").gameObject);
		}
	}
	
	// method to get new position in next moment
	private Vector3 getPointOfFlying(Vector3 startpos, Vector3 endpos, float part, float full, GameObject onebolt, float mtime, float corner)
	{
		Vector3 sp = Vector3.Slerp(startpos, endpos, part); // from start point to end point
		sp.y += full / 2 * Mathf.Sin((Mathf.PI / 180) * corner); // curve traectory
		
		return sp; // return this point
	}
	
	// calc points for catapult's parabola
	private IEnumerator calculateAcrOfCatapultStone(Vector3 startpos, Vector3 endpos)
	{
		startpos.y += 7; // from big 
		endpos.y -= 4; // to small
		
		float mtime = 0.1f; // speed
		GameObject onebolt = (GameObject)Instantiate(Global.gass.Load("spells_catapult_stone"), startpos, Quaternion.identity); // stone
		Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[]{"newbattleeffects", onebolt}));
		
		int dist = Mathf.FloorToInt(Vector3.Distance(startpos, endpos) + 1); // take a distance from start to end
		mtime *= dist; // total time
		
		float corner = 0; // stone rote
		
		List<Vector3> pathVector = new List<Vector3>(); // path for move
		
		for (int iip = 1; iip <= dist; iip++) // filling array
		{
			pathVector.Add(getPointOfFlying(startpos, endpos, iip * 1.0f / dist * 1.0f, dist * 1.0f, onebolt, mtime * 1.0f, corner * 1.0f)); // adding point
			corner = iip * 1.0f / dist * 180.0f; // rate of rote
		}
		
		// filling last point over the curtain
		endpos.y = 0;
		pathVector.Add(endpos);

		// moving goo
		iTween.MoveTo(onebolt, new Hashtable{{"path",pathVector.ToArray()},{"time",mtime},{"delay",0},{"easetype","linear"}});

		// spacing
		yield return new WaitForSeconds(mtime + 0.05f);

		// effect for boom (fireball)
		GameObject spellBumGO = (GameObject)Instantiate(Global.gass.Load("spells_spellfireball_exp"), new Vector3(endpos.x, endpos.y + 0.4f, endpos.z), Quaternion.identity);
		Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[]{"newbattleeffects", spellBumGO}));

		// nothing to see there, just a dry soil
		DestroyImmediate(((Transform)onebolt.transform.Find("stone")).gameObject);
		
		// little sound
		StartCoroutine(_p_soundHit(endpos));

		int damage = Mathf.FloorToInt(Random.Range(((s_CardParams)GetComponent(typeof(s_CardParams))).damage_MIN, ((s_CardParams)GetComponent(typeof(s_CardParams))).damage_MAX));
		damage = Global.increaseDamageForSpellCallToArms(damage); // if we have battle cry for everyone, we have a little bonus for damage)

		setDamageToNpcsUnderAttacked(damage); // check creatures for hit
		
		// turning off emmiters component for stopping emmit
		if (onebolt != null)
		{
			Global.TurnOffEmittersHierarchy(onebolt.transform);
		}
		
		if (onebolt != null)
		{
			Global.WaiterDestroyer(onebolt, 10); // waiting 10 sec for deleting
		}
	}

	// sounds of thunder	
	private IEnumerator _p_soundHit(Vector3 endpos)
	{
		GameObject someCatSoundHit = new GameObject();
		someCatSoundHit.transform.position = endpos;
		Global._playSound(someCatSoundHit, "sound_obj_towers_catapult_hit");
		
		// destroying
		yield return new WaitForSeconds(3.0f);
		Destroy(someCatSoundHit);
	}

	// checking creature for hit and give them some pain
	private void setDamageToNpcsUnderAttacked(int damage)
	{
		List<GameObject> hitNpcs = new List<GameObject>(); // each creature gets pain only once
		for (int rowOffset = -1; rowOffset <= 1; rowOffset++)
		{
			if (Global._mobs.ContainsKey((((s_CardParams)GetComponent(typeof(s_CardParams))).damagerow + rowOffset).ToString()))
			{
				Hashtable mobsOfRow = (Hashtable)Global._mobs[(((s_CardParams)GetComponent(typeof(s_CardParams))).damagerow + rowOffset).ToString()];

				foreach (int cellOffset in new int[] { 0, -1, 1 }) // the middle cell first: its whole damage wins
				{
					foreach (DictionaryEntry item in mobsOfRow)
					{
						GameObject npc = (GameObject)((Hashtable)item.Value)["go"];
						int cellForward = ((s_NpcParams)npc.GetComponent(typeof(s_NpcParams))).cellForward;
						int cellBackward = ((s_NpcParams)npc.GetComponent(typeof(s_NpcParams))).cellBackward;
						bool isNpcDead = ((s_NpcParams)npc.GetComponent(typeof(s_NpcParams))).isDead;
						bool isNpcIndebted = ((((s_NpcParams)npc.GetComponent(typeof(s_NpcParams))).label == "ozmonkey") ? 1 : 0) != 0; // ozmonkey
						bool isNpcDwarf = ((((s_NpcParams)npc.GetComponent(typeof(s_NpcParams))).label == "dwarf") ? 1 : 0) != 0; // dwarf
						bool isNpcDwarfGround = false;

						if (isNpcDwarf)
						{
							if (((s_AI_npc_Dwarf)npc.GetComponent(typeof(s_AI_npc_Dwarf)))._isDwarfOnTheGround)
							{
								isNpcDwarfGround = true;
							}
						}

						if (!isNpcDwarf || (isNpcDwarf && (isNpcDwarfGround != false)))
						{
							if (!isNpcDead && !isNpcIndebted)
							{
								if (!hitNpcs.Contains(npc) && (cellForward == ((s_CardParams)GetComponent(typeof(s_CardParams))).damagecell + cellOffset || cellBackward == ((s_CardParams)GetComponent(typeof(s_CardParams))).damagecell + cellOffset))
								{
									hitNpcs.Add(npc);
									bool critHit = Global._calculateCritHit(((s_CardParams)GetComponent(typeof(s_CardParams)))._chanceForCritToHealthNpc, ((s_CardParams)GetComponent(typeof(s_CardParams)))._chanceForCritToIllNpc, ((s_NpcParams)npc.GetComponent(typeof(s_NpcParams))).life_CUR, ((s_NpcParams)npc.GetComponent(typeof(s_NpcParams))).life_MAX); // chance for crit strike
									
									if (rowOffset == 0 && cellOffset == 0) // get whole damage
									{
										((s_NpcParams)npc.GetComponent(typeof(s_NpcParams))).life_CUR = ((s_NpcParams)npc.GetComponent(typeof(s_NpcParams))).life_CUR - damage;
									}
									else // get half
									{
										((s_NpcParams)npc.GetComponent(typeof(s_NpcParams))).life_CUR = ((s_NpcParams)npc.GetComponent(typeof(s_NpcParams))).life_CUR - Mathf.FloorToInt(damage / 2f);
									}
									
									Global.globalBus.SendMessage("c_GameController_NpcClassDistribution_command_TOWER_strikevisualty", new UnityScript.Lang.Array(new object[]{critHit, npc}));
								}
							}
						}
					}
				}
			}
		}
		
		((s_CardParams)GetComponent(typeof(s_CardParams))).damagerow = -1; // clear cache
		((s_CardParams)GetComponent(typeof(s_CardParams))).damagecell = -1; // clear cache
	}
	
	// make immune for one situation
	public virtual void s_AI_tower_Catapult_SPELL_spellmagicalbarrier()
	{
		GameObject oneBarrier = (GameObject)Instantiate(Global.gass.Load("spells_spellmagicalbarrier"), transform.position, Quaternion.identity); // effect to place
		Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[]{"newbattle", oneBarrier}));
		Global._commonSpellMagicbarrierEffs.Push(oneBarrier);
	}
	
	// call to arms cool!
	public virtual void s_AI_tower_Catapult_SPELL_spellcalltoarms()
	{
		GameObject oneBarrier = (GameObject)Instantiate(Global.gass.Load("spells_spellcalltoarms"), transform.position, Quaternion.identity); // effect to place call to arms

		float pos = oneBarrier.transform.position.y - (-4.5f); // place icon to side arms
		Vector3 posnew = oneBarrier.transform.position;
		posnew.y = pos;
		oneBarrier.transform.position = posnew;
		
		Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[]{"newbattle", oneBarrier}));
		Global._commonSpellCalltoarmsEffs.Push(oneBarrier);
	}
	
	public virtual void s_AI_tower_Catapult_command_BrakeBuilding()
	{
		if (!((s_CardParams)GetComponent(typeof(s_CardParams))).isDead)
		{
			if (((s_CardParams)GetComponent(typeof(s_CardParams))).isPaling)
			{
				((s_CardParams)((s_CardParams)GetComponent(typeof(s_CardParams))).palingGO.GetComponent(typeof(s_CardParams))).life_CUR = -10;
				((s_CardParams)GetComponent(typeof(s_CardParams))).life_CUR = -10;
			}
			else
			{
				((s_CardParams)GetComponent(typeof(s_CardParams))).life_CUR = -10;
			}
		}
	}
	
	public virtual void Main()
	{
	}

}
