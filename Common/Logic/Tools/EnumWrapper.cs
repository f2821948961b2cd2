using System;
using System.Resources;

namespace ZALNERO.Common.Logic.Tools
{
    /// <summary>An enum value shown with its text from a resource manager (key "Enum_Value").</summary>
    public class EnumWrapper<T>
    {
        private static ResourceManager resourceManager;
        private readonly T value;

        public EnumWrapper(T value)
        {
            this.value = value;
        }

        /// <summary>Maps a value to its resource key, instead of "Enum_Value".</summary>
        public static Func<T, string> NameLookUp { get; set; }

        /// <summary>Sets the resource manager the texts of <typeparamref name="T"/> come from.</summary>
        public static void SetResourceManager(ResourceManager manager)
        {
            resourceManager = manager;
        }

        public static explicit operator T(EnumWrapper<T> wrapper)
        {
            return wrapper.value;
        }

        /// <summary>The text of the value, or "" when there is none.</summary>
        public override string ToString()
        {
            string key = NameLookUp != null ? NameLookUp(this.value) : typeof(T).Name + "_" + this.value;
            return (string.IsNullOrEmpty(key) || resourceManager == null ? null : resourceManager.GetString(key)) ?? "";
        }
    }
}
