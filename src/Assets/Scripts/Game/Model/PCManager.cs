using System;
using System.Collections.Generic;
using UnityEngine;

public class PCManager : MonoBehaviour
{
    public const int SKILL_MAXIMUM_POINTS = 9; // PCLevelMethods: 36 skill points over the 4 skills
    public const float CUSTOMER_BONUS_LUCK_MODIFIER = 0.05f; // queue share added per luck point

    private const float ESTIMATE_ERROR_PER_MISSING_POINT = 0.03f; // +-30% at competence 0, +-3% at the maximum
    private const float ESTIMATE_FAIL_PROBABILITY_PER_MISSING_POINT = 0.05f; // 45% at competence 0, never at the maximum
    private const int AUCTION_COMPETENCE_MALUS = 2; // an auction item is seen only from the catalogue
    private const float FAKE_CHECK_PROBABILITY_PER_COMPETENCE_POINT = 0.1f;
    private const float CHARISMA_MODIFIER_PER_POINT = 0.02f;
    private const float POSITIVE_DIRECT_EVENT_BASE_PROBABILITY = 0.5f;
    private const float POSITIVE_DIRECT_EVENT_LUCK_MODIFIER = 0.04f;
    private const int SKILL_INCREMENT_BASE_PRICE = 1000;

    private static PCManager instance;

    public static PCManager Instance { get { return instance; } }

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        DontDestroyOnLoad(this.gameObject);
        instance = this;
    }

    #region SKILLS
    // PC skill plus the level of the passive employee that supports it
    public int GetCurrentSkill(PCSkill pcSkill)
    {
        Game game = GameManager.Instance.Game;
        return Mathf.Min(SKILL_MAXIMUM_POINTS, game.Pc.GetPCSkillValue(pcSkill) + game.Shop.ReturnNPCPassiveBonus(pcSkill));
    }

    public void SetSkill(PCSkill pcSkill, int value)
    {
        Game game = GameManager.Instance.Game;
        PCLevel oldLevel = game.Level;
        switch (pcSkill)
        {
            case PCSkill.COMPETENCE:
                game.Pc.Competence = value;
                break;
            case PCSkill.CHARISMA:
                game.Pc.Charisma = value;
                break;
            case PCSkill.INSIGHT:
                game.Pc.Insight = value;
                break;
            case PCSkill.LUCK:
                game.Pc.Luck = value;
                break;
        }
        if (game.Level > oldLevel)
        {
            AnalyticsService.LevelUp(game.Day, game.Level);
        }
    }

    // Price of raising a skill from currentSkillValue to the next point
    public int GetSkillIncrementPrice(int currentSkillValue)
    {
        return SKILL_INCREMENT_BASE_PRICE * (currentSkillValue + 1);
    }
    #endregion

    #region COMPETENCE
    // 0 = estimate failed (shown as "???"); competence 0 means the PC's own competence
    public int EstimatePriceForItem(Item item, int competence = 0, bool isAuction = false)
    {
        if (competence == 0)
        {
            competence = GetCurrentSkill(PCSkill.COMPETENCE);
        }
        if (isAuction)
        {
            competence -= AUCTION_COMPETENCE_MALUS;
        }
        competence = Mathf.Clamp(competence, 0, SKILL_MAXIMUM_POINTS);
        if (Utils.probabilityCheck((SKILL_MAXIMUM_POINTS - competence) * ESTIMATE_FAIL_PROBABILITY_PER_MISSING_POINT))
        {
            return 0;
        }
        return EstimatePrice(item, competence);
    }

    // An expert's estimate (employee task) never fails and is as close as the best PC's
    public static int EstimatePriceForItemByExpert(Item item)
    {
        return EstimatePrice(item, SKILL_MAXIMUM_POINTS);
    }

    private static int EstimatePrice(Item item, int competence)
    {
        float maximumError = (SKILL_MAXIMUM_POINTS + 1 - competence) * ESTIMATE_ERROR_PER_MISSING_POINT;
        return Utils.GetPriceRoundedByIncrement(Mathf.RoundToInt(item.FinalPrice * (1 + UnityEngine.Random.Range(-maximumError, maximumError))));
    }

    // PC recognizes the fake brought by a seller
    public bool CheckFake()
    {
        return Utils.probabilityCheck(GetCurrentSkill(PCSkill.COMPETENCE) * FAKE_CHECK_PROBABILITY_PER_COMPETENCE_POINT);
    }
    #endregion

    #region CHARISMA
    // Added to the maximum discount/markup a trading NPC accepts
    public float GetPriceVariationPercentageModifier()
    {
        return GetCurrentSkill(PCSkill.CHARISMA) * CHARISMA_MODIFIER_PER_POINT;
    }

    // Subtracted from the per-offer probability of the NPC's last call
    public float GetLastCallProbabilityModifier()
    {
        return GetCurrentSkill(PCSkill.CHARISMA) * CHARISMA_MODIFIER_PER_POINT;
    }

    // Added to the share of the gap the NPC concedes with a new offer
    public float GetCounterOfferModifier()
    {
        return GetCurrentSkill(PCSkill.CHARISMA) * CHARISMA_MODIFIER_PER_POINT;
    }

    // Subtracted from the probability that a buyer spots the fake he is buying
    public float GetFakeDiscoveryProbabilityModifier()
    {
        return GetCurrentSkill(PCSkill.CHARISMA) * CHARISMA_MODIFIER_PER_POINT;
    }
    #endregion

    #region INSIGHT
    // One NPC trait more is visible every SKILL_MAXIMUM_POINTS / traits insight points; which ones is random
    public List<NPCSkill> GetVisibleNPCSkillsByInsight()
    {
        List<NPCSkill> hiddenSkills = new List<NPCSkill>((NPCSkill[])Enum.GetValues(typeof(NPCSkill)));
        int visibleCount = Mathf.CeilToInt(GetCurrentSkill(PCSkill.INSIGHT) * hiddenSkills.Count / (float)SKILL_MAXIMUM_POINTS);
        List<NPCSkill> visibleSkills = new List<NPCSkill>();
        while (visibleSkills.Count < visibleCount)
        {
            int index = Utils.getRandomIndexForList(hiddenSkills.Count);
            visibleSkills.Add(hiddenSkills[index]);
            hiddenSkills.RemoveAt(index);
        }
        return visibleSkills;
    }
    #endregion

    #region LUCK
    public float GetCustomerBonusByLuck()
    {
        return CUSTOMER_BONUS_LUCK_MODIFIER * GetCurrentSkill(PCSkill.LUCK);
    }

    public float GetPositiveDirectEventProbability()
    {
        return POSITIVE_DIRECT_EVENT_BASE_PROBABILITY + GetCurrentSkill(PCSkill.LUCK) * POSITIVE_DIRECT_EVENT_LUCK_MODIFIER;
    }
    #endregion
}
