// Stand-in for WpfPageTransitions, the control library whose PageTransitionControl hosts one page
// at a time and animates the change from one page to the next. This stand-in keeps the shown page
// and plays the chosen transition with WPF animations: Fade fades the new page in,
// SlideLeftAndFadeIn also slides it in from the right.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace WpfPageTransitions
{
    public enum PageTransitionType
    {
        Fade,
        SlideLeftAndFadeIn,
    }

    public class PageTransitionControl : UserControl
    {
        private static readonly Duration TransitionDuration = new Duration(TimeSpan.FromMilliseconds(300));

        private readonly Grid host = new Grid();

        public PageTransitionType TransitionType { get; set; } = PageTransitionType.Fade;

        /// <summary>
        /// The page shown now; null before the first ShowPage.
        /// </summary>
        public UserControl CurrentPage { get; private set; }

        public PageTransitionControl()
        {
            Content = host;
        }

        /// <summary>
        /// Replaces the shown page with newPage (the old page leaves the visual tree) and plays the
        /// transition on it. Showing the page already shown does nothing.
        /// </summary>
        public void ShowPage(UserControl newPage)
        {
            if (newPage == CurrentPage)
                return;

            host.Children.Clear();
            CurrentPage = newPage;
            if (newPage == null)
                return;
            host.Children.Add(newPage);

            newPage.BeginAnimation(UIElement.OpacityProperty, new DoubleAnimation(0, 1, TransitionDuration));
            if (TransitionType == PageTransitionType.SlideLeftAndFadeIn)
            {
                TranslateTransform slide = new TranslateTransform();
                newPage.RenderTransform = slide;
                double from = ActualWidth > 0 ? ActualWidth : newPage.Width;
                slide.BeginAnimation(TranslateTransform.XProperty, new DoubleAnimation(double.IsNaN(from) ? 0 : from, 0, TransitionDuration)
                {
                    EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseOut }
                });
            }
        }
    }
}
