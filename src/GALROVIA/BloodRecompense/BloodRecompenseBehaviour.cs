/*
 * Rewards the card that has this ability each time it kills another card. A spawn card is chosen
 * and the killer's other abilities are copied onto it. A player-owned killer gets the spawn in its
 * hand. An opponent killer queues the spawn in a free queue slot or, if none is free, folds the
 * spawn's stats and abilities into a random queued card with the same name.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using DiskCardGame;

using InscryptionAPI.Card;

namespace GALROVIA.BloodRecompense
{
    public class BloodRecompenseBehaviour : AbilityBehaviour
    {
        public override Ability Ability
        {
            get { return BloodRecompenseAPI.ability.Id; }
        }

        /// <summary>
        /// Only deaths caused by this very card trigger the ability; deaths with any other killer
        /// are ignored.
        /// </summary>
        public override bool RespondsToOtherCardDie(
            PlayableCard card,
            CardSlot deathSlot,
            bool fromCombat,
            PlayableCard killer)
        {
            return killer == Card;
        }

        public override IEnumerator OnOtherCardDie(
            PlayableCard deadCard,
            CardSlot deathSlot,
            bool fromCombat,
            PlayableCard killer)
        {
            yield return base.PreSuccessfulTriggerSequence();

            // Checked after the pre-trigger sequence, so a null card or dead card ends the
            // coroutine with no spawn.
            if (Card == null || deadCard == null)
                yield break;

            // Lookup order is the card name in this extended property, then the registry entry for
            // the killer's card name, then Skeleton. A name that does not load falls through to
            // the next step; e.g. a Wolf with no property gets WolfCub.
            string spawnName =
                Card.Info.GetExtendedProperty(
                    "GALROVIA.BloodRecompenseInfo");

            CardInfo spawn = null;

            if (!string.IsNullOrEmpty(spawnName))
            {
                spawn = CardLoader.GetCardByName(spawnName);
            }

            if (spawn == null)
            {
                spawn = BloodRecompenseRegistry.GetSpawn(Card.Info);
            }

            if (spawn == null)
            {
                spawn = CardLoader.GetCardByName("Skeleton");
            }

            if (spawn == null)
                yield break;

            // Clone gives a separate CardInfo, so the mod that CopyAbilities adds goes onto this
            // copy.
            spawn = spawn.Clone() as CardInfo;
            if (spawn == null)
                yield break;

            CopyAbilities(spawn);

            // Player kills end after adding the card to hand, so LearnAbility below runs only for
            // opponent kills.
            if (!Card.OpponentCard)
            {
                PlayableCard playerCard =
                    CardSpawner.SpawnPlayableCard(spawn);

                if (playerCard == null)
                    yield break;

                yield return Singleton<PlayerHand>.Instance
                    .AddCardToHand(playerCard, Vector3.zero, .25f);

                yield break;
            }

            yield return SpawnEnemyCard(spawn);
            yield return LearnAbility(.5f);
        }

        /// <summary>
        /// Queues the spawn for the opponent. When every queue slot is taken, it instead merges the
        /// spawn into a queued card with the same name, and with no such card the spawn is dropped.
        /// </summary>
        IEnumerator SpawnEnemyCard(CardInfo spawn)
        {
            var opponent = Singleton<TurnManager>.Instance.Opponent;
            if (opponent == null)
                yield break;

            CardSlot freeSlot = FindFreeQueueSlot(opponent);

            if (freeSlot != null)
            {
                yield return opponent.QueueCard(
                    spawn,
                    freeSlot,
                    true,
                    true,
                    true);

                yield break;
            }

            PlayableCard same =
                FindSameQueuedCard(opponent, spawn.name);

            if (same == null)
                yield break;

            PlayableCard temp =
                CardSpawner.SpawnPlayableCard(spawn);

            if (temp == null)
                yield break;

            // The temporary PlayableCard only supplies stats and abilities for the merge and is
            // destroyed right after.
            MergeCardStats(same, temp);

            UnityEngine.Object.Destroy(temp.gameObject);
        }

        /// <summary>
        /// Returns the first slot in OpponentSlotsCopy order that no queued card targets, or null
        /// when each slot already has one; board occupancy is not checked.
        /// </summary>
        CardSlot FindFreeQueueSlot(Opponent opponent)
        {
            foreach (CardSlot slot in
                     Singleton<BoardManager>.Instance.OpponentSlotsCopy)
            {
                bool occupied =
                    opponent.Queue.Exists(
                        x => x != null &&
                        x.QueuedSlot == slot);

                if (!occupied)
                    return slot;
            }

            return null;
        }

        PlayableCard FindSameQueuedCard(
            Opponent opponent,
            string name)
        {
            List<PlayableCard> matches =
                new List<PlayableCard>();

            foreach (PlayableCard card in opponent.Queue)
            {
                if (card == null)
                    continue;

                if (card.Info.name == name)
                    matches.Add(card);
            }

            if (matches.Count == 0)
                return null;

            // Random.Range with int bounds excludes the maximum, so two matches give index 0 or 1.
            return matches[
                UnityEngine.Random.Range(
                    0,
                    matches.Count
                )
            ];
        }

        /// <summary>
        /// Adds the source's full attack and health to the target as a temporary mod, plus each
        /// ability from the source's base list and mods that the target lacks, once each. For
        /// example, a source with 1 attack and 2 health raises the target by 1 and 2.
        /// </summary>
        void MergeCardStats(
            PlayableCard target,
            PlayableCard source)
        {
            if (target == null || source == null)
                return;

            CardModificationInfo merge =
                new CardModificationInfo();

            merge.fromCardMerge = true;
            merge.abilities =
                new List<Ability>();

            merge.attackAdjustment = source.Attack;
            merge.healthAdjustment = source.Health;

            if (source.Info.Abilities != null)
            {
                foreach (Ability ab in source.Info.Abilities)
                {
                    if (ab == Ability.None)
                        continue;

                    if (!target.HasAbility(ab) &&
                        !merge.abilities.Contains(ab))
                    {
                        merge.abilities.Add(ab);
                    }
                }
            }

            if (source.Info.Mods != null)
            {
                foreach (CardModificationInfo mod in source.Info.Mods)
                {
                    if (mod == null || mod.abilities == null)
                        continue;

                    foreach (Ability ab in mod.abilities)
                    {
                        if (ab == Ability.None)
                            continue;

                        if (!target.HasAbility(ab) &&
                            !merge.abilities.Contains(ab))
                        {
                            merge.abilities.Add(ab);
                        }
                    }
                }
            }

            // With nothing to add, no mod is attached and the card is not re-rendered.
            if (merge.attackAdjustment == 0 &&
                merge.healthAdjustment == 0 &&
                merge.abilities.Count == 0)
                return;

            target.AddTemporaryMod(merge);
            target.OnStatsChanged();
            target.RenderCard();
        }

        /// <summary>
        /// Gathers the killer's abilities from its base info and temporary mods, leaving out Blood
        /// Recompense itself, into one mod on the spawn. A killer with no other abilities adds no
        /// mod.
        /// </summary>
        void CopyAbilities(CardInfo spawn)
        {
            CardModificationInfo mod =
                new CardModificationInfo();

            mod.fromCardMerge = true;
            mod.abilities =
                new List<Ability>();

            foreach (Ability ab in
                     Card.Info.Abilities)
            {
                if (ab == Ability)
                    continue;

                mod.abilities.Add(ab);
            }

            if (Card.TemporaryMods != null)
            {
                foreach (CardModificationInfo temporaryMod in
                         Card.TemporaryMods)
                {
                    if (temporaryMod.abilities == null)
                        continue;

                    foreach (Ability ab in
                             temporaryMod.abilities)
                    {
                        // This ability and duplicates from temporary mods are skipped; base
                        // abilities are added without the duplicate check.
                        if (ab != Ability && !mod.abilities.Contains(ab))
                        {
                            mod.abilities.Add(ab);
                        }
                    }
                }
            }

            if (mod.abilities.Count == 0)
                return;

            spawn.Mods.Add(mod);
        }
    }
}
