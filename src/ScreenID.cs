/// <summary>
/// The screen that UIController has open.
/// </summary>
public enum ScreenID
{
    UIHome,
    UIGame,
    UIPause,
    UIGameOver,
    UISpin,
    UIStarShop,
    UICustomizeTheme
}
