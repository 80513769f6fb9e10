/*
 * Static helpers that write objects to XML files and read them back from disk or from a Resources
 * text asset.
 */
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public class XmlWriterAndLoader
{
	//write to xml
	public static void WriteToXml<T>(string path, T data)
	{
		// Uses the runtime type of data, so a derived object is written with its own members.
		XmlSerializer serializer = new XmlSerializer(data.GetType());
		using FileStream stream = new FileStream(path, FileMode.Create);
		serializer.Serialize(stream, data);
		stream.Close();
	}

	public static T LoadFromXml<T>(string path) where T : class 
	{
		XmlSerializer serializer = new XmlSerializer(typeof(T));
		using FileStream stream = new FileStream(path, FileMode.Open);
		// The as cast yields null if the result is not a T.
		T data = serializer.Deserialize(stream) as T;
		stream.Close();

		return data;
	}

	public static T LoadFromResourceXml<T>(string path) where T : class
	{
		TextAsset xmlAsset = Resources.Load<TextAsset>(path);
		XmlSerializer serializer = new XmlSerializer(typeof(T));
		StringReader reader = new StringReader(xmlAsset.ToString());
		T data = serializer.Deserialize(reader) as T;
		reader.Close();

		return data;
	}
}
