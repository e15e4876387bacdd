using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class s_AI_tower_FlameThrower : MonoBehaviour
{
	public bool creatureCanAttack =true;		
	private float creatureCanAttackTime;	
	public float automaticMashineIntervalMin=0.5f;	
	public float automaticMashineIntervalMax=0.5f;
	private bool isAutomaticMode;
	private float lastAutomaticMashineTime;
	private float automaticMashineIntervalReal;
	private UnityScript.Lang.Array _aiCurrentTargetsArray;
	private float deathCheckTime;
	private bool _isCurrentAttackForTargetFinal =true; 
	
	public virtual void Start ()            
    {	
        creatureCanAttackTime = Time.time;
		deathCheckTime =Time.time;
    }	
	
	public virtual void s_AI_tower_FlameThrower_command_BeginBeAutomaticBoy()//this - is a signal
    { 
		// The interval is picked once per start. With the default 0.5/0.5 it is always 0.5 s.
		automaticMashineIntervalReal = UnityEngine.Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);	
		isAutomaticMode = true;
		lastAutomaticMashineTime = Time.time;
	}   
	
    public virtual void s_AI_tower_FlameThrower_command_StopBeAutomaticBoy()////this - is a signal
    {			
        isAutomaticMode = false;
		lastAutomaticMashineTime = Time.time;
    }
		
	IEnumerator aiStateMashine()////private	
    {
		_aiCurrentTargetsArray = getOnDistanceEnemyForDamaging();	
		
		if(_aiCurrentTargetsArray.length >0 && creatureCanAttack==true)					
			{
				//звук животного перед нападением
				Global._playSound(this.gameObject, "sound_obj_towers_flamethrower_attack");
				
				float attakWait = this.GetComponent<s_CardAnimationDistribution>().setAnimation("attack");	
				// Both flags are cleared before the first yield. Otherwise Update could re-arm
				// creatureCanAttack while this attack is still running.
				creatureCanAttack =false;
				_isCurrentAttackForTargetFinal =false;				
				yield return new WaitForSeconds(0.4f); 			
				
				//иммитация огня на поле - нетера эффекты для урона
				UnityScript.Lang.Array maskFire = new UnityScript.Lang.Array(new Vector2[]{new Vector2(0,-1),new Vector2(0,-2),new Vector2(0,-3),new Vector2(0,-4)});
				
				foreach(Vector2 someRRCC in maskFire)//как найти обьекты в пространстве - перебор
				{
					StartCoroutine(s_AI_tower_FlameThrower_command_makeFireEffectOnTheField(Global.getVector3OfTileByRowCol( Mathf.FloorToInt(someRRCC.x + this.GetComponent<s_CardParams>().row),Mathf.FloorToInt(someRRCC.y + this.GetComponent<s_CardParams>().cell) , false,false)));				
				}	
				
				//цикл попаданий для существ в линии - зона урона
				Global._playSound(this.gameObject, "sound_obj_towers_flamethrower_hit");
				// Every enemy found in range is damaged once per attack, not just the nearest.
				foreach(GameObject someTargGo in _aiCurrentTargetsArray)		
				{
					s_AI_tower_FlameThrower_command_makeDamageForCurrentTarget(someTargGo);
				}
				
				yield return new WaitForSeconds(2f);  //так как он стреляет в первый ряд - ожидание - пока не перезарядится
				// The tower can die during the 2-second wait, so idle is set only if it is still
				// alive.
				if(!this.GetComponent<s_CardParams>().isDead)
				{
					this.GetComponent<s_CardAnimationDistribution>().setAnimation("idle");
				}
				
				// The speedAttack cooldown in Update is counted from the end of the attack, not
				// its start.
				creatureCanAttackTime = Time.time;
				_isCurrentAttackForTargetFinal =true;				 
			}
				
		 // This resets the timer again after any waits, so the next tick is measured from when
		 // this run ended.
		 automaticMashineIntervalReal = UnityEngine.Random.Range(automaticMashineIntervalMin, automaticMashineIntervalMax);
		 lastAutomaticMashineTime = Time.time;					
	}

    public virtual void Update()//public       
    {	
        if (!isAutomaticMode || this.GetComponent<s_CardParams>().isDead)
        {
            //actions not for this creature
        }
        else
        {		
			if(Time.time - lastAutomaticMashineTime > automaticMashineIntervalReal)
			{
				// A new run may start while an earlier one is still waiting. Only
				// creatureCanAttack keeps them from overlapping.
				StartCoroutine(aiStateMashine());	
				lastAutomaticMashineTime = Time.time;
			}
			
			//если вдруг нет врага но стоит на месте то сделай бит
			if(Time.time - creatureCanAttackTime > this.GetComponent<s_CardParams>().speedAttack && _isCurrentAttackForTargetFinal==true)
			{
				creatureCanAttack = true;//возможность атаки для зверя - можно атаковать - этот параметр контролирует можно ли делать удар по врагам или нельзя
         		creatureCanAttackTime = Time.time;
			}

			//добивание урона нанесенного простой способностью самого существ долгоиграющей ошибкой
			if(Time.time - deathCheckTime > 0.2f)
			{
				// Health is polled every 0.2 s. getToDeath sets isDead at once, so Update stops
				// before a second death coroutine can start.
				if(this.GetComponent<s_CardParams>().life_CUR <=0){
					StartCoroutine(getToDeath() );
				}
				deathCheckTime = Time.time;
			}		
        }
    }
	
    public virtual void s_AI_tower_FlameThrower_command_GotMonkey()////public		
    {	
		this.GetComponent<s_CardParams>().isDead = true;		
		
		// The key format row_cell must match the one used when the tower is removed in getToDeath.
		Global._towers.Remove(this.GetComponent<s_CardParams>().row+"_"+this.GetComponent<s_CardParams>().cell);
    }
	
	IEnumerator getToDeath()
	{
		this.GetComponent<s_CardParams>().isDead = true;		
		yield return new WaitForSeconds(this.GetComponent<s_CardAnimationNoBone>().setAnimation("death")+0.3f);
        // Unity defers Destroy to the end of the frame, so the components are still readable on
        // the next line.
        GameObject.Destroy(this.gameObject);						
		
		Global._towers.Remove(this.GetComponent<s_CardParams>().row+"_"+this.GetComponent<s_CardParams>().cell);//важно - если башня умерла то нужно ее удалить из порядка расчета свич больше нет предметов на этом месте		
	}	
	
	public virtual UnityScript.Lang.Array getOnDistanceEnemyForDamaging()//перебор только в строке, где стоит башня
	{		
		UnityScript.Lang.Array onDistEnem= new UnityScript.Lang.Array();		
		
		// Only the tower's own row is scanned. Global._mobs is keyed by the row as a string.
		Hashtable rowMobHash = ((Global._mobs[this.GetComponent<s_CardParams>().row.ToString()]) as Hashtable);          
		UnityScript.Lang.Array resOnDistEnem =this.getOnDistanceEnemyForDamagingSub(rowMobHash, true);//запускаем сетку с тру - чтобы знать что мы ищем в первом ряду только
		
		onDistEnem = onDistEnem.Concat(resOnDistEnem);
		
		return onDistEnem;
	}
	
	private UnityScript.Lang.Array getOnDistanceEnemyForDamagingSub(Hashtable rowMobHash,bool isCenter)
	{		
		UnityScript.Lang.Array results = new UnityScript.Lang.Array();
		
		int maxMobCell = -2;
		// This sets the near edge of the range four cells in front of the tower.
		int vLightTowerLineOfCell = this.GetComponent<s_CardParams>().cell - 4; //есть правая сторона экрана для этого минус 4 - передняя линия поля			
		
		foreach(System.Collections.DictionaryEntry valHash in rowMobHash)
		{
			int 	cellForward 	= ((((valHash.Value as Hashtable)["go"]) as GameObject).GetComponent<s_NpcParams>() as s_NpcParams).cellForward;				
			bool 	isDead 			= ((((valHash.Value as Hashtable)["go"]) as GameObject).GetComponent<s_NpcParams>() as s_NpcParams).isDead == true;   
			
			bool 	typeBitch		=  ((((valHash.Value as Hashtable)["go"]) as GameObject).GetComponent<s_NpcParams>() as s_NpcParams).label == "ozmonkey";  						
			bool 	typeDwarf		=  ((((valHash.Value as Hashtable)["go"]) as GameObject).GetComponent<s_NpcParams>() as s_NpcParams).label == "dwarf";   
			bool 	iSDwarfInTheAir =false;
			// The flag is set only when _isDwarfOnTheGround is true, so a dwarf counts as a target
			// only while it is on the ground.
			if(typeDwarf &&  ((((valHash.Value as Hashtable)["go"]) as GameObject).GetComponent<s_AI_npc_Dwarf>() as s_AI_npc_Dwarf)._isDwarfOnTheGround == true		){
				iSDwarfInTheAir =true;//гном на земле - его можно трогать палеттке
			}	
			
									
			//если гном в воздухе то палетка его не видет а на обезьяну насрать		
			if(!typeDwarf || (typeDwarf == true && iSDwarfInTheAir != false) ){//цель видна башне только если это не гном или гном на земле					
					// Targets must be alive, not "ozmonkey", and have cellForward between max(-1,
					// cell-4) and the tower's cell, inclusive. For example, a tower at cell 6 hits
					// cells 2 to 6, and a tower at cell 2 hits cells -1 to 2.
					if( (isCenter == true && typeBitch == false)&&   //если обезьяна вообще то это войнишка - не интерес и не пытаемся дамажить
					  isDead==false &&
					  cellForward <= this.GetComponent<s_CardParams>().cell &&
					  cellForward > maxMobCell &&
					  cellForward >= -1 &&
					  cellForward >= vLightTowerLineOfCell) //если линия башни не настоящая линия существа - это причина по которой башня может сдуру выбирать не тех существ			
					{
							results.Push((valHash.Value as Hashtable)["go"] as GameObject);
					}
			}
		}
		return results;
	}

	public virtual IEnumerator s_AI_tower_FlameThrower_command_makeFireEffectOnTheField( Vector3 pos)//публиыный сабж
    {
			 GameObject spellBumGO = (GameObject)Instantiate(Global.gass.Load("spells_flamethrower_explosion")
													    ,pos	
													    ,Quaternion.identity); 
					 
		 Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP",new UnityScript.Lang.Array(new object[]{ "newbattleeffects", spellBumGO}));			 

 		 if(spellBumGO != null)
		 {	
			Global.WaiterDestroyer(spellBumGO,8);
		 }
		
		yield return new WaitForSeconds(2.5f);  //ожидаем - штоб эиекты потухли на сцене вмешается эффект в поле
		
		// The object may already be gone by now, because it is also handed to WaiterDestroyer and
		// the destroy controller.
		if(spellBumGO != null)		
		{		
			// Emitters are switched off at 2.5 s so the particles fade out before the 8-second
			// destroy.
			Global.TurnOffEmittersHierarchy(spellBumGO.transform);//это полное убийство эффекта				
		}	
    }	
	
	public virtual void s_AI_tower_FlameThrower_command_makeDamageForCurrentTarget( GameObject _someTargGo )
    {
		 if(_someTargGo != null && _someTargGo!= null)
		 {
				int _newDamage = Mathf.FloorToInt( UnityEngine.Random.Range(this.GetComponent<s_CardParams>().damage_MIN,this.GetComponent<s_CardParams>().damage_MAX));
				_newDamage = Global.increaseDamageForSpellCallToArms(_newDamage);//спелл даст криминальный урон
				  				
				
				
				bool 	critHit = Global._calculateCritHit(this.GetComponent<s_CardParams>()._chanceForCritToHealthNpc
												, this.GetComponent<s_CardParams>()._chanceForCritToIllNpc
												, _someTargGo.GetComponent<s_NpcParams>().life_CUR, _someTargGo.GetComponent<s_NpcParams>().life_MAX);
				
				//если цель не башня!! а крипта зомбака обезьяна или гном (его в два раза усиленным щитом убивает! а как его не улучшать мы убиваем)								
				_someTargGo.GetComponent<s_NpcParams>().life_CUR = _someTargGo.GetComponent<s_NpcParams>().life_CUR - _newDamage;//но если цель е хватает чтобы шить - то делается сброс на сторону самой цели кто там только не пашет при стрельбе(тот же гном может вобще убить луч и достигнуть башни палетки)
										
				Global.globalBus.SendMessage("c_GameController_NpcClassDistribution_command_TOWER_strikevisualty",new UnityScript.Lang.Array(new object[]{critHit, _someTargGo}));					
		 }
    }
	
    public virtual void s_AI_tower_FlameThrower_SPELL_spellmagicalbarrier()
    {	
        GameObject spellBarrierGO = (GameObject)Instantiate(Global.gass.Load("spells_spellmagicalbarrier")
													    ,this.transform.position
													    ,Quaternion.identity); 			 

		Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP",new UnityScript.Lang.Array(new object[]{ "newbattle", spellBarrierGO}));				 
												    
        Global._commonSpellMagicbarrierEffs.Push(spellBarrierGO);								    	
	}	
	
    public virtual void s_AI_tower_FlameThrower_SPELL_spellcalltoarms()
    {	
        GameObject spellCallToArmsGO = (GameObject)Instantiate(Global.gass.Load("spells_spellcalltoarms")
													    ,this.transform.position
													    ,Quaternion.identity);
	  // The call-to-arms effect is lifted 4.5 units above the tower.
	  float curYTmp = spellCallToArmsGO.transform.position.y + 4.5f;												    
	  Vector3 tmpVect3 = spellCallToArmsGO.transform.position;
	  tmpVect3.y = curYTmp;
	  spellCallToArmsGO.transform.position = tmpVect3;													    
													    
		Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP",new UnityScript.Lang.Array(new object[]{ "newbattle", spellCallToArmsGO}));													    		
        Global._commonSpellCalltoarmsEffs.Push(spellCallToArmsGO);								    
	}		

    public virtual void s_AI_tower_FlameThrower_command_BrakeBuilding()
    {
        // A tower already marked dead is left alone, so its death is not triggered twice.
        if (!this.GetComponent<s_CardParams>().isDead)//else nothing
		{		
			if(this.GetComponent<s_CardParams>().isPaling)
			{
				// A value below zero lets the 0.2 s death poll in Update remove the tower. A
				// paling's linked building is broken as well.
				this.GetComponent<s_CardParams>().palingGO.GetComponent<s_CardParams>().life_CUR = -10;//разбиваем его более паранои4но - но смысла нет как ебашить мертвеца - никакого - так как обезьяна и наносит взорчный урон по зданию 
				this.GetComponent<s_CardParams>().life_CUR = -10;//и он заебется перебирать не мертовое палиинг здание не жизненное а мертвое так как это инженерный был юнит если не мертвый то перебор закончится палиинг торжествует
			}else
			{
				this.GetComponent<s_CardParams>().life_CUR = -10;			
			}
		}						
    }

	public virtual void Main()
	{}
}
