// Stand-in for Bigdesk8's result types (SimpleResult, FunctionResult, FunctionResultStatus).
using System;

namespace Bigdesk8
{
    /// <summary>
    /// Plain result holders; FunctionResult starts as Successful, and its message constructor wraps
    /// the text in a new Exception stored in Message.
    /// </summary>
    public class SimpleResult
    {
        public bool ResultCode { get; set; }
        public string ResultMessage { get; set; }
    }

    public class SimpleResult<T> : SimpleResult
    {
        public T ResultObject { get; set; }
    }

    /// <summary>
    /// Outcome of a call. The library's callers use several spellings of the same states.
    /// </summary>
    public enum FunctionResultStatus
    {
        Successful,
        Success,
        Failed,
        Faild,
        Fialed,
        fail,
        Failure,
        Error,
        Exception,
        ExceptionOccurred
    }

    public class FunctionResult
    {
        public FunctionResult()
        {
            Status = FunctionResultStatus.Successful;
        }

        public FunctionResult(FunctionResultStatus status, string message)
        {
            Status = status;
            Message = new Exception(message);
        }

        public FunctionResultStatus Status { get; set; }
        public Exception Message { get; set; }
    }

    public class FunctionResult<T> : FunctionResult
    {
        public FunctionResult()
        {
        }

        public FunctionResult(FunctionResultStatus status, string message)
            : base(status, message)
        {
        }

        public T Result { get; set; }
    }
}
