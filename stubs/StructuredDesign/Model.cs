// Stand-in for the beam design host program's beam model (StructuredDesign.Engineering.BeamDesign.Model):
// the host can't be had, so these are its data classes and enums with only the members the plug-in uses.
using System.Collections.Generic;
using System.Linq;
using StructuredDesign.Common;
using StructuredDesign.Common.Material.Beam;
using StructuredDesign.Common.Material.Hanger;
using StructuredDesign.Engineering.BeamDesign.Model.Loading;
using StructuredDesign.Engineering.BeamDesign.Model.Loading.Tables;

namespace StructuredDesign.Engineering.BeamDesign.Model
{
    public enum BearingMaterial { Wood, Hanger }

    public enum HangerPickOption { Find, Model, Dimension }

    public enum Strapping { NONE, DoubleFurringStrips, TripleFurringStrips, DoubleLumberStrips }

    public enum StrappingArrangement { NONE, OneThird, Quarters, Halves, HalvesFloor, HalvesCeiling, T2O, O2O, INCH48C, INCH24C }

    public enum DeckMaterial { Plywood, OSB }

    public enum ImportanceCategory { NormalImportance, Low, High, PostDisaster }

    public class HangerProperty
    {
        public string Supplier { get; set; }
        public string Model { get; set; }
    }

    public class BearingInput
    {
        public BearingMaterial Material { get; set; }
        public double Width { get; set; }
        public double HeaderThickness { get; set; }
        public HangerMountType HangerMountType { get; set; }
        public HangerPickOption HangerPickOption { get; set; }
        public HangerProperty HangerProperty { get; set; }
        public string HangerModel { get; set; }
        public string HangerSupplier { get; set; }
    }

    public class BeamDesignInput
    {
        public string Job { get; set; }
        public string JobName { get; set; }
        public string DesignerName { get; set; }
        public string ClientName { get; set; }
        public string SiteAddress { get; set; }
        public string Mark { get; set; }

        public DesignMethod DesignMethod { get; set; }
        public BuildingCodeUSA? BuildingCodeUSA { get; set; }
        public BuildingCodeCanada BuildingCodeCanadaOverall { get; set; }
        public ImportanceCategory ImportanceCategory { get; set; }
        public BuildingCategory BuildingCategory { get; set; }

        public BeamType BeamType { get; set; }
        public BeamMaterialInput MaterialInput { get; set; }
        public int PlyCount { get; set; } = 1;
        public double LeftCantilever { get; set; }
        public double[] Spans { get; set; }
        public BearingInput[] Bearings { get; set; }
        public List<LoadBase> Loads { get; set; } = new List<LoadBase>();

        public bool Girder { get; set; }
        public double Spacing { get; set; }
        public double DeckThickness { get; set; }
        public DeckMaterial DeckMaterial { get; set; }
        public bool DoVibrationOverall { get; set; }
        public bool Ceiling { get; set; }
        public double CeilingThickness { get; set; }
        public Strapping Strapping { get; set; }
        public StrappingArrangement StrappingArrangement { get; set; }

        public double DeflectionLL { get; set; }
        public double MaxLLSpanDeflection { get; set; }
        public double DeflectionTL { get; set; }
        public double MaxTLSpanDeflection { get; set; }

        public bool DoSafe { get; set; }
        public bool IsMovingLoadConcentrated { get; set; }
        public double SafeLiveLoad { get; set; }
        public double MovingLoadSize { get; set; }

        /// <summary>The left cantilever plus the spans, in inches.</summary>
        public double BeamTotalLength()
        {
            return LeftCantilever + Spans.Sum();
        }
    }
}

namespace StructuredDesign.Engineering.BeamDesign.Model.Loading
{
    public enum LoadSide { Compression, Centered, Tension }

    public class Load
    {
        public double Live { get; set; }
        public double Dead { get; set; }
        public double Wind { get; set; }
        public double Snow { get; set; }
        public double Construction { get; set; }

        public double SumLoads()
        {
            return Live + Dead + Wind + Snow + Construction;
        }
    }

    public abstract class LoadBase
    {
        public LoadSide LoadSide { get; set; }
    }

    public class LoadPoint : LoadBase
    {
        public double Location { get; set; }
        public Load LoadValue { get; set; } = new Load();
        public bool IsHangerConnection { get; set; }
        public HangerMountType HangerMountType { get; set; }
        public string HangerModel { get; set; }
    }

    public class LoadTapered : LoadBase
    {
        public double StartLocation { get; set; }
        public double EndLocation { get; set; }
        public Load StartLoad { get; set; } = new Load();
        public Load EndLoad { get; set; } = new Load();
        public bool IsPSF { get; set; }
        public double TributaryWidth { get; set; }
    }

    public class LoadTieIn : LoadBase
    {
        public double StartLocation { get; set; }
        public double EndLocation { get; set; }
        public Load Load { get; set; } = new Load();
        public double StartTieInAdj { get; set; }
        public double EndTieInAdj { get; set; }
    }
}

namespace StructuredDesign.Engineering.BeamDesign.Model.Loading.Tables
{
    public enum BuildingCategory { Normal, Industrial }
}
