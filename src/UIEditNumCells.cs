/*
 * Labels each child Text with its position among them, counting from 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIEditNumCells : MonoBehaviour {

    private void Awake()
    {
        Text[] texts = GetComponentsInChildren<Text>();
        for (int i = 0; i < texts.Length; ++i)
        {
            texts[i].text = i.ToString();
        }
    }
}
