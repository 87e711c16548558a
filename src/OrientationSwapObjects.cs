/*
 * Moves target under the container assigned to the screen orientation passed to
 * OnChangeOrientation, then resets its local position and scale so it sits at the origin of its
 * new parent.
 */
using UnityEngine;

[RequireComponent(typeof(ChangeOrientation))]
public class OrientationSwapObjects : MonoBehaviour {
    public Transform Portrait;
    public Transform Landscape;
    public Transform iPadPortrait;
    public Transform iPadLandscape;
    public Transform target;

    private void OnChangeOrientation(ScreenOrient orientation)
    {
        var parent = transform;
        switch (orientation)
        {
            case ScreenOrient.Portrait:
                parent = Portrait;
                break;
            case ScreenOrient.Landscape:
                parent = Landscape;
                break;
            case ScreenOrient.iPadPortrait:
                // The iPad containers are optional and fall back to the plain portrait or
                // landscape ones. Any container that is still unassigned falls back to this
                // object's own transform.
                parent = iPadPortrait ? iPadPortrait : Portrait;
                break;
            case ScreenOrient.iPadLandscape:
                parent = iPadLandscape ? iPadLandscape : Landscape;
                break;
        }
        if (parent == null)
            parent = transform;

        target.SetParent(parent, false);
        target.localPosition = Vector2.zero;
        target.localScale = Vector3.one;
    }
}
