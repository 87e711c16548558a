using UnityEngine;

using Fx;

/// <summary>
/// A start-bonus icon in the level HUD: it flies in from the bonus chosen before the level and
/// hides when the bonus is used.
/// </summary>
public class UIStartBonus : MonoBehaviour
{
    public ItemManager.ItemType itemType;

    public void MoveFrom(Transform from)
    {
        // The chosen bonus sits on the map's panel, so its place is taken in screen space, as the
        // icon's overlay is.
        Vector2 from2D = RectTransformUtility.WorldToScreenPoint(Camera.main, from.position);

        gameObject.SetActive(true);
        EffectProc ep = FxManager.GetEffectProc(gameObject);
        ep.DoneEffects();
        ep.AddEffect(new FxMove(gameObject, 0.5f)
            {
                from = from2D, to = transform.position, transitionFunction = Transitions.easeOut
            }
        );
        ep.UpdateEffects(0f);
    }

    /// <summary>
    /// Returns where the bonus flies from; the icon hides once the delay is over.
    /// </summary>
    public Vector3 Apply(float delay)
    {
        EffectProc ep = FxManager.GetEffectProc(gameObject);
        ep.DoneEffects();
        ep.AddEffect(new Effect(null, delay) { onComplete = () => gameObject.SetActive(false) });
        return transform.position;
    }
}
