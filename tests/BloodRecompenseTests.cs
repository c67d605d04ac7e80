using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DiskCardGame;
using GALROVIA.BloodRecompense;
using InscryptionAPI.Card;
using UnityEngine;
using Xunit;

// The stand-ins hold static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test loads the plug-in into a new game through the example's host, as the program joins it.
/// </summary>
public class BloodRecompenseTests
{
    readonly CardInfo wolf = Host.Card("Wolf", 3, 2, Ability.Sharp);
    readonly CardInfo cub = Host.Card("WolfCub", 1, 1);

    public BloodRecompenseTests()
    {
        Host.Start(wolf, cub, Host.Card("Skeleton", 0, 1), Host.Card("Stoat", 1, 3));
        // The ability's Id exists only after the plug-in has loaded, so it is added after Start,
        // to the same Wolf object that Start put in the card list.
        wolf.abilities.Add(BloodRecompenseAPI.ability.Id);
    }

    PlayableCard Victim()
    {
        return Host.Spawn(CardLoader.GetCardByName("Stoat"), false);
    }

    [Fact]
    public void SpawnTableKeepsTheFirstRegistrationAndGivesNullOnAMiss()
    {
        // Expects the first registration of a name to win. A registration with an empty name, or
        // one whose offspring is not in the card list, gives null. A found card is a copy with its
        // own Mods list.
        BloodRecompenseRegistry.Register("Test", "WolfCub");
        BloodRecompenseRegistry.Register("Test", "Skeleton");
        BloodRecompenseRegistry.Register("", "WolfCub");
        BloodRecompenseRegistry.Register("TestLost", "Nowhere");

        CardInfo spawn = BloodRecompenseRegistry.GetSpawn(Host.Card("Test", 0, 0));
        Assert.Equal("WolfCub", spawn.name);
        Assert.NotSame(cub.Mods, spawn.Mods);
        Assert.Null(BloodRecompenseRegistry.GetSpawn(Host.Card("", 0, 0)));
        Assert.Null(BloodRecompenseRegistry.GetSpawn(Host.Card("Unregistered", 0, 0)));
        Assert.Null(BloodRecompenseRegistry.GetSpawn(Host.Card("TestLost", 0, 0)));
        Assert.Null(BloodRecompenseRegistry.GetSpawn(null));
    }

    [Fact]
    public void LoadingThePluginRegistersTheAbilityAndFillsTheSpawnTable()
    {
        AbilityManager.FullAbility ability = BloodRecompenseAPI.ability;
        Assert.Contains(ability, AbilityManager.AllAbilities);
        Assert.Equal(typeof(BloodRecompenseBehaviour), ability.AbilityBehavior);
        Assert.Equal("Blood Recompense", ability.Info.rulebookName);
        // The description is private in this AbilityInfo, so it is read by reflection.
        Assert.Equal("When [creature] kills another creature, a card is created.", typeof(AbilityInfo)
            .GetField("rulebookDescription", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ability.Info));
        Assert.Equal(FilterMode.Point, ability.Texture.filterMode);
        Assert.Equal("WolfCub", BloodRecompenseRegistry.GetSpawn(wolf).name);
    }

    [Fact]
    public void PlayerKillPutsACopyOfTheOffspringInHandWithoutThisAbility()
    {
        PlayableCard killer = Host.Spawn(wolf, false);
        // Expects the offspring to carry the killer's other abilities, base Sharp and the mod's
        // Flying, but not this ability. The change lands on a copy, so the listed WolfCub keeps no
        // mods.
        killer.AddTemporaryMod(new CardModificationInfo { abilities = { Ability.Flying, BloodRecompenseAPI.ability.Id } });
        Host.Kill(killer, Victim());

        PlayableCard offspring = Assert.Single(Singleton<PlayerHand>.Instance.CardsInHand);
        Assert.Equal("WolfCub", offspring.Info.name);
        Assert.True(offspring.HasAbility(Ability.Sharp) && offspring.HasAbility(Ability.Flying));
        Assert.False(offspring.HasAbility(BloodRecompenseAPI.ability.Id));
        Assert.Empty(cub.Mods);
        // Another card is passed as the killer here, and the behaviour is expected not to respond.
        Assert.False(killer.gameObject.GetComponent<AbilityBehaviour>().RespondsToOtherCardDie(Victim(), null, true, Victim()));
    }

    [Fact]
    public void OpponentKillQueuesTheOffspringInTheFirstUntargetedSlotAndLearnsTheAbility()
    {
        PlayableCard killer = Host.Spawn(wolf, true);
        Host.Kill(killer, Victim());
        Host.Kill(killer, Victim());

        List<PlayableCard> queue = Singleton<TurnManager>.Instance.Opponent.Queue;
        // Two kills fill the first two opponent slots, in order.
        Assert.Equal(Singleton<BoardManager>.Instance.OpponentSlots.Take(2), queue.Select(c => c.QueuedSlot));
        Assert.All(queue, c => Assert.Equal("WolfCub", c.Info.name));
        Assert.Contains(BloodRecompenseAPI.ability.Id, AbilityBehaviour.LearnedAbilities);
        Assert.Empty(Singleton<PlayerHand>.Instance.CardsInHand);
    }

    [Fact]
    public void OpponentKillWithEverySlotTargetedMergesIntoAQueuedCardOfTheSameName()
    {
        PlayableCard killer = Host.Spawn(wolf, true);
        killer.AddTemporaryMod(new CardModificationInfo { abilities = { Ability.Flying } });
        Opponent opponent = Singleton<TurnManager>.Instance.Opponent;
        foreach (CardSlot slot in Singleton<BoardManager>.Instance.OpponentSlots)
            killer.StartCoroutine(opponent.QueueCard(CardLoader.GetCardByName("Stoat"), slot, true, true, true));
        // Every slot is already targeted and no queued card is a WolfCub, so this kill is expected
        // to add nothing and change no queued card.
        Host.Kill(killer, Victim());
        Assert.All(opponent.Queue, c => Assert.Empty(c.TemporaryMods));

        PlayableCard target = opponent.Queue[3];
        target.Info = Host.Card("WolfCub", 2, 3, Ability.Flying);
        Host.Kill(killer, Victim());

        Assert.Equal(4, opponent.Queue.Count);
        // The offspring merges into the last queued card as one temporary mod. The target's 2/3
        // plus the WolfCub's 1/1 gives 3/4, and only Sharp is added because the target already has
        // Flying.
        Assert.Equal(new[] { 3, 4 }, new[] { target.Attack, target.Health });
        Assert.Equal(new[] { Ability.Sharp }, Assert.Single(target.TemporaryMods).abilities);
    }

    [Fact]
    public void OffspringIsTheExtendedPropertyCardThenTheTableCardThenSkeleton()
    {
        Ability id = BloodRecompenseAPI.ability.Id;
        Host.Kill(Host.Spawn(Host.Card("Wolf", 3, 2, id).SetExtendedProperty("GALROVIA.BloodRecompenseInfo", "Stoat"), false), Victim());
        Host.Kill(Host.Spawn(wolf, false), Victim());
        Host.Kill(Host.Spawn(Host.Card("Unregistered", 1, 1, id), false), Victim());

        // The card named in the killer's extended property comes first, then the table's entry for
        // the killer's name, and a killer with neither gives a Skeleton. The hand keeps the kill
        // order.
        Assert.Equal(new[] { "Stoat", "WolfCub", "Skeleton" }, Singleton<PlayerHand>.Instance.CardsInHand.Select(c => c.Info.name));
    }
}
