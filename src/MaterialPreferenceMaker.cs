/*
 * Builds a MaterialPreference from the facade's catalogs. It makes three lumber lists, all 1.5
 * wide and S-P-F, that differ by grade and depth, and a reinforcement preference listing up to the
 * three thinnest OSB panels, all fixed vertically. It throws LANTERIXTriforcePluginException when
 * the facade has no reinforcement or none of it is OSB. The lumber lists are not checked and may
 * be empty.
 */
using System;
using System.Linq;
using AnalyzerFacade;
using AnalyzerFacade.Input;

namespace LANTERIX.TriforcePlugin
{
    public static class MaterialPreferenceMaker
    {
        public static MaterialPreference GetMaterialPreference(AnalyzerFacade.AnalyzerFacade facade)
        {
            // Keeps #3 pieces with depth strictly between 2 and 9 and takes the four shallowest;
            // for example, depths 3.5, 5.5, 7.25 and 8 would fill the list.
            var availableLumbersList1 = facade.GetAvailableLumbers()
                .Where(g => CheckEquals(g.Width, 1.5) && g.Depth > 2.0 && g.Depth < 9.0)
                .Where(g => g.Species.ToLower().Equals("s-p-f") && g.Grade.Equals("#3"))
                .OrderBy(g => g.Depth)
                .Take(4).ToList();

            // The filters fix species, grade and width, so this sort in effect orders by depth
            // before taking four, with depth strictly between 3 and 11.
            var availableLumbersList2 = facade.GetAvailableLumbers()
                .Where(g => CheckEquals(g.Width, 1.5) && g.Depth > 3.0 && g.Depth < 11.0)
                .Where(g => g.Species.ToLower().Equals("s-p-f") && g.Grade.Equals("#1/#2"))
                .OrderBy(g => g.Species)
                .ThenBy(g => g.Grade)
                .ThenByDescending(g => g.Width)
                .ThenBy(g => g.Depth)
                .Take(4)
                .ToList();

            var rein = facade.GetAvailableReinforcement();
            if (rein == null || rein.Count == 0)
            {
                throw new LANTERIXTriforcePluginException("MaterialPreference GetMaterialPreference facade.GetAvailableReinforcement() null or empty");
            }

            // Matches "osb" anywhere in the designation, ignoring case, so a name like "7/16 OSB
            // Sheathing" is kept.
            var osb = rein.Where(x => x.Designation.ToLowerInvariant().Contains("osb")).ToList();
            if (osb == null || osb.Count == 0)
            {
                throw new LANTERIXTriforcePluginException("MaterialPreference GetMaterialPreference rein.Where(x => x.Designation.ToLowerInvariant().Contains(\"osb\")).ToList(); null or empty");
            }

            var osbList3 = osb.OrderBy(x => x.Thickness).ToList();
            if (osbList3 == null || osbList3.Count == 0)
            {
                throw new LANTERIXTriforcePluginException("MaterialPreference GetMaterialPreference osb.OrderBy(x => x.Thickness).ToList() null or empty");
            }

            var searchOrder = new System.Collections.Generic.List<Tuple<InventoryPanel, REINFORCEMENT_FIX_ORIENTATION>>();

            // Caps the list at three entries; with two OSB panels in stock, only two entries are
            // added.
            for (int i = 0; i < osbList3.Count && i < 3; i++)
            {
                var tup = Tuple.Create(osbList3[i], REINFORCEMENT_FIX_ORIENTATION.VERTICAL);
                searchOrder.Add(tup);
            }

            if (searchOrder == null || searchOrder.Count == 0)
            {
                throw new LANTERIXTriforcePluginException("MaterialPreference GetMaterialPreference() searchOrder null or empty");
            }

            // Wraps the search order with the fixed values 12.0 and 999999.0.
            var preference = new ReinforcementPreference
            (
                searchOrder,
                12.0,
                999999.0
            );

            // Keeps only depths 3.5, 5.5 and 7.25 within tolerance and applies no Take, so every
            // matching #1/#2 piece is returned, shallowest first.
            var availableLumbersList4 = facade.GetAvailableLumbers()
                .Where(x => CheckEquals(x.Width, 1.5) && (CheckEquals(x.Depth, 3.5) || CheckEquals(x.Depth, 5.5) || CheckEquals(x.Depth, 7.25)))
                .Where(x => x.Species.ToLower().Equals("s-p-f") && x.Grade.Equals("#1/#2"))
                .OrderBy(g => g.Species)
                .ThenBy(g => g.Grade)
                .ThenByDescending(g => g.Width)
                .ThenBy(g => g.Depth)
                .ToList();

            return new MaterialPreference(availableLumbersList1, availableLumbersList2, preference, availableLumbersList4);
        }

        private static bool CheckEquals(double v1, double v2)
        {
            return Math.Abs(v1 - v2) < 1e-5;
        }
    }
}
