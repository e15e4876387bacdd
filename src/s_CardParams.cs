/*
 * Holds a card's stats and grid placement as public fields. Its label is the key the card
 * dispatcher compares to choose a tower component. The constructor sets defaults, so an
 * unconfigured card carries the label "managenerator" and is routed as one.
 */
using System;
[System.Serializable]
public class s_CardParams : UnityEngine.MonoBehaviour
{
    public string type;
    public string label;
    public string name;
    public int life_CUR;
    public int life_MAX;
    public int damage_MIN;
    public int damage_MAX;
    public float speedAttack;
    public int cell;
    public int row;
    public int damagerow;
    public int damagecell;
    public bool isDead;
    public bool isBoneAnimation;
    public bool isPaling;
    public UnityEngine.GameObject palingGO;
    public float _chanceForCritToHealthNpc;
    public float _chanceForCritToIllNpc;
    /// <summary>
    /// These values are only starting values, which Unity's serialized data for the component can
    /// replace.
    /// </summary>
    public s_CardParams()
    {
        this.type = "tower";
        this.label = "managenerator";
        this.name = "build name";
        this.life_CUR = 100;
        this.life_MAX = 100;
        this.damage_MIN = 1;
        this.damage_MAX = 10;
        this.speedAttack = 10;
        this.cell = -1;
        this.row = -1;
        this.damagerow = -1;
        this.damagecell = -1;
        this._chanceForCritToHealthNpc = 15;
        this._chanceForCritToIllNpc = 30;
    }
    public virtual void Main()
    {
    }
}
