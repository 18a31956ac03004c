/*
 * Event arguments that carry one double value, which handlers can read and replace through Value.
 */
using System;
using System.Windows.Forms;

namespace VelnoRio.Lib2.Controls
{
	public class ZENMETIXTrackBarEventArsg : System.EventArgs
	{
		public 	ZENMETIXTrackBarEventArsg(double val){
		this.val = val;}
		
		private double val;
		public double Value{
			get {return val;}
			set {val = value;}
		}
	}
}
