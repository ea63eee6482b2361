// Stand-in for the beam design host program's plug-in contracts and shell options
// (StructuredDesign.Engineering.BeamDesign.Plugins, StructuredDesign.Shell.Common.CommonOptions).
using System.Collections.Generic;
using System.Windows;
using StructuredDesign.Engineering.BeamDesign.Plugins.Triforce;

namespace StructuredDesign.Engineering.BeamDesign.Plugins
{
    public interface IJoistCoordinates
    {
        List<JoistComponents> GetOJ2000JoistCoordinates(string grade, double width, double depth, double length);
    }
}

namespace StructuredDesign.Engineering.BeamDesign.Plugins.Triforce
{
    public enum ComponentType { Area, Concentrated, Floor, Void, Line, Uniform, Support }

    public class JoistComponents
    {
        public ComponentType ComponentType { get; set; }
        public Point Line1Start { get; set; }
        public Point Line1End { get; set; }
        public Point Line2Start { get; set; }
        public Point Line2End { get; set; }
        public double Thickness { get; set; }
        public double Width { get; set; }
    }
}

namespace StructuredDesign.Shell.Common.CommonOptions
{
    public class CompanyOptions
    {
        public string CompanyName { get; set; }
        public string Street { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Country { get; set; }
        public string ZipCode { get; set; }
        public string Phone { get; set; }
    }

    /// <summary>The host's user options; the host sets CompanyOptions, null until then.</summary>
    public class UserOptions
    {
        public static UserOptions OptionsSingleton { get; } = new UserOptions();

        public CompanyOptions CompanyOptions { get; set; }
    }
}
