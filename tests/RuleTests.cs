/*
 * Checks the rules that turn a beam model into analyzer input and results, one case per branch.
 * Each test builds a fresh open-joist model with Beams.OpenJoist and changes one input. It then
 * either reads a value from the JSON that Beams.Shown or Beams.Surroundings returns, or runs
 * Analyze on a controller from Beams.Initialized and checks a result or an exact exception
 * message. Most tests share nothing. The job-parameter test sets the static company options and
 * resets them to null in a finally block, so later tests see none.
 */
using System;
using System.Linq;
using LANTERIX.TriforcePlugin;
using Newtonsoft.Json.Linq;
using StructuredDesign.Common;
using StructuredDesign.Common.Material.Beam;
using StructuredDesign.Common.Material.Hanger;
using StructuredDesign.Engineering.BeamDesign.Model;
using StructuredDesign.Engineering.BeamDesign.Model.Loading;
using StructuredDesign.Engineering.BeamDesign.Model.Loading.Tables;
using StructuredDesign.Shell.Common.CommonOptions;
using Xunit;
using Facade = AnalyzerFacade;

namespace LANTERIX.TriforcePlugin.Tests
{
    /// <summary>The rules the jobs rest on, one case a branch.</summary>
    public class RuleTests
    {
        /// <summary>
        /// Single throws when the name is missing or appears more than once, so a wrong load-group
        /// count also fails the calling test.
        /// </summary>
        private static JToken Group(JObject surroundings, string name) => surroundings["LoadGroups"].Single(g => (string)g["Name"] == name);

        /// <summary>
        /// The cases pin this mapping: the 2009 code is raised to 2012, null falls back to 2018,
        /// and LA County gives "Not Allowed". The Joist design method ignores the USA setting and
        /// reports the Canadian code.
        /// </summary>
        [Theory]
        [InlineData(DesignMethod.BeamDesign, BuildingCodeUSA.ICC2009_IBH_IBC2009, "ICC 2012-IBC/IRC (USA)")]
        [InlineData(DesignMethod.BeamDesign, null, "ICC 2018-IBC/IRC (USA)")]
        [InlineData(DesignMethod.BeamDesign, BuildingCodeUSA.ICC2018_IBH_IBC2018, "ICC 2018-IBC/IRC (USA)")]
        [InlineData(DesignMethod.BeamDesign, BuildingCodeUSA.ICC_2021_IBC_with_2022_CBC, "ICC 2021-IBC/IRC (USA)")]
        [InlineData(DesignMethod.BeamDesign, BuildingCodeUSA.LA_County_2021, "Not Allowed")]
        [InlineData(DesignMethod.Joist, BuildingCodeUSA.ICC2009_IBH_IBC2009, "2015 NBC (Canada)")]
        public void BuildingCodeTable(DesignMethod method, BuildingCodeUSA? usa, string code)
        {
            var beam = Beams.OpenJoist();
            beam.DesignMethod = method;
            beam.BuildingCodeUSA = usa;
            // Fixed so that the Joist case has a known Canadian code to report.
            beam.BuildingCodeCanadaOverall = BuildingCodeCanada.NationalBuildingCode2015;

            Assert.Equal(code, (string)Beams.Shown(beam)["AnalysisParameters"]["BuildingCode"]);
        }

        [Fact]
        public void AnAnalysisTheFacadeRefusesIsWrapped()
        {
            var beam = Beams.OpenJoist();
            // Off is expected to map to "Not Allowed", which the facade refuses at analysis time.
            beam.BuildingCodeUSA = BuildingCodeUSA.Off;
            var controller = Beams.Initialized(beam);

            // Assert.Throws matches the exact type, so the controller must rethrow a plain
            // Exception with the facade's exception as InnerException, not let the facade's own
            // type escape.
            var error = Assert.Throws<Exception>(() => controller.Analyze());

            Assert.StartsWith("Triforce Error: Building code Not Allowed", error.Message);
            Assert.IsType<Facade.Exceptions.AnalyzerFacadeException>(error.InnerException);
        }

        /// <summary>
        /// The grade text is cut to its leading part ("#1/#2 70" becomes "#1/#2", "2400f-2.0E MSR"
        /// becomes "2400f-2.0E"). A 150 span is expected to pick the 16' stock length. The null row
        /// has no catalogue entry and must throw.
        /// </summary>
        [Theory]
        [InlineData("#1/#2 70", 9.25, "OJ2000 #1/#2 3.5x9.25 16'")]
        [InlineData("2400f-2.0E MSR", 11.25, "OJ2000 2400f-2.0E 3.5x11.25 16'")]
        [InlineData("2100F-1.8E", 11.25, null)]
        public void OJ2000GradeAndShortestStockLength(string material, double depth, string designation)
        {
            var beam = Beams.OpenJoist(150);
            beam.BeamType = BeamType.OJ2000;
            beam.MaterialInput.Material = material;
            beam.MaterialInput.Depth = depth;

            if (designation == null)
            {
                var error = Assert.Throws<Exception>(() => Beams.Initialized(beam).Analyze());
                // The message lists material, depth, width 3.5 and the requested length, in that
                // order.
                Assert.Equal("OpenJoistController.GetElementParametersOJ2000: Unable to find 2100F-1.8E 11.25 3.5 length 150", error.Message);
                return;
            }
            Assert.Equal(designation, (string)Beams.Shown(beam)["ElementParameters"]["Joist"]["Designation"]);
        }

        /// <summary>
        /// Only span 66 finds an entry (8' 0"). Spans 54 and 132 leave the designation out, because
        /// SelectToken returns null for a missing path.
        /// </summary>
        [Theory]
        [InlineData(66, "OJ Standard 11.875 8' 0\"")]
        [InlineData(54, null)]
        [InlineData(132, null)]
        public void OpenJoistLengthSearch(double span, string designation)
        {
            var beam = Beams.OpenJoist(span);

            Assert.Equal(designation, (string)Beams.Shown(beam)["ElementParameters"].SelectToken("Joist.Designation"));
            if (designation == null)
            {
                // A missing designation is not fatal: Analyze still completes and leaves an
                // AnalysisMessage instead of throwing.
                var controller = Beams.Initialized(beam);
                controller.Analyze();
                Assert.NotNull(controller.AnalysisMessage);
            }
        }

        [Fact]
        public void OpenJoistLongerThanTheTableIsNotFound()
        {
            // Unlike the shorter misses above, a 300 span past the table throws from the
            // open-joist lookup.
            var error = Assert.Throws<Exception>(() => Beams.Initialized(Beams.OpenJoist(300)).Analyze());

            Assert.Equal("OpenJoistController.GetElementParametersOpenJoist: Unable to find OJ Standard 11.875 300 in OpenJoistManager", error.Message);
        }

        [Fact]
        public void AnUnknownBeamTypeThrows()
        {
            var beam = Beams.OpenJoist();
            // 99 is not a declared BeamType, so the controller's type switch has no branch for it
            // and must raise exactly ArgumentException.
            beam.BeamType = (BeamType)99;

            Assert.Throws<ArgumentException>(() => Beams.Initialized(beam).Analyze());
        }

        [Fact]
        public void HangerBearings()
        {
            var byModel = Beams.OpenJoist();
            // Both model spellings, "HUC310 (Min)" and "HUC310/Max", are expected to reduce to the
            // bare model "HUC310".
            byModel.Bearings[0] = new BearingInput { Material = BearingMaterial.Hanger, HangerPickOption = HangerPickOption.Model, HangerProperty = new HangerProperty { Supplier = "Simpson", Model = "HUC310 (Min)" } };
            byModel.Bearings[1] = new BearingInput { Material = BearingMaterial.Hanger, HangerPickOption = HangerPickOption.Model, HangerProperty = new HangerProperty { Supplier = "Simpson", Model = "HUC310/Max" } };
            var byDimensionAndFind = Beams.OpenJoist();
            // The Dimension pick keeps the typed model name. The Find pick on the next line
            // searches supplier USP and is expected to choose THF35112.
            byDimensionAndFind.Bearings[0] = new BearingInput { Material = BearingMaterial.Hanger, HangerPickOption = HangerPickOption.Dimension, Width = 2.5, HangerModel = "CUSTOM1" };
            byDimensionAndFind.Bearings[1] = new BearingInput { Material = BearingMaterial.Hanger, HangerPickOption = HangerPickOption.Find, HangerSupplier = "USP" };

            var first = Beams.Initialized(byModel);
            first.Analyze();
            var second = Beams.Initialized(byDimensionAndFind);
            second.Analyze();

            Assert.Equal("HUC310", first.LeftHangerModel);
            Assert.Equal("HUC310", first.RightHangerModel);
            Assert.Equal("CUSTOM1", second.LeftHangerModel);
            Assert.Equal("THF35112", second.RightHangerModel);
            // The dimension-picked bearing is expected to come out 5.5 wide in the surroundings,
            // not the 2.5 entered.
            Assert.Equal(5.5, (double)Beams.Surroundings(byDimensionAndFind)["Bearings"][0]["Width"]);
        }

        [Fact]
        public void BottomBearingPositions()
        {
            // Each bearing is 3.5 wide. M1 is centred at 12 + 120 = 132 (130.25 to 133.75), and R
            // ends at 12 + 120 + 96 = 228. L starts at the 12 cantilever.
            var beam = Beams.OpenJoist(120, 96);
            beam.LeftCantilever = 12;

            var bearings = Beams.Surroundings(beam)["Bearings"];

            Assert.Equal(new[] { "L", "M1", "R" }, bearings.Select(b => (string)b["Name"]));
            Assert.Equal(new[] { 12, 130.25, 224.5 }, bearings.Select(b => (double)b["Start"]));
            Assert.Equal(new[] { 15.5, 133.75, 228 }, bearings.Select(b => (double)b["End"]));
        }

        [Fact]
        public void PointLoadsAreSpreadOverFiveAndAHalfInchesWithinTheBeam()
        {
            var beam = Beams.OpenJoist();
            // A point load is spread 2.75 either side and clipped to the 0 to 144 beam. At 1 that
            // gives -1.75 to 3.75, clipped to 0 to 3.75. At 143 it gives 140.25 to 145.75, clipped
            // to 140.25 to 144.
            beam.Loads.Add(new LoadPoint { Location = 1, LoadValue = new Load { Live = 100 } });
            // An all-zero load is dropped, so only two groups exist and the load at 143 is named
            // P2.
            beam.Loads.Add(new LoadPoint { Location = 70, LoadValue = new Load() });
            beam.Loads.Add(new LoadPoint { Location = 143, LoadValue = new Load { Dead = 100 } });

            var surroundings = Beams.Surroundings(beam);

            Assert.Equal(new[] { 0, 3.75 }, new[] { (double)Group(surroundings, "P1")["Start"], (double)Group(surroundings, "P1")["End"] });
            Assert.Equal(new[] { 140.25, 144 }, new[] { (double)Group(surroundings, "P2")["Start"], (double)Group(surroundings, "P2")["End"] });
            Assert.Equal(2, surroundings["LoadGroups"].Count());
        }

        /// <summary>
        /// Face follows the side: Tension is BOTTOM, Compression is TOP, Centered is SIDECENTER.
        /// Cause is ROOF for tension and FLOOR otherwise. On bottom-mounted hangers, an ITS model
        /// (any case or spacing) gives MONO and anything else gives MULTI.
        /// </summary>
        [Theory]
        [InlineData(false, HangerMountType.TOP, LoadSide.Compression, null, "ROOF_OTHER", "TOP")]
        [InlineData(true, HangerMountType.TOP, LoadSide.Tension, null, "ROOF_TOP_MOUNT", "BOTTOM")]
        [InlineData(true, HangerMountType.TOP, LoadSide.Centered, null, "FLOOR_TOP_MOUNT", "SIDECENTER")]
        [InlineData(true, HangerMountType.BOTTOM, LoadSide.Tension, "its 3.56/11.88", "ROOF_MONO", "BOTTOM")]
        [InlineData(true, HangerMountType.BOTTOM, LoadSide.Tension, "HUC 310 (Max)", "ROOF_MULTI", "BOTTOM")]
        [InlineData(true, HangerMountType.BOTTOM, LoadSide.Compression, "ITS3.56/11.88(MIN)", "FLOOR_MONO", "TOP")]
        [InlineData(true, HangerMountType.BOTTOM, LoadSide.Compression, "NOT IN STOCK", "FLOOR_MULTI", "TOP")]
        public void PointLoadCauseByHangerMountAndSide(bool hanger, HangerMountType mount, LoadSide side, string model, string cause, string face)
        {
            var beam = Beams.OpenJoist();
            beam.Loads.Add(new LoadPoint { Location = 72, LoadValue = new Load { Live = 100 }, IsHangerConnection = hanger, HangerMountType = mount, LoadSide = side, HangerModel = model });

            var group = Group(Beams.Surroundings(beam), "P1");

            Assert.Equal(cause, (string)group["Cause"]);
            Assert.Equal(face, (string)group["Face"]);
        }

        [Fact]
        public void TaperedUniformLoadsReversedOnesDropped()
        {
            var beam = Beams.OpenJoist();
            beam.Loads.Add(new LoadTapered { StartLocation = 0, EndLocation = 72, StartLoad = new Load { Live = 100 }, EndLoad = new Load { Live = 200 } });
            // StartLocation past EndLocation, so this load is dropped and only U1 remains.
            beam.Loads.Add(new LoadTapered { StartLocation = 100, EndLocation = 50, StartLoad = new Load { Dead = 100 }, EndLoad = new Load { Dead = 100 } });

            var groups = Beams.Surroundings(beam)["LoadGroups"];

            Assert.Equal("U1", (string)groups.Single()["Name"]);
            Assert.Equal(new[] { 100.0, 200.0 }, new[] { (double)groups[0]["Loads"][0]["Start"], (double)groups[0]["Loads"][0]["End"] });
            var controller = Beams.Initialized(beam);
            controller.Analyze();
            // The trapezoid averages 150 over 72 in (6 ft), giving a resultant of 900 at
            // 72·(100+2·200)/(3·300) = 40 in. The left reaction is its moment about the right
            // bearing centre at 142.25, divided by the 140.5 between bearing centres.
            Assert.Equal((150 * 6) * (142.25 - 40) / 140.5, controller.Reaction("L").Live, 6);
        }

        [Fact]
        public void AreaAndTieInLoadsTributaryWidth()
        {
            var beam = Beams.OpenJoist();
            // A PSF area load keeps its own tributary width of 16. Area and tie-in loads share one
            // A-numbering, so these become A1 and A2.
            beam.Loads.Add(new LoadTapered { StartLocation = 0, EndLocation = 144, IsPSF = true, TributaryWidth = 16, StartLoad = new Load { Live = 40 }, EndLoad = new Load { Live = 40 } });
            beam.Loads.Add(new LoadTieIn { StartLocation = 0, EndLocation = 144, StartTieInAdj = 24, EndTieInAdj = 24, Load = new Load { Dead = 15 } });

            var surroundings = Beams.Surroundings(beam);

            Assert.Equal(16, (double)Group(surroundings, "A1")["TributaryWidth"]);
            // The tie-in's 24 and 24 adjustments are expected to give a tributary width of 12,
            // with its dead load 15 carried as the load start.
            Assert.Equal(12, (double)Group(surroundings, "A2")["TributaryWidth"]);
            Assert.Equal(15, (double)Group(surroundings, "A2")["Loads"][0]["Start"]);
        }

        [Theory]
        [InlineData(true, 300)]
        [InlineData(false, 160)]
        public void MovingLoad(bool concentrated, double magnitude)
        {
            var beam = Beams.OpenJoist();
            beam.DoSafe = true;
            beam.IsMovingLoadConcentrated = concentrated;
            // A concentrated moving load is expected to keep its 300 as the magnitude. The
            // distributed case, with 40 and a size of 24, is expected to come out as 160.
            beam.SafeLiveLoad = concentrated ? 300 : 40;
            beam.MovingLoadSize = 24;

            var moving = Group(Beams.Surroundings(beam), "MCL1");

            Assert.Equal(magnitude, (double)moving["Magnitude"]);
            // The moving load runs to 144, the full beam length here.
            Assert.Equal(144, (double)moving["End"]);
        }

        /// <summary>
        /// The strapping kind sets the section: furring strips are 0.75 wide and lumber strips 1.5;
        /// double furring is 2.5 deep, the others 3.5. The arrangement sets the spacing on the 180
        /// span: Quarters 180/4 = 45, OneThird 180/3 = 60, HalvesCeiling 180/2 = 90. T2O is a fixed
        /// 12.
        /// </summary>
        [Theory]
        [InlineData(Strapping.DoubleFurringStrips, StrappingArrangement.Quarters, 0.75, 2.5, 45)]
        [InlineData(Strapping.TripleFurringStrips, StrappingArrangement.OneThird, 0.75, 3.5, 60)]
        [InlineData(Strapping.DoubleLumberStrips, StrappingArrangement.T2O, 1.5, 3.5, 12)]
        [InlineData(Strapping.DoubleLumberStrips, StrappingArrangement.HalvesCeiling, 1.5, 3.5, 90)]
        public void StrappingSectionAndSpacing(Strapping strapping, StrappingArrangement arrangement, double width, double depth, double spacing)
        {
            var beam = Beams.OpenJoist(180);
            beam.DoVibrationOverall = true;
            beam.Strapping = strapping;
            beam.StrappingArrangement = arrangement;

            var strappings = Beams.Surroundings(beam)["Strappings"];

            Assert.Equal(width, (double)strappings["Section"]["Width"]);
            Assert.Equal(depth, (double)strappings["Section"]["Depth"]);
            Assert.Equal(spacing, (double)strappings["Spacing"]);
        }

        [Fact]
        public void StrappingAndCeilingOnlyWhenVibrationIsChecked()
        {
            var beam = Beams.OpenJoist();
            beam.Strapping = Strapping.DoubleFurringStrips;
            beam.StrappingArrangement = StrappingArrangement.Halves;
            beam.Ceiling = true;
            beam.CeilingThickness = 0.625;

            // The same model is read twice, before and after vibration is turned on, so only that
            // flag differs between the two results.
            var without = Beams.Surroundings(beam);
            beam.DoVibrationOverall = true;
            var with = Beams.Surroundings(beam);

            // Without the vibration check, strapping and ceiling come out as JSON null, not as
            // missing keys.
            Assert.Equal(JTokenType.Null, without["Strappings"].Type);
            Assert.Equal(JTokenType.Null, without["CeilingBoard"].Type);
            Assert.Equal("5/8\" Gypsum", (string)with["CeilingBoard"]["Designation"]);
        }

        [Fact]
        public void SubFloorFromTheDeck()
        {
            var beam = Beams.OpenJoist();
            beam.DeckThickness = 0.625;
            beam.DeckMaterial = DeckMaterial.Plywood;
            // The deck thickness is written as a fraction in the designation, so 0.625 becomes
            // 5/8".
            Assert.Equal("5/8\" Plywood", (string)Beams.Surroundings(beam)["SubFloors"][0]["Material"]["Designation"]);

            beam.DeckThickness = 0.875;
            beam.DeckMaterial = DeckMaterial.OSB;
            // An unsupported deck does not stop Surroundings from being built here. It fails only
            // when Analyze runs.
            var error = Assert.Throws<Exception>(() => Beams.Initialized(beam).Analyze());
            Assert.Equal("Subfloor 7/8 OSB not available in Triforce", error.Message);
        }

        /// <summary>
        /// Typed strongback entry. The test below expects entries of this type to be converted,
        /// while an anonymous object with similar values produces nothing.
        /// </summary>
        public class StrongbackData
        {
            public BeamMaterialInput MaterialInput { get; set; }
            public double Position { get; set; }
            public int PlyCount { get; set; }
            public string Name { get; set; }
        }

        [Fact]
        public void ManualStrongbacksTypedOnesConvertedAnonymousSkipped()
        {
            var beam = Beams.OpenJoist();
            beam.DesignMethod = DesignMethod.Joist;
            var controller = Beams.Initialized(beam);
            // Added first, yet the single output strongback is the typed one at 60, so this
            // anonymous entry is not converted.
            controller.ManualStrongbacks.Add(new { Position = 30.0, PlyCount = 1, Material = "S-P-F", Width = 1.5, Depth = 3.5 });
            controller.ManualStrongbacks.Add(new StrongbackData { MaterialInput = new BeamMaterialInput { Material = "D FIR-L", LumberGrade = "#2", Width = 1.5, Depth = 3.5 }, Position = 60, PlyCount = 2 });

            // This overload shows the UI through the same controller, so the ManualStrongbacks
            // added to it are included.
            var strongbacks = Beams.Shown(() => controller.ShowTriforceUI(beam))["ElementParameters"]["ContinousStrongBack"];

            var strongback = strongbacks.Single();
            // Species and grade are mapped to the analyzer's names: "D FIR-L" becomes "D Fir-L
            // (N)" and "#2" becomes "#1/#2".
            Assert.Equal("D Fir-L (N)", (string)strongback["Lumber"]["Species"]);
            Assert.Equal("#1/#2", (string)strongback["Lumber"]["Grade"]);
            Assert.Equal(60, (double)strongback["Position"]);
            Assert.Equal(2, (int)strongback["PlyCount"]);
        }

        [Fact]
        public void DeflectionCriteriaDefaults()
        {
            var beam = Beams.OpenJoist();
            beam.DeflectionLL = 480;
            beam.DeflectionTL = 240;
            beam.MaxTLSpanDeflection = 0.5;
            var controller = Beams.Initialized(beam);

            // Read before the creep settings are changed, to capture the defaults, then read again
            // on the same controller after they are set.
            var defaults = Beams.Shown(() => controller.ShowTriforceUI(beam))["AnalysisParameters"]["DeflectionCriterias"];
            controller.DeflectionCreep = 300;
            controller.DeflectionCreepMax = 1;
            var set = Beams.Shown(() => controller.ShowTriforceUI(beam))["AnalysisParameters"]["DeflectionCriterias"];

            Assert.Equal(480, (double)defaults["Live"]["Ratio"]);
            // A criterion with no maximum set reports NaN there. Short-term falls back to 360, and
            // creep falls back to the total ratio of 240.
            Assert.True(double.IsNaN((double)defaults["Live"]["Maximum"]));
            Assert.Equal(360, (double)defaults["ShortTerm"]["Ratio"]);
            Assert.Equal(0.5, (double)defaults["Total"]["Maximum"]);
            Assert.Equal(240, (double)defaults["Creep"]["Ratio"]);
            Assert.True(double.IsNaN((double)defaults["Creep"]["Maximum"]));
            Assert.Equal(new[] { 300.0, 1.0 }, new[] { (double)set["Creep"]["Ratio"], (double)set["Creep"]["Maximum"] });
        }

        [Fact]
        public void JobParametersFromTheSiteAddressAndCompanyOptions()
        {
            var beam = Beams.OpenJoist();
            beam.ClientName = "Client";
            // The address lines are split on newlines: the first two are joined with a space ("12
            // Oak Street") and the third fills the next field.
            beam.SiteAddress = "12\nOak Street\nSpringfield";
            UserOptions.OptionsSingleton.CompanyOptions = new CompanyOptions { CompanyName = "Framing Co.", Street = "1 Mill Road", City = "Albany", State = "NY", Country = "USA", ZipCode = "12207", Phone = "555-0100" };
            JToken job;
            try
            {
                job = Beams.Shown(beam)["JobParameters"];
            }
            finally
            {
                // The company options are a static singleton, so they are reset even when Shown
                // throws. This leaves bare below, and other tests, without them.
                UserOptions.OptionsSingleton.CompanyOptions = null;
            }
            var bare = Beams.OpenJoist();
            var bareJob = Beams.Shown(bare)["JobParameters"];

            // Company fields fill the professional block in this order: name, street, city, state,
            // country, zip, phone.
            Assert.Equal(new[] { "Framing Co.", "1 Mill Road", "Albany", "NY", "USA", "12207", "555-0100" }, job["Professional"].Values().Select(v => (string)v));
            Assert.Equal(new[] { "Client", "12 Oak Street", "Springfield", "", "", "", "" }, job["Customer"].Values().Select(v => (string)v));
            // The delivery address keeps the raw text, newlines included.
            Assert.Equal("12\nOak Street\nSpringfield", (string)job["DeliveryAddress"]);
            // With no client, address or company options, every customer and professional field is
            // an empty string rather than null.
            Assert.All(bareJob["Customer"].Values().Concat(bareJob["Professional"].Values()), v => Assert.Equal("", (string)v));
        }

        /// <summary>
        /// A non-normal importance wins over the building category. Normal importance reports the
        /// category, and gives "NotApplicable" when the category is Normal too.
        /// </summary>
        [Theory]
        [InlineData(ImportanceCategory.NormalImportance, BuildingCategory.Normal, "NotApplicable")]
        [InlineData(ImportanceCategory.NormalImportance, BuildingCategory.Industrial, "Industrial")]
        [InlineData(ImportanceCategory.Low, BuildingCategory.Industrial, "Low")]
        [InlineData(ImportanceCategory.High, BuildingCategory.Normal, "High")]
        [InlineData(ImportanceCategory.PostDisaster, BuildingCategory.Normal, "PostDisaster")]
        public void ImportanceMapping(ImportanceCategory importance, BuildingCategory category, string expected)
        {
            var beam = Beams.OpenJoist();
            beam.ImportanceCategory = importance;
            beam.BuildingCategory = category;

            Assert.Equal(expected, (string)Beams.Shown(beam)["AnalysisParameters"]["Importance"]);
        }

        [Fact]
        public void MaterialPreferenceMakerNeedsOsbReinforcement()
        {
            var facade = new Facade.AnalyzerFacade();
            var preference = MaterialPreferenceMaker.GetMaterialPreference(facade);
            // OSB reinforcement is searched from thinnest to thickest, and the 4-inch lumber list
            // is ordered by depth.
            Assert.Equal(new[] { "7/16\" OSB", "15/32\" OSB", "5/8\" OSB" }, preference.Reinforcement.SearchOrder.Select(p => p.Item1.Designation));
            Assert.Equal(new[] { 3.5, 5.5, 7.25 }, preference.Lumbers4.Select(l => l.Depth));

            // The test edits the returned list in place and expects the next GetMaterialPreference
            // call on this facade to see the change.
            facade.GetAvailableReinforcement().RemoveAll(p => p.Designation.Contains("OSB"));
            var noOsb = Assert.Throws<LANTERIXTriforcePluginException>(() => MaterialPreferenceMaker.GetMaterialPreference(facade));
            facade.GetAvailableReinforcement().Clear();
            var none = Assert.Throws<LANTERIXTriforcePluginException>(() => MaterialPreferenceMaker.GetMaterialPreference(facade));

            // No OSB and no reinforcement at all are told apart by message: the first quotes the
            // OSB filter, the second reports the list as null or empty.
            Assert.Contains("Contains(\"osb\")", noOsb.Message);
            Assert.Contains("GetAvailableReinforcement() null or empty", none.Message);
        }

        [Fact]
        public void AnUnknownComponentKindThrows()
        {
            // 99 is not a declared ComponentType, so the conversion has no case for it and must
            // raise exactly ArgumentException.
            Assert.Throws<ArgumentException>(() => ((Facade.Input.ComponentType)99).AsComponentType());
        }
    }
}
