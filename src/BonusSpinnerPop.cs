/*
 * A popup holding two extra spinner objects, reachable through Instance after Awake.
 */
using UnityEngine;

public class BonusSpinnerPop : Popup
{
    public static BonusSpinnerPop Instance;

    public GameObject spinner2;

    public GameObject spinner3;

    private void Awake()
    {
        BonusSpinnerPop.Instance = this;
    }
}
