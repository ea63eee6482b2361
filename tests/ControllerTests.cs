using System.ComponentModel.Composition.Hosting;
using LANTERIX.TriforceInterface;
using LANTERIX.TriforcePlugin;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LANTERIX.TriforcePlugin.Tests
{
    public class ControllerTests
    {
        [Fact]
        public void MefExportGivesTheController()
        {
            using (var container = new CompositionContainer(new AssemblyCatalog(typeof(OpenJoistController).Assembly)))
            {
                Assert.IsType<OpenJoistController>(container.GetExportedValue<IOJController>());
            }
        }
    }
}
