/*
 * Checks the game's rules inside the test process: a static constructor sets the program up once,
 * loads the menu and starts a host, and each test then drives the objects directly and advances
 * with Engine.Frame. Battle reloads the Battle scene through the network manager, so each battle
 * test begins on a fresh scene while the host and its connections carry over. Damage builds
 * throwaway spells for the AI test.
 */
using System.Linq;
using Unity;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules that play rests on, in this process: the start's scenes, hosted once.</summary>
public class RuleTests
{
    static RuleTests()
    {
        // Setup comes before the first scene load; each Engine.Frame lets the newly loaded objects
        // run before the next step, and StartHost moves to the online scene.
        Program.Setup();
        SceneManager.LoadScene("Menu");
        Engine.Frame();
        NetworkManager.singleton.StartHost();
        Engine.Frame();
    }

    /// <summary>A new battle as the zone starts it: the enemies have closed in and it is the player's turn.</summary>
    static Player Battle()
    {
        // Through the stub this loads the scene and adds a player for every server connection, so
        // the Player found is the host's unless a test has added connections.
        NetworkManager.singleton.ServerChangeScene("Battle");
        Engine.Frame();
        return Object.FindObjectOfType<Player>();
    }

    static Spell Damage(int amount, int range)
    {
        Spell spell = ScriptableObject.CreateInstance<Spell>();
        spell.Range = range;
        // Only action points are charged: 3 per cast.
        spell.Cost = new Stats { ActionPoints = 3 };
        spell.Effect = new SpellEffect { type = SpellType.Damage, damageAmount = amount };
        return spell;
    }

    [Fact]
    public void Stats_ResetSubtractAndCover()
    {
        var stats = new Stats { ActionPoints = 1, MaxActionPoints = 6, MaxMovementPoints = 3, Health = 20, MaxHealth = 30, Mana = 4, MaxMana = 5 };
        // Reset refills action and movement points to their maxima (6 and 3) and leaves health 20
        // and mana 4 as they were.
        Stats reset = stats.Reset();
        Assert.Equal((6, 3, 20, 4), (reset.ActionPoints, reset.MovementPoints, reset.Health, reset.Mana));
        // Current values drop and stop at 0 (action 1-1, mana 4-4, health 20-5=15), while the
        // maxima stay: MaxHealth keeps 30 though 9 is subtracted.
        Stats paid = stats - new Stats { ActionPoints = 1, Health = 5, Mana = 4, MaxHealth = 9 };
        Assert.Equal((0, 0, 15, 0, 30, 6), (paid.ActionPoints, paid.MovementPoints, paid.Health, paid.Mana, paid.MaxHealth, paid.MaxActionPoints));
        // >= holds when each current value covers the other's; movement 0 does not cover 1.
        Assert.True(stats >= new Stats { ActionPoints = 1, Health = 20, Mana = 4 });
        Assert.False(stats >= new Stats { MovementPoints = 1 });
        Assert.True(new Stats { Mana = 4 } <= stats);
        Assert.False(new Stats { Health = 21 } <= stats);
    }

    [Fact]
    public void Network_StatsAndCoord2RoundTripWithNegatives()
    {
        var writer = new NetworkWriter();
        // Negative and large values, down to int.MinValue and up to int.MaxValue, must come back
        // unchanged through the packed writer and reader.
        GeneratedNetworkCode._WriteCoord2_None(writer, new Coord2(-3, 70000));
        var stats = new Stats { ActionPoints = -1, Health = 200, MaxMana = int.MaxValue, Mana = int.MinValue };
        GeneratedNetworkCode._WriteStats_None(writer, stats);
        var reader = new NetworkReader(writer.ToArray());
        Coord2 coord = GeneratedNetworkCode._ReadCoord2_None(reader);
        Assert.Equal((-3, 70000), (coord.x, coord.y));
        Assert.Equal(stats, GeneratedNetworkCode._ReadStats_None(reader));

        Player player = Battle();
        Stats sent = player.stats, received = new Stats();
        // A negative mana checks that the synced stats keep negatives too.
        sent.Mana = -5;
        player.OnStatsChanged += entity => received = entity.stats;
        player.stats = sent;
        Engine.Frame();
        // By the time a frame has run, the handler has seen exactly the stats that were set.
        Assert.Equal(sent, received);
    }

    [Fact]
    public void Network_AServerSceneChangeLoadsTheSceneOnce()
    {
        int loads = 0;
        System.Action<Scene, Scene> count = (old, loaded) => loads++;
        SceneManager.activeSceneChanged += count;
        Battle();
        SceneManager.activeSceneChanged -= count;
        // One reload must raise activeSceneChanged exactly once.
        Assert.Equal(1, loads);
    }

    [Fact]
    public void Spell_CastsOnlyInRangeOnTheGridWhenCovered()
    {
        Player player = Battle();
        Spell walk = player.Spells[0], strike = player.Spells[1], heal = player.Spells[2];
        Stats before = player.stats;
        // 2,2 is too far and 0,-1 lies off the grid; neither cast charges anything.
        Assert.False(walk.Cast(player, new Coord2(2, 2)));
        Assert.False(walk.Cast(player, new Coord2(0, -1)));
        Assert.Equal(before, player.stats);
        // The walk to 1,2 uses up all movement points, so the walk to 1,1 then fails.
        Assert.True(walk.Cast(player, new Coord2(1, 2)));
        Assert.Equal((1, 2, 0), (player.Position.x, player.Position.y, player.stats.MovementPoints));
        Assert.False(walk.Cast(player, new Coord2(1, 1)));
        player.stats = player.stats.Reset();
        // Even with points refilled, 1,3 fails because an enemy stands there.
        Assert.False(walk.Cast(player, new Coord2(1, 3)));
        Assert.Equal(new Coord2(1, 2), player.Position);

        Entity enemy = player.Grid.GetCell(new Coord2(1, 3)).Entity;
        Assert.True(strike.Cast(player, enemy));
        // Strike takes the enemy to 4 health and costs 3 of the player's 6 action points.
        Assert.Equal((4, 3), (enemy.stats.Health, player.stats.ActionPoints));
        player.stats.Health = 28;
        Assert.True(heal.Cast(player, player));
        // Heal brings 28 to 30 and leaves 1 action point, which is too few for Strike's 3, so the
        // next Strike fails and the enemy keeps 4.
        Assert.Equal((30, 1), (player.stats.Health, player.stats.ActionPoints));
        Assert.False(strike.Cast(player, enemy));
        Assert.Equal(4, enemy.stats.Health);
    }

    [Fact]
    public void AI_AttacksInRangeOrClosesInOrEndsItsTurn()
    {
        Player player = Battle();
        AI enemy = Object.FindObjectsOfType<AI>()[0];
        player.Position = new Coord2(1, 2);
        // The AI gets two extra damage spells: 5 damage at range 1 and 9 damage at range 0.
        enemy.Spells = new[] { enemy.Spells[0], enemy.Spells[1], Damage(5, 1), Damage(9, 0) };
        enemy.stats = enemy.stats.Reset();
        enemy.ChooseAction();
        // With the player next to it at 1,2, the AI hits with the 5-damage spell: health goes from
        // 30 to 25.
        Assert.Equal(25, player.stats.Health);

        player.Position = new Coord2(0, 0);
        enemy.Position = new Coord2(1, 4);
        enemy.stats = enemy.stats.Reset();
        // Out of range, the AI walks from 1,4 to 0,3 toward the player and keeps its turn.
        enemy.ChooseAction();
        Assert.Equal(new Coord2(0, 3), enemy.Position);
        Assert.Equal(EntityStates.Playing, enemy.State);

        enemy.ChooseAction();
        enemy.ChooseAction();
        // Two more choices bring it to 0,1, then end its turn.
        Assert.Equal((new Coord2(0, 1), EntityStates.WaitingForTurn), (enemy.Position, enemy.State));
    }

    [Fact]
    public void Battle_DeathsCountForTheQuestAndTheDeadGetNoTurn()
    {
        Player player = Battle();
        AI[] enemies = Object.FindObjectsOfType<AI>();
        Quest hunt = ScriptableObject.CreateInstance<Quest>();
        hunt.Title = "Hunt";
        hunt.Steps = new[]
        {
            new QuestStep { Type = StepType.KillMonster, Amount = 1, Description = "Kill one", Dialog = "" },
            new QuestStep { Type = StepType.KillMonster, Amount = 2, Description = "Kill two more", Dialog = "" }
        };
        hunt.EndDialog = "";
        PlayerDataManager.singleton.NewQuest(hunt);

        enemies[0].TakeDamage(10);
        // The first kill completes step one, but the quest stays current because step two is still
        // open.
        player.EndTurn();
        Engine.Frame();
        Assert.Equal(EntityStates.Dead, enemies[0].State);
        Assert.Equal(EntityStates.Playing, ((Entity)player).State);
        Assert.Contains(hunt, PlayerDataManager.singleton.CurrentQuests);

        enemies[1].TakeDamage(10);
        Engine.Frame();
        // The second step counts its own kills, so one more kill leaves it open.
        Text[] lines = Object.FindObjectsOfType<QuestUI>().First(quest => quest.title == "Hunt").GetComponentsInChildren<Text>();
        // Skip(1) drops the title line, leaving one flag per step.
        Assert.Equal(new[] { true, false }, lines.Skip(1).Select(line => line.text.Contains('\u0336')));
        Assert.Contains(hunt, PlayerDataManager.singleton.CurrentQuests);
        // With both enemies dead, the end screen's first child is shown.
        Assert.True(Object.FindObjectOfType<BattleEnded>().transform.GetChild(0).gameObject.activeSelf);

        player = Battle();
        // Standing at 1,2 with 1 health, the player dies to the enemies' turn.
        player.Position = new Coord2(1, 2);
        player.stats.Health = 1;
        player.EndTurn();
        Engine.Frame();
        // A loss leaves the player dead, with the Return button and one score row.
        Assert.Equal((EntityStates.Dead, 2), (((Entity)player).State, Object.FindObjectOfType<BattleEnded>().transform.GetChild(0).childCount));
    }

    [Fact]
    public void Battle_APlayerJoiningMidBattlePlaysFromTheNextRound()
    {
        Player player = Battle();
        player.stats.MovementPoints = 0;
        var connection = new NetworkConnection();
        NetworkServer.connections.Add(connection);
        try
        {
            NetworkManager.singleton.OnServerAddPlayer(connection, 0);
            Engine.Frame();
            Player joined = Object.FindObjectsOfType<Player>().Single(other => other != player);
            // A player joining mid-battle leaves the current player's spent movement points as
            // they are.
            Assert.Equal(0, player.stats.MovementPoints);
            // The first EndTurn closes the round begun before the join, so the player starts the
            // next round; only the second EndTurn hands over to the joined player.
            player.EndTurn();
            Engine.Frame();
            Assert.Equal(EntityStates.Playing, ((Entity)player).State);
            player.EndTurn();
            Engine.Frame();
            Assert.Equal((EntityStates.WaitingForTurn, EntityStates.Playing), (((Entity)player).State, ((Entity)joined).State));
        }
        finally
        {
            // Removed so that later scene changes add only the host's player.
            NetworkServer.connections.Remove(connection);
        }
    }

    [Fact]
    public void DialogBox_PagesEndAtAWordBoundary()
    {
        // 140 words of 4 letters with 139 spaces make 699 characters.
        string words = string.Join(" ", Enumerable.Repeat("word", 140));
        DialogBox.singleton.InitAndShow(words);
        Text text = DialogBox.singleton.GetComponentInChildren<Text>();
        // The first page ends after the 130th word: 520 letters and 129 spaces make 649
        // characters, with no space at the end.
        Assert.Equal(words.Substring(0, 649), text.text);
        DialogBox.singleton.NextText();
        // The second page starts at index 649, so it keeps the space that follows the 130th word.
        Assert.Equal(words.Substring(649), text.text);
        DialogBox.singleton.NextText();
        // Asking for a page past the last one makes the box's button no longer clickable.
        Assert.False(DialogBox.singleton.GetComponent<Button>().interactable);
    }
}
