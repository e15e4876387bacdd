/// <summary>
/// Serializable ids for the Dreven creature's one-shot animations; None is zero.
/// </summary>
[System.Serializable]
enum CreatureDrevenAnimations : int
{
    None = 0,

    Attack,
    Cast,

    Hit,
    HitShort,

    Death
}
