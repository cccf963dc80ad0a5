using System;

namespace TelsaFen.MeldaVel.Client.Net.Http
{
    /// <summary>
    /// Saves compile-time-known model and used it instead of object. 
    /// 
    /// This data is crucial for partially decomeposed Swagger specs and 
    /// AOT runtime (which is always IL2CPP in this project). C# does not 
    /// save actual generic-type parameter, so ResultWrapper.Bytes of type 
    /// byte[] have to be parseable at compile-time.
    /// 
    /// Usage example:
    /// 
    /// [Emits(typeof(BookResponseResultEntity))]
    /// [Root("http://localhost:3000")]
    /// public class GetSampleRequest: BaseHttpRequest
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class EmitsAttribute : Attribute
    {
        /// <summary>
        /// Response type the request yields, kept as a Type so it is known at compile time.
        /// </summary>
        public readonly Type Model;

        public EmitsAttribute(Type model)
        {
            Model = model;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class PathAttribute : Attribute
    {
        /// <summary>
        /// Path template where each "{name}" is replaced by the matching PathVariables entry.
        /// </summary>
        public readonly string Pattern;

        public PathAttribute(string pattern)
        {
            Pattern = pattern;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RootAttribute : Attribute
    {
        /// <summary>
        /// Base URL with no trailing slash, because "/" is added between root and path.
        /// </summary>
        public readonly string Url;

        public RootAttribute(string url)
        {
            Url = url;
        }
    }
}
