// Stand-in for the beam design host program's common types and material tables (StructuredDesign.Common):
// the host can't be had, so this holds only what the plug-in uses, with short plain table data.
using System;
using System.Collections.Generic;
using System.Linq;

namespace StructuredDesign.Common
{
    public enum DesignMethod { BeamDesign, Joist }

    public enum BuildingCodeUSA
    {
        Off,
        ICC2009_IBH_IBC2009,
        ICC2012_IBH_IBC2012,
        ICC2015_IBH_IBC2015,
        ICC2018_IBH_IBC2018,
        IBC2021_IBH_IBC2021_CAL_Amend,
        IBC2021_IBH_IBC2021,
        LA_County_2021,
        ICC_2015_IBC_with_2020_CBC,
        ICC_2021_IBC_with_2022_CBC,
        ICC_2021_IBC_with_2022_CBC_Santa_Clara_County,
        San_Francisco_2022,
    }

    public enum BuildingCodeCanada { NationalBuildingCode2005, NationalBuildingCode2010, NationalBuildingCode2015 }

    public enum BeamType { OpenJoist, OJ2000 }
}

namespace StructuredDesign.Common.Material
{
    public abstract class MaterialManagerBase<TManager, TRecord> where TManager : new()
    {
        public static TManager Instance { get; } = new TManager();

        public abstract TRecord Lookup(double key);
    }

    public class ASDSheathingPropertiesRecord
    {
        public double Thickness { get; set; }
        public string Description { get; set; }
    }

    /// <summary>The host's deck sheathing table, by thickness in inches.</summary>
    public class ASDSheathingPropertiesManager : MaterialManagerBase<ASDSheathingPropertiesManager, ASDSheathingPropertiesRecord>
    {
        private readonly List<ASDSheathingPropertiesRecord> _data = new List<ASDSheathingPropertiesRecord>
        {
            new ASDSheathingPropertiesRecord { Thickness = 0.625, Description = "5/8" },
            new ASDSheathingPropertiesRecord { Thickness = 0.71875, Description = "23/32" },
            new ASDSheathingPropertiesRecord { Thickness = 0.75, Description = "3/4" },
            new ASDSheathingPropertiesRecord { Thickness = 0.875, Description = "7/8" },
        };

        public override ASDSheathingPropertiesRecord Lookup(double deckThickness)
        {
            return _data.FirstOrDefault(r => r.Thickness == deckThickness)
                ?? throw new KeyNotFoundException($"No sheathing of thickness {deckThickness}");
        }
    }
}

namespace StructuredDesign.Common.Material.Beam
{
    public class BeamMaterialInput
    {
        public string Material { get; set; }
        public string LumberGrade { get; set; }
        public double Width { get; set; }
        public double Depth { get; set; }
    }
}

namespace StructuredDesign.Common.Material.Hanger
{
    public enum HangerMountType { TOP, BOTTOM }
}

namespace StructuredDesign.Common.Material.Lumber
{
    public class OpenJoistRecord
    {
        public string Series { get; set; }
        public double Depth { get; set; }
        public int LengthFeet { get; set; }
        public double LengthInches => LengthFeet * 12;
    }

    /// <summary>The host's table of OpenJoist sizes: each series and depth from 4 to 24 feet, a record a whole foot.</summary>
    public class OpenJoistManager
    {
        public static OpenJoistManager Instance { get; } = new OpenJoistManager();

        public List<OpenJoistRecord> Data { get; } =
            new[] { ("OJ Standard", 11.875), ("OJ Standard", 14.0), ("OJ Heavy", 14.0) }
                .SelectMany(s => Enumerable.Range(4, 21).Select(feet => new OpenJoistRecord { Series = s.Item1, Depth = s.Item2, LengthFeet = feet }))
                .ToList();
    }
}
