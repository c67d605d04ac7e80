// Small working replacement for the modding API's card part (InscryptionAPI.Card), written from the
// plug-in's calls: the list of added abilities and extended properties on cards.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using DiskCardGame;
using UnityEngine;

namespace InscryptionAPI.Card
{
    public static class AbilityManager
    {
        public class FullAbility
        {
            public FullAbility(Ability id, AbilityInfo info, Type behaviour, Texture texture)
            {
                Id = id;
                Info = info;
                AbilityBehavior = behaviour;
                Texture = texture;
            }

            public Ability Id { get; }
            public AbilityInfo Info { get; }
            public Type AbilityBehavior { get; }
            public Texture Texture { get; }
        }

        public static readonly List<FullAbility> AllAbilities = new List<FullAbility>();

        /// <summary>
        /// Gives the ability a new value past the game's own and keeps it in the list.
        /// </summary>
        public static FullAbility Add(string guid, AbilityInfo info, Type behaviour, Texture texture)
        {
            Ability id = (Ability)(Enum.GetValues(typeof(Ability)).Length + AllAbilities.Count);
            FullAbility full = new FullAbility(id, info, behaviour, texture);
            AllAbilities.Add(full);
            return full;
        }
    }

    public static class CardExtensions
    {
        static readonly ConditionalWeakTable<CardInfo, Dictionary<string, string>> Properties =
            new ConditionalWeakTable<CardInfo, Dictionary<string, string>>();

        public static string GetExtendedProperty(this CardInfo info, string key)
        {
            Properties.GetOrCreateValue(info).TryGetValue(key, out string value);
            return value;
        }

        public static CardInfo SetExtendedProperty(this CardInfo info, string key, object value)
        {
            Properties.GetOrCreateValue(info)[key] = value?.ToString();
            return info;
        }
    }
}
