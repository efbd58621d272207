/*
 * Base for screens that form a back chain: show hides the manager's current screen and records it
 * in preMenu, and hide reactivates that screen and restores it as current.
 */
using UnityEngine;
using UnityEngine.Events;
public class UI_Base : MonoBehaviour 
{
	[Tooltip("当UI显示时，进行一个回调处理")]
	public UnityEvent onShow;
	[Tooltip("当UI隐藏时，进行一个回调处理")]
	public UnityEvent onHide;
	
	public UI_Base preMenu;
	
	public virtual void init()
	{
		
	}
	
	public virtual void show()
	{
		gameObject.SetActive (true);

		if (UI_Manager.Instance.curUI != null)
		{
			UI_Manager.Instance.curUI.gameObject.SetActive(false);
		}

		// Read before curUI is overwritten, or preMenu would point at this screen.
		preMenu = UI_Manager.Instance.curUI;
		UI_Manager.Instance.curUI=this;
		onShow.Invoke();
	}
	
	public virtual void hide()
	{
		if (preMenu != null)
		{
			preMenu.gameObject.SetActive(true);
		}

		UI_Manager.Instance.curUI=preMenu;
		onHide.Invoke();
		gameObject.SetActive (false);
	}
}
