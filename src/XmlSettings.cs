using System;
using System.IO;
using System.Xml;

/// <summary>
///   Settings kept as sections and keys of an XML document, in a file or in memory.
/// </summary>
internal sealed class XmlSettings
{
	private string source;
	private bool isFile;
	private bool isLoaded;
	private XmlDocument document;
	private XmlElement root;
	private XmlNode sectionNode;
	private XmlNode keyNode;
	private string rootName;
	private bool ignoreCase;
	private string content;

	public XmlSettings(string source, string rootName, bool ignoreCase, bool isFile)
	{
		if (string.IsNullOrEmpty(rootName))
		{
			this.rootName = ResourceStrings.Get(1077662344);
		}
		else
		{
			this.rootName = rootName;
		}
		this.ignoreCase = ignoreCase;
		if (this.ignoreCase)
		{
			this.rootName = this.rootName.ToLower();
		}
		this.SetContent(string.Empty);
		this.source = source;
		this.isFile = isFile;
		this.Load();
	}

	public string Content()
	{
		return this.content;
	}

	private void SetContent(string value)
	{
		this.content = value;
	}

	public string GetString(string section, string key, string defaultValue)
	{
		string result = defaultValue;
		if (!this.isLoaded)
		{
			return result;
		}
		if (this.ignoreCase)
		{
			section = section.ToLower();
			key = key.ToLower();
		}
		this.sectionNode = this.root.SelectSingleNode(section);
		if (this.sectionNode == null)
		{
			return result;
		}
		this.keyNode = this.sectionNode.SelectSingleNode(key);
		if (this.keyNode == null)
		{
			return result;
		}
		result = this.keyNode.InnerText;
		return result;
	}

	public bool GetBool(string section, string key, bool defaultValue)
	{
		bool result = defaultValue;
		string text = this.GetString(section, key, string.Empty);
		if (text != string.Empty)
		{
			result = Convert.ToBoolean(text);
		}
		return result;
	}

	public int GetInt(string section, string key, int defaultValue)
	{
		int result = defaultValue;
		string text = this.GetString(section, key, string.Empty);
		if (text != string.Empty)
		{
			result = Convert.ToInt32(text);
		}
		return result;
	}

	public void SetString(string section, string key, string value, bool save)
	{
		if (!this.isLoaded)
		{
			this.CreateDocument();
		}
		if (this.ignoreCase)
		{
			section = section.ToLower();
			key = key.ToLower();
		}
		this.sectionNode = this.root.SelectSingleNode(section);
		if (this.sectionNode == null)
		{
			XmlNode newSection = this.document.CreateNode(XmlNodeType.Element, section, string.Empty);
			this.root.AppendChild(newSection);
			this.sectionNode = newSection;
		}
		this.keyNode = this.sectionNode.SelectSingleNode(key);
		if (this.keyNode == null)
		{
			XmlNode newKey = this.document.CreateNode(XmlNodeType.Element, key, string.Empty);
			this.sectionNode.AppendChild(newKey);
			this.keyNode = newKey;
		}
		this.keyNode.InnerText = value;
		if (save)
		{
			this.Save();
		}
	}

	public void SetBool(string section, string key, bool value, bool save)
	{
		this.SetString(section, key, Convert.ToString(value), save);
	}

	public void SetInt(string section, string key, int value, bool save)
	{
		this.SetString(section, key, Convert.ToString(value), save);
	}

	public void Save()
	{
		if (!this.isLoaded)
		{
			this.CreateDocument();
		}
		if (this.isFile)
		{
			this.document.Save(this.source);
			return;
		}
		StringWriter writer = new StringWriter();
		this.document.Save(writer);
		this.SetContent(writer.ToString());
	}

	public void Release()
	{
		this.document = null;
	}

	private void Load()
	{
		this.isLoaded = false;
		if (this.isFile)
		{
			if (!File.Exists(this.source))
			{
				return;
			}
		}
		else if (string.IsNullOrEmpty(this.source))
		{
			return;
		}
		this.document = new XmlDocument();
		this.document.XmlResolver = null;
		try
		{
			if (this.isFile)
			{
				this.document.Load(this.source);
			}
			else
			{
				StringReader reader = new StringReader(this.source);
				this.document.Load(reader);
			}
		}
		catch
		{
			return;
		}
		this.root = this.document.DocumentElement;
		this.isLoaded = true;
	}

	private void CreateDocument()
	{
		this.document = new XmlDocument();
		XmlNode declaration = this.document.CreateNode(XmlNodeType.XmlDeclaration, string.Empty, string.Empty);
		this.document.AppendChild(declaration);
		XmlElement element = this.document.CreateElement(string.Empty, this.rootName, string.Empty);
		this.document.AppendChild(element);
		this.root = element;
		this.isLoaded = true;
	}
}
