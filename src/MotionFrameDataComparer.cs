/*
 * Compares motion frames by frame number alone, in ascending order; frames with the same number
 * compare equal.
 */
using System.Collections.Generic;

namespace MotionIntegrator
{
    /// <summary>
    /// フレーム番号順に並べる
    /// </summary>
    public class MotionFrameDataComparer : IComparer<MotionFrameData>
    {
        public int Compare(MotionFrameData x, MotionFrameData y)
        {
            return x.frameNumber.CompareTo(y.frameNumber);
        }
    }
}
