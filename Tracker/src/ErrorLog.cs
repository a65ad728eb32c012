/*
 * Two static classes each hold one BaseLog, created on first use: one for ErrorLog.txt, one for
 * ExceptionLog.txt. Private constructors stop instances from being made. Every Write locks on that
 * shared log object, so concurrent callers write whole entries one at a time.
 */
using System;

namespace Tracker
{
    //! 잘못된 시스템 사용, 잘못된 사용자 동작 기록
    public class ErrorLog
    {
        private static BaseLog gLog = new BaseLog("ErrorLog.txt");

        private ErrorLog()
        {
        }

        public static void Write(Exception ex)
        {
            lock (gLog)
            {
                gLog.WriteLog(ex.ToString());
            }
        }
        
        public static void Write(object obj, String error)
        {
            lock (gLog)
            {
                // The entry starts with the runtime type name of obj, so obj must not be null.
                gLog.WriteLog(String.Format("{0} {1}", obj.GetType().Name, error));
            }
        }

        public static void Write(String error)
        {
            lock (gLog)
            {
                gLog.WriteLog(error);
            }
        }
    }
    //! Exception 문제 발생 시
    public class ExceptionLog
    {
        private static BaseLog gException = new BaseLog("ExceptionLog.txt");

        private ExceptionLog()
        {
        }

        public static void Write(object obj, Exception e)
        {
            lock (gException)
            {
                // Records only the throwing method's name and the message, without the stack
                // trace.
                gException.WriteLog(String.Format("{0} {1} {2}", obj.GetType().Name, e.TargetSite.Name, e.Message));
            }
        }

        public static void Write(Exception e)
        {
            lock (gException)
            {
                // Writes the full exception text, stack trace included, after the throwing
                // method's name.
                gException.WriteLog(String.Format("{0} {1}", e.TargetSite.Name, e.ToString()));
            }
        }
    }
}
