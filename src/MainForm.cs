/*
 * Lets the user open a VMD motion, find bones whose names are a base bone name plus a configured
 * parent, child or torsion suffix, and fold the motion of the selected suffix bones into their
 * base bone before saving. Opening a file from the menu, the toolbar or by drag and drop loads
 * vmdData, and AnalyzeBones rebuilds the bones map and one checkbox per suffix bone in mainPanel.
 * The save command then runs IntegrateBones, which copies the checkbox states into the chains,
 * sorts every track and merges tracks through CombineData, removing each merged suffix track from
 * vmdData. Suffix letters and the two option checkboxes are read from Settings.xml at start-up and
 * written back when the form closes, and the menu can switch the UI culture between English and
 * Japanese.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using DxMath;

namespace MotionIntegrator
{
    public sealed partial class MainForm : Form
    {
        /// <summary>
        /// Motion loaded by the last open; null until a file has been read. IntegrateBones edits
        /// its MotionData in place, so after a save it holds the merged tracks rather than the file
        /// as read.
        /// </summary>
        public VmdData vmdData = null;
        /// <summary>
        /// Maps each base bone name to its chain of suffix bones, holding only the chains
        /// AnalyzeBones showed in mainPanel; IntegrateBones treats each key as a bone whose track
        /// receives the merged suffix tracks.
        /// </summary>
        Dictionary<string, BoneChain> bones = new Dictionary<string, BoneChain>();

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.StatusStrip mainStatusStrip;
        private System.Windows.Forms.MenuStrip mainMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openVMDFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem integrateToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem integrateBonesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStrip mainToolStrip;
        private System.Windows.Forms.ToolStripButton openToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton integrateToolStripButton;
        private System.Windows.Forms.SplitContainer mainSplitContainer;
        private System.Windows.Forms.GroupBox parentLetterGroupBox;
        /// <summary>
        /// The four parent and four child suffix boxes are read in the order 01 to 04, and that
        /// order fixes the order of tiers in each chain and so the order in which tracks are
        /// merged.
        /// </summary>
        private System.Windows.Forms.TextBox pLetterTextBox03;
        private System.Windows.Forms.TextBox pLetterTextBox02;
        private System.Windows.Forms.TextBox pLetterTextBox01;
        private System.Windows.Forms.Panel mainPanel;
        private System.Windows.Forms.OpenFileDialog vmdOpenFileDialog;
        private System.Windows.Forms.SaveFileDialog vmdSaveFileDialog;
        private System.Windows.Forms.GroupBox childLetterGroupBox;
        private System.Windows.Forms.TextBox cLetterTextBox04;
        private System.Windows.Forms.TextBox cLetterTextBox03;
        private System.Windows.Forms.TextBox cLetterTextBox02;
        private System.Windows.Forms.TextBox cLetterTextBox01;
        private System.Windows.Forms.TextBox pLetterTextBox04;
        private System.Windows.Forms.CheckBox torsionCheckBox;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.GroupBox torsionGroupBox;
        /// <summary>
        /// These two torsion suffixes are searched only while torsionCheckBox is checked.
        /// </summary>
        private System.Windows.Forms.TextBox torsionTextBox02;
        private System.Windows.Forms.TextBox torsionTextBox01;
        private System.Windows.Forms.ToolStripMenuItem languageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem englishToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem japaneseToolStripMenuItem;
        /// <summary>
        /// Passed straight to the writer when saving and kept in Settings.xml between runs.
        /// </summary>
        private System.Windows.Forms.CheckBox fillAllFrameCheckBox;
  
        public MainForm()
        {
            // Settings are loaded only after InitializeComponent because LoadSettings writes
            // straight into the text boxes and checkboxes it creates.
            InitializeComponent();

            // Appends the assembly version to the caption the designer set.
            this.Text = this.Text + this.GetType().Assembly.GetName().Version.ToString();

            LoadSettings();
        }

        /// <summary>
        /// Shows the open dialog and loads the chosen file only when the user confirms; cancelling
        /// leaves the current motion and checkboxes as they were.
        /// </summary>
        private void OpenVmdFile()
        {
            if (vmdOpenFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                OpenVmdFile(vmdOpenFileDialog.FileName);
            }
        }

        private void OpenVmdFile(string vmdfile)
        {
            // The progress dialog is handed to the loader to report on, then hidden and disposed
            // once the bones have been analysed.
            using (ProgressDialog progress = new ProgressDialog())
            {
                vmdData = VmdFile.OpenVmdFile(vmdfile, progress);
                // Each new file rebuilds the suffix-bone checkboxes, since the bone names come
                // from the loaded motion.
                AnalyzeBones();
                progress.Hide();
            }
        }

        /// <summary>
        /// 基本ボーンの名前に親・子・捩りの文字を付けた多段ボーンを探す
        /// </summary>
        private void AnalyzeBones()
        {
            // Both the map and the checkboxes are cleared first, so with no motion loaded the
            // panel ends empty and the final button update disables integration.
            bones.Clear();
            mainPanel.Controls.Clear();

            if (vmdData != null)
            {
                // chains collects every bone that has at least one suffix bone, while tiers
                // records every name that was found as a suffix of some other bone.
                Dictionary<string, BoneChain> chains = new Dictionary<string, BoneChain>();
                HashSet<string> tiers = new HashSet<string>();
                // Torsion suffixes are searched only while the torsion option is on; an empty
                // array makes the third AddTiers call add nothing.
                TextBox[] torsionLetters = torsionCheckBox.Checked
                    ? new TextBox[] { torsionTextBox01, torsionTextBox02 } : new TextBox[0];

                // Each bone name is tried as a base. Example with parent suffix P and child suffix
                // C: for Arm, the bones ArmP and ArmC both exist, so Arm gets one parent and one
                // child tier and both names go into tiers; ArmP is also tried as a base, looking
                // for ArmPP and so on.
                foreach (string name in vmdData.MotionData.Keys)
                {
                    BoneChain bone = new BoneChain(name);
                    AddTiers(bone.parent, tiers, name, pLetterTextBox01, pLetterTextBox02, pLetterTextBox03, pLetterTextBox04);
                    AddTiers(bone.child, tiers, name, cLetterTextBox01, cLetterTextBox02, cLetterTextBox03, cLetterTextBox04);
                    AddTiers(bone.torsion, tiers, name, torsionLetters);
                    // Bones with no suffix bone at all get no chain and therefore no checkbox.
                    if (bone.parent.Count + bone.child.Count + bone.torsion.Count > 0)
                    {
                        chains[name] = bone;
                    }
                }

                foreach (var bone in chains.Values)
                {
                    // A bone that is itself a suffix of another bone is never offered as a base,
                    // so in the example ArmP is skipped here even when it has suffix bones of its
                    // own.
                    if (tiers.Contains(bone.Name))
                    {
                        continue;
                    }
                    bones[bone.Name] = bone;
                    // Checkboxes are added parent tiers first, then child, then torsion, each in
                    // the text-box order AddTiers used.
                    foreach (var list in new[] { bone.parent, bone.child, bone.torsion })
                    {
                        foreach (var tier in list)
                        {
                            CheckBox check = new CheckBox();
                            check.AutoSize = true;
                            // Each checkbox goes 24 pixels below the previous one, counting every
                            // checkbox already in the panel across all chains, so the list stacks
                            // down from 8 pixels.
                            check.Location = new System.Drawing.Point(8, 8 + mainPanel.Controls.Count * 24);
                            // The checkbox text is the full suffix bone name; IntegrateBones
                            // matches checkboxes back to tiers by this text alone.
                            check.Text = tier.Name;
                            check.Checked = true;
                            // Every checkbox starts checked and refreshes the integrate commands
                            // whenever it is toggled.
                            check.CheckedChanged += check_CheckedChanged;
                            mainPanel.Controls.Add(check);
                        }
                    }
                }
            }
            // Called directly so the commands match the rebuilt panel, which is empty when no
            // motion is loaded.
            check_CheckedChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// For each suffix text box in order, adds a tier for name plus that suffix when the motion
        /// has such a bone, and records that combined name in tiers. Empty text boxes are skipped
        /// so a bone never matches itself.
        /// </summary>
        private void AddTiers(List<BoneChain> list, HashSet<string> tiers, string name, params TextBox[] letters)
        {
            foreach (TextBox letter in letters)
            {
                if (letter.Text != "" && vmdData.MotionData.ContainsKey(name + letter.Text))
                {
                    list.Add(new BoneChain(name + letter.Text));
                    tiers.Add(name + letter.Text);
                }
            }
        }

        /// <summary>
        /// Enables both integrate commands as soon as one checked checkbox is found in mainPanel,
        /// and disables them when none is, including when the panel is empty.
        /// </summary>
        private void check_CheckedChanged(object sender, EventArgs e)
        {
            foreach (var control in mainPanel.Controls)
            {
                if ((control is CheckBox) && (control as CheckBox).Checked)
                {
                    integrateToolStripButton.Enabled = true;
                    integrateBonesToolStripMenuItem.Enabled = true;
                    return;
                }
            }
            integrateToolStripButton.Enabled = false;
            integrateBonesToolStripMenuItem.Enabled = false;
        }

        /// <summary>
        /// Merges the checked suffix tracks of each base bone into the base track in vmdData and
        /// removes the merged suffix tracks; it relies on bones and the checkboxes that
        /// AnalyzeBones built for the current vmdData.
        /// </summary>
        private void IntegrateBones()
        {
            // First copies each checkbox state to every tier that Search finds under the checkbox
            // text, so unchecked suffix bones are left out of the merge below.
            foreach (var control in mainPanel.Controls)
            {
                if (control is CheckBox)
                {
                    CheckBox check = control as CheckBox;
                    foreach (var bone in bones.Values)
                    {
                        var b = bone.Search(check.Text);
                        if (b != null)
                        {
                            b.Checked = check.Checked;
                        }
                    }
                }
            }

            // With no chains nothing is sorted or merged and no message is shown.
            if (bones.Count > 0)
            {
                #region sort
                // Every track is sorted, not only the ones merged, because CombineData walks both
                // of its inputs in rising frame order.
                foreach (var key in vmdData.MotionData.Keys)
                {
                    vmdData.MotionData[key].Sort(new MotionFrameDataComparer());
                }
                #endregion

                #region integrate
                // Accumulates the merged parent tracks before they are applied to the base track.
                List<MotionFrameData> buffer = null;

                // The keys are copied because the loop below replaces and removes MotionData
                // entries, which a Dictionary does not allow while it is being enumerated.
                List<string> keys = new List<string>(vmdData.MotionData.Count);

                foreach (string key in vmdData.MotionData.Keys)
                {
                    keys.Add(key);
                }

                for (int i = 0; i < keys.Count; i++)
                {
                    string key = keys[i];
                    // Only base bones are processed; keys of suffix bones are skipped, including
                    // ones already removed earlier in this loop.
                    if (bones.ContainsKey(key))
                    {
                        int j = 0, k = 0;
                        #region parent

                        if (bones[key].parent.Count > 0)
                        {
                            // Finds the first checked parent tier; k equals the tier count when
                            // none is checked, and the parent step is then skipped.
                            for (k = 0; k < bones[key].parent.Count; k++)
                            {
                                if (bones[key].parent[k].Checked)
                                {
                                    break;
                                }
                            }

                            if (k < bones[key].parent.Count)
                            {
                                // The first checked parent's track starts the buffer and is taken
                                // out of the motion.
                                buffer = vmdData.MotionData[bones[key].parent[k].Name];
                                vmdData.MotionData.Remove(bones[key].parent[k].Name);

                                // Later checked parents are combined on the right of the buffer,
                                // so with checked parents A, B and C in that order the rotation
                                // becomes A * B * C before the base is applied.
                                for (j = k + 1; j < bones[key].parent.Count; j++)
                                {
                                    if (bones[key].parent[j].Checked)
                                    {
                                        buffer = CombineData(buffer, vmdData.MotionData[bones[key].parent[j].Name], 0);
                                        vmdData.MotionData.Remove(bones[key].parent[j].Name);
                                    }
                                }

                                // The parent buffer is the left operand, so the base track ends up
                                // as parents * base in rotation and parents + base in position.
                                vmdData.MotionData[key] = CombineData(buffer, vmdData.MotionData[key], 0);
                            }
                        }


                        #endregion



                        #region child
                        // Checked child tracks are combined on the right of the base one after
                        // another, giving base * child1 * child2, and each is removed once merged;
                        // the ContainsKey test skips a child whose track is no longer in the
                        // motion.
                        for (j = 0; j < bones[key].child.Count; j++)
                        {
                            if (bones[key].child[j].Checked && vmdData.MotionData.ContainsKey(bones[key].child[j].Name))
                            {
                                vmdData.MotionData[key] = CombineData(vmdData.MotionData[key], vmdData.MotionData[bones[key].child[j].Name], 0);
                                vmdData.MotionData.Remove(bones[key].child[j].Name);
                            }
                        }
                        #endregion

                        #region torsion
                        // Torsion tracks are applied after the children, so they sit rightmost in
                        // the product: base * children * torsion.
                        for (j = 0; j < bones[key].torsion.Count; j++)
                        {
                            if (bones[key].torsion[j].Checked && vmdData.MotionData.ContainsKey(bones[key].torsion[j].Name))
                            {
                                vmdData.MotionData[key] = CombineData(vmdData.MotionData[key], vmdData.MotionData[bones[key].torsion[j].Name], 0);
                                vmdData.MotionData.Remove(bones[key].torsion[j].Name);
                            }
                        }
                        #endregion
                    }
                }
                // Shown once after all base bones are processed.
                MessageBox.Show(this, Properties.Resources.IntegratedMTBonesMessage,
                    Properties.Resources.ResultCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                #endregion
            }
        }
    

        /// <summary>
        /// Returns a new track whose positions are the sums and whose rotations are the products
        /// left * right of two tracks, building new frames or clones rather than editing the
        /// inputs. A one-frame track is treated as constant and applied to every frame of the
        /// other; otherwise both tracks are walked together one frame number at a time, and where
        /// only one has a key the other is evaluated there through its interpolation curves.
        /// </summary>
        private List<MotionFrameData> CombineData(List<MotionFrameData> leftdata, List<MotionFrameData> rightdata, int startidx)
        {
            List<MotionFrameData> ret = new List<MotionFrameData>();

            // Single-frame left: every right frame is cloned and offset by the one left frame,
            // keeping the right frames' numbers, with the left rotation on the left of the
            // product.
            if (leftdata.Count == 1)
            {
                for (int i = 0; i < rightdata.Count; i++)
                {
                    MotionFrameData data = rightdata[i].Clone();
                    data.InitializeInterop();
                    data.position += leftdata[0].position;
                    data.quaternion = leftdata[0].quaternion * data.quaternion; 
                    ret.Add(data);
                }
                return ret;
            }

            // Single-frame right: the same with the roles swapped, the right rotation multiplied
            // on the right.
            if (rightdata.Count == 1)
            {
                for (int i = 0; i < leftdata.Count; i++)
                {
                    MotionFrameData data = leftdata[i].Clone();
                    data.InitializeInterop();
                    data.position += rightdata[0].position; 
                    data.quaternion = data.quaternion * rightdata[0].quaternion;
                    ret.Add(data);
                }
                return ret;
            }

            // leftbottom and rightbottom index the next frame to consume in each list; left and
            // right are that frame, or the last one once a list is used up, and leftold and
            // rightold the frame before it, so each pair brackets the segment frameno lies in.
            int leftbottom = 0, rightbottom = 0;
            int leftlen = leftdata.Count, rightlen = rightdata.Count;
            // Starts at the earlier of the two first frames; frameno then rises by one every pass,
            // so with sorted inputs of distinct frame numbers the result holds a frame for every
            // number up to the later last key.
            int frameno = (int)Math.Min(leftdata[0].frameNumber, rightdata[0].frameNumber);
            MotionFrameData left = leftdata[leftbottom],leftold = left, right = rightdata[rightbottom];
            MotionFrameData rightold = right;
            // Example: left keys at 0 and 10, right keys at 0, 4 and 10. Frame 0 has keys in both
            // and is combined directly; frames 1 to 3 are interpolated from both, left at t = 0.1
            // to 0.3 and right at t = 1/4 to 3/4; frame 4 is the right key plus left at t = 0.4;
            // frames 5 to 9 use left t = 0.5 to 0.9 and right t = 1/6 to 5/6; frame 10 is combined
            // directly.
            while (leftbottom < leftlen || rightbottom < rightlen)
            {
                // Both tracks have a key here: keyframe is set if either one is, and both indices
                // advance.
                if (left.frameNumber == frameno && right.frameNumber == frameno)
                {
                    MotionFrameData data = new MotionFrameData();
                    data.interops = new BezierPoints[4];
                    data.frameNumber = (uint)frameno;
                    data.InitializeInterop();
                    data.keyframe = (left.keyframe || right.keyframe);
                    data.position = (left.position + right.position);
                    data.quaternion = left.quaternion * right.quaternion;
                    ret.Add(data);

                    // Each index advances on its own, and leftold or rightold only move when a
                    // next frame exists, so after a list's last frame its pair stays on the final
                    // segment.
                    rightbottom++;

                    if (rightbottom < rightlen)
                    {
                        rightold = right;
                        right = rightdata[rightbottom];
                    }

                    leftbottom++;
                    if (leftbottom < leftlen)
                    {
                        leftold = left;
                        left = leftdata[leftbottom];
                    }

                }
                else if (left.frameNumber == frameno)
                {
                    // Only the left track has a key here: the left frame is copied and the right
                    // track's value at this frame is added, interpolated between rightold and
                    // right.
                    MotionFrameData data = left.Clone();
                    data.InitializeInterop();

                    data.keyframe = left.keyframe;

                    // Segment length and position inside it: rightold at 4, right at 10 and frame
                    // 7 give allFrame 6 and t 0.5; t is capped at 1 for frames beyond the
                    // segment's end.
                    int allFrame = (int)(right.frameNumber - rightold.frameNumber);
                    float t = (float)(data.frameNumber - rightold.frameNumber) / allFrame;
                    if (t > 1)
                        t = 1;

                    float pct;
                    // Each axis uses its own curve taken from the frame that ends the segment,
                    // interops 0, 1 and 2 for X, Y and Z.
                    data.position.X += VmdFile.InterpolateValue(rightold.position.X, right.position.X,
                        right.interops[0].P1, right.interops[0].P2, allFrame, t, out pct);
                    data.position.Y += VmdFile.InterpolateValue(rightold.position.Y, right.position.Y,
                        right.interops[1].P1, right.interops[1].P2, allFrame, t, out pct);
                    data.position.Z += VmdFile.InterpolateValue(rightold.position.Z, right.position.Z,
                        right.interops[2].P1, right.interops[2].P2, allFrame, t, out pct);

                    // The fourth curve turns t into a 0 to 1 weight, which then drives the
                    // spherical interpolation between the two bracketing rotations.
                    float tq = VmdFile.InterpolateValue(0.0f, 1.0f,
                        right.interops[3].P1, right.interops[3].P2, allFrame, t, out pct);

                    // The right rotation stays on the right of the product, matching the case
                    // where both tracks have a key.
                    data.quaternion = data.quaternion * Quaternion.Slerp(rightold.quaternion, right.quaternion, tq);

                    ret.Add(data);

                    leftbottom++;
                    if (leftbottom < leftlen)
                    {
                        leftold = left;
                        left = leftdata[leftbottom];
                    }
                }
                else if (right.frameNumber == frameno)
                {
                    // Mirror of the case above: the right frame is copied and the left track,
                    // interpolated through the left key's curves, is added, with its rotation
                    // multiplied on the left.
                    MotionFrameData data = right.Clone();
                    data.InitializeInterop();

                    data.keyframe = right.keyframe;

                    int allFrame = (int)(left.frameNumber - leftold.frameNumber);
                    float t = (float)(data.frameNumber - leftold.frameNumber) / allFrame;
                    if (t > 1)
                        t = 1;

                    float pct;
                    data.position.X += VmdFile.InterpolateValue(leftold.position.X, left.position.X,
                        left.interops[0].P1, left.interops[0].P2, allFrame, t, out pct);
                    data.position.Y += VmdFile.InterpolateValue(leftold.position.Y, left.position.Y,
                        left.interops[1].P1, left.interops[1].P2, allFrame, t, out pct);
                    data.position.Z += VmdFile.InterpolateValue(leftold.position.Z, left.position.Z,
                        left.interops[2].P1, left.interops[2].P2, allFrame, t, out pct);

                    float tq = VmdFile.InterpolateValue(0.0f, 1.0f,
                       left.interops[3].P1, left.interops[3].P2, allFrame, t, out pct);

                    data.quaternion = Quaternion.Slerp(leftold.quaternion, left.quaternion, tq) * data.quaternion;

                    ret.Add(data);

                    rightbottom++;
                    if (rightbottom < rightlen)
                    {
                        rightold = right;
                        right = rightdata[rightbottom];
                    }
                }
                else
                {
                    //From left
                    MotionFrameData data = new MotionFrameData();
                    // Neither track has a key here, so a new non-key frame is built from both
                    // tracks: the left interpolated value is assigned first and the right one then
                    // added, with rotations multiplied left * right.
                    data.interops = new BezierPoints[4];
                    data.frameNumber = (uint)frameno;
                    data.keyframe = false;

                    int allFrame = (int)(left.frameNumber - leftold.frameNumber);
                    float t = (float)(frameno - leftold.frameNumber) / allFrame;
                    if (t > 1)
                        t = 1;

                    float pct;
                    data.position.X = VmdFile.InterpolateValue(leftold.position.X, left.position.X,
                        left.interops[0].P1, left.interops[0].P2, allFrame, t, out pct);
                    data.position.Y = VmdFile.InterpolateValue(leftold.position.Y, left.position.Y,
                        left.interops[1].P1, left.interops[1].P2, allFrame, t, out pct);
                    data.position.Z = VmdFile.InterpolateValue(leftold.position.Z, left.position.Z,
                        left.interops[2].P1, left.interops[2].P2, allFrame, t, out pct);

                    float tq;
                    tq = VmdFile.InterpolateValue(0.0f, 1.0f,
                        left.interops[3].P1, left.interops[3].P2, allFrame, t, out pct);

                    data.quaternion = Quaternion.Slerp(leftold.quaternion, left.quaternion, tq); 

                    //from right
                    allFrame = (int)(right.frameNumber - rightold.frameNumber);
                    t = (float)(frameno - rightold.frameNumber) / allFrame;
                    data.position.X += VmdFile.InterpolateValue(rightold.position.X, right.position.X,
                        right.interops[0].P1, right.interops[0].P2, allFrame, t, out pct);
                    data.position.Y += VmdFile.InterpolateValue(rightold.position.Y, right.position.Y,
                        right.interops[1].P1, right.interops[1].P2, allFrame, t, out pct);
                    data.position.Z += VmdFile.InterpolateValue(rightold.position.Z, right.position.Z,
                        right.interops[2].P1, right.interops[2].P2, allFrame, t, out pct);

                    tq = VmdFile.InterpolateValue(0.0f, 1.0f,
                        right.interops[3].P1, right.interops[3].P2, allFrame, t, out pct);

                    data.quaternion = data.quaternion * Quaternion.Slerp(rightold.quaternion, right.quaternion, tq);

                    ret.Add(data);

                }
                // Advances one frame per pass whatever happened above; a pass that matched no key
                // still emits an interpolated frame.
                frameno++;
            }
            return ret;
        }

        /// <summary>
        /// Splits the curve for channel index of fdata at t, storing the part before t in result
        /// and returning the part after it. A curve whose two control points both lie on the
        /// diagonal is treated as straight and is not split; result then gets current and fdata's
        /// curve is returned unchanged.
        /// </summary>
        private BezierPoints DevideInteropCurve(MotionFrameData result, MotionFrameData fdata, BezierPoints current, int index,float t)
        {
            if (fdata.interops[index].P1.X == fdata.interops[index].P1.Y
                && fdata.interops[index].P2.X == fdata.interops[index].P2.Y)
            {
                result.interops[index] = current;
                return fdata.interops[index];
            }
            else
            {
                BezierPoints left, right;
                DevideBezier(fdata.interops[index], t, out left, out right);
                result.interops[index] = left;
                return right;
            }
        }

        /// <summary>
        /// 補間曲線を t で2つに分け、それぞれを 0～127 の枠に戻す
        /// </summary>
        private void DevideBezier(BezierPoints curve, float t, out BezierPoints left, out BezierPoints right)
        {
            // The curve runs from (0,0) to (127,127) with P1 and P2 as its inner control points,
            // and is split by de Casteljau's construction: three rounds of linear interpolation at
            // t, ending at p, the point on the curve at t.
            Vector2 p0 = new Vector2(0, 0), p3 = new Vector2(127, 127);
            Vector2 p01 = Lerp(p0, curve.P1, t), p12 = Lerp(curve.P1, curve.P2, t), p23 = Lerp(curve.P2, p3, t);
            Vector2 p012 = Lerp(p01, p12, t), p123 = Lerp(p12, p23, t);
            Vector2 p = Lerp(p012, p123, t);

            // Each half keeps its own control points but is rescaled so its endpoints become (0,0)
            // and (127,127) again. Example with P1 = (127,0), P2 = (0,127) and t = 0.5: p is
            // (63.5,63.5), the left half gets P1 = (127,0) and P2 = (127,63.5), and the right half
            // gets P1 = (0,63.5) and P2 = (0,127).
            left = new BezierPoints { P1 = Scale(p01, p0, p), P2 = Scale(p012, p0, p) };
            right = new BezierPoints { P1 = Scale(p123, p, p3), P2 = Scale(p23, p, p3) };
        }

        /// <summary>
        /// Linear interpolation per component; t = 0 gives a and t = 1 gives b.
        /// </summary>
        private static Vector2 Lerp(Vector2 a, Vector2 b, float t)
        {
            return new Vector2(a.X + (b.X - a.X) * t, a.Y + (b.Y - a.Y) * t);
        }

        /// <summary>
        /// Maps v from the box spanned by from and to onto the 0 to 127 box; for instance (32,32)
        /// in a box from (0,0) to (64,64) becomes (63.5,63.5).
        /// </summary>
        private static Vector2 Scale(Vector2 v, Vector2 from, Vector2 to)
        {
            return new Vector2((v.X - from.X) * 127 / (to.X - from.X), (v.Y - from.Y) * 127 / (to.Y - from.Y));
        }

        /// <summary>
        /// The save path is asked for before merging, so cancelling leaves vmdData untouched. After
        /// saving, the chains and checkboxes are discarded because vmdData now holds the merged
        /// tracks and the merged suffix bones are gone, so any further merge starts from a fresh
        /// analysis.
        /// </summary>
        private void integrateToolStripButton_Click(object sender, EventArgs e)
        {
            if (vmdSaveFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                IntegrateBones();
                using (ProgressDialog progress = new ProgressDialog())
                {
                    // The fill-all-frames choice is passed through to the writer together with the
                    // progress dialog.
                    VmdFile.SaveVmdFile(vmdSaveFileDialog.FileName, vmdData,
                        fillAllFrameCheckBox.Checked, progress);
                    progress.Hide();
                }

                bones.Clear();
                mainPanel.Controls.Clear();
                integrateToolStripButton.Enabled = false;
                integrateBonesToolStripMenuItem.Enabled = false;
            }
        }

        /// <summary>
        /// A change of suffix letter rebuilds the chains and checkboxes from the loaded motion,
        /// discarding the current checkbox choices.
        /// </summary>
        private void pLetterTextBox01_TextChanged(object sender, EventArgs e)
        {
            AnalyzeBones();
        }
        private void torsionCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // The torsion text boxes are editable only while the option is on, and the analysis is
            // redone to add or drop torsion tiers.
            torsionGroupBox.Enabled = torsionCheckBox.Checked;
            AnalyzeBones();
        }
        #region LoadSettings メソッド

        /// <summary>
        /// 設定を読み込む
        /// </summary>
        private void LoadSettings()
        {
            // Reads Settings.xml from the current working directory when it exists and copies its
            // values into the controls; without the file the designer defaults stay. Only an
            // XmlException is caught and reported, and any values already applied before it stay
            // in place.
            try
            {
                if (File.Exists("Settings.xml"))
                {
                    XmlDocument doc = new XmlDocument();
                    // With no resolver, external resources the document refers to, such as an
                    // external DTD, are not fetched.
                    doc.XmlResolver = null;
                    doc.Load("Settings.xml");

                    // Only the root Settings element is read; unknown element names and Letter
                    // numbers outside the expected range fall into the default branches and are
                    // ignored.
                    foreach (XmlNode node in doc.ChildNodes)
                    {
                        if (node.Name == "Settings")
                        {
                            foreach (XmlNode child in node.ChildNodes)
                            {
                                switch (child.Name)
                                {
                                    case "ParentLetters":
                                        {
                                            foreach (XmlNode grandchild in child.ChildNodes)
                                            {
                                                switch (grandchild.Name)
                                                {
                                                    case "Letter":
                                                        {
                                                            // No is the zero-based index written by
                                                            // CreateLettersElement, so 0 to 3 map onto the text
                                                            // boxes 01 to 04.
                                                            string no = grandchild.Attributes["No"].Value;
                                                            switch (no)
                                                            {
                                                                case "0":
                                                                    {
                                                                        pLetterTextBox01.Text = grandchild.InnerText;
                                                                        break;
                                                                    }
                                                                case "1":
                                                                    {
                                                                        pLetterTextBox02.Text = grandchild.InnerText;
                                                                        break;
                                                                    }
                                                                case "2":
                                                                    {
                                                                        pLetterTextBox03.Text = grandchild.InnerText;
                                                                        break;
                                                                    }
                                                                case "3":
                                                                    {
                                                                        pLetterTextBox04.Text = grandchild.InnerText;
                                                                        break;
                                                                    }
                                                                default:
                                                                    break;
                                                            }

                                                            break;
                                                        }
                                                    default:
                                                        break;
                                                }

                                            }
                                            break;
                                        }
                                    case "ChildLetters":
                                        {
                                            foreach (XmlNode grandchild in child.ChildNodes)
                                            {
                                                switch (grandchild.Name)
                                                {
                                                    case "Letter":
                                                        {
                                                            string no = grandchild.Attributes["No"].Value;
                                                            switch (no)
                                                            {
                                                                case "0":
                                                                    {
                                                                        cLetterTextBox01.Text = grandchild.InnerText;
                                                                        break;
                                                                    }
                                                                case "1":
                                                                    {
                                                                        cLetterTextBox02.Text = grandchild.InnerText;
                                                                        break;
                                                                    }
                                                                case "2":
                                                                    {
                                                                        cLetterTextBox03.Text = grandchild.InnerText;
                                                                        break;
                                                                    }
                                                                case "3":
                                                                    {
                                                                        cLetterTextBox04.Text = grandchild.InnerText;
                                                                        break;
                                                                    }
                                                                default:
                                                                    break;
                                                            }

                                                            break;
                                                        }
                                                    default:
                                                        break;
                                                }
                                            }
                                            break;
                                        }
                                    // This name must stay spelled exactly as SaveSettings writes
                                    // it, or saved torsion settings are never read back.
                                    case "TorsionnLetters":
                                        {
                                            {
                                                // The option is cleared first, so an empty or
                                                // unparsable Enabled value leaves torsion off;
                                                // bool.Parse accepts True or False in any letter
                                                // case.
                                                this.torsionCheckBox.Checked = false;

                                                string value = child.Attributes["Enabled"].Value;
                                                if (value != "")
                                                {
                                                    try
                                                    {
                                                        this.torsionCheckBox.Checked = bool.Parse(value);
                                                    }
                                                    catch (FormatException)
                                                    {
                                                    }
                                                }
                                            }
                                            foreach (XmlNode grandchild in child.ChildNodes)
                                            {
                                                switch (grandchild.Name)
                                                {
                                                    case "Letter":
                                                        {
                                                            string no = grandchild.Attributes["No"].Value;
                                                            switch (no)
                                                            {
                                                                case "0":
                                                                    {
                                                                        this.torsionTextBox01.Text = grandchild.InnerText;
                                                                        break;
                                                                    }
                                                                case "1":
                                                                    {
                                                                        this.torsionTextBox02.Text = grandchild.InnerText;
                                                                        break;
                                                                    }
                                                                default:
                                                                    break;
                                                            }

                                                            break;
                                                        }
                                                    default:
                                                        break;
                                                }

                                            }
                                            break;
                                        }
                                    case "FillAllFrame":
                                        {
                                            // Same rule as the torsion flag: cleared first, then
                                            // set only from a parsable True or False in the
                                            // element text.
                                            this.fillAllFrameCheckBox.Checked = false;

                                            string value = child.InnerText;
                                            if (value != "")
                                            {
                                                try
                                                {
                                                    this.fillAllFrameCheckBox.Checked = bool.Parse(value);
                                                }
                                                catch (FormatException)
                                                {
                                                }
                                            }

                                            break;
                                        }
                                    default:
                                        break;
                                }
                            }
                        }
                    }

                }
            }
            catch (XmlException exc)
            {
                // The parser's own message is added on a new line below the localized text.
                MessageBox.Show(this, Properties.Resources.LoadSettingsErrorMessage +
                    Environment.NewLine + exc.Message, 
                    Properties.Resources.ErrorCaption, MessageBoxButtons.OK,
                     MessageBoxIcon.Exclamation);
            }
        }

        #endregion

        #region SaveSettings メソッド

        /// <summary>
        /// 設定を保存する
        /// </summary>
        private void SaveSettings()
        {
            // Writes Settings.xml in the current working directory, overwriting any earlier file,
            // as a UTF-8 declaration followed by one Settings element holding the letters and both
            // flags in the layout LoadSettings reads.
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null));
            XmlElement settings = doc.CreateElement("Settings");
            doc.AppendChild(settings);

            settings.AppendChild(CreateLettersElement(doc, "ParentLetters",
                pLetterTextBox01, pLetterTextBox02, pLetterTextBox03, pLetterTextBox04));
            settings.AppendChild(CreateLettersElement(doc, "ChildLetters",
                cLetterTextBox01, cLetterTextBox02, cLetterTextBox03, cLetterTextBox04));

            XmlElement torsion = CreateLettersElement(doc, "TorsionnLetters", torsionTextBox01, torsionTextBox02);
            // bool.ToString gives True or False, which bool.Parse in LoadSettings accepts.
            torsion.SetAttribute("Enabled", torsionCheckBox.Checked.ToString());
            settings.AppendChild(torsion);

            XmlElement fillAllFrame = doc.CreateElement("FillAllFrame");
            fillAllFrame.InnerText = fillAllFrameCheckBox.Checked.ToString();
            settings.AppendChild(fillAllFrame);

            doc.Save("Settings.xml");
        }

        private XmlElement CreateLettersElement(XmlDocument doc, string name, params TextBox[] letters)
        {
            // One Letter child per text box, numbered by position from 0, so the order of the
            // arguments fixes which box each value returns to on load.
            XmlElement element = doc.CreateElement(name);
            for (int i = 0; i < letters.Length; i++)
            {
                XmlElement letter = doc.CreateElement("Letter");
                letter.SetAttribute("No", i.ToString());
                letter.InnerText = letters[i].Text;
                element.AppendChild(letter);
            }
            return element;
        }

        #endregion

        #region SetLanguage メソッド

        /// <summary>
        /// 言語切り替え
        /// </summary>
        /// <param name="lang">言語</param>
        protected void SetLanguage(Language lang)
        {
            // Any value other than Language.ja falls back to English, and the menu check marks
            // follow the chosen language.
            switch (lang)
            {
                case Language.ja:
                    {
                        englishToolStripMenuItem.Checked = false;
                        japaneseToolStripMenuItem.Checked = true;
                        break;
                    }

                default:
                    {
                        lang = Language.en;
                        englishToolStripMenuItem.Checked = true;
                        japaneseToolStripMenuItem.Checked = false;
                        break;
                    }
            }

            // The culture name comes from the enum member's name, so members must be valid culture
            // names such as en and ja.
            System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo(lang.ToString());
            // The UI culture is set before the resources are applied so the manager picks the
            // matching localized values; it covers the current UI thread only.
            System.Threading.Thread.CurrentThread.CurrentUICulture = culture;
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(MainForm));

            // Walks the whole control tree from the form down, reapplying each control's localized
            // properties.
            ChangeCulture(resources, this);
        }

        #endregion

        #region ChangeCulture メソッド

        /// <summary>
        /// 設定を変更する
        /// </summary>
        /// <param name="resources">リソース</param>
        /// <param name="ctrl">コントロール</param>
        protected void ChangeCulture(System.ComponentModel.ComponentResourceManager resources
            , System.Windows.Forms.Control ctrl)
        {
            // Applies the resources stored under the control's Name, then recurses. MenuStrip is
            // tested before ToolStrip because it derives from it and needs the walk into drop-down
            // menus; other tool strips reapply only their own items, and all remaining controls
            // recurse through their child controls.
            resources.ApplyResources(ctrl, ctrl.Name);

            #region ToolStrip

            if (ctrl is MenuStrip)
            {
                foreach (ToolStripMenuItem item in (ctrl as MenuStrip).Items)
                {
                    ChangeToolStripMenuItemCulture(resources, item);
                }
            }
            else if (ctrl is ToolStrip)
            {
                foreach (ToolStripItem item in (ctrl as ToolStrip).Items)
                {
                    ChangeToolStripItemCulture(resources, item);
                }
            }
            else
            {
                foreach (Control child in ctrl.Controls)
                {
                    ChangeCulture(resources, child);
                }
            }
            #endregion
        }
        #endregion


        #region ChangeToolStripMenuItemCulture メソッド

        /// <summary>
        /// 設定を変更する
        /// </summary>
        /// <param name="resources">リソース</param>
        /// <param name="ctrl">コントロール</param>
        protected void ChangeToolStripMenuItemCulture(System.ComponentModel.ComponentResourceManager resources
            , System.Windows.Forms.ToolStripMenuItem ctrl)
        {
            // Reapplies this menu item and recurses through its drop-down items; only menu items
            // are visited, so separators in the drop-down are skipped.
            resources.ApplyResources(ctrl, ctrl.Name);

            foreach (ToolStripItem child in ctrl.DropDownItems)
            {
                if (child is ToolStripMenuItem)
                {
                    ChangeToolStripMenuItemCulture(resources, child as ToolStripMenuItem);
                }
            }
        }
        #endregion

        #region ChangeToolStripItemCulture メソッド

        /// <summary>
        /// 設定を変更する
        /// </summary>
        /// <param name="resources">リソース</param>
        /// <param name="ctrl">コントロール</param>
        protected void ChangeToolStripItemCulture(System.ComponentModel.ComponentResourceManager resources
            , System.Windows.Forms.ToolStripItem ctrl)
        {
            // Tool strip buttons and separators have no children to visit, so only the item itself
            // is reapplied.
            resources.ApplyResources(ctrl, ctrl.Name);
        }
        #endregion

        private void englishToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetLanguage(Language.en);
        }

        private void japaneseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetLanguage(Language.ja);
        }

        /// <summary>
        /// Only file drops are handled, and only one file is opened: with several files a notice
        /// naming the first file is shown and then that file alone is loaded.
        /// </summary>
        private void MainForm_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);

                if (files.Length == 1)
                {
                    OpenVmdFile(files[0]);
                }
                if (files.Length > 1)
                {
                    MessageBox.Show(this, Properties.Resources.MultipleFileInfoMessage01 +
                        Environment.NewLine +
                        Path.GetFileName(files[0]) +
                        Properties.Resources.MultipleFileInfoMessage02,
                        Properties.Resources.InformationCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);

                    OpenVmdFile(files[0]);
                }
            }
        }

        private void MainForm_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // Accepting the drag with Copy is what lets DragDrop fire; anything other than
                // files is refused.
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The about box is shown modally and disposed when it closes.
            using (AboutBox aboutBox = new AboutBox())
            {
                aboutBox.ShowDialog(this);
            }
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Closing the form raises FormClosed, where the settings are saved.
            this.Close();
        }

        private void openToolStripButton_Click(object sender, EventArgs e)
        {
            OpenVmdFile();
        }

        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Settings are saved on every close, so the letters in use at exit are the ones loaded
            // at the next start.
            SaveSettings();
        }

        protected override void Dispose(bool disposing)
        {
            // Standard designer disposal: the component container is released only when disposing
            // from managed code.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
  
    }
}
