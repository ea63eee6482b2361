// Stand-in for the Triforce joist analyzer facade (class AnalyzerFacade.AnalyzerFacade): the analyzer can't be had,
// so this answers from the small stock in inventory.json and works out bearing reactions by statics (Statics.cs).
// It designs no reinforcement, and its window and reports are plain text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using AnalyzerFacade.Exceptions;
using AnalyzerFacade.Input;
using AnalyzerFacade.Input.Bearings;
using AnalyzerFacade.Input.Bearings.Hangers;
using AnalyzerFacade.Input.LoadGroups.Loads;
using AnalyzerFacade.Output;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace AnalyzerFacade
{
    public class AnalyzerFacade
    {
        private class Stock
        {
            public List<LoadType> LoadTypes { get; set; }
            public List<InventoryLumber> Lumbers { get; set; }
            public List<InventoryPanel> Reinforcements { get; set; }
            public List<InventoryPanel> GypsumBoards { get; set; }
            public List<InventorySubFloor> SubFloors { get; set; }
            public List<InventoryHanger> Hangers { get; set; }
            public List<InventoryJoist> Joists { get; set; }
            public List<string> BuildingCodes { get; set; }
        }

        private readonly Stock _stock;
        private readonly Dictionary<Guid, string> _reports = new Dictionary<Guid, string>();
        private string _buildingCode;

        public AnalyzerFacade()
        {
            using (var reader = new StreamReader(typeof(AnalyzerFacade).Assembly.GetManifestResourceStream("AnalyzerFacade.inventory.json")))
            {
                _stock = JsonConvert.DeserializeObject<Stock>(reader.ReadToEnd());
            }
        }

        public List<LoadType> GetAvailableLoadTypes() => _stock.LoadTypes;
        public List<InventoryLumber> GetAvailableLumbers() => _stock.Lumbers;
        public List<InventoryPanel> GetAvailableReinforcement() => _stock.Reinforcements;
        public List<InventoryPanel> GetAvailableGypsumBoard() => _stock.GypsumBoards;
        public List<InventorySubFloor> GetAvailableSubFloors() => _stock.SubFloors;
        public List<InventoryHanger> GetAvailableHangers() => _stock.Hangers;
        public List<InventoryJoist> GetAvailableJoists() => _stock.Joists;
        public List<string> GetAvailableBuildingCodes() => _stock.BuildingCodes;

        public string GetLatestUSABuildingCodes()
        {
            return _stock.BuildingCodes.Where(code => code.Contains("USA")).OrderBy(code => code).Last();
        }

        public void SetBuildingCode(string buildingCode)
        {
            _buildingCode = buildingCode;
        }

        public AnalyzerOutput Analyze(AnalyzerInput input)
        {
            if (!_stock.BuildingCodes.Contains(_buildingCode))
            {
                throw new AnalyzerFacadeException($"Building code {_buildingCode} is not available");
            }
            var output = new AnalyzerOutput();
            var element = input.ElementParameters;
            if (element?.Joist == null)
            {
                output.ErrorMessage = "No joist to analyze: the element parameters hold none";
            }
            else
            {
                var surroundings = input.ElementSurrondingsParameters;
                var statics = new Statics(surroundings.Bearings, element.Length, _stock.LoadTypes.First(t => t.Symbol == "L"));
                statics.Apply(surroundings.LoadGroups, surroundings.Spacing);
                statics.Fill(output.Reactions);
                output.LeftHanger = HangerOn(surroundings.Bearings, LEFT_OR_RIGHT.LEFT);
                output.RightHanger = HangerOn(surroundings.Bearings, LEFT_OR_RIGHT.RIGHT);
            }
            _reports[output.DataIddentifier] = Report(input, output);
            return output;
        }

        private InventoryHanger HangerOn(List<Bearing> bearings, LEFT_OR_RIGHT side)
        {
            switch (bearings.OfType<HangerBearing>().FirstOrDefault(b => b.Side == side))
            {
                case ConcreteHanger concrete:
                    return concrete.Hanger;
                case FindHanger find:
                    return _stock.Hangers.FirstOrDefault(h => h.Manufacturer == find.Supplier);
                case CustomHanger custom:
                    return new InventoryHanger(custom.Manufacturer, custom.Model, false);
                default:
                    return null;
            }
        }

        private string Report(AnalyzerInput input, AnalyzerOutput output)
        {
            var report = new StringBuilder();
            report.AppendLine("Joist analysis report (analyzer stand-in)");
            report.AppendLine($"Job: {input.JobParameters?.JobNumber} {input.JobParameters?.JobName}");
            report.AppendLine($"Element: {input.ElementParameters?.Name} {input.ElementParameters?.Joist?.Designation}");
            report.AppendLine($"Building code: {_buildingCode}");
            if (output.ErrorMessage != null)
            {
                report.AppendLine($"Error: {output.ErrorMessage}");
            }
            foreach (var reactions in output.Reactions)
            {
                report.AppendLine($"Bearing {reactions.Key}: " + string.Join(", ",
                    reactions.Value.Select(r => $"{r.Type.Symbol} {r.MaxReaction.Magnitude.ToString("0.##", CultureInfo.InvariantCulture)} lb")));
            }
            return report.ToString();
        }

        public byte[] GetReportBytes(Guid dataIdentifier)
        {
            return _reports.TryGetValue(dataIdentifier, out var report) ? Encoding.UTF8.GetBytes(report) : new byte[0];
        }

        public byte[] GetBatchReportBytes(List<Guid> dataIdentifiers)
        {
            return dataIdentifiers.SelectMany(GetReportBytes).ToArray();
        }

        /// <summary>The joist's top and bottom chords (1.5 thick) as lines over its length.</summary>
        public List<JoistComponents> GetJoistsCoordinates(InventoryJoist joist)
        {
            const double chord = 1.5;
            JoistComponents Chord(double edge1, double edge2) => new JoistComponents(ComponentType.Line,
                new Vector2D(0, edge1), new Vector2D(joist.Length, edge1), new Vector2D(0, edge2), new Vector2D(joist.Length, edge2), chord, joist.Width);
            return new List<JoistComponents> { Chord(joist.Depth, joist.Depth - chord), Chord(0, chord) };
        }

        /// <summary>Stands in for the analyzer's window: writes the input it is given.</summary>
        public void ShowInJoistAnalyzer(AnalyzerInput input)
        {
            Console.WriteLine("Joist analyzer window (stand-in), showing its input:");
            Console.WriteLine(JsonConvert.SerializeObject(input, Formatting.Indented, new StringEnumConverter()));
        }
    }
}
