/*
 * Forwards purchase results to GoodsManager, counting an empty product id or "failed" as a
 * failure.
 */
using UnityEngine;

public class IAPResult : MonoBehaviour {
	public static IAPResult Instance;

    void Awake(){
		Instance = this;
	}
    public void onIAPResult(string pid)
    {
        bool success=pid!=string.Empty && pid!="failed";
        Debug.Log("onIAPResult: " + pid + "   buy " + success);
        GoodsManager.Instance.BuyCallBack(pid,success);
    }
}
