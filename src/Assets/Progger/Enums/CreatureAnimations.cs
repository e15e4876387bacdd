/// <summary>
/// Int-backed ids for generic creature one-shot animations; None equals zero.
/// </summary>
[System.Serializable]
enum CreatureAnimations : int
{
    None = 0,

    Attack,
    Destroy,
    Hit,
    HitShort,
    Jump,
    Death
}
