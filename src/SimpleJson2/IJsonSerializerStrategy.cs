using System;
using System.CodeDom.Compiler;

namespace SimpleJson2
{
    /// <summary>
    /// Interface for the Json Serialization Strategy.
    /// </summary>
    [GeneratedCode("simple-json", "1.0.0")]
    public interface IJsonSerializerStrategy
    {
        /// <summary>
        /// Tries to serialize a none primitive object.
        /// </summary>
        /// <param name="input">The object to try and serialize.</param>
        /// <param name="output">The output to write to.</param>
        /// <returns>True if the serialization was a success</returns>
        bool TrySerializeNonPrimitiveObject(object input, out object output);
        /// <summary>
        /// Deserializes the object.
        /// </summary>
        /// <param name="value">The input to deserialize from.</param>
        /// <param name="type">Type.</param>
        /// <returns>The deserialized object.</returns>
        object DeserializeObject(object value, Type type);
	}
}
