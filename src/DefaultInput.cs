/*
 * Builds a complete sample AnalyzerInput for one joist from fixed values and from items picked out
 * of the facade's catalogs (joists, lumber, subfloors, load types, gypsum board).
 * GetDefaultAnalyzerInput is the entry point: it stores the facade in _facade, which every
 * instance helper reads, so the helpers only work after it has set that field. Catalog lookups
 * that use First throw InvalidOperationException when nothing matches, while those using
 * FirstOrDefault or an emptiness check pass null on instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AnalyzerFacade;
using AnalyzerFacade.Input;
using AnalyzerFacade.Input.Bearings;
using AnalyzerFacade.Input.Deflection;
using AnalyzerFacade.Input.LoadGroups;
using AnalyzerFacade.Input.LoadGroups.AutoLoadGroup;
using AnalyzerFacade.Input.LoadGroups.Loads;

namespace LANTERIX.TriforcePlugin
{
    internal class DefaultInput
    {
        /// <summary>
        /// Treats two doubles as equal when they differ by less than 1e-5, so catalog sizes with
        /// rounding still match; for example 3.4999999 and 3.5 compare equal.
        /// </summary>
        private static bool CheckEquals(double v1, double v2)
        {
            return Math.Abs(v1 - v2) < 1e-5;
        }

        /// <summary>
        /// Set by GetDefaultAnalyzerInput and read by every non-static helper below; it stays null
        /// until that method runs.
        /// </summary>
        private AnalyzerFacade.AnalyzerFacade _facade;

        public AnalyzerInput GetDefaultAnalyzerInput(AnalyzerFacade.AnalyzerFacade facade, string buildingCode)
        {
            _facade = facade;

            // Each builder reads only _facade and its own constants, so they do not depend on one
            // another's results.
            var jobParameters = GetJobParametersDemo();
            var analysisParameters = GetAnalysisParametersDemo(buildingCode);
            var elemParameters = GetDefaultElementParameters();
            var elementSurroundingsParameters = GetElementSurroundingsParametersDemo();
            var preferences = GetMaterialPreference();

            return new AnalyzerInput(analysisParameters, jobParameters, elemParameters, elementSurroundingsParameters, preferences);
        }

        private MaterialPreference GetMaterialPreference()
        {
            return MaterialPreferenceMaker.GetMaterialPreference(_facade);
        }

        /// <summary>
        /// The surroundings combine two bearings, the area and self-weight load groups, one
        /// subfloor, an empty hole list, strapping and a gypsum panel.
        /// </summary>
        private JoistSurrondingsParameters GetElementSurroundingsParametersDemo()
        {
            List<Bearing> bearings = GetBearingsDemo();
            List<LoadGroup> loads = GetLoadsListDemo();
            List<SubFloor> subFloors = GetSubFloorsDemo();
            Strappings strappings = GetStrappingDemo();
            InventoryPanel gypse = GetGypseDemo();

            double locationOnJoist = 19.2;

            return new JoistSurrondingsParameters(bearings, loads, subFloors, new List<Hole>(), locationOnJoist, strappings, gypse);
        }

        private InventoryPanel GetGypseDemo()
        {
            // FirstOrDefault yields null when the facade lists no gypsum board, so the
            // surroundings can carry a null panel.
            return _facade.GetAvailableGypsumBoard().FirstOrDefault();
        }

        private Strappings GetStrappingDemo()
        {
            // Picks the first lumber that is 0.75 by 3.5 within the CheckEquals tolerance; First
            // throws if no such lumber exists.
            return new Strappings(_facade.GetAvailableLumbers().First(g => CheckEquals(g.Width, 0.75) && CheckEquals(g.Depth, 3.5)), 12.8);
        }

        private List<SubFloor> GetSubFloorsDemo()
        {
            const string designation = "7/8\" APA Rated Sturd-I-Floor Plywood";

            // A null or empty list gives the subfloor a null material. A non-empty list with no
            // entry whose Designation equals the constant exactly (case-sensitive) makes First
            // throw.
            var availableSubFloors = _facade.GetAvailableSubFloors();

            return new List<SubFloor>
            {
                new SubFloor(
                    0,
                    142,
                    LEFT_OR_RIGHT.RIGHT,
                    availableSubFloors != null && availableSubFloors.Any() ? availableSubFloors.First(sf => sf.Designation == designation) : null,
                    true,
                    SUBFLOOR_CONNECTORS.G1),
            };
        }

        private List<Hole> GetHolesDemo()
        {
            return new List<Hole>
            {
                new Hole(HOLESHAPE.Round, 127, 4.75, 6, 6, LEFT_OR_RIGHT.RIGHT),
            };
        }

        /// <summary>
        /// Only the area load and the self-weight group go into the input.
        /// </summary>
        private List<LoadGroup> GetLoadsListDemo()
        {
            var areaLoad = GetAreaLoadDemo();

            var selfweightLoad = GetSelfweightLoadDemo();

            return new List<LoadGroup>
            {
                areaLoad,
                selfweightLoad,
            };
        }

        /// <summary>
        /// The load type is matched by upper-casing its Symbol, so "s" and "S" both match; First
        /// throws if the facade has no such type.
        /// </summary>
        private ConcentratedLoadGroup GetConcentratedLoadDemo()
        {
            return new ConcentratedLoadGroup
            (
                "P1",
                80,
                85.5,
                LEFT_OR_RIGHT.RIGHT,
                FACES.TOP,
                new List<ConcentratedLoad>
                {
                    // Un seul element a modifier pour changer le load Type de la charge
                    new ConcentratedLoad(_facade.GetAvailableLoadTypes().First(lt => lt.Symbol.ToUpperInvariant() == "S"), 500),
                },
                6,
                0,
                5.5,
                LOAD_CAUSE.S);
        }

        private ConcentratedLoadGroup GetConcentratedLoadFromFrontHangerDemo()
        {
            return new ConcentratedLoadGroup
            (
                "P2",
                35,
                37.5,
                LEFT_OR_RIGHT.RIGHT,
                FACES.BOTTOM,
                new List<ConcentratedLoad>
                {
                    // Un seul element a modifier pour changer le load Type de la charge
                    new ConcentratedLoad(_facade.GetAvailableLoadTypes().First(lt => lt.Symbol.ToUpperInvariant() == "S"), 500),
                },
                0,
                0,
                2.5,
                LOAD_CAUSE.R);
        }

        /// <summary>
        /// Same symbol lookup as above, here for "D", with the load given as 2000 and 2000.
        /// </summary>
        private LineLoadGroup GetLineLoadDemo()
        {
            return new LineLoadGroup
            (
                "L1",
                0,
                5.5,
                LEFT_OR_RIGHT.LEFT,
                FACES.TOP,
                new List<Load>
                {
                    // Un seul element a modifier pour changer le load Type de la charge
                    new Load(_facade.GetAvailableLoadTypes().First(lt => lt.Symbol.ToUpperInvariant() == "D"), 2000, 2000),
                },
                6,
                0,
                12,
                false);
        }

        /// <summary>
        /// Builds a group from 25 to 75 whose single load uses type "L" with values 0 and 150.
        /// </summary>
        private UniformLoadGroup GetUniformLoadDemo()
        {
            return new UniformLoadGroup
            (
                "U1",
                25,
                75,
                LEFT_OR_RIGHT.RIGHT,
                FACES.TOP,
                new List<Load>
                {
                    // Un seul element a modifier pour changer le load Type de la charge
                    new Load(_facade.GetAvailableLoadTypes().First(lt => lt.Symbol.ToUpperInvariant() == "L"), 0, 150),
                });
        }

        /// <summary>
        /// Two entries share one group: type "L" with 40 and 40, and type "D" with 10 and 10. Each
        /// symbol is looked up separately, so the facade must list both.
        /// </summary>
        private AreaLoadGroup GetAreaLoadDemo()
        {
            return new AreaLoadGroup
            (
                "A1",
                0,
                142,
                LEFT_OR_RIGHT.RIGHT,
                FACES.TOP,
                new List<AreaLoad>
                {
                    // Un seul element a modifier pour changer le load Type de la charge
                    new AreaLoad(_facade.GetAvailableLoadTypes().First(lt => lt.Symbol.ToUpperInvariant() == "L"), 40, 40),
                    new AreaLoad(_facade.GetAvailableLoadTypes().First(lt => lt.Symbol.ToUpperInvariant() == "D"), 10, 10),
                });
        }

        /// <summary>
        /// Static because it reads nothing from the facade; its range 0 to 142 matches the joist
        /// length used elsewhere in this class.
        /// </summary>
        private static SelfWeightLoadGroup GetSelfweightLoadDemo()
        {
            return new SelfWeightLoadGroup("SW1", 0, 0, 142, LEFT_OR_RIGHT.RIGHT);
        }

        /// <summary>
        /// Both bearings built below share the same supportingElement55 instance and pass
        /// double.NaN for one position argument.
        /// </summary>
        private List<Bearing> GetBearingsDemo()
        {
            // The supporting element 9.5 deep is used by no bearing below; both bearings use the one
            // 5.5 deep.
            var supportingElement95 = new SupportingElement(9.5, new List<double> { 5.5 }, 48, BEARING_MATERIAL.BEARING_MATERIAL_SYP, false, false, CLASS_OF_SERVICE.NORMAL, new Treatment(TREATMENT_TYPE.NONE, 1.0, 1.0));
            var supportingElement55 = new SupportingElement(5.5, new List<double> { 1.5 }, 48, BEARING_MATERIAL.BEARING_MATERIAL_SYP, false, false, CLASS_OF_SERVICE.NORMAL, new Treatment(TREATMENT_TYPE.NONE, 1.0, 1.0));
            var selectedHanger = _facade.GetAvailableHangers().FirstOrDefault(h => h.Manufacturer.Equals("Simpson") && h.Model.Equals("HUC310"));

            return new List<Bearing>
            {
                new BottomBearing("L", 0, 5.5, 0, double.NaN, 0, LEFT_OR_RIGHT.RIGHT, supportingElement55),
                new BottomBearing("R", 0, 5.5, 0, double.NaN, 0, LEFT_OR_RIGHT.LEFT, supportingElement55),
            };
        }

        /// <summary>
        /// Takes the first catalog joist, or null when the list is null or empty. The 142 here
        /// matches the extent of the subfloor, the area load and the self-weight group.
        /// </summary>
        private JoistParameters GetDefaultElementParameters()
        {
            var availableJoists = _facade.GetAvailableJoists();

            return new JoistParameters
            (
                "J1",
                availableJoists != null && availableJoists.Any() ? availableJoists[0] : null,
                1,
                142,
                0,
                USAGE.RESIDENTIAL_FLOOR_OR_SEISMIC,
                CLASS_OF_SERVICE.NORMAL,
                treatment: new Treatment(TREATMENT_TYPE.NONE, 1.0, 1.0)
            );
        }

        /// <summary>
        /// buildingCode is the only value that comes from the caller; every other setting is fixed.
        /// </summary>
        private AnalysisParameters GetAnalysisParametersDemo(string buildingCode)
        {
            var deflectionCriterias = GetDeflectionCriteriasDemo();

            return new AnalysisParameters(
                buildingCode,
                IMPORTANCE_OF_BUILDING.NORMAL,
                ALTITUDE.One_Thousand_Or_Under,
                CONSEQUENCE_CLASS.NORMAL,
                FLOOD_ZONE.NO,
                LOAD_SHARING.SINGLE,
                deflectionCriterias);
        }

        /// <summary>
        /// Passes three criteria in order, with 360, 360 and 240 as first arguments and NaN as the
        /// second.
        /// </summary>
        private DeflectionCriterias GetDeflectionCriteriasDemo()
        {
            return new DeflectionCriterias(
                    new DeflectionCriteria(360, double.NaN),
                    new DeflectionCriteria(360, double.NaN),
                    new DeflectionCriteria(240, double.NaN)
                );
        }

        /// <summary>
        /// Fills the job with fixed labels and imperial units; nothing here reads the facade.
        /// </summary>
        private JobParameters GetJobParametersDemo()
        {
            var contactInfo = new ContactInfo(
                "CustomerName",
                "CustomerAddress",
                "CustomerCity",
                "CustomerProvinceOrState",
                "CustomerCountry",
                "CustomerPostalCode",
                "CustomerPhone");

            var manufacturerContactInfo = new ContactInfo(
                "ManufaturerName",
                "ManufaturerAddress",
                "ManufaturerCity",
                "ManufaturerProvinceOrState",
                "ManufaturerCountry",
                "ManufaturerPostalCode",
                "ManufaturerPhone");

            return new JobParameters(
                UNITS.IMPERIAL,
                "JobNumber",
                "JobName",
                "DrawingBy",
                contactInfo,
                manufacturerContactInfo,
                "Delivery address");
        }
    }
}
