/*
 * Exposes the last-awakened instance and its handPoint transform to other code.
 */
using UnityEngine;

public class UIIndiaManLogic : MonoBehaviour
{
    public static UIIndiaManLogic current { get; private set; }

    public Transform handPoint;

    void Awake()
    {
        current = this;
    }
}
