using System;
using UnityEngine;

public static class SexMethods
{
    public static Sex getSex(string sexString)
    {
        try
        {
            if (!string.IsNullOrEmpty(sexString))
            {
                return (Sex)Enum.Parse(typeof(Sex), sexString);
            }
        }
        catch (Exception e)
        {
            Debug.LogError($"Cannot parse sex {e.Message}");
        }

        Debug.LogError($"Cannot parse sex {sexString}");
        return Sex.M;
    }
}
