/*
 * Runs a mana tower through its sibling s_CardParams and s_CardAnimationDistribution components.
 * Once BeginBeAutomaticBoy is called, Update starts a bubble coroutine every speedAttack seconds.
 * That coroutine plays the attack animation, stores a bubble entry in
 * Global._managenerator_manaproduct, and passes its name to the global bus. Update also checks
 * life every 0.1 seconds and starts getToDeath, which removes the tower from Global._towers under
 * its "row_cell" key. The other public members kill the tower or spawn spell effects at its
 * position.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

// The free tower every battle starts with: each speedAttack seconds it makes a mana bubble that the
// player clicks (c_GuiMessageController) to gain between damage_MIN and damage_MAX mana.
[Serializable]
public class s_AI_tower_ManaGenerator : MonoBehaviour
{
    /// <summary>
    /// While off, Update returns at once, so neither bubbles nor the death check run.
    /// </summary>
    private bool isAutomaticMode = false;

    /// <summary>
    /// Begin resets this, so the first bubble comes one speedAttack interval after the mode is
    /// switched on.
    /// </summary>
    private float lastAutomaticMashineTime;

    /// <summary>
    /// Throttles the life check in Update to once per 0.1 seconds.
    /// </summary>
    private float deathCheckTime;

    public virtual void Start()
    {
        deathCheckTime = Time.time;
    }

    public virtual void s_AI_tower_ManaGenerator_command_BeginBeAutomaticBoy()
    {
        isAutomaticMode = true;
        lastAutomaticMashineTime = Time.time;
    }

    public virtual void s_AI_tower_ManaGenerator_command_StopBeAutomaticBoy()
    {
        isAutomaticMode = false;
    }

    public virtual void Update()
    {
        // getToDeath sets isDead first, so later frames stop here and the death coroutine is not
        // started twice.
        if (!isAutomaticMode || ((s_CardParams)this.GetComponent(typeof(s_CardParams))).isDead)
        {
            return;
        }

        // Strict comparison: with speedAttack 5 and the last bubble at 10.0, the next starts on
        // the first frame after 15.0.
        if (Time.time - this.lastAutomaticMashineTime > ((s_CardParams)this.GetComponent(typeof(s_CardParams))).speedAttack)
        {
            this.StartCoroutine_Auto(this.s_AI_tower_ManaGenerator_command_makeManaBubble());
            this.lastAutomaticMashineTime = Time.time;
        }

        if (Time.time - this.deathCheckTime > 0.1f)
        {
            if (((s_CardParams)this.GetComponent(typeof(s_CardParams))).life_CUR <= 0)
            {
                this.StartCoroutine_Auto(this.getToDeath());
            }

            this.deathCheckTime = Time.time;
        }
    }

    public virtual IEnumerator s_AI_tower_ManaGenerator_command_makeManaBubble()
    {
        s_CardParams cardParams = (s_CardParams)this.GetComponent(typeof(s_CardParams));
        // setAnimation's return value is waited out before the bubble appears; a tower that dies
        // during this wait makes no bubble.
        yield return new WaitForSeconds(((s_CardAnimationDistribution)this.GetComponent(typeof(s_CardAnimationDistribution))).setAnimation("attack"));
        if (cardParams.isDead)
        {
            yield break;
        }
        // Two random numbers from 1111 to 9998, since the int Random.Range excludes its upper
        // bound.
        string mbname = "manabubble_" + UnityEngine.Random.Range(1111, 9999).ToString() + "_" + UnityEngine.Random.Range(1111, 9999).ToString();
        // value uses the int Random.Range too, hence the +1: damage 2 and 5 give 2 to 5, stored as
        // a string, like mrow. xshiftdestination is a float from -40 to 40.
        Global._managenerator_manaproduct[mbname] = new Hashtable {
            { "isExists", true },
            { "pos", this.transform.position },
            { "value", UnityEngine.Random.Range(cardParams.damage_MIN, cardParams.damage_MAX + 1).ToString() },
            { "mrow", cardParams.row.ToString() },
            { "xshift", 0f },
            { "xshiftdestination", UnityEngine.Random.Range(-40f, 40f) },
            { "yshift", 0f },
            { "up", true }
        };
        // The entry is written first, so it exists by the time the bus receives its name.
        Global.globalBus.SendMessage("c_UpdateController_command_setManaBubbleOnTimer", mbname);
        ((s_CardAnimationDistribution)this.GetComponent(typeof(s_CardAnimationDistribution))).setAnimation("idle");
    }

    public virtual void s_AI_tower_ManaGenerator_command_GotMonkey()
    {
        ((s_CardParams)this.GetComponent(typeof(s_CardParams))).isDead = true;
        // Unlike getToDeath, this plays no animation and leaves the object in place, dead and
        // unlisted.
        Global._towers.Remove(((s_CardParams)this.GetComponent(typeof(s_CardParams))).row.ToString() + "_" + ((s_CardParams)this.GetComponent(typeof(s_CardParams))).cell.ToString());
    }

    private IEnumerator getToDeath()
    {
        ((s_CardParams)this.GetComponent(typeof(s_CardParams))).isDead = true;
        // Waits for the death animation's returned length, plus 0.2 seconds, before destroying.
        yield return new WaitForSeconds(((s_CardAnimationDistribution)this.GetComponent(typeof(s_CardAnimationDistribution))).setAnimation("death"));
        yield return new WaitForSeconds(0.2f);
        UnityEngine.Object.Destroy(this.gameObject);
        // Object.Destroy takes effect at the end of the frame, so the components are still
        // readable here.
        Global._towers.Remove(((s_CardParams)this.GetComponent(typeof(s_CardParams))).row.ToString() + "_" + ((s_CardParams)this.GetComponent(typeof(s_CardParams))).cell.ToString());
    }

    public virtual void s_AI_tower_ManaGenerator_SPELL_spellmagicalbarrier()
    {
        UnityEngine.GameObject barrierGO = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellmagicalbarrier"), this.transform.position, UnityEngine.Quaternion.identity);
        // The effect is registered with the destroy controller under the group name newbattle and
        // also kept in a shared list.
        Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[] { "newbattle", barrierGO }));
        Global._commonSpellMagicbarrierEffs.Push(barrierGO);
    }

    public virtual void s_AI_tower_ManaGenerator_SPELL_spellcalltoarms()
    {
        UnityEngine.GameObject callToArmsGO = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("spells_spellcalltoarms"), this.transform.position, UnityEngine.Quaternion.identity);
        // Vector3 is a struct, so the position is copied, raised 4.5 units and assigned back;
        // assigning transform.position.y directly would not compile.
        Vector3 position = callToArmsGO.transform.position;
        position.y = position.y + 4.5f;
        callToArmsGO.transform.position = position;
        Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[] { "newbattle", callToArmsGO }));
        Global._commonSpellCalltoarmsEffs.Push(callToArmsGO);
    }

    public virtual void s_AI_tower_ManaGenerator_command_BrakeBuilding()
    {
        // A dead tower is left alone. Otherwise life drops to -10, so the next death check starts
        // getToDeath while the automatic mode is on; an attached paling gets -10 as well.
        if (!((s_CardParams)this.GetComponent(typeof(s_CardParams))).isDead)
        {
            if (((s_CardParams)this.GetComponent(typeof(s_CardParams))).isPaling)
            {
                ((s_CardParams)((s_CardParams)this.GetComponent(typeof(s_CardParams))).palingGO.GetComponent(typeof(s_CardParams))).life_CUR = -10;
            }
            ((s_CardParams)this.GetComponent(typeof(s_CardParams))).life_CUR = -10;
        }
    }
}
