using ZALNERO.Common.StandardCommunication;

namespace ZALNERO.Common.CommunicationTools.Extentions
{
    /// <summary>Helpers on a communication.</summary>
    public static class CommunicationExtentions
    {
        /// <summary>The interface <typeparamref name="T"/> the communication serves; default when there is none or no communication.</summary>
        public static T GetInterfaceHelper<T>(this IStandardCommunication communication)
        {
            if (communication == null || typeof(T).IsValueType)
                return default(T);
            var method = typeof(IStandardCommunication).GetMethod("GetInterface").MakeGenericMethod(typeof(T));
            return (T)method.Invoke(communication, null);
        }
    }
}
