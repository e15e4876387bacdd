/// <summary>
/// Serializable ids for window screens such as rating, library and pause menu.
/// </summary>
[System.Serializable]
enum WindowGameInterfaces : int
{
    None = 0,

    Rating,
    Briefing,
    ProfileList,
    Library,
    NewCardsAndMobs,
    PauseMenu
}
