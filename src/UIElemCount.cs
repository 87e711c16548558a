using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Editor counter: how many jewels of its type the board holds.
/// </summary>
public class UIElemCount : MonoBehaviour
{
    public int type;
    public Text text;

    public void Refresh()
    {
        var field = FindObjectOfType<GameField>().field;
        int count = 0;
        for (int i = 0; i < field.numCells; i++)
        {
            if (field.GetType(i) == type)
                count++;
        }
        text.text = count.ToString();
    }
}
