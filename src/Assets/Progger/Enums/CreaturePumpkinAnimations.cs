/// <summary>
/// One-shot pumpkin creature animation ids, numbered in the same order as CreatureAnimations.
/// </summary>
[System.Serializable]
enum CreaturePumpkinAnimations : int
{
    None = 0,

    Attack,
    Destroy,
    Hit,
    HitShort,
    Jump,
    Death
}
