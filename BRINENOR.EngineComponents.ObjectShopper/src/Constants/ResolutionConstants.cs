/*
 * Preset pixel sizes for thumbnails or previews, grouped by page or screen shape. Each nested
 * class offers Low, Medium and High sizes plus a RatioValue equal to height divided by width,
 * which the sizes approximate. For example, Standard High is 640x480, and 480/640 = 0.75. Each
 * Size property builds a new value on every read.
 */
using System.Drawing;
using BRINENOR.EngineComponents.Configurations.Models;

namespace BRINENOR.EngineComponents.ObjectShopper.Constants
{
    static class ResolutionConstants
    {
        /// <summary>
        /// For the 4:3 shape: 240/320, 315/420 and 480/640 all equal RatioValue 0.75 exactly.
        /// </summary>
        internal static class Standard
        {
            internal static Size Low
            {
                get { return new Size(320, 240); }
            }

            internal static Size Medium
            {
                get { return new Size(420, 315); }
            }

            internal static Size High
            {
                get { return new Size(640, 480); }
            }

            /// <summary>
            /// These are static readonly fields rather than constants, so they are read at run time
            /// by any code that uses them.
            /// </summary>
            internal static readonly double RatioValue = 0.75;
        }

        /// <summary>
        /// For the 16:9 shape: 252/448, 360/640 and 450/800 all equal 0.5625.
        /// </summary>
        internal static class Widescreen16x9
        {
            internal static Size Low
            {
                get { return new Size(448, 252); }
            }

            internal static Size Medium
            {
                get { return new Size(640, 360); }
            }

            internal static Size High
            {
                get { return new Size(800, 450); }
            }

            internal static readonly double RatioValue = 0.5625;
        }

        /// <summary>
        /// For the 16:10 shape: 280/448, 400/640 and 500/800 all equal 0.625.
        /// </summary>
        internal static class Widescreen16x10
        {
            internal static Size Low
            {
                get { return new Size(448, 280); }
            }

            internal static Size Medium
            {
                get { return new Size(640, 400); }
            }

            internal static Size High
            {
                get { return new Size(800, 500); }
            }

            internal static readonly double RatioValue = 0.625;
        }

        /// <summary>
        /// A4 uses the same three sizes as A3 and B4 and differs only in RatioValue. 640/905 ≈
        /// 0.7072, close to 0.7071.
        /// </summary>
        internal static class A4Paper
        {
            internal static Size Low
            {
                get { return new Size(460, 325); }
            }

            internal static Size Medium
            {
                get { return new Size(600, 424); }
            }

            internal static Size High
            {
                get { return new Size(905, 640); }
            }

            internal static readonly double RatioValue = 0.7070707070707071;
        }

        /// <summary>
        /// Same sizes as A4, with a RatioValue higher by about 0.00007. The Sizes do not tell the
        /// two apart, so only code that reads RatioValue can distinguish them.
        /// </summary>
        internal static class A3Paper
        {
            internal static Size Low
            {
                get { return new Size(460, 325); }
            }

            internal static Size Medium
            {
                get { return new Size(600, 424); }
            }

            internal static Size High
            {
                get { return new Size(905, 640); }
            }

            internal static readonly double RatioValue = 0.7071428571428571;
        }

        /// <summary>
        /// Letter: 700/906 ≈ 0.7726 against RatioValue 0.7727, while Low gives 355/460 ≈ 0.7717.
        /// </summary>
        internal static class LetterPaper
        {
            internal static Size Low
            {
                get { return new Size(460, 355); }
            }

            internal static Size Medium
            {
                get { return new Size(600, 464); }
            }

            internal static Size High
            {
                get { return new Size(906, 700); }
            }

            internal static readonly double RatioValue = 0.7727272727272727;
        }

        /// <summary>
        /// Ledger is landscape: 550/850 ≈ 0.6471, which matches RatioValue. It shares its ratio
        /// with TabloidPaper but has different sizes.
        /// </summary>
        internal static class LedgerPaper
        {
            internal static Size Low
            {
                get { return new Size(464, 300); }
            }

            internal static Size Medium
            {
                get { return new Size(600, 388); }
            }

            internal static Size High
            {
                get { return new Size(850, 550); }
            }

            internal static readonly double RatioValue = 0.6470588235294118;
        }

        /// <summary>
        /// B4 has the same sizes as A4 and A3; only RatioValue, about 0.7079, differs.
        /// </summary>
        internal static class B4Paper
        {
            internal static Size Low
            {
                get { return new Size(460, 325); }
            }

            internal static Size Medium
            {
                get { return new Size(600, 424); }
            }

            internal static Size High
            {
                get { return new Size(905, 640); }
            }

            internal static readonly double RatioValue = 0.7079136690647482;
        }

        /// <summary>
        /// B5: 300/426 ≈ 0.7042 and 512/727 ≈ 0.7043, against RatioValue ≈ 0.7043.
        /// </summary>
        internal static class B5Paper
        {
            internal static Size Low
            {
                get { return new Size(426, 300); }
            }

            internal static Size Medium
            {
                get { return new Size(568, 400); }
            }

            internal static Size High
            {
                get { return new Size(727, 512); }
            }

            internal static readonly double RatioValue = 0.7042682926829268;
        }

        /// <summary>
        /// A very wide shape: 444/1024 ≈ 0.4336, close to RatioValue. Its High width of 1024 is the
        /// largest width in this class.
        /// </summary>
        internal static class Envelope10Paper
        {
            internal static Size Low
            {
                get { return new Size(646, 280); }
            }

            internal static Size Medium
            {
                get { return new Size(830, 360); }
            }

            internal static Size High
            {
                get { return new Size(1024, 444); }
            }

            internal static readonly double RatioValue = 0.4336842105263158;
        }

        /// <summary>
        /// Monarch envelope: 440/850 ≈ 0.5176 and 296/572 ≈ 0.5175, close to RatioValue ≈ 0.5173.
        /// </summary>
        internal static class EnvelopeMonarchPaper
        {
            internal static Size Low
            {
                get { return new Size(572, 296); }
            }

            internal static Size Medium
            {
                get { return new Size(720, 372); }
            }

            internal static Size High
            {
                get { return new Size(850, 440); }
            }

            internal static readonly double RatioValue = 0.5173333333333333;
        }

        /// <summary>
        /// Executive: 290/420 and 464/672 are both ≈ 0.6905, matching RatioValue.
        /// </summary>
        internal static class ExecutivePaper
        {
            internal static Size Low
            {
                get { return new Size(420, 290); }
            }

            internal static Size Medium
            {
                get { return new Size(560, 387); }
            }

            internal static Size High
            {
                get { return new Size(672, 464); }
            }

            internal static readonly double RatioValue = 0.6904761904761905;
        }

        /// <summary>
        /// Legal: 272/448 ≈ 0.6071 matches RatioValue, and 420/692 ≈ 0.6069.
        /// </summary>
        internal static class LegalPaper
        {
            internal static Size Low
            {
                get { return new Size(448, 272); }
            }

            internal static Size Medium
            {
                get { return new Size(572, 348); }
            }

            internal static Size High
            {
                get { return new Size(692, 420); }
            }

            internal static readonly double RatioValue = 0.6071428571428571;
        }

        /// <summary>
        /// Tabloid has the same RatioValue as LedgerPaper, but smaller sizes: 480/742 ≈ 0.6469.
        /// </summary>
        internal static class TabloidPaper
        {
            internal static Size Low
            {
                get { return new Size(420, 272); }
            }

            internal static Size Medium
            {
                get { return new Size(556, 360); }
            }

            internal static Size High
            {
                get { return new Size(742, 480); }
            }

            internal static readonly double RatioValue = 0.6470588235294118;
        }
    }
}
