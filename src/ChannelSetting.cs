/*
 * Reads per-channel settings from setting.xml in the application's startup folder and returns them
 * as a Hashtable keyed by setting name. Every element whose tag equals the channel name is found,
 * wherever it sits in the document. Each child with one of nine recognised names is copied in
 * under that name with its text, and other children are ignored. A missing file gives an empty
 * table.
 */
using System.Collections;
using System.Windows.Forms;
using System.Xml;
using System.Data.SqlClient;

namespace LiveEditor
{
    class ChannelSetting
    {
        public static Hashtable FunSetting(string chan_name)
        {
            Hashtable ht = new Hashtable();  

            string filename = Application.StartupPath + "\\setting.xml";
            XmlDocument xmlDoc = new XmlDocument();
            // With a null resolver, no external DTDs or entities are fetched while the file loads.
            xmlDoc.XmlResolver = null;
            if (System.IO.File.Exists(filename))
            {
                xmlDoc.Load(filename);
                XmlElement root = xmlDoc.DocumentElement;
                // Matching happens at any depth, so if two elements carry the channel's tag, both
                // feed the same table.
                XmlNodeList nodelist = xmlDoc.GetElementsByTagName(chan_name);
                foreach (XmlNode node in nodelist)
                {
                    foreach (XmlNode child in node)
                    {
                        switch (child.Name)
                        {
                            // InnerText joins all descendant text, so a child with nested elements
                            // yields their concatenated text.
                            case "ChannelName":
                                // Hashtable.Add throws ArgumentException if the key is already
                                // present. A setting repeated under the channel, or across two
                                // matching elements, therefore fails the whole call instead of
                                // overwriting the first value.
                                ht.Add("ChannelName", child.InnerText);
                                break;

                            case "ChannelLocation":

                                ht.Add("ChannelLocation", child.InnerText);
                                break;

                            case "VideoSource":

                                ht.Add("VideoSource", child.InnerText);
                                break;

                            case "AudioSource":

                                ht.Add("AudioSource", child.InnerText);
                                break;

                            case "FileLocation":

                                ht.Add("FileLocation", child.InnerText);
                                break;

                            case "AudioCapture":

                                ht.Add("AudioCapture", child.InnerText);
                                break;

                            case "VideoCapture":

                                ht.Add("VideoCapture", child.InnerText);
                                break;

                            case "MapDrive":

                                ht.Add("MapDrive", child.InnerText);
                                break;

                            case "NovelLoggerIP":

                                ht.Add("NovelLoggerIP", child.InnerText);
                                break;
                        }
                    }
                }
            }

            return ht;
        }
    }
}
