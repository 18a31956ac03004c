using System;
using System.IO;
using System.Xml;
using System.Collections;
using System.Collections.Specialized;

namespace Vallerio.AppSettings {
    // A property attribute - Informs the system about the upper bound for indexed values.
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = false)]
    public class PropertyIndexRangeAttributes : Attribute {
        protected int _upperBounds;

        /// <summary>
        /// The bound is stored as given; nothing here checks it against zero or negative values.
        /// </summary>
        public PropertyIndexRangeAttributes(int upperBounds) {
            _upperBounds = upperBounds;
        }

        public int UpperBounds {
            get { return _upperBounds; }
            set { _upperBounds = value; }
        }
    }

    // A property attribute - Tells that the property is not to be saved.
    [AttributeUsage(AttributeTargets.Property, AllowMultiple=true, Inherited=false)]
    public class NotSaveableAttributes : Attribute {
    }

    // A property attribute - Tells that the property is writeonly.
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = false)]
    public class WriteOnlyAttributes : Attribute {
    }

    // A property attribute - Tells the system what is the type of the object for an IList object
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = false)]
    public class IListObjectTypeAttributes : Attribute {
        protected Type _memberType;

        // Constructor
        // Takes the System.Type object for the type.
        public IListObjectTypeAttributes(Type mType) {
            _memberType = mType;
        }

        // Constructor
        // Takes the full name of the type as string.
        // e.g. "System.Collections.Specialized.StringCollection"
        public IListObjectTypeAttributes(String mTypeString) {
            // Type.GetType returns null rather than throwing when the name cannot be resolved, and
            // a bare full name only resolves for types in the calling assembly or mscorlib, so
            // other types need an assembly-qualified name.
            _memberType = System.Type.GetType(mTypeString);
        }

        /// <summary>
        /// Null when the string constructor could not resolve the type.
        /// </summary>
        public Type MemberType {
            get { return _memberType; }
            set { _memberType = value; }
        }
    }

    // Settings Exception Class
    public class SettingsException : ApplicationException {
        // The kinds of exceptions that could occur.
        public enum ErrorType { PropertyException, XmlException, FileNotFoundException };

        private ErrorType _type;
        private string _message;
        private string _pName;

        // Constructor
        public SettingsException(ErrorType type, String message, String pname) {
            _type = type;
            _message = message;
            _pName = pname;
        }

        // Read only property - the kind of error
        public ErrorType ExceptionType {
            get { return _type; }
        }

        // Override Message property
        public override string Message {
            get { return _message; }
        }

        // Read write property - the name of the property which created the exception
        public string PropertyName {
            // Settable so the name can be filled in or replaced after construction.
            get { return _pName; }
            set { _pName = value; }
        }

        // Override ToString
        public override string ToString() {
            // Always appends the property name, even when it is null or empty, and leaves out the
            // error kind and the stack trace.
            return Message + " On property: " + PropertyName;
        }
    }
}
