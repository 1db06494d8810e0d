using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Saves and loads XML files under Application.persistentDataPath; a name without an extension
/// gets ".xml". Before any save, LoadData reads the default shipped in Resources/Datas.
/// </summary>
public class DataHandle : Singleton<DataHandle>
{
    public void SaveData<T>(string name, T data)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(T));
        using (TextWriter writer = new StreamWriter(GetPath(name)))
        {
            serializer.Serialize(writer, data);
        }
    }

    public T LoadData<T>(string name)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(T));
        string path = GetPath(name);
        using (TextReader reader = File.Exists(path)
            ? new StreamReader(path)
            : new StringReader(Resources.Load<TextAsset>("Datas/" + Path.GetFileNameWithoutExtension(name)).text))
        {
            return (T)serializer.Deserialize(reader);
        }
    }

    string GetPath(string name)
    {
        if (!Path.HasExtension(name))
        {
            name += ".xml";
        }
        return Path.Combine(Application.persistentDataPath, name);
    }
}
