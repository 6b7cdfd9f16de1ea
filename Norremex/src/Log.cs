/*
 * Writes log messages in two ways: to the console in a colour chosen by message type, and appended
 * to a text file per day under a base folder. LogState turns console output on or off, while file
 * writes go ahead regardless. FilePath is shared static state; if it is empty on the first file
 * write it is set to the current directory and reused afterwards.
 */
using System;
using System.IO;

namespace Norremex
{
    class Log
    {
        public static bool LogState = true;
        /// <summary>
        /// Indexed by the LogMsgType cast to int, so each type's numeric value must be between 0
        /// and 4.
        /// </summary>
        static readonly System.ConsoleColor[] LogConsoleColor = new System.ConsoleColor[]
        {
        System.ConsoleColor.Blue,   //0x0 Blue
        System.ConsoleColor.Green,  //0x1 Green
        System.ConsoleColor.White,  //0x2 White
        System.ConsoleColor.DarkYellow,//0x3 Yellow
        System.ConsoleColor.Red,    //0x4 Red
        };

        public static string FilePath { set; get; }

        public static void ToConsole(LogMsgType msgtype, string msg)
        {
            ToConsole(msgtype, msg, true);
        }
        public static void ToConsole(LogMsgType msgtype, string msg, bool newLine)
        {
            if (LogState == true)
            {
                // The colour is set for this message only; ResetColor below restores the default
                // after writing.
                Console.ForegroundColor = LogConsoleColor[(int)msgtype];
                // The line break is written before the message, not after, so the next write
                // starts on the line this message is on.
                if (newLine)
                    Console.Write("\r\n" + msg);
                else
                    Console.Write(msg);
                Console.ResetColor();
            }
        }

        static readonly System.Drawing.Color[] LogMsgTypeColor = new System.Drawing.Color[]
        {
        System.Drawing.Color.Blue,   //0x0 Blue
        System.Drawing.Color.Green,  //0x1 Green
        System.Drawing.Color.Black,  //0x2 Black
        System.Drawing.Color.Orange, //0x3 Orange
        System.Drawing.Color.Red,    //0x4 Red
        };
        public static void ToScreen(LogMsgType msgtype, string msg)
        {
           
        }

        /// <summary>
        /// 记录事件
        /// </summary>
        /// <param name="format"></param>
        /// <param name="arg"></param>
        public static void Write(string format, params object[] arg)
        {
            // Formats with string.Format, so braces in the template must be valid placeholders or
            // this throws FormatException.
            Write(string.Format(format, arg));
        }
        /// <summary>
        /// 记录事件
        /// </summary>
        /// <param name="message"></param>
        public static void Write(string message)
        {
            // The first write with no path stores the current directory, so later calls keep
            // writing there even if the working directory changes.
            if (string.IsNullOrEmpty(FilePath))
                FilePath = Directory.GetCurrentDirectory();

            // Builds <base>\yyyy\MM\yyyy-MM-dd.txt, giving one file per day grouped in year and
            // month folders.
            string filePath = FilePath + string.Format(@"\{0:yyyy}\{0:MM}\{0:yyyy-MM-dd}.txt", DateTime.Now);
            var fileinfo = new FileInfo(filePath);
            if (!fileinfo.Directory.Exists)
                fileinfo.Directory.Create();

            // Each entry is prefixed with a second-precision timestamp and ends with the
            // platform's newline.
            string msg = string.Format("{0:yyyy/MM/dd HH:mm:ss} {1}", DateTime.Now, message) + Environment.NewLine;
            // Writes in UTF-16 (Encoding.Unicode).
            File.AppendAllText(filePath, msg, System.Text.Encoding.Unicode);   //AppendAllText会自动 CreateFile
        }
    }
}
