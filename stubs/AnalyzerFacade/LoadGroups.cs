// Stand-in for the Triforce analyzer facade's load input types (AnalyzerFacade.Input.LoadGroups and below):
// they keep what their constructors are given.
using System.Collections.Generic;
using AnalyzerFacade.Input.LoadGroups.Loads;

namespace AnalyzerFacade.Input.LoadGroups
{
    public enum FACES { TOP, BOTTOM, SIDECENTER }
    public enum LOAD_CAUSE { S, R, ROOF_OTHER, ROOF_MONO, ROOF_MULTI, ROOF_TOP_MOUNT, FLOOR_MONO, FLOOR_MULTI, FLOOR_TOP_MOUNT }

    public abstract class LoadGroup
    {
        protected LoadGroup(string name, double start, double end, LEFT_OR_RIGHT side)
        {
            Name = name;
            Start = start;
            End = end;
            Side = side;
        }

        public string Name { get; }
        public double Start { get; }
        public double End { get; }
        public LEFT_OR_RIGHT Side { get; }
    }

    public abstract class FacedLoadGroup<TLoad> : LoadGroup
    {
        protected FacedLoadGroup(string name, double start, double end, LEFT_OR_RIGHT side, FACES face, List<TLoad> loads)
            : base(name, start, end, side)
        {
            Face = face;
            Loads = loads;
        }

        public FACES Face { get; }
        public List<TLoad> Loads { get; }
    }

    public class ConcentratedLoadGroup : FacedLoadGroup<ConcentratedLoad>
    {
        public ConcentratedLoadGroup(string name, double start, double end, LEFT_OR_RIGHT side, FACES face, List<ConcentratedLoad> loads,
            double elevation, double offset, double width, LOAD_CAUSE cause)
            : base(name, start, end, side, face, loads)
        {
            Elevation = elevation;
            Offset = offset;
            Width = width;
            Cause = cause;
        }

        public double Elevation { get; }
        public double Offset { get; }
        public double Width { get; }
        public LOAD_CAUSE Cause { get; }
    }

    public class UniformLoadGroup : FacedLoadGroup<Load>
    {
        public UniformLoadGroup(string name, double start, double end, LEFT_OR_RIGHT side, FACES face, List<Load> loads)
            : base(name, start, end, side, face, loads)
        {
        }
    }

    public class AreaLoadGroup : FacedLoadGroup<AreaLoad>
    {
        public AreaLoadGroup(string name, double start, double end, LEFT_OR_RIGHT side, FACES face, List<AreaLoad> loads, double tributaryWidth = double.NaN, bool isCantilever = false)
            : base(name, start, end, side, face, loads)
        {
            TributaryWidth = tributaryWidth;
            IsCantilever = isCantilever;
        }

        public double TributaryWidth { get; }
        public bool IsCantilever { get; }
    }

    public class LineLoadGroup : FacedLoadGroup<Load>
    {
        public LineLoadGroup(string name, double start, double end, LEFT_OR_RIGHT side, FACES face, List<Load> loads,
            double elevation, double offset, double width, bool isCantilever)
            : base(name, start, end, side, face, loads)
        {
            Elevation = elevation;
            Offset = offset;
            Width = width;
            IsCantilever = isCantilever;
        }

        public double Elevation { get; }
        public double Offset { get; }
        public double Width { get; }
        public bool IsCantilever { get; }
    }
}

namespace AnalyzerFacade.Input.LoadGroups.AutoLoadGroup
{
    public class SelfWeightLoadGroup : LoadGroup
    {
        public SelfWeightLoadGroup(string name, double additionalWeight, double start, double end, LEFT_OR_RIGHT side)
            : base(name, start, end, side)
        {
            AdditionalWeight = additionalWeight;
        }

        public double AdditionalWeight { get; }
    }

    public class MovingLoadGroup : LoadGroup
    {
        public MovingLoadGroup(string name, double magnitude, double size, double start, double end, LEFT_OR_RIGHT side)
            : base(name, start, end, side)
        {
            Magnitude = magnitude;
            Size = size;
        }

        public double Magnitude { get; }
        public double Size { get; }
    }
}

namespace AnalyzerFacade.Input.LoadGroups.Loads
{
    public class LoadType
    {
        public LoadType(string symbol)
        {
            Symbol = symbol;
        }

        public string Symbol { get; }
    }

    public class ConcentratedLoad
    {
        public ConcentratedLoad(LoadType type, double magnitude)
        {
            Type = type;
            Magnitude = magnitude;
        }

        public LoadType Type { get; }
        public double Magnitude { get; }
    }

    /// <summary>A distributed load in lb/ft, from its start value to its end value.</summary>
    public class Load
    {
        public Load(LoadType type, double start, double end)
        {
            Type = type;
            Start = start;
            End = end;
        }

        public LoadType Type { get; }
        public double Start { get; }
        public double End { get; }
    }

    /// <summary>An area load in psf, from its start value to its end value.</summary>
    public class AreaLoad : Load
    {
        public AreaLoad(LoadType type, double start, double end) : base(type, start, end)
        {
        }
    }
}
