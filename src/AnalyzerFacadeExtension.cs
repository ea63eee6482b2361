/*
 * Converts facade input values into the types the Triforce plugin and WPF use. A null vector
 * becomes the default Point, and each listed component type maps to the Triforce member of the
 * same name; any other value throws ArgumentException.
 */
using System;
using System.Windows;
using Analyzer = AnalyzerFacade;
using Input = AnalyzerFacade.Input;
using Triforce = StructuredDesign.Engineering.BeamDesign.Plugins.Triforce;

namespace LANTERIX.TriforcePlugin
{
    public static class AnalyzerFacadeExtension
    {
        /// <summary>
        /// A null vector returns default(Point), which is (0, 0), so callers cannot tell a missing
        /// vector from one that is really at the origin.
        /// </summary>
        public static Point AsPoint(this Input.Vector2D vector)
        {
            return
                vector == null
                    ? default(Point)
                    : new Point(vector.X, vector.Y);
        }

        public static Triforce.ComponentType AsComponentType(this Input.ComponentType ct)
        {
            switch (ct)
            {
                case Input.ComponentType.Area:
                    return Triforce.ComponentType.Area;

                case Input.ComponentType.Concentrated:
                    return Triforce.ComponentType.Concentrated;

                case Input.ComponentType.Floor:
                    return Triforce.ComponentType.Floor;

                case Input.ComponentType.Void:
                    return Triforce.ComponentType.Void;

                case Input.ComponentType.Line:
                    return Triforce.ComponentType.Line;

                case Input.ComponentType.Uniform:
                    return Triforce.ComponentType.Uniform;

                case Input.ComponentType.Support:
                    return Triforce.ComponentType.Support;

                // Any value not listed above, such as an integer cast to the enum, throws here
                // instead of being passed through.
                default:
                    throw new ArgumentException($"Unexpected ComponentType {ct}");
            }
        }
    }
}
