/*
 * Saves and restores the public instance properties and fields of an object graph to and from an
 * XML document rooted at appSettings, using reflection. Serialize builds or loads the document,
 * empties the element named after the object's class and calls Write. Write recurses through
 * nested objects, arrays, lists and dictionaries, emitting property, field and item elements, with
 * scalars placed in a value attribute through GetStringValue. The Deserialize methods find that
 * element by tag name and hand it to Parse, which mirrors Write: it creates instances where needed
 * and converts attributes back through ConvertValueFromXml. All work runs on the one instance
 * reached through Serializer, and every public serialize or deserialize method clears the shared
 * message list first, so Messages and the boolean results describe only the latest call.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Windows.Forms;
using VelnoRio.Lib2.Utilities.Properties;

namespace VelnoRio.Lib2.Utilities
{
    /// <summary>
    /// The constructor is private, so the static instance behind Serializer is the only one, and
    /// its messages list is shared by every caller.
    /// </summary>
    public class LSIXMLSerializer
    {
        /// <summary>
        /// Created once when the type is initialized; Serializer returns this same object on every
        /// access.
        /// </summary>
        private static LSIXMLSerializer serializer = new LSIXMLSerializer();
        /// <summary>
        /// Token put in place of each comma inside string values on write and turned back into a
        /// comma on read, because array values are stored comma-separated. It is public and
        /// writable, so writer and reader must use the same value: "a,b" is written as "a[$]b" and
        /// read back as "a,b" only while the token stays unchanged.
        /// </summary>
        public static string CommaReplacer = "[$]";

        /// <summary>
        /// Diagnostics of the current operation: errors for load, save and per-member failures, and
        /// warnings for missing nodes. The list is cleared at the start of each public serialize or
        /// deserialize method.
        /// </summary>
        private List<MessageListItem> messages;

        private LSIXMLSerializer()
        {
            messages = new List<MessageListItem>();
        }

        /// <summary>
        /// The attribute marks a member for IsSaveable to exclude. Write and Parse reflect only
        /// instance members, so this static property is not reached by them in any case.
        /// </summary>
        [NotSaveableAttributes()]
        public static LSIXMLSerializer Serializer
        {
            get
            {
                return serializer;
            }
        }

        /// <summary>
        /// Deserializzazione da file esterno - di default il nome del nodo di partenza è il nome della classe alla quale è applicata
        /// </summary>
        public bool Deserialize(string fName, object obj)
        {
            // Uses the runtime class name, not the full name, as the tag. For an object of class
            // Settings, the first element named Settings anywhere in the file is read.
            return this.Deserialize(fName, obj, obj.GetType().Name);
        }

        /// <summary>
        /// Callback with no arguments that the Deserialize overloads invoke on the calling thread
        /// once deserialization has finished.
        /// </summary>
        public delegate void Complete();

        /// <summary>
        /// Deserializzazione da file esterno - di default il nome del nodo di partenza è il nome della classe alla quale è applicata
        /// </summary>
        public bool Deserialize(string fName, object obj, Complete complete)
        {
            // The callback runs whether the result is true or false, so it carries no success
            // information; the return value and Messages do.
            bool res = this.Deserialize(fName, obj, obj.GetType().Name);
            if (complete != null)
                complete();

            return res;
        }

        /// <summary>
        /// Same as the overload that takes a tag, then invokes complete; a null callback is simply
        /// skipped.
        /// </summary>
        public bool Deserialize(string fName, object obj, string tag, Complete complete)
        {
            bool res = this.Deserialize(fName, obj, tag);
            if (complete != null)
                complete();

            return res;
        }

        /// <summary>
        /// Deserializzazione da file esterno
        /// </summary>
        public bool Deserialize(string fName, object obj, string tag)
        {
            //la classe di serializzazione viene considerata solo come una finestra
            //che, profilando gli oggetti forniti come parametri spedisce all'oggetto
            //tutti i valori passati nel file

            messages.Clear();

            // Each call builds a fresh document, so nothing from earlier calls is kept except what
            // the caller already holds in obj.
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver set, external references such as a DTD are not fetched while the
            // document loads.
            xmlDoc.XmlResolver = null;
            XmlNodeList nn;

            StreamReader reader = null;

            try
            {
                // Passing true makes the reader detect the encoding from a byte order mark and
                // fall back to UTF-8 otherwise, so files with or without a BOM both load.
                reader = new StreamReader(fName, true);
                xmlDoc.Load(reader);
                // GetElementsByTagName searches the whole document at any depth and is
                // case-sensitive. Only the first match is used below, so any later elements with
                // the same tag are ignored.
                nn = xmlDoc.GetElementsByTagName(tag);
            }
            catch (Exception e)
            {

                // A missing file, an unreadable stream or malformed XML ends here as an Error. XX
                // in the resource text becomes obj.ToString(), YY becomes the file name, and the
                // exception message is the detail.
                messages.Add(new MessageListItem(
                    MessageListType.Error,
                    Resources.SerializeParseGeneralError.Replace("XX", obj.ToString()).Replace("YY", fName),
                    e.Message));
                return false;
            }
            finally
            {
                // Runs on both the success and failure paths, so the file handle is released
                // before parsing; after Load the document is fully in memory.
                if (reader != null)
                    reader.Dispose();
            }

            // Parse fills obj in place. Members without a matching child node keep their current
            // values, so obj should already hold its defaults.
            if (nn.Count > 0)
            {
                Parse(nn[0], ref obj);
            }
            else
            {
                // A file that loads but lacks the tag is logged as a Warning, which still makes
                // the call return false.
                messages.Add(new MessageListItem(
                    MessageListType.Warning,
                    Resources.SerializeNoNodesTitle.Replace("XX", obj.ToString()).Replace("YY", fName),
                    Resources.SerializeNoNodesError));
            }

            // True only if nothing at all was logged, including per-member errors that Parse
            // records while it carries on with the other members.
            return messages.Count > 0 ? false : true;
        }

        /// <summary>
        /// Deserializzazione da stringa xml
        /// </summary>
        public bool DeserializeFromXML(string xmlText, object obj)
        {
            // Same default as Deserialize: the runtime class name is the tag.
            return this.DeserializeFromXML(xmlText, obj, obj.GetType().Name);
        }

        /// <summary>
        /// Deserializzazione da stringa xml
        /// </summary>
        public bool DeserializeFromXML(string xmlText, object obj, string tag)
        {
            messages.Clear();
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            XmlNodeList nn;

            try
            {
                // LoadXml parses the string directly; a syntax error throws and becomes the Error
                // below, with no file name to report.
                xmlDoc.LoadXml(xmlText);
                nn = xmlDoc.GetElementsByTagName(tag);
            }
            catch (Exception e)
            {

                messages.Add(new MessageListItem(
                    MessageListType.Error,
                    Resources.SerializeParseGeneralErrorXML.Replace("XX", obj.ToString()),
                    e.Message));
                return false;
            }

            if (nn.Count > 0)
            {
                Parse(nn[0], ref obj);
            }
            else
            {
                // Same handling as the file version, but this warning reuses the general XML error
                // text with only XX filled in.
                messages.Add(new MessageListItem(
                    MessageListType.Warning,
                    Resources.SerializeParseGeneralErrorXML.Replace(
                    "XX", obj.ToString()),
                    Resources.SerializeNoNodesError)
                    );
            }
            // True only when neither the load nor any member produced a message.
            return messages.Count > 0 ? false : true;
        }

        /// <summary>
        /// Deserializzazione di una sola proprietà nell'xml  a prescindere dallìoggetto genitore. 
        /// Utile per la validazione delle singole configurazioni.
        /// </summary>
        /// <param name="fName">Percosro del file</param>
        /// <param name="obj">Oggetto profilato</param>
        /// <param name="tag">Nome della classe rappresentata dall'xml</param>
        /// <param name="prop">Nome della proprietà da leggere</param>
        public bool DeserializeSingleProperty(string fName, object obj, string tag, string prop)
        {
            messages.Clear();

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            XmlNode nn = null;
            try
            {
                // Unlike Deserialize, Load receives the path directly and XmlDocument handles
                // encoding detection itself.
                xmlDoc.Load(fName);
                if (string.IsNullOrEmpty(tag))
                {
                    // With no tag, the first property element with that name anywhere in the
                    // document is taken, whichever class it belongs to. The name passes through
                    // XPathLiteral so that quotes inside it do not end the XPath string.
                    nn = xmlDoc.SelectSingleNode(".//property[@name=" + XPathLiteral(prop) + "]");
                }
                else
                {
                    // With a tag, the search starts from the first element of that name. If none
                    // exists, the indexer yields null and the call throws, which lands in the
                    // catch as a Warning.
                    nn = xmlDoc.GetElementsByTagName(tag)[0].SelectSingleNode(".//property[@name=" + XPathLiteral(prop) + "]");
                }
            }
            catch (Exception e)
            {
                // Load and lookup failures are logged here as warnings rather than errors, and the
                // call still returns false.
                messages.Add(new MessageListItem(
                    MessageListType.Warning,
                    Resources.SerializeParseGeneralError.Replace("XX", obj.ToString()).Replace("YY", fName),
                    e.Message));
                return false;
            }

            // A property element written with only a value attribute has no children. Only nested
            // properties (objects, collections, structures) pass this check, and simple values end
            // in the warning.
            if (nn != null && nn.ChildNodes.Count > 0)
            {
                // The property element itself plays the role of the object node, so obj must be an
                // instance of the property's type; its members are matched against the element's
                // children.
                Parse(nn, ref obj);
            }
            else
            {
                messages.Add(new MessageListItem(
                    MessageListType.Warning,
                    Resources.SerializeNoNodesTitle.Replace("XX", obj.ToString()).Replace("YY", fName),
                    Resources.SerializeNoNodesError));
            }

            // True only when the property was found and parsing logged nothing.
            return messages.Count > 0 ? false : true;
        }

        /// <summary>
        /// Racchiude il valore in un letterale XPath valido anche se contiene apici
        /// </summary>
        string XPathLiteral(string value)
        {
            // Null becomes the empty literal ''.
            if (value == null)
                return "''";
            // No apostrophe: the value is wrapped in apostrophes, so abc gives 'abc'.
            if (!value.Contains("'"))
                return "'" + value + "'";
            // Apostrophes but no double quotes: the value is wrapped in double quotes, so it's
            // gives "it's".
            if (!value.Contains("\""))
                return "\"" + value + "\"";
            // Both kinds of quote are present, so the value is split at each apostrophe and
            // rejoined with concat, with the apostrophe inserted as a double-quoted literal. Trace
            // for x'y"z: each ' becomes ',"'",' giving x',"'",'y"z, which is wrapped as
            // concat('x',"'",'y"z').
            return "concat('" + value.Replace("'", "',\"'\",'") + "')";
        }

        /// <summary>
        /// Serializzazione su file esterno - utilizza il nome della classe serializzata come nome di root del file serializzato
        /// </summary>
        public bool Serialize(string fName, object obj)        
        {
            messages.Clear();

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;

            try
            {
                // A new file gets a skeleton document. An existing file is loaded so that its
                // other sections survive and only this class's element is rewritten.
                FileInfo fi = new FileInfo(fName);
                if (!fi.Exists)
                {
                    StringBuilder sb = new StringBuilder();

                    // Builds the rest of the opening tag: name, type attribute and closing
                    // bracket. For class Settings in module MyLib.dll this is Settings
                    // type="NS.Settings,MyLib" followed by the bracket; the leading bracket is
                    // added below.
                    sb.Append(obj.GetType().Name);
                    sb.Append(" type=");
                    sb.Append('\"');
                    sb.Append(GetTypeName(obj.GetType()));
                    sb.Append('\"');
                    sb.Append(">");
                    string tag = sb.ToString();

                    sb.Remove(0, sb.Length);
                    // Assembles the skeleton: an XML declaration saying utf-8, an appSettings
                    // root, and inside it an empty element for the class, with line breaks between
                    // the tags.
                    sb.Append("<?xml version=");
                    sb.Append('\"');
                    sb.Append("1.0");
                    sb.Append('\"');
                    sb.Append(" encoding=");
                    sb.Append('\"');
                    sb.Append("utf-8");
                    sb.Append('\"');
                    sb.Append("?>");

                    sb.Append(Environment.NewLine);
                    sb.Append("<appSettings>");
                    sb.Append(Environment.NewLine);
                    sb.Append("<");
                    sb.Append(tag);
                    sb.Append(Environment.NewLine);
                    sb.Append("</");
                    sb.Append(obj.GetType().Name);
                    sb.Append(">");
                    
                    sb.Append(Environment.NewLine);
                    sb.Append("</appSettings>");

                    xmlDoc.LoadXml(sb.ToString());
                }
                else
                {
                    // An existing file must be well-formed XML; otherwise Load throws and the
                    // whole call fails with an Error.
                    xmlDoc.Load(fName);
                }

                //Pulizia del nodo
                this.ClearConfiguration(xmlDoc, obj);

                // After clearing, the first element with the class name is the one reused, and it
                // can sit at any depth, not only directly under appSettings.
                XmlNodeList nn = xmlDoc.GetElementsByTagName(obj.GetType().Name);
                XmlElement xe;
                // Reached when an existing file has no element for this class yet; a new element
                // is added to the first appSettings element. A file without appSettings throws
                // here, and the exception is caught below.
                if (nn.Count == 0)
                {
                    xe = xmlDoc.CreateElement(obj.GetType().Name);

                    xe.SetAttribute("type", GetTypeName(obj.GetType()));

                    XmlNodeList nlRoot = xmlDoc.GetElementsByTagName("appSettings");
                    nlRoot.Item(0).AppendChild(xe);
                    nn = xmlDoc.GetElementsByTagName(obj.GetType().Name);
                }

                ((XmlElement)nn.Item(0)).SetAttribute("type", obj.GetType().FullName + "," + obj.GetType().Assembly.GetName().Name);
                // The type attribute has just been overwritten with FullName plus the assembly's
                // simple name, which can differ from the module-based form of GetTypeName. Write
                // then appends one child per saveable member.
                Write(xmlDoc, obj, nn.Item(0));

                // The file is saved even if Write logged member errors, so a partial configuration
                // can be written while the call returns false.
                xmlDoc.Save(fName);

                return (messages.Count > 0 ? false : true);
            }

            catch (Exception e)
            {
                // Any exception outside the per-member handling, such as an unwritable path, is
                // logged with YY set to the file name, and the call returns false.
                messages.Add(new MessageListItem(
                    MessageListType.Error,
                    Resources.SerializeGeneralError.Replace("XX", obj.ToString()).Replace("YY", fName),
                    e.Message));
                return false;
            }
        }

        /// <summary>
        /// Serializzazione in XML - torna uno StringWriter con il layout XML del file, iferrorsetnul è opzionale di default true
        /// </summary>
        public StringWriter Serialize(object obj)
        {
            // Delegates with true; the result is null when serialization throws.
            return this.Serialize(obj, true);
        }

        /// <summary>
        /// Serializzazione in XML - torna null solo se la serializzazione fallisce
        /// </summary>
        public StringWriter Serialize(object obj, bool iferrorsetnull)
        {
            messages.Clear();

            XmlDocument xmlDoc = new XmlDocument();
            try
            {
                // Always starts from a fresh skeleton built the same way as for a new file, so no
                // existing content is merged.
                StringBuilder sb = new StringBuilder();
                sb.Append(obj.GetType().Name);
                sb.Append(" type=");
                sb.Append('\"');
                sb.Append(GetTypeName(obj.GetType()));
                sb.Append('\"');
                sb.Append(">");
                string tag = sb.ToString();

                sb.Remove(0, sb.Length);

                sb.Append("<?xml version=");
                sb.Append('\"');
                sb.Append("1.0");
                sb.Append('\"');
                sb.Append(" encoding=");
                sb.Append('\"');
                sb.Append("utf-8");
                sb.Append('\"');
                sb.Append("?>");

                
                sb.Append(Environment.NewLine);
                sb.Append("<appSettings>");
                sb.Append(Environment.NewLine);
                sb.Append("<");
                sb.Append(tag);
                sb.Append(Environment.NewLine);
                sb.Append("</");
                sb.Append(obj.GetType().Name);
                sb.Append(">");

                sb.Append(Environment.NewLine);
                sb.Append("</appSettings>");
                xmlDoc.LoadXml(sb.ToString());

                //Pulizia del nodo
                this.ClearConfiguration(xmlDoc, obj);
                
                XmlNodeList nl = xmlDoc.GetElementsByTagName(obj.GetType().Name);
                XmlElement xe;
                if (nl.Count == 0)
                {
                    xe = xmlDoc.CreateElement(obj.GetType().Name);
                    xe.SetAttribute("type", GetTypeName(obj.GetType()));
                    XmlNodeList nlRoot = xmlDoc.GetElementsByTagName("appSettings");
                    nlRoot.Item(0).AppendChild(xe);
                    nl = xmlDoc.GetElementsByTagName(obj.GetType().Name);
                }
                ((XmlElement)nl.Item(0)).SetAttribute("type", obj.GetType().FullName + "," + obj.GetType().Assembly.GetName().Name);
                Write(xmlDoc, obj, nl.Item(0));

                // XmlDocument.Save takes the writer's encoding for the declaration, and a
                // StringWriter reports UTF-16, so the text says utf-16 even though the skeleton
                // declared utf-8.
                StringWriter sw = new StringWriter();
                xmlDoc.Save(sw);

                // The caller owns the returned writer. Member errors still produce a writer, with
                // their details left in Messages.
                return sw;
            }
            catch (Exception e)
            {
                // YY is filled with the word StreamWriter because there is no file name, and the
                // result is null.
                messages.Add(new MessageListItem(
                    MessageListType.Error,
                    Resources.SerializeGeneralError.Replace("XX", obj.ToString()).Replace("YY", "StreamWriter"),
                    e.Message));
                return null;
            }
        }

        /// <summary>
        /// Serializza il contenuto di Obj usando Xml scrivendolo nel nodo xn
        /// </summary>
        void Write(XmlDocument xmlDoc, object obj, XmlNode node)
        {
            // A null value writes nothing into node, so a null structure member leaves an empty
            // element, and Parse later keeps whatever the target already holds.
            if (obj == null)
                return;

            XmlElement xe = null;
            Type type = obj.GetType();
            Type pType = null;
            PropertyInfo pi = null;
            FieldInfo fi = null;

            // Properties are visited first, then fields. Only public instance members are
            // included, so private state is never written.
            List<MemberInfo> mis = new List<MemberInfo>();
            mis.AddRange(type.GetProperties(BindingFlags.Instance | BindingFlags.Public));
            mis.AddRange(type.GetFields(BindingFlags.Instance | BindingFlags.Public));

            foreach (MemberInfo mi in mis)
            {
                try
                {
                    // The attributes are read once and drive every decision below: NotSaveable
                    // excludes a member, and the structure attributes force nesting.
                    Attribute[] atts = Attribute.GetCustomAttributes(mi);

                    if (IsSaveable(atts))
                    {
                        // Fields are written in only two forms, nested when marked as a structure
                        // or as a single value attribute; any other field type is skipped.
                        if (mi.MemberType == MemberTypes.Field)
                        {
                            fi = (FieldInfo)mi;
                            pType = fi.FieldType;
                            if (IsStructure(atts))
                            {
                                xe = xmlDoc.CreateElement("field");
                                node.AppendChild(xe);
                                xe.SetAttribute("name", fi.Name);
                                Write(xmlDoc, fi.GetValue(obj), xe);
                            }
                            else if (IsSingleLineSerialization(pType, atts))
                            {
                                xe = xmlDoc.CreateElement("field");
                                node.AppendChild(xe);
                                xe.SetAttribute("name", fi.Name);
                                // Scalars and arrays of scalars go into one attribute; for
                                // example, an int[] of 1, 2, 3 is written as value="1, 2, 3".
                                xe.SetAttribute("value", SetXmlPropertyValue(fi.GetValue(obj), pType));
                            }
                        }
                        else
                        {
                            pi = (PropertyInfo)mi;
                            pType = pi.PropertyType;

                            // Properties without a getter are skipped here, just as Parse skips
                            // properties without a setter.
                            if (!pi.CanRead) continue;

                            if (IsSingleLineSerialization(pType, atts))
                            {
                                //è un tipo elementare o una stringa o un array di questi tipi!! - il valore è sulla sola linea
                                xe = xmlDoc.CreateElement("property");
                                xe.SetAttribute("name", pi.Name);
                                xe.SetAttribute("value", SetXmlPropertyValue(pi.GetValue(obj, null), pType));
                                node.AppendChild(xe);
                            }
                            else
                            {
                                // Arrays are tested before IList because every array implements
                                // IList. This branch writes the element objects one item each.
                                if (IsNotNullArray(pi, obj))
                                {
                                    //è un array di oggetti
                                    Array array = (Array)pi.GetValue(obj, null);
                                    xe = xmlDoc.CreateElement("property");
                                    xe.SetAttribute("name", pi.Name);
                                    // dimension keeps the full length, null slots included, so
                                    // Parse can rebuild an array of the same size.
                                    xe.SetAttribute("dimension", array.Length.ToString());
                                    node.AppendChild(xe);
                                    for (int i = 0; i < array.Length; i++)
                                    {
                                        // A null slot emits no item, but the other items keep
                                        // their position through the index attribute. An array of
                                        // length 3 with a null at 1 produces items with index 0
                                        // and 2, and Parse leaves slot 1 null.
                                        if (array.GetValue(i) != null)
                                        {
                                            XmlElement f = xmlDoc.CreateElement("item");
                                            xe.AppendChild(f);
                                            // The name attribute records the runtime class name
                                            // for people reading the file; Parse does not read it.
                                            f.SetAttribute("name", array.GetValue(i).GetType().Name);
                                            f.SetAttribute("index", i.ToString());
                                            // A type attribute is added when the property carries
                                            // IsIListDerivedTypeAttributes or the element type is
                                            // abstract or an interface, because Parse must then
                                            // know which concrete class to create.
                                            bool flag = IsArrayTypeDerived(pi, pi.PropertyType.GetElementType());
                                            if (flag)
                                            {
                                                // Instance of inherited type 
                                                f.SetAttribute("type", GetTypeName(array.GetValue(i).GetType()));
                                            }
                                            Write(xmlDoc, array.GetValue(i), f);
                                        }
                                    }
                                }
                                else
                                {
                                    // A structure-marked property is nested whatever its declared
                                    // type, and its current value is written through the same
                                    // recursion.
                                    if (IsStructure(atts))
                                    {
                                        xe = xmlDoc.CreateElement("property");
                                        xe.SetAttribute("name", pi.Name);
                                        node.AppendChild(xe);
                                        Write(xmlDoc, pi.GetValue(obj, null), xe);
                                    }
                                    else
                                    {
                                        // The interface is named by its full name, and the lookup
                                        // ignores case. A null collection writes nothing.
                                        if (IsNotNullWithInterface(pi, obj, typeof(System.Collections.IList).ToString()))
                                        {
                                            // IList/IDictionary e non nullo 
                                            xe = xmlDoc.CreateElement("property");
                                            node.AppendChild(xe);
                                            xe.SetAttribute("name", pi.Name);

                                            // For lists and dictionaries, only this attribute
                                            // decides whether item types are recorded; unlike
                                            // arrays, an abstract element type alone does not add
                                            // them.
                                            bool isDerived = GetIsIListDerivedTypeAttributes(pi);


                                            System.Collections.IList list = (System.Collections.IList)pi.GetValue(obj, null);
                                            foreach (object o in list)
                                            {
                                                // Null list items are dropped and no index is
                                                // written, so Parse appends items in document order
                                                // and the rebuilt list is shorter: A, null, B comes
                                                // back as A, B.
                                                if (o == null)
                                                    continue;
                                                XmlElement f = xmlDoc.CreateElement("item");
                                                xe.AppendChild(f);
                                                f.SetAttribute("name", o.GetType().Name);
                                                if (isDerived)
                                                {
                                                    // Instance of inherited type 
                                                    f.SetAttribute("type", GetTypeName(o.GetType()));
                                                }
                                                Write(xmlDoc, o, f);
                                            }
                                        }
                                        else
                                            if (IsNotNullWithInterface(pi, obj, typeof(System.Collections.IDictionary).ToString()))
                                            {

                                                xe = xmlDoc.CreateElement("property");
                                                node.AppendChild(xe);
                                                xe.SetAttribute("name", pi.Name);

                                                bool isDerived = GetIsIListDerivedTypeAttributes(pi);

                                                // Each entry becomes an item that carries the key as
                                                // text and the key's type name; the value is written
                                                // as a nested object.
                                                System.Collections.IDictionary dictionary = (System.Collections.IDictionary)pi.GetValue(obj, null);
                                                foreach (DictionaryEntry o in dictionary)
                                                {
                                                    XmlElement f = xmlDoc.CreateElement("item");
                                                    xe.AppendChild(f);
                                                    f.SetAttribute("name", o.Value.GetType().Name);
                                                    // The key is stored with ToString, so it must be
                                                    // convertible back by ConvertValueFromXml, which
                                                    // handles enums, strings and the primitive types
                                                    // listed there.
                                                    f.SetAttribute("key", o.Key.ToString());
                                                    // keytype is written on every item, but Parse reads
                                                    // it from the first item only and reuses it for all
                                                    // the other keys.
                                                    f.SetAttribute("keytype", GetTypeName(o.Key.GetType()));
                                                    if (isDerived)
                                                    {
                                                        // Instance of inherited type 
                                                        f.SetAttribute("type", GetTypeName(o.Value.GetType()));
                                                    }
                                                    Write(xmlDoc, o.Value, f);
                                                }
                                            }
                                            else
                                            {

                                                // A value behind an abstract or interface property
                                                // cannot be recreated from the declared type, so its
                                                // runtime type goes into a type attribute for Parse
                                                // to instantiate.
                                                if (IsNotNullInterfaceOrAbstract(pi, obj))
                                                {
                                                    // interface o abstract
                                                    // non sono serializzabili per cui mappo il
                                                    // tipo definitivo.
                                                    xe = xmlDoc.CreateElement("property");
                                                    xe.SetAttribute("name", pi.Name);
                                                    xe.SetAttribute("type", GetTypeName(pi.GetValue(obj, null).GetType()));
                                                    node.AppendChild(xe);
                                                    Write(xmlDoc, pi.GetValue(obj, null), xe);
                                                }
                                                else
                                                {

                                                    // Any other non-null reference value is written as a
                                                    // nested property element; null ones write nothing.
                                                    if (IsNotNullClass(pi, obj))
                                                    {
                                                        // classe
                                                        xe = xmlDoc.CreateElement("property");
                                                        xe.SetAttribute("name", pi.Name);
                                                        node.AppendChild(xe);
                                                        Write(xmlDoc, pi.GetValue(obj, null), xe);
                                                    }
                                                }
                                            }
                                    }
                                }
                            }
                        }
                    }


                }
                catch (Exception e)
                {
                    // A failure in one member is logged as an Error naming the member and its
                    // class, and the loop moves on, so one failing getter does not stop the rest
                    // from being written.
                    messages.Add(new MessageListItem(
                        MessageListType.Error,
                        Resources.SerializeSingleItemErrorTitle.Replace("XX", mi.Name).Replace("YY", mi.ReflectedType.ToString()),
                        e.Message));
                }
            }
        }

        /// <summary>
        /// Converte il tipo in valore stringa da scrivere su Xml
        /// </summary>
        string SetXmlPropertyValue(object value, Type piType)
        {
            // Non-array values go straight to GetStringValue.
            if (!piType.IsArray)
            {
                return GetStringValue(value, piType);
            }
            else
            {
                // A null array is written as an empty value, which Parse treats as nothing to set.
                if (value == null) return string.Empty;
                if (piType.GetElementType().IsClass && ((object[])value).Length <= 0) return string.Empty;

                StringBuilder sb = new StringBuilder();
                Array array = value as Array;
                if (array == null) return string.Empty;

                // Each element is converted using the element type and is followed by a comma and
                // a space.
                foreach (object o in array)
                {
                    sb.Append(GetStringValue(o, piType.GetElementType()));
                    sb.Append(", ");
                }
                // Drops the final separator, so "1, 2, 3, " becomes "1, 2, 3". An empty array
                // leaves the builder empty and yields an empty string.
                if (sb.Length > 0)
                    sb.Remove(sb.Length - 2, 2);

                return sb.ToString();
            }
        }

        /// <summary>
        /// Converte in valore spedibile su Xml, come stringa o un array di stringhe
        /// </summary>
        string GetStringValue(object value, Type piType)
        {

            // Enums are written by name through Convert.ToString; a flags value with several bits
            // set gives the names separated by commas.
            if (piType.IsEnum)
            {
                return Convert.ToString(value);
            }
            else
                if (piType == typeof(string))
                {
                    // Convert.ToString returns an empty string for null, so a null string is
                    // stored as an empty value and read back as empty, not null.
                    string val = Convert.ToString(value);
                    return val.Replace(",", CommaReplacer); //Le stringhe non devono contenere il carattere di separazione, altrimenti nell'operazione di parse della stringa produce un array errato
                }
                else
                    if (piType == typeof(char))
                    {
                        // XmlConvert uses invariant, culture-independent formats, so values
                        // written on one machine read back the same on another, and 1.5 is never
                        // written as 1,5, which would also break the comma split of arrays.
                        return XmlConvert.ToString((char)value);
                    }
                    else
                        if (piType == typeof(byte))
                        {
                            return XmlConvert.ToString((byte)value);
                        }
                        else
                            if (piType == typeof(ushort))
                            {
                                return XmlConvert.ToString((ushort)value);
                            }
                            else
                                if (piType == typeof(uint))
                                {
                                    return XmlConvert.ToString((uint)value);
                                }
                                else
                                    if (piType == typeof(ulong))
                                    {
                                        return XmlConvert.ToString((ulong)value);
                                    }
                                    else if (piType == typeof(short))
                                    {
                                        return XmlConvert.ToString((short)value);
                                    }
                                    else
                                        if (piType == typeof(int))
                                        {
                                            return XmlConvert.ToString((int)value);
                                        }
                                        else
                                            if (piType == typeof(long))
                                            {
                                                return XmlConvert.ToString((long)value);
                                            }
                                            else if (piType == typeof(float))
                                            {
                                                return XmlConvert.ToString((float)value);
                                            }
                                            else if (piType == typeof(double))
                                            {
                                                return XmlConvert.ToString((double)value);
                                            }
                                            else if (piType == typeof(decimal))
                                            {
                                                return XmlConvert.ToString((decimal)value);
                                            }
                                            else if (piType == typeof(bool))
                                            {
                                                return XmlConvert.ToString((bool)value);
                                            }
                                            else if (piType == typeof(DateTime))
                                            {
                                                // RoundtripKind keeps the DateTimeKind: UTC values
                                                // end in Z, local ones carry an offset, and
                                                // unspecified ones carry neither.
                                                return XmlConvert.ToString((DateTime)value, XmlDateTimeSerializationMode.RoundtripKind);
                                            }
                                            else if (piType == typeof(TimeSpan))
                                            {
                                                // Written as an ISO 8601 duration; for example, one
                                                // hour and thirty minutes becomes PT1H30M.
                                                return XmlConvert.ToString((TimeSpan)value);
                                            }

            // Any type not listed above, including other structs, yields an empty string.
            return string.Empty;
        }

        /// <summary>
        /// Parsing di un nodo xml mettendo i valori presenti nell'attributo VALUE posizionandoli nell'obj relativo.
        /// </summary>
        void Parse(XmlNode objNode, ref object obj)
        {
            XmlNodeList xmls;
            XmlNode fieldNode;
            // obj is modified in place through reflection and is never reassigned.
            Type type = obj.GetType();
            Type pType = null;
            PropertyInfo pi = null;
            FieldInfo fi = null;

            List<MemberInfo> mis = new List<MemberInfo>();
            mis.AddRange(type.GetProperties(BindingFlags.Instance | BindingFlags.Public));
            mis.AddRange(type.GetFields(BindingFlags.Instance | BindingFlags.Public));
            foreach (MemberInfo mi in mis)
            {
                try
                {
                    // Looks only among the direct children of objNode, so a member is never
                    // matched against nodes that belong to a nested object. Members with no node
                    // keep their current value.
                    xmls = this.GetMemberNodes(objNode, mi.Name, mi.MemberType);
                    if (xmls.Count > 0)
                    {
                        // If a name appears more than once, the first node is used.
                        fieldNode = xmls[0];
                        Attribute[] arAtts = Attribute.GetCustomAttributes(mi);

                        if (mi.MemberType == MemberTypes.Field)
                        {
                            // Fields are restored only when they are marked as a structure or hold
                            // scalars or scalar arrays; other field kinds are left untouched.
                            fi = (FieldInfo)mi;
                            pType = fi.FieldType;

                            if (IsStructure(arAtts))
                            {
                                // Structure members are read, filled and written back. For a value
                                // type the getter returns a boxed copy, so without the SetValue
                                // the changes would be lost.
                                object o = fi.GetValue(obj);
                                Parse(fieldNode, ref o);
                                fi.SetValue(obj, o);
                            }
                            else
                                if (IsSingleLineSerialization(pType, arAtts))
                                    this.SetFieldValue(obj, fi, fieldNode.Attributes["value"].InnerText);
                        }
                        else
                        {
                            pi = (PropertyInfo)mi;
                            pType = pi.PropertyType;

                            // Read-only properties and those marked NotSaveable are skipped, even
                            // when the XML has a node for them.
                            if (!pi.CanWrite || !IsSaveable(arAtts)) continue;

                            // The value attribute must exist for single-line members; if it is
                            // missing, the indexer gives null and the error is logged for this
                            // member only.
                            if (IsSingleLineSerialization(pType, arAtts))
                            {
                                //è un tipo elementare o una stringa o un array di questi tipi!!
                                this.SetPropertyValue(obj, pi, fieldNode.Attributes["value"].InnerText);
                            }
                            else
                            {
                                // Checked before IList for the same reason as in Write. A new
                                // array always replaces the old one, sized from the dimension
                                // attribute or, without it, from the number of item nodes.
                                if (IsArray(pi, obj))
                                {
                                    //è un array di oggetti e inizializzato
                                    int iDim = this.GetArrayDimension(arAtts, fieldNode);
                                    // The array is assigned first and then read back, so the items
                                    // are stored into the instance the property holds.
                                    pi.SetValue(obj, System.Array.CreateInstance(pi.PropertyType.GetElementType(), iDim), null);
                                    Array array = (Array)pi.GetValue(obj, null);
                                    Type elType = pi.PropertyType.GetElementType();
                                    Type arrayBaseType = elType;
                                    // Serve per i tipi derivati da tipi array (es. Image[])
                                    bool typeMustbeInspected = IsArrayTypeDerived(pi, elType);
                                    // Without index attributes, items fill positions 0, 1, 2 in
                                    // document order. An index jumps to that slot and counting
                                    // continues from it, so items with index 0, then none, then
                                    // index 5 land in slots 0, 1 and 5.
                                    int i = -1;
                                    foreach (XmlNode o in fieldNode.ChildNodes)
                                    {
                                        // Cerca l'indice su XML. 
                                        if (o.Attributes["index"] != null)
                                            i = (int)ConvertValueFromXml(o.Attributes["index"].InnerText, typeof(int));
                                        else
                                            i++;
                                        // Cerca il tipo (in caso di tipo derivato) leggendolo da XML
                                        // sovrascrive quindi elType.
                                        if (typeMustbeInspected)
                                        {
                                            // When derived types are expected, each item must
                                            // carry a type attribute. A name that resolves to a
                                            // class not assignable to the element type throws, and
                                            // the whole member is logged as failed.
                                            elType = ResolveDerivedType(o.Attributes["type"].InnerText, arrayBaseType);
                                        }
                                        // Item classes need a public parameterless constructor for
                                        // Activator.CreateInstance; the same holds for every
                                        // CreateInstance call below.
                                        object data = Activator.CreateInstance(elType);
                                        this.Parse(o, ref data);
                                        // An index outside the array's bounds throws and fails the
                                        // member.
                                        array.SetValue(data, i);
                                    }
                                }
                                else
                                {
                                    if (IsStructure(arAtts))
                                    {
                                        object o = pi.GetValue(obj, null);
                                        Parse(fieldNode, ref o);
                                        // The same write-back as for structure fields, needed when
                                        // the property type is a value type.
                                        pi.SetValue(obj, o, null);
                                    }
                                    else
                                    {
                                        if (IsWithInterface(pi, obj, typeof(System.Collections.IList).ToString()))
                                        {
                                            // An existing list is reused and cleared, so its
                                            // concrete type is kept. A null one is created from
                                            // the declared type, which must therefore be a
                                            // concrete class.
                                            if (pi.GetValue(obj, null) == null)
                                            {
                                                pi.SetValue(obj, Activator.CreateInstance(pi.PropertyType), null);
                                            }
                                            System.Collections.IList list = (System.Collections.IList)pi.GetValue(obj, null);
                                            list.Clear();
                                            // The item class comes from IListObjectTypeAttributes
                                            // on the property. The base type used for derived-type
                                            // checks falls back to the last generic argument, for
                                            // example T of List of T.
                                            Type elType = GetIListMemberType(pi);
                                            Type listBaseType = GetCollectionItemType(pi);
                                            bool typeMustbeInspected = GetIsIListDerivedTypeAttributes(pi);
                                            foreach (XmlNode o in fieldNode.ChildNodes)
                                            {
                                                if (typeMustbeInspected)
                                                {
                                                    elType = ResolveDerivedType(o.Attributes["type"].InnerText, listBaseType);
                                                }
                                                object data = Activator.CreateInstance(elType);

                                                this.Parse(o, ref data);
                                                list.Add(data);
                                            }
                                        }
                                        else
                                            if (IsWithInterface(pi, obj, typeof(System.Collections.IDictionary).ToString()))
                                            {

                                                if (pi.GetValue(obj, null) == null)
                                                {
                                                    pi.SetValue(obj, Activator.CreateInstance(pi.PropertyType), null);
                                                }
                                                System.Collections.IDictionary dictionary = (System.Collections.IDictionary)pi.GetValue(obj, null);
                                                // Dictionary contents are replaced, not merged:
                                                // existing entries are removed before the items are
                                                // added.
                                                dictionary.Clear();
                                                Type elType = GetIListMemberType(pi);
                                                Type dictBaseType = GetCollectionItemType(pi);
                                                Type keyType = null;
                                                object localkey = null;
                                                bool typeMustbeInspected = GetIsIListDerivedTypeAttributes(pi);
                                                foreach (XmlNode o in fieldNode.ChildNodes)
                                                {
                                                    // La chiave deve essere NON derivata
                                                    if (keyType == null) keyType = Type.GetType(o.Attributes["keytype"].InnerText);
                                                    // keytype is read from the first item and reused for
                                                    // all later keys. A duplicate key makes Add throw,
                                                    // and the member is logged as failed.
                                                    localkey = this.ConvertValueFromXml(o.Attributes["key"].InnerText, keyType);

                                                    if (typeMustbeInspected)
                                                    {
                                                        elType = ResolveDerivedType(o.Attributes["type"].InnerText, dictBaseType);
                                                    }
                                                    object data = Activator.CreateInstance(elType);
                                                    this.Parse(o, ref data);
                                                    dictionary.Add(localkey, data);
                                                }
                                            }
                                            else
                                            {

                                                //interfaccia o abstract
                                                if (pi.PropertyType.IsAbstract || pi.PropertyType.IsInterface)
                                                {
                                                    // recupera il tipo di dato "reale" schiacciato sull'oggetto
                                                    // nel file xml
                                                    Type derivedType = null;
                                                    // derivedtype is preferred when present; otherwise
                                                    // the type attribute written by Write is used.
                                                    if (fieldNode.Attributes["derivedtype"] != null)
                                                        derivedType = ResolveDerivedType(fieldNode.Attributes["derivedtype"].InnerText, pi.PropertyType);

                                                    if (derivedType == null && fieldNode.Attributes["type"] != null)
                                                        derivedType = ResolveDerivedType(fieldNode.Attributes["type"].InnerText, pi.PropertyType);

                                                    // An existing value is filled in place and keeps its
                                                    // own runtime class; only a null property gets a new
                                                    // instance of the recorded type.
                                                    if (pi.GetValue(obj, null) == null)
                                                    {
                                                        pi.SetValue(obj, Activator.CreateInstance(derivedType), null);
                                                    }
                                                    // No SetValue follows because the object is a
                                                    // reference held by the property, so the changes
                                                    // made by Parse are already visible through it.
                                                    object o = pi.GetValue(obj, null);
                                                    this.Parse(fieldNode, ref o);

                                                }
                                                else
                                                    if (IsClass(pi, obj))
                                                    {

                                                        // The same pattern for concrete classes: create an
                                                        // instance if the property is null, then fill the
                                                        // instance it holds.
                                                        if (pi.GetValue(obj, null) == null)
                                                        {
                                                            pi.SetValue(obj, Activator.CreateInstance(pi.PropertyType), null);
                                                        }
                                                        object o = pi.GetValue(obj, null);
                                                        this.Parse(fieldNode, ref o);
                                                    }
                                            }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // A failure on one member is logged as a parse error and the remaining members
                    // still load; the top-level method then returns false.
                    messages.Add(new MessageListItem(
                        MessageListType.Error,
                        Resources.SerializeSingleItemParseErrorTitle.Replace("XX", mi.Name).Replace("YY", mi.ReflectedType.ToString()),
                        e.Message));
                }
            }
        }

        /// <summary>
        /// Recupera una lista di XML nodes in funzione del nome del membro e del suo tipo
        /// </summary>
        XmlNodeList GetMemberNodes(XmlNode objNode, string name, MemberTypes mt)
        {
            StringBuilder sb = new StringBuilder();
            // Properties match property elements and fields match field elements, so changing a
            // member from property to field changes the element name it is looked up under.
            // Callers pass only these two member kinds.
            if (mt == System.Reflection.MemberTypes.Property)
            {
                sb.Append("property [@name='");
            }
            else if (mt == System.Reflection.MemberTypes.Field)
            {
                sb.Append("field [@name='");
            }

            // Member names come from reflection and cannot contain an apostrophe, so the name goes
            // straight into the quoted XPath; Timeout gives property [@name='Timeout'], matched
            // among direct children only.
            sb.Append(name);
            sb.Append("']");
            return objNode.SelectNodes(sb.ToString());
        }

        /// <summary>
        /// Setta il valore nella proprietà, gestisce anche le tipologie di valori array
        /// </summary>
        void SetPropertyValue(object obj, PropertyInfo pi, string value)
        {

            if (!pi.PropertyType.IsArray)
            {
                pi.SetValue(obj, this.ConvertValueFromXml(value, pi.PropertyType), null);
            }
            else
            {
                // An empty or missing value leaves the property untouched rather than setting an
                // empty array.
                if (!string.IsNullOrEmpty(value))
                {
                    // Values are split at each comma, which is why string elements carry
                    // CommaReplacer instead of literal commas; "1, 2, 3" gives 1, 2 and 3 after
                    // the Trim below.
                    string[] arst = value.Split(",".ToCharArray());

                    if (arst.Length > 0)
                    {
                        // Arrays of classes other than string are not restored from a value
                        // attribute.
                        if (pi.PropertyType.GetElementType().IsClass && pi.PropertyType.GetElementType() != typeof(string))
                        {
                            return;
                        }
                        else
                        {
                            // The array is sized to the number of pieces and replaces the existing
                            // value.
                            Array array = Array.CreateInstance(pi.PropertyType.GetElementType(), arst.Length);
                            for (int i = 0; i < arst.Length; i++)
                            {
                                //Trim() necessario perchè i valori sono separati anche da uno spazio
                                array.SetValue(this.ConvertValueFromXml(arst[i].Trim(), pi.PropertyType.GetElementType()), i);
                            }
                            pi.SetValue(obj, array, null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Setta il valore nel campo, gestisce anche le tipologie di valori array
        /// </summary>
        void SetFieldValue(object obj, FieldInfo fi, string value)
        {
            // Non-array fields take the converted value directly, using the same converter as
            // properties.
            if (!fi.FieldType.IsArray)
            {
                fi.SetValue(obj, this.ConvertValueFromXml(value, fi.FieldType));
            }
            else
            {
                if (!string.IsNullOrEmpty(value))
                {
                    string[] arst = value.Split(",".ToCharArray());

                    if (arst.Length > 0)
                    {
                        // Any class element type, string included, returns without setting the
                        // field.
                        if (fi.FieldType.GetElementType().IsClass)
                        {
                            return;
                        }
                        else
                        {
                            Array array = Array.CreateInstance(fi.FieldType.GetElementType(), arst.Length);
                            for (int i = 0; i < arst.Length; i++)
                            {
                                //Trim() necessario perchè i valori sono separati anche da uno spazio
                                array.SetValue(this.ConvertValueFromXml(arst[i].Trim(), fi.FieldType.GetElementType()), i);
                            }
                            fi.SetValue(obj, array);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Effettua la conversione del valore da xml, che è una stringa del tipo specificato
        /// </summary>
        object ConvertValueFromXml(string value, Type t)
        {
            if (t.IsEnum)
            {
                // Case-insensitive, so Running and RUNNING parse to the same member; a
                // comma-separated list of names combines flag values.
                return Enum.Parse(t, value, true);
            }
            else
                if (t == typeof(string))
                {
                    // Turns each CommaReplacer token back into a comma, undoing GetStringValue:
                    // a[$]b becomes a,b.
                    return value.Replace(CommaReplacer, ",");
                }
                else
                    if (t == typeof(char))
                    {
                        // The XmlConvert readers mirror the writers in GetStringValue and throw on
                        // bad text, for example on 300 for a byte; the thrown error then fails
                        // that member in Parse.
                        return XmlConvert.ToChar(value);
                    }
                    else
                        if (t == typeof(byte))
                        {
                            return XmlConvert.ToByte(value);
                        }
                        else
                            if (t == typeof(ushort))
                            {
                                return XmlConvert.ToUInt16(value);
                            }
                            else
                                if (t == typeof(uint))
                                {
                                    return XmlConvert.ToUInt32(value);
                                }
                                else
                                    if (t == typeof(ulong))
                                    {
                                        return XmlConvert.ToUInt64(value);
                                    }
                                    else if (t == typeof(short))
                                    {
                                        return XmlConvert.ToInt16(value);
                                    }
                                    else
                                        if (t == typeof(int))
                                        {
                                            return XmlConvert.ToInt32(value);
                                        }
                                        else
                                            if (t == typeof(long))
                                            {
                                                return XmlConvert.ToInt64(value);
                                            }
                                            else if (t == typeof(float))
                                            {
                                                return XmlConvert.ToSingle(value);
                                            }
                                            else if (t == typeof(double))
                                            {
                                                return XmlConvert.ToDouble(value);
                                            }
                                            else if (t == typeof(decimal))
                                            {
                                                return XmlConvert.ToDecimal(value);
                                            }
                                            else if (t == typeof(bool))
                                            {
                                                return XmlConvert.ToBoolean(value);
                                            }
                                            else if (t == typeof(DateTime))
                                            {
                                                return XmlConvert.ToDateTime(value, XmlDateTimeSerializationMode.RoundtripKind);
                                            }
                                            else if (t == typeof(TimeSpan))
                                            {
                                                return XmlConvert.ToTimeSpan(value);
                                            }
            // Types not listed above give null.
            return null;
        }

        /// <summary>
        /// Torna il nome completo del tipo e del nome assembly in cui è implementato.
        /// Formato Namespace.Type,AssemblyName. Utile per ricreare il tipo quando interfaccia abstract.
        /// </summary>
        string GetTypeName(Type t)
        {
            StringBuilder s = new StringBuilder(t.FullName);
            s.Append(",");
            // Strips the extension from the module file name, so NS.Settings in MyLib.Core.dll
            // gives NS.Settings,MyLib.Core. A module name with no dot, or whose only dot is its
            // first character, is used whole.
            int pos = t.Module.Name.LastIndexOf(".");
            if (pos > 0)
                s.Append(t.Module.Name.Substring(0, pos));
            else
                s.Append(t.Module.Name);
            return s.ToString();
        }

        /// <summary>
        /// True when the property has IsIListDerivedTypeAttributes or the element type is abstract
        /// or an interface. Write and Parse both call it, so they agree on whether array items
        /// carry a type attribute.
        /// </summary>
        bool IsArrayTypeDerived(PropertyInfo pi, Type t)
        {
            bool res = this.GetIsIListDerivedTypeAttributes(pi);
            if (!res)
                res = this.IsTypeInterfaceOrAbstract(t);

            return res;
        }

        bool IsTypeInterfaceOrAbstract(Type arrType)
        {
            if (arrType.IsInterface || arrType.IsAbstract)
                return true;

            return false;
        }

        /// <summary>
        /// Write calls this only to find non-null values, because a null value has no runtime type
        /// to record.
        /// </summary>
        bool IsNotNullInterfaceOrAbstract(PropertyInfo pi, object obj)
        {
            if ((pi.PropertyType.IsInterface || pi.PropertyType.IsAbstract) && pi.GetValue(obj, null) != null)
                return true;

            return false;
        }

        bool IsNotNull(PropertyInfo pi, object obj)
        {
            if (pi.GetValue(obj, null) != null) return true;

            return false;

        }

        bool IsNotNullClass(PropertyInfo pi, object obj)
        {
            if (pi.PropertyType.IsClass && pi.GetValue(obj, null) != null) return true;

            return false;
        }

        bool IsClass(PropertyInfo pi, object obj)
        {
            if (pi.PropertyType.IsClass)
                return true;

            return false;
        }

        /// <summary>
        /// interfname is a full interface name and the lookup ignores case; the value is read only
        /// when the interface is present.
        /// </summary>
        bool IsNotNullWithInterface(PropertyInfo pi, object obj, string interfname)
        {
            if (pi.PropertyType.GetInterface(interfname, true) == null)
                return false;

            if (pi.GetValue(obj, null) != null)
                return true;

            return false;
        }

        /// <summary>
        /// Parse uses this form without a null check because it creates the collection itself when
        /// the property is null.
        /// </summary>
        bool IsWithInterface(PropertyInfo pi, object obj, string interfname)
        {
            if (pi.PropertyType.GetInterface(interfname, true) != null)
                return true;

            return false;
        }

        bool IsNotNullArray(PropertyInfo pi, object obj)
        {
            if (pi.PropertyType.IsArray && pi.GetValue(obj, null) != null) return true;
            return false;
        }

        bool IsArray(PropertyInfo pi, object obj)
        {
            if (pi.PropertyType.IsArray) return true;
            return false;
        }

        /// <summary>
        /// Determina se il tipo va serializzato su una linea singola come ad esempio un valore o un array
        /// NO per oggetto annidato
        /// </summary>
        bool IsSingleLineSerialization(Type t, Attribute[] atts)
        {
            // Structure attributes take precedence over the type, so even an int marked as a
            // structure is nested rather than written as a value.
            if (this.IsStructure(atts))
                return false;

            // Value types and string, or arrays of them, are single-line; any other class, or an
            // array of classes, is nested. For example, int[] and string[] are single-line and an
            // array of a class is nested.
            if (!t.IsArray)
            {
                if (!t.IsValueType && t != typeof(string))
                    return false;
                else
                    return true;
            }
            else
            {
                if (!t.GetElementType().IsValueType && t.GetElementType() != typeof(string))
                    return false;
                else
                    return true;
            }
        }

        /// <summary>
        /// A null attribute array means saveable. The comparison uses the exact type, so an
        /// attribute derived from NotSaveableAttributes does not exclude a member.
        /// </summary>
        bool IsSaveable(Attribute[] atts)
        {
            if (atts == null) return true;
            
            foreach (Attribute att in atts)
                if (att.GetType() == typeof(NotSaveableAttributes))
                    return false;

            return true;
        }
        
        /// <summary>
        /// Either structure attribute counts, on properties and fields alike.
        /// </summary>
        bool IsStructure(Attribute[] atts)
        {
            if (atts == null) return false;

            foreach (Attribute att in atts)
                if (att.GetType() == typeof(IsPropertyStructureAttributes)
                    || att.GetType() == typeof(IsFieldStructureAttributes))
                    return true;

            return false;
        }

        
        /// <summary>
        /// Determina la dimensione dell'array ed assegna il valore relativo a dim
        /// </summary>
        int GetArrayDimension(Attribute[] atts, XmlNode xn)
        {
            // dimension takes precedence when present; without it the length is the number of
            // child nodes, so three item nodes give length 3.
            if (xn.Attributes["dimension"] != null)
                return (int)this.ConvertValueFromXml(xn.Attributes["dimension"].InnerText, typeof(int));

            return xn.ChildNodes.Count;
        }

        /// <summary>
        /// Cancella l'intero contenuto del nodo di configurazione xml corrente al fine di riscriverlo.
        /// il parametro obj viene utilizzato per dedurne il nome della classe.
        /// </summary>
        private void ClearConfiguration(XmlDocument xmlDoc,object obj)
        {
            // Only the first element with the class name is emptied. RemoveAll drops both its
            // children and its attributes, which is why Serialize sets type again afterwards.
            XmlNodeList xn = xmlDoc.GetElementsByTagName(obj.GetType().Name);
            if (xn.Item(0) != null)
            {
                xn.Item(0).RemoveAll();
            }
        }

        /// <summary>
        /// Risolve il nome del tipo letto da XML verificando che sia compatibile con il tipo base atteso
        /// </summary>
        private Type ResolveDerivedType(string typeName, Type baseType)
        {
            // Type.GetType returns null for an unknown name, and the null is passed on. A found
            // type that is not assignable to baseType throws InvalidCastException with a message
            // such as NS.Other -> NS.Shape; a null baseType skips the check.
            Type t = Type.GetType(typeName);
            if (t != null && baseType != null && !baseType.IsAssignableFrom(t))
                throw new InvalidCastException(typeName + " -> " + baseType.FullName);
            return t;
        }

        /// <summary>
        /// Tipo base degli elementi di una collezione: dall'attributo o dall'argomento generico
        /// </summary>
        private Type GetCollectionItemType(PropertyInfo pi)
        {
            // The attribute takes precedence; otherwise the last generic argument is used, so a
            // Dictionary of string to Shape gives Shape and a List of Shape gives Shape. A
            // non-generic type without the attribute gives null, which turns off the compatibility
            // check in ResolveDerivedType.
            Type t = GetIListMemberType(pi);
            if (t == null && pi.PropertyType.IsGenericType)
            {
                Type[] args = pi.PropertyType.GetGenericArguments();
                t = args[args.Length - 1];
            }
            return t;
        }

        private Type GetIListMemberType(PropertyInfo pi)
        {
            // Returns whatever the attribute's GetMemberType gives, or null when the property has
            // no such attribute.
            Attribute att = Attribute.GetCustomAttribute(pi, typeof(IListObjectTypeAttributes));
            if (att == null)
                return null;
            IListObjectTypeAttributes ioa = (IListObjectTypeAttributes)att;

            return ioa.GetMemberType();
        }

        /// <summary>
        /// Only the presence of IsIListDerivedTypeAttributes matters.
        /// </summary>
        private bool GetIsIListDerivedTypeAttributes(PropertyInfo pi)
        {
            if (Attribute.GetCustomAttribute(pi, typeof(IsIListDerivedTypeAttributes)) == null)
                return false;

            return true;

        }

        /// <summary>
        /// Torna la lista dei messaggi
        /// </summary>
        public List<MessageListItem> Messages
        {
            // The same list object is returned each time, and the next serialize or deserialize
            // call clears it, so entries must be copied to survive that call.
            get
            {
                return messages;
            }
            set
            {
                // A list assigned here becomes the one that later calls clear and fill.
                messages = value;
            }
        }

        /// <summary>
        /// Torna il primo messaggio di warning o di errore
        /// </summary>
        public string FirstWorstMessageText
        {
            get
            {
                // Empty string when nothing was logged; otherwise
                // MessageListItem.GetWorstMessageText picks the text.
                if (messages.Count <= 0)
                    return string.Empty;
                return MessageListItem.GetWorstMessageText(messages);
            }
        }

    }
}
