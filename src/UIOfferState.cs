/*
 * Shows the Content object only while an offers manager exists and returns a coins offer,
 * rechecking each time the component starts or is enabled.
 */
using UnityEngine;
using Game;

public class UIOfferState : MonoBehaviour 
{
    public GameObject Content;

    void OnEnable() 
    {
        Refresh ();
    }

    void Start() 
    {
        Refresh ();
    }

    void Refresh() 
    {       
        bool exist = OffersManager.inst != null && OffersManager.inst.GetCoinsOffer () != null;
        if (Content) {      
            Content.SetActive (exist);
        }
    }
}
