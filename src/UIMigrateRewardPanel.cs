/*
 * Carries a reward count across a scene load. MoveFrom writes the count and flies the reward group
 * in from the screen position of a transform. On each scene load, if the group is still shown, the
 * Map scene hands it to the player panel after 0.3 seconds; any other scene just hides it. inst is
 * found on first use when Awake has not set it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using Fx;

public class UIMigrateRewardPanel : MonoBehaviour
{
    private static UIMigrateRewardPanel _inst;
    public static UIMigrateRewardPanel inst
    {
        get
        {
            if(_inst==null)
            {
                // Returns null if no panel exists in the loaded scenes.
                _inst = FindObjectOfType<UIMigrateRewardPanel>();
            }
            return _inst;
        }
    }

    public Text rewardText;

    private GameObject _trObj;

    void Awake()
    {
        // A duplicate returns before subscribing, so only the registered panel reacts to scene
        // loads.
        if(_inst != null && _inst != this)
        {
            return;
        }
        _inst = this;

        _trObj = rewardText.transform.parent.gameObject;
        _trObj.SetActive(false);

        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    public void MoveFrom(Transform from, string txtCount)
    {
        rewardText.text = txtCount;

        // The start point is converted to screen space with the main camera, while the end point
        // is the group's own position.
        Vector2 from2D = RectTransformUtility.WorldToScreenPoint(Camera.main, from.position);

        Transform to = _trObj.transform;
        to.gameObject.SetActive(true);
        EffectProc ep = FxManager.GetEffectProc(to.gameObject);
        ep.DoneEffects();
        ep.AddEffect(new FxMove(to.gameObject, 0.5f)
            {
                from = from2D, to = to.position, transitionFunction = Transitions.easeOut, isNext = true
            }
        );
        ep.UpdateEffects(0f);
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // An inactive group means no reward is in flight.
        if(!_trObj.activeSelf)
            return;
        if(GameController.currentSceneName == "Map")
        {
            // Invoke calls the method by name after 0.3 seconds.
            Invoke("AddRewardFx", 0.3f);
        }
        else
        {
            _trObj.SetActive(false);
        }
    }

    private void AddRewardFx()
    {
        // int.Parse throws on non-numeric text, so MoveFrom must be given a plain integer string.
        UIPlayerPanel.current.AddRewardFx(_trObj.transform,  int.Parse(rewardText.text), true);
        _trObj.SetActive(false);
    }
}
