// Stand-in for the Triforce analyzer facade's output and exception types (AnalyzerFacade.Output, .Exceptions).
using System;
using System.Collections.Generic;
using AnalyzerFacade.Input;
using AnalyzerFacade.Input.LoadGroups.Loads;

namespace AnalyzerFacade.Output
{
    public class ReactionByLoadType
    {
        public ReactionByLoadType(LoadType type, ConcentratedLoad maxReaction)
        {
            Type = type;
            MaxReaction = maxReaction;
        }

        public LoadType Type { get; }
        public ConcentratedLoad MaxReaction { get; }
    }

    public class ExportationReinforcement { }

    public class ExportationWoodPost { }

    public class ExportationLumberBlockFiller { }

    public class AnalyzerOutput
    {
        public Guid DataIddentifier { get; } = Guid.NewGuid();
        public string ErrorMessage { get; set; }
        public Dictionary<string, List<ReactionByLoadType>> Reactions { get; } = new Dictionary<string, List<ReactionByLoadType>>();
        public InventoryHanger LeftHanger { get; set; }
        public InventoryHanger RightHanger { get; set; }
        public List<ExportationReinforcement> Reinforcements { get; } = new List<ExportationReinforcement>();
        public List<ExportationWoodPost> WoodPosts { get; } = new List<ExportationWoodPost>();
        public List<ExportationReinforcement> WoodFillers { get; } = new List<ExportationReinforcement>();
        public List<ExportationLumberBlockFiller> LumberBlockFiller { get; } = new List<ExportationLumberBlockFiller>();
    }
}

namespace AnalyzerFacade.Exceptions
{
    public class AnalyzerFacadeException : Exception
    {
        public AnalyzerFacadeException(string message) : base(message) { }
    }
}
