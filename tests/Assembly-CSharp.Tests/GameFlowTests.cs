/*
 * Plays the game end to end through G's text commands, one xUnit fact per feature. Each fact
 * starts from G.Boot, or from G.Veteran to skip the tutorial, so no state carries over from an
 * earlier fact. A fact drives the screens with click, tap, drag, hold and wait, and then checks
 * the state-machine stack through G.Top and G.Stack, the text that show prints, GlobalData
 * counters such as coins and jobsDone, and which scenes are loaded. Host.RunFrame plays a long
 * stretch of time in a single frame. Most facts end with G.NoErrors, which fails if the host
 * logged any error during the run.
 */
using System;
using System.Linq;
using Common.Managers;
using Gameplay;
using GameUI;
using Mechanic;
using States;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The game's screens and features, each played from a fresh start with the player's commands.
public class GameFlowTests
{
    // The settings with part prices at 1.25 times, described as the pricing module describes its own.
    class Pricing : PricingModule
    {
        /// <summary>
        /// Adds the multiplier under the module's own key after the base entries, so the settings
        /// read 1.25. The shop fact expects three doors to cost 3 × 120 × 1.25 = 450, where 120 is
        /// the door price paid in ReplaceAPartOrderedAndGotInstantly.
        /// </summary>
        public override void FillModelDescription(Common.Model.ModelDescription d) { base.FillModelDescription(d); d.AddDescription(keyPartPriceMultiplier(), 1.25f); }
    }

    class Model : ModelManager
    {
        /// <summary>
        /// The list holds only the Pricing above, and the same instance is kept in the pricing
        /// field, which PartsShopOrdersWithLiveCounts hands to the running ModelManager.
        /// </summary>
        protected override System.Collections.Generic.List<ModelModule> ConstructModelModules() { return new System.Collections.Generic.List<ModelModule> { (pricing = new Pricing()) }; }
    }

    [Fact]
    public void TitleThenLoadingThenGarage()
    {
        G.Boot();
        Assert.Equal("TitleState", G.Top);
        Assert.NotEmpty(SceneManager.GetSceneByName("Initial").GetRootGameObjects());
        string loading = null;
        // Subscribes before the click so the handler records which state was on top while the
        // level loaded. That state is LoadLevelState, and it is gone by the time the click
        // returns.
        LevelLoader.LevelEvent += e => loading = G.Top;
        G.Run("click play");
        Assert.Equal("LoadLevelState", loading);
        Assert.Equal("GarageState", G.Stack);
        Assert.Empty(SceneManager.GetSceneByName("Initial").GetRootGameObjects());
        Assert.True(SceneManager.GetSceneByName("Garage0").isLoaded);
        G.NoErrors();
    }

    [Fact]
    public void GarageOrbitsShowsOwnedToolsAdsAndGoesBack()
    {
        G.Boot();
        // The delivery fell due a second ago, so the jack counts as owned when the garage opens:
        // the first tool's object is shown and the second's is not.
        DeliveryData.AddDelivery("jack", DateTime.Now.AddSeconds(-1), 1); // due: owned
        G.Run("click play");
        var tools = GameConfig.upgradesConfig.toolsDetails;
        Assert.True(tools[0].gameObject.activeSelf);
        Assert.False(tools[1].gameObject.activeSelf);
        var cam = UnityEngine.Object.FindObjectOfType<DeactivatePlatformWhenUnderGround>().transform;
        var target = GameObject.FindObjectOfType<GarageConfig>().carPivot.position;
        // A distance of 7 to two decimals, both here and after the drag, shows the camera circles
        // the car pivot at a fixed radius.
        Assert.Equal(7f, Vector3.Distance(cam.position, target), 2); // the orbit of Garage0
        Func<float> heading = () => cam.eulerAngles.y;
        float h0 = heading();
        G.Run("wait 1");
        // DeltaAngle keeps the result in -180..180, so wrapping past 360 doesn't count as a large
        // turn. For example, 358 going to 5 gives 7.
        float turned = Mathf.DeltaAngle(h0, heading());
        Assert.InRange(turned, 3f, 20f); // turns by itself
        float h1 = heading();
        G.Run("drag rotate 240 0 0.5", "wait 1");
        // A 240-pixel drag over half a second must turn the camera by more than 60 degrees in
        // either direction.
        Assert.True(Mathf.Abs(Mathf.DeltaAngle(h1, heading())) > 60f);
        Assert.Equal(7f, Vector3.Distance(cam.position, target), 2);
        Assert.True(GameObject.FindObjectOfType<GarageConfig>().carPivot.GetComponentInParent<MeshRenderer>().enabled);

        Assert.Equal(0, Services.Ads.InterstitialsShown);
        // The 181-second frame passes the three-minute mark. The short wait after it lets one
        // interstitial show, and the extra second checks that no second one follows.
        Host.RunFrame(181f); // three minutes of play in one long frame
        G.Run("wait 0.1");
        Assert.Equal(1, Services.Ads.InterstitialsShown);
        G.Run("wait 1");
        Assert.Equal(1, Services.Ads.InterstitialsShown);

        // Back from the garage returns to the title alone and unloads Garage0.
        G.Run("click back", "wait 0.1");
        Assert.Equal("TitleState", G.Stack);
        Assert.False(SceneManager.GetSceneByName("Garage0").isLoaded);
        G.NoErrors();
    }

    [Fact]
    public void JobListDetailsAcceptAndLockedJob()
    {
        G.Veteran();
        G.Run("click play", "click jobs");
        // Keeps only the numbered job rows, which contain ". reward". Of the four, only the last
        // carries the lock icon.
        var rows = G.Run("show").Split('\n').Where(l => l.Contains(". reward")).ToList();
        Assert.Equal(4, rows.Count);
        for (int i = 0; i < 4; i++)
        {
            Assert.Contains("reward: " + G.Job(i + 1).reward + " | timeLimit: " + Misc.TimeToString(G.Job(i + 1).timeLimitInSeconds), rows[i]);
            Assert.Equal(i == 3, rows[i].Contains("[lockIcon]"));
        }
        // Clicking the locked job opens the order screen for the Jack instead of the job details.
        G.Run("click button 4");
        Assert.Equal("OrderToolState", G.Top);
        Assert.Contains("toolName: Jack", G.Run("show"));

        var job = G.Job(1);
        string car = job.car.name;
        G.Run("click back", "click button 1");
        Assert.Contains("reward: " + job.reward, G.Run("show"));
        G.Run("click accept", "wait 2");
        Assert.Equal("RepairCarOverviewState", G.Stack);
        Assert.Same(job, GlobalData.currentJob);
        Assert.StartsWith(car, G.Car.name);
        var broken = job.brokenCarParts[0];
        Assert.Equal(broken.health, G.Part(broken.groupName).Health);
        // The time left is the limit minus the time since jobsStartTime, formatted as the timer
        // shows it.
        Assert.Contains("timer " + Misc.TimeToString(job.timeLimitInSeconds - (Time.time - job.jobsStartTime)), G.Run("show"));
        G.NoErrors();
    }

    [Fact]
    public void InspectAreaPartDetailsAndBack()
    {
        G.Veteran();
        G.Accept(1);
        var cam = Camera.main.transform;
        // The first tap selects the wheel's area, which lists BrakeFL and WheelFL. After a second,
        // the camera is within 4 units of the wheel.
        G.Run("tap WheelFL", "wait 1");
        var shown = G.Run("show");
        Assert.Contains("parts: BrakeFL, WheelFL\n", shown);
        Assert.True(Vector3.Distance(cam.position, G.Part("WheelFL").gameobject.transform.position) < 4f);
        // The second tap selects a part whose health is still unknown, so it shows ?%, and its
        // material switches to the highlight shader.
        G.Run("tap BrakeFL");
        Assert.Contains("partState: Front left brake ?%", G.Run("show"));
        Assert.Equal("_X/Diffuse + Color Highlight", G.Shader("BrakeFL"));

        G.Run("click jobDetails");
        Assert.Equal("JobDetailsState", G.Top);
        // The time left is taken before two seconds pass on the details screen. The fact expects
        // it to drop by at most 0.2 s, so the job timer stands still while the details are open.
        float left = GlobalData.currentJob.timeLimitInSeconds - (Time.time - GlobalData.currentJob.jobsStartTime);
        G.Run("wait 2", "click back");
        Assert.Equal("RepairCarOverviewState", G.Top);
        Assert.InRange(GlobalData.currentJob.timeLimitInSeconds - (Time.time - GlobalData.currentJob.jobsStartTime), left - 0.2f, left);

        // Back from a part returns to the car's areas and clears the part state. A further Back
        // asks whether to resign.
        G.Run("click back");
        Assert.Contains("parts: Seat, Door, Engine", G.Run("show"));
        Assert.DoesNotContain("partState", G.Run("show"));
        G.Run("click back");
        Assert.Equal("GenericPopupState", G.Top);
        Assert.Contains("Do you want to resign?", G.Run("show"));
        G.NoErrors();
    }

    [Fact]
    public void UnmountOpenCloseAndMountBack()
    {
        G.Veteran();
        G.Accept(1);
        G.Select("BrakeFL");
        // While the wheel is on, unmounting the brake only warns and leaves the brake in place.
        // With the wheel off, the brake comes off too, and the area lists no parts.
        G.Run("click unmount");
        Assert.Contains("warningText: Unmount front left wheel first!", G.Run("show"));
        Assert.True(G.Part("BrakeFL").gameobject.activeSelf);
        G.Run("tap WheelFL", "click unmount");
        Assert.False(G.Part("WheelFL").gameobject.activeSelf);
        G.Run("tap BrakeFL", "click unmount");
        Assert.Contains("parts: \n", G.Run("show"));
        // Each Back mounts one part again, the brake first and then the wheel, which returns under
        // the brake in the hierarchy.
        G.Run("click back");
        Assert.True(G.Part("BrakeFL").gameobject.activeSelf);
        G.Run("click back");
        Assert.True(G.Part("WheelFL").gameobject.activeSelf);
        Assert.Same(G.Part("BrakeFL").gameobject.transform, G.Part("WheelFL").gameobject.transform.parent);
        G.Run("click back");

        G.Select("Door");
        // A door opens on its hinge instead of being unmounted. Back closes it to within a degree
        // of its default rotation.
        Assert.Contains("unmountButton: Open", G.Run("show"));
        var door = G.Part("Door");
        G.Run("click unmount", "wait 0.5");
        Assert.True(door.interactionMenu.Opened);
        Assert.True(door.gameobject.activeSelf);
        G.Run("tap Door");
        Assert.Contains("unmountButton: Close", G.Run("show"));
        G.Run("click back", "wait 0.5");
        Assert.False(door.interactionMenu.Opened);
        Assert.Equal(0f, Quaternion.Angle(door.DefaultRotation, door.gameobject.transform.localRotation), 1);
        G.Run("tap Seat", "wait 0.1"); // Back highlighted the selected Door again
        Assert.NotEqual("_X/Diffuse + Color Highlight", G.Shader("Door"));
        G.NoErrors();
    }

    [Fact]
    public void AnalyseOnePartMakesItsHealthKnown()
    {
        G.Veteran();
        G.Accept(1);
        G.Select("Door");
        Assert.Contains("partState: Door ?%", G.Run("show"));
        // Analysing the single part reveals the broken health from job 1 and disables the button
        // for that part.
        G.Run("click analizeElement");
        Assert.True(G.Part("Door").HealthKnown);
        var shown = G.Run("show");
        Assert.Contains("partState: Door " + G.Job(1).brokenCarParts[0].health + "%", shown);
        Assert.Contains("analizeElementButton: Analize element [disabled]", shown);
        G.NoErrors();
    }

    [Fact]
    public void PaidAnalysisListsWeakPartsAfterAnAd()
    {
        G.Veteran();
        G.Accept(1);
        // Sets the two healths so the paid list has one middling part and one low part next to the
        // broken door.
        G.Part("Seat").Health = 80;
        G.Part("Engine").Health = 49;
        G.Run("click analize");
        Assert.Contains("analysisButton: analysis ($600)", G.Run("show"));
        G.Run("click analysis");
        Assert.Equal("WatchXAdsPopUpState", G.Top);
        G.Run("click watch");
        Assert.Equal("AnalysisResultsState", G.Top);
        // 500 starting coins plus 600 from the ad minus the $600 analysis leaves 500.
        Assert.Equal(500 + 600 - 600, GlobalData.coins);
        Assert.True(GlobalData.currentJob.analysisDone);
        var items = G.Screen<AnalysisResultsStateConnector>().GetComponentsInChildren<AnalysisItem>();
        // The results list seat, door and engine in that order. Seat at 80% is yellow and engine
        // at 49% is red.
        Assert.Equal(new[] { "seat 80%", "door " + G.Job(1).brokenCarParts[0].health + "%", "engine 49%" }, items.Select(i => i.part.text + " " + i.fixPercentage.text));
        Assert.Equal(new[] { new Color(1, 1, 0, 1), new Color(0.86f, 0.2f, 0.18f) }, new[] { items[0].fixPercentage.color, items[2].fixPercentage.color });
        G.Run("click back");
        G.Select("Seat");
        Assert.Contains("partState: Seat 80%", G.Run("show"));
        G.NoErrors();
    }

    [Fact]
    public void TestDriveToTheGoalShowsResults()
    {
        G.Veteran();
        G.Accept(1); // the bike
        // On the bike, two seconds of gas already move the distance counter off zero. Back and
        // then Right leave the drive and show the repair car again.
        Assert.Matches(@"Distance [1-9]", G.Run("click analize", "click testDrive", "hold gasPedal 2", "show"));
        G.Run("click back", "click right");
        Assert.Equal("RepairCarOverviewState", G.Stack);
        Assert.True(G.Car.gameObject.activeInHierarchy);
        // Boots again for job 2, the car, so nothing from the bike drive remains.
        G.Veteran();
        G.Accept(2); // the car
        G.Run("click analize", "click testDrive");
        Assert.Equal("TestDriveState", G.Top);
        // Exactly one controller is driving: a clone of the current car's prefab. The repair car
        // stays hidden during the drive.
        var car = UnityEngine.Object.FindObjectsOfType<CarController>().Single(c => c.Driving);
        Assert.Equal(GameConfig.instance.cars[GlobalData.currentCar].name + "(Clone)", car.name);
        Assert.False(G.Car.gameObject.activeInHierarchy);
        var start = car.transform.position;
        G.Run("hold gasPedal 2", "drag steeringWheel 80 0 0.5");
        Assert.True(Vector3.Distance(start, car.transform.position) > 3f);
        Assert.Matches(@"distanceText: Distance [1-9]\d*/100", G.Run("show"));
        var body = car.GetComponent<Rigidbody>();
        float speed = body.velocity.magnitude;
        // One 0.02 s frame measures how much speed is lost. Twenty 0.001 s frames, the same 0.02 s
        // in total, must lose the same amount to within a tenth.
        Host.RunFrame(0.02f);
        float slowed = speed - (speed = body.velocity.magnitude);
        for (int i = 0; i < 20; i++) Host.RunFrame(0.001f);
        Assert.Equal(slowed, speed - body.velocity.magnitude, slowed / 10.0); // one physics step slows it alike at any frame rate
        G.Run("click back");
        Assert.Contains("Are you sure you want to leave?", G.Run("show"));
        // Left on the leave prompt keeps the drive going.
        G.Run("click left");
        Assert.Equal("TestDriveState", G.Top);
        // Holds the gas in two-second bursts, at most ten, until reaching the goal switches to the
        // results. The results list the seat at the job's broken health.
        for (int i = 0; i < 10 && G.Top == "TestDriveState"; i++) G.Run("hold gasPedal 2");
        Assert.Equal("AnalysisResultsState", G.Top);
        Assert.Contains("part: seat | fixPercentage: " + G.Job(2).brokenCarParts[0].health + "%", G.Run("show"));
        G.Run("click back");
        Assert.Equal("RepairCarOverviewState", G.Stack);
        Assert.True(G.Car.gameObject.activeInHierarchy);
        G.NoErrors();
    }

    [Fact]
    public void FixAPartByScrubbingIt()
    {
        G.Veteran();
        G.Accept(2);
        G.Select("Seat");
        G.Run("click analizeElement", "click fix", "drag dragButton 600 0 0", "wait 3");
        Assert.Equal("FixPartMinigameState", G.Top); // a touch that slides off at once cleans only part of it
        // The failed swipe left the seat at its broken health.
        int health = G.Job(2).brokenCarParts[0].health;
        Assert.Equal(health, G.Part("Seat").Health);
        G.Run("drag dragButton 90 60 0.3", "drag dragButton -90 60 0.3", "drag dragButton 90 -60 0.3", "drag dragButton -90 -60 0.3", "drag dragButton 90 60 0.3", "drag dragButton -90 60 0.3", "click back", "wait 3");
        Assert.Equal(health, G.Part("Seat").Health); // Back in the fade abandons the fix
        // Opens the scrubbing screen again. G.Scrub swipes back and forth until the popup appears.
        G.Run("tap Seat", "click fix");
        G.Scrub();
        Assert.Contains("message: Part fixed!", G.Run("show"));
        var seat = G.Part("Seat");
        Assert.Equal(100, seat.Health);
        Assert.True(seat.HealthKnown);
        // The finished seat is back under its default parent, and Right moves on to the success
        // screen.
        Assert.Same(seat.DefaultParent, seat.gameobject.transform.parent);
        G.Run("click right");
        Assert.Equal("SuccessState", G.Top);
        G.NoErrors();
    }

    [Fact]
    public void ReplaceAPartOrderedAndGotInstantly()
    {
        G.Veteran();
        G.Accept(3); // Door at 44
        G.Select("Door");
        G.Run("click analizeElement", "click replace");
        var shown = G.Run("show");
        Assert.Contains("deliveryInfo: x0", shown);
        Assert.Contains("useButton: Use [disabled]", shown);
        // The first Order click shows a timer. The second pays 120 and starts a delivery due in
        // under a minute.
        G.Run("click order");
        Assert.Contains("timer ", G.Run("show"));
        G.Run("click order");
        Assert.Equal("ReplacePartState", G.Top);
        Assert.Equal(500 - 120, GlobalData.coins);
        Assert.Matches(@"deliveryInfo: x0 \(delivery in 0:5\d\)", G.Run("show"));
        // Getting it at once costs 100 more and turns the delivery into one door in stock, which
        // Use then spends.
        G.Run("click getInstantly");
        Assert.Equal(500 - 120 - 100, GlobalData.coins);
        Assert.Equal(1, GlobalData.PartCount("door"));
        Assert.False(DeliveryData.HasDelivery("door"));
        G.Run("click use");
        Assert.Equal(0, GlobalData.PartCount("door"));
        Assert.Equal("SuccessState", G.Top);
        G.NoErrors();
    }

    [Fact]
    public void SuccessPaysAndScoresThenGarage()
    {
        // Twenty seconds pass before Use, so the time points, which count the seconds left, land
        // 20 to 22 below the limit.
        var job = G.FinishToSuccess(20f);
        Assert.Equal("SuccessState", G.Top);
        Assert.Equal(500 + job.reward, GlobalData.coins);
        Assert.Equal(2, GlobalData.jobsDone);
        Assert.Contains("description: My car works again!", G.Run("show"));
        G.Run("click accept");
        Assert.Equal("ScoreState", G.Top);
        var score = G.Screen<ScoreStateConnector>();
        // Difficulty points are depthSummarized × 30, shown with a plus sign. After 1.5 s, the
        // total shows time points plus difficulty points.
        Assert.Equal("+" + job.depthSummarized * 30, score.diffPoints.text);
        int timePoints = int.Parse(score.timeLeftPoints.text);
        Assert.InRange(job.timeLimitInSeconds - timePoints, 20, 22); // the seconds left
        G.Run("wait 1.5");
        Assert.Equal((timePoints + job.depthSummarized * 30).ToString(), score.points.GetComponent<UnityEngine.UI.Text>().text);
        G.Run("click ok", "wait 0.1");
        Assert.Equal("GarageState", G.Stack);
        G.NoErrors();
    }

    [Fact]
    public void RunningOutOfTimeFailsTheJob()
    {
        G.Veteran();
        G.Accept(1);
        G.Select("Seat");
        // Waits until one second remains. Another 0.9 s shows 0:00, and 0.3 s more passes the
        // limit and fails the job.
        float limit = GlobalData.currentJob.timeLimitInSeconds - (Time.time - GlobalData.currentJob.jobsStartTime);
        G.Run("wait " + (limit - 1));
        Assert.Equal("RepairCarOverviewState", G.Top);
        Assert.Contains("timer 0:00", G.Run("wait 0.9", "show"));
        G.Run("wait 0.3");
        Assert.Equal("FailureState", G.Stack);
        Assert.Contains("description: My car is still broken", G.Run("show"));
        G.Run("click ok", "wait 0.1");
        Assert.Equal("GarageState", G.Stack);
        // Failing pays nothing and leaves jobsDone at 1. Accepting job 1 again shows no part
        // selected.
        Assert.Equal(500, GlobalData.coins);
        Assert.Equal(1, GlobalData.jobsDone);
        Assert.DoesNotContain("partState", G.Run("click jobs", "click button 1", "click accept", "show"));
        G.NoErrors();
    }

    [Fact]
    public void ResignGoesBackUnpaid()
    {
        G.Veteran();
        G.Accept(1);
        // Left on the resign popup keeps the job. Right resigns, pays nothing and drops the
        // generated jobs.
        G.Run("click back", "click left");
        Assert.Equal("RepairCarOverviewState", G.Stack);
        G.Run("click back", "click right", "wait 0.1");
        Assert.Equal("GarageState", G.Stack);
        Assert.Equal(500, GlobalData.coins);
        Assert.Equal(1, GlobalData.jobsDone);
        Assert.Null(GlobalData.generatedJobs);
        G.NoErrors();
    }

    [Fact]
    public void PartsShopOrdersWithLiveCounts()
    {
        G.Boot();
        // Puts the 1.25 pricing module in place before the shop opens.
        Manager.Get<ModelManager>().pricing = new GameObject("Model").AddComponent<Model>().pricing;
        G.Run("click play", "click shop");
        var rows = G.Run("show").Split('\n').Where(l => l.Contains(". partName")).ToList();
        // Of the 24 parts, the first four can be ordered and the rest need an upgrade. Row 3 is
        // the door.
        Assert.Equal(24, rows.Count);
        Assert.All(rows.Take(4), r => Assert.EndsWith("button: Order", r.TrimEnd()));
        Assert.All(rows.Skip(4), r => Assert.Contains("Needs upgrade [disabled]", r));
        G.Run("click button 3");
        Assert.Equal("OrderPartState", G.Top);
        // Two increases take the quantity from 1 to 3.
        G.Run("click increaseQuantity", "click increaseQuantity");
        var order = G.Run("show");
        Assert.Contains("quantity: 3", order);
        Assert.Contains("price: 450", order);
        var before = DateTime.Now;
        G.Run("click order");
        Assert.Equal("PartsShopState", G.Top);
        Assert.Equal(500 - 450, GlobalData.coins);
        // The door delivery is due 60 s after the click, so it falls between the two clock
        // readings plus 60 s.
        Assert.InRange(DeliveryData.GetNextDeliveryTime("door"), before.AddSeconds(60), DateTime.Now.AddSeconds(60));

        // A seat delivery that is already overdue shows in the open shop after a short wait, with
        // two owned.
        DeliveryData.AddDelivery("seat", DateTime.Now.AddSeconds(-1), 2);
        G.Run("wait 0.1");
        Assert.Contains("1. partName: Seat | owned: owned: 2", G.Run("show"));
        G.Run("click back");
        Assert.Equal("GarageState", G.Stack);
        G.NoErrors();
    }

    [Fact]
    public void ToolsShopOrderThenGetItNow()
    {
        G.Boot();
        G.Run("click play", "click tools");
        var shown = G.Run("show");
        Assert.Contains("1. toolName: Jack | button: Buy", shown);
        Assert.Contains("2. toolName: Engine hoist | button: Locked [disabled]", shown);
        G.Run("click button 1");
        Assert.Contains("price: 100", G.Run("show"));
        G.Run("click order");
        // The jack costs 100, so coins go from 500 to 400. Getting it now costs 50 more, leaving
        // 350, and the next tool becomes buyable.
        Assert.Equal(400, GlobalData.coins);
        Assert.True(DeliveryData.HasDelivery("jack"));
        Assert.Contains("orderButton: get it now! ($50)", G.Run("show"));
        G.Run("click order");
        Assert.Equal(350, GlobalData.coins);
        Assert.Equal(1, GlobalData.PartCount("jack"));
        Assert.Equal("ToolsShopState", G.Top);
        shown = G.Run("show");
        Assert.Contains("1. toolName: Jack | button: Owned [disabled]", shown);
        Assert.Contains("2. toolName: Engine hoist | button: Buy", shown);
        G.Run("click back");
        Assert.True(GameConfig.upgradesConfig.toolsDetails[0].gameObject.activeSelf);
        G.NoErrors();
    }

    [Fact]
    public void DeliveriesArriveAndToolsUnlock()
    {
        G.Veteran();
        G.Run("click play", "click tools", "click button 1", "click order", "wait 0.1");
        Assert.Equal(0, GlobalData.PartCount("jack"));
        // Emptying the saved deliveries drops the pending order. The overdue one added next
        // arrives on the following frame.
        PlayerPrefs.SetString("deliveries", ""); // the order falls due while its screen is open
        DeliveryData.AddDelivery("jack", DateTime.Now.AddSeconds(-1), 1);
        G.Run("wait 0.1");
        Assert.Equal(1, GlobalData.PartCount("jack"));
        // Once the jack is owned, the rush button is disabled, and clicking it leaves the coins at
        // 400.
        Assert.Contains("orderButton: get it now! ($50) [disabled]", G.Run("show", "click order"));
        Assert.Equal(400, GlobalData.coins);
        G.Run("click cancel", "click back", "click shop");
        Assert.Contains("5. partName: Front left brake | owned: owned: 0 | button: Order", G.Run("show"));
        G.Run("click back", "click jobs");
        // With the jack owned, the engine hoist is the next tool to unlock, and the broken part of
        // locked job 4 is the next part to unlock.
        Assert.Equal(GameConfig.upgradesConfig.toolsDetails[1], GameConfig.upgradesConfig.GetNextToUnlockTool());
        Assert.True(GameConfig.upgradesConfig.IsPartNextToBeUnlocked(G.Job(4).brokenCarParts[0].groupName));
        G.NoErrors();
    }

    [Fact]
    public void BuyAndChooseAGarage()
    {
        G.Boot();
        G.Run("click play", "click changeGarage");
        var shown = G.Run("show");
        Assert.Contains("1. [owned]", shown);
        Assert.Contains("2. price: 1000", shown);
        G.Run("click button 2");
        Assert.Equal("WatchXAdsPopUpState", G.Top);
        // The ad adds 600, which makes the 1000 garage affordable: 500 + 600 − 1000 = 100.
        // Switching back and then to Garage1 again costs nothing more.
        G.Run("click watch", "click button 2", "wait 0.1");
        Assert.Equal(500 + 600 - 1000, GlobalData.coins);
        Assert.Equal("GarageState", G.Stack);
        Assert.Equal(1, GlobalData.currentGarage);
        Assert.True(SceneManager.GetSceneByName("Garage1").isLoaded);
        Assert.False(SceneManager.GetSceneByName("Garage0").isLoaded);
        G.Run("click changeGarage", "click button 1", "wait 0.1", "click changeGarage", "click button 2", "wait 0.1");
        Assert.Equal(100, GlobalData.coins);
        Assert.Equal("Garage1", SceneManager.GetActiveScene().name);
        G.NoErrors();
    }

    [Fact]
    public void LeaderboardShowsTheSavedScores()
    {
        G.FinishToSuccess();
        G.Run("click accept");
        var score = G.Screen<ScoreStateConnector>();
        // The ranking prints this job's score, time points plus difficulty points, in first place.
        // It does so both from the score screen and from the garage.
        int sum = int.Parse(score.timeLeftPoints.text) + int.Parse(score.diffPoints.text.TrimStart('+'));
        Assert.Contains("1. " + sum, G.Printed("click ranking"));
        G.Run("click ok", "wait 0.1");
        Assert.Contains("1. " + sum, G.Printed("click leaderboards"));
        G.NoErrors();
    }

    [Fact]
    public void WatchAnAdForCoinsAndGoOn()
    {
        G.Boot();
        G.Run("click play", "click shop", "click button 3");
        // With only 100 coins the door can't be ordered. The ad brings 700, and the order then
        // costs 120, leaving 580.
        GlobalData.coins = 100;
        G.Run("click order");
        Assert.Contains("message: Not enough coins. Watch an ad to get 600 coins?", G.Run("show"));
        G.Run("click watch");
        Assert.Equal(1, Services.Ads.RewardedShown);
        Assert.Equal(700, GlobalData.coins);
        Assert.Equal("GarageState > PartsShopState > OrderPartState", G.Stack);
        G.Run("click order");
        Assert.Equal(580, GlobalData.coins);
        Assert.Equal("PartsShopState", G.Top);
        G.NoErrors();
    }

    [Fact]
    public void RateUsWhenDueThenNeverAgainOnceRated()
    {
        G.FinishToSuccess();
        var rateUs = Manager.Get<ModelManager>().timeBasedRateUs;
        G.Run("click accept");
        Host.RunFrame(600f); // ten minutes of play in one long frame (not due before the success screen)
        G.Run("click ok");
        Assert.Equal("RateUsState", G.Top);
        G.Run("click later", "wait 0.1");
        Assert.Equal("GarageState", G.Stack);
        // Later postpones the reminder, so it is not due at 1700. The 1200 s frame after it brings
        // the reminder back after the next job.
        Assert.False(rateUs.HasToShowRateReminder(1700));
        Host.RunFrame(1200f);
        G.FinishJob();
        G.Run("click accept", "click ok");
        Assert.Equal("RateUsState", G.Top);
        G.Run("click rate", "wait 0.1");
        // Rate opens a store link, after which the reminder is never due, even at 100000.
        Assert.StartsWith("market://", Application.lastOpenedURL);
        Assert.Equal("GarageState", G.Stack);
        Assert.False(rateUs.HasToShowRateReminder(100000));
        G.NoErrors();
    }

    [Fact]
    public void TutorialJobPopupsAndPages()
    {
        G.Boot();
        // Boot without Veteran leaves the tutorial on, so job 1 has only the seat broken and shows
        // its popups.
        G.Accept(1);
        var job = GlobalData.currentJob;
        Assert.Equal("Seat", job.brokenCarParts.Single().groupName);
        Assert.Contains("rear left wheel needs servicing", G.Run("show"));
        G.Run("click right", "tap Seat", "wait 1.2");
        Assert.Contains("Tap on each part and check its condition!", G.Run("show"));
        // The tutorial path: replace the seat through an instant order, then accept the success
        // and the score.
        G.Run("click right", "tap Seat", "click analizeElement", "click replace", "click order", "click order",
            "click getInstantly", "click use", "click accept", "click ok");
        Assert.Equal("TutorialSuccessState", G.Top);
        // The tutorial success shows two pages, the first with only Ok and the second with only
        // Buy tools, which opens the tools shop from the garage.
        Assert.Equal("screens: TutorialSuccessState\n  okButton: Ok\n", G.Run("show"));
        G.Run("click ok");
        Assert.Equal("screens: TutorialSuccessState\n  buyToolsButton: Buy tools\n", G.Run("show"));
        G.Run("click buyTools", "wait 0.1");
        Assert.Equal("GarageState > ToolsShopState", G.Stack);
        G.NoErrors();
    }

    [Fact]
    public void PricesComeFromTheSettingsDefaults()
    {
        G.Boot(); // one price a module: pricing, upgrades, jobs balance
        Assert.Contains("coins 500", G.Run("click play", "show"));
        // The Jack costs 100 and the test drive starts at a distance of 0 out of 100.
        Assert.Contains("price: 100", G.Run("click tools", "click button 1", "show"));
        G.Run("click back", "click back", "click jobs", "click button 1", "click accept", "click right", "click analize");
        Assert.Contains("Distance 0/100", G.Run("click testDrive", "show"));
        G.NoErrors();
    }
}
