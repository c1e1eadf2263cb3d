/*
 * Backs a settings dialog with three pages chosen from the left-hand buttons: capture devices and
 * channel details kept in setting.xml beside the executable, key-to-text assignments kept in
 * FunctionKey.xml, and user accounts kept in the tb_UserMast table reached through
 * PublicModule.thisConnection. On Load the form lists the DirectShow video and audio input devices
 * into four pairs of combo boxes, then reads each XML section into the controls and records the
 * device names it loaded, so that a later save raises a channel's Change flag only when the chosen
 * device differs from that name. Function-key rows are numbered through the shared Count field,
 * which both loading and assigning advance. Every XML helper reloads its file from disk and writes
 * it back itself, and every database handler opens the shared connection and closes it in a
 * finally block, so that connection must be closed between handlers.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using DirectShowLib;

using System.Runtime.InteropServices;
using System.Data.SqlClient;


namespace LiveEditor
{
    /// <summary>
    /// Summary description for Setting.
    /// </summary>
    public class Setting : System.Windows.Forms.Form
    {        
        private System.Windows.Forms.Panel PanelLeft;
        /// <summary>
        /// The three panels PanelAudioVideo, PanelFunctionkey and LoginRegistor are all docked to
        /// fill the area right of PanelLeft, so they overlap completely; each menu handler shows
        /// one and hides the other two, and visibility alone decides which page the user sees.
        /// </summary>
        private System.Windows.Forms.Panel PanelAudioVideo;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnFKSetting;
        private System.Windows.Forms.Button btnAVSetting;
        private System.Windows.Forms.GroupBox gbMaster1;
        /// <summary>
        /// The combo boxes and text boxes numbered 1 to 4 pair with the XML sections MASTER1,
        /// MASTER2, ISO1 and ISO2 in that order, as both the load and the save switches map them;
        /// keep that numbering when adding a channel field, or load and save will disagree.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbAudio1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cmbVideo1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox gbIso1;
        private System.Windows.Forms.ComboBox cmbAudio2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cmbVideo2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox gbIso2;
        private System.Windows.Forms.ComboBox cmbAudio4;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox cmbVideo4;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.GroupBox gbMaster2;
        private System.Windows.Forms.ComboBox cmbAudio3;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox cmbVideo3;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtLocation4;
        private System.Windows.Forms.TextBox txtChennals4;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox txtLocation3;
        private System.Windows.Forms.TextBox txtChennals3;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox txtLocation2;
        private System.Windows.Forms.TextBox txtChennals2;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox txtLocation1;
        private System.Windows.Forms.TextBox txtChennals1;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label9;        
        private System.Windows.Forms.Panel PanelFunctionkey;        
        /// <summary>
        /// Shows one row per assigned key, with columns S.No., the key in display form such as
        /// Control+A, and the assigned text; the key column is read back by btnDelete_Click to find
        /// the element to remove.
        /// </summary>
        private System.Windows.Forms.ListView LVFunctionKey;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnFunctClose;
        private System.Windows.Forms.Button btnAssign;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.TextBox txtKeyValue;
        private System.Windows.Forms.ComboBox cmbFunctionKey;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Panel LoginRegistor;
        private System.Windows.Forms.Button btn_RClose;
        private System.Windows.Forms.Button btn_RSave;
        private System.Windows.Forms.Button btn_RDelete;
        private System.Windows.Forms.Button btn_REdit;
        /// <summary>
        /// Each row mirrors one tb_UserMast record: column 0 holds User_Code, which the delete and
        /// double-click handlers read back as the record key, and columns 1 to 6 follow the order
        /// of the SELECT in UserRight_Load.
        /// </summary>
        private System.Windows.Forms.ListView lv_Registor;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ComboBox cb_Rights;
        private System.Windows.Forms.TextBox txt_Address;
        private System.Windows.Forms.TextBox txt_Password;
        private System.Windows.Forms.TextBox txt_LoginName;
        private System.Windows.Forms.TextBox txt_LastName;
        private System.Windows.Forms.Label lbl_Firstname;
        private System.Windows.Forms.TextBox txt_FirstName;
        private System.Windows.Forms.Label lbl_Lastname;
        private System.Windows.Forms.Label lbl_UserRights;
        private System.Windows.Forms.Label lbl_Loginname;
        private System.Windows.Forms.Label lbl_Address;
        private System.Windows.Forms.Label lbl_Password;
        private System.Windows.Forms.Button btn_UserRight;
        /// <summary>
        /// The four boxes txtip1 to txtip4 each hold one dot-separated part of NovelLoggerIP, at
        /// most three characters each; save joins them with dots and load splits on dots, with no
        /// check that a part is numeric.
        /// </summary>
        private System.Windows.Forms.TextBox txtip4;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.TextBox txtip3;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.TextBox txtip2;
        private System.Windows.Forms.TextBox txtip1;
        private System.Windows.Forms.Label label19;
        /// <summary>
        /// Round-trips the MapDrive element of setting.xml; on load its text is also copied into
        /// PublicModule.MapDrive_Name.
        /// </summary>
        private System.Windows.Forms.TextBox txt_MapDrive;
        private System.Windows.Forms.Label lbl_NetworkDrive;


        /// <summary>
        /// Supplies thisConnection for every user-account query and receives MapDrive_Name and
        /// LoggerIP_Address when setting.xml is read; each Setting form creates its own instance
        /// here, so those values land on this form's instance.
        /// </summary>
        public ComModules PublicModule = new ComModules();
        
        /// <summary>
        /// Obtained through an 'as' cast, so it is null if the created FilterGraph does not expose
        /// IFilterGraph2, and Dispose then has nothing to release.
        /// </summary>
        private IFilterGraph2 m_FilterGraph = null;

        /// <summary>
        /// Next S.No. for the function-key list. It starts at 1, is shared by LoadFunctionKey and
        /// btnAssign_Click, and is never reset or reduced here, so numbers keep rising across loads
        /// and are not reused after a delete.
        /// </summary>
        int Count = 1;

        /// <summary>
        /// Device names read from setting.xml at load for each of the four channels, kept even when
        /// the name matches no listed device. FunSaveSetting compares the current combo text with
        /// them to decide whether to set that channel's Change flag; save does not update them, so
        /// a second save in the same session compares against the load-time names again.
        /// </summary>
        string VideoCard1 = "";
        string VideoCard2 = "";
        string VideoCard3 = "";
        string VideoCard4 = "";
        string AudioCard1 = "";
        string AudioCard2 = "";
        string AudioCard3 = "";
        string AudioCard4 = "";

        /// <summary>
        /// User_Code of the row last double-clicked in lv_Registor, used in the WHERE clause of
        /// btn_REdit_Click. It stays 0 until a row is double-clicked and is not cleared after an
        /// update.
        /// </summary>
        int EditUserCode = 0;
        /// <summary>
        /// Stored password value of that same row, taken from the row's Tag when it is
        /// double-clicked.
        /// </summary>
        string EditPassword = "";

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Builds the controls, then sets FunSetting.Enable to false; within this form only
        /// btnAssign_Click sets it back to true, so during this form's lifetime the flag turns true
        /// here only through a key assignment.
        /// </summary>
        public Setting()
        {
            InitializeComponent();

            FunSetting.Enable = false;
        }

        /// <summary>
        /// Closes without saving; audio/video edits made since the last Save stay only in the
        /// controls and are lost.
        /// </summary>
        private void btnClose_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Runs each time the form is shown. It starts on the audio/video page, prepares the
        /// function-key list, fills the device combos, loads the XML settings and key assignments,
        /// sets up the user list and the rights choices, and finally sets TopMost, which
        /// Setting_FormClosing clears.
        /// </summary>
        private void Setting_Load(object sender, System.EventArgs e)
        {
            btnSave.Enabled = true;
            PanelAudioVideo.Visible = true;
            PanelFunctionkey.Visible = false;
            LoginRegistor.Visible = false;

            #region FunctionKey - LoadSetting
            // Grid lines, details view and full-row selection make the three columns added below
            // read as a table, and multi-select lets btnDelete_Click remove several keys at once;
            // the list is emptied before LoadFunctionKey refills it.
            LVFunctionKey.GridLines = true;
            LVFunctionKey.View = View.Details;

            LVFunctionKey.MultiSelect = true;
            LVFunctionKey.FullRowSelect = true;
            LVFunctionKey.GridLines = true;
            LVFunctionKey.Items.Clear();

            txtKeyValue.Text = "";
            // Selects the first designer item, F1, so an assignment never starts from an empty
            // key; this needs the designer's item list to be non-empty, or setting index 0 throws
            // ArgumentOutOfRangeException.
            cmbFunctionKey.SelectedIndex = 0;

            // Column widths are in pixels: the serial number, the key in its display form such as
            // Control+A, and the assigned text.
            LVFunctionKey.Columns.Add("S.No.", 60);
            LVFunctionKey.Columns.Add("Key Name", 160);
            LVFunctionKey.Columns.Add("Value Assign", 500);
            #endregion

            // One graph per form: Load runs again on each ShowDialog, and Dispose releases it.
            if (m_FilterGraph == null)
                m_FilterGraph = new FilterGraph() as IFilterGraph2;
            
            // All eight combos are cleared before listing devices so their lists hold exactly the
            // devices present now, even when Load runs again.
            cmbVideo1.Items.Clear();
            cmbAudio1.Items.Clear();
            cmbVideo2.Items.Clear();
            cmbAudio2.Items.Clear();
            cmbVideo3.Items.Clear();
            cmbAudio3.Items.Clear();
            cmbVideo4.Items.Clear();
            cmbAudio4.Items.Clear();


            // Each video device name goes into all four video combos in the same order, so index n
            // names the same device in every combo. When two devices share a name, FindStringExact
            // later matches the first of them.
            DsDevice[] vCapDevices;
            vCapDevices = DsDevice.GetDevicesOfCat(FilterCategory.VideoInputDevice);

            for (int i=0; i<vCapDevices.Length; i++)
            {
                cmbVideo1.Items.Add(vCapDevices[i].Name);
                cmbVideo2.Items.Add(vCapDevices[i].Name);
                cmbVideo3.Items.Add(vCapDevices[i].Name);
                cmbVideo4.Items.Add(vCapDevices[i].Name);
            }
                        
            DsDevice[] aCapDevices;
            // Audio input devices are listed the same way into the four audio combos. With no
            // devices of a kind, the loop adds nothing and every saved device lookup for that kind
            // finds no match.
            aCapDevices = DsDevice.GetDevicesOfCat(FilterCategory.AudioInputDevice);
            for (int i=0; i<aCapDevices.Length; i++)
            {
                cmbAudio1.Items.Add(aCapDevices[i].Name);
                cmbAudio2.Items.Add(aCapDevices[i].Name);
                cmbAudio3.Items.Add(aCapDevices[i].Name);
                cmbAudio4.Items.Add(aCapDevices[i].Name);
            }

            // These calls must follow the device listing because FunLoadSetting selects entries
            // with FindStringExact, which searches only items already present. Each call reopens
            // setting.xml; a missing file leaves the designer defaults, such as the map drive
            // text, in place. Example: a saved VideoSource naming a device no longer attached
            // gives index -1, so cmbVideo1 shows nothing while VideoCard1 still holds the old
            // name, and the next save sets Master1AVCard.Change.
            FunLoadSetting("MASTER1");
            FunLoadSetting("MASTER2");
            FunLoadSetting("ISO1");
            FunLoadSetting("ISO2");
            // MAP matches none of the channel branches in FunLoadSetting, so only its MapDrive and
            // NovelLoggerIP children take effect.
            FunLoadSetting("MAP");

            // Adds one row per child of each Function element in FunctionKey.xml, numbered from
            // the current Count.
            LoadFunctionKey("Function");

            #region UserRight_LoadSetting

            // The user list columns follow the SELECT order in UserRight_Load; the list stays
            // empty until the User Rights button loads it.
            lv_Registor.GridLines = true;
            lv_Registor.View = View.Details;

            lv_Registor.Columns.Add("S.No", 50);
            lv_Registor.Columns.Add("First Name", 150);
            lv_Registor.Columns.Add("Last Name", 150);
            lv_Registor.Columns.Add("Login Name", 100);
            lv_Registor.Columns.Add("Password", 75);
            lv_Registor.Columns.Add("Address", 200);
            lv_Registor.Columns.Add("User Rights", 100);

            lv_Registor.MultiSelect = true;
            lv_Registor.FullRowSelect = true;

            cb_Rights.Items.Clear();

            // Index order matters: btn_RSave_Click and btn_REdit_Click store
            // cb_Rights.SelectedIndex as User_RightID, so Meta Logger is stored as 0 and
            // Administrator as 3, while the double-click handler finds the entry again by its text
            // in the User Rights column.
            cb_Rights.Items.Insert(0, "Meta Logger");
            cb_Rights.Items.Insert(1, "Story Editor");
            cb_Rights.Items.Insert(2, "Daily Producer");
            cb_Rights.Items.Insert(3, "Administrator");

            // Only a LoginRight of "3" enables the User Rights page, and "3" is also the index
            // Administrator takes in cb_Rights above; any other value disables the button.
            if (CurRight.LoginRight == "3") { btn_UserRight.Enabled = true; }
            else { btn_UserRight.Enabled = false; }

            #endregion

            // Keeps the dialog above other windows while it is open; Setting_FormClosing sets it
            // back to false.
            TopMost = true;
        }

        /// <summary>
        /// Writes the four channel sections and then the MAP section. Each FunSaveSetting call
        /// saves the file itself, so if one throws, the sections before it are already written and
        /// any Change flags they raised stay set; the catch then reports a generic error without
        /// the exception detail.
        /// </summary>
        private void btnSave_Click(object sender, System.EventArgs e)
        {
            try
            {
                FunSaveSetting("MASTER1");
                FunSaveSetting("MASTER2");
                FunSaveSetting("ISO1");
                FunSaveSetting("ISO2");
                FunSaveSetting("MAP");

                MessageBox.Show("Saved Setting successfully ....!", "Confirmation", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch
            {
                MessageBox.Show("Error on save setting value....!", "Confirmation", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Copies the controls for one section into setting.xml. It loads the file fresh, finds
        /// every element named chan_name, overwrites the text of those children whose names it
        /// recognises, and saves after each matching element. Without the file it does nothing and
        /// throws nothing, so btnSave_Click still reports success. Children are never created, so a
        /// value whose element is absent from the file is not saved.
        /// </summary>
        public void FunSaveSetting(string chan_name)
        {
            string FilePath = Application.StartupPath + "\\setting.xml";

            XmlDocument xmlDoc = new XmlDocument();
            if (File.Exists(FilePath))
            {
                // A malformed file makes Load throw XmlException; from btnSave_Click that is
                // caught and shown as a save error.
                xmlDoc.Load(FilePath);

                XmlElement root = xmlDoc.DocumentElement;
                // GetElementsByTagName searches the whole document, so an element of this name
                // nested at any depth is updated, not only one directly under the root.
                XmlNodeList nodeList = xmlDoc.GetElementsByTagName(chan_name);

                foreach (XmlNode nodeName in nodeList)
                {
                    // Iterates the direct children of the matched element; child names outside the
                    // cases fall to the default branch and keep their text.
                    foreach (XmlNode node in nodeName)
                    {
                        switch (node.Name)
                        {
                            // The if chain picks the text box by section; a section name outside
                            // the four channel names, such as MAP, writes nothing for this child.
                            case "ChannelName":
                                if (chan_name == "MASTER1")
                                {
                                    node.InnerText = txtChennals1.Text;
                                }
                                if (chan_name == "MASTER2")
                                {
                                    node.InnerText = txtChennals2.Text;
                                }
                                if (chan_name == "ISO1")
                                {
                                    node.InnerText = txtChennals3.Text;
                                }
                                if (chan_name == "ISO2")
                                {
                                    node.InnerText = txtChennals4.Text;
                                }
                                break;
                            case "ChannelLocation":
                                if (chan_name == "MASTER1")
                                {
                                    node.InnerText = txtLocation1.Text;
                                }
                                if (chan_name == "MASTER2")
                                {
                                    node.InnerText = txtLocation2.Text;
                                }
                                if (chan_name == "ISO1")
                                {
                                    node.InnerText = txtLocation3.Text;
                                }
                                if (chan_name == "ISO2")
                                {
                                    node.InnerText = txtLocation4.Text;
                                }
                                break;
                            // VideoSource saves the combo's displayed text and compares it with
                            // the name loaded at startup. Example: VideoCard1 loaded as "Cam A"
                            // and the user picks "Cam B", so the texts differ and
                            // Master1AVCard.Change becomes true. This method only ever sets the
                            // flags to true, never back to false.
                            case "VideoSource":
                                if (chan_name == "MASTER1")
                                {
                                    node.InnerText = cmbVideo1.Text;
                                    if (cmbVideo1.Text != VideoCard1)
                                    {
                                        LiveEditor.Master1AVCard.Change = true;
                                    }
                                }
                                if (chan_name == "MASTER2")
                                {
                                    node.InnerText = cmbVideo2.Text;
                                    if (cmbVideo2.Text != VideoCard2)
                                    {
                                        LiveEditor.Master2AVCard.Change = true;
                                    }
                                }
                                if (chan_name == "ISO1")
                                {
                                    node.InnerText = cmbVideo3.Text;
                                    if (cmbVideo3.Text != VideoCard3)
                                    {
                                        LiveEditor.ISO1AVCard.Change = true;
                                    }
                                }
                                if (chan_name == "ISO2")
                                {
                                    node.InnerText = cmbVideo4.Text;
                                    if (cmbVideo4.Text != VideoCard4)
                                    {
                                        LiveEditor.ISO2AVCard.Change = true;
                                    }
                                }
                                break;
                            // AudioSource raises the same per-channel flag as VideoSource, so
                            // changing either the video or the audio device of a channel marks
                            // that channel as changed.
                            case "AudioSource":
                                if (chan_name == "MASTER1")
                                {
                                    node.InnerText = cmbAudio1.Text;
                                    if (cmbAudio1.Text != AudioCard1)
                                    {
                                        LiveEditor.Master1AVCard.Change = true;
                                    }
                                }
                                if (chan_name == "MASTER2")
                                {
                                    node.InnerText = cmbAudio2.Text;
                                    if (cmbAudio2.Text != AudioCard2)
                                    {
                                        LiveEditor.Master2AVCard.Change = true;
                                    }
                                }
                                if (chan_name == "ISO1")
                                {
                                    node.InnerText = cmbAudio3.Text;
                                    if (cmbAudio3.Text != AudioCard3)
                                    {
                                        LiveEditor.ISO1AVCard.Change = true;
                                    }
                                }
                                if (chan_name == "ISO2")
                                {
                                    node.InnerText = cmbAudio4.Text;
                                    if (cmbAudio4.Text != AudioCard4)
                                    {
                                        LiveEditor.ISO2AVCard.Change = true;
                                    }
                                }
                                break;
                            // MapDrive and NovelLoggerIP are written whatever chan_name is, so
                            // they apply in any section that contains them, not only in MAP.
                            case "MapDrive":
                                node.InnerText = txt_MapDrive.Text;
                                break;
                            case "NovelLoggerIP":
                                // Joins the four boxes with dots without validation: boxes holding
                                // a, b, c and d give "a.b.c.d"; an empty third box gives "a.b..d",
                                // which still splits into four parts on load.
                                node.InnerText = txtip1.Text + "." + txtip2.Text + "." + txtip3.Text + "." + txtip4.Text;
                                break;
                            default:
                                break;
                        }
                    }
                    // Saving inside the outer loop writes the file once per matching element; with
                    // a single element per section that is one write per call.
                    xmlDoc.Save(FilePath);
                }
            }
        }

        /// <summary>
        /// Appends one element for the chosen key under /Setting/Function of FunctionKey.xml, named
        /// from the combo text with '+' turned into '_' because '+' is not allowed in an XML
        /// element name: Control+A becomes Control_A, which LoadFunctionKey maps back. The path is
        /// fixed to /Setting/Function whatever chan_name holds.
        /// </summary>
        public void SaveFunctionKey(string chan_name)
        {
            string FilePath = Application.StartupPath + "\\FunctionKey.xml";

            XmlDocument xmlDoc = new XmlDocument();
            if (File.Exists(FilePath))
            {
                xmlDoc.Load(FilePath);

                // SelectSingleNode returns null when the file lacks a Setting root with a Function
                // child, and AppendChild on it then throws NullReferenceException, which
                // btnAssign_Click does not catch.
                XmlNode parentNode = xmlDoc.SelectSingleNode("/Setting/Function");

                // There is no check for an existing element: assigning the same key twice appends
                // a second element, and both appear in the list on the next load.
                XmlNode childNode = xmlDoc.CreateNode(XmlNodeType.Element, cmbFunctionKey.Text.Replace("+", "_"), null);
                childNode.InnerText = txtKeyValue.Text;
                parentNode.AppendChild(childNode);      

                xmlDoc.Save(FilePath);
            }
        }

        /// <summary>
        /// Removes the first element at /Setting/Function/KeyName, where KeyName is already in
        /// element form such as Control_A. If none matches, the file is still rewritten unchanged;
        /// if a key was assigned twice, one call removes only the first copy.
        /// </summary>
        public void DeleteFunctionKey(string chan_name , string KeyName)
        {
            string FilePath = Application.StartupPath + "\\FunctionKey.xml";

            XmlDocument xmlDoc = new XmlDocument();
            if (File.Exists(FilePath))
            {
                xmlDoc.Load(FilePath);
                
                // KeyName goes straight into the XPath, so it must be a valid name step; the names
                // built from the designer's key list are.
                XmlNode node = xmlDoc.SelectSingleNode("/Setting/Function/" + KeyName);

                if (node != null)
                {
                    node.ParentNode.RemoveChild(node);
                }

                xmlDoc.Save(FilePath);
            }
        }

        /// <summary>
        /// Mirror of FunSaveSetting: it reads each recognised child of the elements named chan_name
        /// into the matching control, records the device names for the later change test, and
        /// copies MapDrive and NovelLoggerIP into PublicModule. A missing file leaves every control
        /// at its current value.
        /// </summary>
        public void FunLoadSetting(string chan_name)
        {
            string FilePath = Application.StartupPath + "\\setting.xml";

            XmlDocument xmlDoc = new XmlDocument();
            if (File.Exists(FilePath))
            {
                // A malformed setting.xml makes Load throw here, and Setting_Load does not catch
                // it.
                xmlDoc.Load(FilePath);

                XmlElement root = xmlDoc.DocumentElement;
                XmlNodeList nodeList = xmlDoc.GetElementsByTagName(chan_name);

                foreach (XmlNode nodeName in nodeList)
                {
                    foreach (XmlNode node in nodeName)
                    {
                        switch (node.Name)
                        {
                            case "ChannelName":
                                if (chan_name == "MASTER1")
                                {
                                    txtChennals1.Text = node.InnerText;
                                }
                                if (chan_name == "MASTER2")
                                {
                                    txtChennals2.Text = node.InnerText;
                                }
                                if (chan_name == "ISO1")
                                {
                                    txtChennals3.Text = node.InnerText;
                                }
                                if (chan_name == "ISO2")
                                {
                                    txtChennals4.Text = node.InnerText;
                                }
                                break;
                            case "ChannelLocation":
                                if (chan_name == "MASTER1")
                                {
                                    txtLocation1.Text = node.InnerText;
                                }
                                if (chan_name == "MASTER2")
                                {
                                    txtLocation2.Text = node.InnerText;
                                }
                                if (chan_name == "ISO1")
                                {
                                    txtLocation3.Text = node.InnerText;
                                }
                                if (chan_name == "ISO2")
                                {
                                    txtLocation4.Text = node.InnerText;
                                }
                                break;
                            case "VideoSource":
                                if (chan_name == "MASTER1")
                                {
                                    // FindStringExact ignores case and returns -1 when no item
                                    // matches, which leaves nothing selected; VideoCard1 keeps the
                                    // file's text either way. Example: the file says "cam a" and
                                    // the device is listed as "Cam A", so the combo shows "Cam A",
                                    // which differs from VideoCard1 and counts as a change on the
                                    // next save.
                                    cmbVideo1.SelectedIndex = cmbVideo1.FindStringExact(node.InnerText);
                                    VideoCard1 = node.InnerText;
                                }
                                if (chan_name == "MASTER2")
                                {
                                    cmbVideo2.SelectedIndex = cmbVideo2.FindStringExact(node.InnerText);
                                    VideoCard2 = node.InnerText;
                                }
                                if (chan_name == "ISO1")
                                {
                                    cmbVideo3.SelectedIndex = cmbVideo3.FindStringExact(node.InnerText);
                                    VideoCard3 = node.InnerText;
                                }
                                if (chan_name == "ISO2")
                                {
                                    cmbVideo4.SelectedIndex = cmbVideo4.FindStringExact(node.InnerText);
                                    VideoCard4 = node.InnerText;
                                }
                                break;

                            case "AudioSource":
                                if (chan_name == "MASTER1")
                                {

                                    // Audio sources follow the same rule as video: the selection
                                    // comes from the current device list, the recorded name from
                                    // the file.
                                    cmbAudio1.SelectedIndex = cmbAudio1.FindStringExact(node.InnerText);
                                    AudioCard1 = node.InnerText;

                                }
                                if (chan_name == "MASTER2")
                                {
                                    cmbAudio2.SelectedIndex = cmbAudio2.FindStringExact(node.InnerText);
                                    AudioCard2 = node.InnerText;
                                }
                                if (chan_name == "ISO1")
                                {
                                    cmbAudio3.SelectedIndex = cmbAudio3.FindStringExact(node.InnerText);
                                    AudioCard3 = node.InnerText;
                                }
                                if (chan_name == "ISO2")
                                {
                                    cmbAudio4.SelectedIndex = cmbAudio4.FindStringExact(node.InnerText);
                                    AudioCard4 = node.InnerText;
                                }
                                break;
                            case "MapDrive":
                                // Besides filling the text box, the drive letter goes into
                                // PublicModule, so PublicModule holds the file's value even if the
                                // user edits the box and closes without saving.
                                txt_MapDrive.Text = node.InnerText;
                                PublicModule.MapDrive_Name = node.InnerText;
                                break;
                            case "NovelLoggerIP":
                                #region IP Address Separation
                                // Splits the stored value on dots into the four boxes. A value
                                // with fewer than four parts throws IndexOutOfRangeException,
                                // which escapes Setting_Load; parts beyond the fourth do not reach
                                // the boxes, though PublicModule still receives the whole string.
                                string[] parts = node.InnerText.Split('.');

                                txtip1.Text = parts[0];
                                txtip2.Text = parts[1];
                                txtip3.Text = parts[2];
                                txtip4.Text = parts[3];
                                #endregion

                                PublicModule.LoggerIP_Address = node.InnerText;
                                break;
                            default:
                                break;
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Reads FunctionKey.xml and adds a list row for every recognised child of each element
        /// named chan_name. The element name is turned back into display form, for example
        /// Control_5 into Control+5, and the row number is taken from Count.
        /// </summary>
        public void LoadFunctionKey(string chan_name)
        {
            string FilePath = Application.StartupPath + "\\FunctionKey.xml";

            XmlDocument xmlDoc = new XmlDocument();
            if (File.Exists(FilePath))
            {
                xmlDoc.Load(FilePath);

                XmlElement root = xmlDoc.DocumentElement;
                XmlNodeList nodeList = xmlDoc.GetElementsByTagName(chan_name);

                foreach (XmlNode nodeName in nodeList)
                {
                    foreach (XmlNode node in nodeName)
                    {
                        // The switch recognises F1 to F12, Control_0 to Control_9, Control_A to
                        // Control_Z and Alt_A to Alt_Z; any other child name adds no row. Each
                        // case also checks chan_name, so a call with a name other than Function
                        // adds nothing.
                        switch (node.Name)
                        {
                            case "F1":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("F1");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "F2":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("F2");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "F3":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("F3");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "F4":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("F4");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "F5":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("F5");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "F6":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("F6");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "F7":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("F7");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "F8":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("F8");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "F9":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("F9");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "F10":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("F10");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "F11":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("F11");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "F12":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("F12");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Control_0":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Control+0");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Control_1":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Control+1");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Control_2":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Control+2");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Control_3":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Control+3");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Control_4":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Control+4");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Control_5":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Control+5");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Control_6":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Control+6");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Control_7":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Control+7");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Control_8":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Control+8");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Control_9":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Control+9");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Control_A":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Control+A");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Control_B":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Control+B");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Control_C":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Control+C");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Control_D":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Control+D");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Control_E":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Control+E");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Control_F":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Control+F");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Control_G":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Control+G");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Control_H":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Control+H");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Control_I":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Control+I");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Control_J":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Control+J");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Control_K":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Control+K");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Control_L":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Control+L");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Control_M":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Control+M");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Control_N":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Control+N");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Control_O":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Control+O");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Control_P":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Control+P");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Control_Q":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Control+Q");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Control_R":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Control+R");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Control_S":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Control+S");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Control_T":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Control+T");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Control_U":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Control+U");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Control_V":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Control+V");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Control_W":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Control+W");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Control_X":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Control+X");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Control_Y":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Control+Y");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Control_Z":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Control+Z");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Alt_A":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Alt+A");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Alt_B":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Alt+B");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Alt_C":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Alt+C");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Alt_D":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Alt+D");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Alt_E":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Alt+E");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Alt_F":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Alt+F");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Alt_G":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Alt+G");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Alt_H":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Alt+H");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Alt_I":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Alt+I");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Alt_J":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Alt+J");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Alt_K":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Alt+K");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Alt_L":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Alt+L");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Alt_M":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Alt+M");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Alt_N":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Alt+N");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Alt_O":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Alt+O");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Alt_P":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Alt+P");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Alt_Q":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Alt+Q");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Alt_R":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Alt+R");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Alt_S":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Alt+S");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Alt_T":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Alt+T");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Alt_U":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Alt+U");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Alt_V":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Alt+V");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Alt_W":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Alt+W");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Alt_X":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Alt+X");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Alt_Y":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Alt+Y");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            case "Alt_Z":
                                if (chan_name == "Function")
                                {
                                    ListViewItem item1 = new ListViewItem(Count.ToString());
                                    item1.SubItems.Add("Alt+Z");
                                    item1.SubItems.Add(node.InnerText);
                                    LVFunctionKey.Items.Add(item1);
                                }
                                break;
                            default:
                                break;
                        }

                        // Count advances for every child node, recognised or not, so numbering can
                        // skip: children F1, Extra, F3 with Count starting at 1 give rows numbered
                        // 1 and 3.
                        Count++;
                    }
                }
            }
        }

        /// <summary>
        /// Shows the audio/video page and hides the other two; the device lists and values are not
        /// reloaded, so unsaved edits remain visible.
        /// </summary>
        private void btnAVSetting_Click(object sender, System.EventArgs e)
        {
            PanelAudioVideo.Visible = true;
            PanelFunctionkey.Visible = false;
            LoginRegistor.Visible = false;
        }

        /// <summary>
        /// Shows the function-key page; its list already holds the rows added at load and by
        /// Assign.
        /// </summary>
        private void btnFKSetting_Click(object sender, System.EventArgs e)
        {
            PanelFunctionkey.Visible = true;
            PanelAudioVideo.Visible = false;
            LoginRegistor.Visible = false;
        }

        /// <summary>
        /// Closes the dialog; key assignments need no separate save because Assign and Delete write
        /// FunctionKey.xml at once.
        /// </summary>
        private void btnFunctClose_Click(object sender, System.EventArgs e)
        {            
            Close();
        }

        /// <summary>
        /// Adds the row to the list before writing the file, so when SaveFunctionKey finds no file
        /// the row appears but nothing is stored, and when it throws the row stays while Count and
        /// the inputs are not reset. The list shows the trimmed value while the file receives the
        /// text as typed.
        /// </summary>
        private void btnAssign_Click(object sender, System.EventArgs e)
        {
            #region Save FunctionKey

            // Sets the list font to regular style, creating a new Font object on each assignment.
            LVFunctionKey.Font = new System.Drawing.Font(LVFunctionKey.Font, System.Drawing.FontStyle.Regular);
            {
                ListViewItem item1 = new ListViewItem(Count.ToString());
                item1.SubItems.Add(cmbFunctionKey.Text);
                item1.SubItems.Add(txtKeyValue.Text.Trim());
                LVFunctionKey.Items.Add(item1);

                SaveFunctionKey("Function");
                // On a completed write the inputs return to F1 and empty text for the next
                // assignment, and Count moves on so the next row gets a new number.
                cmbFunctionKey.SelectedIndex = 0;
                txtKeyValue.Text = "";
                Count++;
                // Set once SaveFunctionKey returns, which also happens when FunctionKey.xml is
                // absent and nothing was written.
                FunSetting.Enable = true;
            }  
            #endregion
        }

        private void btnDelete_Click(object sender, System.EventArgs e)
        {
            #region Delete FunctionKey

            // Deletes every selected row after one confirmation. Each selected row causes its own
            // load and save of FunctionKey.xml, and the remaining rows keep their numbers.
            if (LVFunctionKey.SelectedIndices.Count > 0)
            {
                DialogResult ret = MessageBox.Show("Are you sure you want to delete?", "Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (ret == DialogResult.Yes)
                {

                    foreach (ListViewItem each in LVFunctionKey.Items)
                    {
                        if (each.Selected)
                        {
                            // Column 1 holds the key as displayed, e.g. Alt+K, so the Replace
                            // below gives Alt_K, the element name SaveFunctionKey created.
                            string keyName = each.SubItems[1].Text;

                            LVFunctionKey.Items.Remove(each);
                            DeleteFunctionKey("Function", keyName.Replace("+", "_"));
                        }
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Shows the user page and reloads it from the database each time it is opened; the button
        /// is enabled only for a LoginRight of "3", as set in Setting_Load.
        /// </summary>
        private void btn_UserRight_Click(object sender, System.EventArgs e)
        {
            PanelFunctionkey.Visible = false;
            PanelAudioVideo.Visible = false;
            LoginRegistor.Visible = true;

            UserRight_Load();
        }
        /// <summary>
        /// Replaces the list with every tb_UserMast row. The connection is opened outside the try,
        /// so an Open failure skips the finally and throws to the caller; Open also throws if
        /// thisConnection is already open.
        /// </summary>
        private void UserRight_Load()
        {
            // Columns are read by position, so the order of this select list must match the reader
            // indexes below and the list columns made in Setting_Load.
            String strSQLQuery = "Select User_Code,User_Firstname,User_Lastname,User_Loginname,User_Password,User_Address,User_Righ from tb_UserMast";
            PublicModule.thisConnection.Open();

            SqlCommand cmd = new SqlCommand(strSQLQuery, PublicModule.thisConnection);
            try
            {
                SqlDataReader reader = cmd.ExecuteReader();
                // The list is cleared only after ExecuteReader succeeds, so a failed query leaves
                // the previous rows on screen.
                lv_Registor.Items.Clear();

                while (reader.Read())
                {
                    // GetInt32 requires User_Code to be an int column, and GetString requires the
                    // other columns to be non-null strings; its text becomes the row's first
                    // column and the key for delete and edit.
                    ListViewItem item = new ListViewItem(reader.GetInt32(0).ToString());
                    item.SubItems.Add(reader.GetString(1));         //  1
                    item.SubItems.Add(reader.GetString(2));         //  2
                    item.SubItems.Add(reader.GetString(3));         //  3
                    // The password is stored as a salted hash: the list shows none, and the
                    // hash is kept in Tag for an edit that leaves the password empty.
                    item.SubItems.Add("");                          //  4
                    item.Tag = reader.GetString(4);
                    item.SubItems.Add(reader.GetString(5));         //  5
                    item.SubItems.Add(reader.GetString(6));         //  6
                    lv_Registor.Items.Add(item);
                }

                // The reader is closed before the finally closes the connection; if a read throws,
                // closing the connection in the finally ends the reader with it.
                reader.Close();
            }
            finally
            {
                // Closing here on every path lets the next handler open the shared connection
                // again.
                PublicModule.thisConnection.Close();
                cmd.Dispose();
            }
        }
        /// <summary>
        /// Deletes each selected user after one confirmation, with its own open, command and close
        /// per row. If a delete throws, the rows already handled are gone from both table and list,
        /// while the failing row and those after it stay.
        /// </summary>
        private void btn_RDelete_Click(object sender, System.EventArgs e)
        {
            if (lv_Registor.SelectedIndices.Count > 0)
            {
                DialogResult ret = MessageBox.Show("Are you sure you want to delete?", "Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (ret == DialogResult.Yes)
                {
                    foreach (ListViewItem each in lv_Registor.Items)
                    {
                        if (each.Selected)
                        {
                            // Column 0 holds User_Code as UserRight_Load wrote it; it is passed as
                            // a parameter rather than joined into the SQL text.
                            string UserCode = each.SubItems[0].Text;
                            
                            string Query = "delete from tb_UserMast where User_Code = @UserCode";
                            PublicModule.thisConnection.Open();
                            SqlCommand cmd = new SqlCommand(Query, PublicModule.thisConnection);
                            cmd.Parameters.AddWithValue("@UserCode", UserCode);
                            try
                            {
                                cmd.ExecuteNonQuery();
                            }
                            finally
                            {
                                // Closed before the next selected row is handled, since each
                                // iteration opens the connection afresh.
                                PublicModule.thisConnection.Close();
                                cmd.Dispose();
                            }

                            // The row leaves the list only once it has left the database.
                            lv_Registor.Items.Remove(each);
                        }
                    }
                }
            }
        }

        private void btn_RClose_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Loads a selected row into the edit fields and switches to edit mode: Save and Delete are
        /// disabled and Update enabled until an update resets them. The password box is emptied and
        /// the stored value kept aside, so leaving it empty keeps the current password.
        /// </summary>
        private void lv_Registor_DoubleClick(object sender, System.EventArgs e)
        {
            if (lv_Registor.SelectedItems.Count > 0)
            {
                // SelectedItems[0] is the first selected row in list order; when several are
                // selected, only that one is edited.
                ListViewItem item = lv_Registor.SelectedItems[0];
                txt_FirstName.Text = item.SubItems[1].Text;
                txt_LastName.Text = item.SubItems[2].Text;
                txt_LoginName.Text = item.SubItems[3].Text;
                txt_Password.Text = string.Empty;
                EditPassword = (string)item.Tag;
                txt_Address.Text = item.SubItems[5].Text;
                // The rights text is matched exactly after trimming; a text not among the four
                // entries gives index -1 and nothing selected.
                cb_Rights.SelectedIndex = cb_Rights.FindStringExact(item.SubItems[6].Text.Trim());

                btn_RSave.Enabled = false;
                btn_RDelete.Enabled = false;
                btn_REdit.Enabled = true;

                // Convert.ToInt32 parses the text UserRight_Load wrote from User_Code.
                EditUserCode = Convert.ToInt32(item.SubItems[0].Text);

            }
            else
            {
                // With no selection the fields are cleared, the first rights entry is selected and
                // all three buttons are enabled.
                txt_FirstName.Text = string.Empty;
                txt_LastName.Text = string.Empty;
                txt_LoginName.Text = string.Empty;
                txt_Password.Text = string.Empty;
                txt_Address.Text = string.Empty;
                cb_Rights.SelectedIndex = 0;

                btn_RSave.Enabled = true;
                btn_RDelete.Enabled = true;
                btn_REdit.Enabled = true;
            }
        }

        /// <summary>
        /// Writes the edit fields back to the row chosen by EditUserCode after confirmation.
        /// User_Righ gets the combo text and User_RightID its index as text, e.g. Daily Producer
        /// gives "2". If Open or the update throws, the exception leaves the handler before the
        /// fields are cleared; on success the form returns to add mode and the list is reloaded.
        /// </summary>
        private void btn_REdit_Click(object sender, System.EventArgs e)
        {
            DialogResult result = MessageBox.Show("Are you sure you want to Update?", "Update", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result == DialogResult.Yes)
            {
                String Query = "UPDATE tb_UserMast SET " +
                    "User_Firstname = @FirstName," +
                    "User_Lastname = @LastName," +
                    "User_Loginname = @LoginName," +
                    "User_Password = @Password," +
                    "User_Address = @Address," +
                    "User_Righ = @Right," +
                    "User_RightID = @RightID " +
                    "WHERE User_Code = @UserCode";
                PublicModule.thisConnection.Open();

                SqlCommand cmd = new SqlCommand(Query, PublicModule.thisConnection);
                cmd.Parameters.AddWithValue("@FirstName", txt_FirstName.Text);
                cmd.Parameters.AddWithValue("@LastName", txt_LastName.Text);
                cmd.Parameters.AddWithValue("@LoginName", txt_LoginName.Text);
                // A password left empty keeps the stored hash; a typed one is hashed.
                cmd.Parameters.AddWithValue("@Password", txt_Password.Text == "" ? EditPassword : FrmLogin.HashPassword(txt_Password.Text));
                cmd.Parameters.AddWithValue("@Address", txt_Address.Text);
                cmd.Parameters.AddWithValue("@Right", cb_Rights.Text);
                cmd.Parameters.AddWithValue("@RightID", cb_Rights.SelectedIndex.ToString());
                // Before any double-click EditUserCode is 0, and the statement then updates only
                // rows whose User_Code is 0.
                cmd.Parameters.AddWithValue("@UserCode", EditUserCode);
                try
                {
                    cmd.ExecuteNonQuery();
                }
                finally
                {
                    // Closing in the finally frees the shared connection even when the update
                    // throws.
                    PublicModule.thisConnection.Close();
                    cmd.Dispose();
                }

                txt_FirstName.Text = string.Empty;
                txt_LastName.Text = string.Empty;
                txt_LoginName.Text = string.Empty;
                txt_Password.Text = string.Empty;
                txt_Address.Text = string.Empty;
                cb_Rights.SelectedIndex = 0;

                btn_RSave.Enabled = true;
                btn_RDelete.Enabled = true;
                btn_REdit.Enabled = false;
                // Reloading from the table shows the stored result rather than the typed fields.
                UserRight_Load();
            }
        }

        /// <summary>
        /// Inserts a new user from the fields as entered, without supplying User_Code, and hashes
        /// whatever the password box holds, including empty text. On success it clears the fields,
        /// reloads the list and confirms; an exception from Open or the insert leaves the fields as
        /// typed.
        /// </summary>
        private void btn_RSave_Click(object sender, System.EventArgs e)
        {
            String Query = "INSERT INTO tb_UserMast (User_Firstname,User_Lastname,User_Loginname,User_Password,User_Address,User_Righ,User_RightID) VALUES (@FirstName,@LastName,@LoginName,@Password,@Address,@Right,@RightID)";
            PublicModule.thisConnection.Open();

            SqlCommand cmd = new SqlCommand(Query, PublicModule.thisConnection);
            cmd.Parameters.AddWithValue("@FirstName", txt_FirstName.Text);
            cmd.Parameters.AddWithValue("@LastName", txt_LastName.Text);
            cmd.Parameters.AddWithValue("@LoginName", txt_LoginName.Text);
            cmd.Parameters.AddWithValue("@Password", FrmLogin.HashPassword(txt_Password.Text));
            cmd.Parameters.AddWithValue("@Address", txt_Address.Text);
            cmd.Parameters.AddWithValue("@Right", cb_Rights.Text);
            // The rights index is stored as text; with nothing selected SelectedIndex is -1 and
            // "-1" is stored.
            cmd.Parameters.AddWithValue("@RightID", cb_Rights.SelectedIndex.ToString());
            try
            {
                cmd.ExecuteNonQuery();
            }
            finally
            {
                PublicModule.thisConnection.Close();
                cmd.Dispose();
            }

            txt_FirstName.Text = string.Empty;
            txt_LastName.Text = string.Empty;
            txt_LoginName.Text = string.Empty;
            txt_Password.Text = string.Empty;
            txt_Address.Text = string.Empty;
            cb_Rights.SelectedIndex = 0;

            btn_RSave.Enabled = true;
            btn_RDelete.Enabled = true;
            btn_REdit.Enabled = false;
            // The list is rebuilt from the table before the confirmation shows, so the new row
            // appears with the User_Code the insert produced.
            UserRight_Load();
            MessageBox.Show("User Name added successfully ....!", "Confirmation", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Undoes Load's TopMost so the window does not stay above others while closing or when
        /// shown again.
        /// </summary>
        private void Setting_FormClosing(object sender, FormClosingEventArgs e)
        {
            TopMost = false;
        }


        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // On explicit disposal, releases the designer components and then the filter graph
            // created in Setting_Load.
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
                // The graph is a COM object on Windows; the stand-in's is a plain object.
                if (m_FilterGraph != null && Marshal.IsComObject(m_FilterGraph))
                    Marshal.ReleaseComObject(m_FilterGraph);
            }
            // The base call runs on both the disposing and the finalizer paths.
            base.Dispose( disposing );
        }
		#endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Setting));
            this.PanelLeft = new System.Windows.Forms.Panel();
            this.btn_UserRight = new System.Windows.Forms.Button();
            this.btnFKSetting = new System.Windows.Forms.Button();
            this.btnAVSetting = new System.Windows.Forms.Button();
            this.PanelAudioVideo = new System.Windows.Forms.Panel();
            this.txtip4 = new System.Windows.Forms.TextBox();
            this.label22 = new System.Windows.Forms.Label();
            this.txtip3 = new System.Windows.Forms.TextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.txtip2 = new System.Windows.Forms.TextBox();
            this.txtip1 = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.txt_MapDrive = new System.Windows.Forms.TextBox();
            this.lbl_NetworkDrive = new System.Windows.Forms.Label();
            this.gbIso2 = new System.Windows.Forms.GroupBox();
            this.txtLocation4 = new System.Windows.Forms.TextBox();
            this.txtChennals4 = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.cmbAudio4 = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.cmbVideo4 = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.gbMaster2 = new System.Windows.Forms.GroupBox();
            this.txtLocation3 = new System.Windows.Forms.TextBox();
            this.txtChennals3 = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.cmbAudio3 = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cmbVideo3 = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.gbIso1 = new System.Windows.Forms.GroupBox();
            this.txtLocation2 = new System.Windows.Forms.TextBox();
            this.txtChennals2 = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.cmbAudio2 = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cmbVideo2 = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.gbMaster1 = new System.Windows.Forms.GroupBox();
            this.txtLocation1 = new System.Windows.Forms.TextBox();
            this.txtChennals1 = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.cmbAudio1 = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cmbVideo1 = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.PanelFunctionkey = new System.Windows.Forms.Panel();
            this.LVFunctionKey = new System.Windows.Forms.ListView();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnFunctClose = new System.Windows.Forms.Button();
            this.btnAssign = new System.Windows.Forms.Button();
            this.label18 = new System.Windows.Forms.Label();
            this.txtKeyValue = new System.Windows.Forms.TextBox();
            this.cmbFunctionKey = new System.Windows.Forms.ComboBox();
            this.label17 = new System.Windows.Forms.Label();
            this.LoginRegistor = new System.Windows.Forms.Panel();
            this.btn_RClose = new System.Windows.Forms.Button();
            this.btn_RSave = new System.Windows.Forms.Button();
            this.btn_RDelete = new System.Windows.Forms.Button();
            this.btn_REdit = new System.Windows.Forms.Button();
            this.lv_Registor = new System.Windows.Forms.ListView();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cb_Rights = new System.Windows.Forms.ComboBox();
            this.txt_Address = new System.Windows.Forms.TextBox();
            this.txt_Password = new System.Windows.Forms.TextBox();
            this.txt_LoginName = new System.Windows.Forms.TextBox();
            this.txt_LastName = new System.Windows.Forms.TextBox();
            this.lbl_Firstname = new System.Windows.Forms.Label();
            this.txt_FirstName = new System.Windows.Forms.TextBox();
            this.lbl_Lastname = new System.Windows.Forms.Label();
            this.lbl_UserRights = new System.Windows.Forms.Label();
            this.lbl_Loginname = new System.Windows.Forms.Label();
            this.lbl_Address = new System.Windows.Forms.Label();
            this.lbl_Password = new System.Windows.Forms.Label();
            this.PanelLeft.SuspendLayout();
            this.PanelAudioVideo.SuspendLayout();
            this.gbIso2.SuspendLayout();
            this.gbMaster2.SuspendLayout();
            this.gbIso1.SuspendLayout();
            this.gbMaster1.SuspendLayout();
            this.PanelFunctionkey.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.LoginRegistor.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // PanelLeft
            // 
            this.PanelLeft.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.PanelLeft.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.PanelLeft.Controls.Add(this.btn_UserRight);
            this.PanelLeft.Controls.Add(this.btnFKSetting);
            this.PanelLeft.Controls.Add(this.btnAVSetting);
            this.PanelLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.PanelLeft.Location = new System.Drawing.Point(0, 0);
            this.PanelLeft.Name = "PanelLeft";
            this.PanelLeft.Size = new System.Drawing.Size(179, 524);
            this.PanelLeft.TabIndex = 0;
            // 
            // btn_UserRight
            // 
            this.btn_UserRight.Location = new System.Drawing.Point(1, 109);
            this.btn_UserRight.Name = "btn_UserRight";
            this.btn_UserRight.Size = new System.Drawing.Size(176, 27);
            this.btn_UserRight.TabIndex = 14;
            this.btn_UserRight.Text = "User Rights";
            this.btn_UserRight.UseVisualStyleBackColor = true;
            this.btn_UserRight.Click += new System.EventHandler(this.btn_UserRight_Click);
            // 
            // btnFKSetting
            // 
            this.btnFKSetting.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnFKSetting.Location = new System.Drawing.Point(0, 75);
            this.btnFKSetting.Name = "btnFKSetting";
            this.btnFKSetting.Size = new System.Drawing.Size(176, 27);
            this.btnFKSetting.TabIndex = 1;
            this.btnFKSetting.Text = "Function Keys Setting";
            this.btnFKSetting.UseVisualStyleBackColor = true;
            this.btnFKSetting.Click += new System.EventHandler(this.btnFKSetting_Click);
            // 
            // btnAVSetting
            // 
            this.btnAVSetting.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAVSetting.Location = new System.Drawing.Point(0, 42);
            this.btnAVSetting.Name = "btnAVSetting";
            this.btnAVSetting.Size = new System.Drawing.Size(176, 27);
            this.btnAVSetting.TabIndex = 0;
            this.btnAVSetting.Text = "Audio/Video Setting";
            this.btnAVSetting.UseVisualStyleBackColor = true;
            this.btnAVSetting.Click += new System.EventHandler(this.btnAVSetting_Click);
            // 
            // PanelAudioVideo
            // 
            this.PanelAudioVideo.Controls.Add(this.txtip4);
            this.PanelAudioVideo.Controls.Add(this.label22);
            this.PanelAudioVideo.Controls.Add(this.txtip3);
            this.PanelAudioVideo.Controls.Add(this.label21);
            this.PanelAudioVideo.Controls.Add(this.label20);
            this.PanelAudioVideo.Controls.Add(this.txtip2);
            this.PanelAudioVideo.Controls.Add(this.txtip1);
            this.PanelAudioVideo.Controls.Add(this.label19);
            this.PanelAudioVideo.Controls.Add(this.txt_MapDrive);
            this.PanelAudioVideo.Controls.Add(this.lbl_NetworkDrive);
            this.PanelAudioVideo.Controls.Add(this.gbIso2);
            this.PanelAudioVideo.Controls.Add(this.gbMaster2);
            this.PanelAudioVideo.Controls.Add(this.gbIso1);
            this.PanelAudioVideo.Controls.Add(this.gbMaster1);
            this.PanelAudioVideo.Controls.Add(this.btnSave);
            this.PanelAudioVideo.Controls.Add(this.btnClose);
            this.PanelAudioVideo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PanelAudioVideo.Location = new System.Drawing.Point(179, 0);
            this.PanelAudioVideo.Name = "PanelAudioVideo";
            this.PanelAudioVideo.Size = new System.Drawing.Size(708, 524);
            this.PanelAudioVideo.TabIndex = 1;
            // 
            // txtip4
            // 
            this.txtip4.Location = new System.Drawing.Point(462, 461);
            this.txtip4.MaxLength = 3;
            this.txtip4.Name = "txtip4";
            this.txtip4.Size = new System.Drawing.Size(30, 20);
            this.txtip4.TabIndex = 15;
            this.txtip4.Text = "10";
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(451, 467);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(10, 13);
            this.label22.TabIndex = 14;
            this.label22.Text = ".";
            // 
            // txtip3
            // 
            this.txtip3.Location = new System.Drawing.Point(420, 461);
            this.txtip3.MaxLength = 3;
            this.txtip3.Name = "txtip3";
            this.txtip3.Size = new System.Drawing.Size(30, 20);
            this.txtip3.TabIndex = 13;
            this.txtip3.Text = "1";
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(409, 465);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(10, 13);
            this.label21.TabIndex = 12;
            this.label21.Text = ".";
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(367, 464);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(10, 13);
            this.label20.TabIndex = 11;
            this.label20.Text = ".";
            // 
            // txtip2
            // 
            this.txtip2.Location = new System.Drawing.Point(378, 461);
            this.txtip2.MaxLength = 3;
            this.txtip2.Name = "txtip2";
            this.txtip2.Size = new System.Drawing.Size(30, 20);
            this.txtip2.TabIndex = 10;
            this.txtip2.Text = "168";
            // 
            // txtip1
            // 
            this.txtip1.Location = new System.Drawing.Point(336, 461);
            this.txtip1.MaxLength = 3;
            this.txtip1.Name = "txtip1";
            this.txtip1.Size = new System.Drawing.Size(30, 20);
            this.txtip1.TabIndex = 9;
            this.txtip1.Text = "192";
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(240, 464);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(90, 13);
            this.label19.TabIndex = 8;
            this.label19.Text = "Novel Logger IP :";
            // 
            // txt_MapDrive
            // 
            this.txt_MapDrive.Location = new System.Drawing.Point(185, 461);
            this.txt_MapDrive.Name = "txt_MapDrive";
            this.txt_MapDrive.Size = new System.Drawing.Size(30, 20);
            this.txt_MapDrive.TabIndex = 7;
            this.txt_MapDrive.Text = "Y";
            // 
            // lbl_NetworkDrive
            // 
            this.lbl_NetworkDrive.AutoSize = true;
            this.lbl_NetworkDrive.Location = new System.Drawing.Point(77, 464);
            this.lbl_NetworkDrive.Name = "lbl_NetworkDrive";
            this.lbl_NetworkDrive.Size = new System.Drawing.Size(105, 13);
            this.lbl_NetworkDrive.TabIndex = 6;
            this.lbl_NetworkDrive.Text = "Map Network Drive :";
            // 
            // gbIso2
            // 
            this.gbIso2.BackColor = System.Drawing.Color.White;
            this.gbIso2.Controls.Add(this.txtLocation4);
            this.gbIso2.Controls.Add(this.txtChennals4);
            this.gbIso2.Controls.Add(this.label16);
            this.gbIso2.Controls.Add(this.label15);
            this.gbIso2.Controls.Add(this.cmbAudio4);
            this.gbIso2.Controls.Add(this.label7);
            this.gbIso2.Controls.Add(this.cmbVideo4);
            this.gbIso2.Controls.Add(this.label8);
            this.gbIso2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbIso2.ForeColor = System.Drawing.Color.Green;
            this.gbIso2.Location = new System.Drawing.Point(75, 354);
            this.gbIso2.Name = "gbIso2";
            this.gbIso2.Size = new System.Drawing.Size(583, 98);
            this.gbIso2.TabIndex = 5;
            this.gbIso2.TabStop = false;
            this.gbIso2.Text = "ISO 2";
            // 
            // txtLocation4
            // 
            this.txtLocation4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtLocation4.Location = new System.Drawing.Point(399, 60);
            this.txtLocation4.Name = "txtLocation4";
            this.txtLocation4.Size = new System.Drawing.Size(166, 20);
            this.txtLocation4.TabIndex = 7;
            // 
            // txtChennals4
            // 
            this.txtChennals4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtChennals4.Location = new System.Drawing.Point(399, 28);
            this.txtChennals4.Name = "txtChennals4";
            this.txtChennals4.Size = new System.Drawing.Size(166, 20);
            this.txtChennals4.TabIndex = 6;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label16.ForeColor = System.Drawing.Color.Black;
            this.label16.Location = new System.Drawing.Point(294, 63);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(101, 13);
            this.label16.TabIndex = 5;
            this.label16.Text = "Chennals Location :";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label15.ForeColor = System.Drawing.Color.Black;
            this.label15.Location = new System.Drawing.Point(307, 31);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(88, 13);
            this.label15.TabIndex = 4;
            this.label15.Text = "Chennals Name :";
            // 
            // cmbAudio4
            // 
            this.cmbAudio4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbAudio4.FormattingEnabled = true;
            this.cmbAudio4.Location = new System.Drawing.Point(70, 58);
            this.cmbAudio4.Name = "cmbAudio4";
            this.cmbAudio4.Size = new System.Drawing.Size(191, 21);
            this.cmbAudio4.TabIndex = 3;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.ForeColor = System.Drawing.Color.Black;
            this.label7.Location = new System.Drawing.Point(26, 62);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(40, 13);
            this.label7.TabIndex = 2;
            this.label7.Text = "Audio :";
            // 
            // cmbVideo4
            // 
            this.cmbVideo4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbVideo4.FormattingEnabled = true;
            this.cmbVideo4.Location = new System.Drawing.Point(70, 28);
            this.cmbVideo4.Name = "cmbVideo4";
            this.cmbVideo4.Size = new System.Drawing.Size(191, 21);
            this.cmbVideo4.TabIndex = 1;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label8.ForeColor = System.Drawing.Color.Black;
            this.label8.Location = new System.Drawing.Point(26, 31);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(40, 13);
            this.label8.TabIndex = 0;
            this.label8.Text = "Video :";
            // 
            // gbMaster2
            // 
            this.gbMaster2.BackColor = System.Drawing.Color.White;
            this.gbMaster2.Controls.Add(this.txtLocation3);
            this.gbMaster2.Controls.Add(this.txtChennals3);
            this.gbMaster2.Controls.Add(this.label14);
            this.gbMaster2.Controls.Add(this.label13);
            this.gbMaster2.Controls.Add(this.cmbAudio3);
            this.gbMaster2.Controls.Add(this.label5);
            this.gbMaster2.Controls.Add(this.cmbVideo3);
            this.gbMaster2.Controls.Add(this.label6);
            this.gbMaster2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbMaster2.ForeColor = System.Drawing.Color.Green;
            this.gbMaster2.Location = new System.Drawing.Point(75, 235);
            this.gbMaster2.Name = "gbMaster2";
            this.gbMaster2.Size = new System.Drawing.Size(583, 98);
            this.gbMaster2.TabIndex = 4;
            this.gbMaster2.TabStop = false;
            this.gbMaster2.Text = "MASTER 2";
            // 
            // txtLocation3
            // 
            this.txtLocation3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtLocation3.Location = new System.Drawing.Point(399, 60);
            this.txtLocation3.Name = "txtLocation3";
            this.txtLocation3.Size = new System.Drawing.Size(166, 20);
            this.txtLocation3.TabIndex = 7;
            // 
            // txtChennals3
            // 
            this.txtChennals3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtChennals3.Location = new System.Drawing.Point(399, 28);
            this.txtChennals3.Name = "txtChennals3";
            this.txtChennals3.Size = new System.Drawing.Size(166, 20);
            this.txtChennals3.TabIndex = 6;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label14.ForeColor = System.Drawing.Color.Black;
            this.label14.Location = new System.Drawing.Point(293, 63);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(101, 13);
            this.label14.TabIndex = 5;
            this.label14.Text = "Chennals Location :";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label13.ForeColor = System.Drawing.Color.Black;
            this.label13.Location = new System.Drawing.Point(307, 31);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(88, 13);
            this.label13.TabIndex = 4;
            this.label13.Text = "Chennals Name :";
            // 
            // cmbAudio3
            // 
            this.cmbAudio3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbAudio3.FormattingEnabled = true;
            this.cmbAudio3.Location = new System.Drawing.Point(64, 59);
            this.cmbAudio3.Name = "cmbAudio3";
            this.cmbAudio3.Size = new System.Drawing.Size(202, 21);
            this.cmbAudio3.TabIndex = 3;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.ForeColor = System.Drawing.Color.Black;
            this.label5.Location = new System.Drawing.Point(20, 63);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(40, 13);
            this.label5.TabIndex = 2;
            this.label5.Text = "Audio :";
            // 
            // cmbVideo3
            // 
            this.cmbVideo3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbVideo3.FormattingEnabled = true;
            this.cmbVideo3.Location = new System.Drawing.Point(64, 29);
            this.cmbVideo3.Name = "cmbVideo3";
            this.cmbVideo3.Size = new System.Drawing.Size(202, 21);
            this.cmbVideo3.TabIndex = 1;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.ForeColor = System.Drawing.Color.Black;
            this.label6.Location = new System.Drawing.Point(20, 32);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(40, 13);
            this.label6.TabIndex = 0;
            this.label6.Text = "Video :";
            // 
            // gbIso1
            // 
            this.gbIso1.BackColor = System.Drawing.Color.White;
            this.gbIso1.Controls.Add(this.txtLocation2);
            this.gbIso1.Controls.Add(this.txtChennals2);
            this.gbIso1.Controls.Add(this.label12);
            this.gbIso1.Controls.Add(this.label11);
            this.gbIso1.Controls.Add(this.cmbAudio2);
            this.gbIso1.Controls.Add(this.label3);
            this.gbIso1.Controls.Add(this.cmbVideo2);
            this.gbIso1.Controls.Add(this.label4);
            this.gbIso1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbIso1.ForeColor = System.Drawing.Color.Green;
            this.gbIso1.Location = new System.Drawing.Point(75, 123);
            this.gbIso1.Name = "gbIso1";
            this.gbIso1.Size = new System.Drawing.Size(583, 98);
            this.gbIso1.TabIndex = 3;
            this.gbIso1.TabStop = false;
            this.gbIso1.Text = "ISO 1";
            // 
            // txtLocation2
            // 
            this.txtLocation2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtLocation2.Location = new System.Drawing.Point(399, 60);
            this.txtLocation2.Name = "txtLocation2";
            this.txtLocation2.Size = new System.Drawing.Size(166, 20);
            this.txtLocation2.TabIndex = 7;
            // 
            // txtChennals2
            // 
            this.txtChennals2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtChennals2.Location = new System.Drawing.Point(399, 28);
            this.txtChennals2.Name = "txtChennals2";
            this.txtChennals2.Size = new System.Drawing.Size(166, 20);
            this.txtChennals2.TabIndex = 6;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label12.ForeColor = System.Drawing.Color.Black;
            this.label12.Location = new System.Drawing.Point(293, 63);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(101, 13);
            this.label12.TabIndex = 5;
            this.label12.Text = "Chennals Location :";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label11.ForeColor = System.Drawing.Color.Black;
            this.label11.Location = new System.Drawing.Point(306, 31);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(88, 13);
            this.label11.TabIndex = 4;
            this.label11.Text = "Chennals Name :";
            // 
            // cmbAudio2
            // 
            this.cmbAudio2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbAudio2.FormattingEnabled = true;
            this.cmbAudio2.Location = new System.Drawing.Point(70, 60);
            this.cmbAudio2.Name = "cmbAudio2";
            this.cmbAudio2.Size = new System.Drawing.Size(191, 21);
            this.cmbAudio2.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.ForeColor = System.Drawing.Color.Black;
            this.label3.Location = new System.Drawing.Point(25, 64);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(40, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "Audio :";
            // 
            // cmbVideo2
            // 
            this.cmbVideo2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbVideo2.FormattingEnabled = true;
            this.cmbVideo2.Location = new System.Drawing.Point(70, 30);
            this.cmbVideo2.Name = "cmbVideo2";
            this.cmbVideo2.Size = new System.Drawing.Size(191, 21);
            this.cmbVideo2.TabIndex = 1;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.ForeColor = System.Drawing.Color.Black;
            this.label4.Location = new System.Drawing.Point(25, 33);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(40, 13);
            this.label4.TabIndex = 0;
            this.label4.Text = "Video :";
            // 
            // gbMaster1
            // 
            this.gbMaster1.BackColor = System.Drawing.Color.White;
            this.gbMaster1.Controls.Add(this.txtLocation1);
            this.gbMaster1.Controls.Add(this.txtChennals1);
            this.gbMaster1.Controls.Add(this.label10);
            this.gbMaster1.Controls.Add(this.label9);
            this.gbMaster1.Controls.Add(this.cmbAudio1);
            this.gbMaster1.Controls.Add(this.label2);
            this.gbMaster1.Controls.Add(this.cmbVideo1);
            this.gbMaster1.Controls.Add(this.label1);
            this.gbMaster1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbMaster1.ForeColor = System.Drawing.Color.Green;
            this.gbMaster1.Location = new System.Drawing.Point(75, 14);
            this.gbMaster1.Name = "gbMaster1";
            this.gbMaster1.Size = new System.Drawing.Size(583, 98);
            this.gbMaster1.TabIndex = 2;
            this.gbMaster1.TabStop = false;
            this.gbMaster1.Text = "MASTER 1";
            // 
            // txtLocation1
            // 
            this.txtLocation1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtLocation1.Location = new System.Drawing.Point(399, 60);
            this.txtLocation1.Name = "txtLocation1";
            this.txtLocation1.Size = new System.Drawing.Size(166, 20);
            this.txtLocation1.TabIndex = 7;
            // 
            // txtChennals1
            // 
            this.txtChennals1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtChennals1.Location = new System.Drawing.Point(399, 28);
            this.txtChennals1.Name = "txtChennals1";
            this.txtChennals1.Size = new System.Drawing.Size(166, 20);
            this.txtChennals1.TabIndex = 6;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label10.ForeColor = System.Drawing.Color.Black;
            this.label10.Location = new System.Drawing.Point(293, 63);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(101, 13);
            this.label10.TabIndex = 5;
            this.label10.Text = "Chennals Location :";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label9.ForeColor = System.Drawing.Color.Black;
            this.label9.Location = new System.Drawing.Point(306, 30);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(88, 13);
            this.label9.TabIndex = 4;
            this.label9.Text = "Chennals Name :";
            // 
            // cmbAudio1
            // 
            this.cmbAudio1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbAudio1.FormattingEnabled = true;
            this.cmbAudio1.Location = new System.Drawing.Point(66, 58);
            this.cmbAudio1.Name = "cmbAudio1";
            this.cmbAudio1.Size = new System.Drawing.Size(191, 21);
            this.cmbAudio1.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.Location = new System.Drawing.Point(21, 62);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(40, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Audio :";
            // 
            // cmbVideo1
            // 
            this.cmbVideo1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbVideo1.FormattingEnabled = true;
            this.cmbVideo1.Location = new System.Drawing.Point(66, 28);
            this.cmbVideo1.Name = "cmbVideo1";
            this.cmbVideo1.Size = new System.Drawing.Size(191, 21);
            this.cmbVideo1.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(21, 31);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(40, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Video :";
            // 
            // btnSave
            // 
            this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnSave.Location = new System.Drawing.Point(546, 498);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 1;
            this.btnSave.Text = "&Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnClose
            // 
            this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnClose.Location = new System.Drawing.Point(630, 498);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 0;
            this.btnClose.Text = "&Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // PanelFunctionkey
            // 
            this.PanelFunctionkey.Controls.Add(this.LVFunctionKey);
            this.PanelFunctionkey.Controls.Add(this.groupBox1);
            this.PanelFunctionkey.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PanelFunctionkey.Location = new System.Drawing.Point(179, 0);
            this.PanelFunctionkey.Name = "PanelFunctionkey";
            this.PanelFunctionkey.Size = new System.Drawing.Size(708, 524);
            this.PanelFunctionkey.TabIndex = 2;
            // 
            // LVFunctionKey
            // 
            this.LVFunctionKey.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LVFunctionKey.Location = new System.Drawing.Point(0, 0);
            this.LVFunctionKey.Name = "LVFunctionKey";
            this.LVFunctionKey.Size = new System.Drawing.Size(708, 424);
            this.LVFunctionKey.TabIndex = 2;
            this.LVFunctionKey.UseCompatibleStateImageBehavior = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnDelete);
            this.groupBox1.Controls.Add(this.btnFunctClose);
            this.groupBox1.Controls.Add(this.btnAssign);
            this.groupBox1.Controls.Add(this.label18);
            this.groupBox1.Controls.Add(this.txtKeyValue);
            this.groupBox1.Controls.Add(this.cmbFunctionKey);
            this.groupBox1.Controls.Add(this.label17);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.groupBox1.Location = new System.Drawing.Point(0, 424);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(708, 100);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(547, 71);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(75, 23);
            this.btnDelete.TabIndex = 6;
            this.btnDelete.Text = "&Delete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnFunctClose
            // 
            this.btnFunctClose.Location = new System.Drawing.Point(627, 71);
            this.btnFunctClose.Name = "btnFunctClose";
            this.btnFunctClose.Size = new System.Drawing.Size(75, 23);
            this.btnFunctClose.TabIndex = 5;
            this.btnFunctClose.Text = "&Close";
            this.btnFunctClose.UseVisualStyleBackColor = true;
            this.btnFunctClose.Click += new System.EventHandler(this.btnFunctClose_Click);
            // 
            // btnAssign
            // 
            this.btnAssign.Location = new System.Drawing.Point(465, 71);
            this.btnAssign.Name = "btnAssign";
            this.btnAssign.Size = new System.Drawing.Size(75, 23);
            this.btnAssign.TabIndex = 4;
            this.btnAssign.Text = "&Save";
            this.btnAssign.UseVisualStyleBackColor = true;
            this.btnAssign.Click += new System.EventHandler(this.btnAssign_Click);
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(198, 32);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(74, 13);
            this.label18.TabIndex = 3;
            this.label18.Text = "Assign Value :";
            // 
            // txtKeyValue
            // 
            this.txtKeyValue.Location = new System.Drawing.Point(277, 30);
            this.txtKeyValue.Name = "txtKeyValue";
            this.txtKeyValue.Size = new System.Drawing.Size(419, 20);
            this.txtKeyValue.TabIndex = 2;
            // 
            // cmbFunctionKey
            // 
            this.cmbFunctionKey.FormattingEnabled = true;
            this.cmbFunctionKey.Items.AddRange(new object[] {
            "F1",
            "F2",
            "F3",
            "F4",
            "F5",
            "F6",
            "F7",
            "F8",
            "F9",
            "F10",
            "F11",
            "F12",
            "Control+0",
            "Control+1",
            "Control+2",
            "Control+3",
            "Control+4",
            "Control+5",
            "Control+6",
            "Control+7",
            "Control+8",
            "Control+9",
            "Control+A",
            "Control+C",
            "Control+D",
            "Control+E",
            "Control+G",
            "Control+H",
            "Control+J",
            "Control+K",
            "Control+L",
            "Control+M",
            "Control+O",
            "Control+P",
            "Control+Q",
            "Control+R",
            "Control+S",
            "Control+V",
            "Control+W",
            "Control+X",
            "Control+Y",
            "Control+Z",
            "Alt+A",
            "Alt+B",
            "Alt+C",
            "Alt+D",
            "Alt+E",
            "Alt+F",
            "Alt+G",
            "Alt+H",
            "Alt+I",
            "Alt+J",
            "Alt+K",
            "Alt+L",
            "Alt+M",
            "Alt+N",
            "Alt+O",
            "Alt+P",
            "Alt+Q",
            "Alt+R",
            "Alt+S",
            "Alt+T",
            "Alt+U",
            "Alt+V",
            "Alt+W",
            "Alt+X",
            "Alt+Y",
            "Alt+Z"});
            this.cmbFunctionKey.Location = new System.Drawing.Point(76, 28);
            this.cmbFunctionKey.Name = "cmbFunctionKey";
            this.cmbFunctionKey.Size = new System.Drawing.Size(102, 21);
            this.cmbFunctionKey.TabIndex = 1;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(6, 31);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(64, 13);
            this.label17.TabIndex = 0;
            this.label17.Text = "Select Key :";
            // 
            // LoginRegistor
            // 
            this.LoginRegistor.Controls.Add(this.btn_RClose);
            this.LoginRegistor.Controls.Add(this.btn_RSave);
            this.LoginRegistor.Controls.Add(this.btn_RDelete);
            this.LoginRegistor.Controls.Add(this.btn_REdit);
            this.LoginRegistor.Controls.Add(this.lv_Registor);
            this.LoginRegistor.Controls.Add(this.groupBox2);
            this.LoginRegistor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LoginRegistor.Location = new System.Drawing.Point(179, 0);
            this.LoginRegistor.Name = "LoginRegistor";
            this.LoginRegistor.Size = new System.Drawing.Size(708, 524);
            this.LoginRegistor.TabIndex = 3;
            // 
            // btn_RClose
            // 
            this.btn_RClose.Location = new System.Drawing.Point(627, 485);
            this.btn_RClose.Name = "btn_RClose";
            this.btn_RClose.Size = new System.Drawing.Size(75, 23);
            this.btn_RClose.TabIndex = 13;
            this.btn_RClose.Text = "&Close";
            this.btn_RClose.UseVisualStyleBackColor = true;
            this.btn_RClose.Click += new System.EventHandler(this.btn_RClose_Click);
            // 
            // btn_RSave
            // 
            this.btn_RSave.Location = new System.Drawing.Point(372, 485);
            this.btn_RSave.Name = "btn_RSave";
            this.btn_RSave.Size = new System.Drawing.Size(75, 23);
            this.btn_RSave.TabIndex = 12;
            this.btn_RSave.Text = "Save";
            this.btn_RSave.UseVisualStyleBackColor = true;
            this.btn_RSave.Click += new System.EventHandler(this.btn_RSave_Click);
            // 
            // btn_RDelete
            // 
            this.btn_RDelete.Location = new System.Drawing.Point(546, 485);
            this.btn_RDelete.Name = "btn_RDelete";
            this.btn_RDelete.Size = new System.Drawing.Size(75, 23);
            this.btn_RDelete.TabIndex = 11;
            this.btn_RDelete.Text = "Delete";
            this.btn_RDelete.UseVisualStyleBackColor = true;
            this.btn_RDelete.Click += new System.EventHandler(this.btn_RDelete_Click);
            // 
            // btn_REdit
            // 
            this.btn_REdit.Location = new System.Drawing.Point(459, 485);
            this.btn_REdit.Name = "btn_REdit";
            this.btn_REdit.Size = new System.Drawing.Size(75, 23);
            this.btn_REdit.TabIndex = 10;
            this.btn_REdit.Text = "&Update";
            this.btn_REdit.UseVisualStyleBackColor = true;
            this.btn_REdit.Click += new System.EventHandler(this.btn_REdit_Click);
            // 
            // lv_Registor
            // 
            this.lv_Registor.Location = new System.Drawing.Point(20, 236);
            this.lv_Registor.Name = "lv_Registor";
            this.lv_Registor.Size = new System.Drawing.Size(676, 232);
            this.lv_Registor.TabIndex = 9;
            this.lv_Registor.UseCompatibleStateImageBehavior = false;
            this.lv_Registor.DoubleClick += new System.EventHandler(this.lv_Registor_DoubleClick);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cb_Rights);
            this.groupBox2.Controls.Add(this.txt_Address);
            this.groupBox2.Controls.Add(this.txt_Password);
            this.groupBox2.Controls.Add(this.txt_LoginName);
            this.groupBox2.Controls.Add(this.txt_LastName);
            this.groupBox2.Controls.Add(this.lbl_Firstname);
            this.groupBox2.Controls.Add(this.txt_FirstName);
            this.groupBox2.Controls.Add(this.lbl_Lastname);
            this.groupBox2.Controls.Add(this.lbl_UserRights);
            this.groupBox2.Controls.Add(this.lbl_Loginname);
            this.groupBox2.Controls.Add(this.lbl_Address);
            this.groupBox2.Controls.Add(this.lbl_Password);
            this.groupBox2.Location = new System.Drawing.Point(16, 10);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(680, 211);
            this.groupBox2.TabIndex = 8;
            this.groupBox2.TabStop = false;
            // 
            // cb_Rights
            // 
            this.cb_Rights.FormattingEnabled = true;
            this.cb_Rights.Location = new System.Drawing.Point(151, 170);
            this.cb_Rights.Name = "cb_Rights";
            this.cb_Rights.Size = new System.Drawing.Size(176, 21);
            this.cb_Rights.TabIndex = 11;
            // 
            // txt_Address
            // 
            this.txt_Address.Location = new System.Drawing.Point(151, 139);
            this.txt_Address.Name = "txt_Address";
            this.txt_Address.Size = new System.Drawing.Size(307, 20);
            this.txt_Address.TabIndex = 10;
            // 
            // txt_Password
            // 
            this.txt_Password.Location = new System.Drawing.Point(150, 108);
            this.txt_Password.Name = "txt_Password";
            this.txt_Password.Size = new System.Drawing.Size(212, 20);
            this.txt_Password.TabIndex = 9;
            // 
            // txt_LoginName
            // 
            this.txt_LoginName.Location = new System.Drawing.Point(149, 78);
            this.txt_LoginName.Name = "txt_LoginName";
            this.txt_LoginName.Size = new System.Drawing.Size(308, 20);
            this.txt_LoginName.TabIndex = 8;
            // 
            // txt_LastName
            // 
            this.txt_LastName.Location = new System.Drawing.Point(149, 49);
            this.txt_LastName.Name = "txt_LastName";
            this.txt_LastName.Size = new System.Drawing.Size(308, 20);
            this.txt_LastName.TabIndex = 7;
            // 
            // lbl_Firstname
            // 
            this.lbl_Firstname.AutoSize = true;
            this.lbl_Firstname.Location = new System.Drawing.Point(86, 21);
            this.lbl_Firstname.Name = "lbl_Firstname";
            this.lbl_Firstname.Size = new System.Drawing.Size(63, 13);
            this.lbl_Firstname.TabIndex = 0;
            this.lbl_Firstname.Text = "First Name :";
            // 
            // txt_FirstName
            // 
            this.txt_FirstName.Location = new System.Drawing.Point(149, 18);
            this.txt_FirstName.Name = "txt_FirstName";
            this.txt_FirstName.Size = new System.Drawing.Size(308, 20);
            this.txt_FirstName.TabIndex = 6;
            // 
            // lbl_Lastname
            // 
            this.lbl_Lastname.AutoSize = true;
            this.lbl_Lastname.Location = new System.Drawing.Point(85, 51);
            this.lbl_Lastname.Name = "lbl_Lastname";
            this.lbl_Lastname.Size = new System.Drawing.Size(64, 13);
            this.lbl_Lastname.TabIndex = 1;
            this.lbl_Lastname.Text = "Last Name :";
            // 
            // lbl_UserRights
            // 
            this.lbl_UserRights.AutoSize = true;
            this.lbl_UserRights.Location = new System.Drawing.Point(81, 173);
            this.lbl_UserRights.Name = "lbl_UserRights";
            this.lbl_UserRights.Size = new System.Drawing.Size(68, 13);
            this.lbl_UserRights.TabIndex = 5;
            this.lbl_UserRights.Text = "User Rights :";
            // 
            // lbl_Loginname
            // 
            this.lbl_Loginname.AutoSize = true;
            this.lbl_Loginname.Location = new System.Drawing.Point(79, 82);
            this.lbl_Loginname.Name = "lbl_Loginname";
            this.lbl_Loginname.Size = new System.Drawing.Size(70, 13);
            this.lbl_Loginname.TabIndex = 2;
            this.lbl_Loginname.Text = "Login Name :";
            // 
            // lbl_Address
            // 
            this.lbl_Address.AutoSize = true;
            this.lbl_Address.Location = new System.Drawing.Point(98, 141);
            this.lbl_Address.Name = "lbl_Address";
            this.lbl_Address.Size = new System.Drawing.Size(51, 13);
            this.lbl_Address.TabIndex = 4;
            this.lbl_Address.Text = "Address :";
            // 
            // lbl_Password
            // 
            this.lbl_Password.AutoSize = true;
            this.lbl_Password.Location = new System.Drawing.Point(90, 110);
            this.lbl_Password.Name = "lbl_Password";
            this.lbl_Password.Size = new System.Drawing.Size(59, 13);
            this.lbl_Password.TabIndex = 3;
            this.lbl_Password.Text = "Password :";
            // 
            // Setting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(887, 524);
            this.Controls.Add(this.LoginRegistor);
            this.Controls.Add(this.PanelFunctionkey);
            this.Controls.Add(this.PanelAudioVideo);
            this.Controls.Add(this.PanelLeft);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Setting";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Novel Meta Logger";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Setting_FormClosing);
            this.Load += new System.EventHandler(this.Setting_Load);
            this.PanelLeft.ResumeLayout(false);
            this.PanelAudioVideo.ResumeLayout(false);
            this.PanelAudioVideo.PerformLayout();
            this.gbIso2.ResumeLayout(false);
            this.gbIso2.PerformLayout();
            this.gbMaster2.ResumeLayout(false);
            this.gbMaster2.PerformLayout();
            this.gbIso1.ResumeLayout(false);
            this.gbIso1.PerformLayout();
            this.gbMaster1.ResumeLayout(false);
            this.gbMaster1.PerformLayout();
            this.PanelFunctionkey.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.LoginRegistor.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }

       #endregion
    }
}
