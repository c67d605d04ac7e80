/*
 * Plugin entry point: on load it stores the logger, then registers the Blood Recompense ability
 * and fills its spawn table, logging before and after.
 */
using BepInEx;
using BepInEx.Logging;
using GALROVIA.BloodRecompense;

namespace BloodRecompense
{
    [BepInDependency("cyantist.inscryption.api", BepInDependency.DependencyFlags.HardDependency)]
    [BepInPlugin("com.galrovia.BloodRecompense", "GALROVIA_BloodRecompense", "1.0.0")]
    public class Plugin : BaseUnityPlugin
    {
        private static ManualLogSource Log;

        private void Awake()
        {
            Log = Logger;

            Log.LogInfo("GALROVIA_BloodRecompense Mod loaded successfully.");

            // Registers the ability, whose Id the behaviour reads later through
            // BloodRecompenseAPI.ability.
            BloodRecompenseAPI.Init();
            BloodRecompenseRegistry.Init();

            Log.LogInfo("Blood Recompense ability initialized.");
        }
    }
}
