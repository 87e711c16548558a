/*
 * Home-screen totems. Each totem's first child is an eye that gets a random-length Effect and then
 * a ping-pong fade to 0.2 alpha. Its second child is where a key flies from when HideNext
 * deactivates the first active totem. GetRandomEyes cycles curEyes through the active totems.
 */
using UnityEngine;

/// <summary>
/// Logic totems on home UI.
/// </summary>
public class UITotemLogic : MonoBehaviour
{
	/// <summary>
	/// The girl GameObject.
	/// </summary>
	public GameObject girl;
	/// <summary>
	/// The totems GameObjects.
	/// </summary>
	public GameObject[] totems;

	private int curEyes = -1;

	// Use this for initialization
	void Start()
	{
		girl.SetActive(true);
		foreach(var totem in totems)
		{
			totem.gameObject.SetActive(true);
			var eye = totem.transform.GetChild(0);
			var proc = Fx.FxManager.GetEffectProc(eye.gameObject);
			proc.AddEffect(new Fx.Effect(eye.gameObject, Random.value));
			proc.AddEffect(new Fx.UIImageFadeFx(eye.gameObject, Random.Range(1f, 2f))
			{
				alphaMin = 0.2f,
				fadeIn = false,
				loopType = Fx.LoopType.PingPong
			});
		}
	}

	public void HideNext(Vector3 keyPos)
	{
		foreach(var totem in totems)
		{
			if(totem.activeSelf)
			{
				Fx.FxManager.KeyFlyTo(keyPos, totem.transform.GetChild(1).position);
				totem.SetActive(false);
				break;
			}
		}
	}

	public int GetRandomEyes()
	{
		int count = 0;
		do
		{
			// After three tries without an active totem it returns -1. Example: curEyes 0 with
			// totem 1 inactive skips to 1, then returns 2.
			if(count++ == 3)
			{
				return -1;
			}
			// The index wraps after 2, so only the first three totems are considered.
			if((curEyes += 1) > 2)
			{
				curEyes = 0;
			}
		}
		while(!totems[curEyes].activeSelf);
		return curEyes;
	}

	public Vector3 GetEyesPosition(int index)
	{
		return totems[index].transform.position;
	}
}
