/*
 * Reads and writes VMD motion files as Shift_JIS binary. OpenVmdFile checks the 50-byte header,
 * groups the bone frame records into per-bone lists, and keeps every byte after them as an
 * unparsed tail. SaveVmdFile writes back the header, a fresh record count, the filtered records
 * and that same tail. InterpolateValue evaluates a frame's 0–127 curve by bisection over Bezier,
 * and ReadName decodes NUL-terminated names. The ProgressDialog passed in is started with the
 * record count and advanced once per record.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using DxMath;

namespace MotionIntegrator
{
    /// <summary>
    /// VMDファイルの読み書き
    /// </summary>
    public static class VmdFile
    {
        /// <summary>
        /// Compared against the first 30 header bytes, decoded up to the first NUL.
        /// </summary>
        const string Signature = "Vocaloid Motion Data 0002";
        /// <summary>
        /// On .NET Core and later, code page 932 is available only after CodePagesEncodingProvider
        /// has been registered.
        /// </summary>
        static readonly Encoding ShiftJis = Encoding.GetEncoding(932);

        public static VmdData OpenVmdFile(string path, ProgressDialog progress)
        {
            using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
            {
                VmdData vmd = new VmdData();
                vmd.Header = reader.ReadBytes(50);
                // A file too short for the header, or one with the wrong signature, gives null
                // instead of an exception.
                if (vmd.Header.Length < 50 || ReadName(vmd.Header, 30) != Signature)
                {
                    return null;
                }

                // Each record is 111 bytes: 15 for the name, 4 for the frame, 12 for the position,
                // 16 for the quaternion and 64 for interpolation.
                int count = reader.ReadInt32();
                progress.Start(count);
                for (int i = 0; i < count; i++)
                {
                    byte[] name = reader.ReadBytes(15);
                    MotionFrameData data = new MotionFrameData();
                    data.frameNumber = reader.ReadUInt32();
                    data.position = new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
                    data.quaternion = new Quaternion(reader.ReadSingle(), reader.ReadSingle(),
                        reader.ReadSingle(), reader.ReadSingle());
                    // Only the first 16 of the 64 bytes are used. Bytes j, 4+j, 8+j and 12+j give
                    // P1.X, P1.Y, P2.X and P2.Y of curve j, and the curves are X, Y, Z and
                    // rotation.
                    byte[] interop = reader.ReadBytes(64);
                    data.interops = new BezierPoints[4];
                    for (int j = 0; j < 4; j++)
                    {
                        data.interops[j].P1 = new Vector2(interop[j], interop[4 + j]);
                        data.interops[j].P2 = new Vector2(interop[8 + j], interop[12 + j]);
                    }
                    data.keyframe = true;

                    // Frames are grouped by decoded name in file order, so a list is not
                    // guaranteed to be sorted by frame number.
                    string bone = ReadName(name, 15);
                    if (!vmd.MotionData.ContainsKey(bone))
                    {
                        vmd.MotionData[bone] = new List<MotionFrameData>();
                    }
                    vmd.MotionData[bone].Add(data);
                    progress.Advance();
                }

                // Everything after the bone records is kept as raw bytes, so saving can reproduce
                // it exactly.
                vmd.Rest = reader.ReadBytes((int)(reader.BaseStream.Length - reader.BaseStream.Position));
                return vmd;
            }
        }

        public static void SaveVmdFile(string path, VmdData vmd, bool fillAllFrame, ProgressDialog progress)
        {
            // The count is computed first because the file stores it before the records. It must
            // use the same filter as the loop below, or the header will not match the records
            // written.
            int count = 0;
            foreach (var frames in vmd.MotionData.Values)
            {
                count += frames.FindAll(data => fillAllFrame || data.keyframe).Count;
            }
            progress.Start(count);

            using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
            {
                writer.Write(vmd.Header);
                writer.Write(count);
                foreach (var pair in vmd.MotionData)
                {
                    // Each name is re-encoded and then cut or zero-padded to 15 bytes, so a longer
                    // Shift_JIS name is cut at byte 15.
                    byte[] name = new byte[15];
                    byte[] encoded = ShiftJis.GetBytes(pair.Key);
                    Array.Copy(encoded, name, Math.Min(encoded.Length, name.Length));

                    foreach (MotionFrameData data in pair.Value)
                    {
                        if (!fillAllFrame && !data.keyframe)
                        {
                            continue;
                        }
                        writer.Write(name);
                        writer.Write(data.frameNumber);
                        writer.Write(data.position.X);
                        writer.Write(data.position.Y);
                        writer.Write(data.position.Z);
                        writer.Write(data.quaternion.X);
                        writer.Write(data.quaternion.Y);
                        writer.Write(data.quaternion.Z);
                        writer.Write(data.quaternion.W);

                        byte[] interop = new byte[64];
                        for (int j = 0; j < 4; j++)
                        {
                            // Math.Round rounds halves to even, so 20.5 becomes 20 and 21.5
                            // becomes 22.
                            interop[j] = (byte)Math.Round(data.interops[j].P1.X);
                            interop[4 + j] = (byte)Math.Round(data.interops[j].P1.Y);
                            interop[8 + j] = (byte)Math.Round(data.interops[j].P2.X);
                            interop[12 + j] = (byte)Math.Round(data.interops[j].P2.Y);
                        }
                        // Rows 1–3 of the 4×16 block repeat row 0, shifted one byte further each
                        // time. Row r gets bytes r..15 of row 0 at offset 16r and keeps its last r
                        // bytes zero; for example, row 1 starts with interop[1].
                        for (int row = 1; row < 4; row++)
                        {
                            Array.Copy(interop, row, interop, row * 16, 16 - row);
                        }
                        writer.Write(interop);
                        progress.Advance();
                    }
                }
                // The tail read by OpenVmdFile is written back unchanged. Rest must not be null,
                // because Write throws on a null array.
                writer.Write(vmd.Rest);
            }
        }

        /// <summary>
        /// 補間曲線上の値
        /// </summary>
        /// <param name="start">前のキーフレームの値</param>
        /// <param name="end">このキーフレームの値</param>
        /// <param name="p1">制御点1 (0～127)</param>
        /// <param name="p2">制御点2 (0～127)</param>
        /// <param name="allFrame">2つのキーフレームの間のフレーム数</param>
        /// <param name="t">時間の割合</param>
        /// <param name="pct">曲線で変換した割合</param>
        public static float InterpolateValue(float start, float end, Vector2 p1, Vector2 p2, int allFrame, float t, out float pct)
        {
            // With no frames between the keyframes, pct is 1 and the result is exactly end.
            if (allFrame <= 0)
            {
                pct = 1;
            }
            else
            {
                // With X control points in 0–127, the curve's X never decreases, so bisecting for
                // the s whose X equals t works. Thirty-two halvings narrow s far below float
                // precision.
                t = Math.Max(0, Math.Min(1, t));
                float low = 0, high = 1, s = t;
                for (int i = 0; i < 32; i++)
                {
                    s = (low + high) / 2;
                    if (Bezier(p1.X / 127, p2.X / 127, s) < t)
                    {
                        low = s;
                    }
                    else
                    {
                        high = s;
                    }
                }
                // For the default linear curve, X and Y are the same polynomial, so pct ≈ t. For
                // example, start 0, end 10 and t 0.5 give about 5.
                pct = Bezier(p1.Y / 127, p2.Y / 127, s);
            }
            return start + (end - start) * pct;
        }

        /// <summary>
        /// (0,0), p1, p2, (1,1) の3次ベジェ曲線の一方の座標
        /// </summary>
        static float Bezier(float p1, float p2, float s)
        {
            // This is the Bernstein form with end points 0 and 1, so the first term drops out. For
            // example, s 0.5 gives 0.375·p1 + 0.375·p2 + 0.125.
            float u = 1 - s;
            return 3 * u * u * s * p1 + 3 * u * s * s * p2 + s * s * s;
        }

        /// <summary>
        /// NULで終わる名前
        /// </summary>
        static string ReadName(byte[] bytes, int count)
        {
            // Only the first count bytes are searched. If there is no NUL, all count bytes are
            // decoded, as for a name that fills its whole field.
            int end = Array.IndexOf(bytes, (byte)0, 0, count);
            return ShiftJis.GetString(bytes, 0, end < 0 ? count : end);
        }
    }
}
