/*
 * Exercises the graph widgets without any calculation. The cases are the pairing of data and axis
 * in a value graph and its current-point marker, drawing with empty arrays, and redrawing at zero
 * size. They also cover a one-scale view through resizes, bounds arithmetic, views that cover
 * every index of a scrollable drawing, and selecting and deleting drawings by name. Each expected
 * number comes from the inputs as traced beside the assertions.
 */
using System.Drawing;
using Widgets;
using Xunit;

namespace Pendulum.Tests
{
    public class WidgetTests
    {
        [Fact]
        public void AValueGraphRefusesDataAndAxisOfDifferentLengthsAndMarksItsCurrentPoint()
        {
            ValueGraph g = new ValueGraph();
            g.ShowCurrent = true;
            g.Axis = new float[] { 10, 11, 12 };
            // Data of length 2 against an axis of length 3 is refused and reads back null; a later
            // axis of the wrong length is refused the same way, so the 3-point axis stays.
            g.Data = new float[] { 1, 2 };
            Assert.Null(g.Data);
            g.Data = new float[] { 5, 6, 7 };
            g.Axis = new float[] { 0, 1 };
            Assert.Equal(3, g.Axis.Length);
            // x spans the axis, 10 to 12, and y spans the data, 5 to 7, with no margin added.
            Assert.Equal(new float[] { 10, 12, 5, 7 }, new float[] { g.View.XMin, g.View.XMax, g.View.YMin, g.View.YMax });

            IIndex current = g.SelectIndexed()[0];
            // Index 2 selects axis 12 and value 7, so the marker's bounds start at that point.
            current.Index = 2;
            Assert.Equal(12f, current.GetBounds().XMin);
            Assert.Equal(7f, current.GetBounds().YMin);
            g.ShowCurrent = false;
            // With ShowCurrent off, the graph offers no indexed marker.
            Assert.Empty(g.SelectIndexed());
        }

        [Fact]
        public void AValueGraphWithEmptyDataDrawsNothing()
        {
            ValueGraph g = new ValueGraph();
            g.ShowCurrent = true;
            // Empty data, and then an empty axis as well, must draw without throwing and leave the
            // view empty.
            g.Data = new float[0];
            g.DrawToImage(new Bitmap(10, 10));
            g.Axis = new float[0];
            g.DrawToImage(new Bitmap(10, 10));
            Assert.True(g.View.IsEmpty);
        }

        [Fact]
        public void AGraphOfNoSizeRedrawsWithoutFailing()
        {
            PlaneGraph g = new PlaneGraph();
            // Reading Handle creates the window handle, so the redraw runs on a real control.
            System.IntPtr shown = g.Handle;
            g.Size = new Size(0, 0);
            g.ForceRedraw();
        }

        // a graph that keeps one scale on both axes
        class SquareGraph : PlaneGraph
        {
            public SquareGraph()
            {
                UniqueMetric = true;
            }
        }

        [Fact]
        public void AUniqueMetricViewFollowsTheWindowBackAndForth()
        {
            SquareGraph g = new SquareGraph();
            g.Size = new Size(200, 100);
            g.AddDrawing(new PolylineDrawing(new PointF[] { new PointF(0, 0), new PointF(10, 10) }));
            ViewBounds wide = g.View;
            // The drawing spans 10 by 10 in a 200 by 100 window; one scale on both axes needs 20
            // units across, so x widens evenly to -5..15 while y stays 0..10.
            Assert.Equal(new float[] { -5, 15, 0, 10 }, new float[] { wide.XMin, wide.XMax, wide.YMin, wide.YMax });
            g.Size = new Size(100, 200);
            g.Size = new Size(200, 100);
            // Turning the window tall and back must restore the same view, not widen it further
            // each time.
            Assert.Equal(wide, g.View);
        }

        [Fact]
        public void BoundsUniteAndInflate()
        {
            ViewBounds b = ViewBounds.Empty;
            Assert.True(b.IsEmpty);
            b.Increase(new PointF(1, 2));
            ViewBounds other = ViewBounds.Empty;
            other.IncreaseX(-3);
            b.Increase(other);
            b.Inflate(1, 1);
            // Trace: point (1, 2) gives x 1..1 and y 2..2; uniting with other's x of -3 stretches
            // x to -3..1; inflating by 1 gives x -4..2 and y 1..3.
            Assert.Equal(new float[] { -4, 2, 1, 3 }, new float[] { b.XMin, b.XMax, b.YMin, b.YMax });
            Assert.NotEqual(ViewBounds.Empty, b);
        }

        [Fact]
        public void MaximumBoundsViewsEveryIndexOfAScrollableDrawing()
        {
            PointF[] points = { new PointF(0, 0), new PointF(10, 5) };
            PlaneGraph max = new PlaneGraph();
            max.MaximumBounds = true;
            max.AddDrawing(new PointIndexDrawing(points));
            PlaneGraph plain = new PlaneGraph();
            plain.AddDrawing(new PointIndexDrawing(points));
            // With MaximumBounds the view covers both points, up to x 10; without it only index 0
            // is viewed, so XMax is 0 until index 1 moves the view to x 10.
            Assert.Equal(10f, max.View.XMax);
            Assert.Equal(0f, plain.View.XMax);
            plain.SelectIndexed()[0].Index = 1;
            Assert.Equal(10f, plain.View.XMin);
            max.MaximumBounds = false;
            // Switching MaximumBounds off views only the current index again, which is still 0 on
            // this graph.
            Assert.Equal(0f, max.View.XMax);
        }

        [Fact]
        public void DrawingsAreSelectedAndDeletedByName()
        {
            PlaneGraph g = new PlaneGraph();
            PolylineDrawing a = new PolylineDrawing(new PointF[] { new PointF(0, 0), new PointF(1, 1) });
            a.Name = "path";
            HorizontalLineDrawing b = new HorizontalLineDrawing(5);
            b.Name = "line";
            g.AddDrawings(new IDrawing[] { a, b });
            Assert.Equal(new IDrawing[] { a }, g.SelectName("path"));
            Assert.Equal(5f, g.View.YMax);
            g.DeleteSelectedDrawings("line");
            Assert.Empty(g.SelectName("line"));
            // The line at y 5 raised the view's top; once it is deleted, the polyline's top of 1
            // remains.
            Assert.Equal(1f, g.View.YMax);
        }
    }
}
