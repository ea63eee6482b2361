/*
 * Builds an analyzer input from the stored beam design input, runs it through one facade held in a
 * static field, and exposes the results as hanger models, reactions, report bytes and JSON text.
 * Initialize stores the input and sets the building code on the facade. Analyze then calls
 * GetAnalyzerInput, which builds the job, analysis, joist, strongback, bearing, load, subfloor and
 * material sections in turn. It hands the result to the facade and keeps the output for Reaction,
 * GetReportBytes and the JSON properties. The static facade, building code, job name and hanger
 * list are shared by every instance, so a change made through one controller is seen by all.
 * Analyze and ShowTriforceUI need an input and a facade from an earlier call.
 */
using AnalyzerFacade;
using AnalyzerFacade.Exceptions;
using AnalyzerFacade.Input;
using AnalyzerFacade.Input.Bearings;
using AnalyzerFacade.Input.Bearings.Hangers;
using AnalyzerFacade.Input.Deflection;
using AnalyzerFacade.Input.LoadGroups;
using AnalyzerFacade.Input.LoadGroups.AutoLoadGroup;
using AnalyzerFacade.Input.LoadGroups.Loads;
using AnalyzerFacade.Output;
using Newtonsoft.Json;
using StructuredDesign.Common;
using StructuredDesign.Common.Material;
using StructuredDesign.Common.Material.Beam;
using StructuredDesign.Common.Material.Hanger;
using StructuredDesign.Common.Material.Lumber;
using StructuredDesign.Engineering.BeamDesign.Model.Loading;
using StructuredDesign.Engineering.BeamDesign.Model.Loading.Tables;
using StructuredDesign.Engineering.BeamDesign.Plugins;
using StructuredDesign.Engineering.BeamDesign.Plugins.Triforce;
using StructuredDesign.Shell.Common.CommonOptions;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reflection;
using LANTERIX.TriforceInterface;
using SheathingManager = StructuredDesign.Common.Material.MaterialManagerBase<StructuredDesign.Common.Material.ASDSheathingPropertiesManager, StructuredDesign.Common.Material.ASDSheathingPropertiesRecord>;

using BeamDesignInput = StructuredDesign.Engineering.BeamDesign.Model.BeamDesignInput;
using BeamMaterialInput = StructuredDesign.Common.Material.Beam.BeamMaterialInput;
using BearingInput = StructuredDesign.Engineering.BeamDesign.Model.BearingInput;
using BearingMaterial = StructuredDesign.Engineering.BeamDesign.Model.BearingMaterial;
using HangerPickOption = StructuredDesign.Engineering.BeamDesign.Model.HangerPickOption;
using Strapping = StructuredDesign.Engineering.BeamDesign.Model.Strapping;
using DeckMaterial = StructuredDesign.Engineering.BeamDesign.Model.DeckMaterial;
using Load = AnalyzerFacade.Input.LoadGroups.Loads.Load;

namespace LANTERIX.TriforcePlugin
{
    /// <summary>
    /// Exported through MEF under the IOJController contract, so a host that imports that contract
    /// gets an instance of this class.
    /// </summary>
    [Export(typeof(IOJController))]
    public class OpenJoistController : IOJController, IJoistCoordinates
    {

        /// <summary>
        /// Hanger angles in degrees. GetBearings passes them to whichever hanger bearing it builds
        /// at the left and right ends.
        /// </summary>
        protected double _LeftHangerAngleDegrees;
        protected double _RightHangerAngleDegress;
        /// <summary>
        /// Holds strongback objects of two possible shapes. AddManualStrongbacks reads them only by
        /// reflection on the property names MaterialInput, Position and PlyCount.
        /// </summary>
        protected List<object> _ManualStrongbacks;
        /// <summary>
        /// These four JSON strings are refreshed by Analyze from the analyzer output. Each one is
        /// null when its part of the output is missing.
        /// </summary>
        protected string _GussetsJSON;
        protected string _WoodPostsJSON;
        protected string _WoodFillersJSON;
        protected string _LumberBlockFillerJSON;
        /// <summary>
        /// Creep deflection ratio and its limit. GetDeflectionCriteria sends 240 when the ratio is
        /// zero and NaN when the limit is zero.
        /// </summary>
        protected double _DeflectionCreep;
        protected double _DeflectionCreepMax;

        /// <summary>
        /// Set by Initialize and ShowTriforceUI. Every Get... builder reads it, so it must be set
        /// before Analyze or ShowTriforceUI builds an input.
        /// </summary>
        private BeamDesignInput _beamDesignInput;

        #region Static members
        /// <summary>
        /// One facade shared by all instances. Initialize replaces it when the job name changes.
        /// Several public methods create it on demand when it is still null.
        /// </summary>
        private static AnalyzerFacade.AnalyzerFacade _facade;
        /// <summary>
        /// The building code and job name last applied to the shared facade. Initialize compares
        /// against them so SetBuildingCode runs only when one of them changes.
        /// </summary>
        private static string _currentBuildingCode;
        private static string _currentJobName;
        /// <summary>
        /// Filled from the facade the first time a bottom-mounted hanger load point needs it. No
        /// code here clears it, so it is reused across instances, jobs and facades.
        /// </summary>
        private static List<InventoryHanger> _availableHangers;
        #endregion

        /// <summary>
        /// Null until Analyze has stored an output.
        /// </summary>
        public string AnalysisMessage { get => AnalyzerOutput?.ErrorMessage; }

        public double LeftHangerAngleDegrees
        {
            get => _LeftHangerAngleDegrees;
            set { _LeftHangerAngleDegrees = value; }
        }

        public double RightHangerAngleDegress
        {
            get => _RightHangerAngleDegress;
            set { _RightHangerAngleDegress = value; }
        }

        /// <summary>
        /// The getter creates an empty list when the field is null, so readers never get null even
        /// after the setter stores null.
        /// </summary>
        public List<object> ManualStrongbacks
        {
            get
            {
                if (_ManualStrongbacks == null)
                {
                    _ManualStrongbacks = new List<object>();
                }
                return _ManualStrongbacks;
            }
            set => _ManualStrongbacks = value;
        }

        public string GussetsJSON
        {
            get => _GussetsJSON;
            set { _GussetsJSON = value; }
        }

        public string WoodPostsJSON
        {
            get => _WoodPostsJSON;
            set { _WoodPostsJSON = value; }
        }

        public string WoodFillersJSON
        {
            get => _WoodFillersJSON;
            set { _WoodFillersJSON = value; }
        }

        public string LumberBlockFillerJSON
        {
            get => _LumberBlockFillerJSON;
            set { _LumberBlockFillerJSON = value; }
        }

        public double DeflectionCreep
        {
            get => _DeflectionCreep;
            set { _DeflectionCreep = value; }
        }

        public double DeflectionCreepMax
        {
            get => _DeflectionCreepMax;
            set { _DeflectionCreepMax = value; }
        }

        /// <summary>
        /// Copied from the analyzer output in Analyze. Callers can pass it back to GetReportBytes.
        /// </summary>
        public Guid DataIdentifier { get; private set; }

        public AnalyzerOutput AnalyzerOutput { get; set; }

        /// <summary>
        /// Null when there is no output yet or when the output has no hanger on that side.
        /// </summary>
        public string LeftHangerModel { get => AnalyzerOutput?.LeftHanger?.Model; }

        public string RightHangerModel { get => AnalyzerOutput?.RightHanger?.Model; }
    
        /// <summary>
        /// Keeps the input for the builders. It creates a new shared facade on the first call or
        /// when the job name differs from the one last seen. A null US code is treated as
        /// IBC2021_IBH_IBC2021, which GetTriforceBuildingCodeName maps to the ICC 2018 name. The
        /// code string is sent to the facade only when it or the job changed, so a new facade
        /// created for a new job always gets a code. A "Not Allowed" result is also sent to the
        /// facade unchanged.
        /// </summary>
        public void Initialize(StructuredDesign.Engineering.BeamDesign.Model.BeamDesignInput beamDesignInput)
        {
            _beamDesignInput = beamDesignInput;
            if(_facade == null || _currentJobName != beamDesignInput.JobName)
            {
                _facade = new AnalyzerFacade.AnalyzerFacade();
            }
            var newBuildingCode = GetTriforceBuildingCodeName(beamDesignInput.DesignMethod, beamDesignInput.BuildingCodeCanadaOverall, beamDesignInput.BuildingCodeUSA ?? BuildingCodeUSA.IBC2021_IBH_IBC2021);
            if (_currentBuildingCode != newBuildingCode || _currentJobName != beamDesignInput.JobName)
            {
                _currentBuildingCode = newBuildingCode;
                _currentJobName = beamDesignInput.JobName;
                _facade.SetBuildingCode(newBuildingCode);
            }
        }

        /// <summary>
        /// GetAnalyzerInput runs outside the try. Its exceptions, such as an unknown beam type, a
        /// missing OJ2000 joist or a missing subfloor, reach the caller unwrapped. Failures from
        /// the facade or from the JSON steps are rethrown with a "Triforce Error: " prefix and the
        /// original exception as inner exception.
        /// </summary>
        public void Analyze()
        {
            var analyzerInput = GetAnalyzerInput();
            try
            {
                AnalyzerOutput = _facade.Analyze(analyzerInput);
                // The identifier and the four JSON strings are set only after a successful
                // analysis. After a failure they keep the values from the previous run.
                DataIdentifier = AnalyzerOutput.DataIddentifier;
                GussetsJSON = GetGussetsJSON();
                WoodPostsJSON = GetWoodPostsJSON();
                WoodFillersJSON = GetWoodFillersJSON();
                LumberBlockFillerJSON = GetLumberBlockFillerJSON();
            }
            catch(Exception ex)
            {
                throw new Exception("Triforce Error: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Replaces the stored input but does not check the building code or facade. It relies on a
        /// facade already set up by Initialize or another call; with no facade, building the joist
        /// section fails.
        /// </summary>
        public void ShowTriforceUI(StructuredDesign.Engineering.BeamDesign.Model.BeamDesignInput beamDesignInput)
        {
            _beamDesignInput = beamDesignInput;

            var analyzerInput = GetAnalyzerInput();
            _facade.ShowInJoistAnalyzer(analyzerInput);
        }

        /// <summary>
        /// Shows default input in the analyzer UI. A building code is chosen only when no facade
        /// exists yet; otherwise the code already applied is reused. Beam design with the ICC 2015
        /// US code takes the facade's latest US code. Any other beam design code takes the first
        /// available name containing "USA" and "2012". Otherwise the Canadian code is matched by
        /// year, and 2010 is the fallback. First throws when no available name matches. The job
        /// name is not recorded here.
        /// </summary>
        public void ShowDefaultTriforceUI(DesignMethod defaultDesignMethod, BuildingCodeUSA buildingCodeUSA, BuildingCodeCanada buildingCodeCanada)
        {
            var defaultInput = new DefaultInput();

            if (_facade == null)
            {
                _facade = new AnalyzerFacade.AnalyzerFacade();

                string newCode;
                var codes = _facade.GetAvailableBuildingCodes();
                if (defaultDesignMethod == DesignMethod.BeamDesign)
                {
                    if (buildingCodeUSA == BuildingCodeUSA.ICC2015_IBH_IBC2015)
                    {
                        newCode = _facade.GetLatestUSABuildingCodes();
                    }
                    else
                    {
                        newCode = codes.First(bc => bc.Contains("USA") && bc.Contains("2012"));
                    }
                }
                else if(buildingCodeCanada == BuildingCodeCanada.NationalBuildingCode2015)
                {
                    newCode = codes.First(bc => bc.Contains("Canada") && bc.Contains("2015"));
                }
                else if (buildingCodeCanada == BuildingCodeCanada.NationalBuildingCode2005)
                {
                    newCode = codes.First(bc => bc.Contains("Canada") && bc.Contains("2005"));
                }
                else
                {
                    newCode = codes.First(bc => bc.Contains("Canada") && bc.Contains("2010"));
                }
                _facade.SetBuildingCode(newCode);
                _currentBuildingCode = newCode;
            }
            var input = defaultInput.GetDefaultAnalyzerInput(_facade, _currentBuildingCode);
            _facade.ShowInJoistAnalyzer(input);
        }

        /// <summary>
        /// Strongbacks are added to the joist parameters right after they are built and before the
        /// surroundings, because AddManualStrongbacks fills the joist's own strongback list. The
        /// last constructor argument is always null here.
        /// </summary>
        private AnalyzerInput GetAnalyzerInput()
        {
            var jobInput = GetJobParameters();
            var analysisParameters = GetAnalysisParameters();
            var elementParameters = GetElementParameters();
            AddManualStrongbacks(elementParameters);
            var elementSurroundingsParameters = GetElementSurroundingsParameters();
            var materialPreference = GetMaterialPreference();
            return new AnalyzerInput(analysisParameters, jobInput, elementParameters, elementSurroundingsParameters, materialPreference, null);
        }

        /// <summary>
        /// The site address is split on '\n' into at most five lines: number, street, city,
        /// province, country. Missing lines become empty strings. For example, "12\nMain St\nTown"
        /// gives street "12 Main St", city "Town", and empty province and country. With no address
        /// the client contact is all empty, including the client name.
        /// </summary>
        private JobParameters GetJobParameters()
        {
            var siteAddressLines = _beamDesignInput?.SiteAddress?.Split('\n');
            ContactInfo clientContactInfo;
            if (siteAddressLines != null)
            {
                var streetNumber = siteAddressLines.Any() ? siteAddressLines[0] : "";
                var streetName = siteAddressLines.Length > 1 ? siteAddressLines[1] : "";
                var cityName = siteAddressLines.Length > 2 ? siteAddressLines[2] : "";
                var province = siteAddressLines.Length > 3 ? siteAddressLines[3] : "";
                var country = siteAddressLines.Length > 4 ? siteAddressLines[4] : "";
                // The client contact always has empty postal code and phone.
                clientContactInfo = new ContactInfo(_beamDesignInput.ClientName, (streetNumber + " " + streetName).Trim(), cityName, province, country, "", "");
            }
            else
            {
                clientContactInfo = new ContactInfo("", "", "", "", "", "", "");
            }
            // Null company fields become empty strings, and with no company options every company
            // field stays empty.
            var companyOptions = UserOptions.OptionsSingleton.CompanyOptions;
            var companyName = "";
            var streetNumberB = "";
            var streetNameB = "";
            var cityNameB = "";
            var provinceB = "";
            var countryB = "";
            var phoneB = "";
            if (companyOptions != null)
            {
                companyName = companyOptions.CompanyName ?? "";
                streetNumberB = companyOptions.Street ?? "";
                cityNameB = companyOptions.City ?? "";
                provinceB = companyOptions.State ?? "";
                countryB = companyOptions.Country ?? "";
                // The company zip code is held in streetNameB and goes to the postal-code slot.
                streetNameB = companyOptions.ZipCode ?? "";
                phoneB = companyOptions.Phone ?? "";
            }
            var professionalContact = new ContactInfo(companyName, streetNumberB, cityNameB, provinceB, countryB, streetNameB, phoneB);
            // Units are fixed to imperial. The full site address text is passed again as the last
            // argument.
            return new JobParameters(UNITS.IMPERIAL, _beamDesignInput.Job, _beamDesignInput.JobName, _beamDesignInput.DesignerName, clientContactInfo, professionalContact, _beamDesignInput.SiteAddress);
        }

        /// <summary>
        /// Maps the importance category to the analyzer's enum. Unknown values fall through the
        /// default label into the normal case. In that case the building counts as Industrial only
        /// when its category is Industrial, otherwise NotApplicable.
        /// </summary>
        private AnalysisParameters GetAnalysisParameters()
        {
            var deflectionCriteria = GetDeflectionCriteria();
            IMPORTANCE_OF_BUILDING importanceOfBuilding;
            switch (_beamDesignInput.ImportanceCategory)
            {
                default:
                case StructuredDesign.Engineering.BeamDesign.Model.ImportanceCategory.NormalImportance:
                    importanceOfBuilding = IMPORTANCE_OF_BUILDING.NotApplicable;
                    if (_beamDesignInput.BuildingCategory == BuildingCategory.Industrial)
                    {
                        importanceOfBuilding = IMPORTANCE_OF_BUILDING.Industrial;
                    }
                    break;
                case StructuredDesign.Engineering.BeamDesign.Model.ImportanceCategory.Low:
                    importanceOfBuilding = IMPORTANCE_OF_BUILDING.Low;
                    break;
                case StructuredDesign.Engineering.BeamDesign.Model.ImportanceCategory.High:
                    importanceOfBuilding = IMPORTANCE_OF_BUILDING.High;
                    break;
                case StructuredDesign.Engineering.BeamDesign.Model.ImportanceCategory.PostDisaster:
                    importanceOfBuilding = IMPORTANCE_OF_BUILDING.PostDisaster;
                    break;
            }

            // Altitude, consequence class, flood zone and load sharing are fixed. Only the
            // importance and deflection criteria come from the input.
            return new AnalysisParameters(_currentBuildingCode, importanceOfBuilding, ALTITUDE.Low, CONSEQUENCE_CLASS.Normal, FLOOD_ZONE.No, LOAD_SHARING.No, deflectionCriteria);
        }

        /// <summary>
        /// Only OpenJoist and OJ2000 beams are supported. Any other type throws ArgumentException
        /// before anything is sent to the facade.
        /// </summary>
        private JoistParameters GetElementParameters()
        {
            switch (_beamDesignInput.BeamType)
            {
                case BeamType.OpenJoist:
                    return GetElementParametersOpenJoist();
                case BeamType.OJ2000:
                    return GetElementParametersOJ2000();
                default:
                    throw new ArgumentException($"Unexpected beam type {_beamDesignInput.BeamType}");
            }
        }

        /// <summary>
        /// Uses the trimmed material name as series plus depth, width and total beam length. Unlike
        /// the OpenJoist path, a missing joist throws instead of returning null.
        /// </summary>
        private JoistParameters GetElementParametersOJ2000()
        {
            var beamLength = _beamDesignInput.BeamTotalLength();
            var beamDesignInputMaterialInputDepth = _beamDesignInput.MaterialInput.Depth;
            var beamDesignInputMaterialInputWidth = _beamDesignInput.MaterialInput.Width;
            var beamDesignInputMaterialInputMaterial = _beamDesignInput.MaterialInput.Material.Trim();

            var inventoryJoist = LookupOJ2000(beamDesignInputMaterialInputMaterial, beamDesignInputMaterialInputDepth, beamDesignInputMaterialInputWidth, beamLength);

            if (inventoryJoist == null)
            {
                throw new Exception($"OpenJoistController.GetElementParametersOJ2000: Unable to find {beamDesignInputMaterialInputMaterial} {beamDesignInputMaterialInputDepth} {beamDesignInputMaterialInputWidth} length {beamLength}");
            }

            // Usage, service class and treatment are fixed to dry, normal and none. The cut length
            // is the real beam length, not the stock length.
            var jp = new JoistParameters(_beamDesignInput.Mark, inventoryJoist, _beamDesignInput.PlyCount, beamLength, 0, USAGE.Dry, CLASS_OF_SERVICE.Normal, new Treatment(TREATMENT_TYPE.None, 1, 1), false, false, _beamDesignInput.DoVibrationOverall);
            return jp;
        }

        /// <summary>
        /// Static, so GetOJ2000JoistCoordinates can call it too. It needs the shared facade to
        /// exist.
        /// </summary>
        private static InventoryJoist LookupOJ2000(string series, double depth, double width, double beamLength)
        {
            // Series are in one of three formats should match inventory joist grade:
            // 2100F-1.8E
            // 2400F-2.0E 
            // #1/#2 50
            // #1/#2 60
            // #1/#2 70
            // #1/#2 80
            var grade = series;
            // The checks run in order and a later match overwrites an earlier one. Contains is
            // case-sensitive, so only the exact spellings shown are normalized. Any other series
            // text is used as the grade unchanged.
            if (series.Contains("#1/#2"))
            {
                grade = "#1/#2";
            }
            if (series.Contains("2100f-1.8E"))
            {
                grade = "2100f-1.8E";
            }
            if (series.Contains("2400f-2.0E"))
            {
                grade = "2400f-2.0E";
            }

            // Choose lowest length longer than target
            var inventoryJoists = _facade.GetAvailableJoists().Where(x => x.Grade == grade && x.Width == width && x.Depth == depth).ToList();
            // Ordered by ascending length, so the first element is the shortest joist that still
            // covers the beam; no match gives null.
            var longEnough = inventoryJoists.OrderBy(x => x.Length).Where(x => x.Length >= beamLength);
            // For example, with stock lengths 144, 168 and 192 and a beam of 150, the result is
            // the 168 joist.
            var match = longEnough.FirstOrDefault(x => x.Length >= beamLength);
            return match;
        }

        /// <summary>
        /// First finds the shortest catalogue record, by LengthFeet, whose LengthInches is at least
        /// the beam length for this depth and series. That record's whole-foot length is then
        /// matched against the facade joists by designation text.
        /// </summary>
        private JoistParameters GetElementParametersOpenJoist()
        {
            var beamLength = _beamDesignInput.BeamTotalLength();
            double beamDesignInputMaterialInputDepth = _beamDesignInput.MaterialInput.Depth;
            string beamDesignInputMaterialInputMaterial = _beamDesignInput.MaterialInput.Material.Trim();

            var openJoistRecord = OpenJoistManager.Instance.Data
                  .Where(x => x.Depth == beamDesignInputMaterialInputDepth && x.LengthInches >= beamLength && x.Series == beamDesignInputMaterialInputMaterial)
                  .OrderBy(x => x.LengthFeet).FirstOrDefault();
            if (openJoistRecord == null)
            {
                // A missing catalogue record throws. A missing facade joist later only gives null.
                throw new Exception($"OpenJoistController.GetElementParametersOpenJoist: Unable to find {beamDesignInputMaterialInputMaterial} {beamDesignInputMaterialInputDepth} {beamLength} in OpenJoistManager");
            }

            var lengthFeet = openJoistRecord.LengthFeet;
            // Builds the text searched for in designations, for example " 14' 0\"" for a 14-foot
            // record. The leading space keeps " 4' 0\"" from matching inside " 14' 0\"".
            var roundedUpLengthString = $" {lengthFeet}' 0\"";
            var inventoryJoists = _facade.GetAvailableJoists();
            InventoryJoist selectedTriforceJoist = (inventoryJoists != null && inventoryJoists.Any()) ? inventoryJoists.FirstOrDefault(sf => sf.Depth == beamDesignInputMaterialInputDepth &&
                    sf.Designation.Contains(roundedUpLengthString) && sf.Designation.Contains(beamDesignInputMaterialInputMaterial)) : null;
            // Retried only for records shorter than 8 feet, stepping up 2 feet at a time. The
            // do-while stops once a joist is found or the length reaches 12 or more. A 6-foot
            // record tries 8, 10 and 12; a 7-foot record tries 9, 11 and 13.
            if (selectedTriforceJoist == null && lengthFeet < 8 && inventoryJoists != null)
            {
                do
                {
                    lengthFeet += 2;
                    roundedUpLengthString = $" {lengthFeet}' 0\"";
                    selectedTriforceJoist = inventoryJoists.FirstOrDefault(sf => sf.Depth == beamDesignInputMaterialInputDepth && sf.Designation.Contains(roundedUpLengthString) && sf.Designation.Contains(beamDesignInputMaterialInputMaterial));
                }
                while (selectedTriforceJoist == null && lengthFeet < 12);
            }
            if (selectedTriforceJoist != null)
            {
                var jp = new JoistParameters(_beamDesignInput.Mark, selectedTriforceJoist, _beamDesignInput.PlyCount, beamLength, 0, USAGE.Dry, CLASS_OF_SERVICE.Normal, new Treatment(TREATMENT_TYPE.None, 1, 1), false, false, _beamDesignInput.DoVibrationOverall);
                return jp;
            }
            // Null reaches GetAnalyzerInput, where AddManualStrongbacks skips it and the analyzer
            // input is built with no joist.
            return null;
        }

        /// <summary>
        /// Adds strongbacks to the list in JoistParameters
        /// </summary>
        /// <remarks>
        /// ManualStrongbacks contains data copied either from 'classic' or 'modern'
        ///
        /// Classic:
        /// ManualStrongbacks.Add(new
        /// {
        ///   Hpp = hpp,
        ///   Position = position,
        ///   LumberGrade = lumberGrade,
        ///   PlyCount = plyCountS1,
        ///   Width = width,
        ///   Depth = depth,
        ///   Material = material,
        ///   Name = name
        /// });
        ///
        /// Modern:
        /// ManualStrongbacks.Add(new StrongbackData
        /// {
        ///   MaterialInput = materialInput,
        ///   Position = position,
        ///   PlyCount = plyCount,
        ///   Name = name
        /// });
        /// </remarks>
        /// <param name="jp">Possibly null list of joist parameters</param>
        private void AddManualStrongbacks(JoistParameters jp)
        {
            if (jp == null)
            {
                return;
            }
            // Strongbacks are appended only to a list the joist parameters already hold. This
            // method never creates that list.
            if (jp.ContinousStrongBack == null)
            {
                return;
            }
            if (this.ManualStrongbacks == null || this.ManualStrongbacks.Count == 0)
            {
                return;
            }
            // Upload strongbacks to Triforce
            var lumber = _facade.GetAvailableLumbers();
            foreach (var sbk in this.ManualStrongbacks)
            {
                var position = GetStrongbackPosition(sbk);
                var sbkPlyCount = GetStrongbackPlyCount(sbk);
                var materialInput = GetStrongbackMaterialInput(sbk);

                // Items without a MaterialInput property of type BeamMaterialInput, such as the
                // 'classic' anonymous shape, are skipped.
                if (materialInput == null) continue;

                // The species is converted first because ConvertLumberGrade chooses South grades
                // by the converted species name.
                var species = ConvertLumberSpecies(materialInput.Material);
                var grade = ConvertLumberGrade(species, materialInput.LumberGrade);

                var strongback = lumber.Where(x => x.Species == species && x.Grade == grade && x.Depth == materialInput.Depth && x.Width == materialInput.Width).FirstOrDefault();
                if (strongback == null)
                {
                    // When no lumber matches species, grade and exact size, the first lumber in
                    // the list is used. An empty list throws here.
                    strongback = lumber[0];
                }

                jp.ContinousStrongBack.Add(new ExportationContinousStrongback(strongback, position, sbkPlyCount, false));
            }
        }

        #region Lumber Species and Grade

        /// <summary>
        /// Maps the input species name to the analyzer's name for the current design method. Any
        /// unrecognized species becomes "S-P-F". Design methods other than Joist and BeamDesign
        /// throw.
        /// </summary>
        private string ConvertLumberSpecies(string species)
        {
            if (_beamDesignInput == null)
            {
                throw new ArgumentNullException($"{nameof(_beamDesignInput)} is null");

            }
            switch (_beamDesignInput.DesignMethod)
            {
                case DesignMethod.Joist:
                    switch (species)
                    {
                        case "S-P-F":
                            return "S-P-F";
                        case "D FIR-L":
                            return "D Fir-L (N)";
                        default:
                            return "S-P-F";
                    }

                case DesignMethod.BeamDesign:
                    switch (species)
                    {
                        case "S-P-F":
                            return "S-P-F";
                        case "S-P-F (South)":
                            return "S-P-F (S)";
                        default:
                            return "S-P-F";
                    }

                default:
                    throw new ArgumentOutOfRangeException($"DesignMethod {_beamDesignInput.DesignMethod} not allowed");
            }
        }

        /// <summary>
        /// Reduces a grade text to an analyzer grade by substring checks, so the order of the
        /// checks decides mixed texts. In Joist mode, "#1" or "#2" gives "#1/#2", "#3" or "SS"
        /// gives "#3/Stud", and anything else "#1/#2". In BeamDesign mode, "S-P-F (S)" keeps "#1"
        /// and "#2" apart. Its grade "#1/#2" becomes "#1" because "#1" is tested first, and an
        /// unknown grade also becomes "#1".
        /// </summary>
        private string ConvertLumberGrade(string species, string grade)
        {
            if (_beamDesignInput == null)
            {
                throw new ArgumentNullException($"{nameof(_beamDesignInput)} is null");

            }
            switch (_beamDesignInput.DesignMethod)
            {
                case DesignMethod.Joist:
                    if (grade.Contains("#1") || grade.Contains("#2"))
                    {
                        return "#1/#2";
                    }
                    if (grade.Contains("#3") || grade.Contains("SS"))
                    {
                        return "#3/Stud";
                    }
                    return "#1/#2";

                case DesignMethod.BeamDesign:
                    if (species == "S-P-F (S)" && grade.Contains("#1"))
                    {
                        return "#1";
                    }
                    if (species == "S-P-F (S)" && grade.Contains("#2"))
                    {
                        return "#2";
                    }

                    // Other species in BeamDesign: "#1" or "#2" gives "#1/#2", "#3" gives "#3",
                    // "SS" gives "Stud", and anything else "#1/#2".
                    if (grade.Contains("#1") || grade.Contains("#2"))
                    {
                        return "#1/#2";
                    }
                    if (grade.Contains("#3"))
                    {
                        return "#3";
                    }
                    if (grade.Contains("SS"))
                    {
                        return "Stud";
                    }
                    if (species == "S-P-F (S)")
                    {
                        return "#1";
                    }
                    return "#1/#2";

                default:
                    throw new ArgumentOutOfRangeException($"DesignMethod {_beamDesignInput.DesignMethod} not allowed");
            }
        }

        #endregion

        #region Helper methods for Strongback object

        /// <summary>
        /// Returns the MaterialInput property only when it is declared exactly as
        /// BeamMaterialInput; otherwise it returns null, which makes AddManualStrongbacks skip the
        /// item.
        /// </summary>
        private static StructuredDesign.Common.Material.Beam.BeamMaterialInput GetStrongbackMaterialInput(object sbk)
        {
            StructuredDesign.Common.Material.Beam.BeamMaterialInput result = null;

            // Get the type of the class
            Type type = sbk.GetType();

            // Get the property information for the specified property name
            PropertyInfo propertyInfo = type.GetProperty("MaterialInput");

            // Check if the property exists and has the expected type
            if (propertyInfo != null && propertyInfo.PropertyType == typeof(StructuredDesign.Common.Material.Beam.BeamMaterialInput))
            {
                result = (BeamMaterialInput)propertyInfo.GetValue(sbk);
            }
            return result;
        }

        /// <summary>
        /// Ply count defaults to 1 when there is no int PlyCount property, as with a property
        /// declared as another numeric type.
        /// </summary>
        private static int GetStrongbackPlyCount(object sbk)
        {
            int result = 1;

            // Get the type of the class
            Type type = sbk.GetType();

            // Get the property information for the specified property name
            PropertyInfo propertyInfo = type.GetProperty("PlyCount");

            // Check if the property exists and has the expected type
            if (propertyInfo != null && propertyInfo.PropertyType == typeof(int))
            {
                result = (int)propertyInfo.GetValue(sbk);
            }
            return result;
        }

        /// <summary>
        /// Position defaults to 0 when there is no property named Position declared exactly as
        /// double.
        /// </summary>
        private static double GetStrongbackPosition(object sbk)
        {
            double result = 0;

            // Get the type of the class
            Type type = sbk.GetType();

            // Get the property information for the specified property name
            PropertyInfo propertyInfo = type.GetProperty("Position");

            // Check if the property exists and has the expected type
            if (propertyInfo != null && propertyInfo.PropertyType == typeof(double))
            {
                result = (double)propertyInfo.GetValue(sbk);
            }
            return result;
        }

        #endregion

        /// <summary>
        /// A girder gets NaN spacing instead of the input spacing. Holes are always an empty list.
        /// Strapping and gypsum board are null unless vibration is checked.
        /// </summary>
        private JoistSurrondingsParameters GetElementSurroundingsParameters()
        {
            var bearings = GetBearings();
            var loadsList = GetLoadsList();
            var holes = GetHoles();
            var subFloors = GetSubFloors();
            var strapping = GetStrapping();
            var gypse = GetGypse();

            return new JoistSurrondingsParameters(bearings, loadsList, subFloors, holes, _beamDesignInput.Girder ? double.NaN : _beamDesignInput.Spacing, strapping, gypse);
        }

        /// <summary>
        /// Only when vibration is checked and there is a ceiling. It takes the first gypsum board
        /// whose thickness equals the ceiling thickness exactly, or null when none does.
        /// </summary>
        private InventoryPanel GetGypse()
        {
            if (_beamDesignInput.DoVibrationOverall && _beamDesignInput.Ceiling)
            {
                var gypses = _facade.GetAvailableGypsumBoard();
                var selectedGypse = gypses.FirstOrDefault(ip => ip.Thickness == _beamDesignInput.CeilingThickness);
                return selectedGypse;
            }
            return null;
        }

        /// <summary>
        /// Strapping is built only when vibration is checked and both the strapping type and
        /// arrangement are set. Unknown strapping types fall into the double furring strip case.
        /// First throws when the lumber list has no section of that size.
        /// </summary>
        private AnalyzerFacade.Input.Strappings GetStrapping()
        {
            if (_beamDesignInput.DoVibrationOverall && _beamDesignInput.Strapping != Strapping.NONE && _beamDesignInput.StrappingArrangement != StructuredDesign.Engineering.BeamDesign.Model.StrappingArrangement.NONE)
            {
                var lumber = _facade.GetAvailableLumbers();
                InventoryLumber section;
                switch (_beamDesignInput.Strapping)
                {
                    default:
                    case Strapping.DoubleFurringStrips:
                        section = lumber.First(g => CheckEquals(g.Width, 0.75) && CheckEquals(g.Depth, 2.5));
                        break;
                    case Strapping.TripleFurringStrips:
                        section = lumber.First(g => CheckEquals(g.Width, 0.75) && CheckEquals(g.Depth, 3.5));
                        break;
                    case Strapping.DoubleLumberStrips:
                        section = lumber.First(g => CheckEquals(g.Width, 1.5) && CheckEquals(g.Depth, 3.5));
                        break;
                }
                // Divided spacings are based on the longest span. For a longest span of 180,
                // OneThird gives 60, Quarters 45 and each Halves variant 90. The other
                // arrangements use fixed spacings, and unknown arrangements fall into Halves.
                var max = _beamDesignInput.Spans.Max();
                var spacing = 0.0;
                //Calcul spacing
                switch (_beamDesignInput.StrappingArrangement)
                {
                    case StructuredDesign.Engineering.BeamDesign.Model.StrappingArrangement.OneThird:
                        spacing = max / 3.0;
                        break;
                    case StructuredDesign.Engineering.BeamDesign.Model.StrappingArrangement.Quarters:
                        spacing = max / 4.0;
                        break;
                    default:
                    case StructuredDesign.Engineering.BeamDesign.Model.StrappingArrangement.Halves:
                        spacing = max / 2.0;
                        break;
                    case StructuredDesign.Engineering.BeamDesign.Model.StrappingArrangement.HalvesFloor:
                        spacing = max / 2.0;
                        break;
                    case StructuredDesign.Engineering.BeamDesign.Model.StrappingArrangement.HalvesCeiling:
                        spacing = max / 2.0;
                        break;
                    case StructuredDesign.Engineering.BeamDesign.Model.StrappingArrangement.T2O:
                        spacing = 12.0;
                        break;
                    case StructuredDesign.Engineering.BeamDesign.Model.StrappingArrangement.O2O:
                        spacing = 16.0;
                        break;
                    case StructuredDesign.Engineering.BeamDesign.Model.StrappingArrangement.INCH48C:
                        spacing = 48.0;
                        break;
                    case StructuredDesign.Engineering.BeamDesign.Model.StrappingArrangement.INCH24C:
                        spacing = 24.0;
                        break;
                }
                return new AnalyzerFacade.Input.Strappings(section, spacing);
            }
            return null;
        }

        /// <summary>
        /// Sends five criteria in a fixed order: live load, a fixed 360 ratio with no limit, total
        /// load, null, and creep. Zero limits become NaN, and zero creep becomes 240, so an input
        /// with creep 0 sends ratio 240 with no limit.
        /// </summary>
        private DeflectionCriterias GetDeflectionCriteria()
        {
            return new DeflectionCriterias(
                new DeflectionCriteria(_beamDesignInput.DeflectionLL, _beamDesignInput.MaxLLSpanDeflection == 0 ? double.NaN : _beamDesignInput.MaxLLSpanDeflection),
                new DeflectionCriteria(360, double.NaN),
                new DeflectionCriteria(_beamDesignInput.DeflectionTL, _beamDesignInput.MaxTLSpanDeflection == 0 ? double.NaN : _beamDesignInput.MaxTLSpanDeflection),
                null,
                new DeflectionCriteria(DeflectionCreep == 0 ? 240 : DeflectionCreep, DeflectionCreepMax == 0 ? double.NaN : DeflectionCreepMax)
                );
        }

        /// <summary>
        /// Builds the left end support from the first bearing, centered bottom bearings for every
        /// bearing between, and the right end support from the last bearing. Locations run from the
        /// left end: they start at the left cantilever and add one span per bearing. Hanger ends
        /// become a model hanger, a custom-size hanger or a hanger the analyzer picks from a
        /// supplier, depending on the pick option.
        /// </summary>
        private List<Bearing> GetBearings()
        {
            var beamLength = _beamDesignInput.BeamTotalLength();
            // Total joist width across all plies. Bottom bearings use it, and custom hangers use
            // it plus 2; for example 1.5 wide with 2 plies gives 3 and a hanger width of 5.
            var multipliedWidth = _beamDesignInput.MaterialInput.Width * _beamDesignInput.PlyCount;
            var listBearings = new List<Bearing>();

            //Left bearings is always a top element
            BearingInput inputLeftBearing = _beamDesignInput.Bearings.First();
            if (inputLeftBearing.Material == BearingMaterial.Hanger)
            {
                //Hanger object
                var mountType = TriforceMountType(inputLeftBearing.HangerMountType);
                var supportingElement = new SupportingElement(_beamDesignInput.MaterialInput.Depth, new List<double>() { inputLeftBearing.HeaderThickness }, 100, BEARING_MATERIAL.ENGINEEREDLUMBER, false, false, CLASS_OF_SERVICE.Normal, Treatment.None);

                if (inputLeftBearing.HangerPickOption == HangerPickOption.Model) //This is a list a values
                {
                    var supplier = inputLeftBearing.HangerProperty.Supplier;
                    var model = inputLeftBearing.HangerProperty.Model;
                    // Model names are matched after removing "(Min)", "(Max)", "/Min" or "/Max"
                    // and what follows. With no match, a null hanger is passed on.
                    var currentHanger = _facade.GetAvailableHangers().FirstOrDefault(h => h.Model.Equals(RemoveMinMax(model)));
                    listBearings.Add(new ConcreteHanger("L", currentHanger, LEFT_OR_RIGHT.LEFT, 0, double.NaN, LeftHangerAngleDegrees, supportingElement));
                }
                else if (inputLeftBearing.HangerPickOption == HangerPickOption.Dimension)
                {
                    var min = _beamDesignInput.MaterialInput.Depth;
                    listBearings.Add(new CustomHanger("L", inputLeftBearing.Width, _beamDesignInput.MaterialInput.Width * _beamDesignInput.PlyCount + 2, min, 2.5, min, 3.5, "Custom", inputLeftBearing.HangerModel, MOUNT_TYPE.Top, LEFT_OR_RIGHT.LEFT, 0, double.NaN, LeftHangerAngleDegrees, supportingElement));
                }
                else
                {
                    listBearings.Add(new FindHanger("L", HANGER_FIND_OPTIONS.Minimum, HANGER_FIND_OPTIONS.Height, inputLeftBearing.HangerSupplier, MOUNT_TYPE.Top, LEFT_OR_RIGHT.LEFT, 0, double.NaN, LeftHangerAngleDegrees, supportingElement, true));
                }
            }
            else
            {
                //Left bottom is a bearing
                var bottomLeftSupportingElement = new AnalyzerFacade.Input.Bearings.SupportingElement(3.5, new List<double>() { inputLeftBearing.Width }, multipliedWidth, BEARING_MATERIAL.SOLIDWOOD, false, false, CLASS_OF_SERVICE.Normal, new Treatment(TREATMENT_TYPE.None, 1, 1));
                // The left bottom bearing spans from the cantilever to cantilever plus bearing
                // width; cantilever 12 and width 3.5 give 12 to 15.5.
                listBearings.Add(new BottomBearing("L", _beamDesignInput.LeftCantilever, _beamDesignInput.LeftCantilever + inputLeftBearing.Width, 0, multipliedWidth, 0, LEFT_OR_RIGHT.LEFT, bottomLeftSupportingElement));

            }

            #region Intermediate bearings

            var location = _beamDesignInput.LeftCantilever;

            // Add intermediate bearings
            BearingInput inputIntermediateBearing = null;
            // Only bearings between the first and last are intermediate, so two bearings produce
            // none.
            if (_beamDesignInput.Bearings.Length > 2)
            {
                for (int i = 1; i < _beamDesignInput.Bearings.Length - 1; i++)
                {
                    inputIntermediateBearing = _beamDesignInput.Bearings[i];
                    if (inputIntermediateBearing == null) continue;
                    // Span i-1 ends at intermediate bearing i, and the bearing is centered there.
                    // With no cantilever, a 120 span and width 3.5, M1 runs from 118.25 to 121.75.
                    location += _beamDesignInput.Spans[i - 1];
                    var intermediateSupportingElement = new AnalyzerFacade.Input.Bearings.SupportingElement(3.5, new List<double>() { inputIntermediateBearing.Width }, multipliedWidth, BEARING_MATERIAL.SOLIDWOOD, false, false, CLASS_OF_SERVICE.Normal, new Treatment(TREATMENT_TYPE.None, 1, 1));
                    listBearings.Add(new BottomBearing("M" + i, location - inputIntermediateBearing.Width / 2.0, location + inputIntermediateBearing.Width / 2.0, 0, multipliedWidth, 0, LEFT_OR_RIGHT.LEFT, intermediateSupportingElement));
                }
            }
            #endregion

            // Adds the final span to reach the right support. With no cantilever and spans 120 and
            // 144, the right end is at 264.
            location += _beamDesignInput.Spans.Last();
            BearingInput inputRightBearing = _beamDesignInput.Bearings.Last();
            if (inputRightBearing.Material == BearingMaterial.Hanger)
            {
                //Hanger object
                var mountType = TriforceMountType(inputLeftBearing.HangerMountType);
                var supportingElement = new SupportingElement(_beamDesignInput.MaterialInput.Depth, new List<double>() { inputRightBearing.HeaderThickness }, 3.5, BEARING_MATERIAL.ENGINEEREDLUMBER, true, false, CLASS_OF_SERVICE.Normal, Treatment.None);
                if (inputRightBearing.HangerPickOption == HangerPickOption.Model) //This is a list a values
                {
                    var supplier = inputRightBearing.HangerProperty.Supplier;
                    var model = inputRightBearing.HangerProperty.Model;
                    var currentHanger = _facade.GetAvailableHangers().FirstOrDefault(h => h.Model.Equals(RemoveMinMax(model)));
                    listBearings.Add(new ConcreteHanger("R", currentHanger, LEFT_OR_RIGHT.RIGHT, 0, double.NaN, RightHangerAngleDegress, supportingElement));
                }
                else if (inputRightBearing.HangerPickOption == HangerPickOption.Dimension)
                {
                    var min = _beamDesignInput.MaterialInput.Depth;
                    listBearings.Add(new CustomHanger("R", inputRightBearing.Width, _beamDesignInput.MaterialInput.Width * _beamDesignInput.PlyCount + 2, min, 2.5, min, 3.5, "Custom", inputRightBearing.HangerModel, MOUNT_TYPE.Top, LEFT_OR_RIGHT.RIGHT, 0, double.NaN, RightHangerAngleDegress, supportingElement));
                }
                else
                {
                    listBearings.Add(new FindHanger("R", HANGER_FIND_OPTIONS.Minimum, HANGER_FIND_OPTIONS.Height, inputRightBearing.HangerSupplier, MOUNT_TYPE.Top, LEFT_OR_RIGHT.RIGHT, 0, 0, RightHangerAngleDegress, supportingElement, true));
                }
            }
            else
            {
                //Bottom element
                var bottomRightSupportingElement = new AnalyzerFacade.Input.Bearings.SupportingElement(3.5, new List<double>() { inputRightBearing.Width }, multipliedWidth, BEARING_MATERIAL.SOLIDWOOD, false, false, CLASS_OF_SERVICE.Normal, new Treatment(TREATMENT_TYPE.None, 1, 1));
                // The right bottom bearing ends at the support location and extends its width
                // toward the left. With the numbers above and width 3.5, it runs from 260.5 to
                // 264.
                listBearings.Add(new BottomBearing("R", location - inputRightBearing.Width, location, 0, multipliedWidth, 0, LEFT_OR_RIGHT.LEFT, bottomRightSupportingElement));
            }


            return listBearings;
        }

        /// <summary>
        /// Cuts a hanger model name at each suffix in turn so it matches inventory names. For
        /// example "ABC12 (Max)" and "ABC12/Max" both become "ABC12".
        /// </summary>
        private string RemoveMinMax(string modelName)
        {
            // Truncate any strings form these tokens to end of string
            //     Mimic bottom section where (Max) and (Min) are handled completely seperately
            string sanitized = modelName;

            sanitized = TruncateFrom(sanitized, "(Min)");
            sanitized = TruncateFrom(sanitized, "(Max)");
            sanitized = TruncateFrom(sanitized, "/Min");
            sanitized = TruncateFrom(sanitized, "/Max");
            return sanitized;
        }

        private string TruncateFrom(string s1, string s2)
        {
            // Cuts at the first occurrence of the token and trims the rest; when the token is
            // absent the text is returned untrimmed.
            return s1.Contains(s2) ? s1.Remove(s1.IndexOf(s2)).Trim() : s1;
        }

        /// <summary>
        /// Only TOP maps to Top; every other mount type, including values not listed, maps to
        /// Bottom.
        /// </summary>
        private MOUNT_TYPE TriforceMountType(StructuredDesign.Common.Material.Hanger.HangerMountType hangerMountType)
        {
            switch (hangerMountType)
            {
                case HangerMountType.BOTTOM:
                    return MOUNT_TYPE.Bottom;
                case HangerMountType.TOP:
                    return MOUNT_TYPE.Top;
            }
            return MOUNT_TYPE.Bottom;
        }

        /// <summary>
        /// Groups are added in a fixed order: concentrated, area, uniform, then moving, which is
        /// skipped when null.
        /// </summary>
        private List<LoadGroup> GetLoadsList()
        {
            var list = new List<LoadGroup>();

            list.AddRange(GetConcentratedLoad());

            list.AddRange(GetAreaLoad());

            list.AddRange(GetUniformLoad());

            var movingLoad = GetMovingLoad();
            if (movingLoad != null)
            {
                list.AddRange(movingLoad);
            }

            return list;
        }

        private List<AnalyzerFacade.Input.Hole> GetHoles()
        {
            return new List<AnalyzerFacade.Input.Hole>();
        }

        /// <summary>
        /// Builds one subfloor over the whole beam. The designation is the sheathing description
        /// followed by "OSB" or "Plywood" and is compared with facade designations after their
        /// double quotes are removed. When the facade has no subfloor types, a null type is passed.
        /// When types exist but none matches, First throws and the error is rethrown naming the
        /// designation.
        /// </summary>
        private List<SubFloor> GetSubFloors()
        {
            var deckThicknessRecord = SheathingManager.Instance.Lookup(_beamDesignInput.DeckThickness);
            string designation = $"{deckThicknessRecord.Description} {(_beamDesignInput.DeckMaterial == DeckMaterial.OSB ? "OSB" : "Plywood")}";
            var subFloorTypes = _facade.GetAvailableSubFloors();
            var totalLength = _beamDesignInput.BeamTotalLength();
            try
            {
                return new List<SubFloor>() {
                    new SubFloor(0, totalLength, LEFT_OR_RIGHT.LEFT, subFloorTypes == null || !subFloorTypes.Any() ? null : subFloorTypes.First(sf => sf.Designation.Replace("\"", "") == designation), true, SUBFLOOR_CONNECTORS.Auto)
                };
            }
            catch (Exception ex)
            {
                throw new Exception($"Subfloor {designation} not available in Triforce", ex);
            }
        }

        /// <summary>
        /// Turns each point load into a group with one entry per nonzero component. Construction
        /// load is sent as the LR type. Points whose components are all zero are skipped and use no
        /// name, so names stay P1, P2 and so on in order.
        /// </summary>
        private List<ConcentratedLoadGroup> GetConcentratedLoad()
        {
            int i = 1;
            var beamLength = _beamDesignInput.BeamTotalLength();

            var listConcentratedLoadGroup = new List<ConcentratedLoadGroup>();
            foreach (var loadPoint in _beamDesignInput.Loads.OfType<LoadPoint>())
            {
                var loads = new List<ConcentratedLoad>();
                if (loadPoint.LoadValue.Live != 0)
                {
                    loads.Add(new ConcentratedLoad(LiveLoad(), loadPoint.LoadValue.Live));
                }
                if (loadPoint.LoadValue.Dead != 0)
                {
                    loads.Add(new ConcentratedLoad(DeadLoad(), loadPoint.LoadValue.Dead));
                }
                if (loadPoint.LoadValue.Wind != 0)
                {
                    loads.Add(new ConcentratedLoad(WindLoad(), loadPoint.LoadValue.Wind));
                }
                if (loadPoint.LoadValue.Snow != 0)
                {
                    loads.Add(new ConcentratedLoad(SnowLoad(), loadPoint.LoadValue.Snow));
                }
                if (loadPoint.LoadValue.Construction != 0)
                {
                    loads.Add(new ConcentratedLoad(LiveRoof(), loadPoint.LoadValue.Construction));
                }

                // Each point is spread over 5.5 inches centered on its location and clamped to the
                // beam. A point at 1 on a 120 beam runs from 0 to 3.75.
                double startLocation = loadPoint.Location - 2.75;
                double endLocation = loadPoint.Location + 2.75;

                if (startLocation < 0)
                {
                    startLocation = 0;
                }
                if (endLocation > beamLength)
                {
                    endLocation = beamLength;
                }

                // Plain points keep ROOF_OTHER. Hanger points pick a cause from the mount type and
                // load side: tension counts as roof and any other side as floor.
                var loadCause = LOAD_CAUSE.ROOF_OTHER;
                if (loadPoint.IsHangerConnection)
                {
                    if (loadPoint.HangerMountType == HangerMountType.BOTTOM)
                    {
                        var hangerMountTop = false;
                        if (_availableHangers == null)
                        {
                            _availableHangers = _facade.GetAvailableHangers();
                        }
                        // Removes spaces, uppercases the name and strips "(MAX)" and "(MIN)"
                        // before the exact match against inventory models. An unmatched model is
                        // treated as not true top mount.
                        var modelRefined = loadPoint.HangerModel.Replace(" ", "").ToUpper();
                        modelRefined = modelRefined.Replace("(MAX)", "");
                        modelRefined = modelRefined.Replace("(MIN)", "");
                        var inventoryHanger = _availableHangers.Where(x => x.Model == modelRefined).FirstOrDefault();
                        if (inventoryHanger != null)
                        {
                            hangerMountTop = inventoryHanger.IsTrueTopMount;
                        }
                        if (loadPoint.LoadSide == LoadSide.Tension)
                        {
                            if (hangerMountTop)
                            {
                                loadCause = LOAD_CAUSE.ROOF_MONO;
                            }
                            else
                            {
                                loadCause = LOAD_CAUSE.ROOF_MULTI;
                            }
                        }
                        else
                        {
                            if (hangerMountTop)
                            {
                                loadCause = LOAD_CAUSE.FLOOR_MONO;
                            }
                            else
                            {
                                loadCause = LOAD_CAUSE.FLOOR_MULTI;
                            }
                        }
                    }
                    else //Mount.Top
                    {
                        if (loadPoint.LoadSide == LoadSide.Tension)
                        {
                            loadCause = LOAD_CAUSE.ROOF_TOP_MOUNT;
                        }
                        else
                        {
                            loadCause = LOAD_CAUSE.FLOOR_TOP_MOUNT;
                        }
                    }
                }

                if (loads.Any())
                {
                    var loadGroup = new ConcentratedLoadGroup("P" + i++, startLocation, endLocation, LEFT_OR_RIGHT.LEFT, ConvertFace(loadPoint.LoadSide), loads, 0, 0, 5.5, loadCause);
                    listConcentratedLoadGroup.Add(loadGroup);
                }
            }
            return listConcentratedLoadGroup;
        }

        /// <summary>
        /// Returns null when there is no input or safe moving load is off. A concentrated moving
        /// load uses the safe live load as is. Otherwise the load is multiplied by the size squared
        /// and divided by 144; a load of 40 with size 24 gives 40 * 576 / 144 = 160. The load may
        /// travel over the whole beam length.
        /// </summary>
        private List<MovingLoadGroup> GetMovingLoad()
        {
            if (_beamDesignInput == null)
            {
                return null;
            }
            if (_beamDesignInput.DoSafe)
            {
                double load = 0.0;
                if (_beamDesignInput.IsMovingLoadConcentrated)
                {
                    load = _beamDesignInput.SafeLiveLoad;
                }
                else
                {
                    load = _beamDesignInput.SafeLiveLoad * _beamDesignInput.MovingLoadSize * _beamDesignInput.MovingLoadSize / 144;
                }
                var mlg1 = new MovingLoadGroup("MCL1", load, _beamDesignInput.MovingLoadSize,
                    0, _beamDesignInput.BeamTotalLength(), LEFT_OR_RIGHT.LEFT);
                return new List<MovingLoadGroup>() { mlg1 };
            }
            return null;
        }

        /// <summary>
        /// Compression maps to the top face, tension to the bottom and centered to the side center.
        /// Any other value throws.
        /// </summary>
        private FACES ConvertFace(LoadSide loadSide)
        {
            switch (loadSide)
            {
                case LoadSide.Compression:
                    return FACES.TOP;
                case LoadSide.Centered:
                    return FACES.SIDECENTER;
                case LoadSide.Tension:
                    return FACES.BOTTOM;

                default:
                    throw new ArgumentOutOfRangeException(nameof(loadSide), loadSide, null);
            }
        }

        /// <summary>
        /// Builds a fixed 500 snow load at 35 to 37.5 on the side center. It uses no input values.
        /// </summary>
        private AnalyzerFacade.Input.LoadGroups.ConcentratedLoadGroup GetConcentratedLoadFromFrontHangerDemo()
        {
            var loads = new List<ConcentratedLoad>()
            {
                new ConcentratedLoad(_facade.GetAvailableLoadTypes().First(lt => lt.Symbol.ToUpperInvariant() == "S"), 500)
            };
            var load = new ConcentratedLoadGroup("P2", 35, 35 + 2.50, LEFT_OR_RIGHT.LEFT, FACES.SIDECENTER, loads, 0, 0, 2.5, LOAD_CAUSE.FLOOR_TOP_MOUNT);
            return load;
        }

        /// <summary>
        /// Sends each tapered load as a dead line load whose end values are the sums of all
        /// components at each end. Every group is named "L1".
        /// </summary>
        private List<LineLoadGroup> GetLineLoadDemo()
        {
            var load = new List<LineLoadGroup>();
            foreach (var loadTapered in _beamDesignInput.Loads.OfType<LoadTapered>())
            {
                var lineLoad = new LineLoadGroup("L1", loadTapered.StartLocation, loadTapered.EndLocation, LEFT_OR_RIGHT.LEFT, FACES.TOP, new List<Load>()
                {
                    new Load( _facade.GetAvailableLoadTypes().First(lt => lt.Symbol.ToUpperInvariant() == "D"), loadTapered.StartLoad.SumLoads(), loadTapered.EndLoad.SumLoads())
                }, 0, 0, 12, false);
                load.Add(lineLoad);
            }

            return load;
        }


        /// <summary>
        /// Takes only tapered loads not given per square foot and with end after start, so
        /// zero-length and reversed loads are dropped. A component is kept when either end is
        /// nonzero. Unlike point loads, a group with no nonzero components is still added, with an
        /// empty load list.
        /// </summary>
        private List<UniformLoadGroup> GetUniformLoad()
        {
            var list = new List<UniformLoadGroup>();

            int i = 1;
            foreach (var loadTapered in _beamDesignInput.Loads.OfType<LoadTapered>().Where(l => !l.IsPSF && l.EndLocation > l.StartLocation))
            {
                var loads = new List<Load>();
                if (loadTapered.StartLoad.Live != 0 || loadTapered.EndLoad.Live != 0)
                {
                    loads.Add(new Load(LiveLoad(), loadTapered.StartLoad.Live, loadTapered.EndLoad.Live));
                }
                if (loadTapered.StartLoad.Dead != 0 || loadTapered.EndLoad.Dead != 0)
                {
                    loads.Add(new Load(DeadLoad(), loadTapered.StartLoad.Dead, loadTapered.EndLoad.Dead));
                }
                if (loadTapered.StartLoad.Wind != 0 || loadTapered.EndLoad.Wind != 0)
                {
                    loads.Add(new Load(WindLoad(), loadTapered.StartLoad.Wind, loadTapered.EndLoad.Wind));
                }
                if (loadTapered.StartLoad.Snow != 0 || loadTapered.EndLoad.Snow != 0)
                {
                    loads.Add(new Load(SnowLoad(), loadTapered.StartLoad.Snow, loadTapered.EndLoad.Snow));
                }
                if (loadTapered.StartLoad.Construction != 0 || loadTapered.EndLoad.Construction != 0)
                {
                    loads.Add(new Load(LiveRoof(), loadTapered.StartLoad.Construction, loadTapered.EndLoad.Construction));
                }

                var loadGroup = new UniformLoadGroup("U" + i++, loadTapered.StartLocation, loadTapered.EndLocation, LEFT_OR_RIGHT.LEFT, ConvertFace(loadTapered.LoadSide), loads);
                list.Add(loadGroup);
            }

            return list;
        }

        /// <summary>
        /// Sends per-square-foot tapered loads with their tributary width, then tie-in loads with a
        /// constant value over their range. One counter names both kinds, so tie-ins continue after
        /// the tapered loads, e.g. A1, A2, then A3.
        /// </summary>
        private List<AreaLoadGroup> GetAreaLoad()
        {
            var list = new List<AreaLoadGroup>();

            int i = 1;
            foreach (var loadTapered in _beamDesignInput.Loads.OfType<LoadTapered>().Where(l => l.IsPSF))
            {
                var loads = new List<AreaLoad>();
                if (loadTapered.StartLoad.Live != 0 || loadTapered.EndLoad.Live != 0)
                {
                    loads.Add(new AreaLoad(LiveLoad(), loadTapered.StartLoad.Live, loadTapered.EndLoad.Live));
                }
                if (loadTapered.StartLoad.Dead != 0 || loadTapered.EndLoad.Dead != 0)
                {
                    loads.Add(new AreaLoad(DeadLoad(), loadTapered.StartLoad.Dead, loadTapered.EndLoad.Dead));
                }
                if (loadTapered.StartLoad.Wind != 0 || loadTapered.EndLoad.Wind != 0)
                {
                    loads.Add(new AreaLoad(WindLoad(), loadTapered.StartLoad.Wind, loadTapered.EndLoad.Wind));
                }
                if (loadTapered.StartLoad.Snow != 0 || loadTapered.EndLoad.Snow != 0)
                {
                    loads.Add(new AreaLoad(SnowLoad(), loadTapered.StartLoad.Snow, loadTapered.EndLoad.Snow));
                }
                if (loadTapered.StartLoad.Construction != 0 || loadTapered.EndLoad.Construction != 0)
                {
                    loads.Add(new AreaLoad(LiveRoof(), loadTapered.StartLoad.Construction, loadTapered.EndLoad.Construction));
                }

                var loadGroup = new AreaLoadGroup("A" + i++, loadTapered.StartLocation, loadTapered.EndLocation, LEFT_OR_RIGHT.LEFT, ConvertFace(loadTapered.LoadSide), loads, loadTapered.TributaryWidth, false);
                list.Add(loadGroup);
            }

            foreach (var loadTieIn in _beamDesignInput.Loads.OfType<LoadTieIn>())
            {
                var loads = new List<AreaLoad>();
                if (loadTieIn.Load.Live != 0)
                {
                    loads.Add(new AreaLoad(LiveLoad(), loadTieIn.Load.Live, loadTieIn.Load.Live));
                }
                if (loadTieIn.Load.Dead != 0)
                {
                    loads.Add(new AreaLoad(DeadLoad(), loadTieIn.Load.Dead, loadTieIn.Load.Dead));
                }
                if (loadTieIn.Load.Wind != 0)
                {
                    loads.Add(new AreaLoad(WindLoad(), loadTieIn.Load.Wind, loadTieIn.Load.Wind));
                }
                if (loadTieIn.Load.Snow != 0)
                {
                    loads.Add(new AreaLoad(SnowLoad(), loadTieIn.Load.Snow, loadTieIn.Load.Snow));
                }
                if (loadTieIn.Load.Construction != 0)
                {
                    loads.Add(new AreaLoad(LiveRoof(), loadTieIn.Load.Construction, loadTieIn.Load.Construction));
                }

                // The tie-in tributary width is the sum of the two adjustments divided by 4;
                // adjustments 24 and 36 give 15.
                var loadGroup = new AreaLoadGroup("A" + i++, loadTieIn.StartLocation, loadTieIn.EndLocation, LEFT_OR_RIGHT.LEFT, ConvertFace(loadTieIn.LoadSide), loads, (loadTieIn.StartTieInAdj + loadTieIn.EndTieInAdj) / 4, false);
                list.Add(loadGroup);
            }

            return list;
        }

        #region Get each load type

        /// <summary>
        /// Each lookup asks the facade for its load types again and matches the symbol after
        /// uppercasing it. First throws when the symbol is missing.
        /// </summary>
        private AnalyzerFacade.Input.LoadGroups.Loads.LoadType LiveLoad()
        {
            return _facade.GetAvailableLoadTypes().First(lt => lt.Symbol.ToUpperInvariant() == "L");
        }

        private AnalyzerFacade.Input.LoadGroups.Loads.LoadType DeadLoad()
        {
            return _facade.GetAvailableLoadTypes().First(lt => lt.Symbol.ToUpperInvariant() == "D");
        }

        private AnalyzerFacade.Input.LoadGroups.Loads.LoadType WindLoad()
        {
            return _facade.GetAvailableLoadTypes().First(lt => lt.Symbol.ToUpperInvariant() == "W");
        }

        private AnalyzerFacade.Input.LoadGroups.Loads.LoadType SnowLoad()
        {
            return _facade.GetAvailableLoadTypes().First(lt => lt.Symbol.ToUpperInvariant() == "S");
        }
        private AnalyzerFacade.Input.LoadGroups.Loads.LoadType LiveRoof()
        {
            // Construction load values are sent as the LR load type, and GetReactionsTriforce maps
            // LR back to Construction.
            return _facade.GetAvailableLoadTypes().First(lt => lt.Symbol.ToUpperInvariant() == "LR");
        }

        #endregion

        /// <summary>
        /// Builds a fixed self-weight group. It uses no input values.
        /// </summary>
        private SelfWeightLoadGroup GetSelfweightLoadDemo()
        {
            return new SelfWeightLoadGroup("SW1", 0, 0, 142.0, LEFT_OR_RIGHT.LEFT);
        }

        private AnalyzerFacade.Input.MaterialPreference GetMaterialPreference()
        {
            return MaterialPreferenceMaker.GetMaterialPreference(_facade);
        }

        private bool CheckEquals(double v1, double v2)
        {
            // Absolute tolerance used to match lumber sizes; 0.75 and 0.7500001 count as equal.
            return Math.Abs(v1 - v2) < 0.00001;
        }

        public void ShowOutput()
        {
        }

        /// <summary>
        /// Needs an output from Analyze, otherwise it returns an empty array. The identifier passed
        /// is not compared with DataIdentifier before the facade is asked.
        /// </summary>
        public byte[] GetReportBytes(Guid dataIdentifier)
        {
            if (AnalyzerOutput != null)
            {
                return _facade.GetReportBytes(dataIdentifier);
            }
            return new byte[0];
        }

        /// <summary>
        /// Needs a stored output. The reactions for the given key are turned into a load by load
        /// type.
        /// </summary>
        public StructuredDesign.Engineering.BeamDesign.Model.Loading.Load Reaction(string indexToReactions)
        {
            var loads = AnalyzerOutput.Reactions[indexToReactions];
            return GetReactionsTriforce(loads);
        }

        private StructuredDesign.Engineering.BeamDesign.Model.Loading.Load GetReactionsTriforce(List<ReactionByLoadType> reactionList)
        {
            var load = new StructuredDesign.Engineering.BeamDesign.Model.Loading.Load();
            foreach (var reaction in reactionList)
            {
                var val = reaction.MaxReaction.Magnitude;
                // Only L, D, S, W and RL/LR are copied; other symbols are ignored. A later entry
                // with the same symbol overwrites an earlier one.
                switch (reaction.Type.Symbol)
                {
                    case "L": load.Live = val; break;
                    case "D": load.Dead = val; break;
                    case "S": load.Snow = val; break;
                    case "W": load.Wind = val; break;
                    case "RL":
                    case "LR":
                        load.Construction = val;
                        break;
                }
            }
            return load;
        }

        /// <summary>
        /// Creates the shared facade when none exists, without setting a building code. It returns
        /// an empty list when no OJ2000 joist matches or the facade returns no components.
        /// Otherwise it copies each component's type, two lines, thickness and width into the
        /// plugin's own type.
        /// </summary>
        public List<StructuredDesign.Engineering.BeamDesign.Plugins.Triforce.JoistComponents> GetOJ2000JoistCoordinates(string grade, double width, double depth, double length)
        {
            var result = new List<StructuredDesign.Engineering.BeamDesign.Plugins.Triforce.JoistComponents>();
            if (_facade == null)
            {
                _facade = new AnalyzerFacade.AnalyzerFacade();
            }
            var inventoryJoist = LookupOJ2000(grade, depth, width, length);
            if (inventoryJoist == null)
                return result;
            var components = _facade.GetJoistsCoordinates(inventoryJoist);
            if (components == null)
                return result;
            foreach (AnalyzerFacade.Input.JoistComponents component in components)
            {
                var comp = new StructuredDesign.Engineering.BeamDesign.Plugins.Triforce.JoistComponents();
                comp.ComponentType = component.ComponentType.AsComponentType();
                comp.Line1End = component.Line1End.AsPoint();
                comp.Line1Start = component.Line1Start.AsPoint();
                comp.Line2End = component.Line2End.AsPoint();
                comp.Line2Start = component.Line2Start.AsPoint();
                comp.Thickness = component.Thickness;
                comp.Width = component.Width;
                result.Add(comp);
            }
            return result;
        }

        /// <summary>
        /// Only a blank result is rejected. "Not Allowed" is not blank, so it is applied and
        /// stored. The job name stays unchanged.
        /// </summary>
        public void SetBuildingCode(DesignMethod designMethod, BuildingCodeCanada buildingCodeCanada, BuildingCodeUSA buildingCodeUSA)
        {
            var newBuildingCode = GetTriforceBuildingCodeName(designMethod, buildingCodeCanada, buildingCodeUSA);
            if (!string.IsNullOrWhiteSpace(newBuildingCode))
            {
                _facade.SetBuildingCode(newBuildingCode);
                _currentBuildingCode = newBuildingCode;
            }
        }


        #region utilities for conversion Common
        /// <summary>
        /// Static so callers without a controller state can use it, and it creates the shared
        /// facade when missing. US codes are used only for BeamDesign; every other design method
        /// maps the Canadian code by year. Both the 2021 IBC entries and the California amendment
        /// map to the ICC 2018 name, and both 2022 CBC entries to the ICC 2021 name. Unlisted codes
        /// give "Not Allowed".
        /// </summary>
        private static string GetTriforceBuildingCodeName(DesignMethod designMethod, BuildingCodeCanada buildingCodeCanada, BuildingCodeUSA buildingCodeUSA)
        {
            if (_facade == null)
            {
                _facade = new AnalyzerFacade.AnalyzerFacade();
            }

            var codes = _facade.GetAvailableBuildingCodes();

            string newBuildingCode;

            //Only 2012 On USA /  All Canada
            if (designMethod == DesignMethod.BeamDesign)
            {
                switch (buildingCodeUSA)
                {
                    case BuildingCodeUSA.Off:
                        newBuildingCode = "Not Allowed";
                        break;

                    case BuildingCodeUSA.ICC2009_IBH_IBC2009:
                        newBuildingCode = "ICC 2012-IBC/IRC (USA)";
                        break;

                    case BuildingCodeUSA.ICC2012_IBH_IBC2012:
                        newBuildingCode = "ICC 2012-IBC/IRC (USA)";
                        break;

                    case BuildingCodeUSA.ICC2015_IBH_IBC2015:
                        newBuildingCode = "ICC 2015-IBC/IRC (USA)";
                        break;

                    case BuildingCodeUSA.ICC2018_IBH_IBC2018:
                        newBuildingCode = "ICC 2018-IBC/IRC (USA)";
                        break;

                    case BuildingCodeUSA.IBC2021_IBH_IBC2021_CAL_Amend:
                        newBuildingCode = "ICC 2018-IBC/IRC (USA)";
                        break;

                    case BuildingCodeUSA.IBC2021_IBH_IBC2021:
                        newBuildingCode = "ICC 2018-IBC/IRC (USA)";
                        break;

                    case BuildingCodeUSA.LA_County_2021:
                        newBuildingCode = "Not Allowed";
                        break;

                    case BuildingCodeUSA.ICC_2015_IBC_with_2020_CBC:
                        newBuildingCode = "Not Allowed";
                        break;

                    case BuildingCodeUSA.ICC_2021_IBC_with_2022_CBC:
                        newBuildingCode = "ICC 2021-IBC/IRC (USA)";
                        break;

                    case BuildingCodeUSA.ICC_2021_IBC_with_2022_CBC_Santa_Clara_County:
                        newBuildingCode = "ICC 2021-IBC/IRC (USA)";
                        break;

                    case BuildingCodeUSA.San_Francisco_2022:
                        newBuildingCode = "Not Allowed";
                        break;

                    default:
                        newBuildingCode = "Not Allowed";
                        break;
                }
            }
            else
            {
                switch (buildingCodeCanada)
                {
                    case BuildingCodeCanada.NationalBuildingCode2005:
                        newBuildingCode = "2005 NBC (Canada)";
                        break;

                    case BuildingCodeCanada.NationalBuildingCode2010:
                        newBuildingCode = "2010 NBC (Canada)";
                        break;

                    case BuildingCodeCanada.NationalBuildingCode2015:
                        newBuildingCode = "2015 NBC (Canada)";
                        break;

                    default:
                        newBuildingCode = "Not Allowed";
                        break;
                }
            }
            return newBuildingCode;
        }
        #endregion


        public List<string> GetHangerModels()
        {
            // Triforce
            if (_facade == null)
            {
                // This creates the facade through GetTriforceBuildingCodeName and applies the 2018
                // US code, but does not update _currentJobName.
                SetBuildingCode(DesignMethod.BeamDesign, BuildingCodeCanada.NationalBuildingCode2015, BuildingCodeUSA.IBC2021_IBH_IBC2021_CAL_Amend);
            }

            // Asks the facade each time instead of using the static hanger cache.
            return _facade.GetAvailableHangers().Select(x => x.Model).ToList();
        }

        private string GetGussetsJSON()
        {
            if (AnalyzerOutput == null)
            {
                return null;
            }

            // Copies the reinforcements into an array and serializes it as indented JSON with
            // Newtonsoft.Json.
            var reinfs = new List<ExportationReinforcement>(AnalyzerOutput.Reinforcements).ToArray();
            var ret = JsonConvert.SerializeObject(reinfs, Formatting.Indented);
            return ret;
        }

        private string GetWoodPostsJSON()
        {
            if (AnalyzerOutput == null || AnalyzerOutput.WoodPosts == null)
            {
                return null;
            }

            var posts = AnalyzerOutput.WoodPosts.ToArray();
            var ret = JsonConvert.SerializeObject(posts, Formatting.Indented);
            return ret;
        }

        private string GetWoodFillersJSON()
        {
            if (AnalyzerOutput == null || AnalyzerOutput.WoodFillers == null)
            {
                return null;
            }

            var fillers = AnalyzerOutput.WoodFillers.ToArray();
            var ret = JsonConvert.SerializeObject(fillers, Formatting.Indented);
            return ret;
        }

        private string GetLumberBlockFillerJSON()
        {
            // An empty filler list also gives null rather than "[]", unlike posts and wood
            // fillers, which serialize an empty array.
            if (AnalyzerOutput == null || AnalyzerOutput.LumberBlockFiller == null || AnalyzerOutput.LumberBlockFiller.Count == 0)
            {
                return null;
            }

            var lbfillers = AnalyzerOutput.LumberBlockFiller.ToArray();
            var ret = JsonConvert.SerializeObject(lbfillers, Formatting.Indented);
            return ret;
        }

        /// <summary>
        /// Returns null, not an empty array, when no facade exists yet or no list is given.
        /// </summary>
        public byte[] GetBatchPDFBytes(List<Guid> guids)
        {
            if (_facade == null)
            {
                return null;
            }

            if (guids == null)
            {
                return null;
            }

            return _facade.GetBatchReportBytes(guids);
        }

        public int GetPluginRevision() => 1005;

    }
}
