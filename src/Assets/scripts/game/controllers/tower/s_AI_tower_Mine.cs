/*
 * Runs a single-use mine trap placed on one row and cell of the board. Update polls on a
 * randomized interval. Each poll, aiStateMashine asks getOnDistanceEnemyForDamaging for a living
 * mob touching the mine's cell. Once the arming delay has passed and that target is neither dead
 * nor in madness, the detonation coroutine starts. The coroutine plays sound and animation, spawns
 * an explosion, damages mobs in cells cell-1 to cell+1 of the same row, marks the card dead,
 * destroys the object and removes its "row_cell" key from Global._traps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class s_AI_tower_Mine : MonoBehaviour
{
   /// <summary>
   /// Armed flag. Update sets it once speedAttack has elapsed in automatic mode, and aiStateMashine
   /// clears it when it triggers a detonation.
   /// </summary>
   public bool creatureCanAttack;
   /// <summary>
   /// Arming reference time, set only in Start, so the speedAttack delay is measured from when the
   /// mine came alive, not from when automatic mode began.
   /// </summary>
   private float creatureCanAttackTime;
   public float automaticMashineIntervalMin = 0.5f;
   public float automaticMashineIntervalMax = 0.5f;
   private bool isAutomaticMode;
   private float lastAutomaticMashineTime;
   /// <summary>
   /// Current polling period, re-rolled after each poll; it starts at zero, so the first Update
   /// polls at once.
   /// </summary>
   private float automaticMashineIntervalReal;
   GameObject _aiCurrentTarget;
   /// <summary>
   /// Object name of the one monkey-labelled mob this mine may damage; other monkeys in range are
   /// skipped.
   /// </summary>
   public string _monkeyName = string.Empty;
   public bool thisMineHasLunched;

   void Start()
   {
      creatureCanAttackTime = Time.time;
   }

   public void s_AI_tower_Mine_command_BeginBeAutomaticBoy()
   {
      // With both defaults at 0.5 the roll is always 0.5 seconds.
      automaticMashineIntervalReal = UnityEngine.Random.Range (automaticMashineIntervalMin, automaticMashineIntervalMax);

      isAutomaticMode = true;
      lastAutomaticMashineTime = Time.time;
   }	

   public void s_AI_tower_Mine_command_StopBeAutomaticBoy()
   {
      isAutomaticMode = false;
      lastAutomaticMashineTime = Time.time;
   }

   void aiStateMashine()
   {
      // Cached for the detonation coroutine, which reads the target's label to decide on an extra
      // delay.
      _aiCurrentTarget = getOnDistanceEnemyForDamaging ();

      if (_aiCurrentTarget != null)
      {
         if (!_aiCurrentTarget.GetComponent<s_NpcParams> ().isDead && !_aiCurrentTarget.GetComponent<s_NpcParams> ().isMadness)
         {
            if (creatureCanAttack)
            {
               // Cleared before the coroutine starts so later polls cannot launch a second
               // detonation.
               creatureCanAttack = false;
               StartCoroutine (s_AI_tower_Mine_command_makeDamageForCurrentTarget ());
            }
         }
      }


      // Re-rolled on every poll, whether or not a target was found.
      automaticMashineIntervalReal = UnityEngine.Random.Range (automaticMashineIntervalMin, automaticMashineIntervalMax);
      lastAutomaticMashineTime = Time.time;
   }

   void Update()
   {
      // Detonation sets isDead, so this halts polling and arming for the rest of the object's
      // life.
      if (this.GetComponent<s_CardParams> ().isDead)
         return;
      
		//DATA begin
		#region [DATA]

      //AI STATE MASHINE
      if (Time.time - lastAutomaticMashineTime > automaticMashineIntervalReal)
      {
         aiStateMashine ();
         lastAutomaticMashineTime = Time.time;
      }

      //AUTOMATIC BEHAVIOUR
      if (isAutomaticMode)
      {
         // Example: with speedAttack 2 and Start at time 10, the mine arms on the first frame
         // after time 12. Automatic mode then switches off, so this check fires once per arming.
         if (Time.time - creatureCanAttackTime > this.GetComponent<s_CardParams> ().speedAttack)
         {
            isAutomaticMode = false;
            creatureCanAttack = true;
         }
      }

		#endregion
		//DATA end
   }	

   public GameObject getOnDistanceEnemyForDamaging()
   {
      // Mobs are grouped by row number as a string key; each entry is a Hashtable whose "go" value
      // is the mob object.
      if (Global._mobs.ContainsKey ( this.GetComponent<s_CardParams> ().row.ToString () ) )
      {
         foreach (DictionaryEntry itemHash in ((Hashtable)Global._mobs[this.GetComponent<s_CardParams> ().row.ToString()]))
         {
            GameObject item = (GameObject)(itemHash.Value as Hashtable)["go"];

            #region [Commit item if other inside avaliable on good distance]

               int cellForward = item.GetComponent<s_NpcParams> ().cellForward;
               int cellBackward = item.GetComponent<s_NpcParams> ().cellBackward;
               bool isDead = item.GetComponent<s_NpcParams> ().isDead;

               if (!isDead)
               {
                  // A mob counts as touching when either its front or back cell equals the mine's
                  // cell; the first such living mob in table order is returned.
                  if (cellForward == this.GetComponent<s_CardParams> ().cell || cellBackward == this.GetComponent<s_CardParams> ().cell)
                  {
                     return item;
                  }
               }

            #endregion
         }
      }

      return null;
   }	


   public IEnumerator s_AI_tower_Mine_command_makeDamageForCurrentTarget()
   {
      thisMineHasLunched = true;

      // Monkey-labelled targets get an extra 0.7 second pause before the blast.
      if (_aiCurrentTarget != null)
         if (_aiCurrentTarget.GetComponent<s_NpcParams> ().label == "ozmonkey")
            yield return new WaitForSeconds(0.7f);


      Global._playSound (gameObject, "sound_obj_traps_mine_hit");

      // Waits for the distance between the value returned for the attack animation and 0.8
      // seconds; the absolute value keeps the wait non-negative.
      yield return new WaitForSeconds(Mathf.Abs(GetComponent<s_CardAnimationDistribution> ().setAnimation ("attack")- 0.8f));

      GameObject spellBumGO = (GameObject)Instantiate(Global.gass.Load("spells_spellfireball_exp"), new Vector3(gameObject.transform.position.x,gameObject.transform.position.y + 0.4f,gameObject.transform.position.z), Quaternion.identity);
      // Registers the effect with the destroy controller's "newbattleeffects" group.
      Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP",new UnityScript.Lang.Array(new object[] { "newbattleeffects" , spellBumGO}));

      int damage = Mathf.FloorToInt(UnityEngine.Random.Range(this.GetComponent<s_CardParams> ().damage_MIN, this.GetComponent<s_CardParams> ().damage_MAX));
      setDamageToNpcsUnderAttacked (damage);

      yield return new WaitForSeconds(0.1f);

      // From here Update returns early.
      this.GetComponent<s_CardParams> ().isDead = true;

      if (spellBumGO != null)
         Global.TurnOffEmittersHierarchy(spellBumGO.transform);

      // Emitters are stopped first so live particles can fade during the five seconds before the
      // effect is removed.
      if (spellBumGO != null)
         Global.WaiterDestroyer(spellBumGO, 5);


      yield return new WaitForSeconds(0.1f);

      // Unity defers Destroy to the end of the frame, so the components read on the next line are
      // still reachable.
      Destroy (gameObject);

      Global._traps.Remove (this.GetComponent<s_CardParams> ().row.ToString () + "_" + this.GetComponent<s_CardParams> ().cell.ToString());      
   }	

   void setDamageToNpcsUnderAttacked(int damage)
   {
      if (Global._mobs.ContainsKey ( this.GetComponent<s_CardParams> ().row.ToString () ) )
      {
         Hashtable mobsInRow = (Hashtable)Global._mobs[this.GetComponent<s_CardParams> ().row.ToString()];

         // A mob whose front and back cells both fall inside the three-cell range would match on
         // two offsets; the set makes sure it is damaged only once.
         HashSet<GameObject> damagedItems = new HashSet<GameObject> ();

         // Offsets -1, 0 and 1, so a mine at cell 4 hits mobs touching cells 3, 4 or 5.
         for (int i = -1; i <= 1; i++)
         {
         foreach (DictionaryEntry itemHash in mobsInRow)
         {
            GameObject item = (GameObject)(itemHash.Value as Hashtable)["go"];

            #region [Commit item if other inside avaliable on good distance]

               int cellForward = item.GetComponent<s_NpcParams> ().cellForward;
               int cellBackward = item.GetComponent<s_NpcParams> ().cellBackward;
               bool isDead = item.GetComponent<s_NpcParams> ().isDead;
               bool isMonkey = item.GetComponent<s_NpcParams> ().label == "ozmonkey"? true : false;

               // Non-monkey mobs qualify by position alone; a monkey also needs its object name to
               // equal _monkeyName.
               if ((!isDead && !isMonkey && (cellForward == this.GetComponent<s_CardParams> ().cell + i || cellBackward == this.GetComponent<s_CardParams> ().cell + i))
                  || (!isDead && isMonkey != false && _monkeyName == item.name && (cellForward == this.GetComponent<s_CardParams> ().cell + i || cellBackward == this.GetComponent<s_CardParams> ().cell + i)))
               {
                  if (!damagedItems.Add (item))
                     continue;

                  // The crit roll uses the mob's health before this hit is subtracted.
                  bool whatCrit = Global._calculateCritHit ( this.GetComponent<s_CardParams> ()._chanceForCritToHealthNpc, this.GetComponent<s_CardParams> ()._chanceForCritToIllNpc, item.GetComponent<s_NpcParams> ().life_CUR, item.GetComponent<s_NpcParams> ().life_MAX);

                  item.GetComponent<s_NpcParams> ().life_CUR = item.GetComponent<s_NpcParams> ().life_CUR - damage;

                  // Monkeys play their death animation directly instead of the strike visuals sent
                  // over the bus.
                  if (isMonkey)
                     item.GetComponent<s_CreatureAnimationController> ().setDeathAnimation();
                  else
                     Global.globalBus.SendMessage ("c_GameController_NpcClassDistribution_command_TOWER_strikevisualty", new UnityScript.Lang.Array(new object[] { whatCrit, item}));
               }
            #endregion
         }
         }
      }
   }

   /// <summary>
   /// Marks the mine dead and drops its trap entry without destroying the object, so Update stops
   /// while the object stays in the scene.
   /// </summary>
   public void s_AI_tower_Mine_command_GotMonkey()
   {      
      this.GetComponent<s_CardParams> ().isDead = true;
      Global._traps.Remove (this.GetComponent<s_CardParams> ().row.ToString () + "_" + this.GetComponent<s_CardParams> ().cell.ToString());      
   }	

   /// <summary>
   /// Breaking an armed mine detonates it, and an unarmed one is removed at once without dealing
   /// damage. Mines already marked dead are ignored.
   /// </summary>
   public void s_AI_tower_Mine_command_BrakeBuilding()
   {
      if (!this.GetComponent<s_CardParams> ().isDead)
      {
         if (creatureCanAttack)
         {
            StartCoroutine (s_AI_tower_Mine_command_makeDamageForCurrentTarget ());
         }
         else
         {
            this.GetComponent<s_CardParams> ().isDead = true;
            Destroy (gameObject);
            Global._traps.Remove (this.GetComponent<s_CardParams> ().row.ToString () + "_" + this.GetComponent<s_CardParams> ().cell.ToString());      
         }
      }
   }

   //ENTRYPOINT
   void Main(){
   }
}
