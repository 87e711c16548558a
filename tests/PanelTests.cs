using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PanelTests
{
	[Fact]
	public void PanelsQueueSwapAndTakeTheBackKey()
	{
		EngineHost.Reset();
		UIMsgPanel msg = null;
		EngineHost.RegisterScene("Map", () =>
		{
			new GameObject("GameController").AddComponent<GameController>();
			new GameObject("ExitConfirmPanel").AddComponent<UIConfirmPanel>();
			msg = new GameObject("MsgPanel").AddComponent<UIMsgPanel>();
			msg._tileText = new GameObject("Title").AddComponent<Text>();
			msg._msgText = new GameObject("Text").AddComponent<Text>();
		});
		SceneManager.LoadScene("Map");
		EngineHost.Frame();
		Assert.False(msg.gameObject.activeSelf);

		// Back with nothing focused opens the (hidden) exit confirmation.
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Frame();
		var confirm = PanelManager.GetPanel("ExitConfirmPanel");
		Assert.True(confirm.visible);
		Assert.Same(confirm, PanelManager.focus);

		// ShowQueue over the focused confirmation: it steps aside and waits for the message to hide.
		bool closed = false;
		msg.Set("title_error", "msg_no_reward", () => closed = !msg.gameObject.activeSelf);
		msg.ShowQueue();
		EngineHost.Frames(2);
		Assert.Equal("msg_no_reward", msg._msgText.text);
		Assert.Same(msg, PanelManager.focus);
		Assert.False(confirm.gameObject.activeSelf);
		Assert.True(PanelManager.haveQueue);

		// Back reaches the focused message; its callback runs once the hide is over.
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Frames(2);
		Assert.True(closed);
		Assert.Same(confirm, PanelManager.focus);
		Assert.True(confirm.gameObject.activeSelf);

		// ShowSwap: the message takes the confirmation's place for good.
		msg.ShowSwap();
		EngineHost.Frames(2);
		Assert.False(confirm.visible);
		msg.Hide();
		EngineHost.Frames(2);
		Assert.False(PanelManager.haveFocus);
		Assert.False(PanelManager.haveQueue);
		Assert.False(confirm.gameObject.activeSelf);
	}
}
