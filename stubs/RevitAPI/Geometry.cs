// Stand-in for Revit's API: points, lines and arcs. Lengths are in feet, as in Revit.
using System;

namespace Autodesk.Revit.DB
{
    public class XYZ
    {
        public XYZ(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        public static XYZ operator +(XYZ a, XYZ b) => new XYZ(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static XYZ operator -(XYZ a, XYZ b) => new XYZ(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static XYZ operator *(XYZ a, double k) => new XYZ(a.X * k, a.Y * k, a.Z * k);
        public double DotProduct(XYZ other) => X * other.X + Y * other.Y + Z * other.Z;
        public XYZ CrossProduct(XYZ other) => new XYZ(Y * other.Z - Z * other.Y, Z * other.X - X * other.Z, X * other.Y - Y * other.X);
        public double GetLength() => Math.Sqrt(DotProduct(this));
        public XYZ Normalize() => this * (1 / GetLength());
        public double DistanceTo(XYZ other) => (this - other).GetLength();
    }

    public abstract class Curve
    {
        public abstract double Length { get; }
        public abstract XYZ GetEndPoint(int index);
        public abstract XYZ Evaluate(double parameter, bool normalized);
    }

    public class Line : Curve
    {
        // Revit's short-curve tolerance, in feet.
        const double ShortCurveTolerance = 0.00256;
        readonly XYZ start;
        readonly XYZ end;

        Line(XYZ start, XYZ end) { this.start = start; this.end = end; }

        public static Line CreateBound(XYZ endpoint1, XYZ endpoint2)
        {
            if (endpoint1.DistanceTo(endpoint2) < ShortCurveTolerance)
                throw new ArgumentException("Curve length is too small for Revit's tolerance.");
            return new Line(endpoint1, endpoint2);
        }

        public override double Length => start.DistanceTo(end);
        /// <summary>
        /// Any index but 0 gives end 1 here; Revit throws for an index other than 0 or 1.
        /// </summary>
        public override XYZ GetEndPoint(int index) => index == 0 ? start : end;
        // The raw parameter is the distance from end 0.
        public override XYZ Evaluate(double parameter, bool normalized) => start + (end - start) * (normalized ? parameter : parameter / Length);
    }

    public class Arc : Curve
    {
        readonly XYZ center;
        readonly XYZ xAxis;
        readonly XYZ yAxis;
        readonly double radius;
        readonly double sweep;

        Arc(XYZ center, XYZ end0, XYZ end1, XYZ normal)
        {
            this.center = center;
            radius = end0.DistanceTo(center);
            xAxis = (end0 - center).Normalize();
            yAxis = normal.CrossProduct(xAxis);
            XYZ toEnd1 = end1 - center;
            sweep = Math.Atan2(toEnd1.DotProduct(yAxis), toEnd1.DotProduct(xAxis));
            if (sweep <= 0)
                sweep += 2 * Math.PI;
        }

        /// <summary>
        /// The arc of the circle through the three points that runs from end0 through pointOnArc to end1.
        /// </summary>
        public static Arc Create(XYZ end0, XYZ end1, XYZ pointOnArc)
        {
            XYZ a = end0 - pointOnArc;
            XYZ b = end1 - pointOnArc;
            XYZ aCrossB = a.CrossProduct(b);
            double squared = aCrossB.DotProduct(aCrossB);
            if (squared <= 1e-12 * a.DotProduct(a) * b.DotProduct(b))
                throw new ArgumentException("The points are coincident or collinear.");
            XYZ center = pointOnArc + (b * a.DotProduct(a) - a * b.DotProduct(b)).CrossProduct(aCrossB) * (1 / (2 * squared));
            // end0, pointOnArc and end1 run counterclockwise about this normal.
            XYZ normal = (pointOnArc - end0).CrossProduct(end1 - pointOnArc).Normalize();
            return new Arc(center, end0, end1, normal);
        }

        public override double Length => radius * sweep;
        /// <summary>
        /// The index is not checked here either, so 2 evaluates past end 1.
        /// </summary>
        public override XYZ GetEndPoint(int index) => Evaluate(index, true);
        // A normalized parameter is the fraction of the arc from end 0, a raw one the angle from end 0.
        public override XYZ Evaluate(double parameter, bool normalized)
        {
            double angle = normalized ? parameter * sweep : parameter;
            return center + xAxis * (radius * Math.Cos(angle)) + yAxis * (radius * Math.Sin(angle));
        }
    }
}
