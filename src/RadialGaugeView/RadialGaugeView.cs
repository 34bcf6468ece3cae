using System;
using System.Windows;
using System.Windows.Media;

namespace GamingCenter
{
    /// <summary>
    /// Ring gauge of the computer monitor page. Value (0-100) is drawn as an arc clockwise from
    /// the top over a dim full ring; the page's labels bind to Value to show the number.
    /// </summary>
    public class RadialGaugeView : FrameworkElement
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(int), typeof(RadialGaugeView),
            new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsRender));

        private const double RingThickness = 12;
        private static readonly Pen RingPen = CreatePen(Color.FromArgb(0xFF, 0x3C, 0x3C, 0x3C));
        private static readonly Pen ArcPen = CreatePen(Color.FromArgb(0xFF, 0x14, 0xCB, 0xFF));

        public int Value
        {
            get { return (int)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        private static Pen CreatePen(Color color)
        {
            Pen pen = new Pen(new SolidColorBrush(color), RingThickness);
            pen.StartLineCap = PenLineCap.Round;
            pen.EndLineCap = PenLineCap.Round;
            pen.Freeze();
            return pen;
        }

        protected override void OnRender(DrawingContext dc)
        {
            double radius = (Math.Min(ActualWidth, ActualHeight) - RingThickness) / 2;
            if (radius <= 0)
                return;
            Point center = new Point(ActualWidth / 2, ActualHeight / 2);
            dc.DrawEllipse(null, RingPen, center, radius, radius);

            double percent = Math.Max(0, Math.Min(100, Value));
            if (percent <= 0)
                return;
            if (percent >= 100)
            {
                dc.DrawEllipse(null, ArcPen, center, radius, radius);
                return;
            }
            double angle = percent * 3.6 * Math.PI / 180;
            Point start = new Point(center.X, center.Y - radius);
            Point end = new Point(center.X + radius * Math.Sin(angle), center.Y - radius * Math.Cos(angle));
            StreamGeometry arc = new StreamGeometry();
            using (StreamGeometryContext ctx = arc.Open())
            {
                ctx.BeginFigure(start, false, false);
                ctx.ArcTo(end, new Size(radius, radius), 0, percent > 50, SweepDirection.Clockwise, true, false);
            }
            arc.Freeze();
            dc.DrawGeometry(null, ArcPen, arc);
        }
    }
}
