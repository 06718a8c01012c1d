/*
 * Feeds the built game a script of newline-separated commands on standard input and checks the
 * text it prints. Run starts Example.dll under dotnet with its config directory pointed at a
 * folder that belongs to one test object, and first runs a name-setting script when that folder
 * does not exist yet. Run then returns everything the process wrote before it exited. Shows cuts
 * that output into one piece per show command, and most asserts pick those pieces by index. The
 * ToZone, ToBattle and Fight scripts chain into the path from the menu to a finished battle and
 * back to the map.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>One test for each part of play, each driving the start with typed commands in a fresh process.</summary>
public class PlayTests
{
    /// <summary>
    /// From the map, presses the ground at 8,8 and waits 30; Zone_StartsTheBattle shows that this,
    /// after ToBattle's first steps, ends in the Battle scene.
    /// </summary>
    const string ToZone = "mouse 8 8\nwait 30\n";
    /// <summary>
    /// Hosts, then walks to 1,1, which the quest test shows strikes the "Walk on the map" step,
    /// then goes on to the zone.
    /// </summary>
    const string ToBattle = "click Host\nmouse 1 1\nwait 40\n" + ToZone;
    /// <summary>
    /// Walk to 1,2, then Strike twice on the enemy at 1,3; RuleTests shows one Strike takes it to 4
    /// health for 3 action points. After wait 1 the other enemy has come to 2,2 (Spells test), and
    /// two more Strikes end the battle; show, Return, show gives the score screen and then the map.
    /// </summary>
    const string Fight = "click Spell 1\nmouse 1 2\nclick Spell 2\nmouse 1 3\nclick Spell 2\nmouse 1 3\nwait 1\n"
        + "click Spell 2\nmouse 2 2\nclick Spell 2\nmouse 2 2\nshow\nclick Return\nshow\n";

    /// <summary>
    /// xUnit builds a new PlayTests object for each test, so every test gets its own folder and
    /// none sees another's saved name.
    /// </summary>
    readonly string home = Path.Combine(Path.GetTempPath(), "tactics-" + Guid.NewGuid());

    /// <summary>Runs the start with these commands and PlayerPrefs of this test's own; a saved name skips the prompt.</summary>
    string Run(string commands, string name = "Ann")
    {
        // The folder is checked as a sign that a name was saved before, so the name run happens
        // once per test; passing null skips it, which also keeps this inner call from recursing.
        if (name != null && !Directory.Exists(home))
            Run("type Name " + name + "\nclick Ok\n", null);
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        // Points the child's config home at this test's folder, so what the game saves lands there
        // and later runs in the same test read it back.
        start.Environment["XDG_CONFIG_HOME"] = home;
        using (Process process = Process.Start(start))
        {
            process.StandardInput.Write(commands);
            // Closing input marks the end of the script, so the game sees no more commands after
            // the last line.
            process.StandardInput.Close();
            // Reading all output before WaitForExit keeps the child from blocking on a full output
            // pipe.
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return output;
        }
    }

    static string[] Shows(string output)
    {
        // The piece before the first show holds only replies to earlier commands, so it is
        // skipped; each kept piece starts after the "scene: " text, which is why asserts on it use
        // StartsWith("Menu ...").
        return output.Split("scene: ").Skip(1).ToArray();
    }

    [Fact]
    public void Nickname_IsAskedOnceAndRemembered()
    {
        // Clicking Ok with no name typed leaves the prompt up (shows 0 and 1); after typing Ann it
        // is gone (show 2), and a second process on the same folder never asks.
        string[] shows = Shows(Run("show\nclick Ok\nshow\ntype Name Ann\nclick Ok\nshow\n", null));
        Assert.Contains("Nickname", shows[0]);
        Assert.Contains("Nickname", shows[1]);
        Assert.DoesNotContain("Nickname", shows[2]);
        Assert.DoesNotContain("Nickname", Run("show\n", null));
    }

    [Fact]
    public void Menu_PanelsVolumeAndQuit()
    {
        string[] shows = Shows(Run("click Yes\nclick Quit\nshow\nclick No\nclick Options\nslide Volume 0.5\nclick Back\nshow\nclick Quit\nclick Yes\nshow\n"));
        // Only two shows: the first click Yes fails before any menu is open, and the final Quit
        // then Yes ends the game before the last show runs.
        Assert.Equal(2, shows.Length);
        Assert.Contains("Host [button off]", shows[0]);
        Assert.Contains("QuitMenu\n", shows[0]);
        Assert.Contains("OptionsMenu [canvas off]", shows[0]);
        Assert.StartsWith("Menu  network: offline  volume: 0.5", shows[1]);
        Assert.Contains("Host [button]", shows[1]);
        Assert.Contains("QuitMenu [canvas off]", shows[1]);
        // With no quit menu open, Yes is not clickable, and the reply comes before any show.
        Assert.StartsWith("not clickable: Yes", Run("click Yes\n"));
    }

    [Fact]
    public void Host_OpensTheMapWithTheQuest()
    {
        string show = Run("click Host\nshow\n");
        Assert.StartsWith("scene: TutoMap  network: host", show);
        Assert.Contains("MapPlayer(Clone) at (0, 0.5, 0)", show);
        Assert.Contains("Title \"Tutorial\"\n      StepLine(Clone) \"- Walk on the map\"\n      StepLine(Clone) \"- Enter the zone\"\n      StepLine(Clone) \"- Kill two monsters\"", show);
        Assert.Contains("Text \"Welcome! Press the ground to walk there.\"", show);
    }

    [Fact]
    public void Join_StartsAClient()
    {
        Assert.StartsWith("scene: Menu  network: client", Run("click Join\nshow\n"));
    }

    [Fact]
    public void Map_APressWalksThePlayerThere()
    {
        // Presses the ground at x 3, z -2 from the start at the origin and waits 60.
        Match at = Regex.Match(Run("click Host\nmouse 3 -2\nwait 60\nshow\n"), @"MapPlayer\(Clone\) at \((.*), (.*), (.*)\)");
        // The walk may stop up to 0.05 short of the pressed point on each axis, so both axes are
        // checked in a range.
        Assert.InRange(float.Parse(at.Groups[1].Value, CultureInfo.InvariantCulture), 2.95, 3);
        Assert.Equal("0.55", at.Groups[2].Value);
        Assert.InRange(float.Parse(at.Groups[3].Value, CultureInfo.InvariantCulture), -2, -1.95);
    }

    [Fact]
    public void Quest_StepsAreStruckWithTheirDialogsUntilItEnds()
    {
        // shows[0] after closing the dialog, [1] after walking to 1,1, [2] in the battle, [3] at
        // the battle's end and [4] back on the map after Return.
        string[] shows = Shows(Run("click Host\nclick DialogBox\nclick Close\nshow\nmouse 1 1\nwait 40\nshow\n" + ToZone + "show\n" + Fight));
        Assert.DoesNotContain("DialogBox", shows[0]);
        Assert.Contains("\"-̶ ̶W̶a̶l̶k̶ ̶o̶n̶ ̶t̶h̶e̶ ̶m̶a̶p̶\"\n      StepLine(Clone) \"- Enter the zone\"", shows[1]);
        Assert.Contains("DialogBox [button]\n    Text \"Monsters lurk in the zone to the north east.\"", shows[1]);
        Assert.Contains("Text \"Pick a spell, then press a cell to cast it.\"", shows[2]);
        Assert.Contains("Text \"Well done, the tutorial is over.\"", shows[4]);
        Assert.DoesNotContain("Tutorial", shows[4]);
    }

    [Fact]
    public void Zone_StartsTheBattle()
    {
        Assert.StartsWith("scene: Battle", Run(ToBattle + "show\n"));
    }

    [Fact]
    public void Battle_PlayerOnTheStartCellAndEnemiesCloseIn()
    {
        string show = Run(ToBattle + "show\n");
        // All cells show the same grey colour; the player stands on 0,0 and the two enemies on 1,3
        // and 3,2.
        Assert.Contains("Cell 0,0 RGBA(0.5, 0.5, 0.5, 1) at (0, 0, 0)\n    Player(Clone)", show);
        Assert.Contains("Cell 1,3 RGBA(0.5, 0.5, 0.5, 1) at (1, 0, 3)\n    Enemy(Clone)", show);
        Assert.Contains("Cell 3,2 RGBA(0.5, 0.5, 0.5, 1) at (3, 0, 2)\n    Enemy(Clone)", show);
    }

    [Fact]
    public void Spells_BarRangeCastCancelAndTurnEnd()
    {
        string[] shows = Shows(Run(ToBattle + "click Spell 1\nshow\nclick Spell 1\nshow\nclick Spell 1\nmouse 1 2\nshow\n"
            + "click Spell 2\nmouse 1 3\nclick Spell 2\nmouse 1 3\nwait 1\nshow\n"));
        Assert.Contains("Spell 1 [button]\n    Text \"Walk\"\n  Spell 2 [button]\n    Text \"Strike\"\n  Spell 3 [button]\n    Text \"Heal\"\n"
            + "  Spell 4 [button off]\n    Text \"\"\n  Spell 5 [button off]\n    Text \"\"", shows[0]);
        // Picking Walk colours the reachable cells green, ten of them from 0,0.
        Assert.Equal(10, shows[0].Split("RGBA(0, 1, 0, 1)").Length - 1);
        // A second click on Spell 1 drops the pick and clears the green.
        Assert.DoesNotContain("RGBA(0, 1, 0, 1)", shows[1]);
        Assert.Contains("Cell 1,2 RGBA(0.5, 0.5, 0.5, 1) at (1, 0, 2)\n    Player(Clone)", shows[2]);
        // After the walk to 1,2, Walk is off for the rest of the turn while Strike stays on; it
        // comes back once the turn has passed (shows[3]).
        Assert.Contains("Spell 1 [button off]", shows[2]);
        Assert.Contains("Spell 2 [button]", shows[2]);
        Assert.Contains("Cell 2,2 RGBA(0.5, 0.5, 0.5, 1) at (2, 0, 2)\n    Enemy(Clone)", shows[3]);
        Assert.Contains("Spell 1 [button]", shows[3]);
    }

    [Fact]
    public void End_ScoreRowThenBackToTheMap()
    {
        string[] shows = Shows(Run(ToBattle + Fight));
        // The score row holds the name saved by Run (Ann), level 1 and 10 xp.
        Assert.Contains("Return [button]\n    ScoreRow(Clone)\n      player \"Ann\"\n      lvl \"1\"\n      xp \"10\"", shows[0]);
        Assert.StartsWith("TutoMap", shows[1]);
    }

    [Fact]
    public void EscMenu_ExitLeavesToTheMenu()
    {
        // The first click Exit fails because the Escape menu is not open yet.
        string[] shows = Shows(Run("click Host\nclick Exit\nkey Escape\nshow\nclick Exit\nshow\n"));
        Assert.Contains("EscMenu\n  Panel\n    Exit [button]", shows[0]);
        Assert.StartsWith("Menu  network: offline", shows[1]);
    }
}
