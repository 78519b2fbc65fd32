/*
 * Parses a Sex value from its enum name, logging an error and falling back to M for null, empty or
 * unrecognised text.
 */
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

// Value names are the CSV/database texts parsed by getSex.
public enum Sex
{
    M, F
}
