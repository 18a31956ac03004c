using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.VisualBasic;

namespace Vallerio.AppSettings
{
	public class ComplexSettings
	{
        /// <summary>
        /// Every method is static and no field is declared, so an instance created through this
        /// constructor carries nothing.
        /// </summary>
        public ComplexSettings() {}

        /// <summary>
        /// Uses the runtime type's short name as the tag, so for an object of class App.Config the
        /// first element named Config is read. obj must be non-null because GetType is called on
        /// it.
        /// </summary>
        public static void Read(string configFile, object obj)
        {
            Read(configFile, RuntimeHelpers.GetObjectValue(obj), obj.GetType().Name);
        }

        /// <summary>
        /// Loads the whole file, picks the first element whose name equals tag and fills obj from
        /// it in place. If no such element exists, Item(0) is null and DoActionRead returns without
        /// touching obj, so a missing section is not an error. Only FileNotFoundException and
        /// XmlException are translated here. Other I/O errors, such as a missing directory, and the
        /// SettingsException raised for a bad property reach the caller unchanged.
        /// </summary>
        public static void Read(string configFile, object obj, string tag)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, external DTDs or entities that the file references are not fetched
            // while it loads.
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.Load(configFile);
                // GetElementsByTagName searches all depths in document order, so a nested element
                // that has the same name as tag is used if it comes first.
                XmlNodeList nodeList = xmlDoc.GetElementsByTagName(tag);
                DoActionRead(nodeList.Item(0), RuntimeHelpers.GetObjectValue(obj));
            }
            catch (FileNotFoundException e)
			{
			    // Records the exception in the Visual Basic runtime's error state before it is
			    // replaced by a SettingsException whose third argument is the file path.
			    ProjectData.SetProjectError(e);
				FileNotFoundException fileNotFoundException = e;
				SettingsException settingsException = new SettingsException(SettingsException.ErrorType.FileNotFoundException, fileNotFoundException.Message, configFile);
				throw settingsException;
			}
            catch (XmlException e)
			{
				// Malformed XML is reported with the XmlException kind and the path of the file
				// that failed to parse.
				ProjectData.SetProjectError(e);
				XmlException xmlException = e;
				SettingsException settingsException = new SettingsException(SettingsException.ErrorType.XmlException, xmlException.Message, configFile);
				throw settingsException;
			}
        }

        /// <summary>
        /// Same as Read, but parses XML text instead of a file. The tag again defaults to the
        /// object's short type name.
        /// </summary>
        public static void ReadXml(string xml, object obj)
        {
            ReadXml(xml, RuntimeHelpers.GetObjectValue(obj), obj.GetType().Name);
        }

        /// <summary>
        /// Only XmlException is translated here, and the SettingsException carries the whole XML
        /// text where the file overloads pass a path. Errors raised while filling properties
        /// already arrive as SettingsException and pass through.
        /// </summary>
        public static void ReadXml(string xml, object obj, string tag)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.LoadXml(xml);
                // As in Read, the first element with the tag at any depth is used, and a missing
                // element leaves obj unchanged.
                XmlNodeList nodeList = xmlDoc.GetElementsByTagName(tag);
                DoActionRead(nodeList.Item(0), RuntimeHelpers.GetObjectValue(obj));
            }
            catch (XmlException e)
            {
                ProjectData.SetProjectError(e);
                XmlException xmlException = e;
                SettingsException settingsException = new SettingsException(SettingsException.ErrorType.XmlException, xmlException.Message, xml);
                throw settingsException;
            }
        }

        /// <summary> Writes given object tree to the configuration file </summary>
        /// <param name="configFile"> File path to the configuration file </param>
        /// <returns> void </returns>
        public static void Write(string configFile, object obj)
        {
            // Starts from a fresh skeleton when the file is absent and loads the existing file
            // otherwise. Other sections already in that file are kept and saved back; only the
            // element for this object's type is rebuilt.
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            try
            {
                FileInfo fileInfo = new FileInfo(configFile);
                if (!fileInfo.Exists)
                {
                    StringBuilder stringbuilder = new StringBuilder();
                    stringbuilder.Append(obj.GetType().Name);
                    stringbuilder.Append(" type=\"");
                    // Split keeps the space after the comma in the second part, so the skeleton's
                    // attribute reads 'App.Config, App' until it is replaced by the no-space form
                    // after the clear.
                    stringbuilder.Append(obj.GetType().AssemblyQualifiedName.Split(new char[]
					{
						','
					})[0] + "," + obj.GetType().AssemblyQualifiedName.Split(new char[]
					{
						','
					})[1]);
                    stringbuilder.Append("\">");
                    // root ends with the closing quote and '>' of the start tag, so appending it
                    // after '<' yields a complete start tag.
                    string root = stringbuilder.ToString();
                    // The builder is emptied and reused for the full document text.
                    stringbuilder.Remove(0, stringbuilder.Length);
                    stringbuilder.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                    stringbuilder.Append(Environment.NewLine);
                    // The appSettings root gives a new file the same layout that an existing file
                    // is expected to have.
                    stringbuilder.Append("<appSettings>");
                    stringbuilder.Append(Environment.NewLine);
                    stringbuilder.Append("<");
                    stringbuilder.Append(root);
                    stringbuilder.Append(Environment.NewLine);
                    stringbuilder.Append("</");
                    stringbuilder.Append(obj.GetType().Name);
                    stringbuilder.Append(">");
                    stringbuilder.Append(Environment.NewLine);
                    stringbuilder.Append("</appSettings>");
                    xmlDoc.LoadXml(stringbuilder.ToString());
                }
                else
                {
                    // An existing file must parse as XML. A parse failure becomes a
                    // SettingsException of the XmlException kind, and the file is left as it was
                    // because Save has not run.
                    xmlDoc.Load(configFile);
                }
                // Emptying the first element named after the type removes both its children and
                // its attributes. That is why the type attribute is set again just before
                // DoActionWrite runs.
                ClearConfiguration(ref xmlDoc, RuntimeHelpers.GetObjectValue(obj));
                XmlNodeList nl = xmlDoc.GetElementsByTagName(obj.GetType().Name);
                // An existing file without this type's element gets a new one, appended to the
                // first appSettings element. Such a file must already contain an appSettings
                // element for the append to succeed.
                if (nl.Count == 0)
                {
                    XmlElement config = xmlDoc.CreateElement(obj.GetType().Name);
                    config.SetAttribute("type", obj.GetType().AssemblyQualifiedName.Split(new char[]
					{
						','
					})[0] + "," + obj.GetType().AssemblyQualifiedName.Split(new char[]
					{
						','
					})[1]);
                    XmlNodeList appSettingNodeList = xmlDoc.GetElementsByTagName("appSettings");
                    appSettingNodeList.Item(0).AppendChild(config);
                    // The list is fetched again so that Item(0) refers to the element just
                    // appended.
                    nl = xmlDoc.GetElementsByTagName(obj.GetType().Name);
                }
                ((XmlElement)nl.Item(0)).SetAttribute("type", obj.GetType().FullName + "," + obj.GetType().Assembly.GetName().Name);

                // The type attribute written just before this call combines the type's full name
                // and its assembly's simple name without a space, for example 'App.Config,App'.
                // DoActionWrite then appends the property elements under that element.
                DoActionWrite(xmlDoc, RuntimeHelpers.GetObjectValue(obj), nl.Item(0));
                // Save overwrites the file only after the whole tree has been built, so an
                // exception from DoActionWrite leaves the file as it was.
                xmlDoc.Save(configFile);
            }
			catch (FileNotFoundException e)
			{
			    ProjectData.SetProjectError(e);
				FileNotFoundException ex = e;
				// Reported with the FileNotFoundException kind and the configured path.
				SettingsException settingsException = new SettingsException(SettingsException.ErrorType.FileNotFoundException, ex.Message, configFile);
				throw settingsException;
			}
			catch (XmlException e)
			{
				ProjectData.SetProjectError(e);
				XmlException ex2 = e;
				SettingsException settingsException = new SettingsException(SettingsException.ErrorType.XmlException, ex2.Message, configFile);
				throw settingsException;
			}
        }

        /// <summary>
        /// Builds a document for obj from a fresh skeleton, independent of any file, and returns
        /// its text in a StringWriter. XmlDocument.Save to a TextWriter uses the writer's encoding,
        /// so the declaration in the returned text names UTF-16 rather than the utf-8 given in the
        /// skeleton.
        /// </summary>
        public static StringWriter Write(object obj)
        {
            XmlDocument xmlDoc = new XmlDocument();
            try
            {
                // The skeleton is built exactly as in the file-based Write, so the output has the
                // same appSettings root and type element.
                StringBuilder stringbuilder = new StringBuilder();
                stringbuilder.Append(obj.GetType().Name);
                stringbuilder.Append(" type=\"");
                stringbuilder.Append(obj.GetType().AssemblyQualifiedName.Split(new char[]
				{
					','
				})[0] + "," + obj.GetType().AssemblyQualifiedName.Split(new char[]
				{
					','
				})[1]);
                stringbuilder.Append("\">");
                string root = stringbuilder.ToString();
                stringbuilder.Remove(0, stringbuilder.Length);
                stringbuilder.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                stringbuilder.Append(Environment.NewLine);
                stringbuilder.Append("<appSettings>");
                stringbuilder.Append(Environment.NewLine);
                stringbuilder.Append("<");
                stringbuilder.Append(root);
                stringbuilder.Append(Environment.NewLine);
                stringbuilder.Append("</");
                stringbuilder.Append(obj.GetType().Name);
                stringbuilder.Append(">");
                stringbuilder.Append(Environment.NewLine);
                stringbuilder.Append("</appSettings>");
                xmlDoc.LoadXml(stringbuilder.ToString());
                XmlNodeList nl = xmlDoc.GetElementsByTagName(obj.GetType().Name);
                if (nl.Count == 0)
                {
                    XmlElement config = xmlDoc.CreateElement(obj.GetType().Name);
                    config.SetAttribute("type", obj.GetType().AssemblyQualifiedName.Split(new char[]
					{
						','
					})[0] + "," + obj.GetType().AssemblyQualifiedName.Split(new char[]
					{
						','
					})[1]);
                    XmlNodeList appSettingNodeList = xmlDoc.GetElementsByTagName("appSettings");
                    appSettingNodeList.Item(0).AppendChild(config);
                    nl = xmlDoc.GetElementsByTagName(obj.GetType().Name);
                }
                ((XmlElement)nl.Item(0)).SetAttribute("type", obj.GetType().FullName + "," + obj.GetType().Assembly.GetName().Name);
                // Property elements are appended under the type element; the text is produced only
                // after the whole tree is built.
                DoActionWrite(xmlDoc, RuntimeHelpers.GetObjectValue(obj), nl.Item(0));
                StringWriter tw = new StringWriter();
                xmlDoc.Save(tw);
                return tw;
            }
			catch (XmlException e)
			{
				ProjectData.SetProjectError(e);
				XmlException ex = e;
				// With no file involved, the literal 'TextWriter' is passed where the other
				// overloads pass a path.
				SettingsException settingsException = new SettingsException(SettingsException.ErrorType.XmlException, ex.Message, "TextWriter");
				throw settingsException;
			}
        }

		/// <summary>
		/// Appends to xln one element for each public property of Obj that lacks the not-saveable
		/// attribute, and chooses the form from the property type. Value types and strings become
		/// name/value attributes, non-array IList and IDictionary values become item children, and
		/// other non-null class values recurse into nested property elements. The order of the
		/// tests matters: an array of value types or strings is caught by the first test through
		/// its element type and written as one joined value.
		/// </summary>
		private static void DoActionWrite(XmlDocument xmlDoc, object Obj, XmlNode xln)
        {
            Assembly appAssembly;
            PropertyInfo pi;
            Type t1;
            object obj;
            if (Information.IsNothing(RuntimeHelpers.GetObjectValue(Obj)))
            {
                return;
            }
            Type classType = Obj.GetType();
            appAssembly = classType.Assembly;

            // GetProperties without binding flags returns public properties, both instance and
            // static, in no guaranteed order, so the order of the property elements follows
            // reflection.
            PropertyInfo[] properties = classType.GetProperties();
            for (int i = 0; i < properties.Length; i = checked(i + 1))
            {
                pi = properties[i];
                // The attribute list is read once per property and reused both for the saveable
                // test and for the index range lookup.
                Attribute[] myAttributes = Attribute.GetCustomAttributes(pi);

                if (!IsSaveable(myAttributes))
                    continue;

                // For arrays the element type decides the branch, so int[] and string[] take the
                // value branch below, while arrays of classes fall through to the class branch.
                if (pi.PropertyType.IsArray)
                {
                    t1 = pi.PropertyType.GetElementType();
                }
                else
                {
                    t1 = pi.PropertyType;
                }

                // Value types include enums and user structs. GetValue formats only strings, the
                // listed primitives, DateTime and enums, and returns an empty string for anything
                // else, such as decimal or a struct.
                if ((t1.IsValueType | t1 == Type.GetType("System.String")))
                {
                    if (pi.GetIndexParameters().Length > 0) ///if index its required with a certain range and we can read its current upper bounds 
                    {
                        // An indexed property is written once per slot. With an upper bound of 3
                        // from the range attribute, the loop writes indices 0, 1 and 2; with no
                        // such attribute the count is 0 and nothing is written.
                        int PropertyCountElement = GetPropertyCountElement(myAttributes);
                        
                        for (int count = 0; count <= checked(PropertyCountElement - 1); count = checked(count + 1))
                        {
                            XmlElement XmlPt = xmlDoc.CreateElement("property");///create new xml element
                            xln.AppendChild(XmlPt);///anexamos el elemento creado a
                            XmlPt.SetAttribute("name", pi.Name);
                            XmlPt.SetAttribute("value", GetValue(RuntimeHelpers.GetObjectValue(Obj), count.ToString(), pi));//retorna en texto el valor de un propiedad del objeto
                            XmlPt.SetAttribute("index", count.ToString());///number of element required to be save and also this will the way we can read the value
                        }
                    }
                    else
                    {
                        // A plain property, or a whole array of primitives or strings, becomes a
                        // single element. For arrays, GetValue joins the items with ', '.
                        XmlElement XmlPt = xmlDoc.CreateElement("property");
                        xln.AppendChild(XmlPt);
                        XmlPt.SetAttribute("name", pi.Name);
                        XmlPt.SetAttribute("value", GetValue(RuntimeHelpers.GetObjectValue(Obj), null, pi));
                    }
                }
                else if (!pi.PropertyType.IsArray && Information.IsNothing(pi.PropertyType.GetInterface("System.Collections.IList")) == false)
                {
                    // A non-array list becomes one property element with an item child for each
                    // entry. Each item holds the entry's short class name but no type attribute,
                    // so reading it back depends on the member-type attribute on the property. The
                    // list and each entry must be non-null, because both are used directly.
                    XmlElement XmlPt = xmlDoc.CreateElement("property");
                    xln.AppendChild(XmlPt);
                    XmlPt.SetAttribute("name", pi.Name);
                    IList colProperties = (IList)pi.GetValue(RuntimeHelpers.GetObjectValue(Obj), null);
                    foreach (object item in colProperties)
                    {
                        obj = RuntimeHelpers.GetObjectValue(item);
                        XmlElement prop = xmlDoc.CreateElement("item");
                        XmlPt.AppendChild(prop);
                        prop.SetAttribute("name", obj.GetType().Name);///I need to save the name of the class  to the name of item in order to be able to reconstruct the object
                        // Only the entry's public properties are written inside the item element;
                        // the entry itself is not converted to text.
                        DoActionWrite(xmlDoc, RuntimeHelpers.GetObjectValue(obj), prop);
                    }
                }
                else if (Information.IsNothing(pi.PropertyType.GetInterface("System.Collections.IDictionary")) == false)
                {
                    // Dictionaries are written like lists, with each entry's key as text plus the
                    // full name of the key's type, for example key='5' keytype='System.Int32', so
                    // that GetDictionaryKey can rebuild a key of the same type on read. Because
                    // the IList test comes first, a type that implements both interfaces is
                    // written as a list.
                    XmlElement XmlPt = xmlDoc.CreateElement("property");
                    xln.AppendChild(XmlPt);
                    XmlPt.SetAttribute("name", pi.Name);
                    IDictionary dict = (IDictionary)pi.GetValue(RuntimeHelpers.GetObjectValue(Obj), null);
                    
                    foreach (DictionaryEntry obj2 in dict)
                    {
                        XmlElement prop = xmlDoc.CreateElement("item");
                        XmlPt.AppendChild(prop);
                        prop.SetAttribute("name", obj2.Value.GetType().Name);///I need to save the name of the class  to the name of item in order to be able to reconstruct the object
                        prop.SetAttribute("key", obj2.Key.ToString());//I need to save the reference to the key
                        prop.SetAttribute("keytype", obj2.Key.GetType().ToString());//I need to save the TYPE of KEY in order to recreate dictionary object
                        // As for lists, the value is represented only by its public properties
                        // nested under the item.
                        DoActionWrite(xmlDoc, RuntimeHelpers.GetObjectValue(obj2.Value), prop);
                    }
                }
                else if (pi.PropertyType.IsClass && Information.IsNothing(RuntimeHelpers.GetObjectValue(pi.GetValue(RuntimeHelpers.GetObjectValue(Obj), null))) == false)
                {
                    // Only non-null class values reach this branch. A null nested object or array
                    // produces no element at all, so on read the property keeps whatever value the
                    // object already has.
                    XmlElement XmlPt = xmlDoc.CreateElement("property");
                    xln.AppendChild(XmlPt);
                    XmlPt.SetAttribute("name", pi.Name);
                    // Arrays of class instances write one item per slot, carrying the element's
                    // short class name and its index.
                    if (pi.PropertyType.IsArray)
                    {
                        int count = GetPropertyCountElement(myAttributes);//if array has no length we need to use the bounds index
                        // The cast to Object[] relies on array covariance, which holds because
                        // arrays reaching this point have a reference element type.
                        Object[] colArray = (Object[])pi.GetValue(RuntimeHelpers.GetObjectValue(Obj), null);
                        if (colArray != null && count == 0) //colArray could be nothing when array does not have a default value
                        {
                            // The attribute's bound is used when it is non-zero; otherwise the
                            // array's own length is used. For example, a 4-element array with no
                            // attribute writes indices 0 to 3.
                            count = colArray.Length;
                        }
                        for (int index = 0; index <= checked(count - 1); index = checked(index + 1))
                        {
                            XmlElement prop = xmlDoc.CreateElement("item");
                            XmlPt.AppendChild(prop);
                            // Each slot must hold an object, because its class name is taken from
                            // it.
                            prop.SetAttribute("name", colArray[index].GetType().Name);
                            prop.SetAttribute("index", index.ToString());
                            // Each array element is written recursively under its own item
                            // element.
                            DoActionWrite(xmlDoc, RuntimeHelpers.GetObjectValue(colArray[index]), prop);
                        }
                    }
                    else
                    {
                        // A nested object's properties go directly inside its property element,
                        // which is the layout DoActionRead expects when it recurses into the
                        // existing nested value.
                        DoActionWrite(xmlDoc, RuntimeHelpers.GetObjectValue(pi.GetValue(RuntimeHelpers.GetObjectValue(Obj), null)), XmlPt);
                    }
                }
            }
        }

		/// <summary>
		/// Fills obj in place from the property elements that are direct children of classNode.
		/// Each public property without the write-only attribute is matched by name, and properties
		/// with no matching element keep their current values. obj must not be null, since its type
		/// is taken before classNode is checked; a null classNode simply returns. Any exception
		/// raised while setting one property, including a SettingsException from a nested call, is
		/// wrapped in a new SettingsException of the property kind that names the property at this
		/// level.
		/// </summary>
		private static void DoActionRead(XmlNode classNode, object obj)
        {
            Type classType;
            PropertyInfo pi;
            StringBuilder ss = new StringBuilder("");
            classType = obj.GetType();
            if (Information.IsNothing(classNode))
            {
                return;
            }
            Type ptt;
            XmlNode node;
            XmlNodeList nodeList;
            IList col;
            object obj2;
            Type t1;
            XmlNode n2;
            IDictionary dictionary;
            object obj3;
            Type objType;
            XmlNode n3;
            object obj4;
            Type t2;
            string s;
            Array arr;
            int cCount;
            object val;
            XmlNode arrNode;
            // Property elements are matched by an XPath relative to classNode, so only direct
            // children named property with a matching name attribute count. An element for a
            // property the class does not have is ignored.
            PropertyInfo[] properties = classType.GetProperties();
            for (int i = 0; i < properties.Length; i = checked(i + 1))
            {
                pi = properties[i];
                Attribute[] myAttributes = Attribute.GetCustomAttributes(pi);
                if (!IsReadable(myAttributes))
                    continue;
                if (pi.PropertyType.IsArray)
                {
                    ptt = pi.PropertyType.GetElementType();
                }
                else
                {
                    ptt = pi.PropertyType;
                }
                // The builder is cleared and reused for each property's XPath; for a property
                // named Port the path is property [@name='Port'].
                ss.Remove(0, ss.Length);
                ss.Append("property [@name='");
                ss.Append(pi.Name);
                ss.Append("']");
                // SelectNodes returns an empty list when nothing matches, so the Count test skips
                // the property without an error.
                nodeList = classNode.SelectNodes(ss.ToString());
                if (nodeList.Count > 0)
                {
                    try
                    {
                        // The same type tests as in DoActionWrite, applied to the element type for
                        // arrays, decide how the nodes are turned back into values.
                        if ((ptt.IsValueType | ptt == Type.GetType("System.String")))//if property has a primitive type
                        {
                            // Every matching node is applied in turn, which is how an indexed
                            // property written as one element per slot is restored. For a plain
                            // property with duplicate elements, the last one wins.
                            foreach (XmlNode node2 in nodeList)
                            {
                                node = node2;
                                if (Information.IsNothing(node) == false)//if not null property
                                {
                                    if (node.HasChildNodes)//if has child nodes is an structure               
                                    {          
                                        DoStructureActionRead(node, RuntimeHelpers.GetObjectValue(pi.GetValue(RuntimeHelpers.GetObjectValue(obj), null)));									
                                    }
                                    else if (Information.IsNothing(node.Attributes["index"]) == false)//if it'a a array 
                                    {                                        
                                        // A node with an index attribute sets one slot. For an
                                        // indexer, the index is passed as the property argument;
                                        // for an array property, the existing array must already
                                        // be long enough to hold it.
                                        SetValue(RuntimeHelpers.GetObjectValue(obj), node.Attributes["value"].InnerText, node.Attributes["index"].InnerText, pi, ptt);
                                    }
                                    else//if it'a a single value property
                                    {                                        
                                        // Without an index, the value attribute carries the whole
                                        // value, which for arrays is the comma-joined text that
                                        // SetValue splits. A node without a value attribute fails
                                        // here and is reported as a property error.
                                        SetValue(RuntimeHelpers.GetObjectValue(obj), node.Attributes["value"].InnerText, String.Empty, pi, ptt);
                                    }
                                }
                            }
                        }
                        else if (Information.IsNothing(ptt.GetInterface("System.Collections.IList")) == false)
                        {                                                        
                            // An existing list instance is reused, so other references to it see
                            // the loaded items. If the property holds no list, one is created from
                            // the declared property type, which then needs a public parameterless
                            // constructor, and is assigned back only when the property has a
                            // setter.
                            col = (IList)pi.GetValue(RuntimeHelpers.GetObjectValue(obj), null);
                            if (Information.IsNothing(col))
                            {
                                col = (IList)Activator.CreateInstance(pi.PropertyType);
                                if (pi.CanWrite)
                                {
                                    pi.SetValue(RuntimeHelpers.GetObjectValue(obj), col, null);
                                }
                            }
                            // Clearing first means the XML replaces the list contents rather than
                            // extending them; an empty property element leaves an empty list.
                            col.Clear();
                            // Only the first matching property element is used for collections,
                            // and every child node of it is treated as an item.
                            foreach (XmlNode node2 in nodeList.Item(0).ChildNodes)
                            {
                                n2 = node2;
                                // A type attribute, when present, is resolved with Type.GetType,
                                // so it must be a name that call can find, such as a full name
                                // plus an assembly name. Otherwise the member-type attribute on
                                // the property supplies the type. If neither yields a type,
                                // creating the item fails and the error is reported for this
                                // property.
                                if (Information.IsNothing(n2.Attributes["type"]) == false)
                                {
                                    t1 = Type.GetType(n2.Attributes["type"].InnerText);/// when assembly is no loaded we need to find the a type name to find the current object loaded
                                }
                                else
                                {
                                    myAttributes = Attribute.GetCustomAttributes(pi);/// when assembly is no loaded we need to find the a type name to find the current object loaded
                                    t1 = GetPropertyMemberType(myAttributes);
                                }
                                // Each item is created with its public parameterless constructor
                                // and filled from the item element's own property children before
                                // it is added.
                                obj2 = RuntimeHelpers.GetObjectValue(Activator.CreateInstance(t1));
                                DoActionRead(n2, RuntimeHelpers.GetObjectValue(obj2));
                                col.Add(RuntimeHelpers.GetObjectValue(obj2));
                            }
                        }
                        else if (Information.IsNothing(ptt.GetInterface("System.Collections.IDictionary")) == false)
                        {
                            // Unlike a list, the dictionary is never created here. The property
                            // must already hold an instance, or the Clear call fails and the
                            // failure is reported for this property.
                            dictionary = (IDictionary)pi.GetValue(RuntimeHelpers.GetObjectValue(obj), null);
                            dictionary.Clear();
                            foreach (XmlNode node2 in nodeList.Item(0).ChildNodes)
                            {
                                n3 = node2;
                                
                                if (Information.IsNothing(n3.Attributes["type"]) == false)
                                {
                                    objType = Type.GetType(n3.Attributes["type"].InnerText);/// when assembly is no loaded we need to find the a type name to find the current object loaded
                                }
                                else
                                {
                                    myAttributes = Attribute.GetCustomAttributes(pi);/// when assembly is no loaded we need to find the a type name to find the current object loaded
                                    objType = GetPropertyMemberType(myAttributes);
                                }
                                // Dictionary values are created and filled the same way as list
                                // items, using the type attribute or the property's member-type
                                // attribute.
                                obj3 = RuntimeHelpers.GetObjectValue(Activator.CreateInstance(objType));
                                
                                DoActionRead(n3, RuntimeHelpers.GetObjectValue(obj3));
                                // With a keytype attribute, the key text is converted to that
                                // type; keytype 'System.Int32' with key '5' gives the int 5. A key
                                // type that GetDictionaryKey does not list, or one Type.GetType
                                // cannot find, yields an empty string as the key. Without keytype
                                // the raw key text is used. A repeated key makes Add throw, which
                                // is reported as a property error.
                                if (Information.IsNothing(n3.Attributes["keytype"]) == false)
                                {
                                    t2 = Type.GetType(n3.Attributes["keytype"].InnerText);
                                    obj4 = RuntimeHelpers.GetObjectValue(GetDictionaryKey(t2, n3.Attributes["key"].InnerText));
                                    dictionary.Add(RuntimeHelpers.GetObjectValue(obj4), RuntimeHelpers.GetObjectValue(obj3));/// when read then assing the key of node and the value create with the property name
                                }
                                else
                                {
                                    s = n3.Attributes["key"].InnerText;
                                    dictionary.Add(s, RuntimeHelpers.GetObjectValue(obj3));/// when read then assing the key of node and the value create with the property name
                                }
                            }
                        }
                        else if (ptt.IsClass)
                        {
                            // Arrays of objects are rebuilt as a new array sized to the number of
                            // child nodes, which then replaces any array the property held.
                            if (pi.PropertyType.IsArray)
                            {
                                // cCount starts at -1 so that unindexed items fill slots 0, 1, 2
                                // in order. An index attribute moves the position, and later
                                // unindexed items continue after it; for example, children marked
                                // 2 and 0, followed by one without an index, fill slots 2, 0 and
                                // 1.
                                cCount = -1;
                                Type localType = pi.PropertyType.GetElementType();
                                // ChildNodes counts every child node, so the array length equals
                                // the number of item elements only when the property element holds
                                // nothing else.
                                arr = Array.CreateInstance(localType, nodeList.Item(0).ChildNodes.Count);
                                foreach (XmlNode node2 in nodeList.Item(0).ChildNodes)
                                {
                                    arrNode = node2;
                                    if (Information.IsNothing(arrNode.Attributes["index"]) == false)                                    
                                    {
                                        // Convert.ToInt16 limits indices to the short range and
                                        // throws on non-numeric text; either failure is reported
                                        // for this property.
                                        cCount = Convert.ToInt16(arrNode.Attributes["index"].InnerText);
                                    }
                                    else
                                    {
                                        cCount = checked(cCount + 1);
                                    }
                                    // Each element is created from the declared element type; the
                                    // item's name attribute is not consulted.
                                    val = RuntimeHelpers.GetObjectValue(Activator.CreateInstance(localType));
                                    DoActionRead(arrNode,RuntimeHelpers.GetObjectValue(val));
                                    arr.SetValue(RuntimeHelpers.GetObjectValue(val), cCount);
                                }
                                // The property needs a setter, because the new array replaces the
                                // old one.
                                pi.SetValue(RuntimeHelpers.GetObjectValue(obj), arr, null);
                            }
                            else
                            {
                                // A nested object is filled in place, so the property must already
                                // hold an instance. A failure in the recursive call is rewrapped
                                // with this property's name.
                                DoActionRead(nodeList.Item(0), RuntimeHelpers.GetObjectValue(pi.GetValue(RuntimeHelpers.GetObjectValue(obj), null)));
                            }
                        }
                    }
					catch (Exception e)
					{
						// The catch covers the whole property, so the first failing property stops
						// the read, and the properties before it keep the values already set.
						ProjectData.SetProjectError(e);
						Exception ex = e;
						SettingsException settingsException = new SettingsException(SettingsException.ErrorType.PropertyException, ex.Message, pi.Name);
						throw settingsException;
					}
                }
            }
        }
    
        private static void DoStructureActionRead(XmlNode classNode, object obj)
        {

        }
    
        /// <summary>
        /// Returns the member type from the first attribute whose exact runtime type matches the
        /// list-member attribute name, or null when the property has none. Type.GetType with a name
        /// and no assembly looks only in the calling assembly and the core library, so the
        /// attribute must be declared in this assembly, and subclasses of it do not match.
        /// </summary>
        private static Type GetPropertyMemberType(Attribute[] atts)
        {
            if (Information.IsNothing(atts))
            {
                return null;
            }
            foreach (Attribute att in atts)
            {
                if(att.GetType() == Type.GetType("Vallerio.AppSettings.IListObjectTypeAttributes"))
                {
                    IListObjectTypeAttributes objectType = (IListObjectTypeAttributes)att;
                    return objectType.MemberType;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns false as soon as the not-saveable attribute is found; a property without
        /// attributes is saved. It uses the same exact-name lookup as GetPropertyMemberType.
        /// </summary>
        private static bool IsSaveable(Attribute[] atts)
        {
            if (Information.IsNothing(atts))
            {
                return true;
            }

            foreach (Attribute att in atts)
            {
                if(att.GetType() == Type.GetType("Vallerio.AppSettings.NotSaveableAttributes"))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Counterpart of IsSaveable for loading. A property that carries the write-only attribute
        /// is still written by DoActionWrite unless it is also marked not saveable, but
        /// DoActionRead skips it.
        /// </summary>
        private static bool IsReadable(Attribute[] atts)
        {
            if (Information.IsNothing(atts))
            {
                return true;
            }

            foreach (Attribute att in atts)
            {
                if(att.GetType() == Type.GetType("Vallerio.AppSettings.WriteOnlyAttributes"))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns the range attribute's UpperBounds, which callers treat as a slot count (3 gives
        /// slots 0 to 2), or 0 when there is no such attribute. For object arrays, 0 makes
        /// DoActionWrite fall back to the array length; for indexed properties, it means no slots
        /// are written.
        /// </summary>
        private static int GetPropertyCountElement(Attribute[] atts)
        {
            if (Information.IsNothing(atts))
            {
                return 0;
            }
            foreach (Attribute att in atts)
            {
                if (att.GetType() == Type.GetType("Vallerio.AppSettings.PropertyIndexRangeAttributes"))
                {
                    PropertyIndexRangeAttributes rangeType = (PropertyIndexRangeAttributes)att;
                    return rangeType.UpperBounds;
                }
            }

            return 0;
        }

		/// <summary>
		/// Only the first element named after the type is emptied, wherever it sits in the
		/// document. If there is none, nothing changes and Write appends a fresh element. The
		/// document is passed by reference but never replaced.
		/// </summary>
		private static void ClearConfiguration(ref XmlDocument xmlDoc, object obj)
        {
            XmlNodeList cNodeList = xmlDoc.GetElementsByTagName(obj.GetType().Name);
            if (Information.IsNothing(cNodeList.Item(0)) == false)
            {
                cNodeList.Item(0).RemoveAll();
            }
        }

        /// <summary>
        /// Returns the XML text for one property value of obj. Arrays of strings and of the listed
        /// primitive types are joined into one string with ', ' between items. Other values are
        /// converted one at a time with XmlConvert, which writes culture-independent forms such as
        /// '1.5' and 'true', and enums give their name. index is the slot of an indexed property as
        /// decimal text, and an unsupported type yields an empty string.
        /// </summary>
        protected static string GetValue(object obj, string index, PropertyInfo pi)
        {
            object[] arrIndex;
            StringBuilder sValue;
            string[] arrString;
            int count;
            char[] arrChar;
            int count2;
            byte[] arrByte;
            int count3;
            short[] arrShort;
            int count4;
            int[] arrInteger;
            int count5;
            ushort[] arrUShort;
            int count6;
            uint[] arrUInt;
            int count7;
            long[] arrLong;
            int count8;
            float[] arrSngl;
            int count9;
            double[] arrDbl;
            int count10;
            bool[] arrBln;
            int count11;
            DateTime[] arrDate;
            int count12;
            int num;
            if (pi.PropertyType.IsArray)
            {
                // Of the arrays that reach GetValue, only string[] has a class element type, so
                // this returns an empty string for an empty string array; the other element types
                // check for emptiness in their own branch.
                if (pi.PropertyType.GetElementType().IsClass && ((Object[])pi.GetValue(RuntimeHelpers.GetObjectValue(obj), null)).Length <= 0)
                {
                    return String.Empty;
                }
                sValue = new StringBuilder();
                if (pi.PropertyType.GetElementType() == Type.GetType("System.String"))
                {
                    arrString = (string[])pi.GetValue(RuntimeHelpers.GetObjectValue(obj), null);
                    // GetUpperBound(0) is the last valid index, so each loop visits every element,
                    // for example 0 to 2 for three items.
                    num = arrString.GetUpperBound(0);
                    for (count = 0; count <= num; count = checked(count + 1))
                    {
                        sValue.Append(arrString[count]);
                        sValue.Append(", ");
                    }
                }
                else if (pi.PropertyType.GetElementType() == Type.GetType("System.Char"))
                {
                    // Each primitive branch returns an empty string for an empty array before
                    // joining, so no separator has to be trimmed in that case.
                    if (((char[])pi.GetValue(RuntimeHelpers.GetObjectValue(obj), null)).Length <= 0)
                    {
                        return String.Empty;
                    }
                    arrChar = (char[])pi.GetValue(RuntimeHelpers.GetObjectValue(obj), null);
                    num = arrChar.GetUpperBound(0);
                    for (count2 = 0; count2 <= num; count2 = checked(count2 + 1))
                    {
                        sValue.Append(XmlConvert.ToString(arrChar[count2]));
                        sValue.Append(", ");
                    }
                }
                else if (pi.PropertyType.GetElementType() == Type.GetType("System.Byte"))
                {
                    if (((byte[])pi.GetValue(RuntimeHelpers.GetObjectValue(obj), null)).Length <= 0)
                    {
                        return String.Empty;
                    }
                    arrByte = (byte[])pi.GetValue(RuntimeHelpers.GetObjectValue(obj), null);
                    num = arrByte.GetUpperBound(0);
                    for (count3 = 0; count3 <= num; count3 = checked(count3 + 1))
                    {
                        sValue.Append(XmlConvert.ToString(arrByte[count3]));
                        sValue.Append(", ");
                    }
                }
                else if (pi.PropertyType.GetElementType() == Type.GetType("System.Int16"))
                {
                    if (((short[])pi.GetValue(RuntimeHelpers.GetObjectValue(obj), null)).Length <= 0)
                    {
                        return String.Empty;
                    }
                    arrShort = (short[])pi.GetValue(RuntimeHelpers.GetObjectValue(obj), null);
                    num = arrShort.GetUpperBound(0);
                    for (count4 = 0; count4 <= num; count4 = checked(count4 + 1))
                    {
                        sValue.Append(XmlConvert.ToString(arrShort[count4]));
                        sValue.Append(", ");
                    }
                }
                else if (pi.PropertyType.GetElementType() == Type.GetType("System.Int32"))
                {
                    if (((int[])pi.GetValue(RuntimeHelpers.GetObjectValue(obj), null)).Length <= 0)
                    {
                        return String.Empty;
                    }
                    arrInteger = (int[])pi.GetValue(RuntimeHelpers.GetObjectValue(obj), null);
                    num = arrInteger.GetUpperBound(0);
                    for (count5 = 0; count5 <= num; count5 = checked(count5 + 1))
                    {
                        sValue.Append(XmlConvert.ToString(arrInteger[count5]));
                        sValue.Append(", ");
                    }
                }
                else if (pi.PropertyType.GetElementType() == Type.GetType("System.UInt16"))
                {
                    if (((ushort[])pi.GetValue(RuntimeHelpers.GetObjectValue(obj), null)).Length <= 0)
                    {
                        return String.Empty;
                    }
                    arrUShort = (ushort[])pi.GetValue(RuntimeHelpers.GetObjectValue(obj), null);
                    num = arrUShort.GetUpperBound(0);
                    for (count6 = 0; count6 <= num; count6 = checked(count6 + 1))
                    {
                        sValue.Append(XmlConvert.ToString(arrUShort[count6]));
                        sValue.Append(", ");
                    }
                }
                else if (pi.PropertyType.GetElementType() == Type.GetType("System.UInt32"))
                {
                    if (((uint[])pi.GetValue(RuntimeHelpers.GetObjectValue(obj), null)).Length <= 0)
                    {
                        return String.Empty;
                    }
                    arrUInt = (uint[])pi.GetValue(RuntimeHelpers.GetObjectValue(obj), null);
                    num = arrUInt.GetUpperBound(0);
                    for (count7 = 0; count7 <= num; count7 = checked(count7 + 1))
                    {
                        sValue.Append(XmlConvert.ToString(arrUInt[count7]));
                        sValue.Append(", ");
                    }
                }
                else if (pi.PropertyType.GetElementType() == Type.GetType("System.Int64"))
                {
                    if (((long[])pi.GetValue(RuntimeHelpers.GetObjectValue(obj), null)).Length <= 0)
                    {
                        return String.Empty;
                    }
                    arrLong = (long[])pi.GetValue(RuntimeHelpers.GetObjectValue(obj), null);
                    num = arrLong.GetUpperBound(0);
                    for (count8 = 0; count8 <= num; count8 = checked(count8 + 1))
                    {
                        sValue.Append(XmlConvert.ToString(arrLong[count8]));
                        sValue.Append(", ");
                    }
                }
                else if (pi.PropertyType.GetElementType() == Type.GetType("System.Single"))
                {
                    if (((float[])pi.GetValue(RuntimeHelpers.GetObjectValue(obj), null)).Length <= 0)
                    {
                        return String.Empty;
                    }
                    arrSngl = (float[])pi.GetValue(RuntimeHelpers.GetObjectValue(obj), null);
                    num = arrSngl.GetUpperBound(0);
                    for (count9 = 0; count9 <= num; count9 = checked(count9 + 1))
                    {
                        sValue.Append(XmlConvert.ToString(arrSngl[count9]));
                        sValue.Append(", ");
                    }
                }
                else if (pi.PropertyType.GetElementType() == Type.GetType("System.Double"))
                {
                    if (((double[])pi.GetValue(RuntimeHelpers.GetObjectValue(obj), null)).Length <= 0)
                    {
                        return String.Empty;
                    }
                    arrDbl = (double[])pi.GetValue(RuntimeHelpers.GetObjectValue(obj), null);
                    num = arrDbl.GetUpperBound(0);
                    for (count10 = 0; count10 <= num; count10 = checked(count10 + 1))
                    {
                        sValue.Append(XmlConvert.ToString(arrDbl[count10]));
                        sValue.Append(", ");
                    }
                }
                else if (pi.PropertyType.GetElementType() == Type.GetType("System.Boolean"))
                {
                    if (((bool[])pi.GetValue(RuntimeHelpers.GetObjectValue(obj), null)).Length <= 0)
                    {
                        return String.Empty;
                    }
                    arrBln = (bool[])pi.GetValue(RuntimeHelpers.GetObjectValue(obj), null);
                    num = arrBln.GetUpperBound(0);
                    for (count11 = 0; count11 <= num; count11 = checked(count11 + 1))
                    {
                        sValue.Append(XmlConvert.ToString(arrBln[count11]));
                        sValue.Append(", ");
                    }
                }
                else if (pi.PropertyType.GetElementType() == Type.GetType("System.DateTime"))
                {
                    if (((DateTime[])pi.GetValue(RuntimeHelpers.GetObjectValue(obj), null)).Length <= 0)
                    {
                        return String.Empty;
                    }
                    arrDate = (DateTime[])pi.GetValue(RuntimeHelpers.GetObjectValue(obj), null);
                    num = arrDate.GetUpperBound(0);
                    for (count12 = 0; count12 <= num; count12 = checked(count12 + 1))
                    {
                        sValue.Append(XmlConvert.ToString(arrDate[count12]));
                        sValue.Append(", ");
                    }
                }
                // The last separator is cut off: { 1, 2, 3 } builds '1, 2, 3, ' and returns '1, 2,
                // 3'. An element type not listed above, such as decimal or an enum, leaves the
                // builder empty and returns an empty string.
                if (sValue.Length >= 2)
                {
                    sValue.Remove(checked(sValue.Length - 2), 2);
                }
                return sValue.ToString();
            }
            // For scalar properties an index argument array is prepared. A non-empty index such as
            // '2' becomes the short 2 passed to the indexer, while an empty or null index means a
            // plain read with no arguments. Operators.CompareString treats null as an empty
            // string, and null is what DoActionWrite passes for non-indexed properties.
            arrIndex = new object[]
			{
				null
			};
            if (Operators.CompareString(index, String.Empty, false) != 0)
            {
                arrIndex[0] = Convert.ToInt16(index);
            }
            else
            {
                arrIndex = null;
            }
            if (pi.PropertyType == Type.GetType("System.String"))
            {
                // Convert.ToString turns a null string property into an empty string.
                return Convert.ToString(RuntimeHelpers.GetObjectValue(pi.GetValue(RuntimeHelpers.GetObjectValue(obj), arrIndex)));
            }
            if (pi.PropertyType == Type.GetType("System.Char"))
            {
                // XmlConvert formats a char as the single character itself.
                return XmlConvert.ToString((char)pi.GetValue(RuntimeHelpers.GetObjectValue(obj), arrIndex));
            }
            if (pi.PropertyType == Type.GetType("System.Byte"))
            {
                return XmlConvert.ToString((byte)pi.GetValue(RuntimeHelpers.GetObjectValue(obj), arrIndex));
            }
            if (pi.PropertyType == Type.GetType("System.Int16"))
            {
                return XmlConvert.ToString((short)pi.GetValue(RuntimeHelpers.GetObjectValue(obj), arrIndex));
            }
            if (pi.PropertyType == Type.GetType("System.Int32"))
            {
                return XmlConvert.ToString((int)pi.GetValue(RuntimeHelpers.GetObjectValue(obj), arrIndex));
            }
            if (pi.PropertyType == Type.GetType("System.Int64"))
            {
                return XmlConvert.ToString((long)pi.GetValue(RuntimeHelpers.GetObjectValue(obj), arrIndex));
            }
            if (pi.PropertyType == Type.GetType("System.UInt16"))
            {
                return XmlConvert.ToString((ushort)pi.GetValue(RuntimeHelpers.GetObjectValue(obj), arrIndex));
            }
            if (pi.PropertyType == Type.GetType("System.UInt32"))
            {
                return XmlConvert.ToString((uint)pi.GetValue(RuntimeHelpers.GetObjectValue(obj), arrIndex));
            }
            if (pi.PropertyType == Type.GetType("System.Single"))
            {
                // Single and Double use XmlConvert's round-trippable forms, so 0.1 stays '0.1' and
                // positive infinity becomes 'INF'.
                return XmlConvert.ToString((float)pi.GetValue(RuntimeHelpers.GetObjectValue(obj), arrIndex));
            }
            if (pi.PropertyType == Type.GetType("System.Double"))
            {
                return XmlConvert.ToString((double)pi.GetValue(RuntimeHelpers.GetObjectValue(obj), arrIndex));
            }
            if (pi.PropertyType == Type.GetType("System.Boolean"))
            {
                return XmlConvert.ToString((bool)pi.GetValue(RuntimeHelpers.GetObjectValue(obj), arrIndex));
            }
            if (pi.PropertyType == Type.GetType("System.DateTime"))
            {
                // DateTime text comes from XmlConvert, so SetValue can parse it back with
                // XmlConvert.ToDateTime.
                return XmlConvert.ToString((DateTime)pi.GetValue(RuntimeHelpers.GetObjectValue(obj), arrIndex));
            }
            if (pi.PropertyType.IsEnum)
            {
                // An enum value is written as its name, for example 'Blue', which SetValue reads
                // back with a case-insensitive Enum.Parse.
                return Convert.ToString(RuntimeHelpers.GetObjectValue(pi.GetValue(RuntimeHelpers.GetObjectValue(obj), arrIndex)));
            }
            // Any other type, including decimal and user structs, is saved as an empty string.
            return String.Empty;
        }

        /// <summary>
        /// Converts dictionary key text back to the key type recorded at write time, using the
        /// XmlConvert parser for that type; for the string type the text itself is returned. A null
        /// ts, which is what Type.GetType gives for a name it cannot resolve, or any unlisted type
        /// such as an enum, produces an empty string key.
        /// </summary>
        protected static object GetDictionaryKey(Type ts, string key)
        {
            if (ts == Type.GetType("System.String"))
            {
                return key;
            }
            if (ts == Type.GetType("System.Char"))
            {
                return XmlConvert.ToChar(key);
            }
            if (ts == Type.GetType("System.Byte"))
            {
                return XmlConvert.ToByte(key);
            }
            if (ts == Type.GetType("System.Int16"))
            {
                return XmlConvert.ToInt16(key);
            }
            if (ts == Type.GetType("System.Int32"))
            {
                return XmlConvert.ToInt32(key);
            }
            if (ts == Type.GetType("System.Int64"))
            {
                return XmlConvert.ToInt64(key);
            }
            if (ts == Type.GetType("System.UInt16"))
            {
                return XmlConvert.ToUInt16(key);
            }
            if (ts == Type.GetType("System.UInt32"))
            {
                return XmlConvert.ToUInt32(key);
            }
            if (ts == Type.GetType("System.Single"))
            {
                return XmlConvert.ToSingle(key);
            }
            if (ts == Type.GetType("System.Double"))
            {
                return XmlConvert.ToDouble(key);
            }
            if (ts == Type.GetType("System.Boolean"))
            {
                return XmlConvert.ToBoolean(key);
            }
            if (ts == Type.GetType("System.DateTime"))
            {
                return XmlConvert.ToDateTime(key);
            }
            return String.Empty;
        }

		/// <summary>
		/// Parses value and stores it in the property pi of obj, where pt is the element type for
		/// arrays and the property type otherwise. An array with an index updates one slot of the
		/// existing array. An array without an index is replaced by one parsed from comma-separated
		/// text. A non-array value is set directly, with index passed as the indexer argument when
		/// given. A pt the chosen case does not handle leaves the property unchanged, and a parse
		/// failure propagates to DoActionRead, which reports it for the property.
		/// </summary>
		protected static void SetValue(object obj, string value, string index, PropertyInfo pi, Type pt)
        {
            object[] arrIndex;
            if (pi.PropertyType.IsArray)
            {
                // The existing array is fetched, one slot is replaced and the array is assigned
                // back through the setter. The slot must lie within the current length; for
                // example, index '4' needs at least five elements.
                if (Operators.CompareString(index, String.Empty, false) != 0)
                {
                    if (pt == Type.GetType("System.String"))
                    {
                        string[] arrString = (string[])pi.GetValue(RuntimeHelpers.GetObjectValue(obj), null);
                        // (int)Convert.ToInt16(index) limits the slot number to the short range.
                        arrString[(int)Convert.ToInt16(index)] = value;
                        pi.SetValue(RuntimeHelpers.GetObjectValue(obj), arrString, null);
                        return;
                    }
                    if (pt == Type.GetType("System.Char"))
                    {
                        char[] arrChar = (char[])pi.GetValue(RuntimeHelpers.GetObjectValue(obj), null);
                        arrChar[(int)Convert.ToInt16(index)] = XmlConvert.ToChar(value);
                        pi.SetValue(RuntimeHelpers.GetObjectValue(obj), arrChar, null);
                        return;
                    }
                    if (pt == Type.GetType("System.Byte"))
                    {
                        byte[] arrByte = (byte[])pi.GetValue(RuntimeHelpers.GetObjectValue(obj), null);
                        arrByte[(int)Convert.ToInt16(index)] = XmlConvert.ToByte(value);
                        pi.SetValue(RuntimeHelpers.GetObjectValue(obj), arrByte, null);
                        return;
                    }
                    if (pt == Type.GetType("System.Int16"))
                    {
                        short[] arrShort = (short[])pi.GetValue(RuntimeHelpers.GetObjectValue(obj), null);
                        arrShort[(int)Convert.ToInt16(index)] = XmlConvert.ToInt16(value);
                        pi.SetValue(RuntimeHelpers.GetObjectValue(obj), arrShort, null);
                        return;
                    }
                    if (pt == Type.GetType("System.UInt16"))
                    {
                        ushort[] arrUShort = (ushort[])pi.GetValue(RuntimeHelpers.GetObjectValue(obj), null);
                        arrUShort[(int)Convert.ToInt16(index)] = XmlConvert.ToUInt16(value);
                        pi.SetValue(RuntimeHelpers.GetObjectValue(obj), arrUShort, null);
                        return;
                    }
                    if (pt == Type.GetType("System.Int32"))
                    {
                        int[] arrInteger = (int[])pi.GetValue(RuntimeHelpers.GetObjectValue(obj), null);
                        arrInteger[(int)Convert.ToInt16(index)] = XmlConvert.ToInt32(value);
                        pi.SetValue(RuntimeHelpers.GetObjectValue(obj), arrInteger, null);
                        return;
                    }
                    if (pt == Type.GetType("System.UInt32"))
                    {
                        uint[] arrUInt = (uint[])pi.GetValue(RuntimeHelpers.GetObjectValue(obj), null);
                        arrUInt[(int)Convert.ToInt16(index)] = XmlConvert.ToUInt32(value);
                        pi.SetValue(RuntimeHelpers.GetObjectValue(obj), arrUInt, null);
                        return;
                    }
                    if (pt == Type.GetType("System.Int64"))
                    {
                        long[] arrLong = (long[])pi.GetValue(RuntimeHelpers.GetObjectValue(obj), null);
                        arrLong[(int)Convert.ToInt16(index)] = XmlConvert.ToInt64(value);
                        pi.SetValue(RuntimeHelpers.GetObjectValue(obj), arrLong, null);
                        return;
                    }
                    if (pt == Type.GetType("System.Single"))
                    {
                        float[] arrSngl = (float[])pi.GetValue(RuntimeHelpers.GetObjectValue(obj), null);
                        arrSngl[(int)Convert.ToInt16(index)] = XmlConvert.ToSingle(value);
                        pi.SetValue(RuntimeHelpers.GetObjectValue(obj), arrSngl, null);
                        return;
                    }
                    if (pt == Type.GetType("System.Double"))
                    {
                        double[] arrDbl = (double[])pi.GetValue(RuntimeHelpers.GetObjectValue(obj), null);
                        arrDbl[(int)Convert.ToInt16(index)] = XmlConvert.ToDouble(value);
                        pi.SetValue(RuntimeHelpers.GetObjectValue(obj), arrDbl, null);
                        return;
                    }
                    if (pt == Type.GetType("System.Boolean"))
                    {
                        bool[] arrBln = (bool[])pi.GetValue(RuntimeHelpers.GetObjectValue(obj), null);
                        arrBln[(int)Convert.ToInt16(index)] = XmlConvert.ToBoolean(value);
                        pi.SetValue(RuntimeHelpers.GetObjectValue(obj), arrBln, null);
                        return;
                    }
                    if (pt == Type.GetType("System.DateTime"))
                    {
                        DateTime[] arrDate = (DateTime[])pi.GetValue(RuntimeHelpers.GetObjectValue(obj), null);
                        arrDate[(int)Convert.ToInt16(index)] = XmlConvert.ToDateTime(value);
                        pi.SetValue(RuntimeHelpers.GetObjectValue(obj), arrDate, null);
                        return;
                    }
                }
                else
                {
                    string sTmp = value;
                    string[] arrString;
                    // Without an index, the text is split on every comma and each part is trimmed,
                    // e.g. "1, 2, 3" becomes {1, 2, 3}. An empty value, as Write saves an
                    // empty array, becomes an empty array.
                    string[] Parts = sTmp.Length == 0 ? new string[0] : sTmp.Split(new char[]
					{
						','
					});
                    // The strings array has exactly one slot per part, and the typed arrays below
                    // take the same length from GetUpperBound(0) + 1.
                    arrString = new string[checked(Parts.Length - 1 + 1)];
                    int num = checked(arrString.Length - 1);
                    for (int count = 0; count <= num; count = checked(count + 1))
                    {
                        arrString[count] = Strings.Trim(Parts[count]);
                    }
                    // A string array is stored directly from the trimmed parts, so leading and
                    // trailing spaces of each item are not kept.
                    if (pt == Type.GetType("System.String"))
                    {
                        pi.SetValue(RuntimeHelpers.GetObjectValue(obj), arrString, null);
                        return;
                    }
                    if (pt == Type.GetType("System.Char"))
                    {
                        char[] arrChar = new char[checked(arrString.GetUpperBound(0) + 1)];
                        num = checked(arrString.Length - 1);
                        for (int count2 = 0; count2 <= num; count2 = checked(count2 + 1))
                        {
                            // XmlConvert.ToChar needs exactly one character, so a part that is
                            // blank after trimming makes this fail.
                            arrChar[count2] = XmlConvert.ToChar(arrString[count2]);
                        }
                        pi.SetValue(RuntimeHelpers.GetObjectValue(obj), arrChar, null);
                        return;
                    }
                    if (pt == Type.GetType("System.Byte"))
                    {
                        byte[] arrByte = new byte[checked(arrString.GetUpperBound(0) + 1)];
                        num = checked(arrString.Length - 1);
                        for (int count3 = 0; count3 <= num; count3 = checked(count3 + 1))
                        {
                            arrByte[count3] = XmlConvert.ToByte(arrString[count3]);
                        }
                        pi.SetValue(RuntimeHelpers.GetObjectValue(obj), arrByte, null);
                        return;
                    }
                    if (pt == Type.GetType("System.Int16"))
                    {
                        // Each part is parsed with the XmlConvert parser for the element type, so
                        // '1, 2, 3' gives { 1, 2, 3 }. A part that does not parse throws before
                        // the property is touched, leaving the old array in place.
                        short[] arrShort = new short[checked(arrString.GetUpperBound(0) + 1)];
                        num = checked(arrString.Length - 1);
                        for (int count4 = 0; count4 <= num; count4 = checked(count4 + 1))
                        {
                            arrShort[count4] = XmlConvert.ToInt16(arrString[count4]);
                        }
                        pi.SetValue(RuntimeHelpers.GetObjectValue(obj), arrShort, null);
                        return;
                    }
                    if (pt == Type.GetType("System.UInt16"))
                    {
                        ushort[] arrUShort = new ushort[checked(arrString.GetUpperBound(0) + 1)];
                        num = checked(arrString.Length - 1);
                        for (int count5 = 0; count5 <= num; count5 = checked(count5 + 1))
                        {
                            arrUShort[count5] = XmlConvert.ToUInt16(arrString[count5]);
                        }
                        pi.SetValue(RuntimeHelpers.GetObjectValue(obj), arrUShort, null);
                        return;
                    }
                    if (pt == Type.GetType("System.Int32"))
                    {
                        int[] arrInteger = new int[checked(arrString.GetUpperBound(0) + 1)];
                        num = checked(arrString.Length - 1);
                        for (int count6 = 0; count6 <= num; count6 = checked(count6 + 1))
                        {
                            arrInteger[count6] = XmlConvert.ToInt32(arrString[count6]);
                        }
                        pi.SetValue(RuntimeHelpers.GetObjectValue(obj), arrInteger, null);
                        return;
                    }
                    if (pt == Type.GetType("System.UInt32"))
                    {
                        uint[] arrUInt = new uint[checked(arrString.GetUpperBound(0) + 1)];
                        num = checked(arrString.Length - 1);
                        for (int count7 = 0; count7 <= num; count7 = checked(count7 + 1))
                        {
                            arrUInt[count7] = XmlConvert.ToUInt32(arrString[count7]);
                        }
                        pi.SetValue(RuntimeHelpers.GetObjectValue(obj), arrUInt, null);
                        return;
                    }
                    if (pt == Type.GetType("System.Int64"))
                    {
                        long[] arrLong = new long[checked(arrString.GetUpperBound(0) + 1)];
                        num = checked(arrString.Length - 1);
                        for (int count8 = 0; count8 <= num; count8 = checked(count8 + 1))
                        {
                            arrLong[count8] = XmlConvert.ToInt64(arrString[count8]);
                        }
                        pi.SetValue(RuntimeHelpers.GetObjectValue(obj), arrLong, null);
                        return;
                    }
                    if (pt == Type.GetType("System.Single"))
                    {
                        float[] arrSngl = new float[checked(arrString.GetUpperBound(0) + 1)];
                        num = checked(arrString.Length - 1);
                        for (int count9 = 0; count9 <= num; count9 = checked(count9 + 1))
                        {
                            arrSngl[count9] = XmlConvert.ToSingle(arrString[count9]);
                        }
                        pi.SetValue(RuntimeHelpers.GetObjectValue(obj), arrSngl, null);
                        return;
                    }
                    if (pt == Type.GetType("System.Double"))
                    {
                        double[] arrDbl = new double[checked(arrString.GetUpperBound(0) + 1)];
                        num = checked(arrString.Length - 1);
                        for (int count10 = 0; count10 <= num; count10 = checked(count10 + 1))
                        {
                            arrDbl[count10] = XmlConvert.ToDouble(arrString[count10]);
                        }
                        pi.SetValue(RuntimeHelpers.GetObjectValue(obj), arrDbl, null);
                        return;
                    }
                    if (pt == Type.GetType("System.Boolean"))
                    {
                        // XmlConvert.ToBoolean accepts 'true', 'false', '1' and '0' after the
                        // parts are trimmed.
                        bool[] arrBln = new bool[checked(arrString.GetUpperBound(0) + 1)];
                        num = checked(arrString.Length - 1);
                        for (int count11 = 0; count11 <= num; count11 = checked(count11 + 1))
                        {
                            arrBln[count11] = XmlConvert.ToBoolean(arrString[count11]);
                        }
                        pi.SetValue(RuntimeHelpers.GetObjectValue(obj), arrBln, null);
                        return;
                    }
                    if (pt == Type.GetType("System.DateTime"))
                    {
                        // Each part must be in a form XmlConvert.ToDateTime accepts, such as the
                        // text GetValue produces.
                        DateTime[] arrDate = new DateTime[checked(arrString.GetUpperBound(0) + 1)];
                        num = checked(arrString.Length - 1);
                        for (int count12 = 0; count12 <= num; count12 = checked(count12 + 1))
                        {
                            arrDate[count12] = XmlConvert.ToDateTime(arrString[count12]);
                        }
                        pi.SetValue(RuntimeHelpers.GetObjectValue(obj), arrDate, null);
                        return;

					}
				}
			}
			else
			{
				// For non-array values, the same index handling as in GetValue turns a non-empty
				// index into a short indexer argument and an empty one into no arguments.
				arrIndex = new object[]
				{
					null
				};
				if (Operators.CompareString(index, String.Empty, false) != 0)
				{
					arrIndex[0] = Convert.ToInt16(index);
				}
				else
				{
					arrIndex = null;
				}
				if (pt == Type.GetType("System.String"))
				{
					// A string value is stored unchanged, including an empty value attribute.
					pi.SetValue(RuntimeHelpers.GetObjectValue(obj), value, arrIndex);
					return;
				}
				if (pt == Type.GetType("System.Char"))
				{
					pi.SetValue(RuntimeHelpers.GetObjectValue(obj), XmlConvert.ToChar(value), arrIndex);
					return;
				}
				if (pt == Type.GetType("System.Byte"))
				{
					pi.SetValue(RuntimeHelpers.GetObjectValue(obj), XmlConvert.ToByte(value), arrIndex);
					return;
				}
				if (pt == Type.GetType("System.Int16"))
				{
					pi.SetValue(RuntimeHelpers.GetObjectValue(obj), XmlConvert.ToInt16(value), arrIndex);
					return;
				}
				if (pt == Type.GetType("System.UInt16"))
				{
					pi.SetValue(RuntimeHelpers.GetObjectValue(obj), XmlConvert.ToUInt16(value), arrIndex);
					return;
				}
				if (pt == Type.GetType("System.Int32"))
				{
					pi.SetValue(RuntimeHelpers.GetObjectValue(obj), XmlConvert.ToInt32(value), arrIndex);
					return;
				}
				if (pt == Type.GetType("System.UInt32"))
				{
					pi.SetValue(RuntimeHelpers.GetObjectValue(obj), XmlConvert.ToUInt32(value), arrIndex);
					return;
				}
				if (pt == Type.GetType("System.Int64"))
				{
					pi.SetValue(RuntimeHelpers.GetObjectValue(obj), XmlConvert.ToInt64(value), arrIndex);
					return;
				}
				if (pt == Type.GetType("System.Single"))
				{
					pi.SetValue(RuntimeHelpers.GetObjectValue(obj), XmlConvert.ToSingle(value), arrIndex);
					return;
				}
				if (pt == Type.GetType("System.Double"))
				{
					pi.SetValue(RuntimeHelpers.GetObjectValue(obj), XmlConvert.ToDouble(value), arrIndex);
					return;
				}
				if (pt == Type.GetType("System.Boolean"))
				{
					pi.SetValue(RuntimeHelpers.GetObjectValue(obj), XmlConvert.ToBoolean(value), arrIndex);
					return;
				}
				if (pt == Type.GetType("System.DateTime"))
				{
					pi.SetValue(RuntimeHelpers.GetObjectValue(obj), XmlConvert.ToDateTime(value), arrIndex);
					return;
				}
                // Enum names are matched ignoring case, so 'blue' sets Blue, and Enum.Parse also
                // accepts numeric text. Types not listed in this chain fall through and leave the
                // property unchanged.
                if (pt.IsEnum)
                {
					pi.SetValue(RuntimeHelpers.GetObjectValue(obj), RuntimeHelpers.GetObjectValue(Enum.Parse(pt, value, true)), arrIndex);
				}
			}
		}
	}
}
