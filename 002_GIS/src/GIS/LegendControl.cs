/*
 * A WinForms control that shows a Legend as an owner-drawn checkbox tree. Initialize rebuilds the
 * nodes from the legend items and stores each LegendItem in its node's Tag, and UpdateLegendItems
 * copies text, check state and expansion back from those items. TreeViewDrawNode paints the whole
 * row itself, because the tree uses OwnerDrawAll. When the user checks a node, the item's
 * SetChecked is called, the tree is refreshed and LegenItemChanged is raised; items that cannot be
 * checked have the check reverted.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Geometries;
using Geometries.Visualization;

namespace GIS
{
	public class LegendControl : System.Windows.Forms.UserControl
	{
		private Legend legend;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TreeView treeView;
		public event LegenItemEventHandler LegenItemChanged;

		public LegendControl()
		{
			InitializeComponent();

			treeView.DrawNode += new DrawTreeNodeEventHandler(TreeViewDrawNode);
		}

		#region Private methods
		private void SetNodeAttributes(TreeNode node, LegendItem item)
		{
			// The six leading spaces reserve room for the legend symbol that is drawn at the start
			// of the text bounds.
			node.Text = item.HasLegendRepresentation() ? "      " + item.Name : item.Name;
			node.Checked = item.IsChecked;
			// This only expands nodes; a node that is already open is never collapsed here.
			if(item.IsExpanded == true)
			{
				node.Expand();
			}
		}

		private void AddItem(LegendItem item, TreeNode parentNode)
		{
			// Hidden items are skipped together with their whole subtree.
			if((item.ItemAppearance.Properties & LegendItemProperties.InvisibleInLegend) != 0)
			{
				return;
			}

			TreeNode node = new TreeNode();
			if(parentNode != null)
			{
				parentNode.Nodes.Add(node);
			}
			else
			{
				treeView.Nodes.Add(node);
			}

			if(item.Type == LegendItemTypes.Group)
			{
				// Items of type Group must be GroupLegendItem instances; otherwise the cast yields
				// null and the loop throws.
				GroupLegendItem group = item as GroupLegendItem;
				foreach(LegendItem i in group.Items)
				{
					AddItem(i, node);
				}
			}

			SetNodeAttributes(node, item);
			node.Tag = item;
		}

		public void OnLegenItemChanged(LegenItemEventArgs args)
		{
			if(LegenItemChanged != null)
			{
				LegenItemChanged(this, args);
			}
		}
		#endregion

		#region Public methods
		public void Initialize(Legend legend)
		{
			// BeginUpdate and EndUpdate stop repainting while the nodes are rebuilt.
			treeView.BeginUpdate();

			treeView.Nodes.Clear();
			treeView.SelectedNode = null;

			this.legend = legend;

			foreach(LegendItem item in legend.Items)
			{
				AddItem(item, null);
			}
			treeView.EndUpdate();
		}

		void UpdateNode(TreeNode node)
		{
			// Expects every node's Tag to hold a LegendItem, which AddItem guarantees.
			SetNodeAttributes(node, node.Tag as LegendItem);
			foreach(TreeNode n in node.Nodes)
			{
				UpdateNode(n);
			}
		}

		public void UpdateLegendItems()
		{
			treeView.BeginUpdate();
			foreach(TreeNode node in treeView.Nodes)
			{
				UpdateNode(node);
			}
			treeView.EndUpdate();
		}
		#endregion

		#region TreeView draw methods
		void TreeViewDrawNode(object sender, DrawTreeNodeEventArgs e)
		{
			if(e.Node.IsVisible == false) return;

			Graphics g = e.Graphics;
			TreeView treeView = (TreeView)sender;
			
			Font font = e.Node.NodeFont;
			if(font == null)
			{
				font = treeView.Font;
			}
			Rectangle bounds = e.Bounds;
			Rectangle textBounds = e.Node.Bounds;

			StringFormat strFormat = new StringFormat();
			strFormat.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.NoClip;
			strFormat.Trimming = StringTrimming.None;
			strFormat.Alignment = StringAlignment.Near;

			// Draw node text
			if((e.State & TreeNodeStates.Selected) == 0 && e.Node.IsSelected == false)
			{
				g.FillRectangle(SystemBrushes.Window, bounds);
				g.DrawString(e.Node.Text, font, SystemBrushes.WindowText, textBounds, strFormat);
			}
			else
			{
				Rectangle fillRectangle = bounds;
				fillRectangle.Height -= 1;
				fillRectangle.Width -= 1;

				// DarkenColor with scale 0 leaves the color unchanged. MidColor mixing
				// (255,255,255) with (0,120,215) gives (178,214,243).
				Color mixedColor = ColorMixing.DarkenColor(0, ColorMixing.MidColor(SystemColors.Window, SystemColors.Highlight));

				g.FillRectangle(new SolidBrush(mixedColor), bounds);
				g.DrawRectangle(SystemPens.Highlight, fillRectangle);
				g.DrawString(e.Node.Text, font, SystemBrushes.WindowText, textBounds, strFormat);
			}

			// Draw node legend info
			LegendItem item = e.Node.Tag as LegendItem;
			if(item != null)
			{
				// The symbol is a square one row high at the left of the text, shrunk by 2 pixels
				// on each side. A 16-pixel row gives 12x12.
				Rectangle r = textBounds;
				r.Width = bounds.Height;
				r.Inflate(-2, -2);
				item.DrawLegendRepresentation(g, r);
			}

			// Calculate checkbox rectangle
			bool showCheckbox = treeView.CheckBoxes;
			int rectangleHeight = bounds.Height;
			Rectangle cbRectangle = textBounds;
			// The checkbox square sits just left of the text. Without checkboxes it stays at the
			// text start and serves only as the reference for the connector lines.
			if(showCheckbox == true)
			{
				cbRectangle.Offset(-rectangleHeight, 0);
			}
			cbRectangle.Width = rectangleHeight;
			cbRectangle.Y = bounds.Top + bounds.Height / 2 - rectangleHeight / 2;
			cbRectangle.Height = rectangleHeight;
			if(showCheckbox == true)
			{
				ControlPaint.DrawCheckBox(g, cbRectangle, e.Node.Checked ? ButtonState.Checked|ButtonState.Flat : ButtonState.Flat);
			}

			// Draw dashed connection to upper sibling
			if(e.Node.PrevNode != null || e.Node.Parent != null)
			{
				// Connectors run half a row to the left of the checkbox. This line is the upper
				// half, joining the previous sibling or the parent.
				g.DrawLine(SystemPens.ControlDark, cbRectangle.X - bounds.Height / 2 - 1, bounds.Y + bounds.Height / 2, cbRectangle.X - bounds.Height / 2 - 1, bounds.Y);
			}

			// Draw connection to right
			g.DrawLine(SystemPens.ControlDark, cbRectangle.X - bounds.Height / 2 - 1, bounds.Y + bounds.Height / 2, cbRectangle.X - 1, bounds.Y + bounds.Height / 2);

			// Draw connection to lower sibling (vertical)
			if(e.Node.NextNode != null && e.Node.Level == e.Node.NextNode.Level)
			{
				g.DrawLine(SystemPens.ControlDark, cbRectangle.X - bounds.Height / 2 - 1, bounds.Y + bounds.Height / 2, cbRectangle.X - bounds.Height / 2 - 1, bounds.Y + bounds.Height);
			}

			// Set pointer to parent
			TreeNode tmpNode = e.Node.Parent;

			// Draw ancestors connections
			for(int i = 0; i < e.Node.Level; i++)
			{
				if(tmpNode != null && tmpNode.NextNode != null)
				{
					Rectangle r = cbRectangle;
					r.Offset(-((i + 1) * (cbRectangle.Width + 3)), 0);
					g.DrawLine(SystemPens.ControlDark, r.X - bounds.Height / 2 - 1, bounds.Y + bounds.Height / 2, r.X - bounds.Height / 2 - 1, bounds.Y);
					g.DrawLine(SystemPens.ControlDark, r.X - bounds.Height / 2 - 1, bounds.Y + bounds.Height / 2, r.X - bounds.Height / 2 - 1, bounds.Y + bounds.Height);
				}
				tmpNode = tmpNode.Parent;
			}

			// Draw collapse/expand sign if necessary
			if(e.Node.GetNodeCount(false) > 0)
			{
				int symSize = 5;
				Rectangle r = cbRectangle;
				r.Offset(-(bounds.Height / 2 + 1) - symSize, 0);
				r.Y = r.Y + r.Height / 2 - symSize;
				r.Height = 2 * symSize + 1;
				r.Width = 2 * symSize + 1;
				ControlPaint.DrawCheckBox(g, r, ButtonState.Flat);
				g.DrawLine(new Pen(Color.Black), r.X + 3, r.Y + r.Height / 2, r.X + r.Width - 4, r.Y + r.Height / 2);
				if(!e.Node.IsExpanded)
				{
					g.DrawLine(new Pen(Color.Black), r.X + r.Width / 2, r.Y + 3, r.X + r.Width / 2, r.Y + r.Height - 4);
				}
			}
		}
		#endregion

		#region Event handlers
		void treeView_AfterCheck(object sender, TreeViewEventArgs e)
		{
			// Only user checks pass this test. Checks set from code, such as the revert below or
			// UpdateLegendItems, report TreeViewAction.Unknown and do not re-enter this handler.
			if(e.Node.Tag != null && e.Action != TreeViewAction.Unknown)
			{
				LegendItem item = e.Node.Tag as LegendItem;

				if((item.ItemAppearance.Properties & LegendItemProperties.CanBeCheckedUnchecked) != 0)
				{
					item.SetChecked(e.Node.Checked);
					// The whole tree is refreshed so that any item state changed by SetChecked
					// shows in every node.
					UpdateLegendItems();
					this.Invalidate();

					OnLegenItemChanged(new LegenItemEventArgs(e.Node.Tag as LegendItem));
				}
				else
				{// do not set checked
					e.Node.Checked = !e.Node.Checked;
				}
			}
		}
		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.treeView = new System.Windows.Forms.TreeView();
			this.SuspendLayout();
			// 
			// treeView
			// 
			this.treeView.CheckBoxes = true;
			this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeView.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawAll;
			this.treeView.FullRowSelect = true;
			this.treeView.Location = new System.Drawing.Point(0, 0);
			this.treeView.Name = "treeView";
			this.treeView.ShowLines = false;
			this.treeView.Size = new System.Drawing.Size(238, 287);
			this.treeView.TabIndex = 0;

			this.treeView.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterCheck);
			// 
			// LegendControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.treeView);
			this.Name = "LegendControl";
			this.Size = new System.Drawing.Size(238, 287);
			this.ResumeLayout(false);

		}
		#endregion
	}

	#region ColorMixing
	public static class ColorMixing
	{
		public static Color DarkenColor(int scale, Color color)
		{
			// Scale 0 keeps the color and 255 gives black. The alpha channel is dropped, so the
			// result is opaque.
			int r = (color.R * (255 - scale)) / 255;
			int g = (color.G * (255 - scale)) / 255;
			int b = (color.B * (255 - scale)) / 255;

			return Color.FromArgb(r, g, b);
		}

		public static Color MixedColor(Color colorA, Color colorB)
		{
			// Integer 86/14 weighting of the two colors, truncated toward zero.
			int r = (86 * colorA.R + 14 * colorB.R) / 100;
			int g = (86 * colorA.G + 14 * colorB.G) / 100;
			int b = (86 * colorA.B + 14 * colorB.B) / 100;

			return Color.FromArgb(r, g, b);
		}

		public static Color MidColor(Color colorA, Color colorB)
		{
			// Integer 70/30 weighting, truncated. For example, red channels 255 and 0 give 178.
			int r = (70 * colorA.R + 30 * colorB.R) / 100;
			int g = (70 * colorA.G + 30 * colorB.G) / 100;
			int b = (70 * colorA.B + 30 * colorB.B) / 100;

			return Color.FromArgb(r, g, b);
		}
	}
	#endregion
}
