/*
 * Controls one grid-walking creature on rows and cells. Update checks for death every 0.2 s and,
 * while automatic mode is on, runs aiStateMashine after a random interval. aiStateMashine updates
 * the current cells and then either steps the creature with iTween, moves it to a random row, or
 * attacks by spawning a separate pumpkin NPC in the same or a neighbouring row. Most shared state
 * sits on the sibling s_NpcParams component (row, cells, direction, movement and death flags) and
 * in Global._mobs, which is keyed by the row as a string and then by object name. The hit,
 * freeze-spell and tower-slow coroutines stop automatic mode or slow the creature, then restore
 * it. Start only sets timestamps, so nothing moves until
 * s_AI_npc_JackPumpkinhead_command_BeginBeAutomaticBoy is called.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
public class s_AI_npc_JackPumpkinhead : MonoBehaviour
{
	/// <summary>
	/// Allows the attack branch to run. It is cleared when an attack tick runs and set again in
	/// Update once speedAttack plus the "attack" clip length has passed since
	/// creatureCanAttackTime.
	/// </summary>
	public bool creatureCanAttack  = true;
	private float creatureCanAttackTime ;
	
	/// <summary>
	/// Bounds of the random delay between state-machine ticks. A new value is drawn on every tick,
	/// and equal bounds, as in these defaults, give a fixed 0.2 s.
	/// </summary>
	public float automaticMashineIntervalMin  = 0.2f;
	public float automaticMashineIntervalMax  = 0.2f;
	/// <summary>
	/// Number of attacks made before the creature turns around. It refills _numberAttacking when
	/// automatic mode starts and after each turn.
	/// </summary>
	public  int  _maxNumberAttack  = 4;
	
	/// <summary>
	/// When false, Update skips both the state machine and the attack cooldown.
	/// </summary>
	private bool isAutomaticMode ;
	private float lastAutomaticMashineTime = 0;
	private float automaticMashineIntervalReal = 0;
	
	
	private bool _isTurningNow = false;
	
	private GameObject _aiCurrentTarget;
	
	/// <summary>
	/// Time of the last life check, which limits death polling to once per 0.2 s.
	/// </summary>
	private float deathCheckTime = 0;
	
	public bool hasHand  = true;
	
	/// <summary>
	/// Attacks left before the next direction flip. It counts down in aiStateMashine.
	/// </summary>
	private int _numberAttacking  = 4;
	
	/// <summary>
	/// While true, Update runs no AI and hit reactions are ignored.
	/// </summary>
	public bool isDroppingHand = false;
	
	/// <summary>
	/// Set by the freeze spell. While true, hits are ignored, tower slows are refused and a
	/// finished hit reaction does not restart automatic mode.
	/// </summary>
	public bool isFreezed = false;
	public bool isUnderStrike  = false;
	
	
	/// <summary>
	/// Number of freeze spells still running. Only the spell that brings this to zero unfreezes the
	/// creature.
	/// </summary>
	private int freezeSpellCount = 0;
	/// <summary>
	/// Holds one entry per active tower slow. A non-empty stack makes hit-reaction waits longer,
	/// and the slow ends only when the stack is empty.
	/// </summary>
	public UnityScript.Lang.Array someFreezeStack  = new UnityScript.Lang.Array();
	
	
	
	
	/// <summary>
	/// Emerald model the creature carries after picking up a bottle. It is destroyed on death.
	/// </summary>
	public GameObject _someEmerald;
	
	/// <summary>
	/// Range of the random pause before the creature moves to a new row.
	/// </summary>
	public float _pauseOutMin = 0;
	public float _pauseOutMax = 0;
	
	/// <summary>
	/// Stops a second letsGoToTheNewRoad from starting while one is still in its pause; that
	/// coroutine sets it back at its end.
	/// </summary>
	private bool _canCheckIt = true;
	
	/// <summary>
	/// Markers for the forward and backward cells. They are redrawn on every tick.
	/// </summary>
	private GameObject test_tile1;
	private GameObject test_tile2;
	
	
	
	
	/// <summary>
	/// Starts both timers at spawn, so the first cooldown and first tick are measured from that
	/// moment.
	/// </summary>
	public virtual void Start ()
	{
		creatureCanAttackTime = Time.time;
		lastAutomaticMashineTime = Time.time;
	}
	
	/// <summary>
	/// Refills the attack counter, draws a new interval and resets the timer, so the first tick
	/// comes one full interval after the call.
	/// </summary>
	public virtual void s_AI_npc_JackPumpkinhead_command_BeginBeAutomaticBoy ()
	{
		_numberAttacking = _maxNumberAttack;
		automaticMashineIntervalReal = UnityEngine.Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);
		isAutomaticMode = true;
		lastAutomaticMashineTime = Time.time;
	}
	
	/// <summary>
	/// Only turns the mode off. Pending coroutines and any running tween are left alone here.
	/// </summary>
	public virtual void s_AI_npc_JackPumpkinhead_command_StopBeAutomaticBoy ()
	{
		isAutomaticMode = false;
		lastAutomaticMashineTime = Time.time;
	}
	
	/// <summary>
	/// Runs one AI tick. The branches are checked in order, so the thresholds overlap on purpose.
	/// Going backward at cells above -5 walks backward, and at -5 or -6 moves to a new row. Going
	/// forward at cells below 1 walks forward, and once at 1 or more it attacks. Example: going
	/// forward at cell 1, the second test fails, the third needs backward movement, so the attack
	/// branch runs.
	/// </summary>
	private  void  aiStateMashine (){
		// Must run first so every branch test below uses the cell the creature stands on now.
		calculateCurrentCells();
		
		// The old markers are destroyed before new ones are drawn, so only one pair exists at a
		// time.
		if (test_tile1 != null) {GameObject.DestroyImmediate(test_tile1);}
		if (test_tile2 != null) {GameObject.DestroyImmediate(test_tile2);}
		
		test_tile1 = Global.testDrawTileUnderNpc(((s_NpcParams)GetComponent(typeof(s_NpcParams))).row, ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward);
		test_tile2 = Global.testDrawTileUnderNpc(((s_NpcParams)GetComponent(typeof(s_NpcParams))).row, ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellBackward);
		
		
		if (((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward > -5 && ! ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isForwardGoing) {
			#region [comment] making step
			// A step is taken only when isMoving is set. Hits, freezes and death clear it, which
			// keeps the creature standing even while ticks continue.
			if (((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving) {
				makeStepBackward();
			}
			#endregion
		} else if (((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward < 1  && ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isForwardGoing) {
			#region [comment] making step
			if (((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving) {
				makeStepForward();
			}
			#endregion
		} else if (((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward >= -6 && ! ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isForwardGoing) {
			#region [comment] expanding to the row
			// iTween.Stop ends the backward walk before the pause, so the creature waits in place
			// until it is moved.
			if (_canCheckIt) {
				_canCheckIt = false;
				iTween.Stop(gameObject);
				StartCoroutine_Auto( letsGoToTheNewRoad() );
			}
			#endregion
		} else if (creatureCanAttack) {
			#region [comment] ATTACKING!
			// The cooldown starts on every attack tick, even when the counter is empty and no
			// attack follows. Example with _maxNumberAttack 4: four ticks launch attacks, and the
			// fifth flips isForwardGoing and refills the counter, so the creature walks back.
			creatureCanAttackTime = Time.time;
			creatureCanAttack = false;
			iTween.Stop(gameObject);
			((s_CreatureJackPumpkinheadAnimationController)GetComponent(typeof(s_CreatureJackPumpkinheadAnimationController))).setIdleAttackAnimation();
			if (_numberAttacking > 0) {
				_numberAttacking -= 1;
				StartCoroutine_Auto( goAttack() );
			} else {
				((s_NpcParams)GetComponent(typeof(s_NpcParams))).isForwardGoing = !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isForwardGoing;
				_numberAttacking = _maxNumberAttack;
			}
			#endregion
		}
		
		// A new delay is drawn on every tick, not only when the mode starts.
		automaticMashineIntervalReal = UnityEngine.Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);
	}
	
	/// <summary>
	/// After a random pause, moves the creature to a random row at cell -5 and reverses its
	/// direction. Since it is entered while going backward, the creature then walks forward in the
	/// new row.
	/// </summary>
	private  System.Collections.IEnumerator  letsGoToTheNewRoad (){
		yield return  new WaitForSeconds(UnityEngine.Random.Range(_pauseOutMin, _pauseOutMax))	;
		
		// The creature's existing mob entry is read before it is removed, so the same Hashtable is
		// put back under the new row.
		Hashtable jackMob = (Global._mobs[((s_NpcParams)GetComponent(typeof(s_NpcParams))).row.ToString()] as Hashtable)[gameObject.name] as Hashtable;
		(Global._mobs[((s_NpcParams)GetComponent(typeof(s_NpcParams))).row.ToString()] as Hashtable).Remove(gameObject.name);
		((s_NpcParams)GetComponent(typeof(s_NpcParams))).row = Mathf.FloorToInt(UnityEngine.Random.Range(0f, 124f) / 25.0f);
		(Global._mobs[((s_NpcParams)GetComponent(typeof(s_NpcParams))).row.ToString()] as Hashtable)[gameObject.name] = jackMob;
		
		// Moves the creature straight to cell -5 of the new row with no tween. Row is
		// floor(Random(0,124)/25), which is 0 to 4; for example 80 gives 3.
		gameObject.transform.position = Global.getVector3OfTileByRowCol(((s_NpcParams)GetComponent(typeof(s_NpcParams))).row, -5, false, false);
		
		((s_NpcParams)GetComponent(typeof(s_NpcParams))).isForwardGoing = !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isForwardGoing;
		
		// Allows the next move to a new row only after this one has finished.
		_canCheckIt = true;
	}
	
	/// <summary>
	/// Picks a row offset for the attack, plays the matching animation, and spawns the pumpkin
	/// halfway through the clip. floor(Random(0,190)/100) can only be 0 or 1, and 0 comes up when
	/// the draw is below 100, about 53% of the time.
	/// </summary>
	private  System.Collections.IEnumerator  goAttack (){
		int offsetAttack = 0;
		
		// Rows above 3 can only attack straight or to row-1, rows below 1 only straight or to
		// row+1. Middle rows pick the sign of a non-zero offset with a 50/50 draw, so the spawn
		// row stays within 0 to 4.
		if (((s_NpcParams)GetComponent(typeof(s_NpcParams))).row > 3) {
			offsetAttack = - 1 * Mathf.FloorToInt(UnityEngine.Random.Range(0f, 190f) / 100.0f);
		} else if (((s_NpcParams)GetComponent(typeof(s_NpcParams))).row < 1) {
			offsetAttack = + Mathf.FloorToInt(UnityEngine.Random.Range(0f, 190f) / 100.0f);
		} else {
			offsetAttack = Mathf.FloorToInt(UnityEngine.Random.Range(0f, 190f) / 100.0f);
			
			if (offsetAttack > 0) {
				offsetAttack *= (UnityEngine.Random.Range(0f, 100f) <= 50) ? 1 : -1;
			}
		}
		
		
		// An offset of 0 uses the "attack" clip, -1 uses "attack_left" and +1 uses "attack_right".
		// The animation coroutine is started on the animation controller, so it runs on that
		// component.
		if (offsetAttack == 0) {
			((s_CreatureJackPumpkinheadAnimationController)GetComponent(typeof(s_CreatureJackPumpkinheadAnimationController))).StartCoroutine_Auto( ((s_CreatureJackPumpkinheadAnimationController)GetComponent(typeof(s_CreatureJackPumpkinheadAnimationController))).setAttackAnimation() );
			
			// Waiting half the clip length places the spawn at the middle of the swing.
			yield return  new WaitForSeconds(((s_CreatureJackPumpkinheadAnimationController)GetComponent(typeof(s_CreatureJackPumpkinheadAnimationController))).animationt["attack"].length / 2);
			
			StartCoroutine_Auto( _hideTikvaAndCreateBattleTikva(0) );
		} else if (offsetAttack < 0) {
			((s_CreatureJackPumpkinheadAnimationController)GetComponent(typeof(s_CreatureJackPumpkinheadAnimationController))).StartCoroutine_Auto( ((s_CreatureJackPumpkinheadAnimationController)GetComponent(typeof(s_CreatureJackPumpkinheadAnimationController))).setAttackLeftAnimation() );
			
			yield return  new WaitForSeconds(((s_CreatureJackPumpkinheadAnimationController)GetComponent(typeof(s_CreatureJackPumpkinheadAnimationController))).animationt["attack_left"].length / 2);
			
			StartCoroutine_Auto( _hideTikvaAndCreateBattleTikva(-1) );
		} else if (offsetAttack > 0) {
			((s_CreatureJackPumpkinheadAnimationController)GetComponent(typeof(s_CreatureJackPumpkinheadAnimationController))).StartCoroutine_Auto( ((s_CreatureJackPumpkinheadAnimationController)GetComponent(typeof(s_CreatureJackPumpkinheadAnimationController))).setAttackRightAnimation() );
			
			yield return  new WaitForSeconds(((s_CreatureJackPumpkinheadAnimationController)GetComponent(typeof(s_CreatureJackPumpkinheadAnimationController))).animationt["attack_right"].length / 2);
			
			StartCoroutine_Auto( _hideTikvaAndCreateBattleTikva(1) );
		}
		
	}
	
	
	/// <summary>
	/// Looks up the key "npcname:param" in Global._configNPCS using ":" as the separator, for
	/// example "pumpkin:life". It returns an empty string when the key is missing, so callers keep
	/// the prefab's defaults.
	/// </summary>
	private  string  _getConfigNpcsParamHelper (string npcname, string param){
		return (Global._containskeys(Global._configNPCS, npcname + ":" + param, ":")) ? ((string) Global._getValueByKeys(Global._configNPCS, npcname + ":" + param, ":")) : (string.Empty);
	}
	
	/// <summary>
	/// Hides the creature's own "mesh/tikva" part, spawns a walking pumpkin NPC at the attack row
	/// and the current forward cell, applies config overrides, registers the pumpkin with
	/// Global._mobs and the game controllers, and shows the part again after 1 s.
	/// </summary>
	private  System.Collections.IEnumerator  _hideTikvaAndCreateBattleTikva (int offsetRow){
		Transform tikvaTrans = transform.Find("mesh/tikva");
		tikvaTrans.gameObject.renderer.enabled = false;
		
		// The target row is the creature's row plus the offset chosen in goAttack, and the cell is
		// the creature's current forward cell.
		int currentRow = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).row + offsetRow;
		int currentCell = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward;
		// This spawn position is computed once. The pumpkin's row and cell fields below are set to
		// the same values.
		Vector3 someRowVector = Global.getVector3OfTileByRowCol(currentRow, currentCell, false, false);
		
		
		
		var someNpc = (GameObject) Instantiate(Global.gass.Load("npc_pumpkin"), someRowVector, Quaternion.identity);
		
		
		#region [comment] getting config params
		// Life sets both the maximum and the current value, so the pumpkin starts at full health.
		// The integer values use Int32.Parse on the config text.
		if (_getConfigNpcsParamHelper("pumpkin", "life") != String.Empty) {
			((s_NpcParams)someNpc.GetComponent(typeof(s_NpcParams))).life_MAX = Int32.Parse(_getConfigNpcsParamHelper("pumpkin", "life"));
			((s_NpcParams)someNpc.GetComponent(typeof(s_NpcParams))).life_CUR = ((s_NpcParams)someNpc.GetComponent(typeof(s_NpcParams))).life_MAX;
		}
		
		if (_getConfigNpcsParamHelper("pumpkin", "damagemin") != String.Empty) {
			((s_NpcParams)someNpc.GetComponent(typeof(s_NpcParams))).damage_MIN = Int32.Parse(_getConfigNpcsParamHelper("pumpkin", "damagemin"));
		}
		
		if (_getConfigNpcsParamHelper("pumpkin", "damagemax") != String.Empty) {
			((s_NpcParams)someNpc.GetComponent(typeof(s_NpcParams))).damage_MAX = Int32.Parse(_getConfigNpcsParamHelper("pumpkin", "damagemax"));
		}
		
		// Float values are parsed with the invariant culture, so config text uses '.' as the
		// decimal point whatever the machine locale.
		if (_getConfigNpcsParamHelper("pumpkin", "speedattack") != String.Empty) {
			((s_NpcParams)someNpc.GetComponent(typeof(s_NpcParams))).speedAttack = Single.Parse(_getConfigNpcsParamHelper("pumpkin", "speedattack"), System.Globalization.CultureInfo.InvariantCulture);
		}
		
		if (_getConfigNpcsParamHelper("pumpkin", "distanceattack") != String.Empty) {
			((s_NpcParams)someNpc.GetComponent(typeof(s_NpcParams))).distanceAttack = Single.Parse(_getConfigNpcsParamHelper("pumpkin", "distanceattack"), System.Globalization.CultureInfo.InvariantCulture);
		}
		
		if (_getConfigNpcsParamHelper("pumpkin", "walkspeed") != String.Empty) {
			((s_NpcParams)someNpc.GetComponent(typeof(s_NpcParams))).walkSpeed = Single.Parse(_getConfigNpcsParamHelper("pumpkin", "walkspeed"), System.Globalization.CultureInfo.InvariantCulture);
		}
		
		if (_getConfigNpcsParamHelper("pumpkin", "walkanimspeed") != String.Empty) {
			((s_NpcParams)someNpc.GetComponent(typeof(s_NpcParams))).walkAnimationSpeed = Single.Parse(_getConfigNpcsParamHelper("pumpkin", "walkanimspeed"), System.Globalization.CultureInfo.InvariantCulture);
		}
		
		if (_getConfigNpcsParamHelper("pumpkin", "xcenteroffset") != String.Empty) {
			((s_NpcParams)someNpc.GetComponent(typeof(s_NpcParams))).xcenteroffset = Single.Parse(_getConfigNpcsParamHelper("pumpkin", "xcenteroffset"), System.Globalization.CultureInfo.InvariantCulture);
		}
		#endregion
		
		// The random name becomes the pumpkin's key in the row table of Global._mobs.
		someNpc.name = "npc_" + UnityEngine.Random.Range(1111, 9999) + "_" + UnityEngine.Random.Range(1411, 9599) + UnityEngine.Random.Range(1171, 9991);
		((s_CreaturePumpkinAnimationController)someNpc.GetComponent(typeof(s_CreaturePumpkinAnimationController))).setStart();
		// After the rotation, the cells, row and moving flag are set. The reference speeds are
		// copied after the config overrides, so the tower slow restores the configured speeds. The
		// slowed speeds are speed minus the percentage: walkSpeed 2 with _icetower_percentslowage
		// 30 gives 2 - 0.6 = 1.4.
		someNpc.transform.Rotate(0,270,0);
		((s_NpcParams)someNpc.GetComponent(typeof(s_NpcParams))).cellForward = currentCell;
		((s_NpcParams)someNpc.GetComponent(typeof(s_NpcParams))).cellBackward = currentCell - 1;
		((s_NpcParams)someNpc.GetComponent(typeof(s_NpcParams))).row = currentRow;
		((s_NpcParams)someNpc.GetComponent(typeof(s_NpcParams))).isMoving = true;
		((s_NpcParams)someNpc.GetComponent(typeof(s_NpcParams))).etalonWalkAnimationSpeed = ((s_NpcParams)someNpc.GetComponent(typeof(s_NpcParams))).walkAnimationSpeed;
		((s_NpcParams)someNpc.GetComponent(typeof(s_NpcParams))).etalonWalkSpeed = ((s_NpcParams)someNpc.GetComponent(typeof(s_NpcParams))).walkSpeed;
		((s_NpcParams)someNpc.GetComponent(typeof(s_NpcParams))).someFreezeWalkAnimationSpeed = ((s_NpcParams)someNpc.GetComponent(typeof(s_NpcParams))).walkAnimationSpeed - ((((s_NpcParams)someNpc.GetComponent(typeof(s_NpcParams))).walkAnimationSpeed * Global._icetower_percentslowage) / 100.0f);
		((s_NpcParams)someNpc.GetComponent(typeof(s_NpcParams))).someFreezeWalkSpeed = ((s_NpcParams)someNpc.GetComponent(typeof(s_NpcParams))).walkSpeed - ((((s_NpcParams)someNpc.GetComponent(typeof(s_NpcParams))).walkSpeed * Global._icetower_percentslowage) / 100.0f);
		
		
		((s_CreaturePumpkinAnimationController)someNpc.GetComponent(typeof(s_CreaturePumpkinAnimationController))).setWalkAnimation();
		
		// SendMessage calls the named method on the globalBus object's components with the pumpkin
		// as its argument, which starts the pumpkin's automatic mode.
		Global.globalBus.SendMessage("c_GameController_NpcClassDistribution_command_BeginBeAutomaticBoy", someNpc);
		
		// If the name is already in the row table, that entry is reused and its "hash" and "go"
		// fields are written over below.
		if (! (Global._mobs[currentRow.ToString()] as Hashtable).ContainsKey(someNpc.name)) {
			(Global._mobs[currentRow.ToString()] as Hashtable).Add(someNpc.name, new Hashtable());
		}
		
		((Global._mobs[currentRow.ToString()] as Hashtable)[someNpc.name] as Hashtable)["hash"] = new Hashtable(new Hashtable { {"type", "pumpkin"}, {"formation", 0}, {"isHuge", false}, {"wpause", "20"} });
		((Global._mobs[currentRow.ToString()] as Hashtable)[someNpc.name] as Hashtable)["go"] = someNpc;
		
		// Adds the pumpkin to the "newbattlenpcs" group through the destroy controller.
		Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[] {"newbattlenpcs", someNpc}));
		
		// The part stays hidden for 1 s after the spawn, then reappears.
		yield return  new WaitForSeconds(1)	;
		
		tikvaTrans.gameObject.renderer.enabled = true;
	}
	
	
	
	
	
	
	/// <summary>
	/// Walks one cell forward: cellForward + 1, or to cellForward itself when isScared. Tween time
	/// is distance / walkSpeed with linear easing, giving constant speed; 4 units at walkSpeed 2
	/// takes 2 s. Each tick stops and restarts the tween, so the target is reset every interval.
	/// </summary>
	private  void  makeStepForward (){
		((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = true;
		iTween.Stop(gameObject);
		
		var fromRow = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).row;
		var fromCell = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward;
		var additionalCountSteps = (((s_NpcParams)GetComponent(typeof(s_NpcParams))).isScared) ? (0) : (1);
		var toRowCellVector3 = Global.getVector3OfTileByRowCol(fromRow, fromCell + additionalCountSteps, false, false);
		
		float distance = Vector3.Distance(toRowCellVector3, gameObject.transform.position);
		
		// Looks at the target at the creature's own height, so it turns only about the vertical
		// axis.
		gameObject.transform.LookAt(new UnityEngine.Vector3(toRowCellVector3.x, gameObject.transform.position.y, toRowCellVector3.z));
		
		iTween.MoveTo(gameObject, new Hashtable { {"x", toRowCellVector3.x}, {"y", toRowCellVector3.y}, {"z", toRowCellVector3.z}, {"time", (distance * 1.0f) / (((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkSpeed * 1.0f)}, {"delay", 0}, {"easetype", "linear"} });
		
		// The walk animation is skipped for a dead creature, so it cannot replace the death clip.
		if (! ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead) {
			((s_CreatureJackPumpkinheadAnimationController)GetComponent(typeof(s_CreatureJackPumpkinheadAnimationController))).setWalkAnimation();
		}
	}
	
	/// <summary>
	/// Mirrors makeStepForward, with the target at cellForward - 1, or cellForward when isScared.
	/// The move still uses cellForward because that is the leading cell in the current direction.
	/// </summary>
	private  void  makeStepBackward (){
		((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = true;
		iTween.Stop(gameObject);
		
		var fromRow = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).row;
		var fromCell = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward;
		var additionalCountSteps = (((s_NpcParams)GetComponent(typeof(s_NpcParams))).isScared) ? (0) : (1);
		var toRowCellVector3 = Global.getVector3OfTileByRowCol(fromRow, fromCell - additionalCountSteps, false, false);
		
		float distance = Vector3.Distance(toRowCellVector3, gameObject.transform.position);
		
		gameObject.transform.LookAt(new UnityEngine.Vector3(toRowCellVector3.x, gameObject.transform.position.y, toRowCellVector3.z));
		
		iTween.MoveTo(gameObject, new Hashtable { {"x", toRowCellVector3.x}, {"y", toRowCellVector3.y}, {"z", toRowCellVector3.z}, {"time", (distance * 1.0f) / (((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkSpeed * 1.0f)}, {"delay", 0}, {"easetype", "linear"} });
		
		if (! ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead) {
			((s_CreatureJackPumpkinheadAnimationController)GetComponent(typeof(s_CreatureJackPumpkinheadAnimationController))).setWalkAnimation();
		}
	}
	
	
	
	/// <summary>
	/// Finds the cell under the creature's leading edge. The x position is shifted by
	/// xcenteroffset, with the offset subtracted when going forward and added when going backward.
	/// When the cell changes, the previous forward cell becomes cellBackward, and any emerald
	/// bottle on the new cell in the same row is picked up.
	/// </summary>
	private  void  calculateCurrentCells (){
		var cell = Global.getCellByVector3(new UnityEngine.Vector3(gameObject.transform.position.x - ((s_NpcParams)GetComponent(typeof(s_NpcParams))).xcenteroffset * ((! ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isForwardGoing) ? (-1) : (1)), gameObject.transform.position.y, gameObject.transform.position.z), false);
		
		if (cell != ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward) {
			((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellBackward = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward;
			
			#region if [CHECKING EMERALD]
			
			foreach ( DictionaryEntry emeraldbotle in Global._battleEmeraldBotles ){
				// Unity's == null is true for destroyed objects, so bottles destroyed earlier but
				// still in the Hashtable are skipped here.
				if ((emeraldbotle.Value as GameObject) != null && ((s_EmeraldParams)(emeraldbotle.Value as GameObject).transform.Find("mesh").GetComponent(typeof(s_EmeraldParams))).cell == cell && ((s_EmeraldParams)(emeraldbotle.Value as GameObject).transform.Find("mesh").GetComponent(typeof(s_EmeraldParams))).row == ((s_NpcParams)GetComponent(typeof(s_NpcParams))).row) {
					((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward = cell;
					((s_NpcParams)GetComponent(typeof(s_NpcParams))).isForwardGoing = false;
					((s_NpcParams)GetComponent(typeof(s_NpcParams))).isEmerald = true;
					
					// Picking up a bottle turns the creature backward, marks it as carrying an
					// emerald, and attaches an emerald model 6 units above it.
					_someEmerald = (GameObject) Instantiate((Global.gass.Load("common_emerald") as UnityEngine.GameObject), Vector3.zero, Quaternion.identity);
					_someEmerald.transform.parent = gameObject.transform;
					_someEmerald.transform.localPosition = new UnityEngine.Vector3(0, 6, 0);
					
					((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward = cell;
					
					// Only the bottle GameObject is destroyed; its entry stays in
					// Global._battleEmeraldBotles. The break stops the loop after the first bottle
					// is taken.
					UnityEngine.Object.Destroy((UnityEngine.Object) emeraldbotle.Value);
					
					break;
				}
			}
			
			#endregion
		}
		
		((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward = cell;
	}
	
	
	
	
	/// <summary>
	/// The checks run in order: a dead creature does nothing, the tutorial flag stops the tween and
	/// idles every frame, and then come the death check, the AI tick and the attack cooldown.
	/// </summary>
	public virtual void Update ()
	{
		if (((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead) {
			return;
		}
		
		if (Global._isTutorial_woodsoldier_stop) {
			iTween.Stop(gameObject);
			((s_CreatureJackPumpkinheadAnimationController)GetComponent(typeof(s_CreatureJackPumpkinheadAnimationController))).setIdleAnimation();
			return;
		}
		
		
		
		
		// getToDeath sets isDead before its first yield, so the next frame returns early and the
		// coroutine is started only once.
		if (Time.time - deathCheckTime > 0.2f) {
			if (((s_NpcParams)GetComponent(typeof(s_NpcParams))).life_CUR <= 0) {
				StartCoroutine_Auto( getToDeath() );
			}
			deathCheckTime = Time.time;
		}
		
		// The cooldown also runs only in automatic mode. With speedAttack 1.5 and a 1.0 s "attack"
		// clip, the next attack is allowed 2.5 s after the last one.
		if (isAutomaticMode && !isDroppingHand) {
			if (Time.time - lastAutomaticMashineTime > automaticMashineIntervalReal) {
				aiStateMashine();
				
				lastAutomaticMashineTime = Time.time;
			}
			
			if (!creatureCanAttack) {
				// The cooldown always uses the "attack" clip length, even for left or right
				// attacks.
				if ( Time.time - creatureCanAttackTime > ((s_NpcParams)GetComponent(typeof(s_NpcParams))).speedAttack + ((s_CreatureJackPumpkinheadAnimationController)GetComponent(typeof(s_CreatureJackPumpkinheadAnimationController))).animationt["attack"].length) {
					creatureCanAttack = true;
					creatureCanAttackTime = Time.time;
				}
			}
		}
		
	}
	
	/// <summary>
	/// Plays a hit reaction unless the creature is frozen, already reacting or dropping its hand.
	/// It stops automatic mode and the tween, waits for the clip, restarts AI, and keeps
	/// isUnderStrike set for a further 0.7 s so new hits are ignored during that time.
	/// </summary>
	public virtual System.Collections.IEnumerator  s_AI_npc_JackPumpkinhead_command_gethitstrike (bool isCrit){
		float realanimlengthFULL;
		float realanimlengthSHORT;
		
		if (! isFreezed && ! isUnderStrike && ! isDroppingHand) {
			isUnderStrike = true;
			((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = false;
			
			s_AI_npc_JackPumpkinhead_command_StopBeAutomaticBoy();
			
			iTween.Stop(gameObject);
			
			if (isCrit) {
				((s_CreatureJackPumpkinheadAnimationController)GetComponent(typeof(s_CreatureJackPumpkinheadAnimationController))).StartCoroutine_Auto( ((s_CreatureJackPumpkinheadAnimationController)GetComponent(typeof(s_CreatureJackPumpkinheadAnimationController))).setHitAnimation() );
				
				realanimlengthFULL = ((s_CreatureJackPumpkinheadAnimationController)GetComponent(typeof(s_CreatureJackPumpkinheadAnimationController))).animationt["hit"].length;
				
				// While a tower slow is active, the clip length is scaled with the slow percentage
				// through Global.addPercentOfNumber to match the slowed animation.
				if (someFreezeStack.length > 0) {
					realanimlengthFULL = Global.addPercentOfNumber(realanimlengthFULL, Global._icetower_percentslowage);
				}
				
				// A critical hit resumes 0.6 s before its clip ends. A 1.5 s "hit" clip with no
				// slow gives a 0.9 s wait, and under a slow both values are scaled.
				yield return  new WaitForSeconds(realanimlengthFULL - ((someFreezeStack.length <= 0) ? (0.6f) : (Global.addPercentOfNumber(0.6f, Global._icetower_percentslowage))))	;
			} else {
				((s_CreatureJackPumpkinheadAnimationController)GetComponent(typeof(s_CreatureJackPumpkinheadAnimationController))).StartCoroutine_Auto( ((s_CreatureJackPumpkinheadAnimationController)GetComponent(typeof(s_CreatureJackPumpkinheadAnimationController))).setHitShortAnimation() );
				
				realanimlengthSHORT = ((s_CreatureJackPumpkinheadAnimationController)GetComponent(typeof(s_CreatureJackPumpkinheadAnimationController))).animationt["hitshort"].length;
				
				if (someFreezeStack.length > 0) {
					realanimlengthSHORT = Global.addPercentOfNumber(realanimlengthSHORT, Global._icetower_percentslowage);
				}
				
				// A normal hit waits for the whole "hitshort" clip.
				yield return  new WaitForSeconds(realanimlengthSHORT)	;
			}
			
			// If a freeze spell landed during the wait, this does not restart AI; the freeze
			// coroutine restarts it when the freeze ends.
			if (!isFreezed) {
				s_AI_npc_JackPumpkinhead_command_BeginBeAutomaticBoy();
			}
			
			if (!isFreezed) {
				((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = true;
			}
			
			// Movement is turned on again both before and after this wait, unless the creature is
			// frozen.
			yield return  new WaitForSeconds((someFreezeStack.length <= 0) ? (0.7f) : (Global.addPercentOfNumber(0.7f, Global._icetower_percentslowage)))	;
			
			if (!isFreezed) {
				((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = true;
			}
			
			isUnderStrike = false;
		}
		
	}
	
	/// <summary>
	/// Marks the creature dead, drops any carried emerald back onto the grid, plays the death clip,
	/// then removes it from Global._mobs and passes it to the delayed destroyer.
	/// </summary>
	private  System.Collections.IEnumerator  getToDeath (){
		GameObject somebspGO;
		
		((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead = true;
		
		((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = false;
		
		// The carried model is removed straight away, whether or not a bottle is dropped.
		if (_someEmerald != null) {GameObject.DestroyImmediate(_someEmerald);}
		
		#region [comment] check is there an emerald now? / dropping emeralds
		// A bottle is dropped only if the creature carried one and the row's entry in
		// Global._emeraldsSteps is false. Its world position is x = 41 - cell*4 and z = 23 -
		// row*4, so cell 2, row 1 gives (33, 0.4, 19).
		if (((s_NpcParams)GetComponent(typeof(s_NpcParams))).isEmerald && ! Boo.Lang.Runtime.RuntimeServices.ToBool(Global._emeraldsSteps[((s_NpcParams)GetComponent(typeof(s_NpcParams))).row.ToString()])) {
			GameObject someEmerald = (GameObject) Instantiate((Global.gass.Load("common_emeraldback") as UnityEngine.GameObject), new UnityEngine.Vector3(41 - ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward * 4, 0.4f, 23 - ((s_NpcParams)GetComponent(typeof(s_NpcParams))).row * 4), Quaternion.identity);
			((s_EmeraldParams)someEmerald.transform.Find("mesh").GetComponent(typeof(s_EmeraldParams))).row = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).row;
			((s_EmeraldParams)someEmerald.transform.Find("mesh").GetComponent(typeof(s_EmeraldParams))).cell = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).cellForward;
			someEmerald.name = "emerald_" + UnityEngine.Random.Range(1111, 9999) + "_" + UnityEngine.Random.Range(1111, 9999);
			
			// The new bottle is registered in the same Global._battleEmeraldBotles table that
			// calculateCurrentCells scans, so another creature can pick it up.
			Global._battleEmeraldBotleHoverToons.Add(someEmerald.name, someEmerald.transform.Find("mesh").gameObject.GetComponent(typeof(s_EmeraldHoverToon)));
			
			Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[] {"newbattleemerald", someEmerald}));
			
			Global._battleEmeraldBotles.Add(someEmerald.name, someEmerald);
			
			Global.globalBus.SendMessage("c_GameController_Battle_dropEmeraldTutorial", someEmerald);
			
		}
		#endregion
		
		// Clears the freeze and sets animation speed back to 1, so the death clip plays at normal
		// speed even if the creature died frozen.
		if (gameObject != null) {
			isFreezed = false;
			((s_CreatureJackPumpkinheadAnimationController)GetComponent(typeof(s_CreatureJackPumpkinheadAnimationController))).setSpeedForAnimations(1.0f);
		}
		
		iTween.Stop(gameObject);
		((s_CreatureJackPumpkinheadAnimationController)GetComponent(typeof(s_CreatureJackPumpkinheadAnimationController))).setDeathAnimation();
		
		// Waits for the death clip plus 1 s before removing parts and unregistering.
		yield return  new WaitForSeconds(((s_CreatureJackPumpkinheadAnimationController)GetComponent(typeof(s_CreatureJackPumpkinheadAnimationController))).animationt["death"].length + 1)	;
		
		// The "bspdummy" child is found by a search through the hierarchy and removed if present.
		somebspGO = Global.TraverseHierarchy(transform, "bspdummy");
		if (somebspGO != null) {
			GameObject.DestroyImmediate(somebspGO);
		}
		
		(Global._mobs[((s_NpcParams)GetComponent(typeof(s_NpcParams))).row.ToString()] as Hashtable).Remove(gameObject.name);
		
		yield return  new WaitForSeconds(3)	;
		
		// Global.AnimationDeathWaiterDestroyer receives the creature with a value of 5.
		Global.AnimationDeathWaiterDestroyer(gameObject, 5);
		
		if (test_tile1 != null) {GameObject.DestroyImmediate(test_tile1);}
		if (test_tile2 != null) {GameObject.DestroyImmediate(test_tile2);}
		
	}
	
	
	
	////////////////////// freezing
	public virtual System.Collections.IEnumerator  s_AI_npc_JackPumpkinhead_SPELL_spellfreezing (Hashtable spellhash){
		// Freezes the creature for spellhash["duration"] seconds, given as a string parsed with
		// the invariant culture. It sets the frozen flags, attaches an effect to the "HITPOINT"
		// child, stops animation, movement, automatic mode and the tween, and undoes this only
		// when no other freeze spell is still running.
		if (gameObject != null && ! ((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead) {
			
			isFreezed = true;
			
			((s_NpcParams)GetComponent(typeof(s_NpcParams))).isFrozen = true;
			freezeSpellCount++;
			
			GameObject someFreezeFX = (GameObject) Instantiate((Global.gass.Load("spells_spellfreezing") as UnityEngine.GameObject), transform.position, Quaternion.identity);
			
			// The effect is parented to "HITPOINT" with zero local position and rotation and unit
			// scale, so it sits on that point.
			someFreezeFX.transform.parent = Global.TraverseHierarchy(transform, "HITPOINT").transform;
			someFreezeFX.transform.localPosition = Vector3.zero;
			someFreezeFX.transform.localEulerAngles = Vector3.zero;
			someFreezeFX.transform.localScale = new UnityEngine.Vector3(1, 1, 1);
			
			// This saved walk animation speed is the value the animation speed is set back to
			// after the freeze.
			var oldWalkAnimationSpeed = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkAnimationSpeed;
			
			((s_CreatureJackPumpkinheadAnimationController)GetComponent(typeof(s_CreatureJackPumpkinheadAnimationController))).setSpeedForAnimations(0f);
			
			((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = false;
			
			s_AI_npc_JackPumpkinhead_command_StopBeAutomaticBoy();
			
			iTween.Stop(gameObject);
			
			yield return  new WaitForSeconds(float.Parse((spellhash["duration"] as string), System.Globalization.CultureInfo.InvariantCulture))	;
			freezeSpellCount--;
			// Overlapping spells each raise the count. With a 3 s and a 5 s freeze, the first to
			// end sees a count of 1 and only removes its own effect; the second sees 0 and
			// unfreezes.
			if (freezeSpellCount > 0) {
				if (someFreezeFX != null) Global.TurnOffEmittersHierarchy(someFreezeFX.transform);
				if (someFreezeFX != null) Global.WaiterDestroyer(someFreezeFX, 10);
				yield break;
			}
			
			// A sleeping creature stays still and keeps isFreezed set, but isFrozen is cleared and
			// the animation speed is restored either way.
			if (!((s_NpcParams)GetComponent(typeof(s_NpcParams))).isSlept) {
				((s_NpcParams)GetComponent(typeof(s_NpcParams))).isMoving = true;
			}
			
			if (gameObject != null) {
				if (!((s_NpcParams)GetComponent(typeof(s_NpcParams))).isSlept) {
					isFreezed = false;
				}
				
				((s_NpcParams)GetComponent(typeof(s_NpcParams))).isFrozen = false;
				((s_CreatureJackPumpkinheadAnimationController)GetComponent(typeof(s_CreatureJackPumpkinheadAnimationController))).setSpeedForAnimations(oldWalkAnimationSpeed);
				
				if (!((s_NpcParams)GetComponent(typeof(s_NpcParams))).isSlept) {
					s_AI_npc_JackPumpkinhead_command_BeginBeAutomaticBoy();
				}
			}
			
			// The emitters are turned off first, then the effect is passed to
			// Global.WaiterDestroyer with a value of 10.
			if (someFreezeFX != null) {
				Global.TurnOffEmittersHierarchy(someFreezeFX.transform);
			}
			
			if (someFreezeFX != null) {
				Global.WaiterDestroyer(someFreezeFX, 10);
			}
		}
		
	}
	
	public virtual System.Collections.IEnumerator  s_AI_npc_JackPumpkinhead_TOWER_somefreeze (float duration){
		// Applies a tower slow for duration seconds, but only to a living creature that is not
		// spell-frozen. The slowed walk speed affects the next step, because each step reads
		// walkSpeed.
		if (gameObject != null && !((s_NpcParams)GetComponent(typeof(s_NpcParams))).isDead && !isFreezed) {
			// Each slow pushes one entry, so several slows can overlap, and only the pop that
			// empties the stack restores the speeds.
			someFreezeStack.Push(true);
			
			GameObject someFreezeFX = (GameObject) Instantiate((Global.gass.Load("spells_spellfreezing") as UnityEngine.GameObject), transform.position, Quaternion.identity);
			
			someFreezeFX.transform.parent = Global.TraverseHierarchy(transform, "HITPOINT").transform;
			someFreezeFX.transform.localPosition = Vector3.zero;
			someFreezeFX.transform.localEulerAngles = Vector3.zero;
			someFreezeFX.transform.localScale = new UnityEngine.Vector3(1, 1, 1);
			
			((s_CreatureJackPumpkinheadAnimationController)GetComponent(typeof(s_CreatureJackPumpkinheadAnimationController))).setSpeedForAnimations(((s_NpcParams)GetComponent(typeof(s_NpcParams))).someFreezeWalkAnimationSpeed);
			
			((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkSpeed = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).someFreezeWalkSpeed;
			
			yield return  new WaitForSeconds(duration)	;
			
			someFreezeStack.Pop();
			
			// Animation speed is not restored if a freeze spell began during the slow, because
			// that spell sets it back itself. The walk speed is restored in either case.
			if (gameObject != null && someFreezeStack.length <= 0) {
				if (!isFreezed) {
					((s_CreatureJackPumpkinheadAnimationController)GetComponent(typeof(s_CreatureJackPumpkinheadAnimationController))).setSpeedForAnimations(((s_NpcParams)GetComponent(typeof(s_NpcParams))).etalonWalkAnimationSpeed);
				}
				((s_NpcParams)GetComponent(typeof(s_NpcParams))).walkSpeed = ((s_NpcParams)GetComponent(typeof(s_NpcParams))).etalonWalkSpeed;
			}
			
			// As with the freeze spell, the effect's emitters are turned off before it is passed
			// to Global.WaiterDestroyer with a value of 10.
			if (someFreezeFX != null) {
				Global.TurnOffEmittersHierarchy(someFreezeFX.transform);
			}
			
			if (someFreezeFX != null) {
				Global.WaiterDestroyer(someFreezeFX, 10);
			}
		}
		
	}
}
