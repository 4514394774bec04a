/*
 * Loads the car configuration XML after the first scene loads and keeps it in a static
 * XmlDocument. OnGameLoaded reads the CarConfig text asset from Resources and hands its bytes to
 * ReadXMl, which replaces the stored document. MXmlDocument returns that document, which is null
 * until then.
 */
using System.IO;
using System.Xml;
using UnityEngine;

public class XMLManager
{
    static XmlDocument xmldoc;

    
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
    public static void OnGameLoaded()
    {

        var ta = Resources.Load<TextAsset>("ElegantCar/CarConfig");
        ReadXMl(new MemoryStream(ta.bytes));
    }

    public static void ReadXMl(Stream stream)
    {
        // A new document is created on each call, so reading another stream replaces the earlier
        // configuration instead of merging with it.
        xmldoc = new XmlDocument();
        XmlReaderSettings settings = new XmlReaderSettings();
        settings.IgnoreComments = true;//忽略文档里面的注释
        XmlReader reader = XmlReader.Create(stream, settings);
        xmldoc.Load(reader);
    }


    public static XmlDocument MXmlDocument
    {
        get
        {
            return xmldoc;
        }
    }
}
