using System;
using System.Windows.Forms;
using System.Xml;

namespace TELTATRO.AppKit
{
	/// <summary>
	/// A grid kept in step with XML: each row is a SyncXmlChild element under SyncXmlRoot, each
	/// named column one of its attributes.
	/// </summary>
	public class ResponderCustomDataGridView : DataGridView
	{
		public bool RemoveRowsOnDelete { get; set; }
		public string SyncXmlRoot { get; set; }
		public string SyncXmlChild { get; set; }

		public void AddStandardTextColumn(string name, string header, bool readOnly)
		{
			Columns.Add(new DataGridViewTextBoxColumn { Name = name, HeaderText = header, ReadOnly = readOnly });
		}

		/// <summary>
		/// A choice of the items; with addLoadedValues a loaded value that is not one of them
		/// joins the choice.
		/// </summary>
		public void AddStandardComboBoxColumn(string name, string header, bool readOnly, bool addLoadedValues, string[] items)
		{
			DataGridViewComboBoxColumn column = new DataGridViewComboBoxColumn { Name = name, HeaderText = header, ReadOnly = readOnly, Tag = addLoadedValues };
			column.Items.AddRange(items);
			Columns.Add(column);
		}

		public void AddStandardDateColumn(string name, string header)
		{
			DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn { Name = name, HeaderText = header, ValueType = typeof(DateTime) };
			column.DefaultCellStyle.Format = "g";
			Columns.Add(column);
		}

		/// <summary>
		/// A last column that takes the rest of the width and holds no data.
		/// </summary>
		public void AddFillerColumn()
		{
			Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "", ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
		}

		/// <summary>
		/// One row for each child element of the XML's root, its cells from the attributes.
		/// </summary>
		public void LoadXml(string outerXml)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(outerXml);
			Rows.Clear();
			foreach (XmlNode child in doc.DocumentElement.ChildNodes)
			{
				if (child.NodeType != XmlNodeType.Element)
					continue;
				DataGridViewRow row = Rows[Rows.Add()];
				foreach (DataGridViewColumn column in Columns)
				{
					XmlAttribute a = column.Name.Length == 0 ? null : child.Attributes[column.Name];
					if (a == null)
						continue;
					DataGridViewComboBoxColumn combo = column as DataGridViewComboBoxColumn;
					if (combo != null && true.Equals(combo.Tag) && !combo.Items.Contains(a.Value))
						combo.Items.Add(a.Value);
					row.Cells[column.Index].Value = a.Value;
				}
			}
		}

		/// <summary>
		/// The rows as SyncXmlChild elements under a SyncXmlRoot element; empty cells are left out.
		/// </summary>
		public XmlNode GetXml()
		{
			EndEdit();
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement(SyncXmlRoot);
			doc.AppendChild(root);
			foreach (DataGridViewRow row in Rows)
			{
				if (row.IsNewRow)
					continue;
				XmlElement child = doc.CreateElement(SyncXmlChild);
				foreach (DataGridViewColumn column in Columns)
				{
					object value = row.Cells[column.Index].Value;
					if (column.Name.Length > 0 && value != null && value.ToString().Length > 0)
						child.SetAttribute(column.Name, value.ToString());
				}
				root.AppendChild(child);
			}
			return root;
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (RemoveRowsOnDelete && e.KeyCode == Keys.Delete && !IsCurrentCellInEditMode)
			{
				foreach (DataGridViewRow row in SelectedRows)
				{
					if (!row.IsNewRow)
						Rows.Remove(row);
				}
				if (CurrentCell != null && SelectedRows.Count == 0 && !CurrentCell.OwningRow.IsNewRow)
					Rows.Remove(CurrentCell.OwningRow);
				e.Handled = true;
				return;
			}
			base.OnKeyDown(e);
		}
	}
}
