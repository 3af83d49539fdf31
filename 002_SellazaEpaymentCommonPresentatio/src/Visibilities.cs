/*
 * Maps a boolean to Visibility; false gives Collapsed, which also frees the element's layout
 * space.
 */
using System;
using System.Windows;

namespace Sellaza.Epayment.Common.PresentationModel
{
    public static class Visibilities
    {
        public static Visibility FromBool(Boolean visible)
        {
            return visible ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
