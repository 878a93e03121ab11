/*
 * Holds a base bone and its related bones, grouped into parent, child and torsion lists of
 * BoneChain, together with a Checked flag.
 */
using System.Collections.Generic;

namespace MotionIntegrator
{
    /// <summary>
    /// 基本ボーンとその多段ボーン
    /// </summary>
    public class BoneChain
    {
        public string Name { get; set; }
        public bool Checked { get; set; }
        public List<BoneChain> parent = new List<BoneChain>();
        public List<BoneChain> child = new List<BoneChain>();
        public List<BoneChain> torsion = new List<BoneChain>();

        public BoneChain(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Looks only at this bone and the direct entries of its three lists, not deeper. The first
        /// match wins, in the order parent, child, torsion, and null means there is no match.
        /// </summary>
        public BoneChain Search(string name)
        {
            if (Name == name)
            {
                return this;
            }
            foreach (var list in new[] { parent, child, torsion })
            {
                foreach (var bone in list)
                {
                    if (bone.Name == name)
                    {
                        return bone;
                    }
                }
            }
            return null;
        }
    }
}
