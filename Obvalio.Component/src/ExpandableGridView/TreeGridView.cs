using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ExpandableGridView
{
    /// <summary>
    /// A DataGridView whose rows are nodes of a tree. Nodes holds the top-level nodes; the rows of
    /// a node's children are in the grid only while the node is expanded. A TreeGridColumn shows
    /// each node indented by its level, with a +/- box that expands or collapses it.
    /// </summary>
    public class TreeGridView : DataGridView
    {
        public TreeGridView()
        {
            Nodes = new TreeGridNodeCollection(this, null);
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TreeGridNodeCollection Nodes { get; }

        public ImageList ImageList { get; set; }

        public bool ShowLines { get; set; } = true;
    }

    public class TreeGridNode : DataGridViewRow
    {
        internal TreeGridView Grid;

        public TreeGridNode()
        {
            Nodes = new TreeGridNodeCollection(null, this);
        }

        public TreeGridNode Parent { get; internal set; }

        public TreeGridNodeCollection Nodes { get; }

        public bool IsExpanded { get; private set; }

        public int Level => Parent == null ? 0 : Parent.Level + 1;

        public void Expand()
        {
            if (IsExpanded) return;
            IsExpanded = true;
            if (DataGridView != null)
                ShowChildren(Index + 1);
        }

        public void Collapse()
        {
            if (!IsExpanded) return;
            foreach (TreeGridNode child in Nodes)
                child.RemoveRows();
            IsExpanded = false;
        }

        /// <summary>
        /// Inserts the rows of the children (and of their expanded children) from row index at on;
        /// gives the index after the last one.
        /// </summary>
        internal int ShowChildren(int at)
        {
            foreach (TreeGridNode child in Nodes)
            {
                Grid.Rows.Insert(at++, child);
                if (child.IsExpanded)
                    at = child.ShowChildren(at);
            }
            return at;
        }

        /// <summary>
        /// Takes this node's row, and those of its shown children, out of the grid.
        /// </summary>
        internal void RemoveRows()
        {
            if (IsExpanded)
                foreach (TreeGridNode child in Nodes)
                    child.RemoveRows();
            if (DataGridView != null)
                Grid.Rows.Remove(this);
        }

        internal int LastRowIndex()
        {
            if (IsExpanded && Nodes.Count > 0)
                return Nodes[Nodes.Count - 1].LastRowIndex();
            return Index;
        }
    }

    public class TreeGridNodeCollection : IEnumerable<TreeGridNode>
    {
        private readonly List<TreeGridNode> list = new List<TreeGridNode>();
        private readonly TreeGridView grid;
        private readonly TreeGridNode owner;

        internal TreeGridNodeCollection(TreeGridView grid, TreeGridNode owner)
        {
            this.grid = grid;
            this.owner = owner;
        }

        private TreeGridView Grid => grid ?? owner.Grid;

        public int Count => list.Count;

        public TreeGridNode this[int index] => list[index];

        /// <summary>
        /// A new node with these cell values, in column order. A top-level node's row is added to
        /// the grid at once; a child's row when its parent is expanded.
        /// </summary>
        public TreeGridNode Add(params object[] values)
        {
            TreeGridNode node = new TreeGridNode { Grid = Grid, Parent = owner };
            node.CreateCells(Grid, values);
            list.Add(node);
            if (owner == null)
                Grid.Rows.Add(node);
            else if (owner.IsExpanded && owner.DataGridView != null)
                Grid.Rows.Insert(list.Count > 1 ? list[list.Count - 2].LastRowIndex() + 1 : owner.Index + 1, node);
            return node;
        }

        public void Clear()
        {
            foreach (TreeGridNode node in list)
                node.RemoveRows();
            list.Clear();
        }

        public IEnumerator<TreeGridNode> GetEnumerator() => list.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => list.GetEnumerator();
    }

    /// <summary>
    /// The tree column: its cells are TreeGridCells.
    /// </summary>
    public class TreeGridColumn : DataGridViewTextBoxColumn
    {
        public TreeGridColumn()
        {
            CellTemplate = new TreeGridCell();
        }
    }

    /// <summary>
    /// A text cell indented by its node's level, with a +/- box before a node that has children;
    /// a click on the box expands or collapses the node.
    /// </summary>
    public class TreeGridCell : DataGridViewTextBoxCell
    {
        private const int Indent = 16;

        public TreeGridNode OwningNode => OwningRow as TreeGridNode;

        private int GlyphLeft => (OwningNode?.Level ?? 0) * Indent + 2;

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates cellState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            DataGridViewCellStyle style = new DataGridViewCellStyle(cellStyle);
            style.Padding = new Padding(GlyphLeft + Indent, style.Padding.Top, style.Padding.Right, style.Padding.Bottom);
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, style, advancedBorderStyle, paintParts);
            TreeGridNode node = OwningNode;
            if (node != null && node.Nodes.Count > 0)
            {
                Rectangle box = new Rectangle(cellBounds.Left + GlyphLeft, cellBounds.Top + (cellBounds.Height - 9) / 2, 8, 8);
                graphics.FillRectangle(Brushes.White, box);
                graphics.DrawRectangle(Pens.Gray, box);
                int midY = box.Top + 4, midX = box.Left + 4;
                graphics.DrawLine(Pens.Black, box.Left + 2, midY, box.Right - 2, midY);
                if (!node.IsExpanded)
                    graphics.DrawLine(Pens.Black, midX, box.Top + 2, midX, box.Bottom - 2);
            }
        }

        /// <summary>
        /// Wide enough for the text after the indent and box, so an autosized column shows it.
        /// </summary>
        protected override Size GetPreferredSize(Graphics graphics, DataGridViewCellStyle cellStyle, int rowIndex, Size constraintSize)
        {
            Size size = base.GetPreferredSize(graphics, cellStyle, rowIndex, constraintSize);
            return new Size(size.Width + GlyphLeft + Indent, size.Height);
        }

        protected override void OnMouseDown(DataGridViewCellMouseEventArgs e)
        {
            base.OnMouseDown(e);
            TreeGridNode node = OwningNode;
            if (node != null && node.Nodes.Count > 0 && e.X >= GlyphLeft && e.X < GlyphLeft + Indent)
            {
                if (node.IsExpanded) node.Collapse();
                else node.Expand();
            }
        }
    }

    // The arguments of ExpandableGridView.cs's delegates; nothing raises those events yet.
    public class ExpandingEventArgs : CancelEventArgs { }
    public class ExpandedEventArgs : EventArgs { }
    public class CollapsingEventArgs : CancelEventArgs { }
    public class CollapsedEventArgs : EventArgs { }
}
