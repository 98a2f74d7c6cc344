/*
 * Holds six fixed description strings, one per home-screen option, in a set order.
 */
using System.Collections.Generic;

namespace Melvalio.Shared.Helpers
{
    public class HomeScreenHelper
    {
        /// <summary>
        /// Entries have no keys, so only their position identifies each one: the first describes
        /// the 4DOF calculator and the fourth group analysis.
        /// </summary>
        public static List<string> Details = new List<string>
        {
            "The 4DOF® (Four Degrees of Freedom) calculator performs advanced calculations based on Doppler Radar measured Drag Coefficient (Cd) and projectile dynamics. Long range rifle projectiles only. For conventional projectiles use Standard Ballistic Calculator (below).",
            "Ballistic Coefficient (BC) based calculator that determines trajectory using conventional BC based inputs. Select from the complete library of Melvalio Bullets and Ammunition or input custom BC values.",
            "Quickly access the ammo library and start running BC trajectories.",
            "Measure group size, impact offsets, and other group metrics. Can also be used during Find Zero Angle to calculate Impact Height and Impact Windage values.",
            "Tutorials and support",
            "Open the Melvalio website for more information on our products and tools"
        };
    }
}
