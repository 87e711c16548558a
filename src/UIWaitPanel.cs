/*
 * Wait panel that runs a callback after a timeout unless it is cancelled or hidden first. ShowWait
 * changes timeWait only around Show, so OnShow schedules Wait with the given time while the field
 * keeps its default. A missing callback defaults to Hide.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIWaitPanel : UIBasePanel
{
	private System.Action OnEndTimeWaitCallback = null;
	public float timeWait = 5f;

	public static UIWaitPanel inst { get; private set; }

	protected override void Awake()
	{
		base.Awake();
		inst = this;
	}

	public void ShowWait(float timeWait, System.Action OnEndTimeWait = null)
	{
		var oldTime = this.timeWait;
		this.timeWait = timeWait;
		OnEndTimeWaitCallback = OnEndTimeWait != null ? OnEndTimeWait : Hide;
		Show();
		this.timeWait = oldTime;
	}

	protected override void OnShow()
	{
		base.OnShow();

		// A zero time schedules nothing, so the panel stays until hidden.
		if(timeWait != 0f)
		{
			Invoke("Wait", timeWait);
		}
   	}

   	protected override void OnHide()
   	{
   		base.OnHide();
   		// Hiding cancels a pending Wait, so the callback cannot fire after the panel is gone.
   		CancelWait();
   	}

	public void CancelWait()
	{
		CancelInvoke("Wait");
	}

	private void Wait()
	{
		if(OnEndTimeWaitCallback != null)
			OnEndTimeWaitCallback();
	}
}
