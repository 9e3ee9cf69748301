/*
 * Tracks player experience on the curve points = level² × 1.75 × 100. Init loads the saved total,
 * and AddExperiencePoints adds to it and saves it. Both then recompute the level and the fraction
 * of progress through the current level.
 */
using UnityEngine;

public class ExperienceHolder
{
    private float experiencePoints;
    private float experiencePercentage;
    private int level;
    private int levelUp;

    private float increaseAmount = 1.75f;

    public void Init()
    {
        // The level is set before the recompute, so loading saved points never counts as a
        // level-up.
        levelUp = 0;
        experiencePoints = SaveManager.GetExperiencePoints();
        level = CalculateLevel(experiencePoints);
        CalculateExperiencePercentage();
    }

    public void AddExperiencePoints(float amount)
    {
        experiencePoints += amount;
        SaveManager.SetExperiencePoints(experiencePoints);
        CalculateExperiencePercentage();
    }

    private void CalculateExperiencePercentage()
    {
        //Calculate current level
        int level = CalculateLevel(experiencePoints);

        if (level != this.level)
        {
            // LevelUp holds the number of levels gained until a caller overwrites it.
            levelUp = level - this.level;
            GarnorexAnalytics.Instance.LogCustomEvent("Player Info", "Level" + level, SaveManager.GetLevelEndCount());
        }

        this.level = level;


        int levelCalculator = this.level;
        if (this.level >= 10)
        {
            levelCalculator = this.level - 1;
        }

        float prevlevelPoints = CalculateLevelPoint(levelCalculator - 1);
        // Worked example: 500 points gives level 2, and (500 − 175) / (700 − 175) is about 0.62.
        experiencePercentage = (experiencePoints - prevlevelPoints) / (CalculateLevelPoint(levelCalculator) - prevlevelPoints);
    }

    private float CalculateLevelPoint(float level)
    {
        return Mathf.Pow(level, 2) * increaseAmount * 100;
    }

    private int CalculateLevel(float point)
    {
        // This inverts the curve and clamps the level to 1..9. For example, 0 points gives ceil(0)
        // = 0, which clamps to level 1.
        return Mathf.Clamp(Mathf.CeilToInt(Mathf.Sqrt(point * (1f / increaseAmount) / 100f)), 1, 9);
    }


    public int LevelUp
    {
        get
        {
            return levelUp;
        }

        set
        {
            levelUp = value;
        }
    }

    public float GetExperiencePercentage()
    {
        if (experiencePercentage >= 1)
        {
            return 0;
        }
        return experiencePercentage;
    }

    public int GetExperienceLevel()
    {

        // Past the level-9 threshold of 14175 points the fraction exceeds 1. For example, 15000
        // points gives 1.28, so level 10 is reported and the bar shows 0.
        if (experiencePercentage >= 1f)
        {
            return level + 1;
        }
        return level;
    }
}
