/*
 * Declares the logging surface: paired Trace to Fatal overloads, with and without an Exception,
 * each taking an optional caller type, call-site details and trailing arguments, plus members for
 * plain events, bare exceptions, flushing and timed WCF call records.
 */
using System;

namespace Sellaza.Epayment.DotNetExtensions.Interfaces
{
    /// <summary>
    /// Logging contract, e.g. for the ping messages of Tasks.RunWithPing.
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// None of the memberName, sourceFilePath or sourceLineNumber parameters here carry
        /// caller-info attributes, so a call through ILogger leaves them empty and zero unless the
        /// caller passes them.
        /// </summary>
        void Trace(string messageToLog, Exception exception, Type typeOfCaller = null, string memberName = "", string sourceFilePath = "", int sourceLineNumber = 0, params object[] args);
        /// <summary>
        /// Because args comes after the optional parameters, extra arguments given by position bind
        /// to typeOfCaller and the call-site parameters first; to reach args, name it, as in args:
        /// new object[] { id }.
        /// </summary>
        void Trace(string messageToLog, Type typeOfCaller = null, string memberName = "", string sourceFilePath = "", int sourceLineNumber = 0, params object[] args);
        void Debug(string messageToLog, Exception exception, Type typeOfCaller = null, string memberName = "", string sourceFilePath = "", int sourceLineNumber = 0, params object[] args);
        void Debug(string messageToLog, Type typeOfCaller = null, string memberName = "", string sourceFilePath = "", int sourceLineNumber = 0, params object[] args);
        void DebugInfo(string messageToLog, Exception exception, Type typeOfCaller = null, string memberName = "", string sourceFilePath = "", int sourceLineNumber = 0, params object[] args);
        void DebugInfo(string messageToLog, Type typeOfCaller = null, string memberName = "", string sourceFilePath = "", int sourceLineNumber = 0, params object[] args);
        void Info(string messageToLog, Exception exception, Type typeOfCaller = null, string memberName = "", string sourceFilePath = "", int sourceLineNumber = 0, params object[] args);
        void Info(string messageToLog, Type typeOfCaller = null, string memberName = "", string sourceFilePath = "", int sourceLineNumber = 0, params object[] args);
        /// <summary>
        /// A second string argument picks this overload over the object one, and a Type picks the
        /// Type overload, since overload resolution prefers the more specific parameter type; an
        /// Exception likewise picks an Exception overload.
        /// </summary>
        void Info(string message, string objectDescription, string memberName = "", string sourceFilePath = "", int sourceLineNumber = 0);
        void Info(string message, object obj, string memberName = "", string sourceFilePath = "", int sourceLineNumber = 0);
        void Warn(string messageToLog, Exception exception, Type typeOfCaller = null, string memberName = "", string sourceFilePath = "", int sourceLineNumber = 0, params object[] args);
        void Warn(string messageToLog, Type typeOfCaller = null, string memberName = "", string sourceFilePath = "", int sourceLineNumber = 0, params object[] args);
        void Error(string messageToLog, Exception exception, Type typeOfCaller = null, string memberName = "", string sourceFilePath = "", int sourceLineNumber = 0, params object[] args);
        void Error(string messageToLog, Type typeOfCaller = null, string memberName = "", string sourceFilePath = "", int sourceLineNumber = 0, params object[] args);
        void Fatal(string messageToLog, Exception exception, Type typeOfCaller = null, string memberName = "", string sourceFilePath = "", int sourceLineNumber = 0, params object[] args);
        void Fatal(string messageToLog, Type typeOfCaller = null, string memberName = "", string sourceFilePath = "", int sourceLineNumber = 0, params object[] args);
        void Event(string message);
        /// <summary>
        /// Unlike the level methods, the Exception overloads take no typeOfCaller and no args; the
        /// overload without a message passes only the exception and call site.
        /// </summary>
        void Exception(string message, Exception ex, string memberName = "", string sourceFilePath = "", int sourceLineNumber = 0);
        void Exception(Exception ex, string memberName = "", string sourceFilePath = "", int sourceLineNumber = 0);
        void Flush();
        void WcfTrace(string message, string operationName, object[] inputs, object[] outputs, object returnVale, double duration, Guid correlationId = new Guid(), string moduleName = null);
    }
}
