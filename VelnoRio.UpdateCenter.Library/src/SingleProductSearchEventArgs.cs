using System;

namespace VelnoRio.UpdateCenter.Library
{
    /// <summary>
    /// Arguments of the events raised for a single product during a search
    /// </summary>
    public class SingleProductSearchEventArgs : EventArgs
    {
        private InstalledProduct product;

        public SingleProductSearchEventArgs(InstalledProduct product)
        {
            this.product = product;
        }

        public InstalledProduct Product
        {
            get { return product; }
        }
    }
}
