/*
 * Wraps one XmlDocument loaded from a file path at construction and edits it in memory until Save
 * writes it back to that path. Getters return an empty string when the root is null or the node or
 * attribute is absent. Setters update the first matching node or create it under root.
 */
using System;
using System.Xml;

namespace ChromatogramComponent
{
   public class XmlDomSetting
    {
        public XmlDocument XmlDoc 
        {
            get { return xmlDoc; }
            set { xmlDoc = value; }
        }

        /// <summary>
        /// Value returned by the getters when nothing is found.
        /// </summary>
        private readonly string DEFAULT_INNER_STRING=string.Empty;
        private string xmlFilePath;
        private XmlDocument xmlDoc = new XmlDocument();
        /// <summary>构造函数</summary>
        public XmlDomSetting(string xmlPath)
        {
            xmlFilePath = xmlPath;
            // With XmlResolver null, external resources referenced by the file are not resolved
            // during Load; load errors propagate to the caller.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(xmlFilePath);
        }
        /// <summary>获取指定结点指定属性的值</summary>
        public string GetXmlValue(XmlElement root, string strNode)
        {
            // strNode is an XPath relative to root; only the first match is read.
            string strResult=DEFAULT_INNER_STRING;
            if (root == null) return strResult;
            try
            {
                XmlNode nd = root.SelectSingleNode(strNode);
                if (nd != null)
                {
                    strResult = nd.InnerText;
                }
            }
            catch (XmlException ex) { Console.WriteLine(ex.Message); }
            return strResult;
        }
        /// <summary>获取当前结点的属性值</summary>
        public string GetXmlAttrbute(XmlElement root, string strAttribute)
        {
            string strResult = DEFAULT_INNER_STRING;
            if (root == null) return strResult;
            try
            {
                XmlAttributeCollection xmlAttriCollection = root.Attributes;
                // Linear scan of root's attributes by name; no match leaves the empty default.
                for (int i = 0; i < xmlAttriCollection.Count; i++)
                {
                    if (xmlAttriCollection.Item(i).Name == strAttribute) strResult = xmlAttriCollection.Item(i).Value;
                }
            }
            catch (XmlException ex)
            {
                throw ex;
            }
            return strResult;
        }
        /// <summary>获取指定结点的属性的值</summary>
        public string GetXmlAttrbute(XmlElement root, string strNode, string strAttribute)
        {
            string strResult = DEFAULT_INNER_STRING;
            if (root == null) return DEFAULT_INNER_STRING;
            try
            {
                // A missing node or a first match that is not an element yields the empty default.
                XmlElement xe = root.SelectSingleNode(strNode) as XmlElement;
                if (xe != null)
                {
                    strResult = GetXmlAttrbute(xe, strAttribute);
                }
            }
            catch (XmlException ex)
            {
                throw ex;
            }
            return strResult;
        }
        /// <summary>获取指定结点</summary>
        public XmlElement GetConfigElement(XmlElement root, string strNode, int index)
        {
            if (root == null) return null;
            // Searches all descendants by tag name in document order; an index past the end yields
            // null from the list, so null is returned.
            XmlNode nd = root.GetElementsByTagName(strNode)[index];
            if (nd is XmlElement)
            {
                return nd as XmlElement;
            }
            else return null;
        }

        /// <summary>获取结点列表</summary>
        public XmlElement GetConfigElement(XmlElement root, string strNode)
        {
            return GetConfigElement(root, strNode, 0);
        }

        /// <summary>更改指定id的节点</summary>
        public XmlElement SetXmlElement(XmlElement root, string strNode, string newValue)
        {
            try
            {
                // Replaces the inner text of the first match, or appends a new child named strNode
                // when there is none; returns the element either way.
                XmlElement xe = root.SelectSingleNode(strNode) as XmlElement;
                if (xe != null)
                {
                    xe.InnerText = newValue;
                }
                else 
                {
                    xe = AddXmlElement(root,strNode,newValue);
                }
                return xe;
            }
            catch (XmlException ex)
            {
                throw ex;
            }
        }
       /// <summary>增加指定id的节点</summary>
        public XmlElement AddXmlElement(XmlElement root, string strNode, string newValue)
        {
            // The element is created by this document, so root must belong to xmlDoc for
            // AppendChild to accept it.
            XmlElement xeE = xmlDoc.CreateElement(strNode);
            xeE.InnerText = newValue;
            root.AppendChild(xeE);
            return xeE;
        }

        /// <summary>修改指定节点的属性值</summary>
        public XmlAttribute SetXmlAttribute(XmlElement root, string strNode, string strAttribute, string newValue)
        {
            try
            {
                // An existing node gets its attribute updated or added; a missing node becomes a
                // new element under root carrying the attribute. The attribute is returned either
                // way.
                XmlNode xnode = root.SelectSingleNode(strNode);
                if (xnode != null)
                {
                    XmlAttributeCollection xac = xnode.Attributes;
                    XmlAttribute xa = xac[strAttribute];
                    if (xa != null)
                    {
                        xa.InnerText = newValue;
                    }
                    else
                    {
                        xa = xmlDoc.CreateAttribute(strAttribute);
                        xa.InnerText = newValue;
                        xnode.Attributes.Append(xa);
                    }
                    return xa;
                }
                else
                {
                    XmlElement xeE = xmlDoc.CreateElement(strNode);
                    XmlAttribute xa = xmlDoc.CreateAttribute(strAttribute);
                    xa.InnerText = newValue;
                    xeE.Attributes.Append(xa);
                    root.AppendChild(xeE);
                    return xa;
                }

            }
            catch (XmlException ex)
            {
                throw ex;
            }
        }
         public void Save()
        {
            try
            {
                // Writes the whole in-memory document over the file given to the constructor.
                xmlDoc.Save(xmlFilePath);
            }
            catch (XmlException ex)
            {
                throw ex;
            }
        }
    }
}
