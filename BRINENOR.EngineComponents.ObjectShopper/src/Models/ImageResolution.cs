/*
 * Pairs an aspect ratio with a quality and compares instances by value through IEquatable, so two
 * instances holding the same pair count as equal.
 */
using System;
using BRINENOR.EngineComponents.Configurations.Enums;

namespace BRINENOR.EngineComponents.ObjectShopper.Models
{
    internal class ImageResolution : IEquatable<ImageResolution>
    {
        public AspectRatio AspectRatio { get; set; }
        public Quality Quality { get; set; }

        public ImageResolution(AspectRatio aspectRatio, Quality quality)
        {
            AspectRatio = aspectRatio;
            Quality = quality;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Starts at 13 and multiplies by 7 before adding each part; unchecked lets
                // overflow wrap instead of throwing.
                var result = 13;
                result = result * 7 + AspectRatio.GetHashCode();
                result = result * 7 + Quality.GetHashCode();

                return result;
            }
        }

        public bool Equals(ImageResolution other)
        {
            return other != null && other.AspectRatio == AspectRatio && other.Quality == Quality;
        }
    }
}
