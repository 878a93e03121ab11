using System.Collections.Generic;

namespace MotionIntegrator
{
    /// <summary>
    /// VMDファイルの内容
    /// </summary>
    public class VmdData
    {
        /// <summary>シグネチャとモデル名</summary>
        public byte[] Header;
        /// <summary>ボーン名ごとのフレーム (ファイルに現れた順)</summary>
        public Dictionary<string, List<MotionFrameData>> MotionData = new Dictionary<string, List<MotionFrameData>>();
        /// <summary>ボーンのフレームより後ろのバイト列 (そのまま書き戻す)</summary>
        public byte[] Rest;
    }
}
