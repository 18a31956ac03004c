/*
 * Declares attributes that tag properties, and in one case fields, with metadata for handling list
 * members. IListObjectTypeAttributes and ConcreteTypeAttributes carry a Type and
 * PropertyIndexRangeAttributes carries a length. The others hold no data, so only their presence
 * on a member matters. Each may appear several times on one member and is not inherited by
 * overriding members.
 */
using System;
using System.Collections.Generic;

namespace VelnoRio.Lib2.Utilities {
    #region AttributesFor managing IList members

    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = false)]
	public class IListObjectTypeAttributes : Attribute
	{
		protected Type type;
		protected string typeSt = string.Empty;
		public IListObjectTypeAttributes(string typeSt) {
			this.typeSt = typeSt;
		}
		public IListObjectTypeAttributes(Type ty) {
			this.type = ty;
		}
		public Type GetMemberType() {
			// A Type given directly wins. Otherwise the stored name is resolved with Type.GetType,
			// which returns null when it cannot find the name, e.g. a name without its assembly
			// for a type outside the calling assembly and mscorlib.
			if (type != null) { return type; }
			return Type.GetType(typeSt);
		}
	}

	[AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = false)]
	public class ConcreteTypeAttributes : Attribute
	{
		protected Type type;
		public ConcreteTypeAttributes(Type ty) {
			this.type = ty;
        }
        public Type GetMemberType() {
			return type;
        }
	}

    //NotSaveableAttributes
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = false)]
    public class NotSaveableAttributes : Attribute {

        public NotSaveableAttributes() {
		}
    }

    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = false)]
    public class IsPropertyStructureAttributes : Attribute {

        public IsPropertyStructureAttributes() {
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true, Inherited = false)]
    public class IsFieldStructureAttributes : Attribute {

        public IsFieldStructureAttributes() {
        }
    }

    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = false)]
	public class IsIListDerivedTypeAttributes : Attribute
	{
		public IsIListDerivedTypeAttributes() {
		}
    }

    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = false)]
    public class PropertyIndexRangeAttributes : Attribute {
        /// <summary>
        /// Stored as given with no range check, so zero or negative lengths are kept.
        /// </summary>
        int arrayLength;
        public PropertyIndexRangeAttributes(int length) {
            this.arrayLength = length;
        }
        public int ArrayLength {
            get { return arrayLength; }
            set { arrayLength = value; }
        }
    }

    #endregion //AttributesFor managing IList members

}
