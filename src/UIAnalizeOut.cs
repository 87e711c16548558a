/*
 * Copies analizator's short summary string into outText every frame, in LateUpdate.
 */
using UnityEngine;
using UnityEngine.UI;
using Match3;

public class UIAnalizeOut : MonoBehaviour
{
    public Match3Analize analizator;
    public Text outText;

    void LateUpdate()
    {
        outText.text = analizator.GetShortAnalizeStr();
    }
}
