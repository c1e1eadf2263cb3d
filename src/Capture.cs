/*
 * Builds and runs a DirectShow capture graph that previews one video source and one audio source,
 * and exposes frame, size, bitrate and audio-level readings taken from sample grabbers.
 * InitializeGraph connects video from the named capture device through an image scaler and an
 * RGB32 sample grabber into a windowed VMR9 renderer. It connects audio from the same device, or
 * from a separate named input, through an infinite tee and a PCM sample grabber into the default
 * audio renderer. The grabber callbacks feed the OverlaySampleGrabber and AudioLevel objects,
 * whose values the properties pass through. Device names, preview control and overrides are set
 * first; Start, Stop, Status and the volume methods then act on the built graph, and Dispose or
 * the finalizer tear it down through CloseInterfaces.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using DirectShowLib;
using MediaFoundation.EVR;
using System.Linq;
using System.Text;
using System.Windows;
using System.Runtime.InteropServices.ComTypes;


namespace LiveEditor
{
    /// <summary>
    /// Every COM reference of the graph lives in a field, so InitializeGraph, CloseInterfaces and
    /// the property-page helpers share and replace the same fields; the shown code takes no locks
    /// around them.
    /// </summary>
    public class Capture
    {
        // StreamLabs_Guid
        static readonly Guid StreamLabs_Guid = new Guid("17CCA71B-ECD7-11D0-B908-00A0C9223196");
        #region CLSID - The unique system identifier for each filter.
        // video encoder CLSID 
        static readonly Guid CLSID_MainConceptH264Encoder = new Guid("F9D05B58-A2D6-431A-9252-1F05EA2F3364");
        /// <summary>
        /// VideoProperty creates the encoder from this CLSID only to show its property page.
        /// </summary>
        static readonly Guid CLSID_AX64H264Encoder = new Guid("81CB8064-3395-4621-998C-840EF848B73C");
        static readonly Guid CLSID_MainConcept_MP4Muxe = new Guid("CFD28198-115C-4606-BD64-27A7E0051D2A");
        static readonly Guid CLSID_AX64_MP4Muxe = new Guid("A2D000F1-918C-434B-BDB2-DC81074160EB");
        static readonly Guid CLSID_AX64_FileWriter = new Guid("38781F76-570A-4A04-8FCE-90AAB0D5E0E5");
        // audio encoder CLSID
        static readonly Guid CLSID_MainConceptAACEncoder = new Guid("34C7AD29-A6FD-48E1-9AEF-E7A7397912B7");
        /// <summary>
        /// AudioProperty creates the encoder from this CLSID only to show its property page.
        /// </summary>
        static readonly Guid CLSID_AX64AACEncoder = new Guid("9673AAF5-CF8D-46C4-A5CD-85991B18F536");
        // Image Scaler Filter CLSID - The unique system identifier for each filter.
        static readonly Guid CLSID_ElecardImageScaler = new Guid("BEB7FFE8-37BA-4849-AE26-7A10EF20A303");
        /// <summary>
        /// InitializeGraph creates the audio renderer that ends the audio preview chain from this
        /// CLSID.
        /// </summary>
        static readonly Guid CLSID_DefaultAudio = new Guid("79376820-07D0-11CF-A24D-0020AFD79767");
        /// <summary>
        /// Same GUID as CLSID_ElecardImageScaler; InitializeGraph creates the scaler through this
        /// field.
        /// </summary>
        static readonly Guid CLSID_ImageScaler = new Guid("BEB7FFE8-37BA-4849-AE26-7A10EF20A303");
        #endregion
        #region imscaler_guid
        //Here you will find the configuration options for module
        // uuidof config operators for Image scaler
        static readonly Guid ImScaler_PictureType = new Guid("2E1DD59C-78B4-4f17-A0BA-41DEC7756EE1");
        /// <summary>
        /// Like ImScaler_PictureType above, these are property keys passed to the scaler's
        /// IModuleConfig.SetValue in ModuleConfigImageScaler, where each one is set and committed
        /// on its own.
        /// </summary>
        static readonly Guid ImScaler_ResizeImage = new Guid("A68F13F1-CC33-436a-BCBF-0A5C95EBE27F");
        static readonly Guid ImScaler_ResizeType = new Guid("B102C6E1-DCF7-441b-8890-B884B0949902");
        static readonly Guid ImScaler_DestHeight = new Guid("32A5E96D-2AC3-4d46-BF70-431BEE62DF35");
        static readonly Guid ImScaler_DestWidth = new Guid("04B86B7E-C04B-448f-BFF5-2A50F1945ACD");
        #endregion

        #region Data members
        // Variable 
        private int hr = 0; // COM function return values
        /// <summary>
        /// Scratch value for the Status property, rewritten on every read, so it only reflects the
        /// last query.
        /// </summary>
        private FilterState State;    // Current State
        private IMFVideoDisplayControl pDisplay;
        private IEVRFilterConfig pConfig;
        private int m_Valume;//audio valume
                             // Constant
        public const int WM_GRAPHNOTIFY = 0x8001;  // message from graph

        // Interface
        IPin CaptureAudio = null;
        /// <summary>
        /// Output pins found on the video capture filter by InitializeGraph; CaptureAudio is only
        /// queried when FindPin reported success.
        /// </summary>
        IPin CaptureVideo = null;
        /// <summary>
        /// Replaced on every InitializeGraph and also by each property-page helper, which leaves it
        /// null; the control, seeking, window, event and audio interfaces below are all casts of
        /// this one graph object.
        /// </summary>
        IFilterGraph2 m_FilterGraph = null;		// Graph Builder        
        IMediaControl m_mediaCtrl = null;     // Media Control
        IVideoWindow videoWindow = null;      // Video Window      
        IMediaEventEx mediaEventEx = null;    // Event handling
      
        // Variable State
        public bool m_bRunning = false;
        public bool m_Recording = false;
        public bool m_Video = false;
        public bool m_Audio = false;
        public bool m_Initialize = false;
        /// <summary>
        /// Filled by SaveSizeInfo from the connected video type or the overrides: Frames in frames
        /// per second, Width and Height in pixels, VBitRate in kb/s; Samples is set in Hz by
        /// SetAudioSampleGrabber.
        /// </summary>
        public long Frames = 0;
        public int Width = 0;         //Frame width
        public int Height = 0;        //Frame height
        public int Samples = 0;       //Audio samples
        public int VBitRate = 0;      //VIDEO Bit Rate(cannel data amount) - kb/s
        public int ABitRate = 0;      //Audio Bit Rate(cannel data amount) - kb/s
        // Preview Window
        protected System.Windows.Forms.Control previewWindow = null;

        // Video and Audio device and Preview
        private int m_Frames = 0;
        /// <summary>
        /// m_Frames, m_Width and m_Hight are overrides read by SaveSizeInfo, where zero keeps the
        /// connected value; they change only the reported numbers, not the graph's format.
        /// m_AudioBiteRate is written in kb/s by SetAudioSampleGrabber.
        /// </summary>
        private int m_Samples = 0;
        private int m_Width = 0;
        private int m_Hight = 0;
        private int m_AudioBiteRate = 0;
        private int m_VideoCard = 0;
        private int m_AudioCard = 0;
        private string m_AudioName = "";
        private string m_VideoName = "";

        /// <summary>
        /// The two source filters and the tee survive InitializeGraph's finally block and are
        /// released only by the next build or by CloseInterfaces; the other filter fields are
        /// released when the build ends, leaving the graph as their holder.
        /// </summary>
        private IBaseFilter capFilter = null;
        private IBaseFilter AcapFilter = null;
        private IPin VideoCapturePin = null;
        private IPin VideoPreviewPin = null;
        private IPin AudioCapturePin = null;
        private ICaptureGraphBuilder2 capGraph = null;		// Capture graph builder object
        private ISampleGrabber VideoSampleGrabber = null;
        private ISampleGrabber AudioSampleGrabber = null;
        private IBaseFilter AudiobaseGrabFlt = null;
        private IBaseFilter VideobaseGrabFlt = null;
        IBaseFilter VideoDecoder = null;
        IBaseFilter AudioDecoder = null;
        IBaseFilter DefaultAudio = null;
        IBaseFilter VideoRender = null;
        IBaseFilter infiniteAudio;
        IBaseFilter AX64AACEncoder = null;
        IBaseFilter AX64H264Encoder = null;
        IBaseFilter NullVideoRender = null;
        private IBasicAudio basicAudio = null;
        IBaseFilter ImageScaler = null;

        /// <summary>
        /// Casts of m_FilterGraph taken in InitializeGraph; getPosition and getDuration read
        /// mediaPosition.
        /// </summary>
        public IMediaSeeking mediaSeeking = null;
        public IMediaPosition mediaPosition = null;
        /// <summary>
        /// Buffer callback target of the video grabber: SaveSizeInfo sets its frame geometry and
        /// Stop resets its status and count. AudioMeter below is the audio grabber's callback,
        /// whose levels Stop sets to zero.
        /// </summary>
        private OverlaySampleGrabber grabber = new OverlaySampleGrabber();
        private AudioLevel AudioMeter = new AudioLevel();
        // overlay
        private string m_ChannelName = "";
        // save From
        private string m_FileName = "";
        // Video Format save
        string VFormats = "mp4";
        
        /// <summary>
        /// Registers the current graph in the Running Object Table so a graph viewer can attach to
        /// it; replaced on each InitializeGraph.
        /// </summary>
        DsROTEntry m_rot = null;
        #endregion
        #region Function Constructor & Destructor
        /// <summary>
        /// Creates no COM objects; nothing exists until InitializeGraph builds the graph.
        /// </summary>
        public Capture()
        {            
        }
        #endregion
        #region Get & Put Function        
        /// <summary>
        /// Must be set before InitializeGraph, because SetupVideoWindow parents the video window to
        /// its handle and hooks its Resize event.
        /// </summary>
        public Control PreviewWindow
        {
            get { return previewWindow; }
            set { previewWindow = value; }
        }

        public string FileName
        {
            get { return m_FileName; }
            set { m_FileName = value; }
        }

        public string Formate
        {
            get{ return VFormats;}
            set{ VFormats = value;}
        }

        public bool Recording
        {
            get { return m_Recording;}
            set { m_Recording = value;}
        }
        /// <summary>
        /// These properties forward to the video callback object and hold no state of their own.
        /// </summary>
        public string thumbnail
        {
            get { return grabber.thumbnail; }
            set { grabber.thumbnail = value; }
        }

        public bool thumbnailEnable
        {
            get { return grabber.thumbnailEnable; }
            set { grabber.thumbnailEnable = value; }
        }

        public Bitmap thumbnailImage
        {
            get { return grabber.thumbnailImage; }
            set { grabber.thumbnailImage = value; }
        }
        public bool ImageEnable
        {
            get { return grabber.ImagesEnable; }
            set { grabber.ImagesEnable = value; }
        }
        /// <summary>
        /// Forward to the audio level meter; Stop sets all four values to zero.
        /// </summary>
        public double AudioLeft
        {
            get { return AudioMeter.Left; }
            set { AudioMeter.Left = value; }
        }
        public double PeakLeft
        {
            get { return AudioMeter.PeakLeft; }
            set { AudioMeter.PeakLeft = value; }
        }
        public double AudioRight
        {
            get { return AudioMeter.Right; }
            set { AudioMeter.Right = value; }
        }
        public double PeakRight
        {
            get { return AudioMeter.PeakRight; }
            set { AudioMeter.PeakRight = value; }
        }
        public int AudioSamples
        {
            get { return m_Samples; }
            set { m_Samples = value; }
        }
        /// <summary>
        /// In kb/s, overwritten by SetAudioSampleGrabber on each build.
        /// </summary>
        public int AudioBiteRate
        {
            get{ return m_AudioBiteRate;}
            set{ m_AudioBiteRate = value;}
        }
        //audio balance
        public int AudioValume
        {
            // Read by SetupAudio, which passes it to IBasicAudio.put_Volume in hundredths of a
            // decibel, where 0 is full volume and -10,000 is silence.
            get { return m_Valume; }
            set { m_Valume = value; }
        }
        public bool VideoCheck
        {
            get { return grabber.m_VideoStatus; }
            set { grabber.m_VideoStatus = value; }
        }
        public int FrameCount
        {
            get { return grabber.m_Count; }
            set { grabber.m_Count = value; }
        }
        /// <summary>
        /// VideoFrames, VideoWidth and VideoHight feed the overrides in SaveSizeInfo; width and
        /// height are applied only when both are non-zero.
        /// </summary>
        public int VideoFrames
        {
            get { return m_Frames; }
            set { m_Frames = value; }
        }
        public int VideoWidth
        {
            get { return m_Width; }
            set { m_Width = value; }
        }
        public int VideoHight
        {
            get { return m_Hight; }
            set { m_Hight = value; }
        }        
        public int AudioCaptureCard
        {
            get { return m_AudioCard; }
            set { m_AudioCard = value; }
        }
        /// <summary>
        /// Used as the device name when InitializeGraph or AudioCard adds the audio input filter;
        /// VideosourceByName plays the same role for the video device.
        /// </summary>
        public string AudioSourceByName
        {
            get { return m_AudioName; }
            set { m_AudioName = value; }
        }
        public int VideoCaptureCard
        {
            get { return m_VideoCard; }
            set { m_VideoCard = value; }
        }
        public string VideosourceByName
        {
            get { return m_VideoName; }
            set { m_VideoName = value; }
        }
        #endregion
        #region Function Clean
        /// <summary>
        /// Both this and the finalizer run CloseInterfaces, which null-checks and clears each
        /// field, so a second run after Dispose finds most of them already null.
        /// </summary>
        public void Dispose()
        {
            CloseInterfaces();
        }
        // finallize
        ~Capture()
        {
            CloseInterfaces();
        }
        #endregion
        #region START Funtion
        /// <summary>
        /// Runs the graph built by InitializeGraph and does nothing when m_bRunning is already set;
        /// on failure m_bRunning stays false and a message box takes the place of the exception.
        /// </summary>
        public void Start()
        {
            if (!m_bRunning)
            {
                try
                {
                    hr = m_mediaCtrl.Run();
                    DsError.ThrowExceptionForHR(hr);
                    m_bRunning = true;
                }
                catch (Exception e)
                {
                    // The exception text is compared with the system's sharing-violation message
                    // to tell a device held by another process apart from other failures; any
                    // other text falls to the general message.
                    if (e.Message == "The process cannot access the file because it is being used by another process.\r\n")
                    {
                        MessageBox.Show(
                            @"Please check the capture card device already in use.....",
                            "Something went wrong in Capture Card...",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                    }
                    else
                        MessageBox.Show(
                             @"Please check the Capture Card",
                            "Something went wrong in Capture Card...",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                }
            }
        }
        #endregion
        #region Stop Function
        /// <summary>
        /// Stops only when m_bRunning is set; if the stop fails, m_bRunning stays true and the
        /// error text is shown.
        /// </summary>
        public void Stop()
        {
            if (m_bRunning)
            {
                try
                {
                    hr = m_mediaCtrl.Stop();
                    // The grabber status, frame count and meter levels are reset before the hr
                    // check, so they are cleared even when Stop returns a failure.
                    grabber.m_VideoStatus = false;
                    grabber.m_Count = 0;
                    AudioMeter.Left = 0;
                    AudioMeter.PeakLeft = 0;
                    AudioMeter.Right = 0;
                    AudioMeter.PeakRight = 0;


                    DsError.ThrowExceptionForHR(hr);
                    m_bRunning = false;
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message,
                           "Novel IP Logger.2",
                           MessageBoxButtons.OK,
                           MessageBoxIcon.Warning);
                }

            }
        }
        #endregion
        #region Sate Function
        /// <summary>
        /// The graph is asked only while m_bRunning is set; otherwise Stopped is returned without
        /// touching m_mediaCtrl.
        /// </summary>
        public FilterState Status
        {
            get
            {
                State = FilterState.Stopped;
                if (m_bRunning)
                {
                    try
                    {
                        // A timeout of 0 makes GetState return at once instead of waiting for a
                        // pending state change.
                        m_mediaCtrl.GetState(0, out State);
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show(e.Message,
                            "Novel IP Logger.3",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                        State = FilterState.Stopped;
                    }
                }
                return State;
            }
        }
        #endregion
        // ax64 codec property audio settings
        public void AudioProperty()
        {
            // A short-lived graph only hosts the encoder for its property page; it is stored in
            // m_FilterGraph, which is set to null at the end, replacing any graph InitializeGraph
            // left in that field.
            m_FilterGraph = new FilterGraph() as IFilterGraph2;
            AX64AACEncoder = (IBaseFilter)Activator.CreateInstance(Type.GetTypeFromCLSID(CLSID_AX64AACEncoder));
            hr = m_FilterGraph.AddFilter(AX64AACEncoder, "AX64 AAC Encoder Filter");
            DsError.ThrowExceptionForHR(hr);
            //Show audio filter property page
            FilterGraphTools.ShowFilterPropertyPage(AX64AACEncoder, Form.ActiveForm.Handle);
            // Runs once the property page call has returned; that call takes its owner handle from
            // Form.ActiveForm, which must be non-null at that moment.
            FilterGraphTools.RemoveAllFilters(m_FilterGraph);
            if (AX64AACEncoder != null)
            {
                Marshal.ReleaseComObject(AX64AACEncoder);
                AX64AACEncoder = null;
            }
            if (m_FilterGraph != null)
            {
                Marshal.ReleaseComObject(m_FilterGraph);
                m_FilterGraph = null;
            }
        }
        // ax64 codec property Video settings
        public void VideoProperty()
        {
            // Same pattern as AudioProperty, for the H.264 encoder: temporary graph in
            // m_FilterGraph, property page, then removal and release.
            m_FilterGraph = new FilterGraph() as IFilterGraph2;
            AX64H264Encoder = (IBaseFilter)Activator.CreateInstance(Type.GetTypeFromCLSID(CLSID_AX64H264Encoder));
            hr = m_FilterGraph.AddFilter(AX64H264Encoder, "AX64 H.264 Encoder Filter");
            DsError.ThrowExceptionForHR(hr);
            //Show video filter property page
            FilterGraphTools.ShowFilterPropertyPage(AX64H264Encoder, Form.ActiveForm.Handle);
            FilterGraphTools.RemoveAllFilters(m_FilterGraph);
            if (AX64H264Encoder != null)
            {
                Marshal.ReleaseComObject(AX64H264Encoder);
                AX64H264Encoder = null;
            }
            if (m_FilterGraph != null)
            {
                Marshal.ReleaseComObject(m_FilterGraph);
                m_FilterGraph = null;
            }
        }

        // audio source
        public void AudioCard()
        {
            // Shows the property page of the audio input device named by AudioSourceByName, inside
            // its own graph held in m_FilterGraph, which is null again at the end.
            m_FilterGraph = new FilterGraph() as IFilterGraph2;
            // This local hides the AcapFilter field, so the audio source held for a built capture
            // graph is not touched here.
            IBaseFilter AcapFilter = null;
            DsDevice[] AudioDevice = DsDevice.GetDevicesOfCat(FilterCategory.AudioInputDevice);

            AcapFilter = FilterGraphTools.AddFilterByName(m_FilterGraph,
            FilterCategory.AudioInputDevice, m_AudioName);
            DsError.ThrowExceptionForHR(hr);

            //Show Audio Filter property page
            FilterGraphTools.ShowFilterPropertyPage(AcapFilter, Form.ActiveForm.Handle);
            FilterGraphTools.RemoveAllFilters(m_FilterGraph);
            if (AcapFilter != null)
            {
                Marshal.ReleaseComObject(AcapFilter);
                AcapFilter = null;
            }
            if (m_FilterGraph != null)
            {
                Marshal.ReleaseComObject(m_FilterGraph);
                m_FilterGraph = null;
            }
        }

        // video source
        public void VideoCard()
        {
            // Shows the property page of the video input device named by VideosourceByName, with
            // the same temporary-graph handling as AudioCard.
            m_FilterGraph = new FilterGraph() as IFilterGraph2;
            // This local hides the capFilter field, so the capture filter of a built graph is not
            // touched here.
            IBaseFilter capFilter = null;
            //Get Device Of Cat
            DsDevice[] VideoDevice = DsDevice.GetDevicesOfCat(FilterCategory.VideoInputDevice);

            capFilter = FilterGraphTools.AddFilterByName(m_FilterGraph,
            FilterCategory.VideoInputDevice, m_VideoName);
            DsError.ThrowExceptionForHR(hr);

            //Show Video Filter property page
            FilterGraphTools.ShowFilterPropertyPage(capFilter, Form.ActiveForm.Handle);
            FilterGraphTools.RemoveAllFilters(m_FilterGraph);
            if (capFilter != null)
            {
                Marshal.ReleaseComObject(capFilter);
                capFilter = null;
            }
            if (m_FilterGraph != null)
            {
                Marshal.ReleaseComObject(m_FilterGraph);
                m_FilterGraph = null;
            }
        }

        /// <summary>
        /// Applies a complete caller-built media type through the capture pin's IAMStreamConfig and
        /// frees that type's format block afterwards, so the caller must not free or reuse it.
        /// </summary>
        private void SetConfigParms(ICaptureGraphBuilder2 capGraph, IBaseFilter capFilter, AMMediaType media)
        {
            int hr;
            object o;

            // If neither the capture video pin nor the filter exposes IAMStreamConfig, o comes
            // back null and the check below turns that into an exception.
            hr = capGraph.FindInterface(PinCategory.Capture, MediaType.Video,
                capFilter, typeof(IAMStreamConfig).GUID, out o);

            IAMStreamConfig videoStreamConfig = (o as IAMStreamConfig);
            if (videoStreamConfig == null)
            {
                throw new Exception("Failed to get IAMStreamConfig");
            }
            hr = videoStreamConfig.SetFormat(media);
            DsError.ThrowExceptionForHR(hr);
            DsUtils.FreeAMMediaType(media);
            media = null;
        }

        /// <summary>
        /// Throws only for negative, failing HRESULTs; success codes such as S_FALSE pass through.
        /// </summary>
        private static void checkHR(int hr, string msg)
        {
            if (hr < 0)
            {
                DsError.ThrowExceptionForHR(hr);
            }
        }

        /// <summary>
        /// Walks the filter's pins one at a time and returns the first whose name equals pinname
        /// exactly, case included; with no match it throws through checkHR(-1), so the final return
        /// is not reached.
        /// </summary>
        private static IPin GetPin(IBaseFilter filter, string pinname)
        {
            IEnumPins epins;
            int hr = filter.EnumPins(out epins);
            checkHR(hr, "Can't enumerate pins");
            // Four bytes of COM task memory receive the fetched count that Next writes.
            IntPtr fetched = Marshal.AllocCoTaskMem(4);
            IPin[] pins = new IPin[1];
            // Next returns 0 (S_OK) while it fetched a pin and S_FALSE once the list is exhausted,
            // which ends the loop.
            while (epins.Next(1, pins, fetched) == 0)
            {
                PinInfo pinfo;
                pins[0].QueryPinInfo(out pinfo);
                // The name is compared before FreePinInfo, which releases the filter reference
                // QueryPinInfo placed in pinfo.
                bool found = (pinfo.name == pinname);
                DsUtils.FreePinInfo(pinfo);
                if (found)
                    return pins[0];
            }
            checkHR(-1, "Pin not found");
            return null;
        }

        /// <summary>
        /// Requests a fixed 1920 x 1080 format at 16 bits per pixel on the capture filter's pin
        /// named "Output0"; capFilter must already be set.
        /// </summary>
        private void CaptureCardSetting()
        {
            AMMediaType media;
                media = new AMMediaType();
                media.majorType = MediaType.Video;
                media.subType = new System.Guid("{43594448-0000-0010-8000-00AA00389B71}");
                media.formatType = FormatType.VideoInfo;
                media.fixedSizeSamples = true;
                media.formatSize = 88;
                // One frame at 2 bytes per pixel is 1920 * 1080 * 2 = 4,147,200 bytes, the same
                // value given as ImageSize below.
                media.sampleSize = (1920 * 1080 * 2);
                media.temporalCompression = false;
                VideoInfoHeader v = new VideoInfoHeader();
                v.SrcRect = new DsRect();
                v.TargetRect = new DsRect();
                v.BitRate = 629440000;
                // In 100-ns units, 400,000 is 40 ms per frame, that is 25 frames per second.
                v.AvgTimePerFrame = 400000;
                v.BmiHeader = new BitmapInfoHeader();
                v.BmiHeader.Size = 40;
                v.BmiHeader.Width = 1920;
                v.BmiHeader.Height = 1080;
                v.BmiHeader.Planes = 1;
                v.BmiHeader.BitCount = 16;
                v.BmiHeader.Compression = 1129923656;
                v.BmiHeader.ImageSize = (1920 * 1080 * 2);
                // The media type carries only a pointer to its format, so the header is copied
                // into COM task memory; FreeAMMediaType below frees that block.
                media.formatPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(v));
                Marshal.StructureToPtr(v, media.formatPtr, false);
                // The pin is found by its name rather than by category, and its IAMStreamConfig
                // takes the format.
                hr = ((IAMStreamConfig)GetPin(capFilter, "Output0")).SetFormat(media);
                DsUtils.FreeAMMediaType(media);                
        }

        /// <summary>
        /// Requests 48 kHz, 2-channel, 32-bit PCM on the capture filter's pin named "Output1", then
        /// throws if SetFormat failed.
        /// </summary>
        private void AudioCardSetting()
        {
            AMMediaType media;
                media = new AMMediaType();
                media.majorType = MediaType.Audio;
                media.subType = MediaSubType.PCM;
                media.formatType = FormatType.WaveEx;
                media.fixedSizeSamples = true;
                media.formatSize = 18;
                media.sampleSize = 8;
                media.temporalCompression = false;
                WaveFormatEx wv = new WaveFormatEx();
                wv.wFormatTag = 1;
                wv.nChannels = 2;
                wv.nSamplesPerSec = 48000;
                // Block align is channels * bits / 8 = 2 * 32 / 8 = 8 bytes, and the byte rate is
                // 48,000 * 8 = 384,000 bytes per second.
                wv.nAvgBytesPerSec = 384000;
                wv.nBlockAlign = 8;
                wv.wBitsPerSample = 32;
                media.formatPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(wv));
                Marshal.StructureToPtr(wv, media.formatPtr, false);
                hr = ((IAMStreamConfig)GetPin(capFilter, "Output1")).SetFormat(media);
                DsUtils.FreeAMMediaType(media);
                checkHR(hr, "Can't set format");
        }

        /// <summary>
        /// Tears down any earlier graph and builds the preview graph; m_Initialize is set only when
        /// every step succeeds, and a failure is reported by a message box rather than an
        /// exception, leaving a partly built graph in m_FilterGraph.
        /// </summary>
        public void InitializeGraph()
        {            
            // A graph left from an earlier build is released as the first step of the build
            // below, so it does not keep running in the preview or holding the devices.
            IFilterGraph2 oldGraph = m_FilterGraph;
            m_FilterGraph = new FilterGraph() as IFilterGraph2;
            // These interfaces are all casts of the one new graph object, so they stay usable only
            // as long as that graph.
            m_mediaCtrl = m_FilterGraph as IMediaControl;
            mediaSeeking = (IMediaSeeking)m_FilterGraph;
            mediaPosition = (IMediaPosition)m_FilterGraph;
            videoWindow = (IVideoWindow)m_FilterGraph;
            mediaEventEx = (IMediaEventEx)m_FilterGraph;
            basicAudio = (IBasicAudio)m_FilterGraph;
            // Any builder still held is dropped before a new one is bound to the new graph.
            if (capGraph != null)
            {
                Marshal.ReleaseComObject(capGraph);
                capGraph = null;
            }
            // So is the earlier graph's ROT entry.
            if (m_rot != null)
            {
                m_rot.Dispose();
            }
            m_rot = new DsROTEntry(m_FilterGraph);

            DsDevice[] captureDevice;
            DsDevice[] AudioCaptureDevice = DsDevice.GetDevicesOfCat(FilterCategory.AudioInputDevice);
            captureDevice = DsDevice.GetDevicesOfCat(FilterCategory.VideoInputDevice);

            try
            {
                // The earlier graph and its source filters go first, so the devices are free.
                if (oldGraph != null)
                {
                    Marshal.ReleaseComObject(oldGraph);
                    // The old graph is gone, so nothing is running; Start has to be called again
                    // for the new graph.
                    m_bRunning = false;
                }
                if (capFilter != null)
                {
                    Marshal.ReleaseComObject(capFilter);
                    capFilter = null;
                }
                if (AcapFilter != null)
                {
                    Marshal.ReleaseComObject(AcapFilter);
                    AcapFilter = null;
                }
                if (infiniteAudio != null)
                {
                    Marshal.ReleaseComObject(infiniteAudio);
                    infiniteAudio = null;
                }
                // The builder is bound to the new graph so that its FindPin and RenderStream calls
                // add and connect filters there.
                capGraph = new CaptureGraphBuilder2() as ICaptureGraphBuilder2;
                hr = capGraph.SetFiltergraph(m_FilterGraph);
                DsError.ThrowExceptionForHR(hr);

                // Both sources are added by name from their device categories.
                capFilter = FilterGraphTools.AddFilterByName(m_FilterGraph,
                FilterCategory.VideoInputDevice, m_VideoName);
                DsError.ThrowExceptionForHR(hr);

                AcapFilter = FilterGraphTools.AddFilterByName(m_FilterGraph,
                FilterCategory.AudioInputDevice, m_AudioName);
                DsError.ThrowExceptionForHR(hr);

                //Get Video Pin
                int resvalue0 = capGraph.FindPin(capFilter, PinDirection.Output, null, MediaType.Video, false, 0, out CaptureVideo);

                // Get audio Pin                
                int resvalue1 = capGraph.FindPin(capFilter, PinDirection.Output, null, MediaType.Audio, false, 0, out CaptureAudio);
                
                // The video device needs a video output pin: without one, CaptureVideo is null and
                // this call throws into the catch.
                PinInfo pInfo_vid, pInfo_aud;
                CaptureVideo.QueryPinInfo(out pInfo_vid);

                string Abit = "";
                // FindPin returns 0 only when the video capture device has its own audio output
                // pin; Abit then holds the first word of that pin's name.
                if (resvalue1 == 0)
                {
                    CaptureAudio.QueryPinInfo(out pInfo_aud);
                    Abit = pInfo_aud.name.Split(' ')[0];
                }
                string[] Vbit = pInfo_vid.name.Split(' ');

                //Infinite Pin Tee for Audio
                infiniteAudio = (IBaseFilter)new InfTee();
                // The infinite tee copies its input to every connected output; here the audio
                // grabber is its one branch.
                hr = m_FilterGraph.AddFilter(infiniteAudio, "Infinite pin Tee for Audio");
                DsError.ThrowExceptionForHR(hr);

                // A non-empty Abit means the video device carries its own audio, which is then
                // taken from capFilter, and AcapFilter stays in the graph unconnected. For
                // example, a pin named "Audio Out" gives Abit "Audio"; with no such pin, audio
                // comes from AcapFilter.
                if (Abit != "")
                {
                    // RenderStream with no pin category connects the source's audio output to the
                    // tee, letting the graph insert converters where needed.
                    hr = capGraph.RenderStream(null, MediaType.Audio, capFilter, null, infiniteAudio);
                }
                else
                {
                    hr = capGraph.RenderStream(null, MediaType.Audio, AcapFilter, null, infiniteAudio);
                }
                


                DsError.ThrowExceptionForHR(hr);

                //The Sample Grabber for audio
                AudioSampleGrabber = new SampleGrabber() as ISampleGrabber;
                // AudiobaseGrabFlt below is the same grabber object viewed as a filter, which
                // RenderStream needs.
                hr = m_FilterGraph.AddFilter((IBaseFilter)AudioSampleGrabber, "SampleGrabber for Audio");
                AudiobaseGrabFlt = AudioSampleGrabber as IBaseFilter;
                DsError.ThrowExceptionForHR(hr);
                hr = capGraph.RenderStream(null, MediaType.Audio, infiniteAudio, null, AudiobaseGrabFlt);
                DsError.ThrowExceptionForHR(hr);

                //Default Audio Render
                DefaultAudio = (IBaseFilter)Activator.CreateInstance(Type.GetTypeFromCLSID(CLSID_DefaultAudio));
                hr = m_FilterGraph.AddFilter(DefaultAudio, "Default Audio Render");
                DsError.ThrowExceptionForHR(hr);

                // AudioMeter is registered as buffer callback before the grabber's output is
                // rendered to the audio renderer.
                ConfigureAudioSampleGrabber(AudioSampleGrabber);
                hr = capGraph.RenderStream(null, MediaType.Audio, AudiobaseGrabFlt, null, DefaultAudio);
                DsError.ThrowExceptionForHR(hr);

                // Creating by CLSID throws when the scaler is not registered on the machine, which
                // ends the build in the catch.
                ImageScaler = (IBaseFilter)Activator.CreateInstance(Type.GetTypeFromCLSID(CLSID_ImageScaler));
                hr = m_FilterGraph.AddFilter(ImageScaler, "Elecard ImageScaler Filter");
                DsError.ThrowExceptionForHR(hr);
                // The capture video goes into the scaler first, so the grabber and renderer
                // downstream see the scaled picture.
                hr = capGraph.RenderStream(null, MediaType.Video, capFilter, null, ImageScaler);
                DsError.ThrowExceptionForHR(hr);

                // Sets 720 x 576 on the scaler and writes Width and Height, which SaveSizeInfo
                // later replaces with the values taken from the grabber's connection.
                ModuleConfigImageScaler();

                //The Sample Grabber for Video   
                VideoSampleGrabber = new SampleGrabber() as ISampleGrabber;
                VideobaseGrabFlt = VideoSampleGrabber as IBaseFilter;
                // The RGB32 type and callback are set before the grabber connects, so the scaler's
                // output reaches OverlaySampleGrabber as 32-bit RGB.
                ConfigureSampleGrabber(VideoSampleGrabber);
                hr = m_FilterGraph.AddFilter(VideobaseGrabFlt, "SampleGrabber for Video");
                DsError.ThrowExceptionForHR(hr);
                hr = capGraph.RenderStream(null, MediaType.Video, ImageScaler, null, VideobaseGrabFlt);
                DsError.ThrowExceptionForHR(hr);
                
                //The Video Window
                VideoRender = (IBaseFilter)new VideoMixingRenderer9();
                // Added before it is configured; the mode calls below act on the renderer inside
                // the graph.
                hr = m_FilterGraph.AddFilter(VideoRender, "Video Renderer");
                DsError.ThrowExceptionForHR(hr);

                // VideoOverlay              
                IVMRFilterConfig9 filterconfig9 = VideoRender as IVMRFilterConfig9;
                if (filterconfig9 != null)
                {
                    // In windowed mode the renderer draws into its own window, exposed through the
                    // graph's IVideoWindow, which SetupVideoWindow places inside the preview
                    // control.
                    hr = filterconfig9.SetRenderingMode(VMR9Mode.Windowed);
                    DsError.ThrowExceptionForHR(hr);

                    hr = filterconfig9.SetNumberOfStreams(1);
                    DsError.ThrowExceptionForHR(hr);
                }

                // Applied only when the renderer exposes the windowless control interface.
                IVMRWindowlessControl9 windowconfig9 = VideoRender as IVMRWindowlessControl9;
                if (windowconfig9 != null)
                {
                    hr = windowconfig9.SetAspectRatioMode(VMR9AspectRatioMode.None);
                    DsError.ThrowExceptionForHR(hr);
                }
                // Last link of the video chain: capture, scaler, grabber, renderer.
                hr = capGraph.RenderStream(null, MediaType.Video, VideobaseGrabFlt, null, VideoRender);
                DsError.ThrowExceptionForHR(hr);

                //Save Video Size Info
                SaveSizeInfo();
                // Both format reads need connected grabbers, so they follow all RenderStream
                // calls.
                SetAudioSampleGrabber(AudioSampleGrabber);
                // Add Preview Window
                SetupVideoWindow();
                // Reached only when every step above succeeded.
                m_Initialize = true;
            }
            catch (Exception e)
            {
                // Every build failure ends here with the same message and is not rethrown.
                MessageBox.Show(
                            @"Please check the Capture Card",
                            "Something went wrong in Capture Card...",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
            }
            finally
            {
                // Releases only these local wrapper references. The graph keeps its own references
                // to the filters it holds, so the running pipeline stays intact. capFilter,
                // AcapFilter and infiniteAudio are not released here but in CloseInterfaces.
                if (capGraph != null)
                {
                    Marshal.ReleaseComObject(capGraph);
                    capGraph = null;
                }                
                if (AudioDecoder != null)
                {
                    Marshal.ReleaseComObject(AudioDecoder);
                    AudioDecoder = null;
                }
                if (VideoDecoder != null)
                {
                    Marshal.ReleaseComObject(VideoDecoder);
                    VideoDecoder = null;
                }

                // Runs even when the build stopped half way; filters already added stay referenced
                // by the graph until CloseInterfaces or the next build releases it.
                if (AudioSampleGrabber != null)
                {
                    Marshal.ReleaseComObject(AudioSampleGrabber);
                    AudioSampleGrabber = null;
                }
                if (AudiobaseGrabFlt != null)
                {
                    Marshal.ReleaseComObject(AudiobaseGrabFlt);
                    AudiobaseGrabFlt = null;
                }
                if (DefaultAudio != null)
                {
                    Marshal.ReleaseComObject(DefaultAudio);
                    DefaultAudio = null;
                }

                if (ImageScaler != null)
                {
                    Marshal.ReleaseComObject(ImageScaler);
                    ImageScaler = null;
                }

                if (VideobaseGrabFlt != null)
                {
                    Marshal.ReleaseComObject(VideobaseGrabFlt);
                    VideobaseGrabFlt = null;
                }
                if (VideoSampleGrabber != null)
                {
                    Marshal.ReleaseComObject(VideoSampleGrabber);
                    VideoSampleGrabber = null;
                }
                if (VideoRender != null)
                {
                    Marshal.ReleaseComObject(VideoRender);
                    VideoRender = null;
                }
            }
        }

        /// <summary>
        /// Reads the video grabber's connected format, passes its geometry to OverlaySampleGrabber,
        /// then fills the public Width, Height, VBitRate and Frames, using the non-zero overrides
        /// in place of connected values.
        /// </summary>
        public void SaveSizeInfo()
        {
            // Grab image size info
            try
            {
                int hr;
                AMMediaType media = new AMMediaType();
                // The grabber must already be connected; InitializeGraph calls this after the
                // video chain is rendered.
                hr = VideoSampleGrabber.GetConnectedMediaType(media);
                DsError.ThrowExceptionForHR(hr);
                // Only a VideoInfo header is understood; any other format type goes to the catch.
                if ((media.formatType != FormatType.VideoInfo) || (media.formatPtr == IntPtr.Zero))
                {
                    throw new NotSupportedException("Unknown Grabber Media Format");
                }
                VideoInfoHeader videoInfoHeader = (VideoInfoHeader)Marshal.PtrToStructure(media.formatPtr, typeof(VideoInfoHeader));
                // The grabber reads the frames as they arrive, so it takes the connected size
                // before any override below.
                grabber.m_videoWidth = videoInfoHeader.BmiHeader.Width;
                grabber.m_videoHeight = videoInfoHeader.BmiHeader.Height;
                // Bytes per row: with the RGB32 grabber type, BitCount 32 gives 4 bytes per pixel,
                // so a 720-pixel row is 2,880 bytes.
                grabber.m_stride = grabber.m_videoWidth * (videoInfoHeader.BmiHeader.BitCount / 8);
                if (m_Frames != 0)
                {
                    // For m_Frames 30: 10,000,000 / 30 = 333,333 units of 100 ns; only this local
                    // copy changes, not the graph's format.
                    videoInfoHeader.AvgTimePerFrame = 10000000 / m_Frames;
                }
                if (m_Width != 0 && m_Hight != 0)
                {
                    videoInfoHeader.BmiHeader.Width = m_Width;
                    videoInfoHeader.BmiHeader.Height = m_Hight;
                }
                Width = videoInfoHeader.BmiHeader.Width;
                Height = videoInfoHeader.BmiHeader.Height;
                // For example, a BitRate of 629,440,000 gives 629440.
                VBitRate = videoInfoHeader.BitRate / 1000;
                // Back to frames per second: 10,000,000 / 333,333 = 30 in integer division, or 25
                // from 400,000; a zero AvgTimePerFrame throws here and lands in the catch.
                Frames = 10000000 / videoInfoHeader.AvgTimePerFrame;

                DsUtils.FreeAMMediaType(media);
                media = null;

            }
            catch (Exception e)
            {
                MessageBox.Show(
                              @"Please check the Capture Card",
                              "Something went wrong in Capture Card...",
                              MessageBoxButtons.OK,
                              MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Restricts the video grabber to RGB32 video and routes each frame to
        /// OverlaySampleGrabber.
        /// </summary>
        private void ConfigureSampleGrabber(ISampleGrabber sampGrabber)
        {
            try
            {
                int hr;
                AMMediaType media;
                media = new AMMediaType();
                media.majorType = MediaType.Video;
                media.subType = MediaSubType.RGB32;
                media.formatType = FormatType.VideoInfo;
                hr = sampGrabber.SetMediaType(media);
                DsError.ThrowExceptionForHR(hr);
                DsUtils.FreeAMMediaType(media);
                media = null;
                // The 1 selects the BufferCB callback, which is handed each sample's buffer; 0
                // would select SampleCB.
                hr = sampGrabber.SetCallback(grabber, 1);
                DsError.ThrowExceptionForHR(hr);
            }
            catch (Exception e)
            {
                MessageBox.Show(
                              @"Please check the Capture Card",
                              "Something went wrong in Capture Card...",
                              MessageBoxButtons.OK,
                              MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Restricts the audio grabber to PCM and routes each buffer to AudioMeter through
        /// BufferCB.
        /// </summary>
        private void ConfigureAudioSampleGrabber(ISampleGrabber sampGrabber)
        {
            try
            {
                AMMediaType media = new AMMediaType();
                media.majorType = MediaType.Audio;
                media.subType = MediaSubType.PCM;
                int hr = sampGrabber.SetMediaType(media);
                DsError.ThrowExceptionForHR(hr);
                DsUtils.FreeAMMediaType(media);
                media = null;
                hr = sampGrabber.SetCallback(AudioMeter, 1);
                DsError.ThrowExceptionForHR(hr);
            }
            catch (Exception e)
            {
                MessageBox.Show(
                              @"Please check the Capture Card",
                              "Something went wrong in Capture Card...",
                              MessageBoxButtons.OK,
                              MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Reports the connected format's sample rate and bitrate, then asks for 44,100 Hz, 16 bits
        /// and 2 channels. The connection is already made, so the SetMediaType call below only
        /// affects later connections.
        /// </summary>
        private void SetAudioSampleGrabber(ISampleGrabber sampGrabber)
        {
            try
            {
                AMMediaType media = new AMMediaType();
                media.formatType = FormatType.WaveEx;
                //get the media type from the SampleGrabber
                int hr = sampGrabber.GetConnectedMediaType(media);
                // A failing HRESULT becomes an exception and ends in the catch.
                if (hr < 0)
                {
                    Marshal.ThrowExceptionForHR(hr);
                }
                if ((media.formatType != FormatType.WaveEx) || (media.formatPtr == IntPtr.Zero))
                {
                    throw new NotSupportedException("Unknown Grabber Media Format");
                }
                //retrieve the size info
                WaveFormatEx wfex = new WaveFormatEx();
                // The connected values read here supply Samples and the bitrate before the fields
                // are overwritten below.
                wfex = (WaveFormatEx)Marshal.PtrToStructure(media.formatPtr, typeof(WaveFormatEx));
                // Sample rate in Hz of the connected stream, such as 48,000.
                Samples = wfex.nSamplesPerSec;
                // For example 16-bit stereo at 44,100 Hz: 176,400 * 8 / 1000 = 1411.2, which
                // rounds to 1411 kb/s.
                m_AudioBiteRate = (int)Math.Round((double)(wfex.nAvgBytesPerSec * 8) / 1000);
                wfex.wBitsPerSample = 16;
                wfex.nSamplesPerSec = 44100;
                wfex.nChannels = 2;
                wfex.wFormatTag = 1;
                wfex.cbSize = 0;
                // For 2 channels at 16 bits: 2 * 16 / 8 = 4 bytes per block, and 4 * 44,100 =
                // 176,400 bytes per second.
                wfex.nBlockAlign = (short)((wfex.nChannels * wfex.wBitsPerSample) / 8);
                wfex.nAvgBytesPerSec = wfex.nBlockAlign * wfex.nSamplesPerSec;

                // The new format overwrites the connected type's format block in place.
                Marshal.StructureToPtr(wfex, media.formatPtr, false);
                sampGrabber.SetMediaType(media);

                // Only the format block is freed here, and the pointer is cleared afterwards.
                Marshal.FreeCoTaskMem(media.formatPtr); media.formatPtr = IntPtr.Zero;
            }
            catch (Exception e)
            {
                MessageBox.Show(
                              @"Please check the Capture Card",
                              "Something went wrong in Capture Card...",
                              MessageBoxButtons.OK,
                              MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Makes the graph's video window a child of PreviewWindow. PreviewWindow must not be null
        /// here. The Resize handler is removed before it is added, so it is hooked only once.
        /// </summary>
        public void SetupVideoWindow()
        {
            try
            {
                int hr = 0;

                //Set the video window to be a child of the main window
                hr = videoWindow.put_Owner(PreviewWindow.Handle);
                // A failing HRESULT at any step jumps to the catch and skips the steps after it.
                if (hr < 0) Marshal.ThrowExceptionForHR(hr);

                //Set video window style
                hr = videoWindow.put_WindowStyle(WindowStyle.Child | WindowStyle.ClipChildren);
                if (hr < 0) Marshal.ThrowExceptionForHR(hr);

                //Position video window in client rect of owner window
                previewWindow.Resize -= new EventHandler(onPreviewWindowResize);
                // Removing first keeps repeated builds from stacking handlers on the same control.
                previewWindow.Resize += new EventHandler(onPreviewWindowResize);
                // Sizes the video window once right away, since no Resize event fires until the
                // control changes size.
                onPreviewWindowResize(this, null);

                //Make the video window visible, now that it is properly positioned
                hr = videoWindow.put_Visible(OABool.True);
                if (hr < 0) Marshal.ThrowExceptionForHR(hr);

                // A zero window handle means no window receives WM_GRAPHNOTIFY, so graph events
                // are not posted.
                hr = mediaEventEx.SetNotifyWindow(IntPtr.Zero, WM_GRAPHNOTIFY, IntPtr.Zero);
                if (hr < 0) Marshal.ThrowExceptionForHR(hr);
            }
            catch (Exception e)
            {
                MessageBox.Show(
                              @"Please check the Capture Card",
                              "Something went wrong in Capture Card...",
                              MessageBoxButtons.OK,
                              MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Stretches the video window over the whole client area of the preview control, so the
        /// picture follows the control's shape.
        /// </summary>
        protected void onPreviewWindowResize(object sender, EventArgs e)
        {
            try
            {
                // Skipped when no graph has been built yet or CloseInterfaces has already cleared
                // videoWindow.
                if (videoWindow != null)
                {
                    //Position video window in client rect of owner window
                    Rectangle rc = previewWindow.ClientRectangle;
                    videoWindow.SetWindowPosition(0, 0, rc.Width, rc.Height);
                }
            }
            catch (Exception error)
            {
                MessageBox.Show(
                              @"Please check the Capture Card",
                              "Something went wrong in Capture Card...",
                              MessageBoxButtons.OK,
                              MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Sets five scaler options through IModuleConfig, committing after each one: output 720 x
        /// 576 plus fixed picture-type, resize and resize-type values; nothing is set when the
        /// scaler lacks that interface.
        /// </summary>
        public void ModuleConfigImageScaler()
        {
            // IModuleConfig reference image scaler interface for transform source
            IModule.IModuleConfig imscalertransform = ImageScaler as IModule.IModuleConfig;

            // picture type
            object pictype = 2;
            // resize image
            object resizeimage = 1;
            // resize type
            object resizetype = 3;
            // dest height
            object destheight = 576;
            // dest width
            object destwidth = 720;

            if (imscalertransform != null)
            {
                // CommitChanges writes into its out argument, replacing the local object; Width
                // and Height are read before their commits, while the locals still hold 720 and
                // 576.
                imscalertransform.SetValue(ImScaler_PictureType, ref pictype);
                hr = imscalertransform.CommitChanges(out pictype);

                imscalertransform.SetValue(ImScaler_ResizeImage, ref resizeimage);
                hr = imscalertransform.CommitChanges(out resizeimage);

                imscalertransform.SetValue(ImScaler_ResizeType, ref resizetype);
                hr = imscalertransform.CommitChanges(out resizetype);

                imscalertransform.SetValue(ImScaler_DestWidth, ref destwidth);
                Width = Convert.ToInt32(destwidth);
                hr = imscalertransform.CommitChanges(out destwidth);

                imscalertransform.SetValue(ImScaler_DestHeight, ref destheight);
                Height = Convert.ToInt32(destheight);
                hr = imscalertransform.CommitChanges(out destheight);

                // Only the hr of the last commit reaches this check.
                DsError.ThrowExceptionForHR(hr);
            }
        }

        /// <summary>
        /// Current position of the graph in seconds, as IMediaPosition reports it; mediaPosition
        /// exists only after InitializeGraph.
        /// </summary>
        public double getPosition()
        {
            double position = 0.0;
            mediaPosition.get_CurrentPosition(out position);
            return position;
        }

        /// <summary>
        /// Graph duration in seconds from IMediaPosition.
        /// </summary>
        public double getDuration()
        {
            double position = 0.0;
            mediaPosition.get_Duration(out position);
            return position;
        }

        /// <summary>
        /// Stops the graph, hides and detaches its window, then releases source, renderer, grabber
        /// and control references. The ROT entry and graph are handled after the try block, so
        /// they are released even when an earlier step throws. Called from both Dispose and the
        /// finalizer.
        /// </summary>
        private void CloseInterfaces()
        {
            // Everything from the stop to the interface releases sits inside the m_mediaCtrl
            // check, so when no graph was built only the ROT entry and graph below are handled.
            try
            {
                // Stop the media capture.
                if (m_mediaCtrl != null)
                {
                    int hr = m_mediaCtrl.Stop();                   

                    // The window is hidden and detached from the preview control while the graph
                    // is still held.
                    if (mediaEventEx != null)
                        mediaEventEx.SetNotifyWindow(IntPtr.Zero, WM_GRAPHNOTIFY, IntPtr.Zero);
                    if (videoWindow != null)
                    {
                        videoWindow.put_Visible(OABool.False);
                        videoWindow.put_Owner(IntPtr.Zero);                        
                    }
                    if (previewWindow != null)
                        previewWindow.Resize -= new EventHandler(onPreviewWindowResize);
                    
                    // The graph still holds its own references here; these releases only drop the
                    // fields, and the filters go when the graph is released last.
                    if (capGraph != null)
                    {
                        Marshal.ReleaseComObject(capGraph);
                        capGraph = null;
                    }
                    if (capFilter != null)
                    {
                        Marshal.ReleaseComObject(capFilter);
                        capFilter = null;
                    }
                    if (AcapFilter != null)
                    {
                        Marshal.ReleaseComObject(AcapFilter);
                        AcapFilter = null;
                    }
                    if (infiniteAudio != null)
                    {
                        Marshal.ReleaseComObject(infiniteAudio);
                        infiniteAudio = null;
                    }
                    
                    if (AudioDecoder != null)
                    {
                        Marshal.ReleaseComObject(AudioDecoder);
                        AudioDecoder = null;
                    }
                    if (VideoDecoder != null)
                    {
                        Marshal.ReleaseComObject(VideoDecoder);
                        VideoDecoder = null;
                    }

                    if (AudioSampleGrabber != null)
                    {
                        Marshal.ReleaseComObject(AudioSampleGrabber);
                        AudioSampleGrabber = null;
                    }
                    if (AudiobaseGrabFlt != null)
                    {
                        Marshal.ReleaseComObject(AudiobaseGrabFlt);
                        AudiobaseGrabFlt = null;
                    }
                    if (DefaultAudio != null)
                    {
                        Marshal.ReleaseComObject(DefaultAudio);
                        DefaultAudio = null;
                    }

                    if (ImageScaler != null)
                    {
                        Marshal.ReleaseComObject(ImageScaler);
                        ImageScaler = null;
                    }
                    
                    if (VideobaseGrabFlt != null)
                    {
                        Marshal.ReleaseComObject(VideobaseGrabFlt);
                        VideobaseGrabFlt = null;
                    }
                    if (VideoSampleGrabber != null)
                    {
                        Marshal.ReleaseComObject(VideoSampleGrabber);
                        VideoSampleGrabber = null;
                    }
                    if (VideoRender != null)
                    {
                        Marshal.ReleaseComObject(VideoRender);
                        VideoRender = null;
                    }
                    
                    // The control interfaces are casts of the graph and are released before the
                    // graph itself.
                    if (m_mediaCtrl != null)
                    {
                        Marshal.ReleaseComObject(m_mediaCtrl);
                        m_mediaCtrl = null;
                    }
                    if (videoWindow != null)
                    {
                        Marshal.ReleaseComObject(videoWindow);
                        videoWindow = null;
                    }
                    if (mediaEventEx != null)
                    {
                        Marshal.ReleaseComObject(mediaEventEx);                      
                        mediaEventEx = null;
                    }

                    pDisplay = null;
                    m_mediaCtrl = null;
                    // Cleared so a later Start on a rebuilt graph is not skipped.
                    m_bRunning = false;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(
                             @"Please check the Capture Card",
                             "Something went wrong in Capture Card...",
                             MessageBoxButtons.OK,
                             MessageBoxIcon.Warning);
            }
            if (m_rot != null)
            {
                m_rot.Dispose();
            }
            if (m_FilterGraph != null)
            {
                Marshal.ReleaseComObject(m_FilterGraph);
                m_FilterGraph = null;
            }
            // Forces a full garbage collection once all references are released.
            GC.Collect();
        }

        /// <summary>
        /// Changes only the values it is given: reads the capture pin's current format, replaces
        /// frame rate, width and height where the argument is above zero, writes it back, then
        /// clears the pin's video-control mode when vertical flip is supported.
        /// </summary>
        private void SetConfigParms(ICaptureGraphBuilder2 capGraph, IBaseFilter capFilter,
        int iFrameRate, int iWidth, int iHeight)
        {
            int hr;
            object o;
            AMMediaType media;

            // May be null when the filter has no IAMVideoControl, in which case the flip step is
            // skipped.
            IAMVideoControl videoControl = capFilter as IAMVideoControl;
            hr = capGraph.FindInterface(PinCategory.Capture, MediaType.Video, capFilter, typeof(IAMStreamConfig).GUID, out o);

            IAMStreamConfig videoStreamConfig = o as IAMStreamConfig;
            try
            {
                if (videoStreamConfig == null)
                {
                    throw new Exception("Failed to get IAMStreamConfig");
                }

                hr = videoStreamConfig.GetFormat(out media);
                DsError.ThrowExceptionForHR(hr);

                VideoInfoHeader v = new VideoInfoHeader();
                // VideoInfoHeader is a class, so this overload fills the v instance from the
                // format block.
                Marshal.PtrToStructure(media.formatPtr, v);
                if (iFrameRate > 0)
                {
                    // For iFrameRate 25: 10,000,000 / 25 = 400,000 units of 100 ns.
                    v.AvgTimePerFrame = 10000000 / iFrameRate;
                }
                if (iWidth > 0)
                {
                    v.BmiHeader.Width = iWidth;
                }
                if (iHeight > 0)
                {
                    v.BmiHeader.Height = iHeight;
                }

                // The edited header goes back into the same format block before SetFormat reads
                // it.
                Marshal.StructureToPtr(v, media.formatPtr, false);

                hr = videoStreamConfig.SetFormat(media);
                DsError.ThrowExceptionForHR(hr);

                DsUtils.FreeAMMediaType(media);
                media = null;

                if (videoControl != null)
                {
                    VideoControlFlags pCapsFlags;

                    // The first capture-category pin is the one whose caps and mode are queried.
                    IPin pPin = DsFindPin.ByCategory(capFilter, PinCategory.Capture, 0);

                    hr = videoControl.GetCaps(pPin, out pCapsFlags);
                    DsError.ThrowExceptionForHR(hr);

                    if ((pCapsFlags & VideoControlFlags.FlipVertical) > 0)
                    {
                        VideoControlFlags lMode;

                        hr = videoControl.GetMode(pPin, out lMode);
                        DsError.ThrowExceptionForHR(hr);

                        // Setting None clears every mode flag on the pin, not only the vertical
                        // flip.
                        hr = videoControl.SetMode(pPin, VideoControlFlags.None);
                    }
                }
            }
            finally
            {
                // Released in the finally, so it happens even when a format call throws.
                Marshal.ReleaseComObject(videoStreamConfig);
            }
        }

        /// <summary>
        /// Applies the stored AudioValume to the graph's audio output; basicAudio exists only after
        /// InitializeGraph, and a failure is shown rather than thrown.
        /// </summary>
        public void SetupAudio()
        {
            try
            {
                basicAudio.put_Volume(m_Valume);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message,
                           "Something went wrong in play",
                           MessageBoxButtons.OK,
                           MessageBoxIcon.Warning);
            }
        }
        /// <summary>
        /// Sets the volume straight from the argument without storing it in AudioValume, so a later
        /// SetupAudio goes back to the stored value.
        /// </summary>
        public void SetAudio(int Valume)
        {
            try
            {
                basicAudio.put_Volume(Valume);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message,
                           "Audio Problem",
                           MessageBoxButtons.OK,
                           MessageBoxIcon.Warning);
            }
        }
    } // Class
} // Namespace
