/*
 * Holds the viewer's user-scoped options in one process-wide object: Default returns a single
 * synchronized instance made once, and every property reads or writes one entry of the
 * ApplicationSettingsBase indexer under a string key spelled exactly like the property. Until a
 * value is assigned or loaded, a read returns the attribute's default string converted to the
 * property's type, so "5200" comes back as the int 5200 and "False" as false. Assignments change
 * only the in-memory value until Save is called on the instance. No property checks ranges, so any
 * int value is kept as given.
 */
using System.Configuration;

namespace HermesView.Properties
{
    /// <summary>
    /// User settings written by Save settings and read by Recall settings. Each default is the
    /// value its control has at start: the one HermesView sets there, else the designer value.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the new instance so that access from several threads goes through one
        /// lock; the static initializer runs once, so every caller of Default shares this object
        /// and sees the others' assignments.
        /// </summary>
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        /// <summary>
        /// Callers read and write options through this instance; for example,
        /// Settings.Default.Holdoff = 80 changes the shared value at once for every reader.
        /// </summary>
        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// The string key repeats the property name; renaming one without the other makes the
        /// indexer throw for an unknown setting on first access.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool Counter3
        {
            get { return (bool)this["Counter3"]; }
            set { this["Counter3"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool Counter2
        {
            get { return (bool)this["Counter2"]; }
            set { this["Counter2"] = value; }
        }

        /// <summary>
        /// Defaults to 1. The setter takes any int, so a count of 0 or a negative one is stored and
        /// read back as given.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("1")]
        public int Ncounters
        {
            get { return (int)this["Ncounters"]; }
            set { this["Ncounters"] = value; }
        }

        /// <summary>
        /// The Norm and Adv values are kept as separate keys, so each keeps its own saved value;
        /// both frame counts start at 1000.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("1000")]
        public int NFramesNorm
        {
            get { return (int)this["NFramesNorm"]; }
            set { this["NFramesNorm"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("1000")]
        public int NFramesAdv
        {
            get { return (int)this["NFramesAdv"]; }
            set { this["NFramesAdv"] = value; }
        }

        /// <summary>
        /// ExpTimeNorm and HwIntegAdv share the default 5200 but are independent keys, so changing
        /// one default leaves the other unchanged.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("5200")]
        public int ExpTimeNorm
        {
            get { return (int)this["ExpTimeNorm"]; }
            set { this["ExpTimeNorm"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("5200")]
        public int HwIntegAdv
        {
            get { return (int)this["HwIntegAdv"]; }
            set { this["HwIntegAdv"] = value; }
        }

        /// <summary>
        /// The binning defaults differ: 1 here and 5 for HwBinningNorm, so a first run without
        /// saved settings reads different values for the two.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("1")]
        public int HwBinningAdv
        {
            get { return (int)this["HwBinningAdv"]; }
            set { this["HwBinningAdv"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("5")]
        public int HwBinningNorm
        {
            get { return (int)this["HwBinningNorm"]; }
            set { this["HwBinningNorm"] = value; }
        }

        /// <summary>
        /// Of all the bool entries in this class, only SyncOutType and Rotate default to True; the
        /// rest, from Counter3 through DockedWindows, start False.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool Force8bit
        {
            get { return (bool)this["Force8bit"]; }
            set { this["Force8bit"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool SignedData
        {
            get { return (bool)this["SignedData"]; }
            set { this["SignedData"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool HalfArray
        {
            get { return (bool)this["HalfArray"]; }
            set { this["HalfArray"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool BGSubt
        {
            get { return (bool)this["BGSubt"]; }
            set { this["BGSubt"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool SubArray
        {
            get { return (bool)this["SubArray"]; }
            set { this["SubArray"] = value; }
        }

        /// <summary>
        /// Defaults to 1; no bound is applied here, so the stored row count comes back exactly as
        /// it was saved.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("1")]
        public int NRows
        {
            get { return (int)this["NRows"]; }
            set { this["NRows"] = value; }
        }

        /// <summary>
        /// SyncIn is stored as an int rather than a bool, so it can hold values other than 0 and 1;
        /// it starts at 0, as does MultiSyncFrames.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int SyncIn
        {
            get { return (int)this["SyncIn"]; }
            set { this["SyncIn"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int MultiSyncFrames
        {
            get { return (int)this["MultiSyncFrames"]; }
            set { this["MultiSyncFrames"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool EnDTC
        {
            get { return (bool)this["EnDTC"]; }
            set { this["EnDTC"] = value; }
        }

        /// <summary>
        /// Defaults to 60 and is read back as whatever int was last saved, with no range applied in
        /// this class.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("60")]
        public int Holdoff
        {
            get { return (int)this["Holdoff"]; }
            set { this["Holdoff"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool SyncOut
        {
            get { return (bool)this["SyncOut"]; }
            set { this["SyncOut"] = value; }
        }

        /// <summary>
        /// Defaults to True, so a new user's first read gives True even though SyncOut itself
        /// starts False.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool SyncOutType
        {
            get { return (bool)this["SyncOutType"]; }
            set { this["SyncOutType"] = value; }
        }

        /// <summary>
        /// SingleGate, DualGate and TripleGate are three independent bools, not one choice, so
        /// nothing here stops more than one of them from being saved as True.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool SingleGate
        {
            get { return (bool)this["SingleGate"]; }
            set { this["SingleGate"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int Shift1
        {
            get { return (int)this["Shift1"]; }
            set { this["Shift1"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("10")]
        public int Len1
        {
            get { return (int)this["Len1"]; }
            set { this["Len1"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool DualGate
        {
            get { return (bool)this["DualGate"]; }
            set { this["DualGate"] = value; }
        }

        /// <summary>
        /// Gap1 and Gap2 both default to 100 and Len1, Len2 and Len3 to 10; each has its own key,
        /// so they are saved and recalled independently.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("100")]
        public int Gap1
        {
            get { return (int)this["Gap1"]; }
            set { this["Gap1"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("10")]
        public int Len2
        {
            get { return (int)this["Len2"]; }
            set { this["Len2"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool TripleGate
        {
            get { return (bool)this["TripleGate"]; }
            set { this["TripleGate"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("100")]
        public int Gap2
        {
            get { return (int)this["Gap2"]; }
            set { this["Gap2"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("10")]
        public int Len3
        {
            get { return (int)this["Len3"]; }
            set { this["Len3"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool FLIM
        {
            get { return (bool)this["FLIM"]; }
            set { this["FLIM"] = value; }
        }

        /// <summary>
        /// The key keeps the spelling FLIMLenght. Correcting it in only the property name or only
        /// the string breaks the lookup, and correcting both gives a new key that starts from its
        /// default and leaves values saved under the old spelling unused.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("50")]
        public int FLIMLenght
        {
            get { return (int)this["FLIMLenght"]; }
            set { this["FLIMLenght"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("10")]
        public int FLIMSteps
        {
            get { return (int)this["FLIMSteps"]; }
            set { this["FLIMSteps"] = value; }
        }

        /// <summary>
        /// FLIMStart defaults to 0, while FLIMLenght, FLIMSteps and FLIMShift all start above it,
        /// at 50, 10 and 10.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int FLIMStart
        {
            get { return (int)this["FLIMStart"]; }
            set { this["FLIMStart"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("10")]
        public int FLIMShift
        {
            get { return (int)this["FLIMShift"]; }
            set { this["FLIMShift"] = value; }
        }

        /// <summary>
        /// The three coarse gates repeat one pattern: an enable flag that starts False plus a start
        /// of 0 and a stop of 1035, each under its own numbered key.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool CoarseGate1
        {
            get { return (bool)this["CoarseGate1"]; }
            set { this["CoarseGate1"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int GateStart1
        {
            get { return (int)this["GateStart1"]; }
            set { this["GateStart1"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("1035")]
        public int GateStop1
        {
            get { return (int)this["GateStop1"]; }
            set { this["GateStop1"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool CoarseGate2
        {
            get { return (bool)this["CoarseGate2"]; }
            set { this["CoarseGate2"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int GateStart2
        {
            get { return (int)this["GateStart2"]; }
            set { this["GateStart2"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("1035")]
        public int GateStop2
        {
            get { return (int)this["GateStop2"]; }
            set { this["GateStop2"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool CoarseGate3
        {
            get { return (bool)this["CoarseGate3"]; }
            set { this["CoarseGate3"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int GateStart3
        {
            get { return (int)this["GateStart3"]; }
            set { this["GateStart3"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("1035")]
        public int GateStop3
        {
            get { return (int)this["GateStop3"]; }
            set { this["GateStop3"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool AdvMode
        {
            get { return (bool)this["AdvMode"]; }
            set { this["AdvMode"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool FlipX
        {
            get { return (bool)this["FlipX"]; }
            set { this["FlipX"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool FlipY
        {
            get { return (bool)this["FlipY"]; }
            set { this["FlipY"] = value; }
        }

        /// <summary>
        /// Rotate starts True, while FlipX and FlipY start False, so a first read without saved
        /// settings gives a rotation but no flips.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool Rotate
        {
            get { return (bool)this["Rotate"]; }
            set { this["Rotate"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool EnTimePlot
        {
            get { return (bool)this["EnTimePlot"]; }
            set { this["EnTimePlot"] = value; }
        }

        /// <summary>
        /// A new option needs a new property with its own key and default; users whose saved
        /// settings lack that key read the default until they save again.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool DockedWindows
        {
            get { return (bool)this["DockedWindows"]; }
            set { this["DockedWindows"] = value; }
        }
    }
}
