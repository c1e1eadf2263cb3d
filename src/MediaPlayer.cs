/*
 * Plays one media file through a DirectShow filter graph, shows its video in a host control, and
 * exposes decoded frames and audio levels to the rest of the program. Callers set FileName and
 * PreviewWindow, then call InitializeGraph, which builds and connects the graph, reads the video
 * size and attaches the video window. After that they use Start, Pause, Stop and the position
 * helpers, and Dispose or the finalizer tears everything down through CloseInterfaces. Decoded
 * video passes a sample grabber forced to RGB32 that hands each frame to an OverlaySampleGrabber.
 * Decoded audio passes a PCM grabber that feeds an AudioLevel meter, and many public properties
 * simply forward to those two objects. currentState records the play state so the transport
 * methods only call the graph from states they accept.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using DirectShowLib;
using DirectShowLib.DES;
using MediaFoundation;
using MediaFoundation.EVR;

namespace LiveEditor
{
    /// <summary>
    /// One instance holds one filter graph at a time. The fields keep the graph's control
    /// interfaces for its whole life, but they keep the wrappers of the individual filters only
    /// while InitializeGraph is building the graph.
    /// </summary>
    public class MediaPlayer
    {
        // Controls for the graph
        private IFilterGraph2 m_FilterGraph = null;
        /// <summary>
        /// m_mediaCtrl, videoWindow, mediaEventEx, basicVideo, basicAudio, mediaSeeking and
        /// mediaPosition are all obtained from the m_FilterGraph object itself, so they refer to
        /// the graph that m_FilterGraph holds.
        /// </summary>
        private IMediaControl m_mediaCtrl = null;
        private IVideoWindow videoWindow = null;
        private IMediaEventEx mediaEventEx = null;
        /// <summary>
        /// This is a separate MediaDet object created in InitializeGraph, not a cast of the graph.
        /// getFramePerSecond asks it for a frame rate before it tries basicVideo.
        /// </summary>
        public IMediaDet mediaDet = null;
        public IBasicVideo basicVideo = null;
        /// <summary>
        /// This field is volatile so that a read from another thread sees the latest transition. It
        /// moves between Stopped, Running and Paused through Start, Pause and Stop, and
        /// CloseInterfaces sets it to Exiting.
        /// </summary>
        private volatile GraphState currentState = GraphState.Stopped;
        /// <summary>
        /// Mirrors currentState for outside callers. Start sets it true only after Run succeeds,
        /// and Stop and CloseInterfaces set it back to false.
        /// </summary>
        public bool m_bRunning = false;
        public bool m_Recording = false;
        public bool m_Video = false;
        public bool m_Audio = false;
        public bool m_Initialize = false;
        /// <summary>
        /// Frame rate in frames per second, derived in SaveSizeInfo from AvgTimePerFrame. For
        /// example, an AvgTimePerFrame of 400000 gives 10000000 / 400000 = 25.
        /// </summary>
        public long Frames = 0;
        /// <summary>
        /// Scratch HRESULT shared by Start, Pause, Stop and InitializeGraph. Several other methods
        /// declare their own local hr, which hides this field.
        /// </summary>
        private int hr;
        /// <summary>
        /// Holds the last value that Status returned, whether it came from the graph or was the
        /// default.
        /// </summary>
        private FilterState State;
        /// <summary>
        /// Width and Height hold the video size after any override from VideoWidth and VideoHight.
        /// SaveSizeInfo sets them and SizeWindow reads them for its letterbox math.
        /// </summary>
        public int Width = 0;
        public int Height = 0;
        public int Samples = 0;
        /// <summary>
        /// Video bit rate in kb/s, set by SaveSizeInfo.
        /// </summary>
        public int VBitRate = 0;
        public int ABitRate = 0;
        private IMFVideoDisplayControl pDisplay;
        private IEVRFilterConfig pConfig;
        private int m_Valume;
        /// <summary>
        /// Start accepts Stopped, Paused and Exiting as states to run from. Stop accepts only
        /// Running and Paused.
        /// </summary>
        public enum GraphState
        {
            Stopped,
            Paused,
            Running,
            Exiting
        };

        // Sample Grabber variables
        protected Control previewWindow = null;
        /// <summary>
        /// Optional frame-rate override in frames per second. At zero, SaveSizeInfo keeps the
        /// connected AvgTimePerFrame.
        /// </summary>
        private int m_Frames = 0;
        private int m_Samples = 0;
        /// <summary>
        /// Optional size overrides. SaveSizeInfo applies them only when both m_Width and m_Hight
        /// are nonzero, and the grabber still receives the connected size.
        /// </summary>
        private int m_Width = 0;
        private int m_Hight = 0;
        private int m_AudioBiteRate = 0;
        private int m_VideoCard = 0;
        private int m_AudioCard = 0;
        private string m_AudioName = "";
        private string m_VideoName = "";
        private IBaseFilter capFilter = null;
        private IPin VideoCapturePin = null;
        private IPin VideoPreviewPin = null;
        private IPin AudioCapturePin = null;
        private ICaptureGraphBuilder2 capGraph = null;

        private IBaseFilter MicrosoftDTVVideoDecoder = null;
        private IBaseFilter MicrosoftDTVAudioDecoder = null;
        private IBaseFilter infiniteAudio = null;

        private IBaseFilter LAVVideoDecoder = null;
        private IBaseFilter LAVAudioDecoder = null;

        private IBaseFilter ElecardMPEGDemultiplexer = null;
        private IBaseFilter MainConceptMPEGDemultiplexer = null;

        private ISampleGrabber VideoSampleGrabber = null;
        private ISampleGrabber AudioSampleGrabber = null;
        private IBaseFilter AudiobaseGrabFlt = null;
        private IBaseFilter VideobaseGrabFlt = null;
        private IBaseFilter VideoDecoder = null;
        private IBaseFilter AudioDecoder = null;
        private IBaseFilter DefaultAudio = null;
        /// <summary>
        /// 0x8000 is WM_APP, so this is the first application-defined message above it.
        /// CloseInterfaces passes it when it turns graph notifications off.
        /// </summary>
        public const int WM_GRAPHNOTIFY = 0x8000 + 1;
        private IBaseFilter VideoRender = null;
        private IBaseFilter NullVideoRender = null;
        /// <summary>
        /// Receives every RGB32 video buffer through the grabber callback. The thumbnail, image,
        /// video status and frame count properties read and write its fields.
        /// </summary>
        private OverlaySampleGrabber grabber = new OverlaySampleGrabber();
        /// <summary>
        /// Receives every PCM audio buffer through the audio grabber callback. The level and peak
        /// properties forward to it, and Stop resets it to zero.
        /// </summary>
        private AudioLevel AudioMeter = new AudioLevel();
        private IBasicAudio basicAudio = null;

        // Guids
        private static readonly Guid StreamLabs_Guid = new Guid("17CCA71B-ECD7-11D0-B908-00A0C9223196");

        //Encoders
        private static readonly Guid CLSID_MainConceptH264Encoder = new Guid("F9D05B58-A2D6-431A-9252-1F05EA2F3364");
        private static readonly Guid CLSID_AX64H264Encoder = new Guid("81CB8064-3395-4621-998C-840EF848B73C");
        private static readonly Guid CLSID_MainConcept_MP4Muxe = new Guid("CFD28198-115C-4606-BD64-27A7E0051D2A");
        private static readonly Guid CLSID_AX64_MP4Muxe = new Guid("A2D000F1-918C-434B-BDB2-DC81074160EB");
        private static readonly Guid CLSID_AX64_FileWriter = new Guid("38781F76-570A-4A04-8FCE-90AAB0D5E0E5");
        private static readonly Guid CLSID_MainConceptAACEncoder = new Guid("34C7AD29-A6FD-48E1-9AEF-E7A7397912B7");
        private static readonly Guid CLSID_AX64AACEncoder = new Guid("9673AAF5-CF8D-46C4-A5CD-85991B18F536");
        private static readonly Guid CLSID_ElecardImageScaler = new Guid("BEB7FFE8-37BA-4849-AE26-7A10EF20A303");
        /// <summary>
        /// Class id that InitializeGraph uses to create the audio renderer at the end of the audio
        /// branch.
        /// </summary>
        private static readonly Guid CLSID_DefaultAudio = new Guid("79376820-07D0-11CF-A24D-0020AFD79767");

        private static readonly Guid CLSID_ImageScaler = new Guid("BEB7FFE8-37BA-4849-AE26-7A10EF20A303");

        //Decoders
        private static readonly Guid CLSID_ElecardMPEGDemultiplexer = new Guid("136DCBF5-3874-4B70-AE3E-15997D6334F7");
        /// <summary>
        /// Class id of the demultiplexer that InitializeGraph creates and connects directly to the
        /// file source's Output pin.
        /// </summary>
        private static readonly Guid CLSID_MainConceptMPEGDemultiplexer = new Guid("136DCBF5-3874-4B70-AE3E-15997D6334F7");
        private static readonly Guid CLSID_MicrosoftDTVVideoDecoder = new Guid("212690FB-83E5-4526-8FD7-74478B7939CD");
        private static readonly Guid CLSID_MicrosoftDTVAudioDecoder = new Guid("E1F1A0B8-BEEE-490D-BA7C-066C40B5E2B9");
        /// <summary>
        /// InitializeGraph creates the video and audio decoders from these two class ids. If a
        /// class is not registered, CreateInstance throws, and the catch in InitializeGraph reports
        /// a file-format problem.
        /// </summary>
        private static readonly Guid CLSID_LAVVideoDecoder = new Guid("EE30215D-164F-4A92-A4EB-9D4C13390F9F");
        private static readonly Guid CLSID_LAVAudioDecoder = new Guid("E8E73B6B-4CB3-44A4-BE99-4F7BCB96E491");
        private static readonly Guid CLSID_HaaliMediaSplitter = new Guid("{55DA30FC-F16B-49FC-BAA5-AE59FC65F82D}");

        //File Source Async
        private IBaseFilter pFileSourceAsync = null;
        /// <summary>
        /// pFileSourceAsync_src is the same reader filter seen through IFileSourceFilter, which
        /// gives access to Load.
        /// </summary>
        private IFileSourceFilter pFileSourceAsync_src = null;

        private IBaseFilter pHaaliMediaSplitter = null;
        private IFileSourceFilter pHaaliMediaSplitter_src = null;

        //Seeking
        public IMediaSeeking mediaSeeking = null;
        public IMediaPosition mediaPosition = null;

        private string m_ChannelName = "";
        private string m_FileName = "";
        private string VFormats = "mp4";
        /// <summary>
        /// Registers the graph in the running object table, so external graph tools can inspect the
        /// live graph. CloseInterfaces disposes it.
        /// </summary>
        private DsROTEntry m_rot = null;

        /// <summary>
        /// Nothing is built here. The graph exists only after InitializeGraph runs.
        /// </summary>
        public MediaPlayer()
        {



        }

        // Properties

        public System.Windows.Forms.Control PreviewWindow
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
            get { return VFormats; }
            set { VFormats = value; }
        }

        public bool Recording
        {
            get { return m_Recording; }
            set { m_Recording = value; }
        }

        /// <summary>
        /// The thumbnail path, the enable flag and the bitmap all live on the grabber, which works
        /// on frames as they arrive.
        /// </summary>
        public String thumbnail
        {
            get { return grabber.thumbnail; }
            set { grabber.thumbnail = value; }
        }

        public bool thumbnailEnable
        {
            get { return grabber.thumbnailEnable; }
            set { grabber.thumbnailEnable = value; }
        }

        public System.Drawing.Bitmap thumbnailImage
        {
            get { return grabber.thumbnailImage; }
            set { grabber.thumbnailImage = value; }
        }

        public bool ImageEnable // status of image filter
        {
            get { return grabber.ImagesEnable; }
            set { grabber.ImagesEnable = value; }
        }

        /// <summary>
        /// The four level properties forward to AudioMeter, which the audio grabber callback
        /// updates. Stop sets all four to 0.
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
        /// This property only stores the value. SetAudio applies the volume it receives as its own
        /// argument.
        /// </summary>
        public int AudioValume
        {
            get { return m_Valume; }
            set { m_Valume = value; }
        }

        public bool VideoCheck
        {
            get { return grabber.m_VideoStatus; }
            set { grabber.m_VideoStatus = value; }
        }

        /// <summary>
        /// Frame count kept by the grabber. Stop resets it to 0.
        /// </summary>
        public int FrameCount
        {
            get { return grabber.m_Count; }
            set { grabber.m_Count = value; }
        }

        public int VideoFrames
        {
            get { return m_Frames; }
            set { m_Frames = value; }
        }

        /// <summary>
        /// VideoWidth, VideoHight and VideoFrames must be set before InitializeGraph, because
        /// SaveSizeInfo reads them only there.
        /// </summary>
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

        /// <summary>
        /// Runs the same teardown as the finalizer. Once m_mediaCtrl is null, a later
        /// CloseInterfaces call skips the inner release block.
        /// </summary>
        public void Dispose()
        {
            CloseInterfaces();
        }

        ~MediaPlayer()
        {
            CloseInterfaces();
        }
        /// <summary>
        /// Runs the graph from any state except Running. The state changes only when Run returns a
        /// success HRESULT, and any failure, including a graph that was never built, appears in a
        /// message box.
        /// </summary>
        public void Start()
        {
            // Start the graph
            if (currentState == GraphState.Stopped || currentState == GraphState.Paused || currentState == GraphState.Exiting)
            {
                try
                {
                    // m_mediaCtrl is null before InitializeGraph and after CloseInterfaces. In
                    // that case the call throws and the catch below handles it.
                    hr = this.m_mediaCtrl.Run();
                    DsError.ThrowExceptionForHR(hr);
                    currentState = GraphState.Running;
                    m_bRunning = true;
                }
                catch (Exception excp)
                {
                    MessageBox.Show(excp.Message, "Novel IP Logger.1", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

            }
        }
        /// <summary>
        /// The state becomes Paused even if Pause returns a failure HRESULT, because that HRESULT
        /// is not checked. Calls made in any state other than Running do nothing.
        /// </summary>
        public void Pause()
        {
            if (currentState == GraphState.Running)
            {
                hr = this.m_mediaCtrl.Pause();
                currentState = GraphState.Paused;
            }
        }
        /// <summary>
        /// Stops a running or paused graph and clears the frame and audio-level readouts so the UI
        /// shows zero.
        /// </summary>
        public void Stop()
        {
            // Stops the graph
            if (currentState == GraphState.Running || currentState == GraphState.Paused)
            {
                try
                {
                    hr = this.m_mediaCtrl.Stop();
                    // These resets run before the HRESULT check, so the meters and frame count are
                    // cleared even when Stop fails. In that case currentState keeps its old value.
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
                catch (Exception excp)
                {
                    MessageBox.Show(excp.Message, "Novel IP Logger.2", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Asks the graph for its state only while currentState is Running. In every other case,
        /// and after an exception, it returns the default FilterState value of zero.
        /// </summary>
        public FilterState Status
        {
            get
            {
                if (currentState == GraphState.Running)
                {
                    try
                    {
                        // A timeout of 0 makes GetState return at once instead of waiting for a
                        // state change to finish.
                        this.m_mediaCtrl.GetState(0, out State);
                        return State;
                    }
                    catch (Exception excp)
                    {
                        MessageBox.Show(excp.Message, "Novel IP Logger.3", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                return State = new FilterState();
            }
        }

        // For debugging
        private static void checkHR(int hr, string msg)
        {
            // Only the sign of hr matters: a negative HRESULT throws, while zero and positive
            // success codes pass. The msg text plays no part in the exception.
            if (hr < 0)
            {
                DsError.ThrowExceptionForHR(hr);
            }
        }

        /// <summary>
        /// Walks the filter's pins one at a time and returns the first one whose name matches
        /// pinname exactly, with case counting. The caller then owns the returned pin.
        /// </summary>
        private static IPin GetPin(IBaseFilter filter, string pinname)
        {
            IEnumPins epins;
            int hr = filter.EnumPins(out epins);
            checkHR(hr, "Can't enumerate pins");
            // A 4-byte buffer that receives the fetched count from Next. It is freed on both the
            // found path and the not-found path.
            IntPtr fetched = Marshal.AllocCoTaskMem(4);
            IPin[] pins = new IPin[1];
            // Next returns 0 (S_OK) only when it fetched a pin, so the loop ends when the
            // enumerator is exhausted or fails.
            while (epins.Next(1, pins, fetched) == 0)
            {
                PinInfo info;
                pins[0].QueryPinInfo(out info);
                bool found = (info.name == pinname);
                DsUtils.FreePinInfo(info);
                if (found)
                {
                    Marshal.FreeCoTaskMem(fetched);
                    Marshal.ReleaseComObject(epins);
                    return pins[0];
                }
                // Each pin that does not match is released right away. Only the matching pin
                // leaves the method still referenced.
                Marshal.ReleaseComObject(pins[0]);
            }
            Marshal.FreeCoTaskMem(fetched);
            Marshal.ReleaseComObject(epins);
            // When no pin matches, checkHR(-1) throws, so callers see an exception rather than the
            // null below.
            checkHR(-1, "Pin not found");
            return null;
        }
        
        /// <summary>
        /// Builds a fixed pipeline. On the video side it runs file source, demultiplexer, video
        /// decoder, RGB32 sample grabber and VMR9 renderer. On the audio side it runs
        /// demultiplexer, audio decoder, PCM sample grabber and audio renderer. FileName and
        /// PreviewWindow must already be set. Any failure shows one generic file-format message and
        /// leaves m_Initialize false. The finally block then releases every filter wrapper, so only
        /// the graph-level interfaces stay usable afterwards.
        /// </summary>
        public void InitializeGraph()
        {
            // Make a new filter graph
            this.m_FilterGraph = (IFilterGraph2)new FilterGraph();
            this.pFileSourceAsync = (IBaseFilter)new AsyncReader();
            // These are casts of the graph object. The transport methods, the position methods and
            // SetupVideoWindow all depend on them.
            this.m_mediaCtrl = m_FilterGraph as IMediaControl;
            this.mediaSeeking = (IMediaSeeking)m_FilterGraph;
            this.mediaPosition = (IMediaPosition)m_FilterGraph;
            this.videoWindow = (IVideoWindow)m_FilterGraph;
            this.mediaEventEx = (IMediaEventEx)m_FilterGraph;
            this.basicAudio = (IBasicAudio)this.m_FilterGraph;

            // m_FilterGraph is assigned above this point, so the tear-down in CloseInterfaces can
            // still release it even if a later step throws.
            this.mediaDet = (IMediaDet)new MediaDet();

            this.basicVideo = m_FilterGraph as IBasicVideo;

            // Releases any capture builder left over from an earlier build before a new one is
            // created.
            if (this.capGraph != null)
            {
                Marshal.ReleaseComObject(this.capGraph);
                this.capGraph = null;
            }

            // The registration happens before the try block, so the graph is visible in the
            // running object table even if the build fails.
            this.m_rot = new DsROTEntry(m_FilterGraph);

            try
            {
                // The capture builder works on the same graph, so its RenderStream calls can
                // connect filters that were already added to m_FilterGraph.
                this.capGraph = (ICaptureGraphBuilder2)new CaptureGraphBuilder2();
                this.hr = this.capGraph.SetFiltergraph(this.m_FilterGraph);
                DsError.ThrowExceptionForHR(hr);

                // File Source Async
                this.pFileSourceAsync = (IBaseFilter)new AsyncReader();
                this.hr = this.m_FilterGraph.AddFilter(this.pFileSourceAsync, "File Source (Async.)");
                DsError.ThrowExceptionForHR(hr);
                this.pFileSourceAsync_src = this.pFileSourceAsync as IFileSourceFilter;
                // Loads FileName. An empty or missing file fails here with a negative HRESULT,
                // which throws.
                this.hr = this.pFileSourceAsync_src.Load(this.FileName, null);
                DsError.ThrowExceptionForHR(hr);

                // MainConcept MPEG Demultiplexer
                MainConceptMPEGDemultiplexer = (IBaseFilter)Activator.CreateInstance(Type.GetTypeFromCLSID(CLSID_MainConceptMPEGDemultiplexer));
                this.hr = this.m_FilterGraph.AddFilter(this.MainConceptMPEGDemultiplexer, "MainConcept MPEG Demultiplexer");
                DsError.ThrowExceptionForHR(hr);

                // The file source and the demultiplexer are connected pin to pin by name. GetPin
                // throws if either filter has no pin named exactly "Output" or "Input".
                this.hr = this.m_FilterGraph.ConnectDirect(GetPin(this.pFileSourceAsync, "Output"), GetPin(this.MainConceptMPEGDemultiplexer, "Input"), null);
                DsError.ThrowExceptionForHR(hr);

                //Video Decoder
                LAVVideoDecoder = (IBaseFilter)Activator.CreateInstance(Type.GetTypeFromCLSID(CLSID_LAVVideoDecoder));
                this.hr = this.m_FilterGraph.AddFilter(this.LAVVideoDecoder, "LAV Video Decoder");
                DsError.ThrowExceptionForHR(hr);
                // This call leaves the intermediate filter null and gives the decoder as the sink.
                // The builder then connects a video output of the demultiplexer to the decoder and
                // inserts filters only if they are needed.
                this.hr = this.capGraph.RenderStream(null, MediaType.Video, this.MainConceptMPEGDemultiplexer, null, LAVVideoDecoder);
                DsError.ThrowExceptionForHR(hr);

                VideoSampleGrabber = new SampleGrabber() as ISampleGrabber;
                VideobaseGrabFlt = (VideoSampleGrabber as IBaseFilter);
                // The RGB32 type is set before the grabber is added and connected, so the
                // connection from the decoder must agree to RGB32. A conversion filter can be
                // inserted between them.
                ConfigureSampleGrabber(VideoSampleGrabber);

                this.hr = this.m_FilterGraph.AddFilter(VideobaseGrabFlt, "SampleGrabber for Video");
                DsError.ThrowExceptionForHR(hr);

                //Render the Graph -> Connect filter pins
                this.hr = this.capGraph.RenderStream(null, MediaType.Video, LAVVideoDecoder, null, this.VideobaseGrabFlt);
                // The decoder is joined to the grabber, and only after that is the grabber joined
                // to the renderer. That order makes every displayed frame pass through the grabber
                // callback first.
                DsError.ThrowExceptionForHR(hr);

                VideoRender = (IBaseFilter)new VideoMixingRenderer9();
                hr = this.m_FilterGraph.AddFilter(VideoRender, "Video Renderer");
                DsError.ThrowExceptionForHR(hr);

                IVMRFilterConfig9 VideoRenderConfig = VideoRender as IVMRFilterConfig9;

                if (VideoRenderConfig != null)
                {
                    // Windowed mode lets the IVideoWindow obtained from the graph place the video
                    // inside PreviewWindow in SetupVideoWindow.
                    hr = VideoRenderConfig.SetRenderingMode(VMR9Mode.Windowed);
                    DsError.ThrowExceptionForHR(hr);

                    hr = VideoRenderConfig.SetNumberOfStreams(1);
                    DsError.ThrowExceptionForHR(hr);

                }
                IVMRWindowlessControl9 pWinless = VideoRender as IVMRWindowlessControl9;

                // The aspect ratio mode is set only when the renderer exposes this interface. With
                // no interface the step is skipped, and nothing is thrown.
                if (pWinless != null)
                {
                    hr = pWinless.SetAspectRatioMode(VMR9AspectRatioMode.None);
                    DsError.ThrowExceptionForHR(hr);
                }

                // Connects the grabber's output to the renderer. From here on the renderer
                // displays the frames that have already passed through the grabber callback.
                hr = this.capGraph.RenderStream(null, MediaType.Video, this.VideobaseGrabFlt, null, this.VideoRender);
                DsError.ThrowExceptionForHR(hr);

                LAVAudioDecoder = (IBaseFilter)Activator.CreateInstance(Type.GetTypeFromCLSID(CLSID_LAVAudioDecoder));
                this.hr = this.m_FilterGraph.AddFilter(this.LAVAudioDecoder, "LAV Audio Decoder");
                DsError.ThrowExceptionForHR(hr);

                //Connect the pins
                this.hr = this.capGraph.RenderStream(null, MediaType.Audio, this.MainConceptMPEGDemultiplexer, null, LAVAudioDecoder);
                // The audio branch mirrors the video branch: demultiplexer to audio decoder,
                // decoder to PCM grabber, grabber to renderer.
                DsError.ThrowExceptionForHR(hr);


                //Sample Grabber
                AudioSampleGrabber = new SampleGrabber() as ISampleGrabber;
                // The PCM type and the AudioMeter callback are set before the grabber is added to
                // the graph.
                ConfigureAudioSampleGrabber(this.AudioSampleGrabber);

                this.hr = this.m_FilterGraph.AddFilter((IBaseFilter)AudioSampleGrabber, "SampleGrabber for Audio");
                AudiobaseGrabFlt = AudioSampleGrabber as IBaseFilter;
                DsError.ThrowExceptionForHR(hr);

                //Render the Graph -> For Audio
                this.hr = this.capGraph.RenderStream(null, MediaType.Audio, LAVAudioDecoder, null, this.AudiobaseGrabFlt);
                DsError.ThrowExceptionForHR(hr);

                //Default Audio Filter
                this.DefaultAudio = (IBaseFilter)Activator.CreateInstance(Type.GetTypeFromCLSID(CLSID_DefaultAudio));
                // The renderer is added before RenderStream so that the grabber's output connects
                // to this exact instance.
                this.hr = this.m_FilterGraph.AddFilter(this.DefaultAudio, "Audio Renderer");
                DsError.ThrowExceptionForHR(hr);

                //Render the Graph -> Connect Audio Filters
                this.hr = this.capGraph.RenderStream(null, MediaType.Audio, this.AudiobaseGrabFlt, null, this.DefaultAudio);
                DsError.ThrowExceptionForHR(hr);

                //To Save Audio and Video Informations
                this.SaveSizeInfo();

                //Video Window Setup for display
                this.SetupVideoWindow();

                // This line is reached only after every connection, the size read and the window
                // setup have finished without an exception.
                m_Initialize = true;
            }
            catch (Exception excp)
            {
                // The exception detail is dropped. Every failure, including a missing file, a
                // missing filter or an unmatched pin, produces this same message.
                MessageBox.Show("Please check the file format", "Something went wrong in file format ...", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                // The graph keeps its own references to each filter it holds, so releasing these
                // wrappers does not stop playback. Afterwards VideoSampleGrabber is null, so
                // SaveSizeInfo can run successfully only during InitializeGraph.
                if (this.capGraph != null)
                {
                    Marshal.ReleaseComObject(this.capGraph);
                    this.capGraph = null;
                }
                if (this.capFilter != null)
                {
                    Marshal.ReleaseComObject(this.capFilter);
                    this.capFilter = null;
                }

                if (this.pFileSourceAsync != null)
                {
                    Marshal.ReleaseComObject(this.pFileSourceAsync);
                    this.pFileSourceAsync = null;
                }
                if (this.pFileSourceAsync_src != null)
                {
                    Marshal.ReleaseComObject(this.pFileSourceAsync_src);
                    this.pFileSourceAsync_src = null;
                }
                if (this.pHaaliMediaSplitter != null)
                {
                    Marshal.ReleaseComObject(this.pHaaliMediaSplitter);
                    this.pHaaliMediaSplitter = null;
                }
                if (this.pHaaliMediaSplitter_src != null)
                {
                    Marshal.ReleaseComObject(this.pHaaliMediaSplitter_src);
                    this.pHaaliMediaSplitter_src = null;
                }

                if (this.MicrosoftDTVAudioDecoder != null)
                {
                    Marshal.ReleaseComObject(this.MicrosoftDTVAudioDecoder);
                    this.MicrosoftDTVAudioDecoder = null;
                }
                if (this.MicrosoftDTVVideoDecoder != null)
                {
                    Marshal.ReleaseComObject(this.MicrosoftDTVVideoDecoder);
                    this.MicrosoftDTVVideoDecoder = null;
                }
                if (this.LAVVideoDecoder != null)
                {
                    Marshal.ReleaseComObject(this.LAVVideoDecoder);
                    this.LAVVideoDecoder = null;
                }
                if (this.LAVAudioDecoder != null)
                {
                    Marshal.ReleaseComObject(this.LAVAudioDecoder);
                    this.LAVAudioDecoder = null;
                }
                if (this.MainConceptMPEGDemultiplexer != null)
                {
                    Marshal.ReleaseComObject(this.MainConceptMPEGDemultiplexer);
                    this.MainConceptMPEGDemultiplexer = null;
                }

                if (this.VideoSampleGrabber != null)
                {
                    Marshal.ReleaseComObject(this.VideoSampleGrabber);
                    this.VideoSampleGrabber = null;
                }
                if (this.VideobaseGrabFlt != null)
                {
                    Marshal.ReleaseComObject(this.VideobaseGrabFlt);
                    this.VideobaseGrabFlt = null;
                }

                if (this.AudioSampleGrabber != null)
                {
                    Marshal.ReleaseComObject(this.AudioSampleGrabber);
                    this.AudioSampleGrabber = null;
                }
                if (this.AudiobaseGrabFlt != null)
                {
                    Marshal.ReleaseComObject(this.AudiobaseGrabFlt);
                    this.AudiobaseGrabFlt = null;
                }
                if (this.DefaultAudio != null)
                {
                    Marshal.ReleaseComObject(this.DefaultAudio);
                    this.DefaultAudio = null;
                }
                if (this.VideoRender != null)
                {
                    Marshal.ReleaseComObject(this.VideoRender);
                    this.VideoRender = null;
                }
            }
        }

        /// <summary>
        /// Reads the negotiated video format from the video grabber. It gives the grabber the real
        /// frame geometry, then applies the optional overrides and fills Width, Height, VBitRate
        /// and Frames. Any error, including a non-VideoInfo format, is swallowed, and the fields
        /// keep whatever values they had been given before the error.
        /// </summary>
        public void SaveSizeInfo()
        {


            try
            {
                int hr;

                // Get the media type from the SampleGrabber
                AMMediaType media = new AMMediaType();
                // This works only after the grabber is connected, which is why InitializeGraph
                // calls it after all RenderStream steps.
                hr = VideoSampleGrabber.GetConnectedMediaType(media);
                DsError.ThrowExceptionForHR(hr);

                // Only a VideoInfo format block can be read as a VideoInfoHeader below. Any other
                // format type throws and ends the method through the empty catch.
                if ((media.formatType != FormatType.VideoInfo) || (media.formatPtr == IntPtr.Zero))
                {
                    throw new NotSupportedException("Unknown Grabber Media Format");
                }

                // Grab the size info
                VideoInfoHeader videoInfoHeader = (VideoInfoHeader)Marshal.PtrToStructure(media.formatPtr, typeof(VideoInfoHeader));
                // The grabber reads the frames as they arrive, so it takes the connected size
                // before any override below.
                this.grabber.m_videoWidth = videoInfoHeader.BmiHeader.Width;
                this.grabber.m_videoHeight = videoInfoHeader.BmiHeader.Height;
                // Bytes per row. For example, 1920 pixels at 32 bits per pixel gives 1920 × 4 =
                // 7680.
                this.grabber.m_stride = this.grabber.m_videoWidth * (videoInfoHeader.BmiHeader.BitCount / 8);
                if (m_Frames != 0)
                {
                    // AvgTimePerFrame counts 100-ns units, so an override of 25 fps gives 10000000
                    // / 25 = 400000. Only this local copy changes, and the graph is untouched.
                    videoInfoHeader.AvgTimePerFrame = 10000000 / m_Frames;
                }

                // Both overrides must be nonzero. A single nonzero value is ignored.
                if (m_Width != 0 && m_Hight != 0)
                {
                    videoInfoHeader.BmiHeader.Width = m_Width;
                    videoInfoHeader.BmiHeader.Height = m_Hight;
                }

                this.Width = videoInfoHeader.BmiHeader.Width;
                this.Height = videoInfoHeader.BmiHeader.Height;
                // BitRate is in bits per second, so 5,000,000 bps is stored as 5000 kb/s.
                this.VBitRate = videoInfoHeader.BitRate / 1000;
                // Frames is derived back from AvgTimePerFrame: 400000 gives 25. A zero
                // AvgTimePerFrame throws a division error, which leaves Frames unset and the media
                // type not freed.
                this.Frames = 10000000 / videoInfoHeader.AvgTimePerFrame;
                DsUtils.FreeAMMediaType(media);
                media = null;
            }
            catch (Exception excp)
            {
            }
        }

        /// <summary>
        /// Restricts the video grabber to RGB32 VideoInfo frames and registers the grabber object
        /// as its callback. The callback mode is set to 1 so the whole buffer reaches the grabber.
        /// A failure here shows the same message InitializeGraph uses.
        /// </summary>
        private void ConfigureSampleGrabber(ISampleGrabber sampGrabber)
        {
            try
            {
                int hr;

                AMMediaType media = new AMMediaType();
                media.majorType = MediaType.Video;
                // Leaving formatType as VideoInfo with no format block fixes the major type, the
                // subtype and the format kind. Size and frame rate are still negotiated freely.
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
            catch (Exception excp)
            {
                MessageBox.Show("Please check the file format", "Something went wrong in file format ...", MessageBoxButtons.OK, MessageBoxIcon.Warning);

            }
        }

        /// <summary>
        /// Restricts the audio grabber to PCM of any rate and channel layout and routes each buffer
        /// to AudioMeter. Failures are swallowed, so a grabber left unconfigured still gets
        /// connected.
        /// </summary>
        private void ConfigureAudioSampleGrabber(ISampleGrabber sampGrabber)
        {
            try
            {
                AMMediaType media = new AMMediaType();
                media.majorType = MediaType.Audio;
                media.subType = MediaSubType.PCM;

                // Set the media type to PCM Audio
                int hr = sampGrabber.SetMediaType(media);
                DsError.ThrowExceptionForHR(hr);

                DsUtils.FreeAMMediaType(media);
                media = null;

                // Mode 1 passes the buffer callback, which is the same choice made for video, so
                // AudioMeter sees every PCM buffer.
                hr = sampGrabber.SetCallback(AudioMeter, 1);
                DsError.ThrowExceptionForHR(hr);
            }
            catch (Exception excp)
            {
            }
        }

        /// <summary>
        /// Reads the connected wave format of a grabber and rewrites it as 16-bit stereo 44.1 kHz
        /// PCM. It then records Samples and the bit rate in kb/s. Errors are swallowed.
        /// </summary>
        private void SetAudioSampleGrabber(ISampleGrabber sampGrabber)
        {
            try
            {
                AMMediaType media = new AMMediaType();
                media.formatType = FormatType.WaveEx;
                int hr = sampGrabber.GetConnectedMediaType(media);
                if (hr < 0)
                {
                    Marshal.ThrowExceptionForHR(hr);
                }

                if ((media.formatType != FormatType.WaveEx) || (media.formatPtr == IntPtr.Zero))
                {
                    throw new NotSupportedException("Unknown Grabber Media Format");
                }
                WaveFormatEx wfx = new WaveFormatEx();
                wfx = (WaveFormatEx)Marshal.PtrToStructure(media.formatPtr, typeof(WaveFormatEx));

                // wFormatTag 1 is plain PCM, and cbSize 0 means no extra format bytes follow the
                // structure.
                wfx.wBitsPerSample = 16;
                wfx.nSamplesPerSec = 44100;
                wfx.nChannels = 2;
                wfx.wFormatTag = 1;
                wfx.cbSize = 0;
                // nBlockAlign is 2 channels × 16 bits / 8 = 4 bytes, and nAvgBytesPerSec is 4 ×
                // 44100 = 176400.
                wfx.nBlockAlign = (short)(wfx.nChannels * wfx.wBitsPerSample / 8);
                wfx.nAvgBytesPerSec = wfx.nBlockAlign * wfx.nSamplesPerSec;
                Marshal.StructureToPtr(wfx, media.formatPtr, false);
                sampGrabber.SetMediaType(media);
                Samples = wfx.nSamplesPerSec;
                // 176400 bytes/s × 8 / 1000 = 1411.2, which rounds to 1411 kb/s.
                m_AudioBiteRate = (int)Math.Round(wfx.nAvgBytesPerSec * 8d / 1000d);
                Marshal.FreeCoTaskMem(media.formatPtr);
                media.formatPtr = IntPtr.Zero;
            }
            catch (Exception excp)
            {
            }
        }

        /// <summary>
        /// Makes the renderer's window a child of PreviewWindow, sizes it to the client area, keeps
        /// it sized on every resize, and shows it. Every step throws on a negative HRESULT, and the
        /// empty catch swallows the error. A null PreviewWindow ends the method at its first step.
        /// </summary>
        public void SetupVideoWindow()
        {
            try
            {
                int hr = 0;

                // Set the video window to be a child of the main window
                hr = this.videoWindow.put_Owner(PreviewWindow.Handle);
                if (hr < 0)
                    Marshal.ThrowExceptionForHR(hr);

                // Set video window style
                hr = this.videoWindow.put_WindowStyle(WindowStyle.Child | WindowStyle.ClipChildren);
                if (hr < 0)
                    Marshal.ThrowExceptionForHR(hr);

                // Use helper function to position video window in client rect of main application window
                this.PreviewWindow.Resize -= new EventHandler(this.onPreviewWindowResize);
                this.PreviewWindow.Resize += new EventHandler(this.onPreviewWindowResize);
                // The first sizing is done by hand because no Resize event has fired yet for the
                // new window.
                this.onPreviewWindowResize(this, null);

                // Make the video window visible, now that it is properly positioned
                hr = this.videoWindow.put_Visible(DsHlp.OATRUE);
                if (hr < 0)
                    Marshal.ThrowExceptionForHR(hr);

                //To hook the EventID's
                hr = this.mediaEventEx.SetNotifyWindow(IntPtr.Zero, WM_GRAPHNOTIFY, IntPtr.Zero);
                // A zero window handle registers no window for WM_GRAPHNOTIFY, so the graph posts
                // no event messages to the form.
                if (hr < 0)
                    Marshal.ThrowExceptionForHR(hr);
            }
            catch (Exception excp)
            {
            }
        }

        /// <summary>
        /// Stretches the video window over the whole client area of PreviewWindow and does not keep
        /// the aspect ratio. SizeWindow is the letterboxed alternative.
        /// </summary>
        protected void onPreviewWindowResize(Object sender, EventArgs e)
        {
            try
            {
                // Resize the video preview window to match owner window size
                if(videoWindow != null)
                {
                    Rectangle rc = PreviewWindow.ClientRectangle;
                    videoWindow.SetWindowPosition(0, 0, rc.Width, rc.Height);
                }
            }
            catch (Exception excp)
            {
            }
        }

        /// <summary>
        /// Letterboxes the video inside PreviewWindow using Width and Height from SaveSizeInfo. It
        /// scales by whichever side is tighter and centres the result. Negative HRESULTs throw to
        /// the caller, because this method has no catch.
        /// </summary>
        public void SizeWindow()
        {

            int hr;
            Rectangle rc = this.PreviewWindow.ClientRectangle;

            int windowWidth = rc.Width;
            int windowHeight = rc.Height;
            int videoWidth = this.Width;
            int videoHeight = this.Height;

            int x, y, w, h;
            double videoAspect = (double)videoWidth / (double)videoHeight;
            double windowAspect = (double)windowWidth / (double)windowHeight;

            // A video wider in aspect than the window fits the width. For example, 1920×1080 in
            // 800×600: the scale is 800/1920 ≈ 0.4167, giving w=800, h=450, x=0 and
            // y=(600−450)/2=75.
            if (videoAspect > windowAspect)
            {
                double scale = (double)windowWidth / (double)videoWidth;
                x = (int)((windowWidth - videoWidth * scale) / 2);
                y = (int)((windowHeight - videoHeight * scale) / 2);
                w = (int)(videoWidth * scale);
                h = (int)(videoHeight * scale);
                hr = this.videoWindow.SetWindowPosition(x, y, w, h);
            }
            else
            {
                // Equal or taller aspect fits the height. For example, 640×480 in 800×600 has
                // equal aspects, so the scale is 600/480=1.25, giving w=800, h=600, x=0 and y=0.
                double scale = (double)windowHeight / (double)videoHeight;
                x = (int)((windowWidth - videoWidth * scale) / 2);
                y = (int)((windowHeight - videoHeight * scale) / 2);
                w = (int)(videoWidth * scale);
                h = (int)(videoHeight * scale);
                hr = this.videoWindow.SetWindowPosition(x, y, w, h);
            }
            DsError.ThrowExceptionForHR(hr);

        }

        /// <summary>
        /// IMediaPosition reports positions in seconds as a double. The HRESULT is not checked.
        /// </summary>
        public double getPosition()
        {

            double position = 0.0;
            mediaPosition.get_CurrentPosition(out position);
            return position;
        }

        /// <summary>
        /// The duration is in seconds, like getPosition, so the two can be compared directly.
        /// </summary>
        public double getDuration()
        {

            double duration = 0.0;
            mediaPosition.get_Duration(out duration);
            return duration;
        }

        /// <summary>
        /// Tries three sources in order. mediaDet's rate comes first. Next comes the inverse of
        /// basicVideo's seconds-per-frame. The fallback is 25 when both report zero.
        /// </summary>
        public double getFramePerSecond()
        {
            double iFrameRate = 0;
            this.mediaDet.get_FrameRate(out iFrameRate);

            if (iFrameRate != 0)
                return iFrameRate;

            // AvgTimePerFrame is in seconds here. For example, 0.04 seconds per frame gives 1 /
            // 0.04 = 25 fps.
            this.basicVideo.get_AvgTimePerFrame(out iFrameRate);
            if (iFrameRate != 0)
                return 1 / iFrameRate;
            else
            {
                if (iFrameRate == 0)
                    iFrameRate = 25;
                return iFrameRate;
            }
        }

        /// <summary>
        /// Converts a frame number into seconds before seeking: frame 250 at 25 fps goes to 10.0 s.
        /// </summary>
        public void setPosition(int frame)
        {
            double iFrameRate = getFramePerSecond();
            double destinationPosition = frame / iFrameRate;
            mediaPosition.put_CurrentPosition(destinationPosition);
        }

        /// Thumbnail linear position
        public void Position(int frame)
        {
            // The argument goes to put_CurrentPosition unchanged, so it is read as seconds: 30
            // seeks to 30 s whatever the frame rate.
            mediaPosition.put_CurrentPosition(frame);
        }

        /// <summary>
        /// Stops the graph, detaches the video window and the resize handler, releases the stored
        /// wrappers and sets the state to Exiting. It then disposes the running-object-table entry
        /// and releases the graph itself. Both Dispose and the finalizer call it.
        /// </summary>
        private void CloseInterfaces()
        {
            // Stop the player
            try
            {
                // Stop the player first
                if (this.m_mediaCtrl != null)
                {
                    // The graph is stopped before anything is released, so no streaming still runs
                    // while the filters and windows are being detached.
                    int hr = this.m_mediaCtrl.Stop();
                    // The window is hidden and detached from its owner while the graph is still
                    // held.
                    if (this.mediaEventEx != null)
                        this.mediaEventEx.SetNotifyWindow(IntPtr.Zero, WM_GRAPHNOTIFY, IntPtr.Zero);
                    if (this.videoWindow != null)
                    {
                        this.videoWindow.put_Visible(DsHlp.OAFALSE);
                        this.videoWindow.put_Owner(IntPtr.Zero);

                    }
                    // The resize handler is unhooked, so a later resize of the control no longer
                    // touches this player's window.
                    if (this.PreviewWindow != null)
                        this.PreviewWindow.Resize -= new EventHandler(this.onPreviewWindowResize);
                    if (this.capGraph != null)
                    {
                        Marshal.ReleaseComObject(this.capGraph);
                        this.capGraph = null;
                    }
                    if (this.capFilter != null)
                    {
                        Marshal.ReleaseComObject(this.capFilter);
                        this.capFilter = null;
                    }
                    if (this.MicrosoftDTVAudioDecoder != null)
                    {
                        Marshal.ReleaseComObject(this.MicrosoftDTVAudioDecoder);
                        this.MicrosoftDTVAudioDecoder = null;
                    }
                    if (this.MicrosoftDTVVideoDecoder != null)
                    {
                        Marshal.ReleaseComObject(this.MicrosoftDTVVideoDecoder);
                        this.MicrosoftDTVVideoDecoder = null;
                    }
                    if (this.VideoSampleGrabber != null)
                    {
                        Marshal.ReleaseComObject(this.VideoSampleGrabber);
                        this.VideoSampleGrabber = null;
                    }
                    if (this.VideobaseGrabFlt != null)
                    {
                        Marshal.ReleaseComObject(this.VideobaseGrabFlt);
                        this.VideobaseGrabFlt = null;
                    }
                    if (this.AudioSampleGrabber != null)
                    {
                        Marshal.ReleaseComObject(this.AudioSampleGrabber);
                        this.AudioSampleGrabber = null;
                    }
                    if (this.AudiobaseGrabFlt != null)
                    {
                        Marshal.ReleaseComObject(this.AudiobaseGrabFlt);
                        this.AudiobaseGrabFlt = null;
                    }
                    if (this.DefaultAudio != null)
                    {
                        Marshal.ReleaseComObject(this.DefaultAudio);
                        this.DefaultAudio = null;
                    }
                    if (this.VideoRender != null)
                    {
                        Marshal.ReleaseComObject(this.VideoRender);
                        this.VideoRender = null;
                    }
                    if (this.m_mediaCtrl != null)
                    {
                        Marshal.ReleaseComObject(this.m_mediaCtrl);
                        this.m_mediaCtrl = null;
                    }
                    if (this.videoWindow != null)
                    {
                        Marshal.ReleaseComObject(this.videoWindow);
                        this.videoWindow = null;
                    }
                    if (this.mediaEventEx != null)
                    {
                        Marshal.ReleaseComObject(this.mediaEventEx);
                        this.mediaEventEx = null;
                    }
                    this.pDisplay = null;
                    this.m_mediaCtrl = null;
                    this.m_bRunning = false;
                    // Exiting stays set after teardown. Start accepts it as a starting state, but
                    // m_mediaCtrl is now null.
                    if (currentState != GraphState.Exiting)
                    {
                        currentState = GraphState.Exiting;
                    }

                    this.mediaSeeking = null;
                    this.mediaPosition = null;

                    this.basicVideo = null;
                    this.basicAudio = null;
                    this.mediaDet = null;
                }
            }
            catch (Exception excp)
            {
                MessageBox.Show("Please check the file format", "Something went wrong in file format ...", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            // These steps run outside the try block, so the table entry and the graph are released
            // even if the inner teardown threw.
            if (this.m_rot != null)
            {
                this.m_rot.Dispose();
            }
            if (this.m_FilterGraph != null)
            {
                Marshal.ReleaseComObject(this.m_FilterGraph);
                this.m_FilterGraph = null;
            }
            // Forces a collection so that wrappers not released explicitly above are finalized
            // promptly.
            GC.Collect();
        }


        /// <summary>
        /// Sets the format of a capture filter's video capture pin. A positive frame rate becomes
        /// AvgTimePerFrame, and width and height replace the current values only when positive.
        /// When the filter offers vertical flip, its mode is set to none.
        /// </summary>
        private void SetConfigParms(ICaptureGraphBuilder2 capGraph, IBaseFilter capFilter, int iFrameRate, int iWidth, int iHeight)
        {
            int hr;
            object o;
            AMMediaType media;
            IAMStreamConfig videoStreamConfig;
            IAMVideoControl videoControl = capFilter as IAMVideoControl;
            // FindInterface looks for IAMStreamConfig on the filter's capture pin for video. When
            // nothing is found, o stays null and the check below throws.
            hr = capGraph.FindInterface(
                PinCategory.Capture, MediaType.Video, capFilter, typeof(IAMStreamConfig).GUID, out o);

            videoStreamConfig = o as IAMStreamConfig;
            try
            {
                if (videoStreamConfig == null)
                {
                    throw new Exception("Failed to get IAMStreamConfig");
                }

                hr = videoStreamConfig.GetFormat(out media);
                DsError.ThrowExceptionForHR(hr);

                VideoInfoHeader v = new VideoInfoHeader();
                Marshal.PtrToStructure(media.formatPtr, v);

                if (iFrameRate > 0)
                {
                    // For example, 30 fps gives 10000000 / 30 = 333333 units of 100 ns per frame.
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

                Marshal.StructureToPtr(v, media.formatPtr, false);

                hr = videoStreamConfig.SetFormat(media);
                DsError.ThrowExceptionForHR(hr);

                DsUtils.FreeAMMediaType(media);
                media = null;

                // The flip handling runs only when the filter exposes IAMVideoControl, and it acts
                // on the filter's first capture pin.
                if (videoControl != null)
                {
                    VideoControlFlags pCapsFlags;
                    IPin pPin = DsFindPin.ByCategory(capFilter, PinCategory.Capture, 0);


                    hr = videoControl.GetCaps(pPin, out pCapsFlags);
                    DsError.ThrowExceptionForHR(hr);

                    // The mode is cleared only when GetCaps reports that vertical flip is
                    // supported.
                    if ((pCapsFlags & VideoControlFlags.FlipVertical) > 0)
                    {

                        hr = videoControl.GetMode(pPin, out pCapsFlags);
                        DsError.ThrowExceptionForHR(hr);

                        hr = videoControl.SetMode(pPin, VideoControlFlags.None);
                    }
                }
            }
            finally
            {
                Marshal.ReleaseComObject(videoStreamConfig);
            }
        }

        /// <summary>
        /// IBasicAudio takes volume as attenuation in hundredths of a decibel, where 0 is full
        /// volume and -10000 is silence. Failures, including a null basicAudio, appear in a message
        /// box.
        /// </summary>
        public void SetAudio(int Valume)
        {
            try
            {
                basicAudio.put_Volume(Valume);
            }
            catch (Exception excp)
            {
                MessageBox.Show(excp.Message, "Audio Problem", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

    }
}
