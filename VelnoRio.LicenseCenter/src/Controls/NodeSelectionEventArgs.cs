/*
 * Event data naming one selected node, either a Product or a DataLogger; each constructor sets
 * SelectedNodeType to match and leaves the other reference null, so readers check the type before
 * using a reference.
 */
using System;

namespace VelnoRio.LicenseCenter.Controls
{
	public class NodeSelectionEventArgs : EventArgs
	{
		private NodeTypes sel;
		private DataLogger logger;
		private Product product;

		public NodeSelectionEventArgs(Product p)
		{
			sel = NodeTypes.Product;
			product = p;
			DataLogger = null;
		}

		public NodeSelectionEventArgs(DataLogger l)
		{
			sel = NodeTypes.DataLogger;
			product = null;
			DataLogger = l;
		}

		/// <summary>
		/// The public setters change the tag and each reference separately, so after construction
		/// they need not agree.
		/// </summary>
		public NodeTypes SelectedNodeType
		{
			get { return sel; }
			set { sel = value; }
		}

		public DataLogger DataLogger
		{
			get { return logger; }
			set { logger = value; }
		}

		public Product Product
		{
			get { return product; }
			set { product = value; }
		}

		public enum NodeTypes
		{
			Product,
			DataLogger
		}

	}
}
