/*
 * Converts queue parameters between an XML string of parameter elements, each carrying a name
 * attribute and its value as text, and a dictionary keyed by parameter name. It also reads or
 * upserts single entries in that dictionary. Text produced by either EncodeParameters overload has
 * the shape that DecodeParameters reads.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using Beans.Commons;

namespace Elvetia.Queue.Consumer
{
    public class QueueUtils
    {

        /// <summary>
        /// Restituisce un insieme di queue parameters a partire da un xml string
        /// </summary>
        public static Dictionary<string, QueueParameter> DecodeParameters(string Xml)
        {
            Dictionary<string, QueueParameter> ret = new Dictionary<string, QueueParameter>();

            try
            {
                // Null or empty input yields an empty dictionary rather than an error.
                if (!string.IsNullOrEmpty(Xml))
                {
                    // decodifico
                    XmlDocument xml = new XmlDocument();
                    // A null resolver stops LoadXml from fetching external entities or DTDs
                    // referenced by the input.
                    xml.XmlResolver = null;
                    // Malformed XML throws XmlException here, which is swallowed at the end, so
                    // the caller gets an empty dictionary.
                    xml.LoadXml(Xml);

                    XmlNodeList nodeList = null;
                    try
                    {
                        // The descendant axis matches parameter elements under a parameters
                        // element at any depth, not only at the root.
                        nodeList = xml.SelectNodes("//parameters/parameter");
                    }
                    catch (Exception)
                    {
                        return ret;
                    }
                    foreach (XmlNode node in nodeList)
                    {
                        // When a name repeats, the first occurrence wins. For example, two
                        // elements named a with texts 1 and 2 give a mapped to 1.
                        if (!ret.ContainsKey(node.Attributes["name"].Value))
                        {
                            QueueParameter parameter = new QueueParameter(node.Attributes["name"].Value, node.InnerText);
                            ret.Add(parameter.Name, parameter);
                        }
                    }
                }
            }
            catch (XmlException)
            {
            }

            return ret;
        }

        /// <summary>
        /// Codifica in xml un set di custom parameters
        /// </summary>
        public static string EncodeParameters(List<QueueParameter> Parameters)
        {
            XmlDocument xml = new XmlDocument();
            xml.LoadXml("<parameters/>");
            foreach (QueueParameter queueParameter in Parameters)
            {
                XmlElement newElem = xml.CreateElement("parameter");
                // Setting InnerText escapes characters such as < and &, so values are stored as
                // plain text.
                newElem.InnerText = queueParameter.Value;
                XmlAttribute attribute = xml.CreateAttribute("name");
                attribute.Value = queueParameter.Name;
                newElem.Attributes.Append(attribute);
                xml.DocumentElement.AppendChild(newElem);
            }
            return xml.InnerXml;
        }
        /// <summary>
        /// Codifica in xml un set di custom parameters
        /// </summary>
        public static string EncodeParameters(Dictionary<string, QueueParameter> Parameters)
        {
            XmlDocument xml = new XmlDocument();
            xml.LoadXml("<parameters/>");
            foreach (KeyValuePair<string, QueueParameter> parametro in Parameters)
            {
                XmlElement newElem = xml.CreateElement("parameter");
                // The dictionary key is ignored; both name and value come from the QueueParameter
                // itself.
                newElem.InnerText = parametro.Value.Value;
                XmlAttribute attribute = xml.CreateAttribute("name");
                attribute.Value = parametro.Value.Name;
                newElem.Attributes.Append(attribute);
                xml.DocumentElement.AppendChild(newElem);
            }
            return xml.InnerXml;
        }

        public static string GetParametro(Dictionary<string, QueueParameter> parametri, string nomeParametro)
        {
            QueueParameter parameter = null;
            // A missing name returns an empty string, so callers cannot tell an absent parameter
            // from one whose value is empty.
            if (parametri.TryGetValue(nomeParametro, out parameter))
                return parameter.Value;
            else
                return "";
        }

        public static void AddParameter(Dictionary<string, QueueParameter> parameters, string parameterName, string parameterValue)
        {
            QueueParameter parameter = null;
            // An existing entry is updated in place, so any other holder of that QueueParameter
            // object sees the new value; otherwise a new entry is added under parameterName.
            if (parameters.TryGetValue(parameterName, out parameter))
            {
                parameter.Value = parameterValue;
            }
            else
            {
                parameters.Add(parameterName, new QueueParameter(parameterName, parameterValue));
            }
        }
    }
}
