using System.Collections;
using System.Windows.Forms;
using System.Xml;
using System.Data.SqlClient;

namespace LiveEditor
{
    class ChannelSetting
    {
        /// <summary>
        /// Reads one channel's settings from setting.xml in the startup folder. If the file is
        /// absent, the returned table is empty. Only the nine child names below become keys; other
        /// children are skipped.
        /// </summary>
        public static Hashtable FunSetting(string chan_name)
        {
            Hashtable ht = new Hashtable();  

            string filename = Application.StartupPath + "\\setting.xml";
            XmlDocument obj = new XmlDocument();
            // External DTDs and entities are not fetched while loading.
            obj.XmlResolver = null;
            if (System.IO.File.Exists(filename))
            {
                obj.Load(filename);
                XmlElement root = obj.DocumentElement;
                // Matches elements of this name at any depth, and every match is read.
                XmlNodeList nodelist = obj.GetElementsByTagName(chan_name);
                foreach (XmlNode node in nodelist)
                {
                    foreach (XmlNode node1 in node)
                    {
                        // Add throws on a repeated key, so a child that appears twice, or a second
                        // matching channel element, stops the read.
                        switch (node1.Name)
                        {
                            case "ChannelName":
                                ht.Add("ChannelName", node1.InnerText);
                                break;

                            case "ChannelLocation":

                                ht.Add("ChannelLocation", node1.InnerText);
                                break;

                            case "VideoSource":

                                ht.Add("VideoSource", node1.InnerText);
                                break;

                            case "AudioSource":

                                ht.Add("AudioSource", node1.InnerText);
                                break;

                            case "FileLocation":

                                ht.Add("FileLocation", node1.InnerText);
                                break;

                            case "AudioCapture":

                                ht.Add("AudioCapture", node1.InnerText);
                                break;

                            case "VideoCapture":

                                ht.Add("VideoCapture", node1.InnerText);
                                break;

                            case "MapDrive":

                                ht.Add("MapDrive", node1.InnerText);
                                break;

                            case "NovelLoggerIP":

                                ht.Add("NovelLoggerIP", node1.InnerText);
                                break;
                        }
                    }
                }
            }

            return ht;
        }
    }
}
