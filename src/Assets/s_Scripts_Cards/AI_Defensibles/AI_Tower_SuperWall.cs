/*
 * Controls a wall card with no attack: Update polls s_CardParams health at most every 0.1 s, plays
 * death1 at two-thirds of life_MAX and death2 at one-third, and at zero starts getToDeath, which
 * plays the death clip, lowers the object 10 units, destroys it and removes its "row_cell" entry
 * from Global._towers. Setting isDead on s_CardParams stops all further updates, and each ending
 * path sets it first.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class s_AI_tower_SuperWall : MonoBehaviour
{
	private float deathCheckTime;
	
	private bool isDeath1;
	
	private bool isDeath2;
	
	public virtual void Start()
	{
		deathCheckTime = Time.time;
	}
	
	public virtual void s_AI_tower_SuperWall_command_BeginBeAutomaticBoy()
	{
	}
	
	public virtual void s_AI_tower_SuperWall_command_StopBeAutomaticBoy()
	{
	}
	
	public virtual void Update()
	{
		if (((s_CardParams) GetComponent(typeof(s_CardParams))).isDead)
		{
			return;
		}
		// Only one branch fires per check, so a wall knocked straight to 0 needs three checks to
		// start dying. With life_MAX 60 the stages fall at 40 and 20.
		if (!(Time.time - deathCheckTime <= 0.1f))
		{
			if (((s_CardParams) GetComponent(typeof(s_CardParams))).life_CUR <= ((s_CardParams) GetComponent(typeof(s_CardParams))).life_MAX / 3 * 2 && !isDeath1)
			{
				isDeath1 = true;
				((s_CardAnimationDistribution) GetComponent(typeof(s_CardAnimationDistribution))).setAnimation("death1");
			}
			else if (((s_CardParams) GetComponent(typeof(s_CardParams))).life_CUR <= ((s_CardParams) GetComponent(typeof(s_CardParams))).life_MAX / 3 && !isDeath2)
			{
				isDeath2 = true;
				((s_CardAnimationDistribution) GetComponent(typeof(s_CardAnimationDistribution))).setAnimation("death2");
			}
			else if (((s_CardParams) GetComponent(typeof(s_CardParams))).life_CUR <= 0)
			{
				// isDead is set inside getToDeath before its first yield, which stops Update from
				// starting it again.
				StartCoroutine_Auto(this.getToDeath());
			}
			deathCheckTime = Time.time;
		}
	}
	
	public virtual void s_AI_tower_SuperWall_command_GotMonkey()
	{
		((s_CardParams) GetComponent(typeof(s_CardParams))).isDead = true;
		// Setting isDead and removing the "row_cell" key takes the wall out of play at once, with
		// no animation and no Destroy.
		Global._towers.Remove("" + ((s_CardParams) GetComponent(typeof(s_CardParams))).row + "_" + ((s_CardParams) GetComponent(typeof(s_CardParams))).cell);
	}
	
	private IEnumerator getToDeath()
	{
		((s_CardParams) GetComponent(typeof(s_CardParams))).isDead = true;
		yield return new WaitForSeconds(((s_CardAnimationDistribution) GetComponent(typeof(s_CardAnimationDistribution))).setAnimation("death"));
		iTween.MoveTo(gameObject, new Hashtable {
				{
					"x",
					gameObject.transform.position.x
				},
				{
					"y",
					gameObject.transform.position.y - 10f
				},
				{
					"z",
					gameObject.transform.position.z
				},
				{
					"time",
					2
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
		// The sink is given 2 s, but the object is destroyed after 0.8 s of it.
		yield return new WaitForSeconds(0.8f);
		Destroy(gameObject);
		Global._towers.Remove("" + ((s_CardParams) GetComponent(typeof(s_CardParams))).row + "_" + ((s_CardParams) GetComponent(typeof(s_CardParams))).cell);
	}
	
	public virtual void s_AI_tower_SuperWall_SPELL_spellmagicalbarrier()
	{
		GameObject eff = (GameObject) Instantiate(Global.gass.Load("spells_spellmagicalbarrier"), transform.position, Quaternion.identity);
		Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[]{"newbattle", eff}));
		Global._commonSpellMagicbarrierEffs.Push(eff);
	}
	
	public virtual void s_AI_tower_SuperWall_command_BrakeBuilding()
	{
		if (!((s_CardParams) GetComponent(typeof(s_CardParams))).isDead)
		{
			// A paling wall forwards the break to its palingGO; either way the -10 health is
			// handled by the next staged check in Update.
			if (((s_CardParams) GetComponent(typeof(s_CardParams))).isPaling)
			{
				((s_CardParams) ((s_CardParams) GetComponent(typeof(s_CardParams))).palingGO.GetComponent(typeof(s_CardParams))).life_CUR = -10;
				((s_CardParams) GetComponent(typeof(s_CardParams))).life_CUR = -10;
			}
			else
			{
				((s_CardParams) GetComponent(typeof(s_CardParams))).life_CUR = -10;
			}
		}
	}
	
	public virtual void Main()
	{
	}
}
