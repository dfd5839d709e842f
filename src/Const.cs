namespace RenraRix
{
    /// <summary>
    /// Utility class
    /// </summary>
    public class Const
    {
        #region enums
        /// <summary>
        /// Wizard steps: "Welcome", "Printers list", "Drivers info", "Device info", "End and save" 
        /// </summary>
        public enum WIZARDSTEP
        {
            /// <summary>
            /// Welcome step
            /// </summary>
            STEP_WELCOME = 1,
            /// <summary>
            /// Printer list step
            /// </summary>
            STEP_PRNLIST = 2,
            /// <summary>
            /// Driver info step
            /// </summary>
            STEP_DRVINFO = 3,
            /// <summary>
            /// Device info step
            /// </summary>
            STEP_DEVINFO = 4,
            /// <summary>
            /// End and save step
            /// </summary>
            STEP_END = 5
        }

        /// <summary>
        /// General features bits field
        /// </summary>
        public enum FEATURE
        {
            /// <summary>
            /// This is not a single-bit value, unlike the members below.
            /// </summary>
            FEAT_STRUCT_REL = 22,
            /// <summary>
            /// Each group is a mask for its own feature byte, so values repeat across groups: 0x01
            /// is both FEAT_ITF_RS232 and FEAT_SENS_PAPER. Test a value only against the byte of
            /// its own group. Because names share values, ToString and Enum.GetName may return any
            /// of the names that share a value.
            /// </summary>
            FEAT_ITF_RS232 = 0x01,
            FEAT_ITF_USB = 0x02,
            FEAT_ITF_ETH = 0x04,
            FEAT_ITF_BLUETOOTH = 0x08,
            FEAT_ITF_WIFI = 0x10,
            FEAT_ITF_IRDA = 0x20,
            FEAT_ITF_CENTRONICS = 0x40,

            FEAT_SENS_PAPER = 0x01,
            FEAT_SENS_NOTCH = 0x02,
            FEAT_SENS_PAPOUT = 0x04,
            FEAT_SENS_CUTTER = 0x08,
			FEAT_SENS_PAP_NOTCH = 0x10,
            FEAT_SENS_NPE = 0x20,

            FEAT_MEC_CUTTER = 0x01,
            FEAT_MEC_EJECTER = 0x02,
            FEAT_MEC_FEEDER = 0x04,
            FEAT_MEC_STACKER = 0x08,
            FEAT_MEC_ANTIJAM = 0x10,
            FEAT_MEC_REWINDER = 0x20,
            FEAT_MEC_SELECTOR = 0x40,
            FEAT_MEC_GUIDE6SENS = 0x80,

            FEAT_ADDIN_BCREADER = 0x01,
            FEAT_ADDIN_RFID = 0x02,
            FEAT_ADDIN_CHIPCARD = 0x04,
            FEAT_ADDIN_SD_MMC = 0x08,
            FEAT_ADDIN_LCD = 0x10,
            FEAT_ADDIN_DIPSWITCH = 0x20,

            FEAT_SW_BARCODEC2D = 0x01,
            FEAT_SW_TRUETYPE = 0x02,
            FEAT_SW_VERYNOTCH = 0x04,
            FEAT_SW_VERIPRINT = 0x08,
            FEAT_SW_BICOLOR = 0x10,
            FEAT_SW_MASSSTORAGE = 0x20,
            FEAT_SW_FONT_BIG5 = 0x40,
            FEAT_SW_FONT_GB2312 = 0x80,
            /// <summary>
            /// A new group starts here, again counting from 0x01.
            /// </summary>
            FEAT_DESC_POS = 0x01,
            FEAT_DESC_300dpi = 0x02,
            FEAT_GUIDE_KPM302 = 0x04,
            FEAT_MEC_ANNULLO = 0x08,
            FEAT_TOP_NOTCH = 0x10
        }

        /// <summary>
        /// General status bits field
        /// </summary>
        public enum STATUS : long
        {
            /// <summary>
            /// Label supply not in place.
            /// </summary>
            NOPAPER = 0x000001,

            /// <summary>
            /// End of label supply in 10cm.
            /// </summary>
            NEARENDPAP = 0x000004,

            /// <summary>
            /// End of label supply detected.
            /// </summary>
            ENDPAPER = 0x000010,

            /// <summary>
            /// Label in Exit position or Exit sensor obscured.
            /// </summary>
            TICKETOUT = 0x000020,

            /// <summary>
            /// Virtual sensor for end of label supply.
            /// </summary>
            VIRTUALENDPAP = 0x000040,

            /// <summary>
            /// Notch position detected.
            /// </summary>
            NOTCHPOSOK = 0x000080,

            /// <summary>
            /// Thermal Head not in place.
            /// </summary>
            NOHEAD = 0x000100,

            /// <summary>
            /// Cover open.
        /// </summary>
            NOCOVER = 0x000200,

            /// <summary>
            /// In spooling.
        /// </summary>
            SPOOLING = 0x000400,

            /// <summary>
            /// Motor engaged.
        /// </summary>
            PAPERROLLING = 0x000800,

            /// <summary>
            /// LF pressed. Status persists till a new command arrives, also if the button is released.
        /// </summary>
            LFPRESSED = 0x002000,

            /// <summary>
            /// FF pressed. Status persists till a new command arrives, also if the button is released.
        /// </summary>
            FFPRESSED = 0x004000,

            /// <summary>
            /// Thermal Head over temperature.
        /// </summary>
            OVERTEMP = 0x010000,
            /// <summary>
            /// The status value is built from reply bytes 2 to 5. NOPAPER to NOTCHPOSOK come from
            /// byte 2, NOHEAD to FFPRESSED from byte 3, OVERTEMP to NOTCHERROR from byte 4, and
            /// CUTERROR upward from byte 5. Some bits, such as 0x000002, 0x001000 and 0x2000000,
            /// have no name.
            /// </summary>
            HLVOLT = 0x080000,
            WAITCHRERROR = 0x100000,
            CMDERROR = 0x200000,
            PAPERJAM = 0x400000,
            NOTCHERROR = 0x800000,
            CUTERROR = 0x1000000,
            RAMERROR = 0x4000000,
            EEPROMERROR = 0x8000000,
            RXCHARS = 0x10000000,
            FPGAERROR = 0x20000000,
            /// <summary>
            /// This is the highest named bit, so every named value fits in a positive 32-bit int.
            /// </summary>
            PROGRAMERROR = 0x40000000
        }

        /// <summary>
        /// Log levels
        /// </summary>
        public enum LogLevel
        {
            LOGLEVEL_INFO = 3
        }
        #endregion

        #region variables

        /// <summary>
        /// Go the next step (Activates the "Next" button)
        /// </summary>
        public static int STEP_NEXT = 1;
        /// <summary>
        /// Go the previous step (Activates the "Prev" button)
        /// </summary>
        public static int STEP_PREV = -1;

        #endregion
    }
}
