/*
 * Carries the outcome of an operation as a success flag, a message and an optional payload, built
 * through static factory methods. The error factories join several messages with single spaces.
 * ServiceResult<T> hides Data with a typed property declared with new, so the typed value and the
 * base object Data are separate storage. A value set on ServiceResult<T>.Data is therefore not
 * seen through a ServiceResult reference or by GetData.
 */
namespace GalsaVo.Model
{
    using System;

    public class ServiceResult
    {
        public bool Success { get; set; }

        public string Message { get; set; }

        public object Data { get; set; }

        public static ServiceResult GetSuccess(string message = null)
        {
            return new ServiceResult
            {
                Success = true,
                Message = message
            };
        }

        /// <summary>
        /// Messages are joined with one space, so ("Card", "declined") gives "Card declined" and no
        /// arguments give an empty message.
        /// </summary>
        public static ServiceResult GetErrorResult(params string[] messages)
        {
            return new ServiceResult
            {
                Success = false,
                Message = string.Join(" ", messages)
            };
        }

        /// <summary>
        /// A call whose arguments are all strings binds to the messages-only overload, so a string
        /// payload reaches this one only when cast to object. A null messages array yields an empty
        /// message here.
        /// </summary>
        public static ServiceResult GetErrorResult(object data, params string[] messages)
        {
            return new ServiceResult
            {
                Success = false,
                Message = messages != null ? string.Join(" ", messages) : string.Empty,
                Data = data
            };
        }

        /// <summary>
        /// Convert.ChangeType converts between IConvertible types: Data holding the int 5 gives 5L
        /// for GetData&lt;long&gt;(), and "12" gives 12 for GetData&lt;int&gt;(). A Data value that
        /// can't be converted makes the call throw.
        /// </summary>
        public T GetData<T>()
        {
            return (T)Convert.ChangeType(Data, typeof(T));
        }
    }

    public class ServiceResult<T> : ServiceResult
    {
        /// <summary>
        /// This hides the base Data rather than overriding it. The static factories here fill only
        /// this typed property and leave the base Data null.
        /// </summary>
        public new T Data { get; set; }

        /// <summary>
        /// data defaults to default(T), so GetSuccess() gives null for reference types and zero or
        /// false for value types.
        /// </summary>
        public static ServiceResult<T> GetSuccess(string message = null, T data = default)
        {
            return new ServiceResult<T>
            {
                Success = true,
                Message = message,
                Data = data
            };
        }

        /// <summary>
        /// Leaves Data at default(T) and joins the messages the same way as the base version.
        /// </summary>
        public static new ServiceResult<T> GetErrorResult(params string[] messages)
        {
            return new ServiceResult<T>
            {
                Success = false,
                Message = string.Join(" ", messages)
            };
        }
    }
}
