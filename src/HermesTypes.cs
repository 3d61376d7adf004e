/*
 * Declares the enums shared across the program and one EventArgs subclass. Members without
 * explicit values are numbered from 0 in declaration order, so GUIState.Idle is 0 and Error is 28;
 * inserting a member renumbers every one after it wherever a value is stored or compared as an
 * int.
 */
using System;

namespace HermesView
{
    public enum GUIState
    {
        Idle,
        Idle_afterLive,
        Idle_afterFLIMLive,
        Live,
        StartLive,
        FLIMLive,
        Snap,
        SnapTriggered,
        SnapWaitTrigger,
        StopWaitTrigger,
        StartContAcq,
        ContAcq,
        StopContAcq,
        ContAcqWaitTrigger,
        Display,
        Play,
        ChangeReplayMode,
        Clear,
        Save,
        GetBgFrame,
        UpdateHoldOff,
        UpdateBitmapSettings,
        UpdateSettings,
        SetGate,
        SetCoarseGate,
        SetDualGate,
        SetTripleGate,
        Quit,
        Error
    }

    public enum ControlReplay
    {
        Idle,
        PlayForwards,
        PlayBackwards
    }

    /// <summary>
    /// Return codes of the camera library, on the numbers of the ErrorCode table in HermesView.
    /// </summary>
    public enum HermesReturn
    {
        /// <summary>
        /// No member is -2, so casting a library return of -2 gives an unnamed value whose ToString
        /// is "-2".
        /// </summary>
        OK = 0,
        USB_DEVICE_NOT_RECOGNIZED = -1,
        CAMERA_NOT_POWERING_UP = -3,
        USB_PORT_NOT_EN_POWER = -4,
        COMMUNICATION_ERROR = -5,
        OUT_OF_BOUND = -6,
        MISSING_DLL = -7,
        EMPTY_BUFFER = -8,
        NOT_EN_MEMORY = -9,
        NULL_POINTER = -10,
        INVALID_OP = -11,
        UNABLE_CREATE_FILE = -12,
        UNABLE_READ_FILE = -13,
        FIRMWARE_NOT_COMPATIBLE = -14,
        POWER_SUPPLY_ERROR = -15,
        TOO_MUCH_LIGHT = -16,
        INVALID_NIMG_CORRELATION = -17,
        Hermes_MEMORY_FULL = -18,
        PERSISTING_TOO_MUCH_LIGHT = -19
    }

    /// <summary>
    /// The same numbers appear here under other names: -16 is LIGHT_WARNING here and TOO_MUCH_LIGHT
    /// in HermesReturn, so casting between the two keeps the number.
    /// </summary>
    public enum ErrorCodes
    {
        DEVICE_NOT_POWERED = -3,
        IO_ERROR = -5,
        PARAMETER_OUT_OF_RANGE = -6,
        MEMORY_ALLOCATION_FAILED = -9,
        FILE_OPEN_FAILED = -12,
        POWER_FAILURE = -15,
        LIGHT_WARNING = -16,
        ACQUISITION_OVERFLOW = -18,
        LIGHT_WARNING_OVERLIMIT = -19
    }

    public enum State
    {
        Disabled = 0,
        Enabled = 1,
        /// <summary>
        /// ON is an alias with value 1, so State.ON == State.Enabled is true.
        /// </summary>
        ON = Enabled
    }

    public enum TriggerMode { None, Gate_Clk, Frame }

    public enum GateMode { Continuous, Pulsed, Coarse }

    public enum CameraMode { Normal }

    public enum CorrelationMode { Normal }

    public enum OutFileFormat { Hermes_FILEFORMAT, TIFF_NO_COMPRESSION }

    public class SetEnableButtonsArgs : EventArgs
    {
        /// <summary>
        /// Both fields are public and set by the constructor, so a handler reads the new state and
        /// the 16-bit flag together.
        /// </summary>
        public GUIState state;
        public bool Data16Bit;

        public SetEnableButtonsArgs(GUIState newstate, bool data16Bit)
        {
            state = newstate;
            Data16Bit = data16Bit;
        }
    }
}
