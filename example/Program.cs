// Example host: does the beam design host's part and no more. It composes the plug-in through MEF,
// runs one OpenJoist beam through it and prints what the plug-in hands back.
using System;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using LANTERIX.TriforceInterface;
using StructuredDesign.Common;
using StructuredDesign.Common.Material.Beam;
using StructuredDesign.Engineering.BeamDesign.Model;
using StructuredDesign.Engineering.BeamDesign.Model.Loading;
using StructuredDesign.Shell.Common.CommonOptions;

namespace ExampleHost
{
    /// <summary>
    /// Fixed input, no arguments: each run sets the company options, hands one beam to Initialize,
    /// calls Analyze and then reads every result from the same controller instance.
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            // The catalog holds only the assembly that declares IOJController, so the export must
            // be in that assembly; all controller calls stay inside this using block, before the
            // container is disposed.
            using (var container = new CompositionContainer(new AssemblyCatalog(typeof(IOJController).Assembly)))
            {
                // MEF throws ImportCardinalityMismatchException here when the catalog holds no
                // IOJController export or more than one.
                var controller = container.GetExportedValue<IOJController>();

                // The company details go on the shared options singleton, not on the beam input,
                // and are set ahead of Initialize and Analyze.
                UserOptions.OptionsSingleton.CompanyOptions = new CompanyOptions
                {
                    CompanyName = "Example Framing Co.", Street = "1 Mill Road", City = "Springfield", State = "IL", Country = "USA", ZipCode = "62701", Phone = "555-0100",
                };

                // Lengths are in inches: one span of 144 (12 ft) needs two bearings, one for each
                // end, and SiteAddress holds its parts on separate lines split by newline
                // characters.
                var beam = new BeamDesignInput
                {
                    Job = "EX-1",
                    JobName = "Example job",
                    DesignerName = "Example designer",
                    ClientName = "Example client",
                    SiteAddress = "12\nOak Street\nSpringfield\nIL\nUSA",
                    Mark = "J1",
                    DesignMethod = DesignMethod.BeamDesign,
                    BuildingCodeUSA = BuildingCodeUSA.ICC2012_IBH_IBC2012,
                    BeamType = BeamType.OpenJoist,
                    MaterialInput = new BeamMaterialInput { Material = "OJ Standard", Width = 3.5, Depth = 11.875 },
                    Spans = new[] { 144.0 },
                    Bearings = new[] { new BearingInput { Width = 3.5 }, new BearingInput { Width = 3.5 } },
                    Spacing = 16,
                    DeckThickness = 0.71875,
                    DeckMaterial = DeckMaterial.OSB,
                    DeflectionLL = 480,
                    DeflectionTL = 240,
                };
                // A point load at 48 inches and a PSF load over the whole joist with a 16-inch tributary width.
                beam.Loads.Add(new LoadPoint { Location = 48, LoadValue = new Load { Live = 500, Dead = 100 } });
                // Equal start and end loads make this tapered load uniform: 40 psf × 16/12 ft ≈
                // 53.33 plf live and 15 × 16/12 = 20 plf dead, so 640 lb live and 240 lb dead over
                // 12 ft. On a simple 144-inch span, statics put half of each total on each end,
                // 320 lb live per end. The 500 lb point load at 48 would split 500 × 96/144 ≈
                // 333.33 lb left and 500 × 48/144 ≈ 166.67 lb right.
                beam.Loads.Add(new LoadTapered { StartLocation = 0, EndLocation = 144, IsPSF = true, TributaryWidth = 16, StartLoad = new Load { Live = 40, Dead = 15 }, EndLoad = new Load { Live = 40, Dead = 15 } });

                // Initialize takes the input and Analyze runs on it; every result below is read
                // only after both calls.
                controller.Initialize(beam);
                controller.Analyze();

                // A null message prints as "(none)".
                Console.WriteLine($"Analysis message: {controller.AnalysisMessage ?? "(none)"}");
                // "L" and "R" are the keys this host passes to Reaction, one for each of the
                // beam's two bearings.
                foreach (var bearing in new[] { "L", "R" })
                {
                    var reaction = controller.Reaction(bearing);
                    // "0.##" gives at most two decimals and drops trailing zeros, so 333.333
                    // prints as 333.33 and 320 as 320, with the current culture's decimal
                    // separator.
                    Console.WriteLine($"Reaction {bearing}: live {reaction.Live:0.##} lb, dead {reaction.Dead:0.##} lb, snow {reaction.Snow:0.##} lb, wind {reaction.Wind:0.##} lb, construction {reaction.Construction:0.##} lb");
                }
                // An empty list prints nothing after the colon; a null list makes string.Join
                // throw ArgumentNullException.
                Console.WriteLine($"Hanger models: {string.Join(", ", controller.GetHangerModels())}");
                Console.WriteLine($"Left hanger: {controller.LeftHangerModel ?? "(none)"}, right hanger: {controller.RightHangerModel ?? "(none)"}");
                // These three JSON strings have no fallback, so a null prints as an empty string.
                Console.WriteLine($"Gussets JSON: {controller.GussetsJSON}");
                Console.WriteLine($"Wood posts JSON: {controller.WoodPostsJSON}");
                Console.WriteLine($"Wood fillers JSON: {controller.WoodFillersJSON}");
                Console.WriteLine($"Lumber block filler JSON: {controller.LumberBlockFillerJSON ?? "(none)"}");

                // The file name comes from the Guid in its default hyphenated form, so a later run
                // with the same identifier overwrites the same temp file.
                var reportPath = Path.Combine(Path.GetTempPath(), $"report-{controller.DataIdentifier}.txt");
                // The controller's own DataIdentifier selects the report; WriteAllBytes creates or
                // overwrites the file, and an empty array leaves an empty file.
                File.WriteAllBytes(reportPath, controller.GetReportBytes(controller.DataIdentifier));
                Console.WriteLine($"Report written to {reportPath}");
            }
        }
    }
}
