using System;
using System.IO;
using System.Text;
using DxMath;

namespace MotionIntegrator.Tests
{
    /// <summary>
    /// One bone keyframe of a test file.
    /// </summary>
    public class Key
    {
        public string Bone;
        public uint Frame;
        public Vector3 Position;
        public Quaternion Rotation = new Quaternion(0, 0, 0, 1);
        /// <summary>The first row of the interpolation bytes: x1, y1, x2, y2 of X, Y, Z and rotation.</summary>
        public byte[] Curve = { 20, 20, 20, 20, 20, 20, 20, 20, 107, 107, 107, 107, 107, 107, 107, 107 };
    }

    /// <summary>
    /// Writes VMD files byte by byte as shared/vmd-format.md lays them out.
    /// </summary>
    public static class TestVmd
    {
        public static string Write(string path, byte[] rest, params Key[] keys)
        {
            using (var writer = new BinaryWriter(File.Create(path)))
            {
                writer.Write(Padded("Vocaloid Motion Data 0002", 30));
                writer.Write(Padded("テスト", 20));
                writer.Write(keys.Length);
                foreach (var key in keys)
                {
                    writer.Write(Padded(key.Bone, 15));
                    writer.Write(key.Frame);
                    foreach (float value in new[] { key.Position.X, key.Position.Y, key.Position.Z,
                        key.Rotation.X, key.Rotation.Y, key.Rotation.Z, key.Rotation.W })
                    {
                        writer.Write(value);
                    }
                    var interop = new byte[64];
                    for (int row = 0; row < 4; row++)
                    {
                        Array.Copy(key.Curve, row, interop, row * 16, 16 - row);
                    }
                    writer.Write(interop);
                }
                writer.Write(rest);
            }
            return path;
        }

        static byte[] Padded(string text, int length)
        {
            var bytes = new byte[length];
            var encoded = Encoding.GetEncoding(932).GetBytes(text);
            Array.Copy(encoded, bytes, encoded.Length);
            return bytes;
        }
    }
}
