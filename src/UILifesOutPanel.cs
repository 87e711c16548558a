/*
 * Out-of-lives panel: Back and Wait both hide it, and Buy swaps to the lives shop. If the player
 * panel was hidden when this panel showed, it is shown while this panel is up and hidden again on
 * hide, which restores its earlier state.
 */
using UnityEngine;

public class UILifesOutPanel : UIBasePanel
{
    public static UILifesOutPanel current { get; private set; }

    bool canPlayerHide;

    protected override void Awake()
    {
        base.Awake();
        current = this;
    }

    protected override void OnKeyBack()
    {
        OnWaitClick();
    }

    public void OnWaitClick()
    {
        Hide();
    }

    public void OnBuyClick()
    {
        UILifesShopPanel.current.ShowSwap();
    }

    protected override void OnShow()
    {
        base.OnShow();
        if (UIPlayerPanel.current)
        {
            canPlayerHide = !UIPlayerPanel.current.visible;
            if (canPlayerHide) { UIPlayerPanel.current.Show(); }
        }
    }

    protected override void OnHide()
    {
        base.OnHide();
        if (UIPlayerPanel.current && canPlayerHide) { UIPlayerPanel.current.Hide(); }
    }
}
