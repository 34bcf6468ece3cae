using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace GamingCenter
{
    /// <summary>
    /// Opening and attention animations shared by the pop-up windows and the pages. Each call
    /// replaces any running animation of the same property.
    /// </summary>
    public class CustomAnimation
    {
        /// <summary>
        /// Grows the window's content from 80 % to full size around its centre. The window itself
        /// cannot take a transform, so the transform goes on its content.
        /// </summary>
        public void WindowOpen80Percent(Window window)
        {
            UIElement content = window.Content as UIElement;
            if (content == null)
                return;
            ScaleTransform scale = new ScaleTransform(0.8, 0.8);
            content.RenderTransformOrigin = new Point(0.5, 0.5);
            content.RenderTransform = scale;
            DoubleAnimation grow = new DoubleAnimation(0.8, 1.0, new Duration(TimeSpan.Parse("0:0:0.3")));
            scale.BeginAnimation(ScaleTransform.ScaleXProperty, grow);
            scale.BeginAnimation(ScaleTransform.ScaleYProperty, grow);
        }

        /// <summary>
        /// Type 3 fades the window in over 0.6 s, the reverse of the windows' own close animation 3;
        /// any other type grows it as WindowOpen80Percent does.
        /// </summary>
        public void SelectWindowOpenAnimation(Window window, int type)
        {
            switch (type)
            {
                case 3:
                    window.BeginAnimation(UIElement.OpacityProperty, new DoubleAnimation(0, 1.0, new Duration(TimeSpan.Parse("0:0:0.6"))));
                    break;
                default:
                    WindowOpen80Percent(window);
                    break;
            }
        }

        /// <summary>
        /// Pulses the image between full and 20 % opacity until the window closes.
        /// </summary>
        public void ImageOpacityAnimation(Image image)
        {
            DoubleAnimation pulse = new DoubleAnimation(1.0, 0.2, new Duration(TimeSpan.Parse("0:0:0.8")));
            pulse.AutoReverse = true;
            pulse.RepeatBehavior = RepeatBehavior.Forever;
            image.BeginAnimation(UIElement.OpacityProperty, pulse);
        }

        /// <summary>
        /// Slides the text in from 40 units to the left of its place while it fades in.
        /// </summary>
        public void txtMoveAnimation(TextBlock text)
        {
            TranslateTransform move = new TranslateTransform();
            text.RenderTransform = move;
            Duration duration = new Duration(TimeSpan.Parse("0:0:0.6"));
            move.BeginAnimation(TranslateTransform.XProperty, new DoubleAnimation(-40, 0, duration));
            text.BeginAnimation(UIElement.OpacityProperty, new DoubleAnimation(0, 1.0, duration));
        }
    }
}
