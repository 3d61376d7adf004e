/*
 * Holds the settings that each GUI request carries and runs a timer-driven state machine that
 * applies them to the OKelly device wrapper. It also turns acquired snapshots into per-counter
 * frame lists and saves them. Callers enqueue a BufferSettings through SetViewMode. Every 10 ms
 * tick of refresh_required runs the current settings' State, invokes the GUI handler registered
 * for that state, rolls one-shot states back to their ReturnState, checks the device error code
 * and then takes the next queued settings. The frame buffers (bufl, liveb) and the shared bitargs
 * object are handed to the GUI callbacks. LockBuffer and LockBlock guard device calls, and
 * LockRefresh keeps ticks from overlapping.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace HermesView
{
    /// <summary>
    /// One request from the GUI: the state to run plus every acquisition, gate, display and save
    /// parameter that state may need. The processor keeps the current one in viewModeData and reads
    /// only the fields its State uses.
    /// </summary>
    public class BufferSettings
    {
        /// <summary>
        /// Cast to ushort when sent in UpdateHoldOff, so values above 65535 wrap.
        /// </summary>
        public int HoldOff;
        /// <summary>
        /// Frame count that ProcessNSnaps splits out of the device buffer. It is also cast to
        /// ushort for UpdateSettings.
        /// </summary>
        public int NFrames;
        public int NSum;
        /// <summary>
        /// Exposure, NSum, NFrames and NCounters are cast to ushort in UpdateSettings, so only
        /// 0..65535 reaches the device unchanged.
        /// </summary>
        public int Exposure = 0;
        /// <summary>
        /// Sent to the device in UpdateSettings; ProcessNSnaps reads ok.Ncounters rather than this
        /// field.
        /// </summary>
        public int NCounters = 1;
        public bool Advanced_mode;
        public bool AlwaysGate;
        public bool BgSubt = false;
        public bool EnDTC;
        public bool ExtTrigger;
        public TriggerMode SyncOut;
        /// <summary>
        /// 0 selects TIFF output in Save; any other value selects Hermes_FILEFORMAT.
        /// </summary>
        public int saveMode;
        /// <summary>
        /// Play and ChangeReplayMode assign this object to bufl.rep by reference, so afterwards
        /// both share one Replay and ProcessNSnaps' reset changes it too.
        /// </summary>
        public Replay rep = new Replay();
        /// <summary>
        /// StartContAcq, ContAcqWaitTrigger and Save drop a fixed count of trailing characters from
        /// this name, so it must be at least that long or Substring throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public string saveFileName = "";
        /// <summary>
        /// GateShift and GateLen go to UpdateGateSettings together with AlwaysGate in SetGate.
        /// </summary>
        public short GateShift;
        public ushort GateLen;
        /// <summary>
        /// Copied into the processor's refresh field on UpdateBitmapSettings.
        /// </summary>
        public ushort Refresh;
        /// <summary>
        /// Display geometry and zoom factors, copied into bitargs only on UpdateBitmapSettings.
        /// </summary>
        public ushort nrow;
        public ushort ncol;
        public ushort Zoom;
        public ushort Zoom2;
        public ushort Zoom3;

        /// <summary>
        /// Passed as the counter argument to UpdateCoarseGateSettings along with the coarse gate
        /// bounds.
        /// </summary>
        public ushort counter = 1;
        public bool Equalize;

        /// <summary>
        /// Display ranges for counters 1 to 3, copied into bitargs on UpdateBitmapSettings; each
        /// maximum starts at 65536.
        /// </summary>
        public int MinValue;
        public int MaxValue = 65536;
        public int MinValue2;
        public int MaxValue2 = 65536;
        public int MinValue3;
        public int MaxValue3 = 65536;

        /// <summary>
        /// State to fall back to after a one-shot or trigger-wait state. If it is never set, a
        /// rollback yields the enum's zero value.
        /// </summary>
        private GUIState ReturnState;
        /// <summary>
        /// The state the tick will execute. It is changed by rollback while its settings object is
        /// current.
        /// </summary>
        public GUIState State;

        /// <summary>
        /// These three switches are forwarded unchanged to UpdateAllHermesParametersArgs.
        /// </summary>
        public State HalfArray;
        public State Force8bit;
        public State Signed_data;

        // FLIM acquisition
        public bool FLIM; 
        /// <summary>
        /// FLIM parameters sent in UpdateSettings. FLIM also changes how many name characters are
        /// stripped when saving or starting continuous acquisition.
        /// </summary>
        public ushort FLIMSteps = 1;
        public ushort FLIMShift = 1;
        public short FLIMStart;
        public short FLIMLength = 50;

        // 2 Gate mode
        public bool DualGate;
        /// <summary>
        /// Forwarded to ok.SetDualGate in SetDualGate.
        /// </summary>
        public int DualGateStart;
        public int DualGateFirst;
        public int DualGateSecond;
        public int DualGateGap;

        // 3 Gate mode
        public bool TripleGate;
        /// <summary>
        /// Forwarded to ok.SetTripleGate in SetTripleGate.
        /// </summary>
        public int TripleGateStart;
        public int TripleGateFirst;
        public int TripleGateSecond;
        public int TripleGateThird;
        public int TripleGateGap1;
        public int TripleGateGap2;

        // Sync frames in STEP&SHOOT advanced mode
        public ushort Multi_sync_frames;

        // Coarse Gate
        public bool CoarseGate;
        /// <summary>
        /// Coarse gate bounds, forwarded with CoarseGate and counter in SetCoarseGate.
        /// </summary>
        public ushort CoarseGateStart;
        public ushort CoarseGateStop;


        /// <summary>
        /// SubArray and NRows are sent to the device only as part of UpdateSettings.
        /// </summary>
        public bool SubArray = false;
        public ushort NRows;
        

        /// <summary>
        /// Only State is set; every other field keeps its initializer, and ReturnState stays at its
        /// default until SetReturnState is called.
        /// </summary>
        public BufferSettings(GUIState newstate)
        {
            this.State = newstate;

        }

        
        /// <summary>
        /// Records where RollBackReturnState will go. SnapTriggered calls it with Display so its
        /// one-shot rollback lands there.
        /// </summary>
        public void SetReturnState(GUIState s)
        {
            ReturnState = s;
        }

        /// <summary>
        /// Sets the state back to the stored return state.
        /// </summary>
        public void RollBackReturnState()
        {
            // ReturnState is left as is, so a second rollback in the same tick changes nothing.
            this.State = ReturnState;
        }
    }
    /// <summary>
    /// Carries ok.ErrorCode to the handler registered under GUIState.Error.
    /// </summary>
    public class ErrorArgs : EventArgs
    {
        /// <summary>
        /// Copied from ok.ErrorCode in the tick.
        /// </summary>
        public int ErrorCode;
        public ErrorArgs()
        {

        }
    }

    /// <summary>
    /// The processor keeps one instance (bitargs) and passes it to every state callback. Each state
    /// rewrites the flags below before the callback reads them.
    /// </summary>
    public class UpdateBitmapArgs : EventArgs
    {
        
        /// <summary>
        /// References to the processor's own BufferList and BufferLive objects, so the handler sees
        /// frames as the processor last stored them.
        /// </summary>
        public BufferList buf;
        public BufferLive bufl;
        public int nrow, ncol;

        public int zoom;
        public int zoom2, zoom3;
        public bool equalize;

        

        public int MinValue;
        public int MaxValue = 65536;

        public int MinValue2;
        public int MaxValue2 = 65536;

        public int MinValue3;
        public int MaxValue3 = 65536;

        /// <summary>
        /// Live and FLIMlive mark running modes. fromLive and fromFLIMlive mark the idle tick that
        /// follows them. settings is true only after UpdateBitmapSettings. ContAcqInProgress stays
        /// true from StartContAcq until StopContAcq.
        /// </summary>
        public bool Live;
        public bool settings;
        public bool fromLive;
        public bool FLIMlive;
        public bool fromFLIMlive;
        public bool ContAcqInProgress;
        
        /// <summary>
        /// Starts with settings true and all live flags false; states overwrite them on each tick.
        /// </summary>
        public UpdateBitmapArgs(BufferList bufp, BufferLive buflp)
        {
            buf = bufp;
            bufl = buflp;
            Live = false;
            settings = true;
            fromLive = false;

            fromFLIMlive = false;
            FLIMlive = false;

        }
    }

    /// <summary>
    /// Playback cursor over a frame list: a direction or idle setting, the current frame and the
    /// frame count.
    /// </summary>
    public class Replay
    {
        public bool ContReplay; //play always true/false play just until the end/start
        public ControlReplay ReplaySetting;
        /// <summary>
        /// Index into the frame lists of the BufferList that owns this Replay.
        /// </summary>
        public uint curr_idx;
        public uint NFrames;

        public Replay()
        {
            NFrames = 0;
            ReplaySetting = ControlReplay.Idle;
            curr_idx = 0;
            ContReplay = false;
        }

        /// <summary>
        /// ProcessNSnaps uses this to point replay at a freshly acquired list while keeping the
        /// looping choice.
        /// </summary>
        public void Set(uint nFrames, ControlReplay replaySetting, uint currIdx, bool contReplay)
        {
            NFrames = nFrames;
            ReplaySetting = replaySetting;
            curr_idx = currIdx;
            ContReplay = contReplay;
        }

        /// <summary>
        /// Moves one frame per call in the set direction. With NFrames 3 going forward it gives 0,
        /// 1, 2, then stays at 2, or goes back to 0 if ContReplay is set. Backwards from 0 it stays
        /// at 0, or jumps to 2 when looping. Any other setting leaves the index unchanged.
        /// </summary>
        public void UpdateIndex()
        {
            switch (ReplaySetting)
            {
                case ControlReplay.PlayForwards:
                    if ( curr_idx < (NFrames -  1) )
                    {
                        curr_idx++;
                    }
                    else if ( ContReplay )
                    {
                        //start again
                        curr_idx = 0;
                    }
                    break;
                case ControlReplay.PlayBackwards:
                    if ( curr_idx > 0)
                    {
                        curr_idx--;
                    }
                    else if ( ContReplay )
                    {
                        //start again
                        curr_idx = NFrames - 1;
                    }
                    break;
                default: break;
            }
        }
    }

    /// <summary>
    /// Acquired frames per counter: l for the first, l2 for the second, l3 for the third. Each
    /// element is one frame of Npixels values. ProcessNSnaps replaces the contents, and Clear
    /// leaves l holding one zeroed frame.
    /// </summary>
    public class BufferList
    {
        public bool Im16Bit;
        public List<int[]> l = new List<int[]>();
        public List<int[]> l2 = new List<int[]>();
        public List<int[]> l3 = new List<int[]>();
        /// <summary>
        /// Shared by reference with a BufferSettings after Play or ChangeReplayMode.
        /// </summary>
        public Replay rep = new Replay();
    }

    /// <summary>
    /// Live frame arrays, one per counter, set from ok's arrays in the BackgroundProcess
    /// constructor.
    /// </summary>
    public class BufferLive
    {
        public bool Im16Bit;
        public int[] l;
        public int[] l2;
        public int[] l3;
    }


    public class BackgroundProcess
    {
        /// <summary>
        /// Written by SetViewMode and drained at the end of each tick; both sides hold
        /// updateViewmodeLock.
        /// </summary>
        private Queue<BufferSettings> queueSettings = new Queue<BufferSettings>();
        /// <summary>
        /// LockBuffer wraps LiveMode_ON and UpdateLiveImg, and LockBlock wraps Get_Memory and
        /// Stop_Cont_Acq. Both are public so other code can take them too. LockRefresh is held for
        /// a whole tick.
        /// </summary>
        public object LockBuffer = new object();
        public object LockBlock = new object();
        public object LockRefresh = new object();
        private object updateViewmodeLock = new object();

        public BufferList bufl = new BufferList();
        public BufferLive liveb = new BufferLive();
        /// <summary>
        /// When true, the current state's registered callback runs this tick. It is set on every
        /// new settings object and every one-shot rollback. States that set it themselves have
        /// their callback run on every tick.
        /// </summary>
        private bool FirstExecution = true;
        /// <summary>
        /// Two-phase trigger wait: false means the next trigger-wait tick prepares the device and
        /// sets it; true means later ticks only poll IsTriggered. It is cleared by each new
        /// settings object, by StopWaitTrigger and once the trigger fires.
        /// </summary>
        private bool PrepareTrigger = false;
        
        ushort refresh = 50;
        
        /// <summary>
        /// Settings being executed. It is replaced only at the end of a tick, under
        /// updateViewmodeLock.
        /// </summary>
        private BufferSettings viewModeData;

        
        private EventHandler EventEnableButtons;
        private EventHandler EventUpdateLabels;
        private EventHandler EventUpdateStatusBars;

        private DateTime LastCallTime = DateTime.Now;

        /// <summary>
        /// True marks one-shot states, which roll back to ReturnState after a single tick. States
        /// missing from the table, such as Quit and Idle_afterFLIMLive, never roll back.
        /// </summary>
        private Dictionary<GUIState, bool> dbrollback = new Dictionary<GUIState, bool>();
        /// <summary>
        /// Reused as the out target of every dbevents lookup.
        /// </summary>
        private EventHandler callback;
        public UpdateBitmapArgs bitargs;
        private EventArgs arg;//to pass to the initial RequestBmpArgs-> which defines how the image to be updated displayed

        /// <summary>
        /// Reused for each EventEnableButtons call; only its state and Data16Bit are updated.
        /// </summary>
        SetEnableButtonsArgs barg;
        public OKelly ok;

        /// <summary>
        /// GUI handler per state. The GUIState.Error entry is used for error reporting and must be
        /// present, because the error branches invoke it without a null check.
        /// </summary>
        private Dictionary<GUIState, EventHandler> dbevents;

        /// <summary>
        /// Snapshot taken at construction to decide whether the timer starts; later checks read
        /// ok.ErrorCode directly.
        /// </summary>
        public HermesReturn ErrorCode;
        /// <summary>
        /// Filled from Get_Memory on ContAcq ticks and zeroed when ContAcqWaitTrigger first
        /// prepares.
        /// </summary>
        public double read_bytes;

        /// <summary>
        /// Must be assigned before the timer's first tick, which reads parent.demo_mode.
        /// </summary>
        public HermesView parent;

        /// <summary>
        /// System.Timers.Timer raises Elapsed on thread-pool threads, so ticks can overlap;
        /// refresh_required guards against this with LockRefresh.
        /// </summary>
        public System.Timers.Timer refresh_timer;

        bool oneShot;

        /// <summary>
        /// Creates the device wrapper and subscribes the tick handler. It shares ok's live arrays,
        /// starts in Idle, fills the one-shot table and starts the 10 ms timer unless the device
        /// already reports an error.
        /// </summary>
        public BackgroundProcess(EventHandler EventUpdateWindow, EventHandler EventUpdateLabel, EventHandler EventUpdateBar, Dictionary<GUIState, EventHandler> stateEvents)
        {
            
            ok = new OKelly();

            refresh_timer = new System.Timers.Timer();
            refresh_timer.Elapsed += refresh_required;

            ErrorCode = (HermesReturn) ok.ErrorCode;
            // liveb holds the array references ok exposes at this moment, not copies.
            liveb.l = ok.liveb;
            liveb.l2 = ok.liveb2;
            liveb.l3 = ok.liveb3;
            // Starting in Idle means the first tick runs the Idle case and its callback.
            viewModeData = new BufferSettings( GUIState.Idle);
            bitargs = new UpdateBitmapArgs(bufl, liveb);
            barg = new SetEnableButtonsArgs(GUIState.Idle, ok.Is16Bit() );

            EventEnableButtons = EventUpdateWindow;
            EventUpdateLabels = EventUpdateLabel;
            EventUpdateStatusBars = EventUpdateBar;
            dbevents = stateEvents;

            // Dictionary.Add throws on a duplicate key, so each state may be listed only once.
            dbrollback.Add(GUIState.Idle, false);
            dbrollback.Add(GUIState.Idle_afterLive, false);
            dbrollback.Add(GUIState.Live, false);
            dbrollback.Add(GUIState.StartLive, true);
            dbrollback.Add(GUIState.StartContAcq, true);
            dbrollback.Add(GUIState.ContAcq, false);
            dbrollback.Add(GUIState.StopContAcq, true);
            dbrollback.Add(GUIState.Display, false);
            dbrollback.Add(GUIState.FLIMLive, false);
            dbrollback.Add(GUIState.Snap, true);
            dbrollback.Add(GUIState.SnapTriggered, true);
            dbrollback.Add(GUIState.SnapWaitTrigger, false);
            dbrollback.Add(GUIState.ContAcqWaitTrigger, false);
            dbrollback.Add(GUIState.StopWaitTrigger, true);
            dbrollback.Add(GUIState.UpdateHoldOff, true);
            dbrollback.Add(GUIState.UpdateBitmapSettings, true);
            dbrollback.Add(GUIState.UpdateSettings, true);
            dbrollback.Add(GUIState.SetGate, true);
            dbrollback.Add(GUIState.SetCoarseGate, true);
            dbrollback.Add(GUIState.SetDualGate, true);
            dbrollback.Add(GUIState.SetTripleGate, true);
            dbrollback.Add(GUIState.Play, false);
            dbrollback.Add(GUIState.ChangeReplayMode, true);
            dbrollback.Add(GUIState.Clear, true);
            dbrollback.Add(GUIState.Save, true);
            dbrollback.Add(GUIState.GetBgFrame, true);

            //for error checking we need to update every 10 ms in case
            //of error we stop refresh
            if (!ok.Error || ErrorCode == HermesReturn.TOO_MUCH_LIGHT)
            {
                // Every other startup error skips this block, so the timer never runs and no
                // queued settings are ever executed.
                refresh_timer.Enabled = true;
                refresh_timer.Interval = 10;
                refresh_timer.Start();
            }
        }

        /// <summary>
        /// Only queues the request; it takes effect at the end of the next tick that gets
        /// LockRefresh. The queue keeps the reference, so changes made to the object before then
        /// are seen when it runs.
        /// </summary>
        public void SetViewMode(BufferSettings settings)
        {
            lock (updateViewmodeLock)
            {
                queueSettings.Enqueue(settings);
            }
        }
        /// <summary>
        /// One tick: run the current state, maybe call its handler, maybe roll back, check device
        /// errors, then load the next queued settings.
        /// </summary>
        private void refresh_required(object sender, EventArgs e)
        {


            // If an earlier tick still holds the lock, for example during a long snap, this tick
            // does nothing; ticks are dropped, not queued.
            if (System.Threading.Monitor.TryEnter(LockRefresh))
            {

                try
                {
                    if (viewModeData != null)
                    {
                        // The first tick of any state except Quit and the three update states
                        // tells the GUI to enable buttons for that state. In demo mode Data16Bit
                        // keeps its previous value.
                        if (FirstExecution && viewModeData.State != GUIState.Quit
                            && viewModeData.State != GUIState.UpdateSettings
                            && viewModeData.State != GUIState.UpdateBitmapSettings
                            && viewModeData.State != GUIState.UpdateHoldOff)
                        {
                            if (!parent.demo_mode)
                            {
                                barg.Data16Bit = ok.Is16Bit();
                            }
                            barg.state = viewModeData.State;
                            if (EventEnableButtons != null)
                                EventEnableButtons.Invoke(this, barg);

                        }



                        switch (viewModeData.State)
                        {
                            // Idle and Display clear every mode flag and hand the shared args to
                            // the callback.
                            case GUIState.Idle:
                            case GUIState.Display:
                                bitargs.Live = false;
                                bitargs.settings = false;
                                bitargs.fromLive = false;
                                bitargs.FLIMlive = false;
                                bitargs.fromFLIMlive = false;
                                arg = bitargs;

                                break;
                            // bitargs.Live still holds the previous tick's value here, so live
                            // mode is switched off only if the last state left it on.
                            case GUIState.Idle_afterLive:
                                //The hardware was set to snap mode, but FPGA is active..
                                // call live off to make sure the FPGA is inactive.
                                if (!parent.demo_mode)
                                {
                                    if (bitargs.Live)
                                        ok.LiveMode_OFF();
                                }
                                bitargs.fromLive = true;
                                bitargs.Live = false;
                                bitargs.settings = false;
                                bitargs.FLIMlive = false;
                                bitargs.fromFLIMlive = false;


                                arg = bitargs;
                                break;

                            // This state is not in the rollback table, so it stays current until
                            // new settings arrive.
                            case GUIState.Idle_afterFLIMLive:

                                bitargs.fromLive = false;
                                bitargs.Live = false;
                                bitargs.settings = false;
                                bitargs.FLIMlive = false;
                                bitargs.fromFLIMlive = true;
                                arg = bitargs;
                                break;
                            // Installs the request's Replay and advances one frame per completed
                            // tick. FirstExecution is set so the Play callback redraws on every
                            // tick.
                            case GUIState.Play:
                                bufl.rep = viewModeData.rep;
                                bufl.rep.UpdateIndex();

                                
                                bitargs.Live = false;
                                bitargs.settings = false;
                                bitargs.fromLive = false;
                                bitargs.FLIMlive = false;
                                bitargs.fromFLIMlive = false;
                                arg = bitargs;
                                FirstExecution = true;

                                break;

                            // One-shot: live mode is switched on under LockBuffer, then the tick
                            // rolls back to ReturnState.
                            case GUIState.StartLive:

                                if (!parent.demo_mode)
                                {
                                    lock (LockBuffer)
                                    {
                                        ok.LiveMode_ON();
                                    }
                                }
                                bitargs.Live = true;
                                bitargs.settings = false;
                                bitargs.fromLive = false;
                                bitargs.FLIMlive = false;
                                bitargs.fromFLIMlive = false;

                                arg = bitargs;
                                FirstExecution = true;

                                break;

                            //call UpdateImg sequentially for live
                            case GUIState.Live:

                                // Repeats every tick: the live image is refreshed under LockBuffer
                                // while live mode is on, and FirstExecution keeps the Live
                                // callback running each time.
                                if (!parent.demo_mode)
                                {
                                    liveb.Im16Bit = ok.Is16Bit();
                                }

                                bitargs.Live = true;
                                if (!parent.demo_mode)
                                {
                                    if (ok.isLiveON)
                                    {
                                        lock (LockBuffer)
                                        {
                                            //if in 8 bit mode buffers is converted to 8 bit
                                            ok.UpdateLiveImg();
                                        }
                                    }
                                }
                                bitargs.settings = false;
                                bitargs.fromLive = false;
                                bitargs.FLIMlive = false;
                                bitargs.fromFLIMlive = false;
                                arg = bitargs;
                                FirstExecution = true;

                                break;

                            // The base name passed to Start_Cont_Acq drops the last four
                            // characters, or five with FLIM. ContAcqInProgress stays true until
                            // StopContAcq.
                            case GUIState.StartContAcq:

                                if (!parent.demo_mode)
                                {
                                    if (!viewModeData.FLIM)
                                    { 
                                        // Throws if saveFileName is shorter than the count
                                        // removed.
                                        ok.Start_Cont_Acq(viewModeData.saveFileName.Substring(0, viewModeData.saveFileName.Length - 4));
                                    }
                                    else
                                    {
                                        ok.Start_Cont_Acq(viewModeData.saveFileName.Substring(0, viewModeData.saveFileName.Length - 5));
                                    }
                                }
                                bitargs.Live = false;
                                bitargs.settings = false;
                                bitargs.fromLive = false;
                                bitargs.FLIMlive = false;
                                bitargs.fromFLIMlive = false;
                                bitargs.ContAcqInProgress = true;
                                arg = bitargs;
                                FirstExecution = true;

                                break;

                            // Polls the memory-read progress each tick under LockBlock and re-runs
                            // the callback so the GUI can show it.
                            case GUIState.ContAcq:
                                if (!parent.demo_mode)
                                {
                                    lock (LockBlock)
                                    {
                                        read_bytes = ok.Get_Memory();
                                    }
                                }
                                bitargs.Live = false;
                                bitargs.settings = false;
                                bitargs.fromLive = false;
                                bitargs.FLIMlive = false;
                                bitargs.fromFLIMlive = false;
                                arg = bitargs;
                                FirstExecution = true;

                                break;
                            // Neither arg nor FirstExecution is set here, so the callback runs
                            // only on this state's first tick and receives the args left by the
                            // previous state.
                            case GUIState.StopContAcq:
                                if (!parent.demo_mode)
                                {
                                    lock (LockBlock)
                                    {
                                        ok.Stop_Cont_Acq();
                                    }
                                }
                                bitargs.ContAcqInProgress = false;
                                break;

                            //Get the frames from Hermes and process them to store the [NFrames][Npixels] bitmaps with n counters
                            case GUIState.Snap:

                                // Sequence: prepare the device, let the status bar update, run the
                                // blocking acquisition, then split the frames. In demo mode none
                                // of this touches bufl.
                                if (!parent.demo_mode)
                                {
                                    ok.PrepareAcquireNSnaps();
                                }
                                // Called with null event args, between preparation and the
                                // blocking acquisition.
                                if (EventUpdateStatusBars != null)
                                    EventUpdateStatusBars.Invoke(this, null);
                                if (!parent.demo_mode)
                                {
                                    ok.AcquireNSnaps();
                                    //now stops and we keep the buffer with NFrames * Npixels size
                                    ProcessNSnaps(viewModeData.NFrames);
                                    //there is no need to call UPDATEIMG as it gets called automatically
                                    //as soon as the returnstate is set.
                                }
                                break;

                            //same as snap but we need to process the n counters
                            case GUIState.FLIMLive:
                                // Not one-shot: each tick acquires and processes a new set of
                                // frames until other settings arrive.
                                if (!parent.demo_mode)
                                {
                                    ok.PrepareAcquireNSnaps();
                                    //now sends trigger and acquire
                                    ok.AcquireNSnaps();
                                }

                                // Runs in demo mode too, unlike Snap, so the frames come from
                                // whatever ok.Get_Image_Buffer currently returns.
                                ProcessNSnaps(viewModeData.NFrames);

                                bitargs.FLIMlive = true;
                                bitargs.settings = false;
                                bitargs.fromLive = false;

                                bitargs.fromFLIMlive = false;
                                arg = bitargs;
                                FirstExecution = true;
                                break;

                            // Same as Snap, plus bufl.l is passed by reference to
                            // ProcessAndLoadBGFrame, which may replace the list bufl holds.
                            case GUIState.GetBgFrame:

                                if (!parent.demo_mode)
                                {
                                    ok.PrepareAcquireNSnaps();
                                }
                                if (EventUpdateStatusBars != null)
                                    EventUpdateStatusBars.Invoke(this, null);
                                if (!parent.demo_mode)
                                {
                                    ok.AcquireNSnaps();
                                    //now stops and we keep the buffer with NFrames * Npixels size
                                    ProcessNSnaps(viewModeData.NFrames);
                                    ok.ProcessAndLoadBGFrame(ref bufl.l);
                                    //there is no need to call UPDATEIMG as it gets called automatically
                                    //as soon as the returnstate is set.
                                }
                                break;




                            //when returning to last state there's no need to call UPDATEIMG directly
                            //as it gets called automatically as soon as the returnstate is set.
                            case GUIState.SnapWaitTrigger:
                                // The first tick only prepares the device. Later ticks poll
                                // IsTriggered, and in demo mode the poll never happens, so the
                                // state waits until other settings arrive.
                                if (!PrepareTrigger)
                                {
                                    if (!parent.demo_mode)
                                    {
                                        ok.PrepareAcquireNSnaps();
                                    }
                                    //sends prepere to accept triggers
                                    PrepareTrigger = true;
                                }
                                else
                                {
                                    if (!parent.demo_mode)
                                    {
                                        if (ok.IsTriggered())
                                        {
                                            //now the boards are prepared
                                            //continue periodic update as it was interrupted by Updateimg
                                            PrepareTrigger = false;
                                            // If ReturnState is SnapTriggered, its callback runs
                                            // this tick and its case runs on the next, which sets
                                            // ReturnState to Display before the one-shot rollback.
                                            viewModeData.RollBackReturnState();
                                            // Uses the bit depth of the stored frames rather than
                                            // asking the device again.
                                            barg.Data16Bit = bufl.Im16Bit;
                                            barg.state = viewModeData.State;
                                            if (EventEnableButtons != null)
                                                EventEnableButtons.Invoke(this, barg);

                                            FirstExecution = true;

                                            bitargs.Live = false;
                                            bitargs.settings = false;
                                            bitargs.fromLive = false;
                                            bitargs.FLIMlive = false;
                                            bitargs.fromFLIMlive = false;
                                            arg = bitargs;
                                        }

                                    }
                                }
                                break;

                            // One-shot: the blocking acquisition runs here, after a trigger-wait
                            // state has seen the trigger.
                            case GUIState.SnapTriggered:

                                if (EventUpdateStatusBars != null)
                                    EventUpdateStatusBars.Invoke(this, null);
                                if (!parent.demo_mode)
                                {
                                    ok.AcquireNSnaps();
                                    //now stops and we keep the buffer with NFrames * Npixels size
                                    ProcessNSnaps(viewModeData.NFrames);
                                    //there is no need to call UPDATEIMG as it gets called automatically
                                    //as soon as the returnstate is set.
                                }
                                // Overrides any earlier ReturnState so the one-shot rollback at
                                // the end of this tick goes to Display.
                                viewModeData.SetReturnState(GUIState.Display);

                                break;

                            case GUIState.ContAcqWaitTrigger:
                                //In this scenario we will not continue the event loop where it was broken to go to WaitTrigger
                                //because we will start StartContAcq Wait trigger from the beginning.
                                //First time entering this we need to prepare WaitTrigger and send Info to the
                                //Memory reading functions with Start_Cont_Acq
                                if (!PrepareTrigger)
                                {
                                    //sends prepare to accept triggers
                                    PrepareTrigger = true;
                                    // Progress restarts from zero for this run before continuous
                                    // acquisition is started.
                                    read_bytes = 0;
                                    if (!parent.demo_mode)
                                    {
                                        if (!viewModeData.FLIM)
                                        {
                                            ok.Start_Cont_Acq(viewModeData.saveFileName.Substring(0, viewModeData.saveFileName.Length - 4));
                                        }
                                        else
                                        {
                                            ok.Start_Cont_Acq(viewModeData.saveFileName.Substring(0, viewModeData.saveFileName.Length - 5));
                                        }
                                    }
                                }
                                else
                                {
                                    //we are here now just to check if it has been triggered
                                    if (!parent.demo_mode)
                                    {
                                        // Once triggered, the rollback moves to ReturnState.
                                        // Unlike SnapWaitTrigger, barg.Data16Bit is not refreshed
                                        // here.
                                        if (ok.IsTriggered())
                                        {

                                            PrepareTrigger = false;
                                            viewModeData.RollBackReturnState();
                                            barg.state = viewModeData.State;
                                            if (EventEnableButtons != null)
                                                EventEnableButtons.Invoke(this, barg);
                                            FirstExecution = true;

                                            bitargs.Live = false;
                                            bitargs.settings = false;
                                            bitargs.fromLive = false;
                                            bitargs.FLIMlive = false;
                                            bitargs.fromFLIMlive = false;
                                            arg = bitargs;

                                        }


                                    }

                                }
                                break;

                            // One-shot, so after clearing the flag the tick rolls back to
                            // ReturnState.
                            case GUIState.StopWaitTrigger:
                                //when we stop the trigger acquisition the trigger preparation is reset
                                PrepareTrigger = false;

                                break;

                            // Leaves l with one all-zero frame of 1024 values and marks it 8-bit;
                            // l2, l3 and the replay cursor are not touched.
                            case GUIState.Clear:
                                bufl.l.Clear();
                                bufl.Im16Bit = false;
                                int[] temp = new int[1024];
                                for (int i = 0; i < 1024; i++)
                                    temp[i] = 0;
                                bufl.l.Add(temp);
                                break;

                            // Uses the buffers as they stand; nothing here acquires first.
                            case GUIState.Save:
                                Save(viewModeData.saveFileName, viewModeData.saveMode, viewModeData.FLIM);
                                break;


                            // Builds the full device parameter set. Each int count is cast to
                            // ushort, so values above 65535 wrap.
                            case GUIState.UpdateSettings:
                                OKelly.UpdateAllHermesParametersArgs hpargs =
                                    new OKelly.UpdateAllHermesParametersArgs((ushort)viewModeData.Exposure,
                                    (ushort)viewModeData.NSum,
                                    (ushort)viewModeData.NFrames,
                                    (ushort)viewModeData.NCounters,
                                    viewModeData.Advanced_mode,
                                    viewModeData.BgSubt,
                                    viewModeData.EnDTC,
                                    viewModeData.ExtTrigger,
                                    viewModeData.SyncOut,
                                    viewModeData.HalfArray,
                                    viewModeData.Force8bit,
                                    viewModeData.Signed_data,
                                    viewModeData.FLIM,
                                    viewModeData.FLIMSteps,
                                    viewModeData.FLIMShift,
                                    viewModeData.FLIMStart,
                                    viewModeData.FLIMLength,
                                    viewModeData.Multi_sync_frames,
                                    viewModeData.SubArray,
                                    viewModeData.NRows
                                    );

                                if (!parent.demo_mode)
                                {
                                    // Live mode is stopped before the parameters are pushed and
                                    // restarted below if the last live state left bitargs.Live
                                    // set.
                                    if (ok.isLiveON)
                                        ok.LiveMode_OFF();

                                    ok.UpdateAllHermesParameters.Invoke(this, hpargs);
                                }

                                //update labels
                                if (EventUpdateLabels != null)
                                    EventUpdateLabels.Invoke(this, null);

                                // In demo mode the restart is skipped as well as the update.
                                if (!parent.demo_mode && bitargs.Live)
                                    ok.LiveMode_ON();
                                break;

                            // Pushes gate settings without stopping live mode first, then calls
                            // LiveMode_ON if bitargs.Live is set.
                            case GUIState.SetGate:
                                if (!parent.demo_mode)
                                {
                                    ok.UpdateGateSettings(viewModeData.AlwaysGate, viewModeData.GateShift, viewModeData.GateLen);

                                }
                                //update labels
                                if (EventUpdateLabels != null)
                                    EventUpdateLabels.Invoke(this, null);

                                if (!parent.demo_mode && bitargs.Live)
                                    ok.LiveMode_ON();
                                break;

                            case GUIState.SetCoarseGate:
                                if (!parent.demo_mode)
                                {
                                    ok.UpdateCoarseGateSettings(viewModeData.CoarseGate, viewModeData.counter, viewModeData.CoarseGateStart, viewModeData.CoarseGateStop);
                                }
                                //update labels
                                if (EventUpdateLabels != null)
                                    EventUpdateLabels.Invoke(this, null);

                                if (!parent.demo_mode && bitargs.Live)
                                    ok.LiveMode_ON();
                                break;

                            case GUIState.SetDualGate:
                                if (!parent.demo_mode)
                                {
                                    ok.SetDualGate(viewModeData.DualGate, viewModeData.DualGateStart, viewModeData.DualGateFirst, viewModeData.DualGateSecond, 
                                        viewModeData.DualGateGap);
                                }
                                //update labels
                                if (EventUpdateLabels != null)
                                    EventUpdateLabels.Invoke(this, null);

                                if (!parent.demo_mode && bitargs.Live)
                                    ok.LiveMode_ON();
                                break;

                            case GUIState.SetTripleGate:
                                if (!parent.demo_mode)
                                {
                                    ok.SetTripleGate(viewModeData.TripleGate, viewModeData.TripleGateStart, viewModeData.TripleGateFirst, viewModeData.TripleGateSecond, viewModeData.TripleGateThird, viewModeData.TripleGateGap1, viewModeData.TripleGateGap2);
                                }
                                //update labels
                                if (EventUpdateLabels != null)
                                    EventUpdateLabels.Invoke(this, null);

                                if (!parent.demo_mode && bitargs.Live)
                                    ok.LiveMode_ON();
                                break;

                            // Everything, including the live restart, is skipped in demo mode, and
                            // no label update follows.
                            case GUIState.UpdateHoldOff:
                                if (!parent.demo_mode)
                                {
                                    if (ok.isLiveON)
                                        ok.LiveMode_OFF();
                                    OKelly.UpdateHoldOffArgs hargs = new OKelly.UpdateHoldOffArgs((ushort)viewModeData.HoldOff);

                                    ok.UpdateHoldOff.Invoke(this, hargs);

                                    if (bitargs.Live)
                                        ok.LiveMode_ON();
                                }
                                break;




                            // settings = true tells the image handler that display parameters
                            // changed. Only this state copies them into bitargs.
                            case GUIState.UpdateBitmapSettings:

                                bitargs.settings = true;
                                bitargs.ncol = viewModeData.ncol;
                                bitargs.nrow = viewModeData.nrow;
                                bitargs.zoom = viewModeData.Zoom;
                                bitargs.zoom2 = viewModeData.Zoom2;
                                bitargs.zoom3 = viewModeData.Zoom3;
                                bitargs.equalize = viewModeData.Equalize;
                                bitargs.MaxValue = viewModeData.MaxValue;
                                bitargs.MinValue = viewModeData.MinValue;
                                bitargs.MinValue2 = viewModeData.MinValue2;
                                bitargs.MaxValue2 = viewModeData.MaxValue2;
                                bitargs.MinValue3 = viewModeData.MinValue3;
                                bitargs.MaxValue3 = viewModeData.MaxValue3;
                                arg = bitargs;

                                refresh = viewModeData.Refresh;
                                break;

                            // One-shot: installs the new Replay without advancing it, so Play
                            // moves it on its next tick.
                            case GUIState.ChangeReplayMode:
                                bufl.rep = viewModeData.rep;

                                break;

                            // Unsubscribes and disposes the timer so no later tick runs. This tick
                            // still goes on to the handler lookup, the error check and the queue.
                            case GUIState.Quit:

                                refresh_timer.Elapsed -= refresh_required;
                                refresh_timer.Dispose();

                                break;
                        }

                        // arg is whatever the last case assigned. States that do not assign it
                        // pass on args from an earlier state.
                        if (dbevents.TryGetValue(viewModeData.State, out callback) && FirstExecution)
                            callback(this, arg);

                        FirstExecution = false;
                        // States missing from the table leave oneShot unchanged and never roll
                        // back.
                        if (dbrollback.TryGetValue(viewModeData.State, out oneShot))
                        {
                            if (oneShot)
                            {
                                // Example: UpdateSettings with ReturnState Live runs once, State
                                // becomes Live, and FirstExecution lets the Live case and callback
                                // run on the next tick.
                                viewModeData.RollBackReturnState();
                                //we allow it to execute one more time for the rollback state:
                                FirstExecution = true;
                            }
                        }
                    }

                    // The same lock SetViewMode uses, so no enqueue can happen while the queue is
                    // drained.
                    lock (updateViewmodeLock)
                    {
                        // Demo mode never reports device errors.
                        if (!parent.demo_mode)
                        {
                            // Negative codes other than -16, -18, -6 and -12 stop the timer for
                            // good before the error handler is told, so no further tick touches
                            // the device. The four listed codes only update the status bar, and
                            // refreshing goes on.
                            if (ok.ErrorCode < 0 && ok.ErrorCode != -16 && ok.ErrorCode != -18 && ok.ErrorCode != -6 && ok.ErrorCode != -12)
                            {
                                //then we update with error,stop calling this function anymore!
                                //call ErrorHandler:
                                dbevents.TryGetValue(GUIState.Error, out callback);
                                ErrorArgs args = new ErrorArgs();
                                args.ErrorCode = ok.ErrorCode;
                                refresh_timer.Elapsed -= refresh_required;
                                refresh_timer.Dispose();
                                // The error handler runs after the timer is disposed, so it runs
                                // on this tick's thread and no further tick follows.
                                callback.Invoke(this, args);
                            }
                            else if (ok.ErrorCode == -18 || ok.ErrorCode == -6 || ok.ErrorCode == -16 || ok.ErrorCode == -12)
                            {
                                dbevents.TryGetValue(GUIState.Error, out callback);
                                ErrorArgs args = new ErrorArgs();
                                args.ErrorCode = ok.ErrorCode;
                                //by calling this callback the status bar is updated and we see the warning inthere
                                //refresh continues:
                                callback.Invoke(this, args);

                            }
                        }

                        //Update settings queue:
                        switch (queueSettings.Count)
                        {
                            // Exactly one settings object is taken per tick, and it replaces
                            // viewModeData even when the previous state has not finished.
                            case 0:
                                break;
                            case 1:
                                viewModeData = queueSettings.Dequeue();
                                // A new request always restarts the callback and any trigger wait
                                // from the preparation step.
                                FirstExecution = true;
                                PrepareTrigger = false;
                                break;
                            default:
                                viewModeData = queueSettings.Dequeue();
                                FirstExecution = true;
                                PrepareTrigger = false;
                                // Consecutive requests with the same State collapse to the newest.
                                // With a queue of UpdateBitmapSettings A, UpdateBitmapSettings B
                                // and Save C, B runs now and C waits for the next tick.
                                while ((queueSettings.Count > 0) && (viewModeData.State == queueSettings.Peek().State))
                                {
                                    viewModeData = queueSettings.Dequeue();
                                    
                                }
                                break;



                        }
                            
                    }
                }
                finally
                {
                    // Reached only when TryEnter succeeded, so the lock is released by the thread
                    // that took it.
                    System.Threading.Monitor.Exit(LockRefresh);
                }

            }
        }

        /// <summary>
        /// Process the acquired raw data from the internal array and updates all the data buffers
        /// Handles the 16 bit conversion for single counter, double counter or triple counter
        /// </summary>
        /// <param name="Nframes"></param>
        private unsafe void ProcessNSnaps(int Nframes)
        {
            // All three lists are emptied before reading. If the device buffer holds fewer frames
            // than Nframes, the lists hold only what the loop reads.
            bufl.l.Clear();
            bufl.l2.Clear();
            bufl.l3.Clear();
                byte* a = ok.Get_Image_Buffer();
                // Bit depth is taken from the device, not from the settings, and decides how many
                // bytes each pixel uses.
                bufl.Im16Bit = (ok.DataDepth == 16);
                int Npixels = ok.Npixels;
                int Ncounters = ok.Ncounters;

                for (int j = 0; j < Nframes; j++)
                {
                    // Byte offset of frame j, with each frame holding all counters back to back.
                    // With Npixels 1024 and 2 counters, frame 3 starts at byte 12288 in 16-bit
                    // mode and at 6144 in 8-bit mode.
                    int SnapSteps;
                    if (bufl.Im16Bit)
                    {
                        SnapSteps = 2 * Npixels * j * Ncounters;
                    }
                    else
                    {
                        SnapSteps = Npixels * j * Ncounters;
                    }
                    // One buffer holds every counter of this frame: counter k occupies indices
                    // k*Npixels to (k+1)*Npixels-1, which are split apart below.
                    int[] buft = new int[Npixels * Ncounters];
                    if (bufl.Im16Bit)
                    {
                        //directly from Hermes as 16 bpp
                        for (int i = 0; i < Npixels; i++)
                        {
                            // Unsigned data gives 0..65535 for every counter. With signed data the
                            // first counter still reads as ushort, while counters 2 and 3 read as
                            // short, so the bit pattern 0xFFFF becomes -1 there.
                            if (ok.Signed_data != State.ON)
                            {
                                buft[i] = *(ushort*)(a + SnapSteps + i * 2);
                                if (Ncounters > 1)
                                {
                                    buft[i + Npixels] = *(ushort*)(a + SnapSteps + (i + Npixels) * 2);
                                }
                                if (Ncounters > 2)
                                {
                                    buft[i + 2 * Npixels] = *(ushort*)(a + SnapSteps + (i + 2 * Npixels) * 2);
                                }
                            }
                            else
                            {
                                buft[i] = *(ushort*)(a + SnapSteps + i * 2);
                                if (Ncounters > 1)
                                {
                                    buft[i + Npixels] = *(short*)(a + SnapSteps + (i + Npixels) * 2);
                                }
                                if (Ncounters > 2)
                                {
                                    buft[i + 2 * Npixels] = *(short*)(a + SnapSteps + (i + 2 * Npixels) * 2);
                                }
                            }
                        }

                    }
                    else
                    {
                        //we have to convert 8 bit to 16 bit in software....
                        ushort h;
                        // Two 8-bit pixels are read as one ushort. With h = 0x1234 the even index
                        // gets 0x34 (52) and the odd index gets 0x12 (18). With an odd Npixels the
                        // last entry of each counter stays 0.
                        for (int i = 0; i < Npixels / 2; i++)
                        {

                            if (ok.Signed_data != State.ON)
                            {
                                h = *(ushort*)(a + SnapSteps + i * 2);
                                buft[2 * i + 1] = (h & 0xFF00) >> 8;
                                buft[2 * i] = (h & 0x00FF);
                                if (Ncounters > 1)
                                {
                                    // Second counter bytes are read from Npixels bytes after the
                                    // frame start, one byte per pixel.
                                    h = *(ushort*)(a + SnapSteps + i * 2 + Npixels);
                                    buft[2 * i + 1 + Npixels] = (h & 0xFF00) >> 8;
                                    buft[2 * i + Npixels] = (h & 0x00FF);
                                }
                                if (Ncounters > 2)
                                {
                                    h = *(ushort*)(a + SnapSteps + i * 2 + 2 * Npixels);
                                    buft[2 * i + 1 + 2 * Npixels] = (h & 0xFF00) >> 8;
                                    buft[2 * i + 2 * Npixels] = (h & 0x00FF);
                                }
                            }
                            else
                            {
                                h = *(ushort*)(a + SnapSteps + i * 2);
                                buft[2 * i + 1] = (h & 0xFF00) >> 8;
                                buft[2 * i] = (h & 0x00FF);
                                if (Ncounters > 1)
                                {
                                    h = *(ushort*)(a + SnapSteps + i * 2 + Npixels);
                                    // Signed 8-bit mode reinterprets the bytes of counters 2 and 3
                                    // as sbyte, so 0xFF becomes -1, while the first counter stays
                                    // 0..255.
                                    buft[2 * i + 1 + Npixels] = (sbyte)((h & 0xFF00) >> 8);
                                    buft[2 * i + Npixels] = (sbyte)(h & 0x00FF);
                                }
                                if (Ncounters > 2)
                                {
                                    h = *(ushort*)(a + SnapSteps + i * 2 + 2 * Npixels);
                                    buft[2 * i + 1 + 2 * Npixels] = (sbyte)((h & 0xFF00) >> 8);
                                    buft[2 * i + 2 * Npixels] = (sbyte)(h & 0x00FF);
                                }
                            }
                        }

                    }

                    // Each counter's slice becomes its own frame array. l2 and l3 only grow when
                    // there are two or three counters, so otherwise they stay empty.
                    bufl.l.Add(buft.Take<int>(Npixels).ToArray());
                    if (Ncounters > 1)
                    {
                        bufl.l2.Add(buft.Skip<int>(Npixels).Take<int>(Npixels).ToArray());
                    }
                    if (Ncounters > 2)
                    {
                        bufl.l3.Add(buft.Skip<int>(2 * Npixels).Take<int>(Npixels).ToArray());
                    }

                }

            // Replay is reset to the new frame count at index 0 and Idle, keeping the looping
            // choice. Through a shared reference this also resets the Replay of any settings
            // object given to Play.
            bufl.rep.Set((uint)bufl.l.Count, ControlReplay.Idle, 0, bufl.rep.ContReplay);
        }

        /// <summary>
        /// Picks the device save call from the FLIM flag and the mode, after stripping a fixed
        /// number of trailing characters from the name. The name must be long enough or Substring
        /// throws.
        /// </summary>
        private void Save(string sfile, int mode, bool FLIM)
        {
            ImageProcessing ip = new ImageProcessing();
            ip.Im16Bit = bufl.Im16Bit;

            // The frame count comes from the first counter's list.
            int numframes = bufl.l.Count;

            if (FLIM)
            {
                // Mode 0 writes uncompressed TIFF; any other mode writes the Hermes format.
                if (mode == 0)//tiffs
                {
                    //remove FLIM0000 so that file location gets proper name
                    sfile = sfile.Substring(0, sfile.Length - 9);
                    ok.Save_FLIM(sfile, OutFileFormat.TIFF_NO_COMPRESSION);
                }
                else
                {
                    //remove FLIM0 so that file location gets proper name
                    sfile = sfile.Substring(0, sfile.Length - 5);
                    ok.Save_FLIM(sfile, OutFileFormat.Hermes_FILEFORMAT);
                }
            }
            else
            {
                if (mode == 0)//tiffs
                {
                    // Non-FLIM TIFF strips nine characters, as FLIM TIFF does; the other format
                    // strips four.
                    sfile = sfile.Substring(0, sfile.Length - 9);
                    // Passes 1 and the frame count of bufl.l to Save_Images together with the base
                    // name.
                    ok.Save_Images(1, numframes, sfile, OutFileFormat.TIFF_NO_COMPRESSION);
                }
                else
                {
                    sfile = sfile.Substring(0, sfile.Length - 4);
                    ok.Save_Images(1, numframes, sfile, OutFileFormat.Hermes_FILEFORMAT);
                }
            }
        }
    }
}
