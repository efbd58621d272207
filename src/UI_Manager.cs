/*
 * Builds every UI panel from the prefab list once in Awake and keys each one by its instance name,
 * which is the prefab name plus "(Clone)". Panels are then shown or hidden by that name or by
 * reference. Start shows the car-select menu, runs the daily sign-in check and subscribes to game
 * events, so that starting, saving, game over and the save-game offer each bring up their panel.
 * OnDestroy removes the same handlers.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_Manager : MonoBehaviour {
	private static UI_Manager _instance = null;

	public GameObject ui_signIn;

	public GameObject[] ui_prefabsList = null;
	public Dictionary<string,UI_Base> ui_dict = new Dictionary<string,UI_Base>();

	public UI_Base curUI = null;

	public GameObject selfRecommendView;

	public static UI_Manager Instance {
		get {
			return _instance;
		}
	}

	void Awake(){
		_instance = this;

		ui_dict.Clear ();

		// Each panel is instantiated and deactivated, and its prefab slot is cleared; two prefabs
		// with the same name would make Add throw.
		for (int i = 0; i < ui_prefabsList.Length; i++) {
			GameObject g = Instantiate (ui_prefabsList [i]) as GameObject;
			UI_Base ui_base = g.GetComponent<UI_Base> ();
			ui_dict.Add (ui_base.gameObject.name, ui_base);
			g.SetActive (false);
			ui_prefabsList [i] = null;
		}

		// init runs only after every panel is in the dictionary, so any panel can be found by name
		// during another panel's init.
		foreach (var ui in ui_dict.Values) {
			ui.init ();
		}
		
	}

	void Start () {
		showUI("UI_SelectCarMenu(Clone)");
		// The sign-in opens at the first launch of each day, one of the seven days further each time.
		if (System.DateTime.Today.DayOfYear != PlayerPrefs.GetInt ("SignInToday")) {
			PlayerPrefs.SetInt ("SignInToday",System.DateTime.Today.DayOfYear);
			// For example, a stored SignInDay of 6 shows day index 6 and stores 0, so the next day
			// starts the cycle again.
			int day = PlayerPrefs.GetInt ("SignInDay",0);
			PlayerPrefs.SetInt ("SignInDay",(day + 1) % 7);
			ShowSignIn (day);
		}
		SelectCarManager.Instance.onStartGameClick += OnStartGameClick;
		GameManager.Instance.onGameStart += OnGameStart;
		GameManager.Instance.onShowSaveGame += OnShowSaveGame;
		GameManager.Instance.onGameOver += OnGameOver;
		GameManager.Instance.onSaveGame += OnSaveGame;
	}

	void OnDestroy(){
		SelectCarManager.Instance.onStartGameClick -= OnStartGameClick;
		GameManager.Instance.onGameStart -= OnGameStart;
		GameManager.Instance.onShowSaveGame -= OnShowSaveGame;
		GameManager.Instance.onGameOver -= OnGameOver;
		GameManager.Instance.onSaveGame -= OnSaveGame;
	}

	/// <summary>
	/// For an unknown name this logs an error and returns null; the show and hide overloads then do
	/// nothing.
	/// </summary>
	public UI_Base getUI (string name)
	{
		if (ui_dict.ContainsKey(name)) {
			return ui_dict [name];
		} else {
			Debug.LogError("没有找到名为:"+name+"  的UI");
		}
		return null;
	}

	public void showUI (string name)
	{
		UI_Base ui = getUI (name);
		if (ui != null) {
			ui.show ();
		}
	}

	public void showUI (UI_Base _ui)
	{
		if (_ui != null) {
			_ui.show();
		}
	}

	public void hideUI (string name)
	{
		UI_Base ui = getUI (name);
		if (ui != null) {
			ui.hide ();
		}
	}

	public void hideUI (UI_Base _ui)
	{
		if (_ui != null) {
			_ui.hide();
		}
	}

	public UI_Base getUI_SelectCarMenu()
	{
		return getUI("UI_SelectCarMenu(Clone)");
	}

	public UI_Base getUI_GameMenu()
	{
		return getUI("UI_GameMenu(Clone)");
	}

	public UI_Base getUI_SaveGameMenu()
	{
		return getUI("UI_SaveGameMenu(Clone)");
	}

	public UI_Base getUI_GameOver()
	{
		return getUI("UI_GameOver(Clone)");
	}

	public UI_Base getUI_BuyGoldMenu()
	{
		return getUI("UI_BuyGoldMenu(Clone)");
	}

	void OnStartGameClick ()
	{
		hideUI(getUI_SelectCarMenu());
	}

	void OnGameStart ()
	{
		showUI(getUI_GameMenu());
	}

	void OnShowSaveGame ()
	{
		showUI(getUI_SaveGameMenu());
	}

	void OnGameOver ()
	{
		showUI(getUI_GameOver());
	}

	void OnSaveGame ()
	{
		showUI(getUI_GameMenu());
	}

	/// <summary>
	/// Each call creates a new instance, which the caller owns.
	/// </summary>
	public SelfRecommendView showSelfRecommendView ()
	{
		GameObject go = Instantiate(selfRecommendView) as GameObject;
		return go.GetComponent<SelfRecommendView>();
	}

	public void ShowSignIn(int index)
	{
		GameObject go = Instantiate(ui_signIn,Vector3.zero,Quaternion.identity) as GameObject;
		go.GetComponent<UI_SignIn>().show(index);
	}
}
