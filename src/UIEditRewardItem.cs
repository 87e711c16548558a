/*
 * One editable reward row with a dropdown for the reward type, matched by option text, and a count
 * field. The delete button destroys the row's GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIEditRewardItem : MonoBehaviour {

    public InputField inputCount;
    public Dropdown dropdownType;

    /// <summary>
    /// If no option text equals type, the dropdown keeps its current selection.
    /// </summary>
    public void Init(string type, int count)
    {
        for (int i = 0; i < dropdownType.options.Count; i++)
        {
            var item = dropdownType.options[i];
            if (item.text == type)
            {
                dropdownType.value = i;
                break;
            }
        }
        inputCount.text = count.ToString();
    }

    public string GetTypeReward()
    {
        return dropdownType.options[dropdownType.value].text;
    }

    public void OnDelClick()
    {
        Destroy( this.gameObject );
    }
}
