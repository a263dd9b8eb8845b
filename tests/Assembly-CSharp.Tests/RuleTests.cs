/*
 * Tests that drive the booted game through the G helper's scripted commands, such as "click play"
 * or "show", and then check the rules behind job generation, tool unlocks, car mass and power, the
 * repair buttons, the job timer, orders, deliveries, settings, platform hiding and the minigame
 * shaders. Each test first calls G.Boot or G.Veteran and then reads or changes the shared state in
 * GlobalData, DeliveryData and GameConfig. Random job generation is sampled many times, so a fault
 * outside a range shows up in at least one sample.
 */
using System;
using System.Linq;
using Common.Managers;
using Gameplay;
using Mechanic;
using Player;
using States;
using UnityEngine;
using Xunit;

// The rules the game's screens rest on, each test a group of related cases that catch its faults.
public class RuleTests
{
    static UpgradesConfig Upgrades { get { return GameConfig.upgradesConfig; } }
    static Tool Tool(int i) { return Upgrades.toolsDetails[i]; }

    // A group's depth: itself and, transitively, every group that sits on it.
    static int Depth(string group)
    {
        // Recursive: each part whose Dependency names this group adds the depth of its own group.
        // A group that nothing depends on counts 1, so Seat with no dependents gives 1. A
        // dependency cycle would recurse without end.
        return 1 + GameConfig.partsConfig.partGroups.SelectMany(t => t.parts).Where(p => p.Dependency == group).Sum(p => Depth(p.GroupName));
    }

    static int Base(Job job)
    {
        // Uses the price of the first active part in each broken group, so the tests can subtract
        // it from a reward to get the bonus alone. First throws if a group has no active part.
        return job.brokenCarParts.Sum(b => b.partGroup.Parts.First(p => p.gameobject.activeSelf).Price);
    }

    [Fact]
    public void JobsGenerator_TutorialJobIsOneBrokenSeatAtDifficultyZero()
    {
        G.Boot();
        // Right after boot, opening the jobs screen gives exactly one generated job: the tutorial
        // job.
        G.Run("click play", "click jobs");
        Assert.Single(GlobalData.generatedJobs);
        // Generation is random, so 20 samples are checked against every bound.
        for (int n = 0; n < 20; n++)
        {
            var job = JobsGenerator.GenerateJob();
            Assert.Equal(0f, job.difficulty);
            Assert.Equal(1, job.depthSummarized);
            Assert.Equal(Part.PartType.Body, job.partGroupType);
            Assert.Equal("Seat", job.brokenCarParts.Single().groupName);
            // Below 50, the range in which the repair screen enables Replace.
            Assert.InRange(job.brokenCarParts[0].health, 0, 49);
            Assert.False(job.locked);
            // The bonus is 100 plus or minus 10%, matching Lerp(100, 200, 0) for difficulty 0.
            Assert.InRange(job.reward - Base(job), 90, 110);
            // 60 seconds plus or minus 10%.
            Assert.InRange(job.timeLimitInSeconds, 54, 66);
            Assert.Contains(job.car, GameConfig.instance.cars);
            Assert.Contains(job.colorVariation, job.car.GetComponent<CarForAssembling>().colorVariations);
        }
    }

    [Fact]
    public void JobsGenerator_JobsBreakUnlockedGroupsWithinTheDepthTargetAndKeepRewardTimeAndRarityBounds()
    {
        G.Veteran();
        // Before the jack is owned, every job breaks only the body.
        for (int n = 0; n < 20; n++)
            Assert.Equal(Part.PartType.Body, JobsGenerator.GenerateJob().partGroupType);
        GlobalData.AddPart("jack", 1);
        G.Run("click play", "click jobs");
        // Keeps only the job rows of the screen dump, in button order, so rows[i] belongs to
        // G.Job(i + 1).
        var rows = G.Run("show").Split('\n').Where(l => l.Contains("rarity: ")).ToList();
        for (int i = 0; i < 3; i++)
        {
            float r = G.Job(i + 1).rarity;
            // The label follows the rarity thresholds: 0.75 and up is epic, 0.4 and up is rare,
            // anything lower is common. So 0.5 shows "rare".
            Assert.Contains("rarity: " + (r >= 0.75f ? "epic" : r >= 0.4f ? "rare" : "common") + " ", rows[i]);
        }
        var jobs = Enumerable.Range(0, 60).Select(n => JobsGenerator.GenerateJob()).ToList();
        foreach (var job in jobs)
        {
            // With this veteran's tools the difficulty cap is 1/3.
            Assert.InRange(job.difficulty, 0f, 1f / 3f);
            // The depth target is 1 plus the truncated tenths of the difficulty. A difficulty of
            // 0.25 gives 1 + 2 = 3.
            Assert.Equal(1 + (int)(job.difficulty * 10f), job.depthSummarized);
            var groups = job.brokenCarParts.Select(b => b.groupName).ToList();
            // No group is broken twice in one job.
            Assert.Equal(groups.Distinct().Count(), groups.Count);
            Assert.All(job.brokenCarParts, b =>
            {
                Assert.Equal(job.partGroupType, GameConfig.partsConfig.GetPartGroup(b.groupName).groupType);
                Assert.True(Upgrades.IsPartUnlocked(b.groupName));
                Assert.InRange(b.health, 0, 80);
            });
            // The broken groups' depths together must not exceed the target.
            Assert.InRange(groups.Sum(Depth), 1, job.depthSummarized);
            float reward = Mathf.Lerp(100, 200, job.difficulty), time = Mathf.Lerp(60, 180, job.difficulty);
            // The bonus stays within 10% of the lerped reward, and the -1 allows for truncation.
            // At difficulty 0.2 the reward is 120, so the range is 107 to 132.
            Assert.InRange(job.reward - Base(job), (int)(reward * 0.9f) - 1, (int)(reward * 1.1f));
            // At difficulty 0.2 the time is 84, so the range is 74 to 92.
            Assert.InRange(job.timeLimitInSeconds, (int)(time * 0.9f) - 1, (int)(time * 1.1f));
            Assert.InRange(job.rarity, 0f, 1f);
        }
        Assert.Equal(5, jobs.Select(j => j.partGroupType).Distinct().Count()); // the body and the four wheels
        // The richer the bonus for its difficulty, the rarer the job.
        var byBonus = jobs.OrderBy(j => (j.reward - Base(j)) / Mathf.Lerp(100, 200, j.difficulty)).Select(j => j.rarity).ToList();
        // Sorted by the bonus-to-expected-reward ratio, rarity may fall by no more than 0.03 from
        // one job to the next.
        for (int i = 1; i < byBonus.Count; i++) Assert.True(byBonus[i] >= byBonus[i - 1] - 0.03f);
        // Both ends of the scale must be reached across the 60 samples.
        Assert.True(byBonus.Last() > 0.8f && byBonus.First() < 0.1f);
        G.NoErrors();
    }

    [Fact]
    public void JobsGenerator_LockedJobNeedsTheNextToolUntilItIsOwned()
    {
        G.Veteran();
        // Works like the tests above but is checked without randomness: its numbers are fixed.
        var job = JobsGenerator.GenerateSpecialLockedJob();
        Assert.True(job.locked);
        Assert.Equal(1f, job.rarity);
        Assert.Equal(0.16f, job.difficulty, 4);
        // 1 + (int)(0.16 * 10) = 2.
        Assert.Equal(2, job.depthSummarized);
        // The broken part is one that the next tool would unlock.
        Assert.True(Upgrades.IsPartNextToBeUnlocked(job.brokenCarParts[0].groupName));
        // There is no random spread: the bonus is exactly (int)Lerp(100, 200, 0.16) = 116.
        Assert.Equal(Base(job) + (int)Mathf.Lerp(100, 200, job.difficulty), job.reward);

        G.Veteran();
        // Button 4 is the locked fourth job, and opening it names the tool it needs.
        G.Run("click play", "click jobs", "click button 4");
        Assert.Contains("toolName: Jack", G.Run("show"));
        // The two order clicks buy the tool, which returns to the job list with the lock removed,
        // so button 4 now opens the job's details.
        G.Run("click order", "click order");
        Assert.Equal("ChooseJobState", G.Top);
        Assert.DoesNotContain("[lockIcon]", G.Run("show"));
        G.Run("click button 4");
        Assert.Equal("JobDetailsState", G.Top);

        G.Veteran();
        // Once every tool is owned, no locked job is offered and only the three regular jobs
        // remain.
        foreach (var tool in Upgrades.toolsDetails) GlobalData.AddPart(tool.toolName, 1);
        G.Run("click play", "click jobs");
        Assert.Equal(3, GlobalData.generatedJobs.Count);
        Assert.DoesNotContain(GlobalData.generatedJobs, j => j.locked);
        G.NoErrors();
    }

    [Fact]
    public void UpgradesConfig_UnlocksFollowOwnedToolsAndDifficultyTheLastOwned()
    {
        G.Boot();
        Assert.True(Upgrades.IsPartUnlocked("Seat"));
        Assert.False(Upgrades.IsPartUnlocked("BrakeFL"));
        Assert.False(Upgrades.IsPartUnlocked("Engine"));
        Assert.Same(Tool(0), Upgrades.GetNextToUnlockTool());
        Assert.True(Upgrades.IsPartNextToBeUnlocked("WheelRR"));
        Assert.False(Upgrades.IsPartNextToBeUnlocked("Engine"));
        Assert.False(Upgrades.IsPartNextToBeUnlocked("Seat"));
        // A fresh game caps difficulty at 0.14.
        Assert.Equal(0.14f, Upgrades.GetMaxDifficulty());

        // Owning the engine hoist unlocks Engine but not the wheels, and raises the cap to 2/3.
        GlobalData.AddPart("engine hoist", 1);
        Assert.True(Upgrades.IsPartUnlocked("Engine"));
        Assert.False(Upgrades.IsPartUnlocked("WheelFL"));
        Assert.Same(Tool(0), Upgrades.GetNextToUnlockTool());
        Assert.Equal(2f / 3f, Upgrades.GetMaxDifficulty(), 4);
        Assert.False(Upgrades.AllToolsUnlocked());
        // The second tool's price, delivery time and instant price, in that order.
        Assert.Equal(new[] { 200, 60, 100 }, new[] { Upgrades.GetToolPrice(Tool(1)), Upgrades.GetToolDeliveryTime(Tool(1)), Upgrades.GetToolGetItNowPrice(Tool(1)) });

        GlobalData.AddPart("jack", 1);
        GlobalData.AddPart("welder", 1);
        Assert.True(Upgrades.AllToolsUnlocked());
        Assert.Equal(1f, Upgrades.GetMaxDifficulty(), 4); // the last tool's cap runs up to 1
        // With every tool owned there is no next tool, so no part counts as next to unlock.
        Assert.Null(Upgrades.GetNextToUnlockTool());
        Assert.False(Upgrades.IsPartNextToBeUnlocked("Exhaust"));
        Assert.True(Upgrades.IsPartUnlocked("Exhaust"));
    }

    [Fact]
    public void PartsConfig_AnUnknownPartIsNullAndLogged()
    {
        G.Boot();
        // An unknown name returns null and logs an error instead of throwing.
        Assert.Null(GameConfig.partsConfig.GetPart("bumper"));
        Assert.Contains(Host.Errors, e => e.Contains("Couldn't find part: bumper"));
    }

    [Fact]
    public void CarForAssembling_MassAndPowerFollowMountedParts()
    {
        G.Veteran();
        foreach (var last in GameConfig.instance.cars.Select(c => c.GetComponent<CarForAssembling>().PartGroups.Last()))
        {
            // Checks that mass and power sums tolerate a part entry without a game object.
            last.Parts = last.Parts.Append(new Part { Name = last.Parts[0].Name }).ToArray(); // an entry with no object
        }
        G.Accept(2);
        var car = G.Car;
        // This is the mass with every part mounted.
        Assert.Equal(1000 + 12 * 20 + 1, car.rigidBody.mass);
        car.CalculateMotorPower();
        Assert.Equal(300f + 50f, car.MotorPower);

        // Unmounting WheelRL and Exhaust takes 40 off the mass and 50 off the power.
        car.UnmountPart(G.Part("WheelRL"));
        car.UnmountPart(G.Part("Exhaust"));
        car.UnmountPart(G.Part("Door")); // opened, it still weighs
        // Mass and power are only recomputed on these explicit calls.
        car.CalculateMass();
        car.CalculateMotorPower();
        Assert.Equal(1000 + 10 * 20 + 1, car.rigidBody.mass);
        Assert.Equal(300f, car.MotorPower);
    }

    [Fact]
    public void RepairCarOverview_ButtonsFollowHealthAndSuccessNeedsEveryPartAbove80()
    {
        G.Veteran();
        G.Accept(1);
        var door = G.Part("Door");
        G.Select("Door");
        var shown = G.Run("show");
        // Before the analysis, Fix and Replace are both disabled while Analize is enabled.
        Assert.Contains("fixButton: Fix [disabled]", shown);
        Assert.Contains("replaceButton: Replace [disabled]", shown);
        Assert.Contains("analizeElementButton: Analize element\n", shown);
        G.Run("click analizeElement");
        // Fix is enabled from 50 to 80 and Replace below 50. At 81 both are disabled.
        foreach (var (health, fix, replace) in new[] { (80, true, false), (81, false, false), (50, true, false), (49, false, true) })
        {
            door.Health = health;
            // Tapping another part and then the door again refreshes the panel for the new health.
            shown = G.Run("tap Seat", "tap Door", "show");
            Assert.Contains("partState: Door " + health + "%", shown);
            Assert.Contains("fixButton: Fix" + (fix ? "\n" : " [disabled]"), shown);
            Assert.Contains("replaceButton: Replace" + (replace ? "\n" : " [disabled]"), shown);
        }
        var seat = G.Part("Seat");
        seat.Health = 60;
        // Once the job's analysis is done, the button is disabled for every part, and the seat at
        // 60 can be fixed without its own analysis.
        GlobalData.currentJob.analysisDone = true;
        shown = G.Run("tap Seat", "show");
        Assert.Contains("partState: Seat 60%", shown);
        Assert.Contains("analizeElementButton: Analize element [disabled]", shown);
        Assert.Contains("fixButton: Fix\n", shown);

        seat.Health = 100;
        door.Health = 80;
        // Coming back from the job details re-checks for success: the door at 80 is not enough,
        // while at 81, with the seat at 100, the job succeeds.
        G.Run("click jobDetails", "click back");
        Assert.Equal("RepairCarOverviewState", G.Top);
        door.Health = 81;
        G.Run("click jobDetails", "click back");
        Assert.Equal("SuccessState", G.Stack);
        G.NoErrors();
    }

    [Fact]
    public void JobTimer_FailsGameplayScreensButNotTheShop()
    {
        G.Veteran();
        G.Accept(3);
        G.Select("Door");
        // This leads to the screen for ordering a replacement door.
        G.Run("click analizeElement", "click replace", "click order");
        Assert.Equal("OrderPartState", G.Top);
        // One frame spans the whole time limit, and the extra 0.1 s takes the timer past it.
        Host.RunFrame(GlobalData.currentJob.timeLimitInSeconds);
        G.Run("wait 0.1");
        Assert.Equal("FailureState", G.Stack);
        // After the failure, the same order screen reached through the shop shows no timer and
        // fails nothing.
        G.Run("click ok", "click shop", "click button 1");
        Assert.Equal("OrderPartState", G.Top);
        Assert.DoesNotContain("timer", G.Run("wait 1", "show"));
        Assert.Equal("GarageState > PartsShopState > OrderPartState", G.Stack);
        G.NoErrors();
    }

    [Fact]
    public void Orders_PartsToolsAndGetItNowPayOnlyWithEnoughCoins()
    {
        G.Boot();
        G.Run("click play", "click shop", "click button 1", "click increaseQuantity");
        // This order costs 120, so one coin short opens the ads pop-up and no delivery is made.
        GlobalData.coins = 119;
        G.Run("click order");
        Assert.Equal("WatchXAdsPopUpState", G.Top);
        Assert.False(DeliveryData.HasDelivery("seat"));
        G.Run("click cancel");
        GlobalData.coins = 120;
        G.Run("click order");
        Assert.Equal(0, GlobalData.coins);
        Assert.True(DeliveryData.HasDelivery("seat"));

        G.Run("click back", "click tools", "click button 1");
        GlobalData.coins = 99;
        // At 99 coins the tool's Order button is disabled. The wait lets the button refresh after
        // the coin change.
        Assert.Contains("orderButton: Order [disabled]", G.Run("wait 0.1", "show"));
        GlobalData.coins = 100;
        G.Run("wait 0.1", "click order");
        Assert.Equal(0, GlobalData.coins);
        // The second Order click buys the tool instantly, so with no coins it opens the pop-up and
        // no jack is added.
        G.Run("click order");
        Assert.Equal("WatchXAdsPopUpState", G.Top);
        Assert.Equal(0, GlobalData.PartCount("jack"));
        G.Run("click cancel");
        GlobalData.coins = 50;
        // The instant tool purchase costs 50 here.
        G.Run("click order");
        Assert.Equal(1, GlobalData.PartCount("jack"));
        Assert.Equal(0, GlobalData.coins);

        G.Veteran();
        G.Accept(3);
        G.Select("Door");
        // The regular door order already exists, so the refused instant purchase still leaves its
        // delivery pending.
        G.Run("click analizeElement", "click replace", "click order", "click order");
        GlobalData.coins = 99;
        G.Run("click getInstantly");
        Assert.Equal("WatchXAdsPopUpState", G.Top);
        Assert.True(DeliveryData.HasDelivery("door"));
        G.Run("click cancel");
        GlobalData.coins = 100;
        // At 100 coins the door arrives at once.
        G.Run("click getInstantly");
        Assert.Equal(0, GlobalData.coins);
        Assert.Equal(1, GlobalData.PartCount("door"));
        GlobalData.coins = 600;
        // The analysis takes all 600 coins.
        G.Run("click back", "click analize", "click analysis");
        Assert.Equal(0, GlobalData.coins);
        G.NoErrors();
    }

    [Fact]
    public void DeliveryData_DeliversDueAndEarliestOnly()
    {
        G.Boot();
        Assert.False(DeliveryData.HasDelivery("seat"));
        // With nothing pending, the next time is DateTime.MaxValue.
        Assert.Equal(DateTime.MaxValue, DeliveryData.GetNextDeliveryTime("seat"));
        var now = DateTime.Now;
        // Deliveries are added out of time order and are kept per part.
        DeliveryData.AddDelivery("seat", now.AddHours(2), 4);
        DeliveryData.AddDelivery("seat", now.AddSeconds(-1), 2);
        DeliveryData.AddDelivery("seat", now.AddHours(1), 3);
        DeliveryData.AddDelivery("door", now.AddHours(1), 1);
        // The earliest entry is found whatever order the entries were added in.
        Assert.Equal(now.AddSeconds(-1), DeliveryData.GetNextDeliveryTime("seat"));
        // Update delivers only entries that are due, and a second call does not deliver the same
        // entry again: 2 seats.
        DeliveryData.Update();
        DeliveryData.Update();
        Assert.Equal(2, GlobalData.PartCount("seat"));
        Assert.Equal(now.AddHours(1), DeliveryData.GetNextDeliveryTime("seat"));
        // Delivers the earliest pending entry at once: 2 + 3 = 5, then 4 more gives 9. The door is
        // untouched.
        DeliveryData.RemoveNextDelivery("seat");
        Assert.Equal(5, GlobalData.PartCount("seat"));
        Assert.Equal(now.AddHours(2), DeliveryData.GetNextDeliveryTime("seat"));
        Assert.Equal(0, GlobalData.PartCount("door"));
        DeliveryData.RemoveNextDelivery("seat");
        DeliveryData.RemoveNextDelivery("seat");
        Assert.Equal(9, GlobalData.PartCount("seat"));
        Assert.False(DeliveryData.HasDelivery("seat"));
        Assert.True(DeliveryData.HasDelivery("door"));
        // Removing a part with a count of 0 leaves the count at 0.
        GlobalData.RemovePart("door");
        Assert.Equal(0, GlobalData.PartCount("door"));
    }

    [Fact]
    public void Settings_RateUsAndAdsFallDueAtTheirDefaultTimes()
    {
        G.Boot();
        var model = Manager.Get<ModelManager>();
        // Both thresholds are inclusive: the rate-us reminder at 600 and the title ad at 180.
        Assert.False(model.timeBasedRateUs.HasToShowRateReminder(599));
        Assert.True(model.timeBasedRateUs.HasToShowRateReminder(600));
        Assert.False(model.timeBasedAdRequirements.HasToShowAdForContext("title", 179));
        Assert.True(model.timeBasedAdRequirements.HasToShowAdForContext("title", 180));
        G.NoErrors();
    }

    [Fact]
    public void DeactivatePlatformWhenUnderGround_HidesBelowHalfwayBetweenItsBottomAndCentre()
    {
        G.Boot();
        var platform = new GameObject("Platform");
        platform.AddComponent<MeshRenderer>(); // a unit box: bottom 0.5 below the centre
        platform.transform.position = new Vector3(0f, 5f, 0f);
        var probe = new GameObject("Probe").AddComponent<DeactivatePlatformWhenUnderGround>();
        probe.Init(platform);
        var renderer = platform.GetComponent<MeshRenderer>();
        // The platform's centre is at 5 and its bottom at 4.5, so it hides below 4.75: 4.8 stays
        // shown and 4.7 hides.
        foreach (var (y, shown) in new[] { (5f, true), (4.8f, true), (4.7f, false), (3f, false), (6f, true) })
        {
            probe.transform.position = new Vector3(0f, y, 0f);
            // One frame lets the probe apply the new height.
            Game.Frames(1);
            Assert.Equal(shown, renderer.enabled);
        }
    }

    // A selected part is highlighted, and its highlight is undone after the minigame anyway, so
    // the minigame is pushed here as the Fix button pushes it, on parts that are not selected.
    [Fact]
    public void FixPartMinigame_SecondPartFixedGetsItsOwnShadersBack()
    {
        G.Veteran();
        G.Accept(1);
        // Door and Engine have different shaders, so a wrong restore on the second part would show
        // up.
        foreach (var (name, shader) in new[] { ("Door", "_X/Diffuse + CutOff"), ("Engine", "_X/Diffuse") })
        {
            Assert.Equal(shader, G.Shader(name));
            G.Machine.PushState<FixPartMinigameState>(new FixPartMinigameStateStartParameter { part = G.Part(name) });
            // While the minigame runs, the shader name ends with "Damage".
            Assert.EndsWith("Damage", G.Shader(name));
            G.Run("click back");
            Assert.Equal("RepairCarOverviewState", G.Stack);
            Assert.Equal(shader, G.Shader(name));
        }
        G.NoErrors();
    }
}
