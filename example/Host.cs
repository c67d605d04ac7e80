// The start: plays the host's part on the stand-ins in stubs/. It loads the plug-in as its loader
// would, sets up a game, and fires Blood Recompense as the game does when a card dies.
using System;
using System.Collections.Generic;
using System.Linq;
using BloodRecompense;
using DiskCardGame;
using GALROVIA.BloodRecompense;
using InscryptionAPI.Card;
using UnityEngine;

public static class Host
{
    public static void Main()
    {
        CardInfo wolf = Card("Wolf", 3, 2, Ability.Sharp);
        Start(wolf, Card("WolfCub", 1, 1), Card("Skeleton", 0, 1), Card("Stoat", 1, 3));
        wolf.abilities.Add(BloodRecompenseAPI.ability.Id);

        Kill(Spawn(wolf, false), Spawn(CardLoader.GetCardByName("Stoat"), true));
        Console.WriteLine("Player's Wolf kills a Stoat. Hand: " + Describe(Singleton<PlayerHand>.Instance.CardsInHand));

        PlayableCard enemyWolf = Spawn(wolf, true);
        for (int kill = 1; kill <= 5; kill++)
        {
            Kill(enemyWolf, Spawn(CardLoader.GetCardByName("Stoat"), false));
            Console.WriteLine($"Opponent's Wolf kill {kill}. Queue: " +
                              Describe(Singleton<TurnManager>.Instance.Opponent.Queue));
        }
    }

    /// <summary>
    /// Fills the game's card list, sets up the hand, four opponent slots and the opponent, then
    /// loads the plug-in.
    /// </summary>
    public static void Start(params CardInfo[] cards)
    {
        CardLoader.AllData = cards.ToList();
        Singleton<PlayerHand>.Instance = new PlayerHand();
        Singleton<BoardManager>.Instance = new BoardManager
        {
            OpponentSlots = Enumerable.Range(0, 4).Select(_ => new CardSlot()).ToList()
        };
        Singleton<TurnManager>.Instance = new TurnManager { Opponent = new Opponent() };
        new GameObject().AddComponent<Plugin>();
    }

    public static CardInfo Card(string name, int attack, int health, params Ability[] abilities)
    {
        CardInfo card = ScriptableObject.CreateInstance<CardInfo>();
        card.name = name;
        card.baseAttack = attack;
        card.baseHealth = health;
        card.abilities.AddRange(abilities);
        return card;
    }

    /// <summary>
    /// Makes a card with the behaviour registered for each of its abilities.
    /// </summary>
    public static PlayableCard Spawn(CardInfo info, bool opponent)
    {
        PlayableCard card = CardSpawner.SpawnPlayableCard(info);
        card.OpponentCard = opponent;
        foreach (AbilityManager.FullAbility ability in AbilityManager.AllAbilities)
        {
            if (card.HasAbility(ability.Id))
                card.gameObject.AddComponent(ability.AbilityBehavior);
        }
        return card;
    }

    /// <summary>
    /// Tells the killer's behaviour of the death, as the game tells each card on the board.
    /// </summary>
    public static void Kill(PlayableCard killer, PlayableCard dead)
    {
        AbilityBehaviour behaviour = killer.gameObject.GetComponent<AbilityBehaviour>();
        if (behaviour.RespondsToOtherCardDie(dead, null, true, killer))
            behaviour.StartCoroutine(behaviour.OnOtherCardDie(dead, null, true, killer));
    }

    static string Describe(IEnumerable<PlayableCard> cards)
    {
        return string.Join(", ", cards.Select(c => $"{c.Info.name} {c.Attack}/{c.Health} [" +
            string.Join(" ", c.Info.Abilities.Concat(c.TemporaryMods.SelectMany(m => m.abilities)).Distinct()) + "]"));
    }
}
