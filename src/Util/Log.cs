/*
 * Sends log text to native functions in PlateCarreeForPC.dll. WritePTP formats one line per PTP
 * exchange with a direction tag, the property code in hex and its enum name, while MessageLog
 * prefixes "[APP ]" and routes by LOG_TYPE to the debug, error or warning export. KMUDebug.Log
 * exists only in DEBUG builds.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace KeyMissionUtility.Util
{
    class Log
    {
        /// <summary>
        /// The numeric values match the 0/1/2 coding described for MessageLog's Logtype parameter.
        /// </summary>
        public enum LOG_TYPE
        {
            DebugLog = 0,		//!< Debugログ
            ErrorLog = 1,		//!< Errorログ
            WarnningLog = 2,	//!< Warnningログ
        }

        /// <summary>
        /// With CharSet.Ansi, the string arguments of these imports are marshalled as ANSI text in
        /// the system code page.
        /// </summary>
        [DllImport("PlateCarreeForPC.dll", EntryPoint = "AddEffectSettingFinout", CharSet = CharSet.Ansi)]
        public static extern int AddEffectSettingFinout(string strOutFileName, int etnum, Int64 llStartTime, Int64 llEndTime);

        [DllImport("PlateCarreeForPC.dll", EntryPoint = "debugLog", CharSet = CharSet.Ansi)]
        public static extern void debugLog(string str);

        [DllImport("PlateCarreeForPC.dll", EntryPoint = "errorLog", CharSet = CharSet.Ansi)]
        public static extern void errorLog(string str);

        [DllImport("PlateCarreeForPC.dll", EntryPoint = "warnningLog", CharSet = CharSet.Ansi)]
        public static extern void warnningLog(string str);

        public Log()
        {
        }

        public void Write(LogMode mode, string method, string message)
        {
        }

        /// <summary>
        /// Radioだけど、まぁそのまま汎用でも・・・。
        /// </summary>
        /// <param name="message"></param>
        public void OtheWrite(string message)
        {
        }

        public void ErrLogWrite(string message)
        {
            errorLog(message);
        }

        /// <summary>
        /// 本アプリからKeyMissionへPTP通信（送信）
        /// </summary>
        /// <param name="method">メソッド名</param>
        /// <param name="CommandNum">Command番号</param>
        /// <param name="Result">処理結果</param>
        /// <param name="SetValueName">設定項目</param>
        /// <param name="SetValue">設定値</param>
        /// <param name="Message">付加メッセージ</param>
        public void SendPTP(string method, int CommandNum, int Result, string SetValueName, string SetValue, string Message = "")
        {
        }
        /// <summary>
        /// 本アプリからKeyMissionへPTP通信（受信）
        /// </summary>
        /// <param name="method">メソッド名</param>
        /// <param name="CommandNum">Command番号</param>
        /// <param name="Response">処理結果</param>
        /// <param name="SetValueName">設定項目</param>
        /// <param name="SetValue">設定値</param>
        /// <param name="Message">付加メッセージ</param>
        public void ReceivePTP(string method, int CommandNum, uint Response, string SetValueName, string SetValue, string Message = "")
        {
        }
        /// <summary>
        /// ログ出力【Extinion用】
        /// PTP通信（送信/受信）
        /// </summary>
        /// <param name="method">メソッド名</param>
        /// <param name="pOpParam">プロパティコード</param>
        /// <param name="lDirection">通信方向</param>
        /// <param name="lpData">設定値</param>
        /// <param name="Response">処理結果</param>
        /// <param name="Str">付加メッセージ</param>
        public void WritePTP(string method, int pOpParam, MTP_DIRECTION lDirection, string lpData, uint Response, string Str = "")
        {
            string str = "";
            string strDir = "";
            // Enum.GetName returns null when pOpParam is not a defined MTP_DEVICEPROPCODE value.
            // string.Format then prints nothing for the name, but the hex code still appears.
            string name = System.Enum.GetName(typeof(MTP_DEVICEPROPCODE), pOpParam);

            // DIRECT_NA and DIRECT_IR are both logged as "[SEND]" and only DIRECT_RI as "[RCV ]".
            // Any other value leaves strDir empty.
            switch (lDirection)
            {
                case MTP_DIRECTION.DIRECT_NA:
                    strDir = "[SEND]";
                    break;
                case MTP_DIRECTION.DIRECT_IR:
                    strDir = "[SEND]";
                    break;
                case MTP_DIRECTION.DIRECT_RI:
                    strDir = "[RCV ]";
                    break;
            }

            // The code is printed in hex with no padding and Response in decimal. With pOpParam
            // 0x1A, receive direction, lpData "3" and Response 8193, the text is "[PTP][RCV
            // ][0x1A]Name value=3 Response=8193 ", followed by Str and preceded by the method
            // name.
            str = "[PTP]" + strDir + string.Format("[0x{0:X}]{1}", pOpParam, name) + string.Format(" value={0} Response={1} ", lpData, Response);
            debugLog(method + str + Str);
        }

        /// <summary>
        /// ログ出力【Extinion用】
        /// PTP通信以外
        /// </summary>
        /// <param name="Logtype">0:DebugLog 1:ErrorLog 2 WarnningLog</param>
        /// <param name="method">メソッド名</param>
        /// <param name="Message">付加メッセージ</param>
        public void MessageLog(LOG_TYPE Logtype, string method, string Message)
        {
            string str = "";

            // Gives lines such as "[APP ]Load: file missing" for method "Load" and message "file
            // missing".
            str = string.Format("[APP ]{0}: {1}", method, Message);

            switch (Logtype)
            {
                case LOG_TYPE.DebugLog:
                    debugLog(str);
                    break;

                case LOG_TYPE.ErrorLog:
                    errorLog(str);
                    break;

                case LOG_TYPE.WarnningLog:
                    warnningLog(str);
                    break;

                // A LOG_TYPE value outside the three members writes nothing.
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// デバッグ用ロガー
    /// </summary>
    public class KMUDebug
    {
        /// <summary>
        /// Because of [Conditional("DEBUG")], calls to this method are removed from builds without
        /// DEBUG defined, including the evaluation of their arguments. The caller attributes make
        /// the compiler fill in the calling member, file and line.
        /// </summary>
        [Conditional("DEBUG")]
        public static void Log(string debugLog,
    [System.Runtime.CompilerServices.CallerMemberName] string callerMemberName = "",
    [System.Runtime.CompilerServices.CallerFilePath] string callerFilePath = "",
    [System.Runtime.CompilerServices.CallerLineNumber] int callerLineNumber = 0)
        {
            // The compiler passes ".ctor" for an instance constructor, ".cctor" for a static
            // constructor and "Finalize" for a finalizer. A call from any of them throws, but only
            // in DEBUG builds.
            if (callerMemberName == ".ctor"
                || callerMemberName == ".cctor"
                || callerMemberName == "Finalize"
                )
            {
                throw new Exception("don't call " + callerMemberName);
            }
        }
    }
}
