/*
 * Shows the sign-in strip and pays that day's gold once. show marks the days before index as
 * claimed, with their mask on, gives today the small background, and leaves later days plain.
 * OnClick pays getCoins at that index, marks the day claimed, hides the panel after a 2000 delay,
 * and starts the game-over gold tween if that panel exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_SignIn : MonoBehaviour {
	public Transform[] childs;
	public Sprite buttonBg_small;
	public Sprite buttonBg_blue;

	private int _index;

	public Vector2 resetPos = new Vector2(-33,-174);

	/// <summary>
	/// This is indexed by day, so childs must not have more entries than it.
	/// </summary>
	public int[] getCoins = new int[7]{50,100,150,200,250,300,350};

	void Start () {
		
	}
	
	public void show (int index) {
		_index = index;

		for (int i = 0; i < childs.Length; i++)
		{

			if (i < index) {
				childs[i].GetComponent<Image>().sprite = buttonBg_blue;
				childs[i].FindChild("Image_Mask").gameObject.SetActive(true);
			}else if (i == index) {
				childs[i].GetComponent<Image>().sprite = buttonBg_small;
				childs[i].FindChild("Image_Mask").gameObject.SetActive(false);
			}else {
				childs[i].GetComponent<Image>().sprite = buttonBg_blue;
				childs[i].FindChild("Image_Mask").gameObject.SetActive(false);
			}

		}
	}

	public void OnClick()
	{
		if (_index >= 0 && _index < childs.Length) {
			childs[_index].GetComponent<Image>().sprite = buttonBg_blue;
			childs[_index].FindChild("Image_Mask").gameObject.SetActive(true);
			GameManager.Instance.Gold += getCoins[_index];
			// A second tap before the panel closes grants nothing.
			_index = -1;
		}
		Timer.addTimer (2000, delegate {
			gameObject.SetActive(false);
		});

		if (UI_GameOver.Instance) {
			UI_GameOver.Instance.doBeginGoldMoveTween (resetPos, true);
		}
	}
}
