using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Shows one menu at a time, with popups over it. Each menu is instantiated once from the prefab
/// Resources/Menus/NAME.
/// </summary>
public class UIManager : MonoBehaviour {

	public static UIManager instance;

	public class onMenuShown : GameEvent {
		public MenusHolder.Menu menu;
	}

	public MenusHolder.Menu currentMenu = MenusHolder.Menu.MainMenu;

	private Dictionary<MenusHolder.Menu, GameObject> menus = new Dictionary<MenusHolder.Menu, GameObject>();
	private List<MenusHolder.Menu> popups = new List<MenusHolder.Menu>();

	void Awake () {
		instance = this;
	}

	/// <summary>
	/// Listens from Start, after Main, so Main's game-over handler runs before the game-over menu is
	/// shown.
	/// </summary>
	void Start () {
		Events.instance.AddListener<GameState.OnGameStarted>(OnGameStarted);
		Events.instance.AddListener<GameState.OnGameRestarted>(OnGameRestarted);
		Events.instance.AddListener<GameState.OnGamePaused>(OnGamePaused);
		Events.instance.AddListener<GameState.OnGameResumed>(OnGameResumed);
		Events.instance.AddListener<GameState.OnGameOver>(OnGameOver);
	}

	private GameObject GetMenu (MenusHolder.Menu menu) {
		if (!menus.ContainsKey(menu))
			menus[menu] = Instantiate(Resources.Load("Menus/" + menu)) as GameObject;

		return menus[menu];
	}

	public void PreloadMenus (MenusHolder.Menu[] list) {
		foreach (MenusHolder.Menu menu in list)
			GetMenu(menu).SetActive(false);
	}

	public void ShowCurrentMenu () {
		ShowMenu(currentMenu);
	}

	/// <summary>
	/// Closes the popups and the current menu before showing this one.
	/// </summary>
	public void ShowMenu (MenusHolder.Menu menu) {
		foreach (MenusHolder.Menu popup in popups.ToArray())
			HidePopup(popup, false);

		HideMenu(currentMenu, false);
		currentMenu = menu;
		GetMenu(menu).SetActive(true);

		Events.instance.Raise(new onMenuShown { menu = menu });
	}

	/// <summary>
	/// With destroy the menu is removed, and the next show instantiates it again.
	/// </summary>
	public void HideMenu (MenusHolder.Menu menu, bool destroy) {
		GetMenu(menu).SetActive(false);

		if (destroy) {
			Destroy(menus[menu]);
			menus.Remove(menu);
		}
	}

	/// <summary>
	/// Shows the popup over the current menu and runs onShown; with blockCurrentMenu the current menu
	/// takes no input until the popup is hidden.
	/// </summary>
	public void ShowPopup (MenusHolder.Menu menu, Action onShown, bool blockCurrentMenu) {
		popups.Add(menu);
		GetMenu(menu).SetActive(true);

		if (blockCurrentMenu)
			GetMenu(currentMenu).GetComponent<CanvasGroup>().interactable = false;

		Events.instance.Raise(new onMenuShown { menu = menu });

		if (onShown != null)
			onShown();
	}

	public void HidePopup (MenusHolder.Menu menu, bool destroy) {
		popups.Remove(menu);
		HideMenu(menu, destroy);
		GetMenu(currentMenu).GetComponent<CanvasGroup>().interactable = true;
	}

	public bool IsCanvasGroupInteractable () {
		return GetMenu(currentMenu).GetComponent<CanvasGroup>().interactable;
	}

	public void OnGameStarted (GameState.OnGameStarted e) {
		ShowMenu(MenusHolder.Menu.GameplayMenu);
	}

	public void OnGameRestarted (GameState.OnGameRestarted e) {
		ShowMenu(MenusHolder.Menu.GameplayMenu);
	}

	/// <summary>
	/// The pause menu is a popup, so the gameplay menu and its score stay as they are.
	/// </summary>
	public void OnGamePaused (GameState.OnGamePaused e) {
		ShowPopup(MenusHolder.Menu.PauseMenu, null, true);
	}

	public void OnGameResumed (GameState.OnGameResumed e) {
		HidePopup(MenusHolder.Menu.PauseMenu, false);
	}

	public void OnGameOver (GameState.OnGameOver e) {
		ShowMenu(MenusHolder.Menu.GameOverMenu);
	}
}
