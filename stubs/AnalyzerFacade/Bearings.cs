// Stand-in for the Triforce analyzer facade's bearing and hanger input types (AnalyzerFacade.Input.Bearings,
// .Bearings.Hangers): they keep what their constructors are given.
using System.Collections.Generic;

namespace AnalyzerFacade.Input.Bearings
{
    public enum BEARING_MATERIAL { BEARING_MATERIAL_SYP, SOLIDWOOD, ENGINEEREDLUMBER }

    public class SupportingElement
    {
        public SupportingElement(double depth, List<double> plyThicknesses, double width, BEARING_MATERIAL material, bool isFlush, bool isWet,
            CLASS_OF_SERVICE classOfService, Treatment treatment)
        {
            Depth = depth;
            PlyThicknesses = plyThicknesses;
            Width = width;
            Material = material;
            IsFlush = isFlush;
            IsWet = isWet;
            ClassOfService = classOfService;
            Treatment = treatment;
        }

        public double Depth { get; }
        public List<double> PlyThicknesses { get; }
        public double Width { get; }
        public BEARING_MATERIAL Material { get; }
        public bool IsFlush { get; }
        public bool IsWet { get; }
        public CLASS_OF_SERVICE ClassOfService { get; }
        public Treatment Treatment { get; }
    }

    public abstract class Bearing
    {
        protected Bearing(string name, LEFT_OR_RIGHT side, SupportingElement supportingElement)
        {
            Name = name;
            Side = side;
            SupportingElement = supportingElement;
        }

        public string Name { get; }
        public LEFT_OR_RIGHT Side { get; }
        public SupportingElement SupportingElement { get; }
    }

    public class BottomBearing : Bearing
    {
        public BottomBearing(string name, double start, double end, double elevation, double width, double offset, LEFT_OR_RIGHT side, SupportingElement supportingElement)
            : base(name, side, supportingElement)
        {
            Start = start;
            End = end;
            Elevation = elevation;
            Width = width;
            Offset = offset;
        }

        public double Start { get; }
        public double End { get; }
        public double Elevation { get; }
        public double Width { get; }
        public double Offset { get; }
    }
}

namespace AnalyzerFacade.Input.Bearings.Hangers
{
    public enum HANGER_FIND_OPTIONS { Minimum, Height }
    public enum MOUNT_TYPE { Top, Bottom }

    /// <summary>A hanger bearing: it holds the joist at its end on its side.</summary>
    public abstract class HangerBearing : Bearing
    {
        protected HangerBearing(string name, LEFT_OR_RIGHT side, double elevation, double gap, double skewAngle, SupportingElement supportingElement)
            : base(name, side, supportingElement)
        {
            Elevation = elevation;
            Gap = gap;
            SkewAngle = skewAngle;
        }

        public double Elevation { get; }
        public double Gap { get; }
        public double SkewAngle { get; }
    }

    public class ConcreteHanger : HangerBearing
    {
        public ConcreteHanger(string name, InventoryHanger hanger, LEFT_OR_RIGHT side, double elevation, double gap, double skewAngle, SupportingElement supportingElement)
            : base(name, side, elevation, gap, skewAngle, supportingElement)
        {
            Hanger = hanger;
        }

        public InventoryHanger Hanger { get; }
    }

    public class CustomHanger : HangerBearing
    {
        public CustomHanger(string name, double bearingLength, double width, double height, double topFlangeLength, double minimumHeight, double maximumWidth,
            string manufacturer, string model, MOUNT_TYPE mountType, LEFT_OR_RIGHT side, double elevation, double gap, double skewAngle, SupportingElement supportingElement)
            : base(name, side, elevation, gap, skewAngle, supportingElement)
        {
            BearingLength = bearingLength;
            Width = width;
            Height = height;
            TopFlangeLength = topFlangeLength;
            MinimumHeight = minimumHeight;
            MaximumWidth = maximumWidth;
            Manufacturer = manufacturer;
            Model = model;
            MountType = mountType;
        }

        public double BearingLength { get; }
        public double Width { get; }
        public double Height { get; }
        public double TopFlangeLength { get; }
        public double MinimumHeight { get; }
        public double MaximumWidth { get; }
        public string Manufacturer { get; }
        public string Model { get; }
        public MOUNT_TYPE MountType { get; }
    }

    public class FindHanger : HangerBearing
    {
        public FindHanger(string name, HANGER_FIND_OPTIONS widthOption, HANGER_FIND_OPTIONS heightOption, string supplier, MOUNT_TYPE mountType, LEFT_OR_RIGHT side,
            double elevation, double gap, double skewAngle, SupportingElement supportingElement, bool allowSkew)
            : base(name, side, elevation, gap, skewAngle, supportingElement)
        {
            WidthOption = widthOption;
            HeightOption = heightOption;
            Supplier = supplier;
            MountType = mountType;
            AllowSkew = allowSkew;
        }

        public HANGER_FIND_OPTIONS WidthOption { get; }
        public HANGER_FIND_OPTIONS HeightOption { get; }
        public string Supplier { get; }
        public MOUNT_TYPE MountType { get; }
        public bool AllowSkew { get; }
    }
}

namespace AnalyzerFacade.Input.Deflection
{
    public class DeflectionCriteria
    {
        public DeflectionCriteria(double ratio, double maximum)
        {
            Ratio = ratio;
            Maximum = maximum;
        }

        public double Ratio { get; }
        public double Maximum { get; }
    }

    public class DeflectionCriterias
    {
        public DeflectionCriterias(DeflectionCriteria live, DeflectionCriteria shortTerm, DeflectionCriteria total, DeflectionCriteria longTerm = null, DeflectionCriteria creep = null)
        {
            Live = live;
            ShortTerm = shortTerm;
            Total = total;
            LongTerm = longTerm;
            Creep = creep;
        }

        public DeflectionCriteria Live { get; }
        public DeflectionCriteria ShortTerm { get; }
        public DeflectionCriteria Total { get; }
        public DeflectionCriteria LongTerm { get; }
        public DeflectionCriteria Creep { get; }
    }
}
