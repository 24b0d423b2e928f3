/*
 * Gathers stateless helpers for bit strings, little-endian byte packing, backslash-based path
 * splitting, filename cleaning and registry lookup of the browser executable. Deleting through the
 * recycle bin is done by handing an SHFILEOPSTRUCT to WinApi.SHFileOperation. CTextItem pairs any
 * object with display text. CLoadCalculator turns successive cumulative system and processor time
 * samples into a load percentage spread over a fixed core count, and it needs two samples before
 * it produces a value.
 */
using System;
using System.Reflection;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Welmeren
{
    //*****************************************************************************
    //*****************************************************************************
    //*****************************************************************************
    //   G E N E R I C   T O O L S
    //*****************************************************************************
    public static class Tools
    {
        /// <summary>
        /// Returns 0 for any input that is not exactly 8 characters long, so 0 cannot tell an error
        /// apart from "00000000".
        /// </summary>
        public static byte ConvertBitsToByte(string p_Bitarray)
        {
            byte l_BinaryValue = 0;

            // only if exactly 8 bits are passed
            if(p_Bitarray.Length == 8)
            {
                for(int i_Index = 0; i_Index <= 7; i_Index++)
                {
                    // Reads from the right, so bit i comes from character 7 - i; any character
                    // other than "0" counts as 1. Example: "00000101" sets bits 0 and 2, giving 1
                    // + 4 = 5.
                    l_BinaryValue +=
                        Convert.ToByte((p_Bitarray.Substring(7 - i_Index, 1) == "0" ? 0 : Convert.ToByte(Math.Pow(2, i_Index))));                
                }
            
                return l_BinaryValue;
            }

            return 0;
        }

        //*****************************************************************

        public static string ConvertByteToBits(byte p_Value)
        {
            string   l_sbit_rep = "";

            // Writes the most significant bit first, the inverse of ConvertBitsToByte: 5 gives
            // "00000101".
            for(int i_bit_cnt = 7; i_bit_cnt >= 0; i_bit_cnt--)
                l_sbit_rep += ((p_Value & (int) Math.Pow(2, i_bit_cnt)) != 0 ? "1" : "0");

            return l_sbit_rep;            
        }

        //*****************************************************************

        public static byte[] ConvertToByteArray(int p_Value)
        {
            // Little-endian order, lowest byte first: 0x12345678 gives { 0x78, 0x56, 0x34, 0x12 }.
            // Masking with 0xff keeps each value in 0 to 255, so negative inputs convert too.
            return new byte[]{
                                 Convert.ToByte( (p_Value & 0xff) ),
                                 Convert.ToByte( ((p_Value >> 8) & 0xff) ),
                                 Convert.ToByte( ((p_Value >> 16) & 0xff) ),
                                 Convert.ToByte( ((p_Value >> 24) & 0xff) )
                             };
        }

        /// <summary>
        /// Needs at least four characters and reads only the first four; casting a char to byte
        /// keeps its low 8 bits.
        /// </summary>
        public static byte[] ConvertToByteArray(string p_Value)
        {
            return new byte[]{
                                 (byte) p_Value[0],
                                 (byte) p_Value[1],
                                 (byte) p_Value[2],
                                 (byte) p_Value[3]                                 
                             };
        }

        //*****************************************************************
        
        public static string ConvertToString(byte[] p_dwValue)
        {
            char[] i_Buffer = new char[4];

            p_dwValue.CopyTo(i_Buffer, 0);
            return new string(i_Buffer);
        }


        //*****************************************************************

        public static int ConvertToUInt32(byte[] p_dwValue)
        {
            // Rebuilds a little-endian value from up to the first four elements, so { 0x78, 0x56,
            // 0x34, 0x12 } gives 0x12345678; an empty array gives 0 and extra elements are
            // ignored.
            uint i_Value = 0;

            if(p_dwValue.Length >= 1)
                i_Value = Convert.ToUInt32(p_dwValue[p_dwValue.GetLowerBound(0)]);

            if(p_dwValue.Length >= 2)
                i_Value += (Convert.ToUInt32(p_dwValue[p_dwValue.GetLowerBound(0) + 1]) * 256);

            if(p_dwValue.Length >= 3)
                i_Value += (Convert.ToUInt32(p_dwValue[p_dwValue.GetLowerBound(0) + 2]) * 65536);

            if(p_dwValue.Length >= 4)                
                i_Value += (Convert.ToUInt32(p_dwValue[p_dwValue.GetLowerBound(0) + 3]) * 16777216);

            // Values of 2^31 and above wrap to negative ints because of the unchecked cast;
            // 0xFFFFFFFF returns -1.
            return unchecked((int)i_Value);
        }


        //*****************************************************************

        public static bool DeleteWithRecycleBin(string p_Filename)
        {
            SHFILEOPSTRUCT l_Param = new SHFILEOPSTRUCT();
            l_Param.wFunc = SHFileOperationType.FO_DELETE;
            // FOF_ALLOWUNDO sends the file to the recycle bin instead of deleting it for good; the
            // other flags suppress the confirmation, progress and error dialogs.
            l_Param.fFlags =
                ShFileOperationFlags.FOF_ALLOWUNDO |
                ShFileOperationFlags.FOF_NOCONFIRMATION |
                ShFileOperationFlags.FOF_SILENT |
                ShFileOperationFlags.FOF_NOERRORUI;

            // SHFileOperation reads pFrom as a list of names, each ending in a null character and
            // the whole list ending in an extra one, which is why the name gets two nulls.
            l_Param.pFrom = p_Filename + "\0\0";
            // The shell returns 0 on success, so any nonzero code becomes false.
            return (WinApi.SHFileOperation(ref l_Param) == 0);
        }


        //*****************************************************************

        public static string ExtensionOf(string p_Filename)
        {
            if(p_Filename == null || p_Filename == "")
                return "";
            
            // Taking the file name first keeps dots in folder names from counting:
            // "C:\dir.x\file.tar.gz" gives "gz".
            p_Filename = FilenameOf(p_Filename);
            if(!p_Filename.Contains("."))
                return "";

            return p_Filename.Substring(p_Filename.LastIndexOf(".") + 1);            
        }

        //*****************************************************************

        public static string FilenameOf(string p_FullPath)
        {
            if(p_FullPath == null || p_FullPath == "")
                return "";

            // Only backslashes count as separators; a path written with forward slashes comes back
            // whole.
            if(!p_FullPath.Contains("\\"))
                return p_FullPath;

            return p_FullPath.Substring(p_FullPath.LastIndexOf("\\") + 1);
        }


        //*****************************************************************

        public static string GetAssemblyVersion()
        {
            // Builds Major.Minor.Build of the running assembly and leaves out the revision number.
            return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Major.ToString() +
                   "." +
                   System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Minor.ToString() +
                   "." +
                   System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Build.ToString();

        }

        //*****************************************************************

        public static string GetBrowserPath()
        {
            string l_DefaultBrowserClass = "";
            string l_BrowserCommand = "";

            // A missing registry key makes OpenSubKey return null, and the exception from using it
            // is caught, so the method returns "" or whatever was assigned before the failure.
            try
            {
                // The default value of .htm names a class whose open command holds the browser. If
                // the value is empty or missing, the .htm key's own command is used.
                using(RegistryKey l_Key = Registry.ClassesRoot.OpenSubKey(@".htm"))
                    l_DefaultBrowserClass = (string)l_Key.GetValue("");
                if(string.IsNullOrEmpty(l_DefaultBrowserClass))
                    using(RegistryKey l_Key = Registry.ClassesRoot.OpenSubKey(@".htm\shell\open\command"))
                        l_BrowserCommand = (string)l_Key.GetValue("");
                else
                    using(RegistryKey l_Key = Registry.ClassesRoot.OpenSubKey(l_DefaultBrowserClass + @"\shell\open\command"))
                        l_BrowserCommand = (string)l_Key.GetValue("");

                // Keeps only the executable part of the command: a quoted command is cut after its
                // closing quote, so "\"C:\b.exe\" \"%1\"" gives "\"C:\b.exe\"", keeping the
                // quotes; an unquoted one is cut at the first space.
                if(l_BrowserCommand.StartsWith("\""))
                    l_BrowserCommand = l_BrowserCommand.Substring(0, l_BrowserCommand.IndexOf('\"', 1) + 1);
                else
                    l_BrowserCommand = l_BrowserCommand.Substring(0, l_BrowserCommand.IndexOf(' '));
            }
            catch
            {
            }

            return l_BrowserCommand;
        }


        //*****************************************************************

        public static string GetExecutingPath()
        {
            return PathOf(Assembly.GetExecutingAssembly().Location);
        }


        //*****************************************************************

        public static bool MatchPattern(string p_Filename, string p_Pattern)
        {
            // Compares for equality without regard to case; wildcard characters in the pattern are
            // not treated specially.
            if(p_Filename.ToLower() == p_Pattern.ToLower())
                return true;

            return false;
        }
        
        //*****************************************************************

        public static string PathOf(string p_FullPath)
        {
            if(p_FullPath == null || p_FullPath == "" || !p_FullPath.Contains("\\"))
                return "";

            // Keeps the trailing backslash: "C:\a\b.txt" gives "C:\a\", which GetExecutingPath
            // returns for the assembly location.
            return p_FullPath.Substring(0, p_FullPath.LastIndexOf("\\") + 1);
        }


        //*****************************************************************
        
        public static string PrefixOf(string p_Filename)
        {
            if(p_Filename == null || p_Filename == "")
                return "";

            p_Filename = FilenameOf(p_Filename);
            if(!p_Filename.Contains("."))
                return p_Filename;

            // Removes only the last extension: "file.tar.gz" gives "file.tar", and a name with no
            // dot is returned unchanged.
            return p_Filename.Substring(0, p_Filename.LastIndexOf("."));
        }

        //*****************************************************************

        public static int StringCount(string p_Source, string p_Search)
        {
            // Counts occurrences that do not overlap, from how much shorter the text gets: "aaaa"
            // searched for "aa" gives (4 - 0) / 2 = 2. An empty search string makes Replace throw.
            return (p_Source.Length - p_Source.Replace(p_Search, string.Empty).Length) / p_Search.Length;
        }



        //*****************************************************************

        public static string toPath(string p_Input)
        {
            return toPath(p_Input, "\\");
        }

        /// <summary>
        /// Adds the terminator only when it is missing, so calling this twice does not double it.
        /// </summary>
        public static string toPath(string p_Input, string p_Terminator)
        {
            if(!p_Input.EndsWith(p_Terminator))
                return p_Input + p_Terminator;            

            return p_Input;
        }

        //*****************************************************************

        public static string toValidFilename(string p_Input)
        {
           return toValidFilename(p_Input, false);
        }

        /// <summary>
        /// Runs the path cleaning first and then removes "\" and ":", so "a/b:c*.txt" becomes
        /// "a\b:c.txt" and then "abc.txt".
        /// </summary>
        public static string toValidFilename(string p_Input, bool p_AllowWildcards)
        {
            p_Input = toValidPathname(p_Input, p_AllowWildcards);
            p_Input = p_Input.Replace("\\", "");
            p_Input = p_Input.Replace(":", "");

            return p_Input;
        }

        //*****************************************************************

        public static string toValidPathname(string p_Input, bool p_AllowWildcards)
        {
            // Forward slashes become backslashes before anything else, so they survive here as
            // separators but are stripped later by toValidFilename.
            p_Input = p_Input.Replace("/", "\\");
            if(!p_AllowWildcards) p_Input = p_Input.Replace("*", "");
            if(!p_AllowWildcards) p_Input = p_Input.Replace("?", "");
            p_Input = p_Input.Replace("\"", "");
            p_Input = p_Input.Replace("<", "");
            p_Input = p_Input.Replace(">", "");
            p_Input = p_Input.Replace("|", "");

            return p_Input;
        }
    }
    
    //*****************************************************************************
    //*****************************************************************************
    //*****************************************************************************
    public class CTextItem
    {
        /// <summary>
        /// A parameterless item has null data and empty text.
        /// </summary>
        public CTextItem() : this(null, "") { }


        //*****************************************************************
        public CTextItem(object p_Data, string p_Text)
        {
            _ItemData = p_Data;
            _ItemText = p_Text;
        }

        //=========================================================================
        private object _ItemData;
        public object Data
        {
            get { return _ItemData; }
            set { _ItemData = value; }
        }

        //=========================================================================
        private string _ItemText;
        public string Text
        {
            get { return _ItemText; }
            set { _ItemText = value; }
        }


        //*****************************************************************
        public override string ToString()
        {
            // Returns Text, so controls that show items through ToString display the text rather
            // than the type name.
            return _ItemText;
        }
    }


    //*****************************************************************************
    //*****************************************************************************
    //*****************************************************************************

    public class CLoadCalculator
    {
        /// <summary>
        /// Divides the load, so a machine with two cores fully busy on one of them shows 50.
        /// </summary>
        private int _CoreCount;

        private double _LastSystemTime;
        private double _SystemTime;

        private double _LastProcessorTime;
        private double _ProcessorTime;

        private int _LoadPercentage;
        

        public CLoadCalculator(int p_CoreCount)
        {
            _CoreCount = p_CoreCount;
            _LoadPercentage = 0;
            _LastSystemTime = 0;
            _SystemTime = 0;
            _LastProcessorTime = 0;
            _ProcessorTime = 0;
        }

        /// <summary>
        /// A sample with the same system time as the last one is ignored, which prevents a zero
        /// time difference from reaching Calculate.
        /// </summary>
        public void TimeSample(double p_SystemTime, double p_ProcessorTime)
        {
            if(p_SystemTime != _SystemTime)
            {
                _LastSystemTime = _SystemTime;
                _LastProcessorTime = _ProcessorTime;
                
                _SystemTime = p_SystemTime;
                _ProcessorTime = p_ProcessorTime;

                Calculate();
            }
        }

        public int LoadPercentage
        {
            get{ return _LoadPercentage; }
        }

        private void Calculate()
        {
            // A zero in any time means fewer than two samples have arrived, so the first call
            // after construction leaves the load at 0.
            if(_SystemTime == 0 || _LastSystemTime == 0 || _ProcessorTime == 0 || _LastProcessorTime == 0)
                return;

            try
            {
                // Example: system time going from 1000 to 2000 and processor time from 500 to 1300
                // gives 100 * (800 / 1000) / 2 cores = 40.
                _LoadPercentage = Convert.ToInt32(Math.Round(100 * ((_ProcessorTime - _LastProcessorTime) / (_SystemTime - _LastSystemTime)) / _CoreCount, 0));
            }
            catch(Exception e)
            {
                // If the result is not a finite int, for example when _CoreCount is 0,
                // Convert.ToInt32 throws; the message is written to the console and the previous
                // percentage stays.
                Console.WriteLine(e.Message);
            }            
        }
    }
   //*****************************************************************************
    //*****************************************************************************
    //*****************************************************************************

}
