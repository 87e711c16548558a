/*
 * Sets the attached Scrollbar's size to the chosen value every LateUpdate, in edit mode too, so
 * changes made elsewhere do not last.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class UICnangeScrollSize : MonoBehaviour
{
    private Scrollbar _scrollbar;
    [Range(0f, 1f)]
    public float size = 0.1f;

    void Awake()
    {
        _scrollbar = GetComponent<Scrollbar>();
    }

    void LateUpdate()
    {
        if (_scrollbar)
        {
            _scrollbar.size = size;
        }
    }
}
