/*
 * Builds the ability definition at load: a rulebook entry the opponent can use, not stackable,
 * with a point-filtered icon. It then registers the definition with the API's ability manager
 * under the GALROVIA prefix and keeps the result in a static field.
 */
using System.Collections.Generic;
using System.Reflection;

using UnityEngine;
using DiskCardGame;

using InscryptionAPI.Card;
using InscryptionAPI.Helpers;

namespace GALROVIA.BloodRecompense
{
    public static class BloodRecompenseAPI
    {
        public static AbilityManager.FullAbility ability;

        public static void Init()
        {
            AbilityInfo info = ScriptableObject.CreateInstance<AbilityInfo>();
            info.name = "Blood Recompense";
            info.rulebookName = "Blood Recompense";
            info.metaCategories = new List<AbilityMetaCategory>()
            {
                AbilityMetaCategory.Part1Rulebook,
                AbilityMetaCategory.Part1Modular
            };
            info.powerLevel = 3;
            info.opponentUsable = true;
            info.canStack = false;

            Texture icon = TextureHelper.GetImageAsTexture(
                "GalroVia_Blood_Recompense.png",
                FilterMode.Point
            );

            // The description is set by reflection on the non-public rulebookDescription field; if
            // that field is not found, the ability is registered without this text.
            FieldInfo field = typeof(AbilityInfo)
                .GetField("rulebookDescription",
                    BindingFlags.NonPublic | BindingFlags.Instance);

            if (field != null)
            {
                field.SetValue(info,
                    "When [creature] kills another creature, a card is created.");
            }

            // ability stays null until Init runs, and the behaviour's Ability property
            // dereferences it.
            ability = AbilityManager.Add(
                "GALROVIA",
                info,
                typeof(BloodRecompenseBehaviour),
                icon
            );
        }
    }
}
