/*
 * Routes gameplay commands aimed at an NPC card to the AI component that matches the card's kind.
 * Each command method reads the label string from the card's s_NpcParams component and walks a
 * fixed chain of label comparisons. On a match it calls the same-purpose method on the matching
 * s_AI_npc_* component, and it does nothing when no label matches. The tower, spell and sleep
 * commands take one two-slot UnityScript Array: slot 0 carries a parameter and slot 1 the target
 * card. Many effects are started as coroutines on the NPC's own component, and the class keeps no
 * state between calls, so the methods can be called in any order.
 */
using System;
using Boo.Lang.Runtime;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

/// <summary>
/// Holds no fields, so every command depends only on its arguments and on the components found on
/// the target card. Each component is looked up again by GetComponent at the moment it is needed.
/// </summary>
[Serializable]
public class c_GameController_NpcClassDistribution : MonoBehaviour
{
	/// <summary>
	/// Left empty; as a MonoBehaviour it is created by Unity when the component is added, and no
	/// setup is done here or in Main.
	/// </summary>
	public c_GameController_NpcClassDistribution()
	{

	}

	/// <summary>
	/// Switches a card out of automatic behaviour by calling the StopBeAutomaticBoy command of its
	/// kind's AI component. Covers all thirteen labels used in this class. Precondition: the card
	/// carries s_NpcParams and, for a recognised label, the matching AI component. GetComponent
	/// returns null otherwise, and the call on it then throws a NullReferenceException.
	/// </summary>
	public virtual void c_GameController_NpcClassDistribution_command_StopBeAutomaticBoy(GameObject someCardGO)
	{
		// The label is read once and reused by every comparison below. Matching is exact and
		// case-sensitive, so a label differing only in letter case falls through every branch.
		string text = ((s_NpcParams)someCardGO.GetComponent(typeof(s_NpcParams))).label;
		// Each label matches at most one branch, so the order of the chain does not change the
		// result. A new NPC kind needs its own branch here and in each sibling method that should
		// reach it.
		if (text == "woodsoldier")
		{
			((s_AI_npc_WoodSoldier)someCardGO.GetComponent(typeof(s_AI_npc_WoodSoldier))).s_AI_npc_WoodSoldier_command_StopBeAutomaticBoy();
		}
		else
		{
			if (text == "woodcapral")
			{
				((s_AI_npc_WoodCapral)someCardGO.GetComponent(typeof(s_AI_npc_WoodCapral))).s_AI_npc_WoodCapral_command_StopBeAutomaticBoy();
			}
			else
			{
				if (text == "wooddrummer")
				{
					((s_AI_npc_WoodDrummer)someCardGO.GetComponent(typeof(s_AI_npc_WoodDrummer))).s_AI_npc_WoodDrummer_command_StopBeAutomaticBoy();
				}
				else
				{
					if (text == "woodgeneral")
					{
						((s_AI_npc_WoodGeneral)someCardGO.GetComponent(typeof(s_AI_npc_WoodGeneral))).s_AI_npc_WoodGeneral_command_StopBeAutomaticBoy();
					}
					else
					{
						if (text == "sabertoothedtiger")
						{
							((s_AI_npc_SaberToothedTiger)someCardGO.GetComponent(typeof(s_AI_npc_SaberToothedTiger))).s_AI_npc_SaberToothedTiger_command_StopBeAutomaticBoy();
						}
						else
						{
							if (text == "froggnome")
							{
								((s_AI_npc_FrogGnome)someCardGO.GetComponent(typeof(s_AI_npc_FrogGnome))).s_AI_npc_FrogGnome_command_StopBeAutomaticBoy();
							}
							else
							{
								if (text == "ozmonkey")
								{
									((s_AI_npc_OzMonkey)someCardGO.GetComponent(typeof(s_AI_npc_OzMonkey))).s_AI_npc_OzMonkey_command_StopBeAutomaticBoy();
								}
								else
								{
									// Dwarf is stopped with a plain call here, while the matching
									// Begin method below has to start the dwarf's version as a
									// coroutine.
									if (text == "dwarf")
									{
										((s_AI_npc_Dwarf)someCardGO.GetComponent(typeof(s_AI_npc_Dwarf))).s_AI_npc_Dwarf_command_StopBeAutomaticBoy();
									}
									else
									{
										if (text == "dreven")
										{
											((s_AI_npc_Dreven)someCardGO.GetComponent(typeof(s_AI_npc_Dreven))).s_AI_npc_Dreven_command_StopBeAutomaticBoy();
										}
										else
										{
											if (text == "mushroom")
											{
												((s_AI_npc_MushRoom)someCardGO.GetComponent(typeof(s_AI_npc_MushRoom))).s_AI_npc_MushRoom_command_StopBeAutomaticBoy();
											}
											else
											{
												if (text == "jackpumpkinhead")
												{
													((s_AI_npc_JackPumpkinhead)someCardGO.GetComponent(typeof(s_AI_npc_JackPumpkinhead))).s_AI_npc_JackPumpkinhead_command_StopBeAutomaticBoy();
												}
												else
												{
													if (text == "pumpkin")
													{
														((s_AI_npc_Pumpkin)someCardGO.GetComponent(typeof(s_AI_npc_Pumpkin))).s_AI_npc_Pumpkin_command_StopBeAutomaticBoy();
													}
													else
													{
														// Last branch; there is no final else, so a label
														// outside this list leaves the card unchanged and
														// raises no warning.
														if (text == "kinggnome")
														{
															((s_AI_npc_KingGnome)someCardGO.GetComponent(typeof(s_AI_npc_KingGnome))).s_AI_npc_KingGnome_command_StopBeAutomaticBoy();
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Counterpart that turns automatic behaviour on for the card. It uses the same thirteen labels
	/// and has the same precondition on the card's components.
	/// </summary>
	public virtual void c_GameController_NpcClassDistribution_command_BeginBeAutomaticBoy(GameObject someCardGO)
	{
		string text = ((s_NpcParams)someCardGO.GetComponent(typeof(s_NpcParams))).label;
		// Same exact-match chain as the stop command; the two methods must be kept in step when a
		// kind is added.
		if (text == "woodsoldier")
		{
			((s_AI_npc_WoodSoldier)someCardGO.GetComponent(typeof(s_AI_npc_WoodSoldier))).s_AI_npc_WoodSoldier_command_BeginBeAutomaticBoy();
		}
		else
		{
			if (text == "woodcapral")
			{
				((s_AI_npc_WoodCapral)someCardGO.GetComponent(typeof(s_AI_npc_WoodCapral))).s_AI_npc_WoodCapral_command_BeginBeAutomaticBoy();
			}
			else
			{
				if (text == "wooddrummer")
				{
					((s_AI_npc_WoodDrummer)someCardGO.GetComponent(typeof(s_AI_npc_WoodDrummer))).s_AI_npc_WoodDrummer_command_BeginBeAutomaticBoy();
				}
				else
				{
					if (text == "woodgeneral")
					{
						((s_AI_npc_WoodGeneral)someCardGO.GetComponent(typeof(s_AI_npc_WoodGeneral))).s_AI_npc_WoodGeneral_command_BeginBeAutomaticBoy();
					}
					else
					{
						if (text == "sabertoothedtiger")
						{
							((s_AI_npc_SaberToothedTiger)someCardGO.GetComponent(typeof(s_AI_npc_SaberToothedTiger))).s_AI_npc_SaberToothedTiger_command_BeginBeAutomaticBoy();
						}
						else
						{
							if (text == "froggnome")
							{
								((s_AI_npc_FrogGnome)someCardGO.GetComponent(typeof(s_AI_npc_FrogGnome))).s_AI_npc_FrogGnome_command_BeginBeAutomaticBoy();
							}
							else
							{
								if (text == "ozmonkey")
								{
									((s_AI_npc_OzMonkey)someCardGO.GetComponent(typeof(s_AI_npc_OzMonkey))).s_AI_npc_OzMonkey_command_BeginBeAutomaticBoy();
								}
								else
								{
									// The dwarf's Begin method returns an IEnumerator, so it is
									// handed to StartCoroutine_Auto on the dwarf component itself
									// and its steps run only while Unity drives it. This method
									// returns before that coroutine finishes, unlike the direct
									// calls used for every other label here.
									if (text == "dwarf")
									{
										((s_AI_npc_Dwarf)someCardGO.GetComponent(typeof(s_AI_npc_Dwarf))).StartCoroutine_Auto(((s_AI_npc_Dwarf)someCardGO.GetComponent(typeof(s_AI_npc_Dwarf))).s_AI_npc_Dwarf_command_BeginBeAutomaticBoy());
									}
									else
									{
										// Dreven, like the remaining kinds, starts automatic
										// behaviour with a plain call that completes before this
										// method returns.
										if (text == "dreven")
										{
											((s_AI_npc_Dreven)someCardGO.GetComponent(typeof(s_AI_npc_Dreven))).s_AI_npc_Dreven_command_BeginBeAutomaticBoy();
										}
										else
										{
											if (text == "mushroom")
											{
												((s_AI_npc_MushRoom)someCardGO.GetComponent(typeof(s_AI_npc_MushRoom))).s_AI_npc_MushRoom_command_BeginBeAutomaticBoy();
											}
											else
											{
												if (text == "jackpumpkinhead")
												{
													((s_AI_npc_JackPumpkinhead)someCardGO.GetComponent(typeof(s_AI_npc_JackPumpkinhead))).s_AI_npc_JackPumpkinhead_command_BeginBeAutomaticBoy();
												}
												else
												{
													if (text == "pumpkin")
													{
														((s_AI_npc_Pumpkin)someCardGO.GetComponent(typeof(s_AI_npc_Pumpkin))).s_AI_npc_Pumpkin_command_BeginBeAutomaticBoy();
													}
													else
													{
														// Last branch; an unknown label ends the method with
														// no effect.
														if (text == "kinggnome")
														{
															((s_AI_npc_KingGnome)someCardGO.GetComponent(typeof(s_AI_npc_KingGnome))).s_AI_npc_KingGnome_command_BeginBeAutomaticBoy();
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// The caller must run this with StartCoroutine for the wait and the dispatch to happen. After
	/// a 0.6-second delay it triggers the beeaten command on the card's AI. Only nine labels are
	/// handled: the four wood kinds, sabertoothedtiger, froggnome, mushroom, dwarf and pumpkin. For
	/// ozmonkey, dreven, jackpumpkinhead and kinggnome the coroutine waits and then ends with no
	/// effect.
	/// </summary>
	public virtual IEnumerator c_GameController_NpcClassDistribution_command_TOWER_beeaten(GameObject someCardGO)
	{
		// The label is captured before the wait, so the branch chosen after the delay reflects the
		// card as it was when the coroutine started.
		string text = ((s_NpcParams)someCardGO.GetComponent(typeof(s_NpcParams))).label;
		// WaitForSeconds counts scaled game time, so while Time.timeScale is 0 the dispatch below
		// is held back. The coroutine belongs to whichever MonoBehaviour started it and ends early
		// if that object is disabled or destroyed.
		yield return new WaitForSeconds(0.6f);
		// Every branch below is a plain call; the only asynchronous part of this method is the
		// wait above.
		if (text == "woodsoldier")
		{
			((s_AI_npc_WoodSoldier)someCardGO.GetComponent(typeof(s_AI_npc_WoodSoldier))).s_AI_npc_WoodSoldier_command_beeaten();
		}
		else
		{
			if (text == "woodcapral")
			{
				((s_AI_npc_WoodCapral)someCardGO.GetComponent(typeof(s_AI_npc_WoodCapral))).s_AI_npc_WoodCapral_command_beeaten();
			}
			else
			{
				if (text == "wooddrummer")
				{
					((s_AI_npc_WoodDrummer)someCardGO.GetComponent(typeof(s_AI_npc_WoodDrummer))).s_AI_npc_WoodDrummer_command_beeaten();
				}
				else
				{
					if (text == "woodgeneral")
					{
						((s_AI_npc_WoodGeneral)someCardGO.GetComponent(typeof(s_AI_npc_WoodGeneral))).s_AI_npc_WoodGeneral_command_beeaten();
					}
					else
					{
						if (text == "sabertoothedtiger")
						{
							((s_AI_npc_SaberToothedTiger)someCardGO.GetComponent(typeof(s_AI_npc_SaberToothedTiger))).s_AI_npc_SaberToothedTiger_command_beeaten();
						}
						else
						{
							if (text == "froggnome")
							{
								((s_AI_npc_FrogGnome)someCardGO.GetComponent(typeof(s_AI_npc_FrogGnome))).s_AI_npc_FrogGnome_command_beeaten();
							}
							else
							{
								// Mushroom is checked before dwarf and pumpkin here, an order
								// unlike the other methods. The order has no effect because the
								// labels are distinct.
								if (text == "mushroom")
								{
									((s_AI_npc_MushRoom)someCardGO.GetComponent(typeof(s_AI_npc_MushRoom))).s_AI_npc_MushRoom_command_beeaten();
								}
								else
								{
									if (text == "dwarf")
									{
										((s_AI_npc_Dwarf)someCardGO.GetComponent(typeof(s_AI_npc_Dwarf))).s_AI_npc_Dwarf_command_beeaten();
									}
									else
									{
										// Last branch; the chain has no final else.
										if (text == "pumpkin")
										{
											((s_AI_npc_Pumpkin)someCardGO.GetComponent(typeof(s_AI_npc_Pumpkin))).s_AI_npc_Pumpkin_command_beeaten();
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Applies a tower freeze to one card. Slot 0 of arr is the float passed to that kind's
	/// TOWER_somefreeze coroutine, and slot 1 is the target card. Twelve labels are handled, and
	/// ozmonkey is the one label of this class with no branch here. Example: arr holding 2.5 and a
	/// card labelled "dwarf" starts s_AI_npc_Dwarf_TOWER_somefreeze(2.5) on that dwarf's component.
	/// </summary>
	public virtual void c_GameController_NpcClassDistribution_command_TOWER_somefreezing(Array arr)
	{
		// Slot 0 is unboxed before the target is examined, so both slots must hold usable values
		// even when the target turns out to be null.
		float num = RuntimeServices.UnboxSingle(arr[0]);
		object obj = arr[1];
		// When slot 1 is not already a GameObject, it goes through Boo's runtime coercion. The
		// cast that follows requires the result to be a GameObject.
		if (!(obj is GameObject))
		{
			obj = RuntimeServices.Coerce(obj, typeof(GameObject));
		}
		GameObject gameObject = (GameObject)obj;
		// Unity's overloaded comparison also reports a destroyed card as null, so a card removed
		// before the command arrives is skipped without touching its components.
		if (gameObject != null)
		{
			// Each comparison in this chain calls GetComponent again to read the label. This gives
			// the same result as reading it once, since nothing between the comparisons changes
			// the component.
			if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).label == "woodsoldier")
			{
				((s_AI_npc_WoodSoldier)gameObject.GetComponent(typeof(s_AI_npc_WoodSoldier))).StartCoroutine_Auto(((s_AI_npc_WoodSoldier)gameObject.GetComponent(typeof(s_AI_npc_WoodSoldier))).s_AI_npc_WoodSoldier_TOWER_somefreeze(num));
			}
			else
			{
				if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).label == "woodcapral")
				{
					((s_AI_npc_WoodCapral)gameObject.GetComponent(typeof(s_AI_npc_WoodCapral))).StartCoroutine_Auto(((s_AI_npc_WoodCapral)gameObject.GetComponent(typeof(s_AI_npc_WoodCapral))).s_AI_npc_WoodCapral_TOWER_somefreeze(num));
				}
				else
				{
					if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).label == "wooddrummer")
					{
						((s_AI_npc_WoodDrummer)gameObject.GetComponent(typeof(s_AI_npc_WoodDrummer))).StartCoroutine_Auto(((s_AI_npc_WoodDrummer)gameObject.GetComponent(typeof(s_AI_npc_WoodDrummer))).s_AI_npc_WoodDrummer_TOWER_somefreeze(num));
					}
					else
					{
						if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).label == "woodgeneral")
						{
							((s_AI_npc_WoodGeneral)gameObject.GetComponent(typeof(s_AI_npc_WoodGeneral))).StartCoroutine_Auto(((s_AI_npc_WoodGeneral)gameObject.GetComponent(typeof(s_AI_npc_WoodGeneral))).s_AI_npc_WoodGeneral_TOWER_somefreeze(num));
						}
						else
						{
							if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).label == "sabertoothedtiger")
							{
								((s_AI_npc_SaberToothedTiger)gameObject.GetComponent(typeof(s_AI_npc_SaberToothedTiger))).StartCoroutine_Auto(((s_AI_npc_SaberToothedTiger)gameObject.GetComponent(typeof(s_AI_npc_SaberToothedTiger))).s_AI_npc_SaberToothedTiger_TOWER_somefreeze(num));
							}
							else
							{
								if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).label == "froggnome")
								{
									((s_AI_npc_FrogGnome)gameObject.GetComponent(typeof(s_AI_npc_FrogGnome))).StartCoroutine_Auto(((s_AI_npc_FrogGnome)gameObject.GetComponent(typeof(s_AI_npc_FrogGnome))).s_AI_npc_FrogGnome_TOWER_somefreeze(num));
								}
								else
								{
									if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).label == "dwarf")
									{
										((s_AI_npc_Dwarf)gameObject.GetComponent(typeof(s_AI_npc_Dwarf))).StartCoroutine_Auto(((s_AI_npc_Dwarf)gameObject.GetComponent(typeof(s_AI_npc_Dwarf))).s_AI_npc_Dwarf_TOWER_somefreeze(num));
									}
									else
									{
										if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).label == "dreven")
										{
											((s_AI_npc_Dreven)gameObject.GetComponent(typeof(s_AI_npc_Dreven))).StartCoroutine_Auto(((s_AI_npc_Dreven)gameObject.GetComponent(typeof(s_AI_npc_Dreven))).s_AI_npc_Dreven_TOWER_somefreeze(num));
										}
										else
										{
											if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).label == "mushroom")
											{
												((s_AI_npc_MushRoom)gameObject.GetComponent(typeof(s_AI_npc_MushRoom))).StartCoroutine_Auto(((s_AI_npc_MushRoom)gameObject.GetComponent(typeof(s_AI_npc_MushRoom))).s_AI_npc_MushRoom_TOWER_somefreeze(num));
											}
											else
											{
												if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).label == "jackpumpkinhead")
												{
													((s_AI_npc_JackPumpkinhead)gameObject.GetComponent(typeof(s_AI_npc_JackPumpkinhead))).StartCoroutine_Auto(((s_AI_npc_JackPumpkinhead)gameObject.GetComponent(typeof(s_AI_npc_JackPumpkinhead))).s_AI_npc_JackPumpkinhead_TOWER_somefreeze(num));
												}
												else
												{
													if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).label == "pumpkin")
													{
														((s_AI_npc_Pumpkin)gameObject.GetComponent(typeof(s_AI_npc_Pumpkin))).StartCoroutine_Auto(((s_AI_npc_Pumpkin)gameObject.GetComponent(typeof(s_AI_npc_Pumpkin))).s_AI_npc_Pumpkin_TOWER_somefreeze(num));
													}
													else
													{
														// Last branch; kinggnome is handled here but
														// ozmonkey has no branch in this method, so a frozen
														// ozmonkey is left unchanged.
														if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).label == "kinggnome")
														{
															((s_AI_npc_KingGnome)gameObject.GetComponent(typeof(s_AI_npc_KingGnome))).StartCoroutine_Auto(((s_AI_npc_KingGnome)gameObject.GetComponent(typeof(s_AI_npc_KingGnome))).s_AI_npc_KingGnome_TOWER_somefreeze(num));
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Plays a tower hit on one card: slot 0 is a bool handed to gethitstrike, and slot 1 is the
	/// target. For the kinds whose hasHand field is checked here (the four wood kinds, froggnome
	/// and kinggnome), a card that still has its hand and is at or below a health threshold runs
	/// dropoffhand instead, and the flag is unused. The other seven labels always run
	/// gethitstrike(flag).
	/// </summary>
	public virtual void c_GameController_NpcClassDistribution_command_TOWER_strikevisualty(Array inArr)
	{
		// The flag is read only to be passed on to a gethitstrike call; the hand-drop branches
		// ignore it.
		bool flag = RuntimeServices.UnboxBoolean(inArr[0]);
		object obj = inArr[1];
		if (!(obj is GameObject))
		{
			obj = RuntimeServices.Coerce(obj, typeof(GameObject));
		}
		GameObject gameObject = (GameObject)obj;
		if (gameObject != null)
		{
			// The hand check below reads hasHand and the life fields at this moment, so the
			// outcome depends on the card's state when the hit arrives.
			if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).label == "woodsoldier")
			{
				// Drop rule is hasHand and life_CUR <= life_MAX / 2, computed in float so an odd
				// maximum keeps its half. With life_MAX 7 the threshold is 3.5, so life_CUR 3
				// drops the hand while 4 plays the hit. With life_MAX 10, life_CUR 5 already drops
				// it. The rule is tested on every hit, not only when health first crosses the
				// threshold. While hasHand is false, hits go to gethitstrike whatever the health.
				if (((s_AI_npc_WoodSoldier)gameObject.GetComponent(typeof(s_AI_npc_WoodSoldier))).hasHand && (float)((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).life_CUR <= (float)((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).life_MAX / 2f)
				{
					((s_AI_npc_WoodSoldier)gameObject.GetComponent(typeof(s_AI_npc_WoodSoldier))).StartCoroutine_Auto(((s_AI_npc_WoodSoldier)gameObject.GetComponent(typeof(s_AI_npc_WoodSoldier))).s_AI_npc_WoodSoldier_command_dropoffhand());
				}
				else
				{
					((s_AI_npc_WoodSoldier)gameObject.GetComponent(typeof(s_AI_npc_WoodSoldier))).StartCoroutine_Auto(((s_AI_npc_WoodSoldier)gameObject.GetComponent(typeof(s_AI_npc_WoodSoldier))).s_AI_npc_WoodSoldier_command_gethitstrike(flag));
				}
			}
			else
			{
				if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).label == "woodcapral")
				{
					// Woodcapral uses the same half-health rule, read from its own hasHand field.
					if (((s_AI_npc_WoodCapral)gameObject.GetComponent(typeof(s_AI_npc_WoodCapral))).hasHand && (float)((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).life_CUR <= (float)((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).life_MAX / 2f)
					{
						((s_AI_npc_WoodCapral)gameObject.GetComponent(typeof(s_AI_npc_WoodCapral))).StartCoroutine_Auto(((s_AI_npc_WoodCapral)gameObject.GetComponent(typeof(s_AI_npc_WoodCapral))).s_AI_npc_WoodCapral_command_dropoffhand());
					}
					else
					{
						((s_AI_npc_WoodCapral)gameObject.GetComponent(typeof(s_AI_npc_WoodCapral))).StartCoroutine_Auto(((s_AI_npc_WoodCapral)gameObject.GetComponent(typeof(s_AI_npc_WoodCapral))).s_AI_npc_WoodCapral_command_gethitstrike(flag));
					}
				}
				else
				{
					if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).label == "wooddrummer")
					{
						// Wooddrummer uses the same half-health rule.
						if (((s_AI_npc_WoodDrummer)gameObject.GetComponent(typeof(s_AI_npc_WoodDrummer))).hasHand && (float)((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).life_CUR <= (float)((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).life_MAX / 2f)
						{
							((s_AI_npc_WoodDrummer)gameObject.GetComponent(typeof(s_AI_npc_WoodDrummer))).StartCoroutine_Auto(((s_AI_npc_WoodDrummer)gameObject.GetComponent(typeof(s_AI_npc_WoodDrummer))).s_AI_npc_WoodDrummer_command_dropoffhand());
						}
						else
						{
							((s_AI_npc_WoodDrummer)gameObject.GetComponent(typeof(s_AI_npc_WoodDrummer))).StartCoroutine_Auto(((s_AI_npc_WoodDrummer)gameObject.GetComponent(typeof(s_AI_npc_WoodDrummer))).s_AI_npc_WoodDrummer_command_gethitstrike(flag));
						}
					}
					else
					{
						if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).label == "woodgeneral")
						{
							// Woodgeneral uses the same half-health rule.
							if (((s_AI_npc_WoodGeneral)gameObject.GetComponent(typeof(s_AI_npc_WoodGeneral))).hasHand && (float)((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).life_CUR <= (float)((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).life_MAX / 2f)
							{
								((s_AI_npc_WoodGeneral)gameObject.GetComponent(typeof(s_AI_npc_WoodGeneral))).StartCoroutine_Auto(((s_AI_npc_WoodGeneral)gameObject.GetComponent(typeof(s_AI_npc_WoodGeneral))).s_AI_npc_WoodGeneral_command_dropoffhand());
							}
							else
							{
								((s_AI_npc_WoodGeneral)gameObject.GetComponent(typeof(s_AI_npc_WoodGeneral))).StartCoroutine_Auto(((s_AI_npc_WoodGeneral)gameObject.GetComponent(typeof(s_AI_npc_WoodGeneral))).s_AI_npc_WoodGeneral_command_gethitstrike(flag));
							}
						}
						else
						{
							// From here on, every label except froggnome and kinggnome goes
							// straight to gethitstrike with no health or hand check.
							if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).label == "sabertoothedtiger")
							{
								((s_AI_npc_SaberToothedTiger)gameObject.GetComponent(typeof(s_AI_npc_SaberToothedTiger))).StartCoroutine_Auto(((s_AI_npc_SaberToothedTiger)gameObject.GetComponent(typeof(s_AI_npc_SaberToothedTiger))).s_AI_npc_SaberToothedTiger_command_gethitstrike(flag));
							}
							else
							{
								if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).label == "dwarf")
								{
									((s_AI_npc_Dwarf)gameObject.GetComponent(typeof(s_AI_npc_Dwarf))).StartCoroutine_Auto(((s_AI_npc_Dwarf)gameObject.GetComponent(typeof(s_AI_npc_Dwarf))).s_AI_npc_Dwarf_command_gethitstrike(flag));
								}
								else
								{
									if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).label == "dreven")
									{
										((s_AI_npc_Dreven)gameObject.GetComponent(typeof(s_AI_npc_Dreven))).StartCoroutine_Auto(((s_AI_npc_Dreven)gameObject.GetComponent(typeof(s_AI_npc_Dreven))).s_AI_npc_Dreven_command_gethitstrike(flag));
									}
									else
									{
										if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).label == "jackpumpkinhead")
										{
											((s_AI_npc_JackPumpkinhead)gameObject.GetComponent(typeof(s_AI_npc_JackPumpkinhead))).StartCoroutine_Auto(((s_AI_npc_JackPumpkinhead)gameObject.GetComponent(typeof(s_AI_npc_JackPumpkinhead))).s_AI_npc_JackPumpkinhead_command_gethitstrike(flag));
										}
										else
										{
											// Ozmonkey is reached by this command even though the
											// tower freeze above has no branch for it.
											if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).label == "ozmonkey")
											{
												((s_AI_npc_OzMonkey)gameObject.GetComponent(typeof(s_AI_npc_OzMonkey))).StartCoroutine_Auto(((s_AI_npc_OzMonkey)gameObject.GetComponent(typeof(s_AI_npc_OzMonkey))).s_AI_npc_OzMonkey_command_gethitstrike(flag));
											}
											else
											{
												if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).label == "mushroom")
												{
													((s_AI_npc_MushRoom)gameObject.GetComponent(typeof(s_AI_npc_MushRoom))).StartCoroutine_Auto(((s_AI_npc_MushRoom)gameObject.GetComponent(typeof(s_AI_npc_MushRoom))).s_AI_npc_MushRoom_command_gethitstrike(flag));
												}
												else
												{
													if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).label == "pumpkin")
													{
														((s_AI_npc_Pumpkin)gameObject.GetComponent(typeof(s_AI_npc_Pumpkin))).StartCoroutine_Auto(((s_AI_npc_Pumpkin)gameObject.GetComponent(typeof(s_AI_npc_Pumpkin))).s_AI_npc_Pumpkin_command_gethitstrike(flag));
													}
													else
													{
														if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).label == "froggnome")
														{
															// Froggnome returns to the half-health hand rule
															// used by the wood kinds.
															if (((s_AI_npc_FrogGnome)gameObject.GetComponent(typeof(s_AI_npc_FrogGnome))).hasHand && (float)((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).life_CUR <= (float)((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).life_MAX / 2f)
															{
																((s_AI_npc_FrogGnome)gameObject.GetComponent(typeof(s_AI_npc_FrogGnome))).StartCoroutine_Auto(((s_AI_npc_FrogGnome)gameObject.GetComponent(typeof(s_AI_npc_FrogGnome))).s_AI_npc_FrogGnome_command_dropoffhand());
															}
															else
															{
																((s_AI_npc_FrogGnome)gameObject.GetComponent(typeof(s_AI_npc_FrogGnome))).StartCoroutine_Auto(((s_AI_npc_FrogGnome)gameObject.GetComponent(typeof(s_AI_npc_FrogGnome))).s_AI_npc_FrogGnome_command_gethitstrike(flag));
															}
														}
														else
														{
															if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).label == "kinggnome")
															{
																// The king gnome's threshold is a configured
																// percentage of its maximum health rather than half,
																// and !(cur > limit) is the same as cur <= limit for
																// ordinary numbers. Example: life_MAX 200 and
																// Global._kinggnome_tankdestroypercent_config 25
																// give a limit of 50, so life_CUR 50 drops the hand
																// and 51 plays the hit.
																if (((s_AI_npc_KingGnome)gameObject.GetComponent(typeof(s_AI_npc_KingGnome))).hasHand && !((float)((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).life_CUR > (float)((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).life_MAX * Global._kinggnome_tankdestroypercent_config * 1f / 100f))
																{
																	((s_AI_npc_KingGnome)gameObject.GetComponent(typeof(s_AI_npc_KingGnome))).StartCoroutine_Auto(((s_AI_npc_KingGnome)gameObject.GetComponent(typeof(s_AI_npc_KingGnome))).s_AI_npc_KingGnome_command_dropoffhand());
																}
																else
																{
																	((s_AI_npc_KingGnome)gameObject.GetComponent(typeof(s_AI_npc_KingGnome))).StartCoroutine_Auto(((s_AI_npc_KingGnome)gameObject.GetComponent(typeof(s_AI_npc_KingGnome))).s_AI_npc_KingGnome_command_gethitstrike(flag));
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Applies the madness spell. Slot 0 is a Hashtable passed to that kind's SPELL_spellmadness,
	/// and slot 1 is the target. The call is direct, not a coroutine, so it completes before this
	/// method returns. Only eight labels are covered: the four wood kinds, sabertoothedtiger,
	/// froggnome, dwarf and mushroom.
	/// </summary>
	public virtual void c_GameController_NpcClassDistribution_command_SPELL_spellmadness(Array arr)
	{
		object obj = arr[0];
		// Slot 0 is coerced toward Hashtable the same way the target is coerced toward GameObject.
		// Both slots are converted before the null check on the target.
		if (!(obj is Hashtable))
		{
			obj = RuntimeServices.Coerce(obj, typeof(Hashtable));
		}
		Hashtable hashtable = (Hashtable)obj;
		object obj2 = arr[1];
		if (!(obj2 is GameObject))
		{
			obj2 = RuntimeServices.Coerce(obj2, typeof(GameObject));
		}
		GameObject gameObject = (GameObject)obj2;
		// A missing or destroyed target makes the spell do nothing, even though the Hashtable was
		// already read.
		if (gameObject != null)
		{
			if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).label == "woodsoldier")
			{
				((s_AI_npc_WoodSoldier)gameObject.GetComponent(typeof(s_AI_npc_WoodSoldier))).s_AI_npc_WoodSoldier_SPELL_spellmadness(hashtable);
			}
			else
			{
				if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).label == "woodcapral")
				{
					((s_AI_npc_WoodCapral)gameObject.GetComponent(typeof(s_AI_npc_WoodCapral))).s_AI_npc_WoodCapral_SPELL_spellmadness(hashtable);
				}
				else
				{
					if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).label == "wooddrummer")
					{
						((s_AI_npc_WoodDrummer)gameObject.GetComponent(typeof(s_AI_npc_WoodDrummer))).s_AI_npc_WoodDrummer_SPELL_spellmadness(hashtable);
					}
					else
					{
						if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).label == "woodgeneral")
						{
							((s_AI_npc_WoodGeneral)gameObject.GetComponent(typeof(s_AI_npc_WoodGeneral))).s_AI_npc_WoodGeneral_SPELL_spellmadness(hashtable);
						}
						else
						{
							if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).label == "sabertoothedtiger")
							{
								((s_AI_npc_SaberToothedTiger)gameObject.GetComponent(typeof(s_AI_npc_SaberToothedTiger))).s_AI_npc_SaberToothedTiger_SPELL_spellmadness(hashtable);
							}
							else
							{
								if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).label == "froggnome")
								{
									((s_AI_npc_FrogGnome)gameObject.GetComponent(typeof(s_AI_npc_FrogGnome))).s_AI_npc_FrogGnome_SPELL_spellmadness(hashtable);
								}
								else
								{
									if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).label == "dwarf")
									{
										((s_AI_npc_Dwarf)gameObject.GetComponent(typeof(s_AI_npc_Dwarf))).s_AI_npc_Dwarf_SPELL_spellmadness(hashtable);
									}
									else
									{
										// Last branch; the chain has no final else.
										if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).label == "mushroom")
										{
											((s_AI_npc_MushRoom)gameObject.GetComponent(typeof(s_AI_npc_MushRoom))).s_AI_npc_MushRoom_SPELL_spellmadness(hashtable);
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Applies the freezing spell with the same slot layout as madness. Each effect is started as a
	/// coroutine on the NPC's component, and all thirteen labels are covered.
	/// </summary>
	public virtual void c_GameController_NpcClassDistribution_command_SPELL_spellfreezing(Array arr)
	{
		object obj = arr[0];
		if (!(obj is Hashtable))
		{
			obj = RuntimeServices.Coerce(obj, typeof(Hashtable));
		}
		Hashtable hashtable = (Hashtable)obj;
		object obj2 = arr[1];
		if (!(obj2 is GameObject))
		{
			obj2 = RuntimeServices.Coerce(obj2, typeof(GameObject));
		}
		GameObject gameObject = (GameObject)obj2;
		if (gameObject != null)
		{
			if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).label == "woodsoldier")
			{
				((s_AI_npc_WoodSoldier)gameObject.GetComponent(typeof(s_AI_npc_WoodSoldier))).StartCoroutine_Auto(((s_AI_npc_WoodSoldier)gameObject.GetComponent(typeof(s_AI_npc_WoodSoldier))).s_AI_npc_WoodSoldier_SPELL_spellfreezing(hashtable));
			}
			else
			{
				if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).label == "woodcapral")
				{
					((s_AI_npc_WoodCapral)gameObject.GetComponent(typeof(s_AI_npc_WoodCapral))).StartCoroutine_Auto(((s_AI_npc_WoodCapral)gameObject.GetComponent(typeof(s_AI_npc_WoodCapral))).s_AI_npc_WoodCapral_SPELL_spellfreezing(hashtable));
				}
				else
				{
					if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).label == "wooddrummer")
					{
						((s_AI_npc_WoodDrummer)gameObject.GetComponent(typeof(s_AI_npc_WoodDrummer))).StartCoroutine_Auto(((s_AI_npc_WoodDrummer)gameObject.GetComponent(typeof(s_AI_npc_WoodDrummer))).s_AI_npc_WoodDrummer_SPELL_spellfreezing(hashtable));
					}
					else
					{
						if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).label == "woodgeneral")
						{
							((s_AI_npc_WoodGeneral)gameObject.GetComponent(typeof(s_AI_npc_WoodGeneral))).StartCoroutine_Auto(((s_AI_npc_WoodGeneral)gameObject.GetComponent(typeof(s_AI_npc_WoodGeneral))).s_AI_npc_WoodGeneral_SPELL_spellfreezing(hashtable));
						}
						else
						{
							if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).label == "sabertoothedtiger")
							{
								((s_AI_npc_SaberToothedTiger)gameObject.GetComponent(typeof(s_AI_npc_SaberToothedTiger))).StartCoroutine_Auto(((s_AI_npc_SaberToothedTiger)gameObject.GetComponent(typeof(s_AI_npc_SaberToothedTiger))).s_AI_npc_SaberToothedTiger_SPELL_spellfreezing(hashtable));
							}
							else
							{
								if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).label == "froggnome")
								{
									((s_AI_npc_FrogGnome)gameObject.GetComponent(typeof(s_AI_npc_FrogGnome))).StartCoroutine_Auto(((s_AI_npc_FrogGnome)gameObject.GetComponent(typeof(s_AI_npc_FrogGnome))).s_AI_npc_FrogGnome_SPELL_spellfreezing(hashtable));
								}
								else
								{
									// Ozmonkey is reached by the freezing spell though not by the
									// tower freeze above.
									if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).label == "ozmonkey")
									{
										((s_AI_npc_OzMonkey)gameObject.GetComponent(typeof(s_AI_npc_OzMonkey))).StartCoroutine_Auto(((s_AI_npc_OzMonkey)gameObject.GetComponent(typeof(s_AI_npc_OzMonkey))).s_AI_npc_OzMonkey_SPELL_spellfreezing(hashtable));
									}
									else
									{
										if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).label == "dwarf")
										{
											((s_AI_npc_Dwarf)gameObject.GetComponent(typeof(s_AI_npc_Dwarf))).StartCoroutine_Auto(((s_AI_npc_Dwarf)gameObject.GetComponent(typeof(s_AI_npc_Dwarf))).s_AI_npc_Dwarf_SPELL_spellfreezing(hashtable));
										}
										else
										{
											if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).label == "dreven")
											{
												((s_AI_npc_Dreven)gameObject.GetComponent(typeof(s_AI_npc_Dreven))).StartCoroutine_Auto(((s_AI_npc_Dreven)gameObject.GetComponent(typeof(s_AI_npc_Dreven))).s_AI_npc_Dreven_SPELL_spellfreezing(hashtable));
											}
											else
											{
												if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).label == "jackpumpkinhead")
												{
													((s_AI_npc_JackPumpkinhead)gameObject.GetComponent(typeof(s_AI_npc_JackPumpkinhead))).StartCoroutine_Auto(((s_AI_npc_JackPumpkinhead)gameObject.GetComponent(typeof(s_AI_npc_JackPumpkinhead))).s_AI_npc_JackPumpkinhead_SPELL_spellfreezing(hashtable));
												}
												else
												{
													if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).label == "mushroom")
													{
														((s_AI_npc_MushRoom)gameObject.GetComponent(typeof(s_AI_npc_MushRoom))).StartCoroutine_Auto(((s_AI_npc_MushRoom)gameObject.GetComponent(typeof(s_AI_npc_MushRoom))).s_AI_npc_MushRoom_SPELL_spellfreezing(hashtable));
													}
													else
													{
														if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).label == "pumpkin")
														{
															((s_AI_npc_Pumpkin)gameObject.GetComponent(typeof(s_AI_npc_Pumpkin))).StartCoroutine_Auto(((s_AI_npc_Pumpkin)gameObject.GetComponent(typeof(s_AI_npc_Pumpkin))).s_AI_npc_Pumpkin_SPELL_spellfreezing(hashtable));
														}
														else
														{
															// Last branch; an unmatched label leaves the
															// Hashtable unused.
															if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).label == "kinggnome")
															{
																((s_AI_npc_KingGnome)gameObject.GetComponent(typeof(s_AI_npc_KingGnome))).StartCoroutine_Auto(((s_AI_npc_KingGnome)gameObject.GetComponent(typeof(s_AI_npc_KingGnome))).s_AI_npc_KingGnome_SPELL_spellfreezing(hashtable));
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Puts a card to sleep. Slot 0 is the float passed to that kind's POPPY_sleep coroutine, and
	/// slot 1 is the target. The same eight labels as the madness spell are covered. Dreven,
	/// ozmonkey, jackpumpkinhead, pumpkin and kinggnome get no effect from this command.
	/// </summary>
	public virtual void c_GameController_NpcClassDistribution_command_POPPY_sleeping(Array arr)
	{
		float num = RuntimeServices.UnboxSingle(arr[0]);
		object obj = arr[1];
		if (!(obj is GameObject))
		{
			obj = RuntimeServices.Coerce(obj, typeof(GameObject));
		}
		GameObject gameObject = (GameObject)obj;
		// Unity's null comparison also skips a card that has already been destroyed.
		if (gameObject != null)
		{
			if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).label == "woodsoldier")
			{
				((s_AI_npc_WoodSoldier)gameObject.GetComponent(typeof(s_AI_npc_WoodSoldier))).StartCoroutine_Auto(((s_AI_npc_WoodSoldier)gameObject.GetComponent(typeof(s_AI_npc_WoodSoldier))).s_AI_npc_WoodSoldier_POPPY_sleep(num));
			}
			else
			{
				if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).label == "woodcapral")
				{
					((s_AI_npc_WoodCapral)gameObject.GetComponent(typeof(s_AI_npc_WoodCapral))).StartCoroutine_Auto(((s_AI_npc_WoodCapral)gameObject.GetComponent(typeof(s_AI_npc_WoodCapral))).s_AI_npc_WoodCapral_POPPY_sleep(num));
				}
				else
				{
					if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).label == "wooddrummer")
					{
						((s_AI_npc_WoodDrummer)gameObject.GetComponent(typeof(s_AI_npc_WoodDrummer))).StartCoroutine_Auto(((s_AI_npc_WoodDrummer)gameObject.GetComponent(typeof(s_AI_npc_WoodDrummer))).s_AI_npc_WoodDrummer_POPPY_sleep(num));
					}
					else
					{
						if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).label == "woodgeneral")
						{
							((s_AI_npc_WoodGeneral)gameObject.GetComponent(typeof(s_AI_npc_WoodGeneral))).StartCoroutine_Auto(((s_AI_npc_WoodGeneral)gameObject.GetComponent(typeof(s_AI_npc_WoodGeneral))).s_AI_npc_WoodGeneral_POPPY_sleep(num));
						}
						else
						{
							if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).label == "sabertoothedtiger")
							{
								((s_AI_npc_SaberToothedTiger)gameObject.GetComponent(typeof(s_AI_npc_SaberToothedTiger))).StartCoroutine_Auto(((s_AI_npc_SaberToothedTiger)gameObject.GetComponent(typeof(s_AI_npc_SaberToothedTiger))).s_AI_npc_SaberToothedTiger_POPPY_sleep(num));
							}
							else
							{
								if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).label == "froggnome")
								{
									((s_AI_npc_FrogGnome)gameObject.GetComponent(typeof(s_AI_npc_FrogGnome))).StartCoroutine_Auto(((s_AI_npc_FrogGnome)gameObject.GetComponent(typeof(s_AI_npc_FrogGnome))).s_AI_npc_FrogGnome_POPPY_sleep(num));
								}
								else
								{
									if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).label == "dwarf")
									{
										((s_AI_npc_Dwarf)gameObject.GetComponent(typeof(s_AI_npc_Dwarf))).StartCoroutine_Auto(((s_AI_npc_Dwarf)gameObject.GetComponent(typeof(s_AI_npc_Dwarf))).s_AI_npc_Dwarf_POPPY_sleep(num));
									}
									else
									{
										// Last branch; the chain has no final else.
										if (((s_NpcParams)gameObject.GetComponent(typeof(s_NpcParams))).label == "mushroom")
										{
											((s_AI_npc_MushRoom)gameObject.GetComponent(typeof(s_AI_npc_MushRoom))).StartCoroutine_Auto(((s_AI_npc_MushRoom)gameObject.GetComponent(typeof(s_AI_npc_MushRoom))).s_AI_npc_MushRoom_POPPY_sleep(num));
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Empty and not called from within this class; the class does work only when another script
	/// calls one of the command methods.
	/// </summary>
	public virtual void Main()
	{

	}
}
