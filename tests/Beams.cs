/*
 * Test helpers that act as the host for OpenJoistController. Controller composes the plug-in
 * through MEF. OpenJoist builds a default beam, Initialized hands a beam to a fresh controller,
 * and Shown captures the analyzer input the controller writes to the console and parses it as
 * JSON. Restart clears the controller's static fields through reflection. Console.Out and those
 * static fields are process-wide state, so callers that use Shown or Restart must not run at the
 * same time as other tests.
 */
using System;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Reflection;
using LANTERIX.TriforceInterface;
using Newtonsoft.Json.Linq;
using StructuredDesign.Common;
using StructuredDesign.Common.Material.Beam;
using StructuredDesign.Engineering.BeamDesign.Model;

namespace LANTERIX.TriforcePlugin.Tests
{
    /// <summary>The host's part: composes the controller, builds beams, reads what the analyzer window shows.</summary>
    internal static class Beams
    {
        public static IOJController Controller()
        {
            // Each call builds a new container over the assembly that declares IOJController.
            // Instance state is therefore never shared between two Controller() calls, but the
            // controller's static fields are. GetExportedValue throws unless exactly one export
            // matches.
            var container = new CompositionContainer(new AssemblyCatalog(typeof(IOJController).Assembly));
            return container.GetExportedValue<IOJController>();
        }

        /// <summary>An OpenJoist on bottom bearings 3.5 wide over the given spans, with a 23/32" OSB deck.</summary>
        public static BeamDesignInput OpenJoist(params double[] spans)
        {
            // With no spans the beam is one 144-inch span. There is always one bearing more than
            // there are spans: OpenJoist() gives 2 bearings and OpenJoist(150, 200) gives 3. Each
            // bearing is 3.5 wide and keeps the enum default material, Wood.
            return new BeamDesignInput
            {
                Job = "T-1",
                JobName = "Test job",
                Mark = "J1",
                DesignMethod = DesignMethod.BeamDesign,
                BuildingCodeUSA = BuildingCodeUSA.ICC2012_IBH_IBC2012,
                BeamType = BeamType.OpenJoist,
                MaterialInput = new BeamMaterialInput { Material = "OJ Standard", Width = 3.5, Depth = 11.875 },
                Spans = spans.Length == 0 ? new[] { 144.0 } : spans,
                Bearings = Enumerable.Range(0, Math.Max(spans.Length, 1) + 1).Select(i => new BearingInput { Width = 3.5 }).ToArray(),
                Spacing = 16,
                DeckThickness = 0.71875,
                DeckMaterial = DeckMaterial.OSB,
            };
        }

        public static IOJController Initialized(BeamDesignInput beam)
        {
            var controller = Controller();
            controller.Initialize(beam);
            return controller;
        }

        /// <summary>The input the controller hands the analyzer, as its window's stand-in writes it.</summary>
        public static JObject Shown(Action show)
        {
            var written = new StringWriter();
            var console = Console.Out;
            // Console.SetOut swaps the writer for the whole process. The finally block puts the
            // old writer back even when show throws, so later tests still print normally.
            Console.SetOut(written);
            try
            {
                show();
            }
            finally
            {
                Console.SetOut(console);
            }
            var text = written.ToString();
            // Text written before the JSON is skipped by starting at the first '{'. If nothing
            // with a brace was written, IndexOf gives -1 and Substring throws.
            return JObject.Parse(text.Substring(text.IndexOf('{')));
        }

        public static JObject Shown(BeamDesignInput beam)
        {
            var controller = Initialized(beam);
            // The same beam goes to both Initialize and ShowTriforceUI, so the shown input
            // reflects only this beam.
            return Shown(() => controller.ShowTriforceUI(beam));
        }

        /// <summary>
        /// The property name is spelled exactly as the controller writes it.
        /// </summary>
        public static JObject Surroundings(BeamDesignInput beam) => (JObject)Shown(beam)["ElementSurrondingsParameters"];

        /// <summary>Forgets the controller's static facade and codes, as when the host has just started.</summary>
        public static void Restart()
        {
            foreach (var name in new[] { "_facade", "_currentBuildingCode", "_currentJobName" })
            {
                // If one of these fields is renamed, GetField returns null and SetValue then
                // throws NullReferenceException, so the names here must follow the controller's
                // fields.
                typeof(OpenJoistController).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            }
        }
    }
}
