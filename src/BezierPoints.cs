/*
 * Two inner control points of one interpolation curve, each coordinate 0–127.
 */
using DxMath;

namespace MotionIntegrator
{
    /// <summary>
    /// 補間曲線の制御点 (0～127)
    /// </summary>
    public struct BezierPoints
    {
        public Vector2 P1;
        public Vector2 P2;
    }
}
