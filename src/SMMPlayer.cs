/*
 * Plays a media file through a DirectShow filter graph into a WinForms control. Along the way, two
 * sample grabbers pass decoded video frames to an OverlaySampleGrabber and PCM audio buffers to an
 * AudioLevel meter. InitializeGraph must run first, after FileName and PreviewWindow are set. It
 * builds the graph, connects source to video grabber to renderer and source to audio grabber to
 * default audio renderer, then reads the connected formats and attaches the video window. Start,
 * Pause and Stop move currentState, and the position and seeking members all work through
 * interfaces cast from the same graph object. Dispose and the finalizer both run CloseInterfaces,
 * and many failures are reported in a message box rather than thrown.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using DirectShowLib;

namespace LiveEditor
{
    /// <summary>
    /// Each instance wraps the graph built by its latest InitializeGraph call; callers set FileName
    /// and PreviewWindow before that call and call Dispose when done with playback.
    /// </summary>
    public class SMMPlayer
    {
        #region UUIDs

        static readonly Guid StreamLabs_Guid = new Guid("17CCA71B-ECD7-11D0-B908-00A0C9223196");

        static readonly Guid CLSID_MainConceptH264Encoder = new Guid("F9D05B58-A2D6-431A-9252-1F05EA2F3364");
        static readonly Guid CLSID_AX64H264Encoder = new Guid("81CB8064-3395-4621-998C-840EF848B73C");
        static readonly Guid CLSID_MainConcept_MP4Muxe = new Guid("CFD28198-115C-4606-BD64-27A7E0051D2A");
        static readonly Guid CLSID_AX64_MP4Muxe = new Guid("A2D000F1-918C-434B-BDB2-DC81074160EB");
        static readonly Guid CLSID_AX64_FileWriter = new Guid("38781F76-570A-4A04-8FCE-90AAB0D5E0E5");
        static readonly Guid CLSID_MainConceptAACEncoder = new Guid("34C7AD29-A6FD-48E1-9AEF-E7A7397912B7");
        static readonly Guid CLSID_AX64AACEncoder = new Guid("9673AAF5-CF8D-46C4-A5CD-85991B18F536");
        static readonly Guid CLSID_ElecardImageScaler = new Guid("BEB7FFE8-37BA-4849-AE26-7A10EF20A303");
        static readonly Guid CLSID_DefaultAudio = new Guid("79376820-07D0-11CF-A24D-0020AFD79767");
        static readonly Guid CLSID_ImageScaler = new Guid("BEB7FFE8-37BA-4849-AE26-7A10EF20A303");
        static readonly Guid CLSID_ElecardMPEGDemultiplexer = new Guid("136DCBF5-3874-4B70-AE3E-15997D6334F7");
        static readonly Guid CLSID_MicrosoftDTVVideoDecoder = new Guid("212690FB-83E5-4526-8FD7-74478B7939CD");
        static readonly Guid CLSID_MicrosoftDTVAudioDecoder = new Guid("E1F1A0B8-BEEE-490D-BA7C-066C40B5E2B9");
        /// <summary>
        /// InitializeGraph creates filters from CLSID_SMM_TimelinePreviewSource and
        /// CLSID_DefaultAudio by looking up their COM types with Type.GetTypeFromCLSID.
        /// </summary>
        static readonly Guid CLSID_SMM_TimelinePreviewSource = new Guid("8E5A8FCC-9662-4B6A-BF09-E901A55ABAA9");

        /// <summary>
        /// SMAT_CodecsSet and SMAT_SilentPath are the parameter keys ModuleConfigNWSource passes to
        /// IModuleConfig.SetValue on the source filter.
        /// </summary>
        static readonly Guid SMAT_CodecsSet = new Guid("17B25796-46AB-44a6-BBF4-9A3A160E63FB");
        static readonly Guid SMAT_SilentPath = new Guid("2E83B26B-65B3-4609-95B5-E918A96AE151");
        /// <summary>
        /// Default_Codecs_Profile is the value ModuleConfigNWSource writes under SMAT_CodecsSet;
        /// this class passes it through as one opaque string and never parses it.
        /// </summary>
        private const string Default_Codecs_Profile = "dmx<type:MPEG2>_EL__mux<type:MPEG2>_EL__enc<type:AVC>_EL__enc<type:MPEG2>_EL__dec<type:HEVC>_EL__dec<type:AVC>_EL__dec<type:MPEG2>_MC__dec<type:HEVC>_MC__dec<type:AVC>_MC__dec<type:MPEG2>_EL__ixr<type:MPEG2>_EL__dmx<type:MP4>_SM__mux<type:MP4>_SM__dmx<type:FLV>_SM__mux<type:FLV>_SM__dmx<type:MXF>_NB__mux<type:MXF>_NB";
        private const string Default_Codecs_Profile_format_MC_hevccodecs = "dmx<type:MPEG2>_EL__mux<type:MPEG2>_EL__enc<type:AVC>_EL__enc<type:MPEG2>_EL__enc<type:HEVC>_MC__dec<type:HEVC>_MC__dec<type:AVC>_MC__dec<type:MPEG2>_EL__ixr<type:MPEG2>_EL__dmx<type:MP4>_SM__mux<type:MP4>_SM__dmx<type:FLV>_SM__mux<type:FLV>_SM";
        private const string Default_Codecs_Profile_SMM = "dmx<type:MPEG2>_EL__mux<type:MPEG2>_SM__enc<type:AVC>_EL__enc<type:MPEG2>_EL__dec<type:HEVC>_EL__dec<type:AVC>_EL__dec<type:MPEG2>_EL__ixr<type:MPEG2>_EL__dmx<type:MP4>_SM__mux<type:MP4>_SM__dmx<type:FLV>_SM__mux<type:FLV>_SM__dmx<type:MXF>_NB__mux<type:MXF>_NB";
        private const string Default_Codecs_Profile_format_Intel_hevccodecs = "dmx<type:MPEG2>_EL__mux<type:MPEG2>_EL__enc<type:AVC>_EL__enc<type:MPEG2>_EL__enc<type:HEVC>_IN__dec<type:HEVC>_IN__dec<type:AVC>_EL__dec<type:MPEG2>_EL__ixr<type:MPEG2>_EL__dmx<type:MP4>_SM__mux<type:MP4>_SM__dmx<type:FLV>_SM__mux<type:FLV>_SM";

        /// <summary>
        /// GraphState records what this class last asked the graph to do, separate from the
        /// FilterState DirectShow reports; Exiting is set only by CloseInterfaces.
        /// </summary>
        public enum GraphState
        {
            Stopped,
            Paused,
            Running,
            Exiting
        }

        static readonly Guid SMFLS_UsePendingGraphs = new Guid("89E4AA7A-39AA-42D4-A05D-5063EEE603A5");
        #endregion

        #region Private Variables
        /// <summary>
        /// hr keeps the last HRESULT from control calls; a negative value is a failure, which most
        /// callers turn into an exception through DsError.ThrowExceptionForHR.
        /// </summary>
        private int hr = 0;
        /// <summary>
        /// State is the last FilterState written by the Status getter.
        /// </summary>
        FilterState State;
        /// <summary>
        /// m_FilterGraph is the only graph object; m_mediaCtrl, videoWindow, mediaEventEx,
        /// basicVideo, basicAudio, mediaSeeking and mediaPosition are all casts of it, so they are
        /// valid only while it is.
        /// </summary>
        private IFilterGraph2 m_FilterGraph = null;
        private IMediaControl m_mediaCtrl = null;
        private IVideoWindow videoWindow = null;
        private IMediaEventEx mediaEventEx = null;
        public DirectShowLib.DES.IMediaDet mediaDet = null;
        public IBasicVideo basicVideo = null;
        /// <summary>
        /// volatile so a read from another thread sees the latest value; it is written only by
        /// Start, Pause, Stop and CloseInterfaces.
        /// </summary>
        private volatile GraphState currentState = GraphState.Stopped;
        public bool m_bRunning = false;

        public bool m_Recording = false;
        public bool m_Video = false;
        public bool m_Audio = false;
        public bool m_Initialize = false;

        protected Control previewWindow = null;
        /// <summary>
        /// WM_APP (0x8000) plus one, the message id passed to IMediaEventEx.SetNotifyWindow.
        /// </summary>
        public const int WM_GRAPHNOTIFY = 0x8000 + 1;

        /// <summary>
        /// Frames, Width, Height and VBitRate are filled by SaveSizeInfo and Samples by
        /// SetAudioSampleGrabber, so they stay zero until InitializeGraph has connected the
        /// grabbers.
        /// </summary>
        public long Frames = 0;
        public int Width = 0;
        public int Height = 0;
        public int Samples = 0;
        public int VBitRate = 0;
        public int ABitRate = 0;
        /// <summary>
        /// m_Frames, m_Width and m_Hight are optional overrides; zero means SaveSizeInfo keeps the
        /// connected value.
        /// </summary>
        int m_Frames = 0;
        int m_Samples = 0;
        int m_Width = 0;
        private int m_Hight = 0;
        private int m_AudioBiteRate = 0;
        #region Capture
        private int m_VideoCard = 0;

        private int m_AudioCard = 0;
        private string m_AudioName = "";
        private string m_VideoName = "";
        IBaseFilter capFilter = null;
        IPin VideoCapturePin = null;
        IPin VideoPreviewPin = null;
        IPin AudioCapturePin = null;
        ICaptureGraphBuilder2 capGraph = null;
        IBaseFilter MicrosoftDTVVideoDecoder = null;
        IBaseFilter MicrosoftDTVAudioDecoder = null;
        /// <summary>
        /// VideoSampleGrabber and VideobaseGrabFlt survive InitializeGraph, since SaveSizeInfo
        /// reads the grabber later, while the audio grabber references are released at the end of
        /// InitializeGraph.
        /// </summary>
        ISampleGrabber VideoSampleGrabber = null;
        ISampleGrabber AudioSampleGrabber = null;
        IBaseFilter AudiobaseGrabFlt = null;

        IBaseFilter VideobaseGrabFlt = null;
        IBaseFilter VideoDecoder = null;
        IBaseFilter AudioDecoder = null;
        IBaseFilter DefaultAudio = null;
        IBaseFilter VideoRender = null;
        IBaseFilter infiniteAudio = null;
        IBaseFilter NullVideoRender = null;
        IBasicAudio basicAudio = null;
        IBaseFilter ElecardMPEGDemultiplexer = null;
        IBaseFilter SMM_TimelinePreviewSource = null;
        IBaseFilter SMM_Timeline = null;

        public IMediaSeeking mediaSeeking = null;
        public IMediaPosition mediaPosition = null;
        /// <summary>
        /// Both callback objects exist from construction, so the thumbnail and audio-level
        /// properties can be read or set before any graph is built.
        /// </summary>
        OverlaySampleGrabber grabber = new OverlaySampleGrabber();
        AudioLevel AudioMeter = new AudioLevel();


        private int m_Valume;
        private string m_ChannelName = "";
        private string m_FileName = "";
        private string VFormats = "mp4";
        /// <summary>
        /// m_rot registers the graph in the Running Object Table so external graph tools can
        /// inspect it; CloseInterfaces disposes it before releasing the graph.
        /// </summary>
        DsROTEntry m_rot = null;

        #endregion

        #endregion

        #region Constructor
        public SMMPlayer()
        {
        }
        #endregion

        #region Property
        /// <summary>
        /// SetupVideoWindow, onPreviewWindowResize and SizeWindow read this control's handle and
        /// client rectangle, so it must be set before InitializeGraph.
        /// </summary>
        public Control PreviewWindow
        {
            get { return previewWindow; }
            set { previewWindow = value; }
        }
        /// <summary>
        /// InitializeGraph loads this path into the source filter; changing it afterwards does not
        /// affect a graph that is already built.
        /// </summary>
        public string FileName
        {
            get { return m_FileName; }
            set { m_FileName = value; }
        }
        public string Formate
        {
            get { return VFormats; }
            set { VFormats = value; }
        }

        public bool Recording
        {
            get { return m_Recording; }
            set { m_Recording = value; }
        }
        /// <summary>
        /// The thumbnail, thumbnailEnable, thumbnailImage and ImageEnable properties only forward
        /// to OverlaySampleGrabber fields; what they do is handled inside that grabber's callback.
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
        /// The four level properties read AudioMeter live as audio buffers arrive; Stop sets all of
        /// them back to zero.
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
        public int AudioBiteRate
        {
            get { return m_AudioBiteRate; }
            set { m_AudioBiteRate = value; }
        }


        /// <summary>
        /// AudioValume only stores a number; SetAudio is what changes the graph's volume.
        /// </summary>
        public int AudioValume
        {
            get { return m_Valume; }
            set { m_Valume = value; }
        }

        /// <summary>
        /// VideoCheck and FrameCount expose the grabber's status flag and frame counter, which Stop
        /// resets to false and 0.
        /// </summary>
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
        /// VideoFrames, VideoWidth and VideoHight set the overrides SaveSizeInfo applies to the
        /// reported Frames, Width and Height.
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

        #region Capture 
        /// <summary>
        /// The capture-card index and name properties are only stored; InitializeGraph builds its
        /// graph from FileName.
        /// </summary>
        public int AudioCaptureCard
        {
            get { return m_AudioCard; }
            set { m_AudioCard = value; }
        }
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

        #endregion

        #region Dispose
        /// <summary>
        /// Dispose does not suppress finalization, so the finalizer later runs CloseInterfaces
        /// again; on that second pass m_mediaCtrl is null and the main release block is skipped.
        /// </summary>
        public void Dispose()
        {
            CloseInterfaces();
        }
        ~SMMPlayer()
        {
            CloseInterfaces();
        }
        #endregion

        #region Play_Stop_Pause

        public void Start()
        {
            // Start is accepted from Stopped, Paused or Exiting and ignored while Running; after
            // CloseInterfaces m_mediaCtrl is null, so a call from Exiting ends in the message box
            // with the state unchanged.
            if ((currentState == GraphState.Stopped) || (currentState == GraphState.Paused) || (currentState == GraphState.Exiting))
            {
                try
                {
                    // Run starts every filter in the graph, which also starts the grabber
                    // callbacks feeding grabber and AudioMeter.
                    hr = m_mediaCtrl.Run();
                    DsError.ThrowExceptionForHR(hr);
                    currentState = GraphState.Running;
                    m_bRunning = true;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Novel IP Logger.1", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }
        /// <summary>
        /// Hides and detaches the video window and releases the source filter; the graph and its
        /// other interfaces stay alive.
        /// </summary>
        public void Reset()
        {
            // Detaching the window first stops the renderer drawing into PreviewWindow; with
            // videoWindow null, onPreviewWindowResize and CloseInterfaces skip their window steps.
            if ((videoWindow != null))
            {
                // The video window is the graph object itself, so it is let go here and released
                // with the graph in CloseInterfaces.
                videoWindow.put_Visible(OABool.False);
                videoWindow.put_Owner(IntPtr.Zero);
                videoWindow = null;
            }
            if ((SMM_TimelinePreviewSource != null))
            {
                // This drops only this class's reference; the graph holds its own reference from
                // AddFilter, so the filter stays in the graph.
                Marshal.ReleaseComObject(SMM_TimelinePreviewSource);
                SMM_TimelinePreviewSource = null;
            }
        }

        public void Pause()
        {
            // Pause acts only from Running, and hr is not checked, so currentState becomes Paused
            // even if the call failed.
            if (currentState == GraphState.Running)
            {
                hr = m_mediaCtrl.Pause();
                currentState = GraphState.Paused;
            }
        }
        public void Stop()
        {
            if ((currentState == GraphState.Running) || (currentState == GraphState.Paused))
            {
                try
                {
                    hr = m_mediaCtrl.Stop();
                    // The grabber and meter are cleared before the hr check, so the displays reset
                    // even when Stop reports a failure and the state stays as it was.
                    grabber.m_VideoStatus = false;
                    grabber.m_Count = 0;
                    AudioMeter.Left = 0;
                    AudioMeter.PeakLeft = 0;
                    AudioMeter.Right = 0;
                    AudioMeter.PeakRight = 0;
                    DsError.ThrowExceptionForHR(hr);
                    currentState = GraphState.Stopped;
                    m_bRunning = false;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Novel IP Logger.2", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        public FilterState Status
        {
            get
            {
                // Only a Running player asks the graph; Paused and every other state are reported
                // as Stopped. The zero timeout makes GetState return at once, and its HRESULT is
                // not checked, so State is whatever the call wrote.
                if (currentState == GraphState.Running)
                {
                    try
                    {
                        m_mediaCtrl.GetState(0, out State);

                        return State;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "Novel IP Logger.3", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return State = FilterState.Stopped;
                    }
                }
                else
                {
                    return State = FilterState.Stopped;
                }
            }
        }
        #endregion

        #region DirectShow Graph
        public void InitializeGraph()
        {
            // All the control interfaces below are casts of this one graph object rather than
            // separate objects.
            m_FilterGraph = new FilterGraph() as IFilterGraph2;
            m_mediaCtrl = m_FilterGraph as IMediaControl;
            mediaSeeking = (IMediaSeeking)m_FilterGraph;
            mediaPosition = (IMediaPosition)m_FilterGraph;
            videoWindow = (IVideoWindow)m_FilterGraph;
            mediaEventEx = (IMediaEventEx)m_FilterGraph;
            basicAudio = (IBasicAudio)m_FilterGraph;
            // mediaDet is a separate object, not part of the graph; getFramePerSecond asks it for
            // the rate before falling back to basicVideo.
            mediaDet = (DirectShowLib.DES.IMediaDet)new DirectShowLib.DES.MediaDet();  //For seek to get Frame Rate
            basicVideo = m_FilterGraph as IBasicVideo;
            // A builder left from an earlier call is released before a new one is created.
            if ((capGraph != null))
            {
                Marshal.ReleaseComObject(capGraph);
                capGraph = null;
            }

            m_rot = new DsROTEntry(m_FilterGraph);
            try
            {
                capGraph = (ICaptureGraphBuilder2)new CaptureGraphBuilder2();
                hr = capGraph.SetFiltergraph(m_FilterGraph);
                DsError.ThrowExceptionForHR(hr);
                // The source is created from its CLSID and added to the graph before it is
                // configured and given a file.
                SMM_TimelinePreviewSource = (IBaseFilter)Activator.CreateInstance(Type.GetTypeFromCLSID(CLSID_SMM_TimelinePreviewSource));
                hr = m_FilterGraph.AddFilter(SMM_TimelinePreviewSource, "SMM_Timeline Preview Source");
                DsError.ThrowExceptionForHR(hr);

                // The codec settings are written to the source before Load, so they are already in
                // place when the file is opened.
                ModuleConfigNWSource();

                IFileSourceFilter fileSourceFilter = (IFileSourceFilter)SMM_TimelinePreviewSource;
                // The Load result is not checked; a file that fails to load shows up at the first
                // RenderStream, which throws into the catch below.
                hr = fileSourceFilter.Load(FileName, null);

                // The renderer runs in windowed mode with one input stream, and videoWindow, cast
                // from the graph, controls that window.
                VideoRender = (IBaseFilter)new VideoMixingRenderer9();
                hr = m_FilterGraph.AddFilter(VideoRender, "Video Renderer");
                DsError.ThrowExceptionForHR(hr);

                IVMRFilterConfig9 configM = VideoRender as IVMRFilterConfig9;
                if (configM != null)
                {
                    hr = configM.SetRenderingMode(VMR9Mode.Windowed);
                    DsError.ThrowExceptionForHR(hr);
                    hr = configM.SetNumberOfStreams(1);
                    DsError.ThrowExceptionForHR(hr);
                }

                // The windowless cast is guarded by a null check, so the aspect-ratio step is
                // skipped when the renderer does not expose that interface.
                IVMRWindowlessControl9 vmrWindowless = VideoRender as IVMRWindowlessControl9;
                if (vmrWindowless != null)
                {
                    hr = vmrWindowless.SetAspectRatioMode(VMR9AspectRatioMode.None);
                    DsError.ThrowExceptionForHR(hr);
                }

                // Builds the video path from the source through the video grabber to the
                // renderer, and the builder inserts any decoders it needs.
                VideoSampleGrabber = new SampleGrabber() as ISampleGrabber;
                VideobaseGrabFlt = VideoSampleGrabber as IBaseFilter;
                ConfigureSampleGrabber(VideoSampleGrabber);
                hr = m_FilterGraph.AddFilter(VideobaseGrabFlt, "SampleGrabber for Video");
                DsError.ThrowExceptionForHR(hr);
                hr = capGraph.RenderStream(null, MediaType.Video, SMM_TimelinePreviewSource, null, VideobaseGrabFlt);
                DsError.ThrowExceptionForHR(hr);
                hr = capGraph.RenderStream(null, MediaType.Video, VideobaseGrabFlt, null, VideoRender);
                DsError.ThrowExceptionForHR(hr);

                // The audio path has the same shape as the video one: source to audio grabber,
                // then grabber to the default audio renderer.
                AudioSampleGrabber = new SampleGrabber() as ISampleGrabber;
                ConfigureAudioSampleGrabber(AudioSampleGrabber);
                hr = m_FilterGraph.AddFilter(AudioSampleGrabber as IBaseFilter,
                                            "SampleGrabber for Audio");
                AudiobaseGrabFlt = AudioSampleGrabber as IBaseFilter;
                DsError.ThrowExceptionForHR(hr);

                hr = capGraph.RenderStream(null, MediaType.Audio, SMM_TimelinePreviewSource, null, AudiobaseGrabFlt);
                DsError.ThrowExceptionForHR(hr);

                DefaultAudio = (IBaseFilter)Activator.CreateInstance(Type.GetTypeFromCLSID(CLSID_DefaultAudio));
                hr = m_FilterGraph.AddFilter(DefaultAudio, "Audio Renderer");
                DsError.ThrowExceptionForHR(hr);

                hr = capGraph.RenderStream(null, MediaType.Audio, AudiobaseGrabFlt, null, DefaultAudio);
                DsError.ThrowExceptionForHR(hr);

                // These have to run after the grabbers' inputs are connected, because they read
                // the connected media types.
                SaveSizeInfo();
                SetAudioSampleGrabber(AudioSampleGrabber);
                SetupVideoWindow();

                // m_Initialize is set once the steps above return; the three helper calls catch
                // their own errors, so only a failure while building the graph leaves it false.
                m_Initialize = true;
            }

            catch (Exception ex)
            {
                MessageBox.Show("Please check the file format", "Something went wrong in file format ...", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            finally
            {
                // The finally block releases this method's extra references whether or not
                // building succeeded; the graph keeps the filters it was given, so playback is
                // unaffected.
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
                if (VideoRender != null)
                {
                    Marshal.ReleaseComObject(VideoRender);
                    VideoRender = null;
                }
            }
        }




        /// <summary>
        /// SaveSizeInfo reads the format connected to the video grabber's input, so it is only
        /// meaningful after InitializeGraph has rendered the video stream.
        /// </summary>
        public void SaveSizeInfo()
        {
            try
            {
                int hr;
                AMMediaType media = new AMMediaType();
                // VideoSampleGrabber is set by InitializeGraph and kept until CloseInterfaces;
                // before that a null value ends up in the catch.
                hr = VideoSampleGrabber.GetConnectedMediaType(media);
                DsError.ThrowExceptionForHR(hr);
                // Only a VideoInfo format block is handled; any other format type, such as
                // VideoInfo2, throws into the catch and the size fields keep their old values.
                if ((media.formatType != FormatType.VideoInfo) || (media.formatPtr == IntPtr.Zero))
                {
                    throw new NotSupportedException("Unknown Grabber Media Format");
                }
                VideoInfoHeader videoInfoHeader = (VideoInfoHeader)Marshal.PtrToStructure(media.formatPtr, typeof(VideoInfoHeader));
                // The grabber reads the frames as they arrive, so it takes the connected size
                // before any override below.
                grabber.m_videoWidth = videoInfoHeader.BmiHeader.Width;
                grabber.m_videoHeight = videoInfoHeader.BmiHeader.Height;
                // The stride is the row length in bytes; for a 1920-pixel RGB32 frame that is 1920
                // * (32 / 8) = 7680.
                grabber.m_stride = grabber.m_videoWidth * (videoInfoHeader.BmiHeader.BitCount / 8);
                // A frame-rate override is converted to 100-ns units per frame; for example 25 fps
                // gives 10000000 / 25 = 400000.
                if (m_Frames != 0)
                {
                    videoInfoHeader.AvgTimePerFrame = 10000000 / m_Frames;
                }
                // Both sizes must be non-zero to override. The change goes into the managed copy
                // only, so the pin's format stays the same and only the reported Width and Height
                // differ.
                if (m_Width != 0 && m_Hight != 0)
                {
                    videoInfoHeader.BmiHeader.Width = m_Width;
                    videoInfoHeader.BmiHeader.Height = m_Hight;
                }
                Width = videoInfoHeader.BmiHeader.Width;
                Height = videoInfoHeader.BmiHeader.Height;
                // BitRate divided by 1000 keeps VBitRate in kbit/s; for example 8000000 bit/s
                // gives 8000.
                VBitRate = videoInfoHeader.BitRate / 1000;
                // Frames is frames per second from the per-frame time, e.g. 10000000 / 400000 =
                // 25; an AvgTimePerFrame of zero throws here and ends in the catch.
                Frames = 10000000 / videoInfoHeader.AvgTimePerFrame;
                DsUtils.FreeAMMediaType(media);
                media = null;

            }
            catch (Exception ex)
            {
                MessageBox.Show("Please check the file format", "Something went wrong in file format ...", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        #region Sample Grabber
        /// <summary>
        /// Asking the grabber for RGB32 VideoInfo makes RenderStream insert whatever decoders and
        /// converters are needed to deliver that type, which is the pixel layout grabber's stride
        /// assumes.
        /// </summary>
        private void ConfigureSampleGrabber(ISampleGrabber sampGrabber)
        {
            try
            {
                int hr;
                AMMediaType media = new AMMediaType();
                media.majorType = MediaType.Video;
                media.subType = MediaSubType.RGB32;
                media.formatType = FormatType.VideoInfo;
                hr = sampGrabber.SetMediaType(media);
                DsError.ThrowExceptionForHR(hr);
                DsUtils.FreeAMMediaType(media);
                media = null;
                // Mode 1 selects the buffer callback, so grabber receives each frame.
                hr = sampGrabber.SetCallback(grabber, 1);
                DsError.ThrowExceptionForHR(hr);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please check the file format", "Something went wrong in file format ...", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
        /// <summary>
        /// Only major type and subtype are fixed, so any PCM layout the decoder offers is accepted;
        /// AudioMeter then receives each buffer through the buffer callback.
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
            catch (Exception ex)
            {
                MessageBox.Show("Please check the file format", "Something went wrong in file format ...", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
        /// <summary>
        /// SetAudioSampleGrabber reads the format the audio grabber actually connected with, so
        /// InitializeGraph calls it after the audio RenderStream.
        /// </summary>
        private void SetAudioSampleGrabber(ISampleGrabber sampGrabber)
        {
            try
            {
                AMMediaType mediaType = new AMMediaType();
                mediaType.formatType = FormatType.WaveEx;

                // GetConnectedMediaType overwrites the whole structure, including the formatType
                // set above, which is why the next check tests formatType again.
                int hr = sampGrabber.GetConnectedMediaType(mediaType);
                if (hr < 0)
                {
                    Marshal.ThrowExceptionForHR(hr);
                }
                if ((mediaType.formatType != FormatType.WaveEx) ||
                    (mediaType.formatPtr == IntPtr.Zero))
                {
                    throw new NotSupportedException("Unknown Grabber Media Format");
                }

                WaveFormatEx wfx = new WaveFormatEx();
                wfx = (WaveFormatEx)Marshal.PtrToStructure(mediaType.formatPtr, typeof(WaveFormatEx));

                // Samples and AudioBiteRate report the connected format. Converts bytes per second
                // to kilobits per second, rounded: 176400 * 8 / 1000 = 1411.2, stored as 1411.
                Samples = wfx.nSamplesPerSec;
                m_AudioBiteRate = (int)Math.Round(((wfx.nAvgBytesPerSec * 8.0) / 1000.0));

                // These fields then ask for 16-bit stereo PCM at 44100 Hz, whatever the connected
                // pin reported.
                wfx.wBitsPerSample = 16;
                wfx.nSamplesPerSec = 44100;
                wfx.nChannels = 2;
                wfx.wFormatTag = 1;
                wfx.cbSize = 0;
                // For the values just set, nBlockAlign = 2 * 16 / 8 = 4 bytes and nAvgBytesPerSec
                // = 4 * 44100 = 176400.
                wfx.nBlockAlign = (short)(wfx.nChannels * wfx.wBitsPerSample / 8);
                wfx.nAvgBytesPerSec = wfx.nBlockAlign * wfx.nSamplesPerSec;

                // The edited header is written back into the same format block before SetMediaType
                // is called on the grabber; the result of SetMediaType is not checked.
                Marshal.StructureToPtr(wfx, mediaType.formatPtr, false);
                sampGrabber.SetMediaType(mediaType);

                // Only the format block is freed here; formatPtr is then zeroed so the structure
                // no longer points at freed memory.
                Marshal.FreeCoTaskMem(mediaType.formatPtr);
                mediaType.formatPtr = IntPtr.Zero;
            }

            catch (Exception ex)
            {
                MessageBox.Show("Please check the file format", "Something went wrong in file format ...", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        #endregion

        #region Preview
        /// <summary>
        /// SetupVideoWindow parents the renderer's window inside PreviewWindow as a child window;
        /// it needs videoWindow from InitializeGraph and a PreviewWindow with a handle.
        /// </summary>
        public void SetupVideoWindow()
        {
            try
            {
                int hr = 0;
                hr = videoWindow.put_Owner(PreviewWindow.Handle);
                if (hr < 0) Marshal.ThrowExceptionForHR(hr);

                hr = videoWindow.put_WindowStyle(WindowStyle.Child | WindowStyle.ClipChildren);

                if (hr < 0) Marshal.ThrowExceptionForHR(hr);
                // Removing before adding keeps exactly one Resize handler when this method runs
                // more than once, because the two delegates compare equal.
                PreviewWindow.Resize -= new EventHandler(this.onPreviewWindowResize);
                PreviewWindow.Resize += new EventHandler(this.onPreviewWindowResize);
                // One direct call sizes the video to the control right away instead of waiting for
                // the first Resize event.
                onPreviewWindowResize(this, null);

                hr = videoWindow.put_Visible(OABool.True);
                if (hr < 0) Marshal.ThrowExceptionForHR(hr);

                // A zero window handle means no window receives graph event messages, so
                // WM_GRAPHNOTIFY is never posted.
                hr = mediaEventEx.SetNotifyWindow(IntPtr.Zero, WM_GRAPHNOTIFY, IntPtr.Zero);
                if (hr < 0) Marshal.ThrowExceptionForHR(hr);
            }

            catch (Exception ex)
            {
                MessageBox.Show("Please check the file format", "Something went wrong in file format ...", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
        /// <summary>
        /// The video is stretched to the full client area with no aspect correction, so the next
        /// Resize undoes any letterboxing SizeWindow applied.
        /// </summary>
        protected void onPreviewWindowResize(object sender, System.EventArgs e)
        {
            try
            {
                if ((videoWindow != null))
                {
                    Rectangle rc = PreviewWindow.ClientRectangle;
                    videoWindow.SetWindowPosition(0, 0, rc.Width, rc.Height);
                }
            }

            catch (Exception ex)
            {
                MessageBox.Show("Please check the file format", "Something went wrong in file format ...", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// SizeWindow fits the video inside the control while keeping its aspect ratio and centres
        /// it. For a 1920x1080 video in an 800x600 panel, 1.78 &gt; 1.33, so the scale is 800 /
        /// 1920, the size becomes 800x450 and the offset becomes (0, 75).
        /// </summary>
        public void SizeWindow()
        {
            int hr;
            Rectangle rc = PreviewWindow.ClientRectangle;
            int panelWidth = rc.Width;
            int panelHeight = rc.Height;
            int videoWidth = Width;
            int videoHeight = Height;
            int newX, newY;
            int newWidth, newHeight;

            double videoRatio = (double)videoWidth / (double)videoHeight;
            double panelRatio = (double)panelWidth / (double)panelHeight;
            if (videoRatio > panelRatio)
            {
                double resizeRatio = (double)panelWidth / (double)videoWidth;
                newX = (int)((panelWidth - (videoWidth * resizeRatio)) / 2);
                newY = (int)((panelHeight - (videoHeight * resizeRatio)) / 2);
                newWidth = (int)(videoWidth * resizeRatio);
                newHeight = (int)(videoHeight * resizeRatio);
                hr = videoWindow.SetWindowPosition(newX, newY, newWidth, newHeight);
            }
            else
            {
                double resizeRatio = (double)panelHeight / (double)videoHeight;
                newX = (int)((panelWidth - (videoWidth * resizeRatio)) / 2);
                newY = (int)((panelHeight - (videoHeight * resizeRatio)) / 2);
                newWidth = (int)(videoWidth * resizeRatio);
                newHeight = (int)(videoHeight * resizeRatio);
                hr = videoWindow.SetWindowPosition(newX, newY, newWidth, newHeight);
            }
            // Unlike most methods here, SizeWindow throws instead of showing a message box, so
            // callers must handle a failed SetWindowPosition.
            DsError.ThrowExceptionForHR(hr);
        }
        /// <summary>
        /// IMediaPosition works in seconds as a double, so getPosition and getDuration return
        /// seconds, not frames.
        /// </summary>
        public double getPosition()
        {
            double Position = 0;
            mediaPosition.get_CurrentPosition(out Position);
            return Position;
        }
        public double getDuration()
        {
            double Duration = 0;
            mediaPosition.get_Duration(out Duration);
            return Duration;
        }

        /// <summary>
        /// The rate comes from mediaDet first, then from the renderer's seconds per frame inverted
        /// (0.04 gives 25), and finally defaults to 25 when both report zero.
        /// </summary>
        public double getFramePerSecond()
        {
            double FrameRate = 0;
            mediaDet.get_FrameRate(out FrameRate);
            if (FrameRate != 0) return FrameRate;
            else
            {
                basicVideo.get_AvgTimePerFrame(out FrameRate);
                if (FrameRate != 0) return 1 / FrameRate;
                else
                {
                    if (FrameRate == 0) FrameRate = 25;
                    return FrameRate;
                }
            }
        }

        /// <summary>
        /// setPosition converts a frame number to seconds using the detected rate; frame 250 at 25
        /// fps seeks to 10.0 seconds.
        /// </summary>
        public void setPosition(int frame)
        {
            double FrameRate = getFramePerSecond();
            double second = frame / FrameRate;
            mediaPosition.put_CurrentPosition(second);

        }
        /// <summary>
        /// Position passes its argument straight to put_CurrentPosition, so the value is treated as
        /// seconds, not as a frame index.
        /// </summary>
        public void Position(int frame)
        {
            mediaPosition.put_CurrentPosition(frame);
        }

        /// <summary>
        /// The start value is set as an absolute position and Dur is passed with relative
        /// positioning for the stop time. Both values are in the seeking time format, which this
        /// class leaves at its default.
        /// </summary>
        public void SeekingSetPosition(long frame, long Dur)
        {
            mediaSeeking.SetPositions(
                new DsLong(frame),
                AMSeekingSeekingFlags.AbsolutePositioning,
                new DsLong(Dur),
                AMSeekingSeekingFlags.RelativePositioning);
        }

        /// <summary>
        /// The position is returned in the same time format SeekingSetPosition uses, not in
        /// seconds.
        /// </summary>
        public long SeekingGetPosition()
        {
            long pos = 0;
            mediaSeeking.GetCurrentPosition(out pos);
            return pos;
        }

        #endregion

        #endregion

        #region Close
        // Close Interfaces 
        private void CloseInterfaces()
        {
            // CloseInterfaces stops the graph, cuts off notifications and the video window,
            // releases every filter reference, then the graph's cast interfaces, and last the ROT
            // entry and the graph itself. Nearly all of it is skipped when m_mediaCtrl is already
            // null.
            try
            {
                if (m_mediaCtrl != null)
                {
                    // Stopping first means no grabber callbacks are running while the filters they
                    // belong to are released.
                    int hr = m_mediaCtrl.Stop();

                    // Disable event callbacks
                    if (mediaEventEx != null) mediaEventEx.SetNotifyWindow(IntPtr.Zero, WM_GRAPHNOTIFY, IntPtr.Zero);

                    // remove video window, while the graph is still held
                    if (videoWindow != null)
                    {
                        videoWindow.put_Visible(OABool.False);
                        videoWindow.put_Owner(IntPtr.Zero);
                    }
                    // Unhooking Resize stops the control from calling onPreviewWindowResize after
                    // the window interface is gone.
                    if (PreviewWindow != null) PreviewWindow.Resize -= new EventHandler(this.onPreviewWindowResize);

                    if ((capGraph != null))
                    {
                        Marshal.ReleaseComObject(capGraph);
                        capGraph = null;
                    }
                    if ((capFilter != null))
                    {
                        Marshal.ReleaseComObject(capFilter);
                        capFilter = null;
                    }
                    if ((SMM_TimelinePreviewSource != null))
                    {
                        Marshal.ReleaseComObject(SMM_TimelinePreviewSource);
                        SMM_TimelinePreviewSource = null;
                    }

                    if ((MicrosoftDTVAudioDecoder != null))
                    {
                        Marshal.ReleaseComObject(MicrosoftDTVAudioDecoder);
                        MicrosoftDTVAudioDecoder = null;
                    }
                    if ((MicrosoftDTVVideoDecoder != null))
                    {
                        Marshal.ReleaseComObject(MicrosoftDTVVideoDecoder);
                        MicrosoftDTVVideoDecoder = null;
                    }
                    if ((VideoSampleGrabber != null))
                    {
                        Marshal.ReleaseComObject(VideoSampleGrabber);
                        VideoSampleGrabber = null;
                    }
                    if ((VideobaseGrabFlt != null))
                    {
                        Marshal.ReleaseComObject(VideobaseGrabFlt);
                        VideobaseGrabFlt = null;
                    }
                    if ((AudioSampleGrabber != null))
                    {
                        Marshal.ReleaseComObject(AudioSampleGrabber);
                        AudioSampleGrabber = null;
                    }
                    if ((AudiobaseGrabFlt != null))
                    {
                        Marshal.ReleaseComObject(AudiobaseGrabFlt);
                        AudiobaseGrabFlt = null;
                    }
                    if ((DefaultAudio != null))
                    {
                        Marshal.ReleaseComObject(DefaultAudio);
                        DefaultAudio = null;
                    }
                    if ((VideoRender != null))
                    {
                        Marshal.ReleaseComObject(VideoRender);
                        VideoRender = null;
                    }

                    // The interfaces cast from the graph are released and set to null before the
                    // graph itself, which comes after the ROT entry below.
                    if ((m_mediaCtrl != null))
                    {
                        Marshal.ReleaseComObject(m_mediaCtrl);
                        m_mediaCtrl = null;
                    }
                    if ((videoWindow != null))
                    {
                        Marshal.ReleaseComObject(videoWindow);
                        videoWindow = null;
                    }
                    if ((mediaEventEx != null))
                    {
                        Marshal.ReleaseComObject(mediaEventEx);
                        mediaEventEx = null;
                    }

                    m_mediaCtrl = null;
                    m_bRunning = false;
                    // Exiting marks the player closed: Start still accepts it, while Pause and
                    // Stop ignore it.
                    if (!(currentState == GraphState.Exiting))
                    {
                        currentState = GraphState.Exiting;
                    }

                    mediaSeeking = null;
                    mediaPosition = null;
                    basicVideo = null;
                    basicAudio = null;
                    mediaDet = null;
                }
            }

            catch (Exception ex)
            {
                MessageBox.Show("Please check the file format", "Something went wrong in file format ...", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            // The ROT entry and the graph are released outside the try, so they are still released
            // even if a step above threw.
            if (m_rot != null)
            {
                m_rot.Dispose();
            }
            if ((m_FilterGraph != null))
            {
                Marshal.ReleaseComObject(m_FilterGraph);
                m_FilterGraph = null;
            }
            // A full garbage collection runs at the end of every close, including when the
            // finalizer calls this method.
            GC.Collect();
        }
        #endregion

        #region FreeCapture
        /// <summary>
        /// SetConfigParms finds the stream-config interface on a capture filter's video capture pin
        /// and rewrites its current format with any positive frame rate, width or height. Values of
        /// zero or less keep what the device reported.
        /// </summary>
        private void SetConfigParms(ICaptureGraphBuilder2 capGraph, IBaseFilter capFilter, int iFrameRate, int iWidth, int iHeight)
        {
            int hr;
            object o;
            AMMediaType media;

            // VideoControl is null when the capture filter lacks IAMVideoControl, and the flip
            // step at the end is then skipped.
            IAMVideoControl VideoControl = capFilter as IAMVideoControl;

            // Find the stream config interface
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

                // copy out the videoinfoheader
                VideoInfoHeader v = new VideoInfoHeader();
                Marshal.PtrToStructure(media.formatPtr, v);
                // if overriding the framerate, set the frame rate
                if (iFrameRate > 0)
                {
                    // The frame rate is stored as 100-ns units per frame; 30 fps becomes 10000000
                    // / 30 = 333333.
                    v.AvgTimePerFrame = 10000000 / iFrameRate;
                }

                // if overriding the width, set the width
                if (iWidth > 0)
                {
                    v.BmiHeader.Width = iWidth;
                }

                // if overriding the Height, set the Height
                if (iHeight > 0)
                {
                    v.BmiHeader.Height = iHeight;
                }

                // Copy the media structure back
                Marshal.StructureToPtr(v, media.formatPtr, false);

                // Set the new formattype for the output pin
                hr = videoStreamConfig.SetFormat(media);
                DsError.ThrowExceptionForHR(hr);
                DsUtils.FreeAMMediaType(media);
                media = null;

                if (VideoControl != null)
                {
                    VideoControlFlags pCapsFlags;
                    // The first capture-category pin is the one whose flip capability is queried
                    // and reset.
                    IPin pPin = DsFindPin.ByCategory(capFilter, PinCategory.Capture, 0);

                    hr = VideoControl.GetCaps(pPin, out pCapsFlags);
                    DsError.ThrowExceptionForHR(hr);

                    // Only a filter that reports vertical-flip capability has its mode set to
                    // None; the mode read just before is not used, and the SetMode result is not
                    // checked.
                    if ((pCapsFlags & VideoControlFlags.FlipVertical) > 0)
                    {
                        VideoControlFlags pMode;
                        hr = VideoControl.GetMode(pPin, out pMode);
                        DsError.ThrowExceptionForHR(hr);
                        hr = VideoControl.SetMode(pPin, VideoControlFlags.None);
                    }
                }
            }
            finally
            {
                // The stream-config reference is released whether or not the format change
                // succeeded.
                Marshal.ReleaseComObject(videoStreamConfig);
            }
        }

        /// <summary>
        /// The value goes straight to IBasicAudio.put_Volume, whose scale runs from -10000 (silent)
        /// to 0 (full), in hundredths of a decibel.
        /// </summary>
        public void SetAudio(int Valume)
        {
            try
            {
                basicAudio.put_Volume(Valume);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Audio Problem", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
        #endregion
        #region Modules

        /// <summary>
        /// ModuleConfigNWSource configures the source filter only when it exposes
        /// IModule.IModuleConfig; otherwise nothing is set and no error is shown. InitializeGraph
        /// calls it before loading the file.
        /// </summary>
        public void ModuleConfigNWSource()
        {
            try
            {
                IModule.IModuleConfig modCfg = SMM_TimelinePreviewSource as IModule.IModuleConfig;
                object vValue = Default_Codecs_Profile;
                // The string is handed to the filter unchanged as the value for SMAT_SilentPath.
                object sValue = @"CLSID\{7750A708-3EEB-45b9-8179-077689D77E33}\Components";
                object bValue = true;

                if (modCfg != null)
                {
                    modCfg.SetValue(SMAT_CodecsSet, ref vValue);
                    modCfg.SetValue(SMAT_SilentPath, ref sValue);
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Novel IP Logger.13", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        #endregion

    }
}
