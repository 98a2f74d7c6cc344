/*
 * Supplies fixed tag, grouping and caliber tables for bullet and ammunition filters, and uses them
 * to turn calibers into display labels and to sort bullet and ammunition lists. The caliber
 * lookups map a numeric caliber to a label and fall back to the number itself. Both bullet sorts
 * rank by bore diameter and weight, then by the most specific tag found in the name. The 4DOF sort
 * also puts names containing "MELVALIO" ahead of all others. Ammunition is ranked by grouping
 * first, in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melvalio.Shared.Models;

namespace Melvalio.Shared.Helpers
{
    public class BulletFilterHelper
    {
        /// <summary>
        /// Tags are matched case-insensitively as substrings of BC bullet names in OrderBcBullets.
        /// Each one sorts before the "ZZZ" given to untagged names, because every entry starts with
        /// a letter before Z.
        /// </summary>
        public static List<string> BcBulletFilters = new List<string>
        {
            "A-MAX",
            "BTHP",
            "BTHP Match",
            "BTHP with Cannelure",
            "DGS",
            "DGX",
            "ELD Match",
            "ELD-X",
            "FMJ",
            "FMJ-BT",
            "FMJ-C/T",
            "FMJ-RN",
            "FP",
            "FTX",
            "GMX",
            "HORNET",
            "HP",
            "HP BEE",
            "HP Match",
            "InterBond",
            "InterLock BTSP",
            "InterLock FP",
            "InterLock RN",
            "InterLock SP",
            "InterLock SP-RP",
            "LRN",
            "MonoFlex",
            "NTX",
            "RN",
            "Short Jacket",
            "SP",
            "SP SX",
            "SP with cannelure",
            "SST",
            "V-MAX",
            "V-MAX with Cannelure"
        };

        /// <summary>
        /// Tags for the 4DOF bullet sort, matched the same way as the BC tags.
        /// </summary>
        public static List<string> FourDofBulletFilters = new List<string>
        {
            "AMAX",
            "HYBRID TAC",
            "BTHP",
            "ELD-MATCH",
            "ELD-X",
            "ELITE HUNTER",
            "RDF",
            "SCENAR",
            "SCENAR-L",
            "SMK",
            "TARGET HYBRID",
            "VLD-H",
            "VLD-TARGET"
        };

        public static List<string> BcGroupings = new List<string>
        {
            "Rifle",
            "Shotgun Slug",
            "Handgun"
        };

        /// <summary>
        /// Keys are exact doubles, so a lookup only succeeds for a value equal to a key, e.g. .308
        /// finds ".308 - 30 CAL". The keys .40 and .50 carry labels written as ".400" and ".500".
        /// </summary>
        public static Dictionary<double, string> BcCaliberFilters = new Dictionary<double, string>
        {
            { .172, ".172 - 17 CAL" },
            { .204, ".204 - 20 CAL" },
            { .220, ".220 - 5.45 MM" },
            { .224, ".224 - 22 CAL -5.56 MM" },
            { .243, ".243 - 6 MM" },
            { .251, ".251 - 25 CAL HANDGUN" },
            { .257, ".257 - 25 CAL" },
            { .264, ".264 - 6.5 MM" },
            { .267, ".267 - 6.5 MM CARCANO" },
            { .277, ".277 - 270 CAL" },
            { .284, ".284 - 7 MM" },
            { .308, ".308 - 30 CAL" },
            { .309, ".309 - 30 CAL HANDGUN" },
            { .310, ".310 - 7.62 X 39 MM" },
            { .311, ".311 - 303 CAL (32 CAL HANDGUN}" },
            { .312, ".312 - 303 CAL (32 CAL HANDGUN}" },
            { .314, ".314 - 32 CAL LEAD HANDGUN" },
            { .321, ".321 - 32 CAL" },
            { .323, ".323 - 8 MM" },
            { .338, ".338 - 338 CAL" },
            { .348, ".348 - 348 CAL" },
            { .355, ".355 - 35 CAL (9 MM HANDGUN)" },
            { .356, ".356 - 9 MM HANDGUN" },
            { .357, ".357 - 38 CAL HANDGUN" },
            { .358, ".358 - 35 CAL (38 CAL LEAD}" },
            { .365, ".365 - 9 X 18 MM HANDGUN" },
            { .366, ".366 - 9.3 MM" },
            { .375, ".375 - 375 CAL" },
            { .40, ".400 - 10 MM - 40 CAL HANDGUN" },
            { .41, ".410 - .400 CAL (41 CAL HANDGUN}" },
            { .411, ".411 - 405 CAL" },
            { .416, ".416 - 416 CAL" },
            { .423, ".423 - 423 CAL" },
            { .427, ".427 - 44 CAL LEAD HANDGUN" },
            { .430, ".430 - 44 CAL" },
            { .451, ".451 - 45 CAL HANDGUN" },
            { .452, ".452 - 45 CAL COLT-BUSHMASTER" },
            { .454, ".454 - 45 CAL LEAD HANDGUN" },
            { .458, ".458 - 45 CAL" },
            { .474, ".474 - 470 CAL" },
            { .475, ".475 - 475 CAL HANDGUN" },
            { .50, ".500 - 50 CAL HANDGUN" },
            { .505, ".505 - 50 CAL GIBBS" },
            { .510, ".510 - 50 CAL" }
        };

        /// <summary>
        /// Most keys are the labelled inch caliber times 0.0254, e.g. .308 × 0.0254 = 0.0078232 for
        /// ".308 - 30 CAL". Callers must therefore pass diameters in that scale to get a label.
        /// </summary>
        public static Dictionary<double, string> FourDofCaliberFilters = new Dictionary<double, string>
        {
            { .0043688, ".172 - 17 CAL" },
            { .0051816, ".204 - 20 CAL" },
            { .00566, "22 Long Rifle" },
            { .0056896, ".224 - 22 CAL -5.56 MM" },
            { .0061722, ".243 - 6 MM" },
            { .0065278, ".257 - 25 CAL" },
            { .0067056, ".264 - 6.5 MM" },
            { .0067818, ".267 - 6.5 MM CARCANO" },
            { .0070358, ".277 - 270 CAL" },
            { .0072136, ".284 - 7 MM" },
            { .0078232, ".308 - 30 CAL" },
            { .007874, ".310 - 7.62 X 39 MM" },
            { .0078994, ".311 - 303 CAL" },
            { .0079248, ".312 - 303 CAL" },
            { .0081534, ".321 - 32 CAL" },
            { .0082042, ".323 - 8 MM" },
            { .0085852, ".338 - 338 CAL" },
            { .0088392, ".348 - 348 CAL" },
            { .0090932, ".358 - 35 CAL" },
            { .0092964, ".366 - 9.3 MM" },
            { .009525, ".375 - 375 CAL" },
            { .010414, ".410 - .400 CAL" },
            { .0104394, ".411 - 405 CAL" },
            { .0105664, ".416 - 416 CAL" },
            { .0107442, ".423 - 423 CAL" },
            { .010922, ".430 - 44 CAL" },
            { .0114808, ".452 - 45 CAL COLT-BUSHMASTER" },
            { .0116332, ".458 - 45 CAL" },
            { .0120396, ".474 - 470 CAL" },
            { .012827, ".505 - 50 CAL GIBBS" },
            { .012954, ".510 - 50 CAL" }
        };

        /// <summary>
        /// Returns the label for an exact key match. Any other value, e.g. 0.3, comes back as its
        /// own number text in the current culture.
        /// </summary>
        public static string GetBcCaliberFilterText(double caliber)
        {
            var text = "";
            if (!BcCaliberFilters.TryGetValue(caliber, out text))
            {
                return caliber.ToString();
            }
            return text;
        }

        /// <summary>
        /// Same lookup against the 4DOF table, so 0.0078232 yields ".308 - 30 CAL" while .308 only
        /// yields its number text.
        /// </summary>
        public static string GetFourDofCaliberFilterText(double caliber)
        {
            var text = "";
            if (!FourDofCaliberFilters.TryGetValue(caliber, out text))
            {
                return caliber.ToString();
            }
            return text;
        }

        /// <summary>
        /// Sorts by bore diameter, then weight, then the tag found in the name. Tags are tried
        /// longest first (ties in reverse alphabetical order), so the most specific one wins: a
        /// name containing "BTHP Match" matches that tag before "BTHP". Uppercase "MELVALIO" is
        /// removed before matching, since Replace is case-sensitive. Names with no tag get "ZZZ"
        /// and fall after tagged bullets of the same diameter and weight. Name must not be null.
        /// </summary>
        public static List<Bullet> OrderBcBullets(List<Bullet> bullets)
        {
            var filters = BcBulletFilters
                .OrderByDescending(m => m.Length)
                .ThenByDescending(m => m);
            return bullets
                .OrderBy(m => m.BoreDiameter)
                .ThenBy(m => m.Weight)
                .ThenBy(m => filters.FirstOrDefault(j => m.Name.Replace("MELVALIO", "").ToLower().Contains(j.ToLower())) ?? "ZZZ")
                .ToList();
        }

        /// <summary>
        /// Returns bullets whose name contains uppercase "MELVALIO" first, ordered as in
        /// OrderBcBullets but with the 4DOF tags, followed by all the others.
        /// </summary>
        public static List<Bullet> Order4DOFBullets(List<Bullet> bullets)
        {
            var melvalioBullets = bullets.Where(m => m.Name.Contains("MELVALIO")).ToList();
            var otherBullets = bullets.Where(m => !m.Name.Contains("MELVALIO")).ToList();

            var filters = FourDofBulletFilters
               .OrderByDescending(m => m.Length)
               .ThenByDescending(m => m);

            var orderedMelvalioBullets = melvalioBullets
                .OrderBy(m => m.BoreDiameter)
                .ThenBy(m => m.Weight)
                .ThenBy(m => filters.FirstOrDefault(j => m.Name.Replace("MELVALIO", "").ToLower().Contains(j.ToLower())) ?? "ZZZ")
                .ToList();

            // Other bullets are grouped by the first word of their name before diameter, weight
            // and tag, e.g. "Alpha 6.5 SCENAR" sorts under "Alpha".
            var orderedOtherBullets = otherBullets
                .OrderBy(m => FirstWord(m.Name))
                .ThenBy(m => m.BoreDiameter)
                .ThenBy(m => m.Weight)
                .ThenBy(m => filters.FirstOrDefault(j => m.Name.Replace("MELVALIO", "").ToLower().Contains(j.ToLower())) ?? "ZZZ")
                .ToList();

            // Appending keeps the two groups apart, so no other bullet lands among the MELVALIO
            // ones whatever its diameter.
            orderedMelvalioBullets.AddRange(orderedOtherBullets);

            return orderedMelvalioBullets;
        }

        /// <summary>
        /// Sorts by the grouping rank from GroupingSort, then bore diameter, weight, ammunition
        /// type and product line. OrderBy is stable, so fully tied items keep their input order.
        /// </summary>
        public static List<AmmunitionViewModel> OrderAmmo(List<AmmunitionViewModel> ammo)
        {
            return ammo
                .OrderBy(m => GroupingSort(m))
                .ThenBy(m => m.BoreDiameter)
                .ThenBy(m => m.Weight)
                .ThenBy(m => m.AmmunitionType)
                .ThenBy(m => m.ProductLine)
                .ToList();
        }

        /// <summary>
        /// Exact, case-sensitive match on Grouping: "Rifle" 0, "Muzzleloader" 1, "Shotgun Slug" 2.
        /// "Handgun", null and any other text share 3 and so fall last.
        /// </summary>
        private static int GroupingSort(AmmunitionViewModel model)
        {
            if (model.Grouping == "Rifle")
            {
                return 0;
            }
            else if (model.Grouping == "Muzzleloader")
            {
                return 1;
            }
            else if (model.Grouping == "Shotgun Slug")
            {
                return 2;
            }
            else
            {
                return 3;
            }
        }

        /// <summary>
        /// Returns the characters before the first whitespace: "Alpha 6.5" gives "Alpha". A name
        /// with no whitespace comes back whole, and a leading space gives an empty string, which
        /// sorts first.
        /// </summary>
        private static string FirstWord(string str)
        {
            return new string(str
                    .TakeWhile(m => !Char.IsWhiteSpace(m))
                    .ToArray());
        }
    }
}
