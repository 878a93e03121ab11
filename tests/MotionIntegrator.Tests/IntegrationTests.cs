/*
 * Drives MainForm end to end: TestVmd writes a file, the form's open method loads it, and the
 * tests assert the listed check boxes, the base-bone table, the merged motion and what saving
 * writes back. Private controls and methods are reached by name through FormTest's Field and Call.
 * DialogTexts holds the message text that each action's assertions check.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DxMath;
using Xunit;

namespace MotionIntegrator.Tests
{
    public class IntegrationTests : FormTest
    {
        const float Half = 0.70710677f;

        /// <summary>
        /// Joins the texts of the panel's check boxes in panel order, so the listed tiers can be
        /// compared as one string such as "左腕P,左腕C". The cast expects the panel to hold only check
        /// boxes.
        /// </summary>
        static string Listed(MainForm form)
        {
            return string.Join(",", Field<Panel>(form, "mainPanel").Controls.Cast<CheckBox>().Select(check => check.Text));
        }

        [Fact]
        public void TiersAreFoundByTheLettersInTheWindow()
        {
            string path = TestVmd.Write(Path.Combine(Folder, "tiers.vmd"), new byte[0],
                new[] { "首", "左腕", "左腕P", "左腕PP", "左腕C", "左腕捩" }.Select(bone => new Key { Bone = bone }).ToArray());
            using (var form = new MainForm())
            {
                Call(form, "OpenVmdFile", path);
                // With the default letters, 左腕P and 左腕C are listed. 左腕PP, 首 and the base 左腕 itself
                // are not, and 左腕 is the one base bone recorded.
                Assert.Equal("左腕P,左腕C", Listed(form));
                Assert.Equal(new[] { "左腕" }, Field<Dictionary<string, BoneChain>>(form, "bones").Keys);

                Field<CheckBox>(form, "torsionCheckBox").Checked = true;
                Assert.Equal("左腕P,左腕C,左腕捩", Listed(form));

                // Clearing the first parent letter drops 左腕P at once, so the list is rebuilt from
                // the text boxes' current contents.
                Field<TextBox>(form, "pLetterTextBox01").Text = "";
                Assert.Equal("左腕C,左腕捩", Listed(form));

                var integrate = Field<ToolStripButton>(form, "integrateToolStripButton");
                Assert.True(integrate.Enabled);
                foreach (CheckBox check in Field<Panel>(form, "mainPanel").Controls)
                {
                    check.Checked = false;
                }
                Assert.False(integrate.Enabled);
            }
        }

        [Fact]
        public void CheckedTiersAreMergedIntoTheirBaseBone()
        {
            string path = TestVmd.Write(Path.Combine(Folder, "arms.vmd"), new byte[0],
                new Key { Bone = "左腕P", Frame = 0 },
                new Key { Bone = "左腕P", Frame = 10, Position = new Vector3(10, 0, 0), Rotation = new Quaternion(0, 0, Half, Half) },
                new Key { Bone = "左腕", Frame = 0 },
                new Key { Bone = "左腕", Frame = 5, Position = new Vector3(0, 2, 0), Rotation = new Quaternion(Half, 0, 0, Half) },
                new Key { Bone = "左腕", Frame = 10, Position = new Vector3(0, 2, 0), Rotation = new Quaternion(Half, 0, 0, Half) },
                new Key { Bone = "左腕C", Frame = 0, Position = new Vector3(0, 0, 3), Rotation = new Quaternion(0, Half, 0, Half) },
                new Key { Bone = "右腕", Frame = 0 },
                new Key { Bone = "右腕P", Frame = 0 });
            using (var form = new MainForm())
            {
                Call(form, "OpenVmdFile", path);
                // Unchecking 右腕P keeps it out of the merge, so it survives as its own bone while
                // 左腕P and 左腕C fold into 左腕.
                Field<Panel>(form, "mainPanel").Controls.Cast<CheckBox>().Single(check => check.Text == "右腕P").Checked = false;
                Call(form, "IntegrateBones");

                Assert.Contains("integrated", Assert.Single(DialogTexts));
                var motion = form.vmdData.MotionData;
                Assert.Equal(new[] { "左腕", "右腕", "右腕P" }, motion.Keys);
                var arm = motion["左腕"];
                // Every frame from 0 to 10 is filled, and positions add up. At frame 3 the parent
                // is 3/10 of the way to (10,0,0) and the base is 3/5 of the way to (0,2,0). Adding
                // 左腕C's (0,0,3) gives (3, 1.2, 3), since the default curve is linear.
                Assert.Equal(Enumerable.Range(0, 11), arm.Select(data => (int)data.frameNumber));

                // frame 5: a key of the base alone; the parent is eased between its keys at 0 and 10
                AssertFrame(arm[5], true, new Vector3(5, 2, 3), new Quaternion(0.270598f, 0.653281f, 0.653281f, 0.270598f));
                // frame 3: no key; both the parent and the base are eased
                AssertFrame(arm[3], false, new Vector3(3, 1.2f, 3), new Quaternion(0.165071f, 0.687569f, 0.459229f, 0.537688f));

                // Saving with false writes only the keyframes 0, 5 and 10. Saving with true writes
                // all 11 filled frames.
                using (var progress = new ProgressDialog())
                {
                    VmdFile.SaveVmdFile(path, form.vmdData, false, progress);
                    Assert.Equal(new uint[] { 0, 5, 10 }, VmdFile.OpenVmdFile(path, progress).MotionData["左腕"].Select(data => data.frameNumber));
                    VmdFile.SaveVmdFile(path, form.vmdData, true, progress);
                    Assert.Equal(11, VmdFile.OpenVmdFile(path, progress).MotionData["左腕"].Count);
                }
            }
        }

        /// <summary>
        /// Compares the keyframe flag exactly and each of the seven position and rotation
        /// components within 0.0001, since eased values are not exact.
        /// </summary>
        static void AssertFrame(MotionFrameData data, bool keyframe, Vector3 position, Quaternion rotation)
        {
            Assert.Equal(keyframe, data.keyframe);
            var expected = new[] { position.X, position.Y, position.Z, rotation.X, rotation.Y, rotation.Z, rotation.W };
            var actual = new[] { data.position.X, data.position.Y, data.position.Z,
                data.quaternion.X, data.quaternion.Y, data.quaternion.Z, data.quaternion.W };
            for (int i = 0; i < expected.Length; i++)
            {
                Assert.Equal(expected[i], actual[i], 0.0001);
            }
        }

        [Fact]
        public void DevidedHalvesFollowTheCurve()
        {
            var curve = new BezierPoints { P1 = new Vector2(100, 10), P2 = new Vector2(30, 120) };
            // The point at t = 0.4 in 0..127 space has x = 3·0.36·0.4·100 + 3·0.6·0.16·30 +
            // 0.064·127 = 59.968. Working y the same way with 10 and 120 gives 47.008.
            const float cutX = 59.968f, cutY = 47.008f;
            using (var form = new MainForm())
            {
                // DevideBezier hands its halves back through out parameters, so they are read from
                // the argument array after the call.
                var args = new object[] { curve, 0.4f, null, null };
                Call(form, "DevideBezier", args);
                var left = (BezierPoints)args[2];
                var right = (BezierPoints)args[3];

                float half, whole;
                // Halfway along the left half, scaled back by cutY/127, must equal the whole curve
                // at half of cutX. The right half is checked the same way, shifted to start at the
                // cut.
                VmdFile.InterpolateValue(0, 1, left.P1, left.P2, 1, 0.5f, out half);
                VmdFile.InterpolateValue(0, 1, curve.P1, curve.P2, 1, 0.5f * cutX / 127, out whole);
                Assert.Equal(whole, half * cutY / 127, 3);

                VmdFile.InterpolateValue(0, 1, right.P1, right.P2, 1, 0.5f, out half);
                VmdFile.InterpolateValue(0, 1, curve.P1, curve.P2, 1, (cutX + 0.5f * (127 - cutX)) / 127, out whole);
                Assert.Equal(whole, (cutY + half * (127 - cutY)) / 127, 3);
            }
        }
    }
}
