/*
 * Holds one NPC's state: grid row with forward and backward cells, status flags, life, damage
 * range, attack timing, and walk speeds with reference copies. The constructor sets the starting
 * values, and setNpsNotScared, run as a coroutine, clears isScared after a delay.
 */
using System;
using System.Collections;
[System.Serializable]
public class s_NpcParams : UnityEngine.MonoBehaviour
{
    public string label;
    public int row;
    public int cellForward;
    public int cellBackward;
    public bool isMoving;
    public bool isForwardGoing;
    public bool isDead;
    public bool isEmerald;
    public bool isFrozen;
    public bool isSlept;
    public bool isMadness;
    public bool isScared;
    public int life_CUR;
    public int life_MAX;
    public int damage_MIN;
    public int damage_MAX;
    public float speedAttack;
    public float distanceAttack;
    public float walkSpeed;
    public float walkAnimationSpeed;
    public float etalonWalkSpeed;
    public float etalonWalkAnimationSpeed;
    public float someFreezeWalkSpeed;
    public float someFreezeWalkAnimationSpeed;
    public float xcenteroffset;
    public s_NpcParams()
    {
        this.label = "woodsoldier";
        // Row and both cells start at -1, below any index from zero; the NPC starts going forward
        // with life 100 of 100.
        this.row = -1;
        this.cellForward = -1;
        this.cellBackward = -1;
        this.isForwardGoing = true;
        this.life_CUR = 100;
        this.life_MAX = 100;
    }
    public virtual IEnumerator setNpsNotScared()
    {
        // Has effect only when started with StartCoroutine; a plain call just builds the iterator
        // and never clears the flag.
        yield return new UnityEngine.WaitForSeconds(3);
        this.isScared = false;
    }
    public virtual void Main()
    {
    }
}
