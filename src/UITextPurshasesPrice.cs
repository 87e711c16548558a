using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI text change to purshase cost.
/// </summary>
public class UITextPurshasesPrice : MonoBehaviour
{
	public bool isCase = false;
	public int pack = 0;
    private Text text = null;

    // Use this for initialization

    void Start () {
    	if(InAppPurchase.inst == null)
    	{
    		return;
    	}
    }
}
