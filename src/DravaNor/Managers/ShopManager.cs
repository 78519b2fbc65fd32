using Firebase.RemoteConfig;
using Localization;
using System;
using UnityEngine;

[Serializable]
public class RewardEvent
{
    [SerializeField]
    private EventEffect effect;

    [SerializeField]
    private int effectValue; // Se l'evento amplifica o penalizza un certo parametro di gioco (prezzo, reputazione, traffico cliente, salvo casualità,
    // si utilizza questo valore), un valore positivo = bonus, negativo = malus.

    public RewardEvent()
    {
    }

    public EventEffect Effect
    {
        get
        {
            return effect;
        }

        set
        {
            effect = value;
        }
    }

    public int EffectValue
    {
        get
        {
            return effectValue;
        }

        set
        {
            effectValue = value;
        }
    }

    public override string ToString()
    {
        return "[RewardEvent: Effect=" + effect
                + ", EffectValue=" + effectValue
                + "]";
    }
}
