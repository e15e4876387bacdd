/*
 * Runs the per-frame battle input and timer logic for the game, reading and writing almost all of
 * its state through the static Global class. Update first keeps the stored fullscreen option in
 * step with the real window once a second, then turns mouse or touch input into a screen point.
 * That point is raycast onto the board to highlight and pick catapults and emeralds, move card or
 * catapult cursors, and on a click place towers, cast spells, fire a catapult or break a building.
 * The placement helpers spend mana, create and configure the tower prefab, and register it in
 * Global._towers or Global._traps. After that, battle timers tick: the win check, the on-screen
 * spawn counter, the lose countdown and once-a-second card cooldowns. Other controllers reach this
 * one through globalBus messages, and this one reaches them the same way.
 */
using UnityEngine;
using UnityScript.Lang;
using System.Collections;
using Boo.Lang;
using Boo.Lang.Runtime;

/// <summary>
/// A single scene component that owns no battle state of its own, apart from the fullscreen-check
/// timestamp; everything it reads or changes lives in Global.
/// </summary>
[System.Serializable]
public class c_UpdateController : MonoBehaviour {

/// <summary>
/// Layer mask for the board raycast that yields the hovered point and emerald hits; only colliders
/// on these layers are seen.
/// </summary>
public LayerMask layerMaskSquare;
/// <summary>
/// Layer mask for the catapult-picking raycast, kept apart from layerMaskSquare so catapults are
/// hit without board tiles getting in the way.
/// </summary>
public LayerMask layerMaskSquareCatapult;

/// <summary>
/// Time of the last fullscreen and resolution check; Update repeats that check only once more than
/// one second has passed.
/// </summary>
private float _someAutoAltEnterTime;

public c_UpdateController() {
}

/// <summary>
/// Sets every interval timer to the scene start, so the first spawn-counter step, win check and
/// cooldown tick wait a full interval instead of firing on the first frame.
/// </summary>
public virtual void Start() {
	Global._currentOutGoingNpcsFromWavesScreenTime = Time.time;
	Global._allWavesHasGoneTimer = Time.time;
	Global._battleDeckCooldownTime = Time.time;
	_someAutoAltEnterTime = Time.time;
}

public virtual void Update() {
	Vector3 pos = new Vector3();
	// Once more than 1.0 s has passed since the last check, compare the saved fullscreen option
	// with the real window state and reconcile the two when fullscreen was changed outside the
	// options.
	if (!(((double) Time.time - (double) this._someAutoAltEnterTime) <= 1.0f)) {
		if (Global._options_is_fullscreen && !Screen.fullScreen) {
			Global._options_is_fullscreen = false;
			// Leaving fullscreen always falls back to a 1024x768 window, and then the map and
			// camera are re-fitted and the options are saved with the current volumes. A volume is
			// saved as 0 when its channel is muted.
			Screen.SetResolution(1024, 768, false);
			Global.globalBus.SendMessage("_normalize_global_map");
			Global.globalBus.SendMessage("_setCameraToCurrentLevel");
			Global._saveGlobalOptions((!Global._isMusicOn ? 0 : Global._options_music_volume), (!Global._isSoundOn ? 0 : Global._options_sound_volume));
		} else {
			if ((!Global._options_is_fullscreen && Screen.fullScreen)) {
				Global._options_is_fullscreen = true;
				// Entering fullscreen adopts the monitor's current resolution instead of a fixed
				// size.
				Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
				Global.globalBus.SendMessage("_normalize_global_map");
				Global.globalBus.SendMessage("_setCameraToCurrentLevel");
				Global._saveGlobalOptions((!Global._isMusicOn ? 0 : Global._options_music_volume), (!Global._isSoundOn ? 0 : Global._options_sound_volume));
			}
		}
		// When the display is smaller than 1024x768 in either dimension, the error interface is
		// shown. The check repeats every second while this holds.
		if ((Screen.currentResolution.width < 1024 || Screen.currentResolution.height < 768)) {
			Global.globalBus.SendMessage("c_GuiCommonController_command_SetInterface", "BaseBack");
			Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "DisplayError");
		}
		this._someAutoAltEnterTime = Time.time;
	}
	Vector3 mousePosition;
	// Nothing below, including input, battle timers and cooldowns, runs before the game has
	// loaded.
	if (!Global.isGameLoaded) {
		return;
	}
	if (Global._isTutorialShowing) {
		// In a timed tutorial step, the end flag is raised once more than _isTutorialTimerCount
		// seconds have passed since _isTutorialTimer.
		if (Global._isTutorialTimerAutoNextByTimer && !(((double) Time.time - (double) Global._isTutorialTimer) <= Global._isTutorialTimerCount)) {
			Global._isTutorialTimerEnd = true;
		}
	}
	if (Global._is_CreditRotating) {
		// Credits scroll a fixed 0.6 units per frame, not per second. Starting from 0, it takes
		// about 2267 frames to pass -1360, and then the base interface is restored.
		Global._creditRotatorY -= 0.6f;
		if (!(Global._creditRotatorY >= -1360)) {
			Global._is_CreditRotating = false;
			Global.globalBus.SendMessage("c_GuiCommonController_command_SetInterface", "Base");
		}
	}
	mousePosition = new Vector3();
	// On a device that is also built for mobile, the first touch stands in for the mouse. Began
	// arms a click (canClick true, hasClicked false), Stationary marks it clicked, and Moved
	// cancels it. So a tap counts only if the finger held still without moving. If there is no
	// touch or the phase is another one, mousePosition stays at zero.
	if ((Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) && (Global.isIPhoneBuild || Global.isAndroidBuild)) {
		if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) {
			Global._isIphoneTouchHasClicked = false;
			Global._isIphoneTouchCanClick = true;
			var p0 = Input.GetTouch(0).position;
			mousePosition = new Vector3(p0.x, p0.y, 0);
		} else if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Stationary) {
			var p1 = Input.GetTouch(0).position;
			mousePosition = new Vector3(p1.x, p1.y, 0f);
			Global._isIphoneTouchHasClicked = true;
		} else if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved) {
			Global._isIphoneTouchCanClick = false;
			var p3 = Input.GetTouch(0).position;
			mousePosition = new Vector3(p3.x, p3.y, 0f);
		}
	} else {
		mousePosition = Input.mousePosition;
	}
	// gmPos flips y into GUI space with its origin at the top left, while realmPos keeps screen
	// space. For example, with a screen height of 768 and mouse y of 100, gmPos.y is 668.
	Global.gmPos = new Vector2(mousePosition.x, (Screen.height - mousePosition.y));
	Global.realmPos = (Vector3) new Vector2(mousePosition.x, mousePosition.y);
	// Picking runs only while the pointer is inside the screen; a pointer outside skips raycasts,
	// hover resets and clicks for this frame.
	if (!((((double) mousePosition.x < 0.0f) || ((double) mousePosition.x > Screen.width)) || ((((double) mousePosition.y < 0.0f) || ((double) mousePosition.y > Screen.height))))) {
		// Without a main camera, Update returns here, so the download progress and battle timers
		// further down are also skipped this frame.
		if (Camera.main == null) {
			return;
		}
		Ray ray = Camera.main.ScreenPointToRay(mousePosition);
		RaycastHit hit = new RaycastHit();
		RaycastHit hitObstacle = new RaycastHit();
		// A GUI-space copy of the pointer, which is the form notInterface and
		// catapultIsNotUnderMana test against.
		var point = new Vector3(mousePosition.x, Screen.height - mousePosition.y);
		// Every emerald and catapult highlight is cleared each frame. The raycasts below turn on
		// only the one under the pointer again, so at most the hovered object stays lit.
		foreach (System.Collections.DictionaryEntry hoverToonEntry in Global._battleEmeraldBotleHoverToons) {
			if (!RuntimeServices.EqualityOperator(hoverToonEntry.Value, null)) {
				(hoverToonEntry.Value as s_EmeraldHoverToon).mouseExitOnIt();
			}
		}
		foreach (System.Collections.DictionaryEntry hoverToonEntry in Global._battleCatapultHoverToons) {
			if (!RuntimeServices.EqualityOperator(hoverToonEntry.Value, null)) {
				(hoverToonEntry.Value as s_SkinnedMeshRendererHoverToon).mouseExitOnIt();
			}
		}
		// Board interaction happens only when no interface lock is set and the pointer is not over
		// GUI.
		if (!Global.lockInterface && !Global.lockMessageInterface && !Global.lockCommonInterface && !Global.lockWindowInterface && Global.notInterface(point)) {
			// Catapult picking is skipped while a card is selected, while the pointer is over a
			// mana bubble, or for 0.2 s after a mana bubble was clicked, so that click does not
			// also select a catapult.
			if (Global._isBattleGoingRightNow && !Global._isCurrentSelectedCard && this.catapultIsNotUnderMana(point) && !(((double) Time.time - (double) Global._someManaHasClickedTime) <= 0.2f)) {
				if (Physics.Raycast(ray, out hit, 100, layerMaskSquareCatapult.value)) {
					var go = hit.transform.gameObject;
					if (go.CompareTag("CATAPULT") && !Global._isCurrentSelectedCard && !Global._isCurrentSelectedCardCatapult) {
						((s_SkinnedMeshRendererHoverToon)go.GetComponent(typeof(s_SkinnedMeshRendererHoverToon))).mouseEnterOnIt();
						// A catapult is selected on click only if more than 0.2 s has passed since
						// the last catapult selection and its root object reports canStartAttack.
						// A click that fails this plays the inactive sound. Mere hovering also
						// plays that sound each frame the pointer is on the catapult and the click
						// condition is false.
						if ((Global.isIPhoneBuild ? (Global._isIphoneTouchHasClicked && Global._isIphoneTouchCanClick) : Input.GetMouseButtonUp(0))
						    && !(((double) Time.time - (double) Global._currentSelectedCardCatapultOneTime) <= 0.2f)
						    && ((s_AI_tower_Catapult)go.transform.root.gameObject.GetComponent(typeof(s_AI_tower_Catapult))).canStartAttack) {
							Global._playSound(Global._walkerCamera, "sound_obj_towers_catapult_active");
							if (Global.isIPhoneBuild) {
								Global._isIphoneTouchHasClicked = false;
							}
							Global._currentSelectedCardCatapultTime = Time.time;
							Global._currentSelectedCardCatapultOneTime = Time.time;
							Global._currentSelectedCardTime = Time.time;
							Global._isCurrentSelectedCardCatapult = true;
							Global._currentSelectedCardCatapultGO = go.transform.root.gameObject;
							// Setting all three timestamps here makes the targeting click below
							// wait 0.2 s, so the selecting click cannot fire the catapult at once.
							// The cursor is a 3x3 tile grid.
							Global._currentSelectedCardCatapultCursorGO = this.generateCatapultCursor(new Vector2(3, 3));
						} else {
							Global._playSound(Global._walkerCamera, "sound_obj_towers_catapult_unactive");
						}
					}
				}
			}
			// pos is set only when this ray hits. On a miss it stays at the zero vector, which
			// fails every bounds test below because x < 3.
			if (Physics.Raycast(ray, out hitObstacle, 100, layerMaskSquare.value)) {
				pos = hitObstacle.point;
				var goObstacle = hitObstacle.transform.gameObject;
				if (goObstacle.CompareTag("EMERALD")) {
					((s_EmeraldHoverToon)goObstacle.GetComponent(typeof(s_EmeraldHoverToon))).mouseEnterOnIt();
					if (Global.isIPhoneBuild ? (Global._isIphoneTouchHasClicked && Global._isIphoneTouchCanClick) : Input.GetMouseButtonUp(0)) {
						if (Global.isIPhoneBuild) {
							Global._isIphoneTouchHasClicked = false;
						}
						var emeraldTableRow = ((s_EmeraldParams)goObstacle.GetComponent(typeof(s_EmeraldParams))).row;
						// An emerald for table row N is placed at x 6, z 23 - 4N; for example, row
						// 2 gives z 15. The clicked object's parent is destroyed after the new
						// stand and emerald are registered.
						var gostand = (GameObject)Instantiate(Global.gass.Load("common_emeraldstand"), new Vector3(6f, 0f, 23 - emeraldTableRow * 4), Quaternion.identity);
						var go = (GameObject)Instantiate(Global.gass.Load("common_emerald"), new Vector3(6f, 2f, 23 - emeraldTableRow * 4), Quaternion.identity);
						Global._battleEmeralds[emeraldTableRow.ToString()] = new System.Collections.Hashtable(new Hash() {{ "exists", true }, { "onthefield", true }, { "go", go }, { "gostand", gostand }});
						Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new Array() {"newbattleemerald", go});
						Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new Array() {"newbattleemerald", gostand});
						Destroy(goObstacle.transform.parent.gameObject);
					}
				}
			}
			if (Global._isBattleGoingRightNow && !Global._isCurrentSelectedCard && Global._isCurrentSelectedCardCatapult) {
				// Board bounds depend on mapRows: x runs from 3 to 43 in all cases, and z from 5
				// to 25 for 5 rows, 9 to 21 for 3 rows and 13 to 17 for 1 row. Any other mapRows
				// value never passes.
				if ((Global.mapRows == 5 && !((double) pos.x < 3 || (double) pos.x > 43 || (double) pos.z < 5 || (double) pos.z > 25)) || (Global.mapRows == 3 && !((double) pos.x < 3 || (double) pos.x > 43 || (double) pos.z < 9 || (double) pos.z > 21)) || (Global.mapRows == 1 && !((double) pos.x < 3 || (double) pos.x > 43 || (double) pos.z < 13 || (double) pos.z > 17))) {
					var cell = Global.getCellByVector3(pos, Global._isSpellFiredWithOffsetByCell);
					var row = Global.getRowByVector3(pos, Global._isSpellFiredWithOffsetByRow);
					// The catapult target's cell is capped at 8, but neither row nor cell gets a
					// lower bound here.
					if (cell > 8) {
						cell = 8;
					}
					var posxz = Global.getVector3OfTileByRowCol(row, cell, false, false);
					Vector3 catapultCursorPos = Global._currentSelectedCardCatapultCursorGO.transform.position;
					catapultCursorPos.x = posxz.x;
					catapultCursorPos.y = 0.05f;
					catapultCursorPos.z = posxz.z;
					Global._currentSelectedCardCatapultCursorGO.transform.position = catapultCursorPos;
					// All nine tiles are re-enabled each frame and then the ones that would hang
					// off the board edge are hidden again. That is why the activate call must come
					// before the deactivate calls.
					this._activateAllTilesOnCatapultCursor();
					// At row 0 the tiles with second index 2 are hidden. At row 4 and above, those
					// with second index 0 are hidden. At cell 0, those with first index 2 are
					// hidden. At cell 8, those with first index 0 are hidden.
					if (row < 1) {
						this._deactivateTileOnCatapultCursor(0, 2);
						this._deactivateTileOnCatapultCursor(1, 2);
						this._deactivateTileOnCatapultCursor(2, 2);
					}
					if (row > 3) {
						this._deactivateTileOnCatapultCursor(0, 0);
						this._deactivateTileOnCatapultCursor(1, 0);
						this._deactivateTileOnCatapultCursor(2, 0);
					}
					if (cell < 1) {
						this._deactivateTileOnCatapultCursor(2, 0);
						this._deactivateTileOnCatapultCursor(2, 1);
						this._deactivateTileOnCatapultCursor(2, 2);
					}
					if (cell > 7) {
						this._deactivateTileOnCatapultCursor(0, 0);
						this._deactivateTileOnCatapultCursor(0, 1);
						this._deactivateTileOnCatapultCursor(0, 2);
					}
					if (Global.isIPhoneBuild ? (Global._isIphoneTouchHasClicked && Global._isIphoneTouchCanClick) : Input.GetMouseButtonUp(0)) {
						// This is the same 0.2 s debounce against the selecting click. Passing it
						// ends catapult targeting, stores the row and cell on the catapult's
						// s_CardParams, and starts its attack coroutine.
						if (!(((double) Time.time - (double) Global._currentSelectedCardCatapultTime) <= 0.2f)) {
							if (Global.isIPhoneBuild) {
								Global._isIphoneTouchHasClicked = false;
							}
							Global._currentSelectedCardCatapultTime = Time.time;
							Global._currentSelectedCardCatapultOneTime = Time.time;
							Global._currentSelectedCardTime = Time.time;
							Global._isCurrentSelectedCardCatapult = false;
							UnityEngine.Object.DestroyImmediate(Global._currentSelectedCardCatapultCursorGO);
							((s_CardParams)Global._currentSelectedCardCatapultGO.GetComponent(typeof(s_CardParams))).damagerow = row;
							((s_CardParams)Global._currentSelectedCardCatapultGO.GetComponent(typeof(s_CardParams))).damagecell = cell;
							((s_AI_tower_Catapult)Global._currentSelectedCardCatapultGO.GetComponent(typeof(s_AI_tower_Catapult))).StartCoroutine_Auto(((s_AI_tower_Catapult)Global._currentSelectedCardCatapultGO.GetComponent(typeof(s_AI_tower_Catapult))).s_AI_tower_Catapult_command_attackSelectedTargetTile());
						}
					}
				}
			} else {
				// The card cursor follows the raw hit point. The transparent cursor below snaps to
				// the tile the card would land on.
				if (Global._isBattleGoingRightNow && Global._isCurrentSelectedCard && !Global._isCurrentSelectedCardCatapult) {
					Vector3 cardCursorPos = Global._currentSelectedCardCursorGO.transform.position;
					cardCursorPos.x = pos.x;
					cardCursorPos.y = 0.0f;
					cardCursorPos.z = pos.z;
					Global._currentSelectedCardCursorGO.transform.position = cardCursorPos;
					if ((Global.mapRows == 5 && !((double) pos.x < 3 || (double) pos.x > 43 || (double) pos.z < 5 || (double) pos.z > 25)) || (Global.mapRows == 3 && !((double) pos.x < 3 || (double) pos.x > 43 || (double) pos.z < 9 || (double) pos.z > 21)) || (Global.mapRows == 1 && !((double) pos.x < 3 || (double) pos.x > 43 || (double) pos.z < 13 || (double) pos.z > 17))) {
						// Cards other than spells can be placed only where x is from 3 up to but
						// not including 7. Outside that band this returns from Update, so the
						// download progress and battle timers below also skip this frame.
						if (!RuntimeServices.EqualityOperator(Global._currentSelectedCardHashtable["cardtype"], "spell") && !((double) pos.x < 3) && !((double) pos.x >= 7)) {
							return;
						}
						var cell = Global.getCellByVector3(pos, Global._isSpellFiredWithOffsetByCell);
						var row = Global.getRowByVector3(pos, Global._isSpellFiredWithOffsetByRow);
						// Each spell type clamps its target tile differently. Fireball keeps row
						// 0..3 and cell 0..7, so row 4 becomes 3. Armageddon forces row 2.
						// Poisonous cloud keeps row 1..3 and cell 1..7. Firewall forces cell 4.
						// Flashing and madness cap cell at 8.
						if (RuntimeServices.EqualityOperator(Global._currentSelectedCardHashtable["cardtype"], "spell")) {
							if ((RuntimeServices.EqualityOperator(Global._currentSelectedCardHashtable["type"], "spellfireball"))) {
								if (row > 3) {
									row = 3;
								}
								if (row < 0) {
									row = 0;
								}
								if (cell < 0) {
									cell = 0;
								}
								if (cell > 7) {
									cell = 7;
								}
							} else if ((RuntimeServices.EqualityOperator(Global._currentSelectedCardHashtable["type"], "spellarmageddon"))) {
								row = 2;
								if (cell < 0) {
									cell = 0;
								}
								if (cell > 7) {
									cell = 7;
								}
							} else if ((RuntimeServices.EqualityOperator(Global._currentSelectedCardHashtable["type"], "spellpoisonouscloud"))) {
								if (row > 3) {
									row = 3;
								}
								if (row < 1) {
									row = 1;
								}
								if (cell < 1) {
									cell = 1;
								}
								if (cell > 7) {
									cell = 7;
								}
							} else if ((RuntimeServices.EqualityOperator(Global._currentSelectedCardHashtable["type"], "spellfirewall"))) {
								cell = 4;
							} else if ((RuntimeServices.EqualityOperator(Global._currentSelectedCardHashtable["type"], "spellflashing"))) {
								if (cell > 8) {
									cell = 8;
								}
							} else if ((RuntimeServices.EqualityOperator(Global._currentSelectedCardHashtable["type"], "spellmadness"))) {
								if (cell > 8) {
									cell = 8;
								}
							}
						}
						// The snapped world position is used both for the transparent cursor and
						// as the placement position passed to the handlers below.
						var posxz2 = Global.getVector3OfTileByRowCol(row, cell, Global._isSpellFiredWithOffsetByRow, Global._isSpellFiredWithOffsetByCell);
						Vector3 transparentCursorPos = Global._currentSelectedCardCursorTransparentGO.transform.position;
						transparentCursorPos.x = posxz2.x;
						transparentCursorPos.y = 0.05f;
						transparentCursorPos.z = posxz2.z;
						Global._currentSelectedCardCursorTransparentGO.transform.position = transparentCursorPos;
						if (Global.isIPhoneBuild ? (Global._isIphoneTouchHasClicked && Global._isIphoneTouchCanClick) : Input.GetMouseButtonUp(0)) {
							// A click acts only if more than 0.2 s has passed since the card was
							// selected, so the click that chose the card does not also place it.
							if (!(((double) Time.time - (double) Global._currentSelectedCardTime) <= 0.2f)) {
								if (Global.isIPhoneBuild) {
									Global._isIphoneTouchHasClicked = false;
								}
								Global._currentSelectedCardCatapultTime = Time.time;
								Global._currentSelectedCardCatapultOneTime = Time.time;
								Global._currentSelectedCardTime = Time.time;
								if ((RuntimeServices.EqualityOperator(Global._currentSelectedCardHashtable["cardtype"], "system"))) {
									if ((RuntimeServices.EqualityOperator(Global._currentSelectedCardHashtable["type"], "systembreak"))) {
										this.breakCardGOOnTheBattleField(posxz2, row, cell);
									}
								} else if ((RuntimeServices.EqualityOperator(Global._currentSelectedCardHashtable["cardtype"], "spell"))) {
									Global.globalBus.SendMessage("c_GameController_BattleSpells_command_SPELLFIRE", new Array() {Global._currentSelectedCardHashtable, posxz2, row, cell});
								} else if ((RuntimeServices.EqualityOperator(Global._currentSelectedCardHashtable["cardtype"], "tower"))) {
									// Towers, traps and craters are all keyed by "row_cell"; for
									// example, row 2 and cell 5 give "2_5".
									string fullGridIndex = row.ToString() + "_" + cell.ToString();
									bool towerIsDead = true;
									if(Global._towers.ContainsKey(fullGridIndex)) {
										// Despite its name, towerIsDead holds the existing tower's
										// isPaling flag, so a second paling is refused on a tower
										// that already has one. It stays true for an empty tile.
										towerIsDead = (((Hashtable)Global._towers[fullGridIndex])["go"] as GameObject).GetComponent<s_CardParams>().isPaling;
									}
									// An ordinary card needs the tile free of towers, traps and
									// active craters, and it must not be a paling. A paling
									// instead needs a tower there that is on the real-tower list,
									// is not an obstacle, and has no paling yet.
									if (!Global._towers.ContainsKey(fullGridIndex) && !Global._traps.ContainsKey(fullGridIndex) && !this.isCraterOnThisPlace(fullGridIndex)
									    && !RuntimeServices.EqualityOperator(Global._currentSelectedCardHashtable["type"], "paling")) {
										this.setCardGOOnTheBattleField(posxz2, row, cell);
									} else if(Global._towers.ContainsKey(fullGridIndex) && this.isThisRealTower(fullGridIndex)
									          && !this.isThisRealObstacle(fullGridIndex) && RuntimeServices.EqualityOperator(Global._currentSelectedCardHashtable["type"], "paling") && !towerIsDead) {
										this.setCardGOOnTheBattleField_paling(posxz2, row, cell);
									}
								}
							}
						}
					}
				}
			}
		}
	}
	if (Global.isDownloadBattleField) {
		if (!RuntimeServices.EqualityOperator(Global.downloadBattleField, null)) {
			// The loader's 0..1 progress becomes a whole percentage; for example, 0.456 gives 45.
			Global._progressComplicatedLoader = UnityBuiltins.parseInt((Global.downloadBattleField.progress * 100));
		}
	}
	if (Global._isBattleGoingRightNow) {
		if (Global._allWavesHasGone) {
			// Once all waves have spawned, the win check runs once a second. The timer is reset
			// even when mobs are still alive.
			if (!(((double) Time.time - (double) Global._allWavesHasGoneTimer) <= 1)) {
				if (this.isDeathAllMobsInWaves()) {
					Global._allWavesHasGone = false;
					Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "WinMessage");
					// A win unlocks the next level only when the level just played is at or beyond
					// the saved one. The designer build writes _userLevel + 1 as plain text, and
					// the other builds write it through _cryptLevel and base64.
					if (Global.isGameDesignerBuildButWithLevelSave && Global._userCurrentLevel >= Global._userLevel) {
						Global._userLevel++;
						if (Global.isGameDesignerBuild) {
							Persist.writeStringToFilePersist((Global._userLevel + 1).ToString(), Global._globalLevelSaveFileName);
						} else {
							Persist.writeStringToFilePersist(CommonUtils.base64encode(Global._cryptLevel(Global._userLevel + 1).ToString()), Global._globalLevelSaveFileName);
						}
					}
				}
				Global._allWavesHasGoneTimer = Time.time;
			}
		}
		if (Global._currentOutGoingNpcsFromWavesScreen != Global._currentOutGoingNpcsFromWaves) {
			// The displayed spawn count catches up with the real one in random steps of 1 to 3,
			// with the integer Range excluding 4, at random 0.05 to 0.5 s intervals. For example,
			// with 8 shown, 10 real and a step of 3, the display becomes 10, not 11.
			if (!(((double) Time.time - (double) Global._currentOutGoingNpcsFromWavesScreenTime) <= UnityEngine.Random.Range(0.05f, 0.5f))) {
				var random = UnityEngine.Random.Range(1, 4);
				if (Global._currentOutGoingNpcsFromWavesScreen + random > Global._currentOutGoingNpcsFromWaves) {
					Global._currentOutGoingNpcsFromWavesScreen = Global._currentOutGoingNpcsFromWaves;
				} else {
					Global._currentOutGoingNpcsFromWavesScreen += random;
				}
				Global._currentOutGoingNpcsFromWavesScreenTime = Time.time;
			}
		}
		// The lose sequence runs 10 steps 0.3 s apart, about 3 s in total. Each step re-rolls the
		// random paid cards, and the tenth shows the lose message.
		if (Global._isFadeDownCounterForLooseBattleGame && Global._fadeDownCounterForLooseBattleGame < 10) {
			if (!(((double) Time.time - (double) Global._fadeDownCounterForLooseBattleGameTime) <= 0.3f)) {
				Global._fadeDownCounterForLooseBattleGame++;
				this._getRandomPaidCardsForLooser();
				if (Global._fadeDownCounterForLooseBattleGame == 10) {
					Global._isFadeDownCounterForLooseBattleGame = false;
					Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "LooseMessage");
				}
				Global._fadeDownCounterForLooseBattleGameTime = Time.time;
			}
		}
		// Once a second, each deck card's cooldown, which is stored as a string, goes down by 1
		// until it reaches 0.
		if (!(((double) Time.time - (double) Global._battleDeckCooldownTime) <= 1)) {
			foreach (Hashtable battleDeckItem in Global._battleDeck) {
				if(int.Parse((string) battleDeckItem["currentcooldown"]) > 0) {
					battleDeckItem["currentcooldown"] = (int.Parse((string) battleDeckItem["currentcooldown"]) - 1).ToString();
				}
			}
			Global._battleDeckCooldownTime = Time.time;
		}
	}
}

/// <summary>
/// Rebuilds both lists from scratch on each call. It gathers the paid cards from the library in its
/// stored order, copying their type from _fullCardsMap and their name into cname, then draws up to
/// three without repeats by removing each pick from the pool. With fewer than three paid cards, it
/// returns them all.
/// </summary>
public virtual void _getRandomPaidCardsForLooser() {
	Global._forRandomAllPaidCards.Clear();
	Global._randomPaidCards.Clear();
	foreach (object ritem in Global._fullCardsMapForLibraryArrayOrder) {
		string tallName = (string)ritem;
		Hashtable theItem = (Hashtable) Global._fullCardsMapForLibrary[tallName];
		if (RuntimeServices.EqualityOperator(theItem["ptype"], "paid")) {
			theItem["type"] = ((Hashtable)Global._fullCardsMap[tallName])["type"];
			theItem["cname"] = tallName;
			Global._forRandomAllPaidCards.Push(theItem);
		}
	}
	for (int r = 0; r <= 2; r++) {
		if (Global._forRandomAllPaidCards.length > 0) {
			var rindex = Mathf.FloorToInt(UnityEngine.Random.Range(0, Global._forRandomAllPaidCards.length * 1.0f));
			Global._randomPaidCards.Push(Global._forRandomAllPaidCards[rindex]);
			Global._forRandomAllPaidCards.RemoveAt(rindex);
		}
	}
}

/// <summary>
/// Returns false when the GUI-space point lies in a 100x100 box around any mana bubble that still
/// exists. The box's corner is 30 px left of and above the bubble's screen projection, taken 2
/// units above its position, plus its xshift and yshift. The projected y is flipped so it matches
/// the GUI-space point.
/// </summary>
bool catapultIsNotUnderMana(Vector3 mv) {
	foreach (System.Collections.DictionaryEntry property in Global._managenerator_manaproduct) {
		if (Boo.Lang.Runtime.RuntimeServices.ToBool(((Hashtable)property.Value)["isExists"])) {
			var mpos = (Vector3)(property.Value as System.Collections.Hashtable)["pos"];
			var gomanapos = Camera.main.WorldToScreenPoint(new Vector3(mpos.x, mpos.y + 2, mpos.z));
			gomanapos.y = Screen.height - gomanapos.y;
			var xshift = System.Convert.ToSingle((property.Value as System.Collections.Hashtable)["xshift"]);
			var yshift = System.Convert.ToSingle((property.Value as System.Collections.Hashtable)["yshift"]);
			if(new Rect(gomanapos.x -30 + xshift , gomanapos.y -30 + yshift, 100, 100).Contains(mv)){
				return false;
			}
		}
	}
	return true;
}

/// <summary>
/// Switches the selection to the break tool. It drops any catapult or card selection and their
/// cursors, then selects a system "systembreak" card with an empty card cursor and a single-tile
/// cursor. The timestamp starts the 0.2 s click debounce that Update applies.
/// </summary>
public virtual void c_UpdateController_command_SetBrakeSelection() {
	Global._playUI("sound_ui_click");
	Global._isCurrentSelectedCardCatapult = false;
	UnityEngine.Object.DestroyImmediate(Global._currentSelectedCardCatapultCursorGO);
	Global._isCurrentSelectedCard = false;
	UnityEngine.Object.Destroy(Global._currentSelectedCardCursorTransparentGO);
	UnityEngine.Object.Destroy(Global._currentSelectedCardCursorGO);
	Global._currentSelectedCardHashtable = null;
	Global._currentSelectedCardHashtable = new System.Collections.Hashtable(new Hash() {{ "type", "systembreak" }, { "cardtype", "system" }});
	Global._currentSelectedCardCursorGO = new GameObject();
	Global._currentSelectedCardCursorTransparentGO = this.generateBrakeCursor();
	Global._isCurrentSelectedCard = true;
	Global._currentSelectedCardTime = Time.time;
}

/// <summary>
/// Builds the break cursor as an empty parent holding one tile, scaled to 0.3 and raised 0.2.
/// </summary>
GameObject generateBrakeCursor() {
	GameObject g = new GameObject();
	var go = (GameObject) Instantiate(Global.gass.Load("common_tilespell"), Vector3.zero, Quaternion.identity);
	go.transform.parent = g.transform;
	go.transform.localPosition = new Vector3(0, 0.2f, 0);
	go.transform.localEulerAngles = Vector3.zero;
	go.transform.localScale = new Vector3(0.3f, 1, 0.3f);
	return g;
}

/// <summary>
/// Tiles are found by name in the whole scene, so this touches the cursor only if no other object
/// has the same tilespell name. It does nothing while no catapult cursor exists.
/// </summary>
void _activateAllTilesOnCatapultCursor() {
	if (!(Global._currentSelectedCardCatapultCursorGO == null)) {
		for (int r = 0; r < 3; r++) {
			for (int c = 0; c < 3; c++) {
				var go = GameObject.Find(((("tilespell_" + r)) + c));
				if (!(go == null)) {
					go.renderer.enabled = true;
				}
			}
		}
	}
}

/// <summary>
/// The indices match the naming in generateCatapultCursor: r is the tile's x index, and c is its z
/// index.
/// </summary>
void _deactivateTileOnCatapultCursor(int r, int c) {
	if (!(Global._currentSelectedCardCatapultCursorGO == null)) {
		var go = GameObject.Find(((("tilespell_" + r)) + c));
		if (!(go == null)) {
			go.renderer.enabled = false;
		}
	}
}

/// <summary>
/// Lays out a grid of tiles 4 units apart, centred on the parent, with each tile named by its x and
/// z index. For a 3x3 grid, (c*4)/2 is 6, so x positions are -4, 0 and 4 without a row offset and
/// -6, -2 and 2 with it. The z positions follow the cell offset in the same way.
/// </summary>
GameObject generateCatapultCursor(Vector2 vv) {
	var c = (int) vv.x;
	var r = (int) vv.y;
	GameObject g = new GameObject();
	for (int x = 0; x < c; x++) {
		for (int y = 0; y < r; y++) {
			var go = (GameObject) Instantiate(Global.gass.Load("common_tilespell"), Vector3.zero, Quaternion.identity);
			go.name = "tilespell_" + x + y;
			go.transform.parent = g.transform;
			go.transform.localPosition = new Vector3((x * 4) - ((c * 4) / 2) + (!Global._isSpellFiredWithOffsetByRow ? 2 : 0), 0.2f, (y * 4) - ((r * 4) / 2) + (!Global._isSpellFiredWithOffsetByCell ? 2 : 0));
			go.transform.localEulerAngles = Vector3.zero;
			go.transform.localScale = new Vector3(0.3f, 1, 0.3f);
		}
	}
	return g;
}

/// <summary>
/// True only for a tower on the tile whose s_CardParams label is on this fixed list. Any other
/// label, or an empty tile, gives false.
/// </summary>
bool isThisRealTower(string some) {
	if (Global._towers.ContainsKey(some)) {
		var tower = (Global._towers[some]as System.Collections.Hashtable);
		var towername = ((s_CardParams)(tower["go"] as GameObject).GetComponent(typeof(s_CardParams))).label;
		if (towername == "managenerator" || towername == "lodgemunchkins" || towername == "icetowermunchkins" || towername == "towermunchkins"
		    || towername == "balista" || towername == "catapult" || towername == "flamethrower" || towername == "scaredowl" || towername == "simplewall"
		    || towername == "superwall" || towername == "forpost" || towername == "startower" || towername == "multiarrow") {
			return true;
		} 
	}
	return false;
}

/// <summary>
/// A subset of isThisRealTower's list: scaredowl, simplewall and superwall. Palings are refused on
/// these.
/// </summary>
bool isThisRealObstacle(string some) {
	if (Global._towers.ContainsKey(some)) {
		var tower = (Global._towers[some]as System.Collections.Hashtable);
		var towername = ((s_CardParams)(tower["go"] as GameObject).GetComponent(typeof(s_CardParams))).label;
		if (towername == "scaredowl" || towername == "simplewall"
		    || towername == "superwall") {
			return true;
		} 
	}
	return false;
}

/// <summary>
/// True only when a card is selected and its type is bomb, mine, poppylawn, spike or kustarium. A
/// null selection gives false. It decides whether a placed card goes into _traps or _towers.
/// </summary>
bool isThisTrap() {
	return (RuntimeServices.EqualityOperator(Global._currentSelectedCardHashtable, null) || !RuntimeServices.EqualityOperator(Global._currentSelectedCardHashtable["type"], "bomb") && !RuntimeServices.EqualityOperator(Global._currentSelectedCardHashtable["type"], "mine") && !RuntimeServices.EqualityOperator(Global._currentSelectedCardHashtable["type"], "poppylawn") && !RuntimeServices.EqualityOperator(Global._currentSelectedCardHashtable["type"], "spike") && !RuntimeServices.EqualityOperator(Global._currentSelectedCardHashtable["type"], "kustarium")) ? false : true;
}

/// <summary>
/// A crater blocks building only while its stored counter, kept as a string, is above 0.
/// </summary>
bool isCraterOnThisPlace(string sCoords) {
	if (Global._fireball_craters.ContainsKey(sCoords)) {
		if (int.Parse((Global._fireball_craters[sCoords]as string)) > 0) {
			return true;
		}
	}
	return false;
}

/// <summary>
/// Reports true when no live mob remains in rows 0 to 4. A destroyed object, a dead mob or a mob
/// under madness all count as finished.
/// </summary>
bool isDeathAllMobsInWaves() {
	for (int row = 0; row < 5; row++) {
		System.Collections.Hashtable waveHashTable = (System.Collections.Hashtable) Global._mobs[row.ToString()];
		foreach (System.Collections.DictionaryEntry wve in waveHashTable) {
			var go = ((wve.Value as System.Collections.Hashtable)["go"] as GameObject);
			if ((!(go == null))) {
				if ((!((s_NpcParams)go.GetComponent(typeof(s_NpcParams))).isDead)) {
					if ((!((s_NpcParams)go.GetComponent(typeof(s_NpcParams))).isMadness)) {
						return false;
					}
				}
			}
		}
	}
	return true;
}

/// <summary>
/// Returns the value stored under "towername:param" in _configBUILDS, or an empty string when that
/// key is missing. Callers treat the empty string as "keep the prefab's own value".
/// </summary>
string _getConfigBuildsParamHelper(string towername, string param) {
	return Global._containskeys(Global._configBUILDS, towername + ":" + param, ":") ? ((string) Global._getValueByKeys(Global._configBUILDS, towername + ":" + param, ":")) : ((string) string.Empty);
}

/// <summary>
/// Looks for a tower on the tile first, then a trap, and asks for a break only if the target is not
/// already dead. The selection and cursors are cleared in every case, so a click on an empty tile
/// still ends break mode.
/// </summary>
void breakCardGOOnTheBattleField(Vector3 pos, int r, int c) {
	GameObject target = null;
	if (Global._towers.ContainsKey((r + "_") + c)) {
		target = ((GameObject) ((System.Collections.Hashtable) Global._towers[((r + "_") + c)])["go"]);
	}
	if (target == null) {
		if (Global._traps.ContainsKey((r + "_") + c)) {
			target = ((GameObject) ((System.Collections.Hashtable) Global._traps[((r + "_") + c)])["go"]);
		}
	}
	if ((!(target == null))) {
		if (!((s_CardParams)target.GetComponent(typeof(s_CardParams))).isDead) {
			Global.globalBus.SendMessage("c_GameController_CardClassDistribution_command_BrakeBuilding", target);
		}
	}
	Global._isCurrentSelectedCard = false;
	UnityEngine.Object.Destroy(Global._currentSelectedCardCursorTransparentGO);
	UnityEngine.Object.Destroy(Global._currentSelectedCardCursorGO);
	Global._currentSelectedCardHashtable = null;
	if (Global._isTutorialShowing) {
		Global._isTutorialBuildHasSet = true;
	}
}

/// <summary>
/// Everything after the sound and tutorial flag depends on the mana signature matching the current
/// mana. If it does not match, nothing is built or spent and the card stays selected. No check here
/// stops mana from going below zero.
/// </summary>
void setCardGOOnTheBattleField(Vector3 pos, int r, int c) {
	Global._playUI("sound_ui_build");
	if (Global._isTutorialShowing) {
		Global._isTutorialBuildHasSet = true;
	}
	Global._selectedCardName = string.Empty;
	if (Global._getSecuritySigning("bmana") == Global._calculateSecuritySigning("bmana", Global._system_manacount.ToString())) {
		Global._system_manacount = (Global._system_manacount - int.Parse((string) Global._currentSelectedCardHashtable["manacost"]));
		Global._generateSecuritySignings("bmana", Global._system_manacount.ToString());
		// Starts the card's cooldown, which the once-a-second tick in Update counts down, and
		// raises its brightflag.
		Global._currentSelectedCardHashtable["currentcooldown"] = Global._currentSelectedCardHashtable["cooldown"];
		Global._currentSelectedCardHashtable["brightflag"] = true;
		string type = (string) Global._currentSelectedCardHashtable["type"];
		Global.globalBus.SendMessage("c_StartController_command_spendSomeCard", type);
		var go = (GameObject) Instantiate(Global.gass.Load(("towers_" + (type))), pos, Quaternion.identity);
		// Each stat is overridden from the build config only when a value is present. Life sets
		// both its maximum and current value.
		if (!((this._getConfigBuildsParamHelper(type, "life")) == string.Empty)) {
			((s_CardParams)go.GetComponent(typeof(s_CardParams))).life_MAX = int.Parse(this._getConfigBuildsParamHelper(type, "life"));
			((s_CardParams)go.GetComponent(typeof(s_CardParams))).life_CUR = ((s_CardParams)go.GetComponent(typeof(s_CardParams))).life_MAX;
		}
		if (!(this._getConfigBuildsParamHelper(type, "damagemin") == string.Empty)) {
			((s_CardParams)go.GetComponent(typeof(s_CardParams))).damage_MIN = int.Parse(this._getConfigBuildsParamHelper(type, "damagemin"));
		}
		if (!(this._getConfigBuildsParamHelper(type, "damagemax") == string.Empty)) {
			((s_CardParams)go.GetComponent(typeof(s_CardParams))).damage_MAX = int.Parse(this._getConfigBuildsParamHelper(type, "damagemax"));
		}
		if (!(this._getConfigBuildsParamHelper(type, "speedattack") == string.Empty)) {
			((s_CardParams)go.GetComponent(typeof(s_CardParams))).speedAttack = float.Parse(this._getConfigBuildsParamHelper(type, "speedattack"), System.Globalization.CultureInfo.InvariantCulture);
		}
		if (!(this._getConfigBuildsParamHelper(type, "hcabove50") == string.Empty)) {
			((s_CardParams)go.GetComponent(typeof(s_CardParams)))._chanceForCritToHealthNpc = float.Parse(this._getConfigBuildsParamHelper(type, "hcabove50"), System.Globalization.CultureInfo.InvariantCulture);
		}
		if (!(this._getConfigBuildsParamHelper(type, "hcunder50") == string.Empty)) {
			((s_CardParams)go.GetComponent(typeof(s_CardParams)))._chanceForCritToIllNpc = float.Parse(this._getConfigBuildsParamHelper(type, "hcunder50"), System.Globalization.CultureInfo.InvariantCulture);
		}
		if (type == "scaredowl") {
			if (!(this._getConfigBuildsParamHelper(type, "charges") == string.Empty)) {
				((s_AI_tower_ScaredOwl)go.GetComponent(typeof(s_AI_tower_ScaredOwl))).chargesFear = int.Parse(this._getConfigBuildsParamHelper(type, "charges"));
			}
		}
		if (type == "poppylawn") {
			if (!(this._getConfigBuildsParamHelper(type, "charges") == string.Empty)) {
				((s_AI_tower_PoppyLawn)go.GetComponent(typeof(s_AI_tower_PoppyLawn))).chargesFear = int.Parse(this._getConfigBuildsParamHelper(type, "charges"));
			}
		}
		if (type == "kustarium") {
			if (!(this._getConfigBuildsParamHelper(type, "charges") == string.Empty)) {
				((s_AI_tower_Kustarium)go.GetComponent(typeof(s_AI_tower_Kustarium))).chargesFear = int.Parse(this._getConfigBuildsParamHelper(type, "charges"));
			}
		}
		((s_CardParams)go.GetComponent(typeof(s_CardParams))).cell = c;
		((s_CardParams)go.GetComponent(typeof(s_CardParams))).row = r;
		// Gives each placed object a randomly built name, which is also used as its key in
		// _battleCatapultHoverToons.
		go.name = "tower_rpc_" + UnityEngine.Random.Range(1111, 9999) + "_" + UnityEngine.Random.Range(1111, 9999) + "_" + UnityEngine.Random.Range(1111, 9999);
		if (this.isThisTrap()) {
			Global._traps[((r + "_") + c)] = new System.Collections.Hashtable(new Hash() {{ "go", go }, { "hash", Global._currentSelectedCardHashtable }, { "isTower", false }});
		} else {
			Global._towers[((r + "_") + c)] = new System.Collections.Hashtable(new Hash() {{ "go", go }, { "hash", Global._currentSelectedCardHashtable }, { "isTower", true }});
		}
		((s_CardAnimationDistribution)go.GetComponent(typeof(s_CardAnimationDistribution))).setStart();
		if (Global._isSpellMagicbarrier) {
			Global.globalBus.SendMessage("c_GameController_CardClassDistribution_command_SPELL_spellmagicalbarrier", go);
		}
		if (Global._isSpellCalltoarms) {
			Global.globalBus.SendMessage("c_GameController_CardClassDistribution_command_SPELL_spellcalltoarms", go);
		}
		Global.globalBus.SendMessage("c_GameController_CardClassDistribution_command_BeginBeAutomaticBoy", go);
		Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new Array() {"newbattle", go});
		// Catapults are registered for hover highlighting so that Update can clear and relight
		// them each frame.
		if (((s_CardParams)go.GetComponent(typeof(s_CardParams))).label == "catapult") {
			Global._battleCatapultHoverToons.Add(go.name,
				(s_SkinnedMeshRendererHoverToon)go.transform.Find("a_idle/mesh/catapult").gameObject.
					GetComponent(typeof(s_SkinnedMeshRendererHoverToon)));
		}
		Global._isCurrentSelectedCard = false;
		UnityEngine.Object.Destroy(Global._currentSelectedCardCursorTransparentGO);
		UnityEngine.Object.Destroy(Global._currentSelectedCardCursorGO);
		Global._currentSelectedCardHashtable = null;
	}
}

/// <summary>
/// Builds a paling the same way as setCardGOOnTheBattleField but stores it nowhere in _towers or
/// _traps. Instead it marks the existing tower on the tile with isPaling and palingGO and makes the
/// paling that tower's child, so it moves and is destroyed with the tower. It needs a tower entry
/// on that tile.
/// </summary>
void setCardGOOnTheBattleField_paling(Vector3 pos, int r, int c) {
	Global._playUI("sound_ui_build");
	if (Global._isTutorialShowing) {
		Global._isTutorialBuildHasSet = true;
	}
	Global._selectedCardName = string.Empty;
	if (Global._getSecuritySigning("bmana") == Global._calculateSecuritySigning("bmana", Global._system_manacount.ToString())) {
		Global._system_manacount = (Global._system_manacount - int.Parse((string) Global._currentSelectedCardHashtable["manacost"]));
		Global._generateSecuritySignings("bmana", Global._system_manacount.ToString());
		Global._currentSelectedCardHashtable["currentcooldown"] = Global._currentSelectedCardHashtable["cooldown"];
		Global._currentSelectedCardHashtable["brightflag"] = true;
		string type = (string) Global._currentSelectedCardHashtable["type"];
		Global.globalBus.SendMessage("c_StartController_command_spendSomeCard", type);
		var go = (GameObject) Instantiate(Global.gass.Load(("towers_" + type)), pos, Quaternion.identity);
		if (this._getConfigBuildsParamHelper(type, "life") != string.Empty) {
			((s_CardParams)go.GetComponent(typeof(s_CardParams))).life_MAX = int.Parse(this._getConfigBuildsParamHelper(type, "life"));
			((s_CardParams)go.GetComponent(typeof(s_CardParams))).life_CUR = ((s_CardParams)go.GetComponent(typeof(s_CardParams))).life_MAX;
		}
		if (this._getConfigBuildsParamHelper(type, "damagemin") != string.Empty) {
			((s_CardParams)go.GetComponent(typeof(s_CardParams))).damage_MIN = int.Parse(this._getConfigBuildsParamHelper(type, "damagemin"));
		}
		if (this._getConfigBuildsParamHelper(type, "damagemax") != string.Empty) {
			((s_CardParams)go.GetComponent(typeof(s_CardParams))).damage_MAX = int.Parse(this._getConfigBuildsParamHelper(type, "damagemax"));
		}
		if (this._getConfigBuildsParamHelper(type, "speedattack") != string.Empty) {
			((s_CardParams)go.GetComponent(typeof(s_CardParams))).speedAttack = float.Parse(this._getConfigBuildsParamHelper(type, "speedattack"), System.Globalization.CultureInfo.InvariantCulture);
		}
		if (!(this._getConfigBuildsParamHelper(type, "hcabove50") == string.Empty)) {
			((s_CardParams)go.GetComponent(typeof(s_CardParams)))._chanceForCritToHealthNpc = float.Parse(this._getConfigBuildsParamHelper(type, "hcabove50"), System.Globalization.CultureInfo.InvariantCulture);
		}
		if (!(this._getConfigBuildsParamHelper(type, "hcunder50") == string.Empty)) {
			((s_CardParams)go.GetComponent(typeof(s_CardParams)))._chanceForCritToIllNpc = float.Parse(this._getConfigBuildsParamHelper(type, "hcunder50"), System.Globalization.CultureInfo.InvariantCulture);
		}
		((s_CardParams)go.GetComponent(typeof(s_CardParams))).cell = c;
		((s_CardParams)go.GetComponent(typeof(s_CardParams))).row = r;
		((s_CardParams)((GameObject) ((System.Collections.Hashtable) Global._towers[((r + "_") + c)])["go"]).GetComponent(typeof(s_CardParams))).isPaling = true;
		((s_CardParams)((GameObject) ((System.Collections.Hashtable) Global._towers[((r + "_") + c)])["go"]).GetComponent(typeof(s_CardParams))).palingGO = go;
		go.transform.parent = ((GameObject) ((System.Collections.Hashtable) Global._towers[((r + "_") + c)])["go"]).transform;
		Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new Array() {"newbattle", go});
		Global._isCurrentSelectedCard = false;
		UnityEngine.Object.Destroy(Global._currentSelectedCardCursorTransparentGO);
		UnityEngine.Object.Destroy(Global._currentSelectedCardCursorGO);
		Global._currentSelectedCardHashtable = null;
	}
}

/// <summary>
/// After the hide time, the bubble is marked as gone so that catapultIsNotUnderMana ignores it. One
/// frame later it is removed from the table. A name that is missing by then is skipped at both
/// steps.
/// </summary>
public virtual IEnumerator c_UpdateController_command_setManaBubbleOnTimer(string mbname) {
	yield return new WaitForSeconds(Global._managenerator_manabubble_hidetime);
	if ((Global._managenerator_manaproduct.ContainsKey(mbname))) {
		(Global._managenerator_manaproduct[mbname] as System.Collections.Hashtable)["isExists"] = false;
	}
	yield return null;
	if ((Global._managenerator_manaproduct.ContainsKey(mbname))) {
		Global._managenerator_manaproduct.Remove(mbname);
	}
}

public virtual void Main() {}
}
