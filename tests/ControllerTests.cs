/*
 * xUnit tests, each covering one request the host makes of OpenJoistController, built on the Beams
 * helpers. The assembly attribute turns off test parallelism because Beams swaps Console.Out and
 * Restart clears static fields, both shared by every test in the process. Tests whose result
 * depends on a fresh start call Beams.Restart first. Expected values are traced by hand through
 * lever-rule statics on bearings placed at their centres.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using LANTERIX.TriforceInterface;
using StructuredDesign.Common;
using StructuredDesign.Engineering.BeamDesign.Model.Loading;
using StructuredDesign.Engineering.BeamDesign.Plugins;
using StructuredDesign.Engineering.BeamDesign.Plugins.Triforce;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LANTERIX.TriforcePlugin.Tests
{
    /// <summary>One test a job the host asks of the plug-in.</summary>
    public class ControllerTests
    {
        /// <summary>
        /// Sets up the default single 144-inch span with one point load at 48: 500 live and 200
        /// snow. Three tests share it, so changing it changes all their expected numbers.
        /// </summary>
        private static IOJController AnalyzedWithPointLoad()
        {
            var beam = Beams.OpenJoist();
            beam.Loads.Add(new LoadPoint { Location = 48, LoadValue = new Load { Live = 500, Snow = 200 } });
            var controller = Beams.Initialized(beam);
            controller.Analyze();
            return controller;
        }

        [Fact]
        public void MefExportGivesTheController()
        {
            Assert.IsType<OpenJoistController>(Beams.Controller());
        }

        [Fact]
        public void AnalyzeOfAnOpenJoistHandsBackReactionsIdentifierAndJson()
        {
            var controller = AnalyzedWithPointLoad();

            // Bearings act at 1.75 and 142.25; the point load at 48.
            Assert.Null(controller.AnalysisMessage);
            Assert.NotEqual(Guid.Empty, controller.DataIdentifier);
            // The span between the bearings is 142.25 - 1.75 = 140.5. The load sits 94.25 from the
            // right bearing, so L takes 500 × 94.25 / 140.5 ≈ 335.41 live and 200 × 94.25 / 140.5
            // ≈ 134.16 snow. R takes the rest by the load's 46.25 distance from L, ≈ 164.59 live.
            Assert.Equal(500 * 94.25 / 140.5, controller.Reaction("L").Live, 6);
            Assert.Equal(200 * 94.25 / 140.5, controller.Reaction("L").Snow, 6);
            Assert.Equal(500 * 46.25 / 140.5, controller.Reaction("R").Live, 6);
            // With no fillers, posts or reinforcements in the output, three lists are expected as
            // "[]" but LumberBlockFillerJSON is expected to be null.
            Assert.Equal("[]", controller.GussetsJSON);
            Assert.Equal("[]", controller.WoodPostsJSON);
            Assert.Equal("[]", controller.WoodFillersJSON);
            Assert.Null(controller.LumberBlockFillerJSON);
        }

        [Fact]
        public void AnalyzeOfAnOJ2000()
        {
            var beam = Beams.OpenJoist(150);
            beam.BeamType = BeamType.OJ2000;
            beam.MaterialInput.Material = " #1/#2 60 ";
            beam.MaterialInput.Depth = 9.25;
            // By the same placement rule the bearings sit at 1.75 and 148.25, centred on 75. The
            // 300 dead load therefore splits evenly, 150 to each.
            beam.Loads.Add(new LoadPoint { Location = 75, LoadValue = new Load { Dead = 300 } });
            var controller = Beams.Initialized(beam);

            controller.Analyze();

            Assert.Null(controller.AnalysisMessage);
            Assert.Equal(150, controller.Reaction("L").Dead, 6);
            Assert.Equal(150, controller.Reaction("R").Dead, 6);
        }

        [Fact]
        public void ReportsOfAnAnalysis()
        {
            var controller = AnalyzedWithPointLoad();
            var id = controller.DataIdentifier;

            var report = Encoding.UTF8.GetString(controller.GetReportBytes(id));
            // 144 inches shows as 12' 0", and the reaction figures are those traced in the test
            // above, rounded to two places.
            Assert.Contains("OJ Standard 11.875 12' 0\"", report);
            Assert.Contains("Bearing L: L 335.41 lb, S 134.16 lb", report);
            // A batch of the same id twice is expected to be exactly the report bytes repeated,
            // with nothing between them.
            Assert.Equal(report + report, Encoding.UTF8.GetString(controller.GetBatchPDFBytes(new List<Guid> { id, id })));
            // A newly composed controller is expected to hold no report for an id analyzed by
            // another instance.
            Assert.Empty(Beams.Controller().GetReportBytes(id));
        }

        [Fact]
        public void ShowTriforceUIShowsTheBeamAsAnalyzerInput()
        {
            var shown = Beams.Shown(Beams.OpenJoist());

            Assert.Equal("T-1", (string)shown["JobParameters"]["JobNumber"]);
            Assert.Equal("J1", (string)shown["ElementParameters"]["Name"]);
            Assert.Equal("OJ Standard 11.875 12' 0\"", (string)shown["ElementParameters"]["Joist"]["Designation"]);
            // The deck thickness 0.71875 is looked up in the sheathing table as "23/32", and the
            // deck material is added after it.
            Assert.Equal("23/32\" OSB", (string)shown["ElementSurrondingsParameters"]["SubFloors"][0]["Material"]["Designation"]);
        }

        [Theory]
        [InlineData(DesignMethod.Joist, BuildingCodeUSA.Off, BuildingCodeCanada.NationalBuildingCode2015, "2015 NBC (Canada)")]
        [InlineData(DesignMethod.Joist, BuildingCodeUSA.Off, BuildingCodeCanada.NationalBuildingCode2005, "2005 NBC (Canada)")]
        [InlineData(DesignMethod.Joist, BuildingCodeUSA.Off, BuildingCodeCanada.NationalBuildingCode2010, "2010 NBC (Canada)")]
        [InlineData(DesignMethod.BeamDesign, BuildingCodeUSA.ICC2012_IBH_IBC2012, BuildingCodeCanada.NationalBuildingCode2015, "ICC 2012-IBC/IRC (USA)")]
        [InlineData(DesignMethod.BeamDesign, BuildingCodeUSA.ICC2015_IBH_IBC2015, BuildingCodeCanada.NationalBuildingCode2015, "ICC 2021-IBC/IRC (USA)")]
        public void ShowDefaultTriforceUIShowsTheCodeItChose(DesignMethod method, BuildingCodeUSA usa, BuildingCodeCanada canada, string code)
        {
            // Without the reset, a code left in the static fields by an earlier test could decide
            // what is shown instead of the arguments.
            Beams.Restart();
            var controller = Beams.Controller();

            var shown = Beams.Shown(() => controller.ShowDefaultTriforceUI(method, usa, canada));

            Assert.Equal(code, (string)shown["AnalysisParameters"]["BuildingCode"]);
        }

        [Fact]
        public void SetBuildingCodeAppliesToTheNextAnalysis()
        {
            var controller = AnalyzedWithPointLoad();

            // The code set here overrides the ICC 2012 code the beam carries, both for the next
            // Analyze and for a later ShowTriforceUI of a new default beam.
            controller.SetBuildingCode(DesignMethod.Joist, BuildingCodeCanada.NationalBuildingCode2010, BuildingCodeUSA.Off);
            controller.Analyze();

            Assert.Contains("Building code: 2010 NBC (Canada)", Encoding.UTF8.GetString(controller.GetReportBytes(controller.DataIdentifier)));
            var shown = Beams.Shown(() => controller.ShowTriforceUI(Beams.OpenJoist()));
            Assert.Equal("2010 NBC (Canada)", (string)shown["AnalysisParameters"]["BuildingCode"]);

            // Initialized again with the beam's own code, the controller pushes that code back.
            controller.Initialize(Beams.OpenJoist());
            controller.Analyze();
            Assert.Contains("Building code: ICC 2012-IBC/IRC (USA)", Encoding.UTF8.GetString(controller.GetReportBytes(controller.DataIdentifier)));
        }

        [Fact]
        public void GetHangerModelsListsTheStockOnAFreshStart()
        {
            // The reset makes the list come from a fresh start, and the four models are expected
            // in this order.
            Beams.Restart();

            Assert.Equal(new[] { "HUC310", "ITS3.56/11.88", "THF35112", "TFL35118" }, Beams.Controller().GetHangerModels());
        }

        [Fact]
        public void GetOJ2000JoistCoordinatesGivesTheChordsOfTheShortestStockJoist()
        {
            // The cast throws InvalidCastException if the exported controller ever stops
            // implementing IJoistCoordinates.
            var coordinates = (IJoistCoordinates)Beams.Controller();

            var chords = coordinates.GetOJ2000JoistCoordinates("2100f-1.8E", 3.5, 11.25, 150);

            // A 150-inch request is expected to give two line chords that are 192 long. The top
            // chord runs down from 11.25 to 9.75 and the bottom chord up to 1.5, so each is 1.5
            // thick and has the 3.5 width passed in. A 300-inch request is expected to give none.
            Assert.Equal(2, chords.Count);
            Assert.All(chords, c => Assert.Equal(ComponentType.Line, c.ComponentType));
            Assert.Equal(new Point(0, 11.25), chords[0].Line1Start);
            Assert.Equal(new Point(192, 11.25), chords[0].Line1End);
            Assert.Equal(new Point(192, 9.75), chords[0].Line2End);
            Assert.Equal(new Point(192, 1.5), chords[1].Line2End);
            Assert.Equal(1.5, chords[1].Thickness);
            Assert.Equal(3.5, chords[1].Width);
            Assert.Empty(coordinates.GetOJ2000JoistCoordinates("2100f-1.8E", 3.5, 11.25, 300));
        }
    }
}
