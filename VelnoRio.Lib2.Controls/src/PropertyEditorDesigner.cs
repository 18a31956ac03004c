/*
 * Hides a fixed set of property names from the design-time property list of the control it is
 * attached to. When the designer filters properties, each listed name is removed from the
 * dictionary before the base designer gets its turn, so those properties are not offered for
 * editing at design time.
 */
using System;
using System.Collections;
using System.Windows.Forms.Design;

namespace VelnoRio.Lib2.Controls
{
	/// <summary>
	/// Summary description for PropertyEditorDesigner.
	/// </summary>
	public class PropertyEditorDesigner : ControlDesigner
	{
		protected override void PostFilterProperties(IDictionary properties)
		{ 
			// Each name in the array is removed from the dictionary by key, and a name the
			// dictionary does not hold leaves it as it was.
			foreach (String propName in _unneededProperties) 
			{ 
				properties.Remove(propName); 
			} 
			
			// Allow the designers to modify the object's properties. 
			base.PostFilterProperties(properties); 
		}

		/// <summary>
		/// Property names to hide, matched exactly against the dictionary keys. To hide another
		/// property, add its name here.
		/// </summary>
		private static readonly string[] _unneededProperties = {
                                                                   "AllowDrop", 
                                                                   "CheckBoxes" , 
                                                                   "FullRowSelect" , 
                                                                   "AllowColumnReorder" , 
                                                                   "AllowDrop" , 
                                                                   "Columns" , 
                                                                   "Items" , 
                                                                   "View" , 
                                                                   "MultiSelect" , 
                                                                   "Sorting" , 
                                                                   "LargeImageList" ,
                                                                   "LabelEdit"
                                                               };
	}
}
