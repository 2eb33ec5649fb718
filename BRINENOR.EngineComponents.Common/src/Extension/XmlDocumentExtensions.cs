/*
 * Returns the first direct child of the root element that has any attribute equal to the given
 * value, searching in document order, or null.
 */
using System.Xml;

namespace BRINENOR.EngineComponents.Common.Extension
{
	public static class XmlDocumentExtensions
	{
		public static XmlNode GetNodeByAttributeValue(this XmlDocument document, string attributeValue)
		{
			XmlElement root = document.DocumentElement;
			foreach (XmlNode node in root.ChildNodes)
			{
				if (node.Attributes == null)
				{
					continue;
				}

				foreach (XmlAttribute atr in node.Attributes)
				{
					// Ordinal, case-sensitive comparison; the attribute's name plays no part.
					if (atr.Value.Equals(attributeValue))
					{
						return node;
					}
				}
			}
			return null;
		}

	}
}
