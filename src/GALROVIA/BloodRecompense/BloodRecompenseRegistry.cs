/*
 * Maps a killer card's name to the name of the card it yields on a kill. The behaviour uses this
 * table when the killer has no spawn set through its extended property.
 */
using System.Collections.Generic;
using DiskCardGame;

namespace GALROVIA.BloodRecompense
{
    public static class BloodRecompenseRegistry
    {
        /// <summary>
        /// Keys and values are CardInfo names, matched exactly with the default string comparer.
        /// </summary>
        static Dictionary<string, string> SpawnTable =
            new Dictionary<string, string>();

        public static void Init()
        {
            // Several killers share a spawn; for example, Elk, Moose, Snelk, RedHart and Pronghorn
            // all yield ElkCub.
            Register("Wolf", "WolfCub");
            Register("AntQueen", "Ant");
            Register("Beehive", "Bee");
            Register("Cockroach", "Cockroach");
            Register("Elk", "ElkCub");
            Register("FieldMouse", "FieldMouse");
            Register("MantisGod", "Mantis");
            Register("MoldMan", "Mold");
            Register("Moose", "ElkCub");
            Register("Mothman_Stage3", "Mothman_Stage1");
            Register("Raven", "RavenEgg");
            Register("Smoke_Improved", "Smoke");
            Register("Snelk", "ElkCub");
            Register("SquidBell", "DausBell");
            Register("Warren", "Rabbit");
            Register("DireWolf", "DireWolfCub");
            Register("RedHart", "ElkCub");
            Register("Bullfrog", "Tadpole");
            Register("Hydra", "HydraEgg");
            Register("Alpha", "WolfCub");
            Register("CagedWolf", "WolfCub");
            Register("Daus", "DausBell");
            Register("Pronghorn", "ElkCub");
        }

        /// <summary>
        /// Empty names are ignored, and the first registration for a card name wins: a later call
        /// with the same name leaves the existing entry unchanged.
        /// </summary>
        public static void Register(string cardName, string spawnName)
        {
            if (string.IsNullOrEmpty(cardName) ||
                string.IsNullOrEmpty(spawnName))
                return;

            if (SpawnTable.ContainsKey(cardName))
                return;

            SpawnTable.Add(cardName, spawnName);
        }

        public static CardInfo GetSpawn(CardInfo source)
        {
            if (source == null)
                return null;

            string spawnName;
            // An unregistered card name returns null, and the behaviour then falls back to
            // Skeleton.
            if (!SpawnTable.TryGetValue(source.name, out spawnName))
                return null;

            // A registered name that does not load also yields null.
            CardInfo card = CardLoader.GetCardByName(spawnName);
            if (card == null)
                return null;

            return card.Clone() as CardInfo;
        }
    }
}
