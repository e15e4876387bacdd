/// <summary>
/// Int-backed, serializable ids for one-shot card animations; None is zero.
/// </summary>
[System.Serializable]
enum CardAnimations : int
{
    None = 0,

    Attack,
    Death,
    Down
}
