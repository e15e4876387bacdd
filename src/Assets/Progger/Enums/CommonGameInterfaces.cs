/// <summary>
/// Serializable ids for the common game screens; None (0) is the default value.
/// </summary>
[System.Serializable]
enum CommonGameInterfaces : int
{
    None = 0,

    Base,
    BaseBack,

    Credits,
    GenerateDeckBattle,
    RealBattle,
    GlobalMap
}
