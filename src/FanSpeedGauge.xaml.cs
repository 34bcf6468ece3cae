/*
 * Draws a fan-speed gauge whose Value, clamped to 0 through 5, drives both a spinning fan-blade
 * animation and a clipped ring arc. Setting Value, from code or from the Up and Down buttons, runs
 * CoerceValue and then the change callback. That callback raises the bubbling ValueChanged event
 * and calls ApplyValue. ApplyValue maps Value to a speed of 20 to 100 percent and to an arc of up
 * to 240 degrees starting at 150. It then sets the storyboard speed and rebuilds the ring's clip
 * geometry.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace GamingCenter
{
    /// <summary>
    /// Interaction logic for FanSpeedGauge.xaml
    /// </summary>
    public partial class FanSpeedGauge : UserControl
    {

        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(double), typeof(FanSpeedGauge),
            new FrameworkPropertyMetadata(0.0, new PropertyChangedCallback(OnValueChanged), new CoerceValueCallback(CoerceValue)));

        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent(
            "ValueChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<double>), typeof(FanSpeedGauge));

        public static readonly DependencyProperty FanBgProperty = DependencyProperty.Register(
            "FanBg", typeof(BitmapSource), typeof(FanSpeedGauge),
            new PropertyMetadata(null));

        public static readonly DependencyProperty BtnDownTipProperty = DependencyProperty.Register(
            "BtnDownTip", typeof(string), typeof(FanSpeedGauge),
            new PropertyMetadata(null));

        public static readonly DependencyProperty BtnUpTipProperty = DependencyProperty.Register(
            "BtnUpTip", typeof(string), typeof(FanSpeedGauge),
            new PropertyMetadata(null));

        public FanSpeedGauge()
        {
            TraceMessage("Begin");
            InitializeComponent();
            InitFanRotate();
            InitRingCalculationData();
            TraceMessage("End");
        }

        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// Clamps to 0..5, so Down at 0 or Up at 5 coerces back to the current value; WPF then
        /// skips the change callback and ValueChanged does not fire.
        /// </summary>
        private static object CoerceValue(DependencyObject element, object value)
        {
            double newValue = (double)value;
            newValue = Math.Max(MinValue, Math.Min(MaxValue, newValue));
            return newValue;
        }

        private static void OnValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            FanSpeedGauge nc = (FanSpeedGauge)obj;

            RoutedPropertyChangedEventArgs<double> e =
                new RoutedPropertyChangedEventArgs<double>(
                        (double)args.OldValue, (double)args.NewValue, ValueChangedEvent);

            nc.OnValueChanged(e);
        }

        public event RoutedPropertyChangedEventHandler<double> ValueChanged
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }

        /// <summary>
        /// The routed event is raised before ApplyValue, so handlers run while the ring clip still
        /// shows the old value.
        /// </summary>
        protected virtual void OnValueChanged(RoutedPropertyChangedEventArgs<double> args)
        {
            RaiseEvent(args);
            ApplyValue();
        }

        public BitmapSource FanBg
        {
            get { return (BitmapSource)GetValue(FanBgProperty); }
            set { SetValue(FanBgProperty, value); }
        }

        public string BtnDownTip
        {
            get { return (string)GetValue(BtnDownTipProperty); }
            set { SetValue(BtnDownTipProperty, value); }
        }

        public string BtnUpTip
        {
            get { return (string)GetValue(BtnUpTipProperty); }
            set { SetValue(BtnUpTipProperty, value); }
        }

        #region Impl
        private Storyboard FanStoryboard;
        private RotateTransform RingRotate = new RotateTransform();
        private double RingRadius;

        private Point RingClipCenterPoint;
        private Point RingClipBeginPoint;
        private Point RingClipEndPoint;
        private double MinSpeed = 20;
        private double MaxSpeed = 100;
        /// <summary>
        /// Left at 0, so ValueToDegree gives (240 - 0) / (5 - 0) = 48 degrees per Value step.
        /// </summary>
        private double MinDegree;
        private double MaxDegree = 240;
        private const double MinValue = 0;
        private const double MaxValue = 5;
        private double ValueToSpeedRatio;
        /// <summary>
        /// Angles follow WPF screen coordinates, with y growing downward, so 0 points right and
        /// angles grow clockwise; 150 starts the arc below and to the left of the center.
        /// </summary>
        private const double StartDegree = 150;

        /// <summary>
        /// TraceMessage uses this as the log prefix when the control has no Name.
        /// </summary>
        private readonly string ClassName = MethodBase.GetCurrentMethod().DeclaringType.Name;

        private void InitFanRotate()
        {
            // FindResource searches ImgFanBlade's resources and then its ancestors', and throws if
            // "spin" is not found.
            FanStoryboard = (Storyboard)ImgFanBlade.FindResource("spin");

            // (100 - 20) / (5 - 0) = 16 percent per Value step.
            ValueToSpeedRatio = (MaxSpeed - MinSpeed) / (MaxValue - MinValue);
            TraceMessage("ValueToSpeedRatio = " + ValueToSpeedRatio);
        }

        private void SetFanRotateSpeed(double speed)
        {
            TraceMessage("speed = " + speed);
            // The percent scales the one-second turn of "spin", so 68 means 0.68 turns per second.
            FanStoryboard.SetSpeedRatio(speed / 100);
        }

        private double DegreeToRadian(double degree)
        {
            return degree * Math.PI / 180;
        }

        private void InitRingCalculationData()
        {
            // Uses Width, the size set in markup, because ActualWidth is still 0 before layout
            // when the constructor runs. The ring is treated as square, with its center at (R, R).
            RingRadius = ImgRingFg.Width / 2;
            RingClipCenterPoint = new Point(RingRadius, RingRadius);
            // (R(cos a + 1), R(sin a + 1)) moves the point on a circle around the origin into the
            // image's top-left-based coordinates.
            RingClipBeginPoint = new Point(RingRadius * (Math.Cos(DegreeToRadian(StartDegree)) + 1), RingRadius * (Math.Sin(DegreeToRadian(StartDegree)) + 1));
        }

        private void CalculateRingClipEndPoint(double degree)
        {
            // The six cases are the end angles reached by whole Values 0 through 5 (150 + 48n,
            // wrapped past 360) and use fixed coordinates. Fractional Values fall to default,
            // which uses the same formula as the begin point.
            switch (degree)
            {
                case StartDegree:
                    RingClipEndPoint.X = 9.71315822562819;
                    RingClipEndPoint.Y = 108.75;
                    break;
                case 198d:
                    RingClipEndPoint.X = 3.54840256860137;
                    RingClipEndPoint.Y = 50.0962679078163;
                    break;
                case 246d:
                    RingClipEndPoint.X = 43.0115933770045;
                    RingClipEndPoint.Y = 6.26795432091143;
                    break;
                case 294d:
                    RingClipEndPoint.X = 101.988406622996;
                    RingClipEndPoint.Y = 6.26795432091145;
                    break;
                case 342d:
                    RingClipEndPoint.X = 141.451597431399;
                    RingClipEndPoint.Y = 50.0962679078163;
                    break;
                case 30d:
                    RingClipEndPoint.X = 135.28684177437;
                    RingClipEndPoint.Y = 108.75;
                    break;
                default:
                    RingClipEndPoint = new Point(RingRadius * (Math.Cos(DegreeToRadian(degree)) + 1), RingRadius * (Math.Sin(DegreeToRadian(degree)) + 1));
                    break;
            }
        }

        private double ValueToDegree(double val)
        {
            double ratio = (MaxDegree - MinDegree) / (MaxValue - MinValue);
            return val * ratio;
        }

        /// <summary>
        /// Builds a closed pie wedge: from the center, a line to the begin point, a clockwise arc
        /// to the end point, then back to the center. Clipping ImgRingFg to it shows only that
        /// slice of the ring. At Value 0 the two points coincide and the wedge has no area.
        /// </summary>
        private void ClipRing()
        {
            double Degree_RotationAngle = ValueToDegree(Value);
            double Degree_EndPoint = ValueToDegree(Value) + StartDegree;

            if (Degree_EndPoint > 360)
            {
                // Value 5 gives 240 + 150 = 390, which wraps to 30 and matches a case in
                // CalculateRingClipEndPoint.
                Degree_EndPoint = Degree_EndPoint - 360;
            }

            PathFigure pf = new PathFigure
            {
                StartPoint = RingClipCenterPoint,
                IsClosed = true
            };

            PathSegmentCollection psc = new PathSegmentCollection();

            LineSegment ls = new LineSegment
            {
                Point = RingClipBeginPoint
            };

            CalculateRingClipEndPoint(Degree_EndPoint);

            ArcSegment arc = new ArcSegment
            {
                Point = RingClipEndPoint,
                Size = new Size(RingRadius, RingRadius),
                IsLargeArc = (Degree_RotationAngle > 180 ? true : false),
                SweepDirection = SweepDirection.Clockwise,
                RotationAngle = Degree_RotationAngle
            };

            psc.Add(ls);
            psc.Add(arc);
            pf.Segments = psc;

            PathFigureCollection pfc = new PathFigureCollection();
            pfc.Add(pf);

            PathGeometry pg = new PathGeometry
            {
                Figures = pfc
            };

            ImgRingFg.Clip = pg;
        }

        private void ApplyValue()
        {
            // Value 0 gives 20 percent and Value 5 gives 5 × 16 + 20 = 100.
            double fanSpeedPercent = Value * ValueToSpeedRatio + MinSpeed;
            TraceMessage("Value = " + Value + ", SpeedPercent = " + fanSpeedPercent);
            SetFanRotateSpeed(fanSpeedPercent);
            ClipRing();
        }
        #endregion

        public void Begin()
        {
            TraceMessage();
            // The storyboard is started first and Value is applied after it, because SetSpeedRatio
            // acts on the clock of a storyboard that has already begun.
            FanStoryboard.Begin();
            ApplyValue();
        }

        public void Stop()
        {
            TraceMessage();
            FanStoryboard.Stop();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            TraceMessage();
            Stop();
        }

        private void BtnDown_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Steps by 1, and coercion keeps the result within 0 to 5.
            --Value;
        }

        private void BtnUp_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ++Value;
        }

        public void TraceMessage(string message = "",
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0)
        {
            // memberName is filled in with the caller's name. Each log line reads name | member |
            // message, using ClassName when Name is empty.
            Utility.Log((this.Name.Length > 0 ? Name : ClassName) +  " | " + memberName +  " | " + message);
        }


    }
}
