/*
 * Runs battle spell casting: it charges mana, spends the card, enters and leaves tile-targeting
 * mode, and carries out each spell's effects, damage and timing. Spells with no target (freezing,
 * magical barrier, call to arms) are charged and sent straight on by
 * c_GameController_BattleSpells_command_SPELL. Other spell types go to
 * c_GameController_BattleSpells_command_SPELLCURRENTSELECT, which builds a tile-grid cursor. Mana
 * for those is charged only when c_GameController_BattleSpells_command_SPELLFIRE receives the
 * chosen tile. Every handoff goes by method name through Global.globalBus.SendMessage, and state
 * is shared through Global fields: mana, the selected card and its cursor objects, the mob, tower
 * and trap tables, and the spell flags.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using System.Collections;
using UnityScript.Lang;
using System.Globalization;
using Boo.Lang;
using System.Collections.Generic;
using Random = UnityEngine.Random;

[Serializable]
public class c_GameController_BattleSpells : MonoBehaviour {
	/// <summary>
	/// Footprint of each targeted spell in tiles, keyed by spell type: x is the number of columns
	/// and y the number of rows. Each value matches the area its handler hits, e.g. firewall 9
	/// columns of one row, armageddon 2 columns by 5 rows.
	/// </summary>
	private Hashtable spellSizes;
	/// <summary>
	/// The table is filled here in the constructor, so it is ready before any bus message reaches
	/// this component. Any spell type routed to the cursor path needs an entry here, because
	/// unboxing a missing entry into a Vector2 throws.
	/// </summary>
	public c_GameController_BattleSpells()
	{
		spellSizes = new Hashtable(new Hash {
				{
					"spellflashing",
					new Vector2(1,1)
				},
				{
					"spellpoisonouscloud",
					new Vector2(3,3)
				},
				{
					"spellmadness",
					new Vector2(1,1)
				},
				{
					"spellfireball",
					new Vector2(2,2)
				},
				{
					"spellfirewall",
					new Vector2(9,1)
				},
				{
					"spellarmageddon",
					new Vector2(2,5)
				}
			});
	}
	
	/// <summary>
	/// Entry point for casting a card. spellhash carries string fields such as "type", "manacost"
	/// and "cooldown". The three instant spells are paid for and dispatched here. Any other type
	/// only enters targeting mode and pays later in SPELLFIRE.
	/// </summary>
	public virtual void c_GameController_BattleSpells_command_SPELL(Hashtable spellhash)
	{
		// Each instant branch follows the same fixed order: check the mana signing, deduct mana,
		// re-sign, spend the card, restart the cooldown, play the cast sound, then dispatch the
		// effect handler.
		if (RuntimeServices.EqualityOperator(spellhash["type"], "spellfreezing"))
		{
			// The stored signing for "bmana" must equal one freshly computed from the current mana
			// count. If they differ, the method returns before any cost is paid. That early return
			// also skips the tutorial flag and the clearing of _selectedCardName below.
			if (Global._getSecuritySigning("bmana") == Global._calculateSecuritySigning("bmana", Global._system_manacount.ToString()))
			{
				// manacost is stored as a string and parsed here, so a non-numeric value throws
				// before anything is spent.
				Global._system_manacount = Global._system_manacount - System.Int32.Parse((string) spellhash["manacost"]);
				// Re-signs right after every change to _system_manacount. Without it, the next
				// cast's comparison would see a mismatch and refuse.
				Global._generateSecuritySignings("bmana", Global._system_manacount.ToString());
			}
			else
			{
				return;
			}
			
			// The card is consumed only after mana has been taken. If the signing check fails, the
			// card stays in hand.
			Global.globalBus.SendMessage("c_StartController_command_spendSomeCard", spellhash["type"]);
			// Copies the full cooldown into currentcooldown. This restarts the count for this card
			// from its top.
			spellhash["currentcooldown"] = spellhash["cooldown"];
			Global._playSound(Global._walkerCamera, "sound_obj_spells_spellfreezing_cast");
			Global.globalBus.SendMessage("c_GameController_BattleSpells_command_spellfreezing", spellhash);
		}
		else
		{
			if (RuntimeServices.EqualityOperator(spellhash["type"], "spellmagicalbarrier"))
			{
				if (Global._getSecuritySigning("bmana") == Global._calculateSecuritySigning("bmana", Global._system_manacount.ToString()))
				{
					Global._system_manacount = Global._system_manacount - System.Int32.Parse((string) spellhash["manacost"]);
					Global._generateSecuritySignings("bmana", Global._system_manacount.ToString());
				}
				else
				{
					return;
				}
				
				Global.globalBus.SendMessage("c_StartController_command_spendSomeCard", spellhash["type"]);
				spellhash["currentcooldown"] = spellhash["cooldown"];
				Global._playSound(Global._walkerCamera, "sound_obj_spells_spellmagicalbarrier_cast");
				Global.globalBus.SendMessage("c_GameController_BattleSpells_command_spellmagicalbarrier", spellhash);
			}
			else
			{
				if (RuntimeServices.EqualityOperator(spellhash["type"], "spellcalltoarms"))
				{
					if (Global._getSecuritySigning("bmana") == Global._calculateSecuritySigning("bmana", Global._system_manacount.ToString()))
					{
						Global._system_manacount = Global._system_manacount - System.Int32.Parse((string) spellhash["manacost"]);
						Global._generateSecuritySignings("bmana", Global._system_manacount.ToString());
					}
					else
					{
						return;
					}
					
					Global.globalBus.SendMessage("c_StartController_command_spendSomeCard", spellhash["type"]);
					spellhash["currentcooldown"] = spellhash["cooldown"];
					Global._playSound(Global._walkerCamera, "sound_obj_spells_spellcalltoarms_cast");
					Global.globalBus.SendMessage("c_GameController_BattleSpells_command_spellcalltoarms", spellhash);
				}
				else
				{
					// No mana or card is spent on this path. The spell is only selected, and
					// SPELLFIRE charges for it once a tile is picked.
					Global.globalBus.SendMessage("c_GameController_BattleSpells_command_SPELLCURRENTSELECT", spellhash);
				}
			}
		}
		
		// Runs for every cast that reaches this point, whether instant or just selected.
		if (Global._isTutorialShowing)
		{
			Global._isTutorialBuildHasSet = true;
		}
		
		Global._selectedCardName = String.Empty;
	}
	
	/// <summary>
	/// Receives a chosen tile while a spell is selected. arr is [spellhash, world position Vector3,
	/// row int, column int]. The same four-item array is forwarded unchanged to the spell's own
	/// handler.
	/// </summary>
	public virtual void c_GameController_BattleSpells_command_SPELLFIRE(UnityScript.Lang.Array arr)
	{
		Hashtable spellhash = ((Hashtable) arr[0]);
		Vector3 posv = ((Vector3) arr[1]);
		int posr = RuntimeServices.UnboxInt32(arr[2]);
		int posc = RuntimeServices.UnboxInt32(arr[3]);

		// Same pay-then-dispatch order as the instant spells. A type that matches no branch falls
		// through to the cleanup below without paying anything.
		if (RuntimeServices.EqualityOperator(spellhash["type"], "spellflashing"))
		{
			if (Global._getSecuritySigning("bmana") == Global._calculateSecuritySigning("bmana", Global._system_manacount.ToString()))
			{
				Global._system_manacount = Global._system_manacount - System.Int32.Parse((string) spellhash["manacost"]);
				Global._generateSecuritySignings("bmana", Global._system_manacount.ToString());
			}
			else
			{
				// Returning here leaves the selection and both cursor objects in place, so the
				// player is still in targeting mode.
				return;
			}
			Global.globalBus.SendMessage("c_StartController_command_spendSomeCard", spellhash["type"]);
			spellhash["currentcooldown"] = spellhash["cooldown"];
			Global._playSound(Global._walkerCamera, "sound_obj_spells_spellflashing_cast");
			Global.globalBus.SendMessage("c_GameController_BattleSpells_command_spellflashing", new UnityScript.Lang.Array(new object[]
					{
						spellhash,
						posv,
						posr,
						posc
					}));
		}
		else
		{
			// No cast sound is played here for fireball, armageddon or madness. The fireball and
			// armageddon handlers play their own cast sounds.
			if (RuntimeServices.EqualityOperator(spellhash["type"], "spellfireball"))
			{
				if (Global._getSecuritySigning("bmana") == Global._calculateSecuritySigning("bmana", Global._system_manacount.ToString()))
				{
					Global._system_manacount = Global._system_manacount - System.Int32.Parse((string) spellhash["manacost"]);
					Global._generateSecuritySignings("bmana", Global._system_manacount.ToString());
				}
				else
				{
					return;
				}
				Global.globalBus.SendMessage("c_StartController_command_spendSomeCard", spellhash["type"]);
				spellhash["currentcooldown"] = spellhash["cooldown"];
				Global.globalBus.SendMessage("c_GameController_BattleSpells_command_spellfireball", new UnityScript.Lang.Array(new object[]
						{
							spellhash,
							posv,
							posr,
							posc
						}));
			}
			else
			{
				if (RuntimeServices.EqualityOperator(spellhash["type"], "spellarmageddon"))
				{
					if (Global._getSecuritySigning("bmana") == Global._calculateSecuritySigning("bmana", Global._system_manacount.ToString()))
					{
						Global._system_manacount = Global._system_manacount - System.Int32.Parse((string) spellhash["manacost"]);
						Global._generateSecuritySignings("bmana", Global._system_manacount.ToString());
					}
					else
					{
						return;
					}
					Global.globalBus.SendMessage("c_StartController_command_spendSomeCard", spellhash["type"]);
					spellhash["currentcooldown"] = spellhash["cooldown"];
					Global.globalBus.SendMessage("c_GameController_BattleSpells_command_spellarmageddon", new UnityScript.Lang.Array(new object[]
							{
								spellhash,
								posv,
								posr,
								posc
							}));
				}
				else
				{
					if (RuntimeServices.EqualityOperator(spellhash["type"], "spellpoisonouscloud"))
					{
						if (Global._getSecuritySigning("bmana") == Global._calculateSecuritySigning("bmana", Global._system_manacount.ToString()))
						{
							Global._system_manacount = Global._system_manacount - System.Int32.Parse((string) spellhash["manacost"]);
							Global._generateSecuritySignings("bmana", Global._system_manacount.ToString());
						}
						else
						{
							return;
						}
						Global.globalBus.SendMessage("c_StartController_command_spendSomeCard", spellhash["type"]);
						spellhash["currentcooldown"] = spellhash["cooldown"];
						Global._playSound(Global._walkerCamera, "sound_obj_spells_spellpoisonouscloud_cast");
						Global.globalBus.SendMessage("c_GameController_BattleSpells_command_spellpoisonouscloud", new UnityScript.Lang.Array(new object[]
								{
									spellhash,
									posv,
									posr,
									posc
								}));
					}
					else
					{
						if (RuntimeServices.EqualityOperator(spellhash["type"], "spellfirewall"))
						{
							if (Global._getSecuritySigning("bmana") == Global._calculateSecuritySigning("bmana", Global._system_manacount.ToString()))
							{
								Global._system_manacount = Global._system_manacount - System.Int32.Parse((string) spellhash["manacost"]);
								Global._generateSecuritySignings("bmana", Global._system_manacount.ToString());
							}
							else
							{
								return;
							}
							Global.globalBus.SendMessage("c_StartController_command_spendSomeCard", spellhash["type"]);
							spellhash["currentcooldown"] = spellhash["cooldown"];
							Global._playSound(Global._walkerCamera, "sound_obj_spells_spellfirewall_cast");
							Global.globalBus.SendMessage("c_GameController_BattleSpells_command_spellfirewall", new UnityScript.Lang.Array(new object[]
									{
										spellhash,
										posv,
										posr,
										posc
									}));
						}
						else
						{
							if (RuntimeServices.EqualityOperator(spellhash["type"], "spellmadness"))
							{
								if (Global._getSecuritySigning("bmana") == Global._calculateSecuritySigning("bmana", Global._system_manacount.ToString()))
								{
									Global._system_manacount = Global._system_manacount - System.Int32.Parse((string) spellhash["manacost"]);
									Global._generateSecuritySignings("bmana", Global._system_manacount.ToString());
								}
								else
								{
									return;
								}
								Global.globalBus.SendMessage("c_StartController_command_spendSomeCard", spellhash["type"]);
								spellhash["currentcooldown"] = spellhash["cooldown"];
								Global.globalBus.SendMessage("c_GameController_BattleSpells_command_spellmadness", new UnityScript.Lang.Array(new object[]
										{
											spellhash,
											posv,
											posr,
											posc
										}));
							}
						}
					}
				}
			}
		}
		
		// Cleanup runs for every type that was not stopped by the signing check. It ends targeting
		// mode and destroys the cursor objects made in SPELLCURRENTSELECT.
		spellhash["brightflag"] = true;
		Global._isCurrentSelectedCard = false;
		UnityEngine.Object.Destroy(Global._currentSelectedCardCursorTransparentGO);
		UnityEngine.Object.Destroy(Global._currentSelectedCardCursorGO);
		Global._currentSelectedCardHashtable = null;
		
		if (Global._isTutorialShowing)
		{
			Global._isTutorialBuildHasSet = true;
		}
		
		Global._selectedCardName = String.Empty;
	}
	
	/// <summary>
	/// Enters targeting mode for a spell. It stores the hashtable, builds the cursor grid and
	/// records the time of selection.
	/// </summary>
	public virtual void c_GameController_BattleSpells_command_SPELLCURRENTSELECT(Hashtable spellhash)
	{
		// Sets the two offset flags that generateSpellCursor reads. Only fireball and armageddon
		// set them. Every other type keeps whatever values an earlier selection left.
		if (RuntimeServices.EqualityOperator(spellhash["type"], "spellfireball"))
		{
			Global._isSpellFiredWithOffsetByRow = true;
			Global._isSpellFiredWithOffsetByCell = true;
		}
		else
		{
			if (RuntimeServices.EqualityOperator(spellhash["type"], "spellarmageddon"))
			{
				Global._isSpellFiredWithOffsetByRow = false;
				Global._isSpellFiredWithOffsetByCell = true;
			}
		}
		
		// Must be assigned before generateSpellCursor runs, because that method reads the type
		// from Global._currentSelectedCardHashtable.
		Global._currentSelectedCardHashtable = spellhash;
		Global._currentSelectedCardCursorGO = new GameObject();
		// Looks up the footprint by the spell type. The returned holder object becomes the visible
		// tile cursor.
		Global._currentSelectedCardCursorTransparentGO = generateSpellCursor(((Vector2) spellSizes[spellhash["type"]]));
		Global._isCurrentSelectedCard = true;
		Global._currentSelectedCardTime = Time.time;
	}
	
	/// <summary>
	/// Builds a dx by dy grid of "common_tilespell" tiles under one new holder. The tiles sit 4
	/// units apart and are centred on the holder's origin.
	/// </summary>
	private GameObject generateSpellCursor(Vector2 vv)
	{
		int dx = (int) vv.x;
		int dy = (int) vv.y;
		GameObject holderObject = new GameObject();
		
		for ( int iX = 0; iX < dx; iX++ )
		{
			for ( int iY = 0; iY < dy; iY++ )
			{
				// One tile instance is made per footprint cell, e.g. 9 for firewall and 10 for
				// armageddon.
				GameObject tower = (GameObject) UnityEngine.Object.Instantiate(
					Global.gass.Load("common_tilespell"),
					Vector3.zero,
					Quaternion.identity
				);
				
				tower.transform.parent = holderObject.transform;
				
				// Armageddon ignores the offset flags and always shifts z by 2. For 2x5: x = iX*4
				// - 4 gives -4 and 0, and z = iY*4 - 10 + 2 gives -8, -4, 0, 4, 8.
				if (RuntimeServices.EqualityOperator(Global._currentSelectedCardHashtable["type"], "spellarmageddon"))
				{
					tower.transform.localPosition = new Vector3((iX * 4 - dx * 4 / 2), 0.2f, (iY * 4 - dy * 4 / 2 + 2));
				}
				else
				{
					// The integer division dx*4/2 halves the width. Fireball 2x2 with both flags
					// true gives x and z of -4 and 0. Poisonous cloud 3x3 with both flags false
					// gives iX*4 - 6 + 2, i.e. -4, 0 and 4.
					tower.transform.localPosition = new Vector3(iX * 4 - dx * 4 / 2 + (Global._isSpellFiredWithOffsetByRow ? 0 : 2), 0.2f, (iY * 4 - dy * 4 / 2 + (Global._isSpellFiredWithOffsetByCell ? 0 : 2)));
				}
				
				tower.transform.localEulerAngles = Vector3.zero;
				// Shrinks each tile on x and z only; y keeps its scale of 1.
				tower.transform.localScale = new Vector3(0.3f, 1, 0.3f);
			}
		}
		
		return holderObject;
	}
	
	/// <summary>
	/// Freezing has no target. It walks every group in Global._mobs and then every mob entry in
	/// that group, and sends each mob's "go" object to the NPC freezing handler along with the
	/// spell hashtable.
	/// </summary>
	public virtual void c_GameController_BattleSpells_command_spellfreezing(Hashtable spellhash)
	{
		System.Collections.IEnumerator iterator = UnityRuntimeServices.GetEnumerator(Global._mobs);
		while (iterator.MoveNext())
		{
			DictionaryEntry groupEntry = (DictionaryEntry) iterator.Current;
			object groupValue = groupEntry.Value;
			// Group values that are not already Hashtables are converted through the runtime
			// coercion before the inner loop enumerates them.
			if (!(groupValue is Hashtable))
			{
				groupValue = RuntimeServices.Coerce(groupValue, typeof(Hashtable));
			}
			Hashtable decoy = ((Hashtable) groupValue);
			UnityRuntimeServices.Update(iterator, groupEntry);
			System.Collections.IEnumerator iterator2 = UnityRuntimeServices.GetEnumerator(decoy);
			while (iterator2.MoveNext())
			{
				DictionaryEntry DE = (DictionaryEntry) iterator2.Current;
				GameObject obj = (DE.Value as Hashtable)["go"] as GameObject;
				UnityRuntimeServices.Update(iterator2, DE);
				// Entries whose "go" is null, or whose object Unity reports as destroyed, are
				// skipped.
				if (obj != null)
				{
					Global.globalBus.SendMessage("c_GameController_NpcClassDistribution_command_SPELL_spellfreezing", new UnityScript.Lang.Array(new object[]
							{
								spellhash,
								obj
							}));
				}
			}
		}
	}
	
	/// <summary>
	/// Magical barrier: it rolls an absorb value, notifies every tower and trap, keeps
	/// _isSpellMagicbarrier set for "duration" seconds, then tears down the barrier effects.
	/// </summary>
	public virtual IEnumerator c_GameController_BattleSpells_command_spellmagicalbarrier(Hashtable spellhash)
	{
		{
			// With float arguments, Random.Range returns a value between damagemin and damagemax,
			// both ends included. The strings are parsed with the invariant culture, so "12.5"
			// always reads as 12.5.
			Global._absorbDamagePercent_spellmagicbarrier = Random.Range(System.Single.Parse((string) spellhash["damagemin"], CultureInfo.InvariantCulture), System.Single.Parse((string) spellhash["damagemax"], CultureInfo.InvariantCulture));
			
			// Each entry's "go" object in Global._towers is sent to the card handler. The same
			// happens for Global._traps below.
			System.Collections.IEnumerator iterator = UnityRuntimeServices.GetEnumerator(Global._towers);
			while (iterator.MoveNext())
			{
				DictionaryEntry DE = (DictionaryEntry) iterator.Current;
				GameObject tgo = (DE.Value as Hashtable)["go"] as GameObject;
				UnityRuntimeServices.Update(iterator, DE);
				Global.globalBus.SendMessage("c_GameController_CardClassDistribution_command_SPELL_spellmagicalbarrier", tgo);
			}
			
			System.Collections.IEnumerator iterator2 = UnityRuntimeServices.GetEnumerator(Global._traps);
			while (iterator2.MoveNext())
			{
				DictionaryEntry DE2 = (DictionaryEntry) iterator2.Current;
				GameObject go = (DE2.Value as Hashtable)["go"] as GameObject;
				UnityRuntimeServices.Update(iterator2, DE2);
				Global.globalBus.SendMessage("c_GameController_CardClassDistribution_command_SPELL_spellmagicalbarrier", go);
			}
			
			// The flag is raised only after every tower and trap has been notified, and it stays
			// up for the whole wait that follows.
			Global._isSpellMagicbarrier = true;
			yield return new WaitForSeconds(System.Single.Parse((string) spellhash["duration"], CultureInfo.InvariantCulture));
			
			// After the wait, this empties Global._commonSpellMagicbarrierEffs by popping each
			// object, stopping its emitters and handing it to WaiterDestroyer with 0.5 s.
			while (Global._commonSpellMagicbarrierEffs.length > 0)
			{
				{
					GameObject kkgo = ((GameObject) Global._commonSpellMagicbarrierEffs.Pop());
					if (kkgo != null)
					{
						Global.TurnOffEmittersHierarchy(kkgo.transform);
					}
					
					if (kkgo != null)
					{
						Global.WaiterDestroyer(kkgo, 0.5f);
					}
				}
			}
		}
		
		// Cleared last, once the effect list is empty.
		Global._isSpellMagicbarrier = false;
	}
	
	/// <summary>
	/// Call to arms mirrors the magical barrier. It rolls a damage-increase value, notifies all
	/// towers and traps, holds _isSpellCalltoarms for "duration" seconds, then drains
	/// _commonSpellCalltoarmsEffs.
	/// </summary>
	public virtual IEnumerator c_GameController_BattleSpells_command_spellcalltoarms(Hashtable spellhash)
	{
		{
			// Float Random.Range, so both ends of damagemin..damagemax are possible values.
			Global._increaseDamagePercent_spellcalltoarms = Random.Range(System.Single.Parse((string) spellhash["damagemin"], CultureInfo.InvariantCulture), System.Single.Parse((string) spellhash["damagemax"], CultureInfo.InvariantCulture));
			
			System.Collections.IEnumerator iterator = UnityRuntimeServices.GetEnumerator(Global._towers);
			while (iterator.MoveNext())
			{
				DictionaryEntry DE = (DictionaryEntry) iterator.Current;
				GameObject tgo = (DE.Value as Hashtable)["go"] as GameObject;
				UnityRuntimeServices.Update(iterator, DE);
				Global.globalBus.SendMessage("c_GameController_CardClassDistribution_command_SPELL_spellcalltoarms", tgo);
			}
			
			System.Collections.IEnumerator iterator2 = UnityRuntimeServices.GetEnumerator(Global._traps);
			while (iterator2.MoveNext())
			{
				DictionaryEntry DE2 = (DictionaryEntry) iterator2.Current;
				GameObject go = (DE2.Value as Hashtable)["go"] as GameObject;
				UnityRuntimeServices.Update(iterator2, DE2);
				Global.globalBus.SendMessage("c_GameController_CardClassDistribution_command_SPELL_spellcalltoarms", go);
			}
			
			// The flag is set after the notifications and before the duration wait.
			Global._isSpellCalltoarms = true;
			yield return new WaitForSeconds(System.Single.Parse((string) spellhash["duration"], CultureInfo.InvariantCulture));
			
			while (Global._commonSpellCalltoarmsEffs.length > 0)
			{
				{
					GameObject kkgo = ((GameObject) Global._commonSpellCalltoarmsEffs.Pop());
					if (kkgo != null)
					{
						Global.TurnOffEmittersHierarchy(kkgo.transform);
					}
					
					if (kkgo != null)
					{
						Global.WaiterDestroyer(kkgo, 0.5f);
					}
				}
			}
		}
		
		// Lowered only after the effect list has been drained.
		Global._isSpellCalltoarms = false;
	}
	
	private void testDrawSpellPlacesWhereDamageCanBe(int rr, int cc, float dtime)
	{
	}
	
	/// <summary>
	/// Firewall hits the whole row posr and ignores posc. The effects start first, and damage lands
	/// 0.5 s later.
	/// </summary>
	public virtual IEnumerator c_GameController_BattleSpells_command_spellfirewall(UnityScript.Lang.Array arr)
	{
		Hashtable spellhash = ((Hashtable) arr[0]);
		Vector3 posv = ((Vector3) arr[1]);
		int posr = RuntimeServices.UnboxInt32(arr[2]);
		int posc = RuntimeServices.UnboxInt32(arr[3]);
		
		// Starts nine effect coroutines, one per column, before the wait.
		gen_spellfirewall_effs(posr);
		yield return new WaitForSeconds(0.5f);
		
		int cc = 0;
		// Columns 0 to 8 inclusive, which is nine cells and matches the 9x1 footprint. The false
		// flag means oz monkeys are not hit.
		while (cc <= 8)
		{
			takeDamageForOneMob(spellhash, posr, cc, false, false);
			testDrawSpellPlacesWhereDamageCanBe(posr, cc, 1.5f);
			cc++;
		}
	}
	
	/// <summary>
	/// Launches one flame effect per column of row posr, all at once.
	/// </summary>
	private void gen_spellfirewall_effs(int posr)
	{
		int cc = 0;
		while (cc <= 8)
		{
			StartCoroutine_Auto(gen_spellfirewall_effs_one(Global.getVector3OfTileByRowCol(posr, cc, false, false)));
			cc++;
		}
	}
	
	/// <summary>
	/// One flame effect at floor height. It is registered in the "newbattle" destroy group, runs
	/// 1.5 s, stops its emitters and is destroyed 5 s later.
	/// </summary>
	private IEnumerator gen_spellfirewall_effs_one(Vector3 posv)
	{
		// posv is a copy of the value passed in, so setting y to 0 only affects this effect's
		// spawn point.
		posv.y = 0;
		GameObject someFX = ((GameObject) UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellfirewall"), posv, Quaternion.identity));
		Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[]
				{
					"newbattle",
					someFX
				}));
		
		// The null checks after this wait skip objects that Unity has already destroyed in the
		// meantime.
		yield return new WaitForSeconds(1.5f);
		
		if (someFX != null)
		{
			Global.TurnOffEmittersHierarchy(someFX.transform);
		}
		
		if (someFX != null)
		{
			Global.WaiterDestroyer(someFX, 5);
		}
	}
	
	/// <summary>
	/// Poisonous cloud damages the 3x3 cells centred on (posr, posc) once per tick. The first tick
	/// comes 0.5 s after the cast.
	/// </summary>
	public virtual IEnumerator c_GameController_BattleSpells_command_spellpoisonouscloud(UnityScript.Lang.Array arr)
	{
		Hashtable spellhash = ((Hashtable) arr[0]);
		Vector3 posv = ((Vector3) arr[1]);
		int posr = RuntimeServices.UnboxInt32(arr[2]);
		int posc = RuntimeServices.UnboxInt32(arr[3]);

		// The cloud effect runs in its own coroutine for the full duration, separately from the
		// damage ticks.
		StartCoroutine_Auto(gen_spellpoisonouscloud_effs(posv, spellhash));
		yield return new WaitForSeconds(0.5f);
		
		// Tick count is floor(duration / pausebetweendamage). For example, duration "6" and pause
		// "1.5" give 4 ticks, and "5" with "2" gives 2.
		int tickCount = Mathf.FloorToInt(System.Single.Parse((string) spellhash["duration"], CultureInfo.InvariantCulture) / System.Single.Parse((string) spellhash["pausebetweendamage"], CultureInfo.InvariantCulture));
		int jjj = 0;
		while (jjj < tickCount)
		{
			int rre = -1;
			// Offsets -1 to 1 on rows and columns cover the 9 cells of the 3x3 footprint. Oz
			// monkeys are excluded because the flag passed is false.
			while (rre <= 1)
			{
				int cce = -1;
				while (cce <= 1)
				{
					takeDamageForOneMob(spellhash, posr + rre, posc + cce, false, false);
					testDrawSpellPlacesWhereDamageCanBe(posr + rre, posc + cce, 1);
					cce++;
				}
				
				rre++;
			}
			
			// The pause comes after each tick, so with 4 ticks of 1.5 s the last damage lands
			// about 5 s after the first.
			yield return new WaitForSeconds(System.Single.Parse((string) spellhash["pausebetweendamage"], CultureInfo.InvariantCulture));
			
			jjj++;
		}
	}
	
	/// <summary>
	/// Spawns the cloud 2.5 units above the target point and registers it in "newbattle". It lasts
	/// "duration" seconds, then stops its emitters and is destroyed 10 s later.
	/// </summary>
	private IEnumerator gen_spellpoisonouscloud_effs(Vector3 posv, Hashtable spellhash)
	{
		posv.y = posv.y + 2.5f;
		GameObject someFX = ((GameObject) UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellpoisonouscloud"), posv, Quaternion.identity));
		Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[]
				{
					"newbattle",
					someFX
				}));
		
		yield return new WaitForSeconds(System.Single.Parse((string) spellhash["duration"], CultureInfo.InvariantCulture));
		
		if (someFX != null)
		{
			Global.TurnOffEmittersHierarchy(someFX.transform);
		}
		
		if (someFX != null)
		{
			Global.WaiterDestroyer(someFX, 10);
		}
	}
	
	/// <summary>
	/// Armageddon drops ten meteors over columns posc..posc+1 and rows posr-2..posr+2, staggered by
	/// 0.1 s each. Damage is applied once to all ten cells after the last launch.
	/// </summary>
	public virtual IEnumerator c_GameController_BattleSpells_command_spellarmageddon(UnityScript.Lang.Array arr)
	{
		Hashtable spellhash = ((Hashtable) arr[0]);
		Vector3 posv = ((Vector3) arr[1]);
		int posr = RuntimeServices.UnboxInt32(arr[2]);
		int posc = RuntimeServices.UnboxInt32(arr[3]);

		Global._playSound(Global._walkerCamera, "sound_obj_spells_spellarmageddon_cast");
		
		// Row offsets -2 to 2 and column offsets 0 to 1 give 5 x 2 = 10 tiles, matching the 2x5
		// footprint.
		int rre = -2;
		while (rre <= 2)
		{
			int cce = 0;
			while (cce <= 1)
			{
				StartCoroutine_Auto(gen_spellarmageddon_effs(Global.getVector3OfTileByRowCol(posr + rre, posc + cce, false, false)));
				// With ten waits of 0.1 s, the damage loop starts about 1 s after the cast.
				yield return new WaitForSeconds(0.1f);
				cce++;
			}
			
			rre++;
		}
		
		Global._playSound(Global._walkerCamera, "sound_obj_spells_spellarmageddon_hit");
		int rr = -2;
		while (rr <= 2)
		{
			int cc = 0;
			while (cc <= 1)
			{
				// true lets these hits reach oz monkeys. Every matching mob in each of the ten
				// cells is damaged once.
				takeDamageForOneMob(spellhash, posr + rr, posc + cc, true, false);
				testDrawSpellPlacesWhereDamageCanBe(posr + rr, posc + cc, 4);
				cc++;
			}
			
			rr++;
		}
	}
	
	/// <summary>
	/// One meteor: it spawns 14 units above the tile, falls to y 0 in 0.4 s, then leaves an
	/// explosion at y 0.4 that lasts 1 s.
	/// </summary>
	private IEnumerator gen_spellarmageddon_effs(Vector3 posv)
	{
		posv.y = posv.y + 14;
		GameObject someFX = ((GameObject) UnityEngine.Object.Instantiate(
							Global.gass.Load("spells_spellarmageddon_fly"),
							posv,
							Quaternion.identity
						));
		Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[]
				{
					"newbattle",
					someFX
				}));
		
		// iTween arguments: the fall keeps x and z and only changes height, over 0.4 s with no
		// delay and an ease-out curve.
		Hashtable iTweenArguments3 = (Hashtable) new Hash {
			{
				"x",
				posv.x
			},
			{
				"y",
				0
			},
			{
				"z",
				posv.z
			},
			{
				"time",
				0.4f
			},
			{
				"delay",
				0
			},
			{
				"easetype",
				"easeOutQuad"
			}
		};
		iTween.MoveTo(someFX,iTweenArguments3);
		// The wait matches the tween time, so the explosion appears as the meteor lands.
		yield return new WaitForSeconds(0.4f);
		
		GameObject someFXExp = ((GameObject) UnityEngine.Object.Instantiate(
							Global.gass.Load("spells_spellarmageddon_exp"),
							new Vector3(posv.x, 0.4f, posv.z), Quaternion.identity
						));
		Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[]
				{
					"newbattle",
					someFXExp
				}));
		
		// The meteor's emitters are stopped as soon as the explosion spawns, and the object is
		// destroyed 10 s later.
		if (someFX != null)
		{
			Global.TurnOffEmittersHierarchy(someFX.transform);
		}
		
		if (someFX != null)
		{
			Global.WaiterDestroyer(someFX, 10);
		}
		
		yield return new WaitForSeconds(1);
		if (someFXExp != null)
		{
			Global.TurnOffEmittersHierarchy(someFXExp.transform);
		}
		
		if (someFXExp != null)
		{
			Global.WaiterDestroyer(someFXExp, 10);
		}
	}
	
	/// <summary>
	/// Fireball: one projectile falls, and after 0.5 s it damages the 2x2 block from (posr, posc)
	/// to (posr+1, posc+1) and leaves a crater on each of those four cells.
	/// </summary>
	public virtual IEnumerator c_GameController_BattleSpells_command_spellfireball(UnityScript.Lang.Array arr)
	{
		Hashtable spellhash = ((Hashtable) arr[0]);
		Vector3 posv = ((Vector3) arr[1]);
		int posr = RuntimeServices.UnboxInt32(arr[2]);
		int posc = RuntimeServices.UnboxInt32(arr[3]);

		// Fireball plays its cast sound here, not in SPELLFIRE.
		Global._playSound(Global._walkerCamera, "sound_obj_spells_spellfireball_cast");
		
		// The projectile's fall takes 0.4 s, so the 0.5 s wait puts the hit sound and damage just
		// after it lands.
		StartCoroutine_Auto(gen_spellfireball_effs(posv));
		yield return new WaitForSeconds(0.5f);
		
		Global._playSound(Global._walkerCamera, "sound_obj_spells_spellfireball_hit");
		// true lets the blast hit oz monkeys. Each matching mob in the four cells takes one damage
		// roll.
		int rr = 0;
		while (rr <= 1)
		{
			int cc = 0;
			while (cc <= 1)
			{
				takeDamageForOneMob(spellhash, posr + rr, posc + cc, true, false);
				testDrawSpellPlacesWhereDamageCanBe(posr + rr, posc + cc, 4);
				cc++;
			}
			
			rr++;
		}
		
		// Keeps a per-cell crater count in Global._fireball_craters under the key "row_col",
		// stored as a string.
		int rre = 0;
		while (rre <= 1)
		{
			int cce = 0;
			while (cce <= 1)
			{
				// For example, row 3 and column 4 give the key "3_4".
				string sCoords = (posr + rre).ToString() + "_" + (posc + cce).ToString();
				if (Global._fireball_craters.ContainsKey(sCoords))
				{
					// A cell that already holds a crater goes up by one. A second fireball on
					// "3_4" turns "1" into "2".
					Global._fireball_craters[sCoords] = (System.Int32.Parse((string) Global._fireball_craters[sCoords]) + 1).ToString();
				}
				else
				{
					Global._fireball_craters.Add(sCoords, "1");
				}
				
				// The count is added before the crater coroutine starts. This matters because that
				// coroutine later decrements the same key and expects it to exist.
				StartCoroutine_Auto(gen_spellfireball_effs_crater(Global.getVector3OfTileByRowCol(posr + rre, posc + cce, false, false), System.Single.Parse((string) spellhash["duration"], CultureInfo.InvariantCulture), posr + rre, posc + cce));
				cce++;
			}
			
			rre++;
		}
	}
	
	/// <summary>
	/// One crater: it is placed 0.2 above the tile and scaled to 0.35 on x and z, lasts "duration"
	/// seconds, then lowers its cell's count and fades.
	/// </summary>
	private IEnumerator gen_spellfireball_effs_crater(Vector3 posv, float duration, int rr, int cc)
	{
		posv.y = posv.y + 0.2f;
		GameObject someFX = ((GameObject) UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellfireball_crater"), posv, Quaternion.identity));
		someFX.transform.localScale = new Vector3(0.35f,1,0.35f);
		Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[]
				{
					"newbattle",
					someFX
				}));
		
		// Each crater waits for its own duration, so overlapping craters on one cell count down
		// one at a time, e.g. "2" to "1" to "0".
		yield return new WaitForSeconds(duration);
		
		string sCoords = rr.ToString() + "_" + cc.ToString();
		
		// The key is rebuilt from the same row and column used when it was added, so it matches
		// the entry created earlier.
		Global._fireball_craters[sCoords] = (System.Int32.Parse((string) Global._fireball_craters[sCoords]) - 1).ToString();
		
		if (someFX != null)
		{
			Global.TurnOffEmittersHierarchy(someFX.transform);
		}
		
		if (someFX != null)
		{
			Global.WaiterDestroyer(someFX, 0.3f);
		}
	}
	
	/// <summary>
	/// Fireball projectile: like a meteor, but its spawn and landing point are moved 2 units toward
	/// negative x and z from the clicked position before the 14-unit drop.
	/// </summary>
	private IEnumerator gen_spellfireball_effs(Vector3 posv)
	{
		posv.y = posv.y + 14;
		// These x and z shifts also apply to the explosion, which reuses posv.
		posv.x = posv.x - 2;
		posv.z = posv.z - 2;
		GameObject someFX = ((GameObject) UnityEngine.Object.Instantiate(
							Global.gass.Load("spells_spellfireball_fly"),
							posv,
							Quaternion.identity
						));
		Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[]
				{
					"newbattle",
					someFX
				}));
		
		Hashtable iTweenArguments3 = (Hashtable) new Hash {
			{
				"x",
				posv.x
			},
			{
				"y",
				0
			},
			{
				"z",
				posv.z
			},
			{
				"time",
				0.4f
			},
			{
				"delay",
				0
			},
			{
				"easetype",
				"easeOutQuad"
			}
		};
		iTween.MoveTo(someFX,iTweenArguments3);
		yield return new WaitForSeconds(0.4f);
		
		GameObject someFXExp = ((GameObject) UnityEngine.Object.Instantiate(
							Global.gass.Load("spells_spellfireball_exp"),
							new Vector3(posv.x, 0.4f, posv.z), Quaternion.identity
						));
		Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[]
				{
					"newbattle",
					someFXExp
				}));
		
		if (someFX != null)
		{
			Global.TurnOffEmittersHierarchy(someFX.transform);
		}
		
		if (someFX != null)
		{
			Global.WaiterDestroyer(someFX, 10);
		}
		
		yield return new WaitForSeconds(1);
		if (someFXExp != null)
		{
			Global.TurnOffEmittersHierarchy(someFXExp.transform);
		}
		
		if (someFXExp != null)
		{
			Global.WaiterDestroyer(someFXExp, 10);
		}
	}
	
	/// <summary>
	/// Madness has no wait or effect of its own. It hands the target cell straight to
	/// takeMadnessForOneMob.
	/// </summary>
	public virtual void c_GameController_BattleSpells_command_spellmadness(UnityScript.Lang.Array arr)
	{
		Hashtable spellhash = ((Hashtable) arr[0]);
		Vector3 posv = ((Vector3) arr[1]);
		int posr = RuntimeServices.UnboxInt32(arr[2]);
		int posc = RuntimeServices.UnboxInt32(arr[3]);

		takeMadnessForOneMob(spellhash, posr, posc);
		testDrawSpellPlacesWhereDamageCanBe(posr, posc, 4);
	}
	
	/// <summary>
	/// Flashing: it spawns the bolt and burst effects at the target, applies damage at once, and
	/// fades both effects 0.4 s later.
	/// </summary>
	public virtual IEnumerator c_GameController_BattleSpells_command_spellflashing(UnityScript.Lang.Array arr)
	{
		Hashtable spellhash = ((Hashtable) arr[0]);
		Vector3 posv = ((Vector3) arr[1]);
		int posr = RuntimeServices.UnboxInt32(arr[2]);
		int posc = RuntimeServices.UnboxInt32(arr[3]);

		// Raises both effects 0.1 above the clicked point.
		posv.y = posv.y + 0.1f;
		
		GameObject someFX = ((GameObject) UnityEngine.Object.Instantiate(
							Global.gass.Load("spells_spellflashing_fly"),
							posv,
							Quaternion.identity
						));
		GameObject someBumFX = ((GameObject) UnityEngine.Object.Instantiate(
							Global.gass.Load("spells_spellflashing_exp"),
							posv,
							Quaternion.identity
						));
		
		Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[]
				{
					"newbattle",
					someFX
				}));
		Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[]
				{
					"newbattle",
					someBumFX
				}));
		// Damage is applied in the same frame as the cast, before any wait. true includes oz
		// monkeys.
		takeDamageForOneMob(spellhash, posr, posc, true, false);
		testDrawSpellPlacesWhereDamageCanBe(posr, posc, 4);
		yield return new WaitForSeconds(0.4f);
		
		if (someFX != null)
		{
			Global.TurnOffEmittersHierarchy(someFX.transform);
		}
		
		// The bolt is removed after 0.3 s. The burst lingers for 10 s.
		if (someFX != null)
		{
			Global.WaiterDestroyer(someFX, 0.3f);
		}
		
		if (someBumFX != null)
		{
			Global.TurnOffEmittersHierarchy(someBumFX.transform);
		}
		
		if (someBumFX != null)
		{
			Global.WaiterDestroyer(someBumFX, 10);
		}
	}
	
	/// <summary>
	/// Collects every living mob in the cell that is not already in madness, then applies madness
	/// to just one of them, chosen at random.
	/// </summary>
	private void takeMadnessForOneMob(Hashtable spellhash, int posr, int posc)
	{
		UnityScript.Lang.Array mobsList = new UnityScript.Lang.Array();
		System.Collections.IEnumerator iterator = UnityRuntimeServices.GetEnumerator(Global._mobs);
		while (iterator.MoveNext())
		{
			DictionaryEntry groupEntry = (DictionaryEntry) iterator.Current;
			object groupValue = groupEntry.Value;
			if (!(groupValue is Hashtable))
			{
				groupValue = RuntimeServices.Coerce(groupValue, typeof(Hashtable));
			}
			Hashtable decoy = ((Hashtable) groupValue);
			UnityRuntimeServices.Update(iterator, groupEntry);
			System.Collections.IEnumerator iterator2 = UnityRuntimeServices.GetEnumerator(decoy);
			while (iterator2.MoveNext())
			{
				DictionaryEntry mobEntry = (DictionaryEntry) iterator2.Current;
				GameObject mob = (mobEntry.Value as Hashtable)["go"] as GameObject;
				UnityRuntimeServices.Update(iterator2, mobEntry);
				// A mob is in the cell when its row equals posr and either cellForward or
				// cellBackward equals posc. This lets a mob straddling two columns count in both.
				if ((mob != null) && (((s_NpcParams) mob.GetComponent(typeof(s_NpcParams))).cellForward == posc || ((s_NpcParams) mob.GetComponent(typeof(s_NpcParams))).cellBackward == posc) && ((s_NpcParams) mob.GetComponent(typeof(s_NpcParams))).row == posr && !((s_NpcParams) mob.GetComponent(typeof(s_NpcParams))).isMadness && !((s_NpcParams) mob.GetComponent(typeof(s_NpcParams))).isDead)
				{
					mobsList.Push(mob);
				}
			}
		}
		
		if (mobsList.length > 0)
		{
			// With int arguments, Random.Range excludes the upper bound, and the result is divided
			// by 101 using integer division. For 3 mobs, 0..299 maps to indices 0, 1 and 2. For 1
			// mob, 0..99 always gives 0.
			GameObject mob = ((GameObject) mobsList[Mathf.FloorToInt(Random.Range(0, mobsList.length * 100) / 101)]);
			Global._playSound(mob, "sound_obj_spells_spellmadness_hit");
			Global.globalBus.SendMessage("c_GameController_NpcClassDistribution_command_SPELL_spellmadness", new UnityScript.Lang.Array(new object[]
					{
						spellhash,
						mob
					}));
		}
	}
	
	/// <summary>
	/// Damages every mob standing in cell (posr, posc) that passes the kind filter, not only the
	/// first one found.
	/// </summary>
	private void takeDamageForOneMob(Hashtable spellhash, int posr, int posc, bool canDamageOzMonkey, bool canDamageDwarfBottom)
	{
		System.Collections.IEnumerator iterator = UnityRuntimeServices.GetEnumerator(Global._mobs);
		while (iterator.MoveNext())
		{
			DictionaryEntry groupEntry = (DictionaryEntry) iterator.Current;
			object groupValue = groupEntry.Value;
			if (!(groupValue is Hashtable))
			{
				groupValue = RuntimeServices.Coerce(groupValue, typeof(Hashtable));
			}
			Hashtable decoy = ((Hashtable) groupValue);
			UnityRuntimeServices.Update(iterator, groupEntry);
			System.Collections.IEnumerator iterator2 = UnityRuntimeServices.GetEnumerator(decoy);
			while (iterator2.MoveNext())
			{
				DictionaryEntry mobEntry = (DictionaryEntry) iterator2.Current;
				GameObject mob = (mobEntry.Value as Hashtable)["go"] as GameObject;
				UnityRuntimeServices.Update(iterator2, mobEntry);
				if (mob != null)
				{
					bool isOzMonkey = ((s_NpcParams) mob.GetComponent(typeof(s_NpcParams))).label == "ozmonkey";
					bool isDwarf = ((s_NpcParams) mob.GetComponent(typeof(s_NpcParams))).label == "dwarf";
					bool isBottomDwarf = false;
					// A dwarf is treated as on the ground only when its s_AI_npc_Dwarf component
					// reports _isDwarfOnTheGround.
					if (isDwarf && ((s_AI_npc_Dwarf) mob.GetComponent(typeof(s_AI_npc_Dwarf)))._isDwarfOnTheGround)
					{
						isBottomDwarf = true;
					}
					
					// Who can be hit: oz monkeys only when canDamageOzMonkey is true; dwarves with
					// _isDwarfOnTheGround false only when canDamageDwarfBottom is true; grounded
					// dwarves and all other labels always. Every caller here passes false for the
					// dwarf flag.
					if ((canDamageOzMonkey && isOzMonkey) || ((canDamageDwarfBottom && isDwarf && !isBottomDwarf) || ((!isOzMonkey && !isDwarf) || (isDwarf && isBottomDwarf))))
					{
						// Uses the same cell match as madness, and also skips mobs already in
						// madness or dead.
						if ((((s_NpcParams) mob.GetComponent(typeof(s_NpcParams))).cellForward == posc || ((s_NpcParams) mob.GetComponent(typeof(s_NpcParams))).cellBackward == posc) && ((s_NpcParams) mob.GetComponent(typeof(s_NpcParams))).row == posr && !((s_NpcParams) mob.GetComponent(typeof(s_NpcParams))).isMadness && !((s_NpcParams) mob.GetComponent(typeof(s_NpcParams))).isDead)
						{
							// The int Random.Range excludes the upper bound. Strings "10" and "20"
							// give damage from 10 to 19, which is subtracted from life_CUR before
							// the strike visual is sent.
							int ii = Mathf.FloorToInt(Random.Range(System.Int32.Parse((string) spellhash["damagemin"]), System.Int32.Parse((string) spellhash["damagemax"])));
							((s_NpcParams) mob.GetComponent(typeof(s_NpcParams))).life_CUR = ((s_NpcParams) mob.GetComponent(typeof(s_NpcParams))).life_CUR - ii;
							Global.globalBus.SendMessage("c_GameController_NpcClassDistribution_command_TOWER_strikevisualty", new UnityScript.Lang.Array(new object[]
									{
										true,
										mob
									}));
						}
					}
				}
			}
		}
	}
	public virtual void Main()
	{
	}
}
