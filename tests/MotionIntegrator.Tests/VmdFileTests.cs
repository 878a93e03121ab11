/*
 * Checks VMD reading and writing against files that TestVmd builds from Keys and Rest, both
 * through VmdFile directly and through MainForm's open and drop handlers.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DxMath;
using Xunit;

namespace MotionIntegrator.Tests
{
    public class VmdFileTests : FormTest
    {
        static readonly byte[] Rest = { 0, 0, 0, 0, 1, 0, 0, 0, 7 };
        static readonly Key[] Keys =
        {
            new Key { Bone = "左腕", Frame = 0, Position = new Vector3(1, 2, 3), Rotation = new Quaternion(0, 0, 0.6f, 0.8f),
                Curve = new byte[] { 10, 20, 30, 40, 50, 60, 70, 80, 90, 100, 110, 120, 1, 2, 3, 4 } },
            new Key { Bone = "センター", Frame = 5 },
            new Key { Bone = "左腕", Frame = 30 },
        };

        string WriteSample()
        {
            return TestVmd.Write(Path.Combine(Folder, "in.vmd"), Rest, Keys);
        }

        [Fact]
        public void OpeningThroughTheWindowReadsEachBonesFrames()
        {
            using (var form = new MainForm())
            {
                Call(form, "OpenVmdFile", WriteSample());

                var motion = form.vmdData.MotionData;
                // Bones come out in order of first appearance, each with its frames gathered from
                // across the file.
                Assert.Equal(new[] { "左腕", "センター" }, motion.Keys);
                Assert.Equal(new uint[] { 0, 30 }, motion["左腕"].Select(data => data.frameNumber));
                var first = motion["左腕"][0];
                Assert.Equal(new Vector3(1, 2, 3), first.position);
                Assert.Equal(new Quaternion(0, 0, 0.6f, 0.8f), first.quaternion);
                // Curve bytes group by coordinate: interops[i].P1 is (bytes[i], bytes[4+i]) and P2
                // is (bytes[8+i], bytes[12+i]). That gives (20, 60) for interops[1].P1 and (120,
                // 4) for interops[3].P2.
                Assert.Equal(new Vector2(20, 60), first.interops[1].P1);
                Assert.Equal(new Vector2(120, 4), first.interops[3].P2);
                Assert.True(first.keyframe);
            }
        }

        [Fact]
        public void SavingWritesTheKeyframesBoneByBoneAndKeepsTheRest()
        {
            string saved = Path.Combine(Folder, "out.vmd");
            using (var progress = new ProgressDialog())
            {
                var vmd = VmdFile.OpenVmdFile(WriteSample(), progress);
                // Frame 6 is added without being marked a keyframe, so saving with false leaves it
                // out. The file must then match one with both 左腕 keys before センター and Rest
                // unchanged.
                vmd.MotionData["センター"].Add(new MotionFrameData { frameNumber = 6, interops = new BezierPoints[4] });
                VmdFile.SaveVmdFile(saved, vmd, false, progress);
            }

            string expected = TestVmd.Write(Path.Combine(Folder, "expected.vmd"), Rest, Keys[0], Keys[2], Keys[1]);
            Assert.Equal(File.ReadAllBytes(expected), File.ReadAllBytes(saved));
        }

        [Fact]
        public void AFileWithoutTheSignatureOpensNothing()
        {
            // A hundred zero bytes lack the signature, so opening must leave vmdData null and add
            // no check boxes.
            File.WriteAllBytes("other.vmd", new byte[100]);
            using (var form = new MainForm())
            {
                Call(form, "OpenVmdFile", Path.Combine(Folder, "other.vmd"));

                Assert.Null(form.vmdData);
                Assert.Empty(Field<Panel>(form, "mainPanel").Controls);
            }
        }

        [Fact]
        public void DroppingTwoFilesSaysSoAndOpensTheFirst()
        {
            // Only the first dropped path is opened: the single dialog names it and its two bones
            // load.
            var data = new DataObject(DataFormats.FileDrop, new[] { WriteSample(), "second.vmd" });
            using (var form = new MainForm())
            {
                Call(form, "MainForm_DragDrop", form, new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));

                Assert.Contains("in.vmd", Assert.Single(DialogTexts));
                Assert.Equal(2, form.vmdData.MotionData.Count);
            }
        }

        [Fact]
        public void InterpolateValueFollowsTheCurve()
        {
            float pct;
            var straight = new[] { new Vector2(20, 20), new Vector2(107, 107) };
            var eased = new[] { new Vector2(127, 0), new Vector2(0, 127) };

            // The curve (20,20),(107,107) is a straight line, so 0.3 of the way from 10 to 20
            // gives 13. The eased curve at 0.25 moves only 0.02972 of the way, giving 10 +
            // 10·0.02972 = 10.2972.
            Assert.Equal(13, VmdFile.InterpolateValue(10, 20, straight[0], straight[1], 10, 0.3f, out pct), 3);
            Assert.Equal(10.29725f, VmdFile.InterpolateValue(10, 20, eased[0], eased[1], 10, 0.25f, out pct), 3);
            Assert.Equal(0.02972f, pct, 4);
            // A position past 1 clamps to the end value. A zero fifth argument with NaN yields the
            // end value and a fraction of 1.
            Assert.Equal(20, VmdFile.InterpolateValue(10, 20, eased[0], eased[1], 10, 1.5f, out pct));
            Assert.Equal(20, VmdFile.InterpolateValue(10, 20, eased[0], eased[1], 0, float.NaN, out pct));
            Assert.Equal(1, pct);
        }
    }
}
