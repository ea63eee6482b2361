// Part of the Triforce analyzer facade's stand-in: bearing reactions by statics. A force between two
// neighbouring bearings is shared between them by the lever rule, one beyond the end bearings by the lever
// rule of the two nearest; distributed loads are split at the bearings, so the result is exact for this model.
using System;
using System.Collections.Generic;
using System.Linq;
using AnalyzerFacade.Input;
using AnalyzerFacade.Input.Bearings;
using AnalyzerFacade.Input.LoadGroups;
using AnalyzerFacade.Input.LoadGroups.AutoLoadGroup;
using AnalyzerFacade.Input.LoadGroups.Loads;
using AnalyzerFacade.Output;

namespace AnalyzerFacade
{
    internal class Statics
    {
        private readonly string[] _names;
        private readonly double[] _x;
        private readonly LoadType _live;
        private readonly List<Dictionary<string, (LoadType Type, double Value)>> _totals;

        /// <summary>A bottom bearing acts at its middle, a hanger at the joist's end on its side.</summary>
        public Statics(List<Bearing> bearings, double joistLength, LoadType live)
        {
            var placed = bearings
                .Select(b => (b.Name, X: b is BottomBearing bottom ? (bottom.Start + bottom.End) / 2 : b.Side == LEFT_OR_RIGHT.LEFT ? 0 : joistLength))
                .OrderBy(b => b.X).ToList();
            _names = placed.Select(b => b.Name).ToArray();
            _x = placed.Select(b => b.X).ToArray();
            _live = live;
            _totals = placed.Select(b => new Dictionary<string, (LoadType, double)>()).ToList();
        }

        /// <summary>Loads in lb, lb/ft over inches, and psf over a width in inches (the spacing where none is given).</summary>
        public void Apply(IEnumerable<LoadGroup> groups, double spacing)
        {
            foreach (var group in groups)
            {
                switch (group)
                {
                    case ConcentratedLoadGroup concentrated:
                        var at = (group.Start + group.End) / 2;
                        concentrated.Loads.ForEach(l => Add(l.Type, l.Magnitude, l.Magnitude * at, at));
                        break;
                    case UniformLoadGroup uniform:
                        uniform.Loads.ForEach(l => Distributed(l.Type, group.Start, group.End, l.Start / 12, l.End / 12));
                        break;
                    case AreaLoadGroup area:
                        var width = area.TributaryWidth > 0 ? area.TributaryWidth : spacing;
                        area.Loads.ForEach(l => Distributed(l.Type, group.Start, group.End, l.Start * width / 144, l.End * width / 144));
                        break;
                    case MovingLoadGroup moving:
                        Moving(moving.Magnitude, group.Start, group.End);
                        break;
                }
            }
        }

        public void Fill(Dictionary<string, List<ReactionByLoadType>> reactions)
        {
            for (int j = 0; j < _names.Length; j++)
            {
                reactions[_names[j]] = _totals[j].Values.Select(t => new ReactionByLoadType(t.Type, new ConcentratedLoad(t.Type, t.Value))).ToList();
            }
        }

        /// <summary>The reactions of a force with its moment about 0, taken by the bearings around where it acts.</summary>
        private IEnumerable<(int Bearing, double Reaction)> Split(double force, double moment, double where)
        {
            if (_x.Length == 1)
            {
                yield return (0, force);
                yield break;
            }
            int i = 0;
            while (i < _x.Length - 2 && where > _x[i + 1])
            {
                i++;
            }
            double span = _x[i + 1] - _x[i];
            yield return (i, (force * _x[i + 1] - moment) / span);
            yield return (i + 1, (moment - force * _x[i]) / span);
        }

        private void Add(LoadType type, double force, double moment, double where)
        {
            foreach (var (bearing, reaction) in Split(force, moment, where))
            {
                AddTo(bearing, type, reaction);
            }
        }

        private void AddTo(int bearing, LoadType type, double reaction)
        {
            var totals = _totals[bearing];
            totals[type.Symbol] = (type, (totals.TryGetValue(type.Symbol, out var total) ? total.Value : 0) + reaction);
        }

        /// <summary>A load varying linearly from wa at a to wb at b, in lb/in.</summary>
        private void Distributed(LoadType type, double a, double b, double wa, double wb)
        {
            if (b <= a)
            {
                return;
            }
            var cuts = new[] { a }.Concat(_x.Where(x => x > a && x < b)).Concat(new[] { b }).ToList();
            for (int k = 0; k + 1 < cuts.Count; k++)
            {
                double p = cuts[k], q = cuts[k + 1];
                double wp = wa + (wb - wa) * (p - a) / (b - a), wq = wa + (wb - wa) * (q - a) / (b - a);
                Add(type, (wp + wq) / 2 * (q - p), (q - p) / 6 * (wp * (2 * p + q) + wq * (p + 2 * q)), (p + q) / 2);
            }
        }

        /// <summary>A live point load anywhere from start to end: each bearing takes the largest reaction it can get.</summary>
        private void Moving(double magnitude, double start, double end)
        {
            var largest = new Dictionary<int, double>();
            foreach (var x in new[] { start, end }.Concat(_x.Where(x => x > start && x < end)))
            {
                foreach (var (bearing, reaction) in Split(magnitude, magnitude * x, x))
                {
                    largest[bearing] = largest.TryGetValue(bearing, out var r) ? Math.Max(r, reaction) : reaction;
                }
            }
            foreach (var pair in largest)
            {
                AddTo(pair.Key, _live, pair.Value);
            }
        }
    }
}
