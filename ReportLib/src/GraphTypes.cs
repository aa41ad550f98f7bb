/*
 * A mutable two-value pair with X and Y properties, plus fixed specializations for integer points,
 * double points and TPoint, a timestamp paired with a reading as held in TGraph series.
 */
using System;

namespace ReportLib
{
  public class Pair<TX, TY>
  {
    // Constructors
    public Pair() { }

    public Pair(TX x, TY y)
    {
      x_ = x;
      y_ = y;
    }

    // Access members
    public TX X
    {
      get { return this.x_; }
      set { this.x_ = value; }
    }
    public TY Y
    {
      get { return this.y_; }
      set { this.y_ = value; }
    }
    protected TX x_;
    protected TY y_;
  }

  public class Point : Pair<int, int>
  {
    public Point() : base(0, 0) { }
    public Point(int x, int y) : base(x, y) { }
  };

  public class DPoint : Pair<double, double>
  {
    public DPoint() : base(0, 0) { }
    public DPoint(double x, double y) : base(x, y) { }
  };

  public class TPoint : Pair<DateTime, double>
  {
    /// <summary>
    /// The default point is DateTime.MinValue with a reading of 0.
    /// </summary>
    public TPoint() : base(DateTime.MinValue, 0) { }
    public TPoint(DateTime x, double y) : base(x, y) { }
  }
}
