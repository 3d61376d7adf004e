/*
 * Wraps a native camera SDK library through P/Invoke. One OKelly instance opens a device handle in
 * its constructor, keeps it in a private field that it passes to every instance-level native call,
 * and hands it back to the library in its finalizer. Each public method or event handler forwards
 * to one native call or a short chain of them and stores the result in Return_State and usually in
 * ErrorCode; a negative code counts as failure, and chains stop at the first one. Settings reach
 * the device through the two EventHandler fields, whose argument classes carry the values, and
 * most setting paths end with HermesApplySettings. Live frames arrive in a shared ushort buffer
 * that UpdateLiveImg splits into three int planes of Npixels each, guided by Signed_data and
 * img_16bit cached by earlier calls.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace HermesView
{
  // Class to interface with C
  public class OKelly
  {
    /// <summary>
    /// Result of the most recent native call made through this object. Every method compares it
    /// with zero, treating negative values as failure.
    /// </summary>
    public HermesReturn Return_State;
    /// <summary>
    /// Set only by the constructor: true when opening the device returned any negative code,
    /// including TOO_MUCH_LIGHT.
    /// </summary>
    public bool Error;
    public int ErrorCode;

    /// <summary>
    /// The constructor defaults these to 1000 frames, 2048 pixels and 1 counter. Npixels and
    /// Ncounters are then replaced by updateAllHermesParameters, and Npixels bounds the loops in
    /// UpdateLiveImg and ProcessAndLoadBGFrame.
    /// </summary>
    public int Nframes;
    public int Npixels;
    public int Ncounters;

    /// <summary>
    /// Cached by Is16Bit and read by UpdateLiveImg. It stays false until Is16Bit succeeds at least
    /// once.
    /// </summary>
    public bool img_16bit;

    /// <summary>
    /// Copied from the last successful parameter update. UpdateLiveImg uses it to decide whether
    /// the second and third planes are reinterpreted as signed bytes.
    /// </summary>
    public State Signed_data;

    /// <summary>
    /// Filled through out parameters by Software_Version or Hermes_DeviceInfo, whichever ran last.
    /// </summary>
    public double FW_version;
    public double SDK_version;
    public char FW_Custom_Version;
    public char SDK_Custom_Version;
    /// <summary>
    /// Written by the native FLIM parameter call as an out argument, and only when a parameter
    /// update has FLIM enabled.
    /// </summary>
    public int FLIMFrameTime;
    public bool isLiveON;
    /// <summary>
    /// Reallocated with a capacity of 256 before each native call that fills them, because the
    /// native side writes into the buffer it is given.
    /// </summary>
    public StringBuilder Camera_ID;
    public StringBuilder Camera_serial;
    /// <summary>
    /// Set as an out value by Get_Image_Buffer alongside the returned pointer.
    /// </summary>
    public int DataDepth;
    public float Temperature;

    /// <summary>
    /// MIN_FRAME is the exposure sent to the device whenever advanced mode is off and the full
    /// array is used.
    /// </summary>
    public const int MIN_FRAME = 1040;
    public const int MIN_FRAME_ADV = 1;
    public const int MAX_FRAME_ADV = 65534;
    public const int CLK = 100000000;
    public const double CLK_PER = 0.01;
    public const int MAX_GATE_SHIFT = 500;
    public const int MIN_DEAD_TIME = 200;
    public const int MAX_DEAD_TIME = 600;

    /// <summary>
    /// Device handle. It is zero until the constructor's native call fills it by reference, then it
    /// is passed to every instance-level native call.
    /// </summary>
    private IntPtr Hermes = IntPtr.Zero;
    /// <summary>
    /// Shared scratch buffer sized for three planes of 2048 values. UpdateLiveImg reads it as three
    /// consecutive planes, and ProcessAndLoadBGFrame overwrites its first Npixels entries before
    /// uploading the whole array.
    /// </summary>
    public ushort[] Img_UInt16 = new ushort[2048 * 3];
    public double[] Img_double = new double[2048 * 3];

    /// <summary>
    /// Receive the first, second and third planes of the latest live image as ints, each filled up
    /// to Npixels entries.
    /// </summary>
    public int[] liveb = new int[2048];
    public int[] liveb2 = new int[2048];
    public int[] liveb3 = new int[2048];

    public double GateBinWidth = 20;

    /// <summary>
    /// Bound in the constructor to the private handlers below. Callers raise them with
    /// UpdateHoldOffArgs or UpdateAllHermesParametersArgs; any other EventArgs makes the handler's
    /// cast throw InvalidCastException.
    /// </summary>
    public EventHandler UpdateHoldOff;
    public EventHandler UpdateAllHermesParameters;

    #region DLL HABIBI

    /// <summary>
    /// With an empty path, the library is located by file name alone through the normal DLL search.
    /// </summary>
    const string PATH = "";
    const string DLLNAME = @"Hermes_SDK.dll";

    /// <summary>
    /// Every import uses the Cdecl convention. String parameters without an explicit CharSet use
    /// the DllImport default, which is Ansi.
    /// </summary>
    [DllImport(PATH + DLLNAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    static extern HermesReturn HermesConstr(ref IntPtr Hermes_in, CameraMode m, string Device_ID);

    [DllImport(PATH + DLLNAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    static extern HermesReturn HermesDestr(IntPtr Hermes);

    /// <summary>
    /// Arrays passed to these imports, such as Img, are marshalled as pointers to their first
    /// element, so the native side reads or writes the managed array directly for the duration of
    /// the call.
    /// </summary>
    [DllImport(PATH + DLLNAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    unsafe static extern HermesReturn HermesSetCameraPar(IntPtr Hermes, ushort Exposure, UInt32 NFrames, ushort NIntegFrames, ushort NCounters, State Force8bit, State Half_array, State Signed_data);

    [DllImport(PATH + DLLNAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    unsafe static extern HermesReturn HermesSetCameraParSubArray(IntPtr Hermes, ushort Exposure, UInt32 NFrames, ushort NIntegFrames, State Force8bit, ushort Npixels);

    [DllImport(PATH + DLLNAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    unsafe static extern HermesReturn HermesSetDeadTime(IntPtr Hermes, ushort Val);

    [DllImport(PATH + DLLNAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    unsafe static extern HermesReturn HermesSetDeadTimeCorrection(IntPtr Hermes, State s);

    [DllImport(PATH + DLLNAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    static extern HermesReturn HermesSetAdvancedMode(IntPtr Hermes, State s);

    [DllImport(PATH + DLLNAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    unsafe static extern HermesReturn HermesSetBackgroundImg(IntPtr Hermes, ushort[] Img);

    [DllImport(PATH + DLLNAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    static extern HermesReturn HermesSetBackgroundSubtraction(IntPtr Hermes, State s);

    [DllImport(PATH + DLLNAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    static extern HermesReturn HermesSetGateValues(IntPtr Hermes, Int16 Shift, ushort Length);

    [DllImport(PATH + DLLNAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    static extern HermesReturn HermesSetCoarseGateValues(IntPtr Hermes, ushort Counter, ushort Start, ushort Stop);

    [DllImport(PATH + DLLNAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    static extern HermesReturn HermesSetGateMode(IntPtr Hermes, ushort counter, GateMode Mode);

    [DllImport(PATH + DLLNAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    static extern HermesReturn HermesSetDualGate(IntPtr Hermes, State DualGate_State, int StartShift, int FirstGateWidth, int SecondGateWidth, int Gap);

    [DllImport(PATH + DLLNAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    static extern HermesReturn HermesSetTripleGate(IntPtr Hermes, State TripleGate_State, int StartShift, int FirstGateWidth, int SecondGateWidth, int ThirdGateWidth, int Gap1, int Gap2);

    [DllImport(PATH + DLLNAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    static extern HermesReturn HermesSetTriggerOutState(IntPtr Hermes, TriggerMode Mode);

    [DllImport(PATH + DLLNAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    static extern HermesReturn HermesSetSyncInState(IntPtr Hermes, State s, int Frames);

    [DllImport(PATH + DLLNAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    static extern HermesReturn HermesLiveSetModeON(IntPtr Hermes);

    [DllImport(PATH + DLLNAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    static extern HermesReturn HermesLiveSetModeOFF(IntPtr Hermes);

    [DllImport(PATH + DLLNAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    unsafe static extern HermesReturn Hermes_Set_Correlation_Mode(IntPtr Hermes, CorrelationMode CM, int NCorrChannels, State s);

    [DllImport(PATH + DLLNAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    unsafe static extern HermesReturn HermesLiveGetImg(IntPtr Hermes, ushort[] Img);

    [DllImport(PATH + DLLNAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    static extern HermesReturn HermesSnapPrepare(IntPtr Hermes);

    [DllImport(PATH + DLLNAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    static extern HermesReturn HermesSnapAcquire(IntPtr Hermes);

    [DllImport(PATH + DLLNAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    static extern HermesReturn HermesCorrelationImg(IntPtr Hermes, ushort counter);

    [DllImport(PATH + DLLNAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    unsafe static extern HermesReturn HermesSnapGetImgPosition(IntPtr Hermes, ushort[] Img, ushort Position, ushort counter);

    [DllImport(PATH + DLLNAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    unsafe static extern HermesReturn HermesGetDeadTime(IntPtr Hermes, ushort Val, out ushort ReturnVal);

    [DllImport(PATH + DLLNAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    static extern HermesReturn HermesCalibrateDeadTime(IntPtr Hermes);

    [DllImport(PATH + DLLNAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    unsafe static extern HermesReturn HermesSaveCorrelationImg(IntPtr Hermes, string filename);

    [DllImport(PATH + DLLNAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    unsafe static extern HermesReturn HermesReadHermesFileFormatImage(string filename, ushort ImgIdx, ushort NPixels, ushort[] Img);

    [DllImport(PATH + DLLNAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    unsafe static extern HermesReturn HermesAverageImg(IntPtr Hermes, double[] Img, ushort counter);

    [DllImport(PATH + DLLNAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    unsafe static extern HermesReturn HermesStDevImg(IntPtr Hermes, double[] Img, ushort counter);

    [DllImport(PATH + DLLNAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    static extern HermesReturn HermesIs16Bit(IntPtr Hermes, out bool is16bit);

    [DllImport(PATH + DLLNAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    static extern HermesReturn HermesIsTriggered(IntPtr Hermes, out bool isTriggered);

    /// <summary>
    /// The native side writes a raw pointer into buffer and reports its data depth.
    /// </summary>
    [DllImport(PATH + DLLNAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    unsafe static extern HermesReturn HermesSnapGetImageBuffer(IntPtr Hermes, ref IntPtr buffer, out int DataDepth);

    [DllImport(PATH + DLLNAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    static extern HermesReturn HermesApplySettings(IntPtr Hermes);

    [DllImport(PATH + DLLNAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    unsafe static extern HermesReturn HermesGetVersion(IntPtr Hermes, out double Firmware_Version, out double Software_Version, out char Custom_version);

    [DllImport(PATH + DLLNAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    static extern HermesReturn HermesSaveImgDisk(IntPtr Hermes, Int32 Start_Img, Int32 End_Img, string filename, OutFileFormat mode);

    [DllImport(PATH + DLLNAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    static extern HermesReturn HermesContAcqToFileStart(IntPtr Hermes, string filename);

    [DllImport(PATH + DLLNAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    static extern HermesReturn HermesContAcqToFileGetMemory(IntPtr Hermes, out double total_bytes);

    [DllImport(PATH + DLLNAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    static extern HermesReturn HermesContAcqToFileStop(IntPtr Hermes);

    [DllImport(PATH + DLLNAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    unsafe static extern HermesReturn HermesGetGateWidth(IntPtr Hermes, ushort counter, Int16 Val, out double ReturnVal);

    [DllImport(PATH + DLLNAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    static extern HermesReturn HermesSetFlimPar(IntPtr Hermes, ushort FLIM_steps, ushort FLIM_shift, Int16 FLIM_start, Int16 Length, out Int32 FLIM_frame_time);

    [DllImport(PATH + DLLNAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    unsafe static extern HermesReturn HermesSetFlimState(IntPtr Hermes, State FLIM_State);

    [DllImport(PATH + DLLNAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    static extern HermesReturn HermesSaveFlimDisk(IntPtr Hermes, string filename, OutFileFormat mode);

    /// <summary>
    /// The StringBuilder arguments must already have capacity, because native code writes text into
    /// them in place.
    /// </summary>
    [DllImport(PATH + DLLNAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
    static extern HermesReturn HermesGetSerial(IntPtr Hermes, StringBuilder Camera_ID, StringBuilder Camera_serial);

    [DllImport(PATH + DLLNAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
    static extern HermesReturn HermesDeviceInfo(StringBuilder Device_ID, StringBuilder Camera_serial, out double Firmware_Version, out double Software_Version, out char Firmware_Custom_Version, out char Software_Custom_Version);

    [DllImport(PATH + DLLNAME, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    static extern HermesReturn HermesResetOverilluminationProtection(IntPtr Hermes);

    #endregion

    /// <summary>
    /// Carries a single hold-off value to updateHoldOff.
    /// </summary>
    public class UpdateHoldOffArgs : EventArgs
    {
      public ushort HoldOff;
      public UpdateHoldOffArgs(ushort holdOff)
      {
        HoldOff = holdOff;
      }
    }

    /// <summary>
    /// Snapshot of every setting that updateAllHermesParameters pushes to the device in one pass.
    /// </summary>
    public class UpdateAllHermesParametersArgs : EventArgs
    {
      public ushort Exposure;
      public ushort NSum;
      public UInt32 NFrames;
      public ushort NCounters;
      public ushort FLIMSteps;
      public ushort FLIMShift;
      public Int16 FLIMStart;
      public Int16 FLIMLength;
      public ushort MultiSyncFrames;
      public bool AdvancedMode;
      public bool BgSubt;
      public bool EnDTC;
      public bool ExtTrigger;
      public TriggerMode SyncOut;
      public State HalfArray;
      public State Force8bit;
      public State Signed_data;
      public bool FLIM;
      public bool SubArray;
      public ushort NRows;

      /// <summary>
      /// The constructor's parameter order differs from the field order: the FLIM values come after
      /// signedData, followed by multiSyncFrames, subArray and nRows.
      /// </summary>
      public UpdateAllHermesParametersArgs(ushort exposure, ushort nSum, UInt32 nFrames, ushort nCounters, bool advancedMode, bool bgSubt, bool enDTC, bool extTrigger, TriggerMode syncOut, State halfArray, State force8bit, State signedData, bool flim, ushort flimSteps, ushort flimShift, Int16 flimStart, Int16 flimLength, ushort multiSyncFrames, bool subArray, ushort nRows)
      {
        Exposure = exposure;
        NSum = nSum;
        NFrames = nFrames;
        NCounters = nCounters;
        AdvancedMode = advancedMode;
        BgSubt = bgSubt;
        EnDTC = enDTC;
        ExtTrigger = extTrigger;
        SyncOut = syncOut;

        HalfArray = halfArray;
        Force8bit = force8bit;
        Signed_data = signedData;
        FLIM = flim;
        FLIMSteps = flimSteps;
        FLIMShift = flimShift;
        FLIMStart = flimStart;
        FLIMLength = flimLength;
        MultiSyncFrames = multiSyncFrames;
        SubArray = subArray;
        NRows = nRows;
      }
    }

    /// <summary>
    /// Opens the device in Normal mode with an empty device string. If it fails, the method returns
    /// before defaults and event handlers are set, so both EventHandler fields stay null in that
    /// case.
    /// </summary>
    public OKelly()
    {
      Return_State = HermesConstr(ref Hermes, CameraMode.Normal, @"");
      // Example: any negative result other than TOO_MUCH_LIGHT aborts setup. TOO_MUCH_LIGHT sets
      // Error and ErrorCode but still lets setup continue, and any other result clears Error.
      if ((int)Return_State < 0 && Return_State != HermesReturn.TOO_MUCH_LIGHT)
      {
        Error = true;
        ErrorCode = (int)Return_State;
        return;
      }
      else
      {
        if (Return_State == HermesReturn.TOO_MUCH_LIGHT)
        {
          Error = true;
          ErrorCode = (int)Return_State;
        }
        else
        {
          Error = false;
        }
      }

      // Defaults used until the first parameter update replaces them.
      Npixels = 2048;
      Nframes = 1000;
      Ncounters = 1;

      UpdateAllHermesParameters = new EventHandler(updateAllHermesParameters);

      UpdateHoldOff = new EventHandler(updateHoldOff);
    }

    /// <summary>
    /// Runs when the garbage collector finalizes the object and passes whatever handle is held,
    /// including after a constructor that returned early.
    /// </summary>
    ~OKelly()
    {
      Return_State = HermesDestr(Hermes);
    }

    /// <summary>
    /// Asks the native side for the device's dead-time value for the given input. On a negative
    /// return code it yields 0, so callers must read ErrorCode to tell a failure apart from a real
    /// zero.
    /// </summary>
    public ushort GetHoldOff(ushort value)
    {
      ushort ReturnVal;
      Return_State = HermesGetDeadTime(Hermes, value, out ReturnVal);
      ErrorCode = (int)Return_State;
      if ((int)Return_State < 0)
        return 0;
      if (ReturnVal < 0)
      {
        Console.WriteLine("Invalid holdoff");
        return 0;
      }
      return ReturnVal;
    }

    /// <summary>
    /// Asks the native side for the gate width of a counter for the given value. It returns 0 on a
    /// negative return code or a negative width, printing a message in the second case.
    /// </summary>
    public double GetGate(ushort counter, Int16 value)
    {
      double ReturnVal;
      Return_State = HermesGetGateWidth(Hermes, counter, value, out ReturnVal);
      ErrorCode = (int)Return_State;
      if ((int)Return_State < 0)
        return 0;
      if (ReturnVal < 0)
      {
        Console.WriteLine("Invalid Gate");
        return 0;
      }
      return ReturnVal;
    }

    /// <summary>
    /// Sends the hold-off carried by the arguments as the dead time. No apply call follows here.
    /// </summary>
    public void updateHoldOff(Object sender, EventArgs e)
    {
      UpdateHoldOffArgs E = (UpdateHoldOffArgs)e;

      Return_State = HermesSetDeadTime(Hermes, E.HoldOff);
      ErrorCode = (int)Return_State;
    }

    /// <summary>
    /// Pushes settings in a fixed order: advanced mode, camera or sub-array parameters, background
    /// subtraction, dead-time correction, sync-in, FLIM state, FLIM parameters, trigger out, then
    /// apply. The first failing call ends the pass, leaving the later settings and the cached
    /// Npixels, Ncounters and Signed_data unchanged.
    /// </summary>
    private void updateAllHermesParameters(Object sender, EventArgs e)
    {
      UpdateAllHermesParametersArgs E = (UpdateAllHermesParametersArgs)e;
      if (E.AdvancedMode)
      {
        Return_State = HermesSetAdvancedMode(Hermes, State.Enabled);
        ErrorCode = (int)Return_State;
        if ((int)Return_State < 0)
          return;

        // In advanced mode the caller's exposure is used. A sub-array gets NRows times 32 pixels:
        // NRows 4 gives 128.
        if (!E.SubArray)
          Return_State = HermesSetCameraPar(Hermes, E.Exposure, E.NFrames, E.NSum, E.NCounters, E.Force8bit, E.HalfArray, E.Signed_data);
        else
          Return_State = HermesSetCameraParSubArray(Hermes, E.Exposure, E.NFrames, E.NSum, E.Force8bit, (ushort)(E.NRows * 32));
        ErrorCode = (int)Return_State;
        if ((int)Return_State < 0)
          return;
      }
      else
      {
        Return_State = HermesSetAdvancedMode(Hermes, State.Disabled);
        ErrorCode = (int)Return_State;
        if ((int)Return_State < 0)
          return;
        // Without advanced mode the exposure is fixed. It is MIN_FRAME for the full array, or
        // NRows times 32 plus 16 for a sub-array: NRows 4 gives exposure 144 with 128 pixels. The
        // ushort casts truncate silently once the product passes 65535.
        if (!E.SubArray)
          Return_State = HermesSetCameraPar(Hermes, MIN_FRAME, E.NFrames, E.NSum, E.NCounters, E.Force8bit, E.HalfArray, E.Signed_data);
        else
          Return_State = HermesSetCameraParSubArray(Hermes, (ushort)(E.NRows * 32 + 16), E.NFrames, E.NSum, E.Force8bit, (ushort)(E.NRows * 32));
        ErrorCode = (int)Return_State;
        if ((int)Return_State < 0)
          return;
      }
      if (E.BgSubt)
        Return_State = HermesSetBackgroundSubtraction(Hermes, State.Enabled);
      else
        Return_State = HermesSetBackgroundSubtraction(Hermes, State.Disabled);
      if ((int)Return_State < 0)
      {
        ErrorCode = (int)Return_State;
        return;
      }
      if (E.EnDTC)
        Return_State = HermesSetDeadTimeCorrection(Hermes, State.Enabled);
      else
        Return_State = HermesSetDeadTimeCorrection(Hermes, State.Disabled);
      ErrorCode = (int)Return_State;
      if ((int)Return_State < 0)
        return;
      // The multi-sync frame count is sent even when sync-in is being disabled.
      if (E.ExtTrigger)
        Return_State = HermesSetSyncInState(Hermes, State.Enabled, E.MultiSyncFrames);
      else
        Return_State = HermesSetSyncInState(Hermes, State.Disabled, E.MultiSyncFrames);
      ErrorCode = (int)Return_State;
      if ((int)Return_State < 0)
        return;
      if (E.FLIM)
        Return_State = HermesSetFlimState(Hermes, State.Enabled);
      else
        Return_State = HermesSetFlimState(Hermes, State.Disabled);
      ErrorCode = (int)Return_State;
      if ((int)Return_State < 0)
        return;
      // FLIM parameters are only sent while FLIM is enabled. The returned frame time lands in
      // FLIMFrameTime.
      if (E.FLIM)
        Return_State = HermesSetFlimPar(Hermes, E.FLIMSteps, E.FLIMShift, E.FLIMStart, E.FLIMLength, out FLIMFrameTime);

      ErrorCode = (int)Return_State;
      if ((int)Return_State < 0)
        return;
      Return_State = HermesSetTriggerOutState(Hermes, E.SyncOut);
      ErrorCode = (int)Return_State;
      if ((int)Return_State < 0)
        return;
      // The cached pixel count is updated only after every native call succeeded. It is NRows
      // times 32 for a sub-array, 1024 for half array, and 2048 otherwise.
      if (E.SubArray)
        Npixels = E.NRows * 32;
      else
      {
        if (E.HalfArray == State.Enabled)
          Npixels = 1024;
        else
          Npixels = 2048;
      }
      Ncounters = E.NCounters;
      Signed_data = E.Signed_data;
      // Apply runs last so all staged settings take effect together. Its result is left in
      // ErrorCode without a further check.
      Return_State = HermesApplySettings(Hermes);
      ErrorCode = (int)Return_State;
    }

    /// <summary>
    /// Fetches one live frame into Img_UInt16, then copies it out as three planes of Npixels values
    /// each, where plane k starts at offset k times Npixels. Example: with Npixels 1024 the planes
    /// are 0 to 1023, 1024 to 2047, and 2048 to 3071.
    /// </summary>
    public void UpdateLiveImg()
    {
      Return_State = HermesLiveGetImg(Hermes, Img_UInt16);
      ErrorCode = (int)Return_State;
      if ((int)Return_State < 0) return;
      for (int i = 0; i < Npixels; i++)
      {
        liveb[i] = Img_UInt16[i];
        // The first plane is always copied unsigned. With signed data in 8-bit mode, the sbyte
        // cast keeps the low byte as two's complement, so 200 becomes -56 and 255 becomes -1. In
        // 16-bit mode, and with unsigned data, values are copied unchanged.
        if (Signed_data == State.Enabled)
        {
          if (img_16bit)
          {
            liveb2[i] = Img_UInt16[i + Npixels];
            liveb3[i] = Img_UInt16[i + 2 * Npixels];
          }
          else
          {
            liveb2[i] = (sbyte)Img_UInt16[i + Npixels];
            liveb3[i] = (sbyte)Img_UInt16[i + 2 * Npixels];
          }
        }
        else
        {
          liveb2[i] = Img_UInt16[i + Npixels];
          liveb3[i] = Img_UInt16[i + 2 * Npixels];
        }
      }
    }

    /// <summary>
    /// Queries the bit depth and caches it in img_16bit only on success. On failure it returns
    /// false and keeps the old cached value.
    /// </summary>
    public bool Is16Bit()
    {
      bool is16bit;
      Return_State = HermesIs16Bit(Hermes, out is16bit);
      ErrorCode = (int)Return_State;
      if ((int)Return_State < 0) return false;
      img_16bit = is16bit;

      return is16bit;
    }

    /// <summary>
    /// The live flag is set only when the native call succeeds. LiveMode_OFF clears it regardless
    /// of the result.
    /// </summary>
    public void LiveMode_ON()
    {
      Return_State = HermesLiveSetModeON(Hermes);
      ErrorCode = (int)Return_State;
      if ((int)Return_State < 0) return;
      isLiveON = true;
    }

    public void LiveMode_OFF()
    {
      Return_State = HermesLiveSetModeOFF(Hermes);
      isLiveON = false;
    }

    /// <summary>
    /// Returns false both when the device is not triggered and when the query fails; ErrorCode
    /// distinguishes the two.
    /// </summary>
    public bool IsTriggered()
    {
      bool isTriggered;
      Return_State = HermesIsTriggered(Hermes, out isTriggered);
      ErrorCode = (int)Return_State;
      if ((int)Return_State < 0) return false;
      return isTriggered;
    }

    /// <summary>
    /// Returns the native image buffer as a byte pointer, or null on a negative result. This class
    /// neither copies nor frees that memory, and it records DataDepth from the same call.
    /// </summary>
    public unsafe byte* Get_Image_Buffer()
    {
      IntPtr buffer = IntPtr.Zero;
      Return_State = HermesSnapGetImageBuffer(Hermes, ref buffer, out DataDepth);
      if ((int)Return_State < 0) return null;
      return (byte*)(void*)buffer;
    }

    /// <summary>
    /// The native call returns a single custom-version character, which is copied into both
    /// custom-version fields.
    /// </summary>
    public void Software_Version()
    {
      Return_State = HermesGetVersion(Hermes, out FW_version, out SDK_version, out SDK_Custom_Version);
      FW_Custom_Version = SDK_Custom_Version;

      ErrorCode = (int)Return_State;
    }

    public void Get_Camera_Serial()
    {
      Camera_ID = new StringBuilder(256);
      Camera_serial = new StringBuilder(256);
      Return_State = HermesGetSerial(Hermes, Camera_ID, Camera_serial);
      ErrorCode = (int)Return_State;
    }

    /// <summary>
    /// Takes no device handle. It fills the ID and serial buffers along with both versions and both
    /// custom-version characters.
    /// </summary>
    public void Hermes_DeviceInfo()
    {
      Camera_serial = new StringBuilder(256);
      Camera_ID = new StringBuilder(256);

      Return_State = HermesDeviceInfo(Camera_ID, Camera_serial, out FW_version, out SDK_version, out FW_Custom_Version, out SDK_Custom_Version);
      ErrorCode = (int)Return_State;
    }

    /// <summary>
    /// Passes the image range, file name and format straight to the native saver.
    /// </summary>
    public void Save_Images(Int32 Start_Img, Int32 End_Img, string filename, OutFileFormat mode)
    {
      Return_State = HermesSaveImgDisk(Hermes, Start_Img, End_Img, filename, mode);
      ErrorCode = (int)Return_State;
    }

    public void Save_FLIM(string filename, OutFileFormat mode)
    {
      Return_State = HermesSaveFlimDisk(Hermes, filename, mode);
      ErrorCode = (int)Return_State;
    }

    /// <summary>
    /// Start and stop bracket continuous acquisition to the named file. Get_Memory below reports
    /// the byte total, returning 0 on failure.
    /// </summary>
    public void Start_Cont_Acq(string filename)
    {
      Return_State = HermesContAcqToFileStart(Hermes, filename);
      ErrorCode = (int)Return_State;
    }

    public void Stop_Cont_Acq()
    {
      Return_State = HermesContAcqToFileStop(Hermes);
      ErrorCode = (int)Return_State;
    }

    public double Get_Memory()
    {
      double total_bytes;
      Return_State = HermesContAcqToFileGetMemory(Hermes, out total_bytes);
      ErrorCode = (int)Return_State;
      if ((int)Return_State < 0)
        return 0;
      return total_bytes;
    }

    /// <summary>
    /// Each of these two methods wraps a single native call and records its result; neither checks
    /// whether the other has run.
    /// </summary>
    public void PrepareAcquireNSnaps()
    {
      Return_State = HermesSnapPrepare(Hermes);
      ErrorCode = (int)Return_State;
    }

    public void AcquireNSnaps()
    {
      Return_State = HermesSnapAcquire(Hermes);
      ErrorCode = (int)Return_State;
    }

    /// <summary>
    /// Averages the listed frames pixel by pixel over the first Npixels entries, rounds the result,
    /// and uploads it as the background image. Example: pixel values 10, 11 and 13 sum to 34, and
    /// 34 divided by 3 is about 11.33, which rounds to 11.
    /// </summary>
    public void ProcessAndLoadBGFrame(ref List<int[]> imlist)
    {
      double[] bgFrame = new double[2048];
      for (int ix = 0; ix < imlist.Count; ix++)
      {
        for (int i = 0; i < Npixels; i++)
        {
          if (ix == 0)
          {
            // The first frame seeds the sum, so no separate clear of bgFrame is needed.
            bgFrame[i] = imlist[ix][i];
          }
          else
          {
            bgFrame[i] = bgFrame[i] + imlist[ix][i];
          }
        }
      }

      for (int i = 0; i < Npixels; i++)
      {
        // Math.Round uses banker's rounding, so 10.5 becomes 10. An empty list gives 0 divided by
        // 0, which is NaN, and Convert.ToUInt16 throws OverflowException on NaN or on any value
        // outside 0 to 65535.
        bgFrame[i] = Math.Round(bgFrame[i] / imlist.Count);
        Img_UInt16[i] = Convert.ToUInt16(bgFrame[i]);
      }

      Return_State = HermesSetBackgroundImg(Hermes, Img_UInt16);
      ErrorCode = (int)Return_State;
    }

    /// <summary>
    /// Always targets counter 1: Continuous mode when AlwaysEnable is set, Pulsed otherwise. Then
    /// it sends the shift and length and applies, stopping at the first failure.
    /// </summary>
    public void UpdateGateSettings(Boolean AlwaysEnable, Int16 Shift, ushort Len)
    {
      GateMode Mode;
      if (AlwaysEnable)
        Mode = GateMode.Continuous;
      else
        Mode = GateMode.Pulsed;

      Return_State = HermesSetGateMode(Hermes, 1, Mode);
      ErrorCode = (int)Return_State;
      if ((int)Return_State < 0) return;

      Return_State = HermesSetGateValues(Hermes, Shift, Len);
      ErrorCode = (int)Return_State;
      if ((int)Return_State < 0) return;

      Return_State = HermesApplySettings(Hermes);
      ErrorCode = (int)Return_State;
    }

    /// <summary>
    /// Sets the given counter to Coarse mode, or to Continuous when coarse gating is off. Start and
    /// Stop are sent in both cases before applying.
    /// </summary>
    public void UpdateCoarseGateSettings(Boolean CoarseGate, ushort Counter, ushort Start, ushort Stop)
    {
      GateMode Mode;
      if (!CoarseGate)
        Mode = GateMode.Continuous;
      else
        Mode = GateMode.Coarse;

      Return_State = HermesSetGateMode(Hermes, Counter, Mode);
      ErrorCode = (int)Return_State;
      if ((int)Return_State < 0) return;

      Return_State = HermesSetCoarseGateValues(Hermes, Counter, Start, Stop);
      ErrorCode = (int)Return_State;
      if ((int)Return_State < 0) return;

      Return_State = HermesApplySettings(Hermes);
      ErrorCode = (int)Return_State;
    }

    /// <summary>
    /// Both branches differ only in the state flag. The timing values are sent even when disabling,
    /// and apply follows only if the gate call succeeded.
    /// </summary>
    public void SetDualGate(Boolean Enable, Int32 Start, Int32 First, Int32 Second, Int32 Gap)
    {
      if (Enable)
      {
        Return_State = HermesSetDualGate(Hermes, State.Enabled, Start, First, Second, Gap);
        ErrorCode = (int)Return_State;
        if ((int)Return_State < 0) return;
        Return_State = HermesApplySettings(Hermes);
        ErrorCode = (int)Return_State;
      }
      else
      {
        Return_State = HermesSetDualGate(Hermes, State.Disabled, Start, First, Second, Gap);
        ErrorCode = (int)Return_State;
        if ((int)Return_State < 0) return;
        Return_State = HermesApplySettings(Hermes);
        ErrorCode = (int)Return_State;
      }
    }

    /// <summary>
    /// Same pattern as SetDualGate, with a third width and two gaps.
    /// </summary>
    public void SetTripleGate(Boolean Enable, Int32 Start, Int32 First, Int32 Second, Int32 Third, Int32 Gap1, Int32 Gap2)
    {
      if (Enable)
      {
        Return_State = HermesSetTripleGate(Hermes, State.Enabled, Start, First, Second, Third, Gap1, Gap2);
        ErrorCode = (int)Return_State;
        if ((int)Return_State < 0) return;
        Return_State = HermesApplySettings(Hermes);
        ErrorCode = (int)Return_State;
      }
      else
      {
        Return_State = HermesSetTripleGate(Hermes, State.Disabled, Start, First, Second, Third, Gap1, Gap2);
        ErrorCode = (int)Return_State;
        if ((int)Return_State < 0) return;
        Return_State = HermesApplySettings(Hermes);
        ErrorCode = (int)Return_State;
      }
    }

    /// <summary>
    /// One native call that resets the device's overillumination protection; its result goes to
    /// ErrorCode.
    /// </summary>
    public void ResetOverCurrent()
    {
      Return_State = HermesResetOverilluminationProtection(Hermes);
      ErrorCode = (int)Return_State;
    }
  }
}
