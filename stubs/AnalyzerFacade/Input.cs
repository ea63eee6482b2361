// Stand-in for the Triforce analyzer facade's input types (AnalyzerFacade.Input): the facade can't be had,
// so these keep what their constructors are given, with only the members and constructors the plug-in uses.
using System;
using System.Collections.Generic;
using AnalyzerFacade.Input.Bearings;
using AnalyzerFacade.Input.Deflection;
using AnalyzerFacade.Input.LoadGroups;

namespace AnalyzerFacade.Input
{
    public enum UNITS { IMPERIAL }
    public enum USAGE { RESIDENTIAL_FLOOR_OR_SEISMIC, Dry }
    public enum CLASS_OF_SERVICE { NORMAL, Normal = NORMAL }
    public enum TREATMENT_TYPE { NONE, None = NONE }
    public enum IMPORTANCE_OF_BUILDING { NORMAL, NotApplicable, Low, High, PostDisaster, Industrial }
    public enum ALTITUDE { One_Thousand_Or_Under, Low }
    public enum CONSEQUENCE_CLASS { NORMAL, Normal = NORMAL }
    public enum FLOOD_ZONE { NO, No = NO }
    public enum LOAD_SHARING { SINGLE, No }
    public enum LEFT_OR_RIGHT { LEFT, RIGHT }
    public enum SUBFLOOR_CONNECTORS { Auto, G1 }
    public enum HOLESHAPE { Round }
    public enum REINFORCEMENT_FIX_ORIENTATION { VERTICAL }
    public enum ComponentType { Area, Concentrated, Floor, Void, Line, Uniform, Support }

    public class AnalyzerInput
    {
        public AnalyzerInput(AnalysisParameters analysisParameters, JobParameters jobParameters, JoistParameters elementParameters,
            JoistSurrondingsParameters elementSurrondingsParameters, MaterialPreference materialPreference, object userData = null)
        {
            AnalysisParameters = analysisParameters;
            JobParameters = jobParameters;
            ElementParameters = elementParameters;
            ElementSurrondingsParameters = elementSurrondingsParameters;
            MaterialPreference = materialPreference;
            UserData = userData;
        }

        public AnalysisParameters AnalysisParameters { get; }
        public JobParameters JobParameters { get; }
        public JoistParameters ElementParameters { get; }
        public JoistSurrondingsParameters ElementSurrondingsParameters { get; }
        public MaterialPreference MaterialPreference { get; }
        public object UserData { get; }
    }

    public class ContactInfo
    {
        public ContactInfo(string name, string address, string city, string provinceOrState, string country, string postalCode, string phone)
        {
            Name = name;
            Address = address;
            City = city;
            ProvinceOrState = provinceOrState;
            Country = country;
            PostalCode = postalCode;
            Phone = phone;
        }

        public string Name { get; }
        public string Address { get; }
        public string City { get; }
        public string ProvinceOrState { get; }
        public string Country { get; }
        public string PostalCode { get; }
        public string Phone { get; }
    }

    public class JobParameters
    {
        public JobParameters(UNITS units, string jobNumber, string jobName, string drawingBy, ContactInfo customer, ContactInfo professional, string deliveryAddress)
        {
            Units = units;
            JobNumber = jobNumber;
            JobName = jobName;
            DrawingBy = drawingBy;
            Customer = customer;
            Professional = professional;
            DeliveryAddress = deliveryAddress;
        }

        public UNITS Units { get; }
        public string JobNumber { get; }
        public string JobName { get; }
        public string DrawingBy { get; }
        public ContactInfo Customer { get; }
        public ContactInfo Professional { get; }
        public string DeliveryAddress { get; }
    }

    public class AnalysisParameters
    {
        public AnalysisParameters(string buildingCode, IMPORTANCE_OF_BUILDING importance, ALTITUDE altitude, CONSEQUENCE_CLASS consequenceClass,
            FLOOD_ZONE floodZone, LOAD_SHARING loadSharing, DeflectionCriterias deflectionCriterias)
        {
            BuildingCode = buildingCode;
            Importance = importance;
            Altitude = altitude;
            ConsequenceClass = consequenceClass;
            FloodZone = floodZone;
            LoadSharing = loadSharing;
            DeflectionCriterias = deflectionCriterias;
        }

        public string BuildingCode { get; }
        public IMPORTANCE_OF_BUILDING Importance { get; }
        public ALTITUDE Altitude { get; }
        public CONSEQUENCE_CLASS ConsequenceClass { get; }
        public FLOOD_ZONE FloodZone { get; }
        public LOAD_SHARING LoadSharing { get; }
        public DeflectionCriterias DeflectionCriterias { get; }
    }

    public class Treatment
    {
        public static Treatment None { get; } = new Treatment(TREATMENT_TYPE.None, 1, 1);

        public Treatment(TREATMENT_TYPE type, double strengthFactor, double stiffnessFactor)
        {
            Type = type;
            StrengthFactor = strengthFactor;
            StiffnessFactor = stiffnessFactor;
        }

        public TREATMENT_TYPE Type { get; }
        public double StrengthFactor { get; }
        public double StiffnessFactor { get; }
    }

    public class JoistParameters
    {
        public JoistParameters(string name, InventoryJoist joist, int plyCount, double length, double slope, USAGE usage, CLASS_OF_SERVICE classOfService,
            Treatment treatment = null, bool isFlipped = false, bool isRepair = false, bool doVibration = false)
        {
            Name = name;
            Joist = joist;
            PlyCount = plyCount;
            Length = length;
            Slope = slope;
            Usage = usage;
            ClassOfService = classOfService;
            Treatment = treatment;
            IsFlipped = isFlipped;
            IsRepair = isRepair;
            DoVibration = doVibration;
        }

        public string Name { get; }
        public InventoryJoist Joist { get; }
        public int PlyCount { get; }
        public double Length { get; }
        public double Slope { get; }
        public USAGE Usage { get; }
        public CLASS_OF_SERVICE ClassOfService { get; }
        public Treatment Treatment { get; }
        public bool IsFlipped { get; }
        public bool IsRepair { get; }
        public bool DoVibration { get; }
        public List<ExportationContinousStrongback> ContinousStrongBack { get; } = new List<ExportationContinousStrongback>();
    }

    public class ExportationContinousStrongback
    {
        public ExportationContinousStrongback(InventoryLumber lumber, double position, int plyCount, bool isFlipped)
        {
            Lumber = lumber;
            Position = position;
            PlyCount = plyCount;
            IsFlipped = isFlipped;
        }

        public InventoryLumber Lumber { get; }
        public double Position { get; }
        public int PlyCount { get; }
        public bool IsFlipped { get; }
    }

    public class JoistSurrondingsParameters
    {
        public JoistSurrondingsParameters(List<Bearing> bearings, List<LoadGroup> loadGroups, List<SubFloor> subFloors, List<Hole> holes,
            double spacing, Strappings strappings, InventoryPanel ceilingBoard)
        {
            Bearings = bearings;
            LoadGroups = loadGroups;
            SubFloors = subFloors;
            Holes = holes;
            Spacing = spacing;
            Strappings = strappings;
            CeilingBoard = ceilingBoard;
        }

        public List<Bearing> Bearings { get; }
        public List<LoadGroup> LoadGroups { get; }
        public List<SubFloor> SubFloors { get; }
        public List<Hole> Holes { get; }
        public double Spacing { get; }
        public Strappings Strappings { get; }
        public InventoryPanel CeilingBoard { get; }
    }

    public class SubFloor
    {
        public SubFloor(double start, double end, LEFT_OR_RIGHT side, InventorySubFloor subFloor, bool isGlued, SUBFLOOR_CONNECTORS connectors)
        {
            Start = start;
            End = end;
            Side = side;
            Material = subFloor;
            IsGlued = isGlued;
            Connectors = connectors;
        }

        public double Start { get; }
        public double End { get; }
        public LEFT_OR_RIGHT Side { get; }
        public InventorySubFloor Material { get; }
        public bool IsGlued { get; }
        public SUBFLOOR_CONNECTORS Connectors { get; }
    }

    public class Hole
    {
        public Hole(HOLESHAPE shape, double location, double elevation, double width, double height, LEFT_OR_RIGHT side)
        {
            Shape = shape;
            Location = location;
            Elevation = elevation;
            Width = width;
            Height = height;
            Side = side;
        }

        public HOLESHAPE Shape { get; }
        public double Location { get; }
        public double Elevation { get; }
        public double Width { get; }
        public double Height { get; }
        public LEFT_OR_RIGHT Side { get; }
    }

    public class Strappings
    {
        public Strappings(InventoryLumber section, double spacing)
        {
            Section = section;
            Spacing = spacing;
        }

        public InventoryLumber Section { get; }
        public double Spacing { get; }
    }

    public class MaterialPreference
    {
        public MaterialPreference(List<InventoryLumber> lumbers1, List<InventoryLumber> lumbers2, ReinforcementPreference reinforcement, List<InventoryLumber> lumbers4)
        {
            Lumbers1 = lumbers1;
            Lumbers2 = lumbers2;
            Reinforcement = reinforcement;
            Lumbers4 = lumbers4;
        }

        public List<InventoryLumber> Lumbers1 { get; }
        public List<InventoryLumber> Lumbers2 { get; }
        public ReinforcementPreference Reinforcement { get; }
        public List<InventoryLumber> Lumbers4 { get; }
    }

    public class ReinforcementPreference
    {
        public ReinforcementPreference(List<Tuple<InventoryPanel, REINFORCEMENT_FIX_ORIENTATION>> searchOrder, double minimumLength, double maximumLength)
        {
            SearchOrder = searchOrder;
            MinimumLength = minimumLength;
            MaximumLength = maximumLength;
        }

        public List<Tuple<InventoryPanel, REINFORCEMENT_FIX_ORIENTATION>> SearchOrder { get; }
        public double MinimumLength { get; }
        public double MaximumLength { get; }
    }

    public class InventoryLumber
    {
        public InventoryLumber(string species, string grade, double width, double depth)
        {
            Species = species;
            Grade = grade;
            Width = width;
            Depth = depth;
        }

        public string Species { get; }
        public string Grade { get; }
        public double Width { get; }
        public double Depth { get; }
    }

    public class InventoryPanel
    {
        public InventoryPanel(string designation, double thickness)
        {
            Designation = designation;
            Thickness = thickness;
        }

        public string Designation { get; }
        public double Thickness { get; }
    }

    public class InventorySubFloor
    {
        public InventorySubFloor(string designation)
        {
            Designation = designation;
        }

        public string Designation { get; }
    }

    public class InventoryHanger
    {
        public InventoryHanger(string manufacturer, string model, bool isTrueTopMount)
        {
            Manufacturer = manufacturer;
            Model = model;
            IsTrueTopMount = isTrueTopMount;
        }

        public string Manufacturer { get; }
        public string Model { get; }
        public bool IsTrueTopMount { get; }
    }

    public class InventoryJoist
    {
        public InventoryJoist(string designation, string grade, double width, double depth, double length)
        {
            Designation = designation;
            Grade = grade;
            Width = width;
            Depth = depth;
            Length = length;
        }

        public string Designation { get; }
        public string Grade { get; }
        public double Width { get; }
        public double Depth { get; }
        public double Length { get; }
    }

    public class Vector2D
    {
        public Vector2D(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }
        public double Y { get; }
    }

    public class JoistComponents
    {
        public JoistComponents(ComponentType componentType, Vector2D line1Start, Vector2D line1End, Vector2D line2Start, Vector2D line2End, double thickness, double width)
        {
            ComponentType = componentType;
            Line1Start = line1Start;
            Line1End = line1End;
            Line2Start = line2Start;
            Line2End = line2End;
            Thickness = thickness;
            Width = width;
        }

        public ComponentType ComponentType { get; }
        public Vector2D Line1Start { get; }
        public Vector2D Line1End { get; }
        public Vector2D Line2Start { get; }
        public Vector2D Line2End { get; }
        public double Thickness { get; }
        public double Width { get; }
    }
}
