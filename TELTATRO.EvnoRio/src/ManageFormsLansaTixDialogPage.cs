using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using TELTATRO.CoreKit;
using TELTATRO.AppKit;
using TELTATRO.XmlKit;

namespace TELTATRO.EvnoRio
{
	/// <summary>
	/// Read-only list of the snapshots under LansaTix.Shared.FormsRoot; the user can only delete
	/// rows.
	/// </summary>
	public class ManageFormsLansaTixDialogPage : Dialog
	{

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Panel mPanel;
		private ResponderCustomDataGridView mDataGrid;

		protected override void Dispose( bool disposing )
		{			
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.mPanel = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.label1.Location = new System.Drawing.Point(12, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(440, 41);
			this.label1.TabIndex = 6;
			this.label1.Text = "View and delete your form snapshots.";
			// 
			// mPanel
			// 
			this.mPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.mPanel.Location = new System.Drawing.Point(15, 53);
			this.mPanel.Name = "mPanel";
			this.mPanel.Size = new System.Drawing.Size(447, 415);
			this.mPanel.TabIndex = 7;
			// 
			// ManageFormsLansaTixDialogPage
			// 
			this.ClientSize = new System.Drawing.Size(465, 480);
			this.Controls.Add(this.mPanel);
			this.Controls.Add(this.label1);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(393, 251);
			this.Name = "ManageFormsLansaTixDialogPage";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.Text = "Forms";
			this.ResumeLayout(false);

		}
		#endregion

		public ManageFormsLansaTixDialogPage()
		{
			InitializeComponent();

			if (Registry.Shared != null )
			{	
				//create the DataGridView
				mDataGrid = new ResponderCustomDataGridView();
				mDataGrid.RemoveRowsOnDelete = true;
				// Cells cannot be edited, so saving can only remove snapshots and never changes
				// one.
				mDataGrid.ReadOnly = true;
				mDataGrid.Dock = DockStyle.Fill;
				mDataGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
				mDataGrid.AllowUserToResizeRows = false;
				mPanel.Controls.Add(mDataGrid);
				
				//add columns to DataGridView
				mDataGrid.AddStandardTextColumn("url", "Site", true);
				mDataGrid.AddStandardDateColumn("date", "Created");
				mDataGrid.AddStandardTextColumn("entries", "# of Entries", false);
				mDataGrid.AddFillerColumn();

			}

		}

		/// <summary>
		/// Rebuilds FormsRoot from the rows left in the grid, in grid order; rows without an
		/// XmlNode tag are dropped.
		/// </summary>
		protected override void OnAcceptInput(EventArgs e) 
		{		
			//Clear forms xml
			LansaTix.Shared.FormsRoot.InnerXml = "";
			
			//rebuild the xml based on rows that are still in the DataGridView
			foreach( DataGridViewRow r in mDataGrid.Rows )
			{
				//every row holds its xml node in the tag
				if ( r.Tag is XmlNode )
				{
					// The tagged nodes came from FormsRoot's own document, so they can be appended
					// again after InnerXml was cleared, without importing them.
					LansaTix.Shared.FormsRoot.AppendChild(r.Tag as XmlNode);
				}

			}			


			base.OnAcceptInput(e);
		}
		
		protected override bool OnControlClicked( Control c ) 
		{
			return base.OnControlClicked( c );
		}
		
		protected override void OnDialogInit( EventArgs e ) 
		{
			base.OnDialogInit( e );

			// Unlike the card page, base init runs even in preview mode.
			if (PreviewMode)
				return;

			//clear all entries from the datagridview
			mDataGrid.Rows.Clear();

			//loop through each XmlNode in the forms branch and add a row for it
			foreach ( XmlNode n in LansaTix.Shared.FormsRoot )
			{
				// Missing attributes give an empty site, DateTime.MinValue and 0 entries.
				string url = XmlNodeWrapper.GetAttributeString(n, "url", "");
				DateTime date = XmlNodeWrapper.GetAttributeDateTime(n, "date", DateTime.MinValue );
				int entries = XmlNodeWrapper.GetAttributeInt(n, "entries", 0);

				DataGridViewRow r = base.AddRow( mDataGrid, url, date, entries );
				// Links the row to its source node; OnAcceptInput writes back exactly these nodes.
				r.Tag = n;
			}
		}
		
		protected override void OnDialogVisible( EventArgs e ) 
		{
			base.OnDialogVisible( e );
		}
		
		protected override void OnSelectedIndexChanged( Control c ) 
		{
			base.OnSelectedIndexChanged( c );
		}
		
		protected override void OnUpdateUI( System.Windows.Forms.Control c ) 
		{
			base.OnUpdateUI( c );
		}
	}
}
