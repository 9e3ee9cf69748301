/*
 * Unit tests that reset the engine host and save store, then check experience levels, the data
 * converter's copying and version saving, and the default unlock and customization values in saved
 * prefs, all without loading a scene.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

// Rules the jobs rest on that need no scene.
public class RuleTests
{
    [Fact]
    public void ExperienceWithinALevelIsTheShareOfItsBounds()
    {
        // Reset clears saved state so each test starts from a fresh save and the other tests leave
        // nothing behind.
        EngineHost.Reset();
        // Level 3 runs from 700 to 1575 points.
        SaveManager.SetExperiencePoints(1000);
        var holder = new ExperienceHolder();
        holder.Init();

        Assert.Equal(3, holder.GetExperienceLevel());
        // The bar fill is (1000 - 700) / (1575 - 700), so 300 / 875, or about 0.3429, checked to
        // four decimal places.
        Assert.Equal(300f / 875f, holder.GetExperiencePercentage(), 4);
    }

    [Fact]
    public void ExperienceOnALevelBoundShowsTheNextLevelWithAnEmptyBar()
    {
        EngineHost.Reset();
        SaveManager.SetExperiencePoints(700);
        var holder = new ExperienceHolder();
        holder.Init();

        // At exactly 700 points the level is already 3, and the share of the level is (700 - 700)
        // / 875, which is 0.
        Assert.Equal(3, holder.GetExperienceLevel());
        Assert.Equal(0f, holder.GetExperiencePercentage());
    }

    [Fact]
    public void AddedExperienceIsSavedAndCountsTheLevelsGained()
    {
        EngineHost.Reset();
        var holder = new ExperienceHolder();
        holder.Init();

        holder.AddExperiencePoints(1000);

        // The test expects two levels gained from the reset save, with 1000 points landing in
        // level 3 as in the first test.
        Assert.Equal(2, holder.LevelUp);
        Assert.Equal(1000f, SaveManager.GetExperiencePoints());
    }

    [Fact]
    public void ConverterStopsCopyingAtAShortListAndSavesNoVersion()
    {
        EngineHost.Reset();
        var data = new GarnorexData();
        data.IntegerValues = new List<DataUnitInteger> {
            new DataUnitInteger { UnitValue = 7 },
            new DataUnitInteger { UnitValue = 1 },
            new DataUnitInteger { UnitValue = 40 }
        };
        // The version flag is set here, yet the asserts below expect no version to be saved,
        // because copying stopped early.
        data.BoolValues[0].UnitValue = true;
        var converter = new GarnorexDataConverter();
        converter.Init();

        converter.ConvertDataToMeaningfulValues(data);

        // Index 2 was copied, index 3 is missing: the rest keeps the Init values.
        Assert.Equal(40, converter.NormalInterstitialPercentage);
        // 70 is the value Init sets, since the short list never reached this field.
        Assert.Equal(70, converter.TimeAttackInterstitialPercentage);
        // Index 0 holds 7, but the expected version is 0 both in memory and in the save.
        Assert.Equal(0, converter.JsonVersion);
        Assert.Equal(0, SaveManager.GetJSONVersion());
    }

    [Fact]
    public void ConverterSavesTheVersionOnlyWhenTheDataAsks()
    {
        EngineHost.Reset();
        var data = new GarnorexData();
        data.IntegerValues[0].UnitValue = 5;
        var converter = new GarnorexDataConverter();
        converter.Init();

        converter.ConvertDataToMeaningfulValues(data);
        Assert.Equal(5, converter.JsonVersion);
        // With the flag still false, the version is read into the converter but not written to the
        // save.
        Assert.Equal(0, SaveManager.GetJSONVersion());

        data.BoolValues[0].UnitValue = true;
        // The same data is converted again with the flag on, and only then does the version reach
        // the save.
        converter.ConvertDataToMeaningfulValues(data);
        Assert.Equal(5, SaveManager.GetJSONVersion());
    }

    [Fact]
    public void OnlyTheFirstVehicleAndLevelStartUnlocked()
    {
        EngineHost.Reset();

        // A fresh save reports 1 for the first vehicle and the first level and 0 for the next
        // ones.
        Assert.Equal(1, SaveManager.GetUnlockValue("Vehicle00"));
        Assert.Equal(1, SaveManager.GetUnlockValue("Level1"));
        Assert.Equal(0, SaveManager.GetUnlockValue("Vehicle01"));
        Assert.Equal(0, SaveManager.GetUnlockValue("Level2"));

        // CustomizationForGame looks for the unlock under the key it was saved with + "Unlocked".
        SaveManager.SaveUnlockValue("VehicleVisual01Customization-0--2", 1);
        Assert.True(ObscuredPrefs.HasKey("VehicleVisual01Customization-0--2Unlocked"));
        Assert.Equal(1, SaveManager.GetUnlockValue("VehicleVisual01Customization-0--2"));
    }

    [Fact]
    public void UnsetUpgradesAreUnboughtAndUnsetVisualsAreTheFirstItem()
    {
        EngineHost.Reset();

        // An unset slot reads as -1 under a Vehicle key and as 0 under a VehicleVisual key.
        Assert.Equal(-1, SaveManager.GetCustomizationItem("Vehicle03", 2));
        Assert.Equal(0, SaveManager.GetCustomizationItem("VehicleVisual03", 1));

        SaveManager.SaveCustomizationItem("Vehicle03", 2, 60);
        Assert.Equal(60, SaveManager.GetCustomizationItem("Vehicle03", 2));
        // Saving slot 2 leaves slot 1 of the same vehicle unset.
        Assert.Equal(-1, SaveManager.GetCustomizationItem("Vehicle03", 1));
    }
}
