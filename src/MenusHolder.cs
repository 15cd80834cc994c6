public class MenusHolder
{
	/// <summary>
	/// Each name is also the prefab's name under Resources/Menus.
	/// </summary>
	public enum Menu { MainMenu, GameplayMenu, PauseMenu, GameOverMenu, Tutorial, RatePopup, SettingsMenu, StatisticsMenu };
}
