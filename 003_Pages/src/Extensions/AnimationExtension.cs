/*
 * Animates a FrameworkElement by building and starting a new storyboard on each call. Move, Rotate
 * and Scale first make sure the element's RenderTransform is a CompositeTransform, then drive its
 * TranslateX, TranslateY, Rotation or ScaleX/ScaleY to a target over a fixed 100 ms. The fades
 * drive the element's Opacity over a caller-given number of milliseconds. Every target is
 * absolute, so each animation starts from the current value, and the optional callback runs with
 * true when its storyboard completes.
 */
using System;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;

namespace Microsoft.UI.Xaml
{
    internal sealed class AnimationExtension
    {
        public static void MoveX(FrameworkElement element, double offsetX)
        {
            // Passes null for the callback; the Completed handler uses a null-conditional call, so
            // nothing runs at the end.
            MoveX(element, offsetX, null);
        }

        public static void MoveY(FrameworkElement element, double offsetY)
        {
            MoveY(element, offsetY, null);
        }

        public static void MoveX(FrameworkElement element,
            double offsetX,
            Action<bool> onCompleted)
        {
            // Reuses an existing CompositeTransform, so earlier translate, rotate and scale values
            // are kept; any other transform type, such as a plain TranslateTransform, is discarded
            // and replaced by a new identity CompositeTransform.
            if (element.RenderTransform is not CompositeTransform transform)
            {
                transform = new CompositeTransform();
                element.RenderTransform = transform;
            }

            // To is an absolute offset, not a delta: calling MoveX with 50 twice leaves TranslateX
            // at 50, and 0 returns the element to where layout placed it.
            var animation = new DoubleAnimation
            {
                To = offsetX,
                Duration = new Duration(TimeSpan.FromMilliseconds(100)),
                EnableDependentAnimation = true
            };
            // The animation targets the transform object rather than the element, so the property
            // path is the transform's own property name.
            Storyboard.SetTarget(animation, transform);
            Storyboard.SetTargetProperty(animation, "TranslateX");

            var storyboard = new Storyboard();
            storyboard.Children.Add(animation);
            // Completed fires once, after the 100 ms run, and always reports true.
            storyboard.Completed += (s, e) => onCompleted?.Invoke(true);
            storyboard.Begin();
        }

        public static void MoveY(FrameworkElement element,
            double offsetY,
            Action<bool> onCompleted)
        {
            if (element.RenderTransform is not CompositeTransform transform)
            {
                transform = new CompositeTransform();
                element.RenderTransform = transform;
            }

            var animation = new DoubleAnimation
            {
                To = offsetY,
                Duration = new Duration(TimeSpan.FromMilliseconds(100)),
                EnableDependentAnimation = true
            };
            Storyboard.SetTarget(animation, transform);
            Storyboard.SetTargetProperty(animation, "TranslateY");

            var storyboard = new Storyboard();
            storyboard.Children.Add(animation);
            storyboard.Completed += (s, e) => onCompleted?.Invoke(true);
            storyboard.Begin();
        }

        public static void FadeIn(FrameworkElement element,
            double duration,
            Action<bool> onCompleted)
        {
            // Duration is read as milliseconds, so 250 gives a quarter-second fade; the fade
            // starts from the current Opacity, and if that is already 1 the callback still waits
            // the full duration.
            var animation = new DoubleAnimation
            {
                To = 1,
                Duration = new Duration(TimeSpan.FromMilliseconds(duration))
            };
            // Targets the element itself, so fades leave RenderTransform untouched and can run
            // alongside the transform animations.
            Storyboard.SetTarget(animation, element);
            Storyboard.SetTargetProperty(animation, "Opacity");

            var storyboard = new Storyboard();
            storyboard.Children.Add(animation);
            storyboard.Completed += (s, e) => onCompleted?.Invoke(true);
            storyboard.Begin();
        }

        public static void FadeOut(FrameworkElement element,
            double duration,
            Action<bool> onCompleted)
        {
            var animation = new DoubleAnimation
            {
                To = 0,
                Duration = new Duration(TimeSpan.FromMilliseconds(duration))
            };
            Storyboard.SetTarget(animation, element);
            Storyboard.SetTargetProperty(animation, "Opacity");

            var storyboard = new Storyboard();
            storyboard.Children.Add(animation);
            storyboard.Completed += (s, e) => onCompleted?.Invoke(true);
            storyboard.Begin();
        }

        public static void Rotate(FrameworkElement element,
            double angle,
            Action<bool> onCompleted)
        {
            if (element.RenderTransform is not CompositeTransform transform)
            {
                transform = new CompositeTransform();
                element.RenderTransform = transform;
            }

            // Rotation is in degrees and absolute: Rotate with 90 after an earlier 90 does not
            // turn further, and 0 restores the original orientation.
            var animation = new DoubleAnimation
            {
                To = angle,
                Duration = new Duration(TimeSpan.FromMilliseconds(100)),
                EnableDependentAnimation = true
            };
            Storyboard.SetTarget(animation, transform);
            Storyboard.SetTargetProperty(animation, "Rotation");

            var storyboard = new Storyboard();
            storyboard.Children.Add(animation);
            storyboard.Completed += (s, e) => onCompleted?.Invoke(true);
            storyboard.Begin();
        }

        public static void Scale(FrameworkElement element,
            double scale,
            Action<bool> onCompleted)
        {
            if (element.RenderTransform is not CompositeTransform transform)
            {
                transform = new CompositeTransform();
                element.RenderTransform = transform;
            }

            var animationX = new DoubleAnimation
            {
                To = scale,
                Duration = new Duration(TimeSpan.FromMilliseconds(100)),
                EnableDependentAnimation = true
            };
            Storyboard.SetTarget(animationX, transform);
            Storyboard.SetTargetProperty(animationX, "ScaleX");

            var animationY = new DoubleAnimation
            {
                To = scale,
                Duration = new Duration(TimeSpan.FromMilliseconds(100)),
                EnableDependentAnimation = true
            };
            Storyboard.SetTarget(animationY, transform);
            Storyboard.SetTargetProperty(animationY, "ScaleY");

            // Both axis animations share one storyboard, so they run in step and Completed fires
            // once, after both finish; a scale of 1 restores normal size.
            var storyboard = new Storyboard();
            storyboard.Children.Add(animationX);
            storyboard.Children.Add(animationY);
            storyboard.Completed += (s, e) => onCompleted?.Invoke(true);
            storyboard.Begin();
        }
    }
}
