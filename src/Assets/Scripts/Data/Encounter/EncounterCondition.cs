/*
 * Holds one condition row for SQLite: its own primary key, the id of the encounter it belongs to,
 * a condition key, and a value kept as a string, so turning the value into a number or a name is
 * left to whoever reads it.
 */
using System;
using SQLite;
using UnityEngine;

[System.Serializable]
public class EncounterCondition
{
    [SerializeField] private int id;
    [SerializeField] private int encounterId;
    [SerializeField] private EncounterConditionKey key;
    [SerializeField] private string value;

    public EncounterCondition()
    {

    }

    [PrimaryKey]
    public int Id
    {
        set { id = value; }
        get { return id; }
    }

    public int EncounterId
    {
        set { encounterId = value; }
        get { return encounterId; }
    }

    public EncounterConditionKey Key
    {
        set { key = value; }
        get { return key; }
    }

    public string Value
    {
        // this.value names the field, while the bare value is the setter's argument.
        set { this.value = value; }
        get { return value; }
    }

    public override string ToString()
    {
        return string.Format("[EncounterCondition: Id={0}, EncounterId={1}, EncounterConditionKey={2}, EncounterConditionValue={3}]", id, encounterId, key, value);
    }
}
