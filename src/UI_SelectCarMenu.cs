/*
 * Car-select panel. Its two buttons forward to SelectCarManager's left and right selection, and
 * each can be toggled together with its inner image. A sound button switches AudioManager's
 * IsOpenAudio and shows the open or close sprite to match. init needs SelectCarManager.Instance to
 * exist already, because it binds the handlers to that instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_SelectCarMenu : UI_Base {
	private static UI_SelectCarMenu _instance = null;
	public Sprite open;
	public Sprite close;

	private Button Image_SelectLeftCar;
	private Button Image_SelectRightCar;

	private Image Image_SelectLeftCar_Image;
	private Image Image_SelectRightCar_Image;

	private Image Button_Open;

	public static UI_SelectCarMenu Instance {
		get {
			return _instance;
		}
	}

	void Awake()
	{
		_instance = this;
	}

	public override void init ()
	{
		base.init ();

		Image_SelectLeftCar = transform.FindChild("Panel/SelectLeftCar/Image_SelectLeftCar").GetComponent<Button>();
		Image_SelectRightCar = transform.FindChild("Panel/SelectRightCar/Image_SelectRightCar").GetComponent<Button>();

		Image_SelectLeftCar_Image = transform.FindChild("Panel/SelectLeftCar/Image_SelectLeftCar/Image").GetComponent<Image>();
		Image_SelectRightCar_Image = transform.FindChild("Panel/SelectRightCar/Image_SelectRightCar/Image").GetComponent<Image>();

		Button_Open = transform.FindChild("Panel/Button_Open/Image").GetComponent<Image>();

		Image_SelectLeftCar.onClick.AddListener(SelectCarManager.Instance.OnSelectLeftCar);
		Image_SelectRightCar.onClick.AddListener(SelectCarManager.Instance.OnSelectRightCar);
	}

	void Start()
	{
		checkAudioOpen ();
	}

	/// <summary>
	/// This leaves the panel's own object active; it only reactivates preMenu, makes it the current
	/// UI and invokes onHide.
	/// </summary>
	public override void hide ()
	{
		if (preMenu != null) {
			preMenu.gameObject.SetActive (true);
		}
		UI_Manager.Instance.curUI = preMenu; 
		onHide.Invoke();
		
	}

	/// <summary>
	/// Disables both the Button and its inner Image, so that choice can be neither clicked nor
	/// seen.
	/// </summary>
	public void enableLeftSelectButton (bool _enable)
	{
		Image_SelectLeftCar.enabled = _enable;
		Image_SelectLeftCar_Image.enabled = _enable;
	}

	public void enableRightSelectButton(bool _enable)
	{
		Image_SelectRightCar.enabled = _enable;
		Image_SelectRightCar_Image.enabled = _enable;
	}

	private void checkAudioOpen ()
	{
		if (AudioManager.Instance.IsOpenAudio) {
			Button_Open.sprite = open;
		} else {
			Button_Open.sprite = close;
		}
	}

	/// <summary>
	/// Flips the stored setting, then sets the sprite from the new value.
	/// </summary>
	public void OnClickAudioOpen ()
	{
		AudioManager.Instance.IsOpenAudio = !AudioManager.Instance.IsOpenAudio;
		checkAudioOpen ();
	}

}
