/*
 * Plays random idle animations every 5 to 10 seconds, and a funny reaction when the "t_matchElems"
 * statistic fires. isFunny blocks both idle animations and new reactions until delayCompleteFunny
 * seconds after a reaction starts.
 */
using UnityEngine;

public class UICharAnims : MonoBehaviour
{
    private Animator animator;
    private bool isFunny = false;

    public float delayCompleteFunny = 2;

    // Use this for initialization
    void Start () 
    {
        animator = GetComponent<Animator>();
        Invoke("PlayIdle", UnityEngine.Random.Range(5f, 10f));
    }
    
    void PlayIdle()
    {
        // Rescheduled before the checks, so an early return does not end the idle loop.
        Invoke("PlayIdle", UnityEngine.Random.Range(5f, 10f));

        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        if (!isFunny &&(animator != null))
        {
            // Blinks in two cases out of three.
            if (UnityEngine.Random.Range(0, 3) != 0)
            {
                PlayAnim("girl_eyes_blink");
            }
            else
            {
                PlayAnim("idle" + UnityEngine.Random.Range(0, 1));
            }
        }
    }

    void OnEnable()
    {
        GameStatistic.inst.RegisterCallback("t_matchElems", OnMatchElems);
    }

    void OnDisable()
    {
        GameStatistic.inst.UnregisterCallback("t_matchElems", OnMatchElems);
    }

    void OnMatchElems(float value)
    {
        if (!isFunny &&(animator != null))
        {
            isFunny = true;
            // 75% of the time picks funny0 or funny1 evenly, and the rest of the time funny2.
            if (UnityEngine.Random.value < 0.75f)
            {
                PlayAnim("funny" + UnityEngine.Random.Range(0, 2));
            }
            else
            {
                PlayAnim("funny2");
            }

            Invoke("OnCompleteFunny", delayCompleteFunny);
        }
    }

    private void PlayAnim(string anim)
    {
        // The same name selects both the sound and the animator trigger.
        GameSfx.GirlAnim(anim);
        animator.SetTrigger(anim);
    }

    private void OnCompleteFunny()
    {
        isFunny = false;
    }
}
