/*
 * Represents one encounter as stored in SQLite, with Id as primary key and scalar columns for
 * description, priority, frequency, NPC and item key. It also holds two in-memory maps that SQLite
 * skips: conditions keyed by EncounterConditionKey and dialogues keyed by id. The maps have
 * getters only, so whoever loads an encounter fills them in place, and the dialogue lookups below
 * read from them.
 */
using System;
using System.Collections.Generic;
using SQLite;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Encounter
{
    [SerializeField] private int id;
    [SerializeField] private string description;
    [SerializeField] bool hasPriority;
    [SerializeField] private int frequency;
    [SerializeField] private EncounterNPC npcKey;
    [SerializeField] private String itemKey;
    [SerializeField] Dictionary<EncounterConditionKey, string> conditionMap = new Dictionary<EncounterConditionKey, string>();
    [SerializeField] Dictionary<int, Dialogue> dialogueMap = new Dictionary<int, Dialogue>();

    public Encounter()
    {

    }

    [PrimaryKey]
    public int Id
    {
        set { id = value; }
        get { return id; }
    }

    public string Description
    {
        set { description = value; }
        get { return description; }
    }

    public bool HasPriority
    {
        set { hasPriority = value; }
        get { return hasPriority; }
    }

    public int Frequency
    {
        set { frequency = value; }
        get { return frequency; }
    }

    public EncounterNPC NpcKey
    {
        set { npcKey = value; }
        get { return npcKey; }
    }

    public String ItemKey
    {
        set { itemKey = value; }
        get { return itemKey; }
    }

    [Ignore]
    public Dictionary<EncounterConditionKey, string> ConditionMap
    {
        get { return conditionMap; }
    }

    [Ignore]
    public Dictionary<int, Dialogue> DialogueMap
    {
        get { return dialogueMap; }
    }

    /// <summary>
    /// Returns the first dialogue it meets with IsStart set. If several are flagged, the winner
    /// follows dictionary enumeration order. If none is flagged, or the map is empty, it throws
    /// rather than returning null.
    /// </summary>
    public Dialogue GetStartingDialogue()
    {
        foreach (Dialogue dialogue in dialogueMap.Values)
        {
            if (dialogue.IsStart)
            {
                return dialogue;
            }
        }
        throw new System.Exception("No starting dialogue available for encounter id " + id);
    }

    /// <summary>
    /// Unlike GetStartingDialogue, a missing id yields null instead of an exception, so callers
    /// must check the result.
    /// </summary>
    public Dialogue GetDialogue(int id)
    {
        return dialogueMap.ContainsKey(id) ? dialogueMap[id] : null;
    }

    public override string ToString()
    {
        return string.Format("[Encounter: Id={0}, Description={1}, HasPriority={2}, Frequency={3}, NpcKey={4}, ItemKey={5}, ConditionMap={6}, DialogueMap={7}]", id, description, hasPriority, frequency, npcKey, itemKey, Utils.DictionaryToString(conditionMap), Utils.DictionaryToString(dialogueMap));
    }
}
