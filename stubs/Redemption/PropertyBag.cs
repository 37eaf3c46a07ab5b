// Stand-in for Redemption (the COM library over Outlook's MAPI), which needs Windows, COM and Outlook: see README.md.
// What the stand-in's objects hold: the properties that were set, kept as named values and written to the store's XML.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;

namespace Redemption
{
    /// <summary>
    /// The properties set on an object of the stand-in, by name; written to and read from XML elements.
    /// </summary>
    public abstract class PropertyBag
    {
        protected readonly Dictionary<string, object> m_objProperties = new Dictionary<string, object>();

        /// <summary>
        /// The value of a property, or the type's default when it was never set.
        /// </summary>
        protected T Get<T>([CallerMemberName] string p_strName = null)
        {
            object objValue;
            if (!m_objProperties.TryGetValue(p_strName, out objValue) || objValue == null)
            {
                return default(T);
            }
            if (objValue is T)
            {
                return (T)objValue;
            }
            if (typeof(T).IsEnum)
            {
                return (T)Enum.ToObject(typeof(T), objValue);
            }
            return (T)Convert.ChangeType(objValue, typeof(T), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Sets a property; null removes it.
        /// </summary>
        protected void Set(object p_objValue, [CallerMemberName] string p_strName = null)
        {
            if (p_objValue == null)
            {
                m_objProperties.Remove(p_strName);
            }
            else
            {
                m_objProperties[p_strName] = p_objValue;
            }
        }

        /// <summary>
        /// Adds an element for each property to p_objElement.
        /// </summary>
        internal void WriteProperties(XElement p_objElement)
        {
            WriteValues(p_objElement, "Property", m_objProperties);
        }

        /// <summary>
        /// Reads the properties that WriteProperties wrote.
        /// </summary>
        internal void ReadProperties(XElement p_objElement)
        {
            ReadValues(p_objElement, "Property", m_objProperties);
        }

        /// <summary>
        /// Adds an element named p_strElementName holding the properties of each object.
        /// </summary>
        internal static void WriteBags(XElement p_objElement, string p_strElementName, IEnumerable<PropertyBag> p_objBags)
        {
            foreach (PropertyBag objBag in p_objBags)
            {
                XElement objBagElement = new XElement(p_strElementName);
                objBag.WriteProperties(objBagElement);
                p_objElement.Add(objBagElement);
            }
        }

        /// <summary>
        /// Reads the objects that WriteBags wrote.
        /// </summary>
        internal static List<T> ReadBags<T>(XElement p_objElement, string p_strElementName) where T : PropertyBag, new()
        {
            List<T> objBags = new List<T>();
            foreach (XElement objBagElement in p_objElement.Elements(p_strElementName))
            {
                T objBag = new T();
                objBag.ReadProperties(objBagElement);
                objBags.Add(objBag);
            }
            return objBags;
        }

        /// <summary>
        /// Adds an element named p_strElementName, with the name, type and text of each value.
        /// </summary>
        internal static void WriteValues(XElement p_objElement, string p_strElementName, Dictionary<string, object> p_objValues)
        {
            foreach (KeyValuePair<string, object> objPair in p_objValues.OrderBy(p => p.Key, StringComparer.Ordinal))
            {
                string strType;
                string strText;
                object objValue = objPair.Value;
                if (objValue is DateTime)
                {
                    strType = "DateTime";
                    strText = ((DateTime)objValue).ToString("o", CultureInfo.InvariantCulture);
                }
                else if (objValue is byte[])
                {
                    strType = "Binary";
                    strText = Convert.ToBase64String((byte[])objValue);
                }
                else if (objValue is Enum)
                {
                    strType = "Int32";
                    strText = Convert.ToInt32(objValue).ToString(CultureInfo.InvariantCulture);
                }
                else if (objValue is string || Type.GetTypeCode(objValue.GetType()) == TypeCode.Object)
                {
                    strType = "String";
                    strText = objValue.ToString();
                }
                else
                {
                    strType = objValue.GetType().Name;
                    strText = Convert.ToString(objValue, CultureInfo.InvariantCulture);
                }
                p_objElement.Add(new XElement(p_strElementName, new XAttribute("name", objPair.Key), new XAttribute("type", strType), strText));
            }
        }

        /// <summary>
        /// Reads the values that WriteValues wrote.
        /// </summary>
        internal static void ReadValues(XElement p_objElement, string p_strElementName, Dictionary<string, object> p_objValues)
        {
            foreach (XElement objValue in p_objElement.Elements(p_strElementName))
            {
                string strType = (string)objValue.Attribute("type");
                string strText = objValue.Value;
                object objRead;
                switch (strType)
                {
                    case "DateTime":
                        objRead = DateTime.Parse(strText, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                        break;
                    case "Binary":
                        objRead = Convert.FromBase64String(strText);
                        break;
                    case "String":
                        objRead = strText;
                        break;
                    default:
                        objRead = Convert.ChangeType(strText, Type.GetType("System." + strType), CultureInfo.InvariantCulture);
                        break;
                }
                p_objValues[(string)objValue.Attribute("name")] = objRead;
            }
        }
    }
}
