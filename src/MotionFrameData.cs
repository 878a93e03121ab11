/*
 * Holds one bone's motion at one frame: position, rotation, four curves and a keyframe flag.
 * VmdFile sets the flag on every frame it reads, and when saving it drops unflagged frames unless
 * all frames are filled.
 */
using DxMath;

namespace MotionIntegrator
{
    /// <summary>
    /// ボーンの1フレーム分のモーション
    /// </summary>
    public class MotionFrameData
    {
        public uint frameNumber;
        public Vector3 position;
        public Quaternion quaternion;
        /// <summary>X, Y, Z, 回転の補間曲線</summary>
        public BezierPoints[] interops;
        public bool keyframe;

        /// <summary>
        /// MemberwiseClone copies the reference to interops, so the array is cloned separately.
        /// BezierPoints is a struct, so the cloned array's points are independent copies.
        /// </summary>
        public MotionFrameData Clone()
        {
            MotionFrameData data = (MotionFrameData)MemberwiseClone();
            if (interops != null)
            {
                data.interops = (BezierPoints[])interops.Clone();
            }
            return data;
        }

        /// <summary>
        /// 補間曲線を既定の直線にする
        /// </summary>
        public void InitializeInterop()
        {
            if (interops == null)
            {
                interops = new BezierPoints[4];
            }
            for (int i = 0; i < interops.Length; i++)
            {
                // (20,20) and (107,107) lie on the diagonal of the 0–127 box, which makes the
                // curve a straight line.
                interops[i].P1 = new Vector2(20, 20);
                interops[i].P2 = new Vector2(107, 107);
            }
        }
    }
}
