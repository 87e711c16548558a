/*
 * Animates the enemy as the level is played. Every change to a level requirement plays an
 * immediate damage effect, then half a second later a hit that lowers the health slider. Once all
 * requirements are complete, a kill follows half a second after that hit. Step plays a walk with
 * sound, and OnStepCompleteEvent tells subscribers when a step finishes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICharEnemyAnims : MonoBehaviour
{
    public event System.Action OnStepCompleteEvent;

    public Animator hartAnimator;
    private Animator animator;
    private Level level;

    public Slider hpSlider;

    public static UICharEnemyAnims inst { get; private set; }

    public Transform stickPick;
    void Awake()
    {
        animator = GetComponent<Animator>();
        inst = this;
    }

    // Use this for initialization
    void Start () 
    {
        level = Level.current;
        // Level.current is read here, after the first OnEnable already ran with level still null,
        // so the subscription is made by calling OnEnable directly.
        OnEnable();
        hpSlider.value = 1;
    }

    void OnDisable()
    {
        if (level != null)
        {
            foreach (Requirement req in level.requirements)
            {
                // Unsubscribes so a disabled enemy receives no requirement changes; OnEnable
                // subscribes again.
                req.OnChange -= OnMatchElems;
            }
        }
    }

    void OnEnable()
    {
        if (level != null)
        {
            foreach (Requirement req in level.requirements)
            {
                req.OnChange += OnMatchElems;
            }
        }
    }

    void OnMatchElems(Requirement req)
    {
        if (animator != null)
        {
            Invoke("OnDamage", 0.5f);
        }
        Debug.Log("OnMatchElems " + req.statName);
        Fx.FxManager.Damage();
    }

    void OnDamage()
    {
        hartAnimator.Play("trigger");
        // Health falls as the level completes: a percentComplete of 0.3 gives 0.7.
        hpSlider.value = 1 - level.percentComplete;

        animator.Play("damage");
        GameSfx.GrandmotherAnim("damage");

        if (level.isCompleteAllReq)
        {
            Invoke("OnKill", 0.5f);
        }
    }

    void OnKill()
    {
        GameSfx.GrandmotherAnim("kill");
        animator.Play("kill");
        hpSlider.gameObject.SetActive(false);
    }

	public void Step()
    {
        GameSfx.GrandmotherAnim("step");
        animator.Play("step");
    }

    void OnStepComplete()
    {
        // Raised only when there is at least one subscriber.
        if (OnStepCompleteEvent != null)
        {
            OnStepCompleteEvent();
        }
    }

    void OnKnocking()
    {
        GameSfx.GrandmotherAnim("knock");
    }
}
