using UnityEngine;

/// <summary>
/// Game scene UI: the panels that the level's code reaches.
/// </summary>
public class GameUI : MonoBehaviour
{
	public static GameUI current { get; private set; }

	public UIPausePanel PausePanel;
	public UILoseLifePanel LosLifePanel;
	public UILevelSummaryPanel SummaryPanel;

	void Awake()
	{
		current = this;
	}
}
