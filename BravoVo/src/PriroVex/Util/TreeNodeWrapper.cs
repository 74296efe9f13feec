/*
 * A TreeNode that carries a TransTypeInfo and takes its text and tooltip from the type's Name.
 */
using System.Windows.Forms;
using PriroVex.Entity;

namespace PriroVex.Util
{
    public class TreeNodeWrapper : TreeNode
    {
        public TreeNodeWrapper(TransTypeInfo transType)
        {
            TransType = transType;
            base.Text = transType.Name;
            base.ToolTipText = transType.Name;
        }

        public TransTypeInfo TransType { get; set; }
        public bool IsRoot { get { return TransType.Level == 0; } }
        /// <summary>
        /// Hides TreeNode.Level with new, so code holding this node as a TreeNode still reads the
        /// tree depth instead.
        /// </summary>
        public new int Level { get { return TransType.Level; } }


        
    }
}
