/*
 * Lets the user edit the vault's password entries in a grid. The constructor builds the grid
 * inside the designer's panel, sets the XML element names it reads and writes, and adds Site,
 * Name, Password and Comment text columns. OnDialogInit hands the grid the whole PasswordsRoot
 * element, and OnAcceptInput copies the grid's XML content back into that element.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using TELTATRO.CoreKit;
using TELTATRO.AppKit;
using TELTATRO.XmlKit;

namespace TELTATRO.EvnoRio
{
	/// <summary>
	/// Grid page for the password entries in LansaTix.Shared.PasswordsRoot; they are loaded on init
	/// and written back on accept.
	/// </summary>
	public class ManagePasswordsLansaTixDialogPage : Dialog
	{
		private ResponderCustomDataGridView mDataGrid;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Panel mPanel;
		
		public ManagePasswordsLansaTixDialogPage()
		{
			InitializeComponent();

			// The grid is built only when Registry.Shared is set; otherwise mDataGrid stays null.
			if (Registry.Shared != null )
			{			
				//create the DataGridView
				mDataGrid = new ResponderCustomDataGridView();
				mDataGrid.Dock = DockStyle.Fill;
				mDataGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
				mDataGrid.AllowUserToResizeRows = false;
				mDataGrid.RemoveRowsOnDelete = true;
				mPanel.Controls.Add(mDataGrid);

				//PRIMARY NODE [root]
				mDataGrid.SyncXmlRoot = "Passwords";
				// These names set the XML shape the grid works with: one PasswordEntry element per
				// row, under a Passwords root.
				mDataGrid.SyncXmlChild = "PasswordEntry";
				
				//add columns to DataGridView                
				mDataGrid.AddStandardTextColumn("Site", "Site", false);
				mDataGrid.AddStandardTextColumn("Name", "Name", false);
				mDataGrid.AddStandardTextColumn("Password", "Password", false);
				mDataGrid.AddStandardTextColumn("Comment", "Comment", false);


				mDataGrid.AddFillerColumn();

			}

		}

		protected override void OnAcceptInput(EventArgs e) 
		{		
			// Replaces the whole content of PasswordsRoot with the grid rows, so rows deleted in
			// the grid are gone from the safe; the root element itself is kept.
			LansaTix.Shared.PasswordsRoot.InnerXml = mDataGrid.GetXml().InnerXml;

			base.OnAcceptInput(e);
		}
		
		protected override bool OnControlClicked( Control c ) 
		{
			return base.OnControlClicked( c );
		}
		
		protected override void OnDialogInit( EventArgs e ) 
		{
			// In preview mode the method returns before base initialisation and before the grid is
			// loaded.
			if (PreviewMode)
				return;

			base.OnDialogInit( e );

			// OuterXml includes the PasswordsRoot element itself, while OnAcceptInput writes back
			// only InnerXml, so the root element's own attributes stay as they are.
			mDataGrid.LoadXml(LansaTix.Shared.PasswordsRoot.OuterXml);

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
			this.label1.Size = new System.Drawing.Size(352, 41);
			this.label1.TabIndex = 6;
			this.label1.Text = "Edit your password entries and add new ones.";
			// 
			// mPanel
			// 
			this.mPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.mPanel.Location = new System.Drawing.Point(15, 53);
			this.mPanel.Name = "mPanel";
			this.mPanel.Size = new System.Drawing.Size(359, 150);
			this.mPanel.TabIndex = 7;
			// 
			// ManagePasswordsLansaTixDialogPage
			// 
			this.ClientSize = new System.Drawing.Size(377, 215);
			this.Controls.Add(this.mPanel);
			this.Controls.Add(this.label1);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(393, 251);
			this.Name = "ManagePasswordsLansaTixDialogPage";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.Text = "Passwords";
			this.ResumeLayout(false);

		}
		#endregion

	}
}
