/*
 * Orders TreeNodes by their Text using culture-sensitive string.Compare; both arguments must be
 * TreeNodes, or reading Text throws.
 */
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;

namespace LorriRel
{
    public class NodeSorter : IComparer
    {
        public int Compare(object x, object y)
        {
            TreeNode tx = x as TreeNode;
            TreeNode ty = y as TreeNode;
            return string.Compare(tx.Text, ty.Text);
        }
    }
}
