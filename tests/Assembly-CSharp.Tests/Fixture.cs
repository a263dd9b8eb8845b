using System;
using System.IO;
using System.Linq;
using Common.Managers;
using Gameplay;
using Mechanic;
using Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The game as a player drives it: a fresh boot, the player's commands, and a look at the state.
static class G
{
    static Commands commands;

    public static void Boot(int seed = 0)
    {
        Game.Boot(seed);
        commands = new Commands();
    }

    // A returning player: the tutorial job and its popups are behind them.
    public static void Veteran(int seed = 0)
    {
        Boot(seed);
        GlobalData.jobsDone = 1;
        PlayerPrefs.SetInt("tutorial.show", 1);
    }

    // Runs the commands one by one and returns what they printed, lines ending in "\n".
    public static string Run(params string[] lines)
    {
        return string.Concat(lines.Select(l => commands.Run(l))).Replace("\r", "");
    }

    // What the game printed itself (the leaderboard's ranking) while the commands ran.
    public static string Printed(params string[] lines)
    {
        var old = Console.Out;
        var sw = new StringWriter();
        Console.SetOut(sw);
        try { Run(lines); }
        finally { Console.SetOut(old); }
        return sw.ToString();
    }

    public static StateMachineManager Machine { get { return Manager.Get<StateMachineManager>(); } }
    public static string Top { get { return Machine.TopState == null ? null : Machine.TopState.GetType().Name; } }
    public static string Stack { get { return string.Join(" > ", Machine.Stack.Select(s => s.GetType().Name)); } }
    public static T Screen<T>() where T : Component { return (T)Commands.Connector(); }

    public static Job Job(int row) { return GlobalData.generatedJobs[row - 1]; }
    public static int Row(Func<Job, bool> which) { return GlobalData.generatedJobs.FindIndex(j => which(j)) + 1; }
    public static CarForAssembling Car { get { return GlobalData.repairCarScene.car; } }
    public static Part Part(string name) { return Car.PartGroups.SelectMany(g => g.Parts).First(p => p.gameobject.name == name); }
    public static string Shader(string name) { return Part(name).gameobject.GetComponent<MeshRenderer>().sharedMaterials[0].shader.name; }

    // From the title to the repair screen of job `row` (jobs listed from the garage).
    public static string Accept(int row)
    {
        return Run("click play", "click jobs", "click button " + row, "click accept");
    }

    // In the repair screen: the part's area, then the part itself.
    public static string Select(string part)
    {
        return Run("tap " + part, "tap " + part);
    }

    // Scrubs the part in the fix screen until it is clean and the "fixed" popup shows.
    public static void Scrub()
    {
        for (int i = 0; i < 12 && Top == "FixPartMinigameState"; i++)
            Run("drag dragButton " + (i % 2 == 0 ? 90 : -90) + " " + (i % 4 < 2 ? 60 : -60) + " 0.3", "wait 0.1");
        Run("wait 3");
    }

    // A player who has done the tutorial finishes a job by replacing its broken body part, in
    // stock, `spend` seconds in: SuccessState.
    public static Job FinishToSuccess(float spend = 0f)
    {
        Veteran();
        Run("click play");
        return FinishJob(spend);
    }

    // The same from the garage.
    public static Job FinishJob(float spend = 0f)
    {
        Run("click jobs");
        var row = Row(j => !j.locked && j.brokenCarParts.Count == 1 && j.partGroupType == global::Part.PartType.Body);
        var job = Job(row);
        GlobalData.AddPart(job.brokenCarParts[0].partGroup.Parts[0].Name, 1);
        job.brokenCarParts[0].health = 30;
        Run("click button " + row, "click accept");
        Select(job.brokenCarParts[0].groupName);
        Run("click analizeElement", "click replace");
        if (spend > 0f) Host.RunFrame(spend);
        Run("click use");
        return job;
    }

    public static void NoErrors() { Assert.Empty(Host.Errors); }
}
