// Plain stand-in for the game (DiskCardGame): cards, hand, board and opponent queue with only the
// members the plug-in calls; the host fills the card list and sets the singletons. Nothing is drawn.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DiskCardGame
{
    public enum Ability { None, Sharp, Flying }

    public enum AbilityMetaCategory { Part1Rulebook, Part1Modular }

    public class AbilityInfo : ScriptableObject
    {
        public string rulebookName;
        public List<AbilityMetaCategory> metaCategories;
        public int powerLevel;
        public bool opponentUsable;
        public bool canStack;
        private string rulebookDescription;
    }

    public class CardModificationInfo
    {
        public bool fromCardMerge;
        public List<Ability> abilities = new List<Ability>();
        public int attackAdjustment;
        public int healthAdjustment;
    }

    public class CardInfo : ScriptableObject
    {
        public int baseAttack;
        public int baseHealth;
        public List<Ability> abilities = new List<Ability>();

        public List<CardModificationInfo> Mods { get; private set; } = new List<CardModificationInfo>();

        /// <summary>
        /// The base abilities and those of the mods.
        /// </summary>
        public List<Ability> Abilities
        {
            get { return abilities.Concat(Mods.Where(m => m.abilities != null).SelectMany(m => m.abilities)).ToList(); }
        }

        /// <summary>
        /// A copy with lists of its own, so changing it leaves this card alone.
        /// </summary>
        public object Clone()
        {
            CardInfo copy = (CardInfo)MemberwiseClone();
            copy.abilities = new List<Ability>(abilities);
            copy.Mods = new List<CardModificationInfo>(Mods);
            return copy;
        }
    }

    public static class CardLoader
    {
        public static List<CardInfo> AllData = new List<CardInfo>();

        public static CardInfo GetCardByName(string name)
        {
            return AllData.Find(c => c.name == name);
        }
    }

    public class CardSlot
    {
    }

    public class PlayableCard : MonoBehaviour
    {
        public CardInfo Info;
        public bool OpponentCard;
        public CardSlot QueuedSlot;
        public List<CardModificationInfo> TemporaryMods = new List<CardModificationInfo>();

        public int Attack
        {
            get { return Info.baseAttack + Info.Mods.Concat(TemporaryMods).Sum(m => m.attackAdjustment); }
        }

        public int Health
        {
            get { return Info.baseHealth + Info.Mods.Concat(TemporaryMods).Sum(m => m.healthAdjustment); }
        }

        public bool HasAbility(Ability ability)
        {
            return Info.Abilities.Contains(ability) ||
                   TemporaryMods.Exists(m => m.abilities != null && m.abilities.Contains(ability));
        }

        public void AddTemporaryMod(CardModificationInfo mod)
        {
            TemporaryMods.Add(mod);
        }

        public void OnStatsChanged()
        {
        }

        /// <summary>
        /// Does nothing in this stub, while the game redraws the card here; a change shows only
        /// through the Attack and Health getters.
        /// </summary>
        public void RenderCard()
        {
        }
    }

    public static class CardSpawner
    {
        public static PlayableCard SpawnPlayableCard(CardInfo info)
        {
            PlayableCard card = new GameObject().AddComponent<PlayableCard>();
            card.Info = info;
            return card;
        }
    }

    public static class Singleton<T>
    {
        public static T Instance { get; set; }
    }

    public class PlayerHand
    {
        public List<PlayableCard> CardsInHand = new List<PlayableCard>();

        /// <summary>
        /// Adds the card at once in this stub and ignores the offset and delay, which the game uses
        /// to animate the card into the hand.
        /// </summary>
        public IEnumerator AddCardToHand(PlayableCard card, Vector3 spawnOffset, float delay)
        {
            CardsInHand.Add(card);
            yield break;
        }
    }

    public class Opponent
    {
        public List<PlayableCard> Queue = new List<PlayableCard>();

        public IEnumerator QueueCard(CardInfo info, CardSlot slot, bool animate, bool playSound, bool visible)
        {
            PlayableCard card = CardSpawner.SpawnPlayableCard(info);
            card.OpponentCard = true;
            card.QueuedSlot = slot;
            Queue.Add(card);
            yield break;
        }
    }

    public class TurnManager
    {
        public Opponent Opponent;
    }

    public class BoardManager
    {
        public List<CardSlot> OpponentSlots = new List<CardSlot>();

        public List<CardSlot> OpponentSlotsCopy
        {
            get { return new List<CardSlot>(OpponentSlots); }
        }
    }

    public abstract class AbilityBehaviour : MonoBehaviour
    {
        public static readonly List<Ability> LearnedAbilities = new List<Ability>();

        public abstract Ability Ability { get; }

        public PlayableCard Card
        {
            get { return gameObject.GetComponent<PlayableCard>(); }
        }

        public virtual bool RespondsToOtherCardDie(PlayableCard card, CardSlot deathSlot, bool fromCombat, PlayableCard killer)
        {
            return false;
        }

        public virtual IEnumerator OnOtherCardDie(PlayableCard card, CardSlot deathSlot, bool fromCombat, PlayableCard killer)
        {
            yield break;
        }

        protected IEnumerator PreSuccessfulTriggerSequence()
        {
            yield break;
        }

        protected IEnumerator LearnAbility(float delay)
        {
            LearnedAbilities.Add(Ability);
            yield break;
        }
    }
}
