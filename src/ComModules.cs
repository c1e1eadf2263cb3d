/*
 * Holds process-wide editor state: a SQL connection per ComModules instance, and many static
 * classes that each expose one string or bool any code in the process can read or set. These cover
 * the logged-in user, the selected channel and location, search criteria and card-change flags.
 * Values start empty or false and keep whatever was last assigned, since nothing here resets or
 * checks them.
 */
using System.Linq;
using System.Configuration;
using System.Data.SqlClient;

namespace LiveEditor
{
    /// <summary>
    /// Each instance builds its own SqlConnection from the "LiveEditor" connection string when it
    /// is constructed. If that entry is missing from the configuration, the indexer yields null and
    /// construction throws NullReferenceException. The connection is only created here, not opened.
    /// </summary>
    public class ComModules
    {
        //GLOBAL SQL CONNECTION
        public SqlConnection thisConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["LiveEditor"].ConnectionString);
        /// <summary>
        /// Both properties are instance members backed by the static fields below. A value set
        /// through any ComModules instance is therefore seen by every other instance and by direct
        /// reads of ComModules.MapDrive or ComModules.LoggerIP.
        /// </summary>
        public string MapDrive_Name { get { return MapDrive; } set { MapDrive = value; } }
        public string LoggerIP_Address { get { return LoggerIP; } set { LoggerIP = value; } }
        /// <summary>
        /// These two offsets are per-instance, unlike the static fields, and are zero until
        /// assigned.
        /// </summary>
        public int selectStart = 0;
        public int selectLength = 0;
        public static string MapDrive = "";
        public static string LoggerIP = "";
    }

    public static class ClassCommonpath
    {
        /// <summary>
        /// The shared drive, as a full path (where there are no drive letters, the folder Y: in
        /// the working folder). Keeps its trailing backslash. It is shared process-wide and can be
        /// reassigned at run time.
        /// </summary>
        public static string Commonpath = System.IO.Path.GetFullPath("Y:\\");

    }

    public static class CurUser
    {
        //Gobal user name selected
        public static string LoginName = "";

    }

    public static class CurRight
    {
        //Gobal user right selected
        public static string LoginRight = "";

    }

    public static class MakeClipName
    {
        //Gobal to make clips from edit
        public static string ClipName = "";

    }
    public static class ChannelsName
    {
        public static string ChName = "";

    }
    public static class LocationName
    {
        public static string Location = "";

    }
    public static class LoggerPath
    {
        public static string PathName = "";

    }
    public static class TreeSelectFile
    {
        public static string FilePathName = "";

    }
    public static class FromDate
    {
        public static string FromDateSelect = "";

    }
    public static class ToDate
    {
        public static string ToDateSelect = "";

    }
    public static class FromTime
    {
        public static string FromTimeSelect = "";

    }
    public static class ToTime
    {
        public static string ToTimeSelect = "";

    }
    public static class ClipNameSearch
    {
        public static string ClipSearch = "";

    }
    public static class ClipNameExact
    {
        public static bool ClipNameExactMatch = false;
    }
    public static class MetaDataSearch
    {
        public static string MetaSearch = "";

    }
    public static class SearchLocation
    {
        public static string LocationName = "";

    }
    public static class MetaExact
    {
        public static bool MetaExactMatch = false;
    }
    public static class DateAndOr
    {
        public static bool DateAndOrSelect = false;
    }
    public static class TimeAndOr
    {
        public static bool TimeAndOrSelect = false;
    }
    public static class FromDateSymbol
    {
        public static string FromDateSymbolSelect = "";

    }
    public static class ToDateSymbol
    {
        public static string ToDateSymbolSelect = "";

    }
    public static class PopupMessage
    {
        public static string PopupText = "";

    }
    public static class Search
    {
        public static bool Enable = false;
    }
    /// <summary>
    /// This class holds only a flag. ChannelSetting.FunSetting, which reads the settings file,
    /// neither reads nor sets it.
    /// </summary>
    public static class FunSetting
    {
        public static bool Enable = false;
    }
    public static class Master1AVCard
    {
        public static bool Change = false;
    }
    public static class Master2AVCard
    {
        public static bool Change = false;
    }
    public static class ISO1AVCard
    {
        public static bool Change = false;
    }
    public static class ISO2AVCard
    {
        public static bool Change = false;
    }
}
