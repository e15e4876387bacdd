/*
 * Runs the AI of one king-gnome NPC on a five-row, cell-based battlefield. Update handles the
 * death check, the attack cooldown and, while automatic mode is on, a timed state machine. While
 * it still has its hand, that machine walks the gnome between cell 1 and cell -5, fires a row-wide
 * napalm, summons mobs and re-enters on a random row in the other direction. After the hand drops,
 * the gnome hunts single targets it can kill in one shot, then walks to the emerald castle.
 * Position and status live on the sibling s_NpcParams component. Hit, drop-hand, freeze and slow
 * coroutines pause automatic mode and movement, then restore them.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class s_AI_npc_KingGnome : MonoBehaviour
{
	// можно ли бить
	public bool creatureCanAttack=true;
	private float creatureCanAttackTime;
	// автоматизация
	public float automaticMashineIntervalMin=0.2f;
	public float automaticMashineIntervalMax=0.2f;
	// mobs
	public string _mobs_random="dwarf,mushroom,dwarf,woodsoldier,dwarf,woodcapral,dwarf";
	/// <summary>
	/// Gate for the state machine in Update. It is toggled only by the Begin/Stop commands below,
	/// which the hit, drop, freeze and slow handlers call.
	/// </summary>
	private bool isAutomaticMode;
	private float lastAutomaticMashineTime;
	private float automaticMashineIntervalReal;
	/// <summary>
	/// Shared by the target search, the one-shot coroutine and the napalm damage loop. The napalm
	/// loop overwrites it with each tower card it hits.
	/// </summary>
	private GameObject _aiCurrentTarget;
	private float deathCheckTime;
	public bool hasHand=true;
	public bool isDroppingHand;
	public bool isFreezed;
	public bool isUnderStrike;
	/// <summary>
	/// Counts overlapping freeze spells, so only the last one to expire thaws the gnome.
	/// </summary>
	private int freezeSpellCount = 0;
	/// <summary>
	/// Holds one entry per active tower slow. A non-empty stack lengthens the hit and drop-hand
	/// waits.
	/// </summary>
	public UnityScript.Lang.Array someFreezeStack= new UnityScript.Lang.Array();
	public GameObject _someEmerald;
	private bool _isTurningNow;
	public float _pauseOutMin;
	public float _pauseOutMax;
	/// <summary>
	/// Summon offsets as (row offset, cell offset) around the gnome. The keys must be the strings
	/// "0" to "4", because _castMobs looks them up with g.ToString().
	/// </summary>
	private System.Collections.Hashtable _offset_mobs= new System.Collections.Hashtable {
		{"0",new Vector2(-1,0)},{"1",new Vector2(-1,1)},{"2",new Vector2(0,1)},{"3",new Vector2(1,1)},{"4",new Vector2(1,0)},
	};
	// для ALL UNITS
	private bool _canCheckIt=true;

	// для MUSHROOM
	public bool _isMushroomCastingRightNow;
	/// <summary>
	/// Limits the napalm attack to once per pass. Relocation resets it, so the next forward walk
	/// can attack again.
	/// </summary>
	private bool _isAttackShotWas;

	//test
	private GameObject test_tile1;
	private GameObject test_tile2;
	

	/// <summary>
	/// Both timers start at spawn, so the first cooldown and the first state-machine tick are
	/// measured from when the gnome appears.
	/// </summary>
	public void Start()
	{
		creatureCanAttackTime=Time.time;
		lastAutomaticMashineTime=Time.time;
	}

	public void s_AI_npc_KingGnome_command_BeginBeAutomaticBoy()
	{
		// A new random interval is drawn, and lastAutomaticMashineTime is reset, so the first tick
		// comes one full interval after resuming rather than at once.
		automaticMashineIntervalReal=Random.Range(automaticMashineIntervalMin,automaticMashineIntervalMax);
		isAutomaticMode=true;
		lastAutomaticMashineTime=Time.time;
	}

	public void s_AI_npc_KingGnome_command_StopBeAutomaticBoy()
	{
		// Resetting the tick time here means no stale elapsed time fires a tick as soon as
		// automatic mode is turned back on.
		isAutomaticMode=false;
		lastAutomaticMashineTime=Time.time;
	}

	private void aiStateMashine()
	{
		// Must run first. Every branch below reads cellForward and isForwardGoing, and this call
		// updates them; picking up an emerald even turns the gnome around.
		this.calculateCurrentCells();

		// The previous markers are destroyed before new ones are drawn, so at most two exist at
		// any time.
		if(test_tile1!=null)
			Object.DestroyImmediate(test_tile1);
		if(test_tile2!=null)
			Object.DestroyImmediate(test_tile2);

		test_tile1=Global.testDrawTileUnderNpc(GetComponent<s_NpcParams>().row,GetComponent<s_NpcParams>().cellForward);
		test_tile2=Global.testDrawTileUnderNpc(GetComponent<s_NpcParams>().row,GetComponent<s_NpcParams>().cellBackward);

		// emeraldgone
		if((GetComponent<s_NpcParams>().cellForward>-5) && (! GetComponent<s_NpcParams>().isForwardGoing) && hasHand)
		{
			// вернись назад
			if(GetComponent<s_NpcParams>().isMoving)
			{
				this.makeStepBackward();
			}
		}
		else
			if((GetComponent<s_NpcParams>().cellForward<1) && (GetComponent<s_NpcParams>().isForwardGoing) && hasHand)
			{
				// вернись вперед
				if(GetComponent<s_NpcParams>().isMoving)
				{
					this.makeStepForward();
				}
			}
			else
				if((GetComponent<s_NpcParams>().cellForward>=-6) && (! GetComponent<s_NpcParams>().isForwardGoing) && hasHand)
				{
					if(_canCheckIt)
					{
						// Cleared before the coroutine starts, so ticks during its random pause do
						// not start further relocations.
						_canCheckIt=false;
						_isAttackShotWas=false;
						// Stops the current walk tween, so the gnome stands still during the pause
						// instead of finishing its last step.
						iTween.Stop(this.gameObject);
						StartCoroutine(letsGoToTheNewRoad());
					}
				}
				else
					if(creatureCanAttack && ! _isAttackShotWas && hasHand)
					{
						// The cooldown starts now; Update re-arms it after speedAttack plus the
						// attack clip length.
						creatureCanAttackTime=Time.time;
						creatureCanAttack=false;

						// проверим, может цель на замену поменялась
						iTween.Stop(this.gameObject);

						GetComponent<s_CreatureKingGnomeAnimationController>().setIdleAttackAnimation();

						// Set before goAttack starts, so later ticks in this pass skip this branch
						// even after the cooldown re-arms.
						_isAttackShotWas=true;

						StartCoroutine(goAttack());
					}
	
		// опорожнил руки? дальше пошел посмотрел одиночные цели
		if(! hasHand)
		{
			// Without the hand, a target is searched on every tick. The result also feeds
			// makeStepToAttackingTarget and the one-shot coroutine through _aiCurrentTarget.
			_aiCurrentTarget=getOnDistanceEnemyForDamaging();

			// есть цель ?
			if(_aiCurrentTarget!=null)
			{
				// Range is measured from the body centre, shifted by xcenteroffset in the walking
				// direction, as in calculateCurrentCells. While the target is farther than
				// distanceAttack, the gnome keeps walking toward it.
				if(((Vector3.Distance(_aiCurrentTarget.transform.position,new Vector3(this.gameObject.transform.position.x-GetComponent<s_NpcParams>().xcenteroffset,this.gameObject.transform.position.y,this.gameObject.transform.position.z))>GetComponent<s_NpcParams>().distanceAttack) && (GetComponent<s_NpcParams>().isForwardGoing))
					||
					((Vector3.Distance(_aiCurrentTarget.transform.position,new Vector3(this.gameObject.transform.position.x+GetComponent<s_NpcParams>().xcenteroffset,this.gameObject.transform.position.y,this.gameObject.transform.position.z))>GetComponent<s_NpcParams>().distanceAttack) && (! GetComponent<s_NpcParams>().isForwardGoing)))
				{
					// двигайся вперед
					if(GetComponent<s_NpcParams>().isMoving)
					{
						this.makeStepToAttackingTarget();
					}
				}
				else
					if(creatureCanAttack && ! isDroppingHand && GetComponent<s_NpcParams>().isMoving)
				{
					// A one-shot needs the cooldown ready, no hand drop in progress and isMoving
					// true. The coroutine clears isMoving during its wind-up, and
					// creatureCanAttack is cleared here, so it cannot start twice for one swing.
					iTween.Stop(this.gameObject);

					// атакуй цель
					creatureCanAttack=false;
					creatureCanAttackTime=Time.time;
					StartCoroutine(s_AI_npc_KingGnome_command_oneShotCurrentTarget());
				}
				else
				{
					// стой не двигайся
					iTween.Stop(this.gameObject);
				}
			}
			// нет цели
			else
			{
				// еще рано идти к изумрудам
				if(GetComponent<s_NpcParams>().cellForward<=8)
				{
					// двигайся вперед
					if(GetComponent<s_NpcParams>().isMoving)
					{
						// With no target, the gnome advances one tile per tick up to cell 8. Past
						// cell 8 the branch below sends it to the emerald castle.
						this.makeStepForward();
					}
				}
				else
				{
					// иди к изумрудам
					if((GetComponent<s_NpcParams>().cellForward>8) && GetComponent<s_NpcParams>().isMoving)
					{
						this.makeStepForwardToEmeraldCastle();
					}
					
				}
			}
			
			
		}

		// обнови интервал
		automaticMashineIntervalReal=Random.Range(automaticMashineIntervalMin,automaticMashineIntervalMax);
		
	}
	
	/// <summary>
	/// Picks a target in priority order. A maddened gnome only looks for sane mobs. A sane gnome
	/// takes a maddened mob first, then a live tower card in its own cell or the next one ahead.
	/// </summary>
	public GameObject getOnDistanceEnemyForDamaging()
	{
		if(GetComponent<s_NpcParams>().isMadness)
		{
			GameObject notMadnessEnemy=getOnDistanceNotMadnessEnemyForDamaging();
			// Returns whatever the sane-mob search found, which is null when nothing qualifies.
			return (notMadnessEnemy != null ? notMadnessEnemy : null);
		}
		// проверка маддинса на предмет врагов
		else
		{
			GameObject madnessEnemy=getOnDistanceMadnessEnemyForDamaging();
			if(madnessEnemy!=null)
			{
				return madnessEnemy;
			}
			// проверка по рассояниям ближайших целей
			else
			{
				// Checks two tower keys built by getOnDistanceEnemyForDamagingSubSome. For row 2,
				// cell 3, walking forward, these are "2_3" then "2_4"; walking backward, "2_3"
				// then "2_2".
				for(int i=0;i<=1;i++)
				{
					string someTowerPlace=this.getOnDistanceEnemyForDamagingSubSome(i);

					if(Global._towers.ContainsKey(someTowerPlace))
					{
						GameObject ggo=(Global._towers[someTowerPlace] as System.Collections.Hashtable)["go"] as GameObject;
                        
						// Empty tower slots and dead cards are skipped, so a dead card never
						// blocks the second check.
						if((ggo!=null) && (! ggo.GetComponent<s_CardParams>().isDead))
						{
							return ggo;
						}
					}
				}
				return null;
			}
		}
	}
	
	/// <summary>
	/// Builds a Global._towers key "row_cell". The cell is shifted by dist toward the walking
	/// direction: plus when forward, minus when backward.
	/// </summary>
	private string getOnDistanceEnemyForDamagingSubSome(int dist)
	{
		return (GetComponent<s_NpcParams>().row)+"_"+(GetComponent<s_NpcParams>().cellForward+(GetComponent<s_NpcParams>().isForwardGoing ? dist : -1*dist));
	}

	/// <summary>
	/// Used only while this gnome is maddened. It returns the first live, non-maddened mob in the
	/// same row at cellForward or cellForward-1, whatever the walking direction. Cells below -1 are
	/// ignored. Hashtable enumeration order is unspecified, so ties are not resolved in any fixed
	/// order.
	/// </summary>
	public GameObject getOnDistanceNotMadnessEnemyForDamaging()
	{
		GameObject ggo=null;
		
		// Reads this row's table from Global._mobs, which maps mob name to a table holding "hash"
		// and "go".
		System.Collections.Hashtable aThisRowMobs=Global._mobs[GetComponent<s_NpcParams>().row.ToString()] as System.Collections.Hashtable;


		foreach(DictionaryEntry ent in aThisRowMobs)
		{
			// Entries without a "go" object are skipped.
			if((ent.Value as System.Collections.Hashtable)["go"]!=null)
			{
				int entCell=((ent.Value as System.Collections.Hashtable)["go"] as GameObject).GetComponent<s_NpcParams>().cellForward;
				bool entDead=((ent.Value as System.Collections.Hashtable)["go"] as GameObject).GetComponent<s_NpcParams>().isDead;
				bool entMadness=((ent.Value as System.Collections.Hashtable)["go"] as GameObject).GetComponent<s_NpcParams>().isMadness;
				string entName=((ent.Value as System.Collections.Hashtable)["go"] as GameObject).name;

				// The gnome is excluded by comparing names, so two mobs with the same name would
				// hide each other.
				if(entName!=this.gameObject.name && (! entDead) && (! entMadness))
				{
					if((entCell==GetComponent<s_NpcParams>().cellForward) || (entCell==(GetComponent<s_NpcParams>().cellForward-1)))
					{
						if(entCell>=-1)
						{
							ggo=(ent.Value as System.Collections.Hashtable)["go"] as GameObject;						
							return ggo;
						}
					}
				}
			}
		}

		return ggo;
	}
	
	/// <summary>
	/// Finds the first live, maddened mob in the same row, other than this gnome. Walking forward,
	/// the window is cellForward and cellForward+1; walking backward, it is cellForward and
	/// cellForward-1. In both cases cells below -1 are ignored.
	/// </summary>
	public GameObject getOnDistanceMadnessEnemyForDamaging()
	{
		GameObject ggo=null;
		
		System.Collections.Hashtable aThisRowMobs=Global._mobs[GetComponent<s_NpcParams>().row.ToString()] as System.Collections.Hashtable;

		foreach(DictionaryEntry ent in aThisRowMobs)
		{
			if((ent.Value as System.Collections.Hashtable)["go"]!=null)
			{
				int entCell=((ent.Value as System.Collections.Hashtable)["go"] as GameObject).GetComponent<s_NpcParams>().cellForward;
				bool entDead=((ent.Value as System.Collections.Hashtable)["go"] as GameObject).GetComponent<s_NpcParams>().isDead;
				bool entMadness=((ent.Value as System.Collections.Hashtable)["go"] as GameObject).GetComponent<s_NpcParams>().isMadness;
				string entName=((ent.Value as System.Collections.Hashtable)["go"] as GameObject).name;


				if(entName!=this.gameObject.name)
				{
					if(GetComponent<s_NpcParams>().isForwardGoing)
					{
						if(! entDead)
						{
							if(entMadness)
							{
								if((entCell==GetComponent<s_NpcParams>().cellForward) || (entCell==(GetComponent<s_NpcParams>().cellForward+1)))
								{
									if(entCell>=-1)
									{
										ggo=(ent.Value as System.Collections.Hashtable)["go"] as GameObject;
										return ggo;
									}
								}
							}
						}
					}
					else
					{
						if(! entDead)
						{
							if(entMadness)
							{
								if((entCell==GetComponent<s_NpcParams>().cellForward) || (entCell==(GetComponent<s_NpcParams>().cellForward-1)))
								{
									if(entCell>=-1)
									{
										ggo=(ent.Value as System.Collections.Hashtable)["go"] as GameObject;
										return ggo;
									}
								}
							}
						}
					}
				}
			}
		}

		return ggo;
	}
	
	private void makeStepForwardToEmeraldCastle()
	{
		// The "onthefield" value in this row's Global._battleEmeralds entry decides between
		// detonating the row's battle emerald and walking on toward the castle point.
		if(System.Convert.ToBoolean((Global._battleEmeralds[GetComponent<s_NpcParams>().row.ToString()] as System.Collections.Hashtable)["onthefield"]))
		{
			// изумруд на поле
			// подорви боевой изумруд
			Global._letNotLooseBattleTime=Time.time;
			(Global._battleEmeralds[GetComponent<s_NpcParams>().row.ToString()] as System.Collections.Hashtable)["onthefield"]=false;
			// Detonating marks the emerald as off the field and restarts _letNotLooseBattleTime.
			// Later calls take the walking branch. That branch sends the lose-battle message only
			// once more than 4 s have passed since that time, and only while
			// Global._isFadeDownCounterForLooseBattleGame is false.
			Global.globalBus.SendMessage("c_GameController_Battle_command_LetEmeraldExplodeOnBattleRow",GetComponent<s_NpcParams>().row);
		}
		else
		{
			GetComponent<s_NpcParams>().isMoving=true;
		
			iTween.Stop(this.gameObject);
			
			// --------------------
			Vector3 someV3=new Vector3(-0.9429848f,0,15.65416f);
			
			// The target is a fixed world point. Tween time is distance divided by walkSpeed, with
			// linear easing: 12 units at walkSpeed 3 takes 4 s. A walkSpeed of 0 would give an
			// infinite time.
			float someDist=Vector3.Distance(someV3,this.gameObject.transform.position);
			
			this.gameObject.transform.LookAt(new Vector3(someV3.x,this.gameObject.transform.position.y,someV3.z));
			
			iTween.MoveTo(this.gameObject,new Hashtable {{"x",someV3.x},{"y",someV3.y},{"z",someV3.z},{"time",someDist*(1f/(GetComponent<s_NpcParams>().walkSpeed*1f))},{"delay",0},{"easetype","linear"}});
			
			// животное жива ?			
			if(! GetComponent<s_NpcParams>().isDead)
			{
				GetComponent<s_CreatureKingGnomeAnimationController>().setWalkAnimation();
			}			
			
			// ------------------	
			if(! Global._isFadeDownCounterForLooseBattleGame && ((Time.time-Global._letNotLooseBattleTime)>4))
			{
				// let loose битва проиграна
				Global.globalBus.SendMessage("c_GameController_Battle_command_LetLooseBattleGame");
			}
		}
		
		
	}
	
	// разматывание вперед
	public IEnumerator s_AI_npc_KingGnome_command_oneShotCurrentTarget()
	{
		// Does nothing without a target or while frozen. The damage lands when the attack clip has
		// 0.2 s left. Target and freeze are checked again after the wait, because either can
		// change in the meantime.
		if(_aiCurrentTarget!=null)
		{
            if (!isFreezed)
            {
                // Clearing isMoving stops the step methods from being called from the state
                // machine during the wind-up.
                GetComponent<s_NpcParams>().isMoving = false;

                // атаку анимку не менять если дропается рука 
                if (!isDroppingHand)
                {
                    // The idle-attack pose and the attack clip are both skipped while the hand is
                    // dropping, so the drop animation is not interrupted.
                    GetComponent<s_CreatureKingGnomeAnimationController>().setIdleAttackAnimation();
                }


                if (!isDroppingHand)
                {
                    GetComponent<s_CreatureKingGnomeAnimationController>().StartCoroutine(GetComponent<s_CreatureKingGnomeAnimationController>().setAttackAnimation());
                }


                // The wait follows the clip length: a 1.2 s attack clip gives a 1.0 s wait.
                yield return new WaitForSeconds(GetComponent<s_CreatureKingGnomeAnimationController>().animationt["attack"].length - 0.2f);

                if(!isFreezed)
                    GetComponent<s_NpcParams>().isMoving=true;

                if(_aiCurrentTarget!=null && !isFreezed)
                {
                    this.attackRealTargetForOneShot();
                }
            }
		}
	}

	/// <summary>
	/// Kills outright by setting life_CUR to -100 instead of subtracting damage. A target without
	/// s_CardParams is treated as an NPC. A card flagged isPaling passes the hit to the card on its
	/// palingGO.
	/// </summary>
	private void attackRealTargetForOneShot()
	{
		if(_aiCurrentTarget!=null)
		{
			if (_aiCurrentTarget.GetComponent<s_CardParams>() == null)
			{
				_aiCurrentTarget.GetComponent<s_NpcParams>().life_CUR = -100;
			}
			else
			{
				if (_aiCurrentTarget.GetComponent<s_CardParams>().isPaling)
				{
					(_aiCurrentTarget.GetComponent<s_CardParams>().palingGO.GetComponent<s_CardParams>()).life_CUR = -100;
				}
				else
				{
					_aiCurrentTarget.GetComponent<s_CardParams>().life_CUR = -100;
				}
			}
		}
	}		

	/// <summary>
	/// Aims at the target's current position. The state machine calls this on every tick while out
	/// of range, so a moving target is followed one tween at a time.
	/// </summary>
	private void makeStepToAttackingTarget()
	{
		GetComponent<s_NpcParams>().isMoving=true;
		
		iTween.Stop(this.gameObject);
		
		
		// --------------------
		Vector3 someV3=_aiCurrentTarget.transform.position;
		
		float someDist=Vector3.Distance(someV3,this.gameObject.transform.position);
		
		this.gameObject.transform.LookAt(new Vector3(someV3.x,this.gameObject.transform.position.y,someV3.z));
		
		// Same timing rule as the other moves: distance divided by walkSpeed.
		iTween.MoveTo(this.gameObject,new Hashtable {{"x",someV3.x},{"y",someV3.y},{"z",someV3.z},{"time",someDist*(1f/(GetComponent<s_NpcParams>().walkSpeed*1f))},{"delay",0},{"easetype","linear"}});
		
		// животное жива ?			
		if(! GetComponent<s_NpcParams>().isDead)
		{
			GetComponent<s_CreatureKingGnomeAnimationController>().setWalkAnimation();
		}
		// ------------------			
	}

	// let выйти на новый уровень
	private IEnumerator letsGoToTheNewRoad()
	{
		// пауза
		yield return new WaitForSeconds(Random.Range(_pauseOutMin,_pauseOutMax));
		
		// удалим себя
		(Global._mobs[GetComponent<s_NpcParams>().row.ToString()] as System.Collections.Hashtable).Remove(this.gameObject.name);

		// новый рандом
		GetComponent<s_NpcParams>().row = Mathf.FloorToInt(Random.Range(0, 124f) / 25f);

		// положим новую запись
		int currentRow=GetComponent<s_NpcParams>().row;

		// The gnome was just removed from its old row's table after the random pause. The new row
		// is floor(Random.Range(0,124)/25), which is 0 to 4; for example 87.3/25 gives 3. The
		// gnome is registered in that row under its own name with a kinggnome hash and its
		// GameObject, then placed at cell -5 of the row.
		if (!(Global._mobs[currentRow.ToString()] as System.Collections.Hashtable).ContainsKey(this.gameObject.name))
		{
			(Global._mobs[currentRow.ToString()] as System.Collections.Hashtable).Add(this.gameObject.name, new System.Collections.Hashtable());
		}
		(((Global._mobs[currentRow.ToString()] as System.Collections.Hashtable)[this.gameObject.name] as System.Collections.Hashtable) as System.Collections.Hashtable)["hash"] 
			= new System.Collections.Hashtable {{"type","kinggnome"},{"formation",0},{"isHuge",false},{"wpause","20"},};

		((Global._mobs[currentRow.ToString()] as System.Collections.Hashtable)[this.gameObject.name] as System.Collections.Hashtable)["go"]=this.gameObject;

		// создадим себя на новой дорожке
		this.gameObject.transform.position=Global.getVector3OfTileByRowCol(GetComponent<s_NpcParams>().row,-5,false,false);


		// сменим дорожку на чтение
		GetComponent<s_NpcParams>().isForwardGoing=(GetComponent<s_NpcParams>().isForwardGoing)?false:true;
		
		// Re-enabled only after the move and the direction flip, so the next tick sees the new row
		// and walks the other way from cell -5.
		_canCheckIt=true;
	}

	// атакануть
	private IEnumerator goAttack()
	{
		// ----------------------
		GetComponent<s_CreatureKingGnomeAnimationController>().StartCoroutine(GetComponent<s_CreatureKingGnomeAnimationController>().setAttackAnimation());
		
		// FX
		GameObject fireUp=Global.TraverseHierarchy(this.transform,"纵火犯");

		// The named child emitter is switched on only if the hierarchy search finds it. The napalm
		// starts after the attack clip length divided by 1.5. The emitter goes off 2 s later, and
		// only then does the summon begin.
		if(fireUp!=null)
		{
			(fireUp.GetComponent(typeof(ParticleEmitter)) as ParticleEmitter).particleEmitter.emit=true;
		}

		// With a 1.5 s attack clip this wait is 1.0 s.
		yield return new WaitForSeconds(GetComponent<s_CreatureKingGnomeAnimationController>().animationt["attack"].length / 1.5f);

		// The row is read now and passed in, so the fire effects stay on this row.
		StartCoroutine(_castNapalm(GetComponent<s_NpcParams>().row));
		yield return new WaitForSeconds(2);

		if(fireUp!=null)
			(fireUp.GetComponent(typeof(ParticleEmitter)) as ParticleEmitter).particleEmitter.emit=false;

		StartCoroutine(_castMobs());
		
	}

	/// <summary>
	/// Looks up "npcname:param" in Global._configNPCS, with ':' as the key separator. A missing key
	/// yields string.Empty, which callers treat as "keep the prefab's own value".
	/// </summary>
	private string _getConfigNpcsParamHelper(string npcname,string param)
	{
		return (Global._containskeys(Global._configNPCS,npcname+":"+param,":")) ? Global._getValueByKeys(Global._configNPCS,npcname+":"+param,":") as string : string.Empty;
	}

	private IEnumerator _castNapalm(int posr)
	{
		// Spawns nine fire effects, for cells 0 to 8 inclusive, along the row. After 0.2 s it
		// damages every live tower card in those cells.
		int cc=0;
		while(cc<=8)
		{
			StartCoroutine(gen_spellfirewall_effs_one(Global.getVector3OfTileByRowCol(posr,cc,false,false)));
			cc++;
		}
		
		yield return new WaitForSeconds(.2f);

        int cc2 = 0;
		while(cc2<=8)
		{
            string towerPlace=GetComponent<s_NpcParams>().row+"_"+cc2;

            if(Global._towers.ContainsKey(towerPlace))
            {
                GameObject someCard=(Global._towers[towerPlace] as System.Collections.Hashtable)["go"] as GameObject;

                // Each card gets its own roll between damage_MIN and damage_MAX, floored. The
                // drummer bonus is applied next, then the magic-barrier absorption, in that order.
                if((someCard!=null) && ! someCard.GetComponent<s_CardParams>().isDead)
                {
                    // разный урон накладываем
                    int damage=Mathf.FloorToInt(Random.Range(GetComponent<s_NpcParams>().damage_MIN,GetComponent<s_NpcParams>().damage_MAX));
                    damage=Global.addDamageBonusFromDrummer(damage);
                    damage=Global.absorbDamageForSpellMagicBarrier(damage);		
                    
                    // attackRealTarget reads the field instead of a parameter, so it is pointed at
                    // each card in turn. After the loop it holds the last card hit.
                    _aiCurrentTarget=someCard;
                    

                    attackRealTarget(damage);
                }
            }
            cc2++;
		}
	}

    /// <summary>
    /// Subtracts damage from the target's life. The routing matches the one-shot: an NPC is hit on
    /// s_NpcParams, and a paling card passes the damage to its palingGO card.
    /// </summary>
    private void attackRealTarget(int damage)
    {
        if (_aiCurrentTarget != null)
        {
            if (_aiCurrentTarget.GetComponent<s_CardParams>() == null)
            {
                _aiCurrentTarget.GetComponent<s_NpcParams>().life_CUR = _aiCurrentTarget.GetComponent<s_NpcParams>().life_CUR - damage;
            }
            else
            {
                if (_aiCurrentTarget.GetComponent<s_CardParams>().isPaling)
                {
                    (_aiCurrentTarget.GetComponent<s_CardParams>().palingGO.GetComponent<s_CardParams>()).life_CUR = (_aiCurrentTarget.GetComponent<s_CardParams>().palingGO.GetComponent<s_CardParams>()).life_CUR - damage;
                }
                else
                {
                    _aiCurrentTarget.GetComponent<s_CardParams>().life_CUR = _aiCurrentTarget.GetComponent<s_CardParams>().life_CUR - damage;
                }
            }
        }
    }

	// создать огонь
	private IEnumerator gen_spellfirewall_effs_one(Vector3 posv)
	{
		// The height is forced to 0, so the fire sits on the ground whatever height the tile
		// position has.
		posv.y=0;
		
		GameObject someFX=Object.Instantiate(Global.gass.Load("spells_spellfirewall"),posv,Quaternion.identity) as GameObject;
		
		// The fire burns for 1.5 s. Its emitters are then turned off, and the object is handed to
		// Global.WaiterDestroyer with 5, so existing particles can fade out.
		yield return new WaitForSeconds(1.5f);
		
		if(someFX!=null)
			Global.TurnOffEmittersHierarchy(someFX.transform);
		
		if(someFX!=null)
			Global.WaiterDestroyer(someFX,5);
	}

	private IEnumerator _castMobs()
	{
		// животное жива ?			
		if(! GetComponent<s_NpcParams>().isDead)
		{
			// This flag blocks Update's state machine. With isMoving false and the tween stopped,
			// the gnome stands for 2 s before summoning.
			_isMushroomCastingRightNow=true;
			GetComponent<s_NpcParams>().isMoving=false;

			iTween.Stop(this.gameObject);

			yield return new WaitForSeconds(2);

			_isMushroomCastingRightNow=false;
			GetComponent<s_NpcParams>().isMoving=true;
			
			// ---
			for(int g=0;g<5;g++)
			{
				// Tries five spots around the gnome. At row 0, cell 1, the three offsets with row
				// -1 fail the bounds check, so mobs appear at (0,2), (1,2) and (1,1).
				Vector2 someV2=((Vector2)_offset_mobs[g.ToString()]);
				
				// проверка, вышло ли за пределы
				if(_isInBounds(GetComponent<s_NpcParams>().row+(int)someV2.x,GetComponent<s_NpcParams>().cellForward+(int)someV2.y))
				{
					this._createMobs(GetComponent<s_NpcParams>().row+(int)someV2.x,GetComponent<s_NpcParams>().cellForward+(int)someV2.y);
				}
			}
			
			yield return new WaitForSeconds(.5f);
			
			// After summoning, the gnome turns around. The next ticks take the step-backward
			// branch toward cell -5.
			GetComponent<s_NpcParams>().isForwardGoing=(GetComponent<s_NpcParams>().isForwardGoing)?false:true;
		}
		
	}

	private bool _isInBounds(int rr,int cc)
	{
		// Accepts rows 0 to 4 and any cell from 0 up. There is no upper cell limit.
		return (rr<0 || cc<0 || rr>4) ? false : true;
	}

	private GameObject _createMobs(int currentRow,int currentCell)
	{
		// Splits on the comma character; ","[0] is that char.
		UnityScript.Lang.Array rsplit=_mobs_random.Split(","[0]);
		// The index is floor(Random.Range(0, n*25-1)/25). With n = 7 the float ranges from 0 to
		// 174, so the index is 0 to 6 with near-equal odds.
		string rsplit_single=rsplit[Mathf.FloorToInt(Random.Range(0,(rsplit.length*25f)-1) / 25f)]as string;
		
		Vector3 newCreaturePosition=Global.getVector3OfTileByRowCol(currentRow,currentCell,false,false);
		
		GameObject newGONpc=Object.Instantiate(Global.gass.Load("npc_"+rsplit_single),newCreaturePosition,Quaternion.identity) as GameObject;

		// Each configured stat replaces the prefab value. Setting life also refills life_CUR to
		// the new maximum. Floats are parsed with the invariant culture, so config values use '.'
		// as the decimal point.
		if(this._getConfigNpcsParamHelper(rsplit_single,"life")!=string.Empty){newGONpc.GetComponent<s_NpcParams>().life_MAX=int.Parse(this._getConfigNpcsParamHelper(rsplit_single,"life"));newGONpc.GetComponent<s_NpcParams>().life_CUR=newGONpc.GetComponent<s_NpcParams>().life_MAX;}
		if(this._getConfigNpcsParamHelper(rsplit_single,"damagemin")!=string.Empty){newGONpc.GetComponent<s_NpcParams>().damage_MIN=int.Parse(this._getConfigNpcsParamHelper(rsplit_single,"damagemin"));}
		if(this._getConfigNpcsParamHelper(rsplit_single,"damagemax")!=string.Empty){newGONpc.GetComponent<s_NpcParams>().damage_MAX=int.Parse(this._getConfigNpcsParamHelper(rsplit_single,"damagemax"));}
		if(this._getConfigNpcsParamHelper(rsplit_single,"speedattack")!=string.Empty){newGONpc.GetComponent<s_NpcParams>().speedAttack=float.Parse(this._getConfigNpcsParamHelper(rsplit_single,"speedattack"),System.Globalization.CultureInfo.InvariantCulture);}
		if(this._getConfigNpcsParamHelper(rsplit_single,"distanceattack")!=string.Empty){newGONpc.GetComponent<s_NpcParams>().distanceAttack=float.Parse(this._getConfigNpcsParamHelper(rsplit_single,"distanceattack"),System.Globalization.CultureInfo.InvariantCulture);}
		if(this._getConfigNpcsParamHelper(rsplit_single,"walkspeed")!=string.Empty){newGONpc.GetComponent<s_NpcParams>().walkSpeed=float.Parse(this._getConfigNpcsParamHelper(rsplit_single,"walkspeed"),System.Globalization.CultureInfo.InvariantCulture);}
		if(this._getConfigNpcsParamHelper(rsplit_single,"walkanimspeed")!=string.Empty){newGONpc.GetComponent<s_NpcParams>().walkAnimationSpeed=float.Parse(this._getConfigNpcsParamHelper(rsplit_single,"walkanimspeed"),System.Globalization.CultureInfo.InvariantCulture);};
		if(this._getConfigNpcsParamHelper(rsplit_single,"xcenteroffset")!=string.Empty){newGONpc.GetComponent<s_NpcParams>().xcenteroffset=float.Parse(this._getConfigNpcsParamHelper(rsplit_single,"xcenteroffset"),System.Globalization.CultureInfo.InvariantCulture);};
		
		// Some types read extra settings: dreven from the NPC config, jackpumpkinhead and
		// kinggnome from Global fields.
		if(rsplit_single=="dreven")
		{
			if(this._getConfigNpcsParamHelper("dreven","mushroomrow_1")!=string.Empty){newGONpc.GetComponent<s_AI_npc_Dreven>()._mushroomCasted_firstRow=int.Parse(this._getConfigNpcsParamHelper("dreven","mushroomrow_1"));}
			if(this._getConfigNpcsParamHelper("dreven","mushroomrow_2")!=string.Empty){newGONpc.GetComponent<s_AI_npc_Dreven>()._mushroomCasted_secondRow=int.Parse(this._getConfigNpcsParamHelper("dreven","mushroomrow_2"));}
		}
		if(rsplit_single=="jackpumpkinhead")
		{
		    newGONpc.GetComponent<s_AI_npc_JackPumpkinhead>()._maxNumberAttack=Global._jackpumpkinhead_numberattack_config;
		    newGONpc.GetComponent<s_AI_npc_JackPumpkinhead>()._pauseOutMin=Global._jackpumpkinhead_pauseOutMin_config;
		    newGONpc.GetComponent<s_AI_npc_JackPumpkinhead>()._pauseOutMax=Global._jackpumpkinhead_pauseOutMax_config;
		}

		// KINGGNOME
		if(rsplit_single=="kinggnome")
		{
			newGONpc.GetComponent<s_AI_npc_KingGnome>()._mobs_random=Global._kinggnome_mobsrandom_config;
		    newGONpc.GetComponent<s_AI_npc_KingGnome>()._pauseOutMin=Global._kinggnome_pauseOutMin_config;
		    newGONpc.GetComponent<s_AI_npc_KingGnome>()._pauseOutMax=Global._kinggnome_pauseOutMax_config;
		}				
		
		
		
		// The random name becomes the key in Global._mobs. If it collides with an existing name in
		// the same row, that entry is reused and overwritten.
		newGONpc.name="npc_"+(Random.Range(1111,9999).ToString()+"_"+Random.Range(1411,9599).ToString()+Random.Range(1171,9991).ToString());
		
		
		
		// старт анимацию ставим и треугольники
		// запуск определенной анимации для каждого типа
		// ------------- particles
		switch(rsplit_single)
		{
			
            // Each listed type has its own animation controller, so setStart here and
            // setIdleAnimation below are called on the matching one. Any other type uses
            // s_CreatureAnimationController.
            case "froggnome":
				
				// пассивная анимация
				newGONpc.GetComponent<s_CreatureFrogAnimationController>().setStart();
				break;
			
            case "dwarf":
				// пассивная анимация
				newGONpc.GetComponent<s_CreatureDwarfAnimationController>().setStart();
				break;

                case "dreven":
				// пассивная анимация
				newGONpc.GetComponent<s_CreatureDrevenAnimationController>().setStart();
				break;
				// jackpumpkin
			    case "jackpumpkinhead":
				    // пассивная анимация
				    newGONpc.GetComponent<s_CreatureJackPumpkinheadAnimationController>().setStart();
				    break;
				    

                // kinggnome
                case "kinggnome":
				    // пассивная анимация
				    newGONpc.GetComponent<s_CreatureKingGnomeAnimationController>().setStart();
				    break;


			default:
				// пассивная анимация
				newGONpc.GetComponent<s_CreatureAnimationController>().setStart();
				break;
		}
		
		newGONpc.transform.Rotate(0,270,0);
		
		
		
		
		// The spawn cell becomes cellForward, with cellBackward one cell lower, matching the
		// layout calculateCurrentCells keeps.
		newGONpc.GetComponent<s_NpcParams>().cellForward=currentCell;
		newGONpc.GetComponent<s_NpcParams>().cellBackward=currentCell-1;
		newGONpc.GetComponent<s_NpcParams>().row=currentRow;
		newGONpc.GetComponent<s_NpcParams>().isMoving=true;
		// The etalon values keep the base speeds, so slow effects can restore them later.
		newGONpc.GetComponent<s_NpcParams>().etalonWalkAnimationSpeed=newGONpc.GetComponent<s_NpcParams>().walkAnimationSpeed;
		newGONpc.GetComponent<s_NpcParams>().etalonWalkSpeed=newGONpc.GetComponent<s_NpcParams>().walkSpeed;
		
		// The slowed speeds are the base speeds reduced by Global._icetower_percentslowage
		// percent. For example, walkSpeed 2 with a 30 percent slow gives 1.4.
		newGONpc.GetComponent<s_NpcParams>().someFreezeWalkAnimationSpeed=newGONpc.GetComponent<s_NpcParams>().walkAnimationSpeed - (newGONpc.GetComponent<s_NpcParams>().walkAnimationSpeed*Global._icetower_percentslowage/100f);
		newGONpc.GetComponent<s_NpcParams>().someFreezeWalkSpeed=newGONpc.GetComponent<s_NpcParams>().walkSpeed - (newGONpc.GetComponent<s_NpcParams>().walkSpeed*Global._icetower_percentslowage/100f);
		
		// пассивная анимация
		switch(rsplit_single)
		{
			case "froggnome":
				
				// пассивная анимация
				newGONpc.GetComponent<s_CreatureFrogAnimationController>().setIdleAnimation();
				break;
			
            case "dwarf":
				// пассивная анимация
				newGONpc.GetComponent<s_CreatureDwarfAnimationController>().setIdleAnimation();
				break;

                case "dreven":
				// пассивная анимация
				newGONpc.GetComponent<s_CreatureDrevenAnimationController>().setIdleAnimation();
				break;
			
				// jackpumpkin
			    case "jackpumpkinhead":
				    // пассивная анимация
				    newGONpc.GetComponent<s_CreatureJackPumpkinheadAnimationController>().setIdleAnimation();
				    break;
				    

                    // kinggnome
                case "kinggnome":
				    // пассивная анимация
				    newGONpc.GetComponent<s_CreatureKingGnomeAnimationController>().setIdleAnimation();
				    break;


			default:
				// пассивная анимация
				newGONpc.GetComponent<s_CreatureAnimationController>().setIdleAnimation();
				break;
		}

		// начало автоматического режима
		Global.globalBus.SendMessage("c_GameController_NpcClassDistribution_command_BeginBeAutomaticBoy",newGONpc);

		// заполним глобальную таблицу существ
		if (!(Global._mobs[currentRow.ToString()] as System.Collections.Hashtable).ContainsKey(newGONpc.name))
		{
			(Global._mobs[currentRow.ToString()] as System.Collections.Hashtable).Add(newGONpc.name, new System.Collections.Hashtable());
		}
		(((Global._mobs[currentRow.ToString()] as System.Collections.Hashtable)[newGONpc.name] as System.Collections.Hashtable) as System.Collections.Hashtable)["hash"] 
			= new System.Collections.Hashtable {{"type",rsplit_single},{"formation",0},{"isHuge",false},{"wpause","20"},};

		((Global._mobs[currentRow.ToString()] as System.Collections.Hashtable)[newGONpc.name] as System.Collections.Hashtable)["go"]=newGONpc;

		// добавим в группу удалятора
		Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP",new UnityScript.Lang.Array{"newbattlenpcs",newGONpc});
        
		// таблица барабанщиков
		if (rsplit_single == "wooddrummer")
		{
			// Each wooddrummer summoned pushes one entry onto Global._drummersLive.
			Global._drummersLive.Push(true);
		}
		
		
		// Always returns null; the call site ignores the result.
		return null;
	}

	private void makeStepForward()
	{
		GetComponent<s_NpcParams>().isMoving=true;
		
		iTween.Stop(this.gameObject);
		
		// Targets the next tile, cellForward+1, or the current tile when isScared. The tween runs
		// from wherever the gnome stands now.
		int rowv=GetComponent<s_NpcParams>().row;
		int colv=GetComponent<s_NpcParams>().cellForward;
		
		// --------------------
		Vector3 someV3=Global.getVector3OfTileByRowCol(rowv,colv + (this.GetComponent<s_NpcParams>().isScared ? 0 : 1),false,false);
		
		float someDist=Vector3.Distance(someV3,this.gameObject.transform.position);
		
		this.gameObject.transform.LookAt(new Vector3(someV3.x,this.gameObject.transform.position.y,someV3.z));
		
		iTween.MoveTo(this.gameObject,new Hashtable {{"x",someV3.x},{"y",someV3.y},{"z",someV3.z},{"time",someDist*(1f/(GetComponent<s_NpcParams>().walkSpeed*1f))},{"delay",0},{"easetype","linear"}});
		
		// животное жива ?		
		if(! GetComponent<s_NpcParams>().isDead)
		{
			GetComponent<s_CreatureKingGnomeAnimationController>().setWalkAnimation();
		}			
		// ------------------		
	}

	private void makeStepBackward()
	{
		GetComponent<s_NpcParams>().isMoving=true;
		
		iTween.Stop(this.gameObject);
		
		// Mirror of makeStepForward: it targets cellForward-1, or stays on the same tile when
		// scared.
		int rowv=GetComponent<s_NpcParams>().row;
		int colv=GetComponent<s_NpcParams>().cellForward;
		
		// --------------------
		Vector3 someV3=Global.getVector3OfTileByRowCol(rowv,colv - (this.GetComponent<s_NpcParams>().isScared ? 0 : 1),false,false);
		float someDist=Vector3.Distance(someV3,this.gameObject.transform.position);
		
		this.gameObject.transform.LookAt(new Vector3(someV3.x,this.gameObject.transform.position.y,someV3.z));
		
		iTween.MoveTo(this.gameObject,new Hashtable {{"x",someV3.x},{"y",someV3.y},{"z",someV3.z},{"time",someDist*(1f/(GetComponent<s_NpcParams>().walkSpeed*1f))},{"delay",0},{"easetype","linear"}});
		
		// животное жива ?		
		if(! GetComponent<s_NpcParams>().isDead)
		{
			GetComponent<s_CreatureKingGnomeAnimationController>().setWalkAnimation();
		}			
		// ------------------		
	}

	/// <summary>
	/// определяет новые клетки переднего и заднего пути
	/// </summary>
	private void calculateCurrentCells()
	{
		int caltest;

		// The cell is computed from the position shifted by xcenteroffset toward the front. The
		// offset is subtracted when walking forward and added when walking backward, so the
		// leading edge decides the cell.
		caltest=Global.getCellByVector3(new Vector3(this.gameObject.transform.position.x-GetComponent<s_NpcParams>().xcenteroffset*(GetComponent<s_NpcParams>().isForwardGoing ? 1 : -1),this.gameObject.transform.position.y,this.gameObject.transform.position.z),false);

		// Only on a cell change is the old forward cell pushed into cellBackward and the emerald
		// table scanned.
		if(caltest!=GetComponent<s_NpcParams>().cellForward)
		{
			// сменилась клетка
			GetComponent<s_NpcParams>().cellBackward=GetComponent<s_NpcParams>().cellForward;

			// check emerald
			foreach(DictionaryEntry ent in Global._battleEmeraldBotles)
			{
				// A bottle counts only if it still exists and its child "mesh" s_EmeraldParams
				// matches the new cell and the gnome's row.
				if((ent.Value as GameObject)!=null && (ent.Value as GameObject).transform.Find("mesh").GetComponent<s_EmeraldParams>().cell==caltest  && (ent.Value as GameObject).transform.Find("mesh").GetComponent<s_EmeraldParams>().row==GetComponent<s_NpcParams>().row)
				{
					// ну привет, малыш
					GetComponent<s_NpcParams>().cellForward=caltest;
					// Picking up an emerald turns the gnome backward and sets isEmerald.
					// getToDeath reads isEmerald to drop the emerald back.
					GetComponent<s_NpcParams>().isForwardGoing=false;
					GetComponent<s_NpcParams>().isEmerald=true;
					
					// положим изумруд на спину
					
					_someEmerald=Object.Instantiate(Global.gass.Load("common_emerald"),Vector3.zero,Quaternion.identity) as GameObject;
					// The carried emerald is a child model 6 units above the gnome. It moves with
					// the gnome until getToDeath destroys it.
					_someEmerald.transform.parent=this.gameObject.transform;
					_someEmerald.transform.localPosition=new Vector3(0,6,0);		
					
					GetComponent<s_NpcParams>().cellForward=caltest;
					

					// удалим взятый изумруд
					Object.Destroy(ent.Value as Object);
					
					// Only the first matching bottle is taken per cell change.
					break;
				}
			}
			
		}
		
		// Assigned every call, whether or not the cell changed.
		GetComponent<s_NpcParams>().cellForward=caltest;		
		
	}
	
	public void Update()
	{
		// Once dead, none of this runs. Only the coroutines already running continue.
		if(! GetComponent<s_NpcParams>().isDead)
		{
			// level 2 чит
			if(Global._isTutorial_woodsoldier_stop)
			{
				// While the tutorial stop flag is set, the gnome is held idle and nothing below
				// runs.
				iTween.Stop(this.gameObject);
				GetComponent<s_CreatureKingGnomeAnimationController>().setIdleAnimation();
				return;
			}

			// death
			if((Time.time-deathCheckTime)>0.2f)
			{
				// Life is checked every 0.2 s. getToDeath sets isDead before its first yield, so
				// the check above stops it from being started twice.
				if(GetComponent<s_NpcParams>().life_CUR<=0)
				{
					StartCoroutine(getToDeath());
				}
				
				deathCheckTime=Time.time;
			}
	
			
			// автоматизация
			if(isAutomaticMode && !isDroppingHand && !_isMushroomCastingRightNow)
			{
				// время срабатывать
				if((Time.time-lastAutomaticMashineTime)>automaticMashineIntervalReal)
				{
					// конечный автомат
					this.aiStateMashine();
					
					lastAutomaticMashineTime=Time.time;
				}
			
				// время атаковать после интервала отработал ?
				if(!creatureCanAttack && ((Time.time-creatureCanAttackTime)>(GetComponent<s_NpcParams>().speedAttack+GetComponent<s_CreatureKingGnomeAnimationController>().animationt["attack"].length)))
				{
					// можно атаковать
					creatureCanAttack=true;
					// The cooldown re-arms after speedAttack plus the attack clip length:
					// speedAttack 2 with a 1.2 s clip gives 3.2 s. Like the state machine, this
					// check runs only in automatic mode without a drop or summon in progress, so
					// the cooldown waits while those are on.
					creatureCanAttackTime=Time.time;
				}
			}
		}
	}
		
	
	// получен ( hhh ) удар
	public IEnumerator s_AI_npc_KingGnome_command_gethitstrike(bool isCrit)
	{
		// статус обработки упал в false
		// заморожен статус ?
		if(!isFreezed && !isUnderStrike && !isDroppingHand)
		{
			// Only one hit reaction runs at a time, and none while frozen or dropping the hand.
			// Automatic mode and movement stop for the length of the hit clip.
			isUnderStrike=true;
			GetComponent<s_NpcParams>().isMoving=false;
			this.s_AI_npc_KingGnome_command_StopBeAutomaticBoy();

			iTween.Stop(this.gameObject);
			
			if(isCrit)
			{
				GetComponent<s_CreatureKingGnomeAnimationController>().StartCoroutine(GetComponent<s_CreatureKingGnomeAnimationController>().setHitAnimation());
				float realanimlengthFULL=GetComponent<s_CreatureKingGnomeAnimationController>().animationt["hit"].length;
				if(someFreezeStack.length>0)
				{
					realanimlengthFULL=Global.addPercentOfNumber(realanimlengthFULL,Global._icetower_percentslowage);
				}
				// A crit waits the full hit clip minus 0.6 s. When the slow stack is not empty,
				// both the clip length and the 0.6 are passed through Global.addPercentOfNumber
				// with the ice-tower percentage.
				yield return new WaitForSeconds(realanimlengthFULL-(someFreezeStack.length <=0 ? 0.6f : Global.addPercentOfNumber(0.6f,Global._icetower_percentslowage)));
			}
			else
			{
				GetComponent<s_CreatureKingGnomeAnimationController>().StartCoroutine(GetComponent<s_CreatureKingGnomeAnimationController>().setHitShortAnimation());
				float realanimlengthSHORT=GetComponent<s_CreatureKingGnomeAnimationController>().animationt["hitshort"].length;
				if(someFreezeStack.length>0)
				{
					realanimlengthSHORT=Global.addPercentOfNumber(realanimlengthSHORT,Global._icetower_percentslowage);
				}
				yield return new WaitForSeconds(realanimlengthSHORT);	
			}


			// Resuming is skipped if a freeze began during the wait; the freeze coroutine resumes
			// the gnome itself.
			if(!isFreezed)
				this.s_AI_npc_KingGnome_command_BeginBeAutomaticBoy();

			
			if(!isFreezed)
			GetComponent<s_NpcParams>().isMoving=true;						
            
			// A further 0.7 s, adjusted the same way when slowed, passes before isUnderStrike
			// clears, so a new hit cannot restart the reaction at once.
			yield return new WaitForSeconds((someFreezeStack.length <=0 ? 0.7f : Global.addPercentOfNumber(0.7f,Global._icetower_percentslowage)));
			
			if(!isFreezed)
				GetComponent<s_NpcParams>().isMoving=true;
			
			isUnderStrike=false;	

		}	
	}

	// dropoff
	public IEnumerator s_AI_npc_KingGnome_command_dropoffhand()
	{
		// замороженный не дропается
		if(!isFreezed)
		{
			// статус обработки упал в false
			
			GetComponent<s_NpcParams>().isMoving=false;
			// isDroppingHand blocks both Update's state machine and new hit reactions until the
			// drop finishes.
			isDroppingHand=true;
			
			// аи старт погасить
			this.s_AI_npc_KingGnome_command_StopBeAutomaticBoy();
			
			// Nothing in this class sets hasHand back to true, so from here on the state machine
			// only runs its single-target half.
			this.hasHand=false;
			
			iTween.Stop(this.gameObject);
			
			// --------------
			
			// fx
			GetComponent<s_CreatureKingGnomeAnimationController>().StartCoroutine(GetComponent<s_CreatureKingGnomeAnimationController>().setDestroyAnimation(someFreezeStack.length));
			// time 2 take
			float realanimlength=GetComponent<s_CreatureKingGnomeAnimationController>().animationt["tankdeath"].length;
			if(someFreezeStack.length>0)
			{
				realanimlength=Global.addPercentOfNumber(realanimlength,Global._icetower_percentslowage);
			}
			// The wait is the tankdeath clip minus 0.6 s, with both values adjusted by
			// Global.addPercentOfNumber when the slow stack is not empty.
			yield return new WaitForSeconds(realanimlength-(someFreezeStack.length <=0 ? 0.6f : Global.addPercentOfNumber(0.6f,Global._icetower_percentslowage)));
			
			
			// ---------------
			
			
			// статус обработки
			this.s_AI_npc_KingGnome_command_BeginBeAutomaticBoy();
			
			// Unlike the hit handler, automatic mode restarts above even if frozen; only movement
			// waits for the freeze to end.
			if(!isFreezed)
				GetComponent<s_NpcParams>().isMoving=true;			
            
			yield return new WaitForSeconds((someFreezeStack.length <=0 ? 0.7f : Global.addPercentOfNumber(0.7f,Global._icetower_percentslowage)));
			
			if(!isFreezed)
				GetComponent<s_NpcParams>().isMoving=true;
			
			isDroppingHand=false;
			
			// After the drop, the flame and smoke children are removed and the gnome is set to
			// walk forward toward the targets.
			this._offEmmitersOnTank();		
			
			GetComponent<s_NpcParams>().isForwardGoing=true;
		}
			
	}
	
	private void _offEmmitersOnTank()
	{
		// Each named child is destroyed immediately if the hierarchy search finds it. Missing
		// children are skipped.
		GameObject flamethrower=Global.TraverseHierarchy(this.transform,"FIREBUM");
		
		if(flamethrower!=null)
		Object.DestroyImmediate(flamethrower);
		
		
		GameObject flare=Global.TraverseHierarchy(this.transform,"FX_FlamethrowerFlare");
		
		if(flare!=null)
		Object.DestroyImmediate(flare);			
			
		
		GameObject smokethrower=Global.TraverseHierarchy(this.transform,"smoke");
		
		if(smokethrower!=null)
		Object.DestroyImmediate(smokethrower);
		
	}
	
	// дц
	private IEnumerator getToDeath()
	{
		// Set first, so Update stops all AI work and the death check cannot start this coroutine
		// again.
		GetComponent<s_NpcParams>().isDead=true;
		GetComponent<s_NpcParams>().isMoving=false;
		
		// emerald check
		if(_someEmerald!=null)
			Object.DestroyImmediate(_someEmerald);
		
		// check emerald
		if((GetComponent<s_NpcParams>().isEmerald) && ! System.Convert.ToBoolean(Global._emeraldsSteps[GetComponent<s_NpcParams>().row.ToString()]))
		{
			// создаем
			GameObject someEmerald=Object.Instantiate(Global.gass.Load("common_emeraldback"),new Vector3(41 - GetComponent<s_NpcParams>().cellForward*4, 0.4f, 23 - GetComponent<s_NpcParams>().row*4),Quaternion.identity) as GameObject;   
			(someEmerald.transform.Find("mesh").GetComponent<s_EmeraldParams>()).row=GetComponent<s_NpcParams>().row;
			(someEmerald.transform.Find("mesh").GetComponent<s_EmeraldParams>()).cell=GetComponent<s_NpcParams>().cellForward;
			// A carried emerald is dropped back only if this row's entry in Global._emeraldsSteps
			// is false. It is placed at x = 41 - cell*4, z = 23 - row*4; cell 2 in row 1 gives
			// (33, 0.4, 19).
			someEmerald.name="emerald_"+(Random.Range(1111,9999).ToString()+"_"+Random.Range(1111,9999).ToString());
			
			Global._battleEmeraldBotleHoverToons.Add(someEmerald.name,someEmerald.transform.Find("mesh").gameObject.GetComponent<s_EmeraldHoverToon>());

			// добавим в группу удалятора
			Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP",new UnityScript.Lang.Array{"newbattleemerald",someEmerald});
			
			// Registering the dropped bottle in Global._battleEmeraldBotles lets
			// calculateCurrentCells of any NPC running that method pick it up again.
			Global._battleEmeraldBotles.Add(someEmerald.name,someEmerald);

			
			// дропнули изумруд на battle
			Global.globalBus.SendMessage("c_GameController_Battle_dropEmeraldTutorial",someEmerald);
		}
		
		
		if(this.gameObject!=null)
		{			
			// A freeze sets animation speed to 0. Resetting it to 1 lets the death clip play at
			// normal speed.
			this.isFreezed=false;
			GetComponent<s_CreatureKingGnomeAnimationController>().setSpeedForAnimations(1);			
		}
		
		iTween.Stop(this.gameObject);
		
		// анимация смерти
		GetComponent<s_CreatureKingGnomeAnimationController>().setDeathAnimation();
		
		// The death clip plays in full, plus 1 s, before the body is taken out of the row table.
		yield return new WaitForSeconds(GetComponent<s_CreatureKingGnomeAnimationController>().animationt["death"].length+1);
		
		// убрали bspdummy
		GameObject somebspGO=Global.TraverseHierarchy(this.transform,"bspdummy");
		
		if(somebspGO!=null)
		Object.DestroyImmediate(somebspGO);



		// снимаем запись
		(Global._mobs[GetComponent<s_NpcParams>().row.ToString()] as System.Collections.Hashtable).Remove(this.gameObject.name);

		// The entry was removed from the row table 3 s earlier, so targeting code no longer finds
		// this gnome while the body remains.
		yield return new WaitForSeconds(3);
				

		// on timer destory();
		Global.AnimationDeathWaiterDestroyer(this.gameObject,5);

		// destroy test
		if(test_tile1!=null)
			Object.DestroyImmediate(test_tile1);
		if(test_tile2!=null)
			Object.DestroyImmediate(test_tile2);

	}		

    #region /////// freeze monoplatform spell
    /// <summary>
    /// Hard freeze for spellhash["duration"] seconds, parsed with the invariant culture. It sets
    /// isFreezed and isFrozen, stops animation, movement and automatic mode, and attaches an effect
    /// to the HITPOINT child.
    /// </summary>
    public IEnumerator s_AI_npc_KingGnome_SPELL_spellfreezing(System.Collections.Hashtable spellhash)
    {
        if (this.gameObject != null && !GetComponent<s_NpcParams>().isDead)
        {
            isFreezed = true;
            GetComponent<s_NpcParams>().isFrozen = true;
            freezeSpellCount++;


            GameObject someFreezeFX = Object.Instantiate(Global.gass.Load("spells_spellfreezing"), this.transform.position, Quaternion.identity) as GameObject;
            someFreezeFX.transform.parent = Global.TraverseHierarchy(this.transform, "HITPOINT").transform;
            someFreezeFX.transform.localPosition = Vector3.zero;
            someFreezeFX.transform.localEulerAngles = Vector3.zero;
            someFreezeFX.transform.localScale = new Vector3(1, 1, 1);
			

            //protect walkstate monoplatform
            float wts = GetComponent<s_NpcParams>().walkAnimationSpeed;
            // The walk animation speed is read before the animations are stopped, and it is
            // restored at thaw time.
            GetComponent<s_CreatureKingGnomeAnimationController>().setSpeedForAnimations(0);
            
            //протектим walking state
            GetComponent<s_NpcParams>().isMoving = false;


            // откл command
            this.s_AI_npc_KingGnome_command_StopBeAutomaticBoy();
			
			// стопаем tweener по любому
			iTween.Stop(this.gameObject);
            // ----
            
            yield return new WaitForSeconds(float.Parse(spellhash["duration"] as string, System.Globalization.CultureInfo.InvariantCulture));
            // If another freeze began during this one, the counter stays above 0. This call then
            // only fades its own effect and leaves the gnome frozen for the later spell to thaw.
            freezeSpellCount--;
            if (freezeSpellCount > 0)
            {
                if (someFreezeFX != null) Global.TurnOffEmittersHierarchy(someFreezeFX.transform);
                if (someFreezeFX != null) Global.WaiterDestroyer(someFreezeFX, 10);
                yield break;
            }


            // A sleeping gnome stays stopped: movement, isFreezed and automatic mode are restored
            // only when isSlept is false.
            if (!GetComponent<s_NpcParams>().isSlept) GetComponent<s_NpcParams>().isMoving = true;

            // back
            if (this.gameObject != null)
            {
                // сбиваем заморозку
                if (!GetComponent<s_NpcParams>().isSlept) isFreezed = false;

                // isFrozen clears on thaw even while asleep, but isFreezed does not.
                GetComponent<s_NpcParams>().isFrozen = false;

                //возвращаем стейт хотьбы
                GetComponent<s_CreatureKingGnomeAnimationController>().setSpeedForAnimations(wts);

                // возврат command
                if (!GetComponent<s_NpcParams>().isSlept) this.s_AI_npc_KingGnome_command_BeginBeAutomaticBoy();


					
            }

            // убираем огонь тоже
            if (someFreezeFX != null)
            {
                Global.TurnOffEmittersHierarchy(someFreezeFX.transform);
            }

            // удаляем огонь тоже
            if (someFreezeFX != null)
            {
                Global.WaiterDestroyer(someFreezeFX, 10);
            }

        }
    }
    #endregion

    #region slow
	/// <summary>
	/// Tower slow, skipped while hard-frozen. Each call pushes one entry onto someFreezeStack. It
	/// swaps in the slowed animation and walk speeds for duration seconds, then pops its entry.
	/// </summary>
	public IEnumerator s_AI_npc_KingGnome_TOWER_somefreeze(float duration)
	{
		// еще можно заморозить ?
		if(this.gameObject!=null && !GetComponent<s_NpcParams>().isDead && !isFreezed)
		{
			// добавили в стак замерзшего
			someFreezeStack.Push(true);
			
			GameObject someFreezeFX=Object.Instantiate(Global.gass.Load("spells_spellfreezing"),this.transform.position,Quaternion.identity) as GameObject;
			someFreezeFX.transform.parent=Global.TraverseHierarchy(this.transform,"HITPOINT").transform;
			someFreezeFX.transform.localPosition=Vector3.zero;
			someFreezeFX.transform.localEulerAngles=Vector3.zero;
			someFreezeFX.transform.localScale=new Vector3(1,1,1);
			
			// Uses the slowed speeds precomputed when the mob was created.
			GetComponent<s_CreatureKingGnomeAnimationController>().setSpeedForAnimations(GetComponent<s_NpcParams>().someFreezeWalkAnimationSpeed);
			GetComponent<s_NpcParams>().walkSpeed=GetComponent<s_NpcParams>().someFreezeWalkSpeed;
			
			yield return new WaitForSeconds(duration);

			// if exist this game object
			someFreezeStack.Pop();
			
			if(this.gameObject!=null)
			{
				// Base speeds are restored only when the last slow ends. The animation speed is
				// left alone while hard-frozen, because the freeze spell restores it.
				if(someFreezeStack.length<=0)
				{
					if(!isFreezed)
						GetComponent<s_CreatureKingGnomeAnimationController>().setSpeedForAnimations(GetComponent<s_NpcParams>().etalonWalkAnimationSpeed);
					GetComponent<s_NpcParams>().walkSpeed=GetComponent<s_NpcParams>().etalonWalkSpeed;
				}
			}
			
			// УБИРАЕМ FX замораживания
			if(someFreezeFX!=null)
			Global.TurnOffEmittersHierarchy(someFreezeFX.transform);
			
			// удаляем заморозку
			if(someFreezeFX!=null)
			Global.WaiterDestroyer(someFreezeFX,10);				
		}		
	}
    #endregion
}
